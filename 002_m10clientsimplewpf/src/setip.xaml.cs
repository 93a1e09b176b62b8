/*
 * Dialog that asks for a server IP and port and returns them through the read-only IP and Port
 * properties. On OK, the IP must be non-empty and shaped like four dot-separated digit groups. A
 * blank port becomes the default, and the port must parse as an int. The values are then saved
 * through M10.ServerSetting, ignoring save errors, and DialogResult true closes the dialog.
 */
using System;
using System.Windows;
using System.Text.RegularExpressions;
using System.Windows.Markup;

namespace m10_client_simple_wpf
{
    public partial class SetIP : Window
    {
        private int _port;
        private string _IP;

        public int Port{
            get {return _port;}
        }

        public string IP{
            get{return _IP;}
        }

        public SetIP() {
            InitializeComponent();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {

            if (txtIP.Text == "")
            {
                MessageBox.Show("IPを設定してください", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                txtIP.Focus();
                return;
            }
            //正規表現でIPのフォーマットチェック
            Regex exp = new Regex(@"^[0-9]+[.][0-9]+[.][0-9]+[.][0-9]+$");
            if (!exp.IsMatch(txtIP.Text))
            {
                MessageBox.Show("IPを確認してください", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                txtIP.Focus();
                return;
            }

            M10.ServerSetting ServerSetting = new M10.ServerSetting();
            //入力値を保存する
            try
            {
                // An empty port falls back to the default port and is written back into the box.
                if (txtPort.Text == "") txtPort.Text = M10.Server.DefaultPort.ToString();

                // Non-digit text such as "abc", or a number beyond int range, throws. The catch
                // shows the message and leaves the dialog open.
                _port = int.Parse(txtPort.Text);
                _IP = txtIP.Text;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            try
            {
                ServerSetting.WriteSetting(_port, _IP);
            }
            catch
            {
            }
            DialogResult = true;
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtIP.Focus();
        }

    }
}

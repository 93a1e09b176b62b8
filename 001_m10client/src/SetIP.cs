using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace m10_SetIP
{
    /// <summary>
    /// サーバ設定: asks for the server's IP and port and saves them through
    /// M10.ServerSetting.WriteSetting.
    /// </summary>
    public partial class SetIP : Form
    {
        /// <summary>
        /// Filled only by the OK handler; callers should read Port and IP after ShowDialog returns
        /// DialogResult.OK.
        /// </summary>
        private int _port;
        private string _IP;

        public int Port
        {
            get { return _port; }
        }

        public string IP
        {
            get { return _IP; }
        }

        public SetIP()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (txtIP.Text == "")
            {
                MessageBox.Show("IPを設定してください", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtIP.Focus();
                return;
            }
            //正規表現でIPのフォーマットチェック
            Regex exp = new Regex(@"^[0-9]+[.][0-9]+[.][0-9]+[.][0-9]+$");
            if (!exp.IsMatch(txtIP.Text))
            {
                MessageBox.Show("IPを確認してください", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtIP.Focus();
                return;
            }

            M10.ServerSetting ServerSetting = new M10.ServerSetting();
            //入力値を保存する
            try
            {
                // An empty port falls back to the default port and is written back into the box.
                if (txtPort.Text == "") txtPort.Text = M10.Server.DefaultPort.ToString();

                _port = int.Parse(txtPort.Text);
                _IP = txtIP.Text;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            try
            {
                // A failure to save the setting is swallowed, so the values still reach the caller
                // for this session.
                ServerSetting.WriteSetting(_port, _IP);
            }
            catch
            {
            }
            DialogResult = DialogResult.OK;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void SetIP_Load(object sender, EventArgs e)
        {
            txtIP.Focus();
        }
    }
}

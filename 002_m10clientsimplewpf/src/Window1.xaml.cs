/*
 * Lets a user send a typed string, or a reset, to a server through an M10.Connection.
 * Window_Initialized builds the connection from stored server settings. If no IP is stored, it
 * keeps showing the SetIP dialog until one is entered, and closes the window on error or cancel.
 * Both buttons go through Send, which asks before retrying after earlier errors and shows a busy
 * cursor and status. It also pumps the dispatcher so the status is drawn before the send call. The
 * one connection is shared by all handlers and disposed when the window closes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
namespace m10_client_simple_wpf
{
    public partial class Window1 : Window
    {

        const string AppName = "キー操作文字列送信";
        M10.Connection conn;

        public Window1()
        {
            InitializeComponent();
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
            M10.ServerSetting ServerSetting;

            try
            {
                ServerSetting = new M10.ServerSetting();
                conn = new M10.Connection(ServerSetting.M10Server);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // Close during initialization stops the window, and Window_Closing then runs with
                // conn possibly null, which it skips.
                Close();
                return;
            }

            // An empty ServerIP means no server is configured. The loop re-checks the value the
            // dialog hands back and repeats until one is set.
            while (conn.ServerIP == "")
            {
                SetIP form = new SetIP();
                if (form.ShowDialog() == true)
                {
                    conn.Port = form.Port;
                    conn.ServerIP = form.IP;
                }
                else
                {
                    //サーバ設定が無いと終了
                    MessageBox.Show("サーバのIPを設定ファイルで指定してください", AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    Close();
                    return;
                }
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {

            if (textBox1.Text.Length > 0){
                Send(textBox1.Text);
                textBox1.Focus();
            }
           else 
                MessageBox.Show("送信する文字列を設定してください", AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // An empty string is the value Send treats as a request to call SendReset instead of
            // SendString.
            Send("");
            textBox1.Focus();
        }

        private void Send(String DataToSend)
        {
            StatusBarItem status_item;
 
            status_item = (StatusBarItem)statusBar1.Items[0];
            // The retry prompt (shown only after errCount is above zero) and the busy cursor and
            // status apply only when Status is false; otherwise the data is sent straight away.
            if (!conn.Status)
            {
                if (conn.errCount > 0)
                {
                    if (MessageBoxResult.No == MessageBox.Show("サーバへの接続は失敗しています。再度接続を試みますか？", AppName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No))
                    {
                        return;
                    }

                }
                this.Cursor = Cursors.Wait;
                status_item.Content = "サーバに接続中...";

                //画面を書き換える
                DoEvents();
            }

            try
            {
                //文字列を送信する
                if (DataToSend == "") conn.SendReset(); else conn.SendString(DataToSend);
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Arrow;
                MessageBox.Show(ex.Message, AppName, MessageBoxButton.OK, MessageBoxImage.Exclamation);

            }
            finally
            {
                // Runs after both success and failure, so the cursor and the status text are
                // always restored.
                this.Cursor = Cursors.Arrow;
                status_item.Content = "レディ";

            }

        }

        /// <summary>
        /// Runs a nested dispatcher loop until the Background-priority callback queued here runs.
        /// That priority is below rendering, so pending layout and paint work, such as the new
        /// status text, is processed first.
        /// </summary>
        public void DoEvents()
        {

            DispatcherFrame frame = new DispatcherFrame();
            //バックグラウンドからフォアグラウンドで実行
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), frame);
            Dispatcher.PushFrame(frame);

        }


        /// <summary>
        /// Callback queued by DoEvents; clearing Continue makes the PushFrame call there return.
        /// </summary>
        public object ExitFrames(object f)
        {
            ((DispatcherFrame)f).Continue = false;
            return null;
        }


        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Releases the connection when the window closes, if initialization made one.
            if (conn != null) conn.Dispose();
        }


    }
}

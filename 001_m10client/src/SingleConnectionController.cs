/*
 * Keeps one M10 connection, whose address comes from ServerSetting, and passes text or resets to
 * it on behalf of a form. InitFormUI must succeed before sending, because it gets a missing IP
 * through the SetIP dialog and attaches the send-completion handler. Send asks before retrying
 * after a failure, updates the form's status line and reports errors. Dispose or the finalizer
 * closes the network link.
 */
using System;
using System.Windows.Forms;

using M10;

//ここでサーバ追加のUIを管理する.
namespace m10_client
{
    public class SingleConnectionController : IDisposable
    {
        private const bool bSendWait = true;
        /// <summary>
        /// Static, so all instances report to the form given to the newest constructor.
        /// </summary>
        private static M10ClientForm _frm;

        private delegate void SetResultStatusTextDelegate(string msg);

        public M10.Connection CurrentConnection { get { return conn; } }
        private M10.Connection conn;

        public SingleConnectionController(M10ClientForm frm)
        {
            //Winformのフォームでは何か起きたら常にこいつがエラー内容を知っているのでstatic
            _frm = frm;
            M10.ServerSetting setting = new M10.ServerSetting();
            conn = new Connection(setting.M10Server);
        }

        ~SingleConnectionController()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            //アンマネージドリソースを開放
            Dispose(true);
        }

        protected void Dispose(bool disposing)
        {
            //アンマネージドリソースの開放前であすれば GC の動作を抑制する
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }

            //アンマネージドリソースを開放
            Close();
        }

        private void Close()
        {
            try
            {
                conn.CloseNet();
            }
            catch (Exception ex)
            {
                M10ClientUtil.ShowError(string.Format("サーバとの接続切断 : {0}", ex.Message));
            }
        }

        public bool InitFormUI()
        {
            // Keeps asking until the dialog yields a non-empty IP. Cancelling shows an error and
            // returns false, and no handler is attached.
            while (conn.ServerIP == "")
            {
                m10_SetIP.SetIP setip = new m10_SetIP.SetIP();
                if (DialogResult.OK == setip.ShowDialog(_frm))
                {
                    conn.Port = setip.Port;
                    conn.ServerIP = setip.IP;
                }
                else
                {
                    //サーバのIPをINIファイルで設定してください. 続行できません.
                    M10ClientUtil.ShowError("サーバのIPをINIファイルで設定してください. 続行できません.");
                    return false;
                }
            }

            conn.OnSendCompleted += new Connection.NotifySendCompletedHandler(conn_OnSendCompleted);

            return true;
        }

        /// <summary>
        /// Failures are shown directly. Successes go to the form's result text, through Invoke when
        /// the event is raised off the UI thread.
        /// </summary>
        void conn_OnSendCompleted(object sender, OnSendCompletedEventArgs e)
        {
            if (e.status == false)
            {
                MessageBox.Show(e.connName + "でエラー: " + e.msg, "M10_Client", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            string str = e.connName + "の送信ID " + e.id + " 成功";
            if (_frm.InvokeRequired)
            {
                _frm.Invoke(new SetResultStatusTextDelegate(_frm.SetResultStatusText), new object[] { str });
            }
            else
            {
                _frm.SetResultStatusText(str);
            }
        }

        /// <summary>
        /// An empty DataToSend means a reset, which ignores bCloseOnSent. When conn.Status is false
        /// after an earlier failure (errCount above 0), answering No, the default button, cancels
        /// the send.
        /// </summary>
        private void Send(string DataToSend, bool bCloseOnSent)
        {
            //サーバとの切断時にResetも有効にした
            if (conn.Status == false)
            {
                if (0 < conn.errCount)
                {
                    //前回送信失敗時は接続確認する.
                    if (DialogResult.No == MessageBox.Show("サーバへの接続は失敗しています。再度接続を試みますか？", m10_client.M10ClientUtil.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                    {
                        return;
                    }
                }

                _frm.SetStatusText("サーバに接続中...");
                // Lets the status text repaint before the send starts.
                Application.DoEvents();
            }

            try
            {
                if (DataToSend == "")
                {
                    conn.SendReset();
                }
                else
                {
                    conn.SendStringAsync(DataToSend, bSendWait, bCloseOnSent);
                }
            }
            catch (Exception ex)
            {
                m10_client.M10ClientUtil.ShowError(ex.Message);
            }
            finally
            {
                // Runs after every send attempt, whether it succeeded or threw, and sets the
                // status text back to "レディ".
                _frm.SetStatusText("レディ");
            }
        }

        public void SendReset()
        {
            // Passes an empty string, which Send turns into conn.SendReset.
            Send("", false);
        }

        public void SendText(string DataToSend)
        {
            // An empty string is rejected here, because Send would otherwise treat it as a reset.
            if (DataToSend == "")
            {
                m10_client.M10ClientUtil.ShowError("送信するキー操作文字列を設定してください");
                return;
            }
            Send(DataToSend, false);
        }
    }
}

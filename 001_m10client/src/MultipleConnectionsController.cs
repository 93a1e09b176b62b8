/*
 * Keeps one M10 connection per configured server and sends text or resets to all of them or to
 * those picked in a list box. The constructor builds connections from M10.Servers. InitFormUI
 * falls back to a SetIP dialog when none exist, checks every IP, prepares the form and subscribes
 * to send-completion events. Every public send goes through Send, and completion results reach the
 * form through the static _frm.
 */
using System;
using System.Windows.Forms;

using M10;

namespace m10_client
{
    public class MultipleConnectionsController : IDisposable
    {
        /// <summary>
        /// Static, so every controller instance shares the form passed to the most recent
        /// constructor, and a second controller redirects the first one's status updates.
        /// </summary>
        private static M10ClientForm _frm;
        private int connectionCount;
        private M10.Connection[] m10conns;
        private const bool bSendWait = true;

        private delegate void SetResultStatusTextDelegate(string msg);

        public int ConnectionCount { get { return connectionCount; } }
        /// <summary>
        /// Valid keys run from 0 to ConnectionCount - 1; with two connections, key 2 or -1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public M10.Connection this[int key]
        {
            get
            {
                if ((key >= connectionCount) || (key < 0))
                {
                    throw new IndexOutOfRangeException();
                }
                return m10conns[key];
            }
        }

        /// <summary>
        /// Returns the number of connections built, or 0 when the M10.Servers constructor throws
        /// (its message is shown) or lists no servers. In both zero cases connectionCount and
        /// m10conns keep their previous values, which lets InitFormUI tell that it needs its
        /// fallback.
        /// </summary>
        private int CreateConnectionObjects()
        {
            M10.Servers servers = null;

            try
            {
                servers = new M10.Servers();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, M10ClientUtil.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return 0;
            }

            if (servers.Count == 0)
            {
                return 0;
            }

            connectionCount = servers.Count;
            m10conns = new M10.Connection[connectionCount];
            for (int i = 0; i < connectionCount; i++)
            {
                m10conns[i] = new M10.Connection(servers[i]);
            }

            return connectionCount;
        }

        public MultipleConnectionsController(M10ClientForm frm)
        {
            //コントローラがフォームを知っているので何かあったらstaticなフォームを参照
            _frm = frm;

            CreateConnectionObjects();
        }

        ~MultipleConnectionsController()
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

        /// <summary>
        /// A null m10conns means nothing was built. A failure on one connection is reported with
        /// its 1-based server number, and the loop goes on to the rest.
        /// </summary>
        private void Close()
        {
            if (m10conns != null)
            {
                foreach (M10.Connection conn in m10conns)
                {
                    try
                    {
                        conn.CloseNet();
                    }
                    catch (Exception ex)
                    {
                        M10ClientUtil.ShowError(string.Format("[Server{0}との接続切断 : {1}", conn.No + 1, ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the user cancels the SetIP dialog or any connection has an empty IP.
        /// Returns true once the form is set up and every connection is subscribed to
        /// OnSendCompleted.
        /// </summary>
        public bool InitFormUI()
        {
            while (ConnectionCount == 0)
            {
                m10_SetIP.SetIP setip = new m10_SetIP.SetIP();

                if (DialogResult.OK == setip.ShowDialog(_frm))
                {
                    // If the configuration still yields no servers, one connection is built from
                    // the dialog's port and IP; setting connectionCount to 1 ends the loop.
                    if (CreateConnectionObjects() == 0)
                    {
                        connectionCount = 1;
                        m10conns = new Connection[connectionCount];
                        m10conns[0] = new Connection(0, "Server1", setip.Port, setip.IP);
                    }
                }
                else
                {
                    M10ClientUtil.ShowError("設定ファイルを確認してください");
                    return false;
                }
            }

            for (int i = 0; i < ConnectionCount; i++)
            {
                if (m10conns[i].ServerIP == "")
                {
                    M10ClientUtil.ShowError(string.Format("[Server{0}]のIPを確認してください", i + 1));
                    return false;
                }
            }


            _frm.InitFormUI();

            foreach (Connection m10conn in m10conns)
            {
                m10conn.OnSendCompleted += new Connection.NotifySendCompletedHandler(conn_OnSendCompleted);
            }

            return true;
        }

        /// <summary>
        /// Failures are shown at once and leave the form untouched. A success becomes a line naming
        /// the connection and send ID, passed through Invoke when the event arrives off the form's
        /// thread.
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
        /// Sends DataToSend, or a reset when it is empty, in which case bCloseOnSent has no effect.
        /// When conn.Status is false and an earlier send failed (errCount above 0), No, the default
        /// button, skips this connection.
        /// </summary>
        private void Send(M10.Connection conn, string DataToSend, bool bCloseOnSent)
        {
            //サーバとの切断時にResetも有効にした
            if (conn.Status == false)
            {
                if (0 < conn.errCount)
                {
                    //前回送信失敗時は接続確認する.
                    if (DialogResult.No == MessageBox.Show(string.Format("[Server{0}]への接続は失敗しています。再度接続を試みますか？", conn.No + 1), M10ClientUtil.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                    {
                        return;
                    }
                }

                _frm.SetStatusText(string.Format("[Server{0}]に接続中...", conn.No + 1));
                Application.DoEvents();
            }


            _frm.Cursor = Cursors.WaitCursor;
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
                _frm.Cursor = Cursors.Default;
                M10ClientUtil.ShowError(ex.Message);
            }
            finally
            {
                _frm.Cursor = Cursors.Default;
                _frm.SetStatusText("レディ");
            }
        }

        public void SendReset()
        {
            foreach (M10.Connection Conn in m10conns)
            {
                Send(Conn, "", false);
            }
        }

        public void SendReset(ListBox listServers)
        {
            // List index i is used directly as the connection index. The list items must follow
            // m10conns order and number no more than ConnectionCount, or m10conns[i] throws.
            for (int i = 0; i < listServers.Items.Count; i++)
            {
                if (listServers.GetSelected(i) == true)
                {
                    Send(m10conns[i], "", true);
                }
            }
        }

        public void SendText(string DataToSend, ListBox listServers)
        {
            // Selected entries get the text with bCloseOnSent true; an empty DataToSend becomes a
            // reset here, since Send treats an empty string that way.
            for (int i = 0; i < listServers.Items.Count; i++)
            {
                if (listServers.GetSelected(i) == true)
                {
                    Send(m10conns[i], DataToSend, true);
                }
            }
        }

        public void SendText(string DataToSend)
        {
            // Sends the same text to every connection in array order with bCloseOnSent false.
            foreach (M10.Connection conn in m10conns)
            {
                Send(conn, DataToSend, false);
            }
        }
    }
}

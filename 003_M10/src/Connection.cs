/*
 * Sends commands to one device over a TCP connection that opens on first use and stays open for
 * later sends. Each send method calls InitNet, which connects once and then reuses the stream
 * until CloseNet or a failed write closes it. A failed connect is counted in errCount. SendString
 * converts text to Shift_JIS and expands escapes and '.' bytes, then writes a five-byte header
 * holding the length, the payload and one closing zero byte. SendStringAsync runs SendString on a
 * worker task and reports each outcome through OnSendCompleted, tagged with an id from a shared
 * counter.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace M10
{
    public class Connection : IDisposable
    {

        /// <summary>
        /// True from a successful connect until CloseNet. InitNet skips connecting while it is set,
        /// and CloseNet only closes the stream and client while it is set.
        /// </summary>
        private bool _Status = false;
        private NetworkStream ns;
        private TcpClient tcp;
        int no;
        string name;
        /// <summary>
        /// Counts failed connect attempts since the last success or close. InitNet resets it to 0
        /// on connect, and CloseNet resets it on close.
        /// </summary>
        int _errCount = 0;
        public int errCount { get { return _errCount; } }
        public bool Status { get { return _Status; } }
        /// <summary>
        /// Holds the last id given out by SendStringAsync. It is increased atomically, so the first
        /// call gets 1 and concurrent calls get distinct ids.
        /// </summary>
        int sendId = 0;

        public delegate void NotifySendCompletedHandler(object sender, OnSendCompletedEventArgs e);
        /// <summary>
        /// Raised once per SendStringAsync call, on the caller's thread when it waited, else on
        /// the thread that sent.
        /// </summary>
        public event NotifySendCompletedHandler OnSendCompleted;

        //通信設定------------------------------------------------------
        private string serverIP = "";
        /// <summary>
        /// Both constructors assign port, so this initial value is always replaced on construction.
        /// </summary>
        private int port = Server.DefaultPort;
        
        /// <summary>
        /// Changing ServerIP or Port while connected does not affect the open stream. InitNet reads
        /// them only on the next connect after CloseNet.
        /// </summary>
        public string ServerIP
        {
            get { return serverIP; }
            set { serverIP = value; }
        }
        public int Port
        {
            get { return port; }
            set { port = value; }
        }
        public int No
        {
            get { return no; }
        }
        public string Name
        {
            get { return name; }
        }

        public Connection(int no, string name, int port, string IP)
        {
            this.name = name;
            this.no = no;
            this.port = port;
            serverIP = IP;
        }

        /// <summary>
        /// Copies the port, IP, name and number out of the Server, so later changes to svr do not
        /// reach this connection.
        /// </summary>
        public Connection(Server svr)
        {
            this.name = svr.name;
            this.no = svr.no;
            port = svr.port;
            serverIP = svr.IP;
        }
        /// <summary>
        /// ネットワーク初期化
        /// </summary>
        /// <returns></returns>
        private bool InitNet()
        {
            // Connecting is lazy and happens once: while Status is true every send reuses the same
            // stream. A failed connect closes its client, raises errCount and rethrows, and a later
            // send tries to connect again.
            if (_Status) return true;
            try
            {
                // IPAddress.Parse accepts only a literal address, not a host name. An empty or
                // malformed serverIP throws FormatException here and goes through the same catch
                // as a refused connect.
                IPAddress ipa = IPAddress.Parse(serverIP);
                IPEndPoint ipe = new IPEndPoint(ipa, port);
                tcp = new TcpClient();
                tcp.Connect(ipe);
                ns = tcp.GetStream();
                _Status = true;
                _errCount = 0;
            }
            catch (Exception ex)
            {
                _Status = false;
                _errCount++;
                // tcp is still null if Parse fails before any client was ever created, hence the
                // check.
                if (tcp != null) tcp.Close();
                throw ex;
            }
            return _Status;
        }

        ~Connection()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
        }
        void IDisposable.Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Both Dispose methods call this with true, which also stops the finalizer from running;
        /// the finalizer calls it with false. Both paths close the network.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
                GC.SuppressFinalize(this);
            CloseNet();
        }
        /// <summary>
        /// ネットワーク終了
        /// </summary>
        public void CloseNet()
        {
            // Guarded by _Status, so a second call, or a call before any connect, does nothing. ns
            // and tcp are always set while _Status is true.
            if (_Status)
            {
                ns.Close();
                tcp.Close();
                _Status = false;
                _errCount = 0;
            }
        }

        /// <summary>
        /// リセット送信
        /// </summary>
        public void SendReset()
        {
            try
            {
                InitNet();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Only the first byte of the 8-byte buffer is written.
            byte[] cmd = new byte[8];
            cmd[0] = 0x01;
            try
            {
                ns.Write(cmd, 0, 1);
            }
            catch (Exception ex)
            {
                // A failed write drops the connection, so the next send reconnects instead of
                // reusing this stream.
                CloseNet();
                throw ex;
            }
        }
        
        /// <summary>
        /// ﾊﾞｲﾅﾘ送信
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dataLen"></param>
        public void SendBytes(byte[] data, int dataLen)
        {
            try
            {
                InitNet();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Longer data returns without writing anything or throwing, which keeps the length
            // within the single byte at cmd[2]. The connection InitNet opened stays open.
            if (dataLen > 255)
                return;
            // Framing is a five-byte header with the payload length at index 2, then the payload,
            // then one 0x00 byte. SendString uses the same framing.
            byte[] cmd = new byte[8];
            cmd[0] = 0x02;
            cmd[1] = 0x44;
            cmd[2] = (byte)dataLen;
            cmd[3] = 0x30;
            cmd[4] = 0x03;
            try
            {
                ns.Write(cmd, 0, 5);
                // data must hold at least dataLen bytes. Otherwise Write throws, and the catch
                // also closes the connection.
                ns.Write(data, 0, dataLen);
                byte[] cmde = new byte[8];
                cmde[0] = 0x00;
                ns.Write(cmde, 0, 1);
            }
            catch (Exception ex)
            {
                CloseNet();
                throw ex;
            }
        }
        /// <summary>
        /// Shift_JIS１６進数かどうか判定
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private bool IsHexChar(byte b)
        {
            byte[] hex = { 0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x41, 0x42, 0x43, 0x44, 0x45, 0x46, 0x61, 0x62, 0x63, 0x64, 0x65, 0x66 };
            foreach (byte hb in hex)
            {
                if (b.Equals(hb))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 文字列送信
        /// </summary>
        /// <param name="data"></param>
        public void SendString(string data)
        {
            try
            {
                InitNet();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // GetEncoding throws if the runtime has no shift_jis code page. This happens after
            // connecting and outside any catch, so the connection stays open.
            Encoding enc = Encoding.GetEncoding("shift_jis");   // shift-jis文字列にはこのﾊﾟﾗﾒｰﾀを使う
            byte[] sendCMD = enc.GetBytes(data);
            // Sized at twice the input because only '.' grows, to two bytes, while every other
            // input byte yields one byte or fewer. p counts the bytes actually used.
            byte[] sendM10CMD = new byte[sendCMD.Length * 2];

            int i = 0;
            int p = 0;
            for (i = 0; i < sendCMD.Length; i++)
            {
                if (sendCMD[i] == 0x5c)  // \
                {
                    // A backslash followed by two bytes that both pass IsHexChar: the pair is
                    // parsed as a hexadecimal number into one byte, and both bytes are skipped.
                    if (i + 2 < sendCMD.Length && IsHexChar(sendCMD[i + 1]) && IsHexChar(sendCMD[i + 2]))
                    {
                        StringBuilder s = new StringBuilder();
                        s.Append((char)sendCMD[i + 1]);
                        s.Append((char)sendCMD[i + 2]);
                        sendM10CMD[p++] = byte.Parse(s.ToString(), NumberStyles.AllowHexSpecifier);
                        i += 2;
                    }
                    else if (i + 1 < sendCMD.Length && sendCMD[i + 1] == 0x5c)
                    {
                        // A doubled backslash collapses to one backslash byte. A lone backslash,
                        // including one at the end, is sent unchanged by the else branch.
                        sendM10CMD[p++] = sendCMD[i + 1];
                        i++;
                    }
                    else
                        sendM10CMD[p++] = sendCMD[i];
                }
                else if (sendCMD[i] == 0x2e)  //  .
                {
                    // Each '.' becomes the two bytes 0x02 0x6e. For example, the 3-byte text "a.b"
                    // yields 4 bytes, so p = 4.
                    sendM10CMD[p++] = 0x02;
                    sendM10CMD[p++] = 0x6e;
                }
                else
                    sendM10CMD[p++] = sendCMD[i];
            }



            // The limit is checked on the converted length p, not on the text length. This throw
            // happens while connected and leaves the connection open.
            if (p > 255)
            {
                throw new Exception("送信できるバイト数は最大256バイトです");
            }
            
            byte[] cmd = new byte[8];
            cmd[0] = 0x02;
            cmd[1] = 0x44;
            // p is at most 255 here, so the cast keeps its value.
            cmd[2] = (byte)p;
            cmd[3] = 0x30;
            cmd[4] = 0x03;
            try
            {
                ns.Write(cmd, 0, 5);
                ns.Write(sendM10CMD, 0, p);
                byte[] endcmd = new byte[8];
                endcmd[0] = 0x00;
                ns.Write(endcmd, 0, 1);
            }
            catch (Exception ex)
            {
                CloseNet();
                throw ex;
            }
        }

        /// <summary>
        /// 非同期文字列送信
        /// </summary>
        /// <param name="data"></param>
        /// <param name="bSendWait">送信完了まで待つ</param>
        /// <param name="bCloseOnSent">送信後に切断する</param>
        public void SendStringAsync(string data, bool bSendWait, bool bCloseOnSent)
        {
            // Errors do not reach the caller: they come back through OnSendCompleted with status
            // false. With the wait flag the event is raised here, after the wait, so a handler
            // that marshals onto the caller's thread with Invoke does not block on it.
            OnSendCompletedEventArgs e = new OnSendCompletedEventArgs(name, Interlocked.Increment(ref sendId));
            Task send = Task.Run(() =>
            {
                try
                {
                    SendString(data);
                    // Runs only when SendString returned normally, so status becomes true only
                    // after the optional close has also completed.
                    if (bCloseOnSent)
                        CloseNet();
                    e.status = true;
                }
                catch (Exception ex)
                {
                    e.msg = ex.Message;
                }
                if (!bSendWait)
                    RaiseSendCompleted(e);
            });
            if (bSendWait)
            {
                // Blocks the calling thread until the task ends. Send errors are caught inside the
                // task, so Wait does not throw for them.
                send.Wait();
                RaiseSendCompleted(e);
            }
        }

        private void RaiseSendCompleted(OnSendCompletedEventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null invocation.
            NotifySendCompletedHandler handler = OnSendCompleted;
            if (handler != null)
                handler(this, e);
        }
    }

    /// <summary>
    /// 送信完了通知
    /// </summary>
    public class OnSendCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Stays false unless the send finished without an exception. In that failure case msg
        /// holds the exception message.
        /// </summary>
        public bool status = false;
        public string connName;
        /// <summary>
        /// Holds the connection's counter value for this call, so an event can be matched to its
        /// SendStringAsync call.
        /// </summary>
        public int id;
        public string msg = "";

        public OnSendCompletedEventArgs(string connName, int id)
        {
            this.connName = connName;
            this.id = id;
        }
    }
}

/*
 * Holds the number, name, port and IP of one server as plain properties. ServerSetting, Servers
 * and XmlServers build these, and Connection copies the values when constructed from one.
 */
namespace M10
{
    /// <summary>
    /// サーバ情報設定クラス
    /// </summary>
    public class Server
    {
        //通信設定------------------------------------------------------
        private int _no;
        private int _port;
        private string _IP;
        private string _name;

        public int port
        {
            get { return _port; }
            set { _port = value; }
        }
        /// <summary>
        /// IPアドレス
        /// </summary>
        public string IP
        {
            get { return _IP; }
            set { _IP = value; }
        }
        /// <summary>
        /// サーバ番号
        /// </summary>
        public int no
        {
            get { return _no; }
        }
        /// <summary>
        /// サーバ名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Static and writable. It is read as the fallback port when an ini or XML entry has no
        /// port.
        /// </summary>
        public static int DefaultPort = 12001;
        public Server(int no, string name, int port, string IP)
        {
            _no = no;
            _name = name;
            _port = port;
            _IP = IP;
        }
    }
}

/*
 * Reads and writes the single-server connection settings kept in an ini file beside the entry
 * executable. The constructor derives the path and builds M10Server from the Setting section.
 * WriteSetting updates the file and replaces M10Server with a new Server carrying the written
 * values.
 */
using System;
using System.Text;
using System.Reflection;

namespace M10
{
    public class ServerSetting
    {
        private Server svr;
        public Server M10Server { get { return svr; } }
        private string iniFilePath = "";
        /// <summary>
        /// 通信設定を読込む
        /// </summary>
        public ServerSetting()
        {
            // 起動フォルダを表す文字列を取得する
            Assembly ctlAssembly = Assembly.GetEntryAssembly();
            string s = ctlAssembly.Location;
            // The whole path is lowercased and every ".exe" in it becomes ".ini". For example, a
            // program at C:\App\M10.exe reads c:\app\m10.ini.
            iniFilePath = s.ToLower().Replace(".exe", ".ini");
            svr = new Server(1, "Server", GetPort(), GetIP());
        }
        private int GetPort()
        {
            // A missing key yields Server.DefaultPort.
            return (int)IniFileHandler.GetPrivateProfileInt("Setting", "port", Server.DefaultPort, iniFilePath);
        }
        private string GetIP()
        {
            StringBuilder s = new StringBuilder(64);
            // The 64-character buffer limits the IP to 63 characters. A missing key gives an empty
            // string.
            IniFileHandler.GetPrivateProfileString("Setting", "ip", "", s, (uint)s.Capacity, iniFilePath);
            return s.ToString();
        }

        public void WriteSetting(int port, string IP)
        {
            IniFileHandler.WritePrivateProfileString("Setting", "port", port.ToString(), iniFilePath);
            IniFileHandler.WritePrivateProfileString("Setting", "ip", IP, iniFilePath);

            //旧iniとの互換性のため
            IniFileHandler.WritePrivateProfileString("Servers", "Count", "1", iniFilePath);
            IniFileHandler.WritePrivateProfileString("Server1", "name", "Server1", iniFilePath);
            IniFileHandler.WritePrivateProfileString("Server1", "ip", IP, iniFilePath);
            IniFileHandler.WritePrivateProfileString("Server1", "port", port.ToString(), iniFilePath);

            svr = new Server(1, "Server", port, IP);
        }
    }
}

/*
 * Declares P/Invoke entries for the Win32 private profile functions in kernel32. ServerSetting and
 * Servers use them to read and write the count, name, port and IP keys of the ini file beside the
 * executable.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace M10
{
    internal class IniFileHandler
    {
        // ini file 出力用の API
        [DllImport("kernel32.dll")]
        public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName);
        [DllImport("kernel32.dll")]
        public static extern uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);
        [DllImport("kernel32.dll")]
        public static extern uint WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);
    }

}

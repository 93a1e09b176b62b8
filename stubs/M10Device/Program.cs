// Stand-in for the M10 device, which these machines lack. It is not the device: it listens on
// 127.0.0.1 at the port given on its command line (default 12001), accepts the client's
// connections and prints each frame that M10.Connection sends, decoded:
//   reset: 01
//   data:  02 44 len 30 03, then len payload bytes, then 00
// The payload is printed as hex and as Shift_JIS text.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace M10Device
{
    static class Program
    {
        static readonly object consoleLock = new object();

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 12001;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Print("M10 device stand-in listening on 127.0.0.1:" + port);
            for (int n = 1; ; n++)
            {
                TcpClient client = listener.AcceptTcpClient();
                int conn = n;
                new Thread(() => Serve(client, conn)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client, int conn)
        {
            string who = "[" + conn + " " + client.Client.RemoteEndPoint + "] ";
            Print(who + "connected");
            try
            {
                using (NetworkStream ns = client.GetStream())
                {
                    int b;
                    while ((b = ns.ReadByte()) >= 0)
                    {
                        if (b == 0x01)
                        {
                            Print(who + "reset");
                            continue;
                        }
                        byte[] head = Read(ns, 4);
                        if (b != 0x02 || head[0] != 0x44 || head[2] != 0x30 || head[3] != 0x03)
                        {
                            Print(who + "unknown frame: " + Hex(new[] { (byte)b }.Concat(head).ToArray()));
                            continue;
                        }
                        byte[] payload = Read(ns, head[1]);
                        int end = ns.ReadByte();
                        Print(who + "data " + payload.Length + " bytes: " + Hex(payload) + " \"" +
                              Encoding.GetEncoding("shift_jis").GetString(payload) + "\"" +
                              (end == 0x00 ? "" : " (no closing 00)"));
                    }
                }
            }
            catch (IOException ex)
            {
                Print(who + ex.Message);
            }
            client.Close();
            Print(who + "closed");
        }

        static byte[] Read(NetworkStream ns, int count)
        {
            byte[] buf = new byte[count];
            for (int got = 0, r; got < count; got += r)
            {
                if ((r = ns.Read(buf, got, count - got)) == 0)
                    throw new IOException("connection closed inside a frame");
            }
            return buf;
        }

        static string Hex(byte[] data)
        {
            return BitConverter.ToString(data).Replace("-", " ");
        }

        static void Print(string line)
        {
            lock (consoleLock)
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + line);
        }
    }
}

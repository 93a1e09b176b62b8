using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace M10.Tests
{
    /// <summary>
    /// The device end of the client's connections: a TcpListener on 127.0.0.1 at a free port (or
    /// the one given) that keeps every byte it receives, over all its connections.
    /// </summary>
    public sealed class Device : IDisposable
    {
        readonly TcpListener listener;
        readonly List<byte> received = new List<byte>();
        int closed = 0;

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public Device(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        /// <summary>
        /// A port on which nothing listens.
        /// </summary>
        public static int ClosedPort()
        {
            using (Device device = new Device())
            {
                return device.Port;
            }
        }

        /// <summary>
        /// The frame that Connection sends for payload: 02 44 len 30 03, payload, 00.
        /// </summary>
        public static byte[] Frame(params byte[] payload)
        {
            return new byte[] { 0x02, 0x44, (byte)payload.Length, 0x30, 0x03 }.Concat(payload).Concat(new byte[] { 0x00 }).ToArray();
        }

        /// <summary>
        /// Waits up to timeout milliseconds for count bytes, then returns all received so far.
        /// </summary>
        public byte[] Received(int count, int timeout = 5000)
        {
            lock (received)
            {
                Wait(() => received.Count >= count, timeout);
                return received.ToArray();
            }
        }

        /// <summary>
        /// Waits up to five seconds for the client to close count connections.
        /// </summary>
        public bool Closed(int count)
        {
            lock (received)
            {
                return Wait(() => closed >= count, 5000);
            }
        }

        bool Wait(Func<bool> done, int timeout)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            while (!done() && DateTime.Now < end)
            {
                Monitor.Wait(received, 50);
            }
            return done();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Read(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        void Read(TcpClient client)
        {
            byte[] buf = new byte[1024];
            int n;
            try
            {
                using (NetworkStream ns = client.GetStream())
                {
                    while ((n = ns.Read(buf, 0, buf.Length)) > 0)
                    {
                        lock (received)
                        {
                            received.AddRange(buf.Take(n));
                            Monitor.PulseAll(received);
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            client.Close();
            lock (received)
            {
                closed++;
                Monitor.PulseAll(received);
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}

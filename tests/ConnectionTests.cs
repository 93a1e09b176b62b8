/*
 * Tests Connection directly against a Device: the bytes each call puts on the wire, the 255-byte
 * payload limit, errCount and Status across failed and later connects, and the SendStringAsync
 * reports. A data frame adds six bytes to its payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Xunit;

namespace M10.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void SendStringFramesTheShiftJisPayloadWithItsEscapes()
        {
            using (Device device = new Device())
            using (Connection conn = new Connection(0, "Server1", device.Port, "127.0.0.1"))
            {
                // "\41" is one byte, "\\" one backslash, "." is 02 6E; a lone backslash stays.
                conn.SendString(@"A.\41\\テ\x");
                // Payload 41, 02 6E, 41, 5C, 83 65 (テ in Shift_JIS), 5C 78: nine bytes, fifteen
                // with the frame.
                Assert.Equal(Device.Frame(0x41, 0x02, 0x6E, 0x41, 0x5C, 0x83, 0x65, 0x5C, 0x78), device.Received(15));
            }
        }

        [Fact]
        public void SendStringRefusesMoreThan255BytesAfterEscaping()
        {
            using (Device device = new Device())
            using (Connection conn = new Connection(0, "Server1", device.Port, "127.0.0.1"))
            {
                // 127 dots escape to 254 bytes, and A makes 255, the most allowed; 128 dots make
                // 256, and Throws needs exactly System.Exception.
                conn.SendString(new string('.', 127) + "A");
                Assert.Throws<Exception>(() => conn.SendString(new string('.', 128)));
                // Asking for 262 bytes yields only the 261 of the first frame, so the refused
                // string sent nothing.
                Assert.Equal(5 + 255 + 1, device.Received(262, 500).Length);
            }
        }

        [Fact]
        public void SendResetSendsOneAndSendBytesDropsMoreThan255()
        {
            using (Device device = new Device())
            using (Connection conn = new Connection(0, "Server1", device.Port, "127.0.0.1"))
            {
                conn.SendReset();
                // The 256-byte call throws nothing and sends nothing, so the device sees 01 and
                // then the two-byte frame: nine bytes.
                conn.SendBytes(new byte[256], 256);
                conn.SendBytes(new byte[] { 0x10, 0x20 }, 2);
                Assert.Equal(new byte[] { 0x01 }.Concat(Device.Frame(0x10, 0x20)), device.Received(9));
            }
        }

        [Fact]
        public void FailedConnectRaisesErrCountAndTheNextSendConnectsAgain()
        {
            int port = Device.ClosedPort();
            using (Connection conn = new Connection(0, "Server1", port, "127.0.0.1"))
            {
                Assert.ThrowsAny<SocketException>(() => conn.SendReset());
                Assert.Equal(1, conn.errCount);
                Assert.False(conn.Status);

                using (Device device = new Device(port))
                {
                    // A Device on the same port lets the next send reconnect; this sets Status and
                    // brings errCount back to 0.
                    conn.SendReset();
                    Assert.True(conn.Status);
                    Assert.Equal(0, conn.errCount);
                    Assert.Equal(new byte[] { 0x01 }, device.Received(1));
                }
            }
        }

        [Fact]
        public void SendStringAsyncReportsEachSendWithRisingIds()
        {
            using (Device device = new Device())
            using (Connection conn = new Connection(0, "Server1", device.Port, "127.0.0.1"))
            {
                List<OnSendCompletedEventArgs> reports = new List<OnSendCompletedEventArgs>();
                conn.OnSendCompleted += (sender, e) => reports.Add(e);

                conn.SendStringAsync("A", true, false);
                Assert.True(conn.Status);
                conn.SendStringAsync("B", true, true);
                // After a call whose last argument is true, Status reads false; after one with
                // false, it reads true.
                Assert.False(conn.Status);

                Assert.Equal(Device.Frame(0x41).Concat(Device.Frame(0x42)), device.Received(14));
                Assert.Equal(new[] { 1, 2 }, reports.Select(e => e.id));
                Assert.All(reports, e => Assert.True(e.status));
                Assert.All(reports, e => Assert.Equal("Server1", e.connName));
            }
        }

        [Fact]
        public void SendStringAsyncReportsAFailedConnect()
        {
            using (Connection conn = new Connection(0, "Server1", Device.ClosedPort(), "127.0.0.1"))
            {
                OnSendCompletedEventArgs report = null;
                conn.OnSendCompleted += (sender, e) => report = e;

                conn.SendStringAsync("A", true, false);
                // Read right after the call, so the report must be raised before SendStringAsync
                // returns; the failed connect comes back in it, not as an exception.
                Assert.False(report.status);
                Assert.NotEmpty(report.msg);
                Assert.Equal(1, conn.errCount);
            }
        }
    }
}

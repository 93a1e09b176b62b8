/*
 * Checks that Servers and XmlServers read the server list from m10client.ini and m10client.xml,
 * and that ServerSetting reads and writes a single server. Each test writes its file inside
 * ProgramDomain.Run, so the classes find it beside the copied entry assembly, and the test bodies
 * capture nothing, as Run requires.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace M10.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ServersListsTheIniFileServers()
        {
            ProgramDomain.Run(() =>
            {
                // Server2 has no port line, so its port should fall back to Server.DefaultPort,
                // and Count=2 bounds the indexer, so servers[2] throws.
                File.WriteAllText(ProgramDomain.Ini,
                    "[Servers]\nCount=2\n[Server1]\nname=A\nip=127.0.0.1\nport=12005\n[Server2]\nname=B\nip=127.0.0.2\n");
                Servers servers = new Servers();

                Assert.Equal(2, servers.Count);
                Assert.Equal("A", servers[0].name);
                Assert.Equal("127.0.0.1", servers[0].IP);
                Assert.Equal(12005, servers[0].port);
                Assert.Equal(Server.DefaultPort, servers[1].port);
                Assert.Throws<IndexOutOfRangeException>(() => servers[2]);
                Assert.Equal(new[] { "A", "B" }, servers.Select(s => s.name));
            });
        }

        [Fact]
        public void XmlServersListsTheXmlFileServers()
        {
            ProgramDomain.Run(() =>
            {
                // Server no="2" comes first and uses capitalised element names; the asserts expect
                // order by no (A, then B), either case of element name, and an empty Port read as
                // DefaultPort.
                File.WriteAllText(ProgramDomain.Xml,
                    "<Servers Count=\"2\"><Server no=\"2\"><Name>B</Name><IP>127.0.0.2</IP><Port></Port></Server>" +
                    "<Server no=\"1\"><name>A</name><ip>127.0.0.1</ip><port>12005</port></Server></Servers>");
                XmlServers servers = new XmlServers();

                Assert.Equal(2, servers.Count);
                Assert.Equal(new[] { "A", "B" }, servers.Select(s => s.name));
                Assert.Equal("127.0.0.2", servers[1].IP);
                Assert.Equal(12005, servers[0].port);
                Assert.Equal(Server.DefaultPort, servers[1].port);

                // An unclosed root element must make the constructor throw XmlException.
                File.WriteAllText(ProgramDomain.Xml, "<Servers Count=\"1\">");
                Assert.Throws<XmlException>(() => new XmlServers());
            });
        }

        [Fact]
        public void ServerSettingReadsAndWritesTheSingleServer()
        {
            ProgramDomain.Run(() =>
            {
                File.WriteAllText(ProgramDomain.Ini, "[Setting]\nip=127.0.0.1\nport=12005\n");
                Server server = new ServerSetting().M10Server;
                Assert.Equal("127.0.0.1", server.IP);
                Assert.Equal(12005, server.port);

                // Fresh instances must read the write back, and Servers must then list exactly one
                // server, named Server1.
                new ServerSetting().WriteSetting(12006, "127.0.0.2");
                server = new ServerSetting().M10Server;
                Assert.Equal("127.0.0.2", server.IP);
                Assert.Equal(12006, server.port);
                Server[] servers = new Servers().ToArray();
                Assert.Single(servers);
                Assert.Equal("Server1", servers[0].name);
                Assert.Equal("127.0.0.2", servers[0].IP);
                Assert.Equal(12006, servers[0].port);
            });
        }
    }
}

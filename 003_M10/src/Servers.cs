/*
 * Lists configured servers, numbered from 0, for indexed access and foreach. Servers reads the
 * count from the ini beside the executable and builds a fresh Server from section Server{n+1} on
 * every index. XmlServers instead loads an XML file with the same base name at construction, fills
 * an array once and answers every lookup from it. Both hand out a ServerEnumerator.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Xml;
using System.Reflection;

namespace M10
{
    public class Servers : IEnumerable<Server>
    {
        protected string progPath;
        /// <summary>
        /// The base constructor sets this from the ini. XmlServers resets it and then sets it from
        /// the XML Count attribute.
        /// </summary>
        protected int _count = 0;
        private string iniFilePath = "";

        public Servers()
        {
            Assembly ctlAssembly = Assembly.GetEntryAssembly();
            progPath = ctlAssembly.Location;
            iniFilePath = progPath.ToLower().Replace(".exe", ".ini");
            _count = (int)IniFileHandler.GetPrivateProfileInt("Servers", "Count", 0, iniFilePath);
        }
        public int Count { get { return _count; } }

        public virtual Server this[int key]
        {
            get
            {
                // Only the upper bound is checked here. A negative key is rejected by GetNameOf,
                // which also throws IndexOutOfRangeException.
                if (key >= _count)
                {
                    throw new IndexOutOfRangeException();
                }
                // The key is zero-based, so key 0 reads section Server1. Each access builds a new
                // Server, so changes made to a returned object are not kept.
                return new Server(key, GetNameOf(key), GetPortOf(key), GetIPOf(key));
            }
        }

        protected virtual string GetNameOf(int serverNo)
        {
            if (serverNo >= _count || serverNo < 0)
            {
                throw new IndexOutOfRangeException();
            }
            string section = String.Format("Server{0}", serverNo + 1);
            StringBuilder s = new StringBuilder(64);
            IniFileHandler.GetPrivateProfileString(section, "name", "", s, (uint)s.Capacity, iniFilePath);
            return s.ToString();
        }
        protected virtual int GetPortOf(int serverNo)
        {
            if (serverNo >= _count || serverNo < 0)
            {
                throw new IndexOutOfRangeException();
            }
            string section = String.Format("Server{0}", serverNo + 1);
            // A missing port falls back to Server.DefaultPort, while a missing name or IP falls
            // back to an empty string.
            return (int)IniFileHandler.GetPrivateProfileInt(section, "port", Server.DefaultPort, iniFilePath);
        }
        protected virtual string GetIPOf(int serverNo)
        {
            if (serverNo >= _count || serverNo < 0)
            {
                throw new IndexOutOfRangeException();
            }
            string section = String.Format("Server{0}", serverNo + 1);
            StringBuilder s = new StringBuilder(64);
            IniFileHandler.GetPrivateProfileString(section, "ip", "", s, (uint)s.Capacity, iniFilePath);
            return s.ToString();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new ServerEnumerator(this);
        }
        IEnumerator<Server> IEnumerable<Server>.GetEnumerator()
        {
            return new ServerEnumerator(this);
        }
    }

    public class XmlServers : Servers
    {
        Server[] svrs;
        private bool initStatus = true;
        public XmlServers()
            : base()
        {
            // Uses the same base path as the ini but with .xml. The ini count read by the base
            // constructor is discarded here.
            string xmlFilePath = progPath.ToLower().Replace(".exe", ".xml");
            _count = 0;
            try
            {
                XmlDocument xdoc = new XmlDocument();
                // With no resolver, Load does not fetch the document's external references.
                xdoc.XmlResolver = null;
                xdoc.Load(xmlFilePath);
                XmlNode root = xdoc.SelectSingleNode("/Servers");
                // The root Servers element must carry a Count attribute. A missing root or
                // attribute throws NullReferenceException, which ends in the catch.
                _count = int.Parse(root.Attributes["Count"].Value);
                svrs = new Server[_count];

                XmlNodeList svrNodes = xdoc.SelectNodes("/Servers/Server");
                foreach (XmlNode svrNode in svrNodes)
                {
                    // no is one-based and stored at no-1. A no of 0 or above Count throws
                    // IndexOutOfRangeException, and array slots with no matching Server element
                    // stay null.
                    int no = int.Parse(svrNode.Attributes["no"].Value);
                    XmlNodeList xmlElems = svrNode.ChildNodes;
                    svrs[no - 1] = new Server(no - 1, "", Server.DefaultPort, "");
                    foreach (XmlNode xmlElem in xmlElems)
                    {
                        // Child element names match case-insensitively and unknown names are
                        // ignored. A missing element leaves the empty name or IP, or DefaultPort.
                        string name = xmlElem.Name.ToUpper();
                        switch (name)
                        {
                            case "NAME":
                                svrs[no-1].name = xmlElem.InnerText;
                                break;
                            case "IP":
                                svrs[no-1].IP = xmlElem.InnerText;
                                break;
                            case "PORT":
                                // An empty PORT gives DefaultPort, and a non-numeric one throws
                                // FormatException.
                                if(xmlElem.InnerText == "")
                                    svrs[no-1].port = Server.DefaultPort;
                                else
                                    svrs[no-1].port = int.Parse(xmlElem.InnerText);
                                break;
                        }
                    }
                }
            }
            catch
            {
                // Any failure resets the count, marks the object as failed and rethrows, so the
                // constructor ends with the exception.
                _count = 0;
                initStatus = false;
                throw;
            }
        }

        public override Server this[int key]
        {
            get
            {
                // Unlike the base indexer, this returns the stored Server, so the same object
                // comes back on each call and changes to it persist. A slot never filled from the
                // XML returns null.
                if (!initStatus) throw new InvalidOperationException();
                if (key >= _count)
                {
                    throw new IndexOutOfRangeException();
                }
                return svrs[key];
            }
        }

        protected override string GetNameOf(int serverNo)
        {
            if (!initStatus) throw new InvalidOperationException();
            if (serverNo >= _count || serverNo < 0)
            {
                throw new IndexOutOfRangeException();
            }
            return svrs[serverNo].name;
        }
        protected override int GetPortOf(int serverNo)
        {
            if (!initStatus) throw new InvalidOperationException();
            if (serverNo >= _count || serverNo < 0)
            {
                throw new IndexOutOfRangeException();
            }
            return svrs[serverNo].port;
        }
        protected override string GetIPOf(int serverNo)
        {
            if (!initStatus) throw new InvalidOperationException();
            if (serverNo >= _count || serverNo < 0)
            {
                throw new IndexOutOfRangeException();
            }
            return svrs[serverNo].IP;
        }
    }
}

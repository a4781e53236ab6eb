/*
 * Reads a fixed XML file in the e-mail client app folder into a list of POP3 server entries, once,
 * when the manager is built, and hands that same list out on request. The constructor calls the
 * loader. The loader builds the file path from cPathManager's absolute apps path, turns each
 * Pop3Servers/Pop3Server element into a cPopServerItem and skips entries that repeat an earlier
 * one. A missing file gives an empty list rather than an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Zallania.WebOS.Core.Cts;
using Zallania.WebOS.Core.System;
using Zallania.WebOS.Core.Utils;

namespace Zallania.WebOS.Core.Apps.EmailClient
{
    public class cPop3ServerManager
    {
        /// <summary>
        /// Filled once per instance, so later edits to the XML file are seen only by a newly
        /// created manager.
        /// </summary>
        List<cPopServerItem> _lstPop3Server = new List<cPopServerItem>();

        public cPop3ServerManager()
        {
            _lstPop3Server = LoadPop3ServersXmlFile();
        }

        /// <summary>
        /// This methods allows other webOS sub-system to get a list of availbale PoP3 servers.
        /// </summary>
        /// <returns></returns>
        public List<cPopServerItem> GetAvailablePop3ServerList()
        {
            // Returns the field itself, not a copy, so a caller that adds or removes items changes
            // what every later caller of this instance gets.
            return _lstPop3Server;
        }

        /// <summary>
        /// Loads webOS saved PoP3 server list.
        /// </summary>
        /// <returns></returns>
        List<cPopServerItem> LoadPop3ServersXmlFile()
        {
            List<cPopServerItem> lstPop3Servers = new List<cPopServerItem>();

            cPathManager pathMgr = new cPathManager();
            String strServerXmlFile = String.Format(@"{0}//{1}//inc//xml//PopServers.xml",
                                                pathMgr.getAppsPath(cAppCts.PathType.ABSOLUTE),
                                                "AppEmailClient");
            if (File.Exists(strServerXmlFile))
            {
                XmlDocument xmlDocPOP3Servers = new XmlDocument();
                // With no resolver, external DTDs or entities that the file references are not
                // fetched during Load.
                xmlDocPOP3Servers.XmlResolver = null;
                xmlDocPOP3Servers.Load(strServerXmlFile);
                if (xmlDocPOP3Servers != null && xmlDocPOP3Servers.HasChildNodes)
                {
                    // Selected from the document node, so this matches only when the root element
                    // is named Pop3Servers.
                    XmlNodeList xmlNodeListPop3Servers = xmlDocPOP3Servers.SelectNodes("Pop3Servers");
                    if (xmlNodeListPop3Servers != null)
                    {
                        cPopServerItem popServerItem = null;

                        // Only direct Pop3Server children of that root are read; nested or
                        // differently named elements are ignored.
                        XmlNodeList xmlNodeListPop3Server = xmlDocPOP3Servers.SelectNodes("Pop3Servers/Pop3Server");
                        foreach (XmlNode xmlNodePop3Server in xmlNodeListPop3Server)
                        {
                            //Build object.
                            popServerItem = new cPopServerItem();
                            //Read PoP3 server list
                            if (xmlNodePop3Server != null && xmlNodePop3Server.Attributes["name"] != null)
                            {
                                // The name attribute fills ServerDescription, while the Name child
                                // element below fills ServerName; any field whose XML is missing
                                // keeps the cPopServerItem default.
                                popServerItem.ServerDescription = xmlNodePop3Server.Attributes["name"].Value;
                            }
                            XmlNode xmlNodePop3Name = xmlNodePop3Server.SelectSingleNode("Name");
                            if (xmlNodePop3Name != null)
                            {
                                popServerItem.ServerName = xmlNodePop3Name.InnerText;
                            }
                            XmlNode xmlNodePop3Login = xmlNodePop3Server.SelectSingleNode("Login");
                            if (xmlNodePop3Login != null)
                            {
                                popServerItem.UserLogin = xmlNodePop3Login.InnerText;
                            }
                            XmlNode xmlNodePop3Pwd = xmlNodePop3Server.SelectSingleNode("Password");
                            if (xmlNodePop3Pwd != null)
                            {
                                popServerItem.UserPassword = xmlNodePop3Pwd.InnerText;
                            }
                            XmlNode xmlNodePop3Port = xmlNodePop3Server.SelectSingleNode("Port");
                            if (xmlNodePop3Port != null)
                            {
                                String strPOPServerPort = xmlNodePop3Port.InnerText;
                                // This fallback applies when the element is empty or is not an
                                // integer; a missing Port element leaves the item's own default,
                                // which is also 110.
                                int intPOPServerPort = 110;
                                if (!String.IsNullOrEmpty(strPOPServerPort))
                                {
                                    // TryParse writes 0 into the variable when it fails, so the
                                    // value is set back to 110. For example, 'abc' gives 110 and
                                    // '995' gives 995. No range check is made, so '-1' is kept.
                                    if (!int.TryParse(strPOPServerPort, out intPOPServerPort)) intPOPServerPort = 110;
                                }
                                popServerItem.ServerPort = intPOPServerPort;
                            }
                            XmlNode xmlNodePop3UseSSL = xmlNodePop3Server.SelectSingleNode("UseSSL");
                            if (xmlNodePop3UseSSL != null)
                            {
                                String strPOPServerUseSSL = xmlNodePop3UseSSL.InnerText;
                                bool booPOPServerUseSSL = false;
                                if (!String.IsNullOrEmpty(strPOPServerUseSSL))
                                {
                                    // bool.TryParse accepts only 'true' or 'false' in any letter
                                    // case; anything else, such as '1' or 'yes', leaves false.
                                    bool.TryParse(strPOPServerUseSSL, out booPOPServerUseSSL);
                                }
                                popServerItem.ServerUseSSL = booPOPServerUseSSL;
                            }
                            XmlNode xmlNodePop3Icon = xmlNodePop3Server.SelectSingleNode("Icon");
                            if (xmlNodePop3Icon != null)
                            {
                                popServerItem.ServerIcon = xmlNodePop3Icon.InnerText;
                            }
                            //Adding POP3 server.
                            if (!lstPop3Servers.Exists(s => s.ServerDescription == popServerItem.ServerDescription && s.ServerName == popServerItem.ServerName && s.ServerPort == popServerItem.ServerPort && s.UserLogin == popServerItem.UserLogin))
                            {
                                // An entry is dropped when its description, server name, port and
                                // login all match one already kept. Password, SSL flag and icon
                                // are not compared, so of two entries that differ only in
                                // password, the first is kept.
                                lstPop3Servers.Add(popServerItem);
                            }
                        }
                    }
                }
            }
            return lstPop3Servers;
        }
    }
}

/*
 * Wraps a POP3 client session for one mailbox, whose server, port, SSL flag and credentials come
 * from the constructor. pop3Connect and pop3Disconnect keep the _booConnected flag in step with
 * the shared _popClient. GetEmails and GetEmailsCount only contact the server while that flag is
 * set, and otherwise return an empty list or -1. GetEmails maps one server message into a
 * cEmailItem, and toXmlDocument turns such items into a root/email XML document. Callers must
 * connect first, and the connection persists across calls until pop3Disconnect.
 */
namespace Zallania.WebOS.Core.Apps.EmailClient
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Xml;
    
    /// <summary>
    /// Get emails from POP3 server.
    /// </summary>
    public class cEmailService
    {
        #region ATTRIBUTS
        
        private string _strPopServer;

        private string _strPopUser;
        
        private string _strPopPassword;
        
        /// <summary>
        /// 110 is the usual plain POP3 port, but the constructor always overwrites it with the
        /// given port.
        /// </summary>
        private int _intPopPort = 110;
        
        private bool _booPopSSL;

        /// <summary>
        /// Tracks a successful connect and authenticate. Every server-facing method checks it
        /// before using _popClient.
        /// </summary>
        private bool _booConnected;
        
        /// <summary>
        /// A single client is created with the service and reused across every connect and
        /// disconnect cycle.
        /// </summary>
        private OpenPOP.POP3.POPClient _popClient = new OpenPOP.POP3.POPClient();

        private Hashtable _msgs = new Hashtable();
        #endregion
                
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor.
        /// </summary>
        public cEmailService(string pStrPopServer, int pIntPort, bool pBooSSL, string pStrPopUser, string pStrPopPassword)
        {
            this._strPopServer = pStrPopServer;

            this._strPopUser = pStrPopUser;

            this._strPopPassword = pStrPopPassword;

            this._intPopPort = pIntPort;

            this._booPopSSL = pBooSSL;
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Connect to POP3 server.
        /// </summary>
        /// <returns>result of connection.</returns>
        public string pop3Connect()
        {
            // Results come back as status strings, not exceptions, so callers must compare the
            // returned text.
            if (!_booConnected)
            {
                if ((!string.IsNullOrEmpty(this._strPopServer)) && (!string.IsNullOrEmpty(this._strPopUser)) && (!string.IsNullOrEmpty(this._strPopPassword)))
                {
                    // The client is disconnected before it connects, so a connection left
                    // half-open by an earlier failed attempt is reset.
                    _popClient.Disconnect();

                    try
                    {
                        _popClient.Connect(this._strPopServer, this._intPopPort, this._booPopSSL);

                        _popClient.Authenticate(_strPopUser, _strPopPassword);

                        this._booConnected = true;
                    }
                    catch (Exception er)
                    {
                        // A connect or authentication failure returns the exception message, and
                        // _booConnected stays false.
                        return er.Message;
                    }

                    return "Connected !";
                }

                return "Missing infos";
            }

            return "You are already connected !";
        }

        /// <summary>
        /// Disconnect from POP3 server.
        /// </summary>
        /// <returns>Disconnect result.</returns>
        public string pop3Disconnect()
        {
            // The flag is cleared only after a connected session closes. Otherwise nothing changes
            // and a failure text is returned.
            if ((this._booConnected) && (this._popClient != null))
            {
                this._popClient.Disconnect();

                this._booConnected = false;

                return "Disconnected...";
            }

            return "Failed to disconnect...";
        }

        /// <summary>
        /// Return mails items.
        /// </summary>
        /// <param name="pStrServerMessage">Server message.</param>
        /// <param name="pIntEmailIndex">Email index.</param>
        /// <returns>Items.</returns>
        public List<cEmailItem> GetEmails(ref string pStrServerMessage, int pIntEmailIndex)
        {
            List<cEmailItem> lstItems = new List<cEmailItem>();

            if ((this._booConnected) && (this._popClient != null))
            {
                // The message count is fetched from the server on each call.
                int intMsgCount = _popClient.GetMessageCount();

                // The index must not exceed the server's message count, so at most one message is
                // fetched per call.
                if ((intMsgCount > 0) && (intMsgCount >= pIntEmailIndex))
                {
                    // The false argument is passed to the library's GetMessage call together with
                    // the index.
                    OpenPOP.MIMEParser.Message msg = _popClient.GetMessage(pIntEmailIndex, false);

                    if (msg != null)
                    {
                        string strFromAddress = msg.From;

                        string strToAddress = string.Empty;

                        // Each recipient is followed by ", ", so the joined text keeps a trailing
                        // separator. For two recipients "a" and "b" it gives "a, b, ".
                        if (msg.TO.Length > 0)
                        {
                            foreach (string strIter in msg.TO)
                            {
                                strToAddress += string.Format("{0}, ", strIter);
                            }
                        }

                        string strSubject = msg.Subject;

                        string strMessageBody = string.Empty;

                        if (msg.MessageBody.Count > 0)
                        {
                            // Only the first body part is used, and other parts are ignored.
                            strMessageBody = msg.MessageBody[0].ToString();
                        }

                        // The body counts as HTML only when the whole message's content type is
                        // exactly text/html, ignoring case.
                        string strMessageBodyHtml = string.Equals(msg.ContentType, "text/html", StringComparison.OrdinalIgnoreCase) ? strMessageBody : string.Empty;

                        string strContentType = msg.ContentType;

                        string strMessageDate = msg.Date;

                        cEmailItem email = new cEmailItem();

                        // Empty headers are skipped, so the cEmailItem defaults of "" and
                        // DateTime.MinValue remain.
                        if (!string.IsNullOrEmpty(strFromAddress))
                        {
                            email.FromAddress = strFromAddress;
                        }

                        if (!string.IsNullOrEmpty(strToAddress))
                        {
                            email.ToAddress = strToAddress;
                        }

                        if (!string.IsNullOrEmpty(strSubject))
                        {
                            email.Title = strSubject;
                        }

                        if (!string.IsNullOrEmpty(strMessageDate))
                        {
                            DateTime dtTempDate;

                            if (DateTime.TryParse(strMessageDate, out dtTempDate))
                            {
                                email.Date = dtTempDate;
                            }
                        }

                        // The HTML branch wins when present. When both bodies are empty, Content
                        // stays "" and IsHtml stays false.
                        if (!string.IsNullOrEmpty(strMessageBodyHtml))
                        {
                            email.Content = strMessageBodyHtml;

                            email.IsHtml = true;
                        }
                        else if (!string.IsNullOrEmpty(strMessageBody))
                        {
                            email.Content = strMessageBody;

                            email.IsHtml = false;
                        }

                        // The list holds zero or one item: one when a message was read, zero when
                        // not connected, out of range, or when no message came back.
                        lstItems.Add(email);
                    }
                }
            }

            return lstItems;
        }

        /// <summary>
        /// Email count.
        /// </summary>
        /// <param name="pStrServerMessage">Server message.</param>
        /// <returns>Email count.</returns>
        public int GetEmailsCount(ref string pStrServerMessage)
        {
            // -1 signals "not connected", which is different from a real count of 0.
            int intMsgCount = -1;

            if ((this._booConnected) && (this._popClient != null))
            {
                intMsgCount = _popClient.GetMessageCount();
            }

            return intMsgCount;
        }

        /// <summary>
        /// Return XML document.
        /// </summary>
        /// <param name="pLstItems">Input items list.</param>
        /// <returns>XML document.</returns>
        public XmlDocument toXmlDocument(List<cEmailItem> pLstItems)
        {
            XmlDocument xmlDocument = new XmlDocument();
            
            if ((pLstItems != null) && (pLstItems.Count > 0))
            {
                XmlNode docNode = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
                
                xmlDocument.AppendChild(docNode);

                XmlNode rootNode = xmlDocument.CreateElement("root");

                xmlDocument.AppendChild(rootNode);

                foreach (cEmailItem email in pLstItems)
                {
                    XmlNode itemNode = xmlDocument.CreateElement("email");

                    rootNode.AppendChild(itemNode);

                    XmlNode fromNode = xmlDocument.CreateElement("from");

                    fromNode.InnerText = email.FromAddress;
                    
                    itemNode.AppendChild(fromNode);

                    XmlNode toNode = xmlDocument.CreateElement("to");

                    toNode.InnerText = email.ToAddress;

                    itemNode.AppendChild(toNode);

                    XmlNode dateNode = xmlDocument.CreateElement("date");

                    // The date is formatted with the server's current culture short date and short
                    // time, so its text depends on locale.
                    dateNode.InnerText = string.Format("{0} {1}", email.Date.ToShortDateString(), email.Date.ToShortTimeString());

                    itemNode.AppendChild(dateNode);

                    XmlNode titleNode = xmlDocument.CreateElement("title");

                    titleNode.InnerText = email.Title;
                    
                    itemNode.AppendChild(titleNode);

                    XmlNode contentNode = xmlDocument.CreateElement("content");

                    // The content goes into a CDATA section, so HTML markup in the body is kept as
                    // text and not parsed as XML.
                    contentNode.AppendChild(xmlDocument.CreateCDataSection(email.Content));
                    
                    itemNode.AppendChild(contentNode);

                    XmlNode isHtmlNode = xmlDocument.CreateElement("isHtml");

                    // bool.ToString gives "True" or "False" with a capital first letter.
                    isHtmlNode.InnerText = email.IsHtml.ToString();

                    itemNode.AppendChild(isHtmlNode);
                }
            }
            
            return xmlDocument;
        }
        #endregion
    }
}

/*
 * Holds one POP3 server entry as plain get/set properties with no validation. The field
 * initialisers are the values an entry keeps when the loader finds no matching XML element.
 */
using System;

namespace Zallania.WebOS.Core.Apps.EmailClient
{
    public class cPopServerItem
    {
        #region Attributes

        string _strServerDescription = String.Empty;
        string _strServerName = String.Empty;
        string _strUserLogin = String.Empty;
        string _strUserPassword = String.Empty;
        /// <summary>
        /// The default POP3 port; the loader also falls back to 110 when a Port element is empty or
        /// not a number.
        /// </summary>
        int _intServerPort = 110;
        /// <summary>
        /// Starts false, so SSL stays off unless a UseSSL element parses as true.
        /// </summary>
        bool _booServerUseSSL;
        string _strServerIcon = String.Empty;

        #endregion

        #region Properties

        public string ServerDescription
        {
            get { return _strServerDescription; }
            set { _strServerDescription = value; }
        }

        public string ServerName
        {
            get { return _strServerName; }
            set { _strServerName = value; }
        }

        public string UserLogin
        {
            get { return _strUserLogin; }
            set { _strUserLogin = value; }
        }

        public string UserPassword
        {
            get { return _strUserPassword; }
            set { _strUserPassword = value; }
        }

        public int ServerPort
        {
            get { return _intServerPort; }
            set { _intServerPort = value; }
        }

        public bool ServerUseSSL
        {
            get { return _booServerUseSSL; }
            set { _booServerUseSSL = value; }
        }

        public string ServerIcon
        {
            get { return _strServerIcon; }
            set { _strServerIcon = value; }
        }

        #endregion
    }
}

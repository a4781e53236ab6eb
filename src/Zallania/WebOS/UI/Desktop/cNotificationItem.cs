/*
 * Holds one desktop notification as plain data: an icon file name, a title, a message text and a
 * read flag, with no behavior beyond getting and setting them.
 */
using System;
using Zallania.WebOS.Core.Cts;

namespace Zallania.WebOS.UI.Desktop
{
    public class cNotificationItem
    {
        /// <summary>
        /// Defaults to "info.png" only with the parameterless constructor; the three-argument
        /// constructor always overwrites it, even with null.
        /// </summary>
        private String _strIcon = "info.png";

        public String NotificationIcon
        {
            get { return _strIcon; }
            set { _strIcon = value; }
        }

        private String _strTitle;

        public String NotificationTitle
        {
            get { return _strTitle; }
            set { _strTitle = value; }
        }

        private String _strMessage;

        public String NotificationMessage
        {
            get { return _strMessage; }
            set { _strMessage = value; }
        }

        /// <summary>
        /// Starts false, so a new notification counts as unread until the flag is set.
        /// </summary>
        private Boolean _booWasRead;

        public Boolean NotificationWasRead
        {
            get { return _booWasRead; }
            set { _booWasRead = value; }
        }

        public cNotificationItem()
        {

        }

        public cNotificationItem(String pStrIcon, String pStrTitle, String pStrMessage)
        {
            _strIcon = pStrIcon;
            _strTitle = pStrTitle;
            _strMessage = pStrMessage;
        }

    }

}

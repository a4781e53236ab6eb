/*
 * Holds one desktop notification: the icon file name, title, message and a read flag. They are
 * exposed through plain get/set properties that do no checking.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Core.UI.Desktop
{
    public class cNotificationItem
    {
        // Members
        private string _strIcon = "info.png";
        private string _strTitle = null;
        private string _strMessage = null;
        /// <summary>
        /// Starts false under both constructors, and only the NotificationWasRead setter changes
        /// it.
        /// </summary>
        private bool _booWasRead = false;


        // Construct
		public cNotificationItem()
        {
        }
        /// <summary>
        /// Sets the icon, title and message in one call; the read flag keeps its false default.
        /// </summary>
        public cNotificationItem(string pStrIcon, string pStrTitle, string pStrMessage)
        {
            _strIcon = pStrIcon;
            _strTitle = pStrTitle;
            _strMessage = pStrMessage;
        }


        // Properties
        public string NotificationIcon
        {
            get
            {
                return _strIcon;
            }
            set
            {
                _strIcon = value;
            }
        }
        public string NotificationTitle
        {
            get
            {
                return _strTitle;
            }
            set
            {
                _strTitle = value;
            }
        }
        public string NotificationMessage
        {
            get
            {
                return _strMessage;
            }
            set
            {
                _strMessage = value;
            }
        }
        public bool NotificationWasRead
        {
            get
            {
                return _booWasRead;
            }
            set
            {
                _booWasRead = value;
            }
        }
    }
}

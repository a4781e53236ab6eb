/*
 * Base type for the dialog layout template. cDialog loads a template and accepts it only if it
 * derives from this class, then copies its ID, related app, title and size into these properties.
 * The defaults of 300 wide and 200 high are always overwritten when cDialog does the loading.
 */
using System;
using Zallania.WebOS.Core.Apps;

namespace Zallania.WebOS.UI.Window
{
    public abstract class aDialogBoxBase : System.Web.UI.UserControl
    {
        private string _strDialogTitle = string.Empty;

        private String _strDialogID;

        public String DialogID
        {
            get { return _strDialogID; }
            set { _strDialogID = value; }
        }

        private String _strRelatedAppID;

        public String DialogRelatedAppID
        {
            get { return _strRelatedAppID; }
            set { _strRelatedAppID = value; }
        }

        public string DialogTitle
        {
            get { return _strDialogTitle; }
            set { _strDialogTitle = value; }
        }

        private int _intDialogWidth = 300;

        public int DialogWidth
        {
            get { return _intDialogWidth; }
            set { _intDialogWidth = value; }
        }

        private int _intDialogHeight = 200;

        public int DialogHeight
        {
            get { return _intDialogHeight; }
            set { _intDialogHeight = value; }
        }
    }

}

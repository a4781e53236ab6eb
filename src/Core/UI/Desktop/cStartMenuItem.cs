/*
 * Describes one start menu entry: its icon, label, app, picture and whether it opens a sub-menu.
 * The entry is built only through settable properties and has no logic of its own.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Core.UI.Desktop
{
    public class cStartMenuItem
    {
        // Members
        private string _strIcon = null;
        private string _strLabel = null;
        private string _strApp = null;
        private string _strPicture = null;
        /// <summary>
        /// False unless set; this class only records the flag and builds no sub-menu itself.
        /// </summary>
        private bool _booHasSubMenu = false;


        // Construct
        public cStartMenuItem()
        {
        }


        // Properties
        public string Icon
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
        public string Label
        {
            get
            {
                return _strLabel;
            }
            set
            {
                _strLabel = value;
            }
        }
        public string App
        {
            get
            {
                return _strApp;
            }
            set
            {
                _strApp = value;
            }
        }
        public string Picture
        {
            get
            {
                return _strPicture;
            }
            set
            {
                _strPicture = value;
            }
        }
        public bool HasSubMenu
        {
            get
            {
                return _booHasSubMenu;
            }
            set
            {
                _booHasSubMenu = value;
            }
        }

    }

}

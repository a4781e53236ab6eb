/*
 * Holds one start menu entry's icon, label, application, picture and submenu flag as plain get/set
 * properties with no checks.
 */
namespace Zallania.WebOS.UI.Desktop
{
    public class cStartMenuItem
    {
        /// <summary>
        /// String fields stay null until they are set, and HasSubMenu defaults to false.
        /// </summary>
        private string _strIcon;
        private string _strLabel;
        private string _strApp;
        private string _strPicture;
        private bool _booHasSubMenu;

        public string Icon
        {
            get { return this._strIcon; }
            set { this._strIcon = value; }
        }

        public string Label
        {
            get { return this._strLabel; }
            set { this._strLabel = value; }
        }

        public string App
        {
            get { return this._strApp; }
            set { this._strApp = value; }
        }

        public string Picture
        {
            get { return this._strPicture; }
            set { this._strPicture = value; }
        }

        public bool HasSubMenu
        {
            get { return this._booHasSubMenu; }
            set { this._booHasSubMenu = value; }
        }
    }
}

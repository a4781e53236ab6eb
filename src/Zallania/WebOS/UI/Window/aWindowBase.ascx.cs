/*
 * Abstract user-control base for the window template. It holds the title, size, minimum size,
 * position, button, toolbar, menu, status bar and scrollbar settings that cWindow copies into the
 * template before placing it on the page. Every property is a plain field wrapper except the icon
 * getter, which looks for an app-specific icon on disk whenever no icon was set explicitly. The
 * defaults give a 100 by 50 resizable window with close, maximize and minimize buttons, a status
 * bar and scrollbars, but no toolbar or menu.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Zallania.WebOS.UI.Layout;
using Zallania.WebOS.Core.Apps;
using System.IO;

namespace Zallania.WebOS.UI.Window
{
    public abstract class aWindowBase : System.Web.UI.UserControl
    {

        /// <summary>
        /// Position fields default to 0. cWindow.OnInit does not copy position values into this
        /// class, so they stay 0 unless set directly.
        /// </summary>
        private int _intWindowLeftPosition = 0;
        private int _intWindowTopPosition = 0;
        /// <summary>
        /// The window ID also names the app folder under ~/Apps that the icon lookup searches.
        /// </summary>
        private string _strWindowID;

        private string _strWindowTitle = string.Empty;
        private int _intWindowWidth = 100;
        private int _intWindowHeight = 50;

        private int _intWindowMinimumWidth = 100;
        private int _intWindowMinimumHeight = 50;

        private bool _booWindowIsResizable = true;

        private string _strWindowIconFilename = string.Empty;

        private bool _booWindowDisplayCloseButton = true;
        private bool _booWindowDisplayMaximizeButton = true;
        private bool _booWindowDisplayMinimizeButton = true;

        private bool _booWindowDisplayToolbar = false;
        private bool _booWindowDisplayMenu = false;
        private bool _booWindowDisplayStatusbar = true;

        private bool _booWindowShowScrollbars = true;

        private cToolbarManager _toolbar = null;
        private cMenuManager _menu = null;

        private string _strStatusBarText = string.Empty;


        #region Public properties

        public string WindowID
        {
            get { return _strWindowID; }
            set { _strWindowID = value; }
        }
        public string WindowTitle
        {
            get { return _strWindowTitle; }
            set { _strWindowTitle = value; }
        }
        public string WindowIconFilename
        {
            get
            {
                // Reading this property can make up to two file existence checks per read, and it
                // needs Page and Server to be available.
                return GetAppCustomIcon();
            }
            // Setting a non-empty value here turns off the app icon lookup entirely.
            set { _strWindowIconFilename = value; }
        }
        public int WindowWidth
        {
            get { return _intWindowWidth; }
            set { _intWindowWidth = value; }
        }

        public int WindowHeight
        {
            get { return _intWindowHeight; }
            set { _intWindowHeight = value; }
        }

        public int WindowMinimumWidth
        {
            get { return _intWindowMinimumWidth; }
            set { _intWindowMinimumWidth = value; }
        }

        public int WindowMinimumHeight
        {
            get { return _intWindowMinimumHeight; }
            set { _intWindowMinimumHeight = value; }
        }

        public bool WindowIsResizable
        {
            get { return _booWindowIsResizable; }
            set { _booWindowIsResizable = value; }
        }

        public int WindowLeftPosition
        {
            get { return _intWindowLeftPosition; }
            set { _intWindowLeftPosition = value; }
        }

        public int WindowTopPosition
        {
            get { return _intWindowTopPosition; }
            set { _intWindowTopPosition = value; }
        }


        public bool WindowDisplayCloseButton
        {
            get { return _booWindowDisplayCloseButton; }
            set { _booWindowDisplayCloseButton = value; }
        }
        public bool WindowDisplayMaximizeButton
        {
            get { return _booWindowDisplayMaximizeButton; }
            set { _booWindowDisplayMaximizeButton = value; }
        }
        public bool WindowDisplayMinimizeButton
        {
            get { return _booWindowDisplayMinimizeButton; }
            set { _booWindowDisplayMinimizeButton = value; }
        }
        public bool WindowDisplayToolbar
        {
            get { return _booWindowDisplayToolbar; }
            set { _booWindowDisplayToolbar = value; }
        }
        public bool WindowDisplayStatusBar
        {
            get { return _booWindowDisplayStatusbar; }
            set { _booWindowDisplayStatusbar = value; }
        }


        public bool WindowDisplayMenu
        {
            get { return _booWindowDisplayMenu; }
            set { _booWindowDisplayMenu = value; }
        }

        public cToolbarManager WindowToolbar
        {
            get { return _toolbar; }
            set { _toolbar = value; }
        }
        public cMenuManager WindowMenu
        {
            get { return _menu; }
            set { _menu = value; }
        }
        public string StatusBarText
        {
            get { return _strStatusBarText; }
            set { _strStatusBarText = value; }
        }

        public bool WindowShowScrollbars
        {
            get { return _booWindowShowScrollbars; }
            set { _booWindowShowScrollbars = value; }
        }


        #endregion


        private string GetAppCustomIcon()
        {
            // Windows app call
            string strRetIconPath = string.Empty;

            // The lookup runs only when no icon was set and a window ID exists; otherwise the
            // stored value, possibly empty, is returned unchanged.
            if (String.IsNullOrEmpty(_strWindowIconFilename) && !String.IsNullOrEmpty(_strWindowID))
            {
                // The themed icon is tried first: for window ID Notes and theme Blue this checks
                // ~/Apps/Notes/inc/icons/App.Blue.16x16.png.
                strRetIconPath = String.Format("~/Apps/{0}/inc/icons/App.{1}.16x16.png", _strWindowID, this.Page.Theme);
                if (File.Exists(Server.MapPath(strRetIconPath)))
                {
                    return strRetIconPath;
                }
                else
                {
                    // The fallback is the theme-independent icon, which is
                    // ~/Apps/Notes/inc/icons/App.16x16.png in the same example.
                    strRetIconPath = String.Format("~/Apps/{0}/inc/icons/App.16x16.png", _strWindowID);
                    if (File.Exists(Server.MapPath(strRetIconPath)))
                    {
                        return strRetIconPath;
                    }
                }
            }


            // This is reached when neither file exists or the lookup was skipped; in the first
            // case it returns the empty string.
            return _strWindowIconFilename;
        }

    }
}

/*
 * A user control that wraps the controls declared inside it in a window frame. During OnInit it
 * requires Container to be set, creates toolbar and menu managers, and loads the
 * ~/inc/Templates/UCWindow.ascx template as an aWindowBase. It then copies its settings into the
 * template, moves its own child controls into the template's windowPlaceholder, and registers the
 * app's stylesheet and scripts for the client. Settings must therefore be assigned before Init,
 * because later changes do not reach the template. Helper methods store view state under keys
 * prefixed by the window ID and push status bar text to the browser through registered script.
 */
#region Using
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Zallania.WebOS.UI.Desktop;
using Zallania.WebOS.Core.Cts;
using Zallania.WebOS.Core.System;
using System.Collections.Generic;
using Zallania.WebOS.UI.Layout;
using Zallania.WebOS.Core.Apps;
using System.IO;
using System.Web.UI.Design;

using System.Reflection.Emit;
using System.Web.Compilation;

#endregion

namespace Zallania.WebOS.UI.Window
{
	/// <summary>
	/// Class to create an WebOS Window
	/// </summary>
	public class cWindow : UserControl
	{

        #region "Properties"
        /// <summary>
        /// The size, button and bar defaults match those of aWindowBase.
        /// </summary>
        private int _intWindowWidth = 100;
        private int _intWindowHeight = 50;
        private int _intWindowMinimumWidth = 100;
        private int _intWindowMinimumHeight = 50;
        private bool _booWindowIsResizable = true;
        private string _strWindowIconFilename = string.Empty;
        private bool _booWindowDisplayCloseButton = true;
        private bool _booWindowDisplayMaximizeButton = true;
        private bool _booWindowDisplayMinimizeButton = true;
        private bool _booWindowDisplayStatusBar = true;
        private bool _booWindowShowScrollbars = true;
        private string _strWindowVersion = String.Empty;

        /// <summary>
        /// Must be set before Init, otherwise OnInit throws; it is passed to the toolbar and menu
        /// managers.
        /// </summary>
        private Page _container = null;

        private string _strWindowTitle = null;

        private int _intWindowLeftPosition = 0;
        private int _intWindowTopPosition = 0;
        /// <summary>
        /// The window ID keys everything app-specific: view state key prefixes, the app folder for
        /// styles and scripts, and the menu manager.
        /// </summary>
        private string _strWindowID = null;

        private bool _booWindowDisplayToolbar = false;
        private bool _booWindowDisplayMenu = false;

        private List<String> _lstWindowParameters = null;

        private cToolbarManager _toolbar = null;

        private cMenuManager _menu = null;

        /// <summary>
        /// The loaded window template, set only when the template derives from aWindowBase.
        /// </summary>
        private aWindowBase _UCwin = null;
        /// <summary>
        /// Set by RemoveAllControls to the template's placeholder.
        /// </summary>
        private Control _ph = null;
        /// <summary>
        /// Holds the declared children between clearing them from this control and re-adding them
        /// inside the template.
        /// </summary>
        private List<Control> _lstPageWebCtrl = null;
        /// <summary>
        /// Becomes this control's only child and holds the template as its only child.
        /// </summary>
        private PlaceHolder _AppPlaceHolder = null;

        private string _strStatusBarText = string.Empty;

        public Page Container
        {
            get { return _container; }
            set { _container = value; }
        }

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
            get { return _strWindowIconFilename; }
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
        public bool WindowDisplayMenu
        {
            get { return _booWindowDisplayMenu; }
            set { _booWindowDisplayMenu = value; }
        }
        public bool WindowDisplayStatusbar
        {
            get { return _booWindowDisplayStatusBar; }
            set { _booWindowDisplayStatusBar = value; }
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

        public List<String> WindowParameters
        {
            get { return _lstWindowParameters; }
            set { _lstWindowParameters = value; }
        }

        public string strStatusBarText
        {
            get { return _strStatusBarText; }
            set { _strStatusBarText = value; }
        }

        public bool WindowShowScrollbars
        {
            get { return _booWindowShowScrollbars; }
            set { _booWindowShowScrollbars = value; }
        }

        public string WindowVersion
        {
            get { return _strWindowVersion; }
            set { _strWindowVersion = value; }
        }
        #endregion

        #region "Constructors"
        /// <summary>
        /// Default constructor
        /// </summary>
        public cWindow() { }

        /// <summary>
        /// Constructor using a WindowID
        /// </summary>
        /// <param name="pStrID"></param>
        public cWindow(string pStrID)
        {
            // The ID later becomes the view state key prefix and the app folder name used for
            // styles and scripts.
            this._strWindowID = pStrID;
        }

        #endregion

        #region "Event Handler"
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Check if Container is set
            if (_container != null)
            {
                // The managers are built fresh on each Init, from the container and, for the menu,
                // the window ID. This replaces any managers assigned through WindowToolbar or
                // WindowMenu before Init.
                _toolbar = new cToolbarManager(_container);
                _menu = new cMenuManager(_container, _strWindowID);
            }
            else
            {
                // Init fails with this exception when Container was not set before the control was
                // initialised.
                throw new Exception("cWindow container property must be set !!!");
            }


            Control objCtrlUCwin = this.Page.LoadControl("~/inc/Templates/UCWindow.ascx");
            // If the template does not derive from aWindowBase, the rest of Init is skipped: the
            // children stay in place and no styles or scripts are registered.
            if (objCtrlUCwin != null && objCtrlUCwin is WebOS.UI.Window.aWindowBase)
            {
                _UCwin = objCtrlUCwin as WebOS.UI.Window.aWindowBase;

                // Loading Window elements 
                _UCwin.WindowID = _strWindowID;
                // This sets the template's explicit icon; when it is empty, the template's getter
                // falls back to the app icon lookup.
                _UCwin.WindowIconFilename = _strWindowIconFilename;
                _UCwin.WindowTitle = _strWindowTitle;
                _UCwin.WindowToolbar = _toolbar;
                _UCwin.WindowMenu = _menu;
                _UCwin.WindowDisplayToolbar = _booWindowDisplayToolbar;
                _UCwin.WindowDisplayMenu = _booWindowDisplayMenu;
                _UCwin.WindowDisplayStatusBar = _booWindowDisplayStatusBar;

                _UCwin.WindowHeight = _intWindowHeight;
                _UCwin.WindowWidth = _intWindowWidth;

                _UCwin.WindowMinimumWidth = _intWindowMinimumWidth;
                _UCwin.WindowMinimumHeight = _intWindowMinimumHeight;

                _UCwin.WindowIsResizable = _booWindowIsResizable;
                _UCwin.WindowDisplayCloseButton = _booWindowDisplayCloseButton;
                _UCwin.WindowDisplayMaximizeButton = _booWindowDisplayMaximizeButton;
                _UCwin.WindowDisplayMinimizeButton = _booWindowDisplayMinimizeButton;
                _UCwin.StatusBarText = _strStatusBarText;

                _UCwin.WindowShowScrollbars = _booWindowShowScrollbars;

                // Inserting App components
                _lstPageWebCtrl = new List<Control>();

                if (this.Controls != null && this.Controls.Count > 0)
                {
                    // Children are copied to a list first because the collection cannot be
                    // modified while it is being enumerated, and they are then cleared in one
                    // step.
                    foreach (Control objCtrlBuf in this.Controls)
                    {
                        if (!_lstPageWebCtrl.Contains(objCtrlBuf))
                        {
                            _lstPageWebCtrl.Add(objCtrlBuf);
                        }
                    }
                    // After this the declared controls are not in the tree; if the template has no
                    // windowPlaceholder they are never re-added and do not render.
                    this.Controls.Clear();
                }

                // The placeholder becomes the first and only child, and the template becomes its
                // only child; GetWindowStatusBarLabelControlClientID depends on exactly this
                // shape.
                _AppPlaceHolder = new PlaceHolder();
                this.Controls.Add(_AppPlaceHolder);
                _AppPlaceHolder.Controls.Add(_UCwin);


                Control objCtrlBufPh = _UCwin.FindControl("windowPlaceholder");
                if (objCtrlBufPh != null && objCtrlBufPh is PlaceHolder)
                {
                    // The declared children keep their original order when they are moved into the
                    // template.
                    foreach (Control objCtrl in _lstPageWebCtrl)
                    {
                        objCtrlBufPh.Controls.Add(objCtrl);
                    }
                }


                // Inserting Css and script
                GetAppCustomStyleSheet();
                // Scripts are registered after the stylesheet, and both methods do nothing without
                // a window ID.
                GetAppCustomScriptInclude();

            }

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        } 
        #endregion

        /// <summary>
        /// Method to remove all the controls from the window
        /// </summary>
        public void RemoveAllControls()
        {
            // This only has an effect after OnInit has loaded the template; before that, or when
            // the placeholder is missing, nothing is removed.
            if (_UCwin != null)
            {
                _ph = _UCwin.FindControl("windowPlaceholder");

                if (_ph != null && _ph is PlaceHolder && _ph.Controls.Count > 0)
                {
                    // Clears the app controls moved in during OnInit, along with anything added
                    // since.
                    _ph.Controls.Clear();
                }
            }
        }

        /// <summary>
        /// Method to set an object in the viewstate related to the Window
        /// </summary>
        /// <param name="pStrKey"></param>
        /// <param name="pObjValue"></param>
        public bool MyAppStoreInViewState(string pStrKey, object pObjValue)
        {
            // An empty key stores nothing and returns false.
            if (String.IsNullOrEmpty(pStrKey)) return false;


            if (this.ViewState != null && !String.IsNullOrEmpty(_strWindowID))
            {
                // The key is prefixed with the window ID: window Notes with key page is stored as
                // Notes_page.
                this.ViewState[_strWindowID + "_" + pStrKey] = pObjValue;
            }

            // Returns true only when the value was stored, which needs a non-empty key and a
            // non-empty window ID.
            return this.ViewState != null && !String.IsNullOrEmpty(_strWindowID);
        }

        /// <summary>
        /// Method to get an object from the viewstat related to the current window
        /// </summary>
        /// <param name="pStrKey"></param>
        public object MyAppGetFromViewState(string pStrKey)
        {
            if (String.IsNullOrEmpty(pStrKey)) return null;

            // Returns null for an empty key, a window without an ID, or a key never stored, so a
            // stored null looks the same as a missing entry.
            if (this.ViewState != null && !String.IsNullOrEmpty(_strWindowID) && this.ViewState[_strWindowID + "_" + pStrKey] != null)
            {
                return this.ViewState[_strWindowID + "_" + pStrKey];
            }

            return null;
        }

        public void WriteJsToSetStatusBarText(string pStrText)
        {
            // Null text does nothing, but empty text is still sent to the client.
            if (pStrText == null) return;

            StringBuilder builder = new StringBuilder();

            string bufLabelClientID = GetWindowStatusBarLabelControlClientID();

            // When the status bar label cannot be found, no script is registered.
            if (!String.IsNullOrEmpty(bufLabelClientID))
            {
                // Backslashes are escaped first so the backslashes added for quotes and line
                // breaks are not doubled. '<' becomes \x3C so the text cannot end the script block
                // early. For example, It's becomes It\'s.
                string strSafeText = pStrText.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n").Replace("<", "\\x3C");

                builder.AppendFormat("setWindowStatusBarText('{0}', '{1}');", strSafeText, bufLabelClientID);

                // A new Guid key per call gives each call its own script block, so later calls are
                // not dropped as duplicates of earlier ones.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Guid.NewGuid().ToString(), builder.ToString(), true);
            }
        }

        /// <summary>
        /// Allow to get the window's status bar label contol client id
        /// </summary>
        public string GetWindowStatusBarLabelControlClientID()
        {
            // Relies on the shape built by OnInit: the first child is a PlaceHolder holding
            // exactly one control, the template. Returns null before OnInit or if that shape has
            // changed.
            if (this.Controls != null && this.Controls.Count > 0 && this.Controls[0] != null && this.Controls[0] is PlaceHolder)
            {
                Control objCtrl = this.Controls[0];

                if (objCtrl.Controls != null && objCtrl.Controls.Count == 1)
                {
                    // The label is looked up by the StatusBarLabel ID inside the template and must
                    // be a Label.
                    Control objBufCtrl = (objCtrl.Controls[0] as aWindowBase).FindControl("StatusBarLabel");

                    if (objBufCtrl != null && objBufCtrl is System.Web.UI.WebControls.Label)
                    {
                        return objBufCtrl.ClientID;
                    }
                }
            }

            return null;
        }



        #region "private methodes"
        private void GetAppCustomStyleSheet()
        {

            if (!String.IsNullOrEmpty(_strWindowID))
            {
                bool booThemedCSSExists = false;

                // For window Notes and theme Blue the paths are
                // Apps/Notes/inc/style/Notes.Blue.css and Apps/Notes/inc/style/Notes.css. The
                // themed file wins, and at most one of the two is loaded.
                string strThemedCssPath = String.Format("Apps/{0}/inc/style/{0}.{1}.css", _strWindowID, this.Page.Theme);
                string strNoneCssPath = String.Format("Apps/{0}/inc/style/{0}.css", _strWindowID);

                // Existence is checked with ~/ prepended, while the path passed to the client
                // stays relative without it.
                booThemedCSSExists = File.Exists(Server.MapPath("~/" + strThemedCssPath));

                if (booThemedCSSExists)
                {
                    LoadStyle(strThemedCssPath);
                }
                else
                {
                    if (File.Exists(Server.MapPath("~/" + strNoneCssPath)))
                    {
                        LoadStyle(strNoneCssPath); 
                    }
                }
            }
        }

        private void GetAppCustomScriptInclude()
        {
            if (!String.IsNullOrEmpty(_strWindowID))
            {

                string strInitPath = String.Format("Apps/{0}/inc/script/", _strWindowID);
                string path = Server.MapPath("~/" + strInitPath);

                // A missing script folder loads nothing.
                if (System.IO.Directory.Exists(path))
                {
                    // Get script files located in the script folder
                    string[] arrFilePaths = System.IO.Directory.GetFiles(path);

                    // Every file is loaded whatever its extension, in the order Directory.GetFiles
                    // returns, which is not guaranteed to be sorted.
                    if (arrFilePaths != null && arrFilePaths.Length > 0)
                    {
                        foreach (string currFilePath in arrFilePaths)
                        {
                            LoadScript(strInitPath + Path.GetFileName(currFilePath));
                        }
                    }

                    // Get script files located in sub folders
                    string[] arrDirPaths = System.IO.Directory.GetDirectories(path);

                    // Only one level of subfolders is scanned; files nested deeper are not loaded.
                    if (arrDirPaths != null && arrDirPaths.Length > 0)
                    {

                        foreach (string currDirPath in arrDirPaths)
                        {
                            string[] arrFilesInSubDir = System.IO.Directory.GetFiles(currDirPath);

                            if (arrFilesInSubDir != null && arrFilesInSubDir.Length > 0)
                            {
                                foreach (string currFileInSubDirPath in arrFilesInSubDir)
                                {
                                    // The subfolder name is taken from the file's directory, so a
                                    // file a.js in subfolder lib is requested as
                                    // Apps/Notes/inc/script/lib/a.js, with forward slashes.
                                    LoadScript(String.Format("{0}{1}/{2}", strInitPath, Path.GetFileName(Path.GetDirectoryName(currFileInSubDirPath)), Path.GetFileName(currFileInSubDirPath)));
                                }
                            }

                        }

                    }



                }
            }

        }
        #endregion

        #region "Private methodes"
        /// <summary>
        /// Methode to load a Style Theme into the client page
        /// </summary>
        void LoadStyle(string pStrCssPath)
        {
            // With the fixed key AppLoadStyleSheet, ScriptManager accepts only the first
            // stylesheet registration for this control type on a page; later calls with the same
            // type and key add nothing.
            ScriptManager.RegisterClientScriptBlock(
              this,
              this.GetType(),
              "AppLoadStyleSheet",
           String.Format("loadStyleSheet('{0}');", pStrCssPath),
              true
            );
        }
        void LoadScript(string pStrJsPath)
        {
            // Each script gets a new Guid key, so every include is registered separately.
            ScriptManager.RegisterClientScriptBlock(
            this,
               this.GetType(), // current control type 
               Guid.NewGuid().ToString(),
               String.Format("loadScriptInclude('{0}');", pStrJsPath),
               true
            );
        } 
        #endregion
    }
}

/*
 * Base for window-like user controls. It holds the title, size, minimum size, position, ID, icon
 * path, which caption buttons and bars to show, a cToolbarManager and the status bar text. Derived
 * controls set these properties. The only logic is the icon getter, which builds a theme-specific
 * app icon path from the window ID when no icon was set. Setters store values as given, and
 * nothing here compares the size with the minimum size.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Zallania.WebOS.Core;

using Core;

/// <summary>
/// Abstract, so it must be subclassed; as a UserControl it provides the Page and Theme that the
/// icon lookup reads.
/// </summary>
public abstract class aWindowBase : UserControl
{
    // Members
    private string _strWindowTitle                      = null;
    /// <summary>
    /// The default size of 100 by 50 equals the default minimum, and the position starts at 0,0.
    /// </summary>
    private int _intWindowWidth                         = 100;
    private int _intWindowHeight                        = 50;
    private int _intWindowMinimumWidth                  = 100;
    private int _intWindowMinimumHeight                 = 50;
    private int _intWindowLeftPosition                  = 0;
    private int _intWindowTopPosition                   = 0;
    /// <summary>
    /// Also used as the app folder name when the icon path is derived.
    /// </summary>
    private string _strWindowID                         = null;
    private string _strWindowIconFilename               = string.Empty;
    /// <summary>
    /// By default the close, maximize and minimize buttons and the status bar are shown, while the
    /// toolbar and menu are not.
    /// </summary>
    private bool _booWindowDisplayCloseButton           = true;
    private bool _booWindowDisplayMaximizeButton        = true;
    private bool _booWindowDisplayMinimizeButton        = true;
    private bool _booWindowDisplayToolbar               = false;
    private bool _booWindowDisplayMenu                  = false;
    private bool _booWindowDisplayStatusbar             = true;
    /// <summary>
    /// Null until assigned; nothing here creates one, so setting WindowDisplayToolbar to true does
    /// not by itself supply a toolbar.
    /// </summary>
    private cToolbarManager _toolbar                    = null;
    private string _strStatusBarText                    = string.Empty;
    

    // Properties
    public string WindowID
    {
        get
        {
            return _strWindowID;
        }
        set
        {
            _strWindowID = value;
        }
    }
    public string WindowTitle
    {
        get
        {
            return _strWindowTitle;
        }
        set
        {
            _strWindowTitle = value;
        }
    }
    /// <summary>
    /// The getter does not simply return the stored value: GetAppCustomIcon may replace an empty
    /// one with a derived path.
    /// </summary>
    public string WindowIconFilename
    {
        get
        {
            return GetAppCustomIcon();
        }
        set
        {
            _strWindowIconFilename = value;
        }
    }
    public int WindowWidth
    {
        get
        {
            return _intWindowWidth;
        }
        set
        {
            _intWindowWidth = value;
        }
    }
    public int WindowHeight
    {
        get
        {
            return _intWindowHeight;
        }
        set
        {
            _intWindowHeight = value;
        }
    }
    public int WindowMinimumWidth
    {
        get
        {
            return _intWindowMinimumWidth;
        }
        set
        {
            _intWindowMinimumWidth = value;
        }
    }
    public int WindowMinimumHeight
    {
        get
        {
            return _intWindowMinimumHeight;
        }
        set
        {
            _intWindowMinimumHeight = value;
        }
    }
    public int WindowLeftPosition
    {
        get
        {
            return _intWindowLeftPosition;
        }
        set
        {
            _intWindowLeftPosition = value;
        }
    }
    public int WindowTopPosition
    {
        get
        {
            return _intWindowTopPosition;
        }
        set
        {
            _intWindowTopPosition = value;
        }
    }

    public bool WindowDisplayCloseButton
    {
        get
        {
            return _booWindowDisplayCloseButton;
        }
        set
        {
            _booWindowDisplayCloseButton = value;
        }
    }
    public bool WindowDisplayMaximizeButton
    {
        get
        {
            return _booWindowDisplayMaximizeButton;
        }
        set
        {
            _booWindowDisplayMaximizeButton = value;
        }
    }
    public bool WindowDisplayMinimizeButton
    {
        get
        {
            return _booWindowDisplayMinimizeButton;
        }
        set
        {
            _booWindowDisplayMinimizeButton = value;
        }
    }
    public bool WindowDisplayToolbar
    {
        get
        {
            return _booWindowDisplayToolbar;
        }
        set
        {
            _booWindowDisplayToolbar = value;
        }
    }
    public bool WindowDisplayStatusBar
    {
        get
        {
            return _booWindowDisplayStatusbar;
        }
        set
        {
            _booWindowDisplayStatusbar = value;
        }
    }
    public bool WindowDisplayMenu
    {
        get
        {
            return _booWindowDisplayMenu;
        }
        set
        {
            _booWindowDisplayMenu = value;
        }
    }
    public cToolbarManager WindowToolbar
    {
        get
        {
            return _toolbar;
        }
        set
        {
            _toolbar = value;
        }
    }
    public string StatusBarText
    {
        get
        {
            return _strStatusBarText;
        }
        set
        {
            _strStatusBarText = value;
        }
    }

    /// <summary>
    /// An explicitly set file name wins. If none is set but WindowID is, the path is built from the
    /// ID and the current theme. With both empty, the stored value is returned unchanged.
    /// </summary>
    private string GetAppCustomIcon()
    {
        if (string.IsNullOrEmpty(_strWindowIconFilename))
        {
            if (!string.IsNullOrEmpty(_strWindowID))
            {
                // Example: ID "Notepad" with theme "Default" gives
                // ~/Apps/Notepad/inc/icons/App.Default.16x16.png. Page.Theme is read, so the
                // control must be on a page when this runs.
                return string.Format("~/Apps/{0}/inc/icons/App.{1}.16x16.png", _strWindowID, Page.Theme);
            }
        }
        return _strWindowIconFilename;
    }
}

using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Zallania.WebOS.Core;
using Zallania.WebOS.Core.Apps;
using Zallania.WebOS.Core.Session;
using Zallania.WebOS.UI.Desktop;
using Zallania.WebOS.UI.Layout;
using Zallania.WebOS.UI.Window;

/// <summary>
/// The desktop: starts the WebOS for the visitor and shows its windows, shortcuts, start menu and taskbar.
/// </summary>
public partial class DesktopPage : Page
{
    /// <summary>
    /// The profile's values, handed to the WebOS classes. (Under Mono, Profile.PropertyValues stays
    /// empty: the values are read here and written back to the profile at the end of the request.)
    /// </summary>
    public SettingsPropertyValueCollection ProfileValues = new SettingsPropertyValueCollection();

    protected void Page_Load(object sender, EventArgs e)
    {
        foreach (SettingsProperty property in ProfileBase.Properties)
        {
            SettingsPropertyValue value = new SettingsPropertyValue(property);
            value.PropertyValue = Context.Profile.GetPropertyValue(property.Name);
            ProfileValues.Add(value);
        }

        // Page and user values in session
        cSessionManager sessionMgr = new cSessionManager();
        sessionMgr.StorePagePropertiesInSession(this);
        sessionMgr.StoreUserProfileValuesIntoSession(Context.Profile.UserName, ProfileValues);

        // A new visitor gets a user
        if (String.IsNullOrEmpty(sessionMgr.UserUniqueID))
        {
            sessionMgr.UserUniqueID = new Zallania.WebOS.Core.User.cUserManager().CreateUser().ToString();
            ProfileValues["UserUniqueID"].PropertyValue = sessionMgr.UserUniqueID;
        }

        // Windows and dialogs
        cWindowManager windowMgr = new cWindowManager(this);
        if (IsPostBack)
        {
            windowMgr.HandlePostBack(Request.Form["__EVENTTARGET"], Request.Form["__EVENTARGUMENT"], ProfileValues);
        }
        ContentPlaceHolder holder = (ContentPlaceHolder)Master.FindControl("ContentPlaceHolder1");
        windowMgr.LoadWindowControl(holder);
        windowMgr.LoadDialogBoxControl(holder);

        AddDesktopShortcuts();
        AddStartMenu();

        taskbarPlaceholder.Controls.Add(new cToolbarAppInstanceManager(this).GetAllRunningInstance());

        HtmlGenericControl desktopCtrl = desktop;
        new cContextMenu(this).AddContextMenu(ref desktopCtrl);

        foreach (SettingsPropertyValue value in ProfileValues)
        {
            Context.Profile.SetPropertyValue(value.Name, value.PropertyValue);
        }
    }

    /// <summary>
    /// The user's shortcuts, at the places kept in the profile ("AppID|top|left"); a click opens the app.
    /// </summary>
    private void AddDesktopShortcuts()
    {
        StringCollection iconPlaces = ProfileValues["AppDesktopIconProfile"].PropertyValue as StringCollection;
        int intDefaultTop = 20;
        foreach (DictionaryEntry entry in new cAppManager().GetCurrentUserDesktopShortcuts())
        {
            cIcon icon = (cIcon)entry.Value;
            string strTop = intDefaultTop.ToString(), strLeft = "20";
            intDefaultTop += 90;
            if (iconPlaces != null)
            {
                foreach (string strPlace in iconPlaces)
                {
                    string[] place = strPlace.Split('|');
                    if (place.Length == 3 && place[0] == icon.IconAppName)
                    {
                        strTop = place[1];
                        strLeft = place[2];
                    }
                }
            }
            shortcutsPlaceholder.Controls.Add(new LiteralControl(String.Format(
                "<div class=\"desktopIcon\" id=\"icon_{0}\" style=\"top:{1}px;left:{2}px\" onclick=\"postDesktop('RegisterWindow[{0}]')\"><img src=\"{3}\" alt=\"\" /><span>{4}</span></div>",
                icon.IconAppName, HttpUtility.HtmlAttributeEncode(strTop), HttpUtility.HtmlAttributeEncode(strLeft), ResolveUrl(icon.IconFilename), HttpUtility.HtmlEncode(icon.IconTitle))));
        }
    }

    /// <summary>
    /// Quick items (open their app), system items (open their app or their sub menu) and the sub menus.
    /// </summary>
    private void AddStartMenu()
    {
        cStartMenuManager startMenuMgr = new cStartMenuManager(this);
        foreach (cStartMenuItem item in startMenuMgr.GetQuickItemsList())
        {
            quickItemsPlaceholder.Controls.Add(new LiteralControl(String.Format(
                "<li class=\"menu-item\" onclick=\"postDesktop('RegisterWindow[{0}]')\"><img src=\"{1}\" alt=\"\" />{2}</li>",
                item.App, ResolveUrl(item.Icon), HttpUtility.HtmlEncode(item.Label))));
        }
        foreach (cStartMenuItem item in startMenuMgr.GetSystemItemsList())
        {
            string strClick = item.HasSubMenu ? String.Format("toggleElement('menu{0}List')", item.Label) : String.Format("postDesktop('RegisterWindow[{0}]')", item.App);
            systemItemsPlaceholder.Controls.Add(new LiteralControl(String.Format(
                "<li class=\"menu-item\" onclick=\"{0}\"><img src=\"{1}\" alt=\"\" />{2}</li>",
                strClick, ResolveUrl(item.Picture), HttpUtility.HtmlEncode(item.Label))));
        }
        subMenusPlaceholder.Controls.Add(startMenuMgr.buildSubMenus());
    }
}

<%@ Page Language="C#" %>
<%@ Import Namespace="System.Collections" %>
<%@ Import Namespace="System.Configuration" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="System.Web.Profile" %>
<%@ Import Namespace="Zallania.WebOS.Core" %>
<%@ Import Namespace="Zallania.WebOS.Core.Apps" %>
<%@ Import Namespace="Zallania.WebOS.Core.Cts" %>
<%@ Import Namespace="Zallania.WebOS.Core.Localisation" %>
<%@ Import Namespace="Zallania.WebOS.UI.Desktop" %>
<%@ Import Namespace="Zallania.WebOS.UI.Layout" %>
<%@ Import Namespace="Zallania.WebOS.UI.UI.Layout" %>
<script runat="server">
    // Test page: calls the public classes the program offers its app windows, as an app window would,
    // and writes what comes back, one "name=value" line each (?job=...).
    void W(string name, object value) { Response.Write(name + "=" + value + "\n"); }
    string Keys(Hashtable table) { return String.Join(",", table.Keys.Cast<string>().OrderBy(k => k)); }
    string Try(Func<object> call) { try { return Convert.ToString(call() ?? "null"); } catch (Exception ex) { return ex.GetType().Name; } }
    void Rows(string name, DataTable table) { foreach (DataRow row in table.Rows) W(name, String.Join("|", new[] { "Icon", "Name", "Size", "DestAbsPath" }.Select(c => row[c]))); }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["job"] == "tree") { Tree(); return; }
        Response.ContentType = "text/plain";
        cAppManager apps = new cAppManager();
        var users = new Zallania.WebOS.Core.User.cUserManager();
        string arg = Request["arg"];
        switch (Request["job"])
        {
            case "apps":
                foreach (DictionaryEntry entry in apps.GetAvailableAppsList()) W("available", entry.Key + "|" + ((cApp)entry.Value).AppName + "|" + ((cApp)entry.Value).AppIcon);
                W("installed", Keys(apps.GetCurrentUserInstalledApps()));
                W("shortcuts", Keys(apps.GetCurrentUserDesktopShortcuts()));
                break;
            case "install": W("result", apps.AddUserApp(arg)); break;
            case "appspath": W("http", new Zallania.WebOS.Core.System.cPathManager(this).getAppsPath(cAppCts.PathType.HTTP)); break;
            case "uninstall": W("result", apps.RemoveUserApp(arg)); break;
            case "addshortcut": W("result", apps.AddUserAppShortcut(arg)); break;
            case "removeshortcut": W("result", apps.RemoveUserAppShortcut(arg)); break;
            case "infos":
                cAppInfo infos = apps.GetAppInfos(arg);
                W("infos", String.Join("|", infos.AppVersion, infos.AppAuthorName, infos.AppAuthorEmail, infos.AppAuthorWebsite));
                W("cached", Keys((Hashtable)Session["AppsInfos"]));
                break;
            case "users":
                foreach (cAppCts.PathType type in Enum.GetValues(typeof(cAppCts.PathType)))
                    W(type.ToString(), String.Join("|", users.GetCurrentUserDataDirectory(type), users.GetCurrentUserFilesDirectory(type), users.GetCurrentUserSettingsDirectory(type),
                        users.GetCurrentUserTempDirectory(type), users.GetCurrentUserThumbsDirectory(type), users.GetCurrentUserTrashDirectory(type)));
                break;
            case "createuser": W("created", users.CreateUser()); break;
            case "strings":
                W("neutral", cResourceManager.getString(arg) + "|" + Localisation.EasyResourceManager.getString(arg));
                foreach (cCulture culture in new cCultureManager().GetAvailableCultures())
                    W(culture.Code, Try(() => cResourceManager.getString(arg, culture.Code)) + "|" + Try(() => Localisation.EasyResourceManager.getString(arg, culture.Code)));
                W("other", Try(() => cResourceManager.getString(arg, Request["culture"])) + "|" + Try(() => Localisation.EasyResourceManager.getString(arg, Request["culture"])));
                break;
            case "themes":
                foreach (var theme in new Zallania.WebOS.UI.Themes.cThemeManager(this).GetAvailableThemes())
                    W("theme", String.Join("|", theme.ThemeCode, theme.ThemeName, theme.ThemeAuthor, theme.ThemeAuthorEmail, theme.ThemeAuthorSite));
                foreach (var theme in new Core.UI.Themes.cThemeManager(this).GetAvailableThemes())
                    W("oldtheme", String.Join("|", theme.ThemeCode, theme.ThemeName, theme.ThemeAuthor));
                break;
            case "notify":
                cNotificationManager notifications = new cNotificationManager(this);
                if (arg == "read") notifications.MarkNotificationAsRead(notifications.GetAllNotifications()[int.Parse(Request["index"])]);
                else if (arg != null) notifications.AddNotification(new cNotificationItem(cAppCts.NotificationIcons.INFO, arg, "About " + arg));
                foreach (cNotificationItem item in new cNotificationManager(this).GetAllNotifications())
                    W("notification", String.Join("|", item.NotificationIcon, item.NotificationTitle, item.NotificationMessage, item.NotificationWasRead));
                break;
            case "files":
                SettingsPropertyValueCollection profile = new SettingsPropertyValueCollection();
                foreach (SettingsProperty property in ProfileBase.Properties)
                {
                    SettingsPropertyValue value = new SettingsPropertyValue(property);
                    value.PropertyValue = Context.Profile.GetPropertyValue(property.Name);
                    profile.Add(value);
                }
                string folder = users.GetCurrentUserFilesDirectory(cAppCts.PathType.ABSOLUTE) + arg;
                int intCount = -1;
                cFileSystem files = new cFileSystem();
                DataTable table = files.GetFilesFromFileSystem(folder, this, (cFileSystem.GRIDVIEW_TYPE)Enum.Parse(typeof(cFileSystem.GRIDVIEW_TYPE), Request["view"]), users.GetCurrentUserDataDirectory(cAppCts.PathType.ABSOLUTE), profile, ref intCount);
                W("count", intCount);
                Rows("row", files.SortFiles(table, Request["sort"], "DESC"));
                if (Request["delete"] != null) W("deleted", cFileSystem.DeleteFiles(new ArrayList { folder + Request["delete"] }));
                break;
            case "panel":
                Rows("item", new cFileSystem().GetFilesFromXml(Server.MapPath(arg), this, cFileSystem.GRIDVIEW_TYPE.DISPLAY_DETAIL));
                break;
            case "icons":
                foreach (cIcon icon in new cDesktopIconsManager("visitor", this).GetFromXml())
                    W("icon", String.Join("|", icon.IconFilename, icon.IconTitle, icon.IconAppName, icon.IconTooltip));
                break;
        }
        Response.End();
    }

    void Tree()
    {
        cTreeViewManager tree = new cTreeViewManager(this);
        tree.AddRootNode("b", "Root B");
        tree.AddRootNode("a", "Root A", "~/inc/images/calendar.png", "openA();");
        tree.GetRootNodeByNodeID("a").AddSubNode("a1", new cTreeNode("Sub A1", "~/inc/images/calendar.png", "openA1();"));
        HtmlGenericControl list = tree.BuildTreeView();
        treePlaceholder.Controls.Add(list);
        tree.RegisterTree(list);
    }
</script>
<html><head runat="server"></head><body><form runat="server"><asp:ScriptManager runat="server" /><asp:PlaceHolder ID="treePlaceholder" runat="server" /></form></body></html>

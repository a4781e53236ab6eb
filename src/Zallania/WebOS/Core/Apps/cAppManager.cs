/*
 * Builds a user's app lists from two sources: the subfolders of the apps directory on disk, and a
 * per-user XML filter file in the user's settings directory. GetAvailableAppsList treats each
 * folder name as an app ID. The installed-app and desktop-shortcut lists are the Install/Apps/App
 * entries in the filter file whose id also matches such a folder. Every method that touches the
 * filter file gets it through GetUserAppsFilterXml, which creates and saves the file on first use,
 * so even read calls can write to disk. The add and remove methods find nodes through FindAppNode,
 * edit them and save the whole file back. GetAppInfos reads each app's App.xml and caches the
 * result through the session manager.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using Zallania.WebOS.UI.Desktop;
using Zallania.WebOS.Core.System;
using static Zallania.WebOS.Core.Cts.cAppCts;
using Zallania.WebOS.Core.Session;
using Zallania.WebOS.Core.User;
using Zallania.WebOS.Core.Localisation;
using Zallania.WebOS.Core.Utils;

namespace Zallania.WebOS.Core.Apps
{
    /// <summary>
    /// GENERAL :   cAppManager class is used for all manipulation of the installed apps (install
    ///             installed apps, uninstall already installed applications, and so on).
    /// </summary>
    public class cAppManager
    {

        /// <summary>
        /// Constructor. No params.
        /// </summary>
        public cAppManager()
        {
        }

        /// <summary>
        /// Returns a Hashtable keyed by app ID with cApp values, built fresh on each call. If the
        /// apps path is empty or missing, or has no subfolders, the table is empty.
        /// </summary>
        public Hashtable GetAvailableAppsList()
        {
            Hashtable lHshApps = new Hashtable();

            cPathManager lMngPath = new cPathManager();
            String lStrAppPath = lMngPath.getAppsPath(PathType.ABSOLUTE);
            if (!String.IsNullOrEmpty(lStrAppPath) && Directory.Exists(lStrAppPath))
            {
                String[] lLstAppFolders = Directory.GetDirectories(lStrAppPath);
                if (lLstAppFolders != null && lLstAppFolders.Length > 0)
                {
                    foreach (String lStrAppFolder in lLstAppFolders)
                    {

                        // The ID is the text after the last separator of either kind. For example
                        // "C:\site\Apps\Notes" gives "Notes". With no separator, LastIndexOfAny
                        // returns -1, so Substring(0) keeps the whole string. An empty result is
                        // skipped below.
                        int lIntfolderLastAntislash = lStrAppFolder.LastIndexOfAny(new char[] { '\\', '/' });
                        String lStrAppID = lStrAppFolder.Substring(lIntfolderLastAntislash + 1);

                        if (!String.IsNullOrEmpty(lStrAppID))
                        {

                            cApp lOneApp = new cApp();
                            lOneApp.AppID = lStrAppID;

                            // The display name comes from the resource key "_" plus the ID, such
                            // as "_Notes". Unlike the desktop captions, there is no fallback to
                            // the ID when the lookup comes back empty.
                            lOneApp.AppName = cResourceManager.getString("_" + lStrAppID);

                            String lStrAppIcon = lMngPath.getAppResourcesPath(lStrAppID, ResourcesType.SMALL_ICONS, PathType.ABSOLUTE);
                            // The icon's existence is tested on the absolute server path, but the
                            // value stored is the client-side relative path of the same resource.
                            // If the file is missing, the current theme's app_unknown.png is used
                            // instead.
                            if (!String.IsNullOrEmpty(lStrAppIcon) && File.Exists(lStrAppIcon))
                            {
                                lOneApp.AppIcon = lMngPath.getAppResourcesPath(lStrAppID, ResourcesType.SMALL_ICONS, PathType.RELATIVE_CLIENTSIDE);
                            }
                            else
                            {
                                lOneApp.AppIcon = String.Format("{0}app_unknown.png", lMngPath.getCurrentThemeResourcesPath(ResourcesType.SMALL_ICONS, PathType.RELATIVE_CLIENTSIDE));
                            }
                            
                            // Hashtable.Add throws on a key that is already present, so the
                            // Contains test keeps the first app for each ID.
                            if (lOneApp != null && !lHshApps.Contains(lStrAppID))
                            {
                                lHshApps.Add(lStrAppID, lOneApp);
                            }
                        }
                    }
                }
            }

            return lHshApps;
        }

        // GetCurrentUserInstalledApps returns a cApp items hashtable.
        // It uses the installed apps_filter.xml file in the current user settings directory
        public Hashtable GetCurrentUserInstalledApps()
        {
            // The result is the intersection of the filter file and the apps folders. Entries
            // whose folder no longer exists are dropped without notice, and repeated ids keep
            // their first occurrence. The cApp values are the same objects held in the available
            // list.
            Hashtable lHshAvailableAppList = GetAvailableAppsList();

            Hashtable lHshUserInstalledApps = new Hashtable();
            String lStrXmlPath = String.Empty;
            // May create and save the filter file when the user has none yet.
            XmlDocument lXmlDoc = GetUserAppsFilterXml(ref lStrXmlPath);
            
            // A filter file without an Install/Apps element yields an empty table rather than an
            // error.
            if (lXmlDoc != null && lXmlDoc.HasChildNodes && lXmlDoc.SelectSingleNode("Install/Apps") != null)
            {
                XmlNodeList lListInstalledApps = lXmlDoc.SelectNodes("Install/Apps/App");
                foreach (XmlNode lXmlNdApp in lListInstalledApps)
                {
                    String lStrAppID = null;
                    if (lXmlNdApp.Attributes["id"] != null)
                    {
                        lStrAppID = lXmlNdApp.Attributes["id"].InnerText;
                    }

                    if (!String.IsNullOrEmpty(lStrAppID) && !lHshUserInstalledApps.Contains(lStrAppID) && lHshAvailableAppList.Contains(lStrAppID))
                    {
                        cApp lTmpApp = lHshAvailableAppList[lStrAppID] as cApp;
                        if (lTmpApp != null)
                        {
                            lHshUserInstalledApps.Add(lStrAppID, lTmpApp);
                        }
                    }
                }
            }

            return lHshUserInstalledApps;
        }

        // GetCurrentUserDesktopShortcuts returns apps shortcuts for the user's desktop.
        public Hashtable GetCurrentUserDesktopShortcuts()
        {
            // The session manager supplies the page theme and the server map path used to find
            // icon files below.
            cSessionManager lSesMgr = new cSessionManager();

            Hashtable lHshAvailableAppList = GetAvailableAppsList();

            Hashtable lHshUserDestopShortcuts = new Hashtable();
            String lStrXmlPath = String.Empty;
            XmlDocument lXmlDoc = GetUserAppsFilterXml(ref lStrXmlPath);
            
            if (lXmlDoc != null && lXmlDoc.HasChildNodes && lXmlDoc.SelectSingleNode("Install/Apps") != null)
            {
                // The XPath keeps only entries whose desktop attribute is exactly 'true'. Entries
                // with no attribute, or with "false" set by RemoveUserAppShortcut, are left out.
                XmlNodeList lListInstalledApps = lXmlDoc.SelectNodes("Install/Apps/App[@desktop = 'true']");
                if (lListInstalledApps != null && lListInstalledApps.Count > 0)
                {
                    foreach (XmlNode lXmlNdApp in lListInstalledApps)
                    {
                        String lStrAppID = null;
                        if (lXmlNdApp.Attributes["id"] != null)
                        {
                            lStrAppID = lXmlNdApp.Attributes["id"].InnerText;
                        }

                        if (!String.IsNullOrEmpty(lStrAppID) && !lHshUserDestopShortcuts.Contains(lStrAppID) && lHshAvailableAppList.Contains(lStrAppID))
                        {
                            // App data retrieval :
                            String lStrAppCaption = String.Empty;
                            String lStrAppIcon = String.Empty;
                            String lStrAppCommandLine = "bla blo";

                            // App Caption retrieval :
                            lStrAppCaption = cResourceManager.getString(String.Format("_{0}", lStrAppID));
                            // When the resource lookup gives nothing, the caption falls back to
                            // the raw app ID.
                            if (String.IsNullOrEmpty(lStrAppCaption))
                            {
                                lStrAppCaption = lStrAppID;
                            }
                            
                            // App icon retrieval :
                            if (!String.IsNullOrEmpty(lStrAppID))
                            {
                                // Searching for apps icons, depending on user's theme :
                                String lStrIconRelativePath = String.Format(@"Apps\{0}\inc\icons\App.{1}.32x32.png", lStrAppID, lSesMgr.PageTheme);
                                String lStrAppIconPathTest;
                                lStrAppIconPathTest = Path.Combine(lSesMgr.PageServerMapPath, lStrIconRelativePath);
                                if (File.Exists(lStrAppIconPathTest))
                                {
                                    // The found file becomes an app-relative URL with forward
                                    // slashes, such as
                                    // "~/Apps/Notes/inc/icons/App.Blue.32x32.png".
                                    lStrAppIcon = "~/" + lStrIconRelativePath.Replace("\\", "/");
                                }
                                else
                                {
                                    // Searching for default theme apps icons :
                                    lStrIconRelativePath = String.Format(@"Apps\{0}\inc\icons\App.32x32.png", lStrAppID);
                                    lStrAppIconPathTest = Path.Combine(lSesMgr.PageServerMapPath, lStrIconRelativePath);
                                    if (File.Exists(lStrAppIconPathTest))
                                    {
                                        lStrAppIcon = "~/" + lStrIconRelativePath.Replace("\\", "/");
                                    }
                                }
                                
                            }

                            // An app marked for the desktop but with neither icon file gets no
                            // shortcut at all.
                            if (!String.IsNullOrEmpty(lStrAppIcon))
                            {
                                cIcon lIcoApp = new cIcon(lStrAppIcon, lStrAppCaption, lStrAppID, lStrAppCommandLine);
                                if (!lHshUserDestopShortcuts.Contains(lStrAppID))
                                {
                                    lHshUserDestopShortcuts.Add(lStrAppID, lIcoApp);
                                }
                            }
                        }
                    }
                }
            }

            return lHshUserDestopShortcuts;
        }

        // AddUserApp tests if user has already installed the application given
        // by param, and adds it to the user app filter file if needed.
        // Returns true if the user app filter file was saved. 
        public Boolean AddUserApp(String pStrAppID)
        {
            String lStrXmlPath = String.Empty;
            XmlDocument lXmlDoc = GetUserAppsFilterXml(ref lStrXmlPath);
            
            if (lXmlDoc != null && lXmlDoc.HasChildNodes && lXmlDoc.SelectSingleNode("Install/Apps") != null)
            {
                XmlNode lXmlNdParentApps = lXmlDoc.SelectSingleNode("Install/Apps");
                XmlNode lXmlNdApp = FindAppNode(lXmlDoc, pStrAppID);
                
                // analysis of the current user ini file to see if app was already installed :
                // if not, we can add new apps settings into ini user file :
                if (lXmlNdApp == null && lXmlNdParentApps != null)
                {
                    // The new node carries only an id attribute, so the app is installed but does
                    // not show on the desktop until AddUserAppShortcut marks it.
                    XmlNode lXmlNdNewApp = lXmlDoc.CreateNode(XmlNodeType.Element, "App", "");
                    XmlAttribute lXmlAtAppID = lXmlDoc.CreateAttribute("id");
                    lXmlAtAppID.Value = pStrAppID;
                    lXmlNdNewApp.Attributes.Append(lXmlAtAppID);

                    //new user apps are not sticked to the desktop by default :
                    lXmlNdParentApps.AppendChild(lXmlNdNewApp);
                }
                
                // we have to save for either sticked/not sticked apps
                lXmlDoc.Save(lStrXmlPath);
                return true;
            }
            
            // False means the filter file lacked an Install/Apps element, so nothing was changed
            // or saved.
            return false;
        }

        // RemoveUserApp tests if user has already installed the application given
        // by param, and removes it from the user app filter file if needed.
        // Returns true if the user app filter file was saved. 
        public Boolean RemoveUserApp(String pStrAppID)
        {
            String lStrXmlPath = String.Empty;
            XmlDocument lXmlDoc = GetUserAppsFilterXml(ref lStrXmlPath);

            if (lXmlDoc != null && lXmlDoc.HasChildNodes && lXmlDoc.SelectSingleNode("Install/Apps") != null)
            {
                XmlNode lXmlNdApp = FindAppNode(lXmlDoc, pStrAppID);

                // analysis of the current user ini file to see if app was already installed :
                // if so, we can remove its settings from the ini user file :
                if (lXmlNdApp != null)
                {
                    // FindAppNode returns only the first match, so if the file holds the same id
                    // twice, the later entries stay.
                    lXmlNdApp.ParentNode.RemoveChild(lXmlNdApp);
                }

                // The file is saved even when the app was not listed and nothing was removed.
                lXmlDoc.Save(lStrXmlPath);
                return true;
            }

            return false;
        }

        // Get user ini Installed apps filter, and create a new install section if no ini file
        // exists yet.
        private XmlDocument GetUserAppsFilterXml(ref String pStrXmlPath)
        {
            // Always sets pStrXmlPath to the filter file path, in both branches, so callers can
            // Save back to it. XmlDocument.Load throws on a file that is not well-formed XML.
            XmlDocument lXmlUserAppsFilter = new XmlDocument();

            User.cUserManager lUsrMgr = new User.cUserManager();
            String lStrCurrentUserSettingsDirPath = lUsrMgr.GetCurrentUserSettingsDirectory(PathType.ABSOLUTE);

            String lStrUserAppsFilterPath = Path.Combine(lStrCurrentUserSettingsDirPath, UserSettingsFiles.USER_INSTALLED_APPS_FILTER);

            if (File.Exists(lStrUserAppsFilterPath))
            {
                pStrXmlPath = lStrUserAppsFilterPath;
                lXmlUserAppsFilter.Load(lStrUserAppsFilterPath);
            }
            else
            {
                pStrXmlPath = lStrUserAppsFilterPath;
                cXmlManager lXmlMgr = new cXmlManager();
                // A newly created document is checked for Install/Apps below before any system
                // apps are added to it.
                lXmlUserAppsFilter = lXmlMgr.CreateNewEmptyXmlFile(lStrUserAppsFilterPath, "Install", "Apps");

                // We have to initialize it with defaut apps described in web.config file.
                // find every default app :
                string lStrAppList = global::System.Configuration.ConfigurationSettings.AppSettings["SystemApps"];
                if (!String.IsNullOrEmpty(lStrAppList))
                {
                    String[] lLstSystemApps = lStrAppList.Split(new String[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    if (lLstSystemApps != null)
                    {
                        if (lXmlUserAppsFilter != null && lXmlUserAppsFilter.HasChildNodes && lXmlUserAppsFilter.SelectSingleNode("Install/Apps") != null)
                        {
                            XmlNode lXmlNdParentApps = lXmlUserAppsFilter.SelectSingleNode("Install/Apps");
                            foreach (String lStrApp in lLstSystemApps)
                            {
                                // Skips IDs already written in this loop, so "Notes,Notes" in the
                                // setting produces a single node.
                                XmlNode lXmlNdApp = lXmlUserAppsFilter.SelectSingleNode(String.Format("Install/Apps/App[@id = '{0}']", lStrApp));

                                if (lXmlNdApp == null && lXmlNdParentApps != null)
                                {
                                    XmlNode lXmlNdNewApp = lXmlUserAppsFilter.CreateNode(XmlNodeType.Element, "App", "");

                                    XmlAttribute lXmlAtAppID = lXmlUserAppsFilter.CreateAttribute("id");
                                    lXmlAtAppID.Value = lStrApp;
                                    lXmlNdNewApp.Attributes.Append(lXmlAtAppID);

                                    XmlAttribute lXmlAtAppUserDesktopShortcut = lXmlUserAppsFilter.CreateAttribute("desktop");
                                    // System apps start with desktop set to "true", so they appear
                                    // as shortcuts from the user's first visit.
                                    lXmlAtAppUserDesktopShortcut.Value = "true";
                                    lXmlNdNewApp.Attributes.Append(lXmlAtAppUserDesktopShortcut);

                                    lXmlNdParentApps.AppendChild(lXmlNdNewApp);
                                }
                            }
                        }
                    }
                }

                // Saved even when no system apps are configured, so later calls take the Load
                // branch instead of recreating the file.
                lXmlUserAppsFilter.Save(lStrUserAppsFilterPath);
            }

            return lXmlUserAppsFilter;
        }

        // Finds the App node with the given id in the user apps filter, without building an XPath from it.
        private XmlNode FindAppNode(XmlDocument pXmlDoc, String pStrAppID)
        {
            // A null ID becomes an empty string, so the match is a plain case-sensitive string
            // comparison. Walking the nodes avoids putting the ID inside an XPath literal, where a
            // quote in the ID would change the query.
            String lStrSearchedID = pStrAppID ?? String.Empty;
            XmlNodeList lListApps = pXmlDoc.SelectNodes("Install/Apps/App");
            if (lListApps != null)
            {
                foreach (XmlNode lXmlNdApp in lListApps)
                {
                    if (lXmlNdApp.Attributes != null && lXmlNdApp.Attributes["id"] != null && lXmlNdApp.Attributes["id"].Value == lStrSearchedID)
                    {
                        // Returns the first App element whose id matches exactly, or null when
                        // none does.
                        return lXmlNdApp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only marks an app that is already in the filter file; an unlisted ID is neither
        /// installed nor marked. The file is still saved and true is returned whenever Install/Apps
        /// exists.
        /// </summary>
        public Boolean AddUserAppShortcut(String pStrAppID)
        {
            String lStrXmlPath = String.Empty;
            XmlDocument lXmlDoc = GetUserAppsFilterXml(ref lStrXmlPath);

            if (lXmlDoc != null && lXmlDoc.HasChildNodes && lXmlDoc.SelectSingleNode("Install/Apps") != null)
            {
                XmlNode lXmlNdParentApps = lXmlDoc.SelectSingleNode("Install/Apps");
                XmlNode lXmlNdApp = FindAppNode(lXmlDoc, pStrAppID);

                // analysis of the current user ini file to see if app was already installed :
                // if it is, we must add its desktop shortcut :
                if (lXmlNdApp != null)
                {
                    // An existing desktop attribute is overwritten; otherwise a new one is
                    // appended, so the node ends up with exactly one.
                    if (lXmlNdApp.Attributes["desktop"] != null)
                    {
                        lXmlNdApp.Attributes["desktop"].Value = "true";
                    }
                    else
                    {
                        // Add desktop attribute into existing app note :
                        XmlAttribute lXmlAtAppUserDesktopShortcut = lXmlDoc.CreateAttribute("desktop");
                        lXmlAtAppUserDesktopShortcut.Value = "true";
                        lXmlNdApp.Attributes.Append(lXmlAtAppUserDesktopShortcut);
                    }
                }

                lXmlDoc.Save(lStrXmlPath);
                return true;
            }

            return false;
        }


        /// <summary>
        /// Sets desktop to "false" rather than removing the attribute, and only when it is
        /// currently exactly "true". Like the other edits, it saves and returns true whenever
        /// Install/Apps exists.
        /// </summary>
        public Boolean RemoveUserAppShortcut(String pStrAppID)
        {
            String lStrXmlPath = String.Empty;
            XmlDocument lXmlDoc = GetUserAppsFilterXml(ref lStrXmlPath);

            if (lXmlDoc != null && lXmlDoc.HasChildNodes && lXmlDoc.SelectSingleNode("Install/Apps") != null)
            {
                XmlNode lXmlNdParentApps = lXmlDoc.SelectSingleNode("Install/Apps");
                XmlNode lXmlNdApp = FindAppNode(lXmlDoc, pStrAppID);

                // analysis of the current user ini file to see if app was already installed :
                // if it is, we must remove its desktop shortcut :
                if (lXmlNdApp != null && lXmlNdApp.Attributes["desktop"] != null && lXmlNdApp.Attributes["desktop"].Value.Equals("true"))
                {
                    lXmlNdApp.Attributes["desktop"].Value = "false";
                }

                lXmlDoc.Save(lStrXmlPath);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks in the session cache first. A cached entry that is not a cAppInfo comes back as
        /// null. Hashtable.Contains throws ArgumentNullException if pStrAppID is null and the cache
        /// table exists.
        /// </summary>
        public cAppInfo GetAppInfos(String pStrAppID)
        {
            cSessionManager lSesMgr = new cSessionManager();
            Hashtable lHshAppInfos = lSesMgr.GetAppsInfosFromCache();

            if (lHshAppInfos != null && lHshAppInfos.Contains(pStrAppID))
            {
                return lHshAppInfos[pStrAppID] as cAppInfo;
            }
            
            else
            {
                cAppInfo lInfApp = new cAppInfo();
                lInfApp.AppID = pStrAppID;

                // A missing App.xml gives an empty document, so the info carries only the AppID.
                // It is still cached, so later calls return it without reading the file again.
                XmlDocument lXmlApp = LoadAppXml(pStrAppID);

                if (lXmlApp != null && lXmlApp.SelectSingleNode("App") != null)
                {
                    // Each metadata element is optional; a missing one leaves that property at
                    // whatever cAppInfo sets by default.
                    XmlNode lXmlAppVersion = lXmlApp.SelectSingleNode("App/Version");
                    XmlNode lXmlAuthorName = lXmlApp.SelectSingleNode("App/AuthorName");
                    XmlNode lXmlAuthorEmail = lXmlApp.SelectSingleNode("App/AuthorEmail");
                    XmlNode lXmlAuthorWebsite = lXmlApp.SelectSingleNode("App/AuthorWebsite");

                    if (lXmlAppVersion != null)
                    {
                        lInfApp.AppVersion = lXmlAppVersion.InnerText;
                    }
                    if (lXmlAuthorName != null)
                    {
                        lInfApp.AppAuthorName = lXmlAuthorName.InnerText;
                    }
                    if (lXmlAuthorEmail != null)
                    {
                        lInfApp.AppAuthorEmail = lXmlAuthorEmail.InnerText;
                    }
                    if (lXmlAuthorWebsite != null)
                    {
                        lInfApp.AppAuthorWebsite = lXmlAuthorWebsite.InnerText;
                    }
                }

                if (lInfApp != null)
                {
                    lSesMgr.StoreAppInfosInCache(lInfApp);
                }

                return lInfApp;
            }
        }

        /// <summary>
        /// Builds the path as apps path plus ID plus "\App.xml", such as "Notes\App.xml" under the
        /// apps folder. It returns an empty XmlDocument rather than null when the file does not
        /// exist.
        /// </summary>
        private XmlDocument LoadAppXml(String pStrAppID)
        {
            XmlDocument lXmlApp = new XmlDocument();
            cPathManager lPth = new cPathManager();

            String lStrAppXmlPath = Path.Combine(lPth.getAppsPath(PathType.ABSOLUTE), pStrAppID + "\\App.xml");
            if (File.Exists(lStrAppXmlPath))
            {
                lXmlApp.Load(lStrAppXmlPath);
            }

            return lXmlApp;
        }

    }
}

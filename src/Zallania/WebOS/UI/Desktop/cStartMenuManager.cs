/*
 * Builds the start menu for the desktop page from two sources: App_Data/StartMenu.xml, which is
 * read again on every list request, and the current user's installed apps. Each list method picks
 * the StartMenu element whose theme attribute equals the page's current theme and turns its
 * StartMenuQuickItem or StartMenuSystemItem children into cStartMenuItem objects. An empty theme,
 * or a theme with no matching element, therefore gives an empty list. buildSubMenus returns the
 * HTML for the hidden programs and settings lists as a single literal control. The page given to
 * the constructor supplies the theme and the server path mapping.
 */
#region using
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Web.UI;
using System.Web.UI.WebControls;

using System.Collections;
using System.IO;

using Zallania.WebOS.Core.System;
using Zallania.WebOS.Core.Apps;
using Zallania.WebOS.Core.Cts;
using System.Xml;
#endregion

namespace Zallania.WebOS.UI.Desktop
{
    /// <summary>
    /// Class to manage the WebOS start Menu
    /// </summary>
    public class cStartMenuManager
    {
        #region "Attributes"
        // Holders, properties and default variables

        // Private
        private Page _container = null;


        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="pContainer">Page of the container, generaly the Desktop page</param>
        public cStartMenuManager(Page pContainer)
        {
            // The page is kept for its Theme and Server properties, which LoadXml and both list
            // methods depend on.
            this._container = pContainer;
        }

        #endregion

        #region "methodes"

        /// <summary>
        /// Allow to get the list of the quick start menu items base on the xml document
        /// </summary>
        public List<cStartMenuItem> GetQuickItemsList()
        {
            List<cStartMenuItem> lst = new List<cStartMenuItem>();

            // LoadXml throws when the file is missing, so a missing StartMenu.xml surfaces here as
            // an exception rather than an empty list. A file without a StartMenus root gives an
            // empty list.
            XmlDocument xDocStartMenu = LoadXml();

            // Load
            if (xDocStartMenu != null && xDocStartMenu.HasChildNodes && xDocStartMenu.SelectSingleNode("StartMenus") != null)
            {
                // Get current Theme
                string strTheme = _container.Theme;

                if (!String.IsNullOrEmpty(strTheme))
                {
                    // Only the first StartMenu element with a matching theme attribute is used;
                    // for theme Blue the query is StartMenus/StartMenu[@theme='Blue'].
                    XmlNode xCurrStartMenu = xDocStartMenu.SelectSingleNode(String.Format("StartMenus/StartMenu[@theme='{0}']", strTheme));

                    if (xCurrStartMenu != null)
                    {
                        foreach (XmlNode xQuickMenuItem in xCurrStartMenu.SelectNodes("StartMenuQuickItem"))
                        {
                            string strItemLabel = string.Empty;
                            string strItemAppName = string.Empty;


                            // A missing attribute leaves the empty string, which the check below
                            // treats as absent.
                            if (xQuickMenuItem.Attributes["label"] != null)
                            {
                                strItemLabel = xQuickMenuItem.Attributes["label"].InnerText;
                            }

                            if (xQuickMenuItem.Attributes["app"] != null)
                            {
                                strItemAppName = xQuickMenuItem.Attributes["app"].InnerText;
                            }


                            // Add item 
                            if (!String.IsNullOrEmpty(strItemLabel) && !String.IsNullOrEmpty(strItemAppName))
                            {
                                // Reaching here means both label and app are non-empty, because
                                // quick items missing either one are skipped silently.
                                cStartMenuItem objStartMenuItem = new cStartMenuItem();

                                // The icon is not read from the XML: it is the app's medium icon
                                // path in relative form, resolved by cPathManager from the app
                                // name.
                                objStartMenuItem.Icon = new cPathManager().getAppResourcesPath(strItemAppName, cAppCts.ResourcesType.MEDIUM_ICONS, cAppCts.PathType.RELATIVE);
                                objStartMenuItem.Label = strItemLabel;
                                objStartMenuItem.App = strItemAppName;

                                // Duplicates are judged on label and app together, and the first
                                // occurrence wins. Two entries with label Mail and app mail
                                // produce one item, while the same label pointing at two different
                                // apps produces two items.
                                if (!lst.Exists(i => i.Label == objStartMenuItem.Label && i.App == objStartMenuItem.App))
                                {
                                    lst.Add(objStartMenuItem);
                                }
                            }
                        }
                    }

                }
            }

            return lst;
        }

        /// <summary>
        /// Allow to get the list of the system start menu items base on the xml document
        /// </summary>
        public List<cStartMenuItem> GetSystemItemsList()
        {
            List<cStartMenuItem> lst = new List<cStartMenuItem>();

            XmlDocument xDocStartMenu = LoadXml();

            // Load
            if (xDocStartMenu != null && xDocStartMenu.HasChildNodes && xDocStartMenu.SelectSingleNode("StartMenus") != null)
            {
                // Get current Theme
                string strTheme = _container.Theme;

                if (!String.IsNullOrEmpty(strTheme))
                {
                    XmlNode xCurrStartMenu = xDocStartMenu.SelectSingleNode(String.Format("StartMenus/StartMenu[@theme='{0}']", strTheme));

                    if (xCurrStartMenu != null)
                    {
                        // Unlike quick items, only a label is required here. The picture comes
                        // from the image attribute, and an optional hasSubMenu flag is read.
                        foreach (XmlNode xSystemMenuItem in xCurrStartMenu.SelectNodes("StartMenuSystemItem"))
                        {
                            string strItemLabel = string.Empty;
                            string strItemAppName = string.Empty;
                            string strItemIcon = string.Empty;
                            bool booHasSubMenu = false;

                            if (xSystemMenuItem.Attributes["label"] != null)
                            {
                                strItemLabel = xSystemMenuItem.Attributes["label"].InnerText;
                            }

                            if (xSystemMenuItem.Attributes["app"] != null)
                            {
                                strItemAppName = xSystemMenuItem.Attributes["app"].InnerText;
                            }

                            if (xSystemMenuItem.Attributes["image"] != null)
                            {
                                strItemIcon = xSystemMenuItem.Attributes["image"].InnerText;
                            }

                            if (xSystemMenuItem.Attributes["hasSubMenu"] != null)
                            {
                                string strValueSubMenu = xSystemMenuItem.Attributes["hasSubMenu"].InnerText;

                                if (!String.IsNullOrEmpty(strValueSubMenu))
                                {
                                    // bool.TryParse accepts true or false in any letter case; any
                                    // other text, such as yes, leaves the flag false.
                                    bool.TryParse(strValueSubMenu, out booHasSubMenu);
                                }
                            }


                            // Add item 
                            if (!String.IsNullOrEmpty(strItemLabel))
                            {
                                cStartMenuItem objStartMenuItem = new cStartMenuItem();


                                objStartMenuItem.Label = strItemLabel;
                                // The app name may be empty here because only the label is
                                // required.
                                objStartMenuItem.App = strItemAppName;
                                objStartMenuItem.Picture = strItemIcon;
                                objStartMenuItem.HasSubMenu = booHasSubMenu;

                                // This is the same label-plus-app duplicate rule as the quick
                                // list, so two items with equal labels and no app both collapse
                                // into one.
                                if (!lst.Exists(i => i.Label == objStartMenuItem.Label && i.App == objStartMenuItem.App))
                                {
                                    lst.Add(objStartMenuItem);
                                }
                            }
                        }
                    }

                }
            }

            return lst;
        }

        /// <summary>
        /// Build the ul/li part of the Sub menus	
        /// </summary>
        public LiteralControl buildSubMenus()
        {
            LiteralControl litSubMenus = new LiteralControl();

            // Appending a StringBuilder to the string calls its ToString, and the programs list is
            // always emitted before the settings list.
            litSubMenus.Text += this.BuildProgramsSubMenu();
            litSubMenus.Text += this.BuildSettingsSubMenu();

            return litSubMenus;
        }

        /// <summary>
        /// Load the Start Menu xml file section
        /// </summary>
        private XmlDocument LoadXml()
        {
            // The file is resolved under the container page's App_Data folder and parsed again on
            // every call, with no caching.
            String strFilePath = System.IO.Path.Combine(_container.Server.MapPath("~/App_Data"), "StartMenu.xml");

            if (!File.Exists(strFilePath))
                throw new Exception("StartMenu.xml not found");

            XmlDocument xLayoutSettings = new XmlDocument();
            // With no resolver set, DTDs or external entities referenced by the file are not
            // fetched.
            xLayoutSettings.XmlResolver = null;
            xLayoutSettings.Load(strFilePath);

            return xLayoutSettings;
        }

        /// <summary>
        /// Build the programs part
        /// </summary>
        private StringBuilder BuildProgramsSubMenu()
        {
            StringBuilder builder = new StringBuilder();

            // Load user availbale Apps
            if (_container != null)
            {
                cAppManager objAppsManager = new cAppManager();

                Hashtable htbAppsInstalled = objAppsManager.GetCurrentUserInstalledApps();

                // With a null table or no installed apps, the method returns an empty builder and
                // writes no ul element at all.
                if (htbAppsInstalled != null && htbAppsInstalled.Count > 0)
                {
                    builder.Append("<ul id=\"menuProgramsList\" style=\"display:none\">");

                    // Hashtable enumeration order is unspecified, so the order of programs in the
                    // menu follows neither install order nor name.
                    foreach (DictionaryEntry objElem in htbAppsInstalled)
                    {
                        cApp objApp = objElem.Value as cApp;

                        // Entries whose value is not a cApp are skipped.
                        if (objApp != null)
                        {
                            // Each item uses the app's ID as the img id, its icon path as src, and
                            // its name as the visible text.
                            builder.AppendFormat("<li class=\"menu-item\"><img id=\"{0}\" border=\"0\" style=\"vertical-align:middle;padding-right:3px\" src=\"{1}\"></img>{2}</li>", objApp.AppID, objApp.AppIcon, objApp.AppName);
                        }
                    }

                    builder.Append("</ul>");
                }
            }

            return builder;
        }



        private StringBuilder BuildSettingsSubMenu()
        {
            StringBuilder builder = new StringBuilder();

            // Returns a fixed hidden list that does not depend on the page, the XML or the user's
            // apps.
            builder.Append("<ul id=\"menuSettingsList\" style=\"display:none\">");

            builder.Append("<li class=\"menu-item\">wwwwwwwone</li>");

            builder.Append("</ul>");

            return builder;
        }




        #endregion
    }
}

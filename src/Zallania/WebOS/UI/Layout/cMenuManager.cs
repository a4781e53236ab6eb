/*
 * Builds an application's menu bar as a server-side nested bullet list and registers the client
 * script that draws it. Callers add root entries with AddRootMenuItem and fill them through
 * GetRootMenuItemByIndex and each item's AddSubMenuItem. They then pass BuildMenu's result to
 * RegisterMenu, which queues a drawAppMenu call for that list. Each root item becomes an li, and
 * its sub-items become an inner list of optional icon and link pairs.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Zallania.WebOS.Core.System;
using Zallania.WebOS.Core.Cts;
using System.Web.UI.WebControls;

namespace Zallania.WebOS.UI.Layout
{
    public class cMenuManager
    {
        /// <summary>
        /// The page that startup scripts are registered against, plus the app ID handed to
        /// drawAppMenu; that ID must be non-empty or RegisterMenu throws.
        /// </summary>
        private Page _container;
        private String _strRelatedAppID = String.Empty;

        /// <summary>
        /// Root items in insertion order, which is also the order BuildMenu renders them in.
        /// </summary>
        private List<cMenuItem> _rootMenuItemList = new List<cMenuItem>();

        public cMenuManager(Page pContainer, String pStrRelatedAppID)
        {
            _container = pContainer;
            _strRelatedAppID = pStrRelatedAppID;
        }

        public void AddRootMenuItem(String pStrMenuTitle)
        {
            _rootMenuItemList.Add(new cMenuItem(pStrMenuTitle));
        }

        /// <summary>
        /// Returns null instead of throwing for a negative or out-of-range index; for example,
        /// index 2 on a two-item list gives null.
        /// </summary>
        public cMenuItem GetRootMenuItemByIndex(int pIntItemIndex)
        {
            if (pIntItemIndex >= 0)
            {
                if (_rootMenuItemList != null && _rootMenuItemList.Count > pIntItemIndex)
                {
                    return _rootMenuItemList[pIntItemIndex];
                }
            }

            return null;
        }

        public HtmlGenericControl BuildMenu()
        {
            // The tag name is the enum's name, "Ul", which browsers read as ul because HTML tag
            // names are case-insensitive.
            HtmlGenericControl bulletListMenu = new HtmlGenericControl(HtmlTextWriterTag.Ul.ToString());
            bulletListMenu.Attributes.Add("class", "appMenu");

            if (_rootMenuItemList != null)
            {
                // The "?" help item is appended for this build only, so it renders after every
                // caller item. It is removed at the end so that repeated BuildMenu calls do not
                // pile up extra "?" entries in the list.
                cMenuItem helpMenuItem = new cMenuItem("?");
                _rootMenuItemList.Add(helpMenuItem);

                // Uses the RELATIVE theme image path to build the about entry's icon URL.
                String strCurrentThemeRessourcesPath = new cPathManager().getCurrentThemeResourcesPath(cAppCts.ResourcesType.IMAGES, cAppCts.PathType.RELATIVE);
                helpMenuItem.AddSubMenuItem(new cMenuItem("A propos de...", String.Format("{0}info.png", strCurrentThemeRessourcesPath)));

                if (_rootMenuItemList.Count > 0)
                {
                    foreach (cMenuItem menuItem in _rootMenuItemList)
                    {
                        if (menuItem != null)
                        {
                            HtmlGenericControl htmlMenuItem = new HtmlGenericControl(HtmlTextWriterTag.Li.ToString());
                            htmlMenuItem.Attributes.Add("class", "appMenuMain");
                            // InnerText HTML-encodes the label, so markup in a label shows as
                            // literal text.
                            htmlMenuItem.InnerText = menuItem.Label;
                            bulletListMenu.Controls.Add(htmlMenuItem);

                            List<cMenuItem> subMenuItemList = menuItem.GetSubMenuItems();
                            if (subMenuItemList != null && subMenuItemList.Count > 0)
                            {
                                HtmlGenericControl subHTMLMenu = new HtmlGenericControl(HtmlTextWriterTag.Ul.ToString());
                                foreach (cMenuItem subMenuItem in subMenuItemList)
                                {
                                    HtmlGenericControl subHTMLMenuItem = new HtmlGenericControl(HtmlTextWriterTag.Li.ToString());
                                    // The icon and the label are each optional; a sub-item with
                                    // neither renders as an empty li.
                                    if (!String.IsNullOrEmpty(subMenuItem.Icon))
                                    {
                                        Image icoSubMenuItem = new Image();
                                        icoSubMenuItem.ImageUrl = subMenuItem.Icon;
                                        subHTMLMenuItem.Controls.Add(icoSubMenuItem);
                                    }
                                    if (!String.IsNullOrEmpty(subMenuItem.Label))
                                    {
                                        LinkButton lnkSubMenuItem = new LinkButton();
                                        lnkSubMenuItem.CssClass = "windowMenuLinkButtonItem";
                                        lnkSubMenuItem.Text = subMenuItem.Label;
                                        // Returning false from the client click stops the
                                        // LinkButton's postback, so the click never reaches the
                                        // server.
                                        lnkSubMenuItem.OnClientClick = "return false;";
                                        subHTMLMenuItem.Controls.Add(lnkSubMenuItem);
                                    }
                                    
                                    subHTMLMenu.Controls.Add(subHTMLMenuItem);
                                    htmlMenuItem.Controls.Add(subHTMLMenu);
                                }
                            }
                        }
                    }
                }

                _rootMenuItemList.Remove(helpMenuItem);
            }

            return bulletListMenu;
        }

        /// <summary>
        /// Queues a startup call drawAppMenu(themePath, listClientID, appID) through ScriptManager.
        /// The key includes the list's ClientID, so registering the same list twice in one request
        /// adds it once. Throws if the list is null, has no ClientID, or no related app ID was
        /// given.
        /// </summary>
        public void RegisterMenu(HtmlGenericControl pBulletListMenu)
        {
            if (pBulletListMenu != null)
            {
                if (pBulletListMenu.ClientID != null)
                {
                    if (!String.IsNullOrEmpty(_strRelatedAppID))
                    {
                        // Uses the RELATIVE_CLIENTSIDE path variant, unlike BuildMenu's RELATIVE
                        // one; this path becomes the script's first argument.
                        String strCurrentThemeRessourcesPath = new cPathManager().getCurrentThemeResourcesPath(cAppCts.ResourcesType.IMAGES, cAppCts.PathType.RELATIVE_CLIENTSIDE);
                        String strCodeToExec = String.Format("drawAppMenu('{0}', '{1}', '{2}');", strCurrentThemeRessourcesPath, pBulletListMenu.ClientID, _strRelatedAppID);
                        ScriptManager.RegisterStartupScript(_container, _container.GetType(), "drawAppMenu" + pBulletListMenu.ClientID, strCodeToExec, true);
                        return;
                    }
                }
            }
            
            throw new Exception("Can't register App menu !!!");
        }
    }

}

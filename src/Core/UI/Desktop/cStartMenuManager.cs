/*
 * Builds the desktop start menu from App_Data/StartMenu.xml, using the StartMenu element whose
 * theme attribute equals the page's current theme. Quick items and system items are read from that
 * element by separate methods; each reloads the file, skips entries that lack their required
 * attributes, and drops repeats that share both label and app. The submenu builder instead emits
 * hidden HTML lists: one built from the apps the app manager returns, and one fixed list, joined
 * into a single literal control. The page given to the constructor supplies the theme, server path
 * mapping and app lookup for every call.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Text;
using System.Collections.Generic;

using Core.Cts;

namespace Core.UI.Desktop
{
	public class cStartMenuManager
	{
		/// <summary>
		/// The two list methods and LoadXml read the page's Theme and Server directly, so they need
		/// a non-null page; BuildProgramsSubMenu returns an empty builder when the page is null.
		/// </summary>
		private Page _container = null;

		public cStartMenuManager(Page pContainer)
		{
			_container = pContainer;
		}

		public List<cStartMenuItem> GetQuickItemsList()
		{
			List<cStartMenuItem> lstMenuItems = new List<cStartMenuItem>();
			// LoadXml throws rather than returning null when StartMenu.xml is absent, so a missing
			// file surfaces here as an exception, not as an empty list.
			XmlDocument xml = this.LoadXml();
			if (xml != null && xml.HasChildNodes && xml.SelectSingleNode("StartMenus") != null)
			{
				String strCurrentTheme = _container.Theme;
				if (!String.IsNullOrEmpty(strCurrentTheme))
				{
					// Only the first StartMenu whose theme matches is used; with no match, or an
					// empty theme, the method returns an empty list.
					XmlNode xmlNodeTheme = xml.SelectSingleNode(String.Format("StartMenus/StartMenu[@theme='{0}']", strCurrentTheme));
					if (xmlNodeTheme != null)
					{
						XmlNodeList xmlNodes = xmlNodeTheme.SelectNodes("StartMenuQuickItem");
						foreach (XmlNode xn in xmlNodes)
						{
							String strLabel = String.Empty;
							String strApp = String.Empty;

							if (xn.Attributes["label"] != null)
								strLabel = xn.Attributes["label"].InnerText;
							if (xn.Attributes["app"] != null)
								strApp = xn.Attributes["app"].InnerText;

							// Both label and app must be non-empty; an entry lacking either is
							// skipped without error.
							if (!String.IsNullOrEmpty(strLabel) &&
								!String.IsNullOrEmpty(strApp))
							{
								cStartMenuItem item = new cStartMenuItem();
								// A new path manager is created for each item to resolve the app's
								// medium icon resource in relative form.
								item.Icon = new Core.System.cPathManager(_container).getAppResourcesPath(
									strApp,
									cAppCts.ResourcesType.MEDIUM_ICONS,
									cAppCts.PathType.RELATIVE);
								item.Label = strLabel;
								item.App = strApp;

								// Duplicates are judged on label and app together, so the same app
								// under two labels yields two items; the first occurrence is kept.
								if (!lstMenuItems.Exists(i => i.Label == item.Label && i.App == item.App))
									lstMenuItems.Add(item);
							}
						}
					}
				}
			}

			return lstMenuItems;
		}

		public List<cStartMenuItem> GetSystemItemsList()
		{
			List<cStartMenuItem> lstMenuItems = new List<cStartMenuItem>();
			XmlDocument xml = this.LoadXml();
			if (xml != null && xml.HasChildNodes && xml.SelectSingleNode("StartMenus") != null)
			{
				String strCurrentTheme = _container.Theme;
				if (!String.IsNullOrEmpty(strCurrentTheme))
				{
					XmlNode xmlNodeTheme = xml.SelectSingleNode(String.Format("StartMenus/StartMenu[@theme='{0}']", strCurrentTheme));
					if (xmlNodeTheme != null)
					{
						XmlNodeList xmlNodes = xmlNodeTheme.SelectNodes("StartMenuSystemItem");
						foreach (XmlNode xn in xmlNodes)
						{
							String strLabel = String.Empty;
							String strApp = String.Empty;
							String strImage = String.Empty;
							// Stays false when the attribute is missing, empty or not a valid
							// boolean.
							Boolean booHasSubMenu = false;

							if (xn.Attributes["label"] != null)
								strLabel = xn.Attributes["label"].InnerText;
							if (xn.Attributes["app"] != null)
								strApp = xn.Attributes["app"].InnerText;
							if (xn.Attributes["image"] != null)
								strImage = xn.Attributes["image"].InnerText;
							if (xn.Attributes["hasSubMenu"] != null)
							{
								String strhasSubMenu = xn.Attributes["hasSubMenu"].InnerText;
								if (!String.IsNullOrEmpty(strhasSubMenu))
								{
									// TryParse accepts "true" or "false" in any letter case; any
									// other text leaves the flag false.
									bool.TryParse(strhasSubMenu, out booHasSubMenu);
								}
							}

							// Only the label is required here, so an entry with no app or image
							// still becomes an item with empty strings for those fields.
							if (!String.IsNullOrEmpty(strLabel))
							{
								cStartMenuItem item = new cStartMenuItem();
								item.Label = strLabel;
								item.App = strApp;
								item.Picture = strImage;
								item.HasSubMenu = booHasSubMenu;

								if (!lstMenuItems.Exists(i => i.Label == item.Label && i.App == item.App))
									lstMenuItems.Add(item);
							}
						}
					}
				}
			}

			return lstMenuItems;
		}

		public LiteralControl buildSubMenus()
		{
			LiteralControl litCtrl = new LiteralControl();
			// Each builder's text is appended in turn, so the programs list always comes before
			// the settings list in the literal.
			litCtrl.Text += this.BuildProgramsSubMenu();
			litCtrl.Text += this.BuildSettingsSubMenu();
			return litCtrl;
		}

		/*
		 * Load the xml from file
		 */
		private XmlDocument LoadXml()
		{
			// The file location is fixed under ~/App_Data whatever the theme; theme selection
			// happens only after loading.
			String strXmlSettingsFile = Path.Combine(_container.Server.MapPath("~/App_Data"), "StartMenu.xml");
			if (!File.Exists(strXmlSettingsFile))
			{
				throw new Exception("StartMenu.xml not found");
			}

			XmlDocument xml = new XmlDocument();
			xml.Load(strXmlSettingsFile);
			return xml;
		}

		/*
		 * 
		 *  Build the programs submenu
		 *  
		 */ 

		private StringBuilder BuildProgramsSubMenu()
		{
			StringBuilder programSubMenu = new StringBuilder();

			if (_container != null)
			{
				Core.Apps.cAppManager appsMgr = new Core.Apps.cAppManager(_container);

				List<Core.Apps.cApp> lstApps = appsMgr.GetAvailableAppsList();
				// When no apps are returned nothing is appended, so the result is empty and no
				// menuProgramsList element is emitted.
				if (lstApps != null && lstApps.Count > 0)
				{
					programSubMenu.Append("<ul id=\"menuProgramsList\" style=\"display:none\">");
					foreach (Core.Apps.cApp itrApp in lstApps)
					{
						// The app ID becomes the img element's id, the icon its src, and the name
						// the visible text of the item.
						programSubMenu.AppendFormat("<li class=\"menu-item\"><img id=\"{0}\" border=\"0\" style=\"vertical-align:middle;padding-right:3px\" src=\"{1}\"></img>{2}</li>",
							itrApp.AppID,
							itrApp.AppIcon,
							itrApp.AppName);
					}
					programSubMenu.Append("</ul>");
				}
			}
			return programSubMenu;
		}

		/*
		 * 
		 *  Build the submenu FOR TEST PURPOSE
		 *  
		 */

		private StringBuilder BuildSettingsSubMenu()
		{
			StringBuilder settingsSubMenu = new StringBuilder();

			// Always emits the same hidden one-item list, independent of page, theme or user.
			settingsSubMenu.Append("<ul id=\"menuSettingsList\" style=\"display:none\">");
			settingsSubMenu.Append("<li class=\"menu-item\">wwwwwwwone</li>");
			settingsSubMenu.Append("</ul>");

			return settingsSubMenu;
		}
	}
}

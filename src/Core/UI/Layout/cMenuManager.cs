/*
 * Produces a fixed two-level application menu, File and Edit with nested items, as a literal
 * control. A separate method registers a script call that passes the current theme's images path
 * to a client-side drawAppMenu function. The two methods do not call each other.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using Zallania.WebOS.Core.Cts;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;

namespace Core.UI.Layout
{
	public class cMenuManager
	{
		private Page _container = null;

		public cMenuManager(Page pContainer)
		{
			_container = pContainer;
		}

		// Build the submenu content for specific App
		public LiteralControl BuildMenu()
		{
			LiteralControl menuLiteral = new LiteralControl();
			StringBuilder sbMenu = new StringBuilder();

			// Without a page the literal is returned with empty text.
			if (_container != null)
			{
				sbMenu.Append("<ul id=\"menuone\" class=\"appMenu\">");

				/*
				 * Add the first Main menu File item
				 */
				sbMenu.Append("<li class=\"appMenuMain\">File");
				sbMenu.Append("<ul><li>New window</li><li>Save...</li>");
				// An empty item sits between Save... and Exit within the File submenu.
				sbMenu.Append("<li></li>");
				sbMenu.Append("<li>Exit</li></ul></li>");
				sbMenu.Append("<li class=\"appMenuMain\">Edit");
				sbMenu.Append("<ul><li>Undo</li>");
				sbMenu.Append("<li>Delete</li></ul></li>");
				sbMenu.Append("</ul>");
			}
			menuLiteral.Text = sbMenu.ToString();
			return menuLiteral;
		}

		// Register Menu
		public void RegisterMenu()
		{
			// The script is registered on the page under the key drawAppMenu, so repeated calls
			// for the same page type within one request add it once.
			ScriptManager.RegisterClientScriptBlock(_container, _container.GetType(), "drawAppMenu", String.Format("drawAppMenu('{0}');", new Zallania.WebOS.Core.System.cPathManager(_container).getCurrentThemeResourcesPath( Zallania.WebOS.Core.Cts.cAppCts.ResourcesType.IMAGES, Zallania.WebOS.Core.Cts.cAppCts.PathType.RELATIVE_CLIENTSIDE)), true);
		}
	}
}

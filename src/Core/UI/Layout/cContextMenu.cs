/*
 * Adds a hidden context menu panel to a given desktop container and registers a script call that
 * passes the panel's client ID to a client-side drawContextMenu function. The three menu items are
 * fixed, and each icon points into the current theme's images folder as returned by the path
 * manager.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Zallania.WebOS.Core.Cts;

namespace Core.UI.Layout
{
	public class cContextMenu
	{
		private Page _container = null;

		public cContextMenu(Page pContainer)
		{
			_container = pContainer;
		}

		// Add the context menu to the desktop
		public void AddContextMenu(ref HtmlGenericControl pContainerCtrl)
		{
			// Without a page no theme path can be resolved, so nothing is added and no script is
			// registered.
			if (_container == null)
				return;

			Panel pnlContextMenu = new Panel();
			pnlContextMenu.CssClass = "contextMenu";
			pnlContextMenu.Attributes.Add("style", "display:none");

			String strImgRelativePath = new Zallania.WebOS.Core.System.cPathManager(_container).getCurrentThemeResourcesPath(Zallania.WebOS.Core.Cts.cAppCts.ResourcesType.IMAGES, Zallania.WebOS.Core.Cts.cAppCts.PathType.RELATIVE_CLIENTSIDE);
			// When the image path is empty, the panel is still added and the script still
			// registered, but the panel has no list inside.
			if (!String.IsNullOrEmpty(strImgRelativePath))
			{
				StringBuilder sbMenu = new StringBuilder();
				sbMenu.Append("<ul>");
				// The theme path and file name are joined with nothing in between, so the path
				// manager's result must already end in a separator.
				sbMenu.AppendFormat("<li id=\"open\"><img border=\"0\" src=\"{0}{1}\">1111111</li>", strImgRelativePath, "about.png");
				sbMenu.AppendFormat("<li id=\"save\"><img border=\"0\" src=\"{0}{1}\">2222222</li>", strImgRelativePath, "about.png");
				sbMenu.AppendFormat("<li id=\"email\"><img border=\"0\" src=\"{0}{1}\">3333333</li>", strImgRelativePath, "about.png");
				sbMenu.Append("</ul>");

				LiteralControl litMenu = new LiteralControl();
				litMenu.Text = sbMenu.ToString();
				pnlContextMenu.Controls.Add(litMenu);
			}
			pContainerCtrl.Controls.Add(pnlContextMenu);

			// ClientID is read after the panel joins the container's control tree, so it includes
			// the naming container prefix; registering again with the same type and key adds the
			// script only once.
			ScriptManager.RegisterClientScriptBlock(pContainerCtrl, pContainerCtrl.GetType(), "drawContextMenu", String.Format("drawContextMenu('{0}');", pnlContextMenu.ClientID), true);
		}
	}
}

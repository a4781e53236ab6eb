/*
 * Builds a hidden context menu panel for the page and leaves the drawing of it to client script.
 * AddContextMenu appends a Panel holding one list entry: an about item whose icon comes from the
 * current theme's image folder and whose text is the localised _AppAbout string. It then registers
 * a drawContextMenu call that receives the panel's client ID.
 */
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Zallania.WebOS.Core.System;
using Zallania.WebOS.Core.Localisation;

namespace Zallania.WebOS.UI.Layout
{
    public class cContextMenu
    {
        private Page _container;

        public cContextMenu(Page pContainer)
        {
            this._container = pContainer;
        }

        /// <summary>
        /// Add the context menu to the container control
        /// </summary>
        /// <param name="pContainerCtrl"></param>
        public void AddContextMenu(ref HtmlGenericControl pContainerCtrl)
        {
            // Without a page, nothing is added and no script is registered.
            if (this._container == null) { return; }

            Zallania.WebOS.Core.System.cPathManager myPathManager = new cPathManager();
            Panel ctxMenu = new Panel();
            ctxMenu.CssClass = "contextMenu";
            ctxMenu.Attributes.Add("style", "display:none");

            string picturesPath = myPathManager.getCurrentThemeResourcesPath(Zallania.WebOS.Core.Cts.cAppCts.ResourcesType.IMAGES, Zallania.WebOS.Core.Cts.cAppCts.PathType.RELATIVE_CLIENTSIDE);
            // With an empty image path, the panel is still added and the script still registered,
            // but the panel contains no menu.
            if (!string.IsNullOrEmpty(picturesPath))
            {
                StringBuilder sbCtxMenu = new StringBuilder();
                //Construction du menu en ul/li
                sbCtxMenu.Append("<ul>");

                sbCtxMenu.AppendFormat("<li id=\"about\"><img border=\"0\" src=\"{0}{1}\">{2}</li>", picturesPath, "about.png", cResourceManager.getString("_AppAbout"));

                sbCtxMenu.Append("</ul>");

                LiteralControl lcCtxMenu = new LiteralControl();
                lcCtxMenu.Text = sbCtxMenu.ToString();
                ctxMenu.Controls.Add(lcCtxMenu);
            }

            pContainerCtrl.Controls.Add(ctxMenu);

            // Client script blocks are registered once per type and key, so repeated calls in one
            // request emit the drawContextMenu call only once.
            ScriptManager.RegisterClientScriptBlock(pContainerCtrl, pContainerCtrl.GetType(), "drawContextMenu", string.Format("drawContextMenu('{0}');", ctxMenu.ClientID), true);
        }
    }
}

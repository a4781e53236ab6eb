/*
 * Renders the taskbar list of open application windows. GetAllRunningInstance asks a window
 * manager built on the page for all windows and emits one list entry per window. Each entry is a
 * link that calls the client showMinimizedApp function with the window ID and holds the app's
 * small icon and a shortened title. The markup is literal ul/li fragments interleaved with real
 * controls inside one Panel, so the order in which controls are added is the order in which they
 * render.
 */
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

using Zallania.WebOS.Core.Cts;
using Zallania.WebOS.Core.System;

namespace Zallania.WebOS.UI.Layout
{
    public class cToolbarAppInstanceManager : System.Web.UI.UserControl
    {
        protected Page _page;

        private Hashtable _htbAllOpenedWindows;

        public cToolbarAppInstanceManager(Page pContainer)
        {
            this._page = pContainer;
        }

        public Panel GetAllRunningInstance()
        {
            Panel oResult = new Panel();

            // A missing page gives null, while a page with no open windows gives an empty Panel,
            // so callers must handle both results.
            if (this._page == null) { return null; }

            Zallania.WebOS.UI.Window.cWindowManager myWindowManager = new Zallania.WebOS.UI.Window.cWindowManager(this._page);
            // A Hashtable keeps no ordering, so the list entries need not follow the order in
            // which the windows were opened.
            this._htbAllOpenedWindows = myWindowManager.GetAllWindows();

            if (this._htbAllOpenedWindows != null && this._htbAllOpenedWindows.Count > 0)
            {
                LiteralControl lcUlBegin = new LiteralControl();
                lcUlBegin.Text = "<ul class=\"ToolbarAppInstanceList\">";
                oResult.Controls.Add(lcUlBegin);

                foreach (DictionaryEntry myDictionaryEntry in this._htbAllOpenedWindows)
                {
                    // Every value is cast to cWindow, and a value of any other type throws
                    // InvalidCastException.
                    Zallania.WebOS.UI.Window.cWindow myOpenedWindow = (Zallania.WebOS.UI.Window.cWindow)myDictionaryEntry.Value;

                    LiteralControl lcLiBegin = new LiteralControl();
                    lcLiBegin.Text = "<li class=\"ToolbarListItem\">";
                    oResult.Controls.Add(lcLiBegin);

                    LinkButton lkAppInstance = new LinkButton();
                    lkAppInstance.Attributes.Add("onclick", string.Format("showMinimizedApp('{0}', false)", myOpenedWindow.WindowID));
                    lkAppInstance.CssClass = "TaskbarLeftListItemLink";
                    lkAppInstance.Attributes.Add("onmouseover", "this.className='TaskbarLeftListItemLinkOver';");
                    lkAppInstance.Attributes.Add("onmouseout", "this.className='TaskbarLeftListItemLink';");

                    //IMPORTANT: We need to register this control as an AsyncPostbackControl manually
                    ScriptManager currentScriptManager = ScriptManager.GetCurrent(this._page);
                    // Registering the link with the ScriptManager sends its click through an
                    // asynchronous postback. When the page has no ScriptManager, the link stays a
                    // normal postback control.
                    if (currentScriptManager != null)
                    {
                        currentScriptManager.RegisterAsyncPostBackControl(lkAppInstance);
                    }

                    Image imgAppInstance = new Image();
                    imgAppInstance.ImageUrl = new cPathManager().getAppResourcesPath(myOpenedWindow.WindowID, cAppCts.ResourcesType.SMALL_ICONS, cAppCts.PathType.RELATIVE);
                    imgAppInstance.CssClass = "TaskbarListItemLinkImage";
                    // The image's hover script restyles parentNode.lastChild, which is the label
                    // only because the label is added to the link after the image.
                    imgAppInstance.Attributes.Add("onmouseover", "this.parentNode.lastChild.className='TaskbarListItemLinkOverSpan';");
                    imgAppInstance.Attributes.Add("onmouseout", "this.parentNode.lastChild.className='TaskbarListItemLinkSpan';");

                    Label lblItemText = new Label();
                    lblItemText.CssClass = "TaskbarListItemLinkSpan";
                    lblItemText.Attributes.Add("onmouseover", "this.className='TaskbarListItemLinkOverSpan';");
                    lblItemText.Attributes.Add("onmouseout", "this.className='TaskbarListItemLinkSpan';");
                    if (!string.IsNullOrEmpty(myOpenedWindow.WindowTitle))
                    {
                        // Titles longer than 20 characters are cut to their first 20 and followed
                        // by "...", so a 25-character title shows as 23 characters. An empty title
                        // falls back to the window ID.
                        if (myOpenedWindow.WindowTitle.Length > 20)
                        {
                            lblItemText.Text = string.Format("{0}...", myOpenedWindow.WindowTitle.Substring(0, 20));
                        }
                        else
                        {
                            lblItemText.Text = myOpenedWindow.WindowTitle;
                        }
                    }
                    else
                    {
                        lblItemText.Text = myOpenedWindow.WindowID;
                    }

                    lkAppInstance.Controls.Add(imgAppInstance);
                    lkAppInstance.Controls.Add(lblItemText);
                    oResult.Controls.Add(lkAppInstance);

                    LiteralControl lcLiEnd = new LiteralControl();
                    lcLiEnd.Text = "</li>";
                    oResult.Controls.Add(lcLiEnd);
                }

                LiteralControl lcUlEnd = new LiteralControl();
                lcUlEnd.Text = "</ul>";
                oResult.Controls.Add(lcUlEnd);
            }

            return oResult;
        }
    }
}

/*
 * Renders a Panel that lists every open window as an HTML unordered list of link buttons, each
 * showing the app's small icon and the window's title. The windows come from cWindowManager for
 * the page given to the constructor. The markup is assembled from LiteralControl fragments placed
 * around the server controls.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using Zallania.WebOS.Core.System;
using Zallania.WebOS.UI.Window;

namespace Core
{
    public class cToolbarAppInstanceManager : UserControl 
    {
        protected Page _page = null;
        /// <summary>
        /// Refilled on each GetAllRunningInstance call; Hashtable enumeration order is unspecified,
        /// so list order need not match the order in which windows were opened.
        /// </summary>
        private Hashtable _htbAllOpenedWindows = null;

        public cToolbarAppInstanceManager(Page pContainer)
        {
            _page = pContainer;
        }

        /// <summary>
        /// Returns null without a page, an empty Panel when no window is open, and otherwise a
        /// Panel whose children, in sequence, form ul, li and link markup.
        /// </summary>
        public Panel GetAllRunningInstance()
        {
            Panel pnlWindows = new Panel();
            if (_page == null)
            {
                return null;
            }
            cWindowManager wm = new cWindowManager(_page);
            _htbAllOpenedWindows = wm.GetAllWindows();

            if (_htbAllOpenedWindows != null && _htbAllOpenedWindows.Count > 0)
            {
                LiteralControl ltlOpenList = new LiteralControl();
                // Opening and closing tags are separate LiteralControls, so the order in which
                // controls are added to pnlWindows alone makes the markup nest correctly.
                ltlOpenList.Text = @"<ul class=""ToolbarAppInstanceList"">";
                pnlWindows.Controls.Add(ltlOpenList);

                foreach (DictionaryEntry diWindowAppInstance in _htbAllOpenedWindows)
                {
                    // The cast expects every value in the table to be a cWindow; any other type
                    // throws InvalidCastException.
                    cWindow winAppInstance = (cWindow)diWindowAppInstance.Value;

                    LiteralControl ltlListItem = new LiteralControl();
                    ltlListItem.Text = @"<li class=""ToolbarListItem"">";
                    pnlWindows.Controls.Add(ltlListItem);

                    LinkButton lnkItem = new LinkButton();
                    // The client-side call receives the window ID in single quotes and false as
                    // its second argument.
                    lnkItem.Attributes.Add("onclick", string.Format("showMinimizedApp('{0}', false)", winAppInstance.WindowID));
                    lnkItem.CssClass = "TaskbarLeftListItemLink";
                    lnkItem.Attributes.Add("onmouseover", @"this.className='TaskbarLeftListItemLinkOver';");
                    lnkItem.Attributes.Add("onmouseout", @"this.className='TaskbarLeftListItemLink';");

                    ScriptManager smScriptManager = ScriptManager.GetCurrent(_page);
                    if (smScriptManager != null)
                    {
                        // Registers the link for asynchronous postback with the page's
                        // ScriptManager; without one on the page this step is skipped.
                        smScriptManager.RegisterAsyncPostBackControl(lnkItem);
                    }

                    Image imgItem = new Image();
                    cPathManager pm = new cPathManager(_page);
                    // The window ID is passed as the app name, so the icon path is the
                    // app-relative ~ form built from the apps directory, that ID and the icons
                    // directory; Image resolves the ~ against the application root.
                    imgItem.ImageUrl = pm.getAppResourcesPath(winAppInstance.WindowID, Zallania.WebOS.Core.Cts.cAppCts.ResourcesType.SMALL_ICONS, Zallania.WebOS.Core.Cts.cAppCts.PathType.RELATIVE);
                    imgItem.CssClass = "TaskbarListItemLinkImage";
                    // parentNode.lastChild is the label only because the image is added to the
                    // link before the label further down.
                    imgItem.Attributes.Add("onmouseover", @"this.parentNode.lastChild.className='TaskbarListItemLinkOverSpan';");
                    imgItem.Attributes.Add("onmouseout", @"this.parentNode.lastChild.className='TaskbarListItemLinkSpan';");

                    Label lblItem = new Label();
                    lblItem.CssClass = "TaskbarListItemLinkSpan";
                    lblItem.Attributes.Add("onmouseover", @"this.className='TaskbarListItemLinkOverSpan';");
                    lblItem.Attributes.Add("onmouseout", @"this.className='TaskbarListItemLinkSpan';");

                    if (!string.IsNullOrEmpty(winAppInstance.WindowTitle))
                    {
                        lblItem.Text = winAppInstance.WindowTitle;
                    }
                    else
                    {
                        // A window with an empty title is shown by its ID.
                        lblItem.Text = winAppInstance.WindowID;
                    }

                    lnkItem.Controls.Add(imgItem);
                    lnkItem.Controls.Add(lblItem);

                    pnlWindows.Controls.Add(lnkItem);

                    LiteralControl ltlListItemEnd = new LiteralControl();
                    ltlListItemEnd.Text = "</li>";
                    pnlWindows.Controls.Add(ltlListItemEnd);
                }

                LiteralControl ltlOpenListEnd = new LiteralControl();
                ltlOpenListEnd.Text = "</ul>";
                pnlWindows.Controls.Add(ltlOpenListEnd);
            }

            return pnlWindows;
        }
    }
}

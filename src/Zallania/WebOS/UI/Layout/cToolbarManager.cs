/*
 * Builds a toolbar from a list of link buttons plus an optional calendar and search box, and
 * handles toggle behaviour when those buttons are clicked. AddItem, or SetItemsCollection, fills a
 * SortedList keyed by an integer order. GetToolbarTableRow then renders the items in ascending key
 * order inside one Panel, followed by the calendar and search panels if AddCalendar or AddSearch
 * was called beforehand. Every button built by AddItem is wired to lnkButton_Click, which flips
 * the clicked button's toggle state, clears the other buttons of its group and refreshes the
 * master page's UpdatePanel1.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using System.Web.UI.HtmlControls;

using Zallania.WebOS.Core.Cts;
using Zallania.WebOS.Core.System;

namespace Zallania.WebOS.UI.Layout
{
    public class cToolbarManager : System.Web.UI.UserControl
    {
        /// <summary>
        /// Chooses the search button picture. URL_SEARCH gives the go image with the
        /// ToolbarSearchImageURL class, and any other value gives the search image with the
        /// ToolbarSearchImageSystem class.
        /// </summary>
        public enum TOOLBAR_SEARCH_PICTURE
        {
            SYSTEM_SEARCH = 0,
            URL_SEARCH = 1
        }

        /// <summary>
        /// Keyed by item order and kept sorted, so enumeration runs from the smallest order up:
        /// orders added as 3, 1, 2 render as 1, 2, 3. Keys are unique.
        /// </summary>
        private SortedList _htbToolbarItems = new SortedList();

        private bool _booDisplayItemsWithText;
        public bool booDisplayItemsWithText
        {
            get { return this._booDisplayItemsWithText; }
            set { this._booDisplayItemsWithText = value; }
        }

        /// <summary>
        /// Null when built with the parameterless constructor, in which case lnkButton_Click and
        /// AddSearch use this control's own Page.
        /// </summary>
        private Page _container;
        
        /// <summary>
        /// AddCalendar and AddSearch only set these flags. The controls are built in
        /// GetToolbarTableRow, so those calls must come before it.
        /// </summary>
        private bool _booAddCalendar;
        
        private bool _booAddSearch;
        /// <summary>
        /// Created together with the manager so a caller can reach the search box before it
        /// renders. AddSearch overwrites its ID, Text and CssClass.
        /// </summary>
        private TextBox _txtSearch = new TextBox();
        public TextBox txtboxSearch
        {
            get { return this._txtSearch; }
            set { this._txtSearch = value; }
        }
        private ImageButton _imgSearchButton = new ImageButton();
        public ImageButton imgSearchButton
        {
            get { return this._imgSearchButton; }
            set { this._imgSearchButton = value; }
        }
        private TOOLBAR_SEARCH_PICTURE _enuSearchPicture;

        public cToolbarManager()
        { 
        
        }

        public cToolbarManager(Page pContainer)
        { 
            this._container = pContainer;
        }

        /// <summary>
        /// Short form for a plain button: not a toggle button, and toggle group 0.
        /// </summary>
        public void AddItem(string pStrUniqueID, int pIntOrder, string pStrIcon, string pStrText, bool pBooLeftSide, bool pBooDisplayIconWithText, Page pContainer)
        {
            this.AddItem(pStrUniqueID, pIntOrder, pStrIcon, pStrText, pBooLeftSide, pBooDisplayIconWithText, false, 0, pContainer);
        }

        /// <summary>
        /// Styles a new item's image, label and link button, wires the click handler and stores the
        /// item under pIntOrder. If pIntOrder is already used, the new item is dropped and the
        /// first one kept, although its button has still been wired and registered.
        /// </summary>
        public void AddItem(string pStrUniqueID, int pIntOrder, string pStrIcon, string pStrText, bool pBooLeftSide, bool pBooDisplayIconWithText, bool pBooToggleButton, int pIntToggleGroup, Page pContainer)
        {
            cToolbarItem myItem = new cToolbarItem();
            myItem.ToolbarItemIcon = pStrIcon;
            myItem.ToolbarItemText = pStrText;
            myItem.ToolbarLeftSide = pBooLeftSide;
            myItem.ToolbarDisplayText = pBooDisplayIconWithText;
            myItem.IsToggleButton = pBooToggleButton;
            myItem.ToggleGroup = pIntToggleGroup;

            //Load from the cToolbarItem structure the settings
            Image imgToolbarItem = myItem.ToolbarItemImage;
            if (imgToolbarItem == null) { imgToolbarItem = new Image(); }
            imgToolbarItem.ImageUrl = myItem.ToolbarItemIcon;
            imgToolbarItem.ToolTip = myItem.ToolbarItemText;
            imgToolbarItem.CssClass = "ToolbarListItemLinkImage";
            imgToolbarItem.Attributes.Add("onmouseover", "this.parentNode.lastChild.className='ToolbarListItemLinkOverSpan';");
            imgToolbarItem.Attributes.Add("onmouseout", "this.parentNode.lastChild.className='ToolbarListItemLinkSpan';");

            Label lblItemText = myItem.ToolbarItemLabel;
            if (lblItemText == null) { lblItemText = new Label(); }
            lblItemText.Text = myItem.ToolbarItemText;
            lblItemText.CssClass = "ToolbarListItemLinkSpan";
            lblItemText.Attributes.Add("onmouseover", "this.className='ToolbarListItemLinkOverSpan';");
            lblItemText.Attributes.Add("onmouseout", "this.className='ToolbarListItemLinkSpan';");

            LinkButton lkItem = myItem.ToolbarItemLinkButton;
            // Hooking the click here means every item, toggle button or not, goes through
            // lnkButton_Click.
            lkItem.Click += new EventHandler(lnkButton_Click);

            //IMPORTANT: We need to register this control as an AsyncPostbackControl manually
            ScriptManager currentScriptManager = ScriptManager.GetCurrent(pContainer);
            // Registration sends this link's click through an asynchronous postback. Without a
            // ScriptManager on the page, it stays a normal postback.
            if (currentScriptManager != null)
            {
                currentScriptManager.RegisterAsyncPostBackControl(lkItem);
            }

            if (lkItem == null) { lkItem = new LinkButton(); }
            // Left-side and right-side buttons differ only in their CSS class prefix, and
            // ToggleItem and UntoggleItem choose between the same prefixes.
            if (myItem.ToolbarLeftSide)
            {
                lkItem.CssClass = "ToolbarLeftListItemLink";
                lkItem.Attributes.Add("onmouseover", "this.className='ToolbarLeftListItemLinkOver';");
                lkItem.Attributes.Add("onmouseout", "this.className='ToolbarLeftListItemLink';");
            }
            else
            {
                lkItem.CssClass = "ToolbarRightListItemLink";
                lkItem.Attributes.Add("onmouseover", "this.className='ToolbarRightListItemLinkOver';");
                lkItem.Attributes.Add("onmouseout", "this.className='ToolbarRightListItemLink';");
            }
            // The image must go in before the label, because the hover scripts set earlier reach
            // the label as the link's last child.
            lkItem.Controls.Add(imgToolbarItem);
            lkItem.Controls.Add(lblItemText);

            if (!this._htbToolbarItems.Contains(pIntOrder))
            {
                this._htbToolbarItems.Add(pIntOrder, myItem);
            }
        }

        /// <summary>
        /// Only records the request; the calendar is built when GetToolbarTableRow runs.
        /// </summary>
        public void AddCalendar()
        {
            this._booAddCalendar = true;
        }
        
        /// <summary>
        /// Only records the request; the picture chosen here is applied when GetToolbarTableRow
        /// builds the search panel.
        /// </summary>
        public void AddSearch(TOOLBAR_SEARCH_PICTURE pEnuPicture)
        {
            this._booAddSearch = true;
            this._enuSearchPicture = pEnuPicture;
        }

        /// <summary>
        /// This function fills the toolbar with the passed SortedList
        /// </summary>
        /// <param name="pHtbItemsList"></param>
        public void SetItemsCollection(SortedList pHtbItemsList)
        {
            // A null argument keeps the current items. Otherwise the passed list itself becomes
            // the toolbar's list, so later changes made through either reference affect both.
            if (pHtbItemsList != null)
                this._htbToolbarItems = pHtbItemsList;
        }

        public void RemoveItem(int pIntOrder)
        {
            // Removing an order that isn't present does nothing.
            if (this._htbToolbarItems.Contains(pIntOrder))
            {
                this._htbToolbarItems.Remove(pIntOrder);
            }
        }

        public SortedList GetAllItems()
        {
            // Returns the live list rather than a copy, so changes to it change the toolbar.
            return this._htbToolbarItems;
        }

        public int GetItemsCount()
        {
            return this._htbToolbarItems.Count;
        }

        /// <summary>
        /// This function returns the toolbar panel controller
        /// </summary>
        /// <param name="pStrPanelID"></param>
        /// <returns></returns>
        public Panel GetToolbarTableRow(string pStrPanelID)
        {
            Panel oResult = new Panel();

            // The class follows the two flags: neither flag gives ToolbarListAlone, calendar only
            // gives ToolbarListWithCalendar, search only gives ToolbarListWithSearch, and both
            // give ToolbarListWithCalendarAndSearch.
            string cssClass = "ToolbarListAlone";
            if (this._booAddCalendar && !this._booAddSearch)
            {
                cssClass = "ToolbarListWithCalendar";
            }
            else if (!this._booAddCalendar && this._booAddSearch)
            {
                cssClass = "ToolbarListWithSearch";
            }
            else if (this._booAddCalendar && this._booAddSearch)
            {
                cssClass = "ToolbarListWithCalendarAndSearch";
            }

            LiteralControl lcUlBegin = new LiteralControl();
            lcUlBegin.Text = string.Format("<ul class=\"{0}\">", cssClass);
            oResult.Controls.Add(lcUlBegin);

            if (this._htbToolbarItems.Count > 0)
            {
                // Each item adds an li opening, its link button and an li closing, in ascending
                // order key.
                foreach (DictionaryEntry myDictionaryEntry in this._htbToolbarItems)
                {
                    cToolbarItem myToolbarItem = (cToolbarItem)myDictionaryEntry.Value;

                    LiteralControl lcLiBegin = new LiteralControl();
                    lcLiBegin.Text = "<li class=\"ToolbarListItem\">";
                    
                    Control myLinkButton = myToolbarItem.ToolbarItemLinkButton;

                    LiteralControl lcLiEnd = new LiteralControl();
                    lcLiEnd.Text = "</li>";

                    oResult.Controls.Add(lcLiBegin);
                    oResult.Controls.Add(myLinkButton);
                    oResult.Controls.Add(lcLiEnd);
                }
            }

            LiteralControl lcUlEnd = new LiteralControl();
            lcUlEnd.Text = "</ul>";
            oResult.Controls.Add(lcUlEnd);

            // The calendar and search panels go after the closing ul, calendar first. pStrPanelID
            // gives their controls distinct IDs on each toolbar.
            if (this._booAddCalendar)
            {
                this.AddCalendar(oResult, pStrPanelID);
            }

            if (this._booAddSearch)
            {
                this.AddSearch(oResult, pStrPanelID);
            }

            return oResult;
        }

        /// <summary>
        /// Get the link button of the item at the given order
        /// </summary>
        /// <param name="pIntOrder"></param>
        /// <returns></returns>
        public LinkButton GetImageButton(int pIntOrder)
        {
            // Returns null when no item has that order. Otherwise the button is marked with
            // sm:iepng=true before it is returned.
            LinkButton lkResult = null;

            if (this._htbToolbarItems.Contains(pIntOrder))
            {
                lkResult = ((cToolbarItem)this._htbToolbarItems[pIntOrder]).ToolbarItemLinkButton;
                lkResult.Attributes.Add("sm:iepng", "true");
            }

            return lkResult;
        }

        /// <summary>
        /// Restores the resting look. The hover scripts on label, link and image are put back, and
        /// the name attribute gets the _off suffix, which lnkButton_Click reads as untoggled.
        /// </summary>
        protected void UntoggleItem(cToolbarItem pItem)
        {
            pItem.ToolbarItemLabel.CssClass = "ToolbarListItemLinkSpan";
            pItem.ToolbarItemLabel.Attributes.Add("onmouseover", "this.className='ToolbarListItemLinkOverSpan';");
            pItem.ToolbarItemLabel.Attributes.Add("onmouseout", "this.className='ToolbarListItemLinkSpan';");

            //Link button doesn't look toggled
            LinkButton lkItem = pItem.ToolbarItemLinkButton;
            if (pItem.ToolbarLeftSide)
            {
                lkItem.CssClass = "ToolbarLeftListItemLink";
                lkItem.Attributes.Add("onmouseover", "this.className='ToolbarLeftListItemLinkOver';");
                lkItem.Attributes.Add("onmouseout", "this.className='ToolbarLeftListItemLink';");
            }
            else
            {
                lkItem.CssClass = "ToolbarRightListItemLink";
                lkItem.Attributes.Add("onmouseover", "this.className='ToolbarRightListItemLinkOver';");
                lkItem.Attributes.Add("onmouseout", "this.className='ToolbarRightListItemLink';");
            }

            Image imgToolbarItem = pItem.ToolbarItemImage;
            imgToolbarItem.CssClass = "ToolbarListItemLinkImage";
            imgToolbarItem.Attributes.Add("onmouseover", "this.parentNode.lastChild.className='ToolbarListItemLinkOverSpan';");
            imgToolbarItem.Attributes.Add("onmouseout", "this.parentNode.lastChild.className='ToolbarListItemLinkSpan';");

            // The name value is the link button's string form plus a suffix. lnkButton_Click
            // builds the same string to compare, so both places must keep using that form.
            pItem.ToolbarItemLinkButton.Attributes["name"] = pItem.ToolbarItemLinkButton + "_off";
        }

        /// <summary>
        /// Gives the pressed look. Label and link keep their Over classes, and the hover scripts
        /// are removed so that mouseout can't revert them. The name attribute gets the _on suffix.
        /// </summary>
        protected void ToggleItem(cToolbarItem pItem)
        {
            pItem.ToolbarItemLabel.CssClass = "ToolbarListItemLinkOverSpan";
            pItem.ToolbarItemLabel.Attributes.Remove("onmouseover");
            pItem.ToolbarItemLabel.Attributes.Remove("onmouseout");

            //Link button looks toggled
            LinkButton lkItem = pItem.ToolbarItemLinkButton;
            if (pItem.ToolbarLeftSide)
            {
                lkItem.CssClass = "ToolbarLeftListItemLinkOver";
            }
            else
            {
                lkItem.CssClass = "ToolbarRightListItemLinkOver";
            }
            lkItem.Attributes.Remove("onmouseover");
            lkItem.Attributes.Remove("onmouseout");

            Image imgToolbarItem = pItem.ToolbarItemImage;
            imgToolbarItem.CssClass = "ToolbarListItemLinkImage";
            imgToolbarItem.Attributes.Remove("onmouseover");
            imgToolbarItem.Attributes.Remove("onmouseout");

            pItem.ToolbarItemLinkButton.Attributes["name"] = pItem.ToolbarItemLinkButton + "_on";
        }

        /// <summary>
        /// Finds the first item whose toggle group is above 0 and whose link is the sender, and
        /// flips its state. It then untoggles every other toggle button in that group, leaving the
        /// clicked button as the only one pressed there, or none if it was just released. Items in
        /// group 0 are never toggled. UpdatePanel1 is refreshed whatever the sender.
        /// </summary>
        public void lnkButton_Click(object sender, EventArgs e)
        {
            if (sender != null && sender is LinkButton)
            {
                int intCurrentToggleGroup = 0;
                if (this._htbToolbarItems != null && this._htbToolbarItems.Count > 0)
                {
                    //Looking for sender toggle group
                    foreach(DictionaryEntry myToolbarItemDictionaryEntry in this._htbToolbarItems)
                    {
                        cToolbarItem myItem = (cToolbarItem)myToolbarItemDictionaryEntry.Value;
                        if ((myItem.ToggleGroup > 0) && (myItem.ToolbarItemLinkButton == (LinkButton)sender))
                        {
                            intCurrentToggleGroup = myItem.ToggleGroup;
                            // A button clicked for the first time has no name yet, so it is given
                            // the _off state and this click turns it on.
                            if (myItem.ToolbarItemLinkButton.Attributes["name"] == null)
                            {
                                myItem.ToolbarItemLinkButton.Attributes.Add("name", myItem.ToolbarItemLinkButton + "_off");
                            }
                            if (myItem.ToolbarItemLinkButton.Attributes["name"].Equals(myItem.ToolbarItemLinkButton + "_off"))
                            {
                                this.ToggleItem(myItem);
                            }
                            else
                            {
                                this.UntoggleItem(myItem);
                            }
                            break;
                        }
                    }

                    //Clear other items of the same toggle group
                    if (intCurrentToggleGroup > 0)
                    {
                        foreach (DictionaryEntry myToolbarItemDictionaryEntry in this._htbToolbarItems)
                        {
                            cToolbarItem myItem = (cToolbarItem)myToolbarItemDictionaryEntry.Value;
                            // Only items flagged IsToggleButton are cleared here, although the
                            // first loop matched on the group alone.
                            if (myItem.ToolbarItemLinkButton != (LinkButton)sender && myItem.IsToggleButton && myItem.ToggleGroup == intCurrentToggleGroup)
                            {
                                this.UntoggleItem(myItem);
                            }
                        }
                    }
                }
            }

            // The update panel is looked up by the fixed ID UpdatePanel1 on the master page.
            // Without a master page, or without that control, no refresh is requested.
            Page myPage = this._container ?? this.Page;
            Control myUpdatePanel = (myPage.Master != null) ? myPage.Master.FindControl("UpdatePanel1") : null;
            if (myUpdatePanel != null && myUpdatePanel is UpdatePanel)
            {
                ((UpdatePanel)myUpdatePanel).Update();
            }
        }

        #region Local methods

        /// <summary>
        /// Allow to add a calendar in the toolbar
        /// </summary>
        /// <param name="pPanelCtrl"></param>
        protected void AddCalendar(Panel pPanelCtrl, string pStrPanelID)
        {
            Panel pnlCalendar = new Panel();
            pnlCalendar.CssClass = "ToolbarCalendarPanel";

            TextBox txtCalendar = new TextBox();
            // The IDs carry the panel ID so several toolbars on one page get distinct controls.
            // They are set before being copied into the extender's TargetControlID and
            // PopupButtonID.
            txtCalendar.ID = string.Format("tbCalendarTxtbox_{0}", pStrPanelID);
            txtCalendar.CssClass = "ToolbarCalendarTextbox";

            Image imgCalendar = new Image();
            imgCalendar.ID = string.Format("tbCalendarImg_{0}", pStrPanelID);
            imgCalendar.CssClass = "ToolbarCalendarImage";
            // Uses a fixed application path, unlike the search images, which follow the page
            // theme.
            imgCalendar.ImageUrl = "~/inc/images/calendar.png";

            CalendarExtender myCalendar = new CalendarExtender();
            myCalendar.TargetControlID = txtCalendar.ID;
            myCalendar.PopupButtonID = imgCalendar.ID;
            myCalendar.CssClass = "ajax__calendar";
            // Shows the day number, the full month name and the four-digit year.
            myCalendar.Format = "d MMMM yyyy";
            myCalendar.Animated = true;

            pnlCalendar.Controls.Add(txtCalendar);
            pnlCalendar.Controls.Add(imgCalendar);
            pnlCalendar.Controls.Add(myCalendar);
            pPanelCtrl.Controls.Add(pnlCalendar);
        }

        protected void AddSearch(Panel pPanelCtrl, string pStrPanelID)
        {
            Panel pnlSearch = new Panel();
            pnlSearch.CssClass = "ToolbarSearchPanel";

            // The box and button are the instances exposed by txtboxSearch and imgSearchButton, so
            // anything a caller attached to them is kept. Setting either property to null leaves
            // that control out of the panel.
            if (this._txtSearch != null)
            {
                this._txtSearch.ID = string.Format("tbSearchTxtbox_{0}", pStrPanelID);
                this._txtSearch.Text = "Rechercher";
                this._txtSearch.CssClass = "ToolbarSearchTextbox";
                // The Rechercher placeholder is wiped on every click, including clicks after the
                // user has typed.
                this._txtSearch.Attributes.Add("onclick", "this.value='';");
                pnlSearch.Controls.Add(this._txtSearch);
            }
            
            if(this._imgSearchButton != null)
            {
                this._imgSearchButton.ID = string.Format("tbSearchImg_{0}", pStrPanelID);
                if (this._enuSearchPicture == TOOLBAR_SEARCH_PICTURE.URL_SEARCH)
                {
                    // The image comes from the current theme's folder, taken from the container
                    // page when set and otherwise from this control's own Page.
                    this._imgSearchButton.ImageUrl = string.Format("~/App_Themes/{0}/images/go.gif", (this._container ?? this.Page).Theme);
                    this._imgSearchButton.CssClass = "ToolbarSearchImageURL";
                }
                else
                {
                    this._imgSearchButton.ImageUrl = string.Format("~/App_Themes/{0}/images/search.gif", (this._container ?? this.Page).Theme);
                    this._imgSearchButton.CssClass = "ToolbarSearchImageSystem";
                }
                pnlSearch.Controls.Add(this._imgSearchButton);
            }

            pPanelCtrl.Controls.Add(pnlSearch);
        }

        #endregion
    }

}

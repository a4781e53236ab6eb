/*
 * Builds an ASP.NET toolbar as a Panel holding an HTML list of link buttons, optionally followed
 * by a date picker and a search box, and handles button clicks as toggles. Callers register items
 * with AddItem, optionally call AddCalendar or AddSearch, and then call GetToolbarTableRow, which
 * reads those flags when it builds the panel. Items live in a SortedList keyed by order; that list
 * sets the render order and is walked again by lnkButton_Click. A click flips a "name" attribute
 * marker on the button, switches CSS classes through ToggleItem or UntoggleItem, and refreshes the
 * master page's UpdatePanel1.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using AjaxControlToolkit;
namespace Core
{
    public class cToolbarManager : UserControl
    {
        // Members
        private Page _container                     = null;
        /// <summary>
        /// Keys are the int orders passed to AddItem and values are cToolbarItem instances. A
        /// SortedList enumerates in ascending key order, so orders 3, 1, 2 render as 1, 2, 3.
        /// </summary>
        private SortedList _htbToolbarItems         = new SortedList();
        private bool _booDisplayItemsWithText       = false;
        /// <summary>
        /// These two flags are set only by AddCalendar() and AddSearch(). GetToolbarTableRow reads
        /// both to pick the list's CSS class and to append the extra panels.
        /// </summary>
        private bool _booAddCalendar                = false;
        private bool _booAddSearch                  = false;

        // Properties
        public bool booDisplayItemsWithText
        {
            get
            {
                return _booDisplayItemsWithText;
            }
            set
            {
                _booDisplayItemsWithText = value;
            }
        }


        // Construct
		public cToolbarManager()
        {
        }
        public cToolbarManager(Page pContainer)
        {
            _container = pContainer;
        }


        // Methods
        public void AddItem(string pStrUniqueID, int pIntOrder, string pStrIcon, string pStrText, bool pBooLeftSide, bool pBooDisplayIconWithText, Page pContainer)
        {
            // Convenience overload for a plain button: it is not a toggle and has group 0.
            AddItem(pStrUniqueID, pIntOrder, pStrIcon, pStrText, pBooLeftSide, pBooDisplayIconWithText, false, 0, pContainer);
        }
        /// <summary>
        /// Creates an item, styles its image, label and link button, and files it under pIntOrder.
        /// The Click handler is attached, and when the page has a ScriptManager the button is
        /// registered as an asynchronous postback control. If pIntOrder is already in the list, the
        /// earlier item is kept and this one is discarded.
        /// </summary>
        public void AddItem(string pStrUniqueID, int pIntOrder, string pStrIcon, string pStrText, bool pBooLeftSide, bool pBooDisplayIconWithText, bool pBooToggleButton, int pIntToggleGroup, Page pContainer)
        {
            // Create new toolbar item
            cToolbarItem item = new cToolbarItem();
            item.ToolbarItemIcon = pStrIcon;
            item.ToolbarItemText = pStrText;
            item.ToolbarLeftSide = pBooLeftSide;
            item.ToolbarDisplayText = pBooDisplayIconWithText;
            item.IsToggleButton = pBooToggleButton;
            item.ToggleGroup = pIntToggleGroup;            

            // Image
            Image imgButton = item.ToolbarItemImage;
            if (imgButton == null)
            {
                imgButton = new Image();
            }
            imgButton.ImageUrl = item.ToolbarItemIcon;
            imgButton.ToolTip = item.ToolbarItemText;
            imgButton.CssClass = "ToolbarListItemLinkImage";
            // Hovering the image restyles the label, which is the link button's last child because
            // the image and label are added in that order below.
            imgButton.Attributes.Add("onmouseover", "this.parentNode.lastChild.className='ToolbarListItemLinkOverSpan';");
            imgButton.Attributes.Add("onmouseout", "this.parentNode.lastChild.className='ToolbarListItemLinkSpan';");

            // Label
            Label lblButton = item.ToolbarItemLabel;
            if (lblButton == null)
            {
                lblButton = new Label();
            }
            // The same text serves as the image tooltip and as the label's visible text.
            lblButton.Text = item.ToolbarItemText;
            lblButton.CssClass = "ToolbarListItemLinkSpan";
            lblButton.Attributes.Add("onmouseover", "this.className='ToolbarListItemLinkOverSpan';");
            lblButton.Attributes.Add("onmouseout", "this.className='ToolbarListItemLinkSpan';");

            // Link Button
            LinkButton lnkButton = item.ToolbarItemLinkButton;
            lnkButton.Click += new EventHandler(this.lnkButton_Click);
            // The ScriptManager is looked up on pContainer, not the stored _container. Without a
            // ScriptManager, the button does an ordinary postback.
            ScriptManager sManager = ScriptManager.GetCurrent(pContainer);
            if (sManager != null)
            {
                sManager.RegisterAsyncPostBackControl(lnkButton);
            }
            
            if (lnkButton == null)
            {
                lnkButton = new LinkButton();

            }
            // Left and right items use separate CSS class families; ToggleItem and UntoggleItem
            // pick the same family from ToolbarLeftSide.
            if (item.ToolbarLeftSide == true)
            {
                lnkButton.CssClass = "ToolbarLeftListItemLink";
                lnkButton.Attributes.Add("onmouseover", "this.className='ToolbarLeftListItemLinkOver';");
                lnkButton.Attributes.Add("onmouseout", "this.className='ToolbarLeftListItemLink';");
            }
            else
            {
                lnkButton.CssClass = "ToolbarRightListItemLink";
                lnkButton.Attributes.Add("onmouseover", "this.className='ToolbarRightListItemLinkOver';");
                lnkButton.Attributes.Add("onmouseout", "this.className='ToolbarRightListItemLink';");
            }
            // The image goes in first and the label second; the image's mouse handlers depend on
            // the label being lastChild.
            lnkButton.Controls.Add(imgButton);
            lnkButton.Controls.Add(lblButton);

            // Add the item to the list
            if (!_htbToolbarItems.Contains(pIntOrder))
            {
                _htbToolbarItems.Add(pIntOrder, item);
            }
        }
        /// <summary>
        /// Only sets a flag; the calendar is built when GetToolbarTableRow runs, so this must be
        /// called before it.
        /// </summary>
        public void AddCalendar()
        {
            _booAddCalendar = true;
        }
        public void AddSearch()
        {
            _booAddSearch = true;
        }
        /// <summary>
        /// Adopts the caller's list instance itself, so later changes on either side affect both. A
        /// null argument leaves the current list in place.
        /// </summary>
        public void SetItemsCollection(SortedList pHtbItemsList)
        {
            if (pHtbItemsList != null)
            {
                _htbToolbarItems = pHtbItemsList;
            }
        }
        public void RemoveItem(int pIntOrder)
        {
            if (_htbToolbarItems.Contains(pIntOrder))
            {
                _htbToolbarItems.Remove(pIntOrder);
            }
        }
        /// <summary>
        /// Returns the live list, so changes the caller makes to it affect rendering and click
        /// handling.
        /// </summary>
        public SortedList GetAllItems()
        {
            return _htbToolbarItems;
        }
        public int GetItemsCount()
        {
            return _htbToolbarItems.Count;
        }
        /// <summary>
        /// Produces the toolbar panel in this order: an opening ul whose class reflects the
        /// calendar/search flags, then an li around each item's link button in ascending order,
        /// then the closing ul. The calendar panel and the search panel follow when requested.
        /// pStrPanelID is used only to suffix those panels' control IDs.
        /// </summary>
        public Panel GetToolbarTableRow(string pStrPanelID)
        {
            // Panel
            Panel PanelCtrl = new Panel();
            string strToolbarCssClass = "ToolbarListAlone";
            // Flag mapping: calendar only gives ToolbarListWithCalendar, search only gives
            // ToolbarListWithSearch, both give ToolbarListWithCalendarAndSearch, and neither keeps
            // ToolbarListAlone.
            if ((_booAddCalendar) && (!_booAddSearch)) strToolbarCssClass = "ToolbarListWithCalendar";
            else if ((!_booAddCalendar) && (_booAddSearch)) strToolbarCssClass = "ToolbarListWithSearch";
            else if ((_booAddCalendar) && (_booAddSearch)) strToolbarCssClass = "ToolbarListWithCalendarAndSearch";

            // Open list
            LiteralControl literalCtrl;
            literalCtrl = new LiteralControl();
            literalCtrl.Text = string.Format(@"<ul class=""{0}"">", strToolbarCssClass);
            PanelCtrl.Controls.Add(literalCtrl);

            // Create items
            if (_htbToolbarItems.Count > 0)
            {
                // Every value is cast to cToolbarItem, so a list passed to SetItemsCollection must
                // hold only that type.
                foreach (DictionaryEntry de in _htbToolbarItems)
                {
                    // Get Item
                    cToolbarItem item = (cToolbarItem)de.Value;

                    // Open item
                    literalCtrl = new LiteralControl();
                    literalCtrl.Text = @"<li class=""ToolbarListItem"">";
                    
                    // Get button
                    LinkButton lnkButton = item.ToolbarItemLinkButton;
                    
                    // Close item
                    LiteralControl literalCtrlItemEnd = new LiteralControl();
                    literalCtrlItemEnd.Text = @"</li>";

                    // Add control to command bar
                    PanelCtrl.Controls.Add(literalCtrl);
                    PanelCtrl.Controls.Add(lnkButton); 
                    PanelCtrl.Controls.Add(literalCtrlItemEnd);
                }
            }
            
            // Close list
            LiteralControl literalCtrlListEnd = new LiteralControl();
            literalCtrlListEnd.Text = @"</ul>";
            PanelCtrl.Controls.Add(literalCtrlListEnd);
            
            // Calendar
            if (_booAddCalendar)
            {
                // Both extras are added after the closing ul, with the calendar placed before the
                // search box.
                AddCalendar(PanelCtrl, pStrPanelID);
            }

            // Search
            if (_booAddSearch)
            {
                AddSearch(PanelCtrl, pStrPanelID);
            }

            return PanelCtrl;
        }
        /// <summary>
        /// Returns the link button stored under the given order, or null when there is none. Each
        /// call adds the sm:iepng attribute to that button.
        /// </summary>
        public LinkButton GetImageButton(int pIntOrder)
        {
            LinkButton button = null;
            if (_htbToolbarItems.Contains(pIntOrder))
            {
                button = ((cToolbarItem)_htbToolbarItems[pIntOrder]).ToolbarItemLinkButton;
                button.Attributes.Add("sm:iepng", "true");
            }
            return button;
        }
        /// <summary>
        /// Restores an item's resting look: normal CSS classes, the hover handlers that ToggleItem
        /// removed, and the "_off" name marker.
        /// </summary>
        protected void UntoggleItem(cToolbarItem pItem)
        {
            // Label
            pItem.ToolbarItemLabel.CssClass = "ToolbarListItemLinkSpan";
            pItem.ToolbarItemLabel.Attributes.Add("onmouseover", "this.className='ToolbarListItemLinkOverSpan';");
            pItem.ToolbarItemLabel.Attributes.Add("onmouseout", "this.className='ToolbarListItemLinkSpan';");

            // Link Button
            if (pItem.ToolbarLeftSide == true)
            {
                pItem.ToolbarItemLinkButton.CssClass = "ToolbarLeftListItemLink";
                pItem.ToolbarItemLinkButton.Attributes.Add("onmouseover", "this.className='ToolbarLeftListItemLinkOver';");
                pItem.ToolbarItemLinkButton.Attributes.Add("onmouseout", "this.className='ToolbarLeftListItemLink';");
            }
            else
            {
                pItem.ToolbarItemLinkButton.CssClass = "ToolbarRightListItemLink";
                pItem.ToolbarItemLinkButton.Attributes.Add("onmouseover", "this.className='ToolbarRightListItemLinkOver';");
                pItem.ToolbarItemLinkButton.Attributes.Add("onmouseout", "this.className='ToolbarRightListItemLink';");
            }

            // Image
            pItem.ToolbarItemImage.CssClass = "ToolbarListItemLinkImage";
            pItem.ToolbarItemImage.Attributes.Add("onmouseover", "this.parentNode.lastChild.className='ToolbarListItemLinkOverSpan';");
            pItem.ToolbarItemImage.Attributes.Add("onmouseout", "this.parentNode.lastChild.className='ToolbarListItemLinkSpan';");

            // Name
            pItem.ToolbarItemLinkButton.Attributes["name"] = pItem.ToolbarItemLinkButton + "_off";
        }
        /// <summary>
        /// Shows an item as pressed by pinning the hover classes and removing the mouse handlers
        /// that would reset them, then sets the "_on" marker.
        /// </summary>
        protected void ToggleItem(cToolbarItem pItem)
        {
            // Label
            pItem.ToolbarItemLabel.CssClass = "ToolbarListItemLinkOverSpan";
            // If these handlers stayed, moving the mouse away would switch the label back to its
            // normal class.
            pItem.ToolbarItemLabel.Attributes.Remove("onmouseover");
            pItem.ToolbarItemLabel.Attributes.Remove("onmouseout");

            // Link Button
            if (pItem.ToolbarLeftSide == true)
            {
                pItem.ToolbarItemLinkButton.CssClass = "ToolbarLeftListItemLinkOver";
            }
            else
            {
                pItem.ToolbarItemLinkButton.CssClass = "ToolbarRightListItemLinkOver";
            }
            pItem.ToolbarItemLinkButton.Attributes.Remove("onmouseover");
            pItem.ToolbarItemLinkButton.Attributes.Remove("onmouseout");

            // Image
            pItem.ToolbarItemImage.CssClass = "ToolbarListItemLinkImage";
            pItem.ToolbarItemImage.Attributes.Remove("onmouseover");
            pItem.ToolbarItemImage.Attributes.Remove("onmouseout");

            // Name
            pItem.ToolbarItemLinkButton.Attributes["name"] = pItem.ToolbarItemLinkButton + "_on";
        }
        /// <summary>
        /// Handles clicks from every button added by AddItem. It finds the clicked item among those
        /// with a group above zero and flips its state according to the name marker. It then turns
        /// off every other toggle button in that group, which gives radio-button behaviour within a
        /// group. Finally it refreshes the master page's UpdatePanel1, whatever was clicked.
        /// </summary>
        public void lnkButton_Click(object sender, EventArgs e)
        {
            if ((sender != null) && (sender is LinkButton))
            {
                int intToggleGroup = 0;
                if ((_htbToolbarItems != null) && (_htbToolbarItems.Count > 0))
                {
                    foreach (DictionaryEntry de in _htbToolbarItems)
                    {
                        // Get Item
                        cToolbarItem item = (cToolbarItem)de.Value;

                        // The clicked item only needs a group above zero; IsToggleButton is
                        // checked only for the other items below. Example: clicking an item in
                        // group 2 flips it and untoggles every other IsToggleButton item in group
                        // 2.
                        if ((item.ToggleGroup > 0) && (item.ToolbarItemLinkButton == (LinkButton)sender))
                        {                            
                            intToggleGroup = item.ToggleGroup;

                            // A button that has never been toggled has no name yet. Treating it as
                            // "_off" makes the first click switch it on.
                            if (item.ToolbarItemLinkButton.Attributes["name"] == null)
                            {
                                item.ToolbarItemLinkButton.Attributes.Add("name", item.ToolbarItemLinkButton + "_off");
                            }

                            if (item.ToolbarItemLinkButton.Attributes["name"].Equals(item.ToolbarItemLinkButton + "_off"))
	                        {
                                ToggleItem(item);
	                        }
	                        else
	                        {
                                UntoggleItem(item);
	                        }
                            // Only the first item owning the sender is flipped.
                            break;
                        }
                    }
                    // Still 0 when the sender matched no grouped item, and in that case no other
                    // item changes.
                    if (intToggleGroup > 0)
                    {
                        foreach (DictionaryEntry de in _htbToolbarItems)
                        {
                            // Get Item
                            cToolbarItem item = (cToolbarItem)de.Value;
                            // Skips the clicked button so the state just set is not undone.
                            if (item.ToolbarItemLinkButton != (LinkButton)sender)
                            {
                                if (item.IsToggleButton && item.ToggleGroup == intToggleGroup)
                                {
                                    UntoggleItem(item);
                                }
                            }
                        }
                    }
                }    
            }

            // Refresh page
            Page pageContainer = _container ?? Page;
            // The refresh happens only if the master page has a control with ID UpdatePanel1 that
            // is an UpdatePanel; otherwise nothing is updated.
            Control masterUpdatePanel = (pageContainer.Master != null) ? pageContainer.Master.FindControl("UpdatePanel1") : null;
            if ((masterUpdatePanel != null) && (masterUpdatePanel is UpdatePanel))
            {
                ((UpdatePanel)masterUpdatePanel).Update();
            }
            
        }
        /// <summary>
        /// Adds a textbox with an AjaxControlToolkit CalendarExtender and a popup image. The IDs
        /// end in pStrPanelID, so "W1" gives tbCalendarTxtbox_W1 and tbCalendarImg_W1, and each
        /// toolbar's extender targets its own controls.
        /// </summary>
        protected void AddCalendar(Panel pPanelCtrl, string pStrPanelID)
        {
            // Panel
            Panel pnlCalendar = new Panel();
            pnlCalendar.CssClass = "ToolbarCalendarPanel";

            // Textbox
            TextBox txtCalendar = new TextBox();
            txtCalendar.ID = string.Format("tbCalendarTxtbox_{0}", pStrPanelID);
            txtCalendar.CssClass = "ToolbarCalendarTextbox";

            // Image
            System.Web.UI.WebControls.Image imgCalendar = new System.Web.UI.WebControls.Image();
            imgCalendar.ID = string.Format("tbCalendarImg_{0}", pStrPanelID);
            imgCalendar.CssClass = "ToolbarCalendarImage";
            imgCalendar.ImageUrl = "~/inc/images/calendar.png";

            // Calendar Control
            CalendarExtender calendarCtrl = new CalendarExtender();
            // The extender finds its textbox and button by these IDs, so they must already be set
            // at this point.
            calendarCtrl.TargetControlID = txtCalendar.ID;
            calendarCtrl.PopupButtonID = imgCalendar.ID;
            calendarCtrl.CssClass = "ajax__calendar";
            // Dates are written as the full month name, the day, a comma and a four-digit year.
            calendarCtrl.Format = "MMMM d, yyyy";
            calendarCtrl.Animated = true;

            pnlCalendar.Controls.Add(txtCalendar);
            pnlCalendar.Controls.Add(imgCalendar);
            pnlCalendar.Controls.Add(calendarCtrl);

            pPanelCtrl.Controls.Add(pnlCalendar);
        }
        /// <summary>
        /// Adds a search textbox prefilled with "Rechercher" and a search image from the current
        /// theme's folder. For example, theme "Blue" gives ~/App_Themes/Blue/images/search.gif.
        /// </summary>
        protected void AddSearch(Panel pPanelCtrl, string pStrPanelID)
        {
            // Panel
            Panel pnlSearch = new Panel();
            pnlSearch.CssClass = "ToolbarSearchPanel";

            // Textbox
            TextBox txtSearch = new TextBox();
            txtSearch.ID = string.Format("tbSearchTxtbox_{0}", pStrPanelID);
            txtSearch.Text = "Rechercher";
            txtSearch.CssClass = "ToolbarSearchTextbox";
            // Every click empties the box, including any text the user has typed.
            txtSearch.Attributes.Add("onclick", "this.value='';");

            // Image
            System.Web.UI.WebControls.Image imgSearch = new System.Web.UI.WebControls.Image();
            imgSearch.ID = string.Format("tbSearchImg_{0}", pStrPanelID);
            imgSearch.CssClass = "ToolbarSearchImage";
            imgSearch.ImageUrl = string.Format("~/App_Themes/{0}/images/search.gif", (_container ?? Page).Theme);

            pnlSearch.Controls.Add(txtSearch);
            pnlSearch.Controls.Add(imgSearch);           
            
            pPanelCtrl.Controls.Add(pnlSearch);
        }
    }
}

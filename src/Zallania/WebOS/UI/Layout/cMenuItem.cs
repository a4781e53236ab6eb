/*
 * Holds a menu entry's label, optional icon path and child entries, so items nest into a tree;
 * children are added through AddSubMenuItem and read back as the live list.
 */
using System;
using System.Collections.Generic;

namespace Zallania.WebOS.UI.Layout
{
    public class cMenuItem
    {
        // Public props
        public String Label
        {
            set { this._strLabel = value; }
            get { return this._strLabel; }
        }

        public String Icon
        {
            set { this._strIcon = value; }
            get { return this._strIcon; }
        }

        // Var
        private String _strLabel = String.Empty;
        private String _strIcon = String.Empty;
        private List<cMenuItem> _lstSubItems = new List<cMenuItem>();

        // Constructor
        public cMenuItem(String pStrLabel)
        {
            _strLabel = pStrLabel;
        }

        public cMenuItem(String pStrLabel, String pStrIcon)
        {
            _strLabel = pStrLabel;
            _strIcon = pStrIcon;
        }

        // Functions
        public void AddSubMenuItem(cMenuItem item)
        {
            // Contains compares references because Equals is not overridden, so only the same
            // instance is skipped; two items with equal labels are both kept.
            if (!this._lstSubItems.Contains(item))
            {
                this._lstSubItems.Add(item);
            }
        }

        public List<cMenuItem> GetSubMenuItems()
        {
            return this._lstSubItems;
        }
    }
}

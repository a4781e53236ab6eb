/*
 * Describes one toolbar entry: its icon and text, which side it sits on, whether its text is
 * shown, and whether it toggles within a numbered group. It also carries a LinkButton, an Image
 * and a Label for callers to render with. The class itself never links these controls to the icon
 * or text values.
 */
using System;
using System.Web.UI.WebControls;

namespace Zallania.WebOS.UI.Layout
{
    public class cToolbarItem
    {
        private String _strIcon;
        private String _strText;
        private Boolean _booLeftSide;
        private Boolean _booDisplayText;

        /// <summary>
        /// These controls are created empty and are replaceable through their setters; nothing here
        /// copies _strIcon or _strText into them.
        /// </summary>
        private LinkButton _linkButton;
        private Image _image;
        private Label _label;
        private bool _isToggleButton;
        private int _intToggleGroup;

        /// <summary>
        /// Defaults are icon "1.gif", text "item", left side, text hidden and fresh controls;
        /// toggling off and group 0 come from the field defaults.
        /// </summary>
        public cToolbarItem()
        {

            this._strIcon = "1.gif";
            this._strText = "item";
            this._booLeftSide = true;
            this._booDisplayText = false;
            this._linkButton = new LinkButton();
            this._image = new Image();
            this._label = new Label();
        }

        public String ToolbarItemIcon
        {
            get { return _strIcon; }
            set { _strIcon = value; }
        }

        public String ToolbarItemText
        {
            get { return _strText; }
            set { _strText = value; }
        }

        public Boolean ToolbarLeftSide
        {
            get { return _booLeftSide; }
            set { _booLeftSide = value; }
        }

        public Boolean ToolbarDisplayText
        {
            get { return _booDisplayText; }
            set { _booDisplayText = value; }
        }

        public LinkButton ToolbarItemLinkButton
        {
            get { return _linkButton; }
            set { _linkButton = value; }
        }

        public Image ToolbarItemImage
        {
            get { return _image; }
            set { _image = value; }
        }

        public Label ToolbarItemLabel
        {
            get { return _label; }
            set { _label = value; }
        }

        public bool IsToggleButton
        {
            get { return _isToggleButton; }
            set { _isToggleButton = value; }
        }

        /// <summary>
        /// Group number shared by related toggle buttons; it is 0 unless set.
        /// </summary>
        public int ToggleGroup
        {
            get { return _intToggleGroup; }
            set { _intToggleGroup = value; }
        }
    }
}

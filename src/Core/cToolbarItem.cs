/*
 * Stores the settings and web controls of one toolbar button. The constructor fills default values
 * and creates a LinkButton, Image and Label. cToolbarManager.AddItem styles these same instances
 * and nests the image and label inside the link button. On a click, the manager switches their CSS
 * classes, and the toggle settings decide whether the item flips and which other items it turns
 * off.
 */
using System.Web.UI.WebControls;

namespace Core
{
    public class cToolbarItem
    {
        // Members
        private bool _booLeftSide;
        private bool _booDisplayText;
        private string _strIcon = null;
        private string _strText = null;
        /// <summary>
        /// Created in the constructor, so each item owns its controls from the start. Replacing
        /// them through the setters changes which controls the manager renders and which button it
        /// compares against the click sender.
        /// </summary>
        private LinkButton _linkButton = null;
        private Image _image = null;
        private Label _label = null;
        /// <summary>
        /// When true, the item is turned off whenever another button in the same ToggleGroup is
        /// clicked.
        /// </summary>
        private bool _isToggleButton = false;
        /// <summary>
        /// Zero means no group: the manager's click handler ignores items whose group is not
        /// greater than zero.
        /// </summary>
        private int _intToggleGroup = 0;


        // Construct
		public cToolbarItem()
        {
            // Default icon
            _strIcon = "1.gif";
            _strText = "item";
            _booLeftSide = true;
            _booDisplayText = false;
            _linkButton = new LinkButton();
            _image = new Image();
            _label = new Label();
        }


        // Properties
        public string ToolbarItemIcon
        {
            get
            {
                return _strIcon;
            }
            set
            {
                _strIcon = value;
            }
        }
        public string ToolbarItemText
        {
            get
            {
                return _strText;
            }
            set
            {
                _strText = value;
            }
        }
        public bool ToolbarLeftSide
        {
            get
            {
                return _booLeftSide;
            }
            set
            {
                _booLeftSide = value;
            }
        }
        public bool ToolbarDisplayText
        {
            get
            {
                return _booDisplayText;
            }
            set
            {
                _booDisplayText = value;
            }
        }
        public LinkButton ToolbarItemLinkButton
        {
            get
            {
                return _linkButton;
            }
            set
            {
                _linkButton = value;
            }
        }
        public Image ToolbarItemImage
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }
        public Label ToolbarItemLabel
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
            }
        }
        public bool IsToggleButton
        {
            get
            {
                return _isToggleButton;
            }
            set
            {
                _isToggleButton = value;
            }
        }
        public int ToggleGroup
        {
            get
            {
                return _intToggleGroup;
            }
            set
            {
                _intToggleGroup = value;
            }
        }
    }
}

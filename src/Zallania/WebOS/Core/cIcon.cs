/*
 * Data for one desktop icon: its image file name, title, the app it belongs to, tooltip text, and
 * left/top position. It has no behaviour; every value arrives through a constructor or a setter.
 */
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace Zallania.WebOS.Core
{
    public class cIcon
    {
        // Members
        private string _strFilename = null;
        private string _strTitle = null;
        private string _strAppName = null;
        private string _strTooltip = null;
        /// <summary>
        /// Both position values default to 0, so an icon without a stored position lands at 0,0.
        /// </summary>
        private int _intLeftPosition = 0;
        private int _intTopPosition = 0;
        
        // Construct
        public cIcon()
        {
        }
        /// <summary>
        /// Positions are not parameters here and stay 0 until IconLeftPosition and IconTopPosition
        /// are set.
        /// </summary>
        public cIcon(string pStrFilename, string pStrTitle, string pStrAppName, string pStrTooltip)
        {
            _strFilename = pStrFilename;
            _strTitle = pStrTitle;
            _strAppName = pStrAppName;
            _strTooltip = pStrTooltip;
        }

        // Properties
        public string IconFilename
        {
            get
            {
                return _strFilename;
            }
            set
            {
                _strFilename = value;
            }
        }
        public string IconTitle
        {
            get
            {
                return _strTitle;
            }
            set
            {
                _strTitle = value;
            }
        }
        public string IconAppName
        {
            get
            {
                return _strAppName;
            }
            set
            {
                _strAppName = value;
            }
        }
        public string IconTooltip
        {
            get
            {
                return _strTooltip;
            }
            set
            {
                _strTooltip = value;
            }
        }        
        public int IconLeftPosition
        {
            get
            {
                return _intLeftPosition;
            }
            set
            {
                _intLeftPosition = value;
            }
        }
        public int IconTopPosition
        {
            get
            {
                return _intTopPosition;
            }
            set
            {
                _intTopPosition = value;
            }
        }
    }
}

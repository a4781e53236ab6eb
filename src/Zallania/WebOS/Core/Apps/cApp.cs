/*
 * Plain data holder for an application's ID, name and icon, with no behaviour beyond get and set.
 */
namespace Zallania.WebOS.Core.Apps
{
    public class cApp
    {
        // Members
        private string _strAppID = string.Empty;
        private string _strAppName = string.Empty;
        private string _strAppIcon = string.Empty;


        // Construct
        public cApp()
        {
        }


        // Properties
        public string AppID
        {
            get
            {
                return _strAppID;
            }
            set
            {
                _strAppID = value;
            }
        }
        public string AppName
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
        public string AppIcon
        {
            get
            {
                return _strAppIcon;
            }
            set
            {
                _strAppIcon = value;
            }
        }
    }
}

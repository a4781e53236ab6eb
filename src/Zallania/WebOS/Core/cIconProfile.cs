/*
 * Records where one app's icon sits: the app name plus X and Y coordinates.
 */
namespace Zallania.WebOS.Core
{
    public class cIconProfile
    {
        // Members
        private string _strIconAppName;
        private int _intIconPosX;
        private int _intIconPosY;

        // Properties
        public string IconAppName
        {
            get
            {
                return _strIconAppName;
            }
            set
            {
                _strIconAppName = value;
            }
        }
        public int IconPosX
        {
            get
            {
                return _intIconPosX;
            }
            set
            {
                _intIconPosX = value;
            }
        }
        public int IconPosY
        {
            get
            {
                return _intIconPosY;
            }
            set
            {
                _intIconPosY = value;
            }
        }


        // Construct
        public cIconProfile()
        {
        }
        /// <summary>
        /// Sets all three values at once with no range check, so negative coordinates are stored as
        /// given.
        /// </summary>
        public cIconProfile(string pStrAppName, int pIntPosX, int pIntPosY)
        {
            _strIconAppName = pStrAppName;
            _intIconPosX = pIntPosX;
            _intIconPosY = pIntPosY;
        }
    }
}

namespace Zallania.WebOS.Core.Profil
{
    /// <summary>
    /// Icon profil.
    /// </summary>
    public class cIconProfile
    {
        #region PROPERTIES

        /// <summary>
        /// Icon app name.
        /// </summary>
        public string IconAppName
        {
            // Name of the app this icon belongs to; it is stored as given, and may be null.
            get { return this._strIconAppName; }
            set { this._strIconAppName = value; }
        }

        /// <summary>
        /// Icon profil X.
        /// </summary>
        public int IconPosX
        {
            // No range check, so any int is kept, including negative values.
            get { return this._intIconPosX; }
            set { this._intIconPosX = value; }
        }

        /// <summary>
        /// Icon profil Y.
        /// </summary>
        public int IconPosY
        {
            get { return this._intIconPosY; }
            set { this._intIconPosY = value; }
        }
        #endregion

        #region ATTRIBUTS
        /// <summary>
        /// Icon app name.
        /// </summary>
        private string _strIconAppName;

        /// <summary>
        /// Icon profil X.
        /// </summary>
        private int _intIconPosX;

        /// <summary>
        /// Icon profil PosY.
        /// </summary>
        private int _intIconPosY;
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Constructor.
        /// </summary>
        public cIconProfile()
        {

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pStrAppName"></param>
        /// <param name="pIntPosX"></param>
        /// <param name="pIntPosY"></param>
        public cIconProfile(string pStrAppName, int pIntPosX, int pIntPosY)
        {
            // Values are stored as passed, with no null or range checks.
            this._strIconAppName = pStrAppName;
            this._intIconPosX = pIntPosX;
            this._intIconPosY = pIntPosY;
        }
        #endregion
    }
}

/*
 * Holds descriptive metadata for an application, namely its ID, version and author name, email and
 * website. All values are plain strings that start empty, so an unset property reads as "" and not
 * null.
 */
namespace Zallania.WebOS.Core.Apps
{
    /// <summary>
    /// Application information.
    /// </summary>
    public class cAppInfo
    {
        #region PROPS

        /// <summary>
        /// App ID.
        /// </summary>
        public string AppID
        {
            get { return this._strAppID; }
            set { this._strAppID = value; }
        }

        /// <summary>
        /// App version.
        /// </summary>
        public string AppVersion
        {
            get { return this._strAppVersion; }
            set { this._strAppVersion = value; }
        }

        /// <summary>
        /// App author.
        /// </summary>
        public string AppAuthorName
        {
            get { return this._strAppAuthorName; }
            set { this._strAppAuthorName = value; }
        }

        /// <summary>
        /// App author email.
        /// </summary>
        public string AppAuthorEmail
        {
            get { return this._strAppAuthorEmail; }
            set { this._strAppAuthorEmail = value; }
        }

        /// <summary>
        /// App author website.
        /// </summary>
        public string AppAuthorWebsite
        {
            get { return this._strAppAuthorWebsite; }
            set { this._strAppAuthorWebsite = value; }
        }
        #endregion

        #region ATTRIBUTS
        /// <summary>
        /// The fields start as empty strings, so the getters return "" until a value is assigned.
        /// </summary>
        private string _strAppID = string.Empty;

        private string _strAppVersion = string.Empty;

        private string _strAppAuthorName = string.Empty;

        private string _strAppAuthorEmail = string.Empty;

        private string _strAppAuthorWebsite = string.Empty;
        #endregion
    }
}

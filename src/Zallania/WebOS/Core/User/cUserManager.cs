using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Collections;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

using Zallania.WebOS.Core.Cts;
using Zallania.WebOS.Core.Utils;
using Zallania.WebOS.Core.Localisation;
using Zallania.WebOS.Core.Session;

using System.Web.Security;

namespace Zallania.WebOS.Core.User
{
    /// <summary>
    /// This class contains useful methods to to manage webOS user list and user specific directories.
    /// </summary>
    public class cUserManager
    {
        #region Contructors

        public cUserManager() { }

        #endregion

        #region Public Methods

        #region sub-system dirs & files

        /// <summary>
        /// Returns the current membership user.
        /// </summary>
        /// <returns></returns>
        public static MembershipUser GetCurrentUser()
        {
            // Membership.GetUser() with no arguments looks up the user of the current request and
            // yields null when nobody is signed in.
            return Membership.GetUser();
        }

        /// <summary>
        /// Returns the current membership user name, or null if there is none.
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentUserName()
        {
            string strUserName = null;
            MembershipUser user = Membership.GetUser();
            if (user != null)
            {
                strUserName = user.UserName;
            }
            return strUserName;
        }

        /// <summary>
        /// Returns the current user unique ID stored in session.
        /// </summary>
        /// <returns></returns>
        public string GetUserUniqueID()
        {
            cSessionManager sessionMgr = new cSessionManager();
            return sessionMgr.UserUniqueID;
        }



        /// <summary>
        /// Returns the virtual directory containing all user's data directories.
        /// </summary>
        /// <returns></returns>
        public string GetGlobalUserDataDirectory(cAppCts.PathType pEnuPathType)
        {
            // Falls back to ~/UserData/ when the UserDataDirectory setting is missing or empty.
            // For that default the results are: ABSOLUTE "<mapped root>\UserData\", HTTP
            // "<host>/UserData/", RELATIVE "~/UserData/", RELATIVE_CLIENTSIDE "/UserData/".
            string dir = ConfigurationSettings.AppSettings["UserDataDirectory"];

            cSessionManager sessionMgr = new cSessionManager();
            if (String.IsNullOrEmpty(dir))
            {
                dir = @"~/UserData/";
            }
            //Adjust path if needed.
            if (dir.StartsWith("~/"))
            {
                // The "~/" prefix and one trailing "/" are removed first, leaving a bare name that
                // each branch below wraps in its own prefix and separator.
                dir = dir.Substring(2);
            }
            //Make sure input path not terminated by "/"
            if (dir.EndsWith("/"))
            {
                dir = dir.Substring(0, dir.Length - 1);
            }
            //Build absolute path if needed, otherwise build relative
            if (pEnuPathType == cAppCts.PathType.ABSOLUTE)
            {
                dir = Path.Combine(sessionMgr.PageServerMapPath, dir);
                // ABSOLUTE always ends in a backslash, so callers can append a folder name or pass
                // the result to Path.Combine.
                if (!dir.EndsWith(@"\")) dir += @"\";
            }
            else if (pEnuPathType == cAppCts.PathType.HTTP)
            {
                dir = String.Format(@"{0}/{1}/", sessionMgr.PageRequestUrlHost, dir);
            }
            else if (pEnuPathType == cAppCts.PathType.RELATIVE)
            {
                dir = String.Format(@"~/{0}/", dir);
            }
            else if (pEnuPathType == cAppCts.PathType.RELATIVE_CLIENTSIDE)
            {
                dir = String.Format(@"/{0}/", dir);
            }
            return dir;
        }

        /// <summary>
        /// Returns the virtual path corresponding to current user's data directory.
        /// </summary>
        /// <returns></returns>
        public string GetCurrentUserDataDirectory(cAppCts.PathType pEnuPathType)
        {
            // ABSOLUTE has no trailing separator, e.g. "C:\site\UserData\1000000". The other types
            // end in "/", e.g. "/UserData/1000000/".
            if (pEnuPathType == cAppCts.PathType.ABSOLUTE)
            {
                return Path.Combine(GetGlobalUserDataDirectory(pEnuPathType), GetUserUniqueID());
            }
            else
            {
                return String.Format(@"{0}{1}/", GetGlobalUserDataDirectory(pEnuPathType), GetUserUniqueID());
            }
        }

        #endregion

        #region user Dirs & Files

        /// <summary>
        /// Returns the current user's computer directory.
        /// </summary>
        /// <param name="pEnuPathType"></param>
        /// <returns></returns>
        public string GetCurrentUserFilesDirectory(cAppCts.PathType pEnuPathType)
        {
            // These folder names must match the ones created in CreateUserSubDirectories.
            return GetCurrentUserSubDirectory(pEnuPathType, "Files");
        }

        /// <summary>
        /// Returns the current user directory containing temporay files.
        /// </summary>
        /// <param name="pEnuPathType"></param>
        /// <returns></returns>
        public string GetCurrentUserTempDirectory(cAppCts.PathType pEnuPathType)
        {
            return GetCurrentUserSubDirectory(pEnuPathType, "Temp");
        }

        /// <summary>
        /// Returns the current user directory containing its settings.
        /// </summary>
        /// <param name="pEnuPathType"></param>
        /// <returns></returns>
        public string GetCurrentUserSettingsDirectory(cAppCts.PathType pEnuPathType)
        {
            return GetCurrentUserSubDirectory(pEnuPathType, "Settings");
        }

        /// <summary>
        /// Returns the current user directory containing thumbnails generated by the system.
        /// </summary>
        /// <param name="pEnuPathType"></param>
        /// <returns></returns>
        public string GetCurrentUserThumbsDirectory(cAppCts.PathType pEnuPathType)
        {
            return GetCurrentUserSubDirectory(pEnuPathType, "Thumbs");
        }

        /// <summary>
        /// Returns the current user recycle bin directory.
        /// </summary>
        /// <param name="pEnuPathType"></param>
        /// <returns></returns>
        public string GetCurrentUserTrashDirectory(cAppCts.PathType pEnuPathType)
        {
            return GetCurrentUserSubDirectory(pEnuPathType, "Trash");
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates a new user with the next unique ID and its data directories.
        /// </summary>
        /// <returns></returns>
        public int CreateUser()
        {
            // The user folder and its sub folders are created only when the folder is absent. If
            // it already exists, it is left untouched and the ID is still returned.
            int intUserUniqueId = CalculateUserUniqueId();
            if (intUserUniqueId > -1)
            {
                // The ABSOLUTE base ends in a backslash, so this yields e.g.
                // "C:\site\UserData\1000001".
                string strUserDataFolder = Path.Combine(GetGlobalUserDataDirectory(cAppCts.PathType.ABSOLUTE), intUserUniqueId.ToString());
                //Checks if the new user's data folder already exists. 
                if (!Directory.Exists(strUserDataFolder))
                {
                    Directory.CreateDirectory(strUserDataFolder);
                    //Create user's data sub directories if needed
                    CreateUserSubDirectories(strUserDataFolder);
                }
            }
            return intUserUniqueId;
        }

        /// <summary>
        /// create user's data sub directories
        /// </summary>
        /// <param name="strUserDataPath"></param>
        /// <returns></returns>
        bool CreateUserSubDirectories(string pStrUserDataPath)
        {
            // Does nothing if the user folder is missing. Each sub folder is created only when
            // absent, so repeated calls are harmless.
            if (Directory.Exists(pStrUserDataPath))
            {
                string strUserDataFilesPath = Path.Combine(pStrUserDataPath, "Files");
                string strUserDataSettingsPath = Path.Combine(pStrUserDataPath, "Settings");
                string strUserDataTempPath = Path.Combine(pStrUserDataPath, "Temp");
                string strUserDataThumbsPath = Path.Combine(pStrUserDataPath, "Thumbs");
                string strUserDataTrashPath = Path.Combine(pStrUserDataPath, "Trash");

                if (!Directory.Exists(strUserDataFilesPath)) Directory.CreateDirectory(strUserDataFilesPath);
                if (!Directory.Exists(strUserDataSettingsPath)) Directory.CreateDirectory(strUserDataSettingsPath);
                if (!Directory.Exists(strUserDataTempPath)) Directory.CreateDirectory(strUserDataTempPath);
                if (!Directory.Exists(strUserDataThumbsPath)) Directory.CreateDirectory(strUserDataThumbsPath);
                if (!Directory.Exists(strUserDataTrashPath)) Directory.CreateDirectory(strUserDataTrashPath);
            }
            return false;
        }

        /// <summary>
        /// Calculates the next user unique ID.
        /// </summary>
        /// <returns></returns>
        int CalculateUserUniqueId()
        {
            int intNewUserID = -1;
            //Array list that will contain the user's name list from directory names (Enumeration extraction).
            ArrayList lstUserDirectoriesAsString = new ArrayList();
            // Slashes are normalised so that LastIndexOf("\") finds the folder name. Sorting by
            // length, then by text, puts the largest number last, because all paths share the same
            // parent: "...\1000010" sorts after "...\1000009".
            String[] arrUserDirectoriesAsEnum = Directory.GetDirectories(GetGlobalUserDataDirectory(cAppCts.PathType.ABSOLUTE)).Select(d => d.Replace('/', '\\')).OrderBy(d => d.Length).ThenBy(d => d).ToArray();
            //Checks if the array contains data.
            if (arrUserDirectoriesAsEnum != null && arrUserDirectoriesAsEnum.Length > 0)
            {
                int intCurrentIndex;
                int intUserID;
                String strUserID;
                //In the Enumeration, user name are extracted afer the last "\".
                //So we need to extract string by string by user.
                foreach (String strUserDirectory in arrUserDirectoriesAsEnum)
                {
                    if (!String.IsNullOrEmpty(strUserDirectory))
                    {
                        intCurrentIndex = strUserDirectory.LastIndexOf(@"\");
                        if (intCurrentIndex > -1)
                        {
                            // The substring still starts with the separator, which is stripped
                            // next.
                            strUserID = strUserDirectory.Substring(intCurrentIndex, strUserDirectory.Length - intCurrentIndex);
                            if (strUserID.StartsWith(@"\"))
                            {
                                strUserID = strUserID.Substring(1, strUserID.Length - 1);
                            }
                            // Only folder names that parse as an int above 999999 count as user
                            // IDs, so other folders are ignored. Duplicates are added once.
                            if (int.TryParse(strUserID, out intUserID) && intUserID > 999999 && !lstUserDirectoriesAsString.Contains(strUserID))
                            {
                                lstUserDirectoriesAsString.Add(strUserID);
                            }
                        }
                    }
                }
            }
            String strLastUserUniqueID = null;
            //Search last created user ID
            if (lstUserDirectoriesAsString.Count > 0)
            {
                // The last entry is the highest ID because of the sort: with 1000000, 1000001 and
                // 1000002 present, the new ID is 1000003.
                strLastUserUniqueID = ((String)lstUserDirectoriesAsString[lstUserDirectoriesAsString.Count - 1]);
                //We get the last created user ID and compute the new one.
                if (int.TryParse(strLastUserUniqueID, out intNewUserID))
                {
                    if (intNewUserID > 999999)
                    {
                        intNewUserID++;
                    }
                }
            }
            //Else it's the first user, so the new user ID is default : 1000000.
            else
            {
                intNewUserID = 1000000;
            }
            return intNewUserID;
        }

        /// <summary>
        /// Provides current user's computer sub directories
        /// - Files
        /// - Settings
        /// - Temp
        /// - Thumbs
        /// - Trash
        /// </summary>
        /// <param name="pEnuPathType"></param>
        /// <param name="pStrSubDir"></param>
        /// <returns></returns>
        string GetCurrentUserSubDirectory(cAppCts.PathType pEnuPathType, String pStrSubDir)
        {
            if (pEnuPathType == cAppCts.PathType.ABSOLUTE)
            {
                // ABSOLUTE ends in "\" and the others in "/", e.g.
                // "C:\site\UserData\1000000\Files\" or "/UserData/1000000/Files/".
                return Path.Combine(GetCurrentUserDataDirectory(pEnuPathType), pStrSubDir) + @"\";
            }
            else
            {
                return String.Format(@"{0}{1}/", GetCurrentUserDataDirectory(pEnuPathType), pStrSubDir);

            }
        }

        #endregion
    }
}

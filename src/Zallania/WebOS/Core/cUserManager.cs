/*
 * Handles membership lookups and per-user data paths. CreateUser scans the user data folder for
 * numbered folders and creates the next number. The path helpers join the data root with the
 * profile's UserUniqueID and a subfolder. The page passed to the constructor supplies
 * Server.MapPath, and the profile values supply the unique ID.
 */
using System;
using System.Web.UI;
using System.Web.Security;
using System.IO;
using System.Configuration;
using System.Collections;
using System.Linq;
using System.Web.Profile;

namespace Zallania.WebOS.Core
{
    public class cUserManager
    {

        // Members
        private Page _container = null;
        private SettingsPropertyValueCollection _profilePropertyValues = null;


        // Construct
        public cUserManager(Page pContainer, SettingsPropertyValueCollection pProfilePropertyValues)
        {
            _container = pContainer;
            _profilePropertyValues = pProfilePropertyValues;
        }


        // Methods
        public int CreateUser()
        {
            // Stays -1 when no qualifying folder exists, and -1 is then the return value.
            int intUser = -1;
            int intUserDirID;

            ArrayList arLstUsers = new ArrayList();
            // Separators are normalised to backslashes. Sorting by length and then by text puts
            // equal-length numbers in numeric order, so 1000009 comes before 1000010 and the last
            // kept name is the largest.
            string[] strUserDirs = Directory.GetDirectories(_container.Server.MapPath(GetGlobalUserDataDirectory(false))).Select(d => d.Replace('/', '\\')).OrderBy(d => d.Length).ThenBy(d => d).ToArray();
            if ((strUserDirs != null) && (strUserDirs.Length > 0))
            {                
                foreach (string strUserDir in strUserDirs)
                {
                    if (!string.IsNullOrEmpty(strUserDir))
                    {
                        int sep = strUserDir.LastIndexOf(@"\");
                        if (sep > -1)
                        {
                            // The substring starts at the separator, so the leading backslash is
                            // stripped on the next line.
                            string strUserDirName = strUserDir.Substring(sep, strUserDir.Length - sep);
                            if (strUserDirName.StartsWith(@"\"))
                                strUserDirName = strUserDirName.Substring(1, strUserDirName.Length - 1);
                            // Only names that parse as an int above 999999 count as user folders.
                            // Others, such as "Temp" or numbers too large for an int, are skipped.
                            if (int.TryParse(strUserDirName, out intUserDirID) && intUserDirID > 999999)
                            {
                                if (!arLstUsers.Contains(strUserDirName))
                                    arLstUsers.Add(strUserDirName);
                            }
                        }
                    }
                }
            }
            string strUserID = null;
            if (arLstUsers.Count > 0)
            {
                // Example: existing folders 1000000 and 1000001 give 1000002, and that folder is
                // then created under the data root.
                strUserID = arLstUsers[arLstUsers.Count-1].ToString();
                if ((int.TryParse(strUserID, out intUser)) && (intUser > 999999))
                {
                    intUser++;
                }
            }
            // Nothing is created when intUser is still -1.
            if (intUser > -1) 
            {
                string strCurrUserDir = _container.Server.MapPath(GetGlobalUserDataDirectory(false) + intUser + @"/");
                if (!Directory.Exists(strCurrUserDir))
                    Directory.CreateDirectory(strCurrUserDir);
            }

            return intUser;
        }
        /// <summary>
        /// Membership.GetUser() with no arguments returns the logged-on user, or null when nobody
        /// is logged on.
        /// </summary>
        public static MembershipUser GetCurrentUser()
        {
            return Membership.GetUser();
        }
        /// <summary>
        /// Returns null when there is no logged-on user.
        /// </summary>
        public static string GetCurrentUserName()
        {
            string strUserName = null;
            
            MembershipUser cUser = Membership.GetUser();
            if (cUser != null)
            {
                strUserName = cUser.UserName;
            }

            return strUserName;
        }
        /// <summary>
        /// Returns null when the profile values are missing, empty, or lack UserUniqueID.
        /// </summary>
        public string GetUserUniqueID()
        {
            // Set ID to returns
            string strUniqueID = null;
            if ((_profilePropertyValues != null) && (_profilePropertyValues.Count > 0))
            {
                if (_profilePropertyValues["UserUniqueID"] != null)
                {
                    strUniqueID = _profilePropertyValues["UserUniqueID"].PropertyValue.ToString();
                }
            }
            return strUniqueID;
        }
        /// <summary>
        /// A configured UserDataDirectory is returned unchanged for both modes. Only the fallbacks
        /// differ: "~/UserData/" for app-rooted paths and "../../UserData/" when pBooRelative is
        /// true.
        /// </summary>
        public string GetGlobalUserDataDirectory(bool pBooRelative)
        {
            string strUserDataDir = ConfigurationSettings.AppSettings["UserDataDirectory"];
            if (string.IsNullOrEmpty(strUserDataDir))
            {
                if (!pBooRelative)
                {
                    strUserDataDir = @"~/UserData/";
                }
                else
                {
                    strUserDataDir = @"../../UserData/";
                }
            }
            return strUserDataDir;
        }
        /// <summary>
        /// No separator is inserted after the root, so a configured value must end in a slash.
        /// Example: ID 1000002 with the fallback root gives ~/UserData/1000002/.
        /// </summary>
        public string GetCurrentUserDataDirectory(bool pBooRelative)
        {
            return GetGlobalUserDataDirectory(pBooRelative) + GetUserUniqueID() + @"/";
        }
        /// <summary>
        /// Always built from the app-rooted form, giving ~/UserData/1000002/Files/ in the example
        /// above. The Thumbs and Trash helpers follow the same pattern.
        /// </summary>
        public string GetCurrentUserFilesDirectory()
        {
            return GetGlobalUserDataDirectory(false) + GetUserUniqueID() + @"/Files/";
        }
        public string GetCurrentUserThumbsDirectory()
        {
            return GetGlobalUserDataDirectory(false) + GetUserUniqueID() + @"/Thumbs/";
        }
        public string GetCurrentUserTrashDirectory()
        {
            return GetGlobalUserDataDirectory(false) + GetUserUniqueID() + @"/Trash/";
        }
    }
}

/*
 * Stores and restores per-application window state in the user's "AppWindowProfile" setting, a
 * StringCollection with one pipe-delimited entry per app. The layout is
 * "name|opened|x|y|width|height|status". StoreWindowProfil builds that string from a cWindowProfil
 * and replaces or adds the app's entry. GetWindowProfile finds the entry by its "name|" prefix and
 * parses the fields back, and it returns an open window at 0,0 with size 0 when there is no entry.
 * Both methods change only the in-memory settings collection passed in.
 */
namespace Zallania.WebOS.Core.Profil
{
    using global::System;
    using global::System.Web;
    using global::System.Configuration;
    using global::System.Collections.Specialized;

    /// <summary>
    /// Store profil.
    /// </summary>
    public class cProfilManager
    {
        #region METHODS

        /// <summary>
        /// Return a window's profil.
        /// </summary>
        /// <param name="pStrAppName">App name.</param>
        /// <param name="SPValueColl">Current user's settings.</param>
        /// <returns>Profile.</returns>
        public static cWindowProfil GetWindowProfile(string pStrAppName, SettingsPropertyValueCollection SPValueColl)
        {
            // Returns null for missing settings or a null name. A collection that merely lacks the
            // app's entry instead gives a default profile.
            if ((SPValueColl == null) || (SPValueColl.Count == 0) || (pStrAppName == null))
            {
                return null;
            }

            bool booIsProfileFound = false;

            cWindowProfil profile = new cWindowProfil();

            SettingsPropertyValue profileValue = SPValueColl["AppWindowProfile"];

            if (profileValue != null)
            {
                // The cast throws if the property holds anything other than a StringCollection.
                StringCollection profileValuesCol = (StringCollection)profileValue.PropertyValue;

                if ((profileValuesCol != null) && (profileValuesCol.Count > 0))
                {
                    foreach (string profileString in profileValuesCol)
                    {
                        // The "|" is appended to the name so that "Mail" does not match an entry
                        // that begins "MailBox|". The first matching entry wins.
                        if ((!string.IsNullOrEmpty(profileString)) && (profileString.StartsWith(pStrAppName + "|")))
                        {
                            // current profile exists
                            string[] profileSplitted = profileString.Split('|');

                            if (profileSplitted != null && profileSplitted.Length > 0)
                            {
                                int intWindowPosX = -1;
                                int intWindowPosY = -1;
                                int intWindowWidth = -1;
                                int intWindowHeight = -1;

                                profile.WindowAppName = profileSplitted[0];

                                // Only "1" marks the window as opened, so any other value leaves
                                // IsWindowOpened at the cWindowProfil default.
                                if ((profileSplitted.Length > 1) && (profileSplitted[1].Equals("1")))
                                {
                                    profile.IsWindowOpened = true;    
                                }
                               
                                // Each numeric field is optional and must parse. For
                                // "Mail|1|10|20|400|300|1" this gives x 10, y 20, width 400 and
                                // height 300.
                                if ((profileSplitted.Length > 2) && (Int32.TryParse(profileSplitted[2], out intWindowPosX)))
                                {
                                    profile.WindowPosX = intWindowPosX;
                                }

                                if ((profileSplitted.Length > 3) && (Int32.TryParse(profileSplitted[3], out intWindowPosY)))
                                {
                                    profile.WindowPosY = intWindowPosY;
                                }

                                if ((profileSplitted.Length > 4) && (Int32.TryParse(profileSplitted[4], out intWindowWidth)))
                                {
                                    profile.WindowWidth = intWindowWidth;
                                }

                                if ((profileSplitted.Length > 5) && (Int32.TryParse(profileSplitted[5], out intWindowHeight)))
                                {
                                    profile.WindowHeight = intWindowHeight;
                                }

                                if (profileSplitted.Length > 6)
                                {
                                    // The status codes 0, 1 and 2 map to NORMAL, MAXIMIZED and
                                    // MINIMIZED. Any other code keeps the default status.
                                    if (profileSplitted[6].Equals("0"))
                                    {
                                        profile.WindowDisplayStatus = cWindowProfil.WindowStatus.NORMAL;
                                    }
                                    else if (profileSplitted[6].Equals("1"))
                                    {
                                        profile.WindowDisplayStatus = cWindowProfil.WindowStatus.MAXIMIZED;
                                    }
                                    else if (profileSplitted[6].Equals("2"))
                                    {
                                        profile.WindowDisplayStatus = cWindowProfil.WindowStatus.MINIMIZED;
                                    }
                                }
                            }

                            booIsProfileFound = true;

                            break;
                        }
                    }
                }
            }

            // Is new profile
            if (!booIsProfileFound)
            {
                // An app with no stored entry starts as an open window at 0,0 with zero width and
                // height.
                profile.WindowAppName = pStrAppName;

                profile.IsWindowOpened = true;

                profile.WindowPosX = 0;                    

                profile.WindowPosY = 0;
                
                profile.WindowWidth = 0;
                
                profile.WindowHeight = 0;
            }

            return profile;
        }

        /// <summary>
        /// Store windows profile.
        /// </summary>
        /// <param name="pProfile">Profile.</param>
        /// <param name="SPValueColl">Current user's settings.</param>
        public static void StoreWindowProfil(cWindowProfil pProfile, SettingsPropertyValueCollection SPValueColl)
        {
            // Nothing is stored without an app name, because that name is the key used to find the
            // entry again.
            if ((pProfile == null) || (SPValueColl == null) || (string.IsNullOrEmpty(pProfile.WindowAppName)))
            {
                return;
            }

            SettingsPropertyValue profileValue = SPValueColl["AppWindowProfile"];

            StringCollection profileValuesCol = (StringCollection)profileValue.PropertyValue;

            // Prepare
            string strWindowProfileString = string.Format
            (
                "{0}|{1}|{2}|{3}|{4}|{5}|{6}", 
                pProfile.WindowAppName, 
                ((pProfile.IsWindowOpened)? "1" : "0"), 
                pProfile.WindowPosX, 
                pProfile.WindowPosY, 
                pProfile.WindowWidth, 
                pProfile.WindowHeight, 
                ((int)pProfile.WindowDisplayStatus).ToString()
            );

            // When an entry exists, each entry with the app's prefix is overwritten in place. The
            // loop does not stop at the first match.
            if ((profileValuesCol != null) && (profileValuesCol.Count > 0))
            {
                bool booIsProfileFound = false;

                for (int i = 0; i < profileValuesCol.Count; i++)
                {
                    string str = profileValuesCol[i];

                    if ((!string.IsNullOrEmpty(str)) && (str.StartsWith(pProfile.WindowAppName + "|")))
                    {
                        // Replace profile value
                        profileValuesCol[i] = strWindowProfileString;

                        booIsProfileFound = true;
                    }
                }

                // New profile
                if (!booIsProfileFound)
                {
                    // A new entry is appended, and the collection is assigned back to the property
                    // value.
                    profileValuesCol.Add(strWindowProfileString);

                    profileValue.PropertyValue = profileValuesCol;
                }
            }
            else
            {
                // First profile
                StringCollection newProfileValuesCol = new StringCollection();

                newProfileValuesCol.Add(strWindowProfileString);

                // A null or empty collection is replaced by a new one that holds only this
                // profile.
                profileValue.PropertyValue = newProfileValuesCol;
            }
        }

        #endregion
    }
}

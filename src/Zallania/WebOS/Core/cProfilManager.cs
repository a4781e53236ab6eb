/*
 * Reads and writes per-application window state kept in the user profile property
 * AppWindowProfile, a StringCollection with one pipe-separated entry per application. An entry has
 * the form name|opened|x|y|width|height|status, for example Notes|1|10|20|400|300|1 for an open,
 * maximised window. GetWindowProfile parses the first entry for an application into a
 * cWindowProfile. StoreWindowProfile formats a profile back into the same layout, replacing
 * matching entries or appending a new one, so the two must agree on field order and status codes.
 */
using System;
using System.Web;
using System.Configuration;
using System.Collections.Specialized ;
using Localisation ;

namespace Zallania.WebOS.Core
{
    /// <summary>
    /// Summary description for cProfilManager.
    /// </summary>
    public class cProfilManager
    {
        /// <summary>
        /// Get a window profile (data) 
        /// For storing the window state, status and position - from the user profile manager properties
        /// </summary>
        /// <param name="pStrAppName"></param>
        /// <param name="SPValueColl"></param>
        /// <returns></returns>
        public static cWindowProfile GetWindowProfile(string pStrAppName, SettingsPropertyValueCollection SPValueColl)
        {
            // Returns null only when the collection is null or empty or the application name is
            // null; otherwise a profile is always returned, either parsed or a fresh default.
            bool bBoolWindowProfileFound = false;
            if ((SPValueColl == null) || (SPValueColl.Count == 0) || (pStrAppName == null)) return null;

            // default : new window profile !
            bBoolWindowProfileFound = false;
            cWindowProfile resultProfile = new cWindowProfile();

            SettingsPropertyValue GetPropValue = SPValueColl["AppWindowProfile"];
            if (GetPropValue != null)
            {
                // The direct cast requires the property value to be a StringCollection or null;
                // any other stored type throws InvalidCastException.
                StringCollection appsArray = (StringCollection)GetPropValue.PropertyValue;
                // check data :
                if ((appsArray != null) && (appsArray.Count > 0))
                {
                    foreach (string strVal in appsArray)
                    {
                        // Empty entries are skipped. An entry is chosen when it starts with the
                        // application name followed by a pipe, so Notes does not match
                        // NotesPro|..., and the loop stops at the first match.
                        if (!string.IsNullOrEmpty(strVal))
                        {
                            // find the windows profile
                            if (strVal.StartsWith(pStrAppName + "|"))
                            {
                                string[] strParameters = strVal.Split('|');

                                if ((strParameters != null) && (strParameters.Length > 0))
                                {
                                    // Each field is applied only when present and parseable, so a
                                    // short or malformed entry such as Notes|1|abc keeps the
                                    // opened flag but leaves position and size as the new profile
                                    // had them.
                                    int iNewWindowPosX = -1;
                                    int iNewWindowPosY = -1;
                                    int iNewWindowWidth = -1;
                                    int iNewWindowHeight = -1;

                                    // window name
                                    resultProfile.WindowAppName = strParameters[0];

                                    // display window ?
                                    if ((strParameters.Length > 1) && (strParameters[1].Equals("1")))
                                    {
                                        // Only the text 1 opens the window; any other value leaves
                                        // IsWindowOpened as the new profile had it.
                                        resultProfile.IsWindowOpened = true;
                                    }

                                    // window position X
                                    if ((strParameters.Length > 2) && (int.TryParse(strParameters[2], out iNewWindowPosX)))
                                    {
                                        resultProfile.WindowPosX = iNewWindowPosX;
                                    }
                                    // window position Y
                                    if ((strParameters.Length > 3) && (int.TryParse(strParameters[3], out iNewWindowPosY)))
                                    {
                                        resultProfile.WindowPosY = iNewWindowPosY;
                                    }

                                    // window width
                                    if ((strParameters.Length > 4) && (int.TryParse(strParameters[4], out iNewWindowWidth)))
                                    {
                                        resultProfile.WindowWidth = iNewWindowWidth;
                                    }

                                    // window height
                                    if ((strParameters.Length > 5) && (int.TryParse(strParameters[5], out iNewWindowHeight)))
                                    {
                                        resultProfile.WindowHeight = iNewWindowHeight;
                                    }

                                    // Window displaying Status
                                    if (strParameters.Length > 6)
                                    {
                                        // Status codes 0, 1 and 2 map to NORMAL, MAXIMIZED and
                                        // MINIMIZED; any other code leaves the display status
                                        // unchanged.
                                        if (strParameters[6].Equals("0")) resultProfile.WindowDisplayStatus = cWindowProfile.WindowStatus.NORMAL;
                                        else if (strParameters[6].Equals("1")) resultProfile.WindowDisplayStatus = cWindowProfile.WindowStatus.MAXIMIZED;
                                        else if (strParameters[6].Equals("2")) resultProfile.WindowDisplayStatus = cWindowProfile.WindowStatus.MINIMIZED;
                                    }
                                } // endif strParameters

                                bBoolWindowProfileFound = true;
                                break;
                            } // endif strVal.StartsWith

                        } // endif !string.IsNullOrEmpty(strVal)
                    } // endforeach appsArray
                } // endif appsArray.Count > 0
            }// endif GetPropValue

            // Manage new window profile !
            if (!bBoolWindowProfileFound)
            {
                // With no matching entry, the window is reported open at position 0,0 with zero
                // width and height, and the display status is left as constructed.
                resultProfile.WindowAppName = pStrAppName;
                resultProfile.IsWindowOpened = true;
                resultProfile.WindowPosX = 0;
                resultProfile.WindowPosY = 0;
                resultProfile.WindowWidth = 0;
                resultProfile.WindowHeight = 0;
            }

            return resultProfile;
        }




        /// <summary>
        /// Store the window state, status and position
        /// </summary>
        /// <param name="SPValueColl"></param>
        public static void StoreWindowProfile(cWindowProfile pProfile, SettingsPropertyValueCollection SPValueColl)
        {
            // Nothing is stored when the profile or collection is null or the profile has no
            // application name.
            if ((pProfile == null) || (SPValueColl == null) || (string.IsNullOrEmpty(pProfile.WindowAppName))) return;

            SettingsPropertyValue SPValue = SPValueColl["AppWindowProfile"];
            StringCollection profileCollection = (StringCollection)SPValue.PropertyValue;

            // Uses the same field order that GetWindowProfile parses, with the opened flag as 1 or
            // 0 and the status as its enum integer value.
            string strNewWindowProfile = string.Format(
                "{0}|{1}|{2}|{3}|{4}|{5}|{6}",
                pProfile.WindowAppName,
                (pProfile.IsWindowOpened) ? "1" : "0",
                pProfile.WindowPosX,
                pProfile.WindowPosY,
                pProfile.WindowWidth,
                pProfile.WindowHeight,
                ((int)pProfile.WindowDisplayStatus).ToString() // 0 : NORMAL - 1 : MAXIMIZED - 2 : MINIMIZED
            );

            // check profile
            if ((profileCollection != null) && (profileCollection.Count > 0))
            {
                bool bExistingProfile = false;
                // Every entry that starts with the name and a pipe is overwritten, not only the
                // first, so duplicates are all brought to the same value.
                for (int i = 0; i < profileCollection.Count; i++)
                {
                    string strProfile = profileCollection[i];
                    if (!string.IsNullOrEmpty(strProfile))
                    {
                        if (strProfile.StartsWith(pProfile.WindowAppName + "|"))
                        {
                            profileCollection[i] = strNewWindowProfile;
                            bExistingProfile = true;
                        }
                    }
                }
                if (!bExistingProfile)
                {
                    // The existing collection is changed in place and then also assigned back to
                    // the property value.
                    profileCollection.Add(strNewWindowProfile);
                    SPValue.PropertyValue = profileCollection;
                }
            }
            else
            {
                // A null or empty stored collection is replaced by a new one holding just this
                // entry.
                StringCollection newCollection = new StringCollection();
                newCollection.Add(strNewWindowProfile);
                SPValue.PropertyValue = newCollection;
            }
        }
    }
}

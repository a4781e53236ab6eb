/*
 * Discovers the UI themes installed on disk. Each subfolder of the absolute themes path from
 * cPathManager is treated as a theme whose code is the folder name. If an about.xml inside that
 * folder is readable, it fills in the display name and author details. A missing or unusable
 * about.xml still yields a theme carrying just its code. Nothing is listed when the container page
 * is null or the themes folder does not exist.
 */
#region using
using System;
using System.Collections.Generic;
using System.Linq;

using System.Web.UI;
using System.Web.UI.WebControls;

using System.IO;
using System.Xml;

using Zallania.WebOS.Core.Cts;
using Zallania.WebOS.Core.System;
using Zallania.WebOS.Core.Apps;
#endregion

namespace Zallania.WebOS.UI.Themes
{
    /// <summary>
    /// Class to manage the WebOS UI themes
    /// </summary>
    public class cThemeManager
    {
        #region "Attributes"
        // Holders, properties and default variables

        // Private
        private Page _container = null;


        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="pContainer">Page of the container, generaly the Desktop page</param>
        public cThemeManager(Page pContainer)
        {
            // The page is only checked for null in GetAvailableThemes; the paths come from
            // cPathManager, not from the page.
            this._container = pContainer;
        }

        #endregion

        #region "methodes"

        /// <summary>
        /// Allow to get the list of available themes based on the themes located in "\Themes" folder
        /// </summary>
        /// <returns>List of themes</returns>
        public List<cTheme> GetAvailableThemes()
        {
            List<cTheme> lstThemes = new List<cTheme>();

            if (this._container != null)
            {
                cPathManager objPathManager = new cPathManager();

                string strThemesPath = objPathManager.GetThemePath(cAppCts.PathType.ABSOLUTE);


                if (!String.IsNullOrEmpty(strThemesPath))
                {
                    if (Directory.Exists(strThemesPath))
                    {
                        string[] arrSubdirectories = Directory.GetDirectories(strThemesPath);

                        if (arrSubdirectories != null && arrSubdirectories.Length > 0)
                        {
                            foreach (string currDirectory in arrSubdirectories)
                            {
                                // Taking the text after the last slash or backslash gives the
                                // folder name, so ...\Themes\Blue yields Blue. Both separators are
                                // accepted, so either path style works.
                                int i = currDirectory.LastIndexOfAny(new char[] { '\\', '/' });
                                string strFolderName = currDirectory.Substring(i + 1);
                                if (!String.IsNullOrEmpty(strFolderName))
                                {
                                    cTheme objTheme = GetThemeInfos(strFolderName);

                                    // Deduplication relies on whatever equality cTheme defines.
                                    if (objTheme != null && !lstThemes.Contains(objTheme))
                                    {
                                        lstThemes.Add(objTheme);
                                    }
                                }
                            }

                        }

                    }
                }
            }
            return lstThemes;
        }

        /// <summary>
        /// Method to read an about.xml file and return the theme header infomations
        /// </summary>
        private cTheme GetThemeInfos(string pStrThemeName)
        {
            cTheme objTheme = new cTheme();
            // The code is set first so that every return path, including a parse failure, gives
            // back at least the folder name.
            objTheme.ThemeCode = pStrThemeName;

            XmlDocument xDocInfos = new XmlDocument();
            xDocInfos.XmlResolver = null;
            cPathManager objPathManager = new cPathManager();

            // The path is the themes path, the folder name and about.xml, joined with backslash
            // separators.
            string strAboutXmlFilePath = String.Format("{0}\\{1}\\about.xml", objPathManager.GetThemePath(cAppCts.PathType.ABSOLUTE), pStrThemeName);


            if (File.Exists(strAboutXmlFilePath))
            {
                try
                {
                    xDocInfos.Load(strAboutXmlFilePath);
                }
                catch (XmlException)
                {
                    // Malformed XML is swallowed and the theme is returned with only its code;
                    // other load errors, such as access failures, are not caught here.
                    return objTheme;
                }

                XmlNode xThemeTitle = xDocInfos.SelectSingleNode("theme/title");
                XmlNode xThemeAuthor = xDocInfos.SelectSingleNode("theme/author");

                // Both a theme/title and a theme/author element must exist for any detail to be
                // copied. If either is missing, the name and author fields keep their defaults.
                if (xDocInfos != null && xDocInfos.HasChildNodes && xThemeTitle != null && xThemeAuthor != null)
                {
                    // An empty title leaves ThemeName at its default instead of setting it to
                    // empty text.
                    if (!String.IsNullOrEmpty(xThemeTitle.InnerText))
                    {
                        objTheme.ThemeName = xThemeTitle.InnerText;
                    }

                    // Each author attribute is optional and is copied only when present.
                    if (xThemeAuthor.Attributes["name"] != null)
                    {
                        objTheme.ThemeAuthor = xThemeAuthor.Attributes["name"].Value;
                    }

                    if (xThemeAuthor.Attributes["email"] != null)
                    {
                        objTheme.ThemeAuthorEmail = xThemeAuthor.Attributes["email"].Value;
                    }

                    if (xThemeAuthor.Attributes["site"] != null)
                    {
                        objTheme.ThemeAuthorSite = xThemeAuthor.Attributes["site"].Value;
                    }
                }
            }


            return objTheme;
        }


        #endregion
    }
}

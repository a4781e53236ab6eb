/*
 * Lists the themes installed for the site by scanning the subdirectories of the absolute theme
 * path that cPathManager gives for the page passed in. Each subdirectory name becomes a theme
 * code, and GetThemeInfos adds title and author details from an about.xml file in that directory
 * when one is present and well-formed. Themes without that file still appear, carrying only their
 * code.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Xml;
using System.Web.UI.WebControls;
using Zallania.WebOS.Core.System;
using Zallania.WebOS.Core.Cts;
using System.Web.UI;

namespace Core.UI.Themes
{
    public class cThemeManager
    {
        private Page _container = null;

        public cThemeManager(Page pContainer)
        {
            _container = pContainer;
        }

        /// <summary>
        /// Returns an empty list when no page was given, or when the theme directory path is empty
        /// or does not exist.
        /// </summary>
        public List<cTheme> GetAvailableThemes()
        {
            List<cTheme> lstThemes = new List<cTheme>();

            if (_container != null)
            {
                cPathManager pm = new cPathManager(_container);
                string strThemesDirectory = pm.GetThemePath(cAppCts.PathType.ABSOLUTE);

                if (!string.IsNullOrEmpty(strThemesDirectory) && Directory.Exists(strThemesDirectory))
                {
                    string[] strThemesSubDirectory = Directory.GetDirectories(strThemesDirectory);

                    if (strThemesSubDirectory != null && strThemesSubDirectory.Length > 0)
                    {
                        foreach (string strFullDirectory in strThemesSubDirectory)
                        {
                            // The name is whatever follows the last slash or backslash, so a path
                            // ending in \themes\Blue yields Blue; with neither separator the index
                            // is -1, Substring starts at 0 and the whole string is kept.
                            int intLastFolderSep = strFullDirectory.LastIndexOfAny(new char[] { '\\', '/' });
                            string strThemeName = strFullDirectory.Substring(intLastFolderSep + 1);

                            if (!string.IsNullOrEmpty(strThemeName))
                            {
                                cTheme thTheme = this.GetThemeInfos(strThemeName);
                                if (thTheme != null)
                                {
                                    if (!lstThemes.Contains(thTheme))
                                    {
                                        lstThemes.Add(thTheme);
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
        /// Never returns null: the theme code is set first, and every early exit returns the object
        /// with only that field filled.
        /// </summary>
        private cTheme GetThemeInfos(string pStrThemeName)
        {
            cTheme thTheme = new cTheme();
            thTheme.ThemeCode = pStrThemeName;

            XmlDocument xDoc = new XmlDocument();
            // With no resolver, Load does not fetch DTDs or other external resources that
            // about.xml refers to.
            xDoc.XmlResolver = null;
            cPathManager pm = new cPathManager(_container);
            string strLocalXmlFile = 
                string.Format(@"{0}\{1}\about.xml", pm.GetThemePath(cAppCts.PathType.ABSOLUTE), pStrThemeName);

            if (File.Exists(strLocalXmlFile))
            {
                try
                {
                    xDoc.Load(strLocalXmlFile);
                }
                catch (XmlException)
                {
                    // A malformed about.xml does not stop the listing; the theme keeps just its
                    // code.
                    return thTheme;
                }
                XmlNode xThemeTitle = xDoc.SelectSingleNode("theme/title");
                XmlNode xThemeAuthor = xDoc.SelectSingleNode("theme/author");

                // Both theme/title and theme/author must exist before any detail is copied; a file
                // with a title but no author element sets nothing.
                if (xDoc != null && xDoc.HasChildNodes && xThemeTitle != null && xThemeAuthor != null)
                {
                    if (!string.IsNullOrEmpty(xThemeTitle.InnerText))
                    {
                        thTheme.ThemeName = xThemeTitle.InnerText;
                    }

                    // Each author attribute is optional and copied only when present.
                    if (xThemeAuthor.Attributes["name"] != null)
                    {
                        thTheme.ThemeAuthor = xThemeAuthor.Attributes["name"].Value;
                    }

                    if (xThemeAuthor.Attributes["email"] != null)
                    {
                        thTheme.ThemeAuthorEmail = xThemeAuthor.Attributes["email"].Value;
                    }

                    if (xThemeAuthor.Attributes["site"] != null)
                    {
                        thTheme.ThemeAuthorSite = xThemeAuthor.Attributes["site"].Value;
                    }
                }
            }

            return thTheme;
        }
    }
}

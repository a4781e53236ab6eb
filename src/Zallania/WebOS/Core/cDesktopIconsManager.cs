/*
 * Builds the list of desktop icons for a page by reading App_Data/DesktopIcons.xml under the
 * page's server root. Each Desktop/Icons/Icon element is turned into a cIcon from its filename,
 * appname, title and tooltip attributes, and the title is treated as a resource key and localised
 * through EasyResourceManager. When only an application name is given, a themed default icon under
 * the application's folder is used if that file exists. Entries without any icon path, or
 * repeating an earlier file and application pair, are dropped.
 */
using System;
using System.IO;
using System.Xml;
using System.Web;
using System.Collections.Generic;
using Localisation;

namespace Zallania.WebOS.Core
{
    /// <summary>
    /// Summary description for cDesktopIconsManager.
    /// </summary>
    public class cDesktopIconsManager
    {
        private string _strCurrentUserName = null;
        /// <summary>
        /// The page supplies both path mapping and the current theme name used for default icons.
        /// </summary>
        private global::System.Web.UI.Page _container = null;


        public cDesktopIconsManager(string pStrUserName, global::System.Web.UI.Page pContainer)
        {
            _strCurrentUserName = pStrUserName;
            _container = pContainer;
        }


        /// <summary>
        /// List the desktop icons from the XML Desktop Config File
        /// (from the /app_data/DesktopIcons.xml file)
        /// </summary>
        /// <returns></returns>
        public List<cIcon> GetFromXml()
        {
            List<cIcon> aResult = new List<cIcon>();

            string strFilePath = Path.Combine(this._container.Server.MapPath("~/App_Data"), "DesktopIcons.xml");
            if (!File.Exists(strFilePath))
            {
                // A missing configuration file is an error rather than an empty list.
                throw new Exception("DesktopIcons.xml not found");
            }

            XmlDocument docIcons = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities referenced by the
            // file.
            docIcons.XmlResolver = null;

            docIcons.Load(strFilePath); // XML Document for File Icon Types

            // Icons path - from the XML Document
            if ((docIcons != null) && (docIcons.HasChildNodes) && (docIcons.SelectSingleNode("Desktop/Icons") != null))
            {
                foreach (XmlNode cNode in docIcons.SelectNodes("Desktop/Icons/Icon"))
                {
                    // Get values !
                    string strIconPath = null;
                    string strIconTitle = null;
                    string strIconApplicationName = null;
                    string strIconToolTip = null;

                    if (cNode.Attributes["filename"] != null)
                    {
                        strIconPath = cNode.Attributes["filename"].InnerText;
                    }
                    if (cNode.Attributes["appname"] != null)
                    {
                        strIconApplicationName = cNode.Attributes["appname"].InnerText;
                    }
                    if (cNode.Attributes["title"] != null)
                    {
                        string strKeyName = cNode.Attributes["title"].InnerText;
                        // getString returns the key when no translation exists, so in that case
                        // the title shows the raw key.
                        strIconTitle = EasyResourceManager.getString(strKeyName);
                        if (string.IsNullOrEmpty(strIconTitle))
                        {
                            strIconTitle = strKeyName;
                        }
                    }
                    if (cNode.Attributes["tooltip"] != null)
                    {
                        strIconToolTip = cNode.Attributes["tooltip"].InnerText;
                    }

                    // Try to get default icon
                    if ((!string.IsNullOrEmpty(strIconApplicationName)) && (string.IsNullOrEmpty(strIconPath)))
                    {
                        // For example, appname Notes with page theme Blue gives
                        // ~/Apps/Notes/inc/icons/App.Blue.32x32.png.
                        string strDefaultIconPath = string.Format("~/Apps/{0}/inc/icons/App.{1}.32x32.png",
                            strIconApplicationName, this._container.Theme);

                        if (File.Exists(_container.Server.MapPath(strDefaultIconPath)))
                        {
                            strIconPath = strDefaultIconPath;
                        }
                    }

                    // Add icon if any changes...
                    if (!string.IsNullOrEmpty(strIconPath))
                    {
                        cIcon anIcon = new cIcon(strIconPath, strIconTitle, strIconApplicationName, strIconToolTip);
                        // Duplicates are judged on filename and application name together; the
                        // first occurrence in document order is kept.
                        if (!aResult.Exists(i => i.IconFilename == anIcon.IconFilename && i.IconAppName == anIcon.IconAppName)) aResult.Add(anIcon);
                    }
                }
            }

            return aResult;
        }
    }
}

using System.Xml;

namespace Zallania.WebOS.Core.Utils
{
    /// <summary>
    /// Helper for the XML files of the WebOS.
    /// </summary>
    public class cXmlManager
    {
        /// <summary>
        /// Creates a new XML file at the given path holding the root element and its child element.
        /// </summary>
        /// <param name="pStrFilePath">Path of the file to create.</param>
        /// <param name="pStrRootName">Root element name.</param>
        /// <param name="pStrChildName">Child element name.</param>
        /// <returns>The new document.</returns>
        public XmlDocument CreateNewEmptyXmlFile(string pStrFilePath, string pStrRootName, string pStrChildName)
        {
            // Produces a UTF-8 declaration followed by <root><child /></root>. Save overwrites any
            // file already at the path.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
            XmlNode rootNode = xmlDoc.AppendChild(xmlDoc.CreateElement(pStrRootName));
            rootNode.AppendChild(xmlDoc.CreateElement(pStrChildName));
            xmlDoc.Save(pStrFilePath);
            return xmlDoc;
        }
    }
}

/*
 * Reads, filters, serializes and saves calendar events kept in the AppCalendar.xml file under the
 * app's data directory, where each event is a root/item element with id, description,
 * eventStartDate and eventEndDate children. GetCalendarDatas turns that file into cCalendarItem
 * objects, and FilterDatasByDate narrows them to a date window. toXmlDocument rebuilds the same
 * element layout for output. SaveCalendarItem adds or replaces one item in the file and writes it
 * back, asking GetNextCalendarItemID for a new ID when given 0. No document is cached: every
 * reading or saving method loads the file from disk again.
 */
namespace Zallania.WebOS.Core.Apps.Calendar
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Web;
    using global::System.Xml;

    using Zallania.WebOS.Core.Cts;

    /// <summary>
    /// Calendar service.
    /// </summary>
    public class cCalendarService
    {
        #region ATTRIBUTS
        /// <summary>
        /// Base folder of the app; every method builds the calendar file path from it plus the
        /// APP_DATAS directory.
        /// </summary>
        private string _strAppBasePath;
        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Only stores the base path; nothing touches the disk until a method is called.
        /// </summary>
        public cCalendarService(string pStrAppBasePath)
        {
            this._strAppBasePath = pStrAppBasePath;
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Return calendar items from XML file.
        /// </summary>
        /// <returns>items.</returns>
        public List<cCalendarItem> GetCalendarDatas()
        {
            List<cCalendarItem> lstItems = new List<cCalendarItem>();

            XmlDocument xmlDoc = new XmlDocument();

            // With no resolver, the parser does not fetch external DTDs or entities named in the
            // file.
            xmlDoc.XmlResolver = null;

            // The path is joined with backslashes. A missing or malformed file makes Load throw,
            // and the exception reaches the caller.
            xmlDoc.Load(string.Format("{0}\\{1}\\AppCalendar.xml", this._strAppBasePath, cAppCts.AppDirectory.APP_DATAS));

            // A file without root/item nodes yields an empty list instead of an error.
            if ((xmlDoc != null) && (xmlDoc.HasChildNodes) && (xmlDoc.SelectNodes("root/item") != null))
            {
                XmlNodeList listItems = xmlDoc.SelectNodes("root/item");

                foreach (XmlNode node in listItems)
                {
                    // These defaults stand for any child element that is absent or unparsable: ID
                    // 0, empty description, and DateTime.MinValue dates.
                    int intIdEvent = 0;

                    string strDescription = string.Empty;

                    DateTime dtSDate = new DateTime();
                    
                    DateTime dtEDate = new DateTime();

                    if (node.SelectSingleNode("id") != null)
                    {
                        // A non-numeric id leaves intIdEvent at 0, so the whole item is skipped
                        // further down.
                        Int32.TryParse(node.SelectSingleNode("id").InnerText, out intIdEvent);
                    }

                    if (node.SelectSingleNode("description") != null)
                    {
                        strDescription = node.SelectSingleNode("description").InnerText;
                    }

                    if (node.SelectSingleNode("eventStartDate") != null)
                    {
                        string strSDate = node.SelectSingleNode("eventStartDate").InnerText;

                        if (!string.IsNullOrEmpty(strSDate))
                        {
                            // The stored dates end in GMT, so TryParse converts them to local
                            // time. A value saved as UTC by SaveCalendarItem therefore comes back
                            // as server-local time.
                            DateTime.TryParse(strSDate, out dtSDate);
                        }
                    }

                    if (node.SelectSingleNode("eventEndDate") != null)
                    {
                        string strEDate = node.SelectSingleNode("eventEndDate").InnerText;

                        if (!string.IsNullOrEmpty(strEDate))
                        {
                            DateTime.TryParse(strEDate, out dtEDate);
                        }
                    }

                    // Only positive IDs become items, so entries with a missing, zero, negative or
                    // non-numeric id are dropped without notice.
                    if (intIdEvent > 0)
                    {
                        cCalendarItem item = new cCalendarItem();

                        item.ID = intIdEvent;

                        item.Description = strDescription;
                        
                        item.DateBegin = dtSDate;
                        
                        item.DateEnd = dtEDate;

                        // The duplicate check relies on cCalendarItem's Equals, because each item
                        // here is a new instance.
                        if (!lstItems.Contains(item))
                        {
                            lstItems.Add(item);
                        }
                    }
                }
            }

            return lstItems;
        }

        /// <summary>
        /// Filter datas by date from-to.
        /// </summary>
        /// <param name="pLstItems">Initial list.</param>
        /// <param name="pDtDateFrom">Date from.</param>
        /// <param name="pDtDateTo">Date to.</param>
        /// <returns></returns>
        public List<cCalendarItem> FilterDatasByDate(List<cCalendarItem> pLstItems, DateTime pDtDateFrom, DateTime pDtDateTo)
        {
            // Returns a new list and leaves the input list unchanged. A null or empty input gives
            // an empty list.
            List<cCalendarItem> lst = new List<cCalendarItem>();

            if ((pLstItems != null) && (pLstItems.Count > 0))
            {
                foreach (cCalendarItem item in pLstItems)
                {
                    // An item must lie wholly inside the window, with both bounds inclusive. For a
                    // window of day 1 to day 7, an item from day 6 to day 7 is kept, but one from
                    // day 6 to day 8 is left out.
                    if ((item.DateBegin >= pDtDateFrom) && (item.DateEnd <= pDtDateTo) && (!lst.Contains(item)))
                    {
                        lst.Add(item);
                    }
                }
            }

            return lst;
        }

        /// <summary>
        /// Convert calendar items to XML Document.
        /// </summary>
        /// <param name="pLstItems">Input calendar items.</param>
        /// <returns>XML Document.</returns>
        public XmlDocument toXmlDocument(List<cCalendarItem> pLstItems)
        {
            XmlDocument xmlDocument = new XmlDocument();

            // An empty or null list gives a document with no declaration and no root element.
            if ((pLstItems != null) && (pLstItems.Count > 0))
            {
                XmlNode docNode = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);

                xmlDocument.AppendChild(docNode);

                XmlNode rootNode = xmlDocument.CreateElement("root");

                xmlDocument.AppendChild(rootNode);

                foreach (cCalendarItem calItem in pLstItems)
                {
                    XmlNode itemNode = xmlDocument.CreateElement("item");

                    rootNode.AppendChild(itemNode);

                    XmlNode idNode = xmlDocument.CreateElement("id");

                    idNode.InnerText = calItem.ID.ToString();

                    itemNode.AppendChild(idNode);

                    XmlNode descriptionNode = xmlDocument.CreateElement("description");

                    descriptionNode.InnerText = calItem.Description;

                    itemNode.AppendChild(descriptionNode);

                    XmlNode eventStartDateNode = xmlDocument.CreateElement("eventStartDate");

                    // Dates are written in UTC using the "r" (RFC 1123) pattern, which ends in
                    // "GMT". This is the same form that SaveCalendarItem stores.
                    eventStartDateNode.InnerText = calItem.DateBegin.ToUniversalTime().ToString("r");

                    itemNode.AppendChild(eventStartDateNode);

                    XmlNode eventEndDateNode = xmlDocument.CreateElement("eventEndDate");

                    eventEndDateNode.InnerText = calItem.DateEnd.ToUniversalTime().ToString("r");

                    itemNode.AppendChild(eventEndDateNode);

                    XmlNode bgColorNode = xmlDocument.CreateElement("eventBGColor");

                    // Every item gets the same fixed white background color, whatever the item
                    // holds.
                    bgColorNode.InnerText = "#ffffff";

                    itemNode.AppendChild(bgColorNode);
                }
            }

            return xmlDocument;
        }

        /// <summary>
        /// Save calendar item. 
        /// </summary>
        /// <param name="pIntItemID">Item ID (0 for new item).</param>
        /// <param name="pDtStartDate">Item start date.</param>
        /// <param name="pDtEndDate">Item end date.</param>
        /// <param name="pStrDescription">Item description.</param>
        /// <returns>result.</returns>
        public bool SaveCalendarItem(int pIntItemID, DateTime pDtStartDate, DateTime pDtEndDate, string pStrDescription)
        {
            // Preprapre the new item
            cCalendarItem newItem = new cCalendarItem();

            // ID 0 means a new event. Its ID comes from GetNextCalendarItemID, which loads the
            // file a second time before this method loads it.
            if (pIntItemID == 0)
            {
                newItem.ID = this.GetNextCalendarItemID();
            }
            else
            {
                newItem.ID = pIntItemID;
            }

            newItem.Description = pStrDescription;
            newItem.DateBegin = pDtStartDate;
            newItem.DateEnd = pDtEndDate;

            // Load the calendar file
            string strCalendarXMLFile = string.Format("{0}\\{1}\\AppCalendar.xml", this._strAppBasePath, cAppCts.AppDirectory.APP_DATAS);

            XmlDocument xmlDoc = new XmlDocument();

            xmlDoc.XmlResolver = null;

            xmlDoc.Load(strCalendarXMLFile);

            // Add the new item, or replace the item with the same ID
            if ((xmlDoc != null) && (xmlDoc.HasChildNodes) && (xmlDoc.SelectSingleNode("root") != null))
            {
                XmlNode rootXMLCalendarNode = xmlDoc.SelectSingleNode("root");
                
                XmlNode newXMLItemNode = xmlDoc.CreateElement("item");

                // The XPath compares the id element's text with the decimal ID, so an item whose
                // id is written as "07" would not match ID 7.
                XmlNode oldXMLItemNode = xmlDoc.SelectSingleNode(string.Format("root/item[id='{0}']", newItem.ID));

                if (oldXMLItemNode != null)
                {
                    // ReplaceChild keeps the replaced item at its original position in the file. A
                    // new item goes to the end.
                    rootXMLCalendarNode.ReplaceChild(newXMLItemNode, oldXMLItemNode);
                }
                else
                {
                    rootXMLCalendarNode.AppendChild(newXMLItemNode);
                }

                // The children are appended after the item node is already in the tree. This still
                // works, because the node is held by reference.
                XmlNode newXMLIdNode = xmlDoc.CreateElement("id");
                newXMLIdNode.InnerText = newItem.ID.ToString();
                newXMLItemNode.AppendChild(newXMLIdNode);

                XmlNode newXMLDescriptionNode = xmlDoc.CreateElement("description");
                newXMLDescriptionNode.InnerText = newItem.Description;
                newXMLItemNode.AppendChild(newXMLDescriptionNode);

                XmlNode newXMLStartDateNode = xmlDoc.CreateElement("eventStartDate");
                newXMLStartDateNode.InnerText = newItem.DateBegin.ToUniversalTime().ToString("r");
                newXMLItemNode.AppendChild(newXMLStartDateNode);

                XmlNode newXMLEndDateNode = xmlDoc.CreateElement("eventEndDate");
                newXMLEndDateNode.InnerText = newItem.DateEnd.ToUniversalTime().ToString("r");
                newXMLItemNode.AppendChild(newXMLEndDateNode);

                XmlNode newXMLBGColorDateNode = xmlDoc.CreateElement("eventBGColor");
                newXMLBGColorDateNode.InnerText = "#ffffff";
                newXMLItemNode.AppendChild(newXMLBGColorDateNode);
            }

            // Save updating
            xmlDoc.Save(strCalendarXMLFile);

            // The result is true whenever Load and Save do not throw, even when the file had no
            // root element and nothing was added.
            return true;
        }

        /// <summary>
        /// Return the next calendar item ID.
        /// </summary>
        /// <returns>Next calendar item ID.</returns>
        private int GetNextCalendarItemID()
        {
            // Starts from 0, so an empty file or a file with no valid IDs makes the next ID 1.
            int intRetID = 0;

            string strCalendarXMLFile = string.Format("{0}\\{1}\\AppCalendar.xml", this._strAppBasePath, cAppCts.AppDirectory.APP_DATAS);

            XmlDocument xmlDoc = new XmlDocument();

            xmlDoc.XmlResolver = null;

            xmlDoc.Load(strCalendarXMLFile);

            if ((xmlDoc != null) && (xmlDoc.HasChildNodes) && (xmlDoc.SelectNodes("root/item") != null))
            {
                XmlNodeList lstItems = xmlDoc.SelectNodes("root/item");

                if ((lstItems != null) && (lstItems.Count > 0))
                {
                    foreach (XmlNode node in lstItems)
                    {
                        if (node.SelectSingleNode("id") != null)
                        {
                            string strTempID = node.SelectSingleNode("id").InnerText;

                            int intTempID = 0;

                            // Non-numeric IDs are ignored. For IDs "3", "7" and "abc", the maximum
                            // stays 7.
                            if ((!string.IsNullOrEmpty(strTempID)) && (Int32.TryParse(strTempID, out intTempID)) && (intTempID > intRetID))
                            {
                                intRetID = intTempID;
                            }
                        }
                    }
                }
            }

            // The next ID is the highest existing ID plus one. With IDs 3 and 7 the result is 8,
            // and gaps are never reused.
            return intRetID + 1;
        }
        #endregion
    }
}

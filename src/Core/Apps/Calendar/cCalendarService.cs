/*
 * Reads, filters, serializes and saves calendar entries kept in AppCalendar.xml under the data
 * directory below the base path given to the constructor. GetCalendarDatas turns each root/item
 * element into a cCalendarItem. FilterDatasByDate narrows such a list to a date window, and
 * toXmlDocument rebuilds the file's element layout in memory. SaveCalendarItem inserts or replaces
 * one item in the file; for ID 0 it takes a new ID from GetNextCalendarItemID, which scans the
 * file again. Each method that touches the file loads it afresh, so no document is held between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml;
using Zallania.WebOS.Core.Apps.Calendar;
using Core.Cts;

namespace Core.Apps.Calendar
{
    public class cCalendarService
    {
        /// <summary>
        /// Physical base directory; the data file is expected at base, then the APP_DATAS constant,
        /// then AppCalendar.xml, joined with backslashes.
        /// </summary>
        private string _strAppBasePath = null;

        public cCalendarService(string pStrAppBasePath)
        {
            _strAppBasePath = pStrAppBasePath;
        }

        /// <summary>
        /// Returns an empty list when root has no item children; XmlDocument.Load throws when the
        /// file is missing or not well-formed, and that exception reaches the caller.
        /// </summary>
        public List<cCalendarItem> GetCalendarDatas()
        {
            List<cCalendarItem> lstItems = new List<cCalendarItem>();
            XmlDocument xDocDatas = new XmlDocument();

            xDocDatas.Load(string.Format(@"{0}\{1}\AppCalendar.xml",
                                         _strAppBasePath,
                                         cAppCts.AppDirectory.APP_DATAS));

            if (xDocDatas != null && xDocDatas.HasChildNodes && xDocDatas.SelectNodes("root/item") != null)
            {
                foreach (XmlNode xNode in xDocDatas.SelectNodes("root/item"))
                {
                    // Each field starts at its default, so a missing or unparsable child leaves ID
                    // 0, an empty description or DateTime.MinValue.
                    int intItemID = 0;
                    string strDescription = string.Empty;
                    DateTime dtStartDate = new DateTime();
                    DateTime dtEndDate = new DateTime();

                    if (xNode.SelectSingleNode("id") != null)
                    {
                        // A non-numeric id makes TryParse leave 0, and the check further down then
                        // drops the item.
                        int.TryParse(xNode.SelectSingleNode("id").InnerText, out intItemID);
                    }

                    if (xNode.SelectSingleNode("description") != null)
                    {
                        strDescription = xNode.SelectSingleNode("description").InnerText;
                    }

                    if (xNode.SelectSingleNode("eventStartDate") != null)
                    {
                        string strDate = xNode.SelectSingleNode("eventStartDate").InnerText;

                        if (!string.IsNullOrEmpty(strDate))
                        {
                            // SaveCalendarItem writes dates as RFC 1123 text ending in GMT;
                            // TryParse reads that marker and returns local time, so a save and
                            // reload keeps the same instant to the second.
                            DateTime.TryParse(strDate, out dtStartDate);
                        }
                    }

                    if (xNode.SelectSingleNode("eventEndDate") != null)
                    {
                        string strDate = xNode.SelectSingleNode("eventEndDate").InnerText;

                        if (!string.IsNullOrEmpty(strDate))
                        {
                            DateTime.TryParse(strDate, out dtEndDate);
                        }
                    }
                    // Only positive IDs are kept: id 0, -2 or the text abc never produce an item,
                    // which leaves ID 0 free to mean a new entry in SaveCalendarItem.
                    if (intItemID > 0)
                    {
                        cCalendarItem cItem = new cCalendarItem();
                        cItem.ID = intItemID;
                        cItem.Description = strDescription;
                        cItem.DateBegin = dtStartDate;
                        cItem.DateEnd = dtEndDate;
                        if (!lstItems.Contains(cItem))
                        {
                            lstItems.Add(cItem);
                        }
                    }
                }
            }
            return lstItems;
        }

        /// <summary>
        /// Keeps items lying wholly inside the window, both bounds inclusive: for a window from the
        /// 1st to the 31st, an item from the 5th to the 6th passes, but one from the 31st to the
        /// next month's 1st fails because its end is past the upper bound. A null or empty input
        /// gives an empty list, and input order is kept.
        /// </summary>
        public List<cCalendarItem> FilterDatasByDate(List<cCalendarItem> pLstItems, DateTime pDtDateFrom, DateTime pDtDateTo)
        {
            List<cCalendarItem> lstResultItems = new List<cCalendarItem>();

            if (pLstItems != null && pLstItems.Count > 0)
            {
                foreach (cCalendarItem item in pLstItems)
                {
                    if (item.DateBegin >= pDtDateFrom && item.DateEnd <= pDtDateTo)
                    {
                        if (!lstResultItems.Contains(item))
                        {
                            lstResultItems.Add(item);
                        }
                    }
                }
            }
            return lstResultItems;
        }

        /// <summary>
        /// Uses the same item layout as the data file, adds a fixed white eventBGColor to each item
        /// and writes dates as UTC in RFC 1123 form. A null or empty list gives a document with no
        /// declaration and no root element.
        /// </summary>
        public XmlDocument toXmlDocument(List<cCalendarItem> pLstItems)
        {
            XmlDocument xDocDatas = new XmlDocument();

            if (pLstItems != null && pLstItems.Count > 0)
            {
                XmlNode xDeclaration = xDocDatas.CreateXmlDeclaration("1.0", "UTF-8", null);
                xDocDatas.AppendChild(xDeclaration);

                XmlNode xRoot = xDocDatas.CreateElement("root");
                xDocDatas.AppendChild(xRoot);

                foreach (cCalendarItem calItem in pLstItems)
                {
                    XmlNode xItem = xDocDatas.CreateElement("item");
                    xRoot.AppendChild(xItem);

                    XmlNode xID = xDocDatas.CreateElement("id");
                    xID.InnerText = calItem.ID.ToString();
                    xItem.AppendChild(xID);

                    XmlNode xDescription = xDocDatas.CreateElement("description");
                    xDescription.InnerText = calItem.Description;
                    xItem.AppendChild(xDescription);

                    XmlNode xStartEventDate = xDocDatas.CreateElement("eventStartDate");
                    xStartEventDate.InnerText = calItem.DateBegin.ToUniversalTime().ToString("r");
                    xItem.AppendChild(xStartEventDate);

                    XmlNode xEndEventDate = xDocDatas.CreateElement("eventEndDate");
                    xEndEventDate.InnerText = calItem.DateEnd.ToUniversalTime().ToString("r");
                    xItem.AppendChild(xEndEventDate);

                    XmlNode xColor = xDocDatas.CreateElement("eventBGColor");
                    xColor.InnerText = "#ffffff";
                    xItem.AppendChild(xColor);
                }
            }

            return xDocDatas;
        }

        /// <summary>
        /// ID 0 asks for a new ID; any other value is written as given, replacing the item whose id
        /// text matches it or else appending at the end of root. Returns true whenever Load and
        /// Save do not throw, including when the file has no root element, in which case it is
        /// saved back unchanged.
        /// </summary>
        public Boolean SaveCalendarItem(int pIntItemID, DateTime pDtStartDate, DateTime pDtEndDate, string pStrDescription)
        {
            cCalendarItem item = new cCalendarItem();

            if (pIntItemID == 0)
            { 
                // GetNextCalendarItemID does its own load of the file before the load below; with
                // stored IDs 2 and 9 the new item gets 10.
                item.ID = this.GetNextCalendarItemID();
            }
            else
            {
                item.ID = pIntItemID;
            }
            item.Description = pStrDescription;
            item.DateBegin = pDtStartDate;
            item.DateEnd = pDtEndDate;

            string strPath = string.Format(@"{0}\{1}\AppCalendar.xml", _strAppBasePath, cAppCts.AppDirectory.APP_DATAS);

            XmlDocument xDocDatas = new XmlDocument();
            xDocDatas.Load(strPath);

            if (xDocDatas != null && xDocDatas.HasChildNodes && xDocDatas.SelectSingleNode("root") != null)
            {
                XmlNode xRoot = xDocDatas.SelectSingleNode("root");
                XmlNode xItem = xDocDatas.CreateElement("item");
                // The XPath compares the id child's text with the decimal form of the ID as
                // strings; with no match the new element is appended instead.
                XmlNode xOldItem = xDocDatas.SelectSingleNode(string.Format("root/item[id='{0}']", item.ID));
                if (xOldItem != null)
                {
                    // The empty element is placed in the tree first and filled afterwards; it is
                    // the same node object, so the children added below end up in the document
                    // either way.
                    xRoot.ReplaceChild(xItem, xOldItem);
                }
                else
                {
                    xRoot.AppendChild(xItem);
                }

                XmlNode xID = xDocDatas.CreateElement("id");
                xID.InnerText = item.ID.ToString();
                xItem.AppendChild(xID);

                XmlNode xDescription = xDocDatas.CreateElement("description");
                xDescription.InnerText = item.Description;
                xItem.AppendChild(xDescription);

                XmlNode xStartEventDate = xDocDatas.CreateElement("eventStartDate");
                // ToUniversalTime treats a Local or Unspecified value as local time, and format r
                // gives RFC 1123 text in GMT, which GetCalendarDatas parses back.
                xStartEventDate.InnerText = item.DateBegin.ToUniversalTime().ToString("r");
                xItem.AppendChild(xStartEventDate);

                XmlNode xEndEventDate = xDocDatas.CreateElement("eventEndDate");
                xEndEventDate.InnerText = item.DateEnd.ToUniversalTime().ToString("r");
                xItem.AppendChild(xEndEventDate);

                XmlNode xColor = xDocDatas.CreateElement("eventBGColor");
                xColor.InnerText = "#ffffff";
                xItem.AppendChild(xColor);
            }
            xDocDatas.Save(strPath);

            return true;
        }

        /// <summary>
        /// Returns one more than the largest numeric id in the file, skipping items with no id or
        /// non-numeric text: IDs 3, 7 and abc give 8, and a file with no items gives 1.
        /// </summary>
        private int GetNextCalendarItemID()
        {
            int intMaxIDRef = 0;

            string strPath = string.Format(@"{0}\{1}\AppCalendar.xml", _strAppBasePath, cAppCts.AppDirectory.APP_DATAS);
            XmlDocument xDocDatas = new XmlDocument();
            xDocDatas.Load(strPath);

            if (xDocDatas != null && xDocDatas.HasChildNodes && xDocDatas.SelectNodes("root/item") != null)
            {
                XmlNodeList xListItem = xDocDatas.SelectNodes("root/item");
                if (xListItem != null && xListItem.Count > 0)
                {
                    foreach (XmlNode xItem in xListItem)
                    {
                        if (xItem.SelectSingleNode("id") != null)
                        {
                            string strID = xItem.SelectSingleNode("id").InnerText;
                            int intIDvalue = 0;

                            if (!string.IsNullOrEmpty(strID) && int.TryParse(strID, out intIDvalue))
                            {
                                if (intIDvalue > intMaxIDRef)
                                {
                                    intMaxIDRef = intIDvalue;
                                }
                            }
                        }
                    }
                }
            }
            return intMaxIDRef + 1;
        }
    }
}

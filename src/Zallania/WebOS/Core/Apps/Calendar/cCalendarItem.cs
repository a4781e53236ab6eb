/*
 * Holds one calendar entry, an ID, a description and begin and end times, with no validation of
 * any of them.
 */
using System;

namespace Zallania.WebOS.Core.Apps.Calendar
{
    public class cCalendarItem
    {
        /// <summary>
        /// Defaults are ID 0, an empty description and DateTime.MinValue for both dates;
        /// cCalendarService treats ID 0 as invalid when reading and as new when saving.
        /// </summary>
        private int _intID = 0;
        private string _strDescription = string.Empty;
        private DateTime _dtFrom = new DateTime();
        private DateTime _dtTo = new DateTime();
        
        public cCalendarItem()
        {
        }

        public int ID
        {
            get { return _intID; }
            set { _intID = value; }
        }

        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value; }
        }

        public DateTime DateBegin
        {
            get { return _dtFrom; }
            set { _dtFrom = value; }
        }

        public DateTime DateEnd
        {
            get { return _dtTo; }
            set { _dtTo = value; }
        }
    }
}

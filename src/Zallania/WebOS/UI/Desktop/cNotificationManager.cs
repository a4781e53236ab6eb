/*
 * Keeps the current user's notifications in one list stored in the page's session under the
 * NOTIFICATION_QUEUE key, so every manager built on a page of the same session works on the same
 * items. Each public method first re-reads that session entry, then changes the list in place and
 * writes it back. The private list field is used only while the session holds nothing yet. Without
 * a page, reads return the private list and writes do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

using Zallania.WebOS.Core.Cts;
using Zallania.WebOS.Core.System;
using System.Xml.XPath;

namespace Zallania.WebOS.UI.Desktop
{
    public class cNotificationManager
    {
        /// <summary>
        /// Starts empty. It is replaced by the session's list whenever one is found, and it becomes
        /// the first session list when none exists yet.
        /// </summary>
        private List<cNotificationItem> _lstNotification = new List<cNotificationItem>();

        private Page _container;

        public cNotificationManager(Page pContainer)
        {
            this._container = pContainer;
        }

        /// <summary>
        /// Get all notification for the current user
        /// </summary>
        /// <returns></returns>
        public List<cNotificationItem> GetAllNotifications()
        {
            if (this._container != null && this._container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] != null)
            {
                // The as cast gives null when the session value is of another type, and that null
                // is what gets returned.
                this._lstNotification = this._container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] as List<cNotificationItem>;
            }
            // When the session is empty, this instance's own list is returned, and it stays empty
            // unless AddNotification ran on this same instance.
            return this._lstNotification;
        }

        /// <summary>
        /// Adding a notification in the session
        /// </summary>
        /// <param name="pNotification"></param>
        public void AddNotification(cNotificationItem pNotification)
        {
            this.AddNotificationToSession(pNotification);
        }

        /// <summary>
        /// Declare the notification as read
        /// </summary>
        /// <param name="pNotification"></param>
        public void MarkNotificationAsRead(cNotificationItem pNotification)
        {
            if (this._container != null && this._container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] != null)
            {
                this._lstNotification = this._container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] as List<cNotificationItem>;
                if (this._lstNotification != null && this._lstNotification.Count > 0)
                {
                    foreach (cNotificationItem myNotificationItem in this._lstNotification)
                    {
                        // Every entry matching with == is flagged, not only the first one. An item
                        // that matches nothing changes no entry, but the list is still written
                        // back.
                        if (myNotificationItem == pNotification)
                        {
                            myNotificationItem.NotificationWasRead = true;
                        }
                    }
                }
                this._container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] = this._lstNotification;
            }
        }

        #region Local methods
        private void AddNotificationToSession(cNotificationItem pNotification)
        {
            if (this._container != null)
            {
                if (this._container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] != null)
                {
                    // Contains uses the item's equality, so adding the same item twice leaves a
                    // single copy in the queue.
                    this._lstNotification = this._container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] as List<cNotificationItem>;
                    //add it and store it
                    if (!this._lstNotification.Contains(pNotification))
                    {
                        this._lstNotification.Add(pNotification);
                    }
                    this._container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] = this._lstNotification;
                }
                else
                {
                    //add it and store it
                    if (!this._lstNotification.Contains(pNotification))
                    {
                        this._lstNotification.Add(pNotification);
                    }
                    // The instance's own list becomes the new session queue, so the first item
                    // added starts it.
                    this._container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] = this._lstNotification;
                }
            }
        }
        #endregion
    }
}

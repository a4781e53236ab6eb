using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Core.Cts;
using Core.UI.Desktop;

namespace Core.UI.Desktop
{
    /// <summary>
    /// Keeps notifications in session under NOTIFICATION_QUEUE. The field is this instance's own
    /// list, used until a session list exists.
    /// </summary>
    public class cNotificationManager
    {
        private Page _container = null;
        private List<cNotificationItem> _lstNotification = new List<cNotificationItem>();

        public cNotificationManager(Page pContainer)
        {
            _container = pContainer;
        }

        /// <summary>
        /// When the session holds something other than a List&lt;cNotificationItem&gt;, "as" yields
        /// null and null is returned. Without a page, the field's list is returned, which is empty
        /// on a new instance.
        /// </summary>
        public List<cNotificationItem> GetAllNotifications()
        {
            if (_container != null)
            {
                if (_container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] != null)
                {
                    _lstNotification = _container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] as List<cNotificationItem>;
                }
            }
            return _lstNotification;
        }

        public void AddNotification(cNotificationItem pNotification)
        {
            this.AddNotificationToSession(pNotification);
        }

        /// <summary>
        /// Does nothing when the session holds no list yet, and never adds the argument. Only
        /// entries equal to it under == are flagged.
        /// </summary>
        public void MarkNotificationAsRead(cNotificationItem pNotification)
        {
            if (_container != null)
            {
                if (_container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] != null)
                {
                    _lstNotification = _container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] as List<cNotificationItem>;

                    if (_lstNotification != null && _lstNotification.Count > 0)
                    {
                        foreach(cNotificationItem item in _lstNotification)
                        {
                            if (item == pNotification)
                            {
                                item.NotificationWasRead = true;
                            }
                        }
                    }
                    _container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] = _lstNotification;
                }
            }
        }

        /// <summary>
        /// The first add stores this instance's list in session. Every later manager on the same
        /// session then reads and grows that same list.
        /// </summary>
        private void AddNotificationToSession(cNotificationItem pNotification)
        {
            if (_container != null)
            {
                if (_container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] != null)
                {
                    _lstNotification = _container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] as List<cNotificationItem>;

                    // Contains keeps the same notification from being queued twice.
                    if (!_lstNotification.Contains(pNotification))
                    {
                        _lstNotification.Add(pNotification);
                    }
                    _container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] = _lstNotification;
                }
                else
                {
                    if (!_lstNotification.Contains(pNotification))
                    {
                        _lstNotification.Add(pNotification);
                    }
                    _container.Session[cAppCts.AppSession.NOTIFICATION_QUEUE] = _lstNotification;
                }
            }
        }
    }
}

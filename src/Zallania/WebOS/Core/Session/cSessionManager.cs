/*
 * Wraps the current request's ASP.NET session behind typed properties, each backed by a field and
 * an AppSession key from cAppCts. Getters prefer the session value and copy it into the field.
 * Setters always write the field, but the four page-location setters write the session only when
 * it holds no value yet, while the theme and user setters always overwrite it.
 * StorePagePropertiesInSession and StoreUserProfileValuesIntoSession fill these entries from a
 * page and from a profile, and two methods keep a per-session Hashtable of cAppInfo objects keyed
 * by AppID.
 */
using System;
using System.Web.UI;
using System.Configuration;
using System.Collections;

using Zallania.WebOS.Core.Apps;
using Zallania.WebOS.Core.Cts;

using Res = Zallania.WebOS.Core.Localisation.cResourceManager;

namespace Zallania.WebOS.Core.Session
{
    /// <summary>
    /// Session comes from the Page base class, which reads the session of the current HTTP context,
    /// so every member needs a request with session state available.
    /// </summary>
    public class cSessionManager : Page
    {
        #region Attributes

        /// <summary>
        /// These fields hold only the last value set or read and live as long as this instance,
        /// while the session entries outlast it.
        /// </summary>
        string _strServerMapPath = String.Empty;
        string _strPageRequestUrlScheme = String.Empty;
        string _strPageRequestUrlHost = String.Empty;
        string _strPageRequestApplicationPath = String.Empty;
        string _strPageTheme = String.Empty;
        string _strUserName = String.Empty;
        string _strUserUniqueID = String.Empty;
        string _strUserCulture = String.Empty;

        Hashtable _htbAppsInfos = new Hashtable();

        #endregion

        #region Properties

        /// <summary>
        /// Session variable has more priority than attribute.
        /// </summary>
        public String PageServerMapPath
        {
            get
            {
                if (Session[cAppCts.AppSession.PAGE_SERVER_MAPPATH] != null)
                {
                    // The session value wins and also overwrites the field, so a later read
                    // returns it even if the setter was called with something else.
                    _strServerMapPath = Session[cAppCts.AppSession.PAGE_SERVER_MAPPATH].ToString();
                }
                return _strServerMapPath;
            }
            set
            {
                // Write-once for the session: with 'C:\site' already stored, setting 'D:\other'
                // changes only the field, and the next get returns 'C:\site' again. The scheme,
                // host and application path setters follow the same rule.
                _strServerMapPath = value;
                //Do not overrid session value.
                if (Session[cAppCts.AppSession.PAGE_SERVER_MAPPATH] == null) Session[cAppCts.AppSession.PAGE_SERVER_MAPPATH] = _strServerMapPath;
            }
        }

        /// <summary>
        ///  Session variable has more priority than attribute.
        /// </summary>
        public String PageRequestUrlScheme
        {
            get
            {
                if (Session[cAppCts.AppSession.PAGE_REQUEST_URL_SCHEME] != null)
                {
                    _strPageRequestUrlScheme = Session[cAppCts.AppSession.PAGE_REQUEST_URL_SCHEME].ToString();
                }
                return _strPageRequestUrlScheme;
            }
            set
            {
                _strPageRequestUrlScheme = value;
                //Do not overrid session value.
                if (Session[cAppCts.AppSession.PAGE_REQUEST_URL_SCHEME] == null) Session[cAppCts.AppSession.PAGE_REQUEST_URL_SCHEME] = _strPageRequestUrlScheme;
            }
        }

        /// <summary>
        /// Session variable has more priority than attribute.
        /// </summary>
        public String PageRequestUrlHost
        {
            get
            {
                if (Session[cAppCts.AppSession.PAGE_REQUEST_URL_HOST] != null)
                {
                    _strPageRequestUrlHost = Session[cAppCts.AppSession.PAGE_REQUEST_URL_HOST].ToString();
                }
                return _strPageRequestUrlHost;
            }
            set
            {
                _strPageRequestUrlHost = value;
                //Do not overrid session value.
                if (Session[cAppCts.AppSession.PAGE_REQUEST_URL_HOST] == null) Session[cAppCts.AppSession.PAGE_REQUEST_URL_HOST] = _strPageRequestUrlHost;
            }
        }

        /// <summary>
        /// Session variable has more priority than attribute.
        /// </summary>
        public String PageRequestApplicationPath
        {
            get
            {
                if (Session[cAppCts.AppSession.PAGE_REQUEST_APPLICATION_PATH] != null)
                {
                    _strPageRequestApplicationPath = Session[cAppCts.AppSession.PAGE_REQUEST_APPLICATION_PATH].ToString();
                }
                return _strPageRequestApplicationPath;
            }
            set
            {
                _strPageRequestApplicationPath = value;
                //Do not overrid session value.
                if (Session[cAppCts.AppSession.PAGE_REQUEST_APPLICATION_PATH] == null) Session[cAppCts.AppSession.PAGE_REQUEST_APPLICATION_PATH] = _strPageRequestApplicationPath;
            }
        }

        /// <summary>
        /// Session variable has more priority than attribute.
        /// </summary>
        public String PageTheme
        {
            get
            {
                if (Session[cAppCts.AppSession.PAGE_THEME] != null)
                {
                    _strPageTheme = Session[cAppCts.AppSession.PAGE_THEME].ToString();
                }
                return _strPageTheme;
            }
            set
            {
                // Unlike the page-location properties, the theme is overwritten every time, so the
                // latest setter call wins.
                _strPageTheme = value;
                //Overrid session value.
                Session[cAppCts.AppSession.PAGE_THEME] = _strPageTheme;
            }
        }

        /// <summary>
        /// Session variable has more priority than attribute.
        /// </summary>
        public String UserName
        {
            get
            {
                if (Session[cAppCts.AppSession.USER_NAME] != null)
                {
                    _strUserName = Session[cAppCts.AppSession.USER_NAME].ToString();
                }
                return _strUserName;
            }
            set
            {
                _strUserName = value;
                //Overrid session value.
                Session[cAppCts.AppSession.USER_NAME] = _strUserName;
            }
        }

        /// <summary>
        /// Session variable has more priority than attribute.
        /// </summary>
        public String UserUniqueID
        {
            get
            {
                if (Session[cAppCts.AppSession.USER_UNIQUE_ID] != null)
                {
                    _strUserUniqueID = Session[cAppCts.AppSession.USER_UNIQUE_ID].ToString();
                }
                return _strUserUniqueID;
            }
            set
            {
                _strUserUniqueID = value;
                //Overrid session value.
                Session[cAppCts.AppSession.USER_UNIQUE_ID] = _strUserUniqueID;
            }
        }

        /// <summary>
        /// Session variable has more priority than attribute.
        /// </summary>
        public String UserCulture
        {
            get
            {
                //User culture code from session.
                if (Session[cAppCts.AppSession.USER_CULTURE] != null)
                {
                    _strUserCulture = Session[cAppCts.AppSession.USER_CULTURE].ToString();
                }
                return _strUserCulture;
            }
            set
            {
                // Always overwrites the session entry, so it also replaces a culture that
                // StoreUserProfileValuesIntoSession copied from the profile.
                _strUserCulture = value;
                //Overrid session value.
                Session[cAppCts.AppSession.USER_CULTURE] = _strUserCulture;
            }
        }

        #endregion

        #region Public Methods

        public void StorePagePropertiesInSession(Page pContainer)
        {
            if (pContainer != null)
            {
                // MapPath("~") gives the application root folder on disk. Every value goes through
                // the property setters, so the four location values are stored only if the session
                // lacks them, while the theme always replaces the stored one.
                this.PageServerMapPath = pContainer.Server.MapPath("~");
                this.PageRequestUrlScheme = pContainer.Page.Request.Url.Scheme;
                this.PageRequestUrlHost = pContainer.Page.Request.Url.Host;
                this.PageRequestApplicationPath = pContainer.Page.Request.ApplicationPath;
                this.PageTheme = pContainer.Theme;
            }
        }

        public void StoreUserProfileValuesIntoSession(String pStrProfileUserName, SettingsPropertyValueCollection pProfilePropertyValues)
        {
            // Nothing happens for an empty user name or for a null or empty collection.
            if (!String.IsNullOrEmpty(pStrProfileUserName) && pProfilePropertyValues != null && pProfilePropertyValues.Count > 0)
            {
                // The profile properties are looked up under the same names as the session keys
                // they feed.
                SettingsPropertyValue propUserCulture = pProfilePropertyValues[cAppCts.AppSession.USER_CULTURE];
                SettingsPropertyValue propUserID = pProfilePropertyValues[cAppCts.AppSession.USER_UNIQUE_ID];

                // Each entry is filled only when the session lacks it, so values set earlier in
                // the session, for example through the UserCulture setter, are not replaced by
                // profile values.
                if (Session[cAppCts.AppSession.USER_NAME] == null) Session[cAppCts.AppSession.USER_NAME] = pStrProfileUserName;
                if (Session[cAppCts.AppSession.USER_CULTURE] == null && propUserCulture.Name.Equals(cAppCts.AppSession.USER_CULTURE)) Session[cAppCts.AppSession.USER_CULTURE] = propUserCulture.PropertyValue;
                if (Session[cAppCts.AppSession.USER_UNIQUE_ID] == null && propUserID.Name.Equals(cAppCts.AppSession.USER_UNIQUE_ID)) Session[cAppCts.AppSession.USER_UNIQUE_ID] = propUserID.PropertyValue;
            }
        }

        /// <summary>
        /// Returns a hashtable that may contain alerady "loaded" app infos.
        /// </summary>
        /// <returns></returns>
        public Hashtable GetAppsInfosFromCache()
        {
            // The cache lives under a literal key that is not among the cAppCts.AppSession names;
            // a non-Hashtable value stored under it is treated as absent.
            if (Session["AppsInfos"] != null && Session["AppsInfos"] is Hashtable)
            {
                return Session["AppsInfos"] as Hashtable;
            }
            // This new table is not put into the session, so items added to it are lost;
            // StoreAppInfosInCache is what keeps entries.
            return new Hashtable();
        }

        /// <summary>
        /// Update the session hashtable with a new AppInfo
        /// </summary>
        /// <param name="pAppInfo"></param>
        public void StoreAppInfosInCache(cAppInfo pAppInfo)
        {
            Hashtable htbAppsInfosInCache = null;
            if (Session["AppsInfos"] != null && Session["AppsInfos"] is Hashtable)
            {
                htbAppsInfosInCache = Session["AppsInfos"] as Hashtable;
            }
            else
            {
                htbAppsInfosInCache = new Hashtable();
            }
            // An empty or null AppID skips the write, and in that case the table is not stored in
            // the session either.
            if (htbAppsInfosInCache != null && !String.IsNullOrEmpty(pAppInfo.AppID))
            {
                // The first entry stored wins: a later cAppInfo with the same AppID is ignored
                // rather than replacing it.
                if (!htbAppsInfosInCache.Contains(pAppInfo.AppID))
                {
                    htbAppsInfosInCache.Add(pAppInfo.AppID, pAppInfo);
                }
                // Stores the table on every call that gets this far. When the table came from the
                // session this writes back the same object, and on the first call it creates the
                // cache.
                Session["AppsInfos"] = htbAppsInfosInCache;
            }
        }

        #endregion
    }
}

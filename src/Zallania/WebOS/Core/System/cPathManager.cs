/*
 * Builds file-system paths, app-relative paths and absolute URLs to the application root, the apps
 * directory, per-app icons, the themes directory and the current theme's resource folders. Each
 * path comes from the request and server of the Page it is given, plus directory names from
 * cAppCts constants, and the page's Theme property selects the theme. The HTTP and ABSOLUTE forms
 * in the other methods build on getApplicationPath, which ends both forms with a separator so
 * names can be appended directly. Callers pick the form through cAppCts.PathType, and a form a
 * method does not handle gives null.
 */
using System;
using System.Web;
using System.Web.UI;
using Zallania.WebOS.Core.Cts;
using System.IO;

namespace Zallania.WebOS.Core.System
{
    public class cPathManager
    {
        /// <summary>
        /// Page used for request, server and theme lookups; it may be null, and the methods that
        /// check it then return null.
        /// </summary>
        private Page _container = null;

        public cPathManager(Page pContainer)
        {
            _container = pContainer;
        }

        /// <summary>
        /// Uses the handler of the current request; a handler that is not a Page gives null through
        /// the as cast, and a current HTTP context must exist.
        /// </summary>
        public cPathManager() : this(HttpContext.Current.Handler as Page)
        {
        }

        /// <summary>
        /// Return the application path. Should be used in place of literal paths to app directory.
        /// </summary>
        /// <param name="pPathType"></param>
        /// <returns></returns>
        public string getApplicationPath(cAppCts.PathType pPathType)
        {
            // Only HTTP, ABSOLUTE and RELATIVE are handled; other PathType values return null.
            // This method reads the page without checking _container.
            string retString = null;

            switch (pPathType)
            {
                case cAppCts.PathType.HTTP:
                    string strScheme = _container.Page.Request.Url.Scheme;
                    string strHost = _container.Page.Request.Url.Authority;
                    string strAppPath = _container.Page.Request.ApplicationPath.TrimEnd('/');
                    retString = string.Format("{0}://{1}{2}/", strScheme, strHost, strAppPath);
                    break;
                case cAppCts.PathType.ABSOLUTE:
                    // One backslash is appended to the mapped root so callers can concatenate
                    // directory names directly.
                    retString = _container.Page.Server.MapPath("~") + @"\";
                    break;
                case cAppCts.PathType.RELATIVE:
                    // Returned as is, unlike the HTTP form: / for a root application and no
                    // trailing slash otherwise.
                    retString = _container.Page.Request.ApplicationPath;
                    break;
            }

            return retString;
        }

        /// <summary>
        /// Return the path to application resources (icons, images, media, etc...).
        /// IMPORTANT : choice the app theme by keeping in synch the global variables in app.
        /// </summary>
        /// <param name="pStrAppName"></param>
        /// <param name="pResType"></param>
        /// <param name="pPathType"></param>
        /// <returns></returns>
        public string getAppResourcesPath(string pStrAppName, cAppCts.ResourcesType pResType, cAppCts.PathType pPathType)
        {
            string retString = null; //this is this full path of resource.
            string strResourcesFileName = null;

            if (_container != null)
            {
                // Only SMALL_ICONS and MEDIUM_ICONS name a file; any other type leaves the name
                // null, which string.Format writes as empty, so the path then ends at the icons
                // directory and a separator.
                switch (pResType)
                {
                    case cAppCts.ResourcesType.SMALL_ICONS:
                        // The file name joins App, the page theme and the size constant with dots:
                        // with theme Blue and a constant value S it is App.Blue.S.png, so each
                        // theme needs its own icon file.
                        strResourcesFileName = string.Format("{0}.{1}.{2}.png", "App", _container.Theme, cAppCts.AppResourcesDirectory.SMALL_ICONS);
                        break;
                    case cAppCts.ResourcesType.MEDIUM_ICONS:
                        strResourcesFileName = string.Format("{0}.{1}.{2}.png", "App", _container.Theme, cAppCts.AppResourcesDirectory.MEDIUM_ICONS);
                        break;
                }

                switch (pPathType)
                {
                    case cAppCts.PathType.HTTP:
                        // getApplicationPath(HTTP) already ends in a slash, so the apps directory
                        // follows it directly.
                        retString = string.Format("{0}{1}/{2}/{3}/{4}",
                                                  getApplicationPath(cAppCts.PathType.HTTP),
                                                  cAppCts.AppDirectory.DIRECTORY_APPS,
                                                  pStrAppName,
                                                  cAppCts.AppDirectory.DIRECTORY_INC_ICONS,
                                                  strResourcesFileName);
                        break;
                    case cAppCts.PathType.ABSOLUTE:
                        retString = string.Format("{0}{1}\\{2}\\{3}\\{4}",
                                                  getApplicationPath(cAppCts.PathType.ABSOLUTE),
                                                  cAppCts.AppDirectory.DIRECTORY_APPS,
                                                  pStrAppName,
                                                  cAppCts.AppDirectory.DIRECTORY_INC_ICONS.Replace("/", "\\"),
                                                  strResourcesFileName);
                        break;
                    case cAppCts.PathType.RELATIVE:
                        // The ~ form suits server controls that resolve app-relative URLs, as
                        // Image.ImageUrl does in cToolbarAppInstanceManager.
                        retString = string.Format("~/{0}/{1}/{2}/{3}",
                                                  cAppCts.AppDirectory.DIRECTORY_APPS,
                                                  pStrAppName,
                                                  cAppCts.AppDirectory.DIRECTORY_INC_ICONS,
                                                  strResourcesFileName);
                        break;
                    case cAppCts.PathType.RELATIVE_CLIENTSIDE:
                        // Same segments as the RELATIVE form with no ~/ prefix, so the result is
                        // not rooted at the application.
                        retString = string.Format("{0}/{1}/{2}/{3}",
                                                  cAppCts.AppDirectory.DIRECTORY_APPS,
                                                  pStrAppName,
                                                  cAppCts.AppDirectory.DIRECTORY_INC_ICONS,
                                                  strResourcesFileName);
                        break;
                }
            }

            return retString;
        }

        /// <summary>
        /// Return the path to app resources ROOT directory.
        /// </summary>
        /// <param name="pPathType"></param>
        /// <returns></returns>
        public string getAppsPath(cAppCts.PathType pPathType)
        {
            string retString = null; //this is this full path of resource.

            if (_container != null)
            {
                // Every form ends in a separator, so an app name can be appended directly; HTTP
                // gives the application URL, the apps directory and a slash.
                switch (pPathType)
                {
                    case cAppCts.PathType.HTTP:
                        retString = string.Format("{0}{1}/",
                                                  getApplicationPath(cAppCts.PathType.HTTP),
                                                  cAppCts.AppDirectory.DIRECTORY_APPS);
                        break;
                    case cAppCts.PathType.ABSOLUTE:
                        retString = string.Format("{0}{1}\\",
                                                  getApplicationPath(cAppCts.PathType.ABSOLUTE),
                                                  cAppCts.AppDirectory.DIRECTORY_APPS);
                        break;
                    case cAppCts.PathType.RELATIVE:
                        retString = string.Format("~/{0}/",
                                                  cAppCts.AppDirectory.DIRECTORY_APPS);
                        break;
                    case cAppCts.PathType.RELATIVE_CLIENTSIDE:
                        retString = string.Format("{0}/",
                                                  cAppCts.AppDirectory.DIRECTORY_APPS);
                        break;
                }
            }

            return retString;
        }

        /// <summary>
        /// Return the path of application themes directory.
        /// </summary>
        /// <param name="pPathType"></param>
        /// <returns></returns>
        public string GetThemePath(cAppCts.PathType pPathType)
        {
            string retString = null;

            // Only RELATIVE and ABSOLUTE are handled; HTTP and RELATIVE_CLIENTSIDE return null.
            // ABSOLUTE reads the page through getApplicationPath, so it needs a non-null page.
            if (pPathType == cAppCts.PathType.RELATIVE)
            {
                retString = string.Format("~/{0}/", cAppCts.AppDirectory.APP_THEMES);
            }
            else if (pPathType == cAppCts.PathType.ABSOLUTE)
            {
                // Path.Combine joins onto the backslash-ended root without doubling it, and the
                // result has no trailing separator, unlike the RELATIVE form; cThemeManager
                // therefore adds its own backslash before a theme name.
                retString = global::System.IO.Path.Combine(this.getApplicationPath(pPathType), cAppCts.AppDirectory.APP_THEMES);
            }

            return retString;
        }

        /// <summary>
        /// Return the path to the current theme resources directory for the given resources type.
        /// </summary>
        /// <param name="pResType">cAppCts.ResourcesType</param>
        /// <param name="pPathType">cAppCts.PathType</param>
        /// <returns></returns>
        public string getCurrentThemeResourcesPath(cAppCts.ResourcesType pResType, cAppCts.PathType pPathType)
        {
            string retString = null;
            string strResourcesSubPath = null;

            if (_container != null)
            {
                // The asterisk marks separators in nested sub-paths so each path type below can
                // put / or \ in their place; IMAGES and SOUNDS are single segments with no
                // asterisk.
                switch (pResType)
                {
                    case cAppCts.ResourcesType.IMAGES :
                        strResourcesSubPath = cAppCts.AppResourcesDirectory.IMAGES;
                        break;
                    case cAppCts.ResourcesType.SMALL_ICONS :
                        strResourcesSubPath = string.Format("{0}*{1}*{2}",
                                                            cAppCts.AppResourcesDirectory.IMAGES,
                                                            cAppCts.AppResourcesDirectory.ICONS,
                                                            cAppCts.AppResourcesDirectory.SMALL_ICONS);
                        break;
                    case cAppCts.ResourcesType.MEDIUM_ICONS :
                        strResourcesSubPath = string.Format("{0}*{1}*{2}",
                                                            cAppCts.AppResourcesDirectory.IMAGES,
                                                            cAppCts.AppResourcesDirectory.ICONS,
                                                            cAppCts.AppResourcesDirectory.MEDIUM_ICONS);
                        break;
                    case cAppCts.ResourcesType.LARGE_ICONS :
                        strResourcesSubPath = string.Format("{0}*{1}*{2}",
                                                            cAppCts.AppResourcesDirectory.IMAGES,
                                                            cAppCts.AppResourcesDirectory.ICONS,
                                                            cAppCts.AppResourcesDirectory.LARGE_ICONS);
                        break;
                    case cAppCts.ResourcesType.SOUNDS :
                        strResourcesSubPath = cAppCts.AppResourcesDirectory.SOUNDS;
                        break;
                }

                switch (pPathType)
                {
                    case cAppCts.PathType.HTTP:
                        // With page theme Blue and SMALL_ICONS, the HTTP form is the application
                        // URL, the themes directory, Blue, then the images, icons and small-icons
                        // directories joined by slashes, ending in a slash.
                        retString = string.Format("{0}{1}/{2}/{3}/",
                                                  getApplicationPath(cAppCts.PathType.HTTP),
                                                  cAppCts.AppDirectory.APP_THEMES,
                                                  _container.Theme,
                                                  strResourcesSubPath.Replace("*", "/"));
                        break;
                    case cAppCts.PathType.ABSOLUTE:
                        // The ABSOLUTE form uses backslashes throughout and also ends in one, so a
                        // file name can be appended directly.
                        retString = string.Format("{0}{1}\\{2}\\{3}\\",
                                                  getApplicationPath(cAppCts.PathType.ABSOLUTE),
                                                  cAppCts.AppDirectory.APP_THEMES,
                                                  _container.Theme,
                                                  strResourcesSubPath.Replace("*", @"\"));
                        break;
                    case cAppCts.PathType.RELATIVE:
                        retString = string.Format("~/{0}/{1}/{2}/",
                                                  cAppCts.AppDirectory.APP_THEMES,
                                                  _container.Theme,
                                                  strResourcesSubPath.Replace("*", @"/"));
                        break;
                    case cAppCts.PathType.RELATIVE_CLIENTSIDE:
                        retString = string.Format("{0}/{1}/{2}/",
                                                  cAppCts.AppDirectory.APP_THEMES,
                                                  _container.Theme,
                                                  strResourcesSubPath.Replace("*", @"/"));
                        break;
                }
            }

            return retString;
        }
    }
}

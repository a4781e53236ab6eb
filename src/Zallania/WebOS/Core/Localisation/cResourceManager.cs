using System;
using System.Globalization;
using System.Resources;

using Zallania.WebOS.Core.Cts;
using Zallania.WebOS.Core.Profil;
using Zallania.WebOS.Core.System;
using Zallania.WebOS.Core.Utils;

namespace Zallania.WebOS.Core.Localisation
{
    /// <summary>
    /// Static lookup over one file-based resource set named "Zallania.WebOS.Core.Resources", shared
    /// by every caller for the life of the process.
    /// </summary>
    public class cResourceManager
    {
        static ResourceManager _RM = null;
        //Path for specific resource file.
        static string _strResFilePath;
        /// <summary>
        /// The path of specific resource file.
        /// </summary>
        public static string strResFilePath
        {
            get { return _strResFilePath; }
            // Read only when the manager is first created, so setting it after a successful load
            // has no effect.
            set { _strResFilePath = value; }
        }

        /// <summary>
        /// Load the specified resource file.
        /// </summary>
        static void LoadResources()
        {
            // Created on first use; if creation throws, _RM stays null and the next call tries
            // again.
            if (_RM == null)
            {
                try
                {
                    String strResourceFileName = "Zallania.WebOS.Core.Resources";
                    _RM = ResourceManager.CreateFileBasedResourceManager(strResourceFileName, _strResFilePath, null);
                    // Drops cached resource sets; they are reloaded on the next GetString.
                    _RM.ReleaseAllResources();
                }
                catch
                {
                    //Do nothing
                }
            }
        }
        /// <summary>
        /// Return the value associated to the reference key.
        /// </summary>
        /// <param name="pStrKey">The reference key.</param>
        /// <returns>The value associated to the reference key.</returns>
        public static String getString(String pStrKey)
        {
            //Checks input parameters.
            if (String.IsNullOrEmpty(pStrKey)) return String.Empty;
            //Load specified resource file.
            LoadResources();
            //Let's get the ressource value.
            String strValueKey = (_RM == null) ? null : _RM.GetString(pStrKey);
            // A missing or empty value falls back to the key itself, so callers always get text to
            // display.
            if (!String.IsNullOrEmpty(strValueKey)) return strValueKey;
            return pStrKey;
        }

        /// <summary>
        /// Return the value associated to the reference key and the specified culture.
        /// </summary>
        /// <param name="pStrKey">The reference key.</param>
        /// <param name="pStrCultureCode">The culture code (format : EN-us or en-US).</param>
        /// <returns>The value associated to the reference key and the specified culture.</returns>
        public static String getString(String pStrKey, String pStrCultureCode)
        {
            //Verify input argument values.
            if (String.IsNullOrEmpty(pStrKey) || String.IsNullOrEmpty(pStrCultureCode)) return null;
            //Adjust culture format if needed.
            if (pStrCultureCode.Length == 2)
            {
                // A two-letter code becomes a specific culture: "en" or "EN" gives "en-US", and
                // "fr" gives "fr-FR".
                if (pStrCultureCode.ToUpper().Equals("EN"))
                {
                    pStrCultureCode = String.Format("{0}-{1}", pStrCultureCode.ToLower(), "US");
                }
                else
                {
                    pStrCultureCode = CultureInfo.CreateSpecificCulture(pStrCultureCode).Name;
                }
            }
            //Instanciate culture using given culture code.
            CultureInfo ui = new CultureInfo(pStrCultureCode);
            // Unlike the one-argument overload, this one returns null rather than the key when
            // input is empty or no value is found.
            if (ui != null)
            {
                //Load resource file.
                LoadResources();
                //Return string resource corresponding to the ressource key and specified culture code.
                return (_RM == null) ? null : _RM.GetString(pStrKey, ui);
            }
            return null;
        }
    }
}

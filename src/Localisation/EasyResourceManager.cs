/*
 * Looks up localised strings through one file-based ResourceManager. The manager is held in static
 * state and created lazily from the folder in strResFilePath. Both getString overloads call
 * LoadResources before reading, so the folder must be assigned before the first successful load.
 * Once the manager exists it is kept, and later changes to the path are ignored.
 */
using System;
using System.Globalization ;
using System.Resources ;

namespace Localisation
{
    /// <summary>
    /// Summary description for EasyResourceManager.
    /// </summary>
    public class EasyResourceManager
    {
        private static ResourceManager _RM = null ;
        private static string _strResFilePath = null;

        public static string strResFilePath
        {
            get { return _strResFilePath; }
            set { _strResFilePath = value; }
        }
			
        /// <summary>
        /// Creates the manager only while none exists; any exception is swallowed and leaves _RM
        /// null, so each later lookup tries again.
        /// </summary>
        private static void LoadResources() 
        {
            if( EasyResourceManager._RM == null )
            {
                try
                {
                    string strResFile = "Zallania.WebOS.Core.Resources";
                    _RM = ResourceManager.CreateFileBasedResourceManager(strResFile, _strResFilePath, null);
                    _RM.ReleaseAllResources();
               }
                catch
                {
                    ;
                }
            }
        }


        /// <summary>
        /// Returns an empty string for a null or empty key, otherwise the resource text, falling
        /// back to the key itself when the manager is missing or the entry is empty.
        /// </summary>
        public static string getString ( string pStrName )
        {
            bool bBoolError = string.IsNullOrEmpty(pStrName);
            if(bBoolError) return string.Empty ;
            
            // Load resources if needed
            LoadResources();
            
            string strResourceString = ( _RM == null ) ? null : _RM.GetString ( pStrName ) ;
            bBoolError = string.IsNullOrEmpty(strResourceString);
            if(!bBoolError) return strResourceString ;
            
            return pStrName ; // no change !
        }


        /// <summary>
        /// Unlike the one-argument overload, returns null instead of the key on bad input or when
        /// no manager could be loaded.
        /// </summary>
        public static string getString ( string pStrName, string pStrCultureCode )
        {
            bool bBoolError = string.IsNullOrEmpty(pStrName) || string.IsNullOrEmpty(pStrCultureCode);
            if(bBoolError) return null ;
            
            // Two-letter codes become specific cultures: "en" in any case becomes "en-US", and
            // others go through CreateSpecificCulture, so "fr" yields "fr-FR".
            if(pStrCultureCode.Length == 2) // Manage 2-Letters Code
            {
                if( pStrCultureCode.ToUpper().Equals("EN") )
                {
                    pStrCultureCode = string.Format("{0}-{1}", pStrCultureCode.ToLower(), "US" ) ;
                }
                else
                {
                    pStrCultureCode = CultureInfo.CreateSpecificCulture(pStrCultureCode).Name; 
                }
            } 
            
            CultureInfo CI = new CultureInfo ( pStrCultureCode ) ;
            if( CI != null  )
            {
                // Load resources if needed
                LoadResources();
                                
                return ( _RM == null ) ? null : _RM.GetString ( pStrName, CI ) ;
            }
            
            return null ; 
        }
				
    }
}

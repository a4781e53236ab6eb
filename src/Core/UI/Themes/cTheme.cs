/*
 * Holds descriptive data for one theme: a display name, a code, and the author's name, e-mail and
 * site, all as plain strings that can be read and replaced freely.
 */
using System.Security.Permissions;

namespace Core.UI.Themes
{
	/// <summary>
	/// Summary description for cTheme.
	/// </summary>
	public class cTheme
	{
		/// <summary>
		/// Every field starts as an empty string rather than null, so a freshly constructed theme
		/// returns empty text from each property until a value is set.
		/// </summary>
		private string _strThemeName = string.Empty ;
		private string _strThemeCode = string.Empty ;
		private string _strThemeAuthor = string.Empty;
		private string _strThemeAuthorEmail = string.Empty;
		private string _strThemeAuthorSite = string.Empty ;

        public string ThemeName
		{
			get{ return _strThemeName ; }
			set{ _strThemeName = value ; }
		}

		public string ThemeCode
		{
			get{ return _strThemeCode ; }
			set{ _strThemeCode = value ; }
		}


        public string ThemeAuthor
        {
            get { return _strThemeAuthor; }
            set { _strThemeAuthor = value; }
        }

        public string ThemeAuthorEmail
        {
            get { return _strThemeAuthorEmail; }
            set { _strThemeAuthorEmail = value; }
        }

        public string ThemeAuthorSite
        {
            get { return _strThemeAuthorSite; }
            set { _strThemeAuthorSite = value; }
        }	


		public cTheme()
		{
		}
	}
}

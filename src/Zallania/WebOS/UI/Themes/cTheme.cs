/*
 * Holds a theme's descriptive data, namely its name, code and author details, as plain get/set
 * properties with no logic.
 */
namespace Zallania.WebOS.UI.Themes
{
    public class cTheme
    {
        /// <summary>
        /// Every field starts as an empty string rather than null, so an unset property reads as
        /// empty.
        /// </summary>
        private string _strThemeName = string.Empty;
        private string _strThemeCode = string.Empty;
        private string _strThemeAuthor = string.Empty;
        private string _strThemeAuthorEmail = string.Empty;
        private string _strThemeAuthorSite = string.Empty;

        public cTheme()
        { 
        
        }

        public string ThemeName
        {
            get { return this._strThemeName; }
            set { this._strThemeName = value; }
        }

        public string ThemeCode
        {
            get { return this._strThemeCode; }
            set { this._strThemeCode = value; }
        }

        public string ThemeAuthor
        {
            get { return this._strThemeAuthor; }
            set { this._strThemeAuthor = value; }
        }

        public string ThemeAuthorEmail
        {
            get { return this._strThemeAuthorEmail; }
            set { this._strThemeAuthorEmail = value; }
        }

        public string ThemeAuthorSite
        {
            get { return this._strThemeAuthorSite; }
            set { this._strThemeAuthorSite = value; }
        }
    }
}

/*
 * Holds one culture as four strings, a code and a sub-code plus a display name for each, set
 * together by the constructor and changeable through the properties.
 */
using System;

namespace Zallania.WebOS.Core.Localisation
{
    public class cCulture
    {
        #region Attributes

        private string _strCode = String.Empty;
        private string _strSubCode = String.Empty;
        private string _strCodeName = String.Empty;
        private string _strSubCodeName = String.Empty;

        #endregion

        /// <summary>
        /// Values are stored as passed, with no null or format check; cCultureManager passes
        /// upper-case codes and lower-case sub-codes such as 'EN' and 'us'.
        /// </summary>
        public cCulture(string pStrCode, string pStrSubCode, string pStrCodeName, string pStrSubCodeName)
        {
            _strCode = pStrCode;
            _strSubCode = pStrSubCode;
            _strCodeName = pStrCodeName;
            _strSubCodeName = pStrSubCodeName;
        }

        #region Properties

        public string Code
        {
            get { return _strCode; }
            set { _strCode = value; }
        }

        public string SubCode
        {
            get { return _strSubCode; }
            set { _strSubCode = value; }
        }

        public string CodeName
        {
            get { return _strCodeName; }
            set { _strCodeName = value; }
        }

        public string SubCodeName
        {
            get { return _strSubCodeName; }
            set { _strSubCodeName = value; }
        }

        #endregion
    }
}

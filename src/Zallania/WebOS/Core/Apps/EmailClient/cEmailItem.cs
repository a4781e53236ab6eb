/*
 * Holds the data of one retrieved email: subject, body, sender, recipients, date and an HTML flag.
 * The string fields start empty, so a header that cEmailService skips still reads as "" and not
 * null.
 */
namespace Zallania.WebOS.Core.Apps.EmailClient
{
    using global::System;

    /// <summary>
    /// Email item.
    /// </summary>
    public class cEmailItem
    {
        #region ATTRIBUTS
        private string _strTitle = string.Empty;
        
        private string _strContent = string.Empty;

        private string _strFromAddress = string.Empty;

        private string _strToAddress = string.Empty;
        
        /// <summary>
        /// Defaults to DateTime.MinValue. GetEmails leaves it there when the message date is
        /// missing or cannot be parsed.
        /// </summary>
        private DateTime _dtDate = new DateTime();
            
        /// <summary>
        /// Set to true only when the message content type is text/html. toXmlDocument writes it as
        /// "True" or "False".
        /// </summary>
        private bool _booIsHtml;
        #endregion

        #region PROPS
        
        /// <summary>
        /// Email subject.
        /// </summary>
        public string Title
        {
            get { return this._strTitle; }
            set { this._strTitle = value; }
        }

        /// <summary>
        /// Email content.
        /// </summary>
        public string Content
        {
            get { return this._strContent; }
            set { this._strContent = value; }
        }

        /// <summary>
        /// Email from address.
        /// </summary>
        public string FromAddress
        {
            get { return this._strFromAddress; }
            set { this._strFromAddress = value; }
        }

        /// <summary>
        /// Email to address.
        /// </summary>
        public string ToAddress
        {
            get { return this._strToAddress; }
            set { this._strToAddress = value; }
        }

        /// <summary>
        /// Email date.
        /// </summary>
        public DateTime Date
        {
            get { return this._dtDate; }
            set { this._dtDate = value; }
        }

        /// <summary>
        /// Email is html ?
        /// </summary>
        public bool IsHtml
        {
            get { return this._booIsHtml; }
            set { this._booIsHtml = value; }
        }
        #endregion

        #region CONSTRUCTOR
        public cEmailItem()
        {

        }
        #endregion
    }
}

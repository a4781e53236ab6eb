/*
 * Extends cDialog with read-only app details for an about box: version, author name, email and
 * website. Each getter creates a new cAppManager and looks up the app by DialogRelatedAppID. That
 * ID must be set before any read, and every read repeats the lookup.
 */
using System;
using Zallania.WebOS.Core.Apps;
using Zallania.WebOS.UI.Window;

namespace Zallania.WebOS.UI.UI.Window
{
    public class cAboutDialog : cDialog
    {
        private String _strAboutDialogVersion = String.Empty;

        public String AboutDialogVersion
        {
            get { return new cAppManager().GetAppInfos(DialogRelatedAppID).AppVersion; }
        }

        private String _strAboutDialogAuthorName = String.Empty;

        public String AboutDialogAuthorName
        {
            get { return new cAppManager().GetAppInfos(DialogRelatedAppID).AppAuthorName; }
        }

        private String _strAboutDialogAuthorEmail = String.Empty;

        public String AboutDialogAuthorEmail
        {
            get { return new cAppManager().GetAppInfos(DialogRelatedAppID).AppAuthorEmail; }
        }

        private String _strAboutDialogAuthorWebsite = String.Empty;

        public String AboutDialogAuthorWebsite
        {
            get { return new cAppManager().GetAppInfos(DialogRelatedAppID).AppAuthorWebsite; }
        }

    }

}

/*
 * Builds a DataTable named Emails, with icon and title columns, that lists messages from a POP
 * mailbox whose server, user and password are fixed at construction. GetEmails starts the table
 * with one fixed row; only when all three settings are non-empty does it log in, walk the messages
 * and log out in a finally block.
 */
using System;
using System.Web;
using System.Data;
using Core.Apps.EmailClient;

namespace Core.Apps.EmailClient
{
    public class cEmailService
    {
        private string _strPopServer = null;
        private string _strPopUser = null;
        private string _strPopPassword = null;


        public cEmailService(string pStrPopServer, string pStrPopUser, string pStrPopPassword)
        {
            _strPopServer = pStrPopServer;
            _strPopUser = pStrPopUser;
            _strPopPassword = pStrPopPassword;
        }

        /// <summary>
        /// Without complete settings the result holds just the fixed first row; with them, one more
        /// row follows for each message that has a non-empty sender.
        /// </summary>
        public DataTable GetEmails()
        {
            DataTable dt = new DataTable();
            dt.TableName = "Emails";
            dt.Columns.Add("icon");
            dt.Columns.Add("title");

            DataRow dr = dt.NewRow();
            dr["icon"] = "aaa.gif";
            dr["title"] = "pppppppppppp";
            dt.Rows.Add(dr);
            if (!string.IsNullOrEmpty(_strPopServer) && !string.IsNullOrEmpty(_strPopUser) && !string.IsNullOrEmpty(_strPopPassword))
            {
                qqMail.qqPop pop = new qqMail.qqPop();
                pop.PopServer = _strPopServer;
                pop.PopUser = _strPopUser;
                pop.PopPass = _strPopPassword;

                // Login sits outside the try block, so logout runs only after Login has returned.
                pop.Login();
                try
                {
                int maxnr = pop.MaxMsgNr;
                // Messages are read from the highest number down to 1, so rows come in that order;
                // a MaxMsgNr of 0 adds no rows.
                for (int nr = maxnr; nr > 0; nr--)
                {
                    qqMail.MailMessage msg = new qqMail.MailMessage();
                    msg = pop.PraseMsg(nr);
                    if (msg != null)
                    {
                        string from = msg.From;
                        string subject = msg.Subject;
                        string textboy = msg.TextBody;
                        string htmlbody = msg.HtmlBody;
                        string c = msg.ContentType;
                        if (!string.IsNullOrEmpty(from))
                        {
                            DataRow drMsg = dt.NewRow();
                            drMsg["icon"] = "aaa.gif";
                            // A null subject leaves the title cell as DBNull rather than an empty
                            // string.
                            if (subject != null)
                            {
                                drMsg["title"] = subject;
                            }
                            dt.Rows.Add(drMsg);
                        }

                        if (msg.HasAttachment)
                        {
                            int icount = 0;
                            while (icount < msg.AttachmentList.Count)
                            {
                                icount++;
                            }
                        }
                    }
                }
                }
                finally
                {
                    pop.logout();
                }
            }
            return dt;
        }
    }
}

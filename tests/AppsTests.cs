/*
 * Drives the calendar and e-mail windows through a Browser bound to the shared site fixture and
 * checks the HTML they render, then calls cEmailService directly against the fixture's POP port
 * and exports e-mail items to XML. Each window test opens its window with a Desktop command, posts
 * form fields as name/value pairs, and reads table cells or status-bar scripts from the page that
 * comes back. The "site" collection makes these tests share one SiteFixture with the other site
 * tests, and xUnit runs the tests of one collection one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Zallania.WebOS.Core.Apps.EmailClient;

namespace Zallania.WebOS.Tests
{
    /// <summary>The calendar and e-mail windows and the rules they rest on (the XML export).</summary>
    [Collection("site")]
    public class AppsTests
    {
        /// <summary>
        /// Given by xUnit through the constructor; it holds the started site, including the port of
        /// its POP server.
        /// </summary>
        private readonly SiteFixture _site;

        public AppsTests(SiteFixture site) { _site = site; }

        /// <summary>
        /// Keeps the text of each td that holds no tag, in page order, so a cell with markup inside
        /// is skipped and the arrays compared below hold only plain-text cells.
        /// </summary>
        private static string[] Cells(Browser browser)
        {
            return Regex.Matches(browser.Html, "<td>([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void CalendarListsARangeAndAddsAnEventWithTheNextId()
        {
            var browser = new Browser(_site).Get().Desktop("RegisterWindow[AppCalendar]");
            // The two empty strings are the postback's event target and argument; the pairs after
            // them are form fields, and the Show button's value is what makes its click handler
            // run.
            browser.PostBack("", "", "DateFrom", "2026-12-01", "DateTo", "2026-12-20", "Show", "Show");
            // kept as 09:00 GMT, shown in the server's time
            Assert.Equal(new[] { "1", "Team meeting", "2026-12-15 10:00", "2026-12-15 11:00" }, Cells(browser));

            // No id is posted, so the window saves a new event.
            browser.PostBack("", "", "Description", "Dinner", "EventStart", "2026-12-24 19:00", "EventEnd", "2026-12-24 23:00", "Add", "Add");
            Assert.Contains("setWindowStatusBarText('Event added: Dinner'", browser.Html);
            browser.PostBack("", "", "DateFrom", "2026-12-20", "DateTo", "2026-12-31", "Show", "Show");
            // The id is one more than the highest id in the site's calendar data, the same rule
            // CalendarServiceTests checks with its own file.
            Assert.Equal(new[] { "3", "Dinner", "2026-12-24 19:00", "2026-12-24 23:00" }, Cells(browser));

            // An empty description and a start that is not a date are refused on the status bar,
            // while the page itself is still rendered.
            browser.PostBack("", "", "Description", "", "EventStart", "soon", "EventEnd", "", "Add", "Add");
            Assert.Contains("setWindowStatusBarText('Give a description, a start and an end (yyyy-mm-dd hh:mm)'", browser.Html);
        }

        [Fact]
        public void EmailClientConnectsCountsReadsAndDisconnects()
        {
            var browser = new Browser(_site).Get().Desktop("RegisterWindow[AppEmailClient]");
            Assert.Contains("<option value=\"0\">Local</option>", browser.Html);
            // Server 0 is the Local entry listed above; its mailbox holds three messages.
            browser.PostBack("", "", "Servers", "0", "Connect", "Connect");
            Assert.Contains(">Connected ! 3 message(s)</span>", browser.Html);
            // Number is 1-based, so this reads the second message.
            browser.PostBack("", "", "Servers", "0", "Number", "2", "Read", "Read");
            Assert.Contains("<p>Subject: Meeting on Friday</p>", browser.Html);
            // Header text reaches the page HTML-encoded, so the quotes and angle brackets appear
            // as entities.
            Assert.Contains("<p>From: &quot;Bob Durand&quot; &lt;bob@example.net&gt;</p>", browser.Html);
            Assert.Contains("can we meet on Friday", browser.Html);
            browser.PostBack("", "", "Servers", "0", "Disconnect", "Disconnect");
            Assert.Contains(">Disconnected...</span>", browser.Html);
        }

        [Fact]
        public void EmailClientShowsTheServersRefusal()
        {
            var browser = new Browser(_site).Get().Desktop("RegisterWindow[AppEmailClient]");
            // Server 1 refuses the login; the request still succeeds and the refusal appears in
            // the status label.
            browser.PostBack("", "", "Servers", "1", "Connect", "Connect");
            Assert.Equal(System.Net.HttpStatusCode.OK, browser.Status);
            Assert.Contains(">Authentication failed.</span>", browser.Html);
        }

        [Fact]
        public void EmailServiceReturnsNoMessagePastTheLastAndWhenNotConnected()
        {
            // Built directly, without the page, and not connected yet.
            var service = new cEmailService("127.0.0.1", _site.PopPort, false, "webos", "webos");
            string message = null;
            // Before connecting, reading gives an empty list and counting gives -1.
            Assert.Empty(service.GetEmails(ref message, 1));
            Assert.Equal(-1, service.GetEmailsCount(ref message));
            Assert.Equal("Connected !", service.pop3Connect());
            // A second connect only reports the open connection.
            Assert.Equal("You are already connected !", service.pop3Connect());
            Assert.Equal(3, service.GetEmailsCount(ref message));
            Assert.Equal("Welcome to Zallania", service.GetEmails(ref message, 1).Single().Title);
            // Message 4 is past the last of the three, which gives an empty list and no error.
            Assert.Empty(service.GetEmails(ref message, 4));
            Assert.Equal("Disconnected...", service.pop3Disconnect());
            // A second disconnect, with no open connection, reports failure.
            Assert.Equal("Failed to disconnect...", service.pop3Disconnect());
            // An empty password is refused with this text.
            Assert.Equal("Missing infos", new cEmailService("127.0.0.1", _site.PopPort, false, "webos", "").pop3Connect());
        }

        [Fact]
        public void EmailsExportToXml()
        {
            var email = new cEmailItem { FromAddress = "alice@example.org", ToAddress = "webos@localhost", Title = "Hello", Content = "<b>Hi</b>", IsHtml = true, Date = new DateTime(2026, 12, 11, 9, 30, 0) };
            // The port and login are never used, since nothing connects: the export works from the
            // list alone.
            var xml = new cEmailService("127.0.0.1", 1, false, "a", "b").toXmlDocument(new List<cEmailItem> { email });
            // Each field becomes one element under root/email, and the flag is written as True.
            Assert.Equal(new[] { "alice@example.org", "webos@localhost", "Hello", "<b>Hi</b>", "True" },
                new[] { "from", "to", "title", "content", "isHtml" }.Select(n => xml.SelectSingleNode("root/email/" + n).InnerText));
            // Only the month/day/year part of the date is checked; the time part is left unpinned.
            Assert.Contains("12/11/2026", xml.SelectSingleNode("root/email/date").InnerText);
        }
    }
}

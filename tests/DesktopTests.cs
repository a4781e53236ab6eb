/*
 * End-to-end tests of the desktop page. Each Browser starts a visitor session with Get, then posts
 * desktop commands such as RegisterWindow[...], UnregisterWindow[...], RegisterDialog[...],
 * WriteWindowProfile[...] and WriteIconProfile[...] through Desktop. The tests then check the
 * returned HTML, the HTTP status and the files the site writes under its folder. The commands are
 * the same strings the rendered icons and menus pass to postDesktop, so a chain of Desktop calls
 * replays a user's clicks in order, and each later request sees the windows the earlier ones left
 * open. The tests share the started site through the "site" collection, so they compare against
 * the state before they ran rather than assuming global counts.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Zallania.WebOS.Tests
{
    /// <summary>The desktop, driven by HTTP as a browser drives it.</summary>
    [Collection("site")]
    public class DesktopTests
    {
        private readonly SiteFixture _site;

        public DesktopTests(SiteFixture site) { _site = site; }

        /// <summary>
        /// Each call starts a new visitor, and that first request creates a user.
        /// </summary>
        private Browser NewVisitor() { return new Browser(_site).Get(); }

        [Fact]
        public void NewVisitorGetsAUserAndTheDesktopShortcuts()
        {
            string users = Path.Combine(_site.SiteFolder, "UserData");
            // Only the folders added by this test are counted, since other tests of the shared
            // site create users too.
            var before = Directory.GetDirectories(users).Select(Path.GetFileName).ToList();
            var first = NewVisitor();
            NewVisitor();
            var created = Directory.GetDirectories(users).Select(Path.GetFileName).Except(before).OrderBy(id => id).ToList();

            Assert.Equal(2, created.Count);
            // User ids are numbers, each new one one more than the one before.
            Assert.Equal(int.Parse(created[0]) + 1, int.Parse(created[1]));
            // Every new user folder holds exactly these five subfolders.
            Assert.All(created, id => Assert.Equal(new[] { "Files", "Settings", "Temp", "Thumbs", "Trash" },
                Directory.GetDirectories(Path.Combine(users, id)).Select(Path.GetFileName).OrderBy(d => d)));
            Assert.Contains("id=\"icon_AppCalendar\"", first.Html);
            // A desktop shortcut posts RegisterWindow with the app id and shows the app's 32x32
            // icon and its resource title.
            Assert.Contains("onclick=\"postDesktop('RegisterWindow[AppEmailClient]')\"><img src=\"/Apps/AppEmailClient/inc/icons/App.WinXP.32x32.png\" alt=\"\" /><span>E-mail</span>", first.Html);
        }

        [Fact]
        public void StartMenuHasQuickSystemAndProgramItems()
        {
            string html = NewVisitor().Html;
            // Quick items use the 32x32 icon with a site-rooted path. The program list at 386 uses
            // the 16x16 icon with a relative path.
            Assert.Contains("<li class=\"menu-item\" onclick=\"postDesktop('RegisterWindow[AppCalendar]')\"><img src=\"/Apps/AppCalendar/inc/icons/App.WinXP.32x32.png\" alt=\"\" />Calendar</li>", html);
            Assert.Contains("onclick=\"toggleElement('menuProgramsList')\"><img src=\"/App_Themes/WinXP/images/programs.png\" alt=\"\" />Programs</li>", html);
            Assert.Contains("<ul id=\"menuProgramsList\" style=\"display:none\">", html);
            Assert.Contains("<img id=\"AppEmailClient\" border=\"0\" style=\"vertical-align:middle;padding-right:3px\" src=\"Apps/AppEmailClient/inc/icons/App.WinXP.16x16.png\"></img>E-mail</li>", html);
            Assert.Contains("<ul id=\"menuSettingsList\"", html);
        }

        [Fact]
        public void OpenedWindowShowsItsFrameAndTakesParameters()
        {
            // Window parameters follow the app id in parentheses, separated by commas; here they
            // give the date range the calendar shows.
            var browser = NewVisitor().Desktop("RegisterWindow[AppCalendar(2026-12-01,2026-12-20)]");
            string html = browser.Html;
            // With nothing in the profile, the window opens at 60 px from the top and 140 px from
            // the left, sized 600 by 420.
            Assert.Contains("<div class=\"window\" id=\"window_AppCalendar\" style=\"top:60px;left:140px;width:600px;height:420px\">", html);
            Assert.Contains("<img src=\"/Apps/AppCalendar/inc/icons/App.WinXP.16x16.png\" alt=\"\" />", html);
            Assert.Contains("<span class=\"windowTitle\">Calendar</span>", html);
            Assert.Contains("postDesktop('UnregisterWindow[AppCalendar]')", html);
            Assert.Contains("loadStyleSheet('Apps/AppCalendar/inc/style/AppCalendar.css');", html);
            // The label's id carries a naming prefix, so only its end is matched.
            Assert.Matches("id=\"[^\"]*StatusBarLabel\"", html);
            // the parameters gave the range shown
            Assert.Contains("<td>Team meeting</td>", html);
            Assert.DoesNotContain("<td>New Year party</td>", html);
        }

        [Fact]
        public void ClosedWindowLeavesTheDesktopAndTheTaskbar()
        {
            var browser = NewVisitor().Desktop("RegisterWindow[AppCalendar]").Desktop("UnregisterWindow[AppCalendar]");
            Assert.DoesNotContain("window_AppCalendar", browser.Html);
            Assert.DoesNotContain("showMinimizedApp", browser.Html);
            // A fresh Get still shows no window, so closing removed it from the session and not
            // only from that one response.
            Assert.DoesNotContain("window_AppCalendar", browser.Get().Html);
        }

        [Fact]
        public void EachWindowKeepsItsOwnStateWhenAnotherClosesOrOpens()
        {
            // Opens the e-mail window, then the calendar with a range, then closes the e-mail
            // window.
            var browser = NewVisitor().Desktop("RegisterWindow[AppEmailClient]")
                .Desktop("RegisterWindow[AppCalendar(2026-12-01,2026-12-31)]").Desktop("UnregisterWindow[AppEmailClient]");
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            // The calendar still shows the range it was given.
            Assert.Contains("<td>Team meeting</td>", browser.Html);
            // the taskbar names the window that is left
            Assert.Contains("showMinimizedApp(&#39;AppCalendar&#39;, false)", browser.Html);
            Assert.DoesNotContain("showMinimizedApp(&#39;AppEmailClient&#39;", browser.Html);
            // Reopening the e-mail window leaves the calendar's state as it was.
            Assert.Contains("<td>Team meeting</td>", browser.Desktop("RegisterWindow[AppEmailClient]").Html);
            // a window opened again starts fresh
            browser.Desktop("UnregisterWindow[AppCalendar]").Desktop("RegisterWindow[AppCalendar]");
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.Contains("id=\"window_AppCalendar\"", browser.Html);
            // The range given earlier is gone.
            Assert.DoesNotContain("<td>Team meeting</td>", browser.Html);
        }

        [Fact]
        public void TaskbarListsTheRunningWindows()
        {
            string html = NewVisitor().Desktop("RegisterWindow[AppCalendar]").Desktop("RegisterWindow[AppEmailClient]").Html;
            // Distinct because a window may produce more than one such call; the sort is there
            // because the order is not being tested.
            var entries = Regex.Matches(html, "showMinimizedApp\\(&#39;(\\w+)&#39;, false\\)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().OrderBy(id => id);
            Assert.Equal(new[] { "AppCalendar", "AppEmailClient" }, entries);
            Assert.Contains("<img class=\"TaskbarListItemLinkImage\"", html);
            Assert.Contains("<span class=\"TaskbarListItemLinkSpan\"", html);
            Assert.Contains(">E-mail</span>", html);
        }

        [Fact]
        public void WindowAndIconPlacesAreKeptInTheProfile()
        {
            // The arguments are app, opened, then top, left, width and height, then status. The
            // second write replaces the first, and the icon command gives top 300 and left 400.
            var browser = NewVisitor()
                .Desktop("WriteWindowProfile[AppCalendar,1,30,200,500,300,0]")
                .Desktop("WriteWindowProfile[AppCalendar,1,40,210,510,310,0]")
                .Desktop("WriteIconProfile[AppCalendar,300,400]");
            // A fresh Get renders the icon at the stored place.
            Assert.Contains("id=\"icon_AppCalendar\" style=\"top:300px;left:400px\"", browser.Get().Html);
            // The window opens at the second write's values, 40, 210, 510 and 310.
            Assert.Contains("id=\"window_AppCalendar\" style=\"top:40px;left:210px;width:510px;height:310px\"", browser.Desktop("RegisterWindow[AppCalendar]").Html);
            // a place outside the desktop is not kept
            browser.Desktop("WriteWindowProfile[AppCalendar,1,-5,210,510,310,0]");
            // The window keeps its last accepted place, 40 from the top.
            Assert.Contains("style=\"top:40px;left:210px", browser.Html);
            // Profiles are files under App_Data/Profiles; Single finds the one file holding this
            // visitor's icon entry.
            string profile = Directory.GetFiles(Path.Combine(_site.SiteFolder, "App_Data/Profiles")).Select(File.ReadAllText).Single(p => p.Contains("AppCalendar|300|400"));
            // After three window writes, the file holds only one AppCalendar window line.
            Assert.Single(Regex.Matches(WebUtility.HtmlDecode(profile), "<string>AppCalendar\\|1\\|"));
            // a window kept maximized opens maximized
            Assert.Contains("class=\"window maximized\" id=\"window_AppCalendar\"", browser.Desktop("WriteWindowProfile[AppCalendar,1,40,210,510,310,1]").Html);
        }

        [Fact]
        public void AboutDialogOpensWithTheAppInfosAndCloses()
        {
            // A dialog takes the app id and a dialog template id; its element id joins them with
            // an underscore.
            var browser = NewVisitor().Desktop("RegisterDialog[AppCalendar,About]");
            Assert.Contains("id=\"dialog_AppCalendar_About\"", browser.Html);
            Assert.Contains("<p>Version: 1.0</p>", browser.Html);
            Assert.Contains("<p>Author: Zallania", browser.Html);
            Assert.Contains("&lt;webos@zallania.example&gt;", browser.Html);
            Assert.Contains("postDesktop('UnregisterDialog[AppCalendar_About]')", browser.Html);
            // Closing uses the joined id.
            Assert.DoesNotContain("dialog_AppCalendar_About", browser.Desktop("UnregisterDialog[AppCalendar_About]").Html);
        }

        [Fact]
        public void WindowToolbarMenuAndDesktopContextMenuWork()
        {
            var browser = NewVisitor().Desktop("RegisterWindow[AppEmailClient]").Desktop("RegisterWindow[AppCalendar]");
            // Each open window draws its own app menu, passing the theme's image folder and its
            // app id.
            Assert.Matches("drawAppMenu\\('App_Themes/WinXP/images/', '[^']*', 'AppCalendar'\\);", browser.Html);
            Assert.Matches("drawAppMenu\\('App_Themes/WinXP/images/', '[^']*', 'AppEmailClient'\\);", browser.Html);
            Assert.Contains("<img src=\"App_Themes/WinXP/images/info.png\" /><a class=\"windowMenuLinkButtonItem\"", browser.Html);
            Assert.Contains("drawContextMenu(", browser.Html);
            Assert.Contains("<li id=\"about\"><img border=\"0\" src=\"App_Themes/WinXP/images/about.png\">About</li>", browser.Html);
            Assert.Contains("tbCalendarImg_AppCalendar').onclick", browser.Html);

            // toggle group: the clicked item looks pressed, the other of its group does not
            var links = Regex.Matches(browser.Html, "class=\"(ToolbarLeftListItemLink\\w*)\"[^>]*href=\"javascript:__doPostBack\\(&#39;([^&]*)&#39;").Cast<Match>().ToList();
            // The second link sets the range to end 31 days after the fixture's today, which the
            // date field then shows.
            browser.PostBack(links[1].Groups[2].Value, "");
            Assert.Contains("value=\"" + SiteFixture.Today.AddDays(31).ToString("yyyy-MM-dd") + "\"", browser.Html);
            // Only the clicked link of the group carries the Over class.
            Assert.Equal(new[] { "ToolbarLeftListItemLink", "ToolbarLeftListItemLinkOver" }, ToolbarStates(browser));
            browser.PostBack(links[0].Groups[2].Value, "");
            Assert.Equal(new[] { "ToolbarLeftListItemLinkOver", "ToolbarLeftListItemLink" }, ToolbarStates(browser));

            // FieldName finds the rendered name of the image button. ASP.NET recognises an
            // image-button click by the name.x and name.y fields posted with it.
            string searchButton = browser.FieldName("tbSearchImg_AppCalendar");
            // The search text filters the shown events by description.
            browser.PostBack("", "", "tbSearchTxtbox_AppCalendar", "party", searchButton + ".x", "1", searchButton + ".y", "1");
            Assert.Contains("<td>New Year party</td>", browser.Html);
            Assert.DoesNotContain("<td>Team meeting</td>", browser.Html);
        }

        private static string[] ToolbarStates(Browser browser)
        {
            return Regex.Matches(browser.Html, "<a class=\"(ToolbarLeftListItemLink\\w*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void UnknownAppFailsUntilItsWindowIsClosed()
        {
            // An unknown app fails the request with 500, and the failing window stays in the
            // session: the next Get fails as well until the window is closed.
            var browser = NewVisitor().Desktop("RegisterWindow[AppNowhere]");
            Assert.Equal(HttpStatusCode.InternalServerError, browser.Status);
            Assert.Contains("Error in window control creation !", browser.Html);
            Assert.Equal(HttpStatusCode.InternalServerError, browser.Get().Status);
            Assert.Equal(HttpStatusCode.OK, browser.Desktop("UnregisterWindow[AppNowhere]").Status);
            // Once it is closed, the desktop renders normally again.
            Assert.Contains("id=\"icon_AppCalendar\"", browser.Html);
        }

        [Fact]
        public void WindowIdWithAPathIsNotOpened()
        {
            // An id containing a path opens nothing, and the request still succeeds.
            var browser = NewVisitor().Desktop("RegisterWindow[../Apps/AppCalendar/AppCalendar]");
            Assert.Equal(HttpStatusCode.OK, browser.Status);
            Assert.DoesNotContain("class=\"window\"", browser.Html);
        }

        [Fact]
        public void DialogWithOneParameterIsRefused()
        {
            // An empty second parameter is refused with 500, but the refusal is not kept, so the
            // next Get succeeds.
            var browser = NewVisitor().Desktop("RegisterDialog[AppCalendar,]");
            Assert.Equal(HttpStatusCode.InternalServerError, browser.Status);
            Assert.Contains("RegisterDialog needs 2 parameters (RelatedAppID and DialogTemplateID) !!!", browser.Html);
            Assert.Equal(HttpStatusCode.OK, browser.Get().Status);
            // without a comma
            Assert.Equal(HttpStatusCode.InternalServerError, browser.Desktop("RegisterDialog[AppCalendar]").Status);
            Assert.Equal(HttpStatusCode.OK, browser.Get().Status);
        }
    }
}

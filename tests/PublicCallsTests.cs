/*
 * Tests public members through Probe.aspx, a page of the test site that runs the job named in its
 * query string inside a request of the started site and prints each result as a name=value line.
 * The constructor starts a visitor session with Get, so every Probe request of a test runs for
 * that session's user; xUnit builds a new instance, and so a new visitor, for each test. Call
 * turns the page into lines, and the tests compare those lines with paths, titles and counts,
 * sometimes after writing files into the site folder or the user's folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace Zallania.WebOS.Tests
{
    /// <summary>
    /// The public calls no page of the program makes, each called by the test's
    /// own page (Probe.aspx) inside a request of the started site, after the desktop started the session.
    /// </summary>
    [Collection("site")]
    public class PublicCallsTests
    {
        private readonly SiteFixture _site;
        private readonly Browser _browser;

        public PublicCallsTests(SiteFixture site)
        {
            _site = site;
            // Starts the desktop session that the Probe jobs need.
            _browser = new Browser(site).Get();
        }

        /// <summary>
        /// Keeps the lines containing "=". With a name given, it keeps only the lines starting with
        /// that name and "=", and strips that prefix; without one, whole lines are returned.
        /// </summary>
        private List<string> Call(string job, string query = "", string name = null)
        {
            return _browser.Get("Probe.aspx?job=" + job + query).Html.Split('\n')
                .Where(line => line.Contains("=") && (name == null || line.StartsWith(name + "=")))
                .Select(line => name == null ? line : line.Substring(name.Length + 1)).ToList();
        }

        private string UserFolder()
        {
            // The first entry of the RELATIVE list is the user's root, "~/UserData/{id}/";
            // Substring(2) drops the "~/" so the rest can be joined to the site folder.
            string relative = Call("users", "", "RELATIVE").Single().Split('|')[0];
            return Path.Combine(_site.SiteFolder, relative.Substring(2));
        }

        [Fact]
        public void AppsAreListedInstalledUninstalledAndGiveTheirInfos()
        {
            // An app folder with no icon falls back to the theme's unknown-app icon, and its title
            // stays the unresolved key _AppNoIcon. The folder is deleted in finally so that later
            // listings don't show it.
            string noIcon = Path.Combine(_site.SiteFolder, "Apps/AppNoIcon");
            Directory.CreateDirectory(noIcon);
            try
            {
                Assert.Equal(new[] { "AppCalendar|Calendar|Apps/AppCalendar/inc/icons/App.WinXP.16x16.png", "AppEmailClient|E-mail|Apps/AppEmailClient/inc/icons/App.WinXP.16x16.png",
                    "AppNoIcon|_AppNoIcon|App_Themes/WinXP/images/icons/16x16/app_unknown.png" }, Call("apps", "", "available").OrderBy(a => a));
            }
            finally { Directory.Delete(noIcon); }
            // Installed apps come as one comma-separated line.
            Assert.Equal("AppCalendar,AppEmailClient", Call("apps", "", "installed").Single());

            Assert.Equal("True", Call("uninstall", "&arg=AppCalendar", "result").Single());
            // Uninstalling removes the app from both the installed list and the shortcuts.
            Assert.Equal(new[] { "installed=AppEmailClient", "shortcuts=AppEmailClient" }, Call("apps").Where(l => !l.StartsWith("available")));
            Assert.Equal("True", Call("install", "&arg=AppCalendar", "result").Single());
            // Installing again does not bring the shortcut back.
            Assert.Equal(new[] { "installed=AppCalendar,AppEmailClient", "shortcuts=AppEmailClient" }, Call("apps").Where(l => !l.StartsWith("available")));
            Assert.Equal("True", Call("addshortcut", "&arg=AppCalendar", "result").Single());
            Assert.Equal("True", Call("removeshortcut", "&arg=AppEmailClient", "result").Single());
            Assert.Equal("AppCalendar", Call("apps", "", "shortcuts").Single());
            // The http form of the apps path is the site's base URL plus Apps/.
            Assert.Equal(_site.BaseUrl + "Apps/", Call("appspath", "", "http").Single());

            // The infos line is version|author|mail|url. The cached line lists the app whose infos
            // were read.
            Assert.Equal(new[] { "infos=1.0|Zallania|webos@zallania.example|http://zallania.example", "cached=AppCalendar" }, Call("infos", "&arg=AppCalendar"));
        }

        [Fact]
        public void UnknownAppsAndMissingShortcutsChangeNothing()
        {
            // Installing an unknown app and removing a missing shortcut, twice, each report True
            // and change nothing.
            Assert.Equal("True", Call("install", "&arg=AppNowhere", "result").Single());
            Assert.Equal("True", Call("removeshortcut", "&arg=AppNowhere", "result").Single());
            Assert.Equal("True", Call("removeshortcut", "&arg=AppNowhere", "result").Single());
            Assert.Equal(new[] { "installed=AppCalendar,AppEmailClient", "shortcuts=AppCalendar,AppEmailClient" }, Call("apps").Where(l => !l.StartsWith("available")));
            // An unknown app gives four empty fields.
            Assert.Equal("|||", Call("infos", "&arg=AppNowhere", "infos").Single());
        }

        [Fact]
        public void UserDirectoriesAndNewUsers()
        {
            string folder = UserFolder();
            string id = Path.GetFileName(folder.TrimEnd('/'));
            // Six paths: the root, then Files, Settings, Temp, Thumbs and Trash.
            Assert.Equal(string.Format("~/UserData/{0}/|~/UserData/{0}/Files/|~/UserData/{0}/Settings/|~/UserData/{0}/Temp/|~/UserData/{0}/Thumbs/|~/UserData/{0}/Trash/", id),
                Call("users", "", "RELATIVE").Single());
            // The client-side form drops the leading "~".
            Assert.StartsWith(string.Format("/UserData/{0}/|/UserData/{0}/Files/|", id), Call("users", "", "RELATIVE_CLIENTSIDE").Single());
            // The absolute paths all exist on disk.
            Assert.All(Call("users", "", "ABSOLUTE").Single().Split('|'), path => Assert.True(Directory.Exists(path), path));

            // a folder that is no user's does not count
            Directory.CreateDirectory(Path.Combine(_site.SiteFolder, "UserData", "Shared"));
            // The Shared folder has no numeric name and is skipped when the next number is found.
            int first = int.Parse(Call("createuser", "", "created").Single());
            int second = int.Parse(Call("createuser", "", "created").Single());
            Assert.Equal(first + 1, second);
            Assert.True(first > int.Parse(id));
            // Each new user gets the five subfolders.
            Assert.All(new[] { first, second }, user => Assert.Equal(5, Directory.GetDirectories(Path.Combine(_site.SiteFolder, "UserData", user.ToString())).Length));
        }

        [Fact]
        public void StringsForEachCulture()
        {
            // Each line holds two lookups separated by "|". it-IT has no resources of its own, so
            // the "other" culture falls back to the English text.
            Assert.Equal(new[] { "neutral=Calendar|Calendar", "EN=Calendar|Calendar", "FR=Calendrier|Calendrier", "ES=Calendario|Calendario", "DE=Kalender|Kalender", "other=Calendar|Calendar" },
                Call("strings", "&arg=_AppCalendar&culture=it-IT"));
            // A neutral culture with no resources falls back the same way.
            Assert.Equal("Calendar|Calendar", Call("strings", "&arg=_AppCalendar&culture=ja", "other").Single());
            Assert.Equal("Mes documents|Mes documents", Call("strings", "&arg=_MyDocuments", "FR").Single());
        }

        [Fact]
        public void MissingKeyComesBackAndUnknownCultureFails()
        {
            // A missing key gives the key back for the neutral culture and null for each named
            // culture. An unknown culture name throws CultureNotFoundException, printed by its
            // type name.
            Assert.Equal(new[] { "neutral=_NoSuchKey|_NoSuchKey", "EN=null|null", "FR=null|null", "ES=null|null", "DE=null|null", "other=CultureNotFoundException|CultureNotFoundException" },
                Call("strings", "&arg=_NoSuchKey&culture=xx-XX"));
        }

        [Fact]
        public void ThemesWithTheirAbout()
        {
            // The theme line is id|name|author|mail|url; the oldtheme line stops after the author.
            Assert.Equal(new[] { "theme=WinXP|Windows XP|Zallania|webos@zallania.example|http://zallania.example", "oldtheme=WinXP|Windows XP|Zallania" }, Call("themes"));
        }

        [Fact]
        public void NotificationsAreKeptAndMarkedReadInTheSession()
        {
            Call("notify", "&arg=Mail");
            Call("notify", "&arg=Backup");
            // index 1 marks the second notification read; they are listed in the order they were
            // added.
            Assert.Equal(new[] { "info.png|Mail|About Mail|False", "info.png|Backup|About Backup|True" }, Call("notify", "&arg=read&index=1", "notification"));
            // Reading did not remove either notification.
            Assert.Equal(2, Call("notify", "", "notification").Count);
            // A new Browser that never opened the desktop has no session, so nothing is printed.
            Assert.Empty(new Browser(_site).Get("Probe.aspx?job=notify").Html.Trim());
        }

        [Fact]
        public void TreeViewWithSubNodesIconsAndActions()
        {
            string html = _browser.Get("Probe.aspx?job=tree").Html;
            // Root nodes keep the order in which they were added.
            Assert.True(html.IndexOf("Root A") < html.IndexOf("Root B"));
            Assert.Contains("Sub A1", html);
            Assert.Contains("src=\"inc/images/calendar.png\"", html);
            // A node's action is written into onclick followed by "return false".
            Assert.Contains("onclick=\"openA1();return false;\"", html);
            Assert.Matches("drawTreeView\\('[^']+'\\);", html);
        }

        [Fact]
        public void FilesAreListedWithTypeIconsThumbnailsAndDeleted()
        {
            string files = Path.Combine(UserFolder(), "Files");
            // A _MYDOCUMENTS folder is listed as "My Documents" with the theme's documents icon.
            Directory.CreateDirectory(Path.Combine(files, "_MYDOCUMENTS"));
            Directory.CreateDirectory(Path.Combine(files, "Projects"));
            // 3000 bytes appear as "2 Ko": 3000 / 1024 is about 2.93, and the size is rounded down
            // to whole kilobytes.
            File.WriteAllText(Path.Combine(files, "notes.txt"), new string('x', 3000));
            using (var image = new Bitmap(200, 100)) image.Save(Path.Combine(files, "photo.png"), System.Drawing.Imaging.ImageFormat.Png);

            List<string> rows = Call("files", "&view=DISPLAY_DETAIL&sort=Name", "row");
            Assert.Equal("~/inc/images/icons/filetype/16x16/folder.png|..|", rows.Last().Substring(0, rows.Last().LastIndexOf('|')));
            Assert.Contains("~/App_Themes/WinXP/images/icons/16x16/folder_documents.png|My Documents|", rows.Single(r => r.Contains("My Documents")));
            // Sorting by Name is descending and ignores case, so Projects comes before photo.png
            // because r follows h. The parent link ".." comes last.
            Assert.Equal(new[] { "Projects", "photo.png", "notes.txt", "My Documents", ".." }, rows.Select(r => r.Split('|')[1]));
            Assert.StartsWith("~/inc/images/icons/filetype/16x16/txt.png|notes.txt|2 Ko|", rows[2]);
            Assert.StartsWith("~/inc/images/icons/filetype/16x16/png.png|photo.png|", rows[1]);
            // Only files are counted: two here, with no folders and no parent link.
            Assert.Equal("2", Call("files", "&view=DISPLAY_DETAIL&sort=Name", "count").Single());

            // In the thumbnail view, an image's first field is a JPEG under the user's Thumbs
            // folder, and that file gets written.
            string thumbnail = Call("files", "&view=DISPLAY_THUMBNAILS&sort=Name", "row").Single(r => r.Contains("|photo.png|")).Split('|')[0];
            Assert.Equal("~/UserData/" + Path.GetFileName(UserFolder().TrimEnd('/')) + "/Thumbs/photo.jpg", thumbnail);
            Assert.True(File.Exists(Path.Combine(_site.SiteFolder, thumbnail.Substring(2))));
            // an image outside the files folder keeps its type icon
            using (var image = new Bitmap(200, 100)) image.Save(Path.Combine(UserFolder(), "outside.png"), System.Drawing.Imaging.ImageFormat.Png);
            // "../" lists the user's root folder, outside Files.
            Assert.StartsWith("~/inc/images/icons/filetype/", Call("files", "&arg=../&view=DISPLAY_THUMBNAILS&sort=Name", "row").Single(r => r.Contains("|outside.png|")));

            // The delete parameter removes the named file from the listed folder.
            Assert.Equal("True", Call("files", "&view=DISPLAY_ICONS&sort=Name&delete=notes.txt", "deleted").Single());
            Assert.False(File.Exists(Path.Combine(files, "notes.txt")));
        }

        [Fact]
        public void EmptyFolderHasOnlyItsParentAndAnUnknownSortColumnKeepsTheOrder()
        {
            string files = Path.Combine(UserFolder(), "Files");
            Directory.CreateDirectory(Path.Combine(files, "Empty"));
            // An empty folder gives a count of -1, not 0.
            Assert.Equal("-1", Call("files", "&arg=Empty&view=DISPLAY_DETAIL&sort=Name", "count").Single());
            string parent = Call("files", "&arg=Empty&view=DISPLAY_DETAIL&sort=Name", "row").Single();
            Assert.Equal("~/inc/images/icons/filetype/16x16/folder.png|..|", parent.Substring(0, parent.LastIndexOf('|')));
            // the parent link stays first: the table is not sorted
            File.WriteAllText(Path.Combine(files, "a.txt"), "a");
            // An unknown sort column leaves the table unsorted, so ".." stays first, whereas
            // sorting by Name puts it last.
            Assert.Equal("..", Call("files", "&view=DISPLAY_DETAIL&sort=Nope", "row")[0].Split('|')[1]);
        }

        [Fact]
        public void ControlPanelItemsFromXml()
        {
            // Replaces the site's ControlPanel.xml. One item names an app, the other names its
            // icon directly.
            File.WriteAllText(Path.Combine(_site.SiteFolder, "App_Data/ControlPanel.xml"), "<Folder><ControlPanel><Items>"
                + "<Item appname=\"AppCalendar\" title=\"_AppCalendar\" command=\"RegisterWindow[AppCalendar]\" />"
                + "<Item icon=\"~/inc/images/calendar.png\" title=\"_AppAbout\" command=\"RegisterDialog[AppCalendar,About]\" /></Items></ControlPanel></Folder>");
            // Each item reads icon|title||command. An appname gives the app's 16x16 icon and
            // resolved title, while an icon attribute is used as written.
            Assert.Equal(new[] { "~/Apps/AppCalendar/inc/icons/App.WinXP.16x16.png|Calendar||RegisterWindow[AppCalendar]", "~/inc/images/calendar.png|About||RegisterDialog[AppCalendar,About]" },
                Call("panel", "&arg=~/App_Data/ControlPanel.xml", "item"));
        }

        [Fact]
        public void DesktopIconsFromXml()
        {
            // Each icon reads 32x32 icon|title|app id|title, in the order of the installed apps.
            Assert.Equal(new[] { "~/Apps/AppCalendar/inc/icons/App.WinXP.32x32.png|Calendar|AppCalendar|Calendar", "~/Apps/AppEmailClient/inc/icons/App.WinXP.32x32.png|E-mail|AppEmailClient|E-mail" },
                Call("icons", "", "icon"));
        }
    }
}

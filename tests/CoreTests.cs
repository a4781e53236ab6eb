/*
 * Unit tests of the calendar service, the window profile manager and the resource lookup, run
 * without the site. CalendarServiceTests gives each test its own temporary folder holding
 * App_Data/AppCalendar.xml with two items; the service reads and writes that file under the base
 * path given to its constructor, and Dispose deletes the folder after each test, since xUnit makes
 * a new instance for each test. ProfilManagerTests builds an in-memory
 * SettingsPropertyValueCollection holding an AppWindowProfile StringCollection, which
 * cProfilManager reads and rewrites in place, so no profile provider is needed.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using Xunit;
using Zallania.WebOS.Core.Apps.Calendar;
using Zallania.WebOS.Core.Profil;

namespace Zallania.WebOS.Tests
{
    public class CalendarServiceTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so each instance gets a folder of its
        /// own.
        /// </summary>
        private readonly string _strBase = Path.Combine(Path.GetTempPath(), "zcal" + Guid.NewGuid().ToString("N"));

        public CalendarServiceTests()
        {
            Directory.CreateDirectory(Path.Combine(_strBase, "App_Data"));
            // The ids 3 and 7 are not consecutive, so the test can tell "highest plus one" apart
            // from "count plus one".
            File.WriteAllText(Path.Combine(_strBase, "App_Data", "AppCalendar.xml"),
                "<root><item><id>3</id><description>Meeting</description><eventStartDate>Tue, 01 Dec 2026 09:00:00 GMT</eventStartDate><eventEndDate>Tue, 01 Dec 2026 10:00:00 GMT</eventEndDate></item>"
                + "<item><id>7</id><description>Holiday</description><eventStartDate>Mon, 04 Jan 2027 00:00:00 GMT</eventStartDate><eventEndDate>Fri, 08 Jan 2027 00:00:00 GMT</eventEndDate></item></root>");
        }

        /// <summary>
        /// The delete is recursive, so it also removes the file as rewritten by the saves.
        /// </summary>
        public void Dispose() { Directory.Delete(_strBase, true); }

        [Fact]
        public void ReadsFiltersSavesWithNextIdAndExports()
        {
            cCalendarService service = new cCalendarService(_strBase);
            var items = service.GetCalendarDatas();
            // Items come back in file order.
            Assert.Equal(new[] { 3, 7 }, items.Select(i => i.ID).ToArray());
            Assert.Equal("Holiday", items[1].Description);

            // Only the meeting falls inside this range.
            var december = service.FilterDatasByDate(items, new DateTime(2026, 12, 1), new DateTime(2026, 12, 31));
            Assert.Equal("Meeting", Assert.Single(december).Description);
            // an event that ends after the range is not in it
            Assert.Empty(service.FilterDatasByDate(items, new DateTime(2027, 1, 1), new DateTime(2027, 1, 5)));

            // Id 0 asks for a new item. Its id becomes the highest id plus one, so 7 + 1 = 8 and
            // not the item count plus one (2 + 1 = 3).
            Assert.True(service.SaveCalendarItem(0, new DateTime(2026, 12, 24, 18, 0, 0), new DateTime(2026, 12, 24, 23, 0, 0), "Dinner"));
            var saved = service.GetCalendarDatas().Single(i => i.Description == "Dinner");
            Assert.Equal(8, saved.ID);
            // The start is read back as the same local time that was saved.
            Assert.Equal(new DateTime(2026, 12, 24, 18, 0, 0), saved.DateBegin);

            var xml = service.toXmlDocument(new[] { saved }.ToList());
            Assert.Equal("8", xml.SelectSingleNode("root/item/id").InnerText);
            Assert.Equal("Dinner", xml.SelectSingleNode("root/item/description").InnerText);
            // A null list gives a document with no child nodes at all, not even a root.
            Assert.Empty(service.toXmlDocument(null).ChildNodes.Cast<object>());

            // saving with an existing id edits that item
            Assert.True(service.SaveCalendarItem(3, new DateTime(2026, 12, 2, 9, 0, 0), new DateTime(2026, 12, 2, 11, 0, 0), "Meeting moved"));
            // An edit keeps the item's id and its place in the file, ahead of the items after it.
            Assert.Equal(new[] { "3|Meeting moved", "7|Holiday", "8|Dinner" }, service.GetCalendarDatas().Select(i => i.ID + "|" + i.Description));
        }
    }

    public class ProfilManagerTests
    {
        /// <summary>
        /// Builds the collection a profile provider would hand over: one AppWindowProfile property
        /// of type StringCollection holding the given lines. As the check at 317 shows, each line
        /// is app|opened|x|y|width|height|status, where opened true is 1 and NORMAL is 0.
        /// </summary>
        private static SettingsPropertyValueCollection NewProfile(params string[] values)
        {
            var property = new SettingsProperty("AppWindowProfile") { PropertyType = typeof(StringCollection) };
            var value = new SettingsPropertyValue(property);
            var stored = new StringCollection();
            stored.AddRange(values);
            value.PropertyValue = stored;
            var collection = new SettingsPropertyValueCollection();
            collection.Add(value);
            return collection;
        }

        [Fact]
        public void StoredProfileIsReadBackAndReplaced()
        {
            // An unrelated window's line is present so the test can see that storing leaves it
            // alone.
            var profile = NewProfile("AppOther|1|1|2|3|4|0");
            cProfilManager.StoreWindowProfil(new cWindowProfil("AppCalendar", false, 10, 20, 300, 200, cWindowProfil.WindowStatus.MAXIMIZED), profile);
            // Reading back straight after the store checks that every field makes the round trip.
            cWindowProfil read = cProfilManager.GetWindowProfile("AppCalendar", profile);
            Assert.Equal(new object[] { "AppCalendar", false, 10, 20, 300, 200, cWindowProfil.WindowStatus.MAXIMIZED },
                new object[] { read.WindowAppName, read.IsWindowOpened, read.WindowPosX, read.WindowPosY, read.WindowWidth, read.WindowHeight, read.WindowDisplayStatus });

            // Storing the same app again replaces its line rather than adding one: two lines
            // remain, and the other app's line stays first.
            cProfilManager.StoreWindowProfil(new cWindowProfil("AppCalendar", true, 5, 6, 640, 480, cWindowProfil.WindowStatus.NORMAL), profile);
            var stored = (StringCollection)profile["AppWindowProfile"].PropertyValue;
            Assert.Equal(new[] { "AppOther|1|1|2|3|4|0", "AppCalendar|1|5|6|640|480|0" }, stored.Cast<string>().ToArray());

            // A changed status alone is also stored.
            cProfilManager.StoreWindowProfil(new cWindowProfil("AppCalendar", true, 5, 6, 640, 480, cWindowProfil.WindowStatus.MINIMIZED), profile);
            Assert.Equal(cWindowProfil.WindowStatus.MINIMIZED, cProfilManager.GetWindowProfile("AppCalendar", profile).WindowDisplayStatus);
        }

        [Fact]
        public void NewProfileGetsDefaults()
        {
            // An empty list gives a default profile: opened, at zero place and size.
            cWindowProfil read = cProfilManager.GetWindowProfile("AppCalendar", NewProfile());
            Assert.Equal(new object[] { "AppCalendar", true, 0, 0, 0, 0 },
                new object[] { read.WindowAppName, read.IsWindowOpened, read.WindowPosX, read.WindowPosY, read.WindowWidth, read.WindowHeight });
            // With no AppWindowProfile property at all, the result is null.
            Assert.Null(cProfilManager.GetWindowProfile("AppCalendar", new SettingsPropertyValueCollection()));
        }
    }

    public class ResourceManagerTests
    {
        [Fact]
        public void StringsWithoutTheirResourceFolderAreTheirKeys()
        {
            // The member is static, so this sets it for the whole test process. With no resource
            // folder, getString returns the key itself.
            Localisation.EasyResourceManager.strResFilePath = null;
            Assert.Equal("_AppCalendar", Localisation.EasyResourceManager.getString("_AppCalendar"));
        }
    }
}

/*
 * Starts a temporary copy of the site and its POP3 server for the tests, and gives them a
 * cookie-keeping client that can post ASP.NET forms back. The fixture finds the repository root,
 * picks free loopback ports, starts dovecot and then start.sh under a fresh temporary folder,
 * writes a probe page and the POP server list into the site copy, and polls until the home page
 * answers 200. xUnit shares one fixture across the "site" collection, and Dispose stops both
 * servers and deletes the folder. Browser keeps the last response's status and HTML, so Get must
 * come before PostBack or FieldName.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Zallania.WebOS.Tests
{
    /// <summary>
    /// The site started as the README starts it (start.sh: FastCGI Mono server behind nginx) over a
    /// temporary copy, with the project's dovecot POP3 server beside it.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        public readonly string Root, RunFolder, SiteFolder, BaseUrl;
        public readonly int PopPort;
        public const string TimeZone = "Europe/Paris";
        /// <summary>
        /// The current date in the same zone given to the site through TZ, so tests can compare
        /// dates the server shows.
        /// </summary>
        public static DateTime Today { get { return TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, TimeZone).Date; } }
        private readonly Process _site;

        public SiteFixture()
        {
            // Walks up from the test binaries until start.sh is found. TrimEnd is needed because
            // BaseDirectory ends in '/', and GetDirectoryName("a/b/") would return "a/b" and never
            // move up.
            Root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(Root, "start.sh"))) Root = Path.GetDirectoryName(Root.TrimEnd('/'));
            RunFolder = Path.Combine(Path.GetTempPath(), "zallania-test-" + Guid.NewGuid().ToString("N"));
            SiteFolder = Path.Combine(RunFolder, "site");
            int port = FreePort();
            BaseUrl = "http://127.0.0.1:" + port + "/";

            PopPort = FreePort();
            // Run waits for the script and throws on a nonzero exit, so a failed mail setup stops
            // the fixture before the site starts.
            Run("bash", Path.Combine(Root, "mail/start-dovecot.sh") + " " + PopPort + " " + RunFolder + "/mail");

            var start = new ProcessStartInfo("bash", Path.Combine(Root, "start.sh") + " " + port + " " + RunFolder) { UseShellExecute = false };
            start.EnvironmentVariables["ZALLANIA_NO_BUILD"] = "1";
            // a server not in GMT (UTC+1 in winter)
            start.EnvironmentVariables["TZ"] = TimeZone;
            _site = Process.Start(start);
            // Waits up to 600 × 100 ms = 60 s for start.sh to create Web.config, because the next
            // steps write files into that site folder. Nothing is thrown if the wait runs out.
            for (int i = 0; i < 600 && !File.Exists(Path.Combine(SiteFolder, "Web.config")); i++) Thread.Sleep(100);

            File.Copy(Path.Combine(Root, "tests/Probe.aspx"), Path.Combine(SiteFolder, "Probe.aspx"));

            // The test servers: the local dovecot with its password, and the same with a wrong one.
            File.WriteAllText(Path.Combine(SiteFolder, "Apps/AppEmailClient/inc/xml/PopServers.xml"),
                "<Pop3Servers>" + PopServer("Local", "webos") + PopServer("Wrong", "nope") + "</Pop3Servers>");

            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(120) })
            {
                for (int i = 0; ; i++)
                {
                    // Connection failures reach here as AggregateException through .Result. They
                    // are tolerated until the 122nd attempt, with 500 ms between attempts.
                    try { if (client.GetAsync(BaseUrl).Result.StatusCode == HttpStatusCode.OK) break; }
                    catch (AggregateException) { if (i > 120) throw; }
                    Thread.Sleep(500);
                }
            }
        }

        private string PopServer(string name, string password)
        {
            // PopServer("Wrong", "nope") yields the same host, login and port as "Local" but a
            // different password, for tests of a failed login.
            return "<Pop3Server name=\"" + name + "\"><Name>127.0.0.1</Name><Login>webos</Login><Password>" + password
                + "</Password><Port>" + PopPort + "</Port><UseSSL>false</UseSSL></Pop3Server>";
        }

        private static int FreePort()
        {
            // Port 0 lets the OS choose a free loopback port. The listener is stopped so the
            // number can be handed to a server.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void Run(string file, string args)
        {
            using (var process = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }))
            {
                process.WaitForExit();
                if (process.ExitCode != 0) throw new Exception(file + " " + args + " failed");
            }
        }

        public void Dispose()
        {
            // Signals the bash process running start.sh and allows it up to 10 s to exit before
            // dovecot is stopped and the folder deleted.
            Run("kill", _site.Id.ToString());
            _site.WaitForExit(10000);
            Run("dovecot", "-c " + RunFolder + "/mail/dovecot.conf stop");
            Thread.Sleep(500);
            Directory.Delete(RunFolder, true);
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }

    /// <summary>
    /// A visitor's browser: keeps its cookies and posts the page's form back as __doPostBack does.
    /// </summary>
    public class Browser
    {
        private readonly HttpClient _client;
        private readonly string _baseUrl;
        public string Html;
        public HttpStatusCode Status;

        public Browser(SiteFixture site)
        {
            _baseUrl = site.BaseUrl;
            _client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromSeconds(120) };
        }

        public Browser Get(string path = "")
        {
            return Read(_client.GetAsync(_baseUrl + path).Result);
        }

        /// <summary>Posts the last page's hidden fields with the given event and fields (names may end with a control ID: the full name is taken from the page).</summary>
        public Browser PostBack(string target, string argument, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            // Only hidden inputs whose attributes appear in the order type, name, id, value are
            // matched. Their names and values are HTML-decoded back to what a browser would send.
            foreach (Match m in Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value);
            form["__EVENTTARGET"] = target;
            form["__EVENTARGUMENT"] = argument;
            // fields are name/value pairs. For example, ("txtLogin", "webos") sets
            // form["…$txtLogin"] = "webos" when the page has such a name.
            for (int i = 0; i < fields.Length; i += 2) form[FieldName(fields[i])] = fields[i + 1];
            // Always posts to Default.aspx, whatever page was read last.
            return Read(_client.PostAsync(_baseUrl + "Default.aspx", new FormUrlEncodedContent(form)).Result);
        }

        /// <summary>
        /// Sends the command as the event argument, the way the page's postDesktop onclick does,
        /// e.g. Desktop("RegisterWindow[App]").
        /// </summary>
        public Browser Desktop(string command) { return PostBack("ctl00_UpdatePanel1", command); }

        public string FieldName(string id)
        {
            // Takes the first name attribute that ends in "$" plus the id. If none exists, the id
            // is returned unchanged.
            Match m = Regex.Match(Html, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"");
            return m.Success ? m.Groups[1].Value : id;
        }

        private Browser Read(HttpResponseMessage response)
        {
            // Error statuses do not throw; they are kept in Status along with the body.
            Status = response.StatusCode;
            Html = response.Content.ReadAsStringAsync().Result;
            return this;
        }
    }
}

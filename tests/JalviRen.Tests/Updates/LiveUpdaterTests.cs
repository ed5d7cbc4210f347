using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CALLEMEX.JalviRen.UI.Forms;
using CALLEMEX.JalviRen.Updates;
using JalviRen.Tests.Analytics;
using JalviRen.Tests.Data;
using Stubs.AnalyticsServer;
using Xunit;
using Product = CALLEMEX.JalviRen.Updates.LiveUpdater.Product;
using ProductUpdate = CALLEMEX.JalviRen.Updates.LiveUpdater.ProductUpdate;

namespace JalviRen.Tests.Updates
{
    /// <summary>
    /// LiveUpdater against the update server stand-in, given update files in a folder of its own,
    /// the prompt's countdown, and the updater's replacement at the program's launch. LiveUpdater
    /// reads Autoupdate.xml and Update.exe beside the running executable, which in the tests is the
    /// test runner: the checks go to the server's address directly, and the updater's revision is
    /// the one the program would have read.
    /// </summary>
    public class LiveUpdaterTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "jalviren-updates-" + Guid.NewGuid().ToString("N"));
        private readonly Server m_server;
        private readonly string m_uri;

        public LiveUpdaterTests()
        {
            Directory.CreateDirectory(m_dir);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            m_server = new Server(port, new Store(), null, new Dictionary<string, string>(), Path.Combine(m_dir, "server"));
            m_server.Start();
            m_uri = "http://127.0.0.1:" + port + Server.UPDATE_CHECK_PATH;
            typeof(LiveUpdater).GetField("s_arev", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 1);
        }

        public void Dispose()
        {
            m_server.Dispose();
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// An update of a product on the server: its content file, and a script and a further file.
        /// </summary>
        private void Offer(string product, string version)
        {
            string dir = Path.Combine(m_dir, "server", product, version);
            Directory.CreateDirectory(Path.Combine(dir, "sql"));
            Directory.CreateDirectory(Path.Combine(dir, "dynamic"));
            File.WriteAllText(Path.Combine(dir, product + "-" + version + ".zip"), version);
            File.WriteAllText(Path.Combine(dir, "sql", "01-upgrade.sql"), "SELECT 1;");
            File.WriteAllText(Path.Combine(dir, "dynamic", "extra.txt"), "extra");
        }

        private static ProductUpdate Check(string uri, string name, Version version)
        {
            MethodInfo check = typeof(LiveUpdater).GetMethod("ProductCheck", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                return (ProductUpdate)check.Invoke(null, new object[] { uri, version == null ? new Product(name) : new Product(name, version) });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// The newest newer version of an installed product, by Major.Minor and Revision, a
        /// product not installed, and none when the installed version is the newest.
        /// </summary>
        [Fact]
        public void ProductCheck_OffersTheNewestNewerVersion_NewProducts_AndNoneWhenCurrent()
        {
            Offer("JalviRen", "1.2.0.900");
            Offer("JalviRen", "1.3.0.900");
            Offer("JalviRen", "1.1.0.999");
            Offer("CALLEMEX.IO.CAN", "1.0.0.5");

            ProductUpdate update = Check(m_uri, "JalviRen", new Version(1, 2, 0, 824));
            ProductUpdate added = Check(m_uri, "CALLEMEX.IO.CAN", null);

            Assert.Equal(new Version(1, 3, 0, 900), update.NewVersion);
            Assert.EndsWith("/updates/JalviRen/1.3.0.900/JalviRen-1.3.0.900.zip", update.UpdateContentURI);
            Assert.EndsWith("/updates/JalviRen/1.3.0.900/sql/01-upgrade.sql", update.UpdateSQLScriptURIs.Single());
            Assert.Empty(update.UpdatePythonScriptURIs);
            Assert.EndsWith("/dynamic/extra.txt", update.UpdateDynamicURIs.Single());
            Assert.Equal(new Version(1, 0, 0, 5), added.NewVersion);
            Assert.Null(Check(m_uri, "JalviRen", new Version(1, 3, 0, 900)));
        }

        /// <summary>
        /// An answer without its Revision (or any later element) is no update; a version of two
        /// parts is padded to four before the Revision is put in; an unreachable server throws.
        /// </summary>
        [Fact]
        public void ProductCheck_IncompleteAnswerIsNoUpdate_ShortVersionIsPadded_UnreachableServerThrows()
        {
            string answer = "<ProductUpdate><Version>1.4</Version></ProductUpdate>";
            using (ApiServer server = new ApiServer((request, body) => answer))
            {
                string uri = "http://" + server.Destination.URL + "/productCheck.php";
                Assert.Null(Check(uri, "JalviRen", new Version(1, 2, 0, 824)));

                answer = "<ProductUpdate><Version>1.4</Version><Revision>7</Revision><UpdateContentURI>http://h/a.zip</UpdateContentURI>"
                    + "<UpdateSQLScriptURIs/><UpdatePythonScriptURIs/></ProductUpdate>";
                Assert.Equal(new Version(1, 4, 0, 7), Check(uri, "JalviRen", new Version(1, 2, 0, 824)).NewVersion);
            }

            m_server.Dispose();
            Assert.Throws<WebException>(() => Check(m_uri, "JalviRen", new Version(1, 2, 0, 824)));
        }

        /// <summary>
        /// An update's download: the content, the numbered scripts and the further files in their folders
        /// under the product and version; a product name that leads out of the folder is refused.
        /// </summary>
        [Fact]
        public void DownloadUpdate_FillsFilesScriptsAndDynamic_RefusesAPathOutsideTheFolder()
        {
            Offer("JalviRen", "1.3.0.900");
            Directory.CreateDirectory(Path.Combine(m_dir, "server", "JalviRen", "1.3.0.900", "python"));
            File.WriteAllText(Path.Combine(m_dir, "server", "JalviRen", "1.3.0.900", "python", "fix.py"), "pass");
            ProductUpdate update = Check(m_uri, "JalviRen", new Version(1, 2, 0, 824));
            string download = Path.Combine(m_dir, "download");

            LiveUpdater.DownloadUpdate(update, download);

            string root = Path.Combine(download, "JalviRen", "1.3.0.900");
            Assert.Equal("1.3.0.900", File.ReadAllText(Path.Combine(root, "files", "JalviRen-1.3.0.900.zip")));
            Assert.Equal("SELECT 1;", File.ReadAllText(Path.Combine(root, "scripts", "sql", "001-upgrade.sql")));
            Assert.Equal("pass", File.ReadAllText(Path.Combine(root, "scripts", "python", "0fix.py")));
            Assert.Equal("extra", File.ReadAllText(Path.Combine(root, "dynamic", "0extra.txt")));

            ProductUpdate outside = new ProductUpdate(new Product("../x", null), update.NewVersion, update.UpdateContentURI,
                new List<string>(), new List<string>(), null);
            Assert.Throws<InvalidDataException>(() => LiveUpdater.DownloadUpdate(outside, download));
        }

        /// <summary>
        /// The prompt of the check at start-up counts down and closes with Cancel.
        /// </summary>
        [Fact]
        public void StartupPrompt_CountsDownAndCancels()
        {
            Offer("JalviRen", "1.3.0.900");
            List<ProductUpdate> updates = new List<ProductUpdate> { Check(m_uri, "JalviRen", new Version(1, 2, 0, 824)) };
            using (UpdatesPromptForm form = new UpdatesPromptForm(updates, new List<ProductUpdate>(), 2))
            {
                string shown = null;
                form.Shown += delegate { shown = form.Controls.Find("lblTimeout", true).Single().Text; };
                Stopwatch watch = Stopwatch.StartNew();

                Assert.Equal(DialogResult.Cancel, form.ShowDialog());

                Assert.Equal("Updates will be cancelled in 2 seconds", shown);
                Assert.InRange(watch.ElapsedMilliseconds, 1500, 10000);
                Assert.Null(form.DownloadDir);
            }
        }

        /// <summary>
        /// As the updater restarts the program with its own process ID: the program waits for
        /// that process to end, then has ReplaceUpdater.exe put Update.exe.update in Update.exe's
        /// place, before it opens its database. Run from a copy of the program's folder.
        /// </summary>
        [Fact]
        public void Launch_AfterTheUpdaterEnds_ReplacesUpdateExeWithUpdateExeUpdate()
        {
            string build = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "CALLEMEX.JalviRen", "bin", "Debug"));
            string app = Path.Combine(m_dir, "app");
            foreach (string file in Directory.GetFiles(build))
            {
                Directory.CreateDirectory(app);
                File.Copy(file, Path.Combine(app, Path.GetFileName(file)));
            }
            byte[] replacement = File.ReadAllBytes(Path.Combine(app, "ReplaceUpdater.exe"));
            File.WriteAllBytes(Path.Combine(app, "Update.exe.update"), replacement);

            using (new TestDatabase(CALLEMEX.JalviRen.Program.DataDirectory))
            using (Process updater = Process.Start(new ProcessStartInfo("sleep", "2") { UseShellExecute = false }))
            using (Process program = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(app, "JalviRen.exe") + "\" " + updater.Id) { UseShellExecute = false }))
            {
                try
                {
                    DateTime end = DateTime.UtcNow.AddSeconds(30);
                    while (File.Exists(Path.Combine(app, "Update.exe.update")) && DateTime.UtcNow < end)
                        Thread.Sleep(100);
                    Assert.True(updater.HasExited);
                }
                finally
                {
                    program.Kill();
                    program.WaitForExit();
                    File.Delete(CALLEMEX.JalviRen.Program.LockFilePath);
                }
            }

            Assert.False(File.Exists(Path.Combine(app, "Update.exe.update")));
            Assert.Equal(replacement, File.ReadAllBytes(Path.Combine(app, "Update.exe")));
        }
    }
}

using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CALLEMEX.JalviRen.Monitors;
using Xunit;
using CsvMonitor = CSVLogMonitor.CSVLogMonitor;

namespace JalviRen.Tests.Monitors
{
    /// <summary>
    /// Drives the CSV log monitor as MonitorManager does: Initialize with a settings manager,
    /// Process for each stored reading, the configuration form from the Monitor menu, Shutdown.
    /// </summary>
    public class CSVLogMonitorTests : IDisposable
    {
        private const string HEADER = "Date,Node,Input,Raw,Converted";

        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "csvlog-" + Guid.NewGuid().ToString("N"));
        private readonly string m_path;

        public CSVLogMonitorTests()
        {
            Directory.CreateDirectory(m_dir);
            m_path = Path.Combine(m_dir, "log.csv");
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Keeps the settings as XML text and parses them anew on each read, as
        /// MonitorSettingsManager does with the Monitor row; no text reads as null.
        /// </summary>
        private class SettingsStore : ISettingsManager
        {
            public string Xml;

            public XmlDocument Settings
            {
                get
                {
                    if (String.IsNullOrEmpty(Xml)) return null;
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(Xml);
                    return doc;
                }
                set { Xml = value == null ? null : value.OuterXml; }
            }
        }

        private static SettingsStore Stored(bool enabled, string path)
        {
            SettingsStore store = new SettingsStore();
            store.Xml = String.Format("<Settings><Enabled>{0}</Enabled><LogPath>{1}</LogPath></Settings>", enabled, path);
            return store;
        }

        private static Reading At(int second, int millisecond, byte input)
        {
            return new Reading("North pier", 42, "Gauge", input, new DateTime(2024, 5, 6, 7, 8, second, millisecond), 1234, 12.5, 0);
        }

        /// <summary>
        /// Opens the monitor's configuration form as the Monitor menu would, sets its controls once it
        /// is shown and presses the named button.
        /// </summary>
        private static void Configure(IMonitor monitor, bool enabled, string path, string button)
        {
            bool isModal;
            using (Form form = monitor.CreateConfigurationForm(out isModal))
            {
                Assert.True(isModal);
                form.Shown += delegate
                {
                    ((CheckBox)form.Controls["chkEnabled"]).Checked = enabled;
                    form.Controls["txtLogPath"].Text = path;
                    ((Button)form.Controls[button]).PerformClick();
                };
                form.ShowDialog();
                // Mono creates the text box's menu from a posted message: let it run before the
                // form is disposed, or it throws in the next test's message loop.
                Application.DoEvents();
            }
        }

        [Fact]
        public void StoredSettings_ReadingsAppendedAsCsvLines_HeaderOnlyInNewFile()
        {
            SettingsStore store = Stored(true, m_path);

            // Two engine runs over the same file: the second appends without a second header.
            IMonitor monitor = new CsvMonitor();
            monitor.Initialize(store);
            monitor.Process(At(9, 500, 0));
            monitor.Shutdown();
            monitor = new CsvMonitor();
            monitor.Initialize(store);
            monitor.Process(At(10, 0, 3));
            monitor.Shutdown();

            // Inputs count from one in the log, and the milliseconds drop trailing zeros.
            Assert.Equal(new[] { HEADER, "2024-05-06 07:08:09.5,42,1,1234,12.5", "2024-05-06 07:08:10,42,4,1234,12.5" },
                File.ReadAllLines(m_path));
        }

        [Fact]
        public void Shutdown_ReleasesTheLogFile()
        {
            IMonitor monitor = new CsvMonitor();
            monitor.Initialize(Stored(true, m_path));
            Assert.ThrowsAny<IOException>(() => new FileStream(m_path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose());

            monitor.Shutdown();

            new FileStream(m_path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void ConfigForm_Ok_SavesSettingsAndStartsLogging()
        {
            SettingsStore store = new SettingsStore();
            IMonitor monitor = new CsvMonitor();
            monitor.Initialize(store);

            Configure(monitor, true, m_path, "btnOk");
            monitor.Process(At(9, 500, 0));
            monitor.Shutdown();

            Assert.Equal(String.Format("<Settings><Enabled>True</Enabled><LogPath>{0}</LogPath></Settings>", m_path), store.Xml);
            Assert.Equal(new[] { HEADER, "2024-05-06 07:08:09.5,42,1,1234,12.5" }, File.ReadAllLines(m_path));
        }

        [Fact]
        public void ConfigForm_Disabling_StopsWriting_CancelChangesNothing()
        {
            SettingsStore store = Stored(true, m_path);
            string saved = store.Xml;
            IMonitor monitor = new CsvMonitor();
            monitor.Initialize(store);

            Configure(monitor, false, m_path, "btnCancel");
            monitor.Process(At(9, 500, 0));
            Assert.Equal(saved, store.Xml);

            Configure(monitor, false, m_path, "btnOk");
            monitor.Process(At(10, 500, 0));
            monitor.Shutdown();

            Assert.Equal(String.Format("<Settings><Enabled>False</Enabled><LogPath>{0}</LogPath></Settings>", m_path), store.Xml);
            Assert.Equal(new[] { HEADER, "2024-05-06 07:08:09.5,42,1,1234,12.5" }, File.ReadAllLines(m_path));
        }

        [Fact]
        public void UnwritablePath_ThrowsToTheCaller()
        {
            string path = Path.Combine(m_dir, "missing", "log.csv");

            // MonitorManager catches what Initialize throws and reports it in its error dialog.
            Assert.Throws<DirectoryNotFoundException>(() => new CsvMonitor().Initialize(Stored(true, path)));

            // From the form the exception leaves the dialog for the program's ErrorHandler; nothing is saved.
            SettingsStore store = new SettingsStore();
            IMonitor monitor = new CsvMonitor();
            monitor.Initialize(store);
            Assert.Throws<DirectoryNotFoundException>(() => Configure(monitor, true, path, "btnOk"));
            Assert.Null(store.Xml);
        }
    }
}

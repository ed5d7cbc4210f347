using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.Monitors;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Data;
using JalviRen.Tests.Engine;
using JalviRen.Tests.UI;
using Xunit;
using CsvMonitor = CSVLogMonitor.CSVLogMonitor;

namespace JalviRen.Tests.Monitors
{
    /// <summary>
    /// Test-only monitor plug-ins that Loader finds in the loaded assemblies, like any other. They
    /// load and initialise quietly unless a test turns their faults on: then the failing one's
    /// constructor throws and the twins share one ID.
    /// </summary>
    public abstract class TestMonitor : IMonitor
    {
        internal static bool s_faulty;
        internal static readonly List<IMonitor> s_initialized = new List<IMonitor>();
        private static readonly Guid TWIN_ID = new Guid("6F1B3C2A-7E44-4D0B-9B0E-2C1A5D6E7F80");

        public void Initialize(ISettingsManager settingsManager)
        {
            lock (s_initialized) s_initialized.Add(this);
        }

        protected abstract Guid OwnID { get; }
        public Guid ID { get { return s_faulty && this is TwinMonitor ? TWIN_ID : OwnID; } }
        public string Name { get { return GetType().Name; } }
        public void Process(Reading reading) { }
        public Form CreateConfigurationForm(out bool isModal) { isModal = true; return new Form(); }
        public void Shutdown() { }
    }

    public abstract class TwinMonitor : TestMonitor { }
    public class FirstTwinMonitor : TwinMonitor { protected override Guid OwnID { get { return new Guid("0A4D1F52-3B6C-4E8A-9D21-5C7B8E9F0A11"); } } }
    public class SecondTwinMonitor : TwinMonitor { protected override Guid OwnID { get { return new Guid("0A4D1F52-3B6C-4E8A-9D21-5C7B8E9F0A12"); } } }

    public class FailingMonitor : TestMonitor
    {
        protected override Guid OwnID { get { return new Guid("0A4D1F52-3B6C-4E8A-9D21-5C7B8E9F0A13"); } }

        public FailingMonitor()
        {
            if (s_faulty) throw new InvalidOperationException("broken monitor");
        }
    }

    public class MonitorManagerTests : IDisposable
    {
        private readonly string m_path = Path.Combine(Path.GetTempPath(), "csvlog-" + Guid.NewGuid().ToString("N") + ".csv");

        public void Dispose()
        {
            File.Delete(m_path);
        }

        /// <summary>
        /// As the engine joins them: the CSV monitor, configured earlier, is loaded at
        /// the engine's start with its settings from the Monitor table, writes every stored
        /// reading, and lets go of its file when the engine stops.
        /// </summary>
        [Fact]
        public void EngineStart_LoadsCsvMonitorWithStoredSettings_LogsStoredReadings_StopClosesTheFile()
        {
            using (new TestDatabase())
            {
                XmlDocument settings = new XmlDocument();
                settings.LoadXml(String.Format("<Settings><Enabled>True</Enabled><LogPath>{0}</LogPath></Settings>", m_path));
                new MonitorSettingsManager(new CsvMonitor()).Settings = settings;
                // As EngineFixture: the event handler's commands of an earlier engine run are dropped.
                JalviRen.Tests.Engine.EngineFixture.ForgetPreparedCommands();

                MonitoringEngine.Start();
                try
                {
                    Assert.Contains(MonitorManager.Monitors, m => m is CsvMonitor);
                    TestDevicePlugin.Current.Streams[0].Push(new TestReadingMsg(31, 2, 2150, new DateTime(2024, 3, 1, 12, 0, 0, 250)));
                    MonitoringEngineTests.WaitFor(() => EngineFixture.Readings(31) == 1, "the reading to be stored");
                }
                finally
                {
                    MonitoringEngine.Stop();
                }

                string[] lines = File.ReadAllLines(m_path);
                Assert.Equal("Date,Node,Input,Raw,Converted", lines[0]);
                Assert.Single(lines, l => l.StartsWith("2024-03-01 12:00:00.25,31,3,2150,"));
                new FileStream(m_path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            }
        }

        /// <summary>
        /// A plug-in whose constructor throws and a second one with an ID already taken are each
        /// reported in the load-error dialog; the others are loaded and initialised.
        /// </summary>
        [Fact]
        public void LoadMonitors_ReportsAFailingPluginAndADuplicateID_InitializesTheOthers()
        {
            List<string> reported = new List<string>();
            using (new TestDatabase())
            using (Timer closer = new Timer { Interval = 100 })
            {
                closer.Tick += delegate
                {
                    foreach (MonitoringCenterErrorForm form in Application.OpenForms.OfType<MonitoringCenterErrorForm>().ToList())
                    {
                        reported.Add(form.Prompt + " | " + DialogRunner.Find<TextBox>(form, "txtDetails").Text);
                        form.Close();
                    }
                };
                closer.Start();
                lock (TestMonitor.s_initialized) TestMonitor.s_initialized.Clear();
                TestMonitor.s_faulty = true;
                try
                {
                    MonitorManager.LoadMonitors();
                }
                finally
                {
                    TestMonitor.s_faulty = false;
                    MonitorManager.Shutdown();
                }
            }

            Assert.Equal(2, reported.Count);
            Assert.StartsWith("Could not load monitor plugin JalviRen.Tests.Monitors.FailingMonitor", reported[0]);
            Assert.Contains("System.InvalidOperationException: broken monitor", reported[0]);
            Assert.StartsWith("Could not initialize monitor plugin JalviRen.Tests.Monitors.", reported[1]);
            Assert.Contains("System.ArgumentException: Duplicate monitor plug-in ID found", reported[1]);
            // One twin keeps the ID and is initialised, the other is not.
            Assert.Single(TestMonitor.s_initialized.OfType<TwinMonitor>());
            Assert.DoesNotContain(TestMonitor.s_initialized, m => reported[1].Contains(m.GetType().FullName + " "));
        }
    }
}

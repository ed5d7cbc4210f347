using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.UI.Controls;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Data;
using JalviRen.Tests.Engine;
using JalviRen.Tests.UI;
using Xunit;

namespace JalviRen.Tests.MainWindow
{
    /// <summary>
    /// The main window's own jobs on a database of two nodes (12 and 13, two sensors each), two
    /// sensor groups and an open alarm event on node 12.
    /// </summary>
    public class MainWindowTests
    {
        private const string NOW = "'2024-05-01 10:00:00.000'";

        private static Window NewWindow()
        {
            Window window = new Window(Seed);
            // As the alarm form does on a save: the engine's alarm cache, made on its first start
            // in this process, takes the alarm on this database.
            using (CALLEMEX.JalviRen.DB.JalvirenDataContext db = Database.CreateDataContext())
                CALLEMEX.JalviRen.DB.Alarm.InvokeAlarmUpdated(db.Alarm.Single());
            return window;
        }

        private static void Seed()
        {
            TestDatabase.Execute("INSERT INTO [Node] ([JobID], [PhyID], [Name]) VALUES (0, 12, 'Boiler room'), (0, 13, 'Roof')");
            foreach (int phyID in new[] { 12, 13 })
                for (int input = 0; input < 2; input++)
                    TestDatabase.Execute(string.Format("INSERT INTO [Sensor] ([Name], [SensorType], [State], [PollingFreq], [Input], [WoodTypeID], [NodeID], [Created], [Modified], [Offset]) "
                        + "SELECT 'S{0}-{1}', 0, 1, 0, {1}, -1, [ID], {2}, {2}, 0 FROM [Node] WHERE [PhyID] = {0}", phyID, input, NOW));
            TestDatabase.Execute("INSERT INTO [SensorGroup] ([GroupName], [JobID], [Created], [Modified]) VALUES ('Hot', 0, " + NOW + ", " + NOW + "), ('Empty', 0, " + NOW + ", " + NOW + ")");
            TestDatabase.Execute("INSERT INTO [SensorGroupRel] SELECT [ID], 1 FROM [Sensor] WHERE [Name] IN ('S12-0', 'S13-0')");
            TestDatabase.Execute("INSERT INTO [Alarm] ([AlarmName], [OnValue], [OffValue], [WarningLevel], [UseRawData], [OnSeconds], [OffSeconds], [OnOperator], [OffOperator], [Created], [Modified]) "
                + "VALUES ('High', 5000, 5000, 0, 1, 0, 0, 5, 1, " + NOW + ", " + NOW + ")");
            TestDatabase.Execute("INSERT INTO [SensorAlarm] ([SensorID], [AlarmID]) SELECT [ID], 1 FROM [Sensor] WHERE [Name] = 'S12-1'");
            TestDatabase.Execute("INSERT INTO [Event] ([SensorAlarmID], [OnDate]) VALUES (1, " + NOW + ")");
        }

        private static ListViewItem Row(ListView list, string text)
        {
            return list.Items.Cast<ListViewItem>().Single(i => i.Text == text);
        }

        /// <summary>
        /// The job's nodes with the alarm icon on the one with an open event, the sensors of
        /// the selected node, a header click's sort mark; then groups after the "all" row, and a
        /// group without sensors shows none.
        /// </summary>
        [Fact]
        public void BrowsesNodesAndGroupsAndListsTheirSensors()
        {
            using (Window window = NewWindow())
            {
                ListView grouping = window.Get<ListView>("lvwGrouping");
                SensorListView sensors = window.Get<SensorListView>("slvSensors");
                Assert.Equal(1, Row(grouping, "Boiler room").ImageIndex);
                Assert.Equal(0, Row(grouping, "Roof").ImageIndex);
                Assert.Equal("12", Row(grouping, "Boiler room").SubItems[1].Text);

                Row(grouping, "Boiler room").Selected = true;
                Window.Pump(() => sensors.Items.Count == 2, "node 12's sensors");
                Assert.All(sensors.Items.Cast<ListViewItem>(), i => Assert.StartsWith("S12-", i.Text));

                typeof(MainForm).GetMethod("listView_ColumnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Form, new object[] { grouping, new ColumnClickEventArgs(1) });
                Assert.StartsWith("*", grouping.Columns[1].Text);

                window.Item("tsmiGroupByGroup").PerformClick();
                Assert.Equal(new[] { "All Sensors", "Hot", "Empty" }, grouping.Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.False(grouping.Columns[1].Text.StartsWith("*"));
                Row(grouping, "Hot").Selected = true;
                Window.Pump(() => sensors.Items.Count == 2, "the group's sensors");
                Assert.Equal(new[] { "S12-0", "S13-0" }, sensors.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));

                Row(grouping, "Hot").Selected = false;
                Row(grouping, "Empty").Selected = true;
                Window.Pump(() => sensors.Items.Count == 0, "no sensors for the empty group");
            }
        }

        private static int Scalar(string sql)
        {
            return TestDatabase.Count(sql);
        }

        /// <summary>
        /// Two readings of the value a minute apart for node 12's alarmed input from the given
        /// minute on: with no time in its state set, an alarm switches on a reading whose
        /// predecessor already met the condition.
        /// </summary>
        private static void Send(Window window, uint value, int minute)
        {
            window.Plugin.Streams[0].Push(new TestReadingMsg(12, 1, value, new DateTime(2024, 6, 1, 9, minute, 0)));
            window.Plugin.Streams[0].Push(new TestReadingMsg(12, 1, value, new DateTime(2024, 6, 1, 9, minute + 1, 0)));
        }

        /// <summary>
        /// The status bar names the active job and the Jobs tab counts its sensors, open
        /// alarms and unsynced readings; a reading while the tab is shown adds one, and one that
        /// comes while another tab is shown is counted when the tab is clicked.
        /// </summary>
        [Fact]
        public void StatusBarAndJobsTabCountTheJob()
        {
            using (Window window = NewWindow())
            {
                TabControl tabs = window.Get<TabControl>("MainTab");
                Label queue = window.Get<Label>("lblExportQueue");
                Assert.Equal("Job: [0] Default", window.Get<ToolStripStatusLabel>("tsslActiveJob").Text);
                // A sensor the gateway's own node registers meanwhile is counted as it comes.
                Window.Pump(() => Scalar("SELECT COUNT(*) FROM [Sensor] JOIN [Node] ON [Node].[ID] = [NodeID] WHERE [JobID] = 0 AND [Hidden] = 0").ToString() == window.Get<Label>("lblGatewayTotalSensors").Text, "the sensor count");
                Assert.Equal("1", window.Get<Label>("lblGatewayActiveAlarms").Text);
                int count = 0;

                // The gateway's own node may send readings too, so the label is compared with
                // the count of unsynced readings once the test's reading is stored.
                Func<bool> stored = () => Scalar("SELECT COUNT(*) FROM [SensorData] JOIN [Sensor] ON [Sensor].[ID] = [Sensor] WHERE [Name] = 'S13-0'") == count;
                tabs.SelectedTab = window.Get<TabPage>("tabGateway");
                // The count goes up only while the tab shows, so it is read afresh as a click does.
                typeof(MainForm).GetMethod("tabControl1_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Form, new object[] { tabs, EventArgs.Empty });
                count = 1;
                int before = int.Parse(queue.Text);
                window.Plugin.Streams[0].Push(new TestReadingMsg(13, 0, 100, new DateTime(2024, 6, 1, 8, 0, 0)));
                Window.Pump(() => stored() && int.Parse(queue.Text) > before, "the unsynced count to go up");

                tabs.SelectedIndex = 0;
                count = 2;
                window.Plugin.Streams[0].Push(new TestReadingMsg(13, 0, 101, new DateTime(2024, 6, 1, 8, 1, 0)));
                Window.Pump(stored, "the second reading");
                Application.DoEvents();
                Assert.True(int.Parse(queue.Text) < AnalyticsSync.UploadCount());
                tabs.SelectedTab = window.Get<TabPage>("tabGateway");
                typeof(MainForm).GetMethod("tabControl1_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Form, new object[] { tabs, EventArgs.Empty });
                Assert.Equal(AnalyticsSync.UploadCount().ToString(), queue.Text);
            }
        }

        /// <summary>
        /// The events tab lists the job's events, open ones pink; a reading that clears the
        /// alarm fills in Time Cleared and takes the pink away, and one that sets it again adds a
        /// pink row at the top. A header click reloads them in its order.
        /// </summary>
        [Fact]
        public void EventsTabShowsEventsAsTheyAreSetAndCleared()
        {
            using (Window window = NewWindow())
            {
                ListView events = window.Get<ListView>("lvwEvents");
                window.Get<TabControl>("MainTab").SelectedTab = window.Get<TabPage>("tabEvents");
                Window.Pump(() => events.Items.Count == 1 && events.Enabled, "the stored event");
                Color plain = new ListViewItem().BackColor;
                Assert.NotEqual(plain, events.Items[0].BackColor);
                Assert.Equal("High", events.Items[0].SubItems[2].Text);

                Send(window, 1000, 0);
                Window.Pump(() => events.Items[0].BackColor == plain, "the event to be cleared");
                Assert.StartsWith("24/06/01", events.Items[0].SubItems[1].Text);

                Send(window, 6000, 5);
                Window.Pump(() => events.Items.Count == 2, "the new event");
                Assert.NotEqual(plain, events.Items[0].BackColor);
                Assert.Equal(2, Scalar("SELECT COUNT(*) FROM [Event]"));

                typeof(MainForm).GetMethod("lvwEvents_ColumnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Form, new object[] { events, new ColumnClickEventArgs(1) });
                Window.Pump(() => events.Items.Count == 2 && events.Enabled, "the events in Time Cleared order");
                Assert.NotEqual(plain, events.Items[0].BackColor);
            }
        }

        /// <summary>
        /// While the job has an open event the window shows the alarm state and the node
        /// its alarm icon, and the window and tray icons change together. (Without a window
        /// manager, as under Xvfb, a window cannot be minimised, so the balloon is not reached.)
        /// </summary>
        [Fact]
        public void AlarmStateIsShownInTheWindowAndTray()
        {
            using (Window window = NewWindow())
            {
                Func<bool> alarm = () => window.Get<bool>("alarmActive");
                ListViewItem node = Row(window.Get<ListView>("lvwGrouping"), "Boiler room");
                Assert.True(alarm());

                Send(window, 1000, 0);
                Window.Pump(() => !alarm(), "the alarm state to clear");
                Assert.Equal(0, node.ImageIndex);
                Assert.Same(window.Form.Icon, window.Get<NotifyIcon>("trayIcon").Icon);

                Send(window, 6000, 5);
                Window.Pump(alarm, "the alarm state");
                Assert.Equal(1, node.ImageIndex);
            }
        }

        /// <summary>
        /// A node sending its log shows TxLog in green with a progress pop-up until its
        /// EndLog; a node in diagnostics shows cyan.
        /// </summary>
        [Fact]
        public void NodeStateAndLogTransferAreShown()
        {
            using (Window window = NewWindow())
            {
                ListView grouping = window.Get<ListView>("lvwGrouping");
                ListViewItem boiler = Row(grouping, "Boiler room");
                ListViewItem roof = Row(grouping, "Roof");
                Func<bool> progress = () => Application.OpenForms.OfType<CALLEMEX.Common.UI.Forms.ProgressNotificationForm>().Any();
                try
                {
                    window.Plugin.Streams[0].Push(new TestStartLogMsg(12, 500));
                    Window.Pump(() => boiler.SubItems[2].Text == "TxLog", "TxLog");
                    Assert.Equal(Color.Green, boiler.SubItems[2].BackColor);
                    Assert.True(progress());

                    window.Plugin.Streams[0].Push(new TestEndLogMsg(12));
                    Window.Pump(() => boiler.SubItems[2].Text == "Normal", "the end of the log");
                    Assert.False(progress());

                    window.Plugin.Streams[0].Push(new TestEnterDiagnosticsMsg(13));
                    Window.Pump(() => roof.SubItems[2].Text == "Diagnostics", "diagnostics");
                    Assert.Equal(Color.Cyan, roof.SubItems[2].BackColor);
                }
                finally
                {
                    NodeStateMonitor.SetNodeState(12, NodeState.Normal);
                    NodeStateMonitor.SetNodeState(13, NodeState.Normal);
                }
            }
        }

        /// <summary>
        /// View > Touchscreen stores TouchUI, switches the image list and the tab size, and
        /// the next window starts in it.
        /// </summary>
        [Fact]
        public void TouchscreenLayoutIsAppliedAndRemembered()
        {
            using (Window window = NewWindow())
            {
                Assert.Equal(new Size(96, 19), window.Get<TabControl>("MainTab").ItemSize);
                window.Item("menuViewTouchscreen").PerformClick();
                Assert.Equal("True", TestDatabase.Scalar("SELECT [Value] FROM [Settings] WHERE [Name] = 'TouchUI'"));
                Assert.Equal(new Size(150, 24), window.Get<TabControl>("MainTab").ItemSize);
                Assert.Same(window.Get<ImageList>("imageListTouch"), window.Get<ListView>("lvwGrouping").SmallImageList);

                window.Close();
                window.Open();
                Assert.True(((ToolStripMenuItem)window.Item("menuViewTouchscreen")).Checked);
                Assert.Equal(new Size(150, 24), window.Get<TabControl>("MainTab").ItemSize);
            }
        }

        /// <summary>
        /// View > Full Screen takes the border off and fills the screen; Alt+Enter brings
        /// the window back as it was.
        /// </summary>
        [Fact]
        public void FullScreenFillsTheScreenAndAltEnterRestores()
        {
            using (Window window = NewWindow())
            {
                Rectangle before = window.Form.Bounds;
                window.Item("menuViewFullScreen").PerformClick();
                Application.DoEvents();
                Assert.Equal(FormBorderStyle.None, window.Form.FormBorderStyle);
                Assert.Equal(Screen.FromControl(window.Form).Bounds, window.Form.Bounds);

                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Form, new object[] { new KeyEventArgs(Keys.Alt | Keys.Enter) });
                Application.DoEvents();
                Assert.Equal(FormBorderStyle.Sizable, window.Form.FormBorderStyle);
                Assert.Equal(before, window.Form.Bounds);
                Assert.False(((ToolStripMenuItem)window.Item("menuViewFullScreen")).Checked);
            }
        }

        /// <summary>
        /// The Graph and Alarms buttons collapse and open their panes and store the choice;
        /// Raw Data switches the sensor view to raw counts.
        /// </summary>
        [Fact]
        public void GraphAndAlarmPanesAndRawValuesAreSwitched()
        {
            using (Window window = NewWindow())
            {
                ((ToolStripButton)window.Item("tsbShowTimegraph")).PerformClick();
                Assert.True(window.Get<SplitContainer>("splitContainerTimeGraph").Panel2Collapsed);
                Assert.Equal("False", TestDatabase.Scalar("SELECT [Value] FROM [Settings] WHERE [Name] = 'ShowTimeGraph'"));

                ((ToolStripButton)window.Item("tsbShowAlarmsPane")).PerformClick();
                Assert.False(window.Get<SplitContainer>("splitContainerAlarmsPane").Panel2Collapsed);
                Assert.Equal("True", TestDatabase.Scalar("SELECT [Value] FROM [Settings] WHERE [Name] = 'ShowAlarmsTab'"));

                window.Item("tsmiRawData").PerformClick();
                Assert.True(window.Get<SensorListView>("slvSensors").RawData);
            }
        }

        /// <summary>
        /// View > Settings... refuses a password without a user and keeps the dialog open;
        /// a user and password are stored together, and enabling the scheduled sync starts the
        /// status bar's countdown.
        /// </summary>
        [Fact]
        public void SettingsDialogStoresTheSettingsAndRefusesAPasswordWithoutUser()
        {
            using (Window window = NewWindow())
            {
                int messages = 0;
                Window.WithDialog<SettingsForm>(() => window.Item("menuViewSettings").PerformClick(), dialog =>
                {
                    object values = DialogRunner.Find<PropertyGrid>(dialog, "propertyGrid").SelectedObject;
                    Action<string, object> set = (name, value) => values.GetType().GetProperty(name).SetValue(values, value);
                    set("SMTPPassword", "p");
                    Window.WithDialog<Form>(() => DialogRunner.Find<Button>(dialog, "btnOK").PerformClick(), box => { messages++; box.Close(); });
                    Assert.True(dialog.Visible);

                    set("SMTPUser", "u");
                    set("ScheduledExportEnabled", true);
                    set("ScheduledExportFrequency", TimeSpan.FromSeconds(30));
                    DialogRunner.Find<Button>(dialog, "btnOK").PerformClick();
                });
                Assert.Equal(1, messages);
                Assert.Equal("u:p", TestDatabase.Scalar("SELECT [Value] FROM [Settings] WHERE [Name] = 'SMTPCredentials'"));
                Assert.Equal("30", TestDatabase.Scalar("SELECT [Value] FROM [Settings] WHERE [Name] = 'ScheduledExportFrequency'"));
                Assert.True(window.Get<Timer>("timerCountdownExport").Enabled);
                Window.Pump(() => window.Get<ToolStripStatusLabel>("toolStripStatusExport").Text.StartsWith("Next sync in"), "the countdown");
            }
        }

        /// <summary>
        /// An error that JalviRen logs shows the status bar's Debug Log link, and the link
        /// opens the log with the error in it; an information entry shows no link. The log is a
        /// Mono local-file event log here, as MONO_EVENTLOG_TYPE makes it for the program.
        /// </summary>
        [Fact]
        public void DebugLogLinkAppearsOnAnErrorAndShowsTheLog()
        {
            FieldInfo field = typeof(ErrorHandler).GetField("eventLog", BindingFlags.NonPublic | BindingFlags.Static);
            string directory = Path.Combine(Path.GetTempPath(), "jalviren-evlog-" + Guid.NewGuid().ToString("N"));
            string type = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");
            if (ErrorHandler.EventLog == null)
                ErrorHandler.Initialize();
            object before = field.GetValue(null);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + directory);
            EventLog.CreateEventSource(ErrorHandler.EVENT_LOG_SOURCE, "Application");
            EventLog log = new EventLog("Application");
            log.Source = ErrorHandler.EVENT_LOG_SOURCE;
            log.EnableRaisingEvents = true;
            EventLogTraceListener listener = new EventLogTraceListener(log);
            // Trace's listeners are read afresh first: set up while another test had swapped the
            // app config, they would be read again later, without this one.
            Trace.Refresh();
            Trace.Listeners.Add(listener);
            field.SetValue(null, log);
            try
            {
                using (Window window = NewWindow())
                {
                    ToolStripStatusLabel link = window.Get<ToolStripStatusLabel>("tsslErrors");
                    Trace.TraceInformation("nothing wrong");
                    Window.Pump(() => log.Entries.Cast<EventLogEntry>().Any(entry => entry.Message.Contains("nothing wrong")), "the information entry");
                    DateTime end = DateTime.UtcNow.AddSeconds(1);
                    Window.Pump(() => DateTime.UtcNow > end, "a second");
                    // An information entry alone shows no link (another test's background task
                    // may log an error meanwhile, which does).
                    Assert.False(link.Visible && log.Entries.Cast<EventLogEntry>().All(entry => entry.EntryType == EventLogEntryType.Information));

                    ErrorHandler.Handle(new InvalidOperationException("boom"), false);
                    Window.Pump(() => link.Visible, "the Debug Log link");

                    string[] messages = null;
                    Window.WithDialog<DebugLogForm>(() => link.PerformClick(), dialog =>
                    {
                        messages = DialogRunner.Find<ListView>(dialog, "lvwEntries").Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text).ToArray();
                        dialog.Close();
                    });
                    Assert.Contains(messages, m => m.Contains("boom"));
                    // Viewing hides the link, unless another error has been logged since.
                    string[] others = log.Entries.Cast<EventLogEntry>().Where(entry => entry.EntryType != EventLogEntryType.Information && !entry.Message.Contains("boom")).Select(entry => entry.Message).ToArray();
                    Assert.False(link.Visible && others.Length == 0);
                }
            }
            finally
            {
                field.SetValue(null, before);
                Trace.Listeners.Remove(listener);
                log.Dispose();
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", type);
                Directory.Delete(directory, true);
            }
        }

        /// <summary>
        /// Help > About shows the splash screen as the About box; Help > Manual, with no
        /// Manual.pdf beside the running exe (the test runner's), says it cannot open it.
        /// </summary>
        [Fact]
        public void HelpShowsTheAboutBoxAndTellsWhenTheManualCannotBeOpened()
        {
            using (Window window = NewWindow())
            {
                string title = null;
                Window.WithDialog<CALLEMEX.JalviRen.SplashScreen.SplashScreen>(() => window.Item("menuHelpAbout").PerformClick(), about =>
                {
                    title = about.Text;
                    about.Close();
                });
                Assert.Equal("About JalviRen", title);

                string message = null;
                Window.WithDialog<Form>(() => window.Item("menuHelpManual").PerformClick(), box =>
                {
                    message = Window.MessageText(box);
                    box.Close();
                });
                Assert.Contains("Cannot find or open the manual", message);
            }
        }
    }
}

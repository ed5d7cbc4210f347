/*
 * Runs the Analytics features end to end through the program's forms, private menu handlers and
 * sync classes. Each test uses a fresh test database and an AnalyticsSite that serves users,
 * projects and gateways and keeps what it receives in Server.Store, which tests read under a lock.
 * The helpers commission this gateway as the wizard would and let a second gateway of the same
 * project sync its own jobs. They also insert a local job tree and unsent readings. ScheduledSync
 * and OnlineTaskManager are static: they are initialised before use, and handlers added to their
 * events are removed in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CALLEMEX.Analytics;
using CALLEMEX.Analytics.Synchronization;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Data;
using Stubs.AnalyticsServer;
using Xunit;
using SyncJob = CALLEMEX.Analytics.Synchronization.Job;
using SyncNode = CALLEMEX.Analytics.Synchronization.Node;
using SyncSensor = CALLEMEX.Analytics.Synchronization.Sensor;

namespace JalviRen.Tests.Analytics
{
    /// <summary>
    /// The Analytics jobs through the program's own forms, menu handlers and sync engine, against
    /// the Analytics stand-in that the program's app config names.
    /// </summary>
    public class AnalyticsJobTests
    {
        /// <summary>
        /// Creation and modification time of every record the other gateway syncs.
        /// </summary>
        private static readonly DateTime T = new DateTime(2020, 1, 2, 3, 4, 5);

        #region Helpers
        /// <summary>
        /// Serialises and commissions this gateway as the wizard does, and stores what it got.
        /// </summary>
        private static void Commission(AnalyticsSite site)
        {
            // A user session serialises the gateway, which yields its ID, and commissioning that
            // ID into the site's project yields its key. Both are kept in AppSettings for the code
            // under test to use.
            using (AnalyticsClient user = site.User())
            {
                AppSettings.GatewayID = user.Serialize("North");
                AppSettings.GatewayKey = user.Commission(AppSettings.GatewayID, site.ProjectID);
            }
            AppSettings.GatewayName = "North";
            // Names the server entry "local", the same entry the wizard test picks from its list.
            AppSettings.APIServerName = "local";
            AppSettings.AnalyticsProjectID = site.ProjectID;
            AppSettings.AnalyticsProjectName = "Site A";
        }

        /// <summary>
        /// Another gateway of the project syncs the jobs "Press" (a node with a temperature and a
        /// moisture sensor that it compensates) and "Dryer" (a node with one sensor).
        /// </summary>
        private static void OtherGatewaySyncs(AnalyticsSite site)
        {
            int gwID;
            string key;
            using (AnalyticsClient user = site.User())
            {
                // South gets its own ID and key, so it syncs as a separate gateway of the same
                // project.
                gwID = user.Serialize("South");
                key = user.Commission(gwID, site.ProjectID);
            }
            Gateway gateway = new Gateway(gwID, "South", T);
            SyncJob press = SyncJob.FromLocalID(1, "Press", "Dock 4", "Cy", "555", T, T);
            SyncJob dryer = SyncJob.FromLocalID(2, "Dryer", "Dock 5", "Di", "556", T, T);
            SyncNode pressNode = SyncNode.FromLocalID(1, 8192, "Press node", T, T);
            SyncNode dryerNode = SyncNode.FromLocalID(2, 8193, "Dryer node", T, T);
            gateway.AddJob(press);
            gateway.AddJob(dryer);
            press.AddNode(pressNode);
            dryer.AddNode(dryerNode);
            pressNode.AddSensor(SyncSensor.FromLocalID(1, "Press temp", 3, 0, "", null, -1, 0, 0, 0, 0, T, T));
            // Press moisture names Press temp through a local link with ID 1, so a later import
            // has to land that link on the local copy of Press temp.
            pressNode.AddSensor(SyncSensor.FromLocalID(2, "Press moisture", 2, 1, "", new SyncID(SyncIDType.Local, 1), 12, -3, 0, 0, 0, T, T));
            dryerNode.AddSensor(SyncSensor.FromLocalID(3, "Dryer humidity", 8, 0, "", null, -1, 0, 0, 0, 0, T, T));
            using (AnalyticsClient client = new AnalyticsClient(site.Destination, gwID, key, "tests"))
                client.SyncSchema(new Schema(gateway));
        }

        /// <summary>
        /// A local job with one node of two sensors, a temperature sensor and a moisture sensor
        /// compensated by it; returns their IDs.
        /// </summary>
        private static int[] AddJob(int id, string name, int phyID)
        {
            // The job takes the ID given, so tests can refer to it; node and sensor IDs are
            // generated.
            TestDatabase.Execute(string.Format("INSERT INTO Job (ID, Name, Created, Modified, Address, ContactPerson, ContactPhone, Archived) VALUES ({0}, '{1}', '2020-01-02 03:04:05.000', '2020-01-02 03:04:05.000', 'Mill Rd', 'Ann', '555', 0)", id, name));
            TestDatabase.Execute(string.Format("INSERT INTO Node (JobID, PhyID, Name, Hidden, Created, Modified) VALUES ({0}, {1}, '{2} node', 0, '2020-01-02 03:04:05.000', '2020-01-02 03:04:05.000')", id, phyID, name));
            // The ID just generated is read back as the table's highest. Count serves here to read
            // any integer scalar.
            int node = TestDatabase.Count("SELECT MAX(ID) FROM Node");
            TestDatabase.Execute(string.Format("INSERT INTO Sensor (Name, SensorType, State, PollingFreq, Input, Comments, WoodTypeID, NodeID, Created, Modified, Offset) VALUES ('{0} temp', 3, 1, 0, 0, '', -1, {1}, '2020-01-02 03:04:05.000', '2020-01-02 03:04:05.000', 0)", name, node));
            int temperature = TestDatabase.Count("SELECT MAX(ID) FROM Sensor");
            // The moisture sensor points at the temperature sensor through TempSensorID. It has
            // input 1, wood type 12 and offset -3.
            TestDatabase.Execute(string.Format("INSERT INTO Sensor (Name, SensorType, State, PollingFreq, Input, Comments, WoodTypeID, TempSensorID, NodeID, Created, Modified, Offset) VALUES ('{0} moisture', 2, 1, 0, 1, 'oak', 12, {1}, {2}, '2020-01-02 03:04:05.000', '2020-01-02 03:04:05.000', -3)", name, temperature, node));
            // The temperature sensor comes first and the moisture sensor second; tests index into
            // this order.
            return new[] { temperature, TestDatabase.Count("SELECT MAX(ID) FROM Sensor") };
        }

        private static void AddReading(int sensor, DateTime date, int raw)
        {
            // Each reading starts with Exported 0, so the next sync has to send it. Value holds
            // the given raw number, and Converted is 0.
            TestDatabase.Execute(string.Format("INSERT INTO SensorData (Sensor, Date, Value, Converted, Exported) VALUES ({0}, '{1:yyyy-MM-dd HH:mm:ss.fff}', {2}, 0, 0)", sensor, date, raw));
        }

        private static void Run(MainForm form, string handler)
        {
            // Calls a private click handler by reflection, with the form as sender, as a menu
            // click would.
            typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }
        #endregion

        /// <summary>
        /// Analytics, Commission...: login, the naming page registers the gateway, the project's
        /// jobs are offered for the merge (under "Any Job" another gateway's too); a local job
        /// merged into one takes its ID, one set to (DELETE) goes with its tree, the rest are new,
        /// and the key is stored.
        /// </summary>
        [Fact]
        public void CommissioningWizardRegistersMergesLocalJobsIntoTheProjectAndStoresTheKey()
        {
            using (new TestDatabase())
            using (AnalyticsSite site = new AnalyticsSite())
            {
                // The other gateway's jobs must already be on the service for the wizard to offer
                // them for the merge.
                OtherGatewaySyncs(site);
                // Local Press is merged into the other gateway's Press below; Yard, on node 4097,
                // is set to be deleted.
                AddJob(1, "Press", 4096);
                AddJob(2, "Yard", 4097);

                using (CommissionGatewayForm form = new CommissionGatewayForm())
                using (System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer { Interval = 30000 })
                {
                    List<string> messages = null;
                    guard.Tick += (o, e) => form.DialogResult = DialogResult.Abort;
                    // Answer runs the script while answering any message box and returns their
                    // texts. The script starts once the form is shown.
                    form.Shown += (o, e) => messages = AnalyticsSite.Answer(() =>
                    {
                        guard.Start();
                        Button next = UI.DialogRunner.Find<Button>(form, "btnNext");
                        ComboBox servers = UI.DialogRunner.Find<ComboBox>(form, "cmbDestinationSrv");
                        servers.SelectedItem = servers.Items.Cast<APIClientInfo>().Single(d => d.Name == "local");
                        UI.DialogRunner.Find<TextBox>(form, "txtUsername").Text = AnalyticsSite.USER;
                        UI.DialogRunner.Find<TextBox>(form, "txtPassword").Text = AnalyticsSite.PASSWORD;
                        // Each Next click passes one page: the login, then the name page that
                        // registers the gateway, then the project page.
                        next.PerformClick();
                        UI.DialogRunner.Find<TextBox>(form, "txtGatewayName").Text = "North";
                        next.PerformClick();
                        UI.DialogRunner.Find<ListView>(form, "lvProjects").Items[0].Selected = true;
                        next.PerformClick();
                        // Offers the jobs of every gateway in the project for the merge, not only
                        // this gateway's own.
                        UI.DialogRunner.Find<RadioButton>(form, "rbMergeAny").Checked = true;

                        DataGridView grid = UI.DialogRunner.Find<DataGridView>(form, "dgvMergeJobs");
                        // Column 0 holds the local job ID, and column 2 holds the merge choice.
                        DataGridViewComboBoxCell press = (DataGridViewComboBoxCell)grid.Rows.Cast<DataGridViewRow>().Single(r => (int)r.Cells[0].Value == 1).Cells[2];
                        press.Value = press.Items.Cast<object>().Single(i => i.ToString().EndsWith("] Press"));
                        // Mono's combo cell keeps the title of the item picked.
                        grid.Rows.Cast<DataGridViewRow>().Single(r => (int)r.Cells[0].Value == 2).Cells[2].Value = "(DELETE)";
                        // Two more Next clicks finish the wizard, and no message box may appear on
                        // the way.
                        next.PerformClick();
                        next.PerformClick();
                    });
                    Assert.Equal(DialogResult.OK, form.ShowDialog());
                    Assert.Empty(messages);
                }

                int gwID = AppSettings.GatewayID;
                lock (site.Server.Store)
                {
                    GatewayRecord gateway = site.Server.Store.Gateways.Single(g => g.ID == gwID);
                    Assert.Equal("North", gateway.Name);
                    Assert.Equal(gateway.Key, AppSettings.GatewayKey);
                    Assert.Equal(site.ProjectID, gateway.ProjectID);
                    // Local job 1 now carries the remote Press job's ID as its AnalyticsID.
                    int remotePress = site.Server.Store.Jobs.Single(j => j.Get("name") == "Press").ID;
                    Assert.Equal(remotePress, TestDatabase.Count("SELECT AnalyticsID FROM Job WHERE ID = 1"));
                }
                Assert.Equal("local", AppSettings.APIServerName);
                Assert.Equal(site.ProjectID, AppSettings.AnalyticsProjectID);
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM Job WHERE ID = 2"));
                // Yard's node went with its job.
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM Node WHERE PhyID = 4097"));
                // Of the IDs 0 to 2, jobs 0 and 1 remain and job 2 is gone.
                Assert.Equal(new[] { 0, 1 }, Enumerable.Range(0, 3).Where(id => TestDatabase.Count("SELECT COUNT(*) FROM Job WHERE ID = " + id) == 1));
            }
        }

        /// <summary>
        /// Program.Serialize's form: a new gateway by name, or one the service lists as not
        /// registered, which it then registers again.
        /// </summary>
        [Fact]
        public void RegisterFormSerialisesANewGatewayOrTakesBackAnUnregisteredOne()
        {
            using (new TestDatabase())
            using (AnalyticsSite site = new AnalyticsSite())
            using (AnalyticsClient user = site.User())
            {
                // Registers Spare and unregisters it at once, so the form's list of existing
                // gateways shows exactly that one.
                int spare = user.Serialize("Spare");
                user.Unserialize(spare);

                // The first pass registers a new gateway by name, and the second takes back Spare.
                // The ID is cleared each time, so the assertions see the ID this pass stored.
                foreach (bool existing in new[] { false, true })
                {
                    AppSettings.GatewayID = 0;
                    int messages;
                    using (SerializeGatewayForm form = new SerializeGatewayForm(user))
                    {
                        Assert.Equal(DialogResult.OK, UI.DialogRunner.Run(form, () =>
                        {
                            if (existing)
                            {
                                UI.DialogRunner.Find<RadioButton>(form, "rbExistingGateway").Checked = true;
                                ListView list = UI.DialogRunner.Find<ListView>(form, "lvExistingGateway");
                                // Column 1 of the list holds the gateway name.
                                Assert.Equal(new[] { "Spare" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                                list.Items[0].Selected = true;
                            }
                            else
                            {
                                UI.DialogRunner.Find<TextBox>(form, "txtGatewayName").Text = "West";
                            }
                            UI.DialogRunner.Find<Button>(form, "btnSerialize").PerformClick();
                        }, out messages));
                    }
                    // Neither path may show a message.
                    Assert.Equal(0, messages);
                    lock (site.Server.Store)
                    {
                        GatewayRecord gateway = site.Server.Store.Gateways.Single(g => g.ID == AppSettings.GatewayID);
                        Assert.Equal(existing ? "Spare" : "West", gateway.Name);
                        Assert.Equal(gateway.Name, AppSettings.GatewayName);
                        Assert.True(gateway.Serialized);
                    }
                }
                // The last pass took back Spare, so Spare's ID is the one left in AppSettings.
                Assert.Equal(spare, AppSettings.GatewayID);
            }
        }

        /// <summary>
        /// Sync now (ScheduledSync.Export through AnalyticsSync and a SyncTask on the online task
        /// manager): the jobs get their Analytics IDs, every unsent reading reaches the service and
        /// is marked; with a wrong key the sync fails, says so, and the new reading stays unsent.
        /// </summary>
        [Fact]
        public void SyncNowSendsSchemaAndEveryUnsentReadingAndAWrongKeyFails()
        {
            using (new TestDatabase())
            using (AnalyticsSite site = new AnalyticsSite())
            {
                Commission(site);
                int[] sensors = AddJob(1, "Kiln", 4096);
                // 125 readings a minute apart for each of the two sensors, ending about three
                // hours ago: 250 unsent in all.
                DateTime start = DateTime.Now.AddHours(-5);
                for (int i = 0; i < 125; i++)
                    foreach (int sensor in sensors)
                        AddReading(sensor, start.AddMinutes(i), 1000 + i);
                List<string> statuses = new List<string>();
                // StatusChanged may be raised off the test thread, so the list is locked on every
                // add.
                Action<string> status = s => { lock (statuses) statuses.Add(s); };
                // Both static classes are initialised before an export runs.
                OnlineTaskManager.Init();
                ScheduledSync.Init();
                ScheduledSync.StatusChanged += status;
                try
                {
                    Assert.True(ScheduledSync.Export(true));
                    Assert.Equal("Success", statuses.Last());
                    Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorData WHERE Exported = 0"));
                    Assert.Equal(2, TestDatabase.Count("SELECT COUNT(*) FROM Job WHERE AnalyticsID IS NOT NULL"));
                    lock (site.Server.Store)
                    {
                        Assert.Equal(250, site.Server.Store.Readings.Count);
                        SyncRecord moisture = site.Server.Store.Sensors.Single(s => s.Get("name") == "Kiln moisture");
                        // The local moisture sensor's AnalyticsID matches the ID the service gave
                        // it.
                        Assert.Equal(moisture.ID, TestDatabase.Count("SELECT AnalyticsID FROM Sensor WHERE ID = " + sensors[1]));
                        Assert.Equal(125, site.Server.Store.Readings.Count(r => r.SensorID == moisture.ID));
                    }

                    // A wrong key makes the next export fail, and the reading added after it keeps
                    // Exported 0.
                    AppSettings.GatewayKey = "wrong";
                    AddReading(sensors[0], DateTime.Now, 7);
                    Assert.False(ScheduledSync.Export(true));
                    Assert.Equal("Failed", statuses.Last());
                    Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM SensorData WHERE Exported = 0"));
                }
                finally
                {
                    // StatusChanged is static, so the handler is removed whatever the outcome.
                    ScheduledSync.StatusChanged -= status;
                }
            }
        }

        /// <summary>
        /// The scheduled sync with delete on: once uploaded, readings older than the window go,
        /// but a sensor whose alarm is on (its latest event open) keeps the reading that its
        /// two-hour off delay starts from.
        /// </summary>
        [Fact]
        public void ScheduledSyncDeletesUploadedReadingsOlderThanTheWindowExceptWhatAnAlarmNeeds()
        {
            using (new TestDatabase())
            using (AnalyticsSite site = new AnalyticsSite())
            {
                Commission(site);
                int[] sensors = AddJob(1, "Kiln", 4096);
                DateTime now = DateTime.Now;
                // Each reading's Value is its age in minutes, so the kept readings can be
                // identified by value.
                int[] minutesAgo = { 300, 180, 90, 10 };
                foreach (int sensor in sensors)
                    foreach (int minutes in minutesAgo)
                        AddReading(sensor, now.AddMinutes(-minutes), minutes);
                // OnSeconds is 600, and OffSeconds 7200 is the two-hour off delay. The alarm is
                // linked to the temperature sensor only.
                TestDatabase.Execute("INSERT INTO Alarm (AlarmName, OnValue, OffValue, WarningLevel, UseRawData, OnSeconds, OffSeconds, OnOperator, OffOperator, Created, Modified) VALUES ('Hot', 80, 70, 1, 0, 600, 7200, 0, 0, '2020-01-02 03:04:05.000', '2020-01-02 03:04:05.000')");
                TestDatabase.Execute("INSERT INTO SensorAlarm (SensorID, AlarmID) VALUES (" + sensors[0] + ", (SELECT MAX(AlarmID) FROM Alarm))");
                // A cleared event and then a later one with no OffDate, so the sensor's latest
                // event is open.
                TestDatabase.Execute("INSERT INTO Event (SensorAlarmID, OnDate, OffDate, ManualClear) VALUES ((SELECT MAX(ID) FROM SensorAlarm), '2020-01-02 03:04:05.000', '2020-01-02 04:04:05.000', 1)");
                TestDatabase.Execute("INSERT INTO Event (SensorAlarmID, OnDate, ManualClear) VALUES ((SELECT MAX(ID) FROM SensorAlarm), '2020-01-03 03:04:05.000', 0)");

                ManualResetEvent rescheduled = new ManualResetEvent(false);
                bool succeeded = false, deleting = false;
                // A tick that overlaps a running export fails at once and deletes too; only a
                // delete after an upload has succeeded is waited for.
                Action<string> status = s =>
                {
                    succeeded |= s == "Success";
                    deleting |= succeeded && s == "Deleting exported readings";
                };
                // Set only when the schedule moves on after a delete that followed a successful
                // upload.
                System.Action next = () => { if (deleting) rescheduled.Set(); };
                OnlineTaskManager.Init();
                ScheduledSync.Init();
                ScheduledSync.StatusChanged += status;
                ScheduledSync.NextExportChanged += next;
                try
                {
                    // Enabled is set last, after the delete settings. The one-second frequency
                    // makes a run come soon.
                    AppSettings.ScheduledExportDelete = true;
                    AppSettings.ScheduledExportDeleteWin = TimeSpan.FromHours(1);
                    AppSettings.ScheduledExportFrequency = TimeSpan.FromSeconds(1);
                    AppSettings.ScheduledExportEnabled = true;
                    // Fails the test if no such run completes within 30 seconds.
                    Assert.True(rescheduled.WaitOne(TimeSpan.FromSeconds(30)), "no scheduled sync ran");
                }
                finally
                {
                    // Stops the schedule and removes both static handlers, so no later test sees
                    // them.
                    AppSettings.ScheduledExportEnabled = false;
                    ScheduledSync.StatusChanged -= status;
                    ScheduledSync.NextExportChanged -= next;
                }

                lock (site.Server.Store)
                    Assert.Equal(8, site.Server.Store.Readings.Count);
                Func<int, int[]> kept = sensor => minutesAgo.Where(m => TestDatabase.Count("SELECT COUNT(*) FROM SensorData WHERE Value = " + m + " AND Sensor = " + sensor) == 1).ToArray();
                // Worked example: with a one-hour window, the readings at 300, 180 and 90 minutes
                // are older than the window, so the moisture sensor keeps only 10. The temperature
                // sensor's alarm is on, so it keeps 180, the newest reading at least 120 minutes
                // old, where the two-hour off delay starts. It also keeps 90, which lies inside
                // that delay; only 300 goes.
                Assert.Equal(new[] { 180, 90, 10 }, kept(sensors[0]));
                Assert.Equal(new[] { 10 }, kept(sensors[1]));
            }
        }

        /// <summary>
        /// Analytics, Import Jobs...: the project's jobs that are not here yet come in with their
        /// nodes and sensors, the temperature link among them kept; a second import finds none.
        /// </summary>
        [Fact]
        public void ImportJobsBringsTheProjectsOtherJobsWithNodesAndSensors()
        {
            using (new TestDatabase())
            using (AnalyticsSite site = new AnalyticsSite())
            using (MainForm main = new MainForm())
            {
                Commission(site);
                OtherGatewaySyncs(site);

                // The first import brings both of the other gateway's jobs, and the second finds
                // nothing new.
                Assert.Equal(new[] { "2 job(s) imported." }, AnalyticsSite.Answer(() => Run(main, "menuAnalyticsImportJobs_Click")));
                Assert.Equal(new[] { "There are no new jobs to import." }, AnalyticsSite.Answer(() => Run(main, "menuAnalyticsImportJobs_Click")));

                Assert.Equal(2, TestDatabase.Count("SELECT COUNT(*) FROM Job WHERE Name IN ('Press', 'Dryer') AND AnalyticsID IS NOT NULL"));
                Assert.Equal("Press node", TestDatabase.Scalar("SELECT Node.Name FROM Node JOIN Job ON Node.JobID = Job.ID WHERE Job.Name = 'Press'"));
                // All three imported sensors carry their Analytics IDs.
                Assert.Equal(3, TestDatabase.Count("SELECT COUNT(*) FROM Sensor WHERE AnalyticsID IS NOT NULL"));
                // The temperature link is rewritten to the local ID of the imported Press temp.
                Assert.Equal(TestDatabase.Scalar("SELECT ID FROM Sensor WHERE Name = 'Press temp'"), TestDatabase.Scalar("SELECT TempSensorID FROM Sensor WHERE Name = 'Press moisture'"));
                // The imported moisture sensor keeps its input, 1.
                Assert.Equal(1, TestDatabase.Count("SELECT Input FROM Sensor WHERE Name = 'Press moisture'"));
            }
        }

        /// <summary>
        /// Analytics, Decommission...: confirmed and logged in as a user, the service detaches the
        /// gateway and the project and key are forgotten; a wrong password is reported and changes
        /// nothing.
        /// </summary>
        [Fact]
        public void DecommissionDetachesTheGatewayAndAWrongPasswordChangesNothing()
        {
            using (new TestDatabase())
            using (AnalyticsSite site = new AnalyticsSite())
            using (MainForm main = new MainForm())
            {
                Commission(site);
                int gwID = AppSettings.GatewayID;

                // Answer supplies the user name and password to the login prompt. With the wrong
                // password, a second message reports the failed login.
                List<string> messages = AnalyticsSite.Answer(() => Run(main, "menuAnalyticsDecommission_Click"), AnalyticsSite.USER, "wrong");
                Assert.Equal(2, messages.Count);
                Assert.Contains("login failed", messages[1]);
                // The failed attempt leaves the project as it was.
                Assert.Equal(site.ProjectID, AppSettings.AnalyticsProjectID);

                messages = AnalyticsSite.Answer(() => Run(main, "menuAnalyticsDecommission_Click"), AnalyticsSite.USER, AnalyticsSite.PASSWORD);
                // With the right password, only one message appears.
                Assert.Single(messages);
                Assert.Equal(0, AppSettings.AnalyticsProjectID);
                Assert.Equal(string.Empty, AppSettings.GatewayKey);
                // The gateway keeps its ID; only the project and the key are cleared.
                Assert.Equal(gwID, AppSettings.GatewayID);
                lock (site.Server.Store)
                    Assert.False(site.Server.Store.Gateways.Single(g => g.ID == gwID).Commissioned);
            }
        }

        /// <summary>
        /// A sync whose upload the service fails (HTTP 500) while it holds more than 300 readings:
        /// the sync task retries with a quarter of the readings at a time until all are sent and
        /// marked.
        /// </summary>
        [Fact]
        public void FailedUploadIsRetriedInQuarterChunksUntilEveryReadingIsSent()
        {
            // Row count of each upload, in the order received, locked because the handler adds to
            // it.
            List<int> uploads = new List<int>();
            using (new TestDatabase())
            using (ApiServer server = new ApiServer((request, body) =>
            {
                switch (request.QueryString["action"])
                {
                    case "syncSchema":
                        // Minimal schema reply naming gateway 7, the ID set below.
                        return "<schema version=\"2\"><gateway><gwID>7</gwID></gateway></schema>";
                    case "uploadData":
                        int rows;
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(new System.IO.Compression.GZipStream(new System.IO.MemoryStream(body), System.IO.Compression.CompressionMode.Decompress)))
                            rows = reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
                        lock (uploads)
                            uploads.Add(rows);
                        // Any upload over 300 rows fails.
                        return rows > 300 ? null : "<result/>";
                    default:
                        return "<result><login>success</login></result>";
                }
            }))
            using (new AnalyticsSite(server.Destination))
            {
                AppSettings.APIServerName = "local";
                AppSettings.GatewayID = 7;
                AppSettings.GatewayKey = "key";
                int[] sensors = AddJob(1, "Kiln", 4096);
                // Gives each sensor an Analytics ID of its own ID plus 100, so every reading has a
                // target on the service.
                TestDatabase.Execute("UPDATE Sensor SET AnalyticsID = ID + 100");
                DateTime start = DateTime.Now.AddDays(-1);
                // 500 readings for each of two sensors: 1000 unsent.
                for (int i = 0; i < 500; i++)
                    foreach (int sensor in sensors)
                        AddReading(sensor, start.AddMinutes(i), i);
                OnlineTaskManager.Init();

                Assert.True(AnalyticsSync.Sync(true));
                // Worked example: the 1000-row upload fails. A quarter of 1000 is 250, under the
                // 300 limit, so four uploads of 250 send everything.
                Assert.Equal(new[] { 1000, 250, 250, 250, 250 }, uploads);
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorData WHERE Exported = 0"));
            }
        }

        /// <summary>
        /// The error dialog's report (ErrorHandler.ReportError) reaches the address the app config
        /// names, with this gateway's ID and a token whose hash the service checks; with the
        /// service down it fails.
        /// </summary>
        [Fact]
        public void ErrorReportReachesTheConfiguredAddressAndFailsWhenTheServiceIsDown()
        {
            using (new TestDatabase())
            {
                OnlineTaskManager.Init();
                using (AnalyticsSite site = new AnalyticsSite())
                {
                    AppSettings.GatewayID = 7;
                    // Sent with gateway ID 7, the ID set just above.
                    Assert.True(ErrorHandler.ReportError("System.Exception: boom"));
                    lock (site.Server.Store)
                    {
                        ErrorReport report = site.Server.Store.ErrorReports.Single();
                        Assert.Equal(7, report.GatewayID);
                        Assert.Equal("System.Exception: boom", report.Text);
                    }
                    // Stops the server, so the second report cannot be delivered and returns
                    // false.
                    site.Server.Dispose();
                    Assert.False(ErrorHandler.ReportError("System.Exception: boom"));
                }
            }
        }
    }
}

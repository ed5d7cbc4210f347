/*
 * Drives the Jobs tab end to end. Each test builds a JobsTab, which puts a JobControl on a shown
 * form over a fresh TestDatabase. It then presses the control's buttons and menu items and answers
 * the dialogs they open through Modal. Outcomes are read straight from the database with SQL, and
 * the control's own list is checked only where it is the thing under test. Rows written with SQL
 * behind the control's back need RefreshJobs before the list shows them, and static settings a
 * test changes, such as the active job, are put back before it ends.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.UI.Controls;
using JalviRen.Tests.Data;
using Xunit;

namespace JalviRen.Tests.JobsNodes
{
    /// <summary>
    /// The Jobs tab: JobControl on a shown form, its buttons and menu items
    /// clicked and its dialogs filled in as a user does.
    /// </summary>
    public class JobsTests
    {
        /// <summary>
        /// Holds the fixture for one test. Dispose closes the form before the database goes, so the
        /// control is torn down while its data still exists.
        /// </summary>
        private sealed class JobsTab : IDisposable
        {
            /// <summary>
            /// Field initializers run in declaration order, so the test database exists before the
            /// JobControl below is constructed.
            /// </summary>
            public readonly TestDatabase Database = new TestDatabase();
            public readonly Form Host = new Form();
            public readonly JobControl Control = new JobControl { Dock = DockStyle.Fill };

            public JobsTab()
            {
                Host.Controls.Add(Control);
                // Showing the form creates its window handles; buttons on a form that is never
                // shown cannot be selected, and PerformClick then does nothing.
                Host.Show();
            }

            /// <summary>
            /// The list is a private field of JobControl, found by name through Modal.Field, so
            /// renaming that field breaks every test here.
            /// </summary>
            public ListView Jobs { get { return Modal.Field<ListView>(Control, "lvwJobs"); } }

            public T Item<T>(string name) { return Modal.Field<T>(Control, name); }

            /// <summary>
            /// Sets Selected on every row, so rows not named are deselected. An ID with no row
            /// selects nothing, and each row's Tag must be a Job or the cast throws.
            /// </summary>
            public void Select(params int[] jobIDs)
            {
                foreach (ListViewItem item in Jobs.Items)
                    item.Selected = jobIDs.Contains(((Job)item.Tag).ID);
            }

            public void Dispose()
            {
                Host.Dispose();
                Database.Dispose();
            }
        }

        /// <summary>
        /// New... with a name and, when wanted, the nodes, sensors and groups of job 0.
        /// </summary>
        private static void NewJob(JobsTab tab, string name, bool import)
        {
            // The dialog that New... opens is answered by a handler that sets the name and the
            // import box, then presses Create Job.
            Modal.Run(() => tab.Item<Button>("btnNew").PerformClick(), Modal.Fill(form =>
            {
                Modal.Find<TextBox>(form, "tName").Text = name;
                Modal.Find<CheckBox>(form, "cbImportNodesSensors").Checked = import;
            }, "Create Job"));
        }

        /// <summary>
        /// Writes through the program's own data context rather than through the tab: one node with
        /// one sensor, and a group holding that sensor, all under jobID.
        /// </summary>
        private static void AddNodeWithSensorAndGroup(int jobID, int phyID)
        {
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                Node node = new Node { JobID = jobID, PhyID = phyID, Name = "Node " + phyID, Created = DateTime.UtcNow, Modified = DateTime.UtcNow };
                Sensor sensor = new Sensor { Name = "Probe", Input = 2, SensorType = 3, WoodTypeID = -1, Offset = 7, State = 1, Created = DateTime.UtcNow, Modified = DateTime.UtcNow };
                // Because the sensor is attached to the node and the link to the group, the two
                // InsertOnSubmit calls below store all four rows in one SubmitChanges.
                node.Sensor.Add(sensor);
                SensorGroup group = new SensorGroup { GroupName = "North", JobID = jobID, Created = DateTime.UtcNow, Modified = DateTime.UtcNow };
                group.SensorGroupRel.Add(new SensorGroupRel { Sensor = sensor });
                db.Node.InsertOnSubmit(node);
                db.SensorGroup.InsertOnSubmit(group);
                db.SubmitChanges();
            }
        }

        [Fact]
        public void ArchivedJobsShowOnlyWhenAsked()
        {
            using (JobsTab tab = new JobsTab())
            {
                NewJob(tab, "North Site", false);
                NewJob(tab, "South Site", false);
                // The archive flag is set with SQL outside the control, so RefreshJobs is needed
                // before the list reflects it.
                TestDatabase.Execute("UPDATE Job SET Archived = 1 WHERE Name = 'South Site'");
                tab.Control.RefreshJobs();
                // Texts are sorted before comparing, so the list's own order does not matter;
                // Default is the job 0 row that the other tests also rely on.
                Assert.Equal(new[] { "Default", "North Site" }, tab.Jobs.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));

                // Ticking the box is enough to relist the jobs, since no RefreshJobs call follows
                // it.
                tab.Item<CheckBox>("chkShowArchived").Checked = true;
                Assert.Equal(new[] { "Default", "North Site", "South Site" }, tab.Jobs.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
            }
        }

        /// <summary>
        /// A new job takes NextJobID and, with import, a copy of job 0's nodes, sensors and groups
        /// under its own ID; a blank name is refused with a message and adds nothing.
        /// </summary>
        [Fact]
        public void NewJobCopiesTheChosenJobsConfiguration()
        {
            using (JobsTab tab = new JobsTab())
            {
                AddNodeWithSensorAndGroup(0, 12);
                // NextJobID is read before creating anything, so the two new jobs are expected at
                // next and next + 1.
                int next = AppSettings.NextJobID;
                NewJob(tab, "North Site", true);
                NewJob(tab, "Empty Site", false);

                Assert.Equal(next + 2, AppSettings.NextJobID);
                Assert.Equal("North Site", TestDatabase.Scalar("SELECT Name FROM Job WHERE ID = " + next));
                // Job 0's sensor had offset 7, so finding 7 under job next shows the sensor was
                // copied with its values rather than created fresh.
                Assert.Equal(7L, Convert.ToInt64(TestDatabase.Scalar("SELECT s.[Offset] FROM Sensor s JOIN Node n ON s.NodeID = n.ID WHERE n.PhyID = 12 AND s.Input = 2 AND n.JobID = " + next)));
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM SensorGroupRel r JOIN SensorGroup g ON r.SensorGroupID = g.GroupID WHERE g.GroupName = 'North' AND g.JobID = " + next));
                // The job made without import gets no nodes.
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM Node WHERE JobID = " + (next + 1)));

                int jobs = TestDatabase.Count("SELECT COUNT(*) FROM Job");
                // Create Job is pressed with the name left empty, OK closes the message and Cancel
                // closes the dialog. The returned list holds only the one message text.
                System.Collections.Generic.List<string> texts = Modal.Run(() => tab.Item<Button>("btnNew").PerformClick(),
                    Modal.Click("Create Job"), Modal.Click("OK"), Modal.Click("Cancel"));
                Assert.Equal(new[] { "Name field cannot be blank" }, texts);
                // The job count is unchanged, so the refused name added no row.
                Assert.Equal(jobs, TestDatabase.Count("SELECT COUNT(*) FROM Job"));
            }
        }

        /// <summary>
        /// Edit... stores the new name and contact and Modified; the default job can be neither
        /// edited nor renamed in place.
        /// </summary>
        [Fact]
        public void EditJobStoresItsDetailsButTheDefaultJobKeepsItsName()
        {
            using (JobsTab tab = new JobsTab())
            {
                NewJob(tab, "South Site", false);
                int id = Convert.ToInt32(TestDatabase.Scalar("SELECT ID FROM Job WHERE Name = 'South Site'"));
                // Kept as the raw stored object, so any change to the value makes the NotEqual
                // check below pass.
                object modified = TestDatabase.Scalar("SELECT Modified FROM Job WHERE ID = " + id);
                tab.Select(id);
                Modal.Run(() => tab.Item<Button>("btnEdit").PerformClick(), Modal.Fill(form =>
                {
                    Modal.Find<TextBox>(form, "tName").Text = "South Yard";
                    Modal.Find<TextBox>(form, "tContactPerson").Text = "Ann Lee";
                }, "Save"));

                Assert.Equal("South Yard", TestDatabase.Scalar("SELECT Name FROM Job WHERE ID = " + id));
                Assert.Equal("Ann Lee", TestDatabase.Scalar("SELECT ContactPerson FROM Job WHERE ID = " + id));
                Assert.NotEqual(modified, TestDatabase.Scalar("SELECT Modified FROM Job WHERE ID = " + id));

                tab.Select(0);
                // Edit is disabled for job 0, so the rename refusal is reached by calling the
                // private label-edit handler through reflection, with the index of the selected
                // row.
                Assert.False(tab.Item<Button>("btnEdit").Enabled);
                int row = tab.Jobs.Items.IndexOf(tab.Jobs.SelectedItems[0]);
                Assert.Equal(new[] { "The default job cannot be renamed" }, Modal.Run(() => typeof(JobControl).GetMethod("lvwJobs_AfterLabelEdit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(tab.Control, new object[] { tab.Jobs, new LabelEditEventArgs(row, "Renamed") }), Modal.Click("OK")));
                // Under Mono the edit that BeforeLabelEdit cancels ends with no new name, and does
                // nothing.
                Assert.Empty(Modal.Run(() => tab.Jobs.Items[row].BeginEdit()));
                // Neither path changed the default job's stored name.
                Assert.Equal("Default", TestDatabase.Scalar("SELECT Name FROM Job WHERE ID = 0"));
            }
        }

        /// <summary>
        /// Delete... removes the job with its nodes, sensors, readings and groups after the
        /// question; the default job cannot be chosen.
        /// </summary>
        [Fact]
        public void DeleteJobRemovesAllItsRowsButNotTheActiveJob()
        {
            using (JobsTab tab = new JobsTab())
            {
                NewJob(tab, "Old Site", false);
                int id = Convert.ToInt32(TestDatabase.Scalar("SELECT ID FROM Job WHERE Name = 'Old Site'"));
                AddNodeWithSensorAndGroup(id, 12);
                // Gives every sensor one reading. The zero counts below then show that the only
                // sensor and reading in the database belonged to this job.
                TestDatabase.Execute("INSERT INTO SensorData (Sensor, Date, Value, Converted) SELECT ID, '2024-01-01 00:00:00', 5, 5 FROM Sensor");
                tab.Control.RefreshJobs();

                tab.Select(0);
                // Job 0 cannot be picked for deletion, as the disabled button shows.
                Assert.False(tab.Item<Button>("btnDelete").Enabled);

                tab.Select(id);
                // Yes answers the confirmation question that Delete... asks.
                Modal.Run(() => tab.Item<Button>("btnDelete").PerformClick(), Modal.Click("Yes"));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM Job WHERE ID = " + id));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM Node WHERE JobID = " + id));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorGroup WHERE JobID = " + id));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM Sensor"));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorData"));
            }
        }

        /// <summary>
        /// Activate stores ActiveJobID and raises ActiveJobChanged; the active job can then not be
        /// chosen for deletion.
        /// </summary>
        [Fact]
        public void ActivateMakesTheJobActive()
        {
            using (JobsTab tab = new JobsTab())
            {
                NewJob(tab, "North Site", false);
                int id = Convert.ToInt32(TestDatabase.Scalar("SELECT ID FROM Job WHERE Name = 'North Site'"));
                int changedTo = -1;
                // Records the job ID that the event passes as its second argument; the -1 start
                // shows whether it fired at all.
                AppSettings.ActiveJobChangedEventArgs changed = (before, after) => changedTo = after;
                AppSettings.ActiveJobChanged += changed;
                try
                {
                    tab.Select(id);
                    tab.Item<Button>("btnActivate").PerformClick();
                }
                finally
                {
                    // The event is static on AppSettings, so the handler is removed even if the
                    // click throws, which keeps it from firing in later tests.
                    AppSettings.ActiveJobChanged -= changed;
                }

                Assert.Equal(id, changedTo);
                // The active job is stored as text in the Settings table.
                Assert.Equal(id.ToString(), TestDatabase.Scalar("SELECT [Value] FROM Settings WHERE Name = 'ActiveJobID'"));
                // The newly active job, still selected, cannot be deleted.
                Assert.False(tab.Item<Button>("btnDelete").Enabled);
                // Puts job 0 back as the active job so the setting does not carry into other
                // tests.
                AppSettings.ActiveJobID = 0;
            }
        }

        /// <summary>
        /// Copy and Paste... merge job 0's configuration into another job, with its groups only
        /// when that option is ticked, and JobPasted names the target.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void PasteJobMergesTheCopiedJobsConfiguration(bool groups)
        {
            using (JobsTab tab = new JobsTab())
            {
                AddNodeWithSensorAndGroup(0, 12);
                NewJob(tab, "East Site", false);
                int id = Convert.ToInt32(TestDatabase.Scalar("SELECT ID FROM Job WHERE Name = 'East Site'"));
                int pasted = -1;
                // Records the job ID carried by the event arguments; if the event never fires, -1
                // remains.
                tab.Control.JobPasted += (o, e) => pasted = e.JobID;

                tab.Select(0);
                // Copy takes job 0's configuration, and Paste then targets the job selected next.
                tab.Item<ToolStripMenuItem>("tsmiCopyJob").PerformClick();
                tab.Select(id);
                Modal.Run(() => tab.Item<ToolStripMenuItem>("tsmiPasteJob").PerformClick(), Modal.Fill(form =>
                    Modal.Find<CheckBox>(form, "cbImportSensorGroups").Checked = groups, "Paste"));

                Assert.Equal(id, pasted);
                // The sensor arrives whatever the option is set to, but group links arrive only
                // when it is ticked.
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM Sensor s JOIN Node n ON s.NodeID = n.ID WHERE n.PhyID = 12 AND n.JobID = " + id));
                Assert.Equal(groups ? 1 : 0, TestDatabase.Count("SELECT COUNT(*) FROM SensorGroupRel r JOIN SensorGroup g ON r.SensorGroupID = g.GroupID WHERE g.JobID = " + id));
            }
        }
    }
}

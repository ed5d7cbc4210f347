/*
 * Drives the main window's node list through the MainWindow wrapper, answering the dialogs it
 * opens with Modal's answer actions and checking the results in the database through TestDatabase.
 * Each test opens its own window in a using block, adds with SQL or AddReadings any rows it needs,
 * then clicks menu items by name. Where a real label edit or drag cannot be made, it calls private
 * MainForm handlers by reflection. Sensors are reached through MainWindow.SensorID from a physical
 * node ID. The two helpers find a row by its text and replay a label edit on it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using JalviRen.Tests.Data;
using Xunit;

namespace JalviRen.Tests.JobsNodes
{
    /// <summary>
    /// The node list of the main window: its File menu and context menus
    /// clicked, and their dialogs filled in, as a user does.
    /// </summary>
    public class NodesTests
    {
        /// <summary>
        /// Replays the end of an in-place edit of a row by calling MainForm's private
        /// lvwGrouping_AfterLabelEdit directly. The grouping list is the sender, and the row index
        /// and new label go in the event arguments. No edit box is ever opened.
        /// </summary>
        private static void AfterLabelEdit(MainWindow window, int row, string label)
        {
            typeof(CALLEMEX.JalviRen.UI.Forms.MainForm).GetMethod("lvwGrouping_AfterLabelEdit", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(window.Form, new object[] { window.Item<ListView>("lvwGrouping"), new LabelEditEventArgs(row, label) });
        }

        /// <summary>
        /// Returns the index of the first grouping row whose text equals the given one. First
        /// throws when no row has that text, so a missing row fails the test here.
        /// </summary>
        private static int Row(MainWindow window, string text)
        {
            ListView list = window.Item<ListView>("lvwGrouping");
            return list.Items.IndexOf(list.Items.Cast<ListViewItem>().First(i => i.Text == text));
        }

        [Fact]
        public void NewNodeIsListed()
        {
            using (MainWindow window = new MainWindow())
            {
                window.Click("menuFileNewNode", Modal.Fill(form =>
                {
                    Modal.Find<TextBox>(form, "txtNodeID").Text = "4711";
                    Modal.Find<TextBox>(form, "txtName").Text = "Attic";
                }, "Create Node"));

                // Only the list is checked here, not the stored node row.
                Assert.Contains("Attic", window.Item<ListView>("lvwGrouping").Items.Cast<ListViewItem>().Select(i => i.Text));
            }
        }

        /// <summary>
        /// Rename stores a node's name (a blank one is refused), Delete Data removes its readings
        /// in the chosen period, and Delete removes it with its sensors and readings.
        /// </summary>
        [Fact]
        public void NodeIsRenamedItsDataDeletedAndItIsDeleted()
        {
            using (MainWindow window = new MainWindow())
            {
                // Adds three readings for node 13's input-0 sensor, so Delete Data below has rows
                // to remove.
                MainWindow.AddReadings(MainWindow.SensorID(13, 0), 1, 2, 3);
                // The row is looked up by its old text both here and in the next call.
                AfterLabelEdit(window, Row(window, "Node 13"), "Boiler Room");
                // A label of a single space counts as blank. The handler's message box is the one
                // form answered, with OK. The texts Modal.Run records must be exactly that one
                // message.
                Assert.Equal(new[] { "Name field cannot be blank" }, Modal.Run(() => AfterLabelEdit(window, Row(window, "Node 13"), " "), Modal.Click("OK")));
                // The refused edit has left the name stored by the first rename unchanged.
                Assert.Equal("Boiler Room", TestDatabase.Scalar("SELECT Name FROM Node WHERE PhyID = 13"));

                window.SelectRows(13);
                // The period runs from an hour before now to an hour after. The test relies on the
                // readings just added falling inside it.
                window.Click("tsmiDeleteGroupingData", Modal.Fill(form =>
                {
                    Modal.Find<DateTimePicker>(form, "dtpFrom").Value = DateTime.Now.AddHours(-1);
                    Modal.Find<DateTimePicker>(form, "dtpTo").Value = DateTime.Now.AddHours(1);
                }, "Delete"));
                // Every reading is counted, not only node 13's, so this relies on no other sensor
                // having any.
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorData"));

                // A reading on the node's other sensor checks that Delete removes the readings of
                // each of its sensors, not just one.
                MainWindow.AddReadings(MainWindow.SensorID(13, 1), 4);
                window.Click("tsmiDeleteGrouping", Modal.Click("Yes"));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM Node WHERE PhyID = 13"));
                // Two sensor rows are left in all once node 13's are gone.
                Assert.Equal(2, TestDatabase.Count("SELECT COUNT(*) FROM Sensor"));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorData"));
                Assert.DoesNotContain("Node 13", window.Item<ListView>("lvwGrouping").Items.Cast<ListViewItem>().Select(i => i.Text));
            }
        }

        /// <summary>
        /// Copy, then Paste onto node 13 and Paste as New onto node 14: both take node 12's sensor
        /// names and offsets, and node 13's readings are reconverted with the new offset.
        /// </summary>
        [Fact]
        public void NodeConfigurationIsCopiedAndPasted()
        {
            using (MainWindow window = new MainWindow())
            {
                // Gives node 12's input-0 sensor a distinct name and offset, so a pasted copy can
                // be told apart from a sensor's own values.
                TestDatabase.Execute("UPDATE Sensor SET Name = 'Wall', [Offset] = 100 WHERE ID = " + MainWindow.SensorID(12, 0));
                // A raw reading of 5 on node 13, which Paste must reconvert with the offset it
                // brings.
                MainWindow.AddReadings(MainWindow.SensorID(13, 0), 5);

                window.SelectRows(12);
                // Copy takes its configuration from node 12 while node 12 is the selected row.
                window.Click("tsmiCopyNode");
                window.SelectRows(13);
                // Paste over an existing node needs a Yes. Paste as New instead opens the new-node
                // dialog, where the ID 14 is typed.
                window.Click("tsmiPasteNode", Modal.Click("Yes"));
                window.Click("tsmiPasteAsNewNode", Modal.Fill(form => Modal.Find<TextBox>(form, "txtNodeID").Text = "14", "Create Node"));

                foreach (int phyID in new[] { 13, 14 })
                {
                    Assert.Equal("Wall", TestDatabase.Scalar("SELECT Name FROM Sensor WHERE ID = " + MainWindow.SensorID(phyID, 0)));
                    Assert.Equal(100L, Convert.ToInt64(TestDatabase.Scalar("SELECT [Offset] FROM Sensor WHERE ID = " + MainWindow.SensorID(phyID, 0))));
                }
                // The only stored reading is node 13's raw 5. With the pasted offset 100 added, it
                // converts to 105.
                Assert.Equal(105.0, Convert.ToDouble(TestDatabase.Scalar("SELECT Converted FROM SensorData")));
            }
        }

        /// <summary>
        /// Snapshot Selected Node makes node 12 the template that a new node's first input takes,
        /// also a node of another job, and Clear empties it again, with the template's alarm links
        /// and their targets.
        /// </summary>
        [Fact]
        public void DefaultNodeSchemaIsTakenByNewInputsUntilCleared()
        {
            using (MainWindow window = new MainWindow())
            {
                // The name Wall and sensor type 3 mark the template, so a sensor made from it can
                // be recognised.
                TestDatabase.Execute("UPDATE Sensor SET Name = 'Wall', SensorType = 3 WHERE ID = " + MainWindow.SensorID(12, 0));
                // The literal IDs of 1 below assume that the Alarm, SensorAlarm and Target tables
                // start empty, so the row just inserted in each has ID 1.
                TestDatabase.Execute("INSERT INTO Alarm (AlarmName, OnValue, OffValue, WarningLevel, UseRawData, OnSeconds, OffSeconds, OnOperator, OffOperator, Created, Modified) VALUES ('High', 1, 0, 0, 0, 0, 0, 0, 0, '2024-01-01', '2024-01-01')");
                TestDatabase.Execute("INSERT INTO SensorAlarm (SensorID, AlarmID) VALUES (" + MainWindow.SensorID(12, 0) + ", 1)");
                TestDatabase.Execute("INSERT INTO Target (Name, TriggerOnAll, ClearOnAll) VALUES ('Ops', 0, 0)");
                TestDatabase.Execute("INSERT INTO SensorAlarmTarget (SensorAlarmID, TargetID) VALUES (1, 1)");
                window.SelectRows(12);
                // Snapshot Selected Node takes the template from the selected node 12.
                window.Click("tsmiDefaultNodeSet");
                Assert.False(NodeClipboard.DefaultEmpty);

                MainWindow.AddNode(77);
                int nodeID = Convert.ToInt32(TestDatabase.Scalar("SELECT ID FROM Node WHERE PhyID = 77"));
                // Inserting from the template onto a new node's input 0 is expected to return true
                // while a template is set.
                Assert.True(NodeClipboard.InsertDefaultSensor(nodeID, 0));
                Assert.Equal("Wall", TestDatabase.Scalar("SELECT Name FROM Sensor WHERE ID = " + MainWindow.SensorID(77, 0)));
                Assert.Equal(3, Convert.ToInt32(TestDatabase.Scalar("SELECT SensorType FROM Sensor WHERE ID = " + MainWindow.SensorID(77, 0))));

                // Loading the template onto a node of another active job takes job 0's template.
                TestDatabase.Execute("INSERT INTO Job (ID, Name, Created, Modified, Archived) VALUES (5, 'North Site', '2024-01-01', '2024-01-01', 0)");
                // Job 5 is active only while node 78 is added and the template is loaded onto it.
                // It is set back to 0 before the assertion, so a failing check does not leave job
                // 5 active for later tests.
                AppSettings.ActiveJobID = 5;
                MainWindow.AddNode(78);
                int otherJobNodeID = Convert.ToInt32(TestDatabase.Scalar("SELECT ID FROM Node WHERE PhyID = 78"));
                NodeClipboard.LoadFromDefault(otherJobNodeID);
                AppSettings.ActiveJobID = 0;
                // Input 0 of node 78 carries the template's name, so job 0's template reached a
                // node of job 5.
                Assert.Equal("Wall", TestDatabase.Scalar("SELECT Name FROM Sensor WHERE Input = 0 AND NodeID = " + otherJobNodeID));

                window.Click("tsmiDefaultNodeClear");
                Assert.True(NodeClipboard.DefaultEmpty);
                // No alarm link may be left whose sensor is gone, and no target link whose alarm
                // link is gone.
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorAlarm WHERE SensorID NOT IN (SELECT ID FROM Sensor)"));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorAlarmTarget WHERE SensorAlarmID NOT IN (SELECT ID FROM SensorAlarm)"));
                // With the template empty, inserting a default sensor for input 1 of node 77 is
                // expected to return false.
                Assert.False(NodeClipboard.InsertDefaultSensor(nodeID, 1));
            }
        }

        /// <summary>
        /// A group is made from the File menu (not with a blank name) and from the sensor menu
        /// with the selected sensors; ticking and unticking it adds and removes the selected
        /// sensors; browsing by group lists it, and it is renamed, gains a dropped sensor and is
        /// deleted there.
        /// </summary>
        [Fact]
        public void SensorGroupsGainAndLoseMembers()
        {
            using (MainWindow window = new MainWindow())
            {
                int a = MainWindow.SensorID(12, 0), b = MainWindow.SensorID(12, 1);
                // The first OK confirms the name dialog with the name left blank. The second OK
                // dismisses the message box that refuses it. The only text recorded must be that
                // message.
                Assert.Equal(new[] { "Name field cannot be blank" }, window.Click("menuFileNewGroup", Modal.Click("OK"), Modal.Click("OK")));
                // South is made from the File menu, which adds no sensors, so it starts with no
                // members, as checked below.
                window.Click("menuFileNewGroup", Modal.Fill(form => Modal.Find<TextBox>(form, "txtValue").Text = "South", "OK"));
                window.SelectRows(12);
                window.SelectSensors(a, b);
                // The context menu's New Group takes the selected sensors a and b as its members.
                window.Click("tsmiCtxtNewGroup", Modal.Fill(form => Modal.Find<TextBox>(form, "txtValue").Text = "North", "OK"));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorGroupRel r JOIN SensorGroup g ON r.SensorGroupID = g.GroupID WHERE g.GroupName = 'South'"));
                Assert.Equal(2, TestDatabase.Count("SELECT COUNT(*) FROM SensorGroupRel r JOIN SensorGroup g ON r.SensorGroupID = g.GroupID WHERE g.GroupName = 'North'"));
                using (MultiGroupSelection selection = new MultiGroupSelection(new int[0]))
                {
                    // A selection that nobody listens to yet still holds the groups it is given.
                    int north = Convert.ToInt32(TestDatabase.Scalar("SELECT GroupID FROM SensorGroup WHERE GroupName = 'North'"));
                    // Adding North yields its two members. They are sorted because the order the
                    // selection returns is not part of the check. Removing North leaves none.
                    selection.AddGroup(north);
                    Assert.Equal(new[] { a, b }, selection.GetSensorIDs().OrderBy(id => id));
                    selection.RemoveGroup(north);
                    Assert.Empty(selection.GetSensorIDs());
                }

                // Single throws unless exactly one Group submenu item is named South.
                ToolStripMenuItem south = window.Item<ToolStripMenuItem>("tsmiGroup").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "South");
                // With a and b selected, the first click adds both to South. The second click,
                // with only b selected, removes b, leaving a as South's one member.
                south.PerformClick();
                window.SelectSensors(b);
                south.PerformClick();
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM SensorGroupRel r JOIN SensorGroup g ON r.SensorGroupID = g.GroupID WHERE g.GroupName = 'South'"));
                Assert.Equal(a, Convert.ToInt32(TestDatabase.Scalar("SELECT r.SensorID FROM SensorGroupRel r JOIN SensorGroup g ON r.SensorGroupID = g.GroupID WHERE g.GroupName = 'South'")));

                window.Click("tsmiGroupByGroup");
                // Renames South to Cellar in group view. The row is still looked up by its old
                // text for the drop below.
                AfterLabelEdit(window, Row(window, "South"), "Cellar");
                ListView list = window.Item<ListView>("lvwGrouping");
                // The drop point lies 5 pixels right of and below the row's top-left corner. It is
                // turned into screen coordinates, which is how DragEventArgs carries them.
                Point drop = list.PointToScreen(list.Items[Row(window, "South")].Bounds.Location + new Size(5, 5));
                Sensor dragged;
                // The dragged data is a Sensor entity for node 13's input-0 sensor, read in its
                // own data context.
                using (JalvirenDataContext db = CALLEMEX.JalviRen.Data.Database.CreateDataContext())
                    dragged = db.Sensor.Single(s => s.ID == MainWindow.SensorID(13, 0));
                // Calls the private DragDrop handler with a Link drag of that one-sensor array,
                // aimed at the renamed row, with no real drag made.
                typeof(CALLEMEX.JalviRen.UI.Forms.MainForm).GetMethod("lvwGrouping_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Form,
                    new object[] { list, new DragEventArgs(new DataObject(new[] { dragged }), 0, drop.X, drop.Y, DragDropEffects.Link, DragDropEffects.Link) });
                // Cellar now holds a, kept from South, plus the dropped sensor: 2 members.
                Assert.Equal(2, TestDatabase.Count("SELECT COUNT(*) FROM SensorGroupRel r JOIN SensorGroup g ON r.SensorGroupID = g.GroupID WHERE g.GroupName = 'Cellar'"));

                window.SelectRows("Cellar");
                window.Click("tsmiDeleteGrouping", Modal.Click("Yes"));
                // Skip(1) leaves out the list's first row, so North is the only group left.
                Assert.Equal(new[] { "North" }, window.Item<ListView>("lvwGrouping").Items.Cast<ListViewItem>().Skip(1).Select(i => i.Text));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorGroup WHERE GroupName IN ('South', 'Cellar')"));
                // North's two links remain and Cellar's are gone, while all 4 sensor rows stay.
                // Deleting a group removes its memberships, not its sensors.
                Assert.Equal(2, TestDatabase.Count("SELECT COUNT(*) FROM SensorGroupRel"));
                Assert.Equal(4, TestDatabase.Count("SELECT COUNT(*) FROM Sensor"));
            }
        }
    }
}

/*
 * Drives the sensor context menu's Alarms submenu through the main window. An alarm row is
 * inserted and the menu's alarm items are rebuilt. The menu is then reopened before every check,
 * so each item's check state follows the current sensor selection. Clicking an item whose sensors
 * are only partly linked links the rest. Clicking a fully linked item asks for confirmation, and
 * only a Yes removes both the links and their events.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Data;
using JalviRen.Tests.JobsNodes;
using Xunit;

namespace JalviRen.Tests.Alarms
{
    /// <summary>
    /// The sensor context menu's Alarms items link an alarm to the selected sensors, and
    /// unlink it, with its events, once the user confirms.
    /// </summary>
    public class AlarmLinkTests
    {
        /// <summary>
        /// Runs the menu's private Opening handler by reflection, as opening the menu would, so the
        /// Alarms items' check states are recomputed for the sensors selected now. Single makes the
        /// lookup fail if no item, or more than one, carries the name.
        /// </summary>
        private static ToolStripMenuItem OpenAlarmItem(JobsNodes.MainWindow window, string name)
        {
            ContextMenuStrip menu = window.Item<ContextMenuStrip>("ctxtSensor");
            typeof(MainForm).GetMethod("ctxtSensor_Opening", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Form, new object[] { menu, new CancelEventArgs() });
            return window.Item<ToolStripMenuItem>("tsmiSensorAlarms").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == name);
        }

        [Fact]
        public void AlarmItemLinksTheSelectedSensorsAndUnlinksThemWithTheirEventsOnConfirmation()
        {
            using (JobsNodes.MainWindow window = new JobsNodes.MainWindow())
            {
                TestDatabase.Execute("INSERT INTO Alarm (AlarmName, OnValue, OffValue, WarningLevel, UseRawData, OnSeconds, OffSeconds, OnOperator, OffOperator, Created, Modified) VALUES ('Hot', 80, 70, 1, 0, -1, -1, 0, 0, '2020-01-02 03:04:05.000', '2020-01-02 03:04:05.000')");
                // The alarm row is inserted after the window has loaded, so the private handler
                // that fills the Alarms submenu is called again to give "Hot" its item.
                typeof(MainForm).GetMethod("PopulateContextMenuAlarms", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.Form, null);
                // Two sensors of row 12, at inputs 0 and 1, so the selection can cover one of them
                // or both.
                int a = JobsNodes.MainWindow.SensorID(12, 0), b = JobsNodes.MainWindow.SensorID(12, 1);
                window.SelectRows(12);

                // One sensor linked, then both: the mixed item links the one that lacks it.
                window.SelectSensors(a);
                OpenAlarmItem(window, "Hot").PerformClick();
                window.SelectSensors(a, b);
                ToolStripMenuItem hot = OpenAlarmItem(window, "Hot");
                Assert.Equal(CheckState.Indeterminate, hot.CheckState);
                hot.PerformClick();
                Assert.Equal(2, TestDatabase.Count("SELECT COUNT(*) FROM SensorAlarm"));
                // One open event for each link, so unlinking has events to delete.
                TestDatabase.Execute("INSERT INTO Event (SensorAlarmID, OnDate, ManualClear) SELECT ID, '2020-01-02 03:04:05.000', 0 FROM SensorAlarm");

                hot = OpenAlarmItem(window, "Hot");
                Assert.Equal(CheckState.Checked, hot.CheckState);
                Assert.Equal(new[] { "Unlinking this alarm will also unlink attached targets and delete events. Are you sure you wish to unlink the selected alarm?" },
                    Modal.Run(() => hot.PerformClick(), Modal.Click("No")));
                // Answering No leaves both links in place.
                Assert.Equal(2, TestDatabase.Count("SELECT COUNT(*) FROM SensorAlarm"));
                Modal.Run(() => hot.PerformClick(), Modal.Click("Yes"));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorAlarm"));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM Event"));
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Monitors;
using CALLEMEX.JalviRen.UI.Controls;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Data;

namespace JalviRen.Tests.JobsNodes
{
    /// <summary>
    /// The main window on a new database, shown as the program shows it, with nodes 12 and 13 of
    /// job 0 and two sensors each (inputs 0 and 1), whose menus are clicked as a user does.
    /// </summary>
    internal sealed class MainWindow : IDisposable
    {
        public readonly TestDatabase Database = new TestDatabase();
        public readonly MainForm Form;

        public MainWindow()
        {
            foreach (int phyID in new[] { 12, 13 })
                AddNode(phyID, 0, 1);
            // The window follows the program's error log, which Program.Main opens first.
            FieldInfo log = typeof(ErrorHandler).GetField("eventLog", BindingFlags.NonPublic | BindingFlags.Static);
            if (log.GetValue(null) == null)
                log.SetValue(null, new EventLog("Application"));
            // The engine loads the monitor plug-ins that the window lists and the last-reading
            // cache that it shows before the window shows; its devices are left out, so that no
            // reading comes in unasked.
            if (typeof(MonitorManager).GetField("monitors", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) == null)
                MonitorManager.LoadMonitors();
            LastReadingCache.Init();
            Form = new MainForm();
            Form.Show();
            Application.DoEvents();
        }

        public static void AddNode(int phyID, params byte[] inputs)
        {
            using (JalvirenDataContext db = CALLEMEX.JalviRen.Data.Database.CreateDataContext())
            {
                Node node = new Node { JobID = AppSettings.ActiveJobID, PhyID = phyID, Name = "Node " + phyID, Created = DateTime.UtcNow, Modified = DateTime.UtcNow };
                foreach (byte input in inputs)
                    node.Sensor.Add(new Sensor { Name = "Input " + input, Input = input, SensorType = 0, WoodTypeID = -1, State = 1, Created = DateTime.UtcNow, Modified = DateTime.UtcNow });
                db.Node.InsertOnSubmit(node);
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// The ID of a sensor of job 0 by its node and input.
        /// </summary>
        public static int SensorID(int phyID, int input)
        {
            return Convert.ToInt32(TestDatabase.Scalar(string.Format(
                "SELECT s.ID FROM Sensor s JOIN Node n ON s.NodeID = n.ID WHERE n.JobID = 0 AND n.PhyID = {0} AND s.Input = {1}", phyID, input)));
        }

        /// <summary>
        /// Stores readings of a sensor at one-minute steps, converted as the engine does.
        /// </summary>
        public static void AddReadings(int sensorID, params long[] values)
        {
            using (JalvirenDataContext db = CALLEMEX.JalviRen.Data.Database.CreateDataContext())
            {
                DateTime start = DateTime.UtcNow.AddMinutes(-values.Length);
                for (int i = 0; i < values.Length; i++)
                    db.SensorData.InsertOnSubmit(new SensorData { Sensor = sensorID, Date = start.AddMinutes(i), Value = values[i], Converted = values[i] });
                db.SubmitChanges();
            }
        }

        public T Item<T>(string name)
        {
            return Modal.Field<T>(Form, name);
        }

        /// <summary>
        /// Clicks a menu item, and answers the dialogs it opens in turn; returns the messages.
        /// </summary>
        public List<string> Click(string item, params Action<Form>[] answers)
        {
            List<string> texts = Modal.Run(() => Item<ToolStripItem>(item).PerformClick(), answers);
            Application.DoEvents();
            return texts;
        }

        /// <summary>
        /// Selects the rows of the node list with these PhyIDs, or of the groups with these names.
        /// </summary>
        public void SelectRows(params object[] keys)
        {
            foreach (ListViewItem item in Item<ListView>("lvwGrouping").Items)
            {
                Node node = item.Tag as Node;
                SensorGroup group = item.Tag as SensorGroup;
                item.Selected = (node != null && keys.Contains(node.PhyID)) || (group != null && keys.Contains(group.GroupName));
            }
            Application.DoEvents();
        }

        public void SelectSensors(params int[] sensorIDs)
        {
            Item<SensorListView>("slvSensors").SelectSensors(s => sensorIDs.Contains(s.ID));
            Application.DoEvents();
        }

        public void Dispose()
        {
            typeof(MainForm).GetField("promptOnClose", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, false);
            Form.Close();
            Form.Dispose();
            LastReadingCache.Stop();
            Database.Dispose();
        }
    }
}

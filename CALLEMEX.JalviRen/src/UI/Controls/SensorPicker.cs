/*
 * Lets the user pick sensors of the active job in two panes: a left list of groupings, either
 * nodes or sensor groups as chosen in the combo box, and a right list of the sensors in the
 * selected groupings. Changing the combo rebuilds the grouping list, and changing the grouping
 * selection rebuilds the sensor list through PopulateSensors, which also applies the temperature
 * filter and the omit list kept in fields. Selection reads and writes sensor IDs; writing first
 * selects the groupings that hold the sensors so they are loaded, then selects the matching rows.
 * Database work is skipped at design time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.UI.Controls
{
    public partial class SensorPicker : UserControl
    {
        /// <summary>
        /// When true, PopulateSensors keeps only sensors whose type has IsTemperature set.
        /// </summary>
        private bool m_tempOnly;
        /// <summary>
        /// Sensor IDs kept out of the sensor list; entries accumulate across OmitSensors calls
        /// without duplicates until ClearOmittedSensors empties them.
        /// </summary>
        private List<int> m_omitSensors;

        /// <summary>
        /// Label and Tag of the first row in group mode; PopulateSensors treats a selected row at
        /// index 0 in that mode as this entry and loads every sensor of the job.
        /// </summary>
        private readonly string m_allGroup = "(All)";

        public SensorPicker()
        {
            InitializeComponent();

            m_omitSensors = new List<int>();

            // The designer hosts the control without a database, so the default grouping and its
            // data load only at run time. Setting the index raises
            // tscbGrouping_SelectedIndexChanged, which shows the ID column for node mode.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                tscbGrouping.SelectedIndex = 0;
                PopulateGroupings();
            }
        }

        /// <summary>
        /// Maps straight onto the sensor list's MultiSelect; the Selection setter checks it before
        /// accepting more than one ID.
        /// </summary>
        public bool AllowMultiple
        {
            get
            {
                return lvSensor.MultiSelect;
            }
            set
            {
                lvSensor.MultiSelect = value;
            }
        }

        /// <summary>
        /// Sets the sensors to omit from the selection list
        /// </summary>
        public void OmitSensors(IEnumerable<int> sensorIDs)
        {
            foreach (int sid in sensorIDs)
            {
                if (!m_omitSensors.Contains(sid))
                {
                    m_omitSensors.Add(sid);
                }
            }

            // Rebuilding the list clears it, so any current sensor selection is lost.
            PopulateSensors();
        }

        /// <summary>
        /// Clears the omitted sensor list and repopulates the sensor list
        /// </summary>
        public void ClearOmittedSensors()
        {
            m_omitSensors.Clear();

            PopulateSensors();
        }

        /// <summary>
        /// Indicates that the sensor select list should only return sensors that are temperatures
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool TemperatureOnly
        {
            get
            {
                return m_tempOnly;
            }
            set
            {
                if (m_tempOnly != value)
                {
                    m_tempOnly = value;

                    // The list is reloaded only at run time, and only when the value actually
                    // changes.
                    if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
                    {
                        PopulateSensors();
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<int> Selection
        {
            get
            {
                // IDs come out in list order; every sensor row carries its Sensor entity in Tag,
                // so the cast holds.
                var ret = new List<int>();

                foreach (ListViewItem lvi in lvSensor.Items)
                {
                    if (lvi.Selected)
                    {
                        ret.Add(((Sensor)lvi.Tag).ID);
                    }
                }

                return ret;
            }
            set
            {
                // A null list passes this check and clears the selection in SetSelection.
                if (!AllowMultiple && value != null && value.Count > 1)
                {
                    throw new InvalidOperationException("AllowMultiple is false. Cannot set Selection to more than one");
                }

                SetSelection(value);
            }
        }

        private void SetSelection(List<int> sensors)
        {
            // Null or empty deselects every sensor row but leaves the grouping selection and the
            // loaded rows as they are.
            if (sensors == null || sensors.Count == 0)
            {
                foreach (ListViewItem lvi in lvSensor.Items)
                {
                    lvi.Selected = false;
                }

                return;
            }

            foreach (ListViewItem lvi in lvGrouping.Items)
            {
                lvi.Selected = false;
            }

            // Node mode selects exactly the nodes that own the requested sensors, so
            // PopulateSensors loads them. Example: sensors 5 and 9 both on node 2 give nodeIDs
            // [2], so only node 2's row is selected.
            if (tscbGrouping.SelectedIndex == 0)
            {
                var nodeIDs = new List<int>();

                using (var db = Database.CreateDataContext())
                {
                    nodeIDs = db.Sensor.Where(s => sensors.Contains(s.ID)).Select(s => s.NodeID).Distinct().ToList();
                }

                lvGrouping.BeginUpdate();

                for (int i = 0; i < lvGrouping.Items.Count; i++)
                {
                    var lvi = lvGrouping.Items[i];
                    var n = lvi.Tag as Node;

                    lvi.Selected = nodeIDs.Contains(n.ID);
                }

                lvGrouping.EndUpdate();
            }
            else if (tscbGrouping.SelectedIndex == 1)
            {
                // Group mode selects only the "(All)" row at index 0, so every sensor of the job
                // is loaded regardless of its groups.
                lvGrouping.BeginUpdate();

                for (int i = 0; i < lvGrouping.Items.Count; i++)
                {
                    lvGrouping.Items[i].Selected = i == 0;
                }

                lvGrouping.EndUpdate();
            }
            else
            {
                // Reached when the combo has no selection (index -1).
                throw new ApplicationException("No grouping selected");
            }

            // Rows are reloaded from the new grouping selection before matching; requested IDs
            // that are omitted, are not temperatures or are otherwise absent from the loaded rows
            // stay unselected without error.
            PopulateSensors();

            foreach (ListViewItem lvi in lvSensor.Items)
            {
                var s = lvi.Tag as Sensor;

                lvi.Selected = sensors.Contains(s.ID);
            }

            lvSensor.Invalidate();
        }

        private void PopulateGroupings()
        {
            lvGrouping.BeginUpdate();
            lvGrouping.Items.Clear();

            using (var db = Database.CreateDataContext())
            {
                // Rows are only read here, so change tracking is turned off for this context.
                db.ObjectTrackingEnabled = false;

                if (tscbGrouping.SelectedIndex == 0)
                {
                    // populate nodes
                    foreach (var n in db.Node.Where(n => n.JobID == AppSettings.ActiveJobID && !n.Hidden))
                    {
                        // Image 0 with the Name and PhyID columns; the Node entity in Tag supplies
                        // the node ID to PopulateSensors and SetSelection.
                        var lvi = new ListViewItem(new string[] { n.Name, n.PhyID.ToString() }, 0);
                        lvi.Tag = n;

                        lvGrouping.Items.Add(lvi);
                    }
                }
                else
                {
                    // populate All group
                    var lvi = new ListViewItem(new string[] { m_allGroup }, 1);
                    // Tagged with the string rather than an entity, so the Node and SensorGroup
                    // checks in PopulateSensors skip it and only the index-0 test selects all
                    // sensors.
                    lvi.Tag = m_allGroup;

                    lvGrouping.Items.Add(lvi);

                    // populate groups
                    foreach (var g in db.SensorGroup.Where(sg => sg.JobID == AppSettings.ActiveJobID))
                    {
                        // Groups use image 1 and carry only a name, matching the ID column being
                        // removed in group mode.
                        lvi = new ListViewItem(new string[] { g.GroupName }, 1);
                        lvi.Tag = g;

                        lvGrouping.Items.Add(lvi);
                    }
                }
            }

            lvGrouping.EndUpdate();
        }

        private void PopulateSensors()
        {
            lvSensor.BeginUpdate();
            lvSensor.Items.Clear();

            // Only group mode has the "(All)" row at index 0; in node mode index 0 is an ordinary
            // node.
            if (tscbGrouping.SelectedIndex == 1 && lvGrouping.SelectedIndices.Contains(0))
            {
                // "All" option is selected, get all sensors
                using (var db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;

                    // With object tracking off, LINQ to SQL does no deferred loading, so Node and
                    // the sensor type with its category must be loaded eagerly or the navigation
                    // properties read below would be null.
                    var dlo = new System.Data.Linq.DataLoadOptions();
                    dlo.LoadWith<Sensor>(s => s.Node);
                    dlo.LoadWith<Sensor>(s => s.SensorTypeSensorType);
                    dlo.LoadWith<SensorType>(st => st.SensorTypeCategory);

                    db.LoadOptions = dlo;

                    var sensors = db.Sensor.Where(s => s.Node.JobID == AppSettings.ActiveJobID && !s.Node.Hidden);

                    if (m_tempOnly)
                    {
                        sensors = sensors.Where(s => s.SensorTypeSensorType.IsTemperature);
                    }

                    // The omit list is translated into an IN test on the sensor ID in SQL.
                    sensors = sensors.Where(s => !m_omitSensors.Contains(s.ID));

                    foreach (var s in sensors)
                    {
                        // Input is stored zero-based and shown one-based: input 0 displays as "1".
                        // Image 2 marks sensors.
                        var lvi = new ListViewItem(new string[] { s.Name, s.Node.PhyID.ToString(), (s.Input + 1).ToString(), s.SensorTypeSensorType.Category }, 2);

                        lvi.Tag = s;

                        lvSensor.Items.Add(lvi);
                    }
                }
            }
            else
            {
                // get a list of all the groupings selected
                var groupingIDs = new List<int>();
                bool isNodeGrouping = tscbGrouping.SelectedIndex == 0;

                // Rows tagged with anything other than Node or SensorGroup add no ID. With nothing
                // selected the ID list stays empty and no sensors are shown.
                foreach (ListViewItem item in lvGrouping.Items)
                {
                    if (item.Selected)
                    {
                        var tag = item.Tag;

                        if (tag is Node)
                        {
                            var node = tag as Node;
                            groupingIDs.Add(node.ID);
                        }
                        else if (tag is SensorGroup)
                        {
                            var sg = tag as SensorGroup;
                            groupingIDs.Add(sg.GroupID);
                        }
                    }
                }

                using (var db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;

                    var dlo = new System.Data.Linq.DataLoadOptions();
                    dlo.LoadWith<Sensor>(s => s.Node);
                    dlo.LoadWith<Sensor>(s => s.SensorTypeSensorType);
                    dlo.LoadWith<SensorType>(st => st.SensorTypeCategory);

                    db.LoadOptions = dlo;

                    // Because sensors is typed IEnumerable, the temperature and omit filters below
                    // bind to Enumerable.Where and run in memory on the rows the query returns,
                    // not in SQL.
                    IEnumerable<Sensor> sensors = null;

                    if (isNodeGrouping)
                    {
                        // Hidden nodes need no filter here, since PopulateGroupings never lists
                        // them.
                        sensors = db.Sensor.Where(s => groupingIDs.Contains(s.NodeID));
                    }
                    else
                    {
                        // Group membership comes through the SensorGroupRel link rows, taking the
                        // related sensor of each.
                        sensors = db.SensorGroupRel.Where(sgr => groupingIDs.Contains(sgr.SensorGroupID)).Select(sgr => sgr.Sensor);
                    }

                    if (m_tempOnly)
                    {
                        sensors = sensors.Where(s => s.SensorTypeSensorType.IsTemperature);
                    }

                    sensors = sensors.Where(s => !m_omitSensors.Contains(s.ID));

                    foreach (var s in sensors)
                    {
                        var lvi = new ListViewItem(new string[] { s.Name, s.Node.PhyID.ToString(), (s.Input + 1).ToString(), s.SensorTypeSensorType.Category }, 2);

                        lvi.Tag = s;

                        lvSensor.Items.Add(lvi);
                    }
                }
            }

            lvSensor.EndUpdate();
        }

        private void lvGrouping_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopulateSensors();
        }

        private void tscbGrouping_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Old sensor rows belong to the previous mode's groupings, so they are dropped before
            // the grouping list is rebuilt.
            lvSensor.Items.Clear();

            // Only nodes have an ID to show, so the ID column is present in node mode and removed
            // in group mode; the Contains checks keep it from being added twice or removed when
            // absent.
            if (tscbGrouping.SelectedIndex == 0)
            {
                if (!lvGrouping.Columns.Contains(colGroupingId))
                {
                    lvGrouping.Columns.Add(colGroupingId);
                }
            }
            else
            {
                if (lvGrouping.Columns.Contains(colGroupingId))
                {
                    lvGrouping.Columns.Remove(colGroupingId);
                }
            }

            PopulateGroupings();
        }
    }
}

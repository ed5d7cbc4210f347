/*
 * Two sensor containers keep a selection, either a set of sensor groups or a set of nodes, and
 * work out which sensor IDs it covers by querying the database. Each raises SensorsAdded and
 * SensorsRemoved with lists of sensor IDs when its own selection changes or when rows are created
 * or deleted. To see those row changes they subscribe to static events on Sensor, SensorGroup and
 * SensorGroupRel. The hooks for creation and deletion are attached on the first subscriber to the
 * matching event and detached when the last one leaves. Every query opens a short-lived data
 * context with object tracking turned off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.Data
{
    /// <summary>
    /// Covers the union of the sensors in the selected groups, or, while AllSensors is true, every
    /// sensor on a non-hidden node of the active job.
    /// </summary>
    class MultiGroupSelection : ISensorContainer, IDisposable
    {
        /// <summary>
        /// AddGroup skips IDs already present, but the constructor copies its input as given.
        /// </summary>
        private List<int> m_groupIDs;
        /// <summary>
        /// Backing list for SensorsRemoved; null means there are no subscribers and the static
        /// deletion hooks are not attached.
        /// </summary>
        private List<Action<IEnumerable<int>>> sensorRemovedSubscribers;
        private bool allSensors = false;

        internal MultiGroupSelection(IEnumerable<int> groupIDs)
        {
            m_groupIDs = new List<int>(groupIDs);

            // The static event keeps this instance reachable until Dispose detaches the handler.
            SensorGroup.AfterDeleted += new Action<int>(SensorGroup_AfterDeleted);
        }

        /// <summary>
        /// Drops a deleted group from the selection without raising SensorsRemoved.
        /// </summary>
        private void SensorGroup_AfterDeleted(int groupID)
        {
            if (m_groupIDs.Contains(groupID))
                m_groupIDs.Remove(groupID);
        }

        public void AddGroup(int groupID)
        {
            if (m_groupIDs.Contains(groupID)) { return; }

            // The new sensors are only queried while someone listens to SensorsAdded; the group is
            // recorded either way.
            if (SensorsAdded != null)
            {
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;
                    // Selects only the sensors that the new group newly covers. For example, with
                    // groups {1}, sensor 5 in groups 1 and 2 and sensor 6 only in group 2,
                    // AddGroup(2) reports just [6].
                    IEnumerable<int> sensorIDs = from s in db.SensorGroupRel.Where(sgr => sgr.SensorGroupID == groupID).Select(sgr => sgr.Sensor)
                                                 where !(from sgr in db.SensorGroupRel
                                                         where sgr.SensorID == s.ID && m_groupIDs.Contains(sgr.SensorGroupID)
                                                         select sgr).Any()
                                                 select s.ID;
                    SensorsAdded(sensorIDs.ToList());
                    // The group must be added after ToList has run the query; added earlier, its
                    // own relations would exclude every one of its sensors.
                    m_groupIDs.Add(groupID);
                }
            }
            else
                m_groupIDs.Add(groupID);
        }

        public void RemoveGroup(int groupID)
        {
            if (!m_groupIDs.Contains(groupID)) { return; }

            // As with AddGroup, the removed sensors are only queried while SensorsRemoved has
            // subscribers.
            if (sensorRemovedSubscribers != null)
            {
                List<int> removedIDs = null;
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;
                    // Because groupID is still in m_groupIDs, a count of exactly 1 means this
                    // group is the sensor's only selected group. For example, with groups {1,2},
                    // sensor 5 in both counts 2 and stays, while sensor 6 only in group 2 counts 1
                    // and is reported.
                    removedIDs = (from sgr in db.SensorGroupRel
                                  join s in db.Sensor on sgr.SensorID equals s.ID
                                  where sgr.SensorGroupID == groupID && s.SensorGroupRel.Count(sgr2 => m_groupIDs.Contains(sgr2.SensorGroupID)) == 1
                                  select sgr).Select(rs => rs.SensorID).ToList();
                    
                }
                // The group is removed only after the query, which depends on it still being
                // counted.
                m_groupIDs.Remove(groupID);
                foreach (var subscriber in sensorRemovedSubscribers)
                    subscriber(removedIDs);
            }
            else
                m_groupIDs.Remove(groupID);
        }


        public bool AllSensors
        {
            get { return allSensors; }
            set
            {
                if (value != allSensors)
                {
                    allSensors = value;
                    // Stays empty when nobody listens, so the notifications below pass an empty
                    // set.
                    int[] sensorIDs = new int[0];
                    if (SensorsAdded != null || sensorRemovedSubscribers != null)
                    {
                        using (JalvirenDataContext db = Database.CreateDataContext())
                        {
                            db.ObjectTrackingEnabled = false;
                            // Finds the active-job, non-hidden sensors that belong to no selected
                            // group, which are the sensors gained or lost when switching between
                            // the group view and the all-sensors view.
                            sensorIDs = db.Sensor.
                                                Where(s => s.Node.JobID == AppSettings.ActiveJobID && s.Node.Hidden == false &&
                                                    s.SensorGroupRel.Select(sgr => sgr.SensorGroupID).Where(sgrID => m_groupIDs.Contains(sgrID)).Count().Equals(0)).

                                                Select(s => s.ID).ToArray();
                        }
                    }

                    // Switching on reports those sensors as added, and switching off reports them
                    // as removed.
                    if (value)
                    {
                        if (SensorsAdded != null)
                            SensorsAdded(sensorIDs);
                    }
                    else
                    {
                        if (sensorRemovedSubscribers != null)
                            foreach (var subscriber in sensorRemovedSubscribers)
                                subscriber(sensorIDs);
                        
                    }
                }
            }
        }

        public bool ShowNode
        {
            // Always true, since sensors from several groups can come from different nodes.
            get { return true; }
        }

        public event Action<IEnumerable<int>> SensorsAdded;

        /// <summary>
        /// The custom accessors keep the static deletion hooks attached only while SensorsRemoved
        /// has at least one subscriber.
        /// </summary>
        public event Action<IEnumerable<int>> SensorsRemoved
        {
            add
            {
                if (sensorRemovedSubscribers == null)
                {
                    sensorRemovedSubscribers = new List<Action<IEnumerable<int>>>();
                    // Attached once, on the first subscriber only.
                    SensorGroupRel.BeforeDelete += new SensorGroupRelEvent(SensorGroulRel_BeforeDelete);
                    Sensor.BeforeSensorDeleted += new Action<int>(Sensor_BeforeSensorDeleted);
                }
                sensorRemovedSubscribers.Add(value);
            }
            remove
            {
                if (sensorRemovedSubscribers != null)
                {
                    sensorRemovedSubscribers.Remove(value);
                    if (sensorRemovedSubscribers.Count == 0)
                    {
                        sensorRemovedSubscribers = null;
                        // A freshly created delegate detaches the handler because delegates
                        // compare equal by target and method.
                        SensorGroupRel.BeforeDelete -= new SensorGroupRelEvent(SensorGroulRel_BeforeDelete);
                        Sensor.BeforeSensorDeleted -= new Action<int>(Sensor_BeforeSensorDeleted);
                    }
                }
            }
        }

        /// <summary>
        /// In all-sensors mode every deleted sensor is reported without a query; otherwise the
        /// sensor must have a relation to a selected group.
        /// </summary>
        private void Sensor_BeforeSensorDeleted(int sensorID)
        {
            bool isInGroup = false;
            if (!allSensors)
            {
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;
                    isInGroup = (from sgr in db.SensorGroupRel
                                 where sgr.SensorID == sensorID && m_groupIDs.Contains(sgr.SensorGroupID)
                                 select sgr).Count() > 0;
                }
            }

            if (allSensors | isInGroup)
            {
                OnSensorRemoved(new int[] { sensorID });
            }
        }

        public event EventHandler ReplaceHeaderControl;

        /// <summary>
        /// Calls each SensorsRemoved subscriber in the order it subscribed.
        /// </summary>
        protected virtual void OnSensorRemoved(IEnumerable<int> sensorIDs)
        {
            if (sensorRemovedSubscribers != null)
                foreach (var subscriber in sensorRemovedSubscribers)
                    subscriber(sensorIDs);
        }

        /// <summary>
        /// A sensor leaves the selection only if the relation being deleted is its sole link to a
        /// selected group; the count includes that relation, hence == 1. For example, a sensor in
        /// selected groups 1 and 2 counts 2 and stays when its relation to group 1 is deleted.
        /// </summary>
        private void SensorGroulRel_BeforeDelete(int sensorID, int sensorGroupID)
        {
            if (!allSensors && m_groupIDs.Contains(sensorGroupID))
            {
                bool isInCurrentGroups = false;

                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;
                    isInCurrentGroups = (from sgr in db.SensorGroupRel
                                         where sgr.SensorID == sensorID && m_groupIDs.Contains(sgr.SensorGroupID)
                                         select sgr).Count() == 1;
                }

                if (isInCurrentGroups)
                    OnSensorRemoved(new int[] { sensorID });
            }
        }

        /// <summary>
        /// A group selection never supplies a header control.
        /// </summary>
        public System.Windows.Forms.Control GetHeaderControl()
        {
            return null;
        }

        /// <summary>
        /// Results are materialized with ToList before the context is disposed. Distinct removes
        /// sensors that appear in several selected groups.
        /// </summary>
        public IEnumerable<int> GetSensorIDs()
        {
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                if (allSensors)
                {
                    return db.Sensor.
                        Where(s => s.Node.JobID == AppSettings.ActiveJobID && s.Node.Hidden == false).
                         Select(s => s.ID).ToList();
                }
                else
                {
                    return db.SensorGroupRel.
                        Where(sgr => m_groupIDs.Contains(sgr.SensorGroupID)).
                        Select(sgr => sgr.SensorID).Distinct().ToList();
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Detaches only the group-deletion handler; the SensorsRemoved hooks stay attached until
        /// their subscribers unsubscribe.
        /// </summary>
        public void Dispose()
        {
            SensorGroup.AfterDeleted -= new Action<int>(SensorGroup_AfterDeleted);
        }

        #endregion
    }

    /// <summary>
    /// Covers every sensor whose NodeID is in the selection. When exactly one node is selected, it
    /// offers a node header control.
    /// </summary>
    class MultiNodeSelection : ISensorContainer
    {
        private List<int> nodeIDs;

        public event EventHandler ReplaceHeaderControl;

        /// <summary>
        /// Backing lists for the two sensor events; null means there are no subscribers and the
        /// matching static hook is detached.
        /// </summary>
        List<Action<IEnumerable<int>>> sensorsAddedSubscribers;
        List<Action<IEnumerable<int>>> sensorsRemovedSubscribers;

        internal MultiNodeSelection(IEnumerable<int> nodeIDs)
        {
            this.nodeIDs = new List<int>(nodeIDs);
        }

        /// <summary>
        /// Attaches Sensor.SensorCreated on the first subscriber and detaches it when the last one
        /// is removed.
        /// </summary>
        public event Action<IEnumerable<int>> SensorsAdded
        {
            add
            {
                if (sensorsAddedSubscribers == null)
                {
                    sensorsAddedSubscribers = new List<Action<IEnumerable<int>>>();
                    Sensor.SensorCreated += new Action<int>(Sensor_SensorCreated);
                }
                sensorsAddedSubscribers.Add(value);
            }
            remove
            {
                if (sensorsAddedSubscribers != null)
                {
                    sensorsAddedSubscribers.Remove(value);
                    if (sensorsAddedSubscribers.Count == 0)
                    {
                        Sensor.SensorCreated -= new Action<int>(Sensor_SensorCreated);
                        sensorsAddedSubscribers = null;
                    }
                }
            }
        }

        public int Count
        {
            get { return nodeIDs.Count; }
        }



        public event Action<IEnumerable<int>> SensorsRemoved
        {
            add
            {
                if (sensorsRemovedSubscribers == null)
                {
                    sensorsRemovedSubscribers = new List<Action<IEnumerable<int>>>();
                    Sensor.BeforeSensorDeleted += new Action<int>(Sensor_BeforeSensorDeleted); 
                }

                sensorsRemovedSubscribers.Add(value);
            }
            remove
            {
                if (sensorsRemovedSubscribers != null)
                {
                    sensorsRemovedSubscribers.Remove(value);
                    if (sensorsRemovedSubscribers.Count == 0)
                    {
                        Sensor.BeforeSensorDeleted -= new Action<int>(Sensor_BeforeSensorDeleted);
                        sensorsRemovedSubscribers = null;
                    }
                }
            }
        }

        /// <summary>
        /// Single requires exactly one sensor row with this ID, so the lookup must run before the
        /// row is deleted.
        /// </summary>
        private void Sensor_BeforeSensorDeleted(int sensorID)
        {
            int nodeID = 0;
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                db.ObjectTrackingEnabled = false;
                nodeID = db.Sensor.Where(s => s.ID == sensorID).Select(s => s.NodeID).Single();
            }

            if (nodeIDs.Contains(nodeID))
                OnSensorsRemoved(new int[] { sensorID });
        }

        /// <summary>
        /// Reports a newly created sensor only if its node is selected.
        /// </summary>
        private void Sensor_SensorCreated(int sensorID)
        {
            int nodeID = 0;
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                db.ObjectTrackingEnabled = false;
                nodeID = db.Sensor.Where(s => s.ID == sensorID).Select(s => s.NodeID).Single();
            }

            if (nodeIDs.Contains(nodeID))
                OnSensorsAdded(new int[] { sensorID });
        }


        #region ISensorContainer Members

        public bool ShowNode
        {
            // The node column is needed unless exactly one node is selected, since that node is
            // then shown in the header.
            get { return nodeIDs.Count != 1; }
        }

        /// <summary>
        /// Already selected nodes are ignored, so their sensors are not reported twice.
        /// </summary>
        public void AddNode(int nodeID)
        {
            if (nodeIDs.Contains(nodeID))
                return;

            int[] sensorIDs = new int[0];
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                db.ObjectTrackingEnabled = false;
                sensorIDs = db.Sensor.Where(s => s.NodeID == nodeID).Select(s => s.ID).ToArray();
            }
            
            nodeIDs.Add(nodeID);
            // The counts 1 and 2 are the transitions that change GetHeaderControl: going from 0 to
            // 1 node adds a header, and going from 1 to 2 nodes removes it.
            if (nodeIDs.Count <= 2)
                OnReplaceHeaderControl(EventArgs.Empty);

            // Reports every sensor of the node, whether or not the node is hidden.
            OnSensorsAdded(sensorIDs);
        }

        protected virtual void OnReplaceHeaderControl(EventArgs e)
        {
            if (ReplaceHeaderControl != null)
                ReplaceHeaderControl(this, e);
        }

        protected virtual void OnSensorsAdded(IEnumerable<int> sensorIDs)
        {
            if (sensorsAddedSubscribers != null)
                foreach (var subscriber in sensorsAddedSubscribers)
                    subscriber(sensorIDs);
        }

        protected virtual void OnSensorsRemoved(IEnumerable<int> sensorIDs)
        {
            if (sensorsRemovedSubscribers != null)
                foreach(var subscriber in sensorsRemovedSubscribers)
                    subscriber(sensorIDs);
        }

        /// <summary>
        /// The parameter hides the field, so the field is reached through this. This method raises
        /// no SensorsRemoved; it only asks for a header refresh when something was removed and at
        /// most one node is left.
        /// </summary>
        public void RemoveNodes(IEnumerable<int> nodeIDs)
        {
            int numRemoved = this.nodeIDs.RemoveAll(i => nodeIDs.Contains(i));
            if (this.nodeIDs.Count <= 1 && numRemoved > 0)
            {
                OnReplaceHeaderControl(EventArgs.Empty);
            }
        }

        public void RemoveNode(int nodeID)
        {
            if (!nodeIDs.Contains(nodeID))
                return;

            // Dropping to one node brings the header back, and dropping to zero removes it, so
            // both cases raise ReplaceHeaderControl.
            nodeIDs.Remove(nodeID);
            if (nodeIDs.Count <= 1)
                OnReplaceHeaderControl(EventArgs.Empty);

            int[] sensorIDs = new int[0];
            // The query filters on the removed nodeID directly, so running it after the list
            // changed still finds that node's sensors.
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                db.ObjectTrackingEnabled = false;
                sensorIDs = db.Sensor.Where(s => s.NodeID == nodeID).Select(s => s.ID).ToArray();
            }

            OnSensorsRemoved(sensorIDs);
        }

        /// <summary>
        /// Returns a new control on every call.
        /// </summary>
        public System.Windows.Forms.Control GetHeaderControl()
        {
            if (nodeIDs.Count == 1)
                return new CALLEMEX.JalviRen.UI.Controls.NodeDashboardHeader(nodeIDs[0]);
            else
                return null;
        }


        /// <summary>
        /// nodeIDs.Contains is translated into the query, and ToList runs it before the context is
        /// disposed.
        /// </summary>
        public IEnumerable<int> GetSensorIDs()
        {
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                db.ObjectTrackingEnabled = false;
                return db.Sensor.Where(s => nodeIDs.Contains(s.NodeID)).Select(s => s.ID).ToList();
            }
        } 

        #endregion
    }
}

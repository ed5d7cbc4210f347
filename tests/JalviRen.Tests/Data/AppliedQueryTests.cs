/*
 * Runs, against a fresh test database, the LINQ to SQL query shapes that take FirstOrDefault or
 * Count over a sensor's child rows, and checks what they return. Each test first seeds nodes,
 * sensors and related rows through one JalvirenDataContext and submits them. It then opens a
 * second context with object tracking off, so the query reads rows from the database rather than
 * entities already held in memory. The IDs that SubmitChanges assigns to the seeded entities are
 * what the assertions compare. Each case also adds a sensor on a hidden node and one on a node of
 * another job, so the JobID and Hidden filters are exercised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using Xunit;

namespace JalviRen.Tests.Data
{
    /// <summary>
    /// The program's queries that take a FirstOrDefault or a Count of a sensor's rows, which LINQ
    /// to SQL sends to SQL Server Compact as OUTER APPLY, written through JalvirenDataContext as
    /// LastReadingCache, SensorListView and SelectionSeries write them (those files are not in the
    /// build yet).
    /// </summary>
    public class AppliedQueryTests
    {
        /// <summary>
        /// Fixed timestamp for Created, Modified and reading dates, so reading order is set only by
        /// the minutes added to it and not by the clock.
        /// </summary>
        private static readonly DateTime NOW = new DateTime(2024, 5, 1, 12, 0, 0);

        /// <summary>
        /// Queues a node for insert. PhyID is one more than the number of inserts GetChangeSet
        /// reports for this context so far, so nodes queued one after another in the same context
        /// get different PhyIDs.
        /// </summary>
        private static Node NewNode(JalvirenDataContext db, int jobID, bool hidden)
        {
            Node node = new Node { JobID = jobID, PhyID = db.GetChangeSet().Inserts.Count + 1, Hidden = hidden, Created = NOW, Modified = NOW };
            db.Node.InsertOnSubmit(node);
            return node;
        }

        /// <summary>
        /// Adds the sensor to the node's Sensor collection, so it is inserted with the node on
        /// SubmitChanges. Input is the node's sensor count before the add, so sensors on one node
        /// get inputs 0, 1, 2 in order of creation.
        /// </summary>
        private static Sensor NewSensor(Node node)
        {
            Sensor sensor = new Sensor { Input = (byte)node.Sensor.Count, Name = "S", SensorType = (byte)SensorTypeEnum.TEMPERATURE, WoodTypeID = -1, Created = NOW, Modified = NOW };
            node.Sensor.Add(sensor);
            return sensor;
        }

        /// <summary>
        /// LastReadingCache.RefreshReadings: the newest reading, all its columns, of each sensor
        /// with readings on a visible node of the active job.
        /// </summary>
        [Fact]
        public void LastReadings_NewestReadingOfEachVisibleSensorOfTheActiveJob()
        {
            using (new TestDatabase())
            {
                // Declared outside the seeding context so their IDs, set by SubmitChanges, can
                // still be read after that context is disposed.
                Sensor withData, withoutData;
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    Node node = NewNode(db, AppSettings.ActiveJobID, false);
                    withData = NewSensor(node);
                    withoutData = NewSensor(node);
                    // A sensor on a hidden node and one on a node of another job; both get
                    // readings, and the query must leave them out.
                    Sensor hidden = NewSensor(NewNode(db, AppSettings.ActiveJobID, true));
                    Sensor otherJob = NewSensor(NewNode(db, AppSettings.ActiveJobID + 7, false));
                    // Readings are added at minutes 1, 3, 2, so the newest is not the last one
                    // inserted. The minute-3 reading (Value 4000000003, Converted 23.5, Exported
                    // true) is the one expected back. Values above the int range check that the
                    // long column round-trips.
                    foreach (Sensor sensor in new[] { withData, hidden, otherJob })
                        foreach (int minutes in new[] { 1, 3, 2 })
                            sensor.SensorData.Add(new SensorData { Date = NOW.AddMinutes(minutes), Value = 4000000000L + minutes, Converted = 20.5 + minutes, Exported = minutes == 3 });
                    db.SubmitChanges();
                }

                Dictionary<int, SensorData> lastReadings = new Dictionary<int, SensorData>();
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    // With tracking off, the context materialises fresh objects from the query
                    // results instead of reusing the entities created above.
                    db.ObjectTrackingEnabled = false;

                    // Yields one item per visible sensor of the active job: that sensor's newest
                    // reading, or null when it has none.
                    foreach (SensorData sd in from s in db.Sensor
                                              where s.Node.JobID == AppSettings.ActiveJobID &&
                                              s.Node.Hidden == false
                                              select s.SensorData.OrderByDescending(sd => sd.Date).FirstOrDefault())
                    {
                        // withoutData yields null here, and skipping it keeps that sensor out of
                        // the dictionary.
                        if (sd != null)
                        {
                            // sd.Sensor holds the sensor's int ID, not an entity. Add throws on a
                            // duplicate key, so this also checks that no sensor yields more than
                            // one row.
                            lastReadings.Add(sd.Sensor, sd);
                        }
                    }
                }

                // Only the visible, active-job sensor with readings remains; the hidden, other-job
                // and reading-less sensors are all absent.
                Assert.Equal(new[] { withData.ID }, lastReadings.Keys.ToArray());
                SensorData last = lastReadings[withData.ID];
                // The values are boxed and compared pairwise, so the long and double literals must
                // have the same types as the mapped properties.
                Assert.Equal(new object[] { NOW.AddMinutes(3), 4000000003L, 23.5, true },
                    new object[] { last.Date, last.Value, last.Converted, last.Exported });
            }
        }

        /// <summary>
        /// SensorListView.IsInAlarm: a sensor is in alarm while an event of any of its alarms has
        /// no OffDate.
        /// </summary>
        [Fact]
        public void IsInAlarm_WhileAnEventOfOneOfItsAlarmsIsOpen()
        {
            using (new TestDatabase())
            {
                Sensor open, closed, noAlarm;
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    Node node = NewNode(db, AppSettings.ActiveJobID, false);
                    open = NewSensor(node);
                    closed = NewSensor(node);
                    noAlarm = NewSensor(node);
                    // One alarm definition, shared by all three SensorAlarm rows created below.
                    Alarm alarm = new Alarm { AlarmName = "High", Created = NOW, Modified = NOW };
                    db.Alarm.InsertOnSubmit(alarm);
                    // Both sensors have an alarm with a closed event; the first has a second alarm
                    // whose latest event is still open.
                    foreach (Sensor sensor in new[] { open, closed, open })
                    {
                        SensorAlarm sensorAlarm = new SensorAlarm { Alarm = alarm };
                        sensor.SensorAlarm.Add(sensorAlarm);
                        sensorAlarm.Event.Add(new Event { OnDate = NOW, OffDate = NOW.AddMinutes(1) });
                    }
                    // open has two SensorAlarm rows, from the first and third passes of the loop.
                    // The one at index 1 gets an event with no OffDate, which is the only open
                    // event in the data.
                    open.SensorAlarm[1].Event.Add(new Event { OnDate = NOW.AddMinutes(2) });
                    db.SubmitChanges();
                }

                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;
                    // The expected results are: open is true; closed is false because its only
                    // event has an OffDate; noAlarm is false because it has no SensorAlarm rows at
                    // all.
                    Assert.Equal(new[] { true, false, false },
                        new[] { open.ID, closed.ID, noAlarm.ID }.Select(sensorID => IsInAlarm(sensorID, db)).ToArray());
                }
            }
        }

        /// <summary>
        /// Counts the sensor's SensorAlarm rows that have at least one event with a null OffDate;
        /// the inner Select of OffDate does not change that count. One such row puts the sensor in
        /// alarm, even if its other alarms are closed.
        /// </summary>
        private static bool IsInAlarm(int sensorID, JalvirenDataContext db)
        {
            return db.SensorAlarm.Where((sa) => sa.SensorID == sensorID && sa.Event.Where(e => !e.OffDate.HasValue).Select(e => e.OffDate).Count() > 0).Count() > 0;
        }

        /// <summary>
        /// MultiGroupSelection.AllSensors: the visible sensors of the active job that are in none
        /// of the selected groups.
        /// </summary>
        [Fact]
        public void AllSensors_VisibleSensorsOutsideTheSelectedGroups()
        {
            using (new TestDatabase())
            {
                Sensor inFirst, inSecondAndThird, inThird, inNone;
                // Captured by the query below, which sends the list's values to the database as an
                // IN list when the query runs.
                List<int> m_groupIDs = new List<int>();
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    Node node = NewNode(db, AppSettings.ActiveJobID, false);
                    inFirst = NewSensor(node);
                    inSecondAndThird = NewSensor(node);
                    inThird = NewSensor(node);
                    inNone = NewSensor(node);
                    // A sensor on a hidden node and one on a node of another job. Both are in no
                    // group, so only the Node filters can drop them.
                    NewSensor(NewNode(db, AppSettings.ActiveJobID, true));
                    NewSensor(NewNode(db, AppSettings.ActiveJobID + 7, false));
                    SensorGroup[] groups = new SensorGroup[3];
                    for (int i = 0; i < groups.Length; i++)
                        db.SensorGroup.InsertOnSubmit(groups[i] = new SensorGroup { GroupName = "G" + i, JobID = AppSettings.ActiveJobID, Created = NOW, Modified = NOW });
                    // Membership: inFirst is in group 0, inSecondAndThird in groups 1 and 2,
                    // inThird in group 2 only, and inNone in no group.
                    inFirst.SensorGroupRel.Add(new SensorGroupRel { SensorGroup = groups[0] });
                    inSecondAndThird.SensorGroupRel.Add(new SensorGroupRel { SensorGroup = groups[1] });
                    inSecondAndThird.SensorGroupRel.Add(new SensorGroupRel { SensorGroup = groups[2] });
                    inThird.SensorGroupRel.Add(new SensorGroupRel { SensorGroup = groups[2] });
                    db.SubmitChanges();
                    // GroupIDs are read after SubmitChanges, which is when the inserts receive
                    // their identity values. Only groups 0 and 1 are selected.
                    m_groupIDs.Add(groups[0].GroupID);
                    m_groupIDs.Add(groups[1].GroupID);
                }

                int[] sensorIDs;
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;
                    // A sensor passes only when none of its group links points at a selected
                    // group, so being in an unselected group as well as a selected one still
                    // excludes it.
                    sensorIDs = db.Sensor.
                                        Where(s => s.Node.JobID == AppSettings.ActiveJobID && s.Node.Hidden == false &&
                                            s.SensorGroupRel.Select(sgr => sgr.SensorGroupID).Where(sgrID => m_groupIDs.Contains(sgrID)).Count().Equals(0)).

                                        Select(s => s.ID).ToArray();
                }

                // inThird is kept because group 2 is not selected, and inSecondAndThird is dropped
                // for its link to group 1. The IDs are sorted because the query sets no order.
                Assert.Equal(new[] { inThird.ID, inNone.ID }, sensorIDs.OrderBy(id => id).ToArray());
            }
        }
    }
}

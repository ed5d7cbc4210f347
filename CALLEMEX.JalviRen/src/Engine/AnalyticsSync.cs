/*
 * Keeps local jobs, nodes and sensors in step with the Analytics service and uploads readings that
 * have not been exported. Sync takes a lock so only one run proceeds at a time, queues a SyncTask
 * with OnlineTaskManager and blocks until the task reports success or failure. SchemaSync sends a
 * Schema built from the local database to client.SyncSchema. The Changed handlers then write
 * server values into the static data context and record ID maps, modified entities and sensors to
 * reconvert. Those static fields exist only while SchemaSync runs, so the handlers work only
 * inside it. UploadData streams readings through UploadDataEnumerator, which marks each sent
 * reading exported inside a transaction that is committed only after the upload returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.Analytics.Synchronization;
using System.Threading;
using Monitor = System.Threading.Monitor;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.IO;
using CALLEMEX.Analytics;

namespace CALLEMEX.JalviRen.Engine
{
    static class AnalyticsSync
    {
        internal delegate void ThrottleDelegate(int chunkSize);

        private const int MIN_CHUNK = 100;
        /// <summary>
        /// Iterated fires once per this many marked readings, for example after the 100th, 200th
        /// and 300th.
        /// </summary>
        private const int READINGS_PER_EVENT = 100;

        /// <summary>
        /// Guards Sync so a second caller either waits or gets an exception instead of running a
        /// parallel sync.
        /// </summary>
        private static object lockObj = new object();
        internal static event System.Action BeginMarkReadings;
        
        /// <summary>
        /// The data context shared with the Changed handlers. SchemaSync creates it, and its
        /// finally block disposes it and sets it back to null.
        /// </summary>
        private static JalvirenDataContext db = null;
        /// <summary>
        /// Maps an Analytics global ID to a local node ID for nodes that got their global ID in
        /// this run. The new value is not yet submitted, so querying the database by AnalyticsID
        /// would not find them.
        /// </summary>
        private static Dictionary<int, int> nodeGidMap = null;
        /// <summary>
        /// Same as nodeGidMap, for sensors. It resolves TempSensor references to sensors that got a
        /// global ID in this run.
        /// </summary>
        private static Dictionary<int, int> sensorGidMap = null;
        /// <summary>
        /// Pairs of (local sensor ID, Analytics ID of its TempSensor). They are resolved after
        /// SyncSchema because the referenced sensor may not exist locally until then.
        /// </summary>
        private static Queue<KeyValuePair<int, int>> tempCompMap = null;

        /// <summary>
        /// Entities whose update events are raised once the sync has been submitted and
        /// reconverted.
        /// </summary>
        private static List<CALLEMEX.JalviRen.DB.Sensor> sensorsModded = null;
        private static List<CALLEMEX.JalviRen.DB.Node> nodesModded = null;

        /// <summary>
        /// Local IDs of sensors whose stored data is passed to SensorData.Reconvert at the end of
        /// SchemaSync.
        /// </summary>
        private static HashSet<int> reconvertSensors = null;

        /// <summary>
        /// Never waits: throws SynchronizationLockException if another sync holds the lock.
        /// </summary>
        internal static bool Sync()
        {
            return Sync(false);
        }

        /// <summary>
        /// Returns true only if the task raised Success. A failure is logged to the event log and
        /// returns false.
        /// </summary>
        internal static bool Sync(bool wait)
        {
            bool success = false;

            if (wait)
                Monitor.Enter(lockObj);
            else if (!Monitor.TryEnter(lockObj))
                throw new SynchronizationLockException("Sync in progress");

            try
            {
                // Either Success or Fail sets this event, which releases the calling thread.
                var finished = new ManualResetEvent(false);

                var sync = new SyncTask();

                sync.Success += (o, e) =>
                {
                    AppSettings.ScheduledExportLast = DateTime.UtcNow;
                    success = true;
                };

                sync.Fail += (o, e) =>
                {
                    ErrorHandler.EventLog.WriteEntry("Could not connect to Analytics for Sync", System.Diagnostics.EventLogEntryType.Error);
                };

                EventHandler<OnlineTaskArgs> finishHandler = (o, e) =>
                {
                    finished.Set();
                };

                // finishHandler is subscribed after the Success handler, so with normal multicast
                // order success is already true when the waiting thread wakes.
                sync.Success += finishHandler;
                sync.Fail += finishHandler;

                OnlineTaskManager.Add(sync, null);

                // No timeout: if the task raises neither event, this call blocks while still
                // holding lockObj.
                finished.WaitOne();

                finished.Close();
            }
            finally
            {
                // The lock is released even when OnlineTaskManager.Add throws.
                Monitor.Exit(lockObj);
            }

            return success;
        }
        
        /// <summary>
        /// Builds a snapshot of non-archived jobs, their visible nodes and every sensor of those
        /// nodes, with Changed handlers attached. Entities with an AnalyticsID are sent by global
        /// ID, the others by local ID. It uses its own short-lived context, not the static one.
        /// </summary>
        private static Schema BuildSchema()
        {
            var gateway = new Gateway(CALLEMEX.JalviRen.Data.AppSettings.GatewayID, CALLEMEX.JalviRen.Data.AppSettings.GatewayName, CALLEMEX.JalviRen.Data.AppSettings.GatewayModified);

            gateway.Changed += Gateway_Changed;

            using (var db = Database.CreateDataContext())
            {
                foreach (var job in db.Job.Where(j => !j.Archived))
                {
                    CALLEMEX.Analytics.Synchronization.Job syncJob = null;

                    if (job.AnalyticsID.HasValue)
                        syncJob = CALLEMEX.Analytics.Synchronization.Job.FromGlobal(job.AnalyticsID.Value, job.Name, job.Address, job.ContactPerson, job.ContactPhone, job.Created, job.Modified);
                    else
                        syncJob = CALLEMEX.Analytics.Synchronization.Job.FromLocalID(job.ID, job.Name, job.Address, job.ContactPerson, job.ContactPhone, job.Created, job.Modified);

                    syncJob.Changed += Job_Changed;

                    gateway.AddJob(syncJob);

                    foreach (var physical in job.Node.Where(n => !n.Hidden))
                    {
                        CALLEMEX.Analytics.Synchronization.Node syncNode = null;

                        if (physical.AnalyticsID.HasValue)
                            syncNode = CALLEMEX.Analytics.Synchronization.Node.FromGlobalID(physical.AnalyticsID.Value, physical.PhyID, physical.Name, physical.Created, physical.Modified);
                        else
                            syncNode = CALLEMEX.Analytics.Synchronization.Node.FromLocalID(physical.ID, physical.PhyID, physical.Name, physical.Created, physical.Modified);

                        syncNode.Changed += Node_Changed;

                        syncJob.AddNode(syncNode);

                        foreach (var sensor in physical.Sensor)
                        {
                            CALLEMEX.Analytics.Synchronization.Sensor syncSensor = null;
                            SyncID syncTemp = null;

                            CALLEMEX.JalviRen.DB.Sensor temp = sensor.TempSensor;

                            // The TempSensor reference uses the same rule: the global ID if one
                            // exists, otherwise the local ID. It stays null when the sensor has no
                            // TempSensor.
                            if (temp != null)
                                syncTemp = new SyncID(temp.AnalyticsID.HasValue ? SyncIDType.Global : SyncIDType.Local, (temp.AnalyticsID.HasValue ? temp.AnalyticsID.Value : temp.ID));

                            if (sensor.AnalyticsID.HasValue)
                                syncSensor = CALLEMEX.Analytics.Synchronization.Sensor.FromGlobalID(sensor.AnalyticsID.Value, sensor.Name, sensor.SensorType, sensor.Input, sensor.Comments, syncTemp, sensor.WoodTypeID, sensor.Offset, sensor.Custom1, sensor.Custom2, sensor.Custom3, sensor.Created, sensor.Modified);
                            else
                                syncSensor = CALLEMEX.Analytics.Synchronization.Sensor.FromLocalID(sensor.ID, sensor.Name, sensor.SensorType, sensor.Input, sensor.Comments, syncTemp, sensor.WoodTypeID, sensor.Offset, sensor.Custom1, sensor.Custom2, sensor.Custom3, sensor.Created, sensor.Modified);

                            syncSensor.Changed += Sensor_Changed;

                            syncNode.AddSensor(syncSensor);
                        }
                    }
                }
            }

            return new Schema(gateway);
        }

        /// <summary>
        /// Order matters: build the schema, create the shared context and collections, let
        /// SyncSchema drive the handlers, resolve TempSensor links, submit, widen and run the
        /// reconversion, then raise the update events.
        /// </summary>
        internal static void SchemaSync(AnalyticsClient client)
        {
            var schema = BuildSchema();
            
            try
            {
                // These must be created before SyncSchema, because the Changed handlers
                // dereference every one of them.
                db = Database.CreateDataContext();

                tempCompMap = new Queue<KeyValuePair<int, int>>();
                nodeGidMap = new Dictionary<int, int>();
                sensorGidMap = new Dictionary<int, int>();
                sensorsModded = new List<CALLEMEX.JalviRen.DB.Sensor>();
                nodesModded = new List<CALLEMEX.JalviRen.DB.Node>();
                reconvertSensors = new HashSet<int>();

                client.SyncSchema(schema);

                // Each queued pair links a local sensor to the Analytics ID of its TempSensor. The
                // target is looked up first in sensorGidMap, then by a stored AnalyticsID, and
                // finally on the server.
                while (tempCompMap.Count > 0)
                {
                    var mapping = tempCompMap.Dequeue();
                    var sensor = db.Sensor.Single(s => s.ID == mapping.Key);
                    CALLEMEX.JalviRen.DB.Sensor dep = null;
                    // Kept so the sensor can be marked for reconversion if the assignment below
                    // changes its link.
                    int? oldTempID = sensor.TempSensorID;

                    if (sensorGidMap.ContainsKey(mapping.Value))
                        dep = db.Sensor.Single(s => s.ID == sensorGidMap[mapping.Value]);
                    else
                    {
                        dep = db.Sensor.SingleOrDefault(s => s.AnalyticsID == mapping.Value);

                        if (dep == null)
                        {
                            // Searches the nodes of the sensor's Analytics job on the server. It
                            // requires that job to have an AnalyticsID, otherwise .Value throws.
                            foreach (var node in client.ListNodes(sensor.Node.Job.AnalyticsID.Value))
                            {
                                foreach (var analyticsSensor in client.ListSensors(node))
                                {
                                    if (analyticsSensor.SensorID == mapping.Value)
                                    {
                                        // Reuses a local node with the server node's ID, or
                                        // creates one under the same local job and records it for
                                        // an update event.
                                        var depPhysical = db.Node.SingleOrDefault(n => n.AnalyticsID == node.NodeID);


                                        if (depPhysical == null)
                                        {
                                            depPhysical = new CALLEMEX.JalviRen.DB.Node();

                                            depPhysical.Name = node.Name;
                                            depPhysical.Created = node.Created;
                                            depPhysical.Modified = node.Modified;
                                            depPhysical.PhyID = (int)node.PhyID;
                                            depPhysical.AnalyticsID = node.NodeID;

                                            sensor.Node.Job.Node.Add(depPhysical);
                                            db.Node.InsertOnSubmit(depPhysical);

                                            nodesModded.Add(depPhysical);
                                        }

                                        // Creates a local copy of the server sensor so the link
                                        // can point at it. It joins sensorsModded and is inserted
                                        // with the next SubmitChanges.
                                        var depSensor = new CALLEMEX.JalviRen.DB.Sensor();

                                        depPhysical.Sensor.Add(depSensor);
                                        depSensor.Input = analyticsSensor.Input;
                                        depSensor.AnalyticsID = analyticsSensor.SensorID;
                                        depSensor.Name = analyticsSensor.Name;
                                        depSensor.SensorType = analyticsSensor.JalviRenSensorType;
                                        depSensor.Created = analyticsSensor.Created;
                                        depSensor.Modified = analyticsSensor.Modified;
                                        depSensor.Offset = analyticsSensor.Offset;
                                        depSensor.WoodTypeID = analyticsSensor.WoodSpeciesID;
                                        depSensor.Comments = analyticsSensor.Comments;

                                        sensorsModded.Add(depSensor);

                                        db.Sensor.InsertOnSubmit(depSensor);

                                        dep = depSensor;

                                        if (reconvertSensors.Contains(sensor.ID))
                                            break;

                                        // The sensor now points at a newly created sensor, so its
                                        // data is reconverted.
                                        reconvertSensors.Add(sensor.ID);

                                        break;
                                    }
                                }

                                // Stops scanning nodes after a match. If the server has no
                                // matching sensor, dep stays null and the link is cleared below.
                                if (dep != null)
                                    break;
                            }
                        }
                    }
                        

                    // Setting null here removes any previous TempSensor link.
                    sensor.TempSensor = dep;

                    if (oldTempID != sensor.TempSensorID && !reconvertSensors.Contains(sensor.ID))
                        reconvertSensors.Add(sensor.ID);
                }

                // Submitted before the dependency query below, so that query sees new rows and
                // changed TempSensorID values in the database.
                db.SubmitChanges();
                List<CALLEMEX.JalviRen.DB.Sensor> reconvertAdd = new List<CALLEMEX.JalviRen.DB.Sensor>();

                // Sensors that use a reconverted sensor as their TempSensor are reconverted too,
                // but only one level deep. Example: if A is in the set and B has TempSensorID = A,
                // B is added; C with TempSensorID = B is not.
                foreach (var reconvertID in reconvertSensors)
                {
                    foreach (var dep in db.Sensor.Where(s => s.TempSensorID == reconvertID))
                    {
                        if (!reconvertAdd.Exists(delegate(CALLEMEX.JalviRen.DB.Sensor s) { return s.ID == dep.ID; }))
                        
                            if(!reconvertSensors.Contains(dep.ID))
                                reconvertAdd.Add(dep);
                    }
                    
                }

                // Added after the loop, because changing reconvertSensors while enumerating it
                // would throw.
                reconvertAdd.ForEach(delegate(CALLEMEX.JalviRen.DB.Sensor s)
                {
                    reconvertSensors.Add(s.ID);

                    // Dependents also get an update event, at most once per ID.
                    if (!sensorsModded.Exists(delegate(CALLEMEX.JalviRen.DB.Sensor ms) { return ms.ID == s.ID; }))
                        sensorsModded.Add(s);
                });
                    

                // Runs only after SubmitChanges, so every queued ID refers to a stored sensor.
                foreach (var sensorID in reconvertSensors)
                    SensorData.Reconvert(sensorID);

                tempCompMap = null;

                nodeGidMap.Clear();
                nodeGidMap = null;

                sensorGidMap.Clear();
                sensorGidMap = null;

                // Update events are raised only after the changes are submitted and reconversion
                // has finished.
                foreach (var node in nodesModded)
                    CALLEMEX.JalviRen.DB.Node.InvokeNodeUpdate(node);

                nodesModded.Clear();

                foreach (var sensor in sensorsModded)
                    CALLEMEX.JalviRen.DB.Sensor.InvokeSensorUpdate(sensor);

                sensorsModded.Clear();
            }
            finally
            {
                // Only the context is released here. The other collections are recreated at the
                // start of the next SchemaSync.
                if (db != null)
                {
                    db.Dispose();
                    db = null;
                }
            }
        }

        /// <summary>
        /// Counts unexported readings of non-archived jobs, including sensors without an
        /// AnalyticsID. It can therefore exceed what UploadData sends, since that query skips such
        /// sensors.
        /// </summary>
        public static int UploadCount()
        {
            return UploadCount(true);
        }

        private static int UploadCount(bool includeUnsyncedSensors)
        {
            int res = 0;

            using (var db = Database.CreateDataContext())
            {
                var q = db.SensorData.Where(sd => !sd.Exported && !sd.SensorSensor.Node.Job.Archived);

                if (!includeUnsyncedSensors)
                    q = q.Where(sd => sd.SensorSensor.AnalyticsID.HasValue);

                res = q.Count();
            }

            return res;
        }

        /// <summary>
        /// A chunk of 0 or less sends every pending reading. If client.UploadData throws, the
        /// enumerator's Dispose rolls back the export marks, so those readings stay pending.
        /// </summary>
        internal static void UploadData(AnalyticsClient client, int chunk, int attempt, Action<int> progressDelegate)
        {
            using (var enumerator = new UploadDataEnumerator(chunk))
            {
                if (progressDelegate != null)
                    enumerator.Iterated += progressDelegate;

                client.UploadData<IReading>(enumerator, DateTimeKind.Utc, attempt);

                // Raised after the upload returns and before the export marks are committed.
                if (BeginMarkReadings != null)
                    BeginMarkReadings();

                enumerator.MarkReadings();
            }
        }

        /// <summary>
        /// A forward-only, single-pass source of readings. It marks each reading exported in an
        /// open transaction as the consumer moves past it.
        /// </summary>
        private class UploadDataEnumerator : IEnumerator<IReading>
        {
            private System.Data.SqlServerCe.SqlCeDataReader reader;
            private System.Data.SqlServerCe.SqlCeTransaction markTransaction;
            private System.Data.SqlServerCe.SqlCeCommand markReading;

            internal UploadDataEnumerator(int maxReadings)
            {
                // Selects unexported readings of sensors that have an AnalyticsID in non-archived
                // jobs, oldest first. For example, maxReadings 500 gives TOP(500), and 0 gives no
                // limit.
                using (var command = Database.NewCommand("SELECT " + (maxReadings > 0 ? "TOP(" + maxReadings + ") "  : string.Empty) + "Sensor.AnalyticsID, SensorData.Sensor, SensorData.[Date], SensorData.Value FROM SensorData JOIN Sensor ON SensorData.Sensor = Sensor.ID JOIN Node ON Sensor.NodeID = Node.ID JOIN Job ON Node.JobID = Job.ID WHERE SensorData.Exported = 0 AND Sensor.AnalyticsID IS NOT NULL AND Job.Archived = 0 ORDER BY SensorData.[Date]"))
                    reader = command.ExecuteReader();

                // Export marks run in this transaction on the shared connection and become
                // permanent only when MarkReadings commits.
                markTransaction = Database.Connection.BeginTransaction();
                // A reading is identified by its local sensor ID and timestamp.
                markReading = Database.NewCommand("UPDATE SensorData SET Exported = 1 WHERE Sensor = @sensorID AND [Date] = @date", markTransaction);
                markReading.Parameters.Add("@sensorID", System.Data.SqlDbType.Int);
                markReading.Parameters.Add("@date", System.Data.SqlDbType.DateTime);
                markReading.Prepare();
            }

            /// <summary>
            /// Commits the export marks. A second call throws, and a later Dispose then skips the
            /// rollback because the transaction is null.
            /// </summary>
            public void MarkReadings()
            {
                if (markTransaction == null)
                    throw new InvalidOperationException("Readings already marked");

                markTransaction.Commit();
                markTransaction.Dispose();
                markTransaction = null;
                
            }

            /// <summary>
            /// Receives the number of readings marked so far.
            /// </summary>
            public event Action<int> Iterated;

            /// <summary>
            /// SensorID carries the sensor's Analytics ID (column 0), not its local ID.
            /// </summary>
            private class Reading : IReading
            {
                private int sensorID;
                private DateTime timestamp;
                private uint raw;

                public Reading(int sensorID, DateTime timestamp, uint raw)
                {
                    this.sensorID = sensorID;
                    this.timestamp = timestamp;
                    this.raw = raw;
                }

                public int SensorID
                {
                    get { return sensorID; }
                }

                public DateTime Timestamp
                {
                    get { return timestamp; }
                }

                public uint Raw
                {
                    get { return raw; }
                }
            }

            private Reading reading;
            /// <summary>
            /// The local sensor ID of the current reading, which the UPDATE needs because Reading
            /// holds the Analytics ID.
            /// </summary>
            private int lastReadingSensorID;

            public IReading Current
            {
                get { return reading; }
            }

            /// <summary>
            /// Rolls back the export marks if MarkReadings was never called.
            /// </summary>
            public void Dispose()
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (markTransaction != null)
                {
                    markTransaction.Rollback();
                    markTransaction.Dispose();
                }

                if (markReading != null)
                    markReading.Dispose();
            }

            object System.Collections.IEnumerator.Current
            {
                get { return reading; }
            }

            /// <summary>
            /// Number of readings marked exported so far.
            /// </summary>
            private int cur = 0;

            /// <summary>
            /// Marks the previous reading before reading the next one. With three rows, calls 2, 3
            /// and 4 mark rows 1, 2 and 3, and call 4 returns false. A consumer that stops early
            /// leaves the last reading it received unmarked.
            /// </summary>
            public bool MoveNext()
            {

                if (reading != null)
                {
                    markReading.Parameters["@sensorID"].Value = lastReadingSensorID;
                    markReading.Parameters["@date"].Value= reading.Timestamp;

                    markReading.ExecuteNonQuery();

                    if (++cur % READINGS_PER_EVENT == 0 && Iterated != null)
                        Iterated(cur);
                }

                if (!reader.Read())
                    return false;

                // The value column is read as a 64-bit integer and narrowed to uint.
                reading = new Reading(reader.GetInt32(0), reader.GetDateTime(2), (uint)reader.GetInt64(3));
                lastReadingSensorID = reader.GetInt32(1);

                return true;
            }

            /// <summary>
            /// The data reader is forward-only, so the sequence cannot restart.
            /// </summary>
            public void Reset()
            {
                throw new NotSupportedException();
            }
        }
        #region Event handlers
        /// <summary>
        /// Copies the server's version of a sensor into its local row. A local ID means the sensor
        /// was sent without a global ID, so its new GID is stored and mapped. It collects reasons
        /// to reconvert, such as a new type, offset, removed TempSensor, wood type on temperature
        /// sensors, or custom values. It then unsubscribes, so it runs at most once per schema
        /// object.
        /// </summary>
        private static void Sensor_Changed(CALLEMEX.Analytics.Synchronization.Sensor sensor)
        {
            CALLEMEX.JalviRen.DB.Sensor depSensor = null;

            if(sensor.ID.HasValue)
            {
                depSensor = db.Sensor.Single(s => s.ID == sensor.ID.Value);
                
                depSensor.AnalyticsID = sensor.GID.Value;
                // Dictionary.Add throws if the same GID is mapped twice.
                sensorGidMap.Add(sensor.GID.Value, sensor.ID.Value);
            }
            else
                depSensor = db.Sensor.Single(s => s.AnalyticsID == sensor.GID.Value);

            // An empty name from the server keeps the local name.
            if (!String.IsNullOrEmpty(sensor.Name))
                depSensor.Name = sensor.Name;

            depSensor.Input = sensor.Input;

            // A server type is applied only if it exists in the SensorType table and is not
            // Unknown.
            if (db.SensorType.Count(st => st.ID == sensor.Type) == 1)
            {
                if ((SensorTypeEnum)sensor.Type != SensorTypeEnum.Unknown && sensor.Type != depSensor.SensorType)
                    {
                        depSensor.SensorType = sensor.Type;

                        reconvertSensors.Add(depSensor.ID);
                    }
            }
            else
                depSensor.Type = SensorTypeEnum.Unknown;

            if (depSensor.Offset != sensor.Offset)
            {
                depSensor.Offset = sensor.Offset;

                if (!reconvertSensors.Contains(depSensor.ID))
                    reconvertSensors.Add(depSensor.ID);
            }

            depSensor.Comments = sensor.Comments;

            depSensor.Modified = sensor.Modified;

            // The map is checked first because nodes given a GID in this run are not yet found by
            // querying AnalyticsID.
            if (nodeGidMap.ContainsKey(sensor.Node.GID.Value))
                depSensor.NodeID = nodeGidMap[sensor.Node.GID.Value];
            else
                depSensor.NodeID = db.Node.Where(n => (n.AnalyticsID == sensor.Node.GID.Value)).Select(n => n.ID).Single();

            // The link is resolved after SyncSchema, through tempCompMap.
            if (sensor.TempSensorID != null)
                tempCompMap.Enqueue(new KeyValuePair<int, int>(depSensor.ID, sensor.TempSensorID.ID));
            else
            {
                // Removing an existing link changes the converted values, so the sensor is
                // reconverted.
                if (depSensor.TempSensorID != null)
                    reconvertSensors.Add(depSensor.ID);

                depSensor.TempSensor = null;
            }

            int origWoodSpeciesID = depSensor.WoodTypeID;

            // A wood species that exists locally is taken unless it is -1. One that does not exist
            // locally becomes -1.
            if (db.WoodTypes.Count(wt => wt.ID == sensor.WoodSpeciesID) == 1)
            {
                if (sensor.WoodSpeciesID != -1)
                    depSensor.WoodTypeID = sensor.WoodSpeciesID;
            }
            else
                depSensor.WoodTypeID = -1;
            
            // A wood type change triggers reconversion only for sensors whose type is a
            // temperature type.
            if (origWoodSpeciesID != depSensor.WoodTypeID)
                if(depSensor.SensorTypeSensorType.IsTemperature)
                    if (!reconvertSensors.Contains(depSensor.ID))
                        reconvertSensors.Add(depSensor.ID);

            if (depSensor.Custom1 != sensor.Custom1)
            {
                depSensor.Custom1 = sensor.Custom1;

                // Custom1 and Custom2 affect conversion for Multi sensors and for Voltage sensors
                // using the custom A/B wood type. Custom3 affects only Multi sensors.
                if (depSensor.Type == SensorTypeEnum.Multi || (depSensor.Type == SensorTypeEnum.Voltage && depSensor.WoodTypeID == Converter.WOOD_TYPE_CUSTOM_A_B))
                    if (!reconvertSensors.Contains(depSensor.ID))
                        reconvertSensors.Add(depSensor.ID);
            }

            if (depSensor.Custom2 != sensor.Custom2)
            {
                depSensor.Custom2 = sensor.Custom2;

                if (depSensor.Type == SensorTypeEnum.Multi || (depSensor.Type == SensorTypeEnum.Voltage && depSensor.WoodTypeID == Converter.WOOD_TYPE_CUSTOM_A_B))
                    if (!reconvertSensors.Contains(depSensor.ID))
                        reconvertSensors.Add(depSensor.ID);
            }

            if (depSensor.Custom3 != sensor.Custom3)
            {
                depSensor.Custom3 = sensor.Custom3;

                if (depSensor.Type == SensorTypeEnum.Multi)
                    if (!reconvertSensors.Contains(depSensor.ID))
                        reconvertSensors.Add(depSensor.ID);
            }

            sensorsModded.Add(depSensor);

            sensor.Changed -= Sensor_Changed;
        }

        /// <summary>
        /// Same pattern as Sensor_Changed for nodes: it stores and maps a new GID, keeps the local
        /// name if the server's is empty, and records the node for an update event.
        /// </summary>
        private static void Node_Changed(CALLEMEX.Analytics.Synchronization.Node node)
        {
            CALLEMEX.JalviRen.DB.Node depNode = null;

            if (node.ID.HasValue)
            {
                depNode = db.Node.Single(n => n.ID == node.ID.Value);
                depNode.AnalyticsID = node.GID.Value;

                nodeGidMap.Add(node.GID.Value, node.ID.Value);
            }
            else
                depNode = db.Node.Single(n => n.AnalyticsID == node.GID.Value);

            if (!String.IsNullOrEmpty(node.Name))
                depNode.Name = node.Name;

            depNode.Modified = node.Modified;

            nodesModded.Add(depNode);

            node.Changed -= Node_Changed;
        }

        /// <summary>
        /// Overwrites every job field with the server's values, including Archived. Jobs are not
        /// added to any update list.
        /// </summary>
        private static void Job_Changed(CALLEMEX.Analytics.Synchronization.Job job)
        {
            CALLEMEX.JalviRen.DB.Job depJob = null;

            if (job.ID.HasValue)
            {
                depJob = db.Job.Single(j => j.ID == job.ID.Value);
                depJob.AnalyticsID = job.GID.Value;
            }
            else
                depJob = db.Job.Single(j => j.AnalyticsID == job.GID);

            depJob.Name = job.Name;
            depJob.Address = job.Address;
            depJob.ContactPerson = job.ContactName;
            depJob.ContactPhone = job.ContactPhone;
            depJob.Modified = job.Modified;
            depJob.Archived = job.Archived;

            job.Changed -= Job_Changed;
        }

        /// <summary>
        /// Stores the gateway's server name and modified time in AppSettings. The gateway ID is
        /// left unchanged.
        /// </summary>
        private static void Gateway_Changed(Gateway gateway)
        {
            AppSettings.GatewayName = gateway.Name;
            AppSettings.GatewayModified = gateway.Modified;

            gateway.Changed -= Gateway_Changed;
        }
        #endregion
    }
}

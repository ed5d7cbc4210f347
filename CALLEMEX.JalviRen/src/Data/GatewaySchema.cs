/*
 * Exports the active job's nodes, sensors, groups and group memberships to XML, and imports such
 * XML back into the active job, using the DataSet shape built by CreateDataSet on both sides.
 * Export reads the database with change tracking off and turns each entity into an object array
 * whose order matches its table's columns. WriteXml then nests nodes under the job, sensors under
 * nodes, and memberships under groups. Import walks the same nested rows, matching nodes by PhyID
 * and sensors by Input within a node, and inserts or overwrites according to ImportSchemaOptions.
 * After one SubmitChanges it raises sensor notifications, then reconverts the data of changed
 * sensors on a background worker behind a progress dialog.
 */
namespace CALLEMEX.JalviRen.Data {
    using CALLEMEX.Common.UI.Forms;
    using CALLEMEX.JalviRen.DB;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using CALLEMEX.JalviRen.UI.Forms;

    /// <summary>
    /// Holds no state of its own; both entry points act on AppSettings.ActiveJobID, which must name
    /// an existing job.
    /// </summary>
    internal static class GatewaySchema {
        /// <summary>
        /// Writes one Job row, the job's non-hidden nodes, the sensors on those nodes, every group
        /// of the job, and the memberships whose sensor sits on a non-hidden node. Rows go in
        /// parent-before-child order because the relations in CreateDataSet carry foreign-key
        /// constraints, and a child row added before its parent would be rejected.
        /// </summary>
        internal static void Export(XmlWriter xmlWriter) {
            DataSet dataSet = CreateDataSet();

            using (JalvirenDataContext dataContext = Database.CreateDataContext()) {

                // Must be set before the first query. In LINQ to SQL this also turns off deferred
                // loading, so the loops below read only column values of each entity and never
                // navigate to related objects.
                dataContext.ObjectTrackingEnabled = false;
                
                // Single throws if the active job ID matches no job, so export fails before
                // anything is written.
                Job job = dataContext.Job.Single(j => j.ID == AppSettings.ActiveJobID);
                dataSet.Tables["Job"].Rows.Add(JobToArray(job));

                var nodes = from node in dataContext.Node
                            where node.Hidden == false && 
                            node.JobID == AppSettings.ActiveJobID
                            select node;

                foreach (Node node in nodes) {
                    dataSet.Tables["Node"].Rows.Add(NodeToArray(node));
                }

                // Materialized so the set of exported IDs can be built before any row is added.
                // The filter repeats the node query, so every sensor row has its node row already
                // present for FK_Sensor_NodeID.
                var sensors = (from s in dataContext.Sensor
                                where s.Node.Hidden == false && 
                                s.Node.JobID == AppSettings.ActiveJobID 
                                orderby s.TempSensorID
                                select s).ToList();

                HashSet<int> exportedSensorIDs = new HashSet<int>(sensors.Select(s => s.ID));
                foreach (Sensor sensor in sensors) {
                    // Slot 9 of the array is TempSensorID, matching the layout in SensorToArray
                    // and CreateSensorTable.
                    object[] sensorRow = SensorToArray(sensor);
                    // A temperature link to a sensor left out of the export is written as null.
                    if (sensor.TempSensorID.HasValue && !exportedSensorIDs.Contains(sensor.TempSensorID.Value)) {
                        sensorRow[9] = null;
                    }
                    dataSet.Tables["Sensor"].Rows.Add(sensorRow);
                }

                var groups = from g in dataContext.SensorGroup
                                where g.JobID == AppSettings.ActiveJobID
                                select g;
                
                foreach (SensorGroup c in groups) {
                    dataSet.Tables["Group"].Rows.Add(GroupToArray(c));
                }

                // Limited to sensors on non-hidden nodes, so each SensorID refers to a Sensor row
                // written above, as FK_SensorGroup_SensorID requires.
                var sensorGroups = from sg in dataContext.SensorGroupRel
                                   where sg.SensorGroup.JobID == AppSettings.ActiveJobID &&
                                   sg.Sensor.Node.Hidden == false
                                    select sg;

                foreach (SensorGroupRel sgr in sensorGroups) {
                    // Values go in column order: GroupID first, then SensorID.
                    dataSet.Tables["SensorGroup"].Rows.Add(sgr.SensorGroupID, sgr.SensorID);
                }
                
            }
            // Runs after the context is disposed, because the DataSet already holds the values.
            // The two non-nested relations, membership-to-sensor and sensor-to-temperature-sensor,
            // appear in the XML only as plain ID columns.
            dataSet.WriteXml(xmlWriter);
        }
        /// <summary>
        /// Reads a file in the CreateDataSet shape into the active job. File IDs serve only to link
        /// rows within the file; database entities are found by PhyID, Input and group name
        /// instead.
        /// </summary>
        internal static void Import(XmlReader xmlReader, ImportSchemaOptions options) {
            DataSet schema = CreateDataSet();
            schema.ReadXml(xmlReader);

            // A file with more than one Job row is rejected with a message before the database is
            // touched. With no Job rows the main loop does nothing, though the correlation pass
            // and SubmitChanges still run.
            if (schema.Tables["Job"].Rows.Count > 1) {
                MessageBox.Show("This schema was generated from an earlier version of JalviRen and cannot be imported", "Schema Import Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Overwrite is on unless DoNotOverwrite is set, while groups and correlations are
            // imported only when their flags are set. For example, options equal to Groups alone
            // gives overwrite true, importGroups true and importCorrelations false.
            bool overwrite = (options & ImportSchemaOptions.DoNotOverwrite) != ImportSchemaOptions.DoNotOverwrite;
            bool importGroups = (options & ImportSchemaOptions.Groups) == ImportSchemaOptions.Groups;
            bool importCorrelations = (options & ImportSchemaOptions.TempearatureCorrelations) == ImportSchemaOptions.TempearatureCorrelations;


            // Collects IDs of existing sensors whose stored data must be reconverted: those whose
            // type, wood type, offset or custom values change, or whose temperature sensor
            // changes.
            List<int> reconvertSensors = new List<int>();

            using (var dataContext = Database.CreateDataContext()) {

                // Snapshot taken before any insert, so the correlation pass can tell sensors that
                // already existed from ones added by this import.
                List<int> preExistingSensors = (from s in dataContext.Sensor
                                               where s.Node.JobID == AppSettings.ActiveJobID
                                               select s.ID).ToList();

                // New sensors are not in the database until SubmitChanges, so the later lookups
                // search this list alongside the database query. updatedSensors collects existing
                // sensors that will get an update notification.
                List<Sensor> addedSensors = new List<Sensor>();
                List<Sensor> updatedSensors = new List<Sensor>();
                
                foreach (DataRow row in schema.Tables["Job"].Rows) {
                    // The job always comes from the database by the active ID; the file's own job
                    // ID is ignored.
                    Job job = dataContext.Job.SingleOrDefault(j => j.ID == AppSettings.ActiveJobID);

                    if (overwrite) {
                        job.Name = (string)row["Name"];
                        job.Address = row["Address"] as string;
                        job.ContactPerson = row["ContactPerson"] as string;
                        job.ContactPhone = row["ContactPhone"] as string;
                        job.Modified = DateTime.UtcNow;
                    }
                    foreach (DataRow node in row.GetChildRows("FK_Node_JobID")) {
                        // Nodes are matched by PhyID within the active job. SingleOrDefault throws
                        // if two nodes of the job share a PhyID.
                        Node dbNode = dataContext.Node.SingleOrDefault(n => n.PhyID == (int)node["PhyID"] && n.JobID == AppSettings.ActiveJobID);
                        bool newNode = dbNode == null;
                        if (newNode) {                            
                            dbNode = new Node();
                            job.Node.Add(dbNode);
                            dbNode.PhyID = (int)node["PhyID"];
                            // A new node keeps the file's Created time. Below, Modified is taken
                            // from the file for a new node and set to now for an overwritten one.
                            dbNode.Created = (DateTime)node["Created"];
                            dataContext.Node.InsertOnSubmit(dbNode);
                        }
                        
                        if (newNode || overwrite) {
                            dbNode.Name = (string)node["Name"];
                            dbNode.Timer = (node["Timer"] is DBNull) ? (long?)null : (long)node["Timer"];
                            dbNode.Modified = newNode ? (DateTime)node["Modified"]:DateTime.UtcNow;
                        }
                         
                        foreach (DataRow sensor in node.GetChildRows("FK_Sensor_NodeID")) {
                            Sensor dbSensor = null;
                            // A node created in this import has no stored sensors, so the database
                            // lookup is skipped.
                            if (!newNode) {
                                // Sensors are matched by their Input number within the node.
                                dbSensor = dataContext.Sensor.SingleOrDefault(s => s.NodeID == dbNode.ID && s.Input == (byte)sensor["Input"]);
                            }

                            bool newSensor = dbSensor == null;
                            if (newSensor) {
                                dbSensor = new Sensor();
                                dbSensor.Input = (byte)sensor["Input"];

                                dbSensor.Created = (DateTime)sensor["Created"];

                                dbSensor.Node = dbNode;

                                // Both the sensor's Node reference and the node's Sensor
                                // collection are set, so the pending sensor is reachable from
                                // either side before submit.
                                dbNode.Sensor.Add(dbSensor);
                                dataContext.Sensor.InsertOnSubmit(dbSensor);
                                
                                addedSensors.Add(dbSensor);

                            } else if (overwrite) {
                                // The comparison runs before the file's values are assigned below,
                                // so only a real change queues a reconversion. For example, a
                                // stored Offset of 0 against a file Offset of 5 adds the sensor's
                                // ID.
                                if(dbSensor.SensorType != (byte)sensor["Type"] || 
                                   dbSensor.WoodTypeID != (int)sensor["WoodType"] || 
                                   dbSensor.Offset != (long)sensor["Offset"] ||
                                   dbSensor.Custom1 != (double)sensor["Custom1"] || 
                                   dbSensor.Custom2 != (double)sensor["Custom2"] || 
                                   dbSensor.Custom3 != (double)sensor["Custom3"]) {

                                    reconvertSensors.Add(dbSensor.ID);
                                    
                                }

                                // Every existing sensor that is overwritten gets an update
                                // notification, even if none of its values changed.
                                updatedSensors.Add(dbSensor);
                             }
                            //update sensor
                            if (newSensor || overwrite) {
                                dbSensor.Name = (string)sensor["Name"];
                                dbSensor.SensorType = (byte)sensor["Type"];
                                dbSensor.Offset = (long)sensor["Offset"];
                                dbSensor.WoodTypeID = (int)sensor["WoodType"];
                                dbSensor.PollingState = (bool)sensor["Polling"] ? PollingState.Polling : PollingState.NotPolling;
                                dbSensor.PollingFreq = (int)sensor["PollingFrequency"];
                                dbSensor.Comments = sensor.IsNull("Comments") ? null : (string)sensor["Comments"];
                                dbSensor.Modified = newSensor ? (DateTime)sensor["Modified"]:DateTime.UtcNow;
                                dbSensor.Custom1 = (double)sensor["Custom1"];
                                dbSensor.Custom2 = (double)sensor["Custom2"];
                                dbSensor.Custom3 = (double)sensor["Custom3"];
                                // A link is only cleared here. A link present in the file is set
                                // in the correlation pass, and only when correlations are
                                // imported, because its target sensor may not exist yet.
                                if (sensor.IsNull("TempSensorID")) {
                                    dbSensor.TempSensorID = null;
                                }
                            }                            
                        }
                    }

                    if (importGroups) {
                        foreach (DataRow group in row.GetChildRows("FK_Group_JobID")) {

                            // Groups are matched by name within the active job; FirstOrDefault
                            // picks one if names repeat.
                            SensorGroup dbGroup = (from g in dataContext.SensorGroup
                                                   where g.GroupName == (string)@group["Name"] &&
                                                        g.JobID == AppSettings.ActiveJobID
                                                   select g).FirstOrDefault();

                            bool newGroup = dbGroup == null;
                            if(newGroup) {
                                dbGroup = new SensorGroup();
                                dbGroup.GroupName = (string)group["Name"];
                                dbGroup.Created = (DateTime)group["Created"];                                
                                dbGroup.Modified = (DateTime)group["Modified"];
                                job.SensorGroup.Add(dbGroup);
                                dataContext.SensorGroup.InsertOnSubmit(dbGroup);
                            }
                           
                            foreach (DataRow sgr in group.GetChildRows("FK_SensorGroup_GroupID")) {
                                // From the membership row, the code climbs to its sensor row and
                                // then to that sensor's node row to get the PhyID and Input needed
                                // for matching.
                                DataRow sensor = sgr.GetParentRow("FK_SensorGroup_SensorID");
                                DataRow node = sensor.GetParentRow("FK_Sensor_NodeID");

                                // The union lets a membership point at a sensor added earlier in
                                // this import. The filter runs in memory over the union, and
                                // SingleOrDefault throws if two sensors match.
                                Sensor dbSensor = addedSensors.Union(from ps in dataContext.Sensor
                                                                     where ps.Node.JobID == AppSettings.ActiveJobID
                                                                     select ps)
                                                              .SingleOrDefault(ps => ps.Node.PhyID == (int)node["PhyID"] &&
                                                                                     ps.Input == (byte)sensor["Input"]);
                                
                                // A membership whose sensor cannot be found is skipped without
                                // error.
                                if (dbSensor != null) {
                                    SensorGroupRel dbRel = null;
                                    // A group created in this import has no stored memberships, so
                                    // the lookup is skipped.
                                    if (!newGroup) {
                                        dbRel = dataContext.SensorGroupRel.SingleOrDefault(sgr2 => sgr2.SensorID == dbSensor.ID && sgr2.SensorGroupID == dbGroup.GroupID);
                                    }
                                    // An existing membership is left as it is, so importing the
                                    // same file twice adds no duplicate.
                                    if (dbRel == null) {
                                        dbRel = new SensorGroupRel();
                                        dbGroup.SensorGroupRel.Add(dbRel);
                                        dbSensor.SensorGroupRel.Add(dbRel);
                                        dataContext.SensorGroupRel.InsertOnSubmit(dbRel);
                                    }
                                }
                            }
                        }
                    }
                }
                // Runs after all nodes and sensors are placed, so a temperature sensor anywhere in
                // the file can be resolved.
                if (importCorrelations) {
                    //correlations
                    foreach (DataRowView dependentSensorView in new DataView(schema.Tables["Sensor"], "TempSensorID IS NOT NULL", null, DataViewRowState.CurrentRows)) {
                        DataRow dependentSensor = dependentSensorView.Row;

                        DataRow dsNode = dependentSensor.GetParentRow("FK_Sensor_NodeID");
                        // Follows the self relation to the sensor row that the dependent sensor
                        // takes its temperature from.
                        DataRow tempSensor = dependentSensor.GetParentRow("FK_Sensor_TempSensorID");
                        DataRow tsNode = tempSensor.GetParentRow("FK_Sensor_NodeID");
                        
                        Sensor ds = addedSensors.Union(from s in dataContext.Sensor
                                                       where s.Node.JobID == AppSettings.ActiveJobID
                                                       select s)
                                                .SingleOrDefault(s => s.Node.PhyID == (int)dsNode["PhyID"] &&
                                                                      s.Input == (byte)dependentSensor["Input"]);

                        Sensor ts = addedSensors.Union(from s in dataContext.Sensor
                                                       where s.Node.JobID == AppSettings.ActiveJobID
                                                       select s)
                                                .SingleOrDefault(s => s.Node.PhyID == (int)tsNode["PhyID"] &&
                                                                      s.Input == (byte)tempSensor["Input"]);

                        bool previousDs = preExistingSensors.Contains(ds.ID);

                        // A dependent sensor added by this import always gets the link; one that
                        // existed before gets it only when overwriting.
                        if (ds != null && ts != null && (overwrite || !previousDs)) {
                            if (previousDs) {
                                
                                // An unchanged link is skipped, so it causes no reconversion or
                                // update notification.
                                if (ds.TempSensorID.HasValue && ds.TempSensorID == ts.ID) {
                                    continue;
                                }

                                // Changing the link of an existing sensor queues one reconversion
                                // and one update notification; the Contains checks keep each
                                // sensor from being queued twice.
                                ds.TempSensor = ts;
                                if(!reconvertSensors.Contains(ds.ID)) {
                                    reconvertSensors.Add(ds.ID);
                                }

                                if(!updatedSensors.Contains(ds)){
                                    updatedSensors.Add(ds);
                                }

                            }else {
                                  // A newly added sensor gets the link without reconversion.
                                  ds.TempSensor = ts;
                            }
                        }
                    }
                }
                // All inserts and changes of the import are saved in this one call. The
                // notifications follow it, so listeners see saved sensors.
                dataContext.SubmitChanges();


                foreach (Sensor newSensor in addedSensors) {
                    Sensor.InvokeSensorCreated(newSensor.ID);
                }

                foreach (Sensor updated in updatedSensors) {
                    Sensor.InvokeSensorUpdate(updated);
                }
            }
            // The worker reconverts each queued sensor in turn. An exception ends the loop, so any
            // remaining sensors are left unconverted; the exception is logged and stored in Result
            // for the completion handler.
            BackgroundWorker bgReconvert = new BackgroundWorker();
            bgReconvert.DoWork += (o, ev) => {
                try {
                    // The argument is cast back to List<int>, so the worker must be started with
                    // the reconvertSensors list handed to ProgressForm.
                    foreach (int sensorID in (List<int>)ev.Argument) {
                        SensorData.Reconvert(sensorID);
                    }
                } catch (Exception exception) {
                    ErrorHandler.Handle(exception,false);
                    ev.Result = exception;
                }
            };
            // The progress dialog is shown even when no sensor needs reconversion.
            using (ProgressForm progressForm = new ProgressForm(bgReconvert, reconvertSensors)) {
                progressForm.Text = "Converting...";
                progressForm.Prompt = "Converting data points";
                // Disposes the worker and, if DoWork stored an exception, shows it in an error
                // dialog.
                bgReconvert.RunWorkerCompleted += (o, ev) => {
                    bgReconvert.Dispose();
                    if (ev.Result != null && ev.Result is Exception) {
                        Exception exception = (Exception)ev.Result;

                        using (MonitoringCenterErrorForm errorForm = new MonitoringCenterErrorForm("An error occured converting sensor data", ErrorHandler.BuildLogMsg(exception))) {
                            errorForm.Text = "JalviRen - Conversion Error";
                            errorForm.ShowDialog();
                        }
                    }
                };
                progressForm.ShowDialog();
            }
        }

        /// <summary>
        /// Used by both Export and Import, so writer and reader agree on table names, column names
        /// and relation names. Each relation here also adds a foreign-key constraint, so a child
        /// value must match a parent row already present.
        /// </summary>
        private static DataSet CreateDataSet() {
            DataSet dataSet = new DataSet("JalviRenSchema");
            
            dataSet.Tables.Add(CreateJobTable());
            dataSet.Tables.Add(CreateNodeTable());
            dataSet.Tables.Add(CreateSensorTable());
            dataSet.Tables.Add(CreateGroupTable());
            dataSet.Tables.Add(CreateSensorGroupTable());

            // Nesting places each Node element inside its Job element in the XML.
            DataRelation nodeToJob = new DataRelation("FK_Node_JobID", dataSet.Tables["Job"].Columns["ID"], dataSet.Tables["Node"].Columns["JobID"], true);
            dataSet.Tables["Node"].ParentRelations.Add(nodeToJob);
            dataSet.Relations["FK_Node_JobID"].Nested = true;

            DataRelation sensorToNode = new DataRelation("FK_Sensor_NodeID", dataSet.Tables["Node"].Columns["ID"], dataSet.Tables["Sensor"].Columns["NodeID"], true);
            dataSet.Tables["Sensor"].ParentRelations.Add(sensorToNode);
            dataSet.Relations["FK_Sensor_NodeID"].Nested = true;
            
            DataRelation groupToJob = new DataRelation("FK_Group_JobID", dataSet.Tables["Job"].Columns["ID"], dataSet.Tables["Group"].Columns["JobID"]);
            dataSet.Tables["Group"].ParentRelations.Add(groupToJob);
            dataSet.Relations["FK_Group_JobID"].Nested = true;
            
            DataRelation sensorGroupToGroup = new DataRelation("FK_SensorGroup_GroupID", dataSet.Tables["Group"].Columns["ID"], dataSet.Tables["SensorGroup"].Columns["GroupID"]);
            dataSet.Tables["SensorGroup"].ParentRelations.Add(sensorGroupToGroup);
            dataSet.Relations["FK_SensorGroup_GroupID"].Nested = true;

            // A SensorGroup row has two parents, but only the group relation is nested, since an
            // XML element can sit inside only one parent.
            DataRelation sensorGroupToSensor = new DataRelation("FK_SensorGroup_SensorID", dataSet.Tables["Sensor"].Columns["ID"], dataSet.Tables["SensorGroup"].Columns["SensorID"]);
            dataSet.Tables["SensorGroup"].ParentRelations.Add(sensorGroupToSensor);
            
            // A self relation: a sensor's TempSensorID must equal the ID of another Sensor row in
            // the table.
            DataRelation sensorTempSensor = new DataRelation("FK_Sensor_TempSensorID", dataSet.Tables["Sensor"].Columns["ID"], dataSet.Tables["Sensor"].Columns["TempSensorID"]);
            dataSet.Relations.Add(sensorTempSensor);

            return dataSet;
        }

        /// <summary>
        /// Column order must match JobToArray, because Rows.Add fills cells by position.
        /// </summary>
        private static DataTable CreateJobTable() {
            DataTable dataTable = new DataTable("Job");
            dataTable.Columns.Add("ID", typeof(int));
            dataTable.Columns.Add("Name", typeof(string));
            dataTable.Columns.Add("Address", typeof(string));
            dataTable.Columns.Add("ContactPerson", typeof(string));
            dataTable.Columns.Add("ContactPhone", typeof(string));
            dataTable.Columns.Add("Created", typeof(DateTime));
            dataTable.Columns.Add("Modified", typeof(DateTime));
            return dataTable;
        }
        private static DataTable CreateNodeTable() {
            DataTable dataTable = new DataTable("Node");
            dataTable.Columns.Add("ID", typeof(int));
            dataTable.Columns.Add("PhyID", typeof(int));
            dataTable.Columns.Add("JobID", typeof(int));
            dataTable.Columns.Add("Name", typeof(string));
            // Timer is nullable on the entity, so its cell can be empty; Import checks it for
            // DBNull.
            dataTable.Columns.Add("Timer", typeof(long));
            dataTable.Columns.Add("Created", typeof(DateTime));
            dataTable.Columns.Add("Modified", typeof(DateTime));
            return dataTable;
        }
        /// <summary>
        /// Column order must match SensorToArray, with TempSensorID at position 9.
        /// </summary>
        private static DataTable CreateSensorTable() {
            DataTable dataTable = new DataTable("Sensor");
            dataTable.Columns.Add("ID", typeof(int));
            dataTable.Columns.Add("NodeID", typeof(int));
            dataTable.Columns.Add("Input", typeof(byte));
            dataTable.Columns.Add("Name", typeof(string));
            dataTable.Columns.Add("Type", typeof(byte));
            dataTable.Columns.Add("Offset", typeof(long));
            dataTable.Columns.Add("WoodType", typeof(int));
            dataTable.Columns.Add("Polling", typeof(bool));
            dataTable.Columns.Add("PollingFrequency", typeof(int));
            dataTable.Columns.Add("TempSensorID", typeof(int));
            dataTable.Columns.Add("Comments",typeof(string));
            dataTable.Columns.Add("Created", typeof(DateTime));
            dataTable.Columns.Add("Modified", typeof(DateTime));
            dataTable.Columns.Add("Custom1", typeof(double));
            dataTable.Columns.Add("Custom2", typeof(double));
            dataTable.Columns.Add("Custom3", typeof(double));
            return dataTable;
        }
        private static DataTable CreateGroupTable() {
            DataTable dataTable = new DataTable("Group");
            dataTable.Columns.Add("ID", typeof(int));
            dataTable.Columns.Add("Name", typeof(string));
            dataTable.Columns.Add("JobID", typeof(int));
            dataTable.Columns.Add("Created", typeof(DateTime));
            dataTable.Columns.Add("Modified", typeof(DateTime));
            return dataTable;
        }
        /// <summary>
        /// Has no ID column; a membership is just a pair of group ID and sensor ID.
        /// </summary>
        private static DataTable CreateSensorGroupTable() {
            DataTable dataTable = new DataTable("SensorGroup");
            dataTable.Columns.Add("GroupID", typeof(int));
            dataTable.Columns.Add("SensorID", typeof(int));
            return dataTable;
        }

        /// <summary>
        /// Turns a job into a row array in CreateJobTable's column order. Dates keep their ticks
        /// but are marked UTC without conversion, so a stored 10:00 is written as 10:00 UTC.
        /// </summary>
        private static object[] JobToArray(Job job) {
            object[] array = new object[7];

            array[0] = job.ID;
            array[1] = job.Name;
            array[2] = job.Address;
            array[3] = job.ContactPerson;
            array[4] = job.ContactPhone;
            array[5] = new DateTime(job.Created.Ticks, DateTimeKind.Utc);
            array[6] = new DateTime(job.Modified.Ticks, DateTimeKind.Utc);

            return array;
        }
        /// <summary>
        /// Builds a node row array in CreateNodeTable's order, with dates relabelled as UTC the
        /// same way as in JobToArray.
        /// </summary>
        private static object[] NodeToArray(Node node) {
            object[] array = new object[7];

            array[0] = node.ID;
            array[1] = node.PhyID;
            array[2] = node.JobID;
            array[3] = node.Name;
            array[4] = node.Timer;
            array[5] = new DateTime(node.Created.Ticks, DateTimeKind.Utc);
            array[6] = new DateTime(node.Modified.Ticks, DateTimeKind.Utc);

            return array;
        }
        private static object[] SensorToArray(Sensor sensor) {
            object[] array = new object[16];

            array[0] = sensor.ID;
            array[1] = sensor.NodeID;
            array[2] = sensor.Input;
            array[3] = sensor.Name;
            array[4] = sensor.SensorType;
            array[5] = sensor.Offset;
            array[6] = sensor.WoodTypeID;
            // The polling state is reduced to a bool; Import maps it back only to Polling or
            // NotPolling.
            array[7] = (sensor.PollingState == PollingState.Polling);
            array[8] = sensor.PollingFreq;
            array[9] = sensor.TempSensorID;
            array[10] = sensor.Comments;
            array[11] = new DateTime(sensor.Created.Ticks, DateTimeKind.Utc);
            array[12] = new DateTime(sensor.Modified.Ticks, DateTimeKind.Utc);
            array[13] = sensor.Custom1;
            array[14] = sensor.Custom2;
            array[15] = sensor.Custom3;
            return array;
        }
        /// <summary>
        /// The group's GroupID goes into the ID column, which FK_SensorGroup_GroupID uses to link
        /// memberships to their group.
        /// </summary>
        private static object[] GroupToArray(SensorGroup group) {
            object[] array = new object[5];

            array[0] = group.GroupID;
            array[1] = group.GroupName;
            array[2] = group.JobID;
            array[3] = new DateTime(group.Created.Ticks, DateTimeKind.Utc);
            array[4] = new DateTime(group.Modified.Ticks, DateTimeKind.Utc);

            return array;
        }
    }
}

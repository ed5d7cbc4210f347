/*
 * Builds a source job in the active job: node 7 with two sensors and a temperature link, a group,
 * and a hidden node 8. It exports that job's schema to an XML string, switches the active job to
 * an empty job B and imports the string there with different option flags. Each test runs inside
 * its own TestDatabase, and the helper must be called inside it because it inserts rows and
 * changes the global active job. The tests check what a full import recreates and how
 * DoNotOverwrite leaves existing sensors alone. They also check that a file naming two jobs is
 * refused with one message box and no change.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using JalviRen.Tests.Data;
using Xunit;

namespace JalviRen.Tests.DataExchange
{
    /// <summary>
    /// File, Schema Export in one job and File, Schema Import in another.
    /// </summary>
    public class SchemaTests
    {
        private static readonly DateTime NOON = new DateTime(2024, 3, 5, 12, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// ID of the empty target job that every test imports into.
        /// </summary>
        private const int JOB_B = 5;

        /// <summary>
        /// In the active job: node 7 with sensors T1 and T2 (T2 corrected by T1's temperature), a
        /// group holding T2 and the sensor of a hidden node 8; an empty job B.
        /// </summary>
        private static string ExportJobWithNodeSevenAndSwitchToJobB()
        {
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                db.Job.InsertOnSubmit(new Job { ID = JOB_B, Name = "B", Created = NOON, Modified = NOON });
                Node node = new Node { JobID = AppSettings.ActiveJobID, PhyID = 7, Name = "Kiln", Timer = 60, Created = NOON, Modified = NOON };
                Node hidden = new Node { JobID = AppSettings.ActiveJobID, PhyID = 8, Name = "Hidden", Hidden = true, Created = NOON, Modified = NOON };
                // Both nodes are submitted together so their IDs exist before the sensors that
                // point at them.
                db.Node.InsertAllOnSubmit(new[] { node, hidden });
                db.SubmitChanges();
                Sensor t1 = DataExchangeDb.NewSensor(node.ID, 0, "T1");
                Sensor t2 = DataExchangeDb.NewSensor(node.ID, 1, "T2");
                Sensor h = DataExchangeDb.NewSensor(hidden.ID, 0, "H");
                db.Sensor.InsertAllOnSubmit(new[] { t1, t2, h });
                // T1 must be saved before TempSensorID is set, because T1's ID is only known after
                // insert.
                db.SubmitChanges();
                // T2 is linked to T1 with an offset of -12. After import, the link must point at
                // the new T1's ID, not at the old one.
                t2.TempSensorID = t1.ID;
                t2.Offset = -12;
                SensorGroup group = new SensorGroup { GroupName = "Kiln sensors", JobID = AppSettings.ActiveJobID, Created = NOON, Modified = NOON };
                db.SensorGroup.InsertOnSubmit(group);
                // The group is saved first so that GroupID exists for the relation rows.
                db.SubmitChanges();
                // The group holds T2 and H, the hidden node's sensor. The full-import test expects
                // only T2 in the imported group.
                db.SensorGroupRel.InsertAllOnSubmit(new[] { t2.ID, h.ID }.Select(id => new SensorGroupRel { SensorID = id, SensorGroupID = group.GroupID }));
                db.SubmitChanges();
            }

            StringBuilder schema = new StringBuilder();
            // Exported while the source job is still active. The switch to job B happens only
            // afterwards, so Import writes into job B.
            using (XmlWriter writer = XmlWriter.Create(schema))
                GatewaySchema.Export(writer);
            AppSettings.ActiveJobID = JOB_B;
            return schema.ToString();
        }

        /// <summary>
        /// Parses the schema string with XmlReader and hands it to GatewaySchema.Import with the
        /// chosen flags.
        /// </summary>
        private static void Import(string schema, ImportSchemaOptions options)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(schema)))
                GatewaySchema.Import(reader, options);
        }

        [Fact]
        public void ExportThenImportRecreatesTheJobsNodesSensorsGroupsAndLinks()
        {
            using (new TestDatabase())
            {
                // Groups and TempearatureCorrelations are added to Default so that the group and
                // the T2-to-T1 link are imported as well.
                Import(ExportJobWithNodeSevenAndSwitchToJobB(), ImportSchemaOptions.Default | ImportSchemaOptions.Groups | ImportSchemaOptions.TempearatureCorrelations);

                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    // Single also proves that hidden node 8 was not brought into job B.
                    Node node = db.Node.Single(n => n.JobID == JOB_B);
                    Assert.Equal(7, node.PhyID);
                    Assert.Equal("Kiln", node.Name);
                    Assert.Equal((long?)60, node.Timer);
                    Sensor[] sensors = node.Sensor.OrderBy(s => s.Input).ToArray();
                    Assert.Equal(new[] { "T1", "T2" }, sensors.Select(s => s.Name));
                    // The link is remapped to the new T1 in job B.
                    Assert.Equal(sensors[0].ID, sensors[1].TempSensorID);
                    Assert.Equal(-12L, sensors[1].Offset);
                    SensorGroup group = db.SensorGroup.Single(g => g.JobID == JOB_B);
                    Assert.Equal("Kiln sensors", group.GroupName);
                    // H is absent from the imported group, leaving T2 as its only member.
                    Assert.Equal(new[] { sensors[1].ID }, group.SensorGroupRel.Select(r => r.SensorID));
                }
            }
        }

        /// <summary>
        /// "Do not overwrite" keeps a sensor that the job already has as it is and adds the ones it
        /// lacks; groups are left out unless chosen.
        /// </summary>
        [Fact]
        public void ImportWithoutOverwriteKeepsExistingSensorsAndAddsTheMissingOnes()
        {
            using (new TestDatabase())
            {
                string schema = ExportJobWithNodeSevenAndSwitchToJobB();
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    // Job B already has its own node 7, named Mine, with its own sensor on input
                    // 0.
                    Node mine = new Node { JobID = JOB_B, PhyID = 7, Name = "Mine", Created = NOON, Modified = NOON };
                    db.Node.InsertOnSubmit(mine);
                    db.SubmitChanges();
                    db.Sensor.InsertOnSubmit(DataExchangeDb.NewSensor(mine.ID, 0, "My T1"));
                    db.SubmitChanges();
                }

                // Without the Groups flag, so no group should be created.
                Import(schema, ImportSchemaOptions.Default | ImportSchemaOptions.DoNotOverwrite);

                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    Node node = db.Node.Single(n => n.JobID == JOB_B);
                    // The existing node keeps its name. Input 0 keeps "My T1" and only input 1,
                    // T2, is added from the file.
                    Assert.Equal("Mine", node.Name);
                    Assert.Equal(new[] { "My T1", "T2" }, node.Sensor.OrderBy(s => s.Input).Select(s => s.Name));
                    Assert.False(db.SensorGroup.Any(g => g.JobID == JOB_B));
                }
            }
        }

        /// <summary>
        /// A file with more than one job is refused with a message, and nothing is changed.
        /// </summary>
        [Fact]
        public void AFileOfSeveralJobsIsRefused()
        {
            using (new TestDatabase())
            {
                string schema = ExportJobWithNodeSevenAndSwitchToJobB();
                // A second Job element is inserted before the closing root tag, so the file names
                // two jobs.
                schema = schema.Replace("</JalviRenSchema>", "<Job><ID>1</ID><Name>Older</Name></Job></JalviRenSchema>");

                int messages = 0;
                // The refusal opens a modal message box that would block Import. This WinForms
                // timer ticks on the same thread while that box's loop pumps messages, so the
                // handler can find the modal form, count it and close it.
                using (Timer timer = new Timer { Interval = 100 })
                {
                    timer.Tick += (o, e) =>
                    {
                        Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                        if (message != null)
                        {
                            messages++;
                            message.Close();
                        }
                    };
                    timer.Start();
                    // Runs on this thread. The timer only ticks while a modal loop inside Import
                    // is pumping.
                    Import(schema, ImportSchemaOptions.Default);
                }

                // Exactly one message was shown, and job B still has no nodes, so nothing was
                // written.
                Assert.Equal(1, messages);
                using (JalvirenDataContext db = Database.CreateDataContext())
                    Assert.False(db.Node.Any(n => n.JobID == JOB_B));
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using Xunit;

namespace JalviRen.Tests.Data
{
    /// <summary>
    /// The database as the program makes and uses it: CheckAndCreateDB with the embedded schema
    /// script, the LINQ to SQL context on the pooled connection, and Compact at exit.
    /// </summary>
    public class DatabaseTests
    {
        [Fact]
        public void NewDatabaseHoldsJobZeroAndTheProgramVersion()
        {
            DateTime before = DateTime.UtcNow.AddSeconds(-1);
            using (TestDatabase test = new TestDatabase())
            {
                Assert.True(test.Created);
                Assert.True(File.Exists(test.FilePath));
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    Job job = db.Job.Single(j => j.ID == 0);
                    Assert.Equal("Default", job.Name);
                    Assert.True(job.Created >= before && job.Created == job.Modified);

                    // The default node schema that NodeClipboard copies from and to.
                    Node node = db.Node.Single(n => n.JobID == 0 && n.PhyID == -1);
                    Assert.True(node.Hidden);
                    Assert.Equal(job.Created, node.Created);
                }

                TestDatabase.Reset();
                Assert.Equal(new Version(1, 2, 0, 824), Program.Version);
                Assert.Equal(Program.Version, AppSettings.DBVersion);
                Assert.Equal(Program.Version.ToString(), TestDatabase.Scalar("SELECT Value from Settings WHERE Name = 'DBVersion'"));
            }
        }

        /// <summary>
        /// Sensor types, their categories, alarm operators and wood types are looked up by the
        /// numbers the code casts them from.
        /// </summary>
        [Fact]
        public void NewDatabaseHoldsTheRowsTheCodeLooksUp()
        {
            using (new TestDatabase())
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                var types = db.SensorType.ToDictionary(st => st.ID);
                foreach (SensorTypeEnum type in Enum.GetValues(typeof(SensorTypeEnum)))
                    Assert.True(types.ContainsKey((byte)type), type.ToString());
                foreach (byte converted in new byte[] { 17, 18, 19, 20, 21, 22, 23, 24, 25, 28, 29, 31, 32, 33, 34, 35, 36 })
                    Assert.True(types.ContainsKey(converted), converted.ToString());
                Assert.True(types[(byte)SensorTypeEnum.MOISTURE].AllowTempComp);
                Assert.True(types[(byte)SensorTypeEnum.TEMPERATURE].IsTemperature);

                var categories = db.SensorTypeCategory.ToDictionary(c => c.ID, c => c.Name);
                foreach (SensorTypeCategoryEnum category in Enum.GetValues(typeof(SensorTypeCategoryEnum)))
                    Assert.True(categories.ContainsKey((int)category), category.ToString());
                Assert.All(types.Values, st => Assert.NotNull(st.Category));

                var operators = db.AlarmOperator.ToDictionary(o => (AlarmOperatorEnum)o.ID, o => o.SqlOperator);
                Assert.Equal("<", operators[AlarmOperatorEnum.LessThan]);
                Assert.Equal("<=", operators[AlarmOperatorEnum.LessThanEqualTo]);
                Assert.Equal("=", operators[AlarmOperatorEnum.Equal]);
                Assert.Equal("<>", operators[AlarmOperatorEnum.NotEqual]);
                Assert.Equal(">=", operators[AlarmOperatorEnum.GreaterThanEqualTo]);
                Assert.Equal(">", operators[AlarmOperatorEnum.GreaterThan]);

                // -1 is the wood type of every sensor the engine adds; 26 to 31 are the ones it names.
                var woods = db.WoodTypes.Select(w => w.ID).ToList();
                foreach (int wood in new[] { -1, 26, 27, 28, 29, 30, 31 })
                    Assert.Contains(wood, woods);
            }
        }

        [Fact]
        public void LinqToSqlInsertsQueriesUpdatesAndDeletes()
        {
            DateTime now = new DateTime(2024, 5, 1, 12, 0, 0);
            using (new TestDatabase())
            {
                int sensorID;
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    Job job = new Job { ID = 3, Name = "Site", Created = now, Modified = now };
                    db.Job.InsertOnSubmit(job);
                    Node node = new Node { PhyID = 12, Name = "Node 12", Created = now, Modified = now };
                    job.Node.Add(node);
                    Sensor sensor = new Sensor { Input = 1, Name = "T1", SensorType = (byte)SensorTypeEnum.TEMPERATURE, WoodTypeID = -1, Offset = 5000000000L, Created = now, Modified = now };
                    node.Sensor.Add(sensor);
                    for (int i = 0; i < 3; i++)
                        sensor.SensorData.Add(new SensorData { Date = now.AddMinutes(i), Value = 4000000000L + i, Converted = 20.5 + i });
                    db.SubmitChanges();
                    sensorID = sensor.ID;
                    Assert.NotEqual(0, sensorID);
                    Assert.NotEqual(0, node.ID);
                }

                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    SensorData latest = db.SensorData.Where(sd => sd.Sensor == sensorID).OrderByDescending(sd => sd.Date).First();
                    Assert.Equal(now.AddMinutes(2), latest.Date);
                    Assert.Equal(4000000002L, latest.Value);

                    Sensor sensor = db.Sensor.Single(s => s.ID == sensorID);
                    Assert.Equal(5000000000L, sensor.Offset);
                    Assert.Equal("Node 12", sensor.Node.Name);
                    Assert.Equal("Temperature", sensor.SensorTypeSensorType.Name);
                    sensor.Name = "Renamed";
                    db.SensorData.DeleteOnSubmit(latest);
                    db.SubmitChanges();
                }

                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    Assert.Equal("Renamed", db.Sensor.Single(s => s.ID == sensorID).Name);
                    Assert.Equal(2, db.SensorData.Count(sd => sd.Sensor == sensorID));
                    Assert.Equal(2, db.Node.Count());
                }
            }
        }

        /// <summary>
        /// Compact works on Program.DBPath, so this database is made in Program.DataDirectory.
        /// </summary>
        [Fact]
        public void CompactKeepsTheData()
        {
            using (new TestDatabase(Program.DataDirectory))
            {
                DateTime now = new DateTime(2024, 5, 1);
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    Node node = db.Node.Single(n => n.PhyID == -1);
                    Sensor sensor = new Sensor { Input = 2, Name = "M", SensorType = (byte)SensorTypeEnum.MOISTURE, WoodTypeID = -1, Created = now, Modified = now };
                    node.Sensor.Add(sensor);
                    for (int i = 0; i < 2000; i++)
                        sensor.SensorData.Add(new SensorData { Date = now.AddSeconds(i), Value = i, Converted = i / 10.0 });
                    db.SubmitChanges();
                }
                Assert.Equal(1990, TestDatabase.Execute("DELETE FROM SensorData WHERE Value >= 10"));

                // A failed compaction is only traced, and the copy taken before it put back.
                StringWriter trace = new StringWriter();
                TextWriterTraceListener listener = new TextWriterTraceListener(trace);
                Trace.Listeners.Add(listener);
                try
                {
                    Database.Compact();
                }
                finally
                {
                    Trace.Listeners.Remove(listener);
                }

                Assert.DoesNotContain("Compact failed", trace.ToString());
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    Assert.Equal(Enumerable.Range(0, 10).Select(i => (long)i), db.SensorData.OrderBy(sd => sd.Date).Select(sd => sd.Value));
                    Assert.Equal("Default", db.Job.Single(j => j.ID == 0).Name);
                }
            }
        }
    }
}

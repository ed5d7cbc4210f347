/*
 * Drives DBUpdater from a stored version of 1.0, on a database first built by the schema script
 * and then turned back by MakeOld. One test lets every step run and compares the result with the
 * freshly built database. The other omits a column that a later step drops, so the run fails
 * partway, and checks that no earlier change was kept. Results are read through TestDatabase's raw
 * SQL helpers and through a data context, with TestDatabase.Reset called between raw changes and
 * later reads.
 */
using System;
using System.Linq;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Updates;
using Xunit;

namespace JalviRen.Tests.Data
{
    /// <summary>
    /// DBUpdater on a new database turned back into one of version 1.0, before the steps from
    /// 1.0.0.0 to 1.2.0.824 changed it; the steps should bring it back to what the schema script
    /// makes.
    /// </summary>
    public class DBUpdaterTests
    {
        /// <summary>
        /// Written to Settings by MakeOld and passed to DBUpdater as the current version, so every
        /// step newer than 1.0 is due to run.
        /// </summary>
        private static readonly Version OLD = new Version(1, 0);
        /// <summary>
        /// Sensor type IDs that the steps insert. MakeOld deletes them, and the failure test checks
        /// that they stay absent.
        /// </summary>
        private static readonly string ADDED_TYPES = "4, 11, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38";

        /// <summary>
        /// Undoes what the steps do, in the reverse order; without the Overflow column the step
        /// 1.0.0.796 that drops it fails.
        /// </summary>
        private static void MakeOld(bool withOverflow)
        {
            // The statements run one at a time. The last one stores OLD as DBVersion, which
            // matches the version handed to DBUpdater.
            foreach (string sql in new[] {
                "DELETE FROM SensorType WHERE ID IN (" + ADDED_TYPES + ")",
                "ALTER TABLE Device DROP COLUMN Timer",
                "CREATE TABLE Gauge (ID int NOT NULL)",
                "DROP TABLE SensorTypeCategory",
                "ALTER TABLE SensorType DROP COLUMN SensorTypeCategoryID",
                "UPDATE SensorType SET Unit = 'C' WHERE IsTemperature = 1",
                "DELETE FROM WoodTypes WHERE ID = 30",
                "ALTER TABLE Sensor DROP COLUMN Custom1",
                "ALTER TABLE Sensor DROP COLUMN Custom2",
                "ALTER TABLE Sensor DROP COLUMN Custom3",
                "ALTER TABLE Job DROP COLUMN Archived",
                "ALTER TABLE Device DROP COLUMN PollingMax",
                "INSERT INTO Plugin (Name) VALUES ('WiKey')",
                "INSERT INTO Device (DeviceID, Name, PluginID) VALUES ('COM3', 'COM3', 1)",
                "INSERT INTO Settings (Name, Value) VALUES ('AutonomousTimer', '60000')",
                "INSERT INTO Settings (Name, Value) VALUES ('ExportDirectory', 'C:\\Export')",
                "UPDATE Settings SET Value = '" + OLD + "' WHERE Name = 'DBVersion'" })
                TestDatabase.Execute(sql);
            // Added after the other statements; whether this column exists decides whether the
            // step that drops Overflow can succeed.
            if (withOverflow)
                TestDatabase.Execute("ALTER TABLE SensorData ADD Overflow bit NULL");
            TestDatabase.Reset();
        }

        /// <summary>
        /// Probes a column by selecting it. Any exception, whether from a missing table or a
        /// missing column, counts as absent.
        /// </summary>
        private static bool HasColumn(string table, string column)
        {
            try
            {
                TestDatabase.Scalar("SELECT " + column + " FROM " + table);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Each sensor type becomes one pipe-joined string of its ID, name, unit, category ID and
        /// two flags, ordered by ID. AsEnumerable makes string.Join run in memory rather than
        /// inside the SQL query.
        /// </summary>
        private static string[] SensorTypes()
        {
            using (JalvirenDataContext db = Database.CreateDataContext())
                return db.SensorType.OrderBy(st => st.ID).AsEnumerable()
                    .Select(st => string.Join("|", st.ID, st.Name, st.Unit, st.SensorTypeCategoryID, st.AllowTempComp, st.IsTemperature)).ToArray();
        }

        [Fact]
        public void StepsNewerThanTheStoredVersionRunInOrder()
        {
            using (new TestDatabase())
            {
                // Captured before MakeOld, as the record of what the schema script produces.
                string[] types = SensorTypes();
                MakeOld(true);

                new DBUpdater(OLD).Update();

                TestDatabase.Reset();
                Assert.Equal(types, SensorTypes());
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM WoodTypes WHERE ID = 30"));
                // Timer reads back as 60000 for the Device row that MakeOld inserted, and
                // PollingMax reads back as 0.
                Assert.Equal(60000L, Convert.ToInt64(TestDatabase.Scalar("SELECT Timer FROM Device")));
                Assert.Equal(0, TestDatabase.Count("SELECT PollingMax FROM Device"));
                Assert.True(HasColumn("Job", "Archived") && HasColumn("Sensor", "Custom3"));
                Assert.False(HasColumn("SensorData", "Overflow") || HasColumn("Gauge", "ID"));
                Assert.Equal("true", TestDatabase.Scalar("SELECT Value FROM Settings WHERE Name = 'ShowShutdownButton'"));
                // ExportDirectory, which MakeOld inserted, is gone after the update.
                Assert.Null(TestDatabase.Scalar("SELECT Value FROM Settings WHERE Name = 'ExportDirectory'"));
                Assert.Equal("1.2.0.824", TestDatabase.Scalar("SELECT Value FROM Settings WHERE Name = 'DBVersion'"));
                // DBUpdater.UpdateVersion matches the version now stored in Settings.
                Assert.Equal(new Version(1, 2, 0, 824), DBUpdater.UpdateVersion);
            }
        }

        /// <summary>
        /// 1.0.0.796 fails after the steps before it have run in the same transaction.
        /// </summary>
        [Fact]
        public void AFailingStepLeavesTheDatabaseUntouched()
        {
            using (new TestDatabase())
            {
                MakeOld(false);

                // The failure surfaces as a DBUpdateException wrapping the database error, and
                // that error's message names the missing column.
                DBUpdateException ex = Assert.Throws<DBUpdateException>(() => new DBUpdater(OLD).Update());

                Assert.Contains("Overflow", ex.InnerException.Message);
                TestDatabase.Reset();
                // None of the earlier steps' changes remain: no new columns, Gauge still present,
                // no added types, the old settings intact and DBVersion still 1.0. This shows the
                // whole run was rolled back.
                Assert.False(HasColumn("Device", "Timer") || HasColumn("Job", "Archived") || HasColumn("SensorType", "SensorTypeCategoryID"));
                Assert.True(HasColumn("Gauge", "ID"));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorType WHERE ID IN (" + ADDED_TYPES + ")"));
                Assert.Equal("C:\\Export", TestDatabase.Scalar("SELECT Value FROM Settings WHERE Name = 'ExportDirectory'"));
                Assert.Null(TestDatabase.Scalar("SELECT Value FROM Settings WHERE Name = 'ShowShutdownButton'"));
                Assert.Equal(OLD.ToString(), TestDatabase.Scalar("SELECT Value FROM Settings WHERE Name = 'DBVersion'"));
            }
        }
    }
}

/*
 * Checks, on a throwaway SQL Server Compact file, the behaviour the program's data layer relies
 * on. That covers LINQ to SQL mapping and identity, parameterised and prepared commands, the SQL
 * forms the program uses, transactions, the duplicate-key and lock-timeout errors, and compact and
 * repair. xUnit builds a new instance for each test, so the constructor gives every test its own
 * directory, database and open connection, and Dispose removes them. Node and Context form a
 * minimal mapping of one table and use the test's connection instead of opening their own.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using Xunit;

namespace JalviRen.Tests.SqlServerCe
{
    /// <summary>
    /// What the program's data layer rests on: LINQ to SQL and its own commands over SqlCeConnection,
    /// with SQL in SQL Server Compact's dialect, on a file under |DataDirectory|.
    /// </summary>
    public class DataLayerTests : IDisposable
    {
        /// <summary>
        /// Maps only the columns the tests use, with DbType strings that match the CREATE TABLE
        /// below.
        /// </summary>
        [Table(Name = "Node")]
        public class Node
        {
            /// <summary>
            /// IsDbGenerated together with AutoSync on insert makes SubmitChanges read the new
            /// identity back into ID.
            /// </summary>
            [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
            public int ID;
            [Column(DbType = "NVarChar(55)")]
            public string Name;
            [Column(DbType = "Bit NOT NULL")]
            public bool Hidden;
            [Column(DbType = "TinyInt NOT NULL")]
            public byte Input;
            [Column(DbType = "DateTime NOT NULL")]
            public DateTime Created;
        }

        public class Context : DataContext
        {
            public Context(IDbConnection connection) : base(connection) { }
            public Table<Node> Node { get { return GetTable<Node>(); } }
        }

        /// <summary>
        /// The short lock timeout keeps the lock test quick.
        /// </summary>
        private const string CONNECTION_STRING = @"Data Source = |DataDirectory|\Database.sdf; Password = 'x'; Default Lock Timeout = 1000";
        /// <summary>
        /// Holds two statements separated by a newline. The constructor splits them because SQL
        /// Server Compact runs one statement per command.
        /// </summary>
        private const string SCHEMA =
            "CREATE TABLE [Node] ([ID] int IDENTITY(1,1) NOT NULL, [Name] nvarchar(55) NULL, [Hidden] bit NOT NULL, " +
            "[Input] tinyint NOT NULL, [Created] datetime NOT NULL, CONSTRAINT [PK_Node] PRIMARY KEY ([ID]))\n" +
            "CREATE TABLE [SensorData] ([Sensor] int NOT NULL, [Date] datetime NOT NULL, [Value] bigint NOT NULL, " +
            "[Converted] float NOT NULL, CONSTRAINT [PK_SensorData] PRIMARY KEY ([Sensor], [Date]))";

        private readonly string m_directory;
        private readonly SqlCeConnection m_connection;

        public DataLayerTests()
        {
            // A new GUID-named directory for each test keeps tests from sharing a file.
            m_directory = Path.Combine(Path.GetTempPath(), "sqlce-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_directory);
            // |DataDirectory| is resolved from this AppDomain value, so it must be set before the
            // engine creates the file.
            AppDomain.CurrentDomain.SetData("DataDirectory", m_directory);
            using (SqlCeEngine engine = new SqlCeEngine(CONNECTION_STRING))
                engine.CreateDatabase();
            m_connection = new SqlCeConnection(CONNECTION_STRING);
            m_connection.Open();
            foreach (string statement in SCHEMA.Split('\n'))
                Execute(statement);
        }

        public void Dispose()
        {
            // The connection is closed before the directory is deleted, since an open connection
            // keeps the file in use.
            m_connection.Dispose();
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// nameValues alternates parameter names and values. An odd count makes the lookup of the
        /// last name's value throw.
        /// </summary>
        private int Execute(string sql, params object[] nameValues)
        {
            using (SqlCeCommand command = new SqlCeCommand(sql, m_connection))
            {
                for (int i = 0; i < nameValues.Length; i += 2)
                    command.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1]);
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns null when the query yields no row, which the last check of the commands test
        /// relies on.
        /// </summary>
        private object Scalar(string sql)
        {
            using (SqlCeCommand command = new SqlCeCommand(sql, m_connection))
                return command.ExecuteScalar();
        }

        [Fact]
        public void LinqToSql_InsertGetsIdentity_QueryUpdateDelete()
        {
            DateTime created = new DateTime(2020, 1, 2, 3, 4, 5, 678);
            using (Context db = new Context(m_connection))
            {
                Node first = new Node { Name = "first", Input = 3, Created = created };
                Node second = new Node { Name = "second", Hidden = true, Input = 255, Created = created.AddDays(1) };
                db.Node.InsertOnSubmit(first);
                db.Node.InsertOnSubmit(second);
                db.SubmitChanges();
                // Identity starts at 1 on the new table, so the two inserts get IDs 1 and 2.
                Assert.Equal(1, first.ID);
                Assert.Equal(2, second.ID);
            }
            // Each block uses a new context, so values are read from the file rather than from the
            // previous context's tracked objects.
            using (Context db = new Context(m_connection))
            {
                // TOP (1) and a date comparison; a second query while the first is read buffers it.
                Node latest = db.Node.Where(n => n.Created > created).OrderByDescending(n => n.Created).First();
                Assert.Equal(new object[] { 2, "second", true, (byte)255, created.AddDays(1) },
                    new object[] { latest.ID, latest.Name, latest.Hidden, latest.Input, latest.Created });
                foreach (Node node in db.Node.OrderBy(n => n.ID).Take(5))
                    Assert.Equal(2, db.Node.Count());

                // The rename and the delete go in one SubmitChanges, after which only the renamed
                // row remains.
                latest.Name = "renamed";
                db.Node.DeleteOnSubmit(db.Node.Single(n => n.ID == 1));
                db.SubmitChanges();
            }
            using (Context db = new Context(m_connection))
                Assert.Equal(new[] { "renamed" }, db.Node.Select(n => n.Name).ToArray());
        }

        [Fact]
        public void Commands_TakeParametersAndTheProgramsSql()
        {
            DateTime date = new DateTime(2021, 6, 1, 12, 0, 0);
            using (SqlCeCommand insert = new SqlCeCommand("INSERT INTO SensorData (Sensor, [Date], Value, Converted) VALUES (@sensorId, @date, @value, 1.5)", m_connection))
            {
                insert.Parameters.AddWithValue("@sensorId", 7);
                // @date is declared by type with no value yet; the loop sets it before each run of
                // the prepared command.
                insert.Parameters.Add("@date", SqlDbType.DateTime);
                // 5000000000 does not fit an int, so this exercises the bigint Value column.
                insert.Parameters.Add("@value", 5000000000L);
                insert.Prepare();
                // Inserts three rows, at minutes 0, 1 and 2 after date.
                for (int i = 0; i < 3; i++)
                {
                    insert.Parameters["@date"].Value = date.AddMinutes(i);
                    Assert.Equal(1, insert.ExecuteNonQuery());
                }
            }
            // The program's own SQL: a database update's DATEADD and a TOP (1) with a date parameter.
            Execute("UPDATE SensorData SET [Date] = DATEADD(hour, -2, [Date])");
            // After the two-hour shift the rows sit at date − 2h plus 0, 1 and 2 minutes. The
            // bound of − 2h + 2 min excludes the last one, so the descending TOP (1) returns the
            // minute-1 row.
            using (SqlCeCommand command = new SqlCeCommand(@"SELECT TOP (1) [Date], Value, Converted
                                          FROM SensorData
                                          WHERE Sensor = @sensorId AND [Date] < @minDate
                                          ORDER BY [Date] DESC", m_connection))
            {
                command.Parameters.AddWithValue("@sensorId", 7);
                command.Parameters.Add("@minDate", SqlDbType.DateTime).Value = date.AddHours(-2).AddMinutes(2);
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal(date.AddHours(-2).AddMinutes(1), reader.GetDateTime(0));
                    Assert.Equal(5000000000L, reader.GetInt64(1));
                    Assert.Equal(1.5, reader.GetDouble(2));
                    Assert.False(reader.Read());
                }
            }
            // Scalars come back as the callers cast them.
            Assert.Equal(3, (int)Scalar("SELECT COUNT(1) FROM (SELECT TOP(2) * FROM SensorData WHERE Sensor = 7 ORDER BY [Date] DESC) AS T") + 1);
            // MAX returns the latest row's shifted date, which a plain DateTime cast unwraps.
            Assert.Equal(date.AddHours(-2).AddMinutes(2), (DateTime)Scalar("SELECT MAX(Date) FROM SensorData WHERE Sensor = 7"));
            // Sensor 8 has no rows.
            Assert.Null(Scalar("SELECT Sensor FROM SensorData WHERE Sensor = 8"));
        }

        [Fact]
        public void Transaction_RolledBack_LeavesNoRow()
        {
            using (SqlCeTransaction transaction = m_connection.BeginTransaction())
            {
                // Execute never sets the command's Transaction, yet these inserts still land in
                // the open transaction, as the rollback below shows.
                Execute("INSERT INTO SensorData (Sensor, [Date], Value, Converted) VALUES (1, GETDATE(), 1, 1)");
                // A nested transaction (a script run inside the caller's) and LINQ to SQL on the
                // caller's transaction both commit into it.
                using (SqlCeTransaction inner = m_connection.BeginTransaction())
                {
                    Execute("INSERT INTO SensorData (Sensor, [Date], Value, Converted) VALUES (2, GETDATE(), 1, 1)");
                    inner.Commit();
                }
                using (Context db = new Context(m_connection))
                {
                    // The context is handed the outer transaction so that its insert is rolled
                    // back along with it.
                    db.Transaction = transaction;
                    db.Node.InsertOnSubmit(new Node { Name = "n", Created = DateTime.Now });
                    db.SubmitChanges();
                }
                // Both SensorData rows are visible inside the transaction before the rollback.
                Assert.Equal(2, (int)Scalar("SELECT COUNT(*) FROM SensorData"));
                transaction.Rollback();
            }
            // Rolling back the outer transaction also undoes the inner one's committed row and the
            // LINQ insert.
            Assert.Equal(0, (int)Scalar("SELECT COUNT(*) FROM SensorData"));
            Assert.Equal(0, (int)Scalar("SELECT COUNT(*) FROM Node"));
        }

        [Fact]
        public void DuplicateReading_RaisesKeyDuplicate()
        {
            // The primary key is (Sensor, Date), so a second insert with the same sensor and time
            // is refused.
            const string INSERT = "INSERT INTO SensorData (Sensor, [Date], Value, Converted) VALUES (1, @date, 1, 1)";
            DateTime date = DateTime.UtcNow;
            Execute(INSERT, "@date", date);
            SqlCeException ex = Assert.Throws<SqlCeException>(() => Execute(INSERT, "@date", date));
            // EventHandler's SSCE_M_KEYDUPLICATE: the reading is skipped as already stored.
            Assert.Equal(25016, ex.NativeError);
        }

        [Fact]
        public void LockHeldByAnotherConnection_RaisesLockTimeout()
        {
            using (SqlCeConnection other = new SqlCeConnection(CONNECTION_STRING))
            {
                other.Open();
                using (SqlCeTransaction transaction = other.BeginTransaction())
                {
                    // The open transaction on the second connection holds its lock until Commit.
                    new SqlCeCommand("UPDATE Node SET Hidden = 1", other, transaction).ExecuteNonQuery();
                    // The insert on the test's own connection waits for that lock and gives up
                    // after the connection string's lock timeout.
                    Assert.Throws<SqlCeLockTimeoutException>(() => Execute("INSERT INTO SensorData (Sensor, [Date], Value, Converted) VALUES (1, GETDATE(), 1, 1)"));
                    transaction.Commit();
                }
            }
            // Once the other transaction commits, the same insert goes through and reports one
            // row.
            Assert.Equal(1, Execute("INSERT INTO SensorData (Sensor, [Date], Value, Converted) VALUES (1, GETDATE(), 1, 1)"));
        }

        [Fact]
        public void CompactAndRepair_KeepTheData()
        {
            // Each row gets sensor i and value i, for i from 0 to 199.
            for (int i = 0; i < 200; i++)
                Execute("INSERT INTO SensorData (Sensor, [Date], Value, Converted) VALUES (@i, GETUTCDATE(), @i, 0)", "@i", i);
            // Rows 0 to 9 remain, so their values sum to 0 + 1 + … + 9 = 45.
            Execute("DELETE FROM SensorData WHERE Sensor >= 10");
            // Closed first because compact and repair need the file free of open connections.
            m_connection.Close();

            using (SqlCeEngine engine = new SqlCeEngine(CONNECTION_STRING))
            {
                // Giving the same connection string as the destination compacts the file in place.
                engine.Compact(CONNECTION_STRING);
                Assert.True(engine.Verify());
                engine.Repair(CONNECTION_STRING, RepairOption.DeleteCorruptedRows);
            }
            m_connection.Open();
            Assert.Equal(45, Convert.ToInt32(Scalar("SELECT SUM(Value) FROM SensorData")));
            // The repaired file keeps the primary key.
            Assert.Throws<SqlCeException>(() => Execute("INSERT INTO SensorData SELECT * FROM SensorData"));
        }
    }
}

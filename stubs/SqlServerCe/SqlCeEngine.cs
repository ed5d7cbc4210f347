// Stand-in for Microsoft SQL Server Compact's System.Data.SqlServerCe: the engine's file operations
// (create, verify, repair, compact), done by SQLite (Mono.Data.Sqlite) on the database file.
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// How Repair treats rows it cannot read.
    /// </summary>
    public enum RepairOption
    {
        /// <summary>
        /// Rows that cannot be read are left out of the repaired database.
        /// </summary>
        DeleteCorruptedRows
    }

    /// <summary>
    /// Operations on the database file that a connection string names.
    /// </summary>
    public class SqlCeEngine : IDisposable
    {
        #region Fields
        private readonly string m_connectionString;
        #endregion

        #region Constructors
        public SqlCeEngine(string connectionString)
        {
            m_connectionString = connectionString;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The database file, which must exist.
        /// </summary>
        private string DatabasePath
        {
            get
            {
                string path = SqlCeConnection.GetPath(m_connectionString);
                if (!File.Exists(path))
                    throw new SqlCeException("The database file cannot be found. [ Data Source = " + path + " ]",
                        (int)SQLiteErrorCode.CantOpen, null);
                return path;
            }
        }

        private int LockTimeoutSeconds
        {
            get { return SqlCeConnection.GetLockTimeoutSeconds(m_connectionString); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creates the empty database file; it must not exist yet.
        /// </summary>
        public void CreateDatabase()
        {
            string path = SqlCeConnection.GetPath(m_connectionString);
            if (File.Exists(path))
                throw new SqlCeException("The database file already exists. [ Data Source = " + path + " ]",
                    (int)SQLiteErrorCode.CantOpen, null);
            using (SqliteConnection connection = SqlCeConnection.OpenFile(path, LockTimeoutSeconds))
                Execute(connection, "PRAGMA user_version = 0");
        }

        /// <summary>
        /// True when SQLite finds the file sound.
        /// </summary>
        public bool Verify()
        {
            string path = DatabasePath;
            try
            {
                using (SqliteConnection connection = SqlCeConnection.OpenFile(path, LockTimeoutSeconds))
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "PRAGMA integrity_check";
                    return "ok".Equals(command.ExecuteScalar());
                }
            }
            catch (SqliteException)
            {
                return false;
            }
            catch (SqlCeException)
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the database, table by table, into a new file that then takes the place of the
        /// one connectionString names; rows that cannot be read are left out.
        /// </summary>
        public void Repair(string connectionString, RepairOption options)
        {
            string source = DatabasePath;
            string target = SqlCeConnection.GetPath(string.IsNullOrEmpty(connectionString) ? m_connectionString : connectionString);
            string repaired = source + ".repair";
            Delete(repaired);
            using (SqliteConnection connection = SqlCeConnection.OpenFile(source, LockTimeoutSeconds))
            {
                List<string[]> schema = new List<string[]>();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT type, name, sql FROM sqlite_master WHERE sql IS NOT NULL AND name NOT LIKE 'sqlite_%' ORDER BY type = 'table' DESC";
                    using (SqliteDataReader reader = command.ExecuteReader())
                        while (reader.Read())
                            schema.Add(new[] { reader.GetString(0), reader.GetString(1), reader.GetString(2) });
                }
                using (SqliteConnection copy = SqlCeConnection.OpenFile(repaired, LockTimeoutSeconds))
                    foreach (string[] item in schema)
                        if (item[0] == "table")
                            Execute(copy, item[2]);
                Execute(connection, "ATTACH DATABASE '" + repaired.Replace("'", "''") + "' AS repaired");
                foreach (string[] item in schema)
                    if (item[0] == "table")
                        CopyRows(connection, "[" + item[1].Replace("]", "]]") + "]");
                Execute(connection, "DETACH DATABASE repaired");
                using (SqliteConnection copy = SqlCeConnection.OpenFile(repaired, LockTimeoutSeconds))
                    foreach (string[] item in schema)
                        if (item[0] != "table")
                            Execute(copy, item[2]);
            }
            Delete(target);
            File.Move(repaired, target);
        }

        /// <summary>
        /// Rewrites the file without its free space: in place, or into the file of connectionString
        /// when that names another one.
        /// </summary>
        public void Compact(string connectionString)
        {
            string source = DatabasePath;
            string target = string.IsNullOrEmpty(connectionString) ? source : SqlCeConnection.GetPath(connectionString);
            using (SqliteConnection connection = SqlCeConnection.OpenFile(source, LockTimeoutSeconds))
            {
                if (target == source)
                    Execute(connection, "VACUUM");
                else
                    Execute(connection, "VACUUM INTO '" + target.Replace("'", "''") + "'");
            }
        }

        public void Dispose()
        {
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Copies a table into the attached repaired database, row by row when a whole copy fails.
        /// </summary>
        private static void CopyRows(SqliteConnection connection, string table)
        {
            try
            {
                Execute(connection, "INSERT INTO repaired." + table + " SELECT * FROM main." + table);
                return;
            }
            catch (SqlCeException)
            {
                Execute(connection, "DELETE FROM repaired." + table);
            }
            List<long> rowids = new List<long>();
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT rowid FROM main." + table;
                try
                {
                    using (SqliteDataReader reader = command.ExecuteReader())
                        while (reader.Read())
                            rowids.Add(reader.GetInt64(0));
                }
                catch (SqliteException)
                {
                    // The rows read before the damage are copied.
                }
            }
            foreach (long rowid in rowids)
            {
                try
                {
                    Execute(connection, "INSERT INTO repaired." + table + " SELECT * FROM main." + table + " WHERE rowid = " + rowid);
                }
                catch (SqlCeException)
                {
                    // A corrupted row is left out.
                }
            }
        }

        private static void Execute(SqliteConnection connection, string sql)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (SqliteException ex)
                {
                    throw SqlCeException.From(ex);
                }
            }
        }

        /// <summary>
        /// Deletes a database file with its write-ahead log.
        /// </summary>
        private static void Delete(string path)
        {
            foreach (string file in new[] { path, path + "-wal", path + "-shm" })
                if (File.Exists(file))
                    File.Delete(file);
        }
        #endregion
    }
}

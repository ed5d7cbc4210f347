using System.Data.SqlServerCe;
using System.Diagnostics;
using System.Timers;
using CALLEMEX.IO;
using Timer = System.Timers.Timer;
using System.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Engine;
using System;
using System.Collections.Generic;
using System.Threading;
using CALLEMEX.Common.Util;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.Data
{
    /// <summary>
    /// static database class. Static so that we can have a connection pool
    /// </summary>
    internal static class Database
    {
        internal const string DB_FILENAME = "Database.sdf";

        #region Automatic Pruning
        /// <summary>
        /// AutoPrune = true enables a timer that executes the prune method every minute
        /// </summary>
        public static bool AutoPrune
        {
            get
            {
                // The setter disposes the timer and sets it to null when pruning is switched off,
                // so a non-null timer counts as enabled.
                return s_pruneTimer != null && s_pruneTimer.Enabled;
            }
            set
            {
                if (value == true)
                {
                    // Turning pruning on twice keeps the existing timer rather than starting a
                    // second one.
                    if (s_pruneTimer == null)
                    {
                        s_pruneTimer = new Timer(60000);
                        // The timer fires Prune on a thread-pool thread every 60000 ms, that is
                        // once a minute.
                        s_pruneTimer.Elapsed += delegate { Prune(); };
                        s_pruneTimer.Start();
                    }
                }
                else
                {
                    if (s_pruneTimer != null)
                    {
                        s_pruneTimer.Stop();
                        s_pruneTimer.Dispose();
                        s_pruneTimer = null;
                    }
                }
            }
        }
        #endregion

        #region DB Check and Creation
        /// <summary>
        /// Builds the factory database only when the file is missing, and returns true whenever it
        /// tried to, even if the script failed.
        /// </summary>
        internal static bool CheckAndCreateDB()
        {
            bool newDbCreated = false;
            // The existence check uses Program.DBPath, but the connection string points to the
            // data directory, so both must name the same file.
            if (!File.Exists(Program.DBPath))
            {
                using (JalvirenDataContext context = new JalvirenDataContext(new SqlCeConnection(CONNECTION_STRING)))
                {
                    SQLScript script
                        = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.DB.sql");
                    // this check will force the dll to be loaded because
                    // assembly is lazy loaded
                    SqlCeConnection connection = (SqlCeConnection)context.Connection;
                    using (SqlCeEngine engine
                        = new SqlCeEngine(context.Connection.ConnectionString))
                    {
                        engine.CreateDatabase();
                    }

                    // The connection must be opened after CreateDatabase, because the file does
                    // not exist before that.
                    connection.Open();
                    using (SqlCeTransaction transaction
                        = connection.BeginTransaction())
                    {
                        try
                        {
                            script.Run(connection);
                            // The script is committed before the timestamps are written, so a
                            // failure in the timestamp update still leaves the tables in place,
                            // and the rollback then has nothing to undo.
                            transaction.Commit();
                            DateTime now = DateTime.UtcNow;
                            // The script is expected to insert a Job row with ID 0, and Single
                            // throws if it did not.
                            Job job = context.Job.Single(j => j.ID == 0);
                            job.Created
                                = job.Modified
                                = now;

                            foreach (Sensor sensor in context.Sensor)
                                sensor.Created
                                    = sensor.Modified
                                    = now;

                            foreach (Node node in context.Node)
                                node.Created
                                    = node.Modified
                                    = now;
                            context.SubmitChanges();
                            // The gateway modified time and the sensor and node rows get the same
                            // UTC instant.
                            AppSettings.GatewayModified = now;
                            // Set db version to current version
                            AppSettings.DBVersion = Program.Version;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("ERROR: Buidling factory DB failed:" + Environment.NewLine + ex.GetType().FullName + Environment.NewLine
                                + ex.Message + Environment.NewLine + ex.StackTrace);
                            transaction.Rollback();
                        }
                    }
                    connection.Close();
                    connection.Dispose();
                }
                newDbCreated = true;
            }
            return newDbCreated;
        }

        /// <summary>
        /// Returns true if the file failed verification; corrupted rows are deleted during repair,
        /// so data can be lost.
        /// </summary>
        internal static bool CheckAndRepairDB()
        {
            bool wasCorrupt = false;
            using (SqlCeEngine engine = new SqlCeEngine(CONNECTION_STRING))
                if (!engine.Verify())
                {
                    engine.Repair(CONNECTION_STRING, RepairOption.DeleteCorruptedRows);
                    wasCorrupt = true;
                }
            return wasCorrupt;
        }
        #endregion

        #region SQLCEDataContext connections
        /// <summary>
        /// connection string for SqlCeConnections
        /// </summary>
        private readonly static string CONNECTION_STRING =
            string.Format("Data Source = {0}; Password = '{1}'",
                @"|DataDirectory|\" + DB_FILENAME,
                "<db-password>");

        /// <summary>
        /// Connection object map
        /// </summary>
        private static Dictionary<Thread, SqlCeConnection> s_connectionPool =
            new Dictionary<Thread, SqlCeConnection>();

        /// <summary>
        /// Timer to prune connections from SQLConnect pool
        /// </summary>
        private static Timer s_pruneTimer = null;

        /// <summary>
        /// Connection
        /// Provides a database connection object for the calling thread
        /// </summary>
        public static SqlCeConnection Connection
        {
            get
            {
                SqlCeConnection cn = null;
                // The lock only guards the dictionary; opening the connection happens outside it,
                // on the calling thread's own connection.
                lock (s_connectionPool) // don't allow modification of pool
                {
                    // Uses current thread's connection if one exists
                    if (!s_connectionPool.TryGetValue(
                        Thread.CurrentThread,
                        out cn))
                    {
                        // Create a new connection; if none exists
                        cn = new SqlCeConnection(CONNECTION_STRING);
                        // add this connection to the local dictionary
                        s_connectionPool.Add(Thread.CurrentThread, cn);
                    }
                }
                // Open connection; if it is closed
                if (cn.State == ConnectionState.Closed)
                    cn.Open();
                // pass out connection
                return cn;
            }
        }
        #endregion

        #region SQLCEDataContext

        /// <summary>
        /// Create a new data context using the current connection
        /// </summary>
        /// <returns>A new data context</returns>
        public static JalvirenDataContext CreateDataContext()
        {
            // Every context on one thread shares that thread's single connection.
            return new JalvirenDataContext(Connection);
        }
        #endregion

        #region Pruning Methods
        /// <summary>
        /// Pruning
        /// Close DB connections that are associated with dead threads
        /// to improve performance
        /// </summary>
        public static void Prune()
        {
            // Dead threads are collected first and removed after the loop, because removing inside
            // the foreach would invalidate the enumerator.
            lock (s_connectionPool)
            {
                // create a new list for threads we want to remove from
                // the thread pool map
                List<Thread> prune = new List<Thread>();

                // check all the current thread maps
                foreach (var pair in s_connectionPool)
                {
                    // if the current thread is NOT alive
                    if (!pair.Key.IsAlive)
                    {
                        // close the threads previoulsy opened connection
                        pair.Value.Close();
                        // add thread to prune list
                        prune.Add(pair.Key);
                    }
                }
                // remove all dead threads from the connection map
                foreach (Thread p in prune)
                {
                    s_connectionPool.Remove(p);
                }
            }
        }

        /// <summary>
        /// closes down all the database connections after making sure that
        /// there are no operations in progress
        /// </summary>
        public static void DisconnectAll()
        {
            // Connections are closed but not disposed, and cleared from the map so that the next
            // access creates new ones.
            lock (s_connectionPool)
            {
                foreach (var connection in s_connectionPool.Values)
                {
                    if (connection.State != ConnectionState.Closed)
                        connection.Close();
                }
                s_connectionPool.Clear();
            }
        }
        #endregion

        #region Compacting
        /// <summary>
        /// Fixed free-space margin of 50,000,000 bytes added on top of the size-based estimate.
        /// </summary>
        private static ulong OS_COMPACT_OVERHEAD = 50000000;
        /// <summary>
        /// Compact the db.
        /// </summary>
        /// <remarks>
        /// This is potentially will take a long time, plan accordingly.
        /// </remarks>
        public static void Compact()
        {
            string target = Program.DBPath;
            // if this is a local drive (good)
            Uri uri = new Uri(target);
            if (uri.Scheme == Uri.UriSchemeFile)
            {
                ulong available, total, free; // locals

                // check available space
                Win32.GetDiskFreeSpaceEx(target.Substring(0, 3),
                    out available,
                    out total,
                    out free);

                // check size of db
                FileInfo info = new FileInfo(target);

                // Make sure there is enough space for the file
                // plus an overhead.
                if (available < 3 * (ulong)info.Length + OS_COMPACT_OVERHEAD)
                    throw new OutOfMemoryException("Not enough disk space to compact");
            }

            // cant have the file locked open or it wont compact
            lock (s_connectionPool)
            {
                // close all the connections to the db
                foreach (var connection in s_connectionPool.Values)
                    connection.Close();
                // clear out the connection map
                s_connectionPool.Clear();

                // create backup of db in case of errors
                // copies the db from its current location and places it in a temp
                // file
                string backup = Path.GetTempFileName();
                // The backup is taken under the lock, so no thread can reopen the file while it is
                // copied or compacted.
                File.Copy(target, backup, true);
                try
                {
                    // compact it
                    using (SqlCeEngine engine = new SqlCeEngine(CONNECTION_STRING))
                        engine.Compact(CONNECTION_STRING);

                    File.Delete(backup);
                }
                catch (Exception exp)
                {
                    Trace.TraceError(string.Format("Compact failed: {0}\r\n{1}", exp.Message,
                        exp.StackTrace.Replace("\n", "\r\n")));

                    try
                    {
                        // On failure the backup overwrites the database; if this restore fails,
                        // the backup is left in place and its path is put in the exception.
                        File.Copy(backup, target, true);
                        File.Delete(backup);
                    }
                    catch (Exception ex)
                    {
                        throw new ApplicationException("Failed to restore DB Backup!!! "
                            + "The backup is located at " + backup, ex);
                    }
                }
            }
        }
        #endregion

        #region SqlCommand
        public static SqlCeCommand NewCommand(string sql)
        {
            return new SqlCeCommand(sql, Connection);
        }

        public static SqlCeCommand NewCommand(string sql, SqlCeTransaction transaction)
        {
            return new SqlCeCommand(sql, Connection, transaction);
        }
        #endregion
    }
}

/*
 * Brings the database schema up to date by running update steps inside one transaction. Steps are
 * found by reflection as every subclass of DBUpdate in the running assembly, created through a
 * parameterless constructor. Update keeps those whose Version is above the stored database
 * version, runs them in ascending order, and then writes the last applied version into the
 * Settings row named "DBVersion". Any failure rolls back all steps and the version write together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlServerCe;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.Updates
{
    internal abstract class DBUpdate
    {
        public abstract Version Version { get; }
        public abstract void Run(SqlCeConnection conn, SqlCeTransaction tx, string productDir);
    }

    internal class DBUpdater
    {
        private Version dbVersion;

        internal DBUpdater(Version dbVersion)
        {
            this.dbVersion = dbVersion;
        }

        internal void Update()
        {
            var updates = GetUpdates();
            string productDir = Path.GetDirectoryName(Application.ExecutablePath);

            var conn = Database.Connection;

            // begin the transaction
            using (var tx = conn.BeginTransaction())
            {
                try
                {
                    // Starts from the current version, so when no updates apply, the same version
                    // is written back and a missing DBVersion row gets created.
                    Version version = dbVersion;

                    // run each update step in the transaction
                    updates.ForEach(update =>
                    {
                        update.Run(conn, tx, productDir);
                        // After the loop this holds the highest applied version. For example, with
                        // dbVersion 1.2 and steps 1.1, 1.3 and 2.0, steps 1.3 and then 2.0 run,
                        // and "2.0" is stored.
                        version = update.Version;
                    });

                    // update the DB
                    using (var db = new JalvirenDataContext(conn))
                    {
                        // use the existing transaction
                        db.Transaction = tx;

                        var setting = db.Settings.SingleOrDefault(s => s.Name == "DBVersion");

                        if (setting == null)
                        {
                            setting = new Settings();
                            setting.Name = "DBVersion";
                            db.Settings.InsertOnSubmit(setting);
                        }

                        setting.Value = version.ToString();
                        db.SubmitChanges();
                    }

                    // commit the transaction if everything goes well
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    tx.Rollback();
                    // The rollback has already been issued, and the original error is kept as the
                    // inner exception.
                    throw new DBUpdateException("An error occurred while upgrading the DB", ex);
                }
            }
        }

        private static List<DBUpdate> GetAllUpdates()
        {
            var updateTypes = (from type in Assembly.GetExecutingAssembly().GetTypes()
                               where type.IsSubclassOf(typeof(DBUpdate))
                               select type);

            return (from updateType in updateTypes
                    select (DBUpdate)Activator.CreateInstance(updateType)).ToList();
        }

        /// <summary>
        /// The highest Version among all known steps, whether or not they have been applied. It is
        /// null when the assembly defines no steps.
        /// </summary>
        internal static Version UpdateVersion
        {
            get
            {
                Version version = null;

                var updates = GetAllUpdates();

                if (updates != null && updates.Count > 0)
                    version = (from update in updates orderby update.Version descending select update).First().Version;

                return version;
            }
        }

        private List<DBUpdate> GetUpdates()
        {
            var updates = new List<DBUpdate>();

            // A step whose Version equals the stored version is excluded, because the comparison
            // is strictly greater.
            updates = (from update in GetAllUpdates()
                       where update.Version > dbVersion
                       orderby update.Version
                       select update).ToList();

            return updates;
        }
    }

    public class DBUpdateException : Exception
    {
        public DBUpdateException() { }
        public DBUpdateException(string msg) : base(msg) { }
        public DBUpdateException(string msg, Exception innerException) : base(msg, innerException) { }
    }
}

using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Data;

namespace JalviRen.Tests.Data
{
    /// <summary>
    /// A new database made by Database.CheckAndCreateDB in a data directory of its own, set as the
    /// AppDomain's "DataDirectory" as Program.Main does. CheckAndCreateDB makes one only when
    /// Program.DBPath does not exist, so a database found there (with SQLite's -wal and -shm files)
    /// is set aside until Dispose.
    /// AppSettings keeps a process-wide cache of the Settings table and Database a connection per
    /// thread, so both are dropped on the way in and out.
    /// </summary>
    internal sealed class TestDatabase : IDisposable
    {
        public readonly string Directory;
        public readonly bool Created;
        private static readonly string[] DB_FILES = { "", "-wal", "-shm" };
        private readonly bool m_temporary;
        private readonly string m_aside;

        public TestDatabase()
            : this(Path.Combine(Path.GetTempPath(), "jalviren-db-" + Guid.NewGuid().ToString("N")))
        {
            m_temporary = true;
        }

        /// <summary>
        /// In the given directory, which is left in place.
        /// </summary>
        public TestDatabase(string directory)
        {
            Directory = directory;
            System.IO.Directory.CreateDirectory(directory);
            if (Array.Exists(DB_FILES, file => File.Exists(Program.DBPath + file)))
            {
                m_aside = "." + Guid.NewGuid().ToString("N");
                foreach (string file in DB_FILES)
                    if (File.Exists(Program.DBPath + file))
                        File.Move(Program.DBPath + file, Program.DBPath + file + m_aside);
            }
            AppDomain.CurrentDomain.SetData("DataDirectory", directory);
            Reset();
            try
            {
                Created = Database.CheckAndCreateDB();
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }
        }

        public string FilePath
        {
            get { return Path.Combine(Directory, Database.DB_FILENAME); }
        }

        /// <summary>
        /// Closes the pooled connections and forgets the cached settings, as a new start of the
        /// program would.
        /// </summary>
        public static void Reset()
        {
            Database.DisconnectAll();
            typeof(AppSettings).GetField("s_cache", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Runs one statement through Database.NewCommand and returns its scalar result.
        /// </summary>
        public static object Scalar(string sql)
        {
            using (SqlCeCommand command = Database.NewCommand(sql))
                return command.ExecuteScalar();
        }

        public static int Count(string sql)
        {
            return Convert.ToInt32(Scalar(sql));
        }

        public static int Execute(string sql)
        {
            using (SqlCeCommand command = Database.NewCommand(sql))
                return command.ExecuteNonQuery();
        }

        public void Dispose()
        {
            Reset();
            if (m_temporary)
                System.IO.Directory.Delete(Directory, true);
            else
                foreach (string file in DB_FILES)
                    File.Delete(FilePath + file);
            if (m_aside != null)
                foreach (string file in DB_FILES)
                    if (File.Exists(Program.DBPath + file + m_aside))
                    {
                        File.Delete(Program.DBPath + file);
                        File.Move(Program.DBPath + file + m_aside, Program.DBPath + file);
                    }
        }
    }
}

using System;
using System.IO;
using System.Reflection;
using CALLEMEX.JalviRen.Data;

namespace JalviRen.Tests.Data
{
    /// <summary>
    /// A new database made by Database.CheckAndCreateDB in a data directory of its own, set as the
    /// AppDomain's "DataDirectory" as Program.Main does. AppSettings keeps a process-wide cache of
    /// the Settings table and Database a connection per thread, so both are dropped on the way in
    /// and out.
    /// </summary>
    internal sealed class TestDatabase : IDisposable
    {
        public readonly string Directory;
        public readonly bool Created;
        private readonly bool m_temporary;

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
            AppDomain.CurrentDomain.SetData("DataDirectory", directory);
            Reset();
            Created = Database.CheckAndCreateDB();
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
            using (var command = Database.NewCommand(sql))
                return command.ExecuteScalar();
        }

        public static int Count(string sql)
        {
            return Convert.ToInt32(Scalar(sql));
        }

        public static int Execute(string sql)
        {
            using (var command = Database.NewCommand(sql))
                return command.ExecuteNonQuery();
        }

        public void Dispose()
        {
            Reset();
            if (m_temporary)
                System.IO.Directory.Delete(Directory, true);
            else if (File.Exists(FilePath))
                File.Delete(FilePath);
        }
    }
}

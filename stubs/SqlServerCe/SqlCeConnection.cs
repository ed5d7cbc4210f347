// Stand-in for Microsoft SQL Server Compact's System.Data.SqlServerCe: the connection, over SQLite
// (Mono.Data.Sqlite). The database file named by "Data Source" is a SQLite file.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A connection to a database file. The connection string is SQL Server Compact's: "Data Source"
    /// (|DataDirectory| is the AppDomain's "DataDirectory"), "Default Lock Timeout" in milliseconds;
    /// "Password" and the other keys are accepted and not used. LINQ to SQL works in SQL Server
    /// Compact mode on this type, by its full name.
    /// </summary>
    public sealed class SqlCeConnection : DbConnection
    {
        #region Constants
        private const string DATA_DIRECTORY = "|DataDirectory|";
        private const int DEFAULT_LOCK_TIMEOUT = 2000;
        #endregion

        #region Fields
        private string m_connectionString;
        private SqliteConnection m_inner;
        private int m_lockTimeoutSeconds;
        /// <summary>
        /// Open transactions, outermost first; nested ones are SQLite savepoints.
        /// </summary>
        private readonly List<SqlCeTransaction> m_transactions = new List<SqlCeTransaction>();
        /// <summary>
        /// The readers opened on the connection, closed with it.
        /// </summary>
        private readonly List<SqlCeDataReader> m_readers = new List<SqlCeDataReader>();
        #endregion

        #region Constructors
        public SqlCeConnection()
            : this(string.Empty)
        {
        }

        public SqlCeConnection(string connectionString)
        {
            m_connectionString = connectionString ?? string.Empty;
        }
        #endregion

        #region Properties
        public override string ConnectionString
        {
            get { return m_connectionString; }
            set
            {
                if (m_inner != null)
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                m_connectionString = value ?? string.Empty;
            }
        }

        public override string Database
        {
            get { return DataSource; }
        }

        public override string DataSource
        {
            get
            {
                object value;
                return TryGetKey(m_connectionString, "Data Source", out value) ? (string)value : string.Empty;
            }
        }

        public override string ServerVersion
        {
            get { return "SQLite " + SqliteConnection.SQLiteVersion; }
        }

        public override ConnectionState State
        {
            get { return m_inner == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        /// <summary>
        /// The open SQLite connection that does the work.
        /// </summary>
        internal SqliteConnection Inner
        {
            get
            {
                if (m_inner == null)
                    throw new InvalidOperationException("The connection is not open.");
                return m_inner;
            }
        }

        /// <summary>
        /// How long, in whole seconds, a statement waits for another connection's lock.
        /// </summary>
        internal int LockTimeoutSeconds
        {
            get { return m_lockTimeoutSeconds; }
        }
        #endregion

        #region Open and Close
        /// <summary>
        /// Opens the file; it must exist (SqlCeEngine.CreateDatabase makes it).
        /// </summary>
        public override void Open()
        {
            if (m_inner != null)
                throw new InvalidOperationException("The connection is already open.");
            string path = GetPath(m_connectionString);
            if (!File.Exists(path))
                throw new SqlCeException("The database file cannot be found. [ Data Source = " + path + " ]",
                    (int)SQLiteErrorCode.CantOpen, null);
            m_lockTimeoutSeconds = GetLockTimeoutSeconds(m_connectionString);
            m_inner = OpenFile(path, m_lockTimeoutSeconds);
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        /// <summary>
        /// Closes the file with the readers still open on it; an open transaction is rolled back.
        /// </summary>
        public override void Close()
        {
            if (m_inner == null)
                return;
            SqlCeDataReader[] readers = m_readers.ToArray();
            m_readers.Clear();
            foreach (SqlCeDataReader reader in readers)
                reader.Close();
            if (m_inner == null)
                return;
            foreach (SqlCeTransaction transaction in m_transactions)
                transaction.Complete();
            m_transactions.Clear();
            m_inner.Dispose();
            m_inner = null;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("SQL Server Compact has one database per file.");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
        #endregion

        #region Commands and Transactions
        /// <summary>
        /// Keeps a reader to close with the connection.
        /// </summary>
        internal void Track(SqlCeDataReader reader)
        {
            m_readers.RemoveAll(r => r.IsClosed);
            m_readers.Add(reader);
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        public new SqlCeTransaction BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.ReadCommitted);
        }

        /// <summary>
        /// Starts a transaction; one begun while another is open nests in it, as SQL Server Compact's
        /// do. The outermost takes the database's write lock at once, so that a transaction never
        /// fails half way for a lock that another connection took after it began.
        /// </summary>
        public new SqlCeTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            int depth = m_transactions.Count;
            Execute(depth == 0 ? "BEGIN IMMEDIATE" : "SAVEPOINT sqlce" + depth);
            SqlCeTransaction transaction = new SqlCeTransaction(this,
                isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.ReadCommitted : isolationLevel);
            m_transactions.Add(transaction);
            return transaction;
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return BeginTransaction(isolationLevel);
        }

        /// <summary>
        /// Commits or rolls back a transaction and every one nested in it.
        /// </summary>
        internal void EndTransaction(SqlCeTransaction transaction, bool commit)
        {
            int depth = m_transactions.IndexOf(transaction);
            if (depth < 0)
                throw new InvalidOperationException("The transaction has already completed.");
            if (depth > 0)
                Execute(commit ? "RELEASE sqlce" + depth : "ROLLBACK TO sqlce" + depth + "; RELEASE sqlce" + depth);
            else if (commit)
                Execute("COMMIT");
            else
                Rollback();
            for (int i = m_transactions.Count - 1; i >= depth; i--)
            {
                m_transactions[i].Complete();
                m_transactions.RemoveAt(i);
            }
        }

        /// <summary>
        /// Rolls back the outermost transaction; SQLite may already have ended it after an error.
        /// </summary>
        private void Rollback()
        {
            try
            {
                Execute("ROLLBACK");
            }
            catch (SqlCeException ex)
            {
                if (ex.Message.IndexOf("no transaction is active", StringComparison.OrdinalIgnoreCase) < 0)
                    throw;
            }
        }

        /// <summary>
        /// Runs SQLite's own SQL on the open file.
        /// </summary>
        internal void Execute(string sql)
        {
            using (SqliteCommand command = Inner.CreateCommand())
            {
                command.CommandText = sql;
                command.CommandTimeout = LockTimeoutSeconds;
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
        #endregion

        #region Connection Strings
        /// <summary>
        /// The full path of the file a connection string names, |DataDirectory| resolved.
        /// </summary>
        internal static string GetPath(string connectionString)
        {
            object value;
            if (!TryGetKey(connectionString, "Data Source", out value) || string.IsNullOrEmpty((string)value))
                throw new ArgumentException("The connection string has no Data Source.");
            string path = ((string)value).Trim();
            if (path.StartsWith(DATA_DIRECTORY, StringComparison.OrdinalIgnoreCase))
            {
                string directory = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
                if (string.IsNullOrEmpty(directory))
                    directory = AppDomain.CurrentDomain.BaseDirectory;
                path = directory.TrimEnd('\\', '/') + "/" + path.Substring(DATA_DIRECTORY.Length).TrimStart('\\', '/');
            }
            if (Path.DirectorySeparatorChar != '\\')
                path = path.Replace('\\', Path.DirectorySeparatorChar);
            return Path.GetFullPath(path);
        }

        /// <summary>
        /// The lock timeout of a connection string ("Default Lock Timeout", in milliseconds, 2000
        /// when not given), rounded up to whole seconds.
        /// </summary>
        internal static int GetLockTimeoutSeconds(string connectionString)
        {
            object value;
            int milliseconds = TryGetKey(connectionString, "Default Lock Timeout", out value)
                ? Convert.ToInt32(value) : DEFAULT_LOCK_TIMEOUT;
            return Math.Max(1, (milliseconds + 999) / 1000);
        }

        /// <summary>
        /// Opens a SQLite connection on a file, creating it when missing, in write-ahead-log mode so
        /// that readers and the one writer do not block each other.
        /// </summary>
        internal static SqliteConnection OpenFile(string path, int lockTimeoutSeconds)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder["Data Source"] = path;
            builder["Version"] = 3;
            builder["Pooling"] = false;
            builder["Journal Mode"] = "WAL";
            builder["Default Timeout"] = lockTimeoutSeconds;
            SqliteConnection connection = new SqliteConnection(builder.ConnectionString);
            try
            {
                connection.Open();
            }
            catch (SqliteException ex)
            {
                connection.Dispose();
                throw SqlCeException.From(ex);
            }
            return connection;
        }

        private static bool TryGetKey(string connectionString, string key, out object value)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            return builder.TryGetValue(key, out value) || builder.TryGetValue(key.Replace(" ", string.Empty), out value);
        }
        #endregion
    }
}

// Stand-in for Microsoft SQL Server Compact's System.Data.SqlServerCe: its exceptions, raised from
// the errors of SQLite (Mono.Data.Sqlite), which does the work.
using System;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// An error of the database. NativeError is SSCE_M_KEYDUPLICATE (25016) for a duplicate key, as the
    /// program's callers test it, and SQLite's own error code otherwise.
    /// </summary>
    public class SqlCeException : DbException
    {
        #region Constants
        /// <summary>
        /// The native error of a duplicate primary key or unique index value.
        /// </summary>
        internal const int KEY_DUPLICATE = 25016;
        #endregion

        #region Fields
        private readonly int m_nativeError;
        #endregion

        #region Constructors
        internal SqlCeException(string message, int nativeError, Exception innerException)
            : base(message, innerException)
        {
            m_nativeError = nativeError;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The engine's number for the error.
        /// </summary>
        public int NativeError
        {
            get { return m_nativeError; }
        }
        #endregion

        #region Translation
        /// <summary>
        /// Turns an error of SQLite into the exception SQL Server Compact raises for it: a busy or
        /// locked database is a lock timeout, a unique constraint a duplicate key.
        /// </summary>
        internal static SqlCeException From(SqliteException ex)
        {
            SQLiteErrorCode code = ex.ErrorCode;
            if (code == SQLiteErrorCode.Busy || code == SQLiteErrorCode.Locked)
                return new SqlCeLockTimeoutException(
                    "SQL Server Compact timed out waiting for a lock. " + ex.Message, (int)code, ex);
            if (code == SQLiteErrorCode.Constraint
                && (ex.Message.IndexOf("UNIQUE", StringComparison.OrdinalIgnoreCase) >= 0
                    || ex.Message.IndexOf("PRIMARY KEY", StringComparison.OrdinalIgnoreCase) >= 0))
                return new SqlCeException(
                    "A duplicate value cannot be inserted into a unique index. " + ex.Message, KEY_DUPLICATE, ex);
            return new SqlCeException(ex.Message, (int)code, ex);
        }
        #endregion
    }

    /// <summary>
    /// Raised when a lock held by another connection is not released within the connection's lock
    /// timeout ("Default Lock Timeout", in milliseconds, 2000 unless the connection string says).
    /// </summary>
    public class SqlCeLockTimeoutException : SqlCeException
    {
        internal SqlCeLockTimeoutException(string message, int nativeError, Exception innerException)
            : base(message, nativeError, innerException)
        {
        }
    }
}

// Stand-in for Microsoft SQL Server Compact's System.Data.SqlServerCe: a transaction, which is a
// SQLite (Mono.Data.Sqlite) transaction or, nested in another, a savepoint.
using System;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A transaction on a SqlCeConnection. Every command of the connection runs in it, whether or
    /// not its Transaction is set. Disposing it while still open rolls it back.
    /// </summary>
    public sealed class SqlCeTransaction : DbTransaction
    {
        #region Fields
        private SqlCeConnection m_connection;
        private readonly IsolationLevel m_isolationLevel;
        #endregion

        #region Constructors
        internal SqlCeTransaction(SqlCeConnection connection, IsolationLevel isolationLevel)
        {
            m_connection = connection;
            m_isolationLevel = isolationLevel;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The connection, or null once the transaction has completed.
        /// </summary>
        protected override DbConnection DbConnection
        {
            get { return m_connection; }
        }

        public override IsolationLevel IsolationLevel
        {
            get { return m_isolationLevel; }
        }
        #endregion

        #region Methods
        public override void Commit()
        {
            ActiveConnection.EndTransaction(this, true);
        }

        public override void Rollback()
        {
            ActiveConnection.EndTransaction(this, false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_connection != null)
                m_connection.EndTransaction(this, false);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Marks the transaction completed; it can no longer commit or roll back.
        /// </summary>
        internal void Complete()
        {
            m_connection = null;
        }

        private SqlCeConnection ActiveConnection
        {
            get
            {
                if (m_connection == null)
                    throw new InvalidOperationException("This SqlCeTransaction has completed; it is no longer usable.");
                return m_connection;
            }
        }
        #endregion
    }
}

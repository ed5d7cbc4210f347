// Stand-in for Microsoft SQL Server Compact's System.Data.SqlServerCe: the command, which rewrites
// its SQL into SQLite's (SqlCeDialect) and runs it through SQLite (Mono.Data.Sqlite).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A SQL statement with @name parameters, run on its connection (in the connection's open
    /// transaction, if any). A statement waiting for another connection's lock longer than the lock
    /// timeout raises SqlCeLockTimeoutException.
    /// </summary>
    public sealed class SqlCeCommand : DbCommand
    {
        #region Fields
        private string m_commandText = string.Empty;
        private SqlCeConnection m_connection;
        private SqlCeTransaction m_transaction;
        private readonly SqlCeParameterCollection m_parameters = new SqlCeParameterCollection();
        /// <summary>
        /// The SQLite statements of the command text, kept while the text stays the same.
        /// </summary>
        private List<string> m_statements;
        private string m_statementsText;
        #endregion

        #region Constructors
        public SqlCeCommand()
        {
        }

        public SqlCeCommand(string commandText)
            : this(commandText, null, null)
        {
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
            : this(commandText, connection, null)
        {
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection, SqlCeTransaction transaction)
        {
            CommandText = commandText;
            m_connection = connection;
            m_transaction = transaction;
        }
        #endregion

        #region Properties
        public override string CommandText
        {
            get { return m_commandText; }
            set { m_commandText = value ?? string.Empty; }
        }

        public override int CommandTimeout { get; set; }

        public override CommandType CommandType
        {
            get { return CommandType.Text; }
            set
            {
                // SQL Server Compact's command also accepts CommandType.TableDirect, which reads a
                // whole table by name, but this stub accepts only Text and throws for any other
                // type.
                if (value != CommandType.Text)
                    throw new NotSupportedException("Only text commands are supported.");
            }
        }

        public new SqlCeConnection Connection
        {
            get { return m_connection; }
            set { m_connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return m_connection; }
            set { m_connection = (SqlCeConnection)value; }
        }

        public new SqlCeParameterCollection Parameters
        {
            get { return m_parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return m_parameters; }
        }

        public new SqlCeTransaction Transaction
        {
            get { return m_transaction; }
            set { m_transaction = value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return m_transaction; }
            set { m_transaction = (SqlCeTransaction)value; }
        }

        [Browsable(false)]
        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }
        #endregion

        #region Execution
        public override void Prepare()
        {
            Statements();
        }

        public override void Cancel()
        {
        }

        public new SqlCeParameter CreateParameter()
        {
            return new SqlCeParameter();
        }

        protected override DbParameter CreateDbParameter()
        {
            return CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            List<string> statements = Statements();
            int rows = 0;
            foreach (string statement in statements)
                using (SqliteCommand command = Inner(statement))
                    rows += Run(() => command.ExecuteNonQuery());
            return rows;
        }

        public override object ExecuteScalar()
        {
            using (SqlCeDataReader reader = ExecuteReader())
                return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
        }

        public new SqlCeDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        /// <summary>
        /// Runs the statements; the reader reads the last one's rows.
        /// </summary>
        public new SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            List<string> statements = Statements();
            for (int i = 0; i < statements.Count - 1; i++)
                using (SqliteCommand command = Inner(statements[i]))
                    Run(() => command.ExecuteNonQuery());
            SqliteCommand last = Inner(statements.Count > 0 ? statements[statements.Count - 1] : "SELECT NULL WHERE 0");
            try
            {
                SqlCeDataReader reader = new SqlCeDataReader(
                    Run(() => last.ExecuteReader(behavior & ~CommandBehavior.CloseConnection)), last,
                    (behavior & CommandBehavior.CloseConnection) != 0 ? m_connection : null);
                m_connection.Track(reader);
                return reader;
            }
            catch
            {
                last.Dispose();
                throw;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        /// <summary>
        /// The SQLite statements of the command text.
        /// </summary>
        private List<string> Statements()
        {
            if (m_statements == null || m_statementsText != m_commandText)
            {
                m_statements = SqlCeDialect.Translate(m_commandText);
                m_statementsText = m_commandText;
            }
            return m_statements;
        }

        /// <summary>
        /// A SQLite command for one statement on the open connection, with the parameters' values.
        /// </summary>
        private SqliteCommand Inner(string statement)
        {
            if (m_connection == null || m_connection.State != ConnectionState.Open)
                throw new InvalidOperationException("The command needs an open connection.");
            SqliteCommand command = m_connection.Inner.CreateCommand();
            command.CommandText = statement;
            command.CommandTimeout = m_connection.LockTimeoutSeconds;
            foreach (SqlCeParameter parameter in m_parameters)
            {
                string name = parameter.ParameterName.StartsWith("@") ? parameter.ParameterName : "@" + parameter.ParameterName;
                command.Parameters.Add(new SqliteParameter(name, parameter.ToSqlite()));
            }
            return command;
        }

        /// <summary>
        /// Runs a SQLite call, raising its errors as SQL Server Compact's.
        /// </summary>
        private static T Run<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (SqliteException ex)
            {
                throw SqlCeException.From(ex);
            }
        }
        #endregion
    }
}

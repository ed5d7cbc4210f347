// Stand-in for Microsoft SQL Server Compact's System.Data.SqlServerCe: command parameters, handed on
// to SQLite (Mono.Data.Sqlite) by SqlCeCommand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A named parameter (@name) of a command.
    /// </summary>
    public sealed class SqlCeParameter : DbParameter
    {
        #region Fields
        private string m_parameterName = string.Empty;
        private object m_value;
        private DbType m_dbType = DbType.Object;
        private SqlDbType m_sqlDbType = SqlDbType.Variant;
        private ParameterDirection m_direction = ParameterDirection.Input;
        private string m_sourceColumn = string.Empty;
        #endregion

        #region Constructors
        public SqlCeParameter()
        {
        }

        public SqlCeParameter(string parameterName, object value)
        {
            m_parameterName = parameterName;
            m_value = value;
        }
        #endregion

        #region Properties
        /// <summary>
        /// DbType and SqlDbType are kept apart in this stub, so setting one leaves the other as it
        /// was, and ResetDbType touches only DbType. In SQL Server Compact the two are linked, and
        /// setting either one changes the other to a matching type.
        /// </summary>
        public override DbType DbType
        {
            get { return m_dbType; }
            set { m_dbType = value; }
        }

        /// <summary>
        /// The declared type; the value is stored as SQLite stores its .NET type.
        /// </summary>
        public SqlDbType SqlDbType
        {
            get { return m_sqlDbType; }
            set { m_sqlDbType = value; }
        }

        public override ParameterDirection Direction
        {
            get { return m_direction; }
            set { m_direction = value; }
        }

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return m_parameterName; }
            set { m_parameterName = value ?? string.Empty; }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return m_sourceColumn; }
            set { m_sourceColumn = value ?? string.Empty; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; }

        public override object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
        #endregion

        #region Methods
        public override void ResetDbType()
        {
            m_dbType = DbType.Object;
        }

        /// <summary>
        /// The value as SQLite is to store it: whole numbers as integers, dates as text of one fixed
        /// width ("yyyy-MM-dd HH:mm:ss.fff", the form the SQL dialect's date functions give) so that
        /// they compare and sort as dates, decimals as reals.
        /// </summary>
        internal object ToSqlite()
        {
            // The conversion looks only at the value's .NET type, and the SqlDbType and DbType set
            // on the parameter play no part. For example, true gives 1L, 2.5m gives the double
            // 2.5, an enum gives its number and a Guid gives its text. SQL Server Compact instead
            // converts a value to the parameter's declared type.
            object value = m_value;
            if (value == null || value is DBNull || value is string || value is byte[])
                return value;
            if (value is DateTime)
                return SqlCeDataReader.FormatDateTime((DateTime)value);
            if (value is bool)
                return (bool)value ? 1L : 0L;
            if (value is Guid || value is char)
                return value.ToString();
            if (value is Enum)
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            return value;
        }
        #endregion
    }

    /// <summary>
    /// The parameters of a command, found by name without regard to case.
    /// </summary>
    public sealed class SqlCeParameterCollection : DbParameterCollection
    {
        #region Fields
        private readonly List<SqlCeParameter> m_parameters = new List<SqlCeParameter>();
        #endregion

        #region Typed Members
        public SqlCeParameter Add(SqlCeParameter value)
        {
            m_parameters.Add(value);
            return value;
        }

        public SqlCeParameter Add(string parameterName, SqlDbType type)
        {
            SqlCeParameter parameter = new SqlCeParameter(parameterName, null);
            parameter.SqlDbType = type;
            return Add(parameter);
        }

        public SqlCeParameter Add(string parameterName, object value)
        {
            return Add(new SqlCeParameter(parameterName, value));
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlCeParameter(parameterName, value));
        }

        public new SqlCeParameter this[int index]
        {
            get { return m_parameters[index]; }
            set { m_parameters[index] = value; }
        }

        public new SqlCeParameter this[string parameterName]
        {
            get
            {
                int index = IndexOf(parameterName);
                if (index < 0)
                    throw new IndexOutOfRangeException("No parameter named " + parameterName + ".");
                return m_parameters[index];
            }
            set { SetParameter(parameterName, value); }
        }
        #endregion

        #region DbParameterCollection
        public override int Count
        {
            get { return m_parameters.Count; }
        }

        public override object SyncRoot
        {
            get { return ((ICollection)m_parameters).SyncRoot; }
        }

        public override int Add(object value)
        {
            m_parameters.Add((SqlCeParameter)value);
            return m_parameters.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
                Add(value);
        }

        public override void Clear()
        {
            m_parameters.Clear();
        }

        public override bool Contains(object value)
        {
            return m_parameters.Contains(value as SqlCeParameter);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)m_parameters).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return m_parameters.GetEnumerator();
        }

        protected override DbParameter GetParameter(int index)
        {
            return m_parameters[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return this[parameterName];
        }

        public override int IndexOf(object value)
        {
            return m_parameters.IndexOf(value as SqlCeParameter);
        }

        /// <summary>
        /// The index of a parameter by name, with or without its '@'.
        /// </summary>
        public override int IndexOf(string parameterName)
        {
            string name = (parameterName ?? string.Empty).TrimStart('@');
            return m_parameters.FindIndex(p => string.Equals(p.ParameterName.TrimStart('@'), name, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            m_parameters.Insert(index, (SqlCeParameter)value);
        }

        public override void Remove(object value)
        {
            m_parameters.Remove(value as SqlCeParameter);
        }

        public override void RemoveAt(int index)
        {
            m_parameters.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            m_parameters.RemoveAt(IndexOf(parameterName));
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            m_parameters[index] = (SqlCeParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            int index = IndexOf(parameterName);
            if (index < 0)
                m_parameters.Add((SqlCeParameter)value);
            else
                m_parameters[index] = (SqlCeParameter)value;
        }
        #endregion
    }
}

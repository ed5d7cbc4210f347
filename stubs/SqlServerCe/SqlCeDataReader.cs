// Stand-in for Microsoft SQL Server Compact's System.Data.SqlServerCe: the data reader, over a
// SQLite (Mono.Data.Sqlite) reader. LINQ to SQL materialises rows through this type's Get methods.
using System;
using System.Collections;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Reads rows, typed as SQL Server Compact types them. SQLite stores values loosely, so each value
    /// is converted by its column's declared type (int, bigint, tinyint, bit, datetime, float, real,
    /// nvarchar, ntext, decimal, uniqueidentifier, image ...), or, for a column that is an expression
    /// (COUNT(*), MAX([Date]) ...), by the value itself; the Get methods convert to what they return.
    /// </summary>
    public sealed class SqlCeDataReader : DbDataReader
    {
        #region Constants
        /// <summary>
        /// How dates are stored: fixed width, so that text order is date order.
        /// </summary>
        private const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";
        private static readonly Regex s_dateTimeText =
            new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d(\.\d{1,7})?$", RegexOptions.Compiled);
        #endregion

        #region Fields
        private readonly SqliteDataReader m_reader;
        private readonly SqliteCommand m_command;
        private readonly SqlCeConnection m_closeConnection;
        private bool m_onRow;
        #endregion

        #region Constructors
        /// <summary>
        /// Wraps a reader of the command; closeConnection is the connection to close with it, if any.
        /// </summary>
        internal SqlCeDataReader(SqliteDataReader reader, SqliteCommand command, SqlCeConnection closeConnection)
        {
            m_reader = reader;
            m_command = command;
            m_closeConnection = closeConnection;
        }
        #endregion

        #region Rows
        public override bool Read()
        {
            try
            {
                m_onRow = m_reader.Read();
            }
            catch (SqliteException ex)
            {
                throw SqlCeException.From(ex);
            }
            return m_onRow;
        }

        public override bool NextResult()
        {
            m_onRow = false;
            try
            {
                return m_reader.NextResult();
            }
            catch (SqliteException ex)
            {
                throw SqlCeException.From(ex);
            }
        }

        public override void Close()
        {
            if (m_reader.IsClosed)
                return;
            m_reader.Close();
            m_command.Dispose();
            if (m_closeConnection != null)
                m_closeConnection.Close();
        }

        public override int Depth
        {
            get { return 0; }
        }

        public override int FieldCount
        {
            get { return m_reader.FieldCount; }
        }

        public override bool HasRows
        {
            get { return m_reader.HasRows; }
        }

        public override bool IsClosed
        {
            get { return m_reader.IsClosed; }
        }

        public override int RecordsAffected
        {
            get { return m_reader.RecordsAffected; }
        }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
        #endregion

        #region Columns
        public override string GetName(int ordinal)
        {
            return m_reader.GetName(ordinal);
        }

        public override int GetOrdinal(string name)
        {
            return m_reader.GetOrdinal(name);
        }

        public override string GetDataTypeName(int ordinal)
        {
            return m_reader.GetDataTypeName(ordinal);
        }

        /// <summary>
        /// The type of the column's values; for an expression, of the current row's value.
        /// </summary>
        public override Type GetFieldType(int ordinal)
        {
            if (m_onRow && !m_reader.IsDBNull(ordinal))
                return GetValue(ordinal).GetType();
            Type type = m_reader.GetFieldType(ordinal);
            return type == typeof(long) && IsIntegerColumn(ordinal) ? typeof(int) : type;
        }

        /// <summary>
        /// SQLite's schema of the result, with each column's type as this reader gives it.
        /// </summary>
        public override DataTable GetSchemaTable()
        {
            DataTable table = m_reader.GetSchemaTable();
            DataColumn dataType = table.Columns["DataType"];
            dataType.ReadOnly = false;
            foreach (DataRow row in table.Rows)
                row[dataType] = GetFieldType(Convert.ToInt32(row["ColumnOrdinal"]));
            return table;
        }

        /// <summary>
        /// True for a column declared INTEGER (an IDENTITY column) or an expression, which SQL Server
        /// Compact types int where SQLite says Int64.
        /// </summary>
        private bool IsIntegerColumn(int ordinal)
        {
            string declared = m_reader.GetDataTypeName(ordinal);
            return declared.Length == 0 || string.Equals(declared, "INTEGER", StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region Values
        public override object this[int ordinal]
        {
            get { return GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
        }

        public override bool IsDBNull(int ordinal)
        {
            return m_reader.IsDBNull(ordinal);
        }

        /// <summary>
        /// The value typed by its column: INTEGER and expression integers are int when they fit,
        /// expression text that is a stored date is a DateTime, the rest as SQLite's reader types the
        /// declared type.
        /// </summary>
        public override object GetValue(int ordinal)
        {
            object value = m_reader.GetValue(ordinal);
            if (value is long && IsIntegerColumn(ordinal)
                && (long)value >= int.MinValue && (long)value <= int.MaxValue)
                return (int)(long)value;
            string text = value as string;
            if (text != null && m_reader.GetDataTypeName(ordinal).Length == 0 && s_dateTimeText.IsMatch(text))
                return ParseDateTime(text);
            return value;
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override bool GetBoolean(int ordinal)
        {
            return (bool)Get(ordinal, typeof(bool));
        }

        public override byte GetByte(int ordinal)
        {
            return (byte)Get(ordinal, typeof(byte));
        }

        public override char GetChar(int ordinal)
        {
            return (char)Get(ordinal, typeof(char));
        }

        public override DateTime GetDateTime(int ordinal)
        {
            return (DateTime)Get(ordinal, typeof(DateTime));
        }

        public override decimal GetDecimal(int ordinal)
        {
            return (decimal)Get(ordinal, typeof(decimal));
        }

        public override double GetDouble(int ordinal)
        {
            return (double)Get(ordinal, typeof(double));
        }

        public override float GetFloat(int ordinal)
        {
            return (float)Get(ordinal, typeof(float));
        }

        public override Guid GetGuid(int ordinal)
        {
            return (Guid)Get(ordinal, typeof(Guid));
        }

        public override short GetInt16(int ordinal)
        {
            return (short)Get(ordinal, typeof(short));
        }

        public override int GetInt32(int ordinal)
        {
            return (int)Get(ordinal, typeof(int));
        }

        public override long GetInt64(int ordinal)
        {
            return (long)Get(ordinal, typeof(long));
        }

        public override string GetString(int ordinal)
        {
            return (string)Get(ordinal, typeof(string));
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return Copy((byte[])Get(ordinal, typeof(byte[])), dataOffset, buffer, bufferOffset, length);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return Copy(GetString(ordinal).ToCharArray(), dataOffset, buffer, bufferOffset, length);
        }

        /// <summary>
        /// The value converted to the type a Get method returns.
        /// </summary>
        private object Get(int ordinal, Type type)
        {
            object value = GetValue(ordinal);
            if (type.IsInstanceOfType(value))
                return value;
            if (value is DBNull)
                throw new InvalidCastException("The value of column " + GetName(ordinal) + " is null.");
            if (type == typeof(DateTime))
                return ParseDateTime(Convert.ToString(value, CultureInfo.InvariantCulture));
            if (type == typeof(Guid))
                return value is byte[] ? new Guid((byte[])value) : new Guid(Convert.ToString(value, CultureInfo.InvariantCulture));
            if (type == typeof(string) && value is DateTime)
                return FormatDateTime((DateTime)value);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static long Copy<T>(T[] source, long dataOffset, T[] buffer, int bufferOffset, int length)
        {
            if (buffer == null)
                return source.Length;
            int count = (int)Math.Max(0, Math.Min(length, source.Length - dataOffset));
            Array.Copy(source, dataOffset, buffer, bufferOffset, count);
            return count;
        }
        #endregion

        #region Dates
        /// <summary>
        /// A date as it is stored.
        /// </summary>
        internal static string FormatDateTime(DateTime value)
        {
            return value.ToString(DATE_TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        private static DateTime ParseDateTime(string text)
        {
            DateTime value;
            if (DateTime.TryParseExact(text, DATE_TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
                return value;
            return DateTime.Parse(text, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}

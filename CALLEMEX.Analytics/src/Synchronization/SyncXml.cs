using System;
using System.Globalization;
using System.Xml;

namespace CALLEMEX.Analytics.Synchronization
{
    /// <summary>
    /// Reads and writes the child elements of the synchronization XML. Values are written in the
    /// invariant culture, dates in AnalyticsClient.SYNC_DATETIME_FORMAT and bools as 1 or 0. A value
    /// sent back by the server is compared with a record's value in that written form, so the
    /// milliseconds a written date drops do not count as a change.
    /// </summary>
    internal static class SyncXml
    {
        /// <summary>
        /// Element that carries the gateway's own ID of a record the server has no global ID for yet.
        /// </summary>
        internal const string LOCAL_ID_ELEMENT_NAME = "localID";

        /// <summary>
        /// The text a value is written as; null is written as an empty string.
        /// </summary>
        internal static string ToText(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToString(AnalyticsClient.SYNC_DATETIME_FORMAT, CultureInfo.InvariantCulture);
            if (value is double)
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is bool)
                return (bool)value ? "1" : "0";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Appends a child element holding the value's text.
        /// </summary>
        internal static XmlElement Append(XmlElement parent, string name, object value)
        {
            XmlElement child = parent.OwnerDocument.CreateElement(name);
            child.InnerText = ToText(value);
            parent.AppendChild(child);
            return child;
        }

        /// <summary>
        /// Appends a record's key: its local ID when it was built from one, else its global ID under
        /// gidName.
        /// </summary>
        internal static void AppendID(XmlElement parent, string gidName, int? id, int? gid)
        {
            if (id.HasValue)
                Append(parent, LOCAL_ID_ELEMENT_NAME, id);
            else
                Append(parent, gidName, gid);
        }

        /// <summary>
        /// Finds the child element named name that answers for a record, by the same key AppendID
        /// wrote. Null when the server sent none.
        /// </summary>
        internal static XmlElement Find(XmlElement parent, string name, string gidName, int? id, int? gid)
        {
            string keyName = id.HasValue ? LOCAL_ID_ELEMENT_NAME : gidName;
            string key = ToText(id.HasValue ? id : gid);
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child != null && child.Name == name && child[keyName] != null && child[keyName].InnerText == key)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// Sets field from the child element name when that element is present and its text differs
        /// from the field's written text.
        /// </summary>
        /// <returns>Whether the field changed.</returns>
        internal static bool Update<T>(XmlElement parent, string name, ref T field, Converter<string, T> parse)
        {
            XmlElement child = parent[name];
            if (child == null || child.InnerText == ToText(field))
                return false;

            field = parse(child.InnerText);
            return true;
        }

        internal static string ParseString(string text)
        {
            return text;
        }

        internal static int? ParseID(string text)
        {
            return ParseInt(text);
        }

        internal static int ParseInt(string text)
        {
            return int.Parse(text, CultureInfo.InvariantCulture);
        }

        internal static byte ParseByte(string text)
        {
            return byte.Parse(text, CultureInfo.InvariantCulture);
        }

        internal static long ParseLong(string text)
        {
            return long.Parse(text, CultureInfo.InvariantCulture);
        }

        internal static double ParseDouble(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        internal static DateTime ParseDate(string text)
        {
            return DateTime.Parse(text, CultureInfo.InvariantCulture);
        }

        internal static bool ParseBool(string text)
        {
            return text == "1";
        }
    }
}

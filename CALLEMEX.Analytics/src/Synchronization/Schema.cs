/*
 * Wraps a required Gateway and turns it into a new XmlDocument. The root is a schema element whose
 * version attribute is 2, and the gateway's own XML is appended as its child.
 */
using System;
using System.Xml;

namespace CALLEMEX.Analytics.Synchronization
{
    public class Schema
    {
        internal const string XML_ELEMENT_NAME = "schema";
        internal const string XML_SCHEMA_VERSION_ATTRIBUTE_NAME = "version";
        internal const int SCHEMA_VERSION = 2;

        private Gateway gateway;

        public Schema(Gateway gateway)
        {
            // Rejecting null here lets ToXml call gateway.ToXML with no further check.
            if (gateway == null)
                throw new ArgumentNullException("gateway");

            this.gateway = gateway;
        }

        public Gateway Gateway { get { return gateway; } }

        public XmlDocument ToXml()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement schemaElement = doc.CreateElement(Schema.XML_ELEMENT_NAME);
            doc.AppendChild(schemaElement);

            XmlAttribute schemaVersion = doc.CreateAttribute(
                Schema.XML_SCHEMA_VERSION_ATTRIBUTE_NAME);
            schemaVersion.Value = Schema.SCHEMA_VERSION.ToString();
            schemaElement.Attributes.Append(schemaVersion);
            // The same doc is passed in so that the gateway's elements are created by this
            // document and can be appended to its root.
            schemaElement.AppendChild(this.gateway.ToXML(doc));
            return doc;
        }
    }
}

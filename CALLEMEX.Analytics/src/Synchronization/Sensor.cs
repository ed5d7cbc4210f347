using System;
using System.Xml;

namespace CALLEMEX.Analytics.Synchronization
{
    /// <summary>
    /// A sensor of a synchronized node, keyed like Job: by global ID, or by local ID until the
    /// server's answer gives it one. Changed is raised once, after an update that altered a value.
    /// </summary>
    public class Sensor
    {
        internal const string XML_ELEMENT_NAME = "sensor";
        internal const string XML_GID_ELEMENT_NAME = "sensorID";
        internal const string XML_TEMP_SENSOR_ELEMENT_NAME = "tempCompSensorID";
        internal const string XML_TEMP_SENSOR_TYPE_ATTRIBUTE_NAME = "type";

        private int? id;
        private int? gid;
        private string name;
        private byte type;
        private byte input;
        private string comments;
        private SyncID tempSensorID;
        private int woodSpeciesID;
        private long offset;
        private double custom1;
        private double custom2;
        private double custom3;
        private DateTime created;
        private DateTime modified;
        private Node node;

        /// <summary>
        /// Raised after UpdateFromXML changed any of the sensor's values; the sensor is passed.
        /// </summary>
        public event Action<Sensor> Changed;

        private Sensor(int? id, int? gid, string name, byte type, byte input, string comments, SyncID tempSensorID,
                       int woodSpeciesID, long offset, double custom1, double custom2, double custom3,
                       DateTime created, DateTime modified)
        {
            this.id = id;
            this.gid = gid;
            this.name = name;
            this.type = type;
            this.input = input;
            this.comments = comments;
            this.tempSensorID = tempSensorID;
            this.woodSpeciesID = woodSpeciesID;
            this.offset = offset;
            this.custom1 = custom1;
            this.custom2 = custom2;
            this.custom3 = custom3;
            this.created = created;
            this.modified = modified;
        }

        /// <summary>
        /// A sensor the server already knows, by its global ID. tempSensorID is null when the sensor
        /// has no temperature sensor.
        /// </summary>
        public static Sensor FromGlobalID(int gid, string name, byte type, byte input, string comments, SyncID tempSensorID,
                                          int woodSpeciesID, long offset, double custom1, double custom2, double custom3,
                                          DateTime created, DateTime modified)
        {
            return new Sensor(null, gid, name, type, input, comments, tempSensorID, woodSpeciesID, offset,
                custom1, custom2, custom3, created, modified);
        }

        /// <summary>
        /// A sensor the server does not know yet, by the gateway's local ID.
        /// </summary>
        public static Sensor FromLocalID(int id, string name, byte type, byte input, string comments, SyncID tempSensorID,
                                         int woodSpeciesID, long offset, double custom1, double custom2, double custom3,
                                         DateTime created, DateTime modified)
        {
            return new Sensor(id, null, name, type, input, comments, tempSensorID, woodSpeciesID, offset,
                custom1, custom2, custom3, created, modified);
        }

        /// <summary>
        /// The local ID; null for a sensor built from its global ID.
        /// </summary>
        public int? ID { get { return id; } }

        /// <summary>
        /// The global ID; for a local sensor, null until the server's answer gives it one.
        /// </summary>
        public int? GID { get { return gid; } }

        public string Name { get { return name; } }

        /// <summary>
        /// The JalviRen sensor type.
        /// </summary>
        public byte Type { get { return type; } }

        /// <summary>
        /// The node's input, from zero; the server numbers inputs from one, as ListSensors reads them.
        /// </summary>
        public byte Input { get { return input; } }

        public string Comments { get { return comments; } }

        /// <summary>
        /// The temperature sensor, or null. After the server's answer it is the server's, by global ID.
        /// </summary>
        public SyncID TempSensorID { get { return tempSensorID; } }

        public int WoodSpeciesID { get { return woodSpeciesID; } }

        public long Offset { get { return offset; } }

        public double Custom1 { get { return custom1; } }

        public double Custom2 { get { return custom2; } }

        public double Custom3 { get { return custom3; } }

        public DateTime Modified { get { return modified; } }

        /// <summary>
        /// The node this sensor was added to.
        /// </summary>
        public Node Node
        {
            get { return node; }
            internal set { node = value; }
        }

        internal XmlElement ToXML(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement(XML_ELEMENT_NAME);
            SyncXml.AppendID(element, XML_GID_ELEMENT_NAME, id, gid);
            SyncXml.Append(element, "name", name);
            SyncXml.Append(element, "input", input + 1);
            SyncXml.Append(element, "type", type);
            SyncXml.Append(element, "comments", comments);
            if (tempSensorID != null)
                SyncXml.Append(element, XML_TEMP_SENSOR_ELEMENT_NAME, tempSensorID.ID).SetAttribute(
                    XML_TEMP_SENSOR_TYPE_ATTRIBUTE_NAME, tempSensorID.Type == SyncIDType.Local ? "local" : "global");
            SyncXml.Append(element, "wsID", woodSpeciesID);
            SyncXml.Append(element, "offset", offset);
            SyncXml.Append(element, "custom1", custom1);
            SyncXml.Append(element, "custom2", custom2);
            SyncXml.Append(element, "custom3", custom3);
            SyncXml.Append(element, "created", created);
            SyncXml.Append(element, "modified", modified);
            return element;
        }

        /// <summary>
        /// Takes the server's values and raises Changed if any differed. The server's answer names the
        /// temperature sensor in full: without that element the sensor has none.
        /// </summary>
        internal void UpdateFromXML(XmlElement element)
        {
            int serverInput = input + 1;
            bool changed = SyncXml.Update(element, XML_GID_ELEMENT_NAME, ref gid, SyncXml.ParseID)
                | SyncXml.Update(element, "name", ref name, SyncXml.ParseString)
                | SyncXml.Update(element, "input", ref serverInput, SyncXml.ParseInt)
                | SyncXml.Update(element, "type", ref type, SyncXml.ParseByte)
                | SyncXml.Update(element, "comments", ref comments, SyncXml.ParseString)
                | SyncXml.Update(element, "wsID", ref woodSpeciesID, SyncXml.ParseInt)
                | SyncXml.Update(element, "offset", ref offset, SyncXml.ParseLong)
                | SyncXml.Update(element, "custom1", ref custom1, SyncXml.ParseDouble)
                | SyncXml.Update(element, "custom2", ref custom2, SyncXml.ParseDouble)
                | SyncXml.Update(element, "custom3", ref custom3, SyncXml.ParseDouble)
                | SyncXml.Update(element, "modified", ref modified, SyncXml.ParseDate);
            input = (byte)(serverInput - 1);

            XmlElement tempElement = element[XML_TEMP_SENSOR_ELEMENT_NAME];
            SyncID serverTempSensorID = null;
            if (tempElement != null)
                serverTempSensorID = new SyncID(
                    tempElement.GetAttribute(XML_TEMP_SENSOR_TYPE_ATTRIBUTE_NAME) == "local" ? SyncIDType.Local : SyncIDType.Global,
                    SyncXml.ParseInt(tempElement.InnerText));
            if (!object.Equals(serverTempSensorID, tempSensorID))
            {
                tempSensorID = serverTempSensorID;
                changed = true;
            }

            if (changed && Changed != null)
                Changed(this);
        }
    }
}

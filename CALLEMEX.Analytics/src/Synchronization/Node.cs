using System;
using System.Collections.Generic;
using System.Xml;

namespace CALLEMEX.Analytics.Synchronization
{
    /// <summary>
    /// A node of a synchronized job, keyed like Job: by global ID, or by local ID until the server's
    /// answer gives it one. Changed is raised once, after an update that altered a value.
    /// </summary>
    public class Node
    {
        internal const string XML_ELEMENT_NAME = "node";
        internal const string XML_GID_ELEMENT_NAME = "nodeID";

        private int? id;
        private int? gid;
        private int phyID;
        private string name;
        private DateTime created;
        private DateTime modified;
        private List<Sensor> sensors = new List<Sensor>();

        /// <summary>
        /// Raised after UpdateFromXML changed any of the node's values; the node is passed.
        /// </summary>
        public event Action<Node> Changed;

        private Node(int? id, int? gid, int phyID, string name, DateTime created, DateTime modified)
        {
            this.id = id;
            this.gid = gid;
            this.phyID = phyID;
            this.name = name;
            this.created = created;
            this.modified = modified;
        }

        /// <summary>
        /// A node the server already knows, by its global ID.
        /// </summary>
        public static Node FromGlobalID(int gid, int phyID, string name, DateTime created, DateTime modified)
        {
            return new Node(null, gid, phyID, name, created, modified);
        }

        /// <summary>
        /// A node the server does not know yet, by the gateway's local ID.
        /// </summary>
        public static Node FromLocalID(int id, int phyID, string name, DateTime created, DateTime modified)
        {
            return new Node(id, null, phyID, name, created, modified);
        }

        /// <summary>
        /// The local ID; null for a node built from its global ID.
        /// </summary>
        public int? ID { get { return id; } }

        /// <summary>
        /// The global ID; for a local node, null until the server's answer gives it one.
        /// </summary>
        public int? GID { get { return gid; } }

        public string Name { get { return name; } }

        public DateTime Modified { get { return modified; } }

        /// <summary>
        /// Adds a sensor and makes this node its Node.
        /// </summary>
        public void AddSensor(Sensor sensor)
        {
            sensor.Node = this;
            sensors.Add(sensor);
        }

        internal XmlElement ToXML(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement(XML_ELEMENT_NAME);
            SyncXml.AppendID(element, XML_GID_ELEMENT_NAME, id, gid);
            SyncXml.Append(element, "phyID", phyID);
            SyncXml.Append(element, "name", name);
            SyncXml.Append(element, "created", created);
            SyncXml.Append(element, "modified", modified);
            foreach (Sensor sensor in sensors)
                element.AppendChild(sensor.ToXML(doc));
            return element;
        }

        /// <summary>
        /// Takes the server's values, raises Changed if any differed, then updates the sensors, so
        /// that a sensor's handlers find this node's global ID already set and handled.
        /// </summary>
        internal void UpdateFromXML(XmlElement element)
        {
            bool changed = SyncXml.Update(element, XML_GID_ELEMENT_NAME, ref gid, SyncXml.ParseID)
                | SyncXml.Update(element, "name", ref name, SyncXml.ParseString)
                | SyncXml.Update(element, "modified", ref modified, SyncXml.ParseDate);

            if (changed && Changed != null)
                Changed(this);

            foreach (Sensor sensor in sensors)
            {
                XmlElement sensorElement = SyncXml.Find(element, Sensor.XML_ELEMENT_NAME, Sensor.XML_GID_ELEMENT_NAME, sensor.ID, sensor.GID);
                if (sensorElement != null)
                    sensor.UpdateFromXML(sensorElement);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Xml;

namespace CALLEMEX.Analytics.Synchronization
{
    /// <summary>
    /// A job of the gateway as it is synchronized. It is sent under its global ID, or under its local
    /// ID while the server has none for it, and is then updated from the server's answer, which also
    /// gives a local job its global ID. Changed is raised once, after an update that altered a value.
    /// </summary>
    public class Job
    {
        internal const string XML_ELEMENT_NAME = "job";
        internal const string XML_GID_ELEMENT_NAME = "jobID";

        private int? id;
        private int? gid;
        private string name;
        private string address;
        private string contactName;
        private string contactPhone;
        private DateTime created;
        private DateTime modified;
        private bool archived;
        private List<Node> nodes = new List<Node>();

        /// <summary>
        /// Raised after UpdateFromXML changed any of the job's values; the job is passed.
        /// </summary>
        public event Action<Job> Changed;

        private Job(int? id, int? gid, string name, string address, string contactName, string contactPhone,
                    DateTime created, DateTime modified)
        {
            this.id = id;
            this.gid = gid;
            this.name = name;
            this.address = address;
            this.contactName = contactName;
            this.contactPhone = contactPhone;
            this.created = created;
            this.modified = modified;
        }

        /// <summary>
        /// A job the server already knows, by its global ID.
        /// </summary>
        public static Job FromGlobal(int gid, string name, string address, string contactName, string contactPhone,
                                     DateTime created, DateTime modified)
        {
            return new Job(null, gid, name, address, contactName, contactPhone, created, modified);
        }

        /// <summary>
        /// A job the server does not know yet, by the gateway's local ID.
        /// </summary>
        public static Job FromLocalID(int id, string name, string address, string contactName, string contactPhone,
                                      DateTime created, DateTime modified)
        {
            return new Job(id, null, name, address, contactName, contactPhone, created, modified);
        }

        /// <summary>
        /// The local ID; null for a job built from its global ID.
        /// </summary>
        public int? ID { get { return id; } }

        /// <summary>
        /// The global ID; for a local job, null until the server's answer gives it one.
        /// </summary>
        public int? GID { get { return gid; } }

        public string Name { get { return name; } }

        public string Address { get { return address; } }

        public string ContactName { get { return contactName; } }

        public string ContactPhone { get { return contactPhone; } }

        public DateTime Modified { get { return modified; } }

        /// <summary>
        /// Only unarchived jobs are sent; the server's answer may archive one.
        /// </summary>
        public bool Archived { get { return archived; } }

        public void AddNode(Node node)
        {
            nodes.Add(node);
        }

        internal XmlElement ToXML(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement(XML_ELEMENT_NAME);
            SyncXml.AppendID(element, XML_GID_ELEMENT_NAME, id, gid);
            SyncXml.Append(element, "name", name);
            SyncXml.Append(element, "address", address);
            SyncXml.Append(element, "contactPerson", contactName);
            SyncXml.Append(element, "contactPhone", contactPhone);
            SyncXml.Append(element, "created", created);
            SyncXml.Append(element, "lastModified", modified);
            foreach (Node node in nodes)
                element.AppendChild(node.ToXML(doc));
            return element;
        }

        /// <summary>
        /// Takes the server's values, raises Changed if any differed, then updates the nodes, so that a
        /// node's handlers run after the job's.
        /// </summary>
        internal void UpdateFromXML(XmlElement element)
        {
            // Single | so that every value is read, whichever changed first.
            bool changed = SyncXml.Update(element, XML_GID_ELEMENT_NAME, ref gid, SyncXml.ParseID)
                | SyncXml.Update(element, "name", ref name, SyncXml.ParseString)
                | SyncXml.Update(element, "address", ref address, SyncXml.ParseString)
                | SyncXml.Update(element, "contactPerson", ref contactName, SyncXml.ParseString)
                | SyncXml.Update(element, "contactPhone", ref contactPhone, SyncXml.ParseString)
                | SyncXml.Update(element, "lastModified", ref modified, SyncXml.ParseDate)
                | SyncXml.Update(element, "archived", ref archived, SyncXml.ParseBool);

            if (changed && Changed != null)
                Changed(this);

            foreach (Node node in nodes)
            {
                XmlElement nodeElement = SyncXml.Find(element, Node.XML_ELEMENT_NAME, Node.XML_GID_ELEMENT_NAME, node.ID, node.GID);
                if (nodeElement != null)
                    node.UpdateFromXML(nodeElement);
            }
        }
    }
}

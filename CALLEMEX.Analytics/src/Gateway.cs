using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace CALLEMEX.Analytics
{
    /// <summary>
    /// Describes all data about a gateway.  Gateway objects uniquely identify a physical gateway and are static;
    /// they cannot be updated to change the reality of the instrumented world.
    /// </summary>
    public class Gateway
    {
        internal const string XML_ELEMENT_NAME = "gateway";
        internal const string XML_GID_ELEMENT_NAME = "gwID";

        private int id;
        private string name;
        /// <summary>
        /// Reflects the server's serialized flag at listing time; it is not refreshed after later
        /// Serialize or Unserialize calls.
        /// </summary>
        private bool serialized;
        private int projectID;
        private DateTime modified;
        private List<Synchronization.Job> jobs = new List<Synchronization.Job>();

        /// <summary>
        /// Raised after UpdateFromXML changed the gateway's name or modified time; the gateway is passed.
        /// </summary>
        public event Action<Gateway> Changed;

        /// <summary>
        /// Internal so that gateways are only created from server listings, which fill in the
        /// project they were listed under.
        /// </summary>
        internal Gateway(int id, string name, bool serialized, int projectID)
        {
            this.id = id;
            this.name = name;
            this.serialized = serialized;
            this.projectID = projectID;
        }

        /// <summary>
        /// The gateway's own record for a schema sync, to which its jobs are added.
        /// </summary>
        public Gateway(int id, string name, DateTime modified)
        {
            this.id = id;
            this.name = name;
            this.modified = modified;
        }

        /// <summary>
        /// The gateway's unique identifier in the analytics database
        /// </summary>
        public int ID
        {
            get
            {
                return this.id;
            }
        }


        /// <summary>
        /// The user-defined name of this gateway.  Need not be unique
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }


        /// <summary>
        /// If this value is true, then the gateway has been serialized.
        /// </summary>
        public bool Serialized
        {
            get
            {
                return this.serialized;
            }
        }

        /// <summary>
        /// Reference to project which the gateway is a part of.  Matches the id of an existing database entry as read from
        /// Project.ProjectID
        /// </summary>
        public int ProjectID
        {
            get
            {
                return this.projectID;
            }
        }


        /// <summary>
        /// When the gateway's record was last changed; set only on a gateway built for a schema sync.
        /// </summary>
        public DateTime Modified
        {
            get
            {
                return this.modified;
            }
        }

        public void AddJob(Synchronization.Job job)
        {
            this.jobs.Add(job);
        }

        internal XmlElement ToXML(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement(XML_ELEMENT_NAME);
            Synchronization.SyncXml.Append(element, XML_GID_ELEMENT_NAME, this.id);
            Synchronization.SyncXml.Append(element, "name", this.name);
            Synchronization.SyncXml.Append(element, "modified", this.modified);
            foreach (Synchronization.Job job in this.jobs)
                element.AppendChild(job.ToXML(doc));
            return element;
        }

        /// <summary>
        /// Takes the name and modified time from the server's gateway element, raises Changed if
        /// either differed, then updates each job from the job element that answers for it.
        /// </summary>
        internal void UpdateFromXML(XmlElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            bool changed = Synchronization.SyncXml.Update(element, "name", ref this.name, Synchronization.SyncXml.ParseString)
                | Synchronization.SyncXml.Update(element, "modified", ref this.modified, Synchronization.SyncXml.ParseDate);

            if (changed && Changed != null)
                Changed(this);

            foreach (Synchronization.Job job in this.jobs)
            {
                XmlElement jobElement = Synchronization.SyncXml.Find(element, Synchronization.Job.XML_ELEMENT_NAME,
                    Synchronization.Job.XML_GID_ELEMENT_NAME, job.ID, job.GID);
                if (jobElement != null)
                    job.UpdateFromXML(jobElement);
            }
        }

        public override string ToString()
        {
            // For example gateway 12 named "North" gives "[12] North".
            return string.Format("[{0}] {1}", ID, Name);
        }
    }
}

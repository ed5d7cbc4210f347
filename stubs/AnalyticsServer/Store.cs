/*
 * Stand-in for the database behind the maker's Analytics web service (not available): the
 * projects, gateways, jobs, nodes, sensors, uploaded readings and error reports that the
 * replacement server keeps. It lives in memory; when the server is given a data file it is
 * loaded from that file at start and written back after every change, as XML, so that a restart
 * keeps it. Global IDs of gateways, jobs, nodes and sensors come from one counter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Stubs.AnalyticsServer
{
    /// <summary>
    /// A project that gateways are commissioned to; named on the server's command line.
    /// </summary>
    public class Project
    {
        [XmlAttribute]
        public int ID;
        [XmlAttribute]
        public string Name;
    }

    /// <summary>
    /// A gateway as serialize, commission and syncSchema leave it.
    /// </summary>
    public class GatewayRecord
    {
        public int ID;
        public string Name;
        public bool Serialized;
        public bool Commissioned;
        /// <summary>
        /// The key commission gave out; null while the gateway is not commissioned.
        /// </summary>
        public string Key;
        /// <summary>
        /// The project the gateway is commissioned to, 0 for none.
        /// </summary>
        public int ProjectID;
        /// <summary>
        /// The gateway's modified time as syncSchema last sent it; empty before the first sync.
        /// </summary>
        public string Modified = string.Empty;
    }

    /// <summary>
    /// One value of a synchronized record, kept as the text the gateway sent.
    /// </summary>
    public class Field
    {
        [XmlAttribute]
        public string Name;
        [XmlText]
        public string Value;
    }

    /// <summary>
    /// A job, node or sensor that a gateway synchronized, with its values as the sent text.
    /// </summary>
    public class SyncRecord
    {
        /// <summary>
        /// The global ID that syncSchema gave the record.
        /// </summary>
        public int ID;
        /// <summary>
        /// The global ID of the job (for a node) or node (for a sensor); 0 for a job.
        /// </summary>
        public int ParentID;
        /// <summary>
        /// The gateway that first sent the record.
        /// </summary>
        public int GatewayID;
        /// <summary>
        /// The project of that gateway when the record was created; used for jobs.
        /// </summary>
        public int ProjectID;
        /// <summary>
        /// The gateway's own ID for the record, when it was first sent by local ID.
        /// </summary>
        public int? LocalID;
        public List<Field> Fields = new List<Field>();

        /// <summary>
        /// The value's text, or null when the record has none.
        /// </summary>
        public string Get(string name)
        {
            Field field = this.Fields.Find(f => f.Name == name);
            return field != null ? field.Value ?? string.Empty : null;
        }

        /// <summary>
        /// Sets a value; null removes it.
        /// </summary>
        public void Set(string name, string value)
        {
            this.Fields.RemoveAll(f => f.Name == name);
            if (value != null)
                this.Fields.Add(new Field { Name = name, Value = value });
        }
    }

    /// <summary>
    /// An uploaded reading: global sensor ID, UTC time and raw value.
    /// </summary>
    public class Reading
    {
        [XmlAttribute]
        public int SensorID;
        [XmlAttribute]
        public DateTime Timestamp;
        [XmlAttribute]
        public uint Raw;
    }

    /// <summary>
    /// An error report as the program posted it.
    /// </summary>
    public class ErrorReport
    {
        public int GatewayID;
        public int Token;
        public DateTime Received;
        public string Text;
    }

    /// <summary>
    /// Everything the server keeps.
    /// </summary>
    public class Store
    {
        #region Fields
        public int NextID = 1;
        public List<Project> Projects = new List<Project>();
        public List<GatewayRecord> Gateways = new List<GatewayRecord>();
        public List<SyncRecord> Jobs = new List<SyncRecord>();
        public List<SyncRecord> Nodes = new List<SyncRecord>();
        public List<SyncRecord> Sensors = new List<SyncRecord>();
        public List<Reading> Readings = new List<Reading>();
        public List<ErrorReport> ErrorReports = new List<ErrorReport>();

        /// <summary>
        /// Sensor ID and tick count of every stored reading, so that a reading sent again is kept once.
        /// </summary>
        private HashSet<KeyValuePair<int, long>> readingKeys;
        #endregion

        #region Methods
        /// <summary>
        /// The next global ID.
        /// </summary>
        public int NewID()
        {
            return this.NextID++;
        }

        /// <summary>
        /// Adds a project of that name unless one exists; returns it.
        /// </summary>
        public Project AddProject(string name)
        {
            Project project = this.Projects.Find(p => p.Name == name);
            if (project == null)
            {
                project = new Project { ID = this.NewID(), Name = name };
                this.Projects.Add(project);
            }
            return project;
        }

        /// <summary>
        /// Stores a reading unless the sensor already has one at that time; returns whether it was new.
        /// </summary>
        public bool AddReading(Reading reading)
        {
            if (this.readingKeys == null)
            {
                this.readingKeys = new HashSet<KeyValuePair<int, long>>();
                foreach (Reading r in this.Readings)
                    this.readingKeys.Add(new KeyValuePair<int, long>(r.SensorID, r.Timestamp.Ticks));
            }
            if (!this.readingKeys.Add(new KeyValuePair<int, long>(reading.SensorID, reading.Timestamp.Ticks)))
                return false;
            this.Readings.Add(reading);
            return true;
        }

        /// <summary>
        /// The store in the file, or an empty store when the file does not exist.
        /// </summary>
        public static Store Load(string path)
        {
            if (!File.Exists(path))
                return new Store();
            using (FileStream stream = File.OpenRead(path))
                return (Store)new XmlSerializer(typeof(Store)).Deserialize(stream);
        }

        /// <summary>
        /// Writes the store to a temporary file first, then puts it in place of the old one.
        /// </summary>
        public void Save(string path)
        {
            string temp = path + ".tmp";
            using (FileStream stream = File.Create(temp))
                new XmlSerializer(typeof(Store)).Serialize(stream, this);
            if (File.Exists(path))
                File.Delete(path);
            File.Move(temp, path);
        }
        #endregion
    }
}

/*
 * Stand-in for the maker's Analytics web service (not available): the actions that
 * CALLEMEX.Analytics.AnalyticsClient calls under /api/?action=NAME, answered from the Store.
 * - login: a user named with --user, or a commissioned gateway by its ID and key. The session
 *   is the PHPSESSID cookie.
 * - serialize, unserialize, commission, decommission, listProject, listGateway: for a user.
 * - listJob, listNode, listSensor: for any session.
 * - syncSchema, uploadData: for a gateway that is still commissioned.
 * Errors are <result><error id="N">message</error></result> with the client's codes: 0 unknown,
 * 1 authorization, 2 gateway decommissioned, 3 gateway commissioned. listSensorData, lastReading
 * and nextReading (which the program does not call) are not answered: their readings need the
 * engineering value that only the program's converter computes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Linq;
using CALLEMEX.JalviRen.DB;

namespace Stubs.AnalyticsServer
{
    /// <summary>
    /// Answers the Analytics actions from the store.
    /// </summary>
    public class AnalyticsService
    {
        #region Constants
        private const int UNKNOWN_ERROR = 0;
        private const int AUTHORIZATION_ERROR = 1;
        private const int GATEWAY_DECOMMISSIONED = 2;
        private const int GATEWAY_COMMISSIONED = 3;

        private const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
        private const string READING_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss.FFFF";
        private const string LOCAL_ID = "localID";

        private static readonly string[] JOB_FIELDS = { "name", "address", "contactPerson", "contactPhone", "created", "lastModified" };
        private static readonly string[] NODE_FIELDS = { "phyID", "name", "created", "modified" };
        private static readonly string[] SENSOR_FIELDS = { "name", "input", "type", "comments", "wsID", "offset",
            "custom1", "custom2", "custom3", "created", "modified" };
        private const string TEMP_SENSOR = "tempCompSensorID";

        /// <summary>
        /// Actions that change the store, after which the server writes its data file.
        /// </summary>
        public static readonly HashSet<string> CHANGING_ACTIONS = new HashSet<string> {
            "serialize", "unserialize", "commission", "decommission", "syncSchema", "uploadData" };
        #endregion

        #region Nested types
        /// <summary>
        /// A logged-in session: a user's, or a gateway's with the key it logged in with.
        /// </summary>
        private class Session
        {
            public string User;
            public int GatewayID;
            public string GatewayKey;
        }
        #endregion

        #region Fields
        private Store store;
        private IDictionary<string, string> users;
        private Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        #endregion

        #region Constructors
        /// <param name="store">What the service keeps</param>
        /// <param name="users">User names and their passwords</param>
        public AnalyticsService(Store store, IDictionary<string, string> users)
        {
            this.store = store;
            this.users = users;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Runs one action.
        /// </summary>
        /// <param name="query">The request's query</param>
        /// <param name="body">The request body, already gunzipped</param>
        /// <param name="sessionID">The session cookie's value; login sets a new one</param>
        /// <returns>The answer document's root</returns>
        public XElement Handle(NameValueCollection query, byte[] body, ref string sessionID)
        {
            Session session = null;
            if (sessionID != null)
                this.sessions.TryGetValue(sessionID, out session);

            string action = query["action"];
            switch (action)
            {
                case "login":
                    return Login(query, ref sessionID);
                case "logout":
                    if (sessionID != null)
                        this.sessions.Remove(sessionID);
                    return new XElement("logout", "success");
                case "listJob":
                    return session == null ? NotLoggedIn() : ListJobs(ParseInt(query["projectID"]));
                case "listNode":
                    return session == null ? NotLoggedIn() : ListNodes(ParseInt(query["jobID"]));
                case "listSensor":
                    return session == null ? NotLoggedIn() : ListSensors(ParseInt(query["nodeID"]));
                case "syncSchema":
                case "uploadData":
                    GatewayRecord gateway = null;
                    XElement refusal = CheckGateway(session, out gateway);
                    if (refusal != null)
                        return refusal;
                    return action == "syncSchema" ? SyncSchema(gateway, body) : UploadData(gateway, body, query["attempt"]);
            }

            if (session == null || session.User == null)
                return NotLoggedIn();

            switch (action)
            {
                case "serialize":
                    return query["gw_name"] != null ? Serialize(query["gw_name"]) : Reserialize(ParseInt(query["gwID"]));
                case "unserialize":
                    return Unserialize(ParseInt(query["gwID"]));
                case "commission":
                    return Commission(ParseInt(query["gwID"]), ParseInt(query["projectID"]));
                case "decommission":
                    return Decommission(ParseInt(query["gwID"]));
                case "listProject":
                    return ListProjects();
                case "listGateway":
                    return ListGateways(ParseInt(query["projectID"]));
                default:
                    return Error(UNKNOWN_ERROR, "Unknown action " + action);
            }
        }
        #endregion

        #region Login
        private XElement Login(NameValueCollection query, ref string sessionID)
        {
            Session session = null;
            XElement error = null;
            if (query["user_gwID"] != null)
            {
                GatewayRecord gateway = this.store.Gateways.Find(g => g.ID == ParseInt(query["user_gwID"]));
                if (gateway != null && gateway.Commissioned && gateway.Key == query["user_gwKey"])
                    session = new Session { GatewayID = gateway.ID, GatewayKey = gateway.Key };
                else if (gateway != null && !gateway.Commissioned)
                    error = ErrorElement(GATEWAY_DECOMMISSIONED, "Gateway " + gateway.ID + " is not commissioned");
                else
                    error = ErrorElement(AUTHORIZATION_ERROR, "Wrong gateway ID or key");
            }
            else
            {
                string password;
                string user = query["user_username"] ?? string.Empty;
                if (this.users.TryGetValue(user, out password) && password == query["user_password"])
                    session = new Session { User = user };
                else
                    error = ErrorElement(AUTHORIZATION_ERROR, "Wrong user name or password");
            }

            if (session == null)
                return new XElement("result", new XElement("login", "failure"), error);

            sessionID = NewToken();
            this.sessions[sessionID] = session;
            Console.WriteLine("login: {0}", session.User != null ? "user " + session.User : "gateway " + session.GatewayID);
            return new XElement("result", new XElement("login", "success"));
        }

        /// <summary>
        /// Null when the session is a gateway's that is still commissioned with the key it logged in
        /// with; else the refusal to answer.
        /// </summary>
        private XElement CheckGateway(Session session, out GatewayRecord gateway)
        {
            gateway = null;
            if (session == null || session.User != null)
                return Error(AUTHORIZATION_ERROR, "Not logged in as a gateway");
            int id = session.GatewayID;
            gateway = this.store.Gateways.Find(g => g.ID == id);
            if (!gateway.Commissioned || gateway.Key != session.GatewayKey)
                return Error(GATEWAY_DECOMMISSIONED, "Gateway " + id + " has been decommissioned");
            return null;
        }
        #endregion

        #region Gateways
        private XElement Serialize(string name)
        {
            GatewayRecord gateway = new GatewayRecord { ID = this.store.NewID(), Name = name, Serialized = true };
            this.store.Gateways.Add(gateway);
            Console.WriteLine("serialize: gateway {0} \"{1}\"", gateway.ID, name);
            return new XElement("result", new XElement("gateway", new XElement("gwID", gateway.ID)));
        }

        private XElement Reserialize(int gwID)
        {
            GatewayRecord gateway = this.store.Gateways.Find(g => g.ID == gwID);
            if (gateway == null)
                return Error(UNKNOWN_ERROR, "Unknown gateway " + gwID);
            if (gateway.Serialized)
                return Error(UNKNOWN_ERROR, "Gateway " + gwID + " is already serialized");
            gateway.Serialized = true;
            Console.WriteLine("serialize: gateway {0} \"{1}\" again", gwID, gateway.Name);
            return new XElement("result");
        }

        private XElement Unserialize(int gwID)
        {
            GatewayRecord gateway = this.store.Gateways.Find(g => g.ID == gwID);
            if (gateway == null)
                return Error(UNKNOWN_ERROR, "Unknown gateway " + gwID);
            if (gateway.Commissioned)
                return Error(GATEWAY_COMMISSIONED, "Gateway " + gwID + " is commissioned; decommission it first");
            gateway.Serialized = false;
            Console.WriteLine("unserialize: gateway {0}", gwID);
            return new XElement("result");
        }

        private XElement Commission(int gwID, int projectID)
        {
            GatewayRecord gateway = this.store.Gateways.Find(g => g.ID == gwID);
            if (gateway == null || !gateway.Serialized)
                return Error(UNKNOWN_ERROR, "Gateway " + gwID + " is not serialized");
            if (!this.store.Projects.Exists(p => p.ID == projectID))
                return Error(UNKNOWN_ERROR, "Unknown project " + projectID);
            if (gateway.Commissioned)
                return Error(GATEWAY_COMMISSIONED, "Gateway " + gwID + " is already commissioned");

            gateway.Commissioned = true;
            gateway.ProjectID = projectID;
            gateway.Key = NewToken();
            Console.WriteLine("commission: gateway {0} to project {1}", gwID, projectID);
            return new XElement("result", new XElement("commission", new XElement("gwKey", gateway.Key)));
        }

        private XElement Decommission(int gwID)
        {
            GatewayRecord gateway = this.store.Gateways.Find(g => g.ID == gwID);
            if (gateway == null)
                return Error(UNKNOWN_ERROR, "Unknown gateway " + gwID);
            if (!gateway.Commissioned)
                return Error(GATEWAY_DECOMMISSIONED, "Gateway " + gwID + " is not commissioned");
            gateway.Commissioned = false;
            gateway.Key = null;
            gateway.ProjectID = 0;
            Console.WriteLine("decommission: gateway {0}", gwID);
            return new XElement("result");
        }
        #endregion

        #region Listings
        private XElement ListProjects()
        {
            XElement projects = new XElement("projects");
            foreach (Project project in this.store.Projects)
                projects.Add(new XElement("project", new XElement("projectID", project.ID), Text("name", project.Name)));
            return new XElement("result", projects);
        }

        private XElement ListGateways(int projectID)
        {
            XElement gateways = new XElement("gateways");
            foreach (GatewayRecord gateway in this.store.Gateways)
            {
                if (projectID == -1 || gateway.ProjectID == projectID)
                    gateways.Add(new XElement("gateway", new XElement("gwID", gateway.ID), Text("name", gateway.Name),
                        new XElement("serialized", gateway.Serialized ? "true" : "false")));
            }
            return new XElement("result", gateways);
        }

        private XElement ListJobs(int projectID)
        {
            XElement jobs = new XElement("jobs");
            foreach (SyncRecord job in this.store.Jobs.FindAll(j => j.ProjectID == projectID))
            {
                XElement element = new XElement("job", new XElement("gwID", job.GatewayID), new XElement("jobID", job.ID));
                if (job.LocalID.HasValue)
                    element.Add(new XElement("JalviRenJobID", job.LocalID.Value));
                foreach (string field in JOB_FIELDS)
                    element.Add(Text(field, job.Get(field)));
                jobs.Add(element);
            }
            return new XElement("result", jobs);
        }

        private XElement ListNodes(int jobID)
        {
            XElement nodes = new XElement("nodes");
            foreach (SyncRecord node in this.store.Nodes.FindAll(n => n.ParentID == jobID))
            {
                // The client reads these in this order.
                nodes.Add(new XElement("node", new XElement("nodeID", node.ID), new XElement("phyID", node.Get("phyID")),
                    Text("name", node.Get("name")), new XElement("created", node.Get("created")),
                    new XElement("modified", node.Get("modified"))));
            }
            return new XElement("result", nodes);
        }

        private XElement ListSensors(int nodeID)
        {
            XElement sensors = new XElement("sensors");
            foreach (SyncRecord sensor in this.store.Sensors.FindAll(s => s.ParentID == nodeID))
            {
                byte type = (byte)ParseInt(sensor.Get("type"));
                XElement element = new XElement("sensor", new XElement("sensorID", sensor.ID),
                    new XElement("sensorTypeID", type), Text("sensorTypeName", ((SensorTypeEnum)type).ToString()));
                foreach (string field in SENSOR_FIELDS)
                    element.Add(Text(field, sensor.Get(field)));
                if (sensor.Get(TEMP_SENSOR) != null)
                    element.Add(new XElement(TEMP_SENSOR, sensor.Get(TEMP_SENSOR)));
                sensors.Add(element);
            }
            return new XElement("result", sensors);
        }
        #endregion

        #region Synchronization
        /// <summary>
        /// Takes the gateway's schema: a record sent by local ID is created (or found again, if the
        /// gateway sent it before) and gets its global ID; a record sent by global ID is looked up and
        /// records the server does not know are left out of the answer. The gateway's values replace
        /// the stored ones unless the stored record was modified later. The answer holds every sent
        /// record under the key it was sent with, its global ID and the values now stored, with the
        /// temperature sensor by global ID.
        /// </summary>
        private XElement SyncSchema(GatewayRecord gateway, byte[] body)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(new MemoryStream(body));
            XmlElement gatewayElement = (XmlElement)doc.SelectSingleNode("/schema/gateway");
            if (gatewayElement == null || gatewayElement["gwID"] == null || ParseInt(gatewayElement["gwID"].InnerText) != gateway.ID)
                return Error(AUTHORIZATION_ERROR, "The schema is not gateway " + gateway.ID + "'s");

            if (IsNotOlder(Value(gatewayElement, "modified"), gateway.Modified))
            {
                gateway.Name = Value(gatewayElement, "name") ?? gateway.Name;
                gateway.Modified = Value(gatewayElement, "modified") ?? gateway.Modified;
            }
            XElement answer = new XElement("gateway", new XElement("gwID", gateway.ID),
                new XElement("name", gateway.Name), new XElement("modified", gateway.Modified));

            // Temperature sensors are resolved once every sensor of this sync has its global ID.
            List<KeyValuePair<SyncRecord, XmlElement>> takenSensors = new List<KeyValuePair<SyncRecord, XmlElement>>();
            List<KeyValuePair<SyncRecord, XElement>> sensorAnswers = new List<KeyValuePair<SyncRecord, XElement>>();
            int jobs = 0, nodes = 0, sensors = 0;

            foreach (XmlElement jobElement in gatewayElement.SelectNodes("job"))
            {
                bool taken;
                SyncRecord job = Merge(this.store.Jobs, jobElement, "jobID", JOB_FIELDS, "lastModified", 0, gateway, out taken);
                if (job == null)
                    continue;
                XElement jobAnswer = Answer("job", jobElement, "jobID", job, JOB_FIELDS);
                answer.Add(jobAnswer);
                jobs++;

                foreach (XmlElement nodeElement in jobElement.SelectNodes("node"))
                {
                    SyncRecord node = Merge(this.store.Nodes, nodeElement, "nodeID", NODE_FIELDS, "modified", job.ID, gateway, out taken);
                    if (node == null)
                        continue;
                    XElement nodeAnswer = Answer("node", nodeElement, "nodeID", node, NODE_FIELDS);
                    jobAnswer.Add(nodeAnswer);
                    nodes++;

                    foreach (XmlElement sensorElement in nodeElement.SelectNodes("sensor"))
                    {
                        SyncRecord sensor = Merge(this.store.Sensors, sensorElement, "sensorID", SENSOR_FIELDS, "modified", node.ID, gateway, out taken);
                        if (sensor == null)
                            continue;
                        if (taken)
                            takenSensors.Add(new KeyValuePair<SyncRecord, XmlElement>(sensor, sensorElement));
                        XElement sensorAnswer = Answer("sensor", sensorElement, "sensorID", sensor, SENSOR_FIELDS);
                        sensorAnswers.Add(new KeyValuePair<SyncRecord, XElement>(sensor, sensorAnswer));
                        nodeAnswer.Add(sensorAnswer);
                        sensors++;
                    }
                }
            }

            foreach (KeyValuePair<SyncRecord, XmlElement> pair in takenSensors)
            {
                XmlElement temp = pair.Value[TEMP_SENSOR];
                SyncRecord tempSensor = null;
                if (temp != null)
                {
                    int id = ParseInt(temp.InnerText);
                    tempSensor = temp.GetAttribute("type") == "local"
                        ? this.store.Sensors.Find(s => s.GatewayID == gateway.ID && s.LocalID == id)
                        : this.store.Sensors.Find(s => s.ID == id);
                }
                pair.Key.Set(TEMP_SENSOR, tempSensor != null ? tempSensor.ID.ToString(CultureInfo.InvariantCulture) : null);
            }
            foreach (KeyValuePair<SyncRecord, XElement> pair in sensorAnswers)
            {
                if (pair.Key.Get(TEMP_SENSOR) != null)
                    pair.Value.Add(new XElement(TEMP_SENSOR, new XAttribute("type", "global"), pair.Key.Get(TEMP_SENSOR)));
            }

            Console.WriteLine("syncSchema: gateway {0}, {1} jobs, {2} nodes, {3} sensors", gateway.ID, jobs, nodes, sensors);
            return new XElement("schema", new XAttribute("version", "2"), answer);
        }

        /// <summary>
        /// Finds or creates the record for a sent element and takes the sent values unless the
        /// stored record is newer; null for an unknown global ID.
        /// </summary>
        private SyncRecord Merge(List<SyncRecord> records, XmlElement element, string gidName, string[] fields,
            string modifiedName, int parentID, GatewayRecord gateway, out bool taken)
        {
            taken = false;
            SyncRecord record;
            if (element[LOCAL_ID] != null)
            {
                int localID = ParseInt(element[LOCAL_ID].InnerText);
                record = records.Find(r => r.GatewayID == gateway.ID && r.LocalID == localID);
                if (record == null)
                {
                    record = new SyncRecord { ID = this.store.NewID(), GatewayID = gateway.ID, ProjectID = gateway.ProjectID, LocalID = localID };
                    records.Add(record);
                }
            }
            else
            {
                int gid = ParseInt(Value(element, gidName));
                record = records.Find(r => r.ID == gid);
                if (record == null)
                    return null;
            }

            taken = IsNotOlder(Value(element, modifiedName), record.Get(modifiedName));
            if (taken)
            {
                record.ParentID = parentID;
                foreach (string field in fields)
                {
                    if (element[field] != null)
                        record.Set(field, element[field].InnerText);
                }
            }
            return record;
        }

        /// <summary>
        /// The answer for one record: the key it was sent with, its global ID and its stored values.
        /// </summary>
        private static XElement Answer(string name, XmlElement sent, string gidName, SyncRecord record, string[] fields)
        {
            XElement answer = new XElement(name);
            if (sent[LOCAL_ID] != null)
                answer.Add(new XElement(LOCAL_ID, sent[LOCAL_ID].InnerText));
            answer.Add(new XElement(gidName, record.ID));
            foreach (string field in fields)
            {
                if (record.Get(field) != null)
                    answer.Add(new XElement(field, record.Get(field)));
            }
            return answer;
        }

        /// <summary>
        /// Whether a sent modified time is not older than the stored one; true when nothing is stored.
        /// </summary>
        private static bool IsNotOlder(string sent, string stored)
        {
            DateTime sentTime, storedTime;
            if (string.IsNullOrEmpty(stored) || !DateTime.TryParse(stored, CultureInfo.InvariantCulture, DateTimeStyles.None, out storedTime))
                return true;
            return sent != null && DateTime.TryParse(sent, CultureInfo.InvariantCulture, DateTimeStyles.None, out sentTime)
                && sentTime >= storedTime;
        }
        #endregion

        #region Readings
        /// <summary>
        /// Stores the rows "sensorID,yyyy-MM-dd HH:mm:ss.FFFF,raw" (times in UTC) of an upload; a row
        /// of an unknown sensor or a malformed row refuses the whole upload.
        /// </summary>
        private XElement UploadData(GatewayRecord gateway, byte[] body, string attempt)
        {
            List<Reading> readings = new List<Reading>();
            using (StreamReader reader = new StreamReader(new MemoryStream(body)))
            {
                string line;
                int number = 0;
                while ((line = reader.ReadLine()) != null)
                {
                    number++;
                    if (line.Length == 0)
                        continue;
                    string[] parts = line.Split(',');
                    int sensorID;
                    DateTime timestamp;
                    uint raw;
                    if (parts.Length != 3 || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out sensorID)
                        || !DateTime.TryParseExact(parts[1], READING_TIME_FORMAT, CultureInfo.InvariantCulture,
                            DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out timestamp)
                        || !uint.TryParse(parts[2], NumberStyles.None, CultureInfo.InvariantCulture, out raw))
                        return Error(UNKNOWN_ERROR, "Malformed row " + number + ": " + line);
                    if (!this.store.Sensors.Exists(s => s.ID == sensorID))
                        return Error(UNKNOWN_ERROR, "Unknown sensor " + sensorID + " in row " + number);
                    readings.Add(new Reading { SensorID = sensorID, Timestamp = timestamp, Raw = raw });
                }
            }

            int added = 0;
            foreach (Reading reading in readings)
            {
                if (this.store.AddReading(reading))
                    added++;
            }
            Console.WriteLine("uploadData attempt {0}: gateway {1}, {2} rows, {3} new, {4} readings stored",
                attempt, gateway.ID, readings.Count, added, this.store.Readings.Count);
            return new XElement("result");
        }
        #endregion

        #region Helpers
        private static XElement NotLoggedIn()
        {
            return Error(AUTHORIZATION_ERROR, "Not logged in");
        }

        private static XElement Error(int code, string message)
        {
            return new XElement("result", ErrorElement(code, message));
        }

        private static XElement ErrorElement(int code, string message)
        {
            return new XElement("error", new XAttribute("id", code), message);
        }

        /// <summary>
        /// A listing value as CDATA, so that an empty one still has the text node the client needs.
        /// </summary>
        private static XElement Text(string name, string value)
        {
            return new XElement(name, new XCData(value ?? string.Empty));
        }

        /// <summary>
        /// The text of a child element, or null.
        /// </summary>
        private static string Value(XmlElement parent, string name)
        {
            return parent[name] != null ? parent[name].InnerText : null;
        }

        /// <summary>
        /// The number, or 0 for a missing or malformed one.
        /// </summary>
        private static int ParseInt(string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// A random 32-digit hex string, for session cookies and gateway keys.
        /// </summary>
        private static string NewToken()
        {
            byte[] bytes = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
        }
        #endregion
    }
}

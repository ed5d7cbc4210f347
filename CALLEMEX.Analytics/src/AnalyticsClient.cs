/*
 * Wraps an HTTP API in which every action is the base address plus '/?action=NAME' and further
 * query parameters, and turns the XML replies into projects, gateways, jobs, nodes, sensors and
 * readings. Every request is built by GetReq, which attaches the single CookieContainer owned by
 * the instance, so the session cookie set during a login constructor is sent on every later call
 * from that client. Replies are parsed either by ResponseToXml into an XmlDocument or read through
 * GetXmlReader as a live pull-reader that the caller must close. Many calls pass the document to
 * GetError, which turns an error element under the root into a thrown AnalyticsException or a
 * subclass. Dispose sends a logout and only traces a failure.
 */
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Diagnostics;
using CALLEMEX.Analytics.Synchronization;
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Security.Authentication;


namespace CALLEMEX.Analytics
{
    /// <summary>
    /// Each instance owns one session: the cookie container is created in the constructor and never
    /// replaced, so all requests of an instance share one login, and Dispose ends it.
    /// </summary>
    public class AnalyticsClient : IDisposable
    {
        #region API URL Constants
        /// <summary>
        /// Appended by APIClientInfo.BASE_URL after the host, so every action path starts with
        /// '/api'.
        /// </summary>
        public const string API_SUB_PATH = "/api";
        /// <summary>
        /// Read again on each access of API_BASE_URL, so a change to this APIClientInfo after
        /// construction, such as switching HTTPS, affects later requests.
        /// </summary>
        private APIClientInfo API_DEST;
        // Base URL of Analytics API
        private string API_BASE_URL
        {
            get
            {
                // Leaves '{0}' for the action name; each action property fills it with
                // string.Format and then appends its own new '{0}', '{1}' placeholders. For
                // example, LOGOUT_URL becomes BASE_URL() + '/?action=logout'.
                return API_DEST.BASE_URL() + "/?action={0}";
            }
        }

        /* 
         * These are the fully qualified URLs for all actions in the API.
         * The prefix is always the same: BASE_URL/?action=ACTION_NAME
         * Any further query parameters of an action follow, separated by '&'.
         */
        private string GATEWAY_LOGIN_URL
        {
            get
            {
                // Filled by GatewayLogin with the numeric gateway ID and with the escaped key and
                // user agent.
                return string.Format(API_BASE_URL, "login") + "&user_gwID={0}&user_gwKey={1}&user_userAgent={2}";
            }
        }
        private string LOGIN_URL
        {
            get
            {
                // Credentials travel as query parameters; Login escapes each one with
                // Uri.EscapeDataString, so an '&', '=' or space in a password cannot split the
                // query.
                return string.Format(API_BASE_URL, "login") + "&user_username={0}&user_password={1}&user_userAgent={2}";
            }
        }
        private string LOGOUT_URL
        {
            get
            {
                return string.Format(API_BASE_URL, "logout");
            }
        }

        private string SERIALIZE_NEW_URL
        {
            get
            {
                // Uses the 'serialize' action with a gw_name parameter for a new gateway;
                // SERIALIZE_OLD_URL sends the same action with an existing gwID instead.
                return string.Format(API_BASE_URL, "serialize") + "&gw_name={0}";
            }
        }
        private string SERIALIZE_OLD_URL
        {
            get
            {
                return string.Format(API_BASE_URL, "serialize") + "&gwID={0}";
            }
        }
        private string UNSERIALIZE_URL
        {
            get
            {
                return string.Format(API_BASE_URL, "unserialize") + "&gwID={0}";
            }
        }

        private string COMMISSION_URL
        {
            get
            {
                // Both IDs are inserted as plain integers, so no escaping is applied to them.
                return string.Format(API_BASE_URL, "commission") + "&gwID={0}&projectID={1}";
            }
        }

        private string DECOMMISSION_URL
        {
            get
            {
                return string.Format(API_BASE_URL, "decommission") + "&gwID={0}";
            }
        }
        private string LIST_PROJECT_URL
        {
            get
            {
                return string.Format(API_BASE_URL, "listProject");
            }
        }
        private string LIST_GATEWAY_URL
        {
            get
            {
                return string.Format(API_BASE_URL, "listGateway") + "&projectID={0}";
            }
        }
        private string LIST_JOB_URL
        {
            get
            {
                return string.Format(API_BASE_URL, "listJob") + "&projectID={0}";
            }
        }

        private string LIST_NODE_URL
        {
            get
            {
                return string.Format(API_BASE_URL, "listNode") + "&jobID={0}";
            }
        }
        private string LIST_SENSOR_URL
        {
            get
            {
                return string.Format(API_BASE_URL, "listSensor") + "&nodeID={0}";
            }
        }
        private string LIST_SENSOR_DATA_URL
        {
            get
            {
                // {1} and {2} each appear twice, once as a date and once as a time, so a single
                // DateTime fills both parameters of each bound. FF prints at most two fraction
                // digits, truncating and dropping trailing zeros: 13:05:07.257 gives
                // '13:05:07.25'.
                return string.Format(API_BASE_URL, "listSensorData") + "&sensorID={0}&startDate={1:yyyy-MM-dd}&endDate={2:yyyy-MM-dd}&startTime={1:HH:mm:ss.FF}&endTime={2:HH:mm:ss.FF}";
            }
        }
        private string LAST_READING_URL
        {
            get
            {
                // Uses the same date/time split as LIST_SENSOR_DATA_URL, but for the single
                // instant {1}; NEXT_READING_URL has the identical parameter layout.
                return string.Format(API_BASE_URL, "lastReading") + "&sensorID={0}&date={1:yyyy-MM-dd}&time={1:HH:mm:ss.FF}";
            }
        }
        private string NEXT_READING_URL
        {
            get
            {
                return string.Format(API_BASE_URL, "nextReading") + "&sensorID={0}&date={1:yyyy-MM-dd}&time={1:HH:mm:ss.FF}";
            }
        }
        
        private string SYNC_SCHEMA_URL
        {
            get
            {
                // Takes no query parameters; the schema itself is sent as the POST body.
                return string.Format(API_BASE_URL, "syncSchema");
            }
        }
        private string UPLOAD_DATA_URL
        {
            get
            {
                // UploadData appends '&attempt=' and the caller's attempt number to this URL.
                return string.Format(API_BASE_URL, "uploadData");
            }
        }
        #endregion

        // Accept only server certificates without any policy errors.
        private static bool ServerCertificateValidationCallback(Object sender, 
            X509Certificate cert, X509Chain chain, SslPolicyErrors policyErrors)
        {
            // SslPolicyErrors is a flags value, so any single error, such as a name mismatch or a
            // chain error, makes it differ from None and the result false.
            return policyErrors == SslPolicyErrors.None;
        }

        #region Const strings
        private const string SESSION_COOKIE_NAME = "PHPSESSID";
        /// <summary>
        /// Uses whole seconds with no fraction, unlike the 'FF' and 'FFFF' formats used in query
        /// strings and uploads.
        /// </summary>
        internal const string SYNC_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
        #endregion

        #region Fields
        private string API_URL;
        /// <summary>
        /// GetReq hands this same container to every request, so cookies set by a reply, including
        /// the session cookie from login, carry over to later calls.
        /// </summary>
        private CookieContainer cookie;
        #endregion

        #region Static Methods
        /// <summary>
        /// Sends an ICMP echo to APIClientInfo.URL, so that value is used here as a plain host name
        /// or address. The Ping is disposed before the reply is returned, and exceptions from
        /// Ping.Send are not caught.
        /// </summary>
        public static PingReply PingServer(APIClientInfo apiDest)
        {
            PingReply rt = null;
            using (Ping p = new Ping())
            {
                rt = p.Send(apiDest.URL);
            }

            return rt;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for AnalyticsClient 
        /// </summary>
        /// <param name="apiClientInfo">Analytics Server to connect to</param>
        public AnalyticsClient(APIClientInfo apiClientInfo)
        {
            // No request is sent here; the instance has no session cookie until a reply sets one.
            this.cookie = new CookieContainer();
            this.API_DEST = apiClientInfo;
        }
        
        ///<summary>
        /// Constructor for AnalyticsClient with login step
        /// </summary>
        /// <param name="apiClientInfo">Analytics Server to connect to</param>
        /// <param name="username">User's credentials</param>
        /// <param name="password">User's credentials</param>      
        public AnalyticsClient(APIClientInfo apiClientInfo, string username, string password, string userAgent)
        {
            this.cookie = new CookieContainer();
            this.API_DEST = apiClientInfo;

            // Login must run after the cookie container exists, so the session cookie in the login
            // reply is kept. Any reply other than 'success' throws, so no instance is returned.
            if (!Login(username, password, userAgent))
            {
                throw new AuthenticationException("login failed");
            }
        }

        /// <summary>
        /// Constructor for AnalyticsClient with gateway login step
        /// </summary>
        /// <param name="apiClientInfo">Analytics Server to connect to</param>
        /// <param name="gatewayID">Gateway's ID</param>
        /// <param name="gatewayKey">Gateway's key</param>
        public AnalyticsClient(APIClientInfo apiClientInfo, int gatewayID, string gatewayKey, string userAgent)
        {
            this.cookie = new CookieContainer();
            this.API_DEST = apiClientInfo;

            // Works like the user login constructor but authenticates with the gateway ID and key.
            // Network or XML errors from the request propagate as they are and do not become an
            // AuthenticationException.
            if (!GatewayLogin(gatewayID, gatewayKey, userAgent))
            {
                throw new AuthenticationException("login failed");
            }
        }
        #endregion

        #region Login/Logout

        ///<summary>
        /// Login method for AnalyticsClient
        /// </summary>
        /// <param name="username">User's credentials</param>
        /// <param name="password">User's credentials</param>   
        private bool Login(string username, string password, string userAgent)
        {
            bool result = false;
            // Login does not call GetError, so any reply whose /result/login text is not exactly
            // 'success', an error document included, yields false.
            XmlDocument doc = GetXmlDoc(
                string.Format(LOGIN_URL, Uri.EscapeDataString(username),
                Uri.EscapeDataString(password), Uri.EscapeDataString(userAgent)));

            XmlNode response = doc.SelectSingleNode("/result/login/text()");
            // Only a plain text node is accepted; a 'success' wrapped in CDATA gives false.
            if (response != null && response is XmlText)
                result = ((XmlText)response).Value == "success";

            return result;
        }
        ///<summary>
        /// Gateway login method for AnalyticsClient
        /// </summary>
        /// <param name="gatewayID">Gateway's ID</param>
        /// <param name="gatewayKey">Gateway's Key</param>
        private bool GatewayLogin(int gatewayID, string gatewayKey, string userAgent)
        {
            bool result = false;
            XmlDocument doc = GetXmlDoc(
                string.Format(GATEWAY_LOGIN_URL, gatewayID, Uri.EscapeDataString(gatewayKey),
                Uri.EscapeDataString(userAgent)));

            XmlNode response = doc.SelectSingleNode("/result/login/text()");
            if (response != null && response is XmlText)
            {
                // For a text node, XmlNode.Value is the same string as XmlText.Value, so this
                // check matches Login's.
                result = response.Value == "success";
            }

            return result;
        }
        ///<summary>
        /// Logout method for AnalyticsClient
        /// </summary>
        private bool Logout()
        {
            bool result = false;
            XmlDocument doc = GetXmlDoc(LOGOUT_URL);
            // Reads the reply at /logout/text(), meaning a root element named 'logout'; any other
            // shape or text returns false.
            XmlNode response = doc.SelectSingleNode("/logout/text()");
            if (response != null && response is XmlText)
                result = ((XmlText)response).Value == "success";

            return result;
        }
        #endregion

        #region Public Methods
        #region Gateway Related Methods
        /// <summary>
        /// Serialize a new gateway - not assigned to gateway
        /// </summary>
        /// <param name="gatewayName">Gateway name</param>
        public int Serialize(string gatewayName)
        {
            int result = 0;

            // GetError throws before the ID is read, so a reported server error never comes back
            // as 0.
            XmlDocument doc = GetXmlDoc(string.Format(SERIALIZE_NEW_URL, Uri.EscapeDataString(gatewayName)));
            AnalyticsException e = GetError(doc);
            if (e != null)
            {
                throw e;
            }
            else
            {
                XmlNode response = doc.SelectSingleNode("/result/gateway/gwID/text()");
                if (response != null)
                {
                    // Returns 0 only when the reply has no gwID text or CDATA node.
                    if (response is XmlText || response is XmlCDataSection)
                        result = int.Parse(response.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Serialize an existing gateway 
        /// </summary>
        /// <param name="gatewayID">Gateway ID</param>
        public void Reserialize(int gatewayID)
        {
            // Only the presence of an error element matters; the rest of the reply is ignored.
            XmlDocument doc = GetXmlDoc(string.Format(SERIALIZE_OLD_URL, gatewayID));
            AnalyticsException e = GetError(doc);
            if (e != null)
            {
                throw e;
            }
        }

        /// <summary>
        /// Unserialize an existing gateway
        /// </summary>
        /// <param name="gatewayID">Gateway ID</param>
        public void Unserialize(int gatewayID)
        {
            // As with Reserialize and Decommission, success means the reply has no error element.
            XmlDocument doc = GetXmlDoc(string.Format(UNSERIALIZE_URL, gatewayID));
            AnalyticsException e = GetError(doc);
            if (e != null)
            {
                throw e;
            }
        }

        /// <summary>
        /// Commission an existing gateway
        /// </summary>
        /// <param name="gatewayID">Gateway ID</param>
        /// <param name="projectID">Project ID</param>
        public string Commission(int gatewayID, int projectID)
        {
            XmlDocument doc = GetXmlDoc(string.Format(COMMISSION_URL, gatewayID, projectID));
            AnalyticsException e = GetError(doc);
            if (e != null)
            {
                throw e;
            }
            string gwKey = null;
            // Returns the gwKey value from the reply, or null when the reply has no gwKey text or
            // CDATA node.
            XmlNode response = doc.SelectSingleNode("/result/commission/gwKey/text()");
            if (response != null)
            {
                if (response is XmlText || response is XmlCDataSection)
                    gwKey = response.Value;
            }
            return gwKey;
        }
        /// <summary>
        /// Decommission an existing gateway
        /// </summary>
        /// <param name="gatewayID">Gateway ID</param>
        public void Decommission(int gatewayID)
        {
            XmlDocument doc = GetXmlDoc(string.Format(DECOMMISSION_URL, gatewayID));
            AnalyticsException e = GetError(doc);
            if (e != null)
            {
                throw e;
            }
        }

        #endregion

        #region Data Listing Methods

        /// <summary>
        /// Lists all projects
        /// </summary>
        /// <returns>List of projects</returns>
        public List<Project> ListProjects()
        {
            List<Project> result = new List<Project>();
            // No GetError check is made here: an error document has no project elements, so the
            // caller gets an empty list and no exception.
            XmlDocument doc = GetXmlDoc(LIST_PROJECT_URL);
            // The XPath is absolute, so it starts from the document root even though it runs on
            // DocumentElement.
            foreach (XmlElement ProjectXML in doc.DocumentElement.SelectNodes("/result/projects/project"))
            {
                bool success = true;
                XmlNode ele = null;

                int id = 0;
                ele = ProjectXML.SelectSingleNode("projectID/text()");
                // projectID is accepted only as a plain text node; CDATA or a non-integer marks
                // the project to be skipped.
                if (ele != null && ele is XmlText) success &= int.TryParse(ele.Value, out id);
                else success = false;

                string name = null;
                ele = ProjectXML.SelectSingleNode("name/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    name = ele.Value;
                else success = false;

                // Projects with a missing ID or name are dropped silently, so the list can be
                // shorter than the reply.
                if (success)
                {
                    result.Add(new Project(id, name));
                }
            }
            return result;
        }

        /// <summary>
        /// List all gateways within specified project
        /// </summary>
        /// <param name="projectID">Project ID</param>
        /// <returns>List of gateways</returns>
        public List<Gateway> ListGateways(int projectID)
        {
            XmlDocument doc = GetXmlDoc(string.Format(LIST_GATEWAY_URL, projectID));
            // A server error is thrown before any gateway is parsed.
            AnalyticsException e = GetError(doc);
            if (e != null)
            {
                throw e;
            }

            List<Gateway> result = new List<Gateway>();
            foreach (XmlElement ele in doc.DocumentElement.SelectNodes("/result/gateways/gateway"))
            {
                int gwID = 0;
                string gwName = null;
                bool serialized = false;
                XPathNavigator nav = ele.CreateNavigator();
                // Each MoveToChild is followed by MoveToParent, so gwID, name and serialized are
                // found by name in any order. A gateway missing any one of them is skipped.
                if (nav.MoveToChild("gwID", string.Empty))
                {
                    // ValueAsInt throws for a non-integer gwID, which ends the whole listing; it
                    // does not skip just that gateway.
                    gwID = nav.ValueAsInt;
                    nav.MoveToParent();
                    if (nav.MoveToChild("name", string.Empty))
                    {
                        gwName = nav.Value;
                        nav.MoveToParent();
                        if (nav.MoveToChild("serialized", string.Empty))
                        {
                            // ValueAsBoolean follows xs:boolean, so 'true', 'false', '1' and '0'
                            // are accepted and other text throws.
                            serialized = nav.ValueAsBoolean;
                            // The projectID argument is stored on each gateway; it is not a value
                            // read from the reply.
                            result.Add(new Gateway(gwID, gwName, serialized, projectID));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// List all jobs within specified project
        /// </summary>
        /// <param name="projectID">Project ID</param>
        /// <returns>List of jobs</returns>
        public List<Job> ListJobs(int projectID)
        {
            List<Job> result = new List<Job>();
            string url = string.Format(LIST_JOB_URL, projectID);

            XmlDocument doc = GetXmlDoc(url);
            // No GetError check is made here. Each job is parsed field by field into a success
            // flag, so any bad field drops only that job.
            foreach (XmlElement jobXML in doc.DocumentElement.SelectNodes("/result/jobs/job"))
            {
                bool success = true;
                XmlNode ele = null;
                int gwID = 0;
                int jobID = 0;
                int jalvirenJobID = 0;
                int archived = 0;
                string name = null;
                string address = null;
                string contactPerson = null;
                string contactPhone = null;
                DateTime? created = null;
                DateTime? lastModified = null;

                ele = jobXML.SelectSingleNode("gwID/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    success &= int.TryParse(ele.Value, out gwID);
                else success = false;

                ele = jobXML.SelectSingleNode("jobID/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    success &= int.TryParse(ele.Value, out jobID);
                else success = false;

                // JalviRenJobID is optional and stays 0 when absent, but if present it must parse as an
                // integer or the job is skipped.
                ele = jobXML.SelectSingleNode("JalviRenJobID/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    success &= int.TryParse(ele.Value, out jalvirenJobID);

                // name, address, contactPerson and contactPhone must each be present as text or
                // CDATA. An empty element such as <address/> has no text node, so it also drops
                // the job.
                ele = jobXML.SelectSingleNode("name/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                {
                    name = ele.Value;
                    success &= name != null;
                }
                else success = false;

                ele = jobXML.SelectSingleNode("address/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                {
                    address = ele.Value;
                    success &= address != null;
                }
                else success = false;

                ele = jobXML.SelectSingleNode("contactPerson/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                {
                    contactPerson = ele.Value;
                    success &= contactPerson != null;
                }
                else success = false;

                ele = jobXML.SelectSingleNode("contactPhone/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                {
                    contactPhone = ele.Value;
                    success &= contactPhone != null;
                }
                else success = false;

                ele = jobXML.SelectSingleNode("created/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                {
                    DateTime parsed;
                    // created is assigned only while success is still true, so a job already
                    // failing keeps null here. The .Value calls below run only when success holds,
                    // and that guarantees both dates were set.
                    success &= DateTime.TryParse(ele.Value, out parsed);
                    if (success) created = parsed;
                }
                else success = false;

                ele = jobXML.SelectSingleNode("lastModified/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                {
                    DateTime parsed;
                    success &= DateTime.TryParse(ele.Value, out parsed);
                    if (success) lastModified = parsed;
                }
                else success = false;

                ele = jobXML.SelectSingleNode("archived/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    success &= int.TryParse(ele.Value, out archived) && (archived == 0 || archived == 1);
                else archived = 0;

                if (success)
                {
                    // archived != 0 turns the 0/1 flag into the bool that Job takes.
                    Job job = new Job(jobID, gwID, jalvirenJobID, name, address, contactPerson, contactPhone,
                        created.Value, lastModified.Value, archived != 0);
                    result.Add(job);
                }
            }

            return result;
        }

        /// <summary>
        /// List all nodes within specified job
        /// </summary>
        /// <param name="jobID">Job ID</param>
        /// <returns>List of nodes</returns>
        public List<Node> ListNodes(int jobID)
        {
            List<Node> result = new List<Node>();
            string url = string.Format(LIST_NODE_URL, jobID);
            string xml = GetXmlDoc(url).OuterXml;
            // Reads the node list with a forward-only reader, which needs each node's children in
            // the order nodeID, phyID, name, created, modified.
            XmlReader reader = GetXmlReader(url);
            // ReadToFollowing matches any element named 'node', at any depth of the reply.
            while (reader.ReadToFollowing("node"))
            {
                uint phyID = 0;
                string name = null;
                reader.ReadToDescendant("nodeID");
                // The Parse calls throw on missing or malformed values, so one bad node ends the
                // listing with an exception; it is not skipped.
                int nodeID = int.Parse(reader.ReadString());
                reader.ReadToNextSibling("phyID");
                phyID = uint.Parse(reader.ReadString());
                reader.ReadToNextSibling("name");
                name = reader.ReadString();
                reader.ReadToNextSibling("created");
                DateTime created = DateTime.Parse(reader.ReadString());
                reader.ReadToNextSibling("modified");
                DateTime modified = DateTime.Parse(reader.ReadString());
                Node node = new Node(nodeID, phyID, name, created, modified);
                result.Add(node);
            }
            // Closing the reader also closes the response stream, because GetXmlReader sets
            // CloseInput.
            reader.Close();
            return result;
        }

        /// <summary>
        /// List all sensors within specified node
        /// </summary>
        /// <param name="node">Node object</param>
        /// <returns>List of sensors</returns>
        public List<Sensor> ListSensors(Node node)
        {
            XmlDocument doc = GetXmlDoc(string.Format(LIST_SENSOR_URL, node.NodeID));
            AnalyticsException e = GetError(doc);
            if (e != null)
            {
                throw e;
            }
            List<Sensor> result = new List<Sensor>();
            foreach (XmlElement sensorXML in doc.DocumentElement.SelectNodes("/result/sensors/sensor"))
            {
                int sensorID = 0;
                byte inputNum = 0;
                string sensorName = string.Empty;
                int sensorTypeID = 0;
                string sensorTypeName = null;
                bool valid = true;
                byte type = 0;
                int workstationID = 0;
                string comments = string.Empty;
                int? tempCompSensorID = null;
                long offset = 0;
                double custom1 = 0;
                double custom2 = 0;
                double custom3 = 0;
                DateTime created = new DateTime();
                DateTime modified = new DateTime();


                // Unlike ListJobs, these fields use Parse, so a number or date that is present but
                // malformed throws. Only a missing field sets valid to false and skips the sensor.
                XmlNode ele = sensorXML.SelectSingleNode("sensorID/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    sensorID = int.Parse(ele.Value);
                else valid = false;

                ele = sensorXML.SelectSingleNode("input/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    inputNum = (byte)(int.Parse(ele.Value) - 1);
                else valid = false;

                ele = sensorXML.SelectSingleNode("name/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    sensorName = ele.Value;
                else valid = false;

                ele = sensorXML.SelectSingleNode("sensorTypeID/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    sensorTypeID = int.Parse(ele.Value);
                else valid = false;

                ele = sensorXML.SelectSingleNode("sensorTypeName/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    sensorTypeName = ele.Value;
                else valid = false;

                ele = sensorXML.SelectSingleNode("type/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    type = byte.Parse(ele.Value);
                else valid = false;

                ele = sensorXML.SelectSingleNode("wsID/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    workstationID = int.Parse(ele.Value);
                else valid = false;

                // comments must exist as text or CDATA; an empty comments element has no text node
                // and skips the sensor.
                ele = sensorXML.SelectSingleNode("comments/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    comments = ele.Value;
                else valid = false;

                // tempCompSensorID is optional and stays null when absent or when it is not text
                // or CDATA.
                ele = sensorXML.SelectSingleNode("tempCompSensorID/text()");
                if (ele != null)
                {
                    if (ele is XmlText || ele is XmlCDataSection)
                        tempCompSensorID = int.Parse(ele.Value);
                }

                ele = sensorXML.SelectSingleNode("offset/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    offset = long.Parse(ele.Value);
                else valid = false;

                ele = sensorXML.SelectSingleNode("custom1/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    custom1 = double.Parse(ele.Value);
                else valid = false;

                ele = sensorXML.SelectSingleNode("custom2/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    custom2 = double.Parse(ele.Value);
                else valid = false;

                ele = sensorXML.SelectSingleNode("custom3/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    custom3 = double.Parse(ele.Value);
                else valid = false;

                ele = sensorXML.SelectSingleNode("created/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    created = DateTime.Parse(ele.Value);
                else valid = false;

                ele = sensorXML.SelectSingleNode("modified/text()");
                if (ele != null && (ele is XmlText || ele is XmlCDataSection))
                    modified = DateTime.Parse(ele.Value);
                else valid = false;

                if (valid)
                {
                    Sensor sensor = new Sensor(sensorID, sensorName, inputNum, sensorTypeID, sensorTypeName, type,
                        workstationID, comments, tempCompSensorID, offset, custom1, custom2, custom3, created, modified);
                    result.Add(sensor);
                }
            }
            return result;
        }

        /// <summary>
        /// List all sensor readings from the database within the specified timeframe.
        /// </summary>
        /// <param name="sensor">Sensor object</param>
        /// <param name="start">Earliest reading to return</param>
        /// <param name="end">Latest reading to return</param>
        /// <returns>A list of Reading objects ordered by time (easiest to display in a graph)</returns>
        public List<Reading> ListSensorData(Sensor sensor, DateTimeOffset start, DateTimeOffset end)
        {
            // Both bounds are converted to UTC before formatting, so callers may pass offsets in
            // any zone. The date part and time part of each bound come from the same UtcDateTime.
            XmlReader reader = GetXmlReader(string.Format(LIST_SENSOR_DATA_URL, sensor.SensorID, start.UtcDateTime, end.UtcDateTime));

            List<Reading> result = new List<Reading>();
            while (reader.ReadToFollowing("reading"))
            {
                Reading reading = ExtractReading(reader);
                // ExtractReading returns null for readings whose fields fail to parse, and these
                // are left out.
                if (reading != null)
                    result.Add(reading);
            }
            reader.Close();
            // Sort reading from earliest to latest
            result.Sort((r1, r2) => r1.Timestamp.CompareTo(r2.Timestamp));
            return result;
        }
        /// <summary>
        /// Returns most recent reading before the given date/time.
        /// </summary>
        /// <param name="sensor">Sensor object</param>
        /// <param name="before">DateTime to query before</param>
        /// <returns>A Reading object</returns>
        public Reading LastReading(Sensor sensor, DateTimeOffset before)
        {
            // Only the first reading element in the reply is used. The result is null when there
            // is none or when its fields fail to parse.
            string url = string.Format(LAST_READING_URL, sensor.SensorID, before.UtcDateTime);
            XmlReader reader = GetXmlReader(url);

            Reading result = null;
            if (reader.ReadToFollowing("reading"))
            {
                result = ExtractReading(reader);
            }
            reader.Close();
            return result;
        }
        /// <summary>
        /// List the next reading after the given date/time.
        /// </summary>
        /// <param name="sensor">Sensor object</param>
        /// <param name="after">DateTime to query after</param>
        /// <returns>A Reading object</returns>
        public Reading NextReading(Sensor sensor, DateTimeOffset after)
        {
            // Mirrors LastReading with the query instant as the lower bound; the same null rules
            // apply.
            string url = string.Format(NEXT_READING_URL, sensor.SensorID, after.UtcDateTime);
            XmlReader reader = GetXmlReader(url);

            Reading result = null;
            if (reader.ReadToFollowing("reading"))
            {
                result = ExtractReading(reader);
            }
            reader.Close();
            return result;
        }
        /// <summary>
        /// Reads the children of the current reading element in the fixed order dataID, sensorID,
        /// raw, engUnit, timestamp. Each step runs only if all earlier steps succeeded, and any
        /// missing or unparsable field returns null. The Reading constructor takes timestamp before
        /// engUnit, the reverse of the XML order.
        /// </summary>
        private Reading ExtractReading(XmlReader reader)
        {
            long id = 0;
            int sensorID = 0;
            uint raw = 0;
            DateTime timestamp = new DateTime();
            double engUnit = 0;
            bool success = true;
            Reading result = null;
            // ReadToDescendant must start on the reading element, which is where the caller's
            // ReadToFollowing leaves the reader.
            if (reader.ReadToDescendant("dataID"))
            {
                success = long.TryParse(reader.ReadString(), out id);
            }
            else success = false;
            if (success && reader.ReadToNextSibling("sensorID"))
            {
                success = int.TryParse(reader.ReadString(), out sensorID);
            }
            else success = false;
            if (success && reader.ReadToNextSibling("raw"))
            {
                // raw must fit a uint, so a negative value makes the whole reading fail.
                success = uint.TryParse(reader.ReadString(), out raw);
            }
            else success = false;
            if (success && reader.ReadToNextSibling("engUnit"))
            {
                success = double.TryParse(reader.ReadString(), out engUnit);
            }
            else success = false;
            if (success && reader.ReadToNextSibling("timestamp"))
            {
                success = DateTime.TryParse(reader.ReadString(), out timestamp);
            }
            else success = false;

            if (success)
            {
                result = new Reading(id, sensorID, raw, timestamp, engUnit);
            }

            return result;
        }
        #endregion

        #region Synchronization
        /// <summary>
        /// Synchronizes the local schema of the gateway with the server.  The server does not make any changes to the database
        /// with this method.
        /// </summary>
        /// <param name="schema">An instance of a Schema object that represents the gateway's local version.</param>
        /// <returns>An XmlDocument explaining any discrepancies</returns>
        /// <seealso cref="Schema"/>
        public XmlDocument SyncSchema(Schema schema)
        {
            string url = SYNC_SCHEMA_URL;
            // Posts the schema's XML uncompressed (compress is false) and parses the reply like a
            // GET reply.
            XmlDocument doc = GetXmlDoc(url, schema.ToXml(), false);
            AnalyticsException e = GetError(doc);
            if (e != null)
            {
                throw e;
            }

            // A reply without /schema/gateway gives null here, and null is passed on as it is.
            XmlElement serverSchemaVersion = (XmlElement)doc.SelectSingleNode("/schema/gateway");
            // Updates the local schema's gateway in place from the server's element; the whole
            // reply is still returned to the caller.
            schema.Gateway.UpdateFromXML(serverSchemaVersion);
            return doc;
        }

        /// <summary>
        /// Uploads readings to the server
        /// </summary>
        /// <typeparam name="T">Reading type</typeparam>
        /// <param name="data">Implementation of IEnumerator which will provide elements of type T</param>
        /// <param name="timestampKind">Kind of DateTime instance used for timestamps</param>
        public void UploadData<T>(IEnumerator<T> data, DateTimeKind timestampKind, int attempt) where T : IReading
        {
            string url = UPLOAD_DATA_URL;
            // The attempt number is appended as a plain integer: attempt 2 adds '&attempt=2'.
            url += "&attempt=" + attempt;
            
            HttpWebRequest req = GetReq(url);

            // The body is gzip-compressed CSV, and the Content-Encoding header declares that
            // compression to the server.
            req.Headers.Add(HttpRequestHeader.ContentEncoding, "gzip");
            req.ContentType = "text/csv";
            req.Method = WebRequestMethods.Http.Post;
            // With write buffering off and chunked transfer on, rows stream out as the enumerator
            // yields them, and no content length is needed up front.
            req.AllowWriteStreamBuffering = false;
            req.SendChunked = true;
            // 5 * 60 * 1000 ms = 300000 ms; HttpWebRequest applies this timeout to getting the
            // request stream and the response.
            req.Timeout = 5 * 60 * 1000; // 5 minutes.

            // The first MoveNext runs before the request stream is opened. Its result, true while
            // an item is available, drives the loops below, so an empty enumerator still posts a
            // request with no rows.
            bool noMoreOnStream = data.MoveNext();

            Stream httpStream = req.GetRequestStream();
            using (GZipStream gzipStream = new GZipStream(httpStream, CompressionMode.Compress))
            using (StreamWriter writer = new StreamWriter(gzipStream))
            {
                // Local timestamps are converted to UTC before writing; Utc and Unspecified
                // timestamps are written unchanged.
                if (timestampKind == DateTimeKind.Local)
                    while (noMoreOnStream)
                    {
                        // Each row is sensorID,timestamp,raw with up to four fraction digits. For
                        // example, sensor 7, raw 1024 and a time of 13:05:07.250 give '7,' then
                        // the date, then ' 13:05:07.25,1024'.
                        writer.WriteLine("{0},{1:yyyy-MM-dd HH:mm:ss.FFFF},{2}", data.Current.SensorID, data.Current.Timestamp.ToUniversalTime(), data.Current.Raw);
                        noMoreOnStream = data.MoveNext();
                    }
                else
                    while (noMoreOnStream)
                    {
                        writer.WriteLine("{0},{1:yyyy-MM-dd HH:mm:ss.FFFF},{2}", data.Current.SensorID, data.Current.Timestamp, data.Current.Raw);
                        noMoreOnStream = data.MoveNext();
                    }
            }
            // The using blocks have already flushed and closed the writer and gzip stream, writing
            // the gzip trailer. The body must be complete before GetResponse is called.
            httpStream.Close();
            using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
            {
                XmlDocument doc = ResponseToXml(res);
                res.Close();
                // An error element in the reply is thrown after the upload; a reply without one
                // counts as success.
                AnalyticsException e = GetError(doc);
                if (e != null)
                {
                    throw e;
                }
            }
        }
        #endregion
        #endregion

        #region Private Methods
        /// <summary>
        /// Extract error from a response document
        /// </summary>
        /// <param name="doc">Document containing an error</param>
        /// <returns>An exception describing the error, or null if there is no error</returns>
        private static AnalyticsException GetError(XmlDocument doc)
        {
            // Returns null whenever the message is null or empty, because BuildException builds
            // only for a non-empty message. So no error element, or an empty one, means success to
            // every caller.
            ErrorCodes errno = ErrorCodes.UnknownError;
            string msg = GetError(doc, out errno);
            return ExceptionFactory.BuildException(errno, msg);
        }
        /// <summary>
        /// Extract error from a response document
        /// </summary>
        /// <param name="doc">Document containing an error</param>
        /// <param name="errorCode">The error code reported by the server</param>
        /// <returns>A string indicating the error.</returns>
        private static string GetError(XmlDocument doc, out ErrorCodes errorCode)
        {
            if (doc == null) throw new ArgumentNullException("doc");
            string errorMessage = null;
            errorCode = ErrorCodes.UnknownError;

            // Matches an error element directly under the root whatever the root is named, for
            // example both /result/error and /schema/error.
            XmlElement element = (XmlElement)doc.SelectSingleNode("/*/error");
            if (element != null)
            {
                errorMessage = element.InnerText;
                // A missing or non-numeric id attribute leaves the code as UnknownError. A numeric
                // id is cast to ErrorCodes even when no member has that value.
                XmlAttribute attr = (XmlAttribute)element.Attributes.GetNamedItem("id");
                if (attr != null)
                {
                    int code = 0;
                    if (int.TryParse(attr.Value, out code))
                    {
                        try
                        {
                            errorCode = (ErrorCodes)code;
                        }
                        catch (InvalidCastException)
                        {
                            // Keep UnknownError as the default when the code can't be used.
                        }
                    }
                }
            }
            return errorMessage;
        }

        /// <summary>
        /// Make a GET-request to an URL
        /// </summary>
        /// <param name="url">URL to make request against</param>
        /// <returns>A pull-reader</returns>
        private XmlReader GetXmlReader(string url)
        {
            // Returns a reader over the live response. The caller must Close it, which also closes
            // the response stream because of CloseInput. The reply is not checked for an error
            // element.
            HttpWebResponse res = GetRes(url);

            XmlReaderSettings xml_settings = new XmlReaderSettings();
            xml_settings.CloseInput = true;
            return XmlReader.Create(res.GetResponseStream(), xml_settings);
        }
        /// <summary>
        /// Make a POST-request to an URL, with an XML document as post body.
        /// </summary>
        /// <param name="url">URL to make request against</param>
        /// <param name="postBodyXML">Post body</param>
        /// <returns>HTTP response from remote server, parsed as an XmlDocument</returns>
        private XmlDocument GetXmlDoc(string url, XmlDocument postBodyXML, bool compress)
        {
            // POST variant used by SyncSchema; the reply is parsed the same way as a GET reply.
            return ResponseToXml(GetRes(url, postBodyXML, compress));
        }
        /// <summary>
        /// Make a GET-request to an URL, returning the response as an XmlDocument.
        /// </summary>
        /// <param name="url">URL to make request against</param>
        /// <returns>HTTP response from remote server, parsed as an XmlDocument</returns>
        private XmlDocument GetXmlDoc(string url)
        {
            return ResponseToXml(GetRes(url));
        }
        /// <summary>
        /// Parses response as XmlDocument
        /// </summary>
        /// <param name="res">HttpWebResponse from the remote server</param>
        /// <returns>HTTP response parsed as an XmlDocument</returns>
        private static XmlDocument ResponseToXml(HttpWebResponse res)
        {
            XmlDocument result = new XmlDocument();
            // With a null resolver, the parser does not fetch external DTDs or entities named in
            // the reply.
            result.XmlResolver = null;
            using (Stream stream = res.GetResponseStream())
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                result.Load(reader);
            }
            // The response is closed before returning, so the caller gets only the parsed
            // document.
            res.Close();
            return result;
        }
        /// <summary>
        /// Make a post-request to an URL, with an XML document as post body
        /// </summary>
        /// <param name="url">URL to make request against</param>
        /// <param name="postBodyXML">Post body</param>
        /// <returns>HTTP response from remote server.</returns>
        private HttpWebResponse GetRes(string url, XmlDocument postBodyXML, bool compress)
        {
            HttpWebRequest req = GetReq(url);
            req.Method = "POST";
            req.ContentType = "text/xml";
            // Content-Encoding is set only when compressing, to match the GZipStream wrapping
            // below.
            if (compress)
            {
                req.Headers.Add(HttpRequestHeader.ContentEncoding, "gzip");
            }
            req.SendChunked = true;

            Stream underlyingStream = null;
            Stream stream = null;

            if (compress)
            {
                underlyingStream = req.GetRequestStream();
                // underlyingStream is kept so the request stream itself can be closed after the
                // gzip wrapper.
                stream = new GZipStream(underlyingStream, CompressionMode.Compress);
            }
            else
            {
                stream = req.GetRequestStream();
            }

            using (XmlWriter writer = new XmlTextWriter(stream, Encoding.UTF8))
            {
                // WriteContentTo writes the document's child nodes, so any declaration node and
                // the root element go into the body.
                postBodyXML.WriteContentTo(writer);
                writer.Close();
            }
            // The body must be fully written and closed before GetResponse. With gzip, the
            // wrapper's close writes the trailer first, and then the request stream is closed.
            stream.Close();
            if (underlyingStream != null)
            {
                underlyingStream.Close();
            }

            return (HttpWebResponse)req.GetResponse();
        }
        /// <summary>
        /// Make a get-request to an URL
        /// </summary>
        /// <param name="url">URL to make request against</param>
        /// <returns>HTTP response from remote server.</returns>
        private HttpWebResponse GetRes(string url)
        {
            // GetResponse throws WebException for HTTP error statuses, so GetError only ever sees
            // error documents that arrive with a success status.
            return (HttpWebResponse)GetReq(url).GetResponse();
        }
        /// <summary>
        /// Get HttpWebRequest to an URL, with cookie set as per the cookie container
        /// </summary>
        /// <param name="url">URL to make request against</param>
        /// <returns>HTTP request, to be filled out and sent.</returns>
        private HttpWebRequest GetReq(string url)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            // Sharing the instance's container means cookies set by any reply are sent on all
            // later requests from this client.
            req.CookieContainer = cookie;
            return req;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Ensure that the session is cut off when the client is disposed;
            // this is a best-approximation of logging out.
            try
            {
                // Logout's true/false result is ignored, and its exceptions are traced instead of
                // thrown. Calling Dispose twice sends two logout requests.
                Logout();
            }
            catch (Exception ex)
            {
                Trace.TraceError("AnalyticsClient.Dispose() Failed to logout: " + ex.Message);
            }
        }

        #endregion
    }
}

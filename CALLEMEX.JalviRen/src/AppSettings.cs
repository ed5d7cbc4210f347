/*
 * Stores named application settings as text rows in the database Settings table and exposes each
 * one as a typed static property. Every read goes through an in-memory name-to-value dictionary
 * that is loaded from the table on first use. Every write updates the table first and then the
 * dictionary, both under one lock. A getter whose key is missing writes its default back, so the
 * row exists from then on. Each property converts between its type and the stored string, and a
 * few setters also push the new value into a running engine or raise ActiveJobChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALLEMEX.JalviRen.UI.Forms;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Monitors;
using System.Xml;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.Data
{
    /// <summary>
    /// All state lives in the shared cache and the database, so every caller in the process sees
    /// the same values.
    /// </summary>
    static class AppSettings
    {
        #region NonConfigurable settings
        /// <summary>
        /// Fixed early fallback times for the two date settings; on first read they are written to
        /// the table as DateTime.ToString() text.
        /// </summary>
        private static readonly DateTime DEFAULT_GATEWAY_MODIFIED = new DateTime(2000, 1, 1);
        private static readonly DateTime DEFAULT_SCHEDULED_EXPORT_LAST = new DateTime(2000, 1, 1);
        /// <summary>
        /// Zero window, which TimeSpan.ToString() stores as "00:00:00".
        /// </summary>
        private static readonly TimeSpan DEFAULT_SCHEDULED_EXPORT_DELETE_WIN = TimeSpan.Zero;
        private static readonly Version DEFAULT_DB_VERSION = new Version(1, 0, 0, 0); // do not change unless you know what you are doing!
        /// <summary>
        /// Lower bound checked by the ScheduledExportFrequency setter; zero itself is accepted and
        /// only negative spans throw.
        /// </summary>
        private static readonly TimeSpan MIN_SCHEDULED_EXPORT_FREQUENCY = TimeSpan.FromSeconds(0);
        #endregion

        #region Setting variable names
        //NonConfigurable
        private const string SN_GATEWAY_ID = "GatewayID";
        private const string SN_GATEWAY_NAME = "GatewayName";
        private const string SN_GATEWAY_MODIFIED = "GatewayModified";
        private const string SN_CHECK_ALARMS = "CheckAlarms";
        private const string SN_SCHEDULED_EXPORT_ENABLED = "ScheduledExportEnabled";
        private const string SN_SCHEDULED_EXPORT_LAST = "ScheduledExportLast";
        private const string SN_SCHEDULED_EXPORT_FREQUENCY = "ScheduledExportFrequency";
        private const string SN_SCHEDULED_EXPORT_DELETE = "ScheduledExportDelete";
        private const string SN_SCHEDULED_EXPORT_DELETE_WIN = "ScheduledExportDeleteWin";
        private const string SN_CONVERTED_UNCONVERTED = "ConvertedUnconverted";
        private const string SN_USE_DIALUP = "UseDialup";
        private const string SN_ACTIVE_JOB_ID = "ActiveJobID";
        private const string SN_NEXT_JOB_ID = "NextJobID";
        private const string SN_SHOW_ALARMS_TAB = "ShowAlarmsTab";
        private const string SN_REPORT_OHMS = "ReportOhms";
        private const string SN_UPDATED_SCHEDULED_EXPORT = "UpdatedScheduledExport";

        /// <summary>
        /// The SMTP user and password share this single SMTPCredentials row, stored as
        /// "user:password".
        /// </summary>
        private const string SN_SMTP_SERVER = "SMTPServer";
        private const string SN_SMTP_CREDENTIALS = "SMTPCredentials";
        private const string SN_EMAIL_FROM_ADDRESS = "EmailFromAddress";

        private const string SN_LIVE_AUTOUPDATES_ENABLED = "LiveAutoupdatesEnabled";

        //Configurable
        private const string SN_GATEWAY_KEY = "GatewayKey";
        private const string SN_ANALYTICS_PROJECT_ID = "AnalyticsProjectID";
        private const string SN_ANALYTICS_PROJECT_NAME = "AnalyticsProjectName";
        private const string SN_AUTONOMOUS_TIMER = "AutonomousTimer";

        //UI
        private const string SN_CHECK_FOR_UPDATES_ON_START = "CheckForUpdatesOnStart";
        private const string SN_TOUCH_UI = "TouchUI";
        private const string SN_MINIMIZE_TO_TRAY = "MinimizeToTray";
        private const string SN_LAUNCH_ON_START = "LaunchOnStart";
        /// <summary>
        /// The only setting name visible outside this class; the value stored under it is Version
        /// text.
        /// </summary>
        internal const string SN_DB_VERSION = "DBVersion";
        private const string SN_PREVENT_SLEEP = "PreventSleep";
        private const string SN_SHOW_TIME_GRAPH = "ShowTimeGraph";
        private const string SN_SENSOR_VIEW = "SensorView";
        private const string SN_SHOW_SHUTDOWN_BUTTON = "ShowShutdownButton";

        private const string SN_ENABLE_ICMP_PING = "EnableIcmpPing";

        private const string SN_DEL_OLD_RDGS = "DelOldRdgs";

        private const string SN_APISERVER_NAME = "APIServerName";
        #endregion

        #region Default values
        private const bool DEFAULT_CHECK_ALARMS = true;
        private const int DEFAULT_GATEWAY_ID = 0;
        private const string DEFAULT_GATEWAY_NAME = "Gateway";
        private const bool DEFAULT_SCHEDULED_EXPORT_ENABLED = false;
        /// <summary>
        /// Seconds, the unit the frequency is stored in: 3600 reads back as a one-hour TimeSpan.
        /// </summary>
        private const double DEFAULT_SCHEDULED_EXPORT_FREQUENCY = 3600;
        private const bool DEFAULT_SCHEDULED_EXPORT_DELETE = false;

        private const int DEFAULT_ACTIVE_JOB_ID = 0;
        /// <summary>
        /// Job IDs start at 1; the NextJobID setter rejects zero and below.
        /// </summary>
        private const int DEFAULT_NEXT_JOB_ID = 1;

        private const bool DEFAULT_CONVERTED_UNCONVERTED = false;

        private const bool DEFAULT_USE_DIALUP = false;

        private const bool DEFAULT_SHOW_ALARMS_TAB = false;
        private const bool DEFAULT_REPORT_OHMS = true;

        private const bool DEFAULT_UPDATED_SCHEDULED_EXPORT = false;

        /// <summary>
        /// While the stored text is empty, SMTPServer returns null.
        /// </summary>
        private const string DEFAULT_SMTP_SERVER = "";
        /// <summary>
        /// Empty credentials make both SMTPUser and SMTPPassword return null.
        /// </summary>
        private const string DEFAULT_SMTP_CREDENTIALS = "";
        private const string DEFAULT_EMAIL_FROM_ADDRESS = "";

        private const bool DEFAULT_LIVE_AUTOUPDATES_ENABLED = false;

        private const string DEFAULT_GATEWAY_KEY = "";
        private const int DEFAULT_ANALYTICS_PROJECT_ID = 0;
        private const string DEFAULT_ANALYTICS_PROJECT_NAME = "";
        private const UInt32 DEFAULT_AUTONOMOUS_TIMER = 0;

        private const bool DEFAULT_TOUCH_UI = false;
        private const bool DEFAULT_MINIMIZE_TO_TRAY = false;
        private const bool DEFAULT_LAUNCH_ON_START = true;
        private const bool DEFAULT_PREVENT_SLEEP = true;
        private const bool DEFAULT_SHOW_TIME_GRAPH = true;
        /// <summary>
        /// Stored as the enum's integer text ("D" format), not as its name.
        /// </summary>
        private const MainForm.SensorView DEFAULT_SENSOR_VIEW = MainForm.SensorView.List;
        private const bool DEFAULT_SHOW_SHUTDOWN_BUTTON = false;
        private const bool DEFAULT_ENABLE_ICMP_PING = true;
        private const bool DEFAULT_DEL_OLD_RDGS = false;
        #endregion

        #region Cache
        /// <summary>
        /// Null until the first access through Cache; after that it holds every Settings row keyed
        /// by name.
        /// </summary>
        private static Dictionary<string, string> s_cache;
        /// <summary>
        /// Loads the whole Settings table once, on first use, and keeps it for the life of the
        /// process; later changes reach it only through Set. ToDictionary throws if two rows share
        /// a name. Every access in this class happens inside cacheLock, so the load runs only once.
        /// </summary>
        private static Dictionary<string, string> Cache
        {
            get
            {
                if (s_cache == null)
                {
                    using (JalvirenDataContext dataContext = Database.CreateDataContext())
                    {
                        s_cache = dataContext.Settings.ToDictionary(s => s.Name, s => s.Value);
                    }
                }
                return s_cache;
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Handler shape for ActiveJobChanged: it receives the previous job ID and the new one.
        /// </summary>
        public delegate void ActiveJobChangedEventArgs(int oldActiveJobID, int newActiveJobID);
        public static event ActiveJobChangedEventArgs ActiveJobChanged;
        /// <summary>
        /// Invokes the subscribers synchronously, and only if there are any. The ActiveJobID setter
        /// calls this after the new value is saved.
        /// </summary>
        private static void OnActiveJobChanged(int oldActiveJobID, int newActiveJobID)
        {
            if (ActiveJobChanged != null)
            {
                ActiveJobChanged(oldActiveJobID, newActiveJobID);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Guards the cache dictionary and keeps each database write paired with its cache update.
        /// </summary>
        private static object cacheLock = new object();
        /// <summary>
        /// Read with fallback: a missing key makes the default both the result and a new stored
        /// row, so later reads and the database agree. For example, the first read of GatewayName
        /// on an empty table inserts "Gateway" and returns it.
        /// </summary>
        private static string Get(string name, string defaultValue)
        {
            string val = Get(name);
            if (val == null)
            {
                Set(name, defaultValue);
                val = defaultValue;
            }
            return val;
        }

        /// <summary>
        /// Returns the cached text, or null when the name has no row; after the first load it never
        /// touches the database.
        /// </summary>
        private static string Get(string name)
        {
            string val = null;
            lock (cacheLock)
            {
                Cache.TryGetValue(name, out val);
            }
            return val;
        }

        /// <summary>
        /// Upsert: updates the existing row or inserts a new one, submits, then mirrors the value
        /// into the cache. The cache changes only after SubmitChanges succeeds, so a failed write
        /// leaves the old cached value in place. SingleOrDefault throws if the table holds the name
        /// more than once.
        /// </summary>
        private static void Set(string name, string value)
        {
            lock (cacheLock)
            {
                using (JalvirenDataContext dataContext = Database.CreateDataContext())
                {
                    Settings setting = dataContext.Settings.SingleOrDefault(s => s.Name == name);
                    if (setting == null)
                    {
                        setting = new Settings();
                        setting.Name = name;
                        dataContext.Settings.InsertOnSubmit(setting);
                    }
                    setting.Value = value;
                    dataContext.SubmitChanges();
                }
                // The name is added on its first write and overwritten afterwards, so the cache
                // always mirrors the row just saved.
                if (Cache.ContainsKey(name))
                {
                    Cache[name] = value;
                }
                else
                {
                    Cache.Add(name, value);
                }
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Stored as integer text, and int.Parse throws if the row holds anything else. Negative
        /// IDs are refused before anything is written.
        /// </summary>
        public static int GatewayID
        {
            get { return int.Parse(Get(AppSettings.SN_GATEWAY_ID, DEFAULT_GATEWAY_ID.ToString())); }
            set
            {
                if (value < 0) { throw new ApplicationException("GatewayID cannot be negative"); }
                Set(AppSettings.SN_GATEWAY_ID, value.ToString());
            }
        }

        /// <summary>
        /// The default is "Gateway"; a null or empty name is rejected with a NullReferenceException
        /// before anything is stored.
        /// </summary>
        public static string GatewayName
        {
            get { return Get(AppSettings.SN_GATEWAY_NAME, DEFAULT_GATEWAY_NAME); }
            set
            {
                if (String.IsNullOrEmpty(value)) { throw new NullReferenceException("GatewayName cannot be null or empty"); }
                Set(AppSettings.SN_GATEWAY_NAME, value);
            }
        }

        /// <summary>
        /// With a null default, a missing row is written with a null value and null is returned.
        /// </summary>
        public static string APIServerName
        {
            get { return Get(SN_APISERVER_NAME, null); }
            set { Set(SN_APISERVER_NAME, value); }
        }

        /// <summary>
        /// Round-trips through DateTime.ToString() and DateTime.Parse, both in the current
        /// culture's format; text that does not parse throws here.
        /// </summary>
        public static DateTime GatewayModified
        {
            get { return DateTime.Parse(Get(AppSettings.SN_GATEWAY_MODIFIED, DEFAULT_GATEWAY_MODIFIED.ToString())); }
            set { Set(AppSettings.SN_GATEWAY_MODIFIED, value.ToString()); }
        }

        /// <summary>
        /// Unlike GatewayModified, text that does not parse falls back to the default instead of
        /// throwing.
        /// </summary>
        public static DateTime ScheduledExportLast
        {
            get
            {
                DateTime lastExport;
                if (!DateTime.TryParse(Get(AppSettings.SN_SCHEDULED_EXPORT_LAST, DEFAULT_SCHEDULED_EXPORT_LAST.ToString()), out lastExport))
                {
                    lastExport = DEFAULT_SCHEDULED_EXPORT_LAST;
                }
                return lastExport;
            }
            set { Set(AppSettings.SN_SCHEDULED_EXPORT_LAST, value.ToString()); }
        }

        /// <summary>
        /// The setter saves first and then applies the same value to ScheduledSync.Enabled; if
        /// saving throws, the engine is left unchanged.
        /// </summary>
        public static bool ScheduledExportEnabled
        {
            get { return bool.Parse(Get(AppSettings.SN_SCHEDULED_EXPORT_ENABLED, DEFAULT_SCHEDULED_EXPORT_ENABLED.ToString())); }
            set
            {
                Set(AppSettings.SN_SCHEDULED_EXPORT_ENABLED, value.ToString());
                CALLEMEX.JalviRen.Engine.ScheduledSync.Enabled = value;
            }
        }

        /// <summary>
        /// Stored as total seconds: a 90-minute span is saved as "5400" and read back with
        /// TimeSpan.FromSeconds(5400). Negative spans throw, and the saved value is also pushed to
        /// ScheduledSync.Frequency.
        /// </summary>
        public static TimeSpan ScheduledExportFrequency
        {
            get { return TimeSpan.FromSeconds(double.Parse(Get(AppSettings.SN_SCHEDULED_EXPORT_FREQUENCY, DEFAULT_SCHEDULED_EXPORT_FREQUENCY.ToString()))); }
            set
            {
                if (value < MIN_SCHEDULED_EXPORT_FREQUENCY) { throw new ArgumentOutOfRangeException("Export frequency too small"); }
                Set(AppSettings.SN_SCHEDULED_EXPORT_FREQUENCY, value.TotalSeconds.ToString());
                CALLEMEX.JalviRen.Engine.ScheduledSync.Frequency = value;
            }
        }

        public static bool ScheduledExportDelete
        {
            get { return bool.Parse(Get(AppSettings.SN_SCHEDULED_EXPORT_DELETE, DEFAULT_SCHEDULED_EXPORT_DELETE.ToString())); }
            set { Set(AppSettings.SN_SCHEDULED_EXPORT_DELETE, value.ToString()); }
        }

        /// <summary>
        /// Stored in TimeSpan's default text form, for example "01:30:00" for 90 minutes, and
        /// parsed back with TimeSpan.Parse.
        /// </summary>
        public static TimeSpan ScheduledExportDeleteWin
        {
            get { return TimeSpan.Parse(Get(AppSettings.SN_SCHEDULED_EXPORT_DELETE_WIN, DEFAULT_SCHEDULED_EXPORT_DELETE_WIN.ToString())); }
            set { Set(AppSettings.SN_SCHEDULED_EXPORT_DELETE_WIN, value.ToString()); }
        }

        /// <summary>
        /// The setter writes and raises ActiveJobChanged only when the value differs, so setting
        /// the current ID does nothing. Changing 3 to 5 saves "5" and then fires
        /// ActiveJobChanged(3, 5).
        /// </summary>
        public static int ActiveJobID
        {
            get { return int.Parse(Get(AppSettings.SN_ACTIVE_JOB_ID, DEFAULT_ACTIVE_JOB_ID.ToString())); }
            set
            {
                int oldActiveJobID = ActiveJobID;
                if (value != ActiveJobID)
                {
                    Set(AppSettings.SN_ACTIVE_JOB_ID, value.ToString());
                    OnActiveJobChanged(oldActiveJobID, value);
                }
            }
        }

        /// <summary>
        /// The default is 1; zero or negative values throw ArgumentOutOfRangeException before
        /// writing.
        /// </summary>
        public static int NextJobID
        {
            get { return int.Parse(Get(AppSettings.SN_NEXT_JOB_ID, DEFAULT_NEXT_JOB_ID.ToString())); }
            set
            {
                if (value <= 0) { throw new ArgumentOutOfRangeException("value", "must be greater than zero"); }
                Set(AppSettings.SN_NEXT_JOB_ID, value.ToString());
            }
        }

        public static bool UseDialup
        {
            get { return bool.Parse(Get(AppSettings.SN_USE_DIALUP, DEFAULT_USE_DIALUP.ToString())); }
            set { Set(AppSettings.SN_USE_DIALUP, value.ToString()); }
        }

        public static bool ShowAlarmsTab
        {
            get { return bool.Parse(Get(AppSettings.SN_SHOW_ALARMS_TAB, DEFAULT_SHOW_ALARMS_TAB.ToString())); }
            set { Set(AppSettings.SN_SHOW_ALARMS_TAB, value.ToString()); }
        }

        public static bool CheckAlarms
        {
            get { return bool.Parse(Get(AppSettings.SN_CHECK_ALARMS, DEFAULT_CHECK_ALARMS.ToString())); }
            set { Set(AppSettings.SN_CHECK_ALARMS, value.ToString()); }
        }

        /// <summary>
        /// After saving, the setter also copies the flag into MonitoringEngine.config_ReportOhms.
        /// </summary>
        public static bool ReportOhms
        {
            get { return bool.Parse(Get(AppSettings.SN_REPORT_OHMS, DEFAULT_REPORT_OHMS.ToString())); }
            set
            {
                Set(AppSettings.SN_REPORT_OHMS, value.ToString());
                CALLEMEX.JalviRen.Engine.MonitoringEngine.config_ReportOhms = value;
            }
        }

        public static string GatewayKey
        {
            get { return Get(AppSettings.SN_GATEWAY_KEY, DEFAULT_GATEWAY_KEY); }
            set { Set(AppSettings.SN_GATEWAY_KEY, value); }
        }

        public static bool UpdatedScheduledExport
        {
            get { return bool.Parse(Get(AppSettings.SN_UPDATED_SCHEDULED_EXPORT, DEFAULT_UPDATED_SCHEDULED_EXPORT.ToString())); }
            set { Set(AppSettings.SN_UPDATED_SCHEDULED_EXPORT, value.ToString()); }
        }

        /// <summary>
        /// Stored under the ConvertedUnconverted key, whose wording differs from this property's
        /// name.
        /// </summary>
        public static bool ConvertUnconverted
        {
            get { return bool.Parse(Get(AppSettings.SN_CONVERTED_UNCONVERTED, DEFAULT_CONVERTED_UNCONVERTED.ToString())); }
            set { Set(AppSettings.SN_CONVERTED_UNCONVERTED, value.ToString()); }
        }

        /// <summary>
        /// Empty stored text maps to null, and null maps back to empty. Non-empty text goes through
        /// the Uri constructor, which throws on a malformed value.
        /// </summary>
        public static Uri SMTPServer
        {
            get
            {
                Uri result = null;
                string val = Get(AppSettings.SN_SMTP_SERVER, DEFAULT_SMTP_SERVER);
                if (!string.IsNullOrEmpty(val))
                {
                    result = new Uri(val);
                }
                return result;
            }
            set
            {
                string val = string.Empty;
                if (value != null)
                {
                    val = value.ToString();
                }
                Set(SN_SMTP_SERVER, val);
            }
        }

        /// <summary>
        /// Returns the part before the first colon of the shared credentials row: "ann:pw" gives
        /// "ann", and "" gives null.
        /// </summary>
        public static string SMTPUser
        {
            get
            {
                string result = null;
                string val = Get(AppSettings.SN_SMTP_CREDENTIALS, DEFAULT_SMTP_CREDENTIALS);
                if (!string.IsNullOrEmpty(val))
                {
                    result = val.Split(':')[0];
                }
                return result;
            }
            // Keeps any existing password: with "bob:pw" stored, setting "ann" stores "ann:pw".
            // With no colon stored, the new name replaces the whole value. A name containing ":"
            // is refused because it would shift the split.
            set
            {
                if (value.Contains(":")) { throw new ArgumentException("Cannot contain \":\" character"); }
                string newValue;
                string val2 = Get(AppSettings.SN_SMTP_CREDENTIALS, DEFAULT_SMTP_CREDENTIALS);
                if (!string.IsNullOrEmpty(val2))
                {
                    string[] split = val2.Split(':');
                    if (split.Length > 1)
                    {
                        newValue = string.Format("{0}:{1}", value, split[1]);
                    }
                    else
                    {
                        newValue = value;
                    }
                }
                else
                {
                    newValue = value;
                }
                Set(AppSettings.SN_SMTP_CREDENTIALS, newValue);
            }
        }

        /// <summary>
        /// Returns the text after the colon only when the row splits into exactly two parts; "bob"
        /// alone or "a:b:c" gives null.
        /// </summary>
        public static string SMTPPassword
        {
            get
            {
                string result = null;
                string val = Get(AppSettings.SN_SMTP_CREDENTIALS, DEFAULT_SMTP_CREDENTIALS);
                if (!string.IsNullOrEmpty(val))
                {
                    string[] split = val.Split(':');
                    if (split.Length == 2)
                    {
                        result = split[1];
                    }
                }
                return result;
            }
            // Rewrites the row as user:password, so "bob" plus "x" gives "bob:x". With no user
            // stored, a non-empty password throws and an empty one leaves the row empty.
            set
            {
                if (value.Contains(":")) { throw new ArgumentException("Cannot contain \":\" character"); }
                string newValue;
                string val2 = Get(AppSettings.SN_SMTP_CREDENTIALS, DEFAULT_SMTP_CREDENTIALS);
                if (!string.IsNullOrEmpty(val2))
                {
                    string[] split = val2.Split(':');
                    newValue = string.Format("{0}:{1}", split[0], value);
                }
                else if (!string.IsNullOrEmpty(value))
                {
                    throw new InvalidOperationException("Cannot specify password without username");
                }
                else
                {
                    newValue = val2;
                }
                Set(AppSettings.SN_SMTP_CREDENTIALS, newValue);
            }
        }

        public static string EmailFromAddress
        {
            get { return Get(AppSettings.SN_EMAIL_FROM_ADDRESS, DEFAULT_EMAIL_FROM_ADDRESS); }
            set { Set(AppSettings.SN_EMAIL_FROM_ADDRESS, value); }
        }

        public static bool LiveAutoupdatesEnabled
        {
            get { return bool.Parse(Get(AppSettings.SN_LIVE_AUTOUPDATES_ENABLED, DEFAULT_LIVE_AUTOUPDATES_ENABLED.ToString())); }
            set { Set(AppSettings.SN_LIVE_AUTOUPDATES_ENABLED, value.ToString()); }
        }

        public static int AnalyticsProjectID
        {
            get { return int.Parse(Get(AppSettings.SN_ANALYTICS_PROJECT_ID, DEFAULT_ANALYTICS_PROJECT_ID.ToString())); }
            set { Set(AppSettings.SN_ANALYTICS_PROJECT_ID, value.ToString()); }
        }

        public static string AnalyticsProjectName
        {
            get { return Get(AppSettings.SN_ANALYTICS_PROJECT_NAME, DEFAULT_ANALYTICS_PROJECT_NAME); }
            set { Set(AppSettings.SN_ANALYTICS_PROJECT_NAME, value); }
        }

        /// <summary>
        /// Unsigned: UInt32.Parse throws on negative or non-numeric text.
        /// </summary>
        public static UInt32 AutonomousTimer
        {
            get
            {
                return UInt32.Parse(Get(AppSettings.SN_AUTONOMOUS_TIMER, DEFAULT_AUTONOMOUS_TIMER.ToString()));
            }
            set
            {
                Set(AppSettings.SN_AUTONOMOUS_TIMER, value.ToString());
            }
        }

        /// <summary>
        /// Has no fixed default. When the row is missing, the value comes from the Enabled element
        /// of Autoupdate.xml beside the executable. It is false if the file is absent, or if the
        /// file cannot be read, in which case the error goes to ErrorHandler.
        /// </summary>
        public static bool CheckForUpdatesOnStart
        {
            get
            {
                bool result = false;
                string val = Get(AppSettings.SN_CHECK_FOR_UPDATES_ON_START);
                if (val == null)
                {
                    string autoUpdateFileName = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Autoupdate.xml");
                    if (File.Exists(autoUpdateFileName))
                    {
                        try
                        {
                            XmlDocument updateDoc = new XmlDocument();
                            updateDoc.Load(autoUpdateFileName);
                            // Expects a file shaped
                            // <AutoUpdate><Enabled>true</Enabled></AutoUpdate>; a missing node
                            // makes .Value throw, and the catch then leaves the result false.
                            result = bool.Parse(updateDoc.DocumentElement.SelectSingleNode("/AutoUpdate/Enabled/text()").Value);
                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.Handle(ex, false);
                        }
                    }

                    // Stored even when the file was missing, so the file is not read again once a
                    // row exists.
                    Set(AppSettings.SN_CHECK_FOR_UPDATES_ON_START, result.ToString());
                }
                else
                {
                    result = bool.Parse(val);
                }
                return result;
            }
            set { Set(AppSettings.SN_CHECK_FOR_UPDATES_ON_START, value.ToString()); }
        }

        public static bool TouchUI
        {
            get { return bool.Parse(Get(AppSettings.SN_TOUCH_UI, DEFAULT_TOUCH_UI.ToString())); }
            set { Set(AppSettings.SN_TOUCH_UI, value.ToString()); }
        }

        public static bool MinimizeToTray
        {
            get { return bool.Parse(Get(AppSettings.SN_MINIMIZE_TO_TRAY, DEFAULT_MINIMIZE_TO_TRAY.ToString())); }
            set { Set(AppSettings.SN_MINIMIZE_TO_TRAY, value.ToString()); }
        }

        public static bool LaunchOnStart
        {
            get { return bool.Parse(Get(AppSettings.SN_LAUNCH_ON_START, DEFAULT_LAUNCH_ON_START.ToString())); }
            set { Set(AppSettings.SN_LAUNCH_ON_START, value.ToString()); }
        }

        public static Version DBVersion
        {
            get { return new Version(Get(AppSettings.SN_DB_VERSION, DEFAULT_DB_VERSION.ToString())); }
            set { Set(AppSettings.SN_DB_VERSION, value.ToString()); }
        }

        public static bool PreventSleep
        {
            get { return bool.Parse(Get(AppSettings.SN_PREVENT_SLEEP, DEFAULT_PREVENT_SLEEP.ToString())); }
            set { Set(AppSettings.SN_PREVENT_SLEEP, value.ToString()); }
        }

        public static bool ShowTimeGraph
        {
            get { return bool.Parse(Get(AppSettings.SN_SHOW_TIME_GRAPH, DEFAULT_SHOW_TIME_GRAPH.ToString())); }
            set { Set(AppSettings.SN_SHOW_TIME_GRAPH, value.ToString()); }
        }

        /// <summary>
        /// The stored text must be numeric: int.Parse throws on anything else before the cast is
        /// reached.
        /// </summary>
        internal static MainForm.SensorView SensorView
        {
            get
            {
                MainForm.SensorView result = DEFAULT_SENSOR_VIEW;
                int val = int.Parse(Get(AppSettings.SN_SENSOR_VIEW, Enum.Format(typeof(MainForm.SensorView), DEFAULT_SENSOR_VIEW, "D")));
                try
                {
                    result = (MainForm.SensorView)val;
                }
                catch (Exception)
                {
                    // didn't get a valid enum value ... go with the default
                }
                return result;
            }
            set
            {
                // Writes the numeric value, matching the "D" format that the getter's default
                // uses.
                Set(AppSettings.SN_SENSOR_VIEW, ((int)value).ToString());
            }
        }

        internal static bool ShowShutdownButton
        {
            get { return bool.Parse(Get(AppSettings.SN_SHOW_SHUTDOWN_BUTTON, DEFAULT_SHOW_SHUTDOWN_BUTTON.ToString())); }
            set { Set(AppSettings.SN_SHOW_SHUTDOWN_BUTTON, value.ToString()); }
        }

        public static bool EnableIcmpPing
        {
            get { return bool.Parse(Get(AppSettings.SN_ENABLE_ICMP_PING, DEFAULT_ENABLE_ICMP_PING.ToString())); }
            set { Set(AppSettings.SN_ENABLE_ICMP_PING, value.ToString()); }
        }

        public static bool DelOldRdgs
        {
            get { return bool.Parse(Get(AppSettings.SN_DEL_OLD_RDGS, DEFAULT_DEL_OLD_RDGS.ToString())); }
            set { Set(AppSettings.SN_DEL_OLD_RDGS, value.ToString()); }
        }
        #endregion
    }
}

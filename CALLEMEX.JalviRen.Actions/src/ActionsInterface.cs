using System;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace CALLEMEX.JalviRen.Actions
{
    /// <summary>
    /// This structure holds data about the event that is either handed to an action
    /// or is returned from an event editing form. The default string format for this event is:
    /// <code>
    ///    EventID: $(EventID)
    ///    AlarmID: $(AlarmID)
    ///    Warning Level: $(WarningLevel)
    ///    Sensor: $(SensorName)
    ///    Sensor ID: $(SensorID)
    ///    Input: $(SensorInput)
    ///    Node: $(NodeName)
    ///    Node ID: $(NodeID)
    ///    Node PhyID: $(PhyID)
    ///    Date: $(Date)
    ///    State: $(State)
    ///    Manually Cleared: $(ManualClear)
    ///    Alarm Operator: $(AlarmOperator)
    ///    Threshold Value: $(Threshold)
    ///    Threshold Window: $(Window)
    ///    Reading: $(Reading)
    /// </code>
    /// You can override this format and set your own by using the macros above.
    /// </summary>
    public struct EventInfo
    {
        #region Structure composition
        /// <summary>
        /// The default string format.
        /// </summary>
        public const string DEFAULT_FORMAT =
            "EventID: $(EventID)\r\n" +
            "AlarmID: $(AlarmID)\r\n" +
            "Warning Level: $(WarningLevel)\r\n" +
            "Sensor: $(SensorName)\r\n" +
            "Sensor ID: $(SensorID)\r\n" +
            "Input: $(SensorInput)\r\n" +
            "Node: $(NodeName)\r\n" +
            "Node ID: $(NodeID)\r\n" +
            "Node PhyID: $(PhyID)\r\n" +
            "Date: $(Date)\r\n" +
            "State: $(State)\r\n" +
            "Manually Cleared: $(ManualClear)\r\n" +
            "Alarm Operator: $(AlarmOperator)\r\n" +
            "Threshold Value: $(Threshold)\r\n" +
            "Threshold Window: $(Window)\r\n" +
            "Reading: $(Reading)";

        /// <summary>
        /// Together these fields make up the whole event and are set only by the constructor. The
        /// structure is read-only after it is built, apart from a default instance, whose
        /// references are null and numbers zero.
        /// </summary>
        private int eventId;
        private int sensorId;
        private int nodeId;
        private int phyId;
        /// <summary>
        /// This can be null in a default instance, in which case the $(NodeName) macro removes its
        /// placeholder from the output. The same holds for the sensor name, the alarm name and the
        /// operator.
        /// </summary>
        private string nodeName;
        /// <summary>
        /// This is stored zero-based, but the $(SensorInput) macro adds one for display. Input 0 is
        /// shown as 1, and input 255 is shown as 256 because the byte is promoted to int before the
        /// addition.
        /// </summary>
        private byte sensorInput;
        private string sensorName;
        /// <summary>
        /// The $(Date) macro calls ToLocalTime before formatting. A value whose Kind is Unspecified
        /// is treated as UTC and shifted, while a Local value is left as it is.
        /// </summary>
        private DateTime date;
        /// <summary>
        /// True is shown as "triggered" and false as "cleared" by the $(State) macro.
        /// </summary>
        private bool state;
        /// <summary>
        /// This is printed with double.ToString under the current culture. The decimal separator in
        /// alert text therefore follows the culture of the formatting thread, and the same applies
        /// to Reading.
        /// </summary>
        private double threshold;
        /// <summary>
        /// A negative window does not mean a duration. Its magnitude in seconds is a count of
        /// readings, so TimeSpan.FromSeconds(-5) is shown as "5 readings". Any other value,
        /// including zero, is shown as an ordinary TimeSpan string.
        /// </summary>
        private TimeSpan window;
        private int alarmId;
        /// <summary>
        /// The $(AlarmName) macro exists, but the default format does not use it. A custom format
        /// string must include it for the name to appear.
        /// </summary>
        private string alarmName;
        private int warningLevel;
        private string alarmOperator;
        private double reading;
        /// <summary>
        /// This is printed with bool.ToString, so the $(ManualClear) macro yields "True" or
        /// "False", not the wording used for State.
        /// </summary>
        private bool manuallyCleared;
        /// <summary>
        /// No macro exposes this flag. It only affects whether an action fires its targets, never
        /// the formatted text.
        /// </summary>
        private bool fireTargets;

        /// <summary>
        /// Create a new EventInfo structure.
        /// </summary>
        /// <param name="eventId">The unique ID of the event.</param>
        /// <param name="sensorId">The unique ID of the sensor that recorded the event.</param>
        /// <param name="nodeId">The unique ID of the node that the sensor is on.</param>
        /// <param name="phyId">The node's physical ID.</param>
        /// <param name="nodeName">The name of the node the sensor is on.</param>
        /// <param name="sensorInput">The node's input that the sensor is connected to.</param>
        /// <param name="sensorName">The name of the sensor.</param>
        /// <param name="date">The date the event took place.</param>
        /// <param name="state">The state of the alarm engine's object after the event took place.</param>
        /// <param name="threshold">The threshold of the alarm engine's object.</param>
        /// <param name="window">The window of the alarm engine's object.</param>
        /// <param name="alarmId">The unique ID of the alarm engine that caused the event.</param>
        /// <param name="alarmName">The display name of the alarm engine that caused the event.</param>
        /// <param name="warningLevel">The warning level of the alarm engine that caused the event.</param>
        /// <param name="alarmOperator">The comparison operator of the alarm engine that caused the event.</param>
        /// <param name="reading">The reading that caused this event to occur.</param>
        /// <param name="manuallyCleared">Whether the alarm that triggered the event was manually cleared.</param>
        /// <param name="fireTargets">Whether to fire the targets of the action or to leave them alone.</param>
        public EventInfo(int eventId,
                         int sensorId,
                         int nodeId,
                         int phyId,
                         string nodeName,
                         byte sensorInput,
                         string sensorName,
                         DateTime date,
                         bool state,
                         double threshold,
                         TimeSpan window,
                         int alarmId,
                         string alarmName,
                         int warningLevel,
                         string alarmOperator,
                         double reading,
                         bool manuallyCleared,
                         bool fireTargets)
        {
            // A struct constructor must assign every field before it returns. A new field added to
            // the struct therefore also needs an assignment here. Because EventInfo is a value
            // type, every handler receives its own copy of these values.
            this.eventId = eventId;
            this.sensorId = sensorId;
            this.nodeId = nodeId;
            this.phyId = phyId;
            this.nodeName = nodeName;
            this.sensorInput = sensorInput;
            this.sensorName = sensorName;
            this.date = date;
            this.state = state;
            this.threshold = threshold;
            this.window = window;
            this.alarmId = alarmId;
            this.alarmName = alarmName;
            this.warningLevel = warningLevel;
            this.alarmOperator = alarmOperator;
            this.reading = reading;
            this.manuallyCleared = manuallyCleared;
            this.fireTargets = fireTargets;
        }
        #endregion

        #region Read-only properties
        /// <summary>
        /// The unique integer ID of the event.
        /// </summary>
        public int EventID
        {
            get { return this.eventId; }
        }

        /// <summary>
        /// The unique integer ID of the sensor that generated the event.
        /// </summary>
        public int SensorID
        {
            get { return this.sensorId; }
        }

        /// <summary>
        /// The unique integer ID of the node the sensor is on.
        /// </summary>
        public int NodeID
        {
            get { return this.nodeId; }
        }

        /// <summary>
        /// The physical ID of the node the sensor is on.
        /// </summary>
        public int PhyID
        {
            get { return this.phyId; }
        }

        /// <summary>
        /// The name of the node the sensor is on.
        /// </summary>
        public string NodeName
        {
            get { return this.nodeName; }
        }

        /// <summary>
        /// The node's input that the sensor is attached to, indexed from zero.
        /// </summary>
        public byte SensorInput
        {
            // The raw zero-based index is returned here. Only the macro output is shifted by one,
            // so code comparing inputs should use this property and not the formatted text.
            get { return this.sensorInput; }
        }

        /// <summary>
        /// The name of the sensor that generated the event.
        /// </summary>
        public string SensorName
        {
            get { return this.sensorName; }
        }

        /// <summary>
        /// The date the alarm occurred.  That is, the date and time that the
        /// alarm engine started considering the alarm state "triggered".
        /// </summary>
        public DateTime Date
        {
            // The raw stored value is returned without any conversion to local time. The $(Date)
            // macro is the only place where a conversion happens.
            get { return this.date; }
        }

        /// <summary>
        /// The state of the alarm engine of the alarm that generated the event,
        /// after the event occured.
        /// </summary>
        public bool State
        {
            get { return this.state; }
        }

        /// <summary>
        /// The threshold value of the alarm engine.
        /// </summary>
        public double Threshold
        {
            get { return this.threshold; }
        }

        /// <summary>
        /// The time window of the alarm engine.
        /// </summary>
        public TimeSpan Window
        {
            // A negative value here means a count of readings rather than a span of time.
            // Consumers must check the sign before treating it as a duration.
            get { return this.window; }
        }

        /// <summary>
        /// The ID of the alarm engine that triggered this event.
        /// </summary>
        public int AlarmID
        {
            get { return this.alarmId; }
        }

        /// <summary>
        /// The name of the alarm engine that triggered this event.
        /// </summary>
        public string AlarmName
        {
            get { return this.alarmName; }
        }

        /// <summary>
        /// The warning level of the alarm engine that triggered this event.
        /// </summary>
        public int WarningLevel
        {
            get { return this.warningLevel; }
        }

        /// <summary>
        /// The comparison operator set for the alarm engine that triggered this event.
        /// </summary>
        public string AlarmOperator
        {
            get { return this.alarmOperator; }
        }

        /// <summary>
        /// The sensor reading that triggered the alarm.
        /// </summary>
        public double Reading
        {
            get { return this.reading; }
        }

        /// <summary>
        /// Whether the alarm was cleared manually or not.
        /// </summary>
        public bool ManuallyCleared
        {
            get { return this.manuallyCleared; }
        }

        /// <summary>
        /// Whether to fire the targets of the action or to leave them alone.
        /// </summary>
        public bool FireTargets
        {
            get { return this.fireTargets; }
        }
        #endregion

        #region Formatters
        /// <summary>
        /// Format the event string using the default format.
        /// </summary>
        /// <returns>A string representing the event using the default format string.</returns>
        public override string ToString()
        {
            // This is the same as calling ToString(DEFAULT_FORMAT). Every macro in the default
            // format is listed in the macros array, so no placeholder text survives formatting.
            return this.ToString(DEFAULT_FORMAT);
        }
        #endregion
        #region Macros

        /// <summary>
        /// A list of macros that you can use to format event strings.
        /// </summary>
        public static readonly Macro[] macros = new Macro[] {
            new Macro("Event ID", "$(EventID)", delegate(EventInfo ev) { return ev.eventId.ToString(); }),
            new Macro("Sensor ID", "$(SensorID)", delegate(EventInfo ev) { return ev.sensorId.ToString(); }),
            new Macro("Node ID", "$(NodeID)", delegate(EventInfo ev) { return ev.nodeId.ToString(); }),
            new Macro("Node PhyID", "$(PhyID)", delegate(EventInfo ev) { return ev.phyId.ToString(); }),
            new Macro("Node Name", "$(NodeName)", delegate(EventInfo ev) { return ev.nodeName; }),
            new Macro("Sensor Input", "$(SensorInput)", delegate(EventInfo ev) { return (ev.sensorInput + 1).ToString(); }),
            new Macro("Sensor Name", "$(SensorName)", delegate(EventInfo ev) { return ev.sensorName; }),
            new Macro("Date", "$(Date)", delegate(EventInfo ev) { return ev.date.ToLocalTime().ToString(); }),
            new Macro("State", "$(State)", delegate(EventInfo ev) { return ev.state ? "triggered" : "cleared"; }),
            new Macro("Threshold", "$(Threshold)", delegate(EventInfo ev) { return ev.threshold.ToString(); }),
            new Macro("Window", "$(Window)", delegate(EventInfo ev) { return ev.window < TimeSpan.Zero ? String.Format("{0} readings", -ev.window.TotalSeconds) : ev.window.ToString(); }),
            new Macro("Alarm ID", "$(AlarmID)", delegate(EventInfo ev) { return ev.alarmId.ToString(); }),
            new Macro("Alarm Name", "$(AlarmName)", delegate(EventInfo ev) { return ev.alarmName; }),
            new Macro("Alarm Operator", "$(AlarmOperator)", delegate(EventInfo ev) { return ev.alarmOperator; }),
            new Macro("Warning Level", "$(WarningLevel)", delegate(EventInfo ev) { return ev.warningLevel.ToString(); }),
            new Macro("Reading", "$(Reading)", delegate(EventInfo ev) { return ev.reading.ToString(); }),
            new Macro("Manually Cleared", "$(ManualClear)", delegate(EventInfo ev) { return ev.manuallyCleared.ToString(); })
        };

        /// <summary>
        /// Format the event string using the supplied macro string.
        /// </summary>
        /// <param name="macroString">The string with macros for formatting.</param>
        /// <returns>An event string, formatted using the supplied macro string.</returns>
        public string ToString(string macroString)
        {
            // Strings are immutable, so the caller's format string is never changed. Each Replace
            // returns a new string that is carried forward.
            string tmp = macroString;
            // The replacement order is the order of the macros array, not the order the macros
            // appear in the format string. Reordering the array can change the output when a
            // replaced value contains macro text. A null macroString throws when Replace is first
            // called on it.
            foreach (Macro macro in macros)
            {
                // Each macro is applied to the output of the previous one, so text brought in by
                // an earlier converter is scanned again by later macros. For example, a node name
                // containing "$(Date)" is expanded into a date because NodeName comes before Date
                // in the array. A converter that returns null, such as a null node name, makes
                // Replace remove every occurrence of that macro rather than print anything.
                tmp = tmp.Replace(macro.MacroText, macro.Convert(this));
            }
            return tmp;
        }

        /// <summary>
        /// A class representing a macro and a function to determine how it should be replaced.
        /// </summary>
        public class Macro
        {
            string m_displayName;
            string m_macroText;
            /// <summary>
            /// The converter receives the EventInfo by value, so it reads a copy and cannot alter
            /// the event being formatted.
            /// </summary>
            Converter<EventInfo, string> m_converter;

            /// <summary>
            /// This constructor is internal, so plug-ins cannot add macros. The fixed macros array
            /// is the complete set of placeholders that ToString(string) understands.
            /// </summary>
            internal Macro(string displayName, string macroText, Converter<EventInfo, string> converter)
            {
                this.m_displayName = displayName;
                this.m_macroText = macroText;
                this.m_converter = converter;
            }

            /// <summary>
            /// The name of the macro.
            /// </summary>
            public string DisplayName
            {
                get { return this.m_displayName; }
            }

            /// <summary>
            /// The value of the macro.
            /// </summary>
            public string MacroText
            {
                get { return this.m_macroText; }
            }

            /// <summary>
            /// A function to convert an eventInfo into a string.
            /// </summary>
            /// <param name="eventInfo">The events whose value you want.</param>
            /// <returns>A string representing the event in some way.</returns>
            public string Convert(EventInfo eventInfo)
            {
                // The converter runs on every call and nothing is cached. An exception thrown
                // inside a converter propagates out of ToString(string) and ends the whole
                // formatting pass.
                return this.m_converter(eventInfo);
            }
        }

        #endregion
    }

    /// <summary>
    /// Action modules provide a capability to execute some code when an
    /// event occurs, such as pushing an email to a gateway.  When rules
    /// in the base station "fire", they cause actions to get called.
    /// </summary>
    public interface IAction
    {
        /// <summary>
        /// The display name to use for user interface portions of the application.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The icon to use in user interface actions.
        /// </summary>
        Image Icon { get; }

        /// <summary>
        /// A flag telling whether the action needs a network connection to work.
        /// </summary>
        bool RequiresNetwork { get; }

        /// <summary>
        /// Perform any start-of-life initialization.
        /// </summary>
        /// <param name="settingsManager"></param>
        void Initialize(ISettingsManager settingsManager);

        /// <summary>
        /// Handle an event.  Note that the thread that calls this
        /// function must not be the UI thread.
        /// </summary>
        /// <param name="info">The information about the event to handle.</param>
        void HandleEvent(EventInfo info);

        /// <summary>
        /// Perform any shutdown code.
        /// </summary>
        void Cleanup();

        /// <summary>
        /// Create a configuration form for this module.  The form should
        /// be designed so that it does not need to invoke back into the module
        /// to perform its functions.
        /// </summary>
        /// <returns>The form that can configure a module, or null
        /// if the module cannot be configured from a form.</returns>
        Form CreateConfigurationForm();
    }

    /// <summary>
    /// Provides configuration read/write access to modules.
    /// </summary>
    /// <remarks>
    /// <para>Modules receive an implementation of this interface from the
    /// base station.  The <see cref="Settings"/> property allows a module to
    /// set an XmlDocument as its settings store; each document may have its
    /// own schema.  The module otherwise controls what is in the XmlDocument,
    /// and how it is saved/restored between sessions to persistent storage.
    /// The application stores the XmlDocument implementation in its database.</para>
    /// <para>The base station will provide a save triggers whenever it needs to
    /// persist the module configurations, such as when the user exits or provides
    /// changes to the module.</para>
    /// </remarks>
    public interface ISettingsManager
    {
        /// <summary>
        /// Fetch and or modify the settings for a module.
        /// </summary>
        XmlDocument Settings { get; set; }
    }
}

/*
 * Shows the latest values of six sensors belonging to one node as a grid of clickable tiles,
 * together with the age of the node's newest reading. Setting NodeID reloads everything from the
 * database through RefreshNode. After OnLoad, the engine's ReadingInserted and EventTriggered
 * events push new values and alarm changes, and both handlers are marshalled onto the UI thread
 * before they touch controls. Clicking a tile runs SelectSensor, which highlights that tile and
 * raises SelectedSensorChanged. The shared fields nodeID, selection, lastSelection, hasLastReading
 * and lastReading carry state between these paths, and a one-second timer keeps re-colouring the
 * age label.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CALLEMEX.JalviRen.DB;
using System.Drawing;
using CALLEMEX.Common.Util;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.Data;
using Action = System.Action;

namespace CALLEMEX.JalviRen.UI.Controls
{
    public partial class RestorationGuage
        : UserControl
    {
        const string STR_NO_VALUE = "---";
        /// <summary>
        /// A reading older than 1 h 0 min 10 s turns the age label red.
        /// </summary>
        private static readonly TimeSpan LAST_READING_OLD_THRESHOLD = new TimeSpan(1, 0, 10);
        /// <summary>
        /// A reading younger than 10 s turns the age label green; ages between the two thresholds
        /// use the default colour.
        /// </summary>
        private static readonly TimeSpan LAST_READING_NEW_THRESHOLD = new TimeSpan(0, 0, 10);

        private static readonly Color COLOR_NEW_READING = Color.Green;
        private static readonly Color COLOR_OLD_READING = Color.Red;
        private static readonly Color COLOR_ALARM_VALUE = Color.Red;

        const string STR_TEMP_UNIT = "°C";
        const string STR_MOISTURE_UNIT = "%";
        const string STR_RH_UNIT = "%";
        const string STR_BATTERY_UNIT = "%";

        /// <summary>
        /// Null means no node is shown, and every tile displays STR_NO_VALUE.
        /// </summary>
        private int? nodeID;


        /// <summary>
        /// The selected sensor is changed by clicking on a sensor.
        /// It contains the DB of the selection or null if it not known
        /// </summary>
        public event Action<RestorationGuage, Sensor> SelectedSensorChanged;

        /// <summary>
        /// The tile currently highlighted, or null when nothing is selected or the clicked tile's
        /// input has no sensor on this node.
        /// </summary>
        private RestorationSensor? selection = null;

        /// <summary>
        /// Set only when a selection succeeds and never cleared, so RefreshNode can reselect the
        /// same tile after NodeID changes, including after a detour through null.
        /// </summary>
        private RestorationSensor? lastSelection = null;

        /// <summary>
        /// Guards lastReading, which is meaningless while this is false.
        /// </summary>
        private bool hasLastReading = false;
        /// <summary>
        /// Newest reading time seen for the node, held with a zero offset because the database
        /// dates are treated as UTC.
        /// </summary>
        private DateTimeOffset lastReading;

        public RestorationGuage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Besides the designer components, detaches the engine handlers, so the engine's event
        /// lists stop referring to this control after disposal. Removing a freshly built delegate
        /// works because delegate equality compares target and method. The DesignMode check mirrors
        /// OnLoad, where subscription happens only outside the designer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (!this.DesignMode)
            {
                Engine.EventHandler.ReadingInserted -= new MessageHandler<SensorData>(EventHandler_ReadingInserted);
                Engine.EventHandler.EventTriggered -= new EventDelegate(EventHandler_EventTriggered);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Subscribes here rather than in the constructor, and only outside the designer, so the
        /// form designer never hooks into the engine.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!this.DesignMode)
            {
                Engine.EventHandler.ReadingInserted += new MessageHandler<SensorData>(EventHandler_ReadingInserted);
                Engine.EventHandler.EventTriggered += new EventDelegate(EventHandler_EventTriggered);
            }
        }


        /// <summary>
        /// Ignores events for other nodes. On a non-UI thread it re-posts itself with the same
        /// argument through BeginInvoke, and the second run takes the else branch. The input
        /// numbers map to tiles exactly as in SensorInput; unknown inputs are ignored.
        /// </summary>
        void EventHandler_EventTriggered(Actions.EventInfo eventInfo)
        {
            if (nodeID.HasValue && eventInfo.NodeID == nodeID.Value)
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new EventDelegate(EventHandler_EventTriggered), eventInfo);
                }
                else
                {
                    Label l = null;

                    switch (eventInfo.SensorInput)
                    {
                        case 5:
                            l = this.lblRH;
                            break;

                        case 15:
                            l = this.lblBattery;
                            break;

                        case 16:
                            l = this.lblT1;
                            break;

                        case 17:
                            l = this.lblMC1;
                            break;

                        case 18:
                            l = this.lblT2;
                            break;

                        case 19:
                            l = this.lblMC2;
                            break;
                    }

                    if (l != null)
                    {
                        // An alarm going on always paints the value red.
                        if (eventInfo.State)
                        {
                            l.ForeColor = COLOR_ALARM_VALUE;
                        }
                        else
                        {
                            // An alarm going off clears the red only if no other alarm on the same
                            // sensor is still open. Single throws if the event's sensor ID is not
                            // in the database.
                            using (JalvirenDataContext dataContext = Database.CreateDataContext())
                            {
                                Sensor s = dataContext.Sensor.Single(sensor => sensor.ID == eventInfo.SensorID);

                                if (!AnyAlarmActive(s))
                                {
                                    l.ForeColor = Color.Empty;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignores readings from other nodes and marshals itself onto the UI thread like the alarm
        /// handler. It updates only the value text, leaving alarm colouring to
        /// EventHandler_EventTriggered.
        /// </summary>
        void EventHandler_ReadingInserted(CallemexIOStreamAdapter adapter, SensorData reading)
        {
            if (nodeID.HasValue && reading.SensorSensor.NodeID == nodeID.Value)
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new MessageHandler<SensorData>(EventHandler_ReadingInserted), adapter, reading);
                }
                else
                {
                    // reading.Date is taken as UTC, matching how RefreshNode interprets the stored
                    // dates.
                    DateTimeOffset readingDateTime = new DateTimeOffset(reading.Date, TimeSpan.Zero);

                    if (hasLastReading)
                    {
                        // Keeps only the newest time, so a reading that arrives late with an older
                        // date does not make the age label jump backwards.
                        if (readingDateTime > lastReading)
                        {
                            lastReading = readingDateTime;
                        }
                    }
                    else
                    {
                        // The first reading for a node shown without history starts the
                        // once-per-second age refresh.
                        lastReading = readingDateTime;
                        hasLastReading = true;
                        timerLastReading.Enabled = true;
                    }

                    UpdateLastReading();

                    Label l = null;
                    string unit = null;

                    switch (reading.SensorSensor.Input)
                    {
                        case 5:
                            l = this.lblRH;
                            unit = STR_RH_UNIT;
                            break;

                        case 15:
                            l = lblBattery;
                            unit = STR_BATTERY_UNIT;
                            break;

                        case 16:
                            l = this.lblT1;
                            unit = STR_TEMP_UNIT;
                            break;

                        case 17:
                            l = this.lblMC1;
                            unit = STR_MOISTURE_UNIT;
                            break;

                        case 18:
                            l = this.lblT2;
                            unit = STR_TEMP_UNIT;
                            break;

                        case 19:
                            l = this.lblMC2;
                            unit = STR_MOISTURE_UNIT;
                            break;
                    }

                    if (l != null)
                    {
                        l.Text = ReadingString(reading, unit);
                    }
                }
            }
        }

        /// <summary>
        /// Assigning the current value does nothing; any change, including to or from null,
        /// triggers a full reload.
        /// </summary>
        public int? NodeID
        {
            get
            {
                return nodeID;
            }

            set
            {
                if (nodeID != value)
                {
                    nodeID = value;
                    RefreshNode();
                }
            }
        }

        /// <summary>
        /// Invoke is synchronous, unlike the BeginInvoke used by the event handlers, so the tiles
        /// are already updated when the NodeID setter returns. Single throws if the node ID is not
        /// in the database.
        /// </summary>
        private void RefreshNode()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((Action)RefreshNode);
            }
            else
            {
                if (nodeID.HasValue)
                {
                    using (JalvirenDataContext dataContext = Database.CreateDataContext())
                    {
                        Node node = dataContext.Node.Single(n => n.ID == nodeID.Value);

                        lblPhyID.Text = node.PhyID.ToString();

                        foreach (RestorationSensor rs in Enum.GetValues(typeof(RestorationSensor)))
                        {
                            Panel panel;
                            PictureBox pb;
                            Label header;
                            Label value;
                            GetControls(rs, out panel, out pb, out header, out value);

                            // SingleOrDefault yields null when the node has no sensor on that
                            // input, leaving the tile at STR_NO_VALUE; it throws if two sensors
                            // share an input.
                            Sensor sensor = node.Sensor.SingleOrDefault((Sensor s) => s.Input == SensorInput(rs));

                            string unit = SensorUnit(rs);

                            RefreshSensor(value, sensor, unit);
                        }

                        // Takes the newest reading across all of the node's sensors, not per tile.
                        SensorData sd = (from s in dataContext.SensorData
                                         where s.SensorSensor.NodeID == nodeID.Value
                                         orderby s.Date descending
                                         select s).FirstOrDefault();

                        hasLastReading = sd != null;
                        if (hasLastReading)
                        {
                            // The stored ticks are re-labelled as UTC, and the implicit conversion
                            // then gives a zero offset. This keeps the value comparable with the
                            // times set in EventHandler_ReadingInserted.
                            DateTime utcDT = new DateTime(sd.Date.Ticks, DateTimeKind.Utc);
                            lastReading = utcDT;
                        }

                        UpdateLastReading();
                        timerLastReading.Enabled = hasLastReading;
                    }

                    // Moves the highlight to the same tile on the new node; SelectSensor also
                    // raises SelectedSensorChanged for it.
                    if (lastSelection.HasValue)
                    {
                        SelectSensor(lastSelection.Value);
                    }
                }
                else
                {
                    // Clearing a node resets alarm red, the highlight and the texts on every tile,
                    // stops the timer and tells listeners nothing is selected. lastSelection is
                    // kept.
                    lblPhyID.Text = STR_NO_VALUE;

                    foreach (RestorationSensor rs in Enum.GetValues(typeof(RestorationSensor)))
                    {
                        Panel panel;
                        PictureBox pb;
                        Label header;
                        Label value;
                        GetControls(rs, out panel, out pb, out header, out value);
                        // The chained assignment sets all three colours to Color.Empty, which
                        // falls back to the inherited default colour.
                        value.ForeColor = header.ForeColor = panel.BackColor = Color.Empty;
                        value.Text = STR_NO_VALUE;
                    }

                    hasLastReading = false;
                    timerLastReading.Enabled = false;
                    UpdateLastReading();
                    
                    selection = null;
                    OnSelectedSensorChanged(null);
                }
            }
        }

        /// <summary>
        /// Every RestorationSensor value is handled, so the default branch is reached only if a
        /// value is added to the enum without a case here.
        /// </summary>
        private string SensorUnit(RestorationSensor rs)
        {
            string unit = null;

            switch (rs)
            {
                case RestorationSensor.MC1:
                case RestorationSensor.MC2:
                    unit = STR_MOISTURE_UNIT;
                    break;

                case RestorationSensor.T1:
                case RestorationSensor.T2:
                    unit = STR_TEMP_UNIT;
                    break;

                case RestorationSensor.RH:
                    unit = STR_RH_UNIT;
                    break;

                case RestorationSensor.Battery:
                    unit = STR_BATTERY_UNIT;
                    break;

                default:
                    throw new NotImplementedException();
            }

            return unit;
        }

        /// <summary>
        /// A null sensor gives STR_NO_VALUE and the default colour, because both helpers accept
        /// null.
        /// </summary>
        private void RefreshSensor(Label label, Sensor sensor, string unit)
        {
            label.Text = LastReadingString(sensor, unit);
            label.ForeColor = AnyAlarmActive(sensor) ? COLOR_ALARM_VALUE : Color.Empty;
        }

        /// <summary>
        /// For each alarm, only the event with the latest OnDate counts, and the alarm is active
        /// while that event has no OffDate. Example: events on at 10:00 and off at 10:05, then on
        /// at 11:00 with no OffDate, make the alarm active. An older event left open is ignored
        /// once a newer one exists. Every caller passes a sensor loaded from a data context that is
        /// still open.
        /// </summary>
        private bool AnyAlarmActive(Sensor sensor)
        {
            if (sensor == null)
            {
                return false;
            }
            else
            {
                bool ret = false;

                foreach (SensorAlarm sa in sensor.SensorAlarm)
                {
                    Event e = sa.Event.OrderByDescending(ev => ev.OnDate).FirstOrDefault();

                    if (e != null && !e.OffDate.HasValue)
                    {
                        ret = true;
                        break;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Uses the sensor's newest reading by Date; a null sensor or a sensor with no readings
        /// yields STR_NO_VALUE.
        /// </summary>
        private static string LastReadingString(Sensor sensor, string unit)
        {
            SensorData lastReading = null;

            if (sensor != null)
            {
                lastReading = sensor.SensorData.OrderByDescending(sd => sd.Date).FirstOrDefault();
            }

            return ReadingString(lastReading, unit);
        }

        private static string ReadingString(SensorData reading, string unit)
        {
            if (reading == null)
            {
                return STR_NO_VALUE;
            }

            // Formats one decimal in the current culture followed by the unit; for example,
            // Converted 21.347 with "°C" becomes "21.3°C".
            return reading.Converted.ToString("0.0") + unit;
        }

        /// <summary>
        /// The designer sets the interval to 1000 ms, so the age text advances once a second.
        /// </summary>
        private void timerLastReading_Tick(object sender, EventArgs e)
        {
            UpdateLastReading();
        }

        private void UpdateLastReading()
        {
            if (hasLastReading)
            {
                // Subtracting DateTimeOffset values compares instants, so the local time zone does
                // not skew the zero-offset lastReading.
                TimeSpan elapsed = DateTimeOffset.Now - lastReading;
                lblLastReading.Text = elapsed.UserFriendlyString();

                if (elapsed < LAST_READING_NEW_THRESHOLD)
                {
                    lblLastReading.ForeColor = COLOR_NEW_READING;
                }
                else if (elapsed > LAST_READING_OLD_THRESHOLD)
                {
                    lblLastReading.ForeColor = COLOR_OLD_READING;
                }
                else
                {
                    lblLastReading.ForeColor = Color.Empty;
                }
            }
            else
            {
                // No reading at all is shown as STR_NO_VALUE in the old-reading red.
                lblLastReading.Text = STR_NO_VALUE;
                lblLastReading.ForeColor = COLOR_OLD_READING;
            }
        }

        /// <summary>
        /// Removes the highlight from every tile. A value's colour is reset only while it still
        /// shows HighlightText, so alarm red on unselected tiles survives. The Refresh calls
        /// repaint at once instead of waiting for the next paint message.
        /// </summary>
        private void DeselectSensors()
        {
            Panel panel;
            PictureBox pb;
            Label header;
            Label value;

            Array arrTmp = Enum.GetValues(typeof(RestorationSensor));

            for (int i = 0; i < arrTmp.Length; ++i)
            {
                RestorationSensor rs = (RestorationSensor)arrTmp.GetValue(i);
                GetControls(rs, out panel, out pb, out header, out value);
                header.ForeColor = panel.BackColor = Color.Empty;
                if (value.ForeColor == SystemColors.HighlightText)
                    value.ForeColor = Color.Empty;

                panel.Refresh();
                header.Refresh();
                value.Refresh();
            }

            this.Refresh();
        }

        private void SelectSensor(RestorationSensor whichSensor)
        {
            // Clearing all tiles first ensures only one tile is highlighted. A value keeps its
            // alarm red; only the highlighted value's colour is reset.
            DeselectSensors();

            Panel panel;
            PictureBox pb;
            Label header;
            Label value;
            GetControls(whichSensor, out panel, out pb, out header, out value);

            Sensor sensor = null;

            // The sensor is looked up by node and input. Without a node or a matching sensor,
            // selection becomes null and no tile is highlighted, but listeners are still told,
            // with null.
            using (JalvirenDataContext dataContext = Database.CreateDataContext())
            {
                if (nodeID.HasValue)
                {
                    sensor = dataContext.Sensor
                        .SingleOrDefault(s => s.NodeID == nodeID.Value && s.Input == SensorInput(whichSensor));
                }

                if (sensor != null)
                {
                    lastSelection = selection = whichSensor;

                    panel.BackColor = SystemColors.Highlight;
                    header.ForeColor = value.ForeColor = SystemColors.HighlightText;

                    panel.Refresh();
                    header.Refresh();
                    value.Refresh();
                }
                else
                {
                    selection = null;
                }

                // Raised inside the using block, so handlers receive a Sensor whose data context
                // is disposed once they return.
                OnSelectedSensorChanged(sensor);
            }
        }

        /// <summary>
        /// Checks for subscribers first, because invoking an event with no handlers would throw a
        /// NullReferenceException.
        /// </summary>
        private void OnSelectedSensorChanged(Sensor sensor)
        {
            if (SelectedSensorChanged != null)
            {
                SelectedSensorChanged(this, sensor);
            }
        }

        /// <summary>
        /// Runs a fresh database lookup with its own context on every read. Single throws if the
        /// selected sensor has been removed since it was selected.
        /// </summary>
        public Sensor SelectedSensor
        {
            get
            {
                Sensor sensor = null;

                if (nodeID.HasValue && selection.HasValue)
                {
                    byte input = SensorInput(selection.Value);

                    using (JalvirenDataContext dataContext = Database.CreateDataContext())
                    {
                        sensor = dataContext.Sensor.Single(s => s.NodeID == nodeID.Value && s.Input == input);
                    }
                }

                return sensor;
            }
        }

        /// <summary>
        /// Enum.GetValues returns these in declared order, which sets the order in which
        /// RefreshNode and DeselectSensors visit the tiles.
        /// </summary>
        private enum RestorationSensor
        {
            T1,
            T2,
            MC1,
            MC2,
            RH,
            Battery
        }

        /// <summary>
        /// Binds each tile to its designer controls. The default branch throws only for an enum
        /// value without a case here.
        /// </summary>
        private void GetControls(RestorationSensor whichSensor, out Panel panel, out PictureBox pictureBox, out Label header, out Label value)
        {
            switch (whichSensor)
            {
                case RestorationSensor.T1:
                    panel = this.pnlT1;
                    pictureBox = this.pbT1;
                    header = this.lblT1Header;
                    value = this.lblT1;
                    break;

                case RestorationSensor.T2:
                    panel = this.pnlT2;
                    pictureBox = this.pbT2;
                    header = this.lblT2Header;
                    value = this.lblT2;
                    break;

                case RestorationSensor.MC1:
                    panel = this.pnlMC1;
                    pictureBox = this.pbMC1;
                    header = this.lblMC1Header;
                    value = this.lblMC1;
                    break;

                case RestorationSensor.MC2:
                    panel = this.pnlMC2;
                    pictureBox = this.pbMC2;
                    header = this.lblMC2Header;
                    value = this.lblMC2;
                    break;

                case RestorationSensor.RH:
                    panel = this.pnlRH;
                    pictureBox = this.pbRH;
                    header = this.lblRHHeader;
                    value = this.lblRH;
                    break;

                case RestorationSensor.Battery:
                    panel = this.pnlBattery;
                    pictureBox = pbBattery;
                    header = this.lblBatteryHeader;
                    value = this.lblBattery;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Maps each tile to the sensor's Input number. The same numbers are repeated in the switch
        /// statements of both engine event handlers, so a change here must be mirrored there.
        /// </summary>
        private byte SensorInput(RestorationSensor whichSensor)
        {
            byte input = 0;

            switch (whichSensor)
            {
                case RestorationSensor.T1:
                    input = 16;
                    break;

                case RestorationSensor.MC1:
                    input = 17;
                    break;

                case RestorationSensor.T2:
                    input = 18;
                    break;

                case RestorationSensor.MC2:
                    input = 19;
                    break;

                case RestorationSensor.RH:
                    input = 5;
                    break;

                case RestorationSensor.Battery:
                    input = 15;
                    break;

                default:
                    throw new NotImplementedException();
            }

            return input;
        }

        /// <summary>
        /// InitializeComponent wires a tile's panel, picture, header and value to the same handler,
        /// so a click anywhere on a tile selects it.
        /// </summary>
        private void T1_Click(object sender, EventArgs e)
        {
            SelectSensor(RestorationSensor.T1);
        }

        private void T2_Click(object sender, EventArgs e)
        {
            SelectSensor(RestorationSensor.T2);
        }

        private void MC1_Click(object sender, EventArgs e)
        {
            SelectSensor(RestorationSensor.MC1);
        }

        private void MC2_Click(object sender, EventArgs e)
        {
            SelectSensor(RestorationSensor.MC2);
        }

        private void RH_Click(object sender, EventArgs e)
        {
            SelectSensor(RestorationSensor.RH);
        }

        private void Battery_Click(object sender, EventArgs e)
        {
            SelectSensor(RestorationSensor.Battery);
        }
    }
}

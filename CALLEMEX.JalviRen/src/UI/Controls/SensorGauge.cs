/*
 * A Windows Forms tile that shows one sensor's icon, name and latest reading, and marks it when
 * the sensor has an open alarm. Once its handle exists, the gauge listens to three static events:
 * new readings, alarm events and sensor updates. Each handler filters on the gauge's own sensor
 * and moves the work onto the UI thread before calling RefreshUI. RefreshUI rebuilds everything
 * from cached state: the label text, the icon chosen by sensor-type category with an optional
 * alarm badge, and the selection colours. Lookups from sensor type to category and to unit are
 * loaded from the database once and shared by all gauges.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Properties;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.Actions;
using System.Threading;
using EventHandler = CALLEMEX.JalviRen.Engine.EventHandler;
using Action = System.Action;

namespace CALLEMEX.JalviRen.UI.Controls
{
    /// <summary>
    /// Displays the icon, name and latest reading for a <see cref="Sensor"/>.
    /// </summary>
    public class SensorGauge : UserControl
    {
        /// <summary>
        /// A thread-pool worker waits this long (1500 ms) after a new reading before clearing the
        /// highlight.
        /// </summary>
        private static readonly TimeSpan RECENT_READING_HIGHLIGHT_DURATION = TimeSpan.FromSeconds(1.5);
        private static readonly Color RECENT_READING_COLOR = Color.Lime;

        private const string STR_NO_VALUE = "---";

        /// <summary>
        /// Kept apart from the sensor field because RefreshSensor replaces that object, while the
        /// ID used to filter events stays fixed.
        /// </summary>
        private int sensorID;
        private Sensor sensor;
        private bool showNode = false;
        /// <summary>
        /// Newest reading date seen so far; readings dated at or before it are ignored by
        /// EventHandler_ReadingInserted.
        /// </summary>
        private DateTime lastReadingDate = DateTime.MinValue;
        private bool showInput = true;
        private bool rawData = false;
        private bool selected = false;
        private bool inAlarm = false;
        /// <summary>
        /// Copy of the category icon with a red badge drawn on it; it is owned by this gauge and
        /// disposed when the alarm clears or the gauge is disposed.
        /// </summary>
        private Bitmap alarmBitmap = null;
        /// <summary>
        /// Volatile because the UI thread sets it and a thread-pool worker clears it.
        /// </summary>
        private volatile bool recentReading = false;

        private static Dictionary<byte, SensorTypeCategoryEnum> s_stToCategory =
            new Dictionary<byte, SensorTypeCategoryEnum>();
        /// <summary>
        /// Stays null until GetSensorTypeUnit first runs; access is guarded by
        /// s_sensorTypeUnitLock.
        /// </summary>
        private static Dictionary<byte, String> s_sensorTypeUnits = null;
        private static object s_sensorTypeUnitLock = new object();

        #region Auto-Generated Designer Code

        private System.ComponentModel.IContainer components;
        private PictureBox pbIcon;
        private Label lblName;
        private Label lblValue;
        private ImageList imageList;

        #endregion

        /// <summary>
        /// Constructs a SensorGauge without a <see cref="Sensor"/>.
        /// </summary>
        public SensorGauge()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructs a SensorGauge with a <see cref="Sensor"/>.
        /// </summary>
        /// <param name="sensor">Sensor displayed in this SensorGauge</param>
        public SensorGauge( Sensor sensor )
            : this()
        {
            // The sensor argument must be non-null. Static events are not subscribed here; that
            // happens in OnHandleCreated, so nothing arrives before the handle exists.
            sensorID = sensor.ID;
            this.sensor = sensor;
            RefreshUI();
            RefreshAlarms();
        }

        /// <summary>
        /// Overridden to perform additional cleanup.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }

                // Matches the DesignMode check in OnHandleCreated, so only subscriptions that were
                // actually made are removed.
                if ( !this.DesignMode )
                {
                    DetachEvents();
                }

                if ( alarmBitmap != null )
                {
                    alarmBitmap.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Detaches the static events to prevent memory leaks.
        /// </summary>
        internal void DetachEvents()
        {
            // Removing a freshly built delegate works because delegate equality compares the
            // target and the method, so it matches the delegate added in OnHandleCreated.
            EventHandler.ReadingInserted -= new MessageHandler<SensorData>( EventHandler_ReadingInserted );
            EventHandler.EventTriggered -= new EventDelegate( EventHandler_EventTriggered );
            Sensor.SensorUpdated -= new Action<Sensor>( Sensor_SensorUpdated );
        }

        /// <summary>
        /// Overridden to treat the arrow keys as input keys.
        /// </summary>
        protected override void OnPreviewKeyDown( PreviewKeyDownEventArgs e )
        {
            // Marking the arrows as input keys sends them to the gauge's key events instead of
            // having them used to move focus between controls.
            switch ( e.KeyCode )
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    e.IsInputKey = true;
                    break;
            }

            base.OnPreviewKeyDown( e );
        }

        /// <summary>
        /// Overridden to attach events when the gauge's handle is created.
        /// </summary>
        protected override void OnHandleCreated( EventArgs e )
        {
            base.OnHandleCreated( e );

            if ( !this.DesignMode )
            {
                // The handlers run on whatever thread raises these static events, which is why
                // each one checks InvokeRequired.
                EventHandler.ReadingInserted += new MessageHandler<SensorData>( EventHandler_ReadingInserted );
                EventHandler.EventTriggered += new EventDelegate( EventHandler_EventTriggered );
                Sensor.SensorUpdated += new Action<Sensor>( Sensor_SensorUpdated );
            }
        }

        /// <summary>
        /// Reacts to changes to <see cref="Event"/>s.
        /// </summary>
        private void EventHandler_EventTriggered( EventInfo eventInfo )
        {
            if ( eventInfo.SensorID == sensorID )
            {
                if ( InvokeRequired )
                {
                    // RefreshAlarms queries the database, so BeginInvoke queues it on the UI
                    // thread without blocking the thread that raised the event.
                    BeginInvoke( (Action)RefreshAlarms );
                    return;
                }

                RefreshAlarms();
            }
        }

        /// <summary>
        /// Queries the data source, determines if this sensor is in alarm and
        /// updates the icon accordingly.
        /// </summary>
        private void RefreshAlarms()
        {
            // Walks every alarm defined for this sensor and takes the latest event of each by
            // OnDate. The sensor counts as in alarm as soon as one of those latest events has no
            // OffDate. With no alarms, or no events, the result stays false. This runs on the
            // calling thread; the constructor calls it directly and EventHandler_EventTriggered
            // first moves it to the UI thread.
            bool inAlarm = false;

            using ( var dataContext = Database.CreateDataContext() )
            {
                dataContext.ObjectTrackingEnabled = false;
                var saIDs = dataContext.SensorAlarm.Where( sa => sa.SensorID == sensorID ).Select( sa => sa.ID );
                
                foreach ( var sensorAlarmID in saIDs )
                {
                    var lastEvent = dataContext.Event.Where( e => e.SensorAlarmID == sensorAlarmID ).OrderByDescending( e => e.OnDate ).FirstOrDefault();
                    if ( lastEvent != null )
                    {
                        if ( !lastEvent.OffDate.HasValue )
                        {
                            inAlarm = true;
                            break;
                        }
                    }
                }
            }

            // The field is written only after the data context is closed, and RefreshUI then
            // redraws the icon with or without the badge.
            this.inAlarm = inAlarm;
            RefreshUI();
        }

        /// <summary>
        /// Responds to other sensors being updated.  This method ensures that if,
        /// say, an alarm is updated for this sensor, the UI will react accordingly.
        /// </summary>
        private void Sensor_SensorUpdated( Sensor sensor )
        {
            if ( sensor.ID == sensorID )
            {
                // The sensor is reloaded on the event's thread before the redraw is queued, so
                // RefreshUI sees the new name, node and type.
                RefreshSensor();

                if ( InvokeRequired )
                {
                    BeginInvoke( (Action)RefreshUI );
                    return;
                }

                RefreshUI();
            }
        }

        /// <summary>
        /// Responds to <see cref="SensorData"/>s being added.  If this sensor
        /// reports a new reading, the UI will be refreshed.
        /// </summary>
        private void EventHandler_ReadingInserted( CallemexIOStreamAdapter adapter, SensorData msg )
        {
            // Filters on the sensor's ID and on a strictly newer date, so duplicate or
            // out-of-order readings leave the display unchanged.
            if ( msg.Sensor == sensor.ID && msg.Date > lastReadingDate )
            {
                if ( InvokeRequired )
                {
                    // Re-enters this same handler on the UI thread with the same arguments; there
                    // the date check runs again before lastReadingDate is updated.
                    BeginInvoke( new MessageHandler<SensorData>( EventHandler_ReadingInserted ), adapter, msg );
                    return;
                }

                lastReadingDate = msg.Date;

                // highlight the new reading
                recentReading = true;
                lblValue.Text = GetLabelText( msg );
                // RefreshUI reads the last reading from LastReadingCache again and sets the value
                // label and lastReadingDate from it.
                RefreshUI();

                // clear the highlight later
                ThreadPool.QueueUserWorkItem( o =>
                {
                    // Sleeps 1500 ms on a pool thread, then clears the flag and redraws through a
                    // synchronous Invoke.
                    Thread.Sleep( (int)RECENT_READING_HIGHLIGHT_DURATION.TotalMilliseconds );
                    recentReading = false;
                    // Invoke can throw if the gauge was disposed or lost its handle during the
                    // wait, and those exceptions are swallowed.
                    try { Invoke( (Action)RefreshUI ); }
                    catch ( InvalidOperationException ) { /* no jalviren deal */ }
                    catch ( NullReferenceException ) { /* no jalviren deal */ }
                } );
            }
        }

        /// <summary>
        /// Gets the <see cref="Sensor"/> being displayed by the gauge.
        /// </summary>
        public Sensor Sensor
        {
            get { return sensor; }
        }

        /// <summary>
        /// Gets or sets whether the gauge should show calibrated readings
        /// or raw data values.  Defaults to false.
        /// </summary>
        public bool RawData
        {
            get { return rawData; }
            set
            {
                // Only a real change triggers a redraw; RefreshUI picks the raw or calibrated text
                // through GetLabelText.
                if ( value != rawData )
                {
                    rawData = value;

                    if ( InvokeRequired )
                    {
                        BeginInvoke( (Action)RefreshUI );
                        return;
                    }

                    RefreshUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the gauge shows visual cues to indicate
        /// it is the currently selected the gauge in a <see cref="SensorGaugeView"/>.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set
            {
                if ( value != Selected )
                {
                    selected = value;
                    RefreshUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the gauge displays the Node Physical ID.
        /// </summary>
        public bool ShowNode
        {
            get { return showNode; }
            set
            {
                if ( value != showNode )
                {
                    showNode = value;

                    if ( InvokeRequired )
                    {
                        // The flag is set right away, and the label is rebuilt asynchronously on
                        // the UI thread.
                        BeginInvoke( (Action)RefreshNameLabel );
                        return;
                    }

                    RefreshNameLabel();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the gauge displays the input number.
        /// </summary>
        public bool ShowInput
        {
            get { return showInput; }
            set
            {
                if ( value != showInput )
                {
                    showInput = value;
                    RefreshNameLabel();
                }
            }
        }

        /// <summary>
        /// Builds the text of the lblName label based on the current values
        /// of the ShowNode and ShowInput
        /// </summary>
        private void RefreshNameLabel()
        {
            // Uses a synchronous Invoke, so a caller off the UI thread waits until the label has
            // been updated.
            if ( InvokeRequired )
            {
                Invoke( (Action)RefreshNameLabel );
                return;
            }

            string name = null;

            // Four layouts are possible. For example, with PhyID 5, Input 0 and name N: "N", "[5]
            // N", "[1] N" or "[5, 1] N". The input is always shown as Input + 1.
            if ( !ShowInput )
            {
                if ( ShowNode )
                {
                    name = String.Format( "[{0}] {1}", sensor.Node.PhyID, sensor.Name );
                }
                else
                {
                    name = sensor.Name;
                }
            }
            else
            {
                if ( ShowNode )
                {
                    name = String.Format( "[{0}, {1}] {2}", sensor.Node.PhyID, sensor.Input + 1, sensor.Name );
                }
                else
                {
                    name = String.Format( "[{0}] {1}", sensor.Input + 1, sensor.Name );
                }
            }

            lblName.Text = name;
        }

        /// <summary>
        /// Loaded under a lock on the dictionary itself the first time it is read while empty, then
        /// shared by all gauges. If the SensorType table is empty, every read queries the database
        /// again.
        /// </summary>
        private static Dictionary<byte, SensorTypeCategoryEnum> SensorTypeToCategory
        {
            get
            {
                lock ( s_stToCategory )
                {
                    if ( s_stToCategory.Count == 0 )
                    {
                        using ( var dc = Database.CreateDataContext() )
                        {
                            dc.ObjectTrackingEnabled = false;
                            foreach ( var st in dc.SensorType )
                                s_stToCategory.Add( st.ID, st.CategoryEnum );
                        }
                    }
                    return s_stToCategory;
                }
            }
        }

        /// <summary>
        /// Updates the user interface with the latest reading for the current
        /// sensor and chooses an appropriate image for the sensor.
        /// </summary>
        private void RefreshUI()
        {
            RefreshNameLabel();

            // update the value label
            SensorData lastReading = LastReadingCache.GetLastReading( sensorID );
            // With no cached reading the label shows "---" and the date resets to MinValue, so the
            // next reading that arrives is accepted.
            if ( lastReading != null )
            {
                lastReadingDate = lastReading.Date;
            }
            else
            {
                lastReadingDate = DateTime.MinValue;
            }

            lblValue.Text = GetLabelText( lastReading );


            // update the icon
            Image icon = null;
            // The dictionary indexer throws KeyNotFoundException for a sensor type that was added
            // after the cache was filled.
            SensorTypeCategoryEnum sensorCategory = SensorTypeToCategory[ sensor.SensorType ];
            switch ( sensorCategory )
            {
                case SensorTypeCategoryEnum.Temperature:
                    icon = Resources.Thermometer;
                    break;

                case SensorTypeCategoryEnum.Humidity:
                    icon = Resources.RH;
                    break;

                case SensorTypeCategoryEnum.Moisture:
                    icon = Resources.Drop;
                    break;

                case SensorTypeCategoryEnum.Pressure:
                    icon = Resources.Pressure;
                    break;

                case SensorTypeCategoryEnum.Power:
                    icon = Resources.Battery;
                    break;

                case SensorTypeCategoryEnum.CO2:
                    icon = Resources.CO2;
                    break;

                case SensorTypeCategoryEnum.Incline:
                    icon = Resources.Angle;
                    break;

                // Any category without its own icon, or one added later, falls back to the
                // question-mark image.
                default:
                    icon = Resources.Question;
                    break;
            }

            if ( inAlarm )
            {
                // The badged bitmap is built once per alarm period and reused on later refreshes
                // until the alarm clears.
                if ( alarmBitmap == null )
                {
                    alarmBitmap = new Bitmap( icon );
                    using ( var g = Graphics.FromImage( alarmBitmap ) )
                    {
                        // Places a 16x16 red circle at the top edge of the image, starting at x =
                        // 47. On a 64-pixel-wide icon its black outline ends on column 63, the
                        // last column.
                        var rect = new Rectangle( 64 - 16 - 1, 0, 16, 16 );
                        g.FillEllipse( Brushes.Red, rect );
                        g.DrawEllipse( Pens.Black, rect );
                    }
                    icon = alarmBitmap;
                }
                else
                {
                    icon = alarmBitmap;
                }
            }
            else
            {
                // Leaving the alarm state frees the badged copy, so the next alarm builds a new
                // one from the current category icon.
                if ( alarmBitmap != null )
                {
                    alarmBitmap.Dispose();
                    alarmBitmap = null;
                }
            }

            pbIcon.Image = icon;
            pbIcon.Size = icon.Size;
            // Centres the icon in the 64x64 area on the left of the gauge; for example, a 48x48
            // icon is placed at (8, 8).
            pbIcon.Location = new Point( 32 - icon.Width/2, 32 - icon.Height/2 );

            if ( selected )
            {
                this.BackColor = SystemColors.Highlight;
                lblName.ForeColor = SystemColors.HighlightText;
                // The recent-reading colour wins over the selection colours, so a new value stays
                // highlighted even on a selected gauge.
                if ( recentReading )
                {
                    lblValue.ForeColor = RECENT_READING_COLOR;
                }
                else
                {
                    lblValue.ForeColor = SystemColors.HighlightText;
                }
            }
            else
            {
                // Color.Empty clears the explicit colour, so the gauge and the name label go back
                // to their inherited colours.
                this.BackColor = lblName.ForeColor = Color.Empty;
                if ( recentReading )
                {
                    lblValue.ForeColor = RECENT_READING_COLOR;
                }
                else
                {
                    lblValue.ForeColor = Color.Empty;
                }
            }
        }
        
        /// <summary>
        /// Refreshes the current object's cached sensor from the data source.
        /// </summary>
        private void RefreshSensor()
        {
            using ( var dataContext = Database.CreateDataContext() )
            {
                dataContext.ObjectTrackingEnabled = false;
                var opt = new System.Data.Linq.DataLoadOptions();
                // Node is loaded eagerly because RefreshNameLabel reads sensor.Node.PhyID after
                // this data context has been disposed.
                opt.LoadWith<Sensor>( s => s.Node );
                dataContext.LoadOptions = opt;
                // Single throws if the sensor row no longer exists, and the sensor field is left
                // unchanged.
                sensor = dataContext.Sensor.Single( s => s.ID == sensorID );
            }
        }

        /// <summary>
        /// Obtains the unit for a sensor type ID, first checking a static
        /// cache for improved performance.
        /// </summary>
        /// <param name="sensorTypeID">Sensor type's ID</param>
        /// <returns>The sensor type's unit of measure</returns>
        private static String GetSensorTypeUnit( byte sensorTypeID )
        {
            string unit = null;

            lock ( s_sensorTypeUnitLock )
            {
                // Filled on the first call for any type and kept for the life of the process; an
                // unknown type ID makes the indexer throw.
                if ( s_sensorTypeUnits == null )
                {
                    s_sensorTypeUnits = new Dictionary<byte, string>();

                    using ( var dataContext = Database.CreateDataContext() )
                    {
                        foreach ( SensorType st in dataContext.SensorType )
                        {
                            s_sensorTypeUnits.Add( st.ID, st.Unit );
                        }
                    }
                }
            
                unit = s_sensorTypeUnits[ sensorTypeID ];
            }

            return unit;
        }

        /// <summary>
        /// Gets the text to display for a given sensor data.  If the user has
        /// chosen to display raw data, the reading's raw value will be shown.
        /// Otherwise, the calibrated value is used.
        /// </summary>
        /// <param name="reading">Sensor data to display</param>
        /// <returns>Text to be displayed to the user</returns>
        private String GetLabelText( SensorData reading )
        {
            // Raw mode shows Value unformatted. Otherwise Converted is rounded to one decimal and
            // followed by the type's unit; for example, 23.456 with unit U shows "23.5U".
            if ( reading == null ) return STR_NO_VALUE;
            else if ( rawData ) return reading.Value.ToString();
            else return String.Format( "{0:0.0}{1}", reading.Converted, GetSensorTypeUnit( sensor.SensorType ) );
        }

        /// <summary>
        /// Forwards mouse events from the gauge's child controls to the gauge.
        /// </summary>
        private void ChildControls_MouseDown( object sender, MouseEventArgs e )
        {
            // Converts the point from child coordinates to gauge coordinates through screen space.
            // For example, a click at (5, 5) on lblValue, which sits at (64, 23), becomes (69,
            // 28). Calling base.OnMouseDown then raises the gauge's own MouseDown event, so clicks
            // on the icon or labels behave like clicks on the gauge.
            Point screenCoordinates = ((Control)sender).PointToScreen( e.Location );
            Point gaugeCoordinates = PointToClient( screenCoordinates );

            base.OnMouseDown( new MouseEventArgs( e.Button, e.Clicks, gaugeCoordinates.X, gaugeCoordinates.Y, e.Delta ) );
        }

        /// <summary>
        /// Initializes the gauge's user interface.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SensorGauge));
            this.lblValue = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.lblName = new System.Windows.Forms.Label();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.BackColor = System.Drawing.Color.Transparent;
            this.lblValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue.Location = new System.Drawing.Point(64, 23);
            this.lblValue.Margin = new System.Windows.Forms.Padding(0);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(44, 31);
            this.lblValue.TabIndex = 2;
            this.lblValue.Text = STR_NO_VALUE;
            this.lblValue.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChildControls_MouseDown);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "WiDAQ16.png");
            this.imageList.Images.SetKeyName(1, "Sensor.ico");
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblName.Location = new System.Drawing.Point(65, 10);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(84, 13);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "[1] Sensor name";
            this.lblName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChildControls_MouseDown);
            // 
            // pbIcon
            // 
            this.pbIcon.BackColor = System.Drawing.Color.Transparent;
            this.pbIcon.Image = global::CALLEMEX.JalviRen.Properties.Resources.Question;
            this.pbIcon.Location = new System.Drawing.Point(0, 0);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(64, 64);
            this.pbIcon.TabIndex = 0;
            this.pbIcon.TabStop = false;
            this.pbIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ChildControls_MouseDown);
            // 
            // SensorGauge
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.ListItem;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.pbIcon);
            this.MinimumSize = new System.Drawing.Size(235, 64);
            this.Name = "SensorGauge";
            this.Size = new System.Drawing.Size(235, 64);
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

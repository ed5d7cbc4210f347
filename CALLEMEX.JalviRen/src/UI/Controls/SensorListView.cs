/*
 * Shows the sensors of an ISensorContainer as a details list with name, node, input, type, last
 * reading and reading date columns, and keeps the rows current from static engine events. Setting
 * SensorContainer subscribes to the container's add and remove events and rebuilds every row
 * through RefreshSensors, which also fills the static type lookup tables that the other row
 * builders read. Each row carries its Sensor entity in Tag. Image index 0 or 1 marks normal or
 * alarm, and 2 is added for a moment when a reading arrives. Handlers raised off the UI thread
 * re-post themselves to it before touching rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.IO;
using System.Collections.ObjectModel;
using CALLEMEX.JalviRen.Actions;
using System.Threading;
using EventHandler = CALLEMEX.JalviRen.Engine.EventHandler;

namespace CALLEMEX.JalviRen.UI.Controls
{
	internal class SensorListView : ListViewNF, ISensorControl
	{
        /// <summary>
        /// Year comes first so that the text order of the date column follows time order within one
        /// century, e.g. "24/03/05-14:00:00" sorts before "24/11/01-09:00:00". In a .NET custom
        /// format, "/" and ":" are replaced by the current culture's separators.
        /// </summary>
        internal const string DATEFORMAT_SORTABLE = "yy/MM/dd-HH:mm:ss";
        
        private ISensorContainer sensorContainer;

        public SensorListView()
		{
			InitializeComponent();

            // The events are static, so every instance subscribes here and must unsubscribe in
            // Dispose.
            EventHandler.ReadingInserted += new MessageHandler<SensorData>(EventHandler_ReadingInserted);
            EventHandler.EventTriggered += new EventDelegate(EventHandler_EventTriggered);
            Sensor.SensorUpdated += new Action<Sensor>(Sensor_SensorUpdated);
            SensorAlarm.Deleted += new Action<SensorAlarm>(SensorAlarm_Deleted);
        }

        /// <summary>
        /// Re-reads the sensor from the database rather than trusting the passed object. It then
        /// rewrites every column of its row and replaces Tag, so that later readers of Tag see the
        /// fresh entity.
        /// </summary>
        void Sensor_SensorUpdated(Sensor sensor)
        {
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the raising thread waits until the row has been
                // rewritten.
                Invoke(new Action<Sensor>(Sensor_SensorUpdated), sensor);
                return;
            }

            Sensor updated = null;
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                // With tracking off, LINQ to SQL also turns off deferred loading, so Node must be
                // loaded eagerly. Otherwise Node would not be available after the context is
                // disposed, and the PhyID column below needs it.
                db.ObjectTrackingEnabled = false;
                DataLoadOptions loadopt = new DataLoadOptions();
                loadopt.LoadWith<Sensor>(s => s.Node);
                db.LoadOptions = loadopt;
                updated = db.Sensor.SingleOrDefault(s => s.ID == sensor.ID);
            }

            if (updated != null)
            {
                ListViewItem lvi = FindSensorLVI(sensor.ID);
                if (lvi != null)
                {
                    lvi.SubItems[0].Text = updated.Name;
                    lvi.SubItems[1].Text = updated.Node.PhyID.ToString();
                    // The input is shown counting from one, so stored input 0 appears as "1".
                    lvi.SubItems[2].Text = (updated.Input + 1).ToString();
                    // The static lookup tables must already be filled by RefreshSensors. A type ID
                    // missing from them throws KeyNotFoundException.
                    lvi.SubItems[3].Text = GetSensorTypeCategory(updated.SensorType);
                    SensorData lastReading = LastReadingCache.GetLastReading(sensor.ID);
                    string readingString = GetReadingString(lastReading, updated.SensorType);
                    lvi.SubItems[4].Text = readingString;
                    lvi.SubItems[5].Text = lastReading != null ? lastReading.LocalDate.ToString(DATEFORMAT_SORTABLE) : STR_NO_VAL;
                    lvi.Tag = updated;
                }
            }
        }

        /// <summary>
        /// Deleting one alarm does not mean the sensor is clear, so the icon is recomputed from the
        /// remaining open alarm events.
        /// </summary>
        void SensorAlarm_Deleted(SensorAlarm sensorAlarm)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<SensorAlarm>(SensorAlarm_Deleted), sensorAlarm);
                return;
            }

            foreach (ListViewItem lvi in Items)
            {
                // Every row's Tag holds a Sensor, set by SensorLVI or Sensor_SensorUpdated.
                Sensor s = (Sensor)lvi.Tag;
                if (s.ID == sensorAlarm.SensorID)
                {
                    lvi.ImageIndex = IsInAlarm(s.ID) ? 1 : 0;
                    return;
                }
            }
        }

        void EventHandler_EventTriggered(EventInfo eventInfo)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventDelegate(EventHandler_EventTriggered), eventInfo);
                return;
            }

            foreach (ListViewItem lvi in Items)
            {
                Sensor s = (Sensor)lvi.Tag;
                if (s.ID == eventInfo.SensorID)
                {
                    // A triggered event sets the alarm icon at once without a query. A cleared
                    // event asks the database, because another alarm on the same sensor may still
                    // be open.
                    if (eventInfo.State)
                    {
                        lvi.ImageIndex = 1;
                        return;
                    }
                    lvi.ImageIndex = IsInAlarm(s.ID) ? 1 : 0;
                    return;
                }
            }
        }

        #region ISensorControl methods
  
        public event System.EventHandler SelectedSensorsChanged;

        /// <summary>
        /// Raised once for each item selection flip, so selecting a range of rows raises it once
        /// per affected item.
        /// </summary>
        protected virtual void OnSelectedSensorsChanged(EventArgs e)
        {
            if (SelectedSensorsChanged != null)
                SelectedSensorsChanged(this, e);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISensorContainer SensorContainer
        {
            get { return sensorContainer; }
            set
            {
                // Assigning the same container does nothing. Assigning null detaches the old
                // container and leaves the list empty after the refresh.
                if (value != sensorContainer)
                {
                    if (sensorContainer != null)
                    {
                        sensorContainer.SensorsAdded -= sensorContainer_SensorsAdded;
                        sensorContainer.SensorsRemoved -= sensorContainer_SensorsRemoved;
                    }

                    sensorContainer = value;

                    if (sensorContainer != null)
                    {
                        sensorContainer.SensorsAdded += sensorContainer_SensorsAdded;
                        sensorContainer.SensorsRemoved += sensorContainer_SensorsRemoved;
                    }

                    RefreshSensors();
                }
            }
        }

        protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
        {
            base.OnItemSelectionChanged(e);
            OnSelectedSensorsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The IDs are copied to a list once, so that repeated Contains checks do not re-enumerate
        /// a possibly lazy sequence. A notification is raised for each removed row that was
        /// selected, because it leaves the selection silently.
        /// </summary>
        private void sensorContainer_SensorsRemoved(IEnumerable<int> sensorIDs)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<IEnumerable<int>>(sensorContainer_SensorsRemoved), sensorIDs);
                return;
            }
            List<int> sIDs = sensorIDs.ToList();
            this.BeginUpdate();
            // The rows are walked over a copy, since Mono's item collection moves under a removal.
            foreach (ListViewItem lvi in Items.Cast<ListViewItem>().ToList())
            {
                Sensor s = (Sensor)lvi.Tag;
                if (sIDs.Contains(s.ID))
                {
                    bool selected = lvi.Selected;
                    Items.Remove(lvi);
                    if (selected)
                        OnSelectedSensorsChanged(EventArgs.Empty);
                }
            }
            this.EndUpdate();
        }

        /// <summary>
        /// Linear search over the rows; returns null when no row shows that sensor.
        /// </summary>
        private ListViewItem FindSensorLVI(int sensorID)
        {
            foreach (ListViewItem lvi in Items)
            {
                if (((Sensor)lvi.Tag).ID == sensorID)
                {
                    return lvi;
                }
            }

            return null;
        }

        /// <summary>
        /// The new rows are appended at the end. The lookup tables must already be filled, as in
        /// Sensor_SensorUpdated.
        /// </summary>
        private void sensorContainer_SensorsAdded(IEnumerable<int> sensorIDs)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<IEnumerable<int>>(sensorContainer_SensorsAdded), sensorIDs);
                return;
            }
            // A concrete list lets LINQ to SQL translate Contains into an IN filter in the query.
            List<int> sIDs = sensorIDs.ToList();
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                db.ObjectTrackingEnabled = false;
                DataLoadOptions loadopt = new DataLoadOptions();
                loadopt.LoadWith<Sensor>(s => s.Node);
                db.LoadOptions = loadopt;


                this.BeginUpdate();
                foreach (Sensor s in db.Sensor.Where(s => sIDs.Contains(s.ID)))
                {
                    ListViewItem lvi = SensorLVI(s);
                    this.Items.Add(lvi);
                }

                this.EndUpdate();
            }
        }

        bool rawData;
        /// <summary>
        /// Switching between raw values and converted values with units rebuilds all rows, because
        /// the reading text is formatted only when a row is built or a reading arrives.
        /// </summary>
        public bool RawData
        {
            get
            {
                return rawData;
            }
            set
            {
                if (value != rawData)
                {
                    rawData = value;
                    RefreshSensors();
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch. It fills the lookup tables, reads the container's IDs,
        /// loads those sensors with their nodes in one query, and lets the orderer sort the query
        /// when one is set. With no container, the list is left empty.
        /// </summary>
        public void RefreshSensors()
        {
            InitLookupTables();
            this.BeginUpdate();
            this.Items.Clear();
            if (sensorContainer != null)
            {
                // The IDs are materialised so that the query can use them in an IN filter.
                List<int> ids = sensorContainer.GetSensorIDs().ToList();

                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;
                    DataLoadOptions loadopt = new DataLoadOptions();
                    loadopt.LoadWith<Sensor>(s => s.Node);
                    db.LoadOptions = loadopt;

                    var q = db.Sensor.Where(s => ids.Contains(s.ID));
                    if (orderer != null)
                        q = orderer.Sort(q);

                    foreach (Sensor s in q)
                    {
                        ListViewItem lvi = SensorLVI(s);
                        this.Items.Add(lvi);
                    }
                }
            }
            this.EndUpdate();
        }

        /// <summary>
        /// Sets each row's selection to the predicate's result. The changed flag records whether
        /// any row flipped, so the final notification is skipped when every row already matched.
        /// </summary>
        public void SelectSensors(Predicate<Sensor> condition)
        {
            bool changed = false;
            foreach (ListViewItem lvi in Items)
            {
                Sensor s = (Sensor)lvi.Tag;
                bool shouldBeSelected = condition(s);
                changed |= shouldBeSelected != lvi.Selected;
                lvi.Selected = shouldBeSelected;
            }
            if (changed)
                OnSelectedSensorsChanged(EventArgs.Empty);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<Sensor> SelectedSensors
        {
            // Builds a new snapshot on each read, in row order. Changing the list later does not
            // alter a returned collection.
            get
            {
                List<Sensor> selected = new List<Sensor>();
                foreach (ListViewItem lvi in Items)
                {
                    if (lvi.Selected)
                    {
                        Sensor sensor = (Sensor)lvi.Tag;
                        selected.Add(sensor);
                    }
                }
                return selected.AsReadOnly();
            }
        }

        SensorOrderer orderer = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SensorOrderer Orderer
        {
            get
            {
                return orderer;
            }
            set
            {
                // The orderer serves both as the row comparer for ListView.Sort and as the query
                // sorter in RefreshSensors.
                if (value != orderer)
                {
                    orderer = value;
                    ListViewItemSorter = orderer;
                    Sort();
                }
            }
        }
        #endregion

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);

            // Without an orderer, column clicks do not sort.
            if (orderer != null)
            {
                // The switch maps display column positions to sort keys in the order the columns
                // were added (name, node, input, type, reading, date). Any other column index
                // throws.
                SensorOrderer.SensorOrder o = SensorOrderer.SensorOrder.Name;
                switch (e.Column)
                {
                    case 0: o = SensorOrderer.SensorOrder.Name; break;
                    case 1: o = SensorOrderer.SensorOrder.Node; break;
                    case 2: o = SensorOrderer.SensorOrder.Input; break;
                    case 3: o = SensorOrderer.SensorOrder.Category; break;
                    case 4: o = SensorOrderer.SensorOrder.LastReading; break;
                    case 5: o = SensorOrderer.SensorOrder.LastReadingDate; break;
                    default: throw new NotImplementedException();
                }

                // Clicking the column that is already the sort key reverses the direction.
                // Clicking a different column switches the key and keeps the current direction.
                if (o == orderer.Order)
                {
                    orderer.ToggleSortDirection();
                }
                else
                {
                    orderer.Order = o;
                }

                // Change column headers to show UpArrow or DownArrow for the
                // current sorting direction.
                for (int i = 0; i < this.Columns.Count; i++)
                {
                    if (i != e.Column)
                    {
                        this.Columns[i].ImageIndex = -1;
                    }
                    else
                    {
                        // Only the clicked column shows an arrow, chosen from image 4 or 5 by
                        // direction. Index -1 clears the image on the others.
                        this.Columns[i].ImageIndex = (orderer.Direction == SensorOrderer.SortDirection.Ascending) ? 4 : 5;
                    }
                }

                this.Sort();
            }
        }

        /// <summary>
        /// Opens a short-lived context of its own for callers that have none.
        /// </summary>
        private static bool IsInAlarm(int sensorID)
        {
            bool result;
            using (var db = Database.CreateDataContext())
            {
                db.ObjectTrackingEnabled = false;
                result = IsInAlarm(sensorID, db);
            }
            return result;
        }

        /// <summary>
        /// A sensor counts as in alarm when any of its alarms has at least one event with no
        /// OffDate, meaning the event has not yet been switched off.
        /// </summary>
        private static bool IsInAlarm(int sensorID, JalvirenDataContext db)
        {
            return db.SensorAlarm.Where((sa) => sa.SensorID == sensorID && sa.Event.Where(e => !e.OffDate.HasValue).Select(e => e.OffDate).Count() > 0).Count() > 0;
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

                // The static events would otherwise keep calling this control after disposal.
                // Removing with a new delegate works because delegate equality compares target and
                // method.
                EventHandler.ReadingInserted -= new MessageHandler<SensorData>(EventHandler_ReadingInserted);
                SensorAlarm.Deleted -= new Action<SensorAlarm>(SensorAlarm_Deleted);
                Sensor.SensorUpdated -= new Action<Sensor>(Sensor_SensorUpdated);
                EventHandler.EventTriggered -= new EventDelegate(EventHandler_EventTriggered);
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Swaps between two image lists that use the same keys at indices 0 to 5, so row and
        /// column image indices stay valid either way. Reading the property reports whether the
        /// touch list is the current one.
        /// </summary>
        public bool TouchScreen
        {
            set
            {
                if (value != TouchScreen)
                {
                    SmallImageList = value ? imageListTouch : imageList;
                }
            }
            get
            {
                return SmallImageList.Equals(imageListTouch);
            }
        }

        /// <summary>
        /// Passed boxed as the work item's state, so the pool thread gets its own copy of the row
        /// reference and delay.
        /// </summary>
        private struct UnhighlightParams
        {
            public ListViewItem sensorItem;
            public int delay;
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SensorListView));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.imageListTouch = new System.Windows.Forms.ImageList(this.components);
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colNode = new System.Windows.Forms.ColumnHeader();
            this.colInput = new System.Windows.Forms.ColumnHeader();
            this.colLastReading = new System.Windows.Forms.ColumnHeader();
            this.colLastReadingDate = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Sensor.ico");
            this.imageList.Images.SetKeyName(1, "Sensor_offline.ico");
            this.imageList.Images.SetKeyName(2, "Sensor_reading.ico");
            this.imageList.Images.SetKeyName(3, "Sensor_autonomous_reading.ico");
            this.imageList.Images.SetKeyName(4, "DownArrow.png");
            this.imageList.Images.SetKeyName(5, "UpArrow.png");
            // 
            // imageListTouch
            // 
            this.imageListTouch.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTouch.ImageStream")));
            this.imageListTouch.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTouch.Images.SetKeyName(0, "Sensor.ico");
            this.imageListTouch.Images.SetKeyName(1, "Sensor_offline.ico");
            this.imageListTouch.Images.SetKeyName(2, "Sensor_reading.ico");
            this.imageListTouch.Images.SetKeyName(3, "Sensor_autonomous_reading.ico");
            this.imageListTouch.Images.SetKeyName(4, "DownArrow.png");
            this.imageListTouch.Images.SetKeyName(5, "UpArrow.png");
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 126;
            // 
            // colNode
            // 
            this.colNode.Text = "Node";
            this.colNode.Width = 54;
            // 
            // colInput
            // 
            this.colInput.Text = "Input";
            this.colInput.Width = 41;
            // 
            // colLastReading
            // 
            this.colLastReading.Text = "Last Reading";
            this.colLastReading.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colLastReading.Width = 89;
            // 
            // colLastReadingDate
            // 
            this.colLastReadingDate.Text = "Reading Date";
            this.colLastReadingDate.Width = 132;
            // 
            // colType
            // 
            this.colType.Text = "Type";
            // 
            // SensorListView
            // 
            this.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colNode,
            this.colInput,
            this.colType,
            this.colLastReading,
            this.colLastReadingDate});
            this.FullRowSelect = true;
            this.GridLines = true;
            this.HideSelection = false;
            this.SmallImageList = this.imageList;
            this.View = System.Windows.Forms.View.Details;
            this.ResumeLayout(false);

		}

        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ImageList imageListTouch;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colNode;
        private System.Windows.Forms.ColumnHeader colInput;
        private System.Windows.Forms.ColumnHeader colLastReading;
        private System.Windows.Forms.ColumnHeader colLastReadingDate;
        private System.Windows.Forms.ColumnHeader colType;
        private System.ComponentModel.IContainer components;
		#endregion

        /// <summary>
        /// Builds one row with the same six texts, in the same order, as Sensor_SensorUpdated
        /// writes. The icon is set from the alarm state, using the caller's sensor, which must
        /// already have Node loaded.
        /// </summary>
        ListViewItem SensorLVI(Sensor sensor)
        {
            ListViewItem lvi = null;
            using (var db = Database.CreateDataContext())
            {
                db.ObjectTrackingEnabled = false;

                bool inAlarm = IsInAlarm(sensor.ID, db);
                SensorData lastReading = LastReadingCache.GetLastReading(sensor.ID);
                bool hasLastReading = lastReading != null;
                string readingString = GetReadingString(lastReading, sensor.SensorType);

                // PhyID is cast to uint, so it prints as an unsigned number.
                lvi = new ListViewItem(new string[]{	sensor.Name, 
                                                                ((uint)sensor.Node.PhyID).ToString(), 
                                                                (sensor.Input + 1).ToString(), 
                                                                GetSensorTypeCategory(sensor.SensorType),
                                                                readingString,
                                                                hasLastReading ? lastReading.LocalDate.ToString(DATEFORMAT_SORTABLE) : STR_NO_VAL
                                                            },
                                            inAlarm ? 1 : 0);
                lvi.Tag = sensor;
            }
            return lvi;
        }

        /// <summary>
        /// Shown in place of a reading or date when the sensor has no cached reading yet.
        /// </summary>
        const string STR_NO_VAL = "---";
        /// <summary>
        /// Formats a reading for display. Raw values get digit grouping only. Converted values use
        /// "N", giving two decimals with grouping, e.g. 21.456 becomes "21.46", followed by a space
        /// and the type's unit when the unit is not empty.
        /// </summary>
        private string GetReadingString(SensorData lastReading, byte sensorTypeID)
        {
            if (lastReading == null)
                return STR_NO_VAL;

            StringBuilder readingSb = new StringBuilder();

            if (rawData)
            {
                readingSb.Append(lastReading.Value.ToString("#,#"));
            }
            else
            {
                readingSb.Append(lastReading.Converted.ToString("N"));
                string unit = GetSensorTypeUnit(sensorTypeID);
                if (!string.IsNullOrEmpty(unit))
                {
                    readingSb.Append(' ');
                    readingSb.Append(unit);
                }
            }

            return readingSb.ToString();
        }

        /// <summary>
        /// Filled once per process and shared by every instance, so sensor types added or changed
        /// later are not seen until restart.
        /// </summary>
        static Dictionary<byte, string> stToCategory;
        static Dictionary<byte, string> stToUnit;

        static void InitLookupTables()
        {
            // Each table is filled only while it is still null. Adding a duplicate type ID would
            // throw from Dictionary.Add.
            if (stToCategory == null)	// Fill tables for first time
            {
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    stToCategory = new Dictionary<byte, string>();
                    foreach (SensorType st in db.SensorType)
                    {
                        stToCategory.Add(st.ID, st.Category);
                    }
                }
            }

            if (stToUnit == null)	// Fill tables for first time
            {
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    stToUnit = new Dictionary<byte, string>();
                    foreach (SensorType st in db.SensorType)
                    {
                        stToUnit.Add(st.ID, st.Unit);
                    }
                }
            }
        }

        static string GetSensorTypeCategory(byte sensorTypeID)
        {
            return stToCategory[sensorTypeID];
        }

        static string GetSensorTypeUnit(byte sensorTypeID)
        {
            return stToUnit[sensorTypeID];
        }

        /// <summary>
        /// Updates only the first row for the reading's sensor. It rewrites the reading and date
        /// columns by their current column positions and flashes the row's icon.
        /// </summary>
        void EventHandler_ReadingInserted(CallemexIOStreamAdapter adapter, SensorData reading)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MessageHandler<SensorData>(EventHandler_ReadingInserted), adapter, reading);
                return;
            }

            try
            {
                this.BeginUpdate();

                foreach (ListViewItem lvi in Items)
                {
                    Sensor s = (Sensor)lvi.Tag;
                    if (s.ID == reading.Sensor)
                    {
                        lvi.SubItems[colLastReading.Index].Text = GetReadingString(reading, s.SensorType);
                        lvi.SubItems[colLastReadingDate.Index].Text = reading.LocalDate.ToString(DATEFORMAT_SORTABLE);

                        // The list is re-sorted only when either reading column header text begins
                        // with an asterisk.
                        if (colLastReadingDate.Text.StartsWith("*") || colLastReading.Text.StartsWith("*"))
                            this.Sort();

                        // Only a row at 0 or 1 is raised to 2 or 3. A second reading during the
                        // flash is therefore not added twice, and the later subtraction cannot go
                        // below the base icon.
                        if (lvi.ImageIndex <= 1)
                        {
                            lvi.ImageIndex += 2;
                            UnhighlightParams param;
                            param.delay = 300;
                            param.sensorItem = lvi;
                            // The wait runs on a pool thread, so the UI thread is not blocked
                            // during the 300 ms delay.
                            ThreadPool.QueueUserWorkItem(UnhighlightSensor, param);
                        }
                        break;
                    }
                }

                this.EndUpdate();
            }
            catch (ObjectDisposedException ex)
            {
                ErrorHandler.Handle(ex, false);
            }
            catch (NullReferenceException ex)
             {
                ErrorHandler.Handle(ex, false);
            }
        }

        /// <summary>
        /// Runs twice for each flash. The first pass is on the pool thread, where InvokeRequired is
        /// true; it sleeps for the delay and posts itself back to the UI thread with the same
        /// state. The second pass, on the UI thread, subtracts 2, e.g. 3 returns to 1.
        /// </summary>
        void UnhighlightSensor(object oParam)
        {
            UnhighlightParams p = (UnhighlightParams)oParam;

            if (this.InvokeRequired)
            {
                try
                {
                    Thread.Sleep(p.delay);
                    // TimerCallback is used only because its single object parameter matches this
                    // method's signature.
                    this.BeginInvoke(new System.Threading.TimerCallback(UnhighlightSensor), oParam);
                }
                catch (Exception) { }
                return;
            }

            // The check leaves the icon untouched if an alarm event has already reset it to 0 or 1
            // during the delay.
            if (p.sensorItem.ImageIndex >= 2)
                p.sensorItem.ImageIndex -= 2;
        }
    }
}

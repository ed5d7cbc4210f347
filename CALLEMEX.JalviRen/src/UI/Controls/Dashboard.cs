/*
 * Shows one SensorGauge per sensor of the attached ISensorContainer in a flow panel, lets the user
 * select gauges by mouse, keyboard or predicate, and raises SelectedSensorsChanged when the
 * selection changes. Setting SensorContainer subscribes to its add, remove and header events and
 * rebuilds everything through UpdateDashboard, which swaps the header control and then calls
 * RefreshSensors. Sensors are read from the database in LoadSensors; lists longer than
 * MIN_ASYNC_LOAD_COUNT go through the BackgroundWorker, and areLoadSensors lets only one
 * background load run at a time. lastSelectedIndex is the anchor for Shift ranges and arrow moves
 * and has to track the panel's control indexes.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using CALLEMEX.JalviRen.DB;
using System.Threading;
using System.Data.Linq;
using CALLEMEX.JalviRen.Data;
using Action = System.Action;

#endregion

namespace CALLEMEX.JalviRen.UI.Controls
{
    internal class Dashboard : UserControl, ISensorControl
    {
        private const string STR_NO_VAL = "---";
        /// <summary>
        /// Above this many IDs, sensors load on the background worker with a progress bar; at or
        /// below it they load synchronously on the UI thread, so 20 IDs load at once and 21 go to
        /// the background.
        /// </summary>
        private const int MIN_ASYNC_LOAD_COUNT = 20;

        private ContextMenuStrip sensorContextMenuStrip;
        /// <summary>
        /// Starts signalled; LoadSensorsAsync consumes the signal before starting the worker and
        /// RunWorkerCompleted sets it again, so background loads run one after another.
        /// </summary>
        private AutoResetEvent areLoadSensors;
        /// <summary>
        /// Panel index of the gauge last clicked or reached by arrow keys, used as the anchor for
        /// Shift ranges and keyboard moves; -1 means there is no anchor.
        /// </summary>
        private int lastSelectedIndex = -1;
        private bool rawData;
        private bool canSelectMultipleSensors = true;
        private byte? lastSelectedInput;
        private ISensorContainer sensorContainer;
        private Control headerControl;
        private bool showNode;
        /// <summary>
        /// Sorts both the database query in LoadSensors and the existing gauges in SortGauges; null
        /// keeps query order and leaves shown gauges as they are.
        /// </summary>
        private SensorOrderer orderer;

        private IContainer components;
        private FlowLayoutPanel flpSensors;
        private BackgroundWorker bgLoadSensors;
        private ProgressBar progressBar1;

        #region Event handlers

        public event EventHandler SelectedSensorsChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="Dashboard"/> class.
        /// </summary>
        public Dashboard()
        {
            InitializeComponent();
            areLoadSensors = new AutoResetEvent(true);
        }

        #endregion

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="Dashboard"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
                areLoadSensors.Close();
            }
            base.Dispose(disposing);
        }

        private void sensorContainer_SensorsRemoved(IEnumerable<int> sensorIDs)
        {
            if (InvokeRequired)
            {
                // Container events can arrive on other threads; Invoke reruns this handler
                // synchronously on the UI thread before any control is touched.
                Invoke(new Action<IEnumerable<int>>(sensorContainer_SensorsRemoved), sensorIDs);
                return;
            }

            List<int> sIDs = sensorIDs.ToList();

            // Suspending layout lets the panel reflow once after all removals instead of after
            // each one.
            flpSensors.SuspendLayout();
            bool selectedChanged = false;
            foreach (int sID in sIDs)
            {
                // Gauges are named after their sensor ID in CreateSensorGauge, so the key lookup
                // finds them; an ID without a gauge gives null and is skipped.
                SensorGauge gauge = (SensorGauge)flpSensors.Controls[sID.ToString()];
                if (gauge == null)
                    continue;
                int gaugeIndex = flpSensors.Controls.IndexOf(gauge);
                // Removing a gauge shifts every later index down by one, so the anchor moves with
                // it: with the anchor at 5, removing index 2 leaves it at 4, and removing index 5
                // itself clears it.
                if (gaugeIndex == lastSelectedIndex)
                    lastSelectedIndex = -1;
                else if (gaugeIndex < lastSelectedIndex)
                    lastSelectedIndex--;
                // Only removing a selected gauge changes SelectedSensors, so the event is raised
                // once at the end if any removed gauge was selected.
                selectedChanged |= gauge.Selected;
                gauge.DetachEvents();
                flpSensors.Controls.RemoveByKey(sID.ToString());
                gauge.Dispose();
            }
            flpSensors.ResumeLayout();

            if(selectedChanged)
                OnSelectedSensorsChanged(EventArgs.Empty);
        }

        private void sensorContainer_SensorsAdded(IEnumerable<int> sensorIDs)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<IEnumerable<int>>(sensorContainer_SensorsAdded), sensorIDs);
                return;
            }

            // Large additions load in the background and are appended when the worker completes;
            // small ones are built and appended here at once, in both cases after the gauges
            // already shown.
            if (sensorIDs.ToList().Count > MIN_ASYNC_LOAD_COUNT)
                LoadSensorsAsync(sensorIDs.ToList());
            else
                flpSensors.Controls.AddRange(LoadSensors(sensorIDs));
        }

        protected virtual void OnSelectedSensorsChanged(EventArgs e)
        {
            if (SelectedSensorsChanged != null)
                SelectedSensorsChanged(this, e);
        }

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISensorContainer SensorContainer
        {
            get { return sensorContainer; }
            set
            {
                // Assigning the same container again does nothing, so the gauges are not rebuilt
                // for no change.
                if (!ReferenceEquals(sensorContainer, value))
                {
                    // Handlers move from the old container to the new one, so only the current
                    // container can add, remove or replace content.
                    if (sensorContainer != null)
                    {
                        sensorContainer.SensorsAdded -= sensorContainer_SensorsAdded;
                        sensorContainer.SensorsRemoved -= sensorContainer_SensorsRemoved;
                        sensorContainer.ReplaceHeaderControl -= sensorContainer_ReplaceHeaderControl;
                    }
                    if (value != null)
                    {
                        value.SensorsAdded += sensorContainer_SensorsAdded;
                        value.SensorsRemoved += sensorContainer_SensorsRemoved;
                        value.ReplaceHeaderControl += sensorContainer_ReplaceHeaderControl;
                    }

                    sensorContainer = value;

                    // Rebuilds header and gauges for the new container, or just clears the gauges
                    // when it is null.
                    UpdateDashboard();
                }
            }
        }

        void sensorContainer_ReplaceHeaderControl(object sender, EventArgs e)
        {
            ReplaceHeaderControl();
        }

       /// <summary>
       /// Disposes the current header, asks the container for a new one, docks it at the top and
       /// copies the container's ShowNode to every gauge; with no container the header is only
       /// removed and ShowNode is left unchanged.
       /// </summary>
       private void ReplaceHeaderControl()
        {
            if (headerControl != null)
            {
                Controls.Remove(headerControl);
                headerControl.Dispose();
                headerControl = null;
            }

            if (sensorContainer != null)
            {
                headerControl = sensorContainer.GetHeaderControl();
                if (headerControl != null)
                {
                    headerControl.Location = new Point();
                    headerControl.Width = ClientSize.Width;
                    headerControl.Dock = DockStyle.Top;
                    Controls.Add(headerControl);
                    // After Add the header is at the end of Controls; pinning it at index 2,
                    // behind flpSensors and progressBar1, makes docking place the Top header first
                    // so the Fill panel takes the space below it.
                    Controls.SetChildIndex(headerControl, 2);
                    PerformLayout();
                }
                ShowNode = sensorContainer.ShowNode;
            }
        }

        /// <summary>
        /// Setting it pushes the value to every current gauge; gauges created later pick it up in
        /// CreateSensorGauge.
        /// </summary>
        public bool RawData
        {
            get { return rawData; }
            set
            {
                if (value != rawData)
                {
                    rawData = value;
                    foreach (SensorGauge g in flpSensors.Controls)
                        g.RawData = value;
                }
            }
        }

        /// <summary>
        /// Propagates like RawData and is also overwritten from the container each time the header
        /// is replaced.
        /// </summary>
        public bool ShowNode
        {
            get { return showNode; }
            set
            {
                if (showNode != value)
                {
                    showNode = value;
                    foreach (SensorGauge g in flpSensors.Controls)
                        g.ShowNode = value;
                }
            }
        }

        /// <summary>
        /// Handed to gauges only in CreateSensorGauge, so a changed menu reaches gauges created
        /// afterwards.
        /// </summary>
        public ContextMenuStrip SensorContextMenuStrip
        {
            get { return sensorContextMenuStrip; }
            set { sensorContextMenuStrip = value; }
        }

        #endregion

        private void UpdateDashboard()
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the rebuild on the UI thread without waiting, so a container
                // set from another thread returns at once.
                BeginInvoke(new Action(UpdateDashboard));
                return;
            }

            ReplaceHeaderControl();
            RefreshSensors();
        }

        #region Sensor gauge handling

        /// <summary>
        /// Builds a gauge that mirrors the dashboard's ShowNode, RawData and context menu and
        /// reports mouse and key input back here; its Name is the sensor ID, the key
        /// sensorContainer_SensorsRemoved uses to find it.
        /// </summary>
        private SensorGauge CreateSensorGauge(Sensor sensor)
        {
            SensorGauge g = new SensorGauge(sensor) 
            {
                ShowNode = ShowNode,
                Margin = new System.Windows.Forms.Padding(0)
            };
            g.MouseDown += new MouseEventHandler(SensorGauge_MouseDown);
            g.KeyDown += new KeyEventHandler(SensorGauge_KeyDown);
            g.ContextMenuStrip = sensorContextMenuStrip;
            g.RawData = RawData;
            g.Name = sensor.ID.ToString();
            return g;
        }

        private void SensorGauge_KeyDown(object sender, KeyEventArgs e)
        {
            if (flpSensors.Controls.Count == 0) return;

            // With no anchor, or a single gauge, any arrow key selects the first gauge and makes
            // it the anchor without clearing other selected gauges; the event fires only if that
            // gauge was not selected before.
            if (flpSensors.Controls.Count == 1 || lastSelectedIndex < 0)
            {
                switch (e.KeyCode)
                {
                    case Keys.Left:
                    case Keys.Up:
                    case Keys.Right:
                    case Keys.Down:
                        SensorGauge g = (SensorGauge)flpSensors.Controls[0];
                        bool selected = !g.Selected;
                        g.Selected = true;
                        if (selected)
                        {
                            lastSelectedIndex = 0;
                            OnSelectedSensorsChanged(EventArgs.Empty);
                        }
                        break;
                }
                return;
            }


            int deltaX = 0, deltaY = 0;

            // The anchor gauge is where the move starts; any key other than the four arrows ends
            // the handler in the switch below.
            SensorGauge g1 = (SensorGauge)flpSensors.Controls[lastSelectedIndex];
            Point testPoint = g1.Location;
            switch (e.KeyCode)
            {
                case Keys.Up:
                    deltaY = -1;
                    break;
                case Keys.Down:
                    deltaY = +1;
                    break;
                case Keys.Left:
                    deltaX = -1;
                    break;
                case Keys.Right:
                    deltaX = +1;
                    break;
                default:
                    return;
            }

            List<Point> points = flpSensors.Controls.Cast<Control>().ToList().ConvertAll(control => control.Location);

            // The probe point is the centre of the anchor gauge shifted by one gauge size in the
            // key's direction; for a 100x50 gauge at (0,0), Right gives (150,25), the centre of an
            // equally sized right neighbour.
            testPoint = new Point(g1.Left + g1.Width / 2 + g1.Width * deltaX, g1.Top + g1.Height / 2 + g1.Height * deltaY);
            // A probe that lands on no child, for example past the last gauge of a row, leaves
            // selection and anchor unchanged.
            Control newControlFound = flpSensors.GetChildAtPoint(testPoint);

            if (newControlFound != null)
            {
                SensorGauge newGaugeFound = (SensorGauge)newControlFound;
                bool selectedChanged = false;
                // Without Shift the found gauge becomes the only selection; with Shift it is added
                // to the current one, and either way it becomes the new anchor.
                if (!e.Shift)
                {
                    foreach (SensorGauge gauge in flpSensors.Controls)
                        if (!gauge.Equals(newGaugeFound))
                        {
                            selectedChanged |= gauge.Selected;
                            gauge.Selected = false;
                        }
                        else
                        {
                            selectedChanged |= !gauge.Selected;
                            gauge.Selected = true;
                        }
                }
                else
                {
                    selectedChanged = !newGaugeFound.Selected;
                    newGaugeFound.Selected = true;
                }

                lastSelectedIndex = flpSensors.Controls.IndexOf(newGaugeFound);
                if (selectedChanged)
                    OnSelectedSensorsChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds a new read-only list on each call, in panel order, from the gauges whose Selected
        /// is true.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<Sensor> SelectedSensors
        {
            get 
            {
                List<Sensor> sensors = new List<Sensor>();
                foreach (SensorGauge gauge in flpSensors.Controls)
                    if (gauge.Selected)
                        sensors.Add(gauge.Sensor);
                return sensors.AsReadOnly();
            }
        }

        private void SensorGauge_MouseDown(object sender, MouseEventArgs e)
        {
            bool selectedChanged = false;
            if (e.Button == MouseButtons.Left)
            {
                int gaugeIndex = flpSensors.Controls.IndexOf((Control)sender);

                // Shift selects exactly the gauges between anchor and clicked one, inclusive, and
                // clears the rest, keeping the anchor so later Shift clicks extend from it; anchor
                // 2 and click 5 select 2 to 5, and with anchor -1 the range runs from 0.
                if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    int lastIndex = Math.Min(lastSelectedIndex, gaugeIndex);
                    int thisIndex = Math.Max(lastSelectedIndex, gaugeIndex);

                    for (int i = 0; i < flpSensors.Controls.Count; i++)
                    {
                        SensorGauge g = (SensorGauge)flpSensors.Controls[i];
                        bool belongsToRange = (i >= lastIndex && i <= thisIndex);
                        selectedChanged |= belongsToRange != g.Selected;
                        g.Selected = belongsToRange;
                    }
                }
                else if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    // Ctrl toggles only the clicked gauge and moves the anchor to it; the event is
                    // raised every time.
                    SensorGauge g = (SensorGauge)sender;
                    selectedChanged = true;
                    g.Selected = !g.Selected;
                    lastSelectedIndex = flpSensors.Controls.IndexOf(g);
                }
                else
                {
                    // A plain click selects only the clicked gauge and makes it the anchor.
                    for (int i = 0; i < flpSensors.Controls.Count; i++)
                    {
                        SensorGauge g = (SensorGauge)flpSensors.Controls[i];
                        bool selected = (i == gaugeIndex);
                        selectedChanged |= selected != g.Selected;
                        g.Selected = selected;
                    }
                    lastSelectedIndex = gaugeIndex;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right click on a selected gauge keeps the whole selection so the context menu
                // acts on it; on an unselected gauge it first selects only that gauge.
                SensorGauge g = (SensorGauge)sender;
                if (!g.Selected)
                {
                    selectedChanged = true;
                    int gaugeIndex = flpSensors.Controls.IndexOf(g);
                    lastSelectedIndex = gaugeIndex;
                    for (int i = 0; i < flpSensors.Controls.Count; i++)
                    {
                        SensorGauge gauge = (SensorGauge)flpSensors.Controls[i];
                        gauge.Selected = i == gaugeIndex;
                    }
                }
            }

            if (selectedChanged)
                OnSelectedSensorsChanged(EventArgs.Empty);
        }

#endregion

        #region Load general sensors

        private SensorGauge[] LoadSensors(IEnumerable<int> sensorIDs)
        {
            return LoadSensors(sensorIDs, null);
        }

        /// <summary>
        /// Reads the requested sensors in one query and builds a gauge for each, in the orderer's
        /// order when one is set; a non-null e marks a background call, and only then is
        /// cancellation checked and progress reported. IDs with no matching row produce no gauge.
        /// </summary>
        private SensorGauge[] LoadSensors(IEnumerable<int> sensorIDs, DoWorkEventArgs e)
        {
            List<int> sIDs = sensorIDs.ToList();
            List<SensorGauge> gauges = new List<SensorGauge>();
            using (JalvirenDataContext context = Database.CreateDataContext())
            {
                // With tracking off, deferred loading is off too, so LoadWith is what brings each
                // Sensor's Node along in the same query before the context is disposed.
                context.ObjectTrackingEnabled = false;

                DataLoadOptions loadOptions = new DataLoadOptions();
                loadOptions.LoadWith<Sensor>(s => s.Node);
                context.LoadOptions = loadOptions;

                IQueryable<Sensor> query = context.Sensor
                    .Where(s => sIDs.Contains(s.ID));

                if (orderer != null)
                    query = orderer.Sort(query);

                // Held as a double so the percentage below is not computed with integer division.
                double countAll = query.Count();
                int countProcessed = 0;
                foreach (Sensor s in query)
                {
                    // On cancellation the loop stops and the partial list is returned, but
                    // RunWorkerCompleted discards it because Cancelled is set.
                    if (e != null && bgLoadSensors.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    gauges.Add(CreateSensorGauge(s));
                    if (e != null)
                    {
                        // The counter is incremented before dividing, so the last gauge reports
                        // 100; with 21 sensors the first reports 1/21*100 = 4.76, rounded to 5.
                        int percentage = (int)Math.Round((countProcessed += 1) / countAll * 100);
                        bgLoadSensors.ReportProgress(percentage);
                    }
                }
            }
            return gauges.ToArray();
        }

        #endregion

        #region Load sensors in background

        /// <summary>
        /// Runs on a worker thread; gauges are created here but added to the panel only in
        /// RunWorkerCompleted.
        /// </summary>
        private void bgLoadSensors_DoWork(object sender, DoWorkEventArgs e)
        {
            IEnumerable<int> sensorIDs = (IEnumerable<int>)e.Argument;
            e.Result = LoadSensors(sensorIDs, e);
        }

        /// <summary>
        /// Raised on the UI thread after each run, cancelled or not.
        /// </summary>
        private void bgLoadSensors_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBar1.Visible = false;
            if (!e.Cancelled && e.Result != null)
            {
                SensorGauge[] gauges = (SensorGauge[])e.Result;
                flpSensors.Controls.AddRange(gauges);
            }
            // Signals areLoadSensors after completed and cancelled runs alike, so a waiting
            // LoadSensorsAsync can start the next one.
            areLoadSensors.Set();
        }

        private void bgLoadSensors_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
        }

        #endregion

        /// <summary>
        /// A click on empty panel space, outside any gauge, clears the whole selection.
        /// </summary>
        private void flpSensors_MouseDown(object sender, MouseEventArgs e)
        {
            bool selectedChanged = false;
            foreach (SensorGauge gauge in flpSensors.Controls)
            {
                selectedChanged |= gauge.Selected;
                gauge.Selected = false;
            }

            if (selectedChanged)
            {
                OnSelectedSensorsChanged(EventArgs.Empty);
            }
        }


        /// <summary>
        /// Disposes every gauge and reloads the container's current sensors; SelectedSensorsChanged
        /// fires here even when nothing was selected.
        /// </summary>
        public void RefreshSensors()
        {
            //Remove all sensors
            for (int i = flpSensors.Controls.Count - 1; i >= 0; i--)
            {
                // Removing from the end keeps the remaining indexes valid during the loop.
                Control c = flpSensors.Controls[i];
                flpSensors.Controls.RemoveAt(i);
                c.Dispose();
            }
            OnSelectedSensorsChanged(EventArgs.Empty);
            lastSelectedIndex = -1;

            //Load new sensors
            if (sensorContainer != null)
            {
                // Asks a running background load to stop, so its gauges are discarded instead of
                // being added next to the new ones.
                bgLoadSensors.CancelAsync();
                List<int> sensorIDs = sensorContainer.GetSensorIDs().ToList();
                if (sensorIDs.Count > MIN_ASYNC_LOAD_COUNT)
                    LoadSensorsAsync(sensorIDs);
                else
                    flpSensors.Controls.AddRange(LoadSensors(sensorIDs));
            }
        }

        /// <summary>
        /// Replaces the selection with the gauges whose sensor matches the predicate; the anchor is
        /// left as it is.
        /// </summary>
        public void SelectSensors(Predicate<Sensor> condition)
        {
            bool selectedChanged = false;
            foreach (SensorGauge g in flpSensors.Controls)
            {
                bool selected = condition(g.Sensor);
                selectedChanged |= selected != g.Selected;
                g.Selected = selected;
            }

            if (selectedChanged)
                OnSelectedSensorsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Waits for the previous background load, then starts a new one with the progress bar
        /// reset; a null ID list starts nothing.
        /// </summary>
        private void LoadSensorsAsync(IEnumerable<int> sensorIDs)
        {
            if (sensorIDs != null)
            {
                // WaitOne both waits for and consumes the signal; it runs on the UI thread, so
                // DoEvents keeps messages flowing every 100 ms, without which the previous
                // worker's RunWorkerCompleted, which sets the event on this thread, could never
                // run.
                while (!areLoadSensors.WaitOne(100))
                    Application.DoEvents();
                progressBar1.Value = 0;
                progressBar1.Visible = true;
                bgLoadSensors.RunWorkerAsync(sensorIDs);
                
            }
        }

        #region ISensorControl Members

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SensorOrderer Orderer
        {
            get
            {
                return orderer;
            }
            set
            {
                // The new orderer reorders the gauges already shown and sorts later loads; null
                // leaves the current order.
                orderer = value;
                SortGauges();
            }
        }

        /// <summary>
        /// Sorts the sensors with the orderer as comparer and moves each gauge to its sorted index,
        /// which reorders them on screen since the flow panel lays out children in collection
        /// order; two gauges with equal Sensor keys would make Dictionary.Add throw.
        /// </summary>
        private void SortGauges()
        {
            if (orderer == null) return;

            Dictionary<Sensor, SensorGauge> sContainer = new Dictionary<Sensor, SensorGauge>();
            List<Sensor> sList = new List<Sensor>();
            foreach (SensorGauge g in flpSensors.Controls)
            {
                sContainer.Add(g.Sensor, g);
                sList.Add(g.Sensor);
            }
            sList.Sort(orderer);
            int index = 0;
            flpSensors.SuspendLayout();
            foreach (Sensor s in sList)
            {
                flpSensors.Controls.SetChildIndex(sContainer[s], index++);
            }
            flpSensors.ResumeLayout(true);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.flpSensors = new System.Windows.Forms.FlowLayoutPanel();
            this.bgLoadSensors = new System.ComponentModel.BackgroundWorker();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // flpSensors
            // 
            this.flpSensors.AutoScroll = true;
            this.flpSensors.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flpSensors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpSensors.Location = new System.Drawing.Point(0, 0);
            this.flpSensors.Name = "flpSensors";
            this.flpSensors.Size = new System.Drawing.Size(449, 228);
            this.flpSensors.TabIndex = 2;
            this.flpSensors.MouseDown += new System.Windows.Forms.MouseEventHandler(this.flpSensors_MouseDown);
            // 
            // bgLoadSensors
            // 
            this.bgLoadSensors.WorkerReportsProgress = true;
            this.bgLoadSensors.WorkerSupportsCancellation = true;
            this.bgLoadSensors.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgLoadSensors_DoWork);
            this.bgLoadSensors.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgLoadSensors_RunWorkerCompleted);
            this.bgLoadSensors.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgLoadSensors_ProgressChanged);
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 228);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(449, 23);
            this.progressBar1.TabIndex = 3;
            this.progressBar1.Visible = false;
            // 
            // Dashboard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flpSensors);
            this.Controls.Add(this.progressBar1);
            this.MinimumSize = new System.Drawing.Size(255, 185);
            this.Name = "Dashboard";
            this.Size = new System.Drawing.Size(449, 251);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

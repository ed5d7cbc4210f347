/*
 * Shows several sensors' readings over one period in one chart. The constructor sets up the date
 * axis and a default period, OnLoad draws once, and the Refresh button and the raw-values box both
 * redraw through RefreshGraph. Each redraw clears all curves and rebuilds them, opening one
 * DataProvider per sensor. The two pickers are the only store of the period: DateRange reads and
 * writes them directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CALLEMEX.Common.Data;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using ZedGraph;

namespace CALLEMEX.JalviRen.UI.Forms
{
    /// <summary>
    /// Draws the readings of several sensors over one period in a single chart, one line per
    /// sensor, converted or raw.
    /// </summary>
    public partial class Graphing : Form
    {
        private List<Sensor> sensors;

        /// <summary>
        /// The list is kept by reference and read again on every redraw, so changes the caller
        /// makes to it show at the next refresh.
        /// </summary>
        public Graphing(List<Sensor> sensors)
        {
            if (sensors == null)
            {
                throw new ArgumentNullException("sensors");
            }

            InitializeComponent();

            this.sensors = sensors;
            GraphPane pane = zedGraph.GraphPane;
            pane.Title.Text = "Sensor Readings";
            pane.XAxis.Title.Text = "Date";
            pane.XAxis.Type = AxisType.Date;
            // To is set first so From can be derived from it, giving a period that ends now and
            // starts 24 hours earlier.
            dtpTo.Value = DateTime.Now;
            dtpFrom.Value = dtpTo.Value.AddDays(-1);
        }

        /// <summary>
        /// Gets or sets the period that is drawn.
        /// </summary>
        public TimeRange DateRange
        {
            get
            {
                return new TimeRange(new DateTimeOffset(dtpFrom.Value), new DateTimeOffset(dtpTo.Value));
            }
            set
            {
                // The pickers show local time, so the offsets are converted before clamping; for
                // example, DateTimeOffset.MinValue becomes the picker's minimum instead of
                // throwing.
                dtpFrom.Value = Clamp(value.Start.LocalDateTime);
                dtpTo.Value = Clamp(value.End.LocalDateTime);
            }
        }

        // A DateTimePicker throws on dates outside its own range.
        private static DateTime Clamp(DateTime date)
        {
            if (date < DateTimePicker.MinimumDateTime)
                return DateTimePicker.MinimumDateTime;
            if (date > DateTimePicker.MaximumDateTime)
                return DateTimePicker.MaximumDateTime;
            return date;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Skips the database reads while the form is open in the designer.
            if (!DesignMode)
            {
                RefreshGraph();
            }
        }

        /// <summary>
        /// Reads every sensor's readings for the period through its own
        /// <see cref="DataProvider"/>, with the readings just outside the period so the lines
        /// reach its edges, and draws them.
        /// </summary>
        private void RefreshGraph()
        {
            // Equal start and end are rejected too, and since this returns before CurveList.Clear,
            // the chart keeps its previous curves.
            if (dtpFrom.Value >= dtpTo.Value)
            {
                MessageBox.Show("The start of the period must be before its end", "Graphing");
                return;
            }

            TimeRange range = DateRange;
            GraphPane pane = zedGraph.GraphPane;
            pane.CurveList.Clear();
            pane.YAxis.Title.Text = chkRaw.Checked ? "Raw Value" : "Value";

            // One rotator for the whole loop, so each sensor's line gets the next color.
            ColorSymbolRotator rotator = new ColorSymbolRotator();
            foreach (Sensor sensor in sensors)
            {
                PointPairList points = new PointPairList();
                using (DataProvider provider = new DataProvider(sensor))
                {
                    provider.UseRawValue = chkRaw.Checked;
                    foreach (KeyValuePair<DateTimeOffset, double> point in provider.GetData(range, DataProviderFlags.RangeStart | DataProviderFlags.RangeEnd))
                    {
                        points.Add(new XDate(point.Key.LocalDateTime), point.Value);
                    }
                }

                // Input is shown one-based, so Input 0 appears as "Input 1".
                pane.AddCurve(string.Format("{0} (Node {1} - Input {2})", sensor.Name, sensor.Node.PhyID, sensor.Input + 1),
                    points, rotator.NextColor, SymbolType.None);
            }

            // The axis limits come from the pickers, so the extra readings outside the period do
            // not widen the axis.
            pane.XAxis.Scale.Min = new XDate(dtpFrom.Value);
            pane.XAxis.Scale.Max = new XDate(dtpTo.Value);
            zedGraph.AxisChange();
            zedGraph.Invalidate();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshGraph();
        }

        private void chkRaw_CheckedChanged(object sender, EventArgs e)
        {
            RefreshGraph();
        }
    }
}

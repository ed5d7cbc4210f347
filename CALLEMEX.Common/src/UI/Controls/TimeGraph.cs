using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CALLEMEX.Common.Data;
using ZedGraph;

namespace CALLEMEX.Common.UI.Controls
{
    /// <summary>
    /// Draws the data of an <see cref="IRealtimeDataProvider"/> over a window of time, with its
    /// bands behind the curve, and adds the points that arrive while it is shown.
    /// </summary>
    public partial class TimeGraph : UserControl
    {
        #region Fields

        private IRealtimeDataProvider m_dataProvider;
        private TimeRange m_viewportWindow;
        private int m_autoIncrement;
        private bool m_showControls = true;
        private List<TimeGraphBand> m_bands = new List<TimeGraphBand>();
        private readonly PointPairList m_points = new PointPairList();

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the graph, showing the last hour.
        /// </summary>
        public TimeGraph()
        {
            InitializeComponent();

            GraphPane pane = zgcGraph.GraphPane;
            pane.Title.IsVisible = false;
            pane.Legend.IsVisible = false;
            pane.XAxis.Title.IsVisible = false;
            pane.YAxis.Title.IsVisible = false;
            pane.XAxis.Type = AxisType.Date;
            // The values are shown whole; a magnitude factor would sit in the hidden axis title.
            pane.YAxis.Scale.MagAuto = false;
            pane.AddCurve("", m_points, Color.Lime, SymbolType.None);

            DateTimeOffset now = DateTimeOffset.Now;
            m_viewportWindow = new TimeRange(now.AddHours(-1), now);
            ShowViewport();
            Redraw();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the source of the data and bands; null shows an empty graph.
        /// </summary>
        [DefaultValue(null)]
        public IRealtimeDataProvider DataProvider
        {
            get { return m_dataProvider; }
            set
            {
                if (m_dataProvider != null)
                {
                    m_dataProvider.RealtimeDataReceived -= new RealtimeDataHandler(DataProvider_RealtimeDataReceived);
                    m_dataProvider.BandAdded -= new Action<TimeGraphBand>(DataProvider_BandAdded);
                    m_dataProvider.BandDeleted -= new Action<TimeGraphBand>(DataProvider_BandDeleted);
                }
                m_dataProvider = value;
                if (m_dataProvider != null)
                {
                    m_dataProvider.RealtimeDataReceived += new RealtimeDataHandler(DataProvider_RealtimeDataReceived);
                    m_dataProvider.BandAdded += new Action<TimeGraphBand>(DataProvider_BandAdded);
                    m_dataProvider.BandDeleted += new Action<TimeGraphBand>(DataProvider_BandDeleted);
                }
                RefreshData();
                RefreshBands();
            }
        }

        /// <summary>
        /// Gets or sets the window of time shown; setting it reads the data again.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeRange ViewportWindow
        {
            get { return m_viewportWindow; }
            set
            {
                m_viewportWindow = value;
                ShowViewport();
                RefreshData();
            }
        }

        /// <summary>
        /// Gets or sets the step, in milliseconds, by which the window moves on when a point
        /// arrives after its end; 0 keeps the window where it is.
        /// </summary>
        [DefaultValue(0)]
        public int AutoIncrement
        {
            get { return m_autoIncrement; }
            set { m_autoIncrement = value; }
        }

        /// <summary>
        /// Gets or sets the colour behind the curve.
        /// </summary>
        public Color GraphBackgroundColor
        {
            get { return zgcGraph.GraphPane.Chart.Fill.Color; }
            set
            {
                zgcGraph.GraphPane.Chart.Fill = new Fill(value);
                zgcGraph.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the fields for choosing the window are shown above the graph.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowControls
        {
            get { return m_showControls; }
            set
            {
                m_showControls = value;
                pnlControls.Visible = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the points of the window again from the data provider.
        /// </summary>
        public void RefreshData()
        {
            m_points.Clear();
            if (m_dataProvider != null)
            {
                foreach (KeyValuePair<DateTimeOffset, double> point in
                    m_dataProvider.GetData(m_viewportWindow, DataProviderFlags.RangeStart | DataProviderFlags.RangeEnd))
                {
                    m_points.Add(ToX(point.Key), point.Value);
                }
            }
            Redraw();
        }

        /// <summary>
        /// Reads the bands again from the data provider.
        /// </summary>
        public void RefreshBands()
        {
            m_bands = (m_dataProvider == null) ? new List<TimeGraphBand>() : m_dataProvider.GetBands();
            Redraw();
        }

        /// <summary>
        /// The graph's x value of an instant.
        /// </summary>
        private static double ToX(DateTimeOffset instant)
        {
            return new XDate(instant.LocalDateTime);
        }

        /// <summary>
        /// Puts the window on the axis and in the fields.
        /// </summary>
        private void ShowViewport()
        {
            zgcGraph.GraphPane.XAxis.Scale.Min = ToX(m_viewportWindow.Start);
            zgcGraph.GraphPane.XAxis.Scale.Max = ToX(m_viewportWindow.End);
            dtpFrom.Value = m_viewportWindow.Start.LocalDateTime;
            dtpTo.Value = m_viewportWindow.End.LocalDateTime;
        }

        /// <summary>
        /// Draws the bands behind the curve and repaints.
        /// </summary>
        private void Redraw()
        {
            GraphPane pane = zgcGraph.GraphPane;
            DateTimeOffset now = DateTimeOffset.Now;

            pane.GraphObjList.Clear();
            foreach (TimeGraphBand band in m_bands)
            {
                TimeRange range = band.GetRange(now);
                double start = ToX(range.Start);
                BoxObj box = new BoxObj(start, 0, ToX(range.End) - start, 1, band.Color, band.Color);
                box.Location.CoordinateFrame = CoordType.XScaleYChartFraction;
                box.ZOrder = ZOrder.E_BehindCurves;
                box.IsClippedToChartRect = true;
                pane.GraphObjList.Add(box);

                if (!String.IsNullOrEmpty(band.Label))
                {
                    TextObj text = new TextObj(band.Label, start, 0, CoordType.XScaleYChartFraction, AlignH.Left, AlignV.Top);
                    text.FontSpec.FontColor = Color.White;
                    text.FontSpec.Border.IsVisible = false;
                    text.FontSpec.Fill.IsVisible = false;
                    text.IsClippedToChartRect = true;
                    pane.GraphObjList.Add(text);
                }
            }

            zgcGraph.AxisChange();
            zgcGraph.Invalidate();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Adds the point; one after the window's end moves the window on by whole steps of
        /// <see cref="AutoIncrement"/> until it holds the point. May be raised on any thread.
        /// </summary>
        private void DataProvider_RealtimeDataReceived(KeyValuePair<DateTimeOffset, double> point)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new RealtimeDataHandler(DataProvider_RealtimeDataReceived), point);
                return;
            }

            m_points.Add(ToX(point.Key), point.Value);
            if (point.Key > m_viewportWindow.End && m_autoIncrement > 0)
            {
                long step = TimeSpan.FromMilliseconds(m_autoIncrement).Ticks;
                TimeSpan shift = TimeSpan.FromTicks(((point.Key - m_viewportWindow.End).Ticks + step - 1) / step * step);
                m_viewportWindow = new TimeRange(m_viewportWindow.Start + shift, m_viewportWindow.End + shift);
                ShowViewport();
            }
            Redraw();
        }

        /// <summary>
        /// Shows a new band. May be raised on any thread.
        /// </summary>
        private void DataProvider_BandAdded(TimeGraphBand band)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<TimeGraphBand>(DataProvider_BandAdded), band);
                return;
            }
            m_bands.Add(band);
            Redraw();
        }

        /// <summary>
        /// Removes a band. May be raised on any thread.
        /// </summary>
        private void DataProvider_BandDeleted(TimeGraphBand band)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<TimeGraphBand>(DataProvider_BandDeleted), band);
                return;
            }
            m_bands.Remove(band);
            Redraw();
        }

        private void btnShow_Click(object sender, EventArgs e)
        {
            if (dtpTo.Value > dtpFrom.Value)
                ViewportWindow = new TimeRange(dtpFrom.Value, dtpTo.Value);
        }

        #endregion
    }
}

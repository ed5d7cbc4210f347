using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CALLEMEX.Common.Data;
using CALLEMEX.Common.UI.Controls;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.UI.Controls;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Data;
using JalviRen.Tests.UI;
using Xunit;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace JalviRen.Tests.DataExchange
{
    /// <summary>
    /// The graphs and gauges of the selected sensors, on node 7's sensors T1 (input 0) and T2
    /// (input 1) with readings every ten minutes from noon - 2 h to noon + 2 h, seen over the
    /// window noon - 25 min to noon + 25 min.
    /// </summary>
    public class GraphTests
    {
        private static readonly DateTime NOON = new DateTime(2024, 3, 5, 12, 0, 0, DateTimeKind.Utc);
        private static readonly TimeRange HOUR_AROUND_NOON = new TimeRange(new DateTimeOffset(NOON.AddMinutes(-25)), new DateTimeOffset(NOON.AddMinutes(25)));

        private static Sensor[] AddNodeSeven(params byte[] inputs)
        {
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                Node node = new Node { JobID = AppSettings.ActiveJobID, PhyID = 7, Name = "Kiln", Created = NOON, Modified = NOON };
                db.Node.InsertOnSubmit(node);
                db.SubmitChanges();
                Sensor[] sensors = inputs.Select(i => DataExchangeDb.NewSensor(node.ID, i, "T" + (i + 1))).ToArray();
                foreach (Sensor sensor in sensors)
                    sensor.SensorType = 0;
                db.Sensor.InsertAllOnSubmit(sensors);
                db.SubmitChanges();
                foreach (Sensor sensor in sensors)
                    for (int minutes = -120; minutes <= 120; minutes += 10)
                        db.SensorData.InsertOnSubmit(new SensorData { Sensor = sensor.ID, Date = NOON.AddMinutes(minutes), Value = 1000 * (sensor.Input + 1) + minutes, Converted = 10 * sensor.Input + minutes / 10.0 });
                db.SubmitChanges();
                Sensor[] stored = db.Sensor.Where(s => s.NodeID == node.ID).OrderBy(s => s.Input).ToArray();
                // The graphs name the sensor's node after the context is gone, as the main
                // window's selected sensors do.
                Array.ForEach(stored, s => s.Node.ToString());
                return stored;
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).First();
        }

        /// <summary>
        /// The main graph's provider: the window's readings with one on either side, a dark red
        /// band per alarm event ("[M]" when cleared by hand), and a yellow band for the window of
        /// each linked alarm: its off delay, as its latest event is open.
        /// </summary>
        [Fact]
        public void DataProvider_GivesTheWindowsReadingsAndTheAlarmBands()
        {
            using (new TestDatabase())
            {
                Sensor t1 = AddNodeSeven(0)[0];
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    CALLEMEX.JalviRen.DB.Alarm alarm = new CALLEMEX.JalviRen.DB.Alarm { AlarmName = "Hot", OnValue = 5, OffValue = 0, WarningLevel = 1, OnSeconds = 600, OffSeconds = 300, Created = NOON, Modified = NOON };
                    db.Alarm.InsertOnSubmit(alarm);
                    db.SubmitChanges();
                    SensorAlarm link = new SensorAlarm { SensorID = t1.ID, AlarmID = alarm.AlarmID };
                    db.SensorAlarm.InsertOnSubmit(link);
                    db.SubmitChanges();
                    db.Event.InsertOnSubmit(new Event { SensorAlarmID = link.ID, OnDate = NOON.AddMinutes(-20), OffDate = NOON.AddMinutes(-10), ManualClear = true });
                    db.Event.InsertOnSubmit(new Event { SensorAlarmID = link.ID, OnDate = NOON.AddMinutes(10) });
                    db.SubmitChanges();
                }

                using (DataProvider provider = new DataProvider(t1))
                {
                    provider.UseRawValue = true;
                    List<KeyValuePair<DateTimeOffset, double>> points = provider.GetData(HOUR_AROUND_NOON, DataProviderFlags.RangeStart | DataProviderFlags.RangeEnd);
                    Assert.Equal(Enumerable.Range(-3, 7).Select(i => 1000.0 + 10 * i), points.Select(p => p.Value));
                    Assert.Equal(new DateTimeOffset(NOON.AddMinutes(-30)), points[0].Key);

                    List<TimeGraphBand> bands = provider.GetBands();
                    Assert.Equal(new[] { Color.DarkRed.ToArgb(), Color.DarkRed.ToArgb(), Color.FromArgb(50, Color.Yellow).ToArgb() }, bands.Select(b => ((Color)typeof(TimeGraphBand).GetProperty("Color", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(b)).ToArgb()));
                    Assert.Equal(new[] { "[M]", null, null }, bands.Select(b => b.Label));
                    Assert.Equal(TimeSpan.FromSeconds(300), typeof(TimeGraphBand).GetField("m_window", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(bands[2]));
                }
            }
        }

        /// <summary>
        /// Sensor menu View Graph, Time Graph: a window of its own for the sensor, on the main
        /// graph's window, with the sensor's readings.
        /// </summary>
        [Fact]
        public void SensorView_ShowsTheSensorsReadingsOverTheGivenWindow()
        {
            using (new TestDatabase())
            {
                Sensor t2 = AddNodeSeven(0, 1)[1];
                using (SensorView view = new SensorView(t2, HOUR_AROUND_NOON))
                {
                    view.Show();
                    Application.DoEvents();
                    Assert.Equal("Sensor Graph - T2 (Node 7 - Input 2)", view.Text);
                    TimeGraph graph = view.Controls.OfType<TimeGraph>().Single();
                    Assert.Equal(HOUR_AROUND_NOON.Start, graph.ViewportWindow.Start);
                    CurveItem curve = Find<ZedGraphControl>(graph, "zgcGraph").GraphPane.CurveList.Single();
                    Assert.Equal(7, curve.Points.Count);
                    Assert.Equal(13.0, curve.Points[6].Y);
                    view.Close();
                }
            }
        }

        /// <summary>
        /// Sensor menu View Graph, Advanced Graphing: one curve per chosen sensor over the range,
        /// converted values unless raw ones are ticked.
        /// </summary>
        [Fact]
        public void Graphing_DrawsOneCurvePerSensor()
        {
            using (new TestDatabase())
            {
                Sensor[] sensors = AddNodeSeven(0, 1);
                using (Graphing graphing = new Graphing(sensors.ToList()))
                {
                    graphing.DateRange = HOUR_AROUND_NOON;
                    graphing.Show();
                    Application.DoEvents();
                    GraphPane pane = Find<ZedGraphControl>(graphing, "zedGraph").GraphPane;
                    Assert.Equal(new[] { "T1 (Node 7 - Input 1)", "T2 (Node 7 - Input 2)" }, pane.CurveList.Select(c => c.Label.Text));
                    Assert.Equal(7, pane.CurveList[1].Points.Count);
                    Assert.Equal(13.0, pane.CurveList[1].Points[6].Y);

                    Find<CheckBox>(graphing, "chkRaw").Checked = true;
                    Assert.Equal(2030.0, Find<ZedGraphControl>(graphing, "zedGraph").GraphPane.CurveList[1].Points[6].Y);
                    graphing.Close();
                }
            }
        }

        /// <summary>
        /// Sensor menu Calibrate: the mean raw value of the window's readings, and the offset that
        /// makes it read the actual value typed.
        /// </summary>
        [Fact]
        public void Calibrate_FindsTheOffsetThatMakesTheWindowsMeanReadTheActualValue()
        {
            using (new TestDatabase())
            {
                Sensor t1 = AddNodeSeven(0)[0];
                using (CalibrateForm form = new CalibrateForm(t1))
                {
                    form.DataWindow = HOUR_AROUND_NOON;
                    int messages;
                    Assert.Equal(DialogResult.OK, DialogRunner.Run(form, () =>
                    {
                        DialogRunner.Find<NumericUpDown>(form, "nudActual").Value = 900;
                        DialogRunner.Find<Button>(form, "btnCalculate").PerformClick();
                        DialogRunner.Find<Button>(form, "btnSave").PerformClick();
                    }, out messages));
                    Assert.Equal(-100L, form.CalibratedOffset);
                }
            }
        }

        /// <summary>
        /// The sensor list and the dashboard of the main window, given one node: a row and a gauge
        /// per sensor with its latest value, and the node's header above the gauges; both empty
        /// again when the node is deselected.
        /// </summary>
        [Fact]
        public void SensorListAndDashboard_ShowEachSensorsLatestValue()
        {
            using (new TestDatabase())
            {
                Sensor[] sensors = AddNodeSeven(0, 1);
                // The engine's start fills the cache that both controls read.
                LastReadingCache.Init();
                using (Form form = new Form())
                {
                    MultiNodeSelection selection = new MultiNodeSelection(new[] { sensors[0].NodeID });
                    SensorListView list = new SensorListView { Dock = DockStyle.Left };
                    Dashboard dashboard = new Dashboard { Dock = DockStyle.Fill };
                    form.Controls.Add(dashboard);
                    form.Controls.Add(list);
                    form.Show();
                    list.SensorContainer = selection;
                    dashboard.SensorContainer = selection;
                    DataExchangeDb.Pump(() => dashboard.Controls.Find("lblValue", true).Length == 2, "the gauges");

                    Assert.Equal(new[] { "T1|7|1|12.00", "T2|7|2|22.00" }, list.Items.Cast<ListViewItem>().OrderBy(i => i.Text)
                        .Select(i => string.Join("|", i.SubItems[0].Text, i.SubItems[1].Text, i.SubItems[2].Text, i.SubItems[4].Text)));
                    Assert.Equal(new[] { "12.0", "22.0" }, dashboard.Controls.Find("lblValue", true).Select(l => l.Text).OrderBy(t => t));
                    Assert.Equal("7", Find<Label>(dashboard, "lblPhyID").Text);

                    // Another node chosen in the grouping list takes this one's sensors away.
                    selection.RemoveNode(sensors[0].NodeID);
                    Application.DoEvents();
                    Assert.Empty(list.Items);
                    Assert.Empty(dashboard.Controls.Find("lblValue", true));
                    dashboard.SensorContainer = null;
                    list.SensorContainer = null;
                    LastReadingCache.Stop();
                }
            }
        }

        /// <summary>
        /// The restoration panel of one node: each slot shows its input's latest converted value
        /// with its unit, "---" where the node has no such sensor, in red while an alarm of its
        /// sensor is on.
        /// </summary>
        [Fact]
        public void RestorationGauge_ShowsTheSlotsOfTheNode()
        {
            using (new TestDatabase())
            {
                Sensor[] sensors = AddNodeSeven(16, 5);
                using (Form form = new Form())
                using (RestorationGuage gauge = new RestorationGuage())
                {
                    form.Controls.Add(gauge);
                    form.Show();
                    gauge.NodeID = sensors[0].NodeID;

                    Assert.Equal("7", Find<Label>(gauge, "lblPhyID").Text);
                    Assert.Equal((172.0).ToString("0.0") + "°C", Find<Label>(gauge, "lblT1").Text);
                    Assert.Equal((62.0).ToString("0.0") + "%", Find<Label>(gauge, "lblRH").Text);
                    Assert.Equal("---", Find<Label>(gauge, "lblMC1").Text);

                    // With T1 chosen, the node shown again keeps the value of RH, whose alarm is
                    // on, in red.
                    typeof(RestorationGuage).GetMethod("T1_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(gauge, new object[] { null, EventArgs.Empty });
                    TestDatabase.Execute("INSERT INTO Alarm (AlarmName, OnValue, OffValue, WarningLevel, UseRawData, OnSeconds, OffSeconds, OnOperator, OffOperator, Created, Modified) VALUES ('Wet', 50, 40, 1, 0, 0, 0, 0, 0, '2024-01-01', '2024-01-01')");
                    TestDatabase.Execute("INSERT INTO SensorAlarm (SensorID, AlarmID) VALUES (" + sensors[0].ID + ", (SELECT MAX(AlarmID) FROM Alarm))");
                    TestDatabase.Execute("INSERT INTO Event (SensorAlarmID, OnDate, ManualClear) VALUES ((SELECT MAX(ID) FROM SensorAlarm), '2024-01-02', 0)");
                    gauge.NodeID = null;
                    gauge.NodeID = sensors[0].NodeID;
                    Assert.Equal(Color.Red, Find<Label>(gauge, "lblRH").ForeColor);
                    Assert.Equal(SystemColors.HighlightText, Find<Label>(gauge, "lblT1").ForeColor);
                }
            }
        }
    }
}

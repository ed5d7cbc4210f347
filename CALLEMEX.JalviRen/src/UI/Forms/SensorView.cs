/*
 * A window showing a live time graph for one sensor. The constructor builds the sensor's
 * DataProvider, then builds the controls. It then gives the graph that provider and the starting
 * visible time range, and puts the sensor's name, node and input in the title.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CALLEMEX.Common.Data;
using CALLEMEX.Common.UI;
using CALLEMEX.Common.UI.Controls;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Monitors;
using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.UI.Forms
{
    public class SensorView : Form
    {
        private DataProvider dataProvider;
        private IContainer components;
        private TimeGraph timeGraph1;

        public SensorView(Sensor sensor, TimeRange timeRange)
        {
            dataProvider = new DataProvider(sensor);
            InitializeComponent();
            // The graph exists only after InitializeComponent, so the provider can be attached
            // only from this point.
            timeGraph1.DataProvider = (IRealtimeDataProvider)dataProvider;
            timeGraph1.ViewportWindow = timeRange;
            // Input is shown one-based, so a sensor with Input 0 appears as "Input 1".
            this.Text = String.Format("Sensor Graph - {0} (Node {1} - Input {2})", sensor.Name, sensor.Node.PhyID, sensor.Input + 1);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SensorView));
            this.timeGraph1 = new TimeGraph();
            this.SuspendLayout();
            // 
            // timeGraph1
            // 
            this.timeGraph1.AutoIncrement = 1000;
            this.timeGraph1.Dock = DockStyle.Fill;
            this.timeGraph1.GraphBackgroundColor = Color.Black;
            this.timeGraph1.Location = new Point(0, 0);
            this.timeGraph1.Name = "timeGraph1";
            this.timeGraph1.Size = new Size(854, 147);
            this.timeGraph1.TabIndex = 0;
            // 
            // SensorView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(854, 147);
            this.Controls.Add(this.timeGraph1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "SensorView";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "SensorView";
            this.ResumeLayout(false);
        }
    }
}

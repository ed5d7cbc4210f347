namespace CALLEMEX.JalviRen.UI.Controls
{
    partial class SensorPicker
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SensorPicker));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tslGrouping = new System.Windows.Forms.ToolStripLabel();
            this.tscbGrouping = new System.Windows.Forms.ToolStripComboBox();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.lvGrouping = new System.Windows.Forms.ListView();
            this.colGroupingName = new System.Windows.Forms.ColumnHeader();
            this.colGroupingId = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.lvSensor = new System.Windows.Forms.ListView();
            this.colSensorName = new System.Windows.Forms.ColumnHeader();
            this.colSensorNode = new System.Windows.Forms.ColumnHeader();
            this.colSensorInput = new System.Windows.Forms.ColumnHeader();
            this.colSensorType = new System.Windows.Forms.ColumnHeader();
            this.toolStrip1.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslGrouping,
            this.tscbGrouping});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(380, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tslGrouping
            // 
            this.tslGrouping.Name = "tslGrouping";
            this.tslGrouping.Size = new System.Drawing.Size(61, 22);
            this.tslGrouping.Text = "Browse by:";
            // 
            // tscbGrouping
            // 
            this.tscbGrouping.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbGrouping.Items.AddRange(new object[] {
            "Node",
            "Group"});
            this.tscbGrouping.Name = "tscbGrouping";
            this.tscbGrouping.Size = new System.Drawing.Size(121, 25);
            this.tscbGrouping.SelectedIndexChanged += new System.EventHandler(this.tscbGrouping_SelectedIndexChanged);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 25);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.lvGrouping);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.lvSensor);
            this.splitContainer.Size = new System.Drawing.Size(380, 227);
            this.splitContainer.SplitterDistance = 137;
            this.splitContainer.TabIndex = 1;
            // 
            // lvGrouping
            // 
            this.lvGrouping.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colGroupingName,
            this.colGroupingId});
            this.lvGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvGrouping.FullRowSelect = true;
            this.lvGrouping.HideSelection = false;
            this.lvGrouping.Location = new System.Drawing.Point(0, 0);
            this.lvGrouping.Name = "lvGrouping";
            this.lvGrouping.Size = new System.Drawing.Size(137, 227);
            this.lvGrouping.SmallImageList = this.imageList;
            this.lvGrouping.TabIndex = 0;
            this.lvGrouping.UseCompatibleStateImageBehavior = false;
            this.lvGrouping.View = System.Windows.Forms.View.Details;
            this.lvGrouping.SelectedIndexChanged += new System.EventHandler(this.lvGrouping_SelectedIndexChanged);
            // 
            // colGroupingName
            // 
            this.colGroupingName.Text = "Name";
            this.colGroupingName.Width = 100;
            // 
            // colGroupingId
            // 
            this.colGroupingId.Text = "ID";
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "WiDAQ16.png");
            this.imageList.Images.SetKeyName(1, "Group.ico");
            this.imageList.Images.SetKeyName(2, "Sensor.ico");
            // 
            // lvSensor
            // 
            this.lvSensor.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSensorName,
            this.colSensorNode,
            this.colSensorInput,
            this.colSensorType});
            this.lvSensor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSensor.FullRowSelect = true;
            this.lvSensor.HideSelection = false;
            this.lvSensor.Location = new System.Drawing.Point(0, 0);
            this.lvSensor.Name = "lvSensor";
            this.lvSensor.Size = new System.Drawing.Size(239, 227);
            this.lvSensor.SmallImageList = this.imageList;
            this.lvSensor.TabIndex = 0;
            this.lvSensor.UseCompatibleStateImageBehavior = false;
            this.lvSensor.View = System.Windows.Forms.View.Details;
            // 
            // colSensorName
            // 
            this.colSensorName.Text = "Sensor";
            this.colSensorName.Width = 123;
            // 
            // colSensorNode
            // 
            this.colSensorNode.Text = "Node";
            // 
            // colSensorInput
            // 
            this.colSensorInput.Text = "Input";
            // 
            // colSensorType
            // 
            this.colSensorType.Text = "Type";
            this.colSensorType.Width = 82;
            // 
            // SensorPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStrip1);
            this.Name = "SensorPicker";
            this.Size = new System.Drawing.Size(380, 252);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripComboBox tscbGrouping;
        private System.Windows.Forms.ToolStripLabel tslGrouping;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ListView lvGrouping;
        private System.Windows.Forms.ListView lvSensor;
        private System.Windows.Forms.ColumnHeader colGroupingName;
        private System.Windows.Forms.ColumnHeader colGroupingId;
        private System.Windows.Forms.ColumnHeader colSensorName;
        private System.Windows.Forms.ColumnHeader colSensorNode;
        private System.Windows.Forms.ColumnHeader colSensorInput;
        private System.Windows.Forms.ColumnHeader colSensorType;
        private System.Windows.Forms.ImageList imageList;
    }
}

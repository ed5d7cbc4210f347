namespace CALLEMEX.JalviRen.UI.Forms
{
    partial class AlarmForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmForm));
            System.Windows.Forms.ToolStrip tsAlarms;
            System.Windows.Forms.ToolStripButton tsNewAlarm;
            System.Windows.Forms.ColumnHeader clhName;
            System.Windows.Forms.ColumnHeader clhOnOp;
            System.Windows.Forms.ColumnHeader clhOnValue;
            System.Windows.Forms.ColumnHeader clhOnDuration;
            System.Windows.Forms.ColumnHeader clhOffOp;
            System.Windows.Forms.ColumnHeader clhOffValue;
            System.Windows.Forms.ColumnHeader clhOffDuration;

            this.tsbConfigureAlarm = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteAlarm = new System.Windows.Forms.ToolStripButton();
            this.lvwAlarms = new System.Windows.Forms.ListView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.ctxtAlarm = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxtConfigAlarm = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxtDeleteAlarm = new System.Windows.Forms.ToolStripMenuItem();
            tsAlarms = new System.Windows.Forms.ToolStrip();
            tsNewAlarm = new System.Windows.Forms.ToolStripButton();
            clhName = new System.Windows.Forms.ColumnHeader();
            clhOnOp = new System.Windows.Forms.ColumnHeader();
            clhOnValue = new System.Windows.Forms.ColumnHeader();
            clhOnDuration = new System.Windows.Forms.ColumnHeader();
            clhOffOp = new System.Windows.Forms.ColumnHeader();
            clhOffValue = new System.Windows.Forms.ColumnHeader();
            clhOffDuration = new System.Windows.Forms.ColumnHeader();
            tsAlarms.SuspendLayout();
            this.ctxtAlarm.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsAlarms
            // 
            tsAlarms.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tsNewAlarm,
            this.tsbConfigureAlarm,
            this.tsbDeleteAlarm});
            tsAlarms.Location = new System.Drawing.Point(0, 0);
            tsAlarms.Name = "tsAlarms";
            tsAlarms.Size = new System.Drawing.Size(575, 25);
            tsAlarms.TabIndex = 11;
            tsAlarms.Text = "toolStrip1";
            // 
            // tsNewAlarm
            // 
            tsNewAlarm.Image = global::CALLEMEX.JalviRen.Properties.Resources.New;
            tsNewAlarm.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            tsNewAlarm.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsNewAlarm.Name = "tsNewAlarm";
            tsNewAlarm.Size = new System.Drawing.Size(60, 22);
            tsNewAlarm.Text = "New...";
            tsNewAlarm.Click += new System.EventHandler(this.tsNewAlarm_Click);
            // 
            // tsbConfigureAlarm
            // 
            this.tsbConfigureAlarm.Enabled = false;
            this.tsbConfigureAlarm.Image = global::CALLEMEX.JalviRen.Properties.Resources.Edit;
            this.tsbConfigureAlarm.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbConfigureAlarm.Name = "tsbConfigureAlarm";
            this.tsbConfigureAlarm.Size = new System.Drawing.Size(86, 22);
            this.tsbConfigureAlarm.Text = "Configure...";
            this.tsbConfigureAlarm.Click += new System.EventHandler(this.tsbConfigureAlarm_Click);
            // 
            // tsbDeleteAlarm
            // 
            this.tsbDeleteAlarm.Enabled = false;
            this.tsbDeleteAlarm.Image = global::CALLEMEX.JalviRen.Properties.Resources.Delete;
            this.tsbDeleteAlarm.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteAlarm.Name = "tsbDeleteAlarm";
            this.tsbDeleteAlarm.Size = new System.Drawing.Size(70, 22);
            this.tsbDeleteAlarm.Text = "Delete...";
            this.tsbDeleteAlarm.Click += new System.EventHandler(this.tsbDeleteAlarm_Click);
            // 
            // clhName
            // 
            clhName.Text = "Name";
            clhName.Width = 150;
            // 
            // clhOnOp
            // 
            clhOnOp.Text = "On Operator";
            clhOnOp.Width = 74;
            // 
            // clhOnValue
            // 
            clhOnValue.Text = "On Value";
            clhOnValue.Width = 68;
            // 
            // clhOnDuration
            // 
            clhOnDuration.Text = "On Duration";
            clhOnDuration.Width = 74;
            // 
            // clhOffOp
            // 
            clhOffOp.Text = "Off Operator";
            clhOffOp.Width = 71;
            // 
            // clhOffValue
            // 
            clhOffValue.Text = "Off Value";
            clhOffValue.Width = 59;
            // 
            // clhOffDuration
            // 
            clhOffDuration.Text = "Off Duration";
            clhOffDuration.Width = 73;
            // 
            // lvwAlarms
            // 
            this.lvwAlarms.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            clhName,
            clhOnOp,
            clhOnValue,
            clhOnDuration,
            clhOffOp,
            clhOffValue,
            clhOffDuration});
            this.lvwAlarms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwAlarms.FullRowSelect = true;
            this.lvwAlarms.HideSelection = false;
            this.lvwAlarms.Location = new System.Drawing.Point(0, 25);
            this.lvwAlarms.Name = "lvwAlarms";
            this.lvwAlarms.Size = new System.Drawing.Size(575, 241);
            this.lvwAlarms.SmallImageList = this.imageList;
            this.lvwAlarms.TabIndex = 12;
            this.lvwAlarms.UseCompatibleStateImageBehavior = false;
            this.lvwAlarms.View = System.Windows.Forms.View.Details;
            this.lvwAlarms.SelectedIndexChanged += new System.EventHandler(this.lvwAlarms_SelectedIndexChanged);
            this.lvwAlarms.DoubleClick += new System.EventHandler(this.tsbConfigureAlarm_Click);
            this.lvwAlarms.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Alarm.ico");
            // 
            // ctxtAlarm
            // 
            this.ctxtAlarm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxtConfigAlarm,
            this.ctxtDeleteAlarm});
            this.ctxtAlarm.Name = "ctxtAlarm";
            this.ctxtAlarm.Size = new System.Drawing.Size(151, 48);
            // 
            // ctxtConfigAlarm
            // 
            this.ctxtConfigAlarm.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctxtConfigAlarm.Image = global::CALLEMEX.JalviRen.Properties.Resources.Edit;
            this.ctxtConfigAlarm.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.ctxtConfigAlarm.Name = "ctxtConfigAlarm";
            this.ctxtConfigAlarm.Size = new System.Drawing.Size(150, 22);
            this.ctxtConfigAlarm.Text = "Configure...";
            this.ctxtConfigAlarm.Click += new System.EventHandler(this.tsbConfigureAlarm_Click);
            // 
            // ctxtDeleteAlarm
            // 
            this.ctxtDeleteAlarm.Image = global::CALLEMEX.JalviRen.Properties.Resources.Delete;
            this.ctxtDeleteAlarm.Name = "ctxtDeleteAlarm";
            this.ctxtDeleteAlarm.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.ctxtDeleteAlarm.Size = new System.Drawing.Size(150, 22);
            this.ctxtDeleteAlarm.Text = "Delete...";
            this.ctxtDeleteAlarm.Click += new System.EventHandler(this.tsbDeleteAlarm_Click);
            // 
            // AlarmForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(575, 266);
            this.Controls.Add(this.lvwAlarms);
            this.Controls.Add(tsAlarms);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "AlarmForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Alarms";
            tsAlarms.ResumeLayout(false);
            tsAlarms.PerformLayout();
            this.ctxtAlarm.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ToolStripButton tsbConfigureAlarm;
        private System.Windows.Forms.ToolStripButton tsbDeleteAlarm;
        private System.Windows.Forms.ListView lvwAlarms;
        private System.Windows.Forms.ContextMenuStrip ctxtAlarm;
        private System.Windows.Forms.ToolStripMenuItem ctxtConfigAlarm;
        private System.Windows.Forms.ToolStripMenuItem ctxtDeleteAlarm;
        private System.Windows.Forms.ImageList imageList;
    }
}

namespace CALLEMEX.JalviRen.UI.Controls
{
    partial class SensorAlarmBinder
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.Windows.Forms.ColumnHeader colAlarmName;
            System.Windows.Forms.ColumnHeader colAlarmState;
            System.Windows.Forms.ColumnHeader colEventSet;
            System.Windows.Forms.ColumnHeader colEventCleared;
            System.Windows.Forms.Label lblTargets;
            this.lvAlarms = new System.Windows.Forms.ListView();
            this.lvEvents = new System.Windows.Forms.ListView();
            this.clbTargets = new System.Windows.Forms.CheckedListBox();
            colAlarmName = new System.Windows.Forms.ColumnHeader();
            colAlarmState = new System.Windows.Forms.ColumnHeader();
            colEventSet = new System.Windows.Forms.ColumnHeader();
            colEventCleared = new System.Windows.Forms.ColumnHeader();
            lblTargets = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lvAlarms
            // 
            this.lvAlarms.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            colAlarmName,
            colAlarmState});
            this.lvAlarms.Dock = System.Windows.Forms.DockStyle.Top;
            this.lvAlarms.FullRowSelect = true;
            this.lvAlarms.HideSelection = false;
            this.lvAlarms.Location = new System.Drawing.Point(0, 0);
            this.lvAlarms.MultiSelect = false;
            this.lvAlarms.Name = "lvAlarms";
            this.lvAlarms.Size = new System.Drawing.Size(178, 110);
            this.lvAlarms.TabIndex = 0;
            this.lvAlarms.UseCompatibleStateImageBehavior = false;
            this.lvAlarms.View = System.Windows.Forms.View.Details;
            this.lvAlarms.SelectedIndexChanged += new System.EventHandler(this.lvAlarms_SelectedIndexChanged);
            // 
            // colAlarmName
            // 
            colAlarmName.Text = "Alarm";
            colAlarmName.Width = 110;
            // 
            // colAlarmState
            // 
            colAlarmState.Text = "State";
            colAlarmState.Width = 45;
            // 
            // lvEvents
            // 
            this.lvEvents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            colEventSet,
            colEventCleared});
            this.lvEvents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvEvents.FullRowSelect = true;
            this.lvEvents.HideSelection = false;
            this.lvEvents.Location = new System.Drawing.Point(0, 110);
            this.lvEvents.MultiSelect = false;
            this.lvEvents.Name = "lvEvents";
            this.lvEvents.Size = new System.Drawing.Size(178, 129);
            this.lvEvents.TabIndex = 1;
            this.lvEvents.UseCompatibleStateImageBehavior = false;
            this.lvEvents.View = System.Windows.Forms.View.Details;
            this.lvEvents.DoubleClick += new System.EventHandler(this.lvEvents_DoubleClick);
            // 
            // colEventSet
            // 
            colEventSet.Text = "Set";
            colEventSet.Width = 105;
            // 
            // colEventCleared
            // 
            colEventCleared.Text = "Cleared";
            colEventCleared.Width = 105;
            // 
            // lblTargets
            // 
            lblTargets.Dock = System.Windows.Forms.DockStyle.Bottom;
            lblTargets.Location = new System.Drawing.Point(0, 239);
            lblTargets.Name = "lblTargets";
            lblTargets.Size = new System.Drawing.Size(178, 16);
            lblTargets.Text = "Targets:";
            // 
            // clbTargets
            // 
            this.clbTargets.CheckOnClick = true;
            this.clbTargets.DisplayMember = "Name";
            this.clbTargets.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.clbTargets.Enabled = false;
            this.clbTargets.IntegralHeight = false;
            this.clbTargets.Location = new System.Drawing.Point(0, 255);
            this.clbTargets.Name = "clbTargets";
            this.clbTargets.Size = new System.Drawing.Size(178, 87);
            this.clbTargets.TabIndex = 2;
            this.clbTargets.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbTargets_ItemCheck);
            // 
            // SensorAlarmBinder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvEvents);
            this.Controls.Add(this.lvAlarms);
            this.Controls.Add(lblTargets);
            this.Controls.Add(this.clbTargets);
            this.Name = "SensorAlarmBinder";
            this.Size = new System.Drawing.Size(178, 342);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView lvAlarms;
        private System.Windows.Forms.ListView lvEvents;
        private System.Windows.Forms.CheckedListBox clbTargets;
    }
}

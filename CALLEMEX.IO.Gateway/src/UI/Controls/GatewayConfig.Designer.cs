namespace CALLEMEX.IO.Gateway.UI.Controls
{
    partial class GatewayConfig
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnRevert;
        private System.Windows.Forms.Button btnApply;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
		this.btnRevert = new System.Windows.Forms.Button();
		this.btnApply = new System.Windows.Forms.Button();
		this.nudPhyID = new System.Windows.Forms.NumericUpDown();
		this.lblPhyID = new System.Windows.Forms.Label();
		this.nudCPUUsageInterval = new System.Windows.Forms.NumericUpDown();
		this.nudMemFreeInterval = new System.Windows.Forms.NumericUpDown();
		this.nudDiskFreeInterval = new System.Windows.Forms.NumericUpDown();
		this.cbCPUUsageEnabled = new System.Windows.Forms.CheckBox();
		this.cbMemFreeEnabled = new System.Windows.Forms.CheckBox();
		this.cbDiskFreeEnabled = new System.Windows.Forms.CheckBox();
		this.nudDBSizeInterval = new System.Windows.Forms.NumericUpDown();
		this.cbDBSizeEnabled = new System.Windows.Forms.CheckBox();
		this.cbPowerEnabled = new System.Windows.Forms.CheckBox();
		System.Windows.Forms.Label lblDiskFreeInterval = new System.Windows.Forms.Label();
		System.Windows.Forms.Label lblDBSizeInterval = new System.Windows.Forms.Label();
		System.Windows.Forms.Label lblMemFreeInterval = new System.Windows.Forms.Label();
		System.Windows.Forms.Label lblCPUUsageInterval = new System.Windows.Forms.Label();
		((System.ComponentModel.ISupportInitialize)(this.nudPhyID)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.nudCPUUsageInterval)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.nudMemFreeInterval)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.nudDiskFreeInterval)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.nudDBSizeInterval)).BeginInit();
		this.SuspendLayout();
		// 
		// lblDiskFreeInterval
		// 
		lblDiskFreeInterval.AutoSize = true;
		lblDiskFreeInterval.Location = new System.Drawing.Point(37, 138);
		lblDiskFreeInterval.Name = "lblDiskFreeInterval";
		lblDiskFreeInterval.Size = new System.Drawing.Size(75, 13);
		lblDiskFreeInterval.TabIndex = 7;
		lblDiskFreeInterval.Text = "Interval (mins):";
		// 
		// lblDBSizeInterval
		// 
		lblDBSizeInterval.AutoSize = true;
		lblDBSizeInterval.Location = new System.Drawing.Point(37, 88);
		lblDBSizeInterval.Name = "lblDBSizeInterval";
		lblDBSizeInterval.Size = new System.Drawing.Size(75, 13);
		lblDBSizeInterval.TabIndex = 4;
		lblDBSizeInterval.Text = "Interval (mins):";
		// 
		// lblMemFreeInterval
		// 
		lblMemFreeInterval.AutoSize = true;
		lblMemFreeInterval.Location = new System.Drawing.Point(37, 187);
		lblMemFreeInterval.Name = "lblMemFreeInterval";
		lblMemFreeInterval.Size = new System.Drawing.Size(75, 13);
		lblMemFreeInterval.TabIndex = 10;
		lblMemFreeInterval.Text = "Interval (mins):";
		// 
		// lblCPUUsageInterval
		// 
		lblCPUUsageInterval.AutoSize = true;
		lblCPUUsageInterval.Location = new System.Drawing.Point(37, 236);
		lblCPUUsageInterval.Name = "lblCPUUsageInterval";
		lblCPUUsageInterval.Size = new System.Drawing.Size(76, 13);
		lblCPUUsageInterval.TabIndex = 13;
		lblCPUUsageInterval.Text = "Interval (secs):";
		// 
		// btnRevert
		// 
		this.btnRevert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.btnRevert.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btnRevert.Enabled = false;
		this.btnRevert.Location = new System.Drawing.Point(56, 269);
		this.btnRevert.Name = "btnRevert";
		this.btnRevert.Size = new System.Drawing.Size(70, 35);
		this.btnRevert.TabIndex = 3;
		this.btnRevert.Text = "Revert";
		this.btnRevert.UseVisualStyleBackColor = true;
		this.btnRevert.Click += new System.EventHandler(this.btnRevert_Click);
		// 
		// btnApply
		// 
		this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.btnApply.Enabled = false;
		this.btnApply.Location = new System.Drawing.Point(130, 269);
		this.btnApply.Name = "btnApply";
		this.btnApply.Size = new System.Drawing.Size(70, 35);
		this.btnApply.TabIndex = 2;
		this.btnApply.Text = "Apply";
		this.btnApply.UseVisualStyleBackColor = true;
		this.btnApply.Click += new System.EventHandler(this.btnSave_Click);
		// 
		// nudPhyID
		// 
		this.nudPhyID.Location = new System.Drawing.Point(59, 8);
		this.nudPhyID.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
		this.nudPhyID.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
		this.nudPhyID.Name = "nudPhyID";
		this.nudPhyID.Size = new System.Drawing.Size(54, 20);
		this.nudPhyID.TabIndex = 1;
		this.nudPhyID.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
		this.nudPhyID.ValueChanged += new System.EventHandler(this.SetModified);
		// 
		// lblPhyID
		// 
		this.lblPhyID.AutoSize = true;
		this.lblPhyID.Location = new System.Drawing.Point(3, 10);
		this.lblPhyID.Name = "lblPhyID";
		this.lblPhyID.Size = new System.Drawing.Size(50, 13);
		this.lblPhyID.TabIndex = 0;
		this.lblPhyID.Text = "Node ID:";
		// 
		// nudCPUUsageInterval
		// 
		this.nudCPUUsageInterval.Location = new System.Drawing.Point(119, 234);
		this.nudCPUUsageInterval.Maximum = new decimal(new int[] {
            7200,
            0,
            0,
            0});
		this.nudCPUUsageInterval.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
		this.nudCPUUsageInterval.Name = "nudCPUUsageInterval";
		this.nudCPUUsageInterval.Size = new System.Drawing.Size(80, 20);
		this.nudCPUUsageInterval.TabIndex = 14;
		this.nudCPUUsageInterval.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
		this.nudCPUUsageInterval.ValueChanged += new System.EventHandler(this.SetModified);
		// 
		// nudMemFreeInterval
		// 
		this.nudMemFreeInterval.Location = new System.Drawing.Point(119, 185);
		this.nudMemFreeInterval.Maximum = new decimal(new int[] {
            7200,
            0,
            0,
            0});
		this.nudMemFreeInterval.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
		this.nudMemFreeInterval.Name = "nudMemFreeInterval";
		this.nudMemFreeInterval.Size = new System.Drawing.Size(80, 20);
		this.nudMemFreeInterval.TabIndex = 11;
		this.nudMemFreeInterval.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
		this.nudMemFreeInterval.ValueChanged += new System.EventHandler(this.SetModified);
		// 
		// nudDiskFreeInterval
		// 
		this.nudDiskFreeInterval.Location = new System.Drawing.Point(119, 136);
		this.nudDiskFreeInterval.Maximum = new decimal(new int[] {
            7200,
            0,
            0,
            0});
		this.nudDiskFreeInterval.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
		this.nudDiskFreeInterval.Name = "nudDiskFreeInterval";
		this.nudDiskFreeInterval.Size = new System.Drawing.Size(80, 20);
		this.nudDiskFreeInterval.TabIndex = 8;
		this.nudDiskFreeInterval.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
		this.nudDiskFreeInterval.ValueChanged += new System.EventHandler(this.SetModified);
		// 
		// cbCPUUsageEnabled
		// 
		this.cbCPUUsageEnabled.AutoSize = true;
		this.cbCPUUsageEnabled.Checked = true;
		this.cbCPUUsageEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
		this.cbCPUUsageEnabled.Location = new System.Drawing.Point(6, 211);
		this.cbCPUUsageEnabled.Name = "cbCPUUsageEnabled";
		this.cbCPUUsageEnabled.Size = new System.Drawing.Size(120, 17);
		this.cbCPUUsageEnabled.TabIndex = 12;
		this.cbCPUUsageEnabled.Text = "Monitor CPU Usage";
		this.cbCPUUsageEnabled.UseVisualStyleBackColor = true;
		this.cbCPUUsageEnabled.CheckedChanged += new System.EventHandler(this.cbCPUUsageEnabled_CheckedChanged);
		// 
		// cbMemFreeEnabled
		// 
		this.cbMemFreeEnabled.AutoSize = true;
		this.cbMemFreeEnabled.Checked = true;
		this.cbMemFreeEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
		this.cbMemFreeEnabled.Location = new System.Drawing.Point(6, 162);
		this.cbMemFreeEnabled.Name = "cbMemFreeEnabled";
		this.cbMemFreeEnabled.Size = new System.Drawing.Size(121, 17);
		this.cbMemFreeEnabled.TabIndex = 9;
		this.cbMemFreeEnabled.Text = "Monitor free memory";
		this.cbMemFreeEnabled.UseVisualStyleBackColor = true;
		this.cbMemFreeEnabled.CheckedChanged += new System.EventHandler(this.cbMemFreeEnabled_CheckedChanged);
		// 
		// cbDiskFreeEnabled
		// 
		this.cbDiskFreeEnabled.AutoSize = true;
		this.cbDiskFreeEnabled.Checked = true;
		this.cbDiskFreeEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
		this.cbDiskFreeEnabled.Location = new System.Drawing.Point(6, 113);
		this.cbDiskFreeEnabled.Name = "cbDiskFreeEnabled";
		this.cbDiskFreeEnabled.Size = new System.Drawing.Size(136, 17);
		this.cbDiskFreeEnabled.TabIndex = 6;
		this.cbDiskFreeEnabled.Text = "Monitor free disk space";
		this.cbDiskFreeEnabled.UseVisualStyleBackColor = true;
		this.cbDiskFreeEnabled.CheckedChanged += new System.EventHandler(this.cbDiskFreeEnabled_CheckedChanged);
		// 
		// nudDBSizeInterval
		// 
		this.nudDBSizeInterval.Location = new System.Drawing.Point(119, 86);
		this.nudDBSizeInterval.Maximum = new decimal(new int[] {
            7200,
            0,
            0,
            0});
		this.nudDBSizeInterval.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
		this.nudDBSizeInterval.Name = "nudDBSizeInterval";
		this.nudDBSizeInterval.Size = new System.Drawing.Size(80, 20);
		this.nudDBSizeInterval.TabIndex = 5;
		this.nudDBSizeInterval.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
		this.nudDBSizeInterval.ValueChanged += new System.EventHandler(this.SetModified);
		// 
		// cbDBSizeEnabled
		// 
		this.cbDBSizeEnabled.AutoSize = true;
		this.cbDBSizeEnabled.Checked = true;
		this.cbDBSizeEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
		this.cbDBSizeEnabled.Location = new System.Drawing.Point(6, 63);
		this.cbDBSizeEnabled.Name = "cbDBSizeEnabled";
		this.cbDBSizeEnabled.Size = new System.Drawing.Size(100, 17);
		this.cbDBSizeEnabled.TabIndex = 3;
		this.cbDBSizeEnabled.Text = "Monitor DB size";
		this.cbDBSizeEnabled.UseVisualStyleBackColor = true;
		this.cbDBSizeEnabled.CheckedChanged += new System.EventHandler(this.cbDBSizeEnabled_CheckedChanged);
		// 
		// cbPowerEnabled
		// 
		this.cbPowerEnabled.AutoSize = true;
		this.cbPowerEnabled.Checked = true;
		this.cbPowerEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
		this.cbPowerEnabled.Location = new System.Drawing.Point(6, 39);
		this.cbPowerEnabled.Name = "cbPowerEnabled";
		this.cbPowerEnabled.Size = new System.Drawing.Size(136, 17);
		this.cbPowerEnabled.TabIndex = 2;
		this.cbPowerEnabled.Text = "Monitor machine power";
		this.cbPowerEnabled.UseVisualStyleBackColor = true;
		this.cbPowerEnabled.CheckedChanged += new System.EventHandler(this.SetModified);
		// 
		// GatewayConfig
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.nudPhyID);
		this.Controls.Add(this.lblPhyID);
		this.Controls.Add(this.nudCPUUsageInterval);
		this.Controls.Add(this.btnRevert);
		this.Controls.Add(this.nudMemFreeInterval);
		this.Controls.Add(this.btnApply);
		this.Controls.Add(this.nudDiskFreeInterval);
		this.Controls.Add(this.cbCPUUsageEnabled);
		this.Controls.Add(this.cbPowerEnabled);
		this.Controls.Add(lblCPUUsageInterval);
		this.Controls.Add(this.cbDBSizeEnabled);
		this.Controls.Add(this.cbMemFreeEnabled);
		this.Controls.Add(this.nudDBSizeInterval);
		this.Controls.Add(lblMemFreeInterval);
		this.Controls.Add(lblDBSizeInterval);
		this.Controls.Add(this.cbDiskFreeEnabled);
		this.Controls.Add(lblDiskFreeInterval);
		this.Name = "GatewayConfig";
		this.Size = new System.Drawing.Size(211, 316);
		((System.ComponentModel.ISupportInitialize)(this.nudPhyID)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.nudCPUUsageInterval)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.nudMemFreeInterval)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.nudDiskFreeInterval)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.nudDBSizeInterval)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
        private System.Windows.Forms.CheckBox cbPowerEnabled;
        private System.Windows.Forms.CheckBox cbDBSizeEnabled;
        private System.Windows.Forms.NumericUpDown nudDBSizeInterval;
        private System.Windows.Forms.CheckBox cbDiskFreeEnabled;
        private System.Windows.Forms.NumericUpDown nudDiskFreeInterval;
        private System.Windows.Forms.NumericUpDown nudCPUUsageInterval;
        private System.Windows.Forms.NumericUpDown nudMemFreeInterval;
        private System.Windows.Forms.CheckBox cbCPUUsageEnabled;
        private System.Windows.Forms.CheckBox cbMemFreeEnabled;
        private System.Windows.Forms.NumericUpDown nudPhyID;
        private System.Windows.Forms.Label lblPhyID;
    }
}

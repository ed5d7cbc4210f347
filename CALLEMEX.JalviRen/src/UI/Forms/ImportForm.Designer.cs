namespace CALLEMEX.JalviRen.UI.Forms
{
    partial class ImportForm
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
            System.Windows.Forms.Label lblFile;
            System.Windows.Forms.Label lblTo;
            this.txtFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chkFilterPeriod = new System.Windows.Forms.CheckBox();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.chkFilterSource = new System.Windows.Forms.CheckBox();
            this.sensorPicker = new CALLEMEX.JalviRen.UI.Controls.SensorPicker();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            lblFile = new System.Windows.Forms.Label();
            lblTo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblFile
            // 
            lblFile.AutoSize = true;
            lblFile.Location = new System.Drawing.Point(12, 15);
            lblFile.Name = "lblFile";
            lblFile.Size = new System.Drawing.Size(26, 13);
            lblFile.Text = "File:";
            // 
            // txtFile
            // 
            this.txtFile.Location = new System.Drawing.Point(70, 12);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(330, 20);
            this.txtFile.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(406, 10);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(82, 23);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // chkFilterPeriod
            // 
            this.chkFilterPeriod.AutoSize = true;
            this.chkFilterPeriod.Location = new System.Drawing.Point(12, 42);
            this.chkFilterPeriod.Name = "chkFilterPeriod";
            this.chkFilterPeriod.Size = new System.Drawing.Size(52, 17);
            this.chkFilterPeriod.TabIndex = 2;
            this.chkFilterPeriod.Text = "From:";
            this.chkFilterPeriod.UseVisualStyleBackColor = true;
            this.chkFilterPeriod.CheckedChanged += new System.EventHandler(this.chkFilterPeriod_CheckedChanged);
            // 
            // dtpFrom
            // 
            this.dtpFrom.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpFrom.Enabled = false;
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new System.Drawing.Point(70, 40);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(150, 20);
            this.dtpFrom.TabIndex = 3;
            // 
            // lblTo
            // 
            lblTo.AutoSize = true;
            lblTo.Location = new System.Drawing.Point(236, 43);
            lblTo.Name = "lblTo";
            lblTo.Size = new System.Drawing.Size(23, 13);
            lblTo.Text = "To:";
            // 
            // dtpTo
            // 
            this.dtpTo.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpTo.Enabled = false;
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(265, 40);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(150, 20);
            this.dtpTo.TabIndex = 4;
            // 
            // chkFilterSource
            // 
            this.chkFilterSource.AutoSize = true;
            this.chkFilterSource.Location = new System.Drawing.Point(12, 70);
            this.chkFilterSource.Name = "chkFilterSource";
            this.chkFilterSource.Size = new System.Drawing.Size(172, 17);
            this.chkFilterSource.TabIndex = 5;
            this.chkFilterSource.Text = "Only import the selected sensors";
            this.chkFilterSource.UseVisualStyleBackColor = true;
            this.chkFilterSource.CheckedChanged += new System.EventHandler(this.chkFilterSource_CheckedChanged);
            // 
            // sensorPicker
            // 
            this.sensorPicker.AllowMultiple = true;
            this.sensorPicker.Enabled = false;
            this.sensorPicker.Location = new System.Drawing.Point(12, 92);
            this.sensorPicker.Name = "sensorPicker";
            this.sensorPicker.Size = new System.Drawing.Size(476, 252);
            this.sensorPicker.TabIndex = 6;
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(318, 355);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(82, 27);
            this.btnImport.TabIndex = 7;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(406, 355);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(82, 27);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ImportForm
            // 
            this.AcceptButton = this.btnImport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(500, 394);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.sensorPicker);
            this.Controls.Add(this.chkFilterSource);
            this.Controls.Add(this.dtpTo);
            this.Controls.Add(lblTo);
            this.Controls.Add(this.dtpFrom);
            this.Controls.Add(this.chkFilterPeriod);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(lblFile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::CALLEMEX.JalviRen.Properties.Resources.CALLEMEX;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Data Import";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.CheckBox chkFilterPeriod;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.CheckBox chkFilterSource;
        private CALLEMEX.JalviRen.UI.Controls.SensorPicker sensorPicker;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnCancel;
    }
}

namespace CALLEMEX.JalviRen.UI.Forms
{
    partial class CalibrateForm
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.Windows.Forms.Label lblActual;
            System.Windows.Forms.Label lblOffset;
            this.timeGraph = new CALLEMEX.Common.UI.Controls.TimeGraph();
            this.lblReading = new System.Windows.Forms.Label();
            this.nudActual = new System.Windows.Forms.NumericUpDown();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.nudOffset = new System.Windows.Forms.NumericUpDown();
            this.lblCalibrated = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            lblActual = new System.Windows.Forms.Label();
            lblOffset = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudActual)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
            this.SuspendLayout();
            // 
            // timeGraph
            // 
            this.timeGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.timeGraph.AutoIncrement = 1000;
            this.timeGraph.GraphBackgroundColor = System.Drawing.Color.Black;
            this.timeGraph.Location = new System.Drawing.Point(0, 0);
            this.timeGraph.Name = "timeGraph";
            this.timeGraph.Size = new System.Drawing.Size(600, 200);
            this.timeGraph.TabIndex = 0;
            // 
            // lblReading
            // 
            this.lblReading.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblReading.Location = new System.Drawing.Point(12, 210);
            this.lblReading.Name = "lblReading";
            this.lblReading.Size = new System.Drawing.Size(576, 17);
            // 
            // lblActual
            // 
            lblActual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            lblActual.AutoSize = true;
            lblActual.Location = new System.Drawing.Point(12, 238);
            lblActual.Name = "lblActual";
            lblActual.Size = new System.Drawing.Size(70, 13);
            lblActual.Text = "Actual value:";
            // 
            // nudActual
            // 
            this.nudActual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.nudActual.DecimalPlaces = 3;
            this.nudActual.Location = new System.Drawing.Point(100, 236);
            this.nudActual.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.nudActual.Minimum = new decimal(new int[] { 10000000, 0, 0, -2147483648 });
            this.nudActual.Name = "nudActual";
            this.nudActual.Size = new System.Drawing.Size(120, 20);
            this.nudActual.TabIndex = 1;
            // 
            // btnCalculate
            // 
            this.btnCalculate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCalculate.Location = new System.Drawing.Point(226, 233);
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.Size = new System.Drawing.Size(110, 25);
            this.btnCalculate.TabIndex = 2;
            this.btnCalculate.Text = "Calculate Offset";
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // lblOffset
            // 
            lblOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            lblOffset.AutoSize = true;
            lblOffset.Location = new System.Drawing.Point(12, 268);
            lblOffset.Name = "lblOffset";
            lblOffset.Size = new System.Drawing.Size(62, 13);
            lblOffset.Text = "Raw offset:";
            // 
            // nudOffset
            // 
            this.nudOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.nudOffset.Location = new System.Drawing.Point(100, 266);
            this.nudOffset.Maximum = new decimal(new int[] { -1, 0, 0, 0 });
            this.nudOffset.Minimum = new decimal(new int[] { -1, 0, 0, -2147483648 });
            this.nudOffset.Name = "nudOffset";
            this.nudOffset.Size = new System.Drawing.Size(120, 20);
            this.nudOffset.TabIndex = 3;
            this.nudOffset.ThousandsSeparator = true;
            this.nudOffset.ValueChanged += new System.EventHandler(this.nudOffset_ValueChanged);
            // 
            // lblCalibrated
            // 
            this.lblCalibrated.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCalibrated.Location = new System.Drawing.Point(226, 268);
            this.lblCalibrated.Name = "lblCalibrated";
            this.lblCalibrated.Size = new System.Drawing.Size(362, 17);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(418, 298);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(82, 27);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(506, 298);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(82, 27);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CalibrateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(600, 337);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblCalibrated);
            this.Controls.Add(this.nudOffset);
            this.Controls.Add(lblOffset);
            this.Controls.Add(this.btnCalculate);
            this.Controls.Add(this.nudActual);
            this.Controls.Add(lblActual);
            this.Controls.Add(this.lblReading);
            this.Controls.Add(this.timeGraph);
            this.Icon = global::CALLEMEX.JalviRen.Properties.Resources.CALLEMEX;
            this.MinimizeBox = false;
            this.Name = "CalibrateForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Calibrate";
            ((System.ComponentModel.ISupportInitialize)(this.nudActual)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private CALLEMEX.Common.UI.Controls.TimeGraph timeGraph;
        private System.Windows.Forms.Label lblReading;
        private System.Windows.Forms.NumericUpDown nudActual;
        private System.Windows.Forms.Button btnCalculate;
        private System.Windows.Forms.NumericUpDown nudOffset;
        private System.Windows.Forms.Label lblCalibrated;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
    }
}

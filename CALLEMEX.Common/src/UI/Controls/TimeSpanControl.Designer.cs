namespace CALLEMEX.Common.UI.Controls
{
    partial class TimeSpanControl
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
            this.nudCount = new System.Windows.Forms.NumericUpDown();
            this.cboUnit = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudCount)).BeginInit();
            this.SuspendLayout();
            // 
            // nudCount
            // 
            this.nudCount.Location = new System.Drawing.Point(0, 0);
            this.nudCount.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.nudCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudCount.Name = "nudCount";
            this.nudCount.Size = new System.Drawing.Size(60, 20);
            this.nudCount.TabIndex = 0;
            this.nudCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // cboUnit
            // 
            this.cboUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboUnit.FormattingEnabled = true;
            this.cboUnit.Items.AddRange(new object[] {
            "seconds",
            "minutes",
            "hours",
            "days"});
            this.cboUnit.Location = new System.Drawing.Point(64, 0);
            this.cboUnit.Name = "cboUnit";
            this.cboUnit.Size = new System.Drawing.Size(70, 21);
            this.cboUnit.TabIndex = 1;
            // 
            // TimeSpanControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.nudCount);
            this.Controls.Add(this.cboUnit);
            this.Name = "TimeSpanControl";
            this.Size = new System.Drawing.Size(134, 21);
            ((System.ComponentModel.ISupportInitialize)(this.nudCount)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.NumericUpDown nudCount;
        private System.Windows.Forms.ComboBox cboUnit;
    }
}

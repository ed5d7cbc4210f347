namespace CALLEMEX.JalviRen.UI.Controls
{
    partial class RelayControl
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
            System.Windows.Forms.Label lblInputs;
            this.tableRelays = new System.Windows.Forms.TableLayoutPanel();
            lblInputs = new System.Windows.Forms.Label();
            this.tableRelays.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableRelays
            // 
            this.tableRelays.ColumnCount = 4;
            this.tableRelays.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34F));
            this.tableRelays.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22F));
            this.tableRelays.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22F));
            this.tableRelays.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 22F));
            this.tableRelays.Controls.Add(lblInputs, 1, 0);
            this.tableRelays.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableRelays.Location = new System.Drawing.Point(0, 0);
            this.tableRelays.Name = "tableRelays";
            this.tableRelays.RowCount = 6;
            this.tableRelays.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66F));
            this.tableRelays.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66F));
            this.tableRelays.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66F));
            this.tableRelays.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66F));
            this.tableRelays.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66F));
            this.tableRelays.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66F));
            this.tableRelays.Size = new System.Drawing.Size(201, 186);
            this.tableRelays.TabIndex = 0;
            // 
            // lblInputs
            // 
            this.tableRelays.SetColumnSpan(lblInputs, 3);
            lblInputs.Dock = System.Windows.Forms.DockStyle.Fill;
            lblInputs.Name = "lblInputs";
            lblInputs.Text = "Switch to input:";
            lblInputs.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // RelayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableRelays);
            this.Name = "RelayControl";
            this.Size = new System.Drawing.Size(201, 186);
            this.tableRelays.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableRelays;
    }
}

namespace CALLEMEX.JalviRen.UI.Forms
{
    partial class Graphing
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
            System.Windows.Forms.Panel panelRange;
            System.Windows.Forms.Label lblFrom;
            System.Windows.Forms.Label lblTo;
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.chkRaw = new System.Windows.Forms.CheckBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.zedGraph = new ZedGraph.ZedGraphControl();
            panelRange = new System.Windows.Forms.Panel();
            lblFrom = new System.Windows.Forms.Label();
            lblTo = new System.Windows.Forms.Label();
            panelRange.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelRange
            // 
            panelRange.Controls.Add(this.btnRefresh);
            panelRange.Controls.Add(this.chkRaw);
            panelRange.Controls.Add(this.dtpTo);
            panelRange.Controls.Add(lblTo);
            panelRange.Controls.Add(this.dtpFrom);
            panelRange.Controls.Add(lblFrom);
            panelRange.Dock = System.Windows.Forms.DockStyle.Top;
            panelRange.Location = new System.Drawing.Point(0, 0);
            panelRange.Name = "panelRange";
            panelRange.Size = new System.Drawing.Size(800, 34);
            panelRange.TabIndex = 0;
            // 
            // lblFrom
            // 
            lblFrom.AutoSize = true;
            lblFrom.Location = new System.Drawing.Point(12, 10);
            lblFrom.Name = "lblFrom";
            lblFrom.Size = new System.Drawing.Size(33, 13);
            lblFrom.Text = "From:";
            // 
            // dtpFrom
            // 
            this.dtpFrom.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new System.Drawing.Point(51, 7);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(150, 20);
            this.dtpFrom.TabIndex = 0;
            // 
            // lblTo
            // 
            lblTo.AutoSize = true;
            lblTo.Location = new System.Drawing.Point(214, 10);
            lblTo.Name = "lblTo";
            lblTo.Size = new System.Drawing.Size(23, 13);
            lblTo.Text = "To:";
            // 
            // dtpTo
            // 
            this.dtpTo.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(243, 7);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(150, 20);
            this.dtpTo.TabIndex = 1;
            // 
            // chkRaw
            // 
            this.chkRaw.AutoSize = true;
            this.chkRaw.Location = new System.Drawing.Point(408, 9);
            this.chkRaw.Name = "chkRaw";
            this.chkRaw.Size = new System.Drawing.Size(81, 17);
            this.chkRaw.TabIndex = 2;
            this.chkRaw.Text = "Raw values";
            this.chkRaw.UseVisualStyleBackColor = true;
            this.chkRaw.CheckedChanged += new System.EventHandler(this.chkRaw_CheckedChanged);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(503, 5);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 3;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // zedGraph
            // 
            this.zedGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraph.Location = new System.Drawing.Point(0, 34);
            this.zedGraph.Name = "zedGraph";
            this.zedGraph.Size = new System.Drawing.Size(800, 466);
            this.zedGraph.TabIndex = 1;
            // 
            // Graphing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.zedGraph);
            this.Controls.Add(panelRange);
            this.Icon = global::CALLEMEX.JalviRen.Properties.Resources.Graph;
            this.Name = "Graphing";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Graphing";
            panelRange.ResumeLayout(false);
            panelRange.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.CheckBox chkRaw;
        private System.Windows.Forms.Button btnRefresh;
        private ZedGraph.ZedGraphControl zedGraph;
    }
}

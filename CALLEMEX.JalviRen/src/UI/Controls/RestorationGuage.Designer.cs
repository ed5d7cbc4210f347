namespace CALLEMEX.JalviRen.UI.Controls
{
    partial class RestorationGuage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblLastReadingHeader;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestorationGuage));
            this.pnlT1 = new System.Windows.Forms.Panel();
            this.lblT1 = new System.Windows.Forms.Label();
            this.lblT1Header = new System.Windows.Forms.Label();
            this.pnlT2 = new System.Windows.Forms.Panel();
            this.lblT2 = new System.Windows.Forms.Label();
            this.lblT2Header = new System.Windows.Forms.Label();
            this.pnlMC1 = new System.Windows.Forms.Panel();
            this.lblMC1 = new System.Windows.Forms.Label();
            this.lblMC1Header = new System.Windows.Forms.Label();
            this.pnlMC2 = new System.Windows.Forms.Panel();
            this.lblMC2 = new System.Windows.Forms.Label();
            this.lblMC2Header = new System.Windows.Forms.Label();
            this.pnlRH = new System.Windows.Forms.Panel();
            this.lblRH = new System.Windows.Forms.Label();
            this.lblRHHeader = new System.Windows.Forms.Label();
            this.pnlBattery = new System.Windows.Forms.Panel();
            this.lblBattery = new System.Windows.Forms.Label();
            this.lblBatteryHeader = new System.Windows.Forms.Label();
            this.lblPhyID = new System.Windows.Forms.Label();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblLastReading = new System.Windows.Forms.Label();
            this.timerLastReading = new System.Windows.Forms.Timer(this.components);
            this.pbT2 = new System.Windows.Forms.PictureBox();
            this.pbT1 = new System.Windows.Forms.PictureBox();
            this.pbMC1 = new System.Windows.Forms.PictureBox();
            this.pbMC2 = new System.Windows.Forms.PictureBox();
            this.pbRH = new System.Windows.Forms.PictureBox();
            this.pbBattery = new System.Windows.Forms.PictureBox();
            lblLastReadingHeader = new System.Windows.Forms.Label();
            this.pnlT1.SuspendLayout();
            this.pnlT2.SuspendLayout();
            this.pnlMC1.SuspendLayout();
            this.pnlMC2.SuspendLayout();
            this.pnlRH.SuspendLayout();
            this.pnlBattery.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbT2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbT1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMC1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMC2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBattery)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlT1
            // 
            this.pnlT1.Controls.Add(this.lblT1);
            this.pnlT1.Controls.Add(this.lblT1Header);
            this.pnlT1.Controls.Add(this.pbT1);
            this.pnlT1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlT1.Location = new System.Drawing.Point(0, 0);
            this.pnlT1.Margin = new System.Windows.Forms.Padding(0);
            this.pnlT1.Name = "pnlT1";
            this.pnlT1.Size = new System.Drawing.Size(187, 64);
            this.pnlT1.TabIndex = 0;
            this.pnlT1.Click += new System.EventHandler(this.T1_Click);
            // 
            // lblT1
            // 
            this.lblT1.AutoSize = true;
            this.lblT1.BackColor = System.Drawing.Color.Transparent;
            this.lblT1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblT1.Location = new System.Drawing.Point(68, 18);
            this.lblT1.Name = "lblT1";
            this.lblT1.Size = new System.Drawing.Size(44, 31);
            this.lblT1.TabIndex = 3;
            this.lblT1.Text = "---";
            this.lblT1.Click += new System.EventHandler(this.T1_Click);
            // 
            // lblT1Header
            // 
            this.lblT1Header.AutoSize = true;
            this.lblT1Header.BackColor = System.Drawing.Color.Transparent;
            this.lblT1Header.Location = new System.Drawing.Point(68, 0);
            this.lblT1Header.Name = "lblT1Header";
            this.lblT1Header.Size = new System.Drawing.Size(20, 13);
            this.lblT1Header.TabIndex = 2;
            this.lblT1Header.Text = "T1";
            this.lblT1Header.Click += new System.EventHandler(this.T1_Click);
            // 
            // pnlT2
            // 
            this.pnlT2.Controls.Add(this.lblT2);
            this.pnlT2.Controls.Add(this.lblT2Header);
            this.pnlT2.Controls.Add(this.pbT2);
            this.pnlT2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlT2.Location = new System.Drawing.Point(187, 0);
            this.pnlT2.Margin = new System.Windows.Forms.Padding(0);
            this.pnlT2.Name = "pnlT2";
            this.pnlT2.Size = new System.Drawing.Size(188, 64);
            this.pnlT2.TabIndex = 1;
            this.pnlT2.Click += new System.EventHandler(this.T2_Click);
            // 
            // lblT2
            // 
            this.lblT2.AutoSize = true;
            this.lblT2.BackColor = System.Drawing.Color.Transparent;
            this.lblT2.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblT2.Location = new System.Drawing.Point(68, 18);
            this.lblT2.Name = "lblT2";
            this.lblT2.Size = new System.Drawing.Size(44, 31);
            this.lblT2.TabIndex = 3;
            this.lblT2.Text = "---";
            this.lblT2.Click += new System.EventHandler(this.T2_Click);
            // 
            // lblT2Header
            // 
            this.lblT2Header.AutoSize = true;
            this.lblT2Header.BackColor = System.Drawing.Color.Transparent;
            this.lblT2Header.Location = new System.Drawing.Point(68, 0);
            this.lblT2Header.Name = "lblT2Header";
            this.lblT2Header.Size = new System.Drawing.Size(20, 13);
            this.lblT2Header.TabIndex = 2;
            this.lblT2Header.Text = "T2";
            this.lblT2Header.Click += new System.EventHandler(this.T2_Click);
            // 
            // pnlMC1
            // 
            this.pnlMC1.Controls.Add(this.lblMC1);
            this.pnlMC1.Controls.Add(this.lblMC1Header);
            this.pnlMC1.Controls.Add(this.pbMC1);
            this.pnlMC1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMC1.Location = new System.Drawing.Point(0, 64);
            this.pnlMC1.Margin = new System.Windows.Forms.Padding(0);
            this.pnlMC1.Name = "pnlMC1";
            this.pnlMC1.Size = new System.Drawing.Size(187, 64);
            this.pnlMC1.TabIndex = 2;
            this.pnlMC1.Click += new System.EventHandler(this.MC1_Click);
            // 
            // lblMC1
            // 
            this.lblMC1.AutoSize = true;
            this.lblMC1.BackColor = System.Drawing.Color.Transparent;
            this.lblMC1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMC1.Location = new System.Drawing.Point(68, 18);
            this.lblMC1.Name = "lblMC1";
            this.lblMC1.Size = new System.Drawing.Size(44, 31);
            this.lblMC1.TabIndex = 3;
            this.lblMC1.Text = "---";
            this.lblMC1.Click += new System.EventHandler(this.MC1_Click);
            // 
            // lblMC1Header
            // 
            this.lblMC1Header.AutoSize = true;
            this.lblMC1Header.BackColor = System.Drawing.Color.Transparent;
            this.lblMC1Header.Location = new System.Drawing.Point(68, 0);
            this.lblMC1Header.Name = "lblMC1Header";
            this.lblMC1Header.Size = new System.Drawing.Size(29, 13);
            this.lblMC1Header.TabIndex = 2;
            this.lblMC1Header.Text = "MC1";
            this.lblMC1Header.Click += new System.EventHandler(this.MC1_Click);
            // 
            // pnlMC2
            // 
            this.pnlMC2.Controls.Add(this.lblMC2);
            this.pnlMC2.Controls.Add(this.lblMC2Header);
            this.pnlMC2.Controls.Add(this.pbMC2);
            this.pnlMC2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMC2.Location = new System.Drawing.Point(187, 64);
            this.pnlMC2.Margin = new System.Windows.Forms.Padding(0);
            this.pnlMC2.Name = "pnlMC2";
            this.pnlMC2.Size = new System.Drawing.Size(188, 64);
            this.pnlMC2.TabIndex = 3;
            this.pnlMC2.Click += new System.EventHandler(this.MC2_Click);
            // 
            // lblMC2
            // 
            this.lblMC2.AutoSize = true;
            this.lblMC2.BackColor = System.Drawing.Color.Transparent;
            this.lblMC2.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMC2.Location = new System.Drawing.Point(68, 18);
            this.lblMC2.Name = "lblMC2";
            this.lblMC2.Size = new System.Drawing.Size(44, 31);
            this.lblMC2.TabIndex = 3;
            this.lblMC2.Text = "---";
            this.lblMC2.Click += new System.EventHandler(this.MC2_Click);
            // 
            // lblMC2Header
            // 
            this.lblMC2Header.AutoSize = true;
            this.lblMC2Header.BackColor = System.Drawing.Color.Transparent;
            this.lblMC2Header.Location = new System.Drawing.Point(68, 0);
            this.lblMC2Header.Name = "lblMC2Header";
            this.lblMC2Header.Size = new System.Drawing.Size(29, 13);
            this.lblMC2Header.TabIndex = 2;
            this.lblMC2Header.Text = "MC2";
            this.lblMC2Header.Click += new System.EventHandler(this.MC2_Click);
            // 
            // lblLastReadingHeader
            // 
            lblLastReadingHeader.AutoSize = true;
            lblLastReadingHeader.Location = new System.Drawing.Point(81, 6);
            lblLastReadingHeader.Name = "lblLastReadingHeader";
            lblLastReadingHeader.Size = new System.Drawing.Size(68, 13);
            lblLastReadingHeader.TabIndex = 3;
            lblLastReadingHeader.Text = "Last reading:";
            // 
            // pnlRH
            // 
            this.pnlRH.Controls.Add(this.lblRH);
            this.pnlRH.Controls.Add(this.pbRH);
            this.pnlRH.Controls.Add(this.lblRHHeader);
            this.pnlRH.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRH.Location = new System.Drawing.Point(0, 128);
            this.pnlRH.Margin = new System.Windows.Forms.Padding(0);
            this.pnlRH.Name = "pnlRH";
            this.pnlRH.Size = new System.Drawing.Size(187, 64);
            this.pnlRH.TabIndex = 4;
            this.pnlRH.Click += new System.EventHandler(this.RH_Click);
            // 
            // lblRH
            // 
            this.lblRH.AutoSize = true;
            this.lblRH.BackColor = System.Drawing.Color.Transparent;
            this.lblRH.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRH.Location = new System.Drawing.Point(68, 18);
            this.lblRH.Name = "lblRH";
            this.lblRH.Size = new System.Drawing.Size(44, 31);
            this.lblRH.TabIndex = 3;
            this.lblRH.Text = "---";
            this.lblRH.Click += new System.EventHandler(this.RH_Click);
            // 
            // lblRHHeader
            // 
            this.lblRHHeader.AutoSize = true;
            this.lblRHHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblRHHeader.Location = new System.Drawing.Point(68, 0);
            this.lblRHHeader.Name = "lblRHHeader";
            this.lblRHHeader.Size = new System.Drawing.Size(23, 13);
            this.lblRHHeader.TabIndex = 2;
            this.lblRHHeader.Text = "RH";
            this.lblRHHeader.Click += new System.EventHandler(this.RH_Click);
            // 
            // pnlBattery
            // 
            this.pnlBattery.Controls.Add(this.lblBattery);
            this.pnlBattery.Controls.Add(this.pbBattery);
            this.pnlBattery.Controls.Add(this.lblBatteryHeader);
            this.pnlBattery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBattery.Location = new System.Drawing.Point(187, 128);
            this.pnlBattery.Margin = new System.Windows.Forms.Padding(0);
            this.pnlBattery.Name = "pnlBattery";
            this.pnlBattery.Size = new System.Drawing.Size(188, 64);
            this.pnlBattery.TabIndex = 5;
            this.pnlBattery.Click += new System.EventHandler(this.Battery_Click);
            // 
            // lblBattery
            // 
            this.lblBattery.AutoSize = true;
            this.lblBattery.BackColor = System.Drawing.Color.Transparent;
            this.lblBattery.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBattery.Location = new System.Drawing.Point(68, 18);
            this.lblBattery.Name = "lblBattery";
            this.lblBattery.Size = new System.Drawing.Size(44, 31);
            this.lblBattery.TabIndex = 3;
            this.lblBattery.Text = "---";
            this.lblBattery.Click += new System.EventHandler(this.Battery_Click);
            // 
            // lblBatteryHeader
            // 
            this.lblBatteryHeader.AutoSize = true;
            this.lblBatteryHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblBatteryHeader.Location = new System.Drawing.Point(68, 0);
            this.lblBatteryHeader.Name = "lblBatteryHeader";
            this.lblBatteryHeader.Size = new System.Drawing.Size(40, 13);
            this.lblBatteryHeader.TabIndex = 2;
            this.lblBatteryHeader.Text = "Battery";
            this.lblBatteryHeader.Click += new System.EventHandler(this.Battery_Click);
            // 
            // lblPhyID
            // 
            this.lblPhyID.AutoSize = true;
            this.lblPhyID.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPhyID.Location = new System.Drawing.Point(0, 0);
            this.lblPhyID.Name = "lblPhyID";
            this.lblPhyID.Size = new System.Drawing.Size(33, 25);
            this.lblPhyID.TabIndex = 0;
            this.lblPhyID.Text = "---";
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.pnlT2, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.pnlT1, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.pnlMC1, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.pnlMC2, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.pnlRH, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.pnlBattery, 1, 2);
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 28);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(375, 192);
            this.tableLayoutPanel.TabIndex = 2;
            // 
            // lblLastReading
            // 
            this.lblLastReading.AutoSize = true;
            this.lblLastReading.Location = new System.Drawing.Point(155, 6);
            this.lblLastReading.Name = "lblLastReading";
            this.lblLastReading.Size = new System.Drawing.Size(16, 13);
            this.lblLastReading.TabIndex = 3;
            this.lblLastReading.Text = "---";
            // 
            // timerLastReading
            // 
            this.timerLastReading.Interval = 1000;
            this.timerLastReading.Tick += new System.EventHandler(this.timerLastReading_Tick);
            // 
            // pbT2
            // 
            this.pbT2.BackColor = System.Drawing.Color.Transparent;
            this.pbT2.Image = ((System.Drawing.Image)(resources.GetObject("pbT2.Image")));
            this.pbT2.Location = new System.Drawing.Point(0, 0);
            this.pbT2.Name = "pbT2";
            this.pbT2.Size = new System.Drawing.Size(64, 64);
            this.pbT2.TabIndex = 1;
            this.pbT2.TabStop = false;
            this.pbT2.Click += new System.EventHandler(this.T2_Click);
            // 
            // pbT1
            // 
            this.pbT1.BackColor = System.Drawing.Color.Transparent;
            this.pbT1.Image = ((System.Drawing.Image)(resources.GetObject("pbT1.Image")));
            this.pbT1.Location = new System.Drawing.Point(0, 0);
            this.pbT1.Name = "pbT1";
            this.pbT1.Size = new System.Drawing.Size(64, 64);
            this.pbT1.TabIndex = 1;
            this.pbT1.TabStop = false;
            this.pbT1.Click += new System.EventHandler(this.T1_Click);
            // 
            // pbMC1
            // 
            this.pbMC1.BackColor = System.Drawing.Color.Transparent;
            this.pbMC1.Image = global::CALLEMEX.JalviRen.Properties.Resources.Drop;
            this.pbMC1.Location = new System.Drawing.Point(8, 9);
            this.pbMC1.Name = "pbMC1";
            this.pbMC1.Size = new System.Drawing.Size(48, 48);
            this.pbMC1.TabIndex = 2;
            this.pbMC1.TabStop = false;
            this.pbMC1.Click += new System.EventHandler(this.MC1_Click);
            // 
            // pbMC2
            // 
            this.pbMC2.BackColor = System.Drawing.Color.Transparent;
            this.pbMC2.Image = global::CALLEMEX.JalviRen.Properties.Resources.Drop;
            this.pbMC2.Location = new System.Drawing.Point(8, 9);
            this.pbMC2.Name = "pbMC2";
            this.pbMC2.Size = new System.Drawing.Size(48, 48);
            this.pbMC2.TabIndex = 2;
            this.pbMC2.TabStop = false;
            this.pbMC2.Click += new System.EventHandler(this.MC2_Click);
            // 
            // pbRH
            // 
            this.pbRH.BackColor = System.Drawing.Color.Transparent;
            this.pbRH.Image = global::CALLEMEX.JalviRen.Properties.Resources.RH;
            this.pbRH.Location = new System.Drawing.Point(8, 9);
            this.pbRH.Name = "pbRH";
            this.pbRH.Size = new System.Drawing.Size(48, 48);
            this.pbRH.TabIndex = 0;
            this.pbRH.TabStop = false;
            this.pbRH.Click += new System.EventHandler(this.RH_Click);
            // 
            // pbBattery
            // 
            this.pbBattery.BackColor = System.Drawing.Color.Transparent;
            this.pbBattery.Image = global::CALLEMEX.JalviRen.Properties.Resources.Battery;
            this.pbBattery.Location = new System.Drawing.Point(0, 0);
            this.pbBattery.Name = "pbBattery";
            this.pbBattery.Size = new System.Drawing.Size(64, 64);
            this.pbBattery.TabIndex = 0;
            this.pbBattery.TabStop = false;
            this.pbBattery.Click += new System.EventHandler(this.Battery_Click);
            // 
            // RestorationGuage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblLastReading);
            this.Controls.Add(lblLastReadingHeader);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.lblPhyID);
            this.MinimumSize = new System.Drawing.Size(375, 192);
            this.Name = "RestorationGuage";
            this.Size = new System.Drawing.Size(375, 220);
            this.pnlT1.ResumeLayout(false);
            this.pnlT1.PerformLayout();
            this.pnlT2.ResumeLayout(false);
            this.pnlT2.PerformLayout();
            this.pnlMC1.ResumeLayout(false);
            this.pnlMC1.PerformLayout();
            this.pnlMC2.ResumeLayout(false);
            this.pnlMC2.PerformLayout();
            this.pnlRH.ResumeLayout(false);
            this.pnlRH.PerformLayout();
            this.pnlBattery.ResumeLayout(false);
            this.pnlBattery.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbT2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbT1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMC1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMC2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBattery)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblPhyID;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label lblLastReading;
        private System.Windows.Forms.Label lblT2;
        private System.Windows.Forms.Label lblT1;
        private System.Windows.Forms.Label lblMC1;
        private System.Windows.Forms.Label lblMC2;
        private System.Windows.Forms.Timer timerLastReading;
        private System.Windows.Forms.PictureBox pbRH;
        private System.Windows.Forms.PictureBox pbBattery;
        private System.Windows.Forms.Label lblRHHeader;
        private System.Windows.Forms.Label lblRH;
        private System.Windows.Forms.Label lblBattery;
        private System.Windows.Forms.Panel pnlT1;
        private System.Windows.Forms.PictureBox pbT1;
        private System.Windows.Forms.Panel pnlT2;
        private System.Windows.Forms.PictureBox pbT2;
        private System.Windows.Forms.Panel pnlMC1;
        private System.Windows.Forms.PictureBox pbMC1;
        private System.Windows.Forms.Panel pnlMC2;
        private System.Windows.Forms.PictureBox pbMC2;
        private System.Windows.Forms.Panel pnlRH;
        private System.Windows.Forms.Panel pnlBattery;
        private System.Windows.Forms.Label lblT1Header;
        private System.Windows.Forms.Label lblT2Header;
        private System.Windows.Forms.Label lblMC1Header;
        private System.Windows.Forms.Label lblMC2Header;
        private System.Windows.Forms.Label lblBatteryHeader;
    }
}

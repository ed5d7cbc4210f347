namespace CALLEMEX.JalviRen.Actions
{
    partial class PagerConfigForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PagerConfigForm));
            this.lblSnppHost = new System.Windows.Forms.Label();
            this.grpSNPP = new System.Windows.Forms.GroupBox();
            this.txtSnppPort = new System.Windows.Forms.TextBox();
            this.lblSnppPort = new System.Windows.Forms.Label();
            this.txtSnppHost = new System.Windows.Forms.TextBox();
            this.grpPagerNumbers = new System.Windows.Forms.GroupBox();
            this.lbPagerNumbers = new System.Windows.Forms.ListBox();
            this.btnRemovePagerNumber = new System.Windows.Forms.Button();
            this.btnAddPagerNumber = new System.Windows.Forms.Button();
            this.mtbPagerNumber = new System.Windows.Forms.MaskedTextBox();
            this.grpMessage = new System.Windows.Forms.GroupBox();
            this.meMessage = new CALLEMEX.JalviRen.Actions.MacroEditor();
            this.meSubject = new CALLEMEX.JalviRen.Actions.MacroEditor();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblSubject = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpSNPP.SuspendLayout();
            this.grpPagerNumbers.SuspendLayout();
            this.grpMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSnppHost
            // 
            this.lblSnppHost.AutoSize = true;
            this.lblSnppHost.Location = new System.Drawing.Point(10, 21);
            this.lblSnppHost.Name = "lblSnppHost";
            this.lblSnppHost.Size = new System.Drawing.Size(32, 13);
            this.lblSnppHost.TabIndex = 0;
            this.lblSnppHost.Text = "Host:";
            // 
            // grpSNPP
            // 
            this.grpSNPP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSNPP.Controls.Add(this.txtSnppPort);
            this.grpSNPP.Controls.Add(this.lblSnppPort);
            this.grpSNPP.Controls.Add(this.txtSnppHost);
            this.grpSNPP.Controls.Add(this.lblSnppHost);
            this.grpSNPP.Location = new System.Drawing.Point(12, 12);
            this.grpSNPP.Name = "grpSNPP";
            this.grpSNPP.Size = new System.Drawing.Size(215, 86);
            this.grpSNPP.TabIndex = 1;
            this.grpSNPP.TabStop = false;
            this.grpSNPP.Text = "SNPP Server:";
            // 
            // txtSnppPort
            // 
            this.txtSnppPort.Location = new System.Drawing.Point(48, 44);
            this.txtSnppPort.Name = "txtSnppPort";
            this.txtSnppPort.Size = new System.Drawing.Size(44, 20);
            this.txtSnppPort.TabIndex = 3;
            this.txtSnppPort.Text = "444";
            // 
            // lblSnppPort
            // 
            this.lblSnppPort.AutoSize = true;
            this.lblSnppPort.Location = new System.Drawing.Point(13, 49);
            this.lblSnppPort.Name = "lblSnppPort";
            this.lblSnppPort.Size = new System.Drawing.Size(29, 13);
            this.lblSnppPort.TabIndex = 2;
            this.lblSnppPort.Text = "Port:";
            // 
            // txtSnppHost
            // 
            this.txtSnppHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSnppHost.Location = new System.Drawing.Point(48, 18);
            this.txtSnppHost.Name = "txtSnppHost";
            this.txtSnppHost.Size = new System.Drawing.Size(154, 20);
            this.txtSnppHost.TabIndex = 1;
            // 
            // grpPagerNumbers
            // 
            this.grpPagerNumbers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpPagerNumbers.Controls.Add(this.lbPagerNumbers);
            this.grpPagerNumbers.Controls.Add(this.btnRemovePagerNumber);
            this.grpPagerNumbers.Controls.Add(this.btnAddPagerNumber);
            this.grpPagerNumbers.Controls.Add(this.mtbPagerNumber);
            this.grpPagerNumbers.Location = new System.Drawing.Point(233, 12);
            this.grpPagerNumbers.Name = "grpPagerNumbers";
            this.grpPagerNumbers.Size = new System.Drawing.Size(316, 86);
            this.grpPagerNumbers.TabIndex = 2;
            this.grpPagerNumbers.TabStop = false;
            this.grpPagerNumbers.Text = "Pager Numbers:";
            // 
            // lbPagerNumbers
            // 
            this.lbPagerNumbers.FormattingEnabled = true;
            this.lbPagerNumbers.Location = new System.Drawing.Point(209, 18);
            this.lbPagerNumbers.Name = "lbPagerNumbers";
            this.lbPagerNumbers.Size = new System.Drawing.Size(93, 56);
            this.lbPagerNumbers.TabIndex = 2;
            // 
            // btnRemovePagerNumber
            // 
            this.btnRemovePagerNumber.Location = new System.Drawing.Point(118, 49);
            this.btnRemovePagerNumber.Name = "btnRemovePagerNumber";
            this.btnRemovePagerNumber.Size = new System.Drawing.Size(85, 25);
            this.btnRemovePagerNumber.TabIndex = 1;
            this.btnRemovePagerNumber.Text = "<<< Remove";
            this.btnRemovePagerNumber.UseVisualStyleBackColor = true;
            this.btnRemovePagerNumber.Click += new System.EventHandler(this.btnRemovePagerNumber_Click);
            // 
            // btnAddPagerNumber
            // 
            this.btnAddPagerNumber.Location = new System.Drawing.Point(118, 18);
            this.btnAddPagerNumber.Name = "btnAddPagerNumber";
            this.btnAddPagerNumber.Size = new System.Drawing.Size(85, 25);
            this.btnAddPagerNumber.TabIndex = 1;
            this.btnAddPagerNumber.Text = "Add >>>";
            this.btnAddPagerNumber.UseVisualStyleBackColor = true;
            this.btnAddPagerNumber.Click += new System.EventHandler(this.btnAddPagerNumber_Click);
            // 
            // mtbPagerNumber
            // 
            this.mtbPagerNumber.Location = new System.Drawing.Point(13, 21);
            this.mtbPagerNumber.Mask = "(999) 000-0000";
            this.mtbPagerNumber.Name = "mtbPagerNumber";
            this.mtbPagerNumber.Size = new System.Drawing.Size(99, 20);
            this.mtbPagerNumber.TabIndex = 0;
            this.mtbPagerNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mtbPagerNumber_KeyDown);
            // 
            // grpMessage
            // 
            this.grpMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpMessage.Controls.Add(this.meMessage);
            this.grpMessage.Controls.Add(this.meSubject);
            this.grpMessage.Controls.Add(this.lblMessage);
            this.grpMessage.Controls.Add(this.lblSubject);
            this.grpMessage.Location = new System.Drawing.Point(12, 104);
            this.grpMessage.Name = "grpMessage";
            this.grpMessage.Size = new System.Drawing.Size(537, 212);
            this.grpMessage.TabIndex = 3;
            this.grpMessage.TabStop = false;
            this.grpMessage.Text = "Message:";
            // 
            // meMessage
            // 
            this.meMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.meMessage.Location = new System.Drawing.Point(82, 45);
            this.meMessage.Multiline = true;
            this.meMessage.Name = "meMessage";
            this.meMessage.ShowMacros = true;
            this.meMessage.Size = new System.Drawing.Size(441, 151);
            this.meMessage.TabIndex = 2;
            // 
            // meSubject
            // 
            this.meSubject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.meSubject.Location = new System.Drawing.Point(82, 19);
            this.meSubject.Multiline = false;
            this.meSubject.Name = "meSubject";
            this.meSubject.ShowMacros = false;
            this.meSubject.Size = new System.Drawing.Size(441, 20);
            this.meSubject.TabIndex = 1;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(6, 45);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(53, 13);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Message:";
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new System.Drawing.Point(6, 21);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(46, 13);
            this.lblSubject.TabIndex = 0;
            this.lblSubject.Text = "Subject:";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(371, 332);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(86, 41);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(463, 332);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(86, 41);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // PagerConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(562, 385);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.grpMessage);
            this.Controls.Add(this.grpPagerNumbers);
            this.Controls.Add(this.grpSNPP);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(568, 417);
            this.Name = "PagerConfigForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure Pager Action";
            this.grpSNPP.ResumeLayout(false);
            this.grpSNPP.PerformLayout();
            this.grpPagerNumbers.ResumeLayout(false);
            this.grpPagerNumbers.PerformLayout();
            this.grpMessage.ResumeLayout(false);
            this.grpMessage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblSnppHost;
        private System.Windows.Forms.GroupBox grpSNPP;
        private System.Windows.Forms.TextBox txtSnppHost;
        private System.Windows.Forms.Label lblSnppPort;
        private System.Windows.Forms.TextBox txtSnppPort;
        private System.Windows.Forms.GroupBox grpPagerNumbers;
        private System.Windows.Forms.MaskedTextBox mtbPagerNumber;
        private System.Windows.Forms.Button btnRemovePagerNumber;
        private System.Windows.Forms.Button btnAddPagerNumber;
        private System.Windows.Forms.ListBox lbPagerNumbers;
        private System.Windows.Forms.GroupBox grpMessage;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblSubject;
        private MacroEditor meSubject;
        private System.Windows.Forms.Label lblMessage;
        private MacroEditor meMessage;
    }
}

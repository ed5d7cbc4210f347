namespace CALLEMEX.JalviRen.UI.Forms
{
    partial class NewJob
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
            this.cbImportNodesSensors = new System.Windows.Forms.CheckBox();
            this.grpImport = new System.Windows.Forms.GroupBox();
            this.pasteJobOptionsPanel1 = new CALLEMEX.JalviRen.UI.Controls.PasteJobOptionsPanel();
            this.cboImportJobSource = new System.Windows.Forms.ComboBox();
            this.grpImport.SuspendLayout();
            this.SuspendLayout();
            // 
            // tName
            // 
            this.tName.Size = new System.Drawing.Size(544, 20);
            this.tName.TabIndex = 0;
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(514, 209);
            // 
            // bSave
            // 
            this.bSave.Location = new System.Drawing.Point(419, 209);
            this.bSave.Text = "Create Job";
            // 
            // tContactPerson
            // 
            this.tContactPerson.TabIndex = 2;
            // 
            // tContactPhone
            // 
            this.tContactPhone.TabIndex = 3;
            // 
            // grpDetails
            // 
            this.grpDetails.TabIndex = 1;
            // 
            // cbImportNodesSensors
            // 
            this.cbImportNodesSensors.AutoSize = true;
            this.cbImportNodesSensors.Checked = true;
            this.cbImportNodesSensors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbImportNodesSensors.Location = new System.Drawing.Point(17, 24);
            this.cbImportNodesSensors.Name = "cbImportNodesSensors";
            this.cbImportNodesSensors.Size = new System.Drawing.Size(161, 17);
            this.cbImportNodesSensors.TabIndex = 0;
            this.cbImportNodesSensors.Text = "Import nodes && sensors from:";
            this.cbImportNodesSensors.UseVisualStyleBackColor = true;
            this.cbImportNodesSensors.CheckedChanged += new System.EventHandler(this.cbImportNodesSensors_CheckedChanged);
            // 
            // grpImport
            // 
            this.grpImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpImport.Controls.Add(this.pasteJobOptionsPanel1);
            this.grpImport.Controls.Add(this.cboImportJobSource);
            this.grpImport.Controls.Add(this.cbImportNodesSensors);
            this.grpImport.Location = new System.Drawing.Point(400, 46);
            this.grpImport.Name = "grpImport";
            this.grpImport.Size = new System.Drawing.Size(201, 155);
            this.grpImport.TabIndex = 2;
            this.grpImport.TabStop = false;
            this.grpImport.Text = "Import";
            // 
            // pasteJobOptionsPanel1
            // 
            this.pasteJobOptionsPanel1.Location = new System.Drawing.Point(17, 74);
            this.pasteJobOptionsPanel1.MinimumSize = new System.Drawing.Size(190, 73);
            this.pasteJobOptionsPanel1.Name = "pasteJobOptionsPanel1";
            this.pasteJobOptionsPanel1.Size = new System.Drawing.Size(190, 73);
            this.pasteJobOptionsPanel1.TabIndex = 2;
            // 
            // cboImportJobSource
            // 
            this.cboImportJobSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboImportJobSource.DisplayMember = "SelectionDisplay";
            this.cboImportJobSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboImportJobSource.FormattingEnabled = true;
            this.cboImportJobSource.Location = new System.Drawing.Point(17, 47);
            this.cboImportJobSource.Name = "cboImportJobSource";
            this.cboImportJobSource.Size = new System.Drawing.Size(178, 21);
            this.cboImportJobSource.TabIndex = 1;
            this.cboImportJobSource.ValueMember = "ID";
            // 
            // NewJob
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(615, 252);
            this.Controls.Add(this.grpImport);
            this.Name = "NewJob";
            this.Text = "New Job";
            this.Controls.SetChildIndex(this.grpDetails, 0);
            this.Controls.SetChildIndex(this.bSave, 0);
            this.Controls.SetChildIndex(this.bCancel, 0);
            this.Controls.SetChildIndex(this.grpImport, 0);
            this.Controls.SetChildIndex(this.tName, 0);
            this.grpImport.ResumeLayout(false);
            this.grpImport.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox cbImportNodesSensors;
        private System.Windows.Forms.GroupBox grpImport;
        private System.Windows.Forms.ComboBox cboImportJobSource;
        private CALLEMEX.JalviRen.UI.Controls.PasteJobOptionsPanel pasteJobOptionsPanel1;
    }
}

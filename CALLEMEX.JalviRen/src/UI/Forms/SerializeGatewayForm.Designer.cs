namespace CALLEMEX.JalviRen.UI.Forms
{
    partial class SerializeGatewayForm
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
            this.rbNewGateway = new System.Windows.Forms.RadioButton();
            this.lblGatewayName = new System.Windows.Forms.Label();
            this.txtGatewayName = new System.Windows.Forms.TextBox();
            this.rbExistingGateway = new System.Windows.Forms.RadioButton();
            this.lvExistingGateway = new System.Windows.Forms.ListView();
            this.colGatewayID = new System.Windows.Forms.ColumnHeader();
            this.colGatewayName = new System.Windows.Forms.ColumnHeader();
            this.btnSerialize = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rbNewGateway
            // 
            this.rbNewGateway.AutoSize = true;
            this.rbNewGateway.Checked = true;
            this.rbNewGateway.Location = new System.Drawing.Point(13, 13);
            this.rbNewGateway.Name = "rbNewGateway";
            this.rbNewGateway.Size = new System.Drawing.Size(92, 17);
            this.rbNewGateway.TabIndex = 0;
            this.rbNewGateway.TabStop = true;
            this.rbNewGateway.Text = "New Gateway";
            this.rbNewGateway.UseVisualStyleBackColor = true;
            this.rbNewGateway.CheckedChanged += new System.EventHandler(this.rbSerializationMode_CheckedChanged);
            // 
            // lblGatewayName
            // 
            this.lblGatewayName.AutoSize = true;
            this.lblGatewayName.Location = new System.Drawing.Point(47, 40);
            this.lblGatewayName.Name = "lblGatewayName";
            this.lblGatewayName.Size = new System.Drawing.Size(38, 13);
            this.lblGatewayName.TabIndex = 1;
            this.lblGatewayName.Text = "Name:";
            // 
            // txtGatewayName
            // 
            this.txtGatewayName.Location = new System.Drawing.Point(91, 37);
            this.txtGatewayName.Name = "txtGatewayName";
            this.txtGatewayName.Size = new System.Drawing.Size(236, 20);
            this.txtGatewayName.TabIndex = 2;
            this.txtGatewayName.TextChanged += new System.EventHandler(this.txtGatewayName_TextChanged);
            // 
            // rbExistingGateway
            // 
            this.rbExistingGateway.AutoSize = true;
            this.rbExistingGateway.Location = new System.Drawing.Point(12, 63);
            this.rbExistingGateway.Name = "rbExistingGateway";
            this.rbExistingGateway.Size = new System.Drawing.Size(106, 17);
            this.rbExistingGateway.TabIndex = 3;
            this.rbExistingGateway.TabStop = true;
            this.rbExistingGateway.Text = "Existing Gateway";
            this.rbExistingGateway.UseVisualStyleBackColor = true;
            // 
            // lvExistingGateway
            // 
            this.lvExistingGateway.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colGatewayID,
            this.colGatewayName});
            this.lvExistingGateway.Enabled = false;
            this.lvExistingGateway.FullRowSelect = true;
            this.lvExistingGateway.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvExistingGateway.HideSelection = false;
            this.lvExistingGateway.Location = new System.Drawing.Point(50, 86);
            this.lvExistingGateway.MultiSelect = false;
            this.lvExistingGateway.Name = "lvExistingGateway";
            this.lvExistingGateway.Size = new System.Drawing.Size(277, 121);
            this.lvExistingGateway.TabIndex = 4;
            this.lvExistingGateway.UseCompatibleStateImageBehavior = false;
            this.lvExistingGateway.View = System.Windows.Forms.View.Details;
            this.lvExistingGateway.SelectedIndexChanged += new System.EventHandler(this.lvExistingGateway_SelectedIndexChanged);
            // 
            // colGatewayID
            // 
            this.colGatewayID.Text = "ID";
            this.colGatewayID.Width = 40;
            // 
            // colGatewayName
            // 
            this.colGatewayName.Text = "Name";
            this.colGatewayName.Width = 231;
            // 
            // btnSerialize
            // 
            this.btnSerialize.Enabled = false;
            this.btnSerialize.Location = new System.Drawing.Point(145, 224);
            this.btnSerialize.Name = "btnSerialize";
            this.btnSerialize.Size = new System.Drawing.Size(88, 33);
            this.btnSerialize.TabIndex = 5;
            this.btnSerialize.Text = "Serialize";
            this.btnSerialize.UseVisualStyleBackColor = true;
            this.btnSerialize.Click += new System.EventHandler(this.btnSerialize_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(239, 224);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 33);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // SerializeGatewayForm
            // 
            this.AcceptButton = this.btnSerialize;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(339, 269);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSerialize);
            this.Controls.Add(this.lvExistingGateway);
            this.Controls.Add(this.rbExistingGateway);
            this.Controls.Add(this.txtGatewayName);
            this.Controls.Add(this.lblGatewayName);
            this.Controls.Add(this.rbNewGateway);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SerializeGatewayForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Serialize Gateway";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rbNewGateway;
        private System.Windows.Forms.Label lblGatewayName;
        private System.Windows.Forms.TextBox txtGatewayName;
        private System.Windows.Forms.RadioButton rbExistingGateway;
        private System.Windows.Forms.ListView lvExistingGateway;
        private System.Windows.Forms.ColumnHeader colGatewayName;
        private System.Windows.Forms.ColumnHeader colGatewayID;
        private System.Windows.Forms.Button btnSerialize;
        private System.Windows.Forms.Button btnCancel;
    }
}

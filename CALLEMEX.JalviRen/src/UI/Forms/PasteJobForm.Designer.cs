namespace CALLEMEX.JalviRen.UI.Forms
{
    partial class PasteJobForm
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
            this.pasteJobOptionsPanel1 = new CALLEMEX.JalviRen.UI.Controls.PasteJobOptionsPanel();
            this.btnPaste = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pasteJobOptionsPanel1
            // 
            this.pasteJobOptionsPanel1.Location = new System.Drawing.Point(12, 12);
            this.pasteJobOptionsPanel1.MinimumSize = new System.Drawing.Size(190, 58);
            this.pasteJobOptionsPanel1.Name = "pasteJobOptionsPanel1";
            this.pasteJobOptionsPanel1.Size = new System.Drawing.Size(190, 58);
            this.pasteJobOptionsPanel1.TabIndex = 0;
            // 
            // btnPaste
            // 
            this.btnPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPaste.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnPaste.Location = new System.Drawing.Point(47, 95);
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(75, 29);
            this.btnPaste.TabIndex = 1;
            this.btnPaste.Text = "Paste";
            this.btnPaste.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(128, 95);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 29);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // PasteJobForm
            // 
            this.AcceptButton = this.btnPaste;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(215, 130);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPaste);
            this.Controls.Add(this.pasteJobOptionsPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasteJobForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Paste Job";
            this.ResumeLayout(false);
        }

        private CALLEMEX.JalviRen.UI.Controls.PasteJobOptionsPanel pasteJobOptionsPanel1;
        private System.Windows.Forms.Button btnPaste;
        private System.Windows.Forms.Button btnCancel;
    }
}

namespace CALLEMEX.JalviRen.Actions
{
    partial class RunProgramConfigForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunProgramConfigForm));
            this.fpProgram = new CALLEMEX.Common.UI.Controls.FilePicker();
            this.lblProgram = new System.Windows.Forms.Label();
            this.lblArguments = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.meArguments = new MacroEditor();
            this.SuspendLayout();
            // 
            // fpProgram
            // 
            this.fpProgram.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpProgram.FileFilter = "Executable Programs (*.exe;*.bat;*.cmd;*.com)|*.exe;*.bat;*.cmd;*.com";
            this.fpProgram.Location = new System.Drawing.Point(84, 12);
            this.fpProgram.MaximumSize = new System.Drawing.Size(999999, 20);
            this.fpProgram.MinimumSize = new System.Drawing.Size(120, 20);
            this.fpProgram.Mode = CALLEMEX.Common.UI.Controls.FilePickerMode.Open;
            this.fpProgram.Name = "fpProgram";
            this.fpProgram.Size = new System.Drawing.Size(395, 20);
            this.fpProgram.TabIndex = 1;
            this.fpProgram.Value = "";
            // 
            // lblProgram
            // 
            this.lblProgram.AutoSize = true;
            this.lblProgram.Location = new System.Drawing.Point(29, 19);
            this.lblProgram.Name = "lblProgram";
            this.lblProgram.Size = new System.Drawing.Size(49, 13);
            this.lblProgram.TabIndex = 0;
            this.lblProgram.Text = "Program:";
            // 
            // lblArguments
            // 
            this.lblArguments.AutoSize = true;
            this.lblArguments.Location = new System.Drawing.Point(18, 47);
            this.lblArguments.Name = "lblArguments";
            this.lblArguments.Size = new System.Drawing.Size(60, 13);
            this.lblArguments.TabIndex = 2;
            this.lblArguments.Text = "Arguments:";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(323, 295);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 31);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(404, 295);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 31);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // meArguments
            // 
            this.meArguments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.meArguments.Location = new System.Drawing.Point(84, 47);
            this.meArguments.Multiline = true;
            this.meArguments.Name = "meArguments";
            this.meArguments.ShowMacros = true;
            this.meArguments.Size = new System.Drawing.Size(395, 242);
            this.meArguments.TabIndex = 3;
            // 
            // RunProgramConfigForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(491, 338);
            this.Controls.Add(this.meArguments);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblArguments);
            this.Controls.Add(this.lblProgram);
            this.Controls.Add(this.fpProgram);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(499, 247);
            this.Name = "RunProgramConfigForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure Run Program Action";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CALLEMEX.Common.UI.Controls.FilePicker fpProgram;
        private System.Windows.Forms.Label lblProgram;
        private System.Windows.Forms.Label lblArguments;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private MacroEditor meArguments;

    }
}

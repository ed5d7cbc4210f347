using System.Text.RegularExpressions;

namespace CALLEMEX.JalviRen.Actions
{
    public partial class RelayConfigForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private static readonly Regex REG_PORTNAME = new Regex(@"^COM\d+$");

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
            System.Windows.Forms.Label lblPortName;
            System.Windows.Forms.Label lblOutput;
            System.Windows.Forms.GroupBox grpOnAction;
            System.Windows.Forms.GroupBox grpOffAction;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelayConfigForm));
            this.rbOnNoChange = new System.Windows.Forms.RadioButton();
            this.rbOnToggle = new System.Windows.Forms.RadioButton();
            this.rbOnB = new System.Windows.Forms.RadioButton();
            this.rbOnA = new System.Windows.Forms.RadioButton();
            this.rbOffNoChange = new System.Windows.Forms.RadioButton();
            this.rbOffA = new System.Windows.Forms.RadioButton();
            this.rbOffToggle = new System.Windows.Forms.RadioButton();
            this.rbOffB = new System.Windows.Forms.RadioButton();
            this.cbPortName = new System.Windows.Forms.ComboBox();
            this.nudOutput = new System.Windows.Forms.NumericUpDown();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            lblPortName = new System.Windows.Forms.Label();
            lblOutput = new System.Windows.Forms.Label();
            grpOnAction = new System.Windows.Forms.GroupBox();
            grpOffAction = new System.Windows.Forms.GroupBox();
            grpOnAction.SuspendLayout();
            grpOffAction.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOutput)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPortName
            // 
            lblPortName.AutoSize = true;
            lblPortName.Location = new System.Drawing.Point(12, 9);
            lblPortName.Name = "lblPortName";
            lblPortName.Size = new System.Drawing.Size(56, 13);
            lblPortName.TabIndex = 0;
            lblPortName.Text = "COM Port:";
            // 
            // lblOutput
            // 
            lblOutput.AutoSize = true;
            lblOutput.Location = new System.Drawing.Point(12, 35);
            lblOutput.Name = "lblOutput";
            lblOutput.Size = new System.Drawing.Size(42, 13);
            lblOutput.TabIndex = 2;
            lblOutput.Text = "Output:";
            // 
            // grpOnAction
            // 
            grpOnAction.Controls.Add(this.rbOnNoChange);
            grpOnAction.Controls.Add(this.rbOnToggle);
            grpOnAction.Controls.Add(this.rbOnB);
            grpOnAction.Controls.Add(this.rbOnA);
            grpOnAction.Location = new System.Drawing.Point(12, 59);
            grpOnAction.Name = "grpOnAction";
            grpOnAction.Size = new System.Drawing.Size(126, 129);
            grpOnAction.TabIndex = 4;
            grpOnAction.TabStop = false;
            grpOnAction.Text = "Alarm Triggered:";
            // 
            // rbOnNoChange
            // 
            this.rbOnNoChange.Location = new System.Drawing.Point(6, 94);
            this.rbOnNoChange.Name = "rbOnNoChange";
            this.rbOnNoChange.Size = new System.Drawing.Size(114, 24);
            this.rbOnNoChange.TabIndex = 0;
            this.rbOnNoChange.TabStop = true;
            this.rbOnNoChange.Text = "No Change";
            this.rbOnNoChange.UseVisualStyleBackColor = true;
            // 
            // rbOnToggle
            // 
            this.rbOnToggle.Location = new System.Drawing.Point(6, 70);
            this.rbOnToggle.Name = "rbOnToggle";
            this.rbOnToggle.Size = new System.Drawing.Size(114, 24);
            this.rbOnToggle.TabIndex = 0;
            this.rbOnToggle.TabStop = true;
            this.rbOnToggle.Text = "Toggle";
            this.rbOnToggle.UseVisualStyleBackColor = true;
            // 
            // rbOnB
            // 
            this.rbOnB.Location = new System.Drawing.Point(6, 46);
            this.rbOnB.Name = "rbOnB";
            this.rbOnB.Size = new System.Drawing.Size(114, 24);
            this.rbOnB.TabIndex = 0;
            this.rbOnB.TabStop = true;
            this.rbOnB.Text = "B";
            this.rbOnB.UseVisualStyleBackColor = true;
            // 
            // rbOnA
            // 
            this.rbOnA.Location = new System.Drawing.Point(6, 22);
            this.rbOnA.Name = "rbOnA";
            this.rbOnA.Size = new System.Drawing.Size(114, 24);
            this.rbOnA.TabIndex = 0;
            this.rbOnA.TabStop = true;
            this.rbOnA.Text = "A";
            this.rbOnA.UseVisualStyleBackColor = true;
            // 
            // grpOffAction
            // 
            grpOffAction.Controls.Add(this.rbOffNoChange);
            grpOffAction.Controls.Add(this.rbOffA);
            grpOffAction.Controls.Add(this.rbOffToggle);
            grpOffAction.Controls.Add(this.rbOffB);
            grpOffAction.Location = new System.Drawing.Point(154, 59);
            grpOffAction.Name = "grpOffAction";
            grpOffAction.Size = new System.Drawing.Size(126, 129);
            grpOffAction.TabIndex = 4;
            grpOffAction.TabStop = false;
            grpOffAction.Text = "Alarm Cleared:";
            // 
            // rbOffNoChange
            // 
            this.rbOffNoChange.Location = new System.Drawing.Point(6, 94);
            this.rbOffNoChange.Name = "rbOffNoChange";
            this.rbOffNoChange.Size = new System.Drawing.Size(114, 24);
            this.rbOffNoChange.TabIndex = 0;
            this.rbOffNoChange.TabStop = true;
            this.rbOffNoChange.Text = "No Change";
            this.rbOffNoChange.UseVisualStyleBackColor = true;
            // 
            // rbOffA
            // 
            this.rbOffA.Location = new System.Drawing.Point(6, 22);
            this.rbOffA.Name = "rbOffA";
            this.rbOffA.Size = new System.Drawing.Size(114, 24);
            this.rbOffA.TabIndex = 0;
            this.rbOffA.TabStop = true;
            this.rbOffA.Text = "A";
            this.rbOffA.UseVisualStyleBackColor = true;
            // 
            // rbOffToggle
            // 
            this.rbOffToggle.Location = new System.Drawing.Point(6, 70);
            this.rbOffToggle.Name = "rbOffToggle";
            this.rbOffToggle.Size = new System.Drawing.Size(114, 24);
            this.rbOffToggle.TabIndex = 0;
            this.rbOffToggle.TabStop = true;
            this.rbOffToggle.Text = "Toggle";
            this.rbOffToggle.UseVisualStyleBackColor = true;
            // 
            // rbOffB
            // 
            this.rbOffB.Location = new System.Drawing.Point(6, 46);
            this.rbOffB.Name = "rbOffB";
            this.rbOffB.Size = new System.Drawing.Size(114, 24);
            this.rbOffB.TabIndex = 0;
            this.rbOffB.TabStop = true;
            this.rbOffB.Text = "B";
            this.rbOffB.UseVisualStyleBackColor = true;
            // 
            // cbPortName
            // 
            this.cbPortName.FormattingEnabled = true;
            this.cbPortName.Location = new System.Drawing.Point(74, 6);
            this.cbPortName.Name = "cbPortName";
            this.cbPortName.Size = new System.Drawing.Size(64, 21);
            this.cbPortName.TabIndex = 1;
            // 
            // nudOutput
            // 
            this.nudOutput.Location = new System.Drawing.Point(74, 33);
            this.nudOutput.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudOutput.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudOutput.Name = "nudOutput";
            this.nudOutput.Size = new System.Drawing.Size(64, 20);
            this.nudOutput.TabIndex = 3;
            this.nudOutput.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(124, 204);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 35);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(205, 204);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 35);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // RelayConfigForm
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(292, 246);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(grpOffAction);
            this.Controls.Add(grpOnAction);
            this.Controls.Add(this.nudOutput);
            this.Controls.Add(lblOutput);
            this.Controls.Add(this.cbPortName);
            this.Controls.Add(lblPortName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RelayConfigForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure Relay Action";
            this.Load += new System.EventHandler(this.RelayConfigForm_Load);
            grpOnAction.ResumeLayout(false);
            grpOffAction.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudOutput)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cbPortName;
        private System.Windows.Forms.NumericUpDown nudOutput;
        private System.Windows.Forms.RadioButton rbOnToggle;
        private System.Windows.Forms.RadioButton rbOnB;
        private System.Windows.Forms.RadioButton rbOnA;
        private System.Windows.Forms.RadioButton rbOnNoChange;
        private System.Windows.Forms.RadioButton rbOffNoChange;
        private System.Windows.Forms.RadioButton rbOffA;
        private System.Windows.Forms.RadioButton rbOffToggle;
        private System.Windows.Forms.RadioButton rbOffB;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
    }
}

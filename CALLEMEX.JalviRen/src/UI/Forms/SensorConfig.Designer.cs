namespace CALLEMEX.JalviRen.UI.Forms
{
    partial class SensorConfig
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SensorConfig));
            this.lblSensorName = new System.Windows.Forms.Label();
            this.lblSensorType = new System.Windows.Forms.Label();
            this.txtSensorName = new System.Windows.Forms.TextBox();
            this.chkPollingEnabled = new System.Windows.Forms.CheckBox();
            this.lblPolling = new System.Windows.Forms.Label();
            this.lblWoodType = new System.Windows.Forms.Label();
            this.lblNode = new System.Windows.Forms.Label();
            this.cboNode = new System.Windows.Forms.ComboBox();
            this.lblInput = new System.Windows.Forms.Label();
            this.cboInput = new System.Windows.Forms.ComboBox();
            this.lblOffset = new System.Windows.Forms.Label();
            this.txtOffset = new System.Windows.Forms.TextBox();
            this.txtComments = new System.Windows.Forms.TextBox();
            this.lblTempSensor = new System.Windows.Forms.Label();
            this.lblComments = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblDescription = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblWoodTypeA = new System.Windows.Forms.Label();
            this.lblWoodTypeB = new System.Windows.Forms.Label();
            this.numWoodTypeB = new CALLEMEX.Common.UI.Controls.NumericTextBox();
            this.numWoodTypeA = new CALLEMEX.Common.UI.Controls.NumericTextBox();
            this.cboSensorType = new CALLEMEX.Common.UI.Controls.CategoryComboBox();
            this.cboWoodType = new CALLEMEX.Common.UI.Controls.CategoryComboBox();
            this.llPollingFreq = new System.Windows.Forms.LinkLabel();
            this.quadraticEquationEditor = new CALLEMEX.JalviRen.UI.Controls.QuadraticEquationEditor();
            this.mspTempSensor = new CALLEMEX.JalviRen.UI.Controls.MiniSensorPicker();
            this.SuspendLayout();
            // 
            // lblSensorName
            // 
            this.lblSensorName.AutoSize = true;
            this.lblSensorName.Location = new System.Drawing.Point(18, 38);
            this.lblSensorName.Name = "lblSensorName";
            this.lblSensorName.Size = new System.Drawing.Size(74, 13);
            this.lblSensorName.TabIndex = 4;
            this.lblSensorName.Text = "Sensor Name:";
            // 
            // lblSensorType
            // 
            this.lblSensorType.AutoSize = true;
            this.lblSensorType.Location = new System.Drawing.Point(18, 63);
            this.lblSensorType.Name = "lblSensorType";
            this.lblSensorType.Size = new System.Drawing.Size(70, 13);
            this.lblSensorType.TabIndex = 6;
            this.lblSensorType.Text = "Sensor Type:";
            // 
            // txtSensorName
            // 
            this.txtSensorName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSensorName.Location = new System.Drawing.Point(98, 35);
            this.txtSensorName.MaxLength = 55;
            this.txtSensorName.Name = "txtSensorName";
            this.txtSensorName.Size = new System.Drawing.Size(318, 20);
            this.txtSensorName.TabIndex = 5;
            // 
            // chkPollingEnabled
            // 
            this.chkPollingEnabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkPollingEnabled.AutoSize = true;
            this.chkPollingEnabled.Location = new System.Drawing.Point(98, 167);
            this.chkPollingEnabled.Name = "chkPollingEnabled";
            this.chkPollingEnabled.Size = new System.Drawing.Size(15, 14);
            this.chkPollingEnabled.TabIndex = 18;
            this.chkPollingEnabled.UseVisualStyleBackColor = true;
            this.chkPollingEnabled.CheckedChanged += new System.EventHandler(this.chkPollingEnabled_CheckedChanged);
            // 
            // lblPolling
            // 
            this.lblPolling.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPolling.AutoSize = true;
            this.lblPolling.Location = new System.Drawing.Point(18, 166);
            this.lblPolling.Name = "lblPolling";
            this.lblPolling.Size = new System.Drawing.Size(41, 13);
            this.lblPolling.TabIndex = 17;
            this.lblPolling.Text = "Polling:";
            // 
            // lblWoodType
            // 
            this.lblWoodType.AutoSize = true;
            this.lblWoodType.Location = new System.Drawing.Point(18, 90);
            this.lblWoodType.Name = "lblWoodType";
            this.lblWoodType.Size = new System.Drawing.Size(66, 13);
            this.lblWoodType.TabIndex = 8;
            this.lblWoodType.Text = "Wood Type:";
            this.lblWoodType.Visible = false;
            // 
            // lblNode
            // 
            this.lblNode.AutoSize = true;
            this.lblNode.Location = new System.Drawing.Point(18, 11);
            this.lblNode.Name = "lblNode";
            this.lblNode.Size = new System.Drawing.Size(36, 13);
            this.lblNode.TabIndex = 0;
            this.lblNode.Text = "Node:";
            // 
            // cboNode
            // 
            this.cboNode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboNode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboNode.FormattingEnabled = true;
            this.cboNode.Location = new System.Drawing.Point(98, 8);
            this.cboNode.Name = "cboNode";
            this.cboNode.Size = new System.Drawing.Size(203, 21);
            this.cboNode.TabIndex = 1;
            // 
            // lblInput
            // 
            this.lblInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInput.AutoSize = true;
            this.lblInput.Location = new System.Drawing.Point(307, 11);
            this.lblInput.Name = "lblInput";
            this.lblInput.Size = new System.Drawing.Size(44, 13);
            this.lblInput.TabIndex = 2;
            this.lblInput.Text = "Input #:";
            // 
            // cboInput
            // 
            this.cboInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboInput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInput.FormattingEnabled = true;
            this.cboInput.Location = new System.Drawing.Point(357, 8);
            this.cboInput.Name = "cboInput";
            this.cboInput.Size = new System.Drawing.Size(59, 21);
            this.cboInput.TabIndex = 3;
            // 
            // lblOffset
            // 
            this.lblOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOffset.AutoSize = true;
            this.lblOffset.Location = new System.Drawing.Point(18, 141);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(64, 13);
            this.lblOffset.TabIndex = 15;
            this.lblOffset.Text = "Offset (raw):";
            // 
            // txtOffset
            // 
            this.txtOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtOffset.Location = new System.Drawing.Point(98, 138);
            this.txtOffset.Name = "txtOffset";
            this.txtOffset.Size = new System.Drawing.Size(118, 20);
            this.txtOffset.TabIndex = 16;
            // 
            // txtComments
            // 
            this.txtComments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtComments.Location = new System.Drawing.Point(98, 213);
            this.txtComments.Multiline = true;
            this.txtComments.Name = "txtComments";
            this.txtComments.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtComments.Size = new System.Drawing.Size(318, 104);
            this.txtComments.TabIndex = 23;
            // 
            // lblTempSensor
            // 
            this.lblTempSensor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblTempSensor.AutoSize = true;
            this.lblTempSensor.Location = new System.Drawing.Point(18, 191);
            this.lblTempSensor.Name = "lblTempSensor";
            this.lblTempSensor.Size = new System.Drawing.Size(73, 13);
            this.lblTempSensor.TabIndex = 20;
            this.lblTempSensor.Text = "Temp Sensor:";
            // 
            // lblComments
            // 
            this.lblComments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblComments.AutoSize = true;
            this.lblComments.Location = new System.Drawing.Point(18, 216);
            this.lblComments.Name = "lblComments";
            this.lblComments.Size = new System.Drawing.Size(59, 13);
            this.lblComments.TabIndex = 22;
            this.lblComments.Text = "Comments:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(330, 369);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(89, 29);
            this.btnCancel.TabIndex = 26;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(235, 369);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(89, 29);
            this.btnSave.TabIndex = 25;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.BackColor = System.Drawing.Color.LightYellow;
            this.lblDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDescription.Location = new System.Drawing.Point(18, 329);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(398, 37);
            this.lblDescription.TabIndex = 24;
            this.lblDescription.Text = "Set At Run-Time";
            this.lblDescription.Visible = false;
            // 
            // lblWoodTypeA
            // 
            this.lblWoodTypeA.AutoSize = true;
            this.lblWoodTypeA.Location = new System.Drawing.Point(95, 115);
            this.lblWoodTypeA.Name = "lblWoodTypeA";
            this.lblWoodTypeA.Size = new System.Drawing.Size(17, 13);
            this.lblWoodTypeA.TabIndex = 11;
            this.lblWoodTypeA.Text = "A:";
            // 
            // lblWoodTypeB
            // 
            this.lblWoodTypeB.AutoSize = true;
            this.lblWoodTypeB.Location = new System.Drawing.Point(228, 115);
            this.lblWoodTypeB.Name = "lblWoodTypeB";
            this.lblWoodTypeB.Size = new System.Drawing.Size(17, 13);
            this.lblWoodTypeB.TabIndex = 13;
            this.lblWoodTypeB.Text = "B:";
            // 
            // numWoodTypeB
            // 
            this.numWoodTypeB.Location = new System.Drawing.Point(251, 112);
            this.numWoodTypeB.Name = "numWoodTypeB";
            this.numWoodTypeB.Size = new System.Drawing.Size(100, 20);
            this.numWoodTypeB.TabIndex = 14;
            // 
            // numWoodTypeA
            // 
            this.numWoodTypeA.Location = new System.Drawing.Point(122, 112);
            this.numWoodTypeA.Name = "numWoodTypeA";
            this.numWoodTypeA.Size = new System.Drawing.Size(100, 20);
            this.numWoodTypeA.TabIndex = 12;
            // 
            // cboSensorType
            // 
            this.cboSensorType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboSensorType.CategoryMember = "Category";
            this.cboSensorType.DisplayMember = "Name";
            this.cboSensorType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboSensorType.DropDownHeight = 350;
            this.cboSensorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSensorType.FormattingEnabled = true;
            this.cboSensorType.IntegralHeight = false;
            this.cboSensorType.Location = new System.Drawing.Point(98, 60);
            this.cboSensorType.Name = "cboSensorType";
            this.cboSensorType.Size = new System.Drawing.Size(318, 21);
            this.cboSensorType.TabIndex = 7;
            this.cboSensorType.ValueMember = "ID";
            this.cboSensorType.SelectedIndexChanged += new System.EventHandler(this.cboSensorType_SelectedIndexChanged);
            // 
            // cboWoodType
            // 
            this.cboWoodType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboWoodType.CategoryMember = "Category";
            this.cboWoodType.DisplayMember = "Name";
            this.cboWoodType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboWoodType.DropDownHeight = 250;
            this.cboWoodType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWoodType.FormattingEnabled = true;
            this.cboWoodType.IntegralHeight = false;
            this.cboWoodType.Location = new System.Drawing.Point(98, 86);
            this.cboWoodType.Name = "cboWoodType";
            this.cboWoodType.Size = new System.Drawing.Size(318, 21);
            this.cboWoodType.TabIndex = 10;
            this.cboWoodType.Visible = false;
            this.cboWoodType.SelectedIndexChanged += new System.EventHandler(this.cboWoodType_SelectedIndexChanged);
            // 
            // llPollingFreq
            // 
            this.llPollingFreq.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.llPollingFreq.AutoSize = true;
            this.llPollingFreq.Enabled = false;
            this.llPollingFreq.Location = new System.Drawing.Point(119, 167);
            this.llPollingFreq.Name = "llPollingFreq";
            this.llPollingFreq.Size = new System.Drawing.Size(55, 13);
            this.llPollingFreq.TabIndex = 19;
            this.llPollingFreq.TabStop = true;
            this.llPollingFreq.Text = "linkLabel1";
            this.llPollingFreq.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llPollingFreq_LinkClicked);
            // 
            // quadraticEquationEditor
            // 
            this.quadraticEquationEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.quadraticEquationEditor.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.quadraticEquationEditor.LinearMultiplier = 1D;
            this.quadraticEquationEditor.Location = new System.Drawing.Point(97, 85);
            this.quadraticEquationEditor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.quadraticEquationEditor.MaximumSize = new System.Drawing.Size(320, 20);
            this.quadraticEquationEditor.MinimumSize = new System.Drawing.Size(320, 20);
            this.quadraticEquationEditor.Name = "quadraticEquationEditor";
            this.quadraticEquationEditor.Offset = 0D;
            this.quadraticEquationEditor.Size = new System.Drawing.Size(320, 20);
            this.quadraticEquationEditor.SquareMultiplier = 0D;
            this.quadraticEquationEditor.TabIndex = 10;
            // 
            // mspTempSensor
            // 
            this.mspTempSensor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mspTempSensor.Location = new System.Drawing.Point(98, 187);
            this.mspTempSensor.MaximumSize = new System.Drawing.Size(999999, 20);
            this.mspTempSensor.MinimumSize = new System.Drawing.Size(118, 20);
            this.mspTempSensor.Name = "mspTempSensor";
            this.mspTempSensor.NoSelectionText = "{none}";
            this.mspTempSensor.Size = new System.Drawing.Size(318, 20);
            this.mspTempSensor.TabIndex = 21;
            this.mspTempSensor.TemperatureOnly = false;
            // 
            // SensorConfig
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(432, 403);
            this.Controls.Add(this.llPollingFreq);
            this.Controls.Add(this.numWoodTypeB);
            this.Controls.Add(this.lblWoodTypeB);
            this.Controls.Add(this.numWoodTypeA);
            this.Controls.Add(this.lblWoodTypeA);
            this.Controls.Add(this.quadraticEquationEditor);
            this.Controls.Add(this.mspTempSensor);
            this.Controls.Add(this.lblSensorName);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblSensorType);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtSensorName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.chkPollingEnabled);
            this.Controls.Add(this.txtComments);
            this.Controls.Add(this.lblPolling);
            this.Controls.Add(this.cboSensorType);
            this.Controls.Add(this.lblWoodType);
            this.Controls.Add(this.cboWoodType);
            this.Controls.Add(this.lblComments);
            this.Controls.Add(this.lblNode);
            this.Controls.Add(this.lblTempSensor);
            this.Controls.Add(this.cboNode);
            this.Controls.Add(this.txtOffset);
            this.Controls.Add(this.lblInput);
            this.Controls.Add(this.lblOffset);
            this.Controls.Add(this.cboInput);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SensorConfig";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sensor Configuration";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected System.Windows.Forms.Label lblSensorName;
        protected System.Windows.Forms.Label lblSensorType;
        protected System.Windows.Forms.Label lblPolling;
        protected System.Windows.Forms.TextBox txtSensorName;
        protected System.Windows.Forms.CheckBox chkPollingEnabled;
        protected System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.Button btnSave;
        protected System.Windows.Forms.Label lblDescription;
        protected System.Windows.Forms.Label lblWoodType;
        protected System.Windows.Forms.Label lblComments;
        protected CALLEMEX.Common.UI.Controls.CategoryComboBox cboWoodType;
        protected System.Windows.Forms.Label lblNode;
        protected System.Windows.Forms.ComboBox cboNode;
        protected System.Windows.Forms.Label lblInput;
        protected System.Windows.Forms.ComboBox cboInput;
        protected System.Windows.Forms.ToolTip toolTip;
        protected System.Windows.Forms.Label lblOffset;
        protected System.Windows.Forms.TextBox txtOffset;
        protected System.Windows.Forms.Label lblTempSensor;
        protected System.Windows.Forms.TextBox txtComments;
        protected CALLEMEX.Common.UI.Controls.CategoryComboBox cboSensorType;
        protected CALLEMEX.JalviRen.UI.Controls.MiniSensorPicker mspTempSensor;
        protected System.Windows.Forms.LinkLabel llPollingFreq;
        protected CALLEMEX.JalviRen.UI.Controls.QuadraticEquationEditor quadraticEquationEditor;
        protected System.Windows.Forms.Label lblWoodTypeA;
        protected CALLEMEX.Common.UI.Controls.NumericTextBox numWoodTypeA;
        protected System.Windows.Forms.Label lblWoodTypeB;
        protected CALLEMEX.Common.UI.Controls.NumericTextBox numWoodTypeB;
    }
}

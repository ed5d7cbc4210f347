/*
 * A modal dialog that wraps a sensor picker control. Its settings, sensor omissions and selection
 * pass straight through to that control. The OK button closes the dialog with DialogResult.OK only
 * when at least one sensor is selected. Cancel or Escape closes it with DialogResult.Cancel
 * through the cancel button's DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.UI.Forms
{
    public class SensorPickerForm : Form
    {
        private IContainer components;
        private Button btnOk;
        private Button btnCancel;
        private CALLEMEX.JalviRen.UI.Controls.SensorPicker sensorPicker;

        public SensorPickerForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent sets this to true on the picker, so the dialog allows multiple
        /// selection unless a caller turns it off.
        /// </summary>
        public Boolean AllowMultiple
        {
            get { return (sensorPicker.AllowMultiple); }
            set { sensorPicker.AllowMultiple = value; }
        }

        public Boolean TemperatureOnly
        {
            get { return (sensorPicker.TemperatureOnly); }
            set { sensorPicker.TemperatureOnly = value; }
        }
        public void OmitSensors(IEnumerable<int> sensorIDs)
        {
            sensorPicker.OmitSensors(sensorIDs);
        }

        public void ClearOmittedSensors()
        {
            sensorPicker.ClearOmittedSensors();
        }

        /// <summary>
        /// Hidden keeps the designer from writing this list into generated setup code; reading it
        /// after ShowDialog returns gives the picker's current selection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Int32> Selection
        {
            get { return sensorPicker.Selection; }
            set { sensorPicker.Selection = value; }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Enter also reaches this handler because btnOk is the AcceptButton; with an empty
            // selection the dialog stays open and DialogResult stays unset.
            if (Selection.Count == 0)
            {
                MessageBox.Show("Please select a sensor");
                return;
            }

            // Setting DialogResult before Close is what makes ShowDialog return OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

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
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.sensorPicker = new CALLEMEX.JalviRen.UI.Controls.SensorPicker();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(395, 272);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(87, 27);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(488, 272);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 27);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // sensorPicker
            // 
            this.sensorPicker.AllowMultiple = true;
            this.sensorPicker.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.sensorPicker.Location = new Point(-1, 0);
            this.sensorPicker.Name = "sensorPicker";
            this.sensorPicker.Size = new Size(587, 264);
            this.sensorPicker.TabIndex = 3;
            // 
            // SensorPickerForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(583, 306);
            this.Controls.Add(this.sensorPicker);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Name = "SensorPickerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Pick a Sensor...";
            this.ResumeLayout(false);
        }
    }
}

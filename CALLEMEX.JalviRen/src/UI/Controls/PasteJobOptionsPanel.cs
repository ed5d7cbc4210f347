/*
 * Shows three checkboxes for what a job paste should bring along, and converts their state to and
 * from JobImportOptions flags. The getter always includes NodesSensors and adds the other flags
 * from the boxes; the setter clears every box before checking the ones the flags allow. The alarms
 * box's CheckedChanged handler keeps "Assigned Targets" disabled and unchecked while alarms are
 * off, so targets never appear without alarms.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.UI.Controls
{
    /// <summary>
    /// Options panel for pasting jobs.
    /// </summary>
    public class PasteJobOptionsPanel : UserControl
    {
        /// <summary>
        /// Create a new database job paste options panel.
        /// </summary>
        public PasteJobOptionsPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the import options for the job paste operation.
        /// </summary>
        internal JobImportOptions ImportOptions
        {
            get
            {
                // NodesSensors has no checkbox, so every result contains it; with all boxes
                // cleared the result is just NodesSensors.
                JobImportOptions options = JobImportOptions.NodesSensors;

                if (cbImportSensorGroups.Checked) options |= JobImportOptions.SensorGroups;

                if (cbImportSensorAlarms.Checked)
                {
                    options |= JobImportOptions.SensorAlarms;

                    // Targets count only inside the alarms branch, so a checked targets box is
                    // ignored when alarms are off.
                    if (cbImportSensorAlarmTargets.Checked)
                        options |= JobImportOptions.SensorAlarmTargets;
                }

                return options;
            }
            set
            {
                // Clearing first means any flag missing from value leaves its box unchecked;
                // turning alarms off here also fires the handler, which disables the targets box.
                cbImportSensorGroups.Checked =
                    cbImportSensorAlarms.Checked =
                    cbImportSensorAlarmTargets.Checked = false;

                // Without NodesSensors nothing is restored, so all three boxes stay unchecked even
                // if other flags are set.
                if ((value & JobImportOptions.NodesSensors) == JobImportOptions.NodesSensors)
                {
                    cbImportSensorGroups.Checked = (value & JobImportOptions.SensorGroups) == JobImportOptions.SensorGroups;

                    // For example, NodesSensors | SensorAlarmTargets without SensorAlarms leaves
                    // both alarm boxes unchecked.
                    if ((value & JobImportOptions.SensorAlarms) == JobImportOptions.SensorAlarms)
                    {
                        // Alarms was cleared above, so this changes it and fires the handler,
                        // which enables the targets box before the next line sets its state.
                        cbImportSensorAlarms.Checked = true;
                        cbImportSensorAlarmTargets.Checked = (value & JobImportOptions.SensorAlarmTargets) == JobImportOptions.SensorAlarmTargets;
                    }
                }
            }
        }

        private void cbImportSensorAlarms_CheckedChanged(object sender, EventArgs e)
        {
            cbImportSensorAlarmTargets.Enabled = cbImportSensorAlarms.Checked;

            if (!cbImportSensorAlarms.Checked)
                cbImportSensorAlarmTargets.Checked = false;
        }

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

        #region Code

        /// <summary>
        /// All three boxes start checked, so a fresh panel reports every flag until ImportOptions
        /// is set.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label lblImportInclude;

            this.cbImportSensorAlarmTargets = new System.Windows.Forms.CheckBox();
            this.cbImportSensorAlarms = new System.Windows.Forms.CheckBox();
            this.cbImportSensorGroups = new System.Windows.Forms.CheckBox();
            lblImportInclude = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblImportInclude
            // 
            lblImportInclude.AutoSize = true;
            lblImportInclude.Location = new System.Drawing.Point(-3, 0);
            lblImportInclude.Name = "lblImportInclude";
            lblImportInclude.Size = new System.Drawing.Size(45, 13);
            lblImportInclude.TabIndex = 0;
            lblImportInclude.Text = "Include:";
            // 
            // cbImportSensorAlarmTargets
            // 
            this.cbImportSensorAlarmTargets.AutoSize = true;
            this.cbImportSensorAlarmTargets.Checked = true;
            this.cbImportSensorAlarmTargets.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbImportSensorAlarmTargets.Location = new System.Drawing.Point(72, 43);
            this.cbImportSensorAlarmTargets.Name = "cbImportSensorAlarmTargets";
            this.cbImportSensorAlarmTargets.Size = new System.Drawing.Size(108, 17);
            this.cbImportSensorAlarmTargets.TabIndex = 3;
            this.cbImportSensorAlarmTargets.Text = "Assigned Targets";
            this.cbImportSensorAlarmTargets.UseVisualStyleBackColor = true;
            // 
            // cbImportSensorAlarms
            // 
            this.cbImportSensorAlarms.AutoSize = true;
            this.cbImportSensorAlarms.Checked = true;
            this.cbImportSensorAlarms.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbImportSensorAlarms.Location = new System.Drawing.Point(48, 20);
            this.cbImportSensorAlarms.Name = "cbImportSensorAlarms";
            this.cbImportSensorAlarms.Size = new System.Drawing.Size(103, 17);
            this.cbImportSensorAlarms.TabIndex = 2;
            this.cbImportSensorAlarms.Text = "Assigned Alarms";
            this.cbImportSensorAlarms.UseVisualStyleBackColor = true;
            this.cbImportSensorAlarms.CheckedChanged += new System.EventHandler(this.cbImportSensorAlarms_CheckedChanged);
            // 
            // cbImportSensorGroups
            // 
            this.cbImportSensorGroups.AutoSize = true;
            this.cbImportSensorGroups.Checked = true;
            this.cbImportSensorGroups.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbImportSensorGroups.Location = new System.Drawing.Point(48, 0);
            this.cbImportSensorGroups.Name = "cbImportSensorGroups";
            this.cbImportSensorGroups.Size = new System.Drawing.Size(96, 17);
            this.cbImportSensorGroups.TabIndex = 1;
            this.cbImportSensorGroups.Text = "Sensor Groups";
            this.cbImportSensorGroups.UseVisualStyleBackColor = true;
            // 
            // PasteJobOptionsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(lblImportInclude);
            this.Controls.Add(this.cbImportSensorAlarmTargets);
            this.Controls.Add(this.cbImportSensorAlarms);
            this.Controls.Add(this.cbImportSensorGroups);
            this.MinimumSize = new System.Drawing.Size(190, 58);
            this.Name = "PasteJobOptionsPanel";
            this.Size = new System.Drawing.Size(190, 58);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Controls

        /// <summary>
        /// Import sensor alarms checkbox.
        /// </summary>
        private System.Windows.Forms.CheckBox cbImportSensorAlarms;

        /// <summary>
        /// Import sensor groups checkbox.
        /// </summary>
        private System.Windows.Forms.CheckBox cbImportSensorGroups;

        /// <summary>
        /// Import sensor alarm targets checkbox.
        /// </summary>
        private System.Windows.Forms.CheckBox cbImportSensorAlarmTargets;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion
    }
}

/*
 * Edits a gateway stream's settings through a panel of checkboxes and number boxes. Loading copies
 * the stream's settings into the controls, turning millisecond intervals into minutes, or seconds
 * for CPU usage. Apply builds a new settings object from the controls and assigns it to the
 * stream, and Revert reloads from the stream. Any control change marks the panel modified, which
 * enables both buttons, and the buttons act only while it is set.
 */
using System;
using System.Windows.Forms;

namespace CALLEMEX.IO.Gateway.UI.Controls
{
    public partial class GatewayConfig : UserControl
    {
        /// <summary>
        /// Read on load and revert, and replaced on apply.
        /// </summary>
        private GatewayStream stream;
    
        /// <summary>
        /// The stream must be set before LoadSettings runs, because loading reads stream.Settings.
        /// </summary>
        public GatewayConfig(GatewayStream stream) {
            InitializeComponent();
            this.stream = stream;
            LoadSettings();
        }
        
        /// <summary>
        /// Interval fields hold milliseconds, so 300000 ms shows as 5 minutes, and integer division
        /// drops any remainder, so 90000 ms shows as 1. Converted intervals must fall within each
        /// box's 10 to 7200 range, and the ID within 1 to 999, or the assignment throws.
        /// </summary>
        private void LoadSettings() {
            GatewaySettings settings = stream.Settings;
            nudPhyID.Value = settings.PhyID;
            cbPowerEnabled.Checked = settings.MachineMonitoring.Power.Enabled;
            cbDBSizeEnabled.Checked = settings.MachineMonitoring.DBSize.Enabled;
            nudDBSizeInterval.Value = settings.MachineMonitoring.DBSize.Interval / (1000 * 60);
            cbDiskFreeEnabled.Checked = settings.MachineMonitoring.DiskFree.Enabled;
            nudDiskFreeInterval.Value = settings.MachineMonitoring.DiskFree.Interval / (1000 * 60);
            cbMemFreeEnabled.Checked = settings.MachineMonitoring.MemFree.Enabled;
            nudMemFreeInterval.Value = settings.MachineMonitoring.MemFree.Interval / (1000 * 60);
            cbCPUUsageEnabled.Checked = settings.MachineMonitoring.CPUUsage.Enabled;
            nudCPUUsageInterval.Value = settings.MachineMonitoring.CPUUsage.Interval / 1000;
            // Setting the controls above fires their change handlers, which set Modified, so it is
            // cleared last.
            Modified = false;
        }
        
        /// <summary>
        /// No field backs this flag: the Apply button's enabled state is the flag, and Revert
        /// always mirrors it.
        /// </summary>
        private bool Modified {
            get { return btnApply.Enabled; }
            set {
                btnRevert.Enabled = btnApply.Enabled = value;
            }
        }
        
        /// <summary>
        /// A fresh settings object is built rather than edited in place, so every section is
        /// recreated. 5 minutes becomes 5 * 60000 = 300000 ms, and a CPU usage interval of 60
        /// seconds becomes 60000 ms.
        /// </summary>
        private void Save() {
            GatewaySettings settings = new GatewaySettings();
            settings.PhyID = (uint)nudPhyID.Value;
            settings.MachineMonitoring = new GatewaySettingsMachineMonitoring();
            settings.MachineMonitoring.Power = new GatewaySettingsMachineMonitoringPower();
            settings.MachineMonitoring.Power.Enabled = cbPowerEnabled.Checked;
            settings.MachineMonitoring.DBSize = new GatewaySettingsMachineMonitoringDBSize();
            settings.MachineMonitoring.DBSize.Enabled = cbDBSizeEnabled.Checked;
            settings.MachineMonitoring.DBSize.Interval = (int)nudDBSizeInterval.Value * (1000 * 60);
            settings.MachineMonitoring.DiskFree = new GatewaySettingsMachineMonitoringDiskFree();
            settings.MachineMonitoring.DiskFree.Enabled = cbDiskFreeEnabled.Checked;
            settings.MachineMonitoring.DiskFree.Interval = (int)nudDiskFreeInterval.Value * (1000 * 60);
            settings.MachineMonitoring.MemFree = new GatewaySettingsMachineMonitoringMemFree();
            settings.MachineMonitoring.MemFree.Enabled = cbMemFreeEnabled.Checked;
            settings.MachineMonitoring.MemFree.Interval = (int)nudMemFreeInterval.Value * (1000 * 60);
            settings.MachineMonitoring.CPUUsage = new GatewaySettingsMachineMonitoringCPUUsage();
            settings.MachineMonitoring.CPUUsage.Enabled = cbCPUUsageEnabled.Checked;
            settings.MachineMonitoring.CPUUsage.Interval = (int)nudCPUUsageInterval.Value * 1000;
            stream.Settings = settings;
        }
        
        private void btnSave_Click(object sender, EventArgs e) {
            if (Modified) {
                Save();
                Modified = false;
            }
        }
        
        private void btnRevert_Click(object sender, EventArgs e) {
            if (Modified) {
                LoadSettings();
                Modified = false;
            }
        }
        
        /// <summary>
        /// Each checkbox handler also greys out its interval box while that sensor is off, but the
        /// value is still saved.
        /// </summary>
        private void cbDBSizeEnabled_CheckedChanged(object sender, EventArgs e) {
            Modified = true;
            nudDBSizeInterval.Enabled = cbDBSizeEnabled.Checked;
        }
        
        private void cbDiskFreeEnabled_CheckedChanged(object sender, EventArgs e) {
            Modified = true;
            nudDiskFreeInterval.Enabled = cbDiskFreeEnabled.Checked;
        }
        
        private void SetModified(object sender, EventArgs e) {
            Modified = true;
        }

        private void cbMemFreeEnabled_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
            nudMemFreeInterval.Enabled = cbMemFreeEnabled.Checked;
        }

        private void cbCPUUsageEnabled_CheckedChanged(object sender, EventArgs e)
        {
            Modified = true;
            nudCPUUsageInterval.Enabled = cbCPUUsageEnabled.Checked;
        }
    }
}

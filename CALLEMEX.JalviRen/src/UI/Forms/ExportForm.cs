using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.UI.Forms
{
    /// <summary>
    /// Asks where, in which format and for which period the active job's readings are exported,
    /// optionally for chosen sensors only. The export itself is left to the caller.
    /// </summary>
    public partial class ExportForm : Form
    {
        /// <summary>
        /// The file formats the readings can be exported in.
        /// </summary>
        public enum ExportFormat
        {
            CSV,
            XML
        }

        public ExportForm()
        {
            InitializeComponent();

            // The last day is offered by default.
            dtpTo.Value = DateTime.Now;
            dtpFrom.Value = dtpTo.Value.AddDays(-1);
        }

        #region Properties

        /// <summary>
        /// Gets the chosen file format.
        /// </summary>
        public ExportFormat Format
        {
            get { return rbXML.Checked ? ExportFormat.XML : ExportFormat.CSV; }
        }

        /// <summary>
        /// Gets the path of the file to write.
        /// </summary>
        public string Path
        {
            get { return txtPath.Text; }
        }

        /// <summary>
        /// Gets the start of the period in UTC, the time readings are stored in.
        /// </summary>
        public DateTime From
        {
            get { return dtpFrom.Value.ToUniversalTime(); }
        }

        /// <summary>
        /// Gets the end of the period in UTC.
        /// </summary>
        public DateTime To
        {
            get { return dtpTo.Value.ToUniversalTime(); }
        }

        /// <summary>
        /// Gets whether only the sensors in <see cref="FilteredSensorIDs"/> are exported.
        /// </summary>
        public bool FilterSource
        {
            get { return chkFilterSource.Checked; }
        }

        /// <summary>
        /// Gets the IDs of the sensors chosen in the picker.
        /// </summary>
        public IEnumerable<int> FilteredSensorIDs
        {
            get { return sensorPicker.Selection; }
        }

        #endregion

        #region Event Handlers

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "CSV file (*.csv)|*.csv|XML file (*.xml)|*.xml";
                dialog.FilterIndex = Format == ExportFormat.XML ? 2 : 1;
                dialog.FileName = txtPath.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtPath.Text = dialog.FileName;
                    // The format follows the extension that was chosen.
                    if (System.IO.Path.GetExtension(dialog.FileName).Equals(".xml", StringComparison.OrdinalIgnoreCase))
                        rbXML.Checked = true;
                    else
                        rbCSV.Checked = true;
                }
            }
        }

        private void chkFilterSource_CheckedChanged(object sender, EventArgs e)
        {
            sensorPicker.Enabled = chkFilterSource.Checked;
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtPath.Text.Trim()))
            {
                MessageBox.Show("Please choose the file to export to", "Export");
                return;
            }
            if (dtpFrom.Value >= dtpTo.Value)
            {
                MessageBox.Show("The start of the period must be before its end", "Export");
                return;
            }
            // The exporters build an IN list from the sensor IDs, which must not be empty.
            if (FilterSource && sensorPicker.Selection.Count == 0)
            {
                MessageBox.Show("Please select at least one sensor", "Export");
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using CALLEMEX.Common.Data;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.UI.Forms
{
    /// <summary>
    /// Asks for a CSV or XML data file to import into the active job, optionally only the
    /// readings of a period and of chosen sensors. The import itself is left to DataImporter.
    /// </summary>
    public partial class ImportForm : Form
    {
        public ImportForm()
        {
            InitializeComponent();

            dtpTo.Value = DateTime.Now;
            dtpFrom.Value = dtpTo.Value.AddDays(-1);
        }

        /// <summary>
        /// Gets the path of the file to import.
        /// </summary>
        public string Filename
        {
            get { return txtFile.Text; }
        }

        /// <summary>
        /// Opens the file as a new reading source that passes only the readings the filters allow.
        /// Each call opens the file again, from its start.
        /// </summary>
        internal DataImportFile GetDataImportSource()
        {
            TimeRange period = default(TimeRange);
            if (chkFilterPeriod.Checked)
            {
                period = new TimeRange(new DateTimeOffset(dtpFrom.Value), new DateTimeOffset(dtpTo.Value));
            }

            // Readings name their source by node PhyID and zero-based input, as sensors store them.
            Dictionary<uint, HashSet<byte>> sources = null;
            if (chkFilterSource.Checked)
            {
                List<int> sensorIDs = sensorPicker.Selection;
                sources = new Dictionary<uint, HashSet<byte>>();
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    foreach (var source in db.Sensor.Where(s => sensorIDs.Contains(s.ID)).Select(s => new { s.Node.PhyID, s.Input }))
                    {
                        HashSet<byte> inputs;
                        if (!sources.TryGetValue((uint)source.PhyID, out inputs))
                        {
                            inputs = new HashSet<byte>();
                            sources.Add((uint)source.PhyID, inputs);
                        }
                        inputs.Add(source.Input);
                    }
                }
            }

            return new DataImportFile(Filename, new DataFilter(chkFilterPeriod.Checked, period, chkFilterSource.Checked, sources));
        }

        #region Event Handlers

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Data files (*.csv;*.xml)|*.csv;*.xml|All files (*.*)|*.*";
                dialog.FileName = txtFile.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtFile.Text = dialog.FileName;
                }
            }
        }

        private void chkFilterPeriod_CheckedChanged(object sender, EventArgs e)
        {
            dtpFrom.Enabled = dtpTo.Enabled = chkFilterPeriod.Checked;
        }

        private void chkFilterSource_CheckedChanged(object sender, EventArgs e)
        {
            sensorPicker.Enabled = chkFilterSource.Checked;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            string extension = Path.GetExtension(Filename);

            if (!File.Exists(Filename))
            {
                MessageBox.Show("Please choose an existing data file", "Import");
                return;
            }
            // DataImportFile reads the format from the extension.
            if (!extension.Equals(".csv", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".xml", StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show("Only .csv and .xml files can be imported", "Import");
                return;
            }
            if (chkFilterPeriod.Checked && dtpFrom.Value >= dtpTo.Value)
            {
                MessageBox.Show("The start of the period must be before its end", "Import");
                return;
            }
            if (chkFilterSource.Checked && sensorPicker.Selection.Count == 0)
            {
                MessageBox.Show("Please select at least one sensor", "Import");
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion
    }
}

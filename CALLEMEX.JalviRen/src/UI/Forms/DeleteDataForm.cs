/*
 * Deletes a period of stored readings for a fixed list of sensor IDs. The caller can preset the
 * period through Value, whose setter converts it to local time and clamps it to what the pickers
 * accept. Clicking Delete checks the period, converts both ends to UTC and issues one
 * parameterised DELETE per sensor inside a single transaction. Only after the commit does the form
 * close with OK.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Windows.Forms;

using CALLEMEX.Common.Data;
using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.UI.Forms
{
    /// <summary>
    /// Deletes the stored readings of the given sensors within a period, both ends included.
    /// Returns OK once the readings are gone.
    /// </summary>
    public partial class DeleteDataForm : Form
    {
        private List<int> sensorIDs;

        public DeleteDataForm(List<int> sensorIDs)
        {
            if (sensorIDs == null)
            {
                throw new ArgumentNullException("sensorIDs");
            }

            InitializeComponent();

            this.sensorIDs = sensorIDs;
            lblSensors.Text = string.Format(sensorIDs.Count == 1 ? "Delete the readings of {0} sensor" : "Delete the readings of {0} sensors", sensorIDs.Count);
        }

        /// <summary>
        /// Gets or sets the period whose readings are deleted.
        /// </summary>
        public TimeRange Value
        {
            get
            {
                // Both picker values are wrapped with the machine's local offset, so the range
                // read back describes the same instants the user saw.
                return new TimeRange(new DateTimeOffset(dtpFrom.Value), new DateTimeOffset(dtpTo.Value));
            }
            set
            {
                // LocalDateTime shows the instant in local time before clamping, as the pickers
                // hold local values.
                dtpFrom.Value = Clamp(value.Start.LocalDateTime);
                dtpTo.Value = Clamp(value.End.LocalDateTime);
            }
        }

        // A DateTimePicker throws on dates outside its own range.
        private static DateTime Clamp(DateTime date)
        {
            if (date < DateTimePicker.MinimumDateTime)
                return DateTimePicker.MinimumDateTime;
            if (date > DateTimePicker.MaximumDateTime)
                return DateTimePicker.MaximumDateTime;
            return date;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Equal ends are refused as well, so a valid period always spans some time; both
            // bounds then count as inclusive in the query.
            if (dtpFrom.Value >= dtpTo.Value)
            {
                MessageBox.Show("The start of the period must be before its end", "Delete Data");
                return;
            }

            // Readings are stored with UTC dates.
            DateTime from = dtpFrom.Value.ToUniversalTime();
            DateTime to = dtpTo.Value.ToUniversalTime();

            Cursor = Cursors.WaitCursor;
            try
            {
                // One transaction, so either every sensor loses the period or none does.
                using (SqlCeTransaction transaction = Database.Connection.BeginTransaction())
                {
                    using (SqlCeCommand cmd = Database.NewCommand("DELETE FROM SensorData WHERE Sensor = @sensorId AND [Date] >= @from AND [Date] <= @to", transaction))
                    {
                        // The sensor parameter is declared once without a value and filled per
                        // sensor below, so one command serves every ID; for sensors 3 and 7 it
                        // runs twice with the same period.
                        cmd.Parameters.Add("@sensorId", System.Data.SqlDbType.Int);
                        cmd.Parameters.AddWithValue("@from", from);
                        cmd.Parameters.AddWithValue("@to", to);
                        foreach (int sensorID in sensorIDs)
                        {
                            cmd.Parameters["@sensorId"].Value = sensorID;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // Reached only after the commit; an exception from the query passes through the
            // finally block and leaves the dialog open without a result.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.UI.Forms;

namespace CALLEMEX.JalviRen.UI.Controls
{
    /// <summary>
    /// A one-line sensor chooser: shows the chosen sensor, opens a <see cref="SensorPickerForm"/>
    /// to choose another and can clear the choice.
    /// </summary>
    public partial class MiniSensorPicker : UserControl
    {
        private int? sensorID;
        private bool temperatureOnly;
        private string noSelectionText = string.Empty;
        private List<int> omittedSensors = new List<int>();

        public MiniSensorPicker()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the ID of the chosen sensor; null when none is chosen.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int? Sensor
        {
            get { return sensorID; }
            set
            {
                sensorID = value;
                RefreshText();
            }
        }

        /// <summary>
        /// Gets or sets whether only temperature sensors are offered.
        /// </summary>
        public bool TemperatureOnly
        {
            get { return temperatureOnly; }
            set { temperatureOnly = value; }
        }

        /// <summary>
        /// Gets or sets the text shown while no sensor is chosen.
        /// </summary>
        public string NoSelectionText
        {
            get { return noSelectionText; }
            set
            {
                noSelectionText = value;
                RefreshText();
            }
        }

        #endregion

        /// <summary>
        /// Keeps the given sensors out of the choice, in addition to those omitted before.
        /// </summary>
        public void OmitSenors(List<int> sensorIDs)
        {
            foreach (int id in sensorIDs)
            {
                if (!omittedSensors.Contains(id))
                {
                    omittedSensors.Add(id);
                }
            }
        }

        private void RefreshText()
        {
            string text = noSelectionText;

            if (sensorID.HasValue)
            {
                int id = sensorID.Value;
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    var sensor = db.Sensor.Where(s => s.ID == id).Select(s => new { s.Name, s.Node.PhyID, s.Input }).SingleOrDefault();
                    // Inputs are stored zero-based and shown one-based.
                    text = sensor != null
                        ? string.Format("{0} (Node {1} - Input {2})", sensor.Name, sensor.PhyID, sensor.Input + 1)
                        : string.Format("Sensor {0}", id);
                }
            }

            txtSensor.Text = text;
        }

        #region Event Handlers

        private void btnPick_Click(object sender, EventArgs e)
        {
            using (SensorPickerForm form = new SensorPickerForm())
            {
                form.AllowMultiple = false;
                form.TemperatureOnly = temperatureOnly;
                form.OmitSensors(omittedSensors);
                if (sensorID.HasValue)
                {
                    form.Selection = new List<int> { sensorID.Value };
                }

                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    Sensor = form.Selection[0];
                }
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            Sensor = null;
        }

        #endregion
    }
}

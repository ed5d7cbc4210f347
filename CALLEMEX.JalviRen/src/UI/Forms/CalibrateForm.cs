using System;
using System.Linq;
using System.Windows.Forms;

using CALLEMEX.Common.Data;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Engine;

namespace CALLEMEX.JalviRen.UI.Forms
{
    /// <summary>
    /// Works out a sensor's raw offset from a known true value. The reference is the mean raw
    /// value of the readings in the graph window, converted the way the engine converts readings;
    /// the offset that makes it convert to the true value is searched for. The offset can also be
    /// typed. Saving it is left to the caller.
    /// </summary>
    public partial class CalibrateForm : Form
    {
        private Sensor sensor;
        private DataProvider dataProvider;

        /// <summary>
        /// Mean raw value of the readings in the window; null when the window holds none.
        /// </summary>
        private long? referenceRaw;

        /// <summary>
        /// Date of the window's last reading, which the reference is converted at.
        /// </summary>
        private DateTime referenceDate;

        public CalibrateForm(Sensor sensor)
        {
            if (sensor == null)
            {
                throw new ArgumentNullException("sensor");
            }

            InitializeComponent();

            this.sensor = sensor;
            dataProvider = new DataProvider(sensor);
            timeGraph.DataProvider = dataProvider;
            nudOffset.Value = sensor.Offset;
            Text = string.Format("Calibrate - {0} (Node {1} - Input {2})", sensor.Name, sensor.Node.PhyID, sensor.Input + 1);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the period shown in the graph, whose readings are the reference.
        /// </summary>
        public TimeRange DataWindow
        {
            get { return timeGraph.ViewportWindow; }
            set
            {
                timeGraph.ViewportWindow = value;
                LoadReference();
            }
        }

        /// <summary>
        /// Gets the raw offset chosen in the form.
        /// </summary>
        public long CalibratedOffset
        {
            get { return (long)nudOffset.Value; }
        }

        #endregion

        #region Reference

        /// <summary>
        /// Reads the readings in the graph's current window and shows their mean.
        /// </summary>
        private void LoadReference()
        {
            referenceRaw = null;
            TimeRange window = timeGraph.ViewportWindow;
            if (window != null)
            {
                int sensorID = sensor.ID;
                DateTime from = window.Start.UtcDateTime;
                DateTime to = window.End.UtcDateTime;

                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;
                    var readings = db.SensorData.Where(sd => sd.Sensor == sensorID && sd.Date >= from && sd.Date <= to)
                        .Select(sd => new { sd.Date, sd.Value, sd.Converted }).ToList();
                    if (readings.Count > 0)
                    {
                        referenceRaw = (long)Math.Round(readings.Average(r => (double)r.Value));
                        referenceDate = readings.Max(r => r.Date);
                        lblReading.Text = string.Format("Mean of the {0} readings in the graph: {1:0.###}", readings.Count, readings.Average(r => r.Converted));
                    }
                }
            }

            if (!referenceRaw.HasValue)
            {
                lblReading.Text = "There are no readings in the graph";
            }
            UpdatePreview();
        }

        /// <summary>
        /// Loads the window's last reading and gives it the mean raw value. The reading and its
        /// sensor are only changed in memory; the context is never submitted.
        /// </summary>
        private SensorData LoadReferenceReading(JalvirenDataContext db)
        {
            int sensorID = sensor.ID;
            DateTime date = referenceDate;
            SensorData reading = db.SensorData.First(sd => sd.Sensor == sensorID && sd.Date == date);
            reading.Value = referenceRaw.Value;
            return reading;
        }

        /// <summary>
        /// Converts the reference reading as if the sensor had the given offset.
        /// </summary>
        private static double ConvertWithOffset(SensorData reading, long offset)
        {
            reading.SensorSensor.Offset = offset;
            Converter.Convert(reading);
            return reading.Converted;
        }

        private void UpdatePreview()
        {
            btnCalculate.Enabled = referenceRaw.HasValue;
            if (referenceRaw.HasValue)
            {
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    double value = ConvertWithOffset(LoadReferenceReading(db), CalibratedOffset);
                    lblCalibrated.Text = string.Format("With this offset the mean reads: {0:0.###}", value);
                }
            }
            else
            {
                lblCalibrated.Text = string.Empty;
            }
        }

        /// <summary>
        /// Finds the offset, within the offset box's range, at which the reference converts
        /// closest to the target. Steps out from the current offset in growing steps until the
        /// error changes sign, then halves that interval. Returns false when no sign change is
        /// found, as for a type whose value does not depend on the reading.
        /// </summary>
        private bool FindOffset(double target, out long offset)
        {
            long min = (long)nudOffset.Minimum;
            long max = (long)nudOffset.Maximum;

            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                SensorData reading = LoadReferenceReading(db);

                long lo = CalibratedOffset;
                double errorLo = ConvertWithOffset(reading, lo) - target;
                offset = lo;
                if (errorLo == 0)
                {
                    return true;
                }

                long hi = lo;
                double errorHi = double.NaN;
                bool bracketed = false;
                // The first step is a thousandth of the raw value, so the search scales with it.
                for (long step = Math.Max(1, Math.Abs(reading.Value) / 1000); !bracketed && step > 0 && step <= max - min; step *= 2)
                {
                    foreach (long candidate in new long[] { lo + step, lo - step })
                    {
                        if (candidate < min || candidate > max)
                            continue;

                        double error = ConvertWithOffset(reading, candidate) - target;
                        if (IsSignChange(errorLo, error))
                        {
                            hi = candidate;
                            errorHi = error;
                            bracketed = true;
                            break;
                        }
                    }
                }
                if (!bracketed)
                {
                    return false;
                }

                while (Math.Abs(hi - lo) > 1)
                {
                    long mid = lo + (hi - lo) / 2;
                    double error = ConvertWithOffset(reading, mid) - target;
                    if (error == 0)
                    {
                        offset = mid;
                        return true;
                    }
                    if (IsSignChange(errorLo, error))
                    {
                        hi = mid;
                        errorHi = error;
                    }
                    else
                    {
                        lo = mid;
                        errorLo = error;
                    }
                }

                offset = Math.Abs(errorLo) <= Math.Abs(errorHi) ? lo : hi;
                return true;
            }
        }

        // NaN or infinite errors, from readings outside a formula's domain, never count.
        private static bool IsSignChange(double a, double b)
        {
            return !double.IsNaN(a) && !double.IsInfinity(a) && !double.IsNaN(b) && !double.IsInfinity(b) && Math.Sign(a) != Math.Sign(b);
        }

        #endregion

        #region Event Handlers

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            // The graph may have been moved since the form opened, so its window is read again.
            LoadReference();
            if (!referenceRaw.HasValue)
            {
                return;
            }

            long offset;
            if (FindOffset((double)nudActual.Value, out offset))
            {
                nudOffset.Value = offset;
            }
            else
            {
                MessageBox.Show("No offset makes this sensor read the actual value", "Calibrate");
            }
        }

        private void nudOffset_ValueChanged(object sender, EventArgs e)
        {
            UpdatePreview();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The provider listens to static engine events until it is disposed.
                dataProvider.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

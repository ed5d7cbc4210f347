using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CALLEMEX.JalviRen.UI.Forms;

namespace CALLEMEX.JalviRen.Data
{
    /// <summary>
    /// The settings whose getters or setters reach the monitoring engine, the scheduled sync, the
    /// error handler or the main form.
    /// </summary>
    static partial class AppSettings
    {
        #region Default values
        private const MainForm.SensorView DEFAULT_SENSOR_VIEW = MainForm.SensorView.List;
        #endregion

        #region Public methods
        public static bool ScheduledExportEnabled
        {
            get { return bool.Parse(Get(AppSettings.SN_SCHEDULED_EXPORT_ENABLED, DEFAULT_SCHEDULED_EXPORT_ENABLED.ToString())); }
            set
            {
                Set(AppSettings.SN_SCHEDULED_EXPORT_ENABLED, value.ToString());
                // The scheduler is updated after the value is saved, so the stored setting and the
                // running state stay in step.
                CALLEMEX.JalviRen.Engine.ScheduledSync.Enabled = value;
            }
        }

        public static TimeSpan ScheduledExportFrequency
        {
            // The frequency is stored as a count of seconds in a double, for example 3600 for one
            // hour.
            get { return TimeSpan.FromSeconds(double.Parse(Get(AppSettings.SN_SCHEDULED_EXPORT_FREQUENCY, DEFAULT_SCHEDULED_EXPORT_FREQUENCY.ToString()))); }
            set
            {
                // The minimum is zero seconds, so only negative spans are rejected.
                if (value < MIN_SCHEDULED_EXPORT_FREQUENCY) { throw new ArgumentOutOfRangeException("Export frequency too small"); }
                Set(AppSettings.SN_SCHEDULED_EXPORT_FREQUENCY, value.TotalSeconds.ToString());
                CALLEMEX.JalviRen.Engine.ScheduledSync.Frequency = value;
            }
        }

        public static bool ReportOhms
        {
            get { return bool.Parse(Get(AppSettings.SN_REPORT_OHMS, DEFAULT_REPORT_OHMS.ToString())); }
            set
            {
                Set(AppSettings.SN_REPORT_OHMS, value.ToString());
                CALLEMEX.JalviRen.Engine.MonitoringEngine.config_ReportOhms = value;
            }
        }

        public static bool CheckForUpdatesOnStart
        {
            get
            {
                bool result = false;
                string val = Get(AppSettings.SN_CHECK_FOR_UPDATES_ON_START);
                // On the first read with no stored value, the default is taken from Autoupdate.xml
                // next to the executable and then saved. If the file is missing or cannot be read,
                // false is saved.
                if (val == null)
                {
                    string autoUpdateFileName = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Autoupdate.xml");
                    if (File.Exists(autoUpdateFileName))
                    {
                        try
                        {
                            XmlDocument updateDoc = new XmlDocument();
                            updateDoc.Load(autoUpdateFileName);
                            result = bool.Parse(updateDoc.DocumentElement.SelectSingleNode("/AutoUpdate/Enabled/text()").Value);
                        }
                        catch (Exception ex)
                        {
                            // The error is passed on with false and the getter goes on with result
                            // still false.
                            ErrorHandler.Handle(ex, false);
                        }
                    }

                    Set(AppSettings.SN_CHECK_FOR_UPDATES_ON_START, result.ToString());
                }
                else
                {
                    result = bool.Parse(val);
                }
                return result;
            }
            set { Set(AppSettings.SN_CHECK_FOR_UPDATES_ON_START, value.ToString()); }
        }

        internal static MainForm.SensorView SensorView
        {
            get
            {
                MainForm.SensorView result = DEFAULT_SENSOR_VIEW;
                // The enum is stored as its numeric value ("D" format), so renaming an enum member
                // does not break stored settings.
                int val = int.Parse(Get(AppSettings.SN_SENSOR_VIEW, Enum.Format(typeof(MainForm.SensorView), DEFAULT_SENSOR_VIEW, "D")));
                try
                {
                    // Casting an int to an enum never throws, so out-of-range numbers are returned
                    // as they are and the catch never runs. A non-numeric stored value throws in
                    // int.Parse above.
                    result = (MainForm.SensorView)val;
                }
                catch (Exception)
                {
                    // didn't get a valid enum value ... go with the default
                }
                return result;
            }
            set
            {
                Set(AppSettings.SN_SENSOR_VIEW, ((int)value).ToString());
            }
        }
        #endregion
    }
}

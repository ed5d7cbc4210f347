/*
 * Drives the main window's sensor list through the MainWindow wrapper. Each test selects node 12
 * and some of its sensors, then answers the New Sensor, Configure, Calibrate and Delete dialogs
 * with Modal's answer actions. Tests set up readings, alarms or sensor values with AddReadings and
 * SQL, act through menu items, and then check the stored rows. Converted reads a sensor's
 * converted values back in date order, so a reconversion can be compared value by value.
 * ChooseType picks a sensor type in a dialog's combo box by its ID.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.UI.Controls;
using JalviRen.Tests.Data;
using Xunit;

namespace JalviRen.Tests.JobsNodes
{
    /// <summary>
    /// The sensor list of the main window: its menus clicked and their dialogs
    /// filled in as a user does; a change of conversion reconverts the stored readings.
    /// </summary>
    public class SensorsTests
    {
        /// <summary>
        /// Returns the converted values of one sensor's readings, oldest first, read through a
        /// fresh data context. The array is empty when the sensor has no readings.
        /// </summary>
        private static double[] Converted(int sensorID)
        {
            using (JalvirenDataContext db = CALLEMEX.JalviRen.Data.Database.CreateDataContext())
                return db.SensorData.Where(sd => sd.Sensor == sensorID).OrderBy(sd => sd.Date).Select(sd => sd.Converted).ToArray();
        }

        /// <summary>
        /// Selects the SensorType item with the given ID. Single throws if no item, or more than
        /// one, has that ID, so an unknown type fails the test.
        /// </summary>
        private static void ChooseType(Form form, int typeID)
        {
            ComboBox types = Modal.Find<ComboBox>(form, "cboSensorType");
            types.SelectedItem = types.Items.OfType<SensorType>().Single(t => t.ID == typeID);
        }

        /// <summary>
        /// New Sensor with the node selected: saving without an input is refused with the error
        /// line; with input 3 it stores the sensor.
        /// </summary>
        [Fact]
        public void NewSensorIsAddedToTheSelectedNode()
        {
            using (MainWindow window = new MainWindow())
            {
                // The flag is read inside the answer while the dialog is open, and asserted after
                // the dialog has closed.
                bool refused = false;
                window.SelectRows(12);
                // This is a custom answer rather than Fill, because it clicks Save twice and looks
                // at the dialog between the two clicks.
                window.Click("menuFileNewSensor", form =>
                {
                    Modal.Find<TextBox>(form, "txtSensorName").Text = "Attic RH";
                    ChooseType(form, 8);
                    // The first save is made with no input chosen, so the dialog is expected to
                    // show its error line instead of storing the sensor.
                    Modal.Find<Button>(form, "btnSave").PerformClick();
                    refused = Modal.Find<Label>(form, "lblDescription").Visible;
                    Modal.Find<ComboBox>(form, "cboInput").SelectedItem = 3;
                    Modal.Find<Button>(form, "btnSave").PerformClick();
                });

                Assert.True(refused);
                Assert.Equal("Attic RH", TestDatabase.Scalar("SELECT Name FROM Sensor WHERE ID = " + MainWindow.SensorID(12, 2)));
                Assert.Equal(8, Convert.ToInt32(TestDatabase.Scalar("SELECT SensorType FROM Sensor WHERE ID = " + MainWindow.SensorID(12, 2))));
            }
        }

        /// <summary>
        /// Configure... on one sensor stores its new type and offset and reconverts its readings;
        /// on two, only the ticked field (the offset) changes, for both, and a custom sensor keeps
        /// its equation.
        /// </summary>
        [Fact]
        public void ConfigureChangesOneOrSeveralSensorsAndReconverts()
        {
            using (MainWindow window = new MainWindow())
            {
                int a = MainWindow.SensorID(12, 0), b = MainWindow.SensorID(12, 1);
                // Sensor a has raw readings 10 and 20; sensor b has 30.
                MainWindow.AddReadings(a, 10, 20);
                MainWindow.AddReadings(b, 30);
                window.SelectRows(12);
                window.SelectSensors(a);
                // On a alone, Configure sets a name, type 4, a sensor offset of 100 and an
                // equation of 2x + 5.
                window.Click("tsmiSensorConfigure", Modal.Fill(form =>
                {
                    Modal.Find<TextBox>(form, "txtSensorName").Text = "Wall";
                    ChooseType(form, 4);
                    Modal.Find<TextBox>(form, "txtOffset").Text = "100";
                    QuadraticEquationEditor equation = Modal.Find<QuadraticEquationEditor>(form, "quadraticEquationEditor");
                    equation.LinearMultiplier = 2;
                    equation.Offset = 5;
                }, "Save"));
                Assert.Equal("Wall", TestDatabase.Scalar("SELECT Name FROM Sensor WHERE ID = " + a));
                // Each value is raw plus offset, then the equation: (10 + 100) × 2 + 5 = 225 and
                // (20 + 100) × 2 + 5 = 245.
                Assert.Equal(new[] { 225.0, 245.0 }, Converted(a));

                // With two sensors selected only ticked fields are applied; here that is just the
                // offset, set to 50.
                window.SelectSensors(a, b);
                window.Click("tsmiSensorConfigure", Modal.Fill(form =>
                {
                    Modal.Find<CheckBox>(form, "chkApplyOffset").Checked = true;
                    Modal.Find<TextBox>(form, "txtOffset").Text = "50";
                }, "Save"));
                // Sensor a keeps its equation: (10 + 50) × 2 + 5 = 125 and (20 + 50) × 2 + 5 =
                // 145.
                Assert.Equal(new[] { 125.0, 145.0 }, Converted(a));
                // For b, 30 plus the offset 50 gives 80.
                Assert.Equal(new[] { 80.0 }, Converted(b));
                // The name was not ticked, so it is still the one set on a alone.
                Assert.Equal("Wall", TestDatabase.Scalar("SELECT Name FROM Sensor WHERE ID = " + a));
            }
        }

        /// <summary>
        /// Configure... on two temperature sensors whose offsets differ applies the type and the
        /// comments, and each keeps its offset.
        /// </summary>
        [Fact]
        public void ConfigureTemperatureSensorsWithDifferentOffsets()
        {
            using (MainWindow window = new MainWindow())
            {
                int a = MainWindow.SensorID(12, 0), b = MainWindow.SensorID(12, 1);
                // Both sensors become type 3, and a gets an offset of 10 so that the two offsets
                // differ.
                TestDatabase.Execute("UPDATE Sensor SET SensorType = 3, [Offset] = 10 WHERE ID = " + a);
                TestDatabase.Execute("UPDATE Sensor SET SensorType = 3 WHERE ID = " + b);
                window.SelectRows(12);
                window.SelectSensors(a, b);
                window.Click("tsmiSensorConfigure", Modal.Fill(form =>
                {
                    // Only Comments is ticked, so neither the type nor either offset should be
                    // overwritten.
                    Modal.Find<CheckBox>(form, "chkApplyComments").Checked = true;
                    Modal.Find<TextBox>(form, "txtComments").Text = "Kiln";
                }, "Save"));

                Assert.Equal(2, TestDatabase.Count("SELECT COUNT(*) FROM Sensor WHERE Comments = 'Kiln' AND SensorType = 3 AND ID IN (" + a + ", " + b + ")"));
                // Sensor a still has its own offset of 10.
                Assert.Equal(10L, Convert.ToInt64(TestDatabase.Scalar("SELECT [Offset] FROM Sensor WHERE ID = " + a)));
            }
        }

        /// <summary>
        /// Calibrate... works out the offset that makes the readings in view average the actual
        /// value, stores it and reconverts, as well as the wood moisture sensor that takes its
        /// temperature from it.
        /// </summary>
        [Fact]
        public void CalibrateStoresTheOffsetForTheActualValue()
        {
            using (MainWindow window = new MainWindow())
            {
                int a = MainWindow.SensorID(12, 0), wood = MainWindow.SensorID(12, 1);
                // The raw readings 100 and 200 average 150.
                MainWindow.AddReadings(a, 100, 200);
                // Sensor type 2 with a as its temperature source makes the wood sensor's
                // conversion depend on a.
                TestDatabase.Execute("UPDATE Sensor SET SensorType = 2, TempSensorID = " + a + " WHERE ID = " + wood);
                MainWindow.AddReadings(wood, 20000, 20000);
                // Reconverted once here, so the wood sensor's stored values match a's conversion
                // from before calibration.
                CALLEMEX.JalviRen.DB.SensorData.Reconvert(wood);
                double[] before = Converted(wood);
                window.SelectRows(12);
                window.SelectSensors(a);
                window.Click("tsmiSensorCalibrate", Modal.Fill(form =>
                {
                    // An actual value of 120 against the average of 150 gives an offset of 120 −
                    // 150 = −30, which Calculate works out before Save.
                    Modal.Find<NumericUpDown>(form, "nudActual").Value = 120;
                    Modal.Find<Button>(form, "btnCalculate").PerformClick();
                }, "Save"));

                Assert.Equal(-30L, Convert.ToInt64(TestDatabase.Scalar("SELECT [Offset] FROM Sensor WHERE ID = " + a)));
                // 100 − 30 = 70 and 200 − 30 = 170.
                Assert.Equal(new[] { 70.0, 170.0 }, Converted(a));
                double[] after = Converted(wood);
                // The wood values stored by the save differ from before, and reconverting again
                // leaves them the same. So the save has already reconverted the wood sensor with
                // a's new offset.
                CALLEMEX.JalviRen.DB.SensorData.Reconvert(wood);
                Assert.NotEqual(before, after);
                Assert.Equal(Converted(wood), after);
            }
        }

        /// <summary>
        /// Delete > Events removes the sensor's alarm events only; Delete > Data removes its
        /// readings in the period; Delete > Sensor removes it with what is left of its rows.
        /// </summary>
        [Fact]
        public void DeleteRemovesEventsDataOrTheSensor()
        {
            using (MainWindow window = new MainWindow())
            {
                int a = MainWindow.SensorID(12, 0), b = MainWindow.SensorID(12, 1);
                MainWindow.AddReadings(a, 1, 2);
                MainWindow.AddReadings(b, 3);
                TestDatabase.Execute("INSERT INTO Alarm (AlarmName, OnValue, OffValue, WarningLevel, UseRawData, OnSeconds, OffSeconds, OnOperator, OffOperator, Created, Modified) VALUES ('High', 1, 0, 0, 0, 0, 0, 0, 0, '2024-01-01', '2024-01-01')");
                // Adds one alarm link for each of a and b, both to the alarm with ID 1. This
                // assumes the Alarm table started empty.
                TestDatabase.Execute("INSERT INTO SensorAlarm (SensorID, AlarmID) SELECT ID, 1 FROM Sensor WHERE ID IN (" + a + ", " + b + ")");
                using (JalvirenDataContext db = CALLEMEX.JalviRen.Data.Database.CreateDataContext())
                {
                    // Adds one event per alarm link, from a day back until now, so a and b have
                    // one event each.
                    foreach (SensorAlarm sensorAlarm in db.SensorAlarm)
                        db.Event.InsertOnSubmit(new Event { SensorAlarmID = sensorAlarm.ID, OnDate = DateTime.UtcNow.AddDays(-1), OffDate = DateTime.UtcNow });
                    db.SubmitChanges();
                }
                window.SelectRows(12);
                window.SelectSensors(a);

                // Deleting the events on a leaves only b's event.
                window.Click("tsmiDeleteSensorEvents", Modal.Click("Yes"));
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM Event"));

                window.SelectSensors(a);
                window.Click("tsmiDeleteSensorData", Modal.Fill(form =>
                {
                    // The period spans an hour on either side of now, which must cover the
                    // readings just added.
                    Modal.Find<DateTimePicker>(form, "dtpFrom").Value = DateTime.Now.AddHours(-1);
                    Modal.Find<DateTimePicker>(form, "dtpTo").Value = DateTime.Now.AddHours(1);
                }, "Delete"));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorData WHERE Sensor = " + a));

                window.SelectSensors(a);
                // Deleting the sensor removes its alarm link too. What remains is b's link and b's
                // one reading.
                window.Click("tsmiDeleteSensor", Modal.Click("Yes"));
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM Sensor WHERE ID = " + a));
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM SensorAlarm"));
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM SensorData"));
            }
        }
    }
}

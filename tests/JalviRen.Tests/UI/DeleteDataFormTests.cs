/*
 * Checks that the delete-data dialog removes only the chosen sensor's readings inside a closed
 * time range. It seeds one node with two sensors that have hourly readings, runs the form for one
 * sensor, and then reads the rows back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CALLEMEX.Common.Data;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Data;
using Xunit;

namespace JalviRen.Tests.UI
{
    /// <summary>
    /// Sensor menu Delete > Data...: the readings of the chosen sensors in the period, both ends
    /// included, go; other sensors' readings and readings outside the period stay.
    /// </summary>
    public class DeleteDataFormTests
    {
        [Fact]
        public void DeletesTheChosenSensorsReadingsInThePeriodOnly()
        {
            using (new TestDatabase())
            {
                DateTime noon = new DateTime(2024, 3, 5, 12, 0, 0, DateTimeKind.Utc);
                int chosen, other;
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    Node node = new Node { JobID = AppSettings.ActiveJobID, PhyID = 7, Name = "Node 7", Created = noon, Modified = noon };
                    db.Node.InsertOnSubmit(node);
                    // The node is submitted on its own first, so that node.ID holds its database
                    // key before the sensors refer to it.
                    db.SubmitChanges();
                    Sensor[] sensors = { NewSensor(node.ID, 0, noon), NewSensor(node.ID, 1, noon) };
                    db.Sensor.InsertAllOnSubmit(sensors);
                    db.SubmitChanges();
                    chosen = sensors[0].ID;
                    other = sensors[1].ID;
                    // Each sensor gets readings at 10:00, 11:00, 12:00 and 13:00 UTC, which puts
                    // one on each end of the period and one outside each end.
                    foreach (Sensor sensor in sensors)
                        for (int hour = -2; hour <= 1; hour++)
                            db.SensorData.InsertOnSubmit(new SensorData { Sensor = sensor.ID, Date = noon.AddHours(hour), Value = 100 + hour, Converted = hour });
                    db.SubmitChanges();
                }

                using (DeleteDataForm form = new DeleteDataForm(new List<int> { chosen }))
                {
                    // The period runs from 11:00 to 12:00, so the readings at exactly 11:00 and
                    // 12:00 test that both ends are included.
                    form.Value = new TimeRange(new DateTimeOffset(noon.AddHours(-1)), new DateTimeOffset(noon));
                    int messages;
                    // The delete button is clicked while the dialog runs, and the dialog must
                    // close with OK.
                    Assert.Equal(DialogResult.OK, DialogRunner.Run(form, () => DialogRunner.Find<Button>(form, "btnDelete").PerformClick(), out messages));
                }

                // A new context reads the rows from the database rather than from entities the
                // first context already loaded.
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    // Only the readings outside the period, at 10:00 and 13:00, may remain.
                    Assert.Equal(new[] { noon.AddHours(-2), noon.AddHours(1) },
                        db.SensorData.Where(sd => sd.Sensor == chosen).OrderBy(sd => sd.Date).Select(sd => sd.Date).ToArray());
                    Assert.Equal(4, db.SensorData.Count(sd => sd.Sensor == other));
                }
            }
        }

        private static Sensor NewSensor(int nodeID, byte input, DateTime created)
        {
            return new Sensor { NodeID = nodeID, Input = input, Name = "Sensor " + input, SensorType = (byte)SensorTypeEnum.ROOM_TEMPERATURE, WoodTypeID = 1, Created = created, Modified = created };
        }
    }
}

/*
 * Seeds a fresh TestDatabase with readings for a node of the active job and a node of another job,
 * runs the CSV and XML exporters into memory and compares their full text. Reading times shift by
 * half a second per input, so a window edge can split the two sensors' readings of one hour. That
 * split shows the start is exclusive and the end inclusive.
 */
using System;
using System.IO;
using System.Text;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using JalviRen.Tests.Data;
using Xunit;

namespace JalviRen.Tests.DataExchange
{
    /// <summary>
    /// The files File, Data Export writes: the active job's readings after "from" up to and
    /// including "to", in date order, inputs one-based.
    /// </summary>
    public class ExporterTests
    {
        private static readonly DateTime NOON = new DateTime(2024, 3, 5, 12, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Node 7 of the active job with sensors on inputs 0 and 1, and node 8 of another job,
        /// each with readings at noon - 1 h, noon and noon + 1 h; returns the first sensor's ID.
        /// </summary>
        private static int AddReadings()
        {
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                // Job 9 and its node 8 have readings that fall inside the windows but belong to no
                // active job, so they must never appear in an export.
                db.Job.InsertOnSubmit(new Job { ID = 9, Name = "Other", Created = NOON, Modified = NOON });
                Node node = new Node { JobID = AppSettings.ActiveJobID, PhyID = 7, Name = "Kiln & Co", Created = NOON, Modified = NOON };
                Node other = new Node { JobID = 9, PhyID = 8, Name = "Other", Created = NOON, Modified = NOON };
                db.Node.InsertAllOnSubmit(new[] { node, other });
                db.SubmitChanges();
                Sensor[] sensors = { DataExchangeDb.NewSensor(node.ID, 0, "T1"), DataExchangeDb.NewSensor(node.ID, 1, "T2"), DataExchangeDb.NewSensor(other.ID, 0, "X") };
                db.Sensor.InsertAllOnSubmit(sensors);
                db.SubmitChanges();
                foreach (Sensor sensor in sensors)
                    for (int hour = -1; hour <= 1; hour++)
                        db.SensorData.InsertOnSubmit(new SensorData { Sensor = sensor.ID, Date = NOON.AddHours(hour).AddMilliseconds(500 * sensor.Input), Value = 100 * sensor.Input + hour, Converted = 1.5 * hour });
                db.SubmitChanges();
                return sensors[0].ID;
            }
        }

        private static string Export(Action<StreamWriter> export)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The writer is disposed before ToArray so its buffer is flushed, and
                // UTF8Encoding(false) keeps a byte-order mark out of the result.
                using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
                    export(writer);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        [Fact]
        public void Csv_WritesTheHeaderAndOneLinePerReadingOfTheActiveJob()
        {
            using (new TestDatabase())
            {
                AddReadings();
                // From noon - 1 h + 0.5 s, T2's first reading sits exactly on the start and is
                // left out, as is T1's at noon - 1 h. T2's reading at noon + 1 h + 0.5 s is past
                // the end, which leaves three lines.
                string csv = Export(w => CsvExporter.Export(w, NOON.AddHours(-1).AddMilliseconds(500), NOON.AddHours(1), null));

                string local = NOON.AddHours(1).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
                // Line endings are normalized to CRLF so the comparison does not depend on
                // Environment.NewLine.
                Assert.Equal("Node,Input,UTCDate,LocalDate,Value,Converted\r\n" +
                    "7,1,2024-03-05 12:00:00,"+ NOON.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss") + ",0,0\r\n" +
                    "7,2,2024-03-05 12:00:00.5," + NOON.AddMilliseconds(500).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss.F") + ",100,0\r\n" +
                    "7,1,2024-03-05 13:00:00," + local + ",1,1.5\r\n", csv.Replace(Environment.NewLine, "\r\n"));
            }
        }

        /// <summary>
        /// Nested job, node, sensor and reading elements with escaped names; the chosen sensors
        /// only; nothing at all for a period without readings; the readings written are marked
        /// exported when asked.
        /// </summary>
        [Fact]
        public void Xml_NestsTheChosenSensorsReadingsAndIsEmptyWithoutReadings()
        {
            using (new TestDatabase())
            {
                int sensorID = AddReadings();
                // Only T1's ID is chosen, so T2's readings in the same window drop out, and T1's
                // readings at noon and noon + 1 h remain.
                string xml = Export(w => XmlExporter.Export(w, NOON.AddMinutes(-1), NOON.AddHours(1), new[] { sensorID }, false, null));

                Assert.Equal("<job id=\"0\" name=\"Default\" address=\"\" contactPerson=\"\" contactPhone=\"\">" +
                    "<node id=\"7\" name=\"Kiln &amp; Co\"><sensor input=\"1\" name=\"T1\" unit=\"°C\">" +
                    "<reading><date><local>" + NOON.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss") + "</local><UTC>2024-03-05 12:00:00</UTC></date><raw>0</raw><converted>0</converted></reading>" +
                    "<reading><date><local>" + NOON.AddHours(1).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss") + "</local><UTC>2024-03-05 13:00:00</UTC></date><raw>1</raw><converted>1.5</converted></reading>" +
                    "</sensor></node></job>", xml);
                // A window with no readings yields an empty string, not an empty job element.
                Assert.Equal("", Export(w => XmlExporter.Export(w, NOON.AddDays(1), NOON.AddDays(2), null, false, null)));

                // The exports above passed false, so nothing is marked yet; passing true marks
                // exactly the two readings written.
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM SensorData WHERE Exported = 1"));
                Export(w => XmlExporter.Export(w, NOON.AddMinutes(-1), NOON.AddHours(1), new[] { sensorID }, true, null));
                Assert.Equal(2, TestDatabase.Count("SELECT COUNT(*) FROM SensorData WHERE Exported = 1"));
            }
        }
    }
}

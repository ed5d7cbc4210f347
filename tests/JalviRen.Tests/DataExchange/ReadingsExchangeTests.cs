/*
 * Seeds a node with two sensors of three readings each into the active job, exports a window
 * around them to CSV or XML, then imports that file into a second job through the import dialog
 * and checks that the same readings come back. The test drives the real ImportForm with
 * DialogRunner and starts DataImporter on the accepted form. It then pumps window messages until
 * the engine raises EndOfStream. DataExchangeDb holds the sensor factory and the message pump that
 * the schema tests also use. The active job is global state, so it is restored, and the temporary
 * file deleted, in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CALLEMEX.IO;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Engine;
using JalviRen.Tests.UI;
using Xunit;

namespace JalviRen.Tests.DataExchange
{
    /// <summary>
    /// File, Data Export then File, Data Import into another job: the exporter's file, chosen in
    /// the import form, runs through DataImporter and the engine into the new job's nodes and
    /// sensors.
    /// </summary>
    [Collection("Engine data path")]
    public class ReadingsExchangeTests
    {
        /// <summary>
        /// Fixed UTC base time. Every seeded reading lies within a minute of it, which is the
        /// window passed to both exporters.
        /// </summary>
        private static readonly DateTime NOON = new DateTime(2024, 5, 2, 12, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The fixture is requested only so that xUnit creates it for this collection. The body
        /// needs nothing from it.
        /// </summary>
        public ReadingsExchangeTests(EngineFixture engine)
        {
        }

        [Theory]
        [InlineData(".csv")]
        [InlineData(".xml")]
        public void ExportThenImportIntoAnotherJobGivesBackTheReadings(string extension)
        {
            // Each theory case gets its own physical ID (41 for CSV, 42 for XML), so the final
            // queries never pick up the other case's rows. The job ID reuses the same number, so
            // each case also imports into its own job.
            int phyID = extension == ".csv" ? 41 : 42;
            int jobID = phyID;
            // A GUID in the name keeps repeated or concurrent runs from sharing a file.
            string path = Path.Combine(Path.GetTempPath(), "jalviren-export-" + Guid.NewGuid().ToString("N") + extension);
            // Remembered so the finally block can put the global active job back, even when an
            // assert fails.
            int previousJob = AppSettings.ActiveJobID;
            try
            {
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    // The node goes into the currently active job, which is the "original" side of
                    // the final comparison. It is submitted first so that node.ID exists for the
                    // sensors.
                    Node node = new Node { JobID = previousJob, PhyID = phyID, Name = "Kiln", Created = NOON, Modified = NOON };
                    db.Node.InsertOnSubmit(node);
                    db.SubmitChanges();
                    for (byte input = 0; input < 2; input++)
                    {
                        Sensor sensor = DataExchangeDb.NewSensor(node.ID, input, "S" + input);
                        db.Sensor.InsertOnSubmit(sensor);
                        // Submitted per sensor so that sensor.ID is assigned before its readings
                        // reference it.
                        db.SubmitChanges();
                        // Three readings per input, 10 s apart, with input 1 shifted by 250 ms.
                        // Input 0 gets values 0, 1, 2 at +0, +10, +20 s. Input 1 gets 100, 101,
                        // 102 at +0.25, +10.25, +20.25 s. This checks value mapping and sub-second
                        // dates in one pass.
                        for (int i = 0; i < 3; i++)
                            db.SensorData.InsertOnSubmit(new SensorData { Sensor = sensor.ID, Date = NOON.AddSeconds(10 * i).AddMilliseconds(250 * input), Value = 100 * input + i, Converted = i });
                    }
                    // The target job must exist before it is made active for the import.
                    db.Job.InsertOnSubmit(new Job { ID = jobID, Name = "B", Created = NOON, Modified = NOON });
                    db.SubmitChanges();
                }

                using (StreamWriter writer = new StreamWriter(path, false, Encoding.ASCII))
                {
                    // Both exporters get the window from one minute before to one minute after
                    // NOON, which covers all six readings.
                    if (extension == ".csv")
                        CsvExporter.Export(writer, NOON.AddMinutes(-1), NOON.AddMinutes(1), null);
                    else
                        XmlExporter.Export(writer, NOON.AddMinutes(-1), NOON.AddMinutes(1), null, false, null);
                }

                // The import writes into whichever job is active, so the target job is made active
                // before the form is opened.
                AppSettings.ActiveJobID = jobID;
                ImportForm form = new ImportForm();
                int messages;
                // DialogRunner shows the modal form and runs the lambda while it is open. The form
                // has to close with OK after the file path is entered and Import is clicked.
                Assert.Equal(DialogResult.OK, DialogRunner.Run(form, () =>
                {
                    DialogRunner.Find<TextBox>(form, "txtFile").Text = path;
                    DialogRunner.Find<Button>(form, "btnImport").PerformClick();
                }, out messages));

                // Subscribed before Start so that an end of stream raised quickly on another
                // thread is not missed.
                bool ended = false;
                Action<ICallemexIOStream> endOfStream = s => ended = true;
                CALLEMEX.JalviRen.Engine.EventHandler.EndOfStream += endOfStream;
                try
                {
                    new DataImporter(form).Start();
                    // Keeps the message loop running until the handler sets ended, failing after
                    // the pump's 15-second limit.
                    DataExchangeDb.Pump(() => ended, "the end of the import");
                }
                finally
                {
                    // The event is static, so it is unsubscribed in finally to keep later tests
                    // from calling into this closure.
                    CALLEMEX.JalviRen.Engine.EventHandler.EndOfStream -= endOfStream;
                }

                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    // Both queries project onto the same anonymous type and order by input, then
                    // date. Assert.Equal can then compare the arrays element by element.
                    var imported = db.SensorData.Where(sd => sd.SensorSensor.Node.JobID == jobID && sd.SensorSensor.Node.PhyID == phyID)
                        .OrderBy(sd => sd.SensorSensor.Input).ThenBy(sd => sd.Date)
                        .Select(sd => new { sd.SensorSensor.Input, sd.Date, sd.Value }).ToArray();
                    var original = db.SensorData.Where(sd => sd.SensorSensor.Node.JobID == previousJob && sd.SensorSensor.Node.PhyID == phyID)
                        .OrderBy(sd => sd.SensorSensor.Input).ThenBy(sd => sd.Date)
                        .Select(sd => new { sd.SensorSensor.Input, sd.Date, sd.Value }).ToArray();
                    // Six is two inputs times three readings. This catches the case where both
                    // sides are equally empty or short.
                    Assert.Equal(6, imported.Length);
                    Assert.Equal(original, imported);
                }
            }
            finally
            {
                // Restored even on failure, because other tests read AppSettings.ActiveJobID.
                AppSettings.ActiveJobID = previousJob;
                File.Delete(path);
            }
        }
    }

    /// <summary>
    /// Rows and waits that the data exchange tests share.
    /// </summary>
    internal static class DataExchangeDb
    {
        /// <summary>
        /// Builds an unsaved sensor on the given node and input, with a fixed creation time,
        /// ROOM_TEMPERATURE type and wood type 1. The caller inserts and submits it.
        /// </summary>
        public static Sensor NewSensor(int nodeID, byte input, string name)
        {
            DateTime created = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return new Sensor { NodeID = nodeID, Input = input, Name = name, SensorType = (byte)SensorTypeEnum.ROOM_TEMPERATURE, WoodTypeID = 1, Created = created, Modified = created };
        }

        /// <summary>
        /// Runs the window messages until the condition holds, as the program's loop would while a
        /// job runs on other threads.
        /// </summary>
        public static void Pump(Func<bool> condition, string what)
        {
            // Fifteen-second deadline. Running past it fails the assert with a message naming what
            // was awaited.
            DateTime end = DateTime.UtcNow.AddSeconds(15);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "timed out waiting for " + what);
                // Handles queued window messages, then sleeps 20 ms so the loop does not spin
                // while other threads work.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // One last pass after the condition holds, so messages posted together with the signal
            // are handled before the caller checks results.
            Application.DoEvents();
        }
    }
}

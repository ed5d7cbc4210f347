using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALLEMEX.Common.Data;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.Data;
using JalviRen.Tests.Data;
using Xunit;

namespace JalviRen.Tests.DataExchange
{
    /// <summary>
    /// What DataImportFile reads from a data file, as the import hands it to the engine: one
    /// reading per Receive in time order, then null.
    /// </summary>
    public class ImportFileTests
    {
        private static readonly DateTime NOON = new DateTime(2024, 3, 5, 12, 0, 0, DateTimeKind.Utc);

        private static List<LogReading> Read(string extension, string text, DataFilter filter)
        {
            string path = Path.Combine(Path.GetTempPath(), "jalviren-import-" + Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(path, text);
            try
            {
                using (new TestDatabase())
                {
                    DataImportFile file = new DataImportFile(path, filter);
                    try
                    {
                        file.Connect();
                        List<LogReading> readings = new List<LogReading>();
                        for (CALLEMEXMsg msg = file.Receive(); msg != null; msg = file.Receive())
                            readings.Add((LogReading)msg);
                        return readings;
                    }
                    finally
                    {
                        file.Dispose();
                    }
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static string Describe(LogReading r)
        {
            return string.Format("{0}/{1}/{2:HH:mm:ss.fff}/{3}", r.Recipient, r.Input, r.Received, r.Value);
        }

        /// <summary>
        /// The header line goes, inputs become zero-based, milliseconds are optional, readings come
        /// sorted by time, and lines that do not parse, a 4-field line among them, are skipped.
        /// </summary>
        [Fact]
        public void Csv_SkipsTheHeaderAndBadLinesAndSortsByTime()
        {
            List<LogReading> readings = Read(".csv",
                "Node,Input,UTCDate,LocalDate,Value,Converted\n" +
                "7,2,2024-03-05 12:00:10,x,220,0\n" +
                "7,1,2024-03-05 12:00:00.5,x,110,0\n" +
                "7,1,2024-03-05 12:00:05,120\n" +
                "\n" +
                "seven,1,2024-03-05 12:00:06,x,130,0\n" +
                "7,1,05/03/2024 12:00:07,x,140,0\n", null);

            Assert.Equal(new[] { "7/0/12:00:00.500/110", "7/1/12:00:10.000/220" }, readings.Select(Describe));
            Assert.Equal(DateTimeKind.Utc, readings[0].Received.Kind);
        }

        /// <summary>
        /// Only the first job is read; a node without a numeric id, a sensor whose input is outside
        /// 1 to 256 and a reading without a raw value or UTC date are left out.
        /// </summary>
        [Fact]
        public void Xml_ReadsTheFirstJobsValidNodesSensorsAndReadings()
        {
            string reading = "<reading><date><local>x</local><UTC>2024-03-05 12:00:{0:00}</UTC></date><raw>{1}</raw><converted>0</converted></reading>";
            List<LogReading> readings = Read(".xml",
                "<job id=\"0\" name=\"A\">" +
                "<node id=\"x\" name=\"bad\"><sensor input=\"1\">" + string.Format(reading, 1, 1) + "</sensor></node>" +
                "<node id=\"7\" name=\"Kiln\">" +
                "<sensor input=\"256\" name=\"a\" unit=\"\">" + string.Format(reading, 3, 30) + string.Format(reading, 2, 20) + "</sensor>" +
                "<sensor input=\"0\" name=\"b\">" + string.Format(reading, 4, 40) + "</sensor>" +
                "<sensor input=\"257\" name=\"c\">" + string.Format(reading, 5, 50) + "</sensor>" +
                "<sensor input=\"1\" name=\"d\">" + string.Format(reading, 6, "") + "<reading><raw>70</raw></reading>" + string.Format(reading, 8, 80) + "</sensor>" +
                "</node></job>" +
                "<job id=\"1\"><node id=\"9\"><sensor input=\"1\">" + string.Format(reading, 9, 90) + "</sensor></node></job>", null);

            Assert.Equal(new[] { "7/255/12:00:02.000/20", "7/255/12:00:03.000/30", "7/0/12:00:08.000/80" }, readings.Select(Describe));
        }

        /// <summary>
        /// The import form's filters: only readings in the period and from the chosen node inputs
        /// pass.
        /// </summary>
        [Fact]
        public void Filter_PassesOnlyThePeriodAndTheChosenSources()
        {
            Dictionary<uint, HashSet<byte>> sources = new Dictionary<uint, HashSet<byte>> { { 7, new HashSet<byte> { 0 } } };
            DataFilter filter = new DataFilter(true, new TimeRange(new DateTimeOffset(NOON), new DateTimeOffset(NOON.AddMinutes(1))), true, sources);

            List<LogReading> readings = Read(".csv",
                "header\n" +
                "7,1,2024-03-05 11:59:59,x,1,0\n" +
                "7,1,2024-03-05 12:00:30,x,2,0\n" +
                "7,2,2024-03-05 12:00:30,x,3,0\n" +
                "8,1,2024-03-05 12:00:30,x,4,0\n" +
                "7,1,2024-03-05 12:01:01,x,5,0\n", filter);

            Assert.Equal(new[] { "7/0/12:00:30.000/2" }, readings.Select(Describe));
        }

        [Fact]
        public void AFileThatIsNeitherCsvNorXmlIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new DataImportFile("readings.txt"));
            Assert.Throws<ArgumentException>(() => new DataImportFile("readings"));
        }
    }
}

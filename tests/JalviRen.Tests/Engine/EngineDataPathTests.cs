using System;
using System.Collections.Generic;
using System.Linq;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Engine;
using Xunit;

namespace JalviRen.Tests.Engine
{
    /// <summary>
    /// Messages from devices through the running engine into the database.
    /// </summary>
    [Collection("Engine data path")]
    public class EngineDataPathTests
    {
        private readonly EngineFixture m_engine;

        public EngineDataPathTests(EngineFixture engine)
        {
            m_engine = engine;
        }

        [Fact]
        public void ReadingFromAnUnknownNodeIsStoredUnderANewNodeAndSensor()
        {
            DateTime when = new DateTime(2024, 3, 1, 12, 0, 0);
            m_engine.Plugin.Streams[1].Push(new TestReadingMsg(77, 4, 2150, when));

            MonitoringEngineTests.WaitFor(() => EngineFixture.Readings(77) == 1, "the reading to be stored");
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                SensorData reading = db.SensorData.Single(sd => sd.SensorSensor.Node.PhyID == 77);
                Assert.Equal(when, reading.Date);
                Assert.Equal(2150, reading.Value);
                Assert.Equal(AppSettings.ActiveJobID, reading.SensorSensor.Node.JobID);
                Assert.Equal(4, reading.SensorSensor.Input);
            }
        }

        /// <summary>
        /// A node's new timer from a clock change is stored in milliseconds, as a timer change's
        /// is, since the node's log readings are dated by it.
        /// </summary>
        [Fact]
        public void ClockChangeStoresTheNodesTimerInMilliseconds()
        {
            m_engine.Plugin.Streams[1].Push(new TestReadingMsg(81, 0, 100, DateTime.UtcNow));
            MonitoringEngineTests.WaitFor(() => EngineFixture.Readings(81) == 1, "the node to be registered");
            m_engine.Plugin.Streams[1].Push(new TestRTCChangedMsg(81, TimeSpan.FromSeconds(90)));

            MonitoringEngineTests.WaitFor(() => Convert.ToString(Data.TestDatabase.Scalar("SELECT Timer FROM Node WHERE PhyID = 81")) == "90000", "the timer to be stored");
        }

        /// <summary>
        /// An adapter of a stream that is no plug-in's, as DataImporter connects one, delivers its
        /// readings until its stream ends, and is no device of the Devices tab.
        /// </summary>
        [Fact]
        public void ImportStreamDeliversItsReadingsUntilItsEnd()
        {
            TestStream file = new TestStream(null);
            List<ICallemexIOStream> ended = new List<ICallemexIOStream>();
            Action<ICallemexIOStream> endOfStream = s => { lock (ended) ended.Add(s); };
            CALLEMEX.JalviRen.Engine.EventHandler.EndOfStream += endOfStream;
            try
            {
                CallemexIOStreamAdapter adapter = new CallemexIOStreamAdapter(file);
                Assert.True(MonitoringEngine.Connect(adapter));
                adapter.Start();

                file.Push(new TestReadingMsg(5, 0, 100, new DateTime(2024, 1, 1)));
                file.End();

                MonitoringEngineTests.WaitFor(() => { lock (ended) return ended.Count == 1; }, "the end of the stream");
                Assert.Same(file, ended[0]);
                Assert.Equal(1, EngineFixture.Readings(5));
                Assert.False(file.Connected);
                Assert.DoesNotContain(file, MonitoringEngine.Adapters.Select(a => a.Stream));
            }
            finally
            {
                CALLEMEX.JalviRen.Engine.EventHandler.EndOfStream -= endOfStream;
            }
        }
    }
}

/*
 * Drives NodeStateMonitor through the running engine that the "Engine data path" collection
 * shares. The test pushes messages into the first TestStream of the fixture's plug-in, and
 * MonitoringEngineTests.WaitFor waits while the engine handles them on its own threads. Handlers
 * on the static NodeStateChanged and NodeLogProgress events record every change. The finally block
 * detaches the handlers and returns node 12 to Normal, so later tests in the collection start from
 * a known state. The test covers a log transfer, the same log sent again with its duplicates
 * counted, and entry to and exit from diagnostics.
 */
using System;
using System.Collections.Generic;
using CALLEMEX.JalviRen.Engine;
using JalviRen.Tests.Data;
using Xunit;

namespace JalviRen.Tests.Engine
{
    /// <summary>
    /// Node states and log transfers as a device reports them through the running engine.
    /// </summary>
    [Collection("Engine data path")]
    public class NodeStateMonitorTests
    {
        /// <summary>
        /// The collection's fixture; its plug-in and database are shared with the other tests of
        /// the collection.
        /// </summary>
        private readonly EngineFixture m_engine;

        public NodeStateMonitorTests(EngineFixture engine)
        {
            m_engine = engine;
        }

        [Fact]
        public void LogTransferIsCountedWithItsDuplicatesAndEndsInNormal()
        {
            List<string> changes = new List<string>();
            List<int[]> progress = new List<int[]>();
            // The handlers run on engine threads while the test reads the lists, so both sides
            // lock them.
            NodeStateChangedEventHandler changed = (phyID, state) => { lock (changes) changes.Add(phyID + ":" + state); };
            NodeLogProgressEventHandler counted = (phyID, percentage, transmitted, total, duplicates) =>
            {
                lock (progress) progress.Add(new int[] { phyID, percentage, transmitted, total, duplicates });
            };
            NodeStateMonitor.NodeStateChanged += changed;
            NodeStateMonitor.NodeLogProgress += counted;
            try
            {
                TestStream device = m_engine.Plugin.Streams[0];
                int received, total, duplicates;

                // The node's newest reading, which the logged ones are dated back from.
                device.Push(new TestReadingMsg(12, 0, 10000, new DateTime(2024, 3, 1, 12, 0, 0)));
                device.Push(new TestLogHeaderMsg(12, 60000));
                device.Push(new TestStartLogMsg(12, 2));
                // The state is set before the announced total, so both are waited for.
                MonitoringEngineTests.WaitFor(() =>
                {
                    NodeStateMonitor.GetLogStatus(12, out received, out total, out duplicates);
                    return NodeStateMonitor.GetNodeState(12) == NodeState.TxLog && total == 2;
                }, "TxLog");
                NodeStateMonitor.GetLogStatus(12, out received, out total, out duplicates);
                Assert.Equal(new[] { 0, 2, 0 }, new[] { received, total, duplicates });

                device.Push(new TestLogReadingMsg(12, 0, 1, 9000));
                device.Push(new TestLogReadingMsg(12, 0, 2, 8000));
                // One live reading plus two logged ones makes 3 stored for node 12.
                MonitoringEngineTests.WaitFor(() => EngineFixture.Readings(12) == 3, "the log readings to be stored");
                // Logged readings are dated back from the newest reading by offset × timer: offset
                // 2 × 60000 ms gives two minutes earlier.
                Assert.Equal(new DateTime(2024, 3, 1, 11, 58, 0), (DateTime)TestDatabase.Scalar("SELECT MIN([Date]) FROM SensorData JOIN Sensor ON SensorData.Sensor = Sensor.ID JOIN Node ON Sensor.NodeID = Node.ID WHERE Node.PhyID = 12"));

                // The same log sent again: every reading arrives, and is already stored.
                device.Push(new TestStartLogMsg(12, 2));
                device.Push(new TestLogReadingMsg(12, 0, 1, 9000));
                device.Push(new TestLogReadingMsg(12, 0, 2, 8000));
                // The sixth progress event is the last of the repeated log. It must show both
                // readings received, both counted as duplicates, and 100 percent, while the store
                // still holds only 3 readings.
                MonitoringEngineTests.WaitFor(() => { lock (progress) return progress.Count == 6; }, "the duplicates to be counted");
                NodeStateMonitor.GetLogStatus(12, out received, out total, out duplicates);
                Assert.Equal(new[] { 2, 2, 2 }, new[] { received, total, duplicates });
                Assert.Equal(new[] { 12, 100, 2, 2, 2 }, progress[5]);
                Assert.Equal(3, EngineFixture.Readings(12));

                device.Push(new TestEndLogMsg(12));
                MonitoringEngineTests.WaitFor(() => NodeStateMonitor.GetNodeState(12) == NodeState.Normal, "Normal");

                // A reading on the status input ends diagnostics.
                device.Push(new TestEnterDiagnosticsMsg(12));
                MonitoringEngineTests.WaitFor(() => NodeStateMonitor.GetNodeState(12) == NodeState.Diagnostics, "Diagnostics");
                device.Push(new TestReadingMsg(12, 255, 1, new DateTime(2024, 3, 1, 12, 1, 0)));
                MonitoringEngineTests.WaitFor(() => NodeStateMonitor.GetNodeState(12) == NodeState.Normal, "Normal after the status reading");
            }
            finally
            {
                NodeStateMonitor.NodeStateChanged -= changed;
                NodeStateMonitor.NodeLogProgress -= counted;
                // Node 12 is reset only when it is not already Normal, so a failed assertion
                // cannot leave it in TxLog or Diagnostics for the next test.
                if (NodeStateMonitor.GetNodeState(12) != NodeState.Normal)
                    NodeStateMonitor.SetNodeState(12, NodeState.Normal);
            }

            // TxLog is reported once for each start-log message, and every later change once.
            Assert.Equal(new[] { "12:TxLog", "12:TxLog", "12:Normal", "12:Diagnostics", "12:Normal" }, changes);
            // The first progress event: node 12, 50 percent after 1 of 2 readings, no duplicates.
            Assert.Equal(new[] { 12, 50, 1, 2, 0 }, progress[0]);
        }
    }
}

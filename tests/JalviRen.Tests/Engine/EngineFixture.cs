using System;
using System.Reflection;
using CALLEMEX.JalviRen.Engine;
using JalviRen.Tests.Data;
using Xunit;

namespace JalviRen.Tests.Engine
{
    /// <summary>
    /// One engine run on one database for the tests that send readings: the event handler keeps
    /// its prepared commands on the database it first used, as the program does for its one run.
    /// </summary>
    public sealed class EngineFixture : IDisposable
    {
        private readonly TestDatabase m_database;

        public EngineFixture()
        {
            m_database = new TestDatabase();
            // The event handler prepares its commands once, on the database of its first run; an
            // engine that other tests ran before this one has left them on a database now gone.
            ForgetPreparedCommands();
            MonitoringEngine.Start();
            Plugin = TestDevicePlugin.Current;
        }

        internal TestDevicePlugin Plugin { get; private set; }

        /// <summary>
        /// Drops the commands the event handler prepared on an earlier run's database, so that the
        /// next engine run prepares them on the current one.
        /// </summary>
        internal static void ForgetPreparedCommands()
        {
            foreach (string command in new[] { "cmdInsertReading", "cmdGetID", "cmdInsertSensor", "cmdGetTimer", "cmdGetLastReadingTime" })
                typeof(CALLEMEX.JalviRen.Engine.EventHandler).GetField(command, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// The number of readings stored for the node.
        /// </summary>
        internal static int Readings(int phyID)
        {
            return (int)TestDatabase.Scalar("SELECT COUNT(*) FROM SensorData JOIN Sensor ON SensorData.Sensor = Sensor.ID JOIN Node ON Sensor.NodeID = Node.ID WHERE Node.PhyID = " + phyID);
        }

        public void Dispose()
        {
            MonitoringEngine.Stop();
            m_database.Dispose();
        }
    }

    [CollectionDefinition("Engine data path")]
    public class EngineDataPathCollection : ICollectionFixture<EngineFixture>
    {
    }
}

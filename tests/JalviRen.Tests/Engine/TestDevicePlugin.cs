/*
 * Supplies a device plug-in and stream that the engine loads and drives without hardware. The
 * engine creates the plug-in itself, so tests reach it through the static Current. Each stream is
 * a queue: the test fills it with Push and the engine drains it with Receive. Receive blocks until
 * a message arrives and returns null once End has been called and the queue is empty. The message
 * subclasses at the end only set fields that their base classes otherwise fill, so tests can build
 * readings, log headers, log readings and state messages with chosen values.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using CALLEMEX.IO;

namespace JalviRen.Tests.Engine
{
    /// <summary>
    /// Test-only device plug-in. The engine's Loader finds it, like any plug-in, in the loaded
    /// assemblies; it has two devices at start and takes a plugged device whose path starts with
    /// HID\VID_TEST.
    /// </summary>
    public class TestDevicePlugin : IPlugin
    {
        /// <summary>
        /// The instance the engine created last.
        /// </summary>
        internal static TestDevicePlugin Current;

        /// <summary>
        /// Starts with TEST-1 and TEST-2, and tests push into Streams[0]. Every access locks the
        /// list because the engine and the test use it from different threads.
        /// </summary>
        internal readonly List<TestStream> Streams = new List<TestStream> { new TestStream("TEST-1"), new TestStream("TEST-2") };
        internal bool CleanedUp;

        public TestDevicePlugin()
        {
            Current = this;
        }

        public string Name
        {
            get { return "Test"; }
        }

        public void Initialize(ISettingsManager settingsManager)
        {
            // A Settings root is created only when no document exists, so settings that are
            // already there are kept.
            if (settingsManager.Settings == null)
            {
                XmlDocument settings = new XmlDocument();
                settings.AppendChild(settings.CreateElement("Settings"));
                settingsManager.Settings = settings;
            }
        }

        public IEnumerable<ICallemexIOStream> GetDevices()
        {
            // Returns a copy, so callers can enumerate it while devices are added or removed.
            lock (Streams)
                return Streams.ToArray();
        }

        public ICallemexIOStream DeviceAdded(string devicePath)
        {
            if (!devicePath.StartsWith(@"HID\VID_TEST"))
                return null;
            TestStream stream = new TestStream(devicePath);
            lock (Streams)
                Streams.Add(stream);
            return stream;
        }

        public ICallemexIOStream DeviceRemoved(string devicePath)
        {
            lock (Streams)
            {
                // A stream matches only a path equal to its name. With no match, stream is null,
                // Remove does nothing and null is returned.
                TestStream stream = Streams.FirstOrDefault(s => s.DeviceRemoved(devicePath));
                Streams.Remove(stream);
                return stream;
            }
        }

        public void Cleanup()
        {
            // Only records the call; streams are neither disconnected nor disposed.
            CleanedUp = true;
        }
    }

    /// <summary>
    /// Test-only device stream: Receive hands out what the test pushes, and null after End.
    /// </summary>
    public class TestStream : ICallemexIOStream, IDisposable
    {
        /// <summary>
        /// Unbounded and thread-safe, so Push never blocks.
        /// </summary>
        private readonly BlockingCollection<CALLEMEXMsg> m_received = new BlockingCollection<CALLEMEXMsg>();
        private readonly string m_name;
        private bool m_connected;
        internal bool Disposed;

        public TestStream(string name)
        {
            m_name = name;
        }

        internal void Push(CALLEMEXMsg msg)
        {
            m_received.Add(msg);
        }

        internal void End()
        {
            m_received.CompleteAdding();
        }

        public CALLEMEXMsg Receive()
        {
            CALLEMEXMsg msg;
            // TryTake with an infinite timeout returns false only after CompleteAdding, once the
            // queue is empty, and that becomes the null end of the stream.
            return m_received.TryTake(out msg, Timeout.Infinite) ? msg : null;
        }

        public string Name { get { return m_name; } }
        public bool Connected { get { return m_connected; } }
        /// <summary>
        /// Connect and Disconnect only flip the flag and always report 1.
        /// </summary>
        public int Connect() { m_connected = true; return 1; }
        public int Disconnect() { m_connected = false; return 1; }
        public bool DeviceRemoved(string devicePath) { return devicePath == m_name; }
        public void Initialize(ISettingsManager settingsManager) { }
        /// <summary>
        /// The timeout is ignored, so this waits as long as the parameterless Receive does.
        /// </summary>
        public CALLEMEXMsg Receive(TimeSpan timeout) { return Receive(); }
        /// <summary>
        /// Sent messages are dropped, so requests never get an answer from this stream.
        /// </summary>
        public void Send(CALLEMEXUnicastMsg msg) { }
        public void SendBlocking(CALLEMEXUnicastMsg msg) { }
        public void Broadcast(CALLEMEXBroadcastMsg msg) { }
        public Control CreateDiagnosticsControl(bool superUser) { return null; }
        public void Dispose() { Disposed = true; }
    }

    internal class TestReadingMsg : AutonomousReadingMsg
    {
        public TestReadingMsg(uint nodeID, byte input, uint value, DateTime received) : base(nodeID)
        {
            Input = input;
            Value = value;
            Received = received;
        }
    }

    internal class TestStartLogMsg : StartLogMsg
    {
        public TestStartLogMsg(uint nodeID, ushort readings) : base(nodeID)
        {
            // Sets the base class's numReadings field, which NodeStateMonitorTests sees as the
            // announced total.
            numReadings = readings;
        }
    }

    internal class TestLogHeaderMsg : LogHeaderMsg
    {
        public TestLogHeaderMsg(uint nodeID, uint timer) : base(nodeID)
        {
            Timer = timer;
        }
    }

    internal class TestLogReadingMsg : LogReadingoMsg
    {
        public TestLogReadingMsg(uint nodeID, byte input, uint offset, uint value) : base(nodeID)
        {
            Input = input;
            // Offset counts back from the newest reading in steps of the log header's timer, as
            // NodeStateMonitorTests checks.
            Offset = offset;
            Value = value;
        }
    }

    internal class TestEndLogMsg : EndLogMsg
    {
        public TestEndLogMsg(uint nodeID) : base(nodeID) { }
    }

    internal class TestEnterDiagnosticsMsg : EnterDiagnosticsMsg
    {
        public TestEnterDiagnosticsMsg(uint nodeID) : base(nodeID) { }
    }

    internal class TestRTCChangedMsg : RTCChangedMsg
    {
        public TestRTCChangedMsg(uint nodeID, TimeSpan timer) : base(nodeID)
        {
            Timer = timer;
        }
    }
}

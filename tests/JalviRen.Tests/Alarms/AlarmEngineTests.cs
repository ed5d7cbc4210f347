using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using JalviRen.Tests.Actions;
using JalviRen.Tests.Data;
using JalviRen.Tests.Engine;
using Xunit;

namespace JalviRen.Tests.Alarms
{
    /// <summary>
    /// Alarms on the readings that the running engine stores, and the actions of their targets,
    /// sent to the SMTP server (aiosmtpd), the SNPP stand-in and the relay board stand-in.
    /// </summary>
    [Collection("Engine data path")]
    public class AlarmEngineTests
    {
        private readonly EngineFixture m_engine;
        /// <summary>
        /// Starts an hour in the past and gains ten seconds with every Read, so each reading
        /// carries a later, distinct time.
        /// </summary>
        private DateTime m_when = DateTime.UtcNow.AddHours(-1);

        public AlarmEngineTests(EngineFixture engine)
        {
            m_engine = engine;
        }

        [Fact]
        public void ReadingsOverTheAlarmOpenAnEventThatRunsTheTargetsActionsAndAReadingUnderItClosesIt()
        {
            int smtpPort = FreePort();
            // Next(999) gives 0 to 998, so the ports run from COM9000 to COM9998.
            string port = "COM" + (9000 + new Random().Next(999));
            string pages = Path.GetTempFileName();
            using (StandIn smtp = new StandIn("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:" + smtpPort))
            using (StandIn snpp = new StandIn("python3", "-u \"" + Path.Combine(StandIn.Root, "stubs", "SnppServer", "snppserver.py") + "\" 0 \"" + pages + "\""))
            using (StandIn board = new StandIn("python3", "-u \"" + Path.Combine(StandIn.Root, "stubs", "RelayBoard", "relayboard.py") + "\" " + Path.GetFullPath(port)))
            {
                string snppReady = snpp.WaitFor(l => l.StartsWith("ready "), 10000);
                Assert.NotNull(board.WaitFor(l => l.StartsWith("ready "), 10000));
                MonitoringEngineTests.WaitFor(() => Listening(smtpPort), "the SMTP server");
                AppSettings.SMTPServer = new Uri("smtp://127.0.0.1:" + smtpPort);
                AppSettings.EmailFromAddress = "jalviren@example.com";
                // The program starts this at launch; the e-mail and pager actions run through it.
                CALLEMEX.JalviRen.Engine.OnlineTaskManager.Init();

                // "Hot": on over 30 for two readings in a row, off under 28 at the next reading.
                int sensor = Sensor(71, 20);
                // The negative durations -2 and -1 stand for the "two readings in a row" and "next
                // reading" of the comment above.
                int link = LinkAlarm(sensor, "Hot", AlarmOperatorEnum.GreaterThan, 30, -2, AlarmOperatorEnum.LessThan, 28, -1);
                int target = Insert("INSERT INTO Target (Name, TriggerOnAll, ClearOnAll) VALUES ('Ops', 0, 0)", "Target");
                TestDatabase.Execute("INSERT INTO SensorAlarmTarget VALUES (" + link + ", " + target + ")");
                AddAction(target, "Email", "<EmailSettings><Subject>$(AlarmName) $(State) at $(Reading)</Subject><TargetEmail>ops@example.com</TargetEmail></EmailSettings>");
                AddAction(target, "Pager", "<PagerSettings><SNPPServer>snpp://" + snppReady.Substring(6) + "</SNPPServer><PagerNumber>5551234567</PagerNumber>"
                    + "<Subject>$(AlarmName) $(State)</Subject><Message>$(SensorName) reads $(Reading)</Message></PagerSettings>");
                AddAction(target, "Relay", "<RelayActionSettings><OnInput>B</OnInput><OffInput>A</OffInput><Output>2</Output><PortName>" + port + "</PortName></RelayActionSettings>");

                // 31 is over 30, but it is only the first of the two readings needed, so no event
                // exists yet.
                Read(71, 31);
                Assert.Equal(0, TestDatabase.Count("SELECT COUNT(*) FROM Event WHERE SensorAlarmID = " + link));
                Read(71, 32);
                MonitoringEngineTests.WaitFor(() => TestDatabase.Count("SELECT COUNT(*) FROM Event WHERE OffDate IS NULL AND SensorAlarmID = " + link) == 1, "the event to open");

                // The subject template "$(AlarmName) $(State) at $(Reading)" expands to this text
                // for reading 32.
                Assert.NotNull(smtp.WaitFor(l => l == "Subject: Hot triggered at 32", 10000));
                // OnInput B with Output 2 switches output 2 to B when the event opens.
                Assert.NotNull(board.WaitFor(l => l.StartsWith("W: outputs 1=A 2=B"), 10000));
                // The sensor registered by its first reading is named "New Sensor", so the pager
                // message reads "New Sensor reads 32".
                MonitoringEngineTests.WaitFor(() => File.ReadAllText(pages).Contains("Message: New Sensor reads 32"), "the page");
                Assert.Contains("To: 5551234567\nSubject: Hot triggered\n", File.ReadAllText(pages));

                // 27 is under 28 and the off rule needs only one reading, so this reading closes
                // the event.
                Read(71, 27);
                MonitoringEngineTests.WaitFor(() => TestDatabase.Count("SELECT COUNT(*) FROM Event WHERE OffDate IS NOT NULL AND SensorAlarmID = " + link) == 1, "the event to close");
                Assert.NotNull(smtp.WaitFor(l => l == "Subject: Hot cleared at 27", 10000));
                // OffInput A puts output 2 back to A when the event clears.
                Assert.NotNull(board.WaitFor(l => l.StartsWith("2: outputs 1=A 2=A"), 10000));
            }
            File.Delete(pages);
        }

        [Fact]
        public void ClearEventClosesAnOpenEventByHandOnce()
        {
            int sensor = Sensor(72, 40);
            // Threshold 0 with a duration of one reading means the next reading, 41, opens the
            // event at once. The first reading, 40, was stored before the alarm was linked.
            int link = LinkAlarm(sensor, "Any", AlarmOperatorEnum.GreaterThan, 0, -1, AlarmOperatorEnum.LessThan, 0, -1);
            Read(72, 41);
            MonitoringEngineTests.WaitFor(() => TestDatabase.Count("SELECT COUNT(*) FROM Event WHERE SensorAlarmID = " + link) == 1, "the event to open");
            // Count returns the query's single value, here the event's ID.
            int eventID = TestDatabase.Count("SELECT ID FROM Event WHERE SensorAlarmID = " + link);

            // A manual clear sets OffDate and ManualClear = 1. A second call on the same event
            // throws.
            CALLEMEX.JalviRen.Engine.EventHandler.ClearEvent(eventID, false);

            Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM Event WHERE OffDate IS NOT NULL AND ManualClear = 1 AND ID = " + eventID));
            InvalidOperationException again = Assert.Throws<InvalidOperationException>(() => CALLEMEX.JalviRen.Engine.EventHandler.ClearEvent(eventID, false));
            Assert.Equal("Event is already cleared", again.Message);
        }

        /// <summary>
        /// Stores a first reading from the node's input 0, which registers its sensor; returns the sensor's ID.
        /// </summary>
        private int Sensor(uint phyID, uint value)
        {
            Read(phyID, value);
            // Waits until exactly one reading is stored for this node, the one that created its
            // sensor.
            MonitoringEngineTests.WaitFor(() => EngineFixture.Readings((int)phyID) == 1, "the first reading");
            return TestDatabase.Count("SELECT Sensor.ID FROM Sensor JOIN Node ON Sensor.NodeID = Node.ID WHERE Node.PhyID = " + phyID);
        }

        private void Read(uint phyID, uint value)
        {
            // Counts the stored readings, pushes one, then waits for the count to grow by one.
            // Each Read therefore returns only once its reading is stored, which keeps the
            // readings in order.
            int stored = EngineFixture.Readings((int)phyID);
            m_when = m_when.AddSeconds(10);
            m_engine.Plugin.Streams[0].Push(new TestReadingMsg(phyID, 0, value, m_when));
            MonitoringEngineTests.WaitFor(() => EngineFixture.Readings((int)phyID) == stored + 1, "the reading");
        }

        /// <summary>
        /// Saves an alarm as the alarm form does, tells the engine, and links it to the sensor; returns the link's ID.
        /// </summary>
        private static int LinkAlarm(int sensor, string name, AlarmOperatorEnum onOp, double on, int onSeconds, AlarmOperatorEnum offOp, double off, int offSeconds)
        {
            int alarm = Insert(string.Format("INSERT INTO Alarm (AlarmName, OnValue, OffValue, WarningLevel, UseRawData, OnSeconds, OffSeconds, OnOperator, OffOperator, Created, Modified) "
                + "VALUES ('{0}', {1}, {2}, 3, 1, {3}, {4}, {5}, {6}, '2024-01-01', '2024-01-01')", name, on, off, onSeconds, offSeconds, (int)onOp, (int)offOp), "Alarm");
            // Raises AlarmUpdated with the alarm loaded from a data context so the engine learns
            // of it before the SensorAlarm link is inserted.
            using (JalvirenDataContext db = Database.CreateDataContext())
                CALLEMEX.JalviRen.DB.Alarm.InvokeAlarmUpdated(db.Alarm.Single(a => a.AlarmID == alarm));
            return Insert("INSERT INTO SensorAlarm (SensorID, AlarmID) VALUES (" + sensor + ", " + alarm + ")", "SensorAlarm");
        }

        private static void AddAction(int target, string action, string settings)
        {
            // Looks up the Action row by name; Count returns its ID.
            int id = TestDatabase.Count("SELECT ID FROM Action WHERE Name = '" + action + "'");
            TestDatabase.Execute("INSERT INTO TargetAction (TargetID, ActionID, Settings) VALUES (" + target + ", " + id + ", '" + settings + "')");
        }

        private static int Insert(string sql, string table)
        {
            TestDatabase.Execute(sql);
            // The Alarm table's key is AlarmID and the others use ID. MAX returns the row just
            // inserted as long as nothing else inserts into that table in between.
            return TestDatabase.Count("SELECT MAX(" + (table == "Alarm" ? "AlarmID" : "ID") + ") FROM " + table);
        }

        internal static int FreePort()
        {
            // Binding to port 0 lets the system choose a free port, which is released at once for
            // the caller to hand to a server.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static bool Listening(int port)
        {
            try
            {
                // A refused connection throws SocketException, which means nothing is listening
                // yet.
                using (new TcpClient("127.0.0.1", port))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}

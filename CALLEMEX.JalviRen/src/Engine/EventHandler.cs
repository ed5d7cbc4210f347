/*
 * Receives device messages from the monitoring engine, queues them, and handles them one at a time
 * on a background pump thread that routes each message by type to a registered handler. The
 * handlers write readings, nodes, sensors, timers and versions to the SQL Server CE database,
 * creating unknown nodes and sensors when they are first seen. They also update node state, check
 * alarm rules against a shared cache, and raise events for subscribers. Start must run first: it
 * registers the routes, builds the alarm cache, subscribes to incoming IO and starts the pump.
 * Stop unsubscribes, ends the pump and drops any queued messages.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using Monitor = System.Threading.Monitor;
using CALLEMEX.Analytics;
using CALLEMEX.JalviRen.Actions;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.Monitors;
using CALLEMEX.JalviRen.Plugins;
using CALLEMEX.Common;
using CALLEMEX.Common.Util;
using CALLEMEX.IO;
using CALLEMEX.IO.LegacyMessages;
using ZedGraph;

namespace CALLEMEX.JalviRen.Engine
{
    internal static class EventHandler
    {
        /// <summary>
        /// Queue entry pairing a message with the adapter it came from. A null msg is the
        /// end-of-stream marker that IO_Received queues when a stream closes.
        /// </summary>
        private class DeviceMsg {
            public CallemexIOStreamAdapter adapter;
            public CALLEMEXMsg msg;
            public DeviceMsg(CallemexIOStreamAdapter adapter, CALLEMEXMsg msg)
            {
                this.adapter = adapter;
                this.msg = msg;
            }
        }
        /// <summary>
        /// Native SQL CE error number that HandleReading treats as a duplicate-key insert. Such a
        /// reading goes to DuplicateSkipped subscribers instead of the error handler.
        /// </summary>
        private const int SSCE_M_KEYDUPLICATE = 25016;
        /// <summary>
        /// Set once by Start so that dispatch routes and alarm-cache subscriptions are registered
        /// only on the first start. A second Dictionary.Add for the same message type would throw.
        /// </summary>
        private static bool initialized = false;
        /// <summary>
        /// Read by the pump loop outside the lock, so it is volatile to make sure the pump sees the
        /// value Stop writes.
        /// </summary>
        private static volatile bool stop = false;
        private static Thread msgPumpThread;
        /// <summary>
        /// Maps a message type, either a class or an interface, to its dispatcher. Dispatch creates
        /// it lazily, and RouteMessage reads it.
        /// </summary>
        private static IDictionary<Type, IDispatcher> ioDispatcher = null;
        /// <summary>
        /// FIFO queue shared by the producer threads and the pump. It is also the monitor used for
        /// Wait and Pulse, and the lock that serialises Start, Stop and the requeue in
        /// HandleReading.
        /// </summary>
        private static LinkedList<DeviceMsg> inBuffer = new LinkedList<DeviceMsg>();
        /// <summary>
        /// Alarm wrappers keyed by AlarmID. Every access locks the dictionary itself, because the
        /// AlarmUpdated and AlarmDeleted callbacks can change it while checkAlarm reads it.
        /// </summary>
        public static Dictionary<int, Alarm> alarmCache;
        /// <summary>
        /// Prepared commands created lazily on first use and reused for every later call. Their
        /// parameter values are overwritten before each execution.
        /// </summary>
        private static SqlCeCommand cmdInsertReading;
        private static SqlCeCommand cmdGetID;
        private static SqlCeCommand cmdInsertSensor;
        private static SqlCeCommand cmdGetTimer;
        private static SqlCeCommand cmdGetLastReadingTime;
        /// <summary>
        /// Alarms or similar events are triggered.
        /// </summary>
        internal static event EventDelegate EventTriggered;
        /// <summary>
        /// A stored reading has arrived and been stored
        /// </summary>
        internal static event MessageHandler<SensorData> ReadingInserted;
        internal static event MessageHandler<LogReading> LogReadingReceived;
        internal static event MessageHandler<ISMTReading> DuplicateSkipped;
        internal static event Action<CALLEMEX.IO.ICallemexIOStream> EndOfStream;
        internal static event Action<string> Notification;

        /// <summary>
        /// Calls each ReadingInserted subscriber separately, so an exception from one subscriber is
        /// reported and the rest still get the reading.
        /// </summary>
        private static void OnReadingInserted(CallemexIOStreamAdapter adapter, CALLEMEX.JalviRen.DB.SensorData reading)
        {
            if (ReadingInserted != null)
            {
                foreach (MessageHandler<SensorData> r in ReadingInserted.GetInvocationList())
                {
                    try
                    {
                        r(adapter, reading);
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.Handle(ex, false);
                    }
                }
            }
        }
        /// <summary>
        /// Unlike the other event raisers, this one invokes the delegate directly, so an exception
        /// from a subscriber goes back to the calling handler.
        /// </summary>
        private static void OnNotification(string notificationMsg)
        {
            if (Notification != null)
            {
                Notification(notificationMsg);
            }
        }
        /// <summary>
        /// Looks up the sensor ID for a physical node ID and input within the active job. It
        /// returns null when no such sensor exists, and callers then create one.
        /// </summary>
        private static int? GetSensorID(uint phyId, byte input)
        {
            int? res = null;
            // The command is built and prepared once; later calls only rebind the three parameter
            // values.
            if (cmdGetID == null)
            {
                cmdGetID = Database.NewCommand("SELECT Sensor.ID FROM Sensor JOIN Node ON Node.ID = Sensor.NodeID WHERE Node.PhyID = @phyId AND Node.JobID = @jobId AND Sensor.Input = @input");
                cmdGetID.Parameters.Add("@phyId", System.Data.SqlDbType.Int);
                cmdGetID.Parameters.Add("@jobId", System.Data.SqlDbType.Int);
                cmdGetID.Parameters.Add("@input", System.Data.SqlDbType.TinyInt);
                cmdGetID.Prepare();
            }

            cmdGetID.Parameters["@phyId"].Value = phyId;
            cmdGetID.Parameters["@jobId"].Value = AppSettings.ActiveJobID;
            cmdGetID.Parameters["@input"].Value = input;

            var val = cmdGetID.ExecuteScalar();

            // ExecuteScalar gives null when no row matches and DBNull for a null column, so only
            // an actual int result produces an ID.
            if (val is int)
            {
                res = (int)val;
            }

            return res;
        }

        /// <summary>
        /// Can be called again after Stop: the one-time setup is skipped, but the IO subscription
        /// and a new pump thread are set up each time.
        /// </summary>
        public static void Start()
        {
            lock (inBuffer)
            {
                // Each Dispatch call keys a route by the generic type. Routes for interfaces such
                // as ISMTReading are matched only after RouteMessage fails to find a class route.
                if (!initialized)
                {
                    // Generate a cache of alarm commands to spped up checking of them. 
                    alarmCache = new Dictionary<int, Alarm>();

                    // Set up message dispatch routes
                    Dispatch<ISMTReading>(HandleReading);
                    Dispatch<LogHeaderMsg>(HandleLogHeader);
                    Dispatch<LogReadingoMsg>(HandleLogReading);
                    Dispatch<GetVersionMsg>(HandleGetVersion);
                    Dispatch<CALLEMEXErrorMsg>(HandleError);
                    Dispatch<CALLEMEXTimeoutMsg>(HandleTimeout);

                    // handle diagnostics messages
                    Dispatch<EnterDiagnosticsMsg>(HandleEnterDiagnostics);
                    Dispatch<ExitDiagnosticsMsg>(HandleExitDiagnostics);

                    Dispatch<StartLogMsg>(HandleStartLog);
                    Dispatch<EndLogMsg>(HandleEndLog);
                    Dispatch<ErrSendLogMsg>(HandleErrSendLog);

                    Dispatch<TimerChangedMsg>(HandleTimerChanged);

                    Dispatch<MultiReadingMsg>(HandleMultiReadingMsg);
                    Dispatch<RTCChangedMsg>(HandleRTCChangedMsg);
                    // add new dispatcher here

                    GenerateAlarmCache();
                    JalviRen.DB.Alarm.AlarmUpdated += UpdateAlarmCache;
                    JalviRen.DB.Alarm.AlarmDeleted += RemoveAlarmCache;

                    initialized = true;
                }

                // connect to io messages
                MonitoringEngine.IODemux += IO_Received;

                // Reset before the new thread starts so a pump created after Stop does not exit at
                // once.
                stop = false;
                msgPumpThread = new Thread(MsgPump);
                msgPumpThread.Name = "EventHandlerMsgPump";
                msgPumpThread.IsBackground = true;
                msgPumpThread.Start();
            }
        }

        /// <summary>
        /// Called by the monitoring engine for every incoming message. A null message means the
        /// stream has ended.
        /// </summary>
        private static void IO_Received(CallemexIOStreamAdapter adapter, CALLEMEXMsg msg)
        {
            Process(adapter, msg);
            // The null marker is queued before the adapter is disconnected, so the pump can still
            // raise EndOfStream for it in order behind any earlier messages.
            if (msg == null)
            {
                MonitoringEngine.Disconnect(adapter);
                adapter.Dispose();
            }
        }

        /// <summary>
        /// Enqueues at the tail and wakes the pump. It may be called from any thread.
        /// </summary>
        public static void Process(CallemexIOStreamAdapter adapter, CALLEMEXMsg msg)            
        {
            lock (inBuffer)
            {
                inBuffer.AddLast(new DeviceMsg(adapter, msg));
                Monitor.Pulse(inBuffer);
            }
        }

        /// <summary>
        /// Adds the whole batch under one lock, so the messages stay contiguous and in order, then
        /// pulses once.
        /// </summary>
        public static void Process(CallemexIOStreamAdapter adapter, IEnumerable<CALLEMEXMsg> msgs)
        {
            lock (inBuffer)
            {
                foreach (CALLEMEXMsg msg in msgs)
                    inBuffer.AddLast(new DeviceMsg(adapter, msg));
                Monitor.Pulse(inBuffer);
            }
        }

        /// <summary>
        /// Runs until stop is set. Each pass takes one message off the head under the lock and
        /// handles it outside the lock, so producers are not blocked while database work runs.
        /// </summary>
        private static void MsgPump()
        {
            while (!stop)
            {
                DeviceMsg devMsg = null;

                lock (inBuffer)
                {
                    // Wait can return with the queue still empty when Stop pulses, so the count is
                    // checked again below and devMsg stays null in that case.
                    if (inBuffer.Count == 0)
                        Monitor.Wait(inBuffer);
                    if (inBuffer.Count > 0)
                    {
                        devMsg = inBuffer.First.Value;
                        inBuffer.RemoveFirst();
                    }
                }

                if (devMsg != null)
                {
                    // Routing errors are reported and swallowed so one bad message does not end
                    // the pump thread.
                    if (devMsg.msg != null)
                    {
                        try
                        {
                            RouteMessage(devMsg);
                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.Handle(ex, false);
                        }
                        // After a routed message, the sending node is linked to the plugin device
                        // that owns the stream, using the message's Recipient as the node's
                        // physical ID.
                        if (devMsg.adapter != null && devMsg.adapter.Stream != null && devMsg.adapter.Stream.Name != null)
                        {
                            try
                            {
                                int devId = PluginLibrary.LookupID(devMsg.adapter.Stream);
                                NodeStateMonitor.SetNodeDevice((int)devMsg.msg.Recipient, devId);
                            }
                            catch (Exception ex)
                            {
                                ErrorHandler.Handle(ex, false);
                            }
                        }
                    }
                    else if (EndOfStream != null && devMsg.adapter != null && devMsg.adapter.Stream != null)
                    {
                        // End-of-stream subscribers are invoked one by one with their own error
                        // handling, like OnReadingInserted.
                        foreach(Action<ICallemexIOStream> a in EndOfStream.GetInvocationList()) {
                            try
                            {
                                a(devMsg.adapter.Stream);   
                            }
                            catch (Exception ex)
                            {
                                ErrorHandler.Handle(ex, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the cache from every Alarm row in the database. It reuses UpdateAlarmCache, so
        /// each row becomes a new wrapper once the cache has been cleared.
        /// </summary>
        private static void GenerateAlarmCache()
        {
            lock(alarmCache)
            {
                // Clearing only drops the dictionary entries and does not call Dispose on the old
                // wrappers, unlike RemoveAlarmCache.
                ClearAlarmCache();

                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    foreach (JalviRen.DB.Alarm alarm in db.Alarm)
                    {
                        UpdateAlarmCache(alarm);
                    }
                }
            }

        }

        /// <summary>
        /// Handler for Alarm.AlarmUpdated and the loader for GenerateAlarmCache. A known AlarmID
        /// has its existing wrapper updated in place; an unknown one gets a new wrapper.
        /// </summary>
        private static void UpdateAlarmCache(JalviRen.DB.Alarm alarm)
        {
            lock (alarmCache)
            {
                Alarm storedAlarm = null;

                if (alarmCache.TryGetValue(alarm.AlarmID, out storedAlarm))
                    storedAlarm.Update(alarm);
                else
                {
                    storedAlarm = new Alarm(alarm);
                    alarmCache.Add(alarm.AlarmID, storedAlarm);
                }
            }
        }

        private static void ClearAlarmCache()
        {
            lock (alarmCache)
                alarmCache.Clear();
        }
        /// <summary>
        /// Handler for Alarm.AlarmDeleted. The wrapper is disposed before it leaves the cache, and
        /// an AlarmID that is not cached is ignored.
        /// </summary>
        private static void RemoveAlarmCache(JalviRen.DB.Alarm alarm)
        {
            lock (alarmCache)
            {
                Alarm storedAlarm = null;

                if (alarmCache.TryGetValue(alarm.AlarmID, out storedAlarm))
                {
                    storedAlarm.Dispose();
                    alarmCache.Remove(alarm.AlarmID);
                }
            }
        }

        /// <summary>
        /// Registers a handler for message type T by wrapping it in a Dispatcher of T. Registering
        /// the same T twice throws, because Dictionary.Add rejects duplicate keys.
        /// </summary>
        private static void Dispatch<T>(MessageHandler<T> handler)
        {
            if (ioDispatcher == null)
                ioDispatcher = new Dictionary<Type, IDispatcher>();
            ioDispatcher.Add(typeof(T), new Dispatcher<T>((MessageHandler<T>)handler));
        }

        /// <summary>
        /// Assumes Start has run, since it uses msgPumpThread.
        /// </summary>
        public static void Stop()
        {
            // Unsubscribing first stops new IO from being queued while the pump winds down.
            MonitoringEngine.IODemux -= IO_Received;            
            lock (inBuffer)
            {
                stop = true;
                // The pulse wakes a pump blocked in Wait so it can see stop and leave its loop.
                Monitor.Pulse(inBuffer);
            }
            // Gives the pump up to 4000 ms to finish its current message before aborting it.
            if (!msgPumpThread.Join(4000))
            {
                msgPumpThread.Abort();
                msgPumpThread.Join();
            }
            // Messages still queued, including end-of-stream markers, are discarded rather than
            // processed.
            inBuffer.Clear();
        }

        /// <summary>
        /// Notifies only when the node is not already in Diagnostics, so repeated enter messages
        /// produce a single notification.
        /// </summary>
        private static void HandleEnterDiagnostics(CallemexIOStreamAdapter adapter, EnterDiagnosticsMsg message) {
            if (NodeStateMonitor.GetNodeState((int)message.Recipient) != NodeState.Diagnostics) {
                string msg = String.Format("Node {0} has entered diagnostics mode", message.Recipient);
                Trace.TraceInformation(msg);
                NodeStateMonitor.SetNodeState((int)message.Recipient, NodeState.Diagnostics);
                OnNotification(msg);
            }
        }

        /// <summary>
        /// Unlike the enter handler, this always sets Normal and notifies, even if the node was not
        /// in Diagnostics.
        /// </summary>
        private static void HandleExitDiagnostics(CallemexIOStreamAdapter adapter, ExitDiagnosticsMsg message) {
            string msg = String.Format("Node {0} has exited diagnostics mode", message.Recipient);
            Trace.TraceInformation(msg);
            NodeStateMonitor.SetNodeState((int)message.Recipient, NodeState.Normal);
            OnNotification(msg);
        }

        /// <summary>
        /// Records the node's TxLog state and the number of log readings it announced, so
        /// NodeStateMonitor can track transfer progress.
        /// </summary>
        private static void HandleStartLog(CallemexIOStreamAdapter dev, StartLogMsg message) {
            string msg = String.Format("Node {0} has started transmitting its log ({1} messages)", message.Recipient, message.NumReadings);
            Trace.TraceInformation(msg);
            NodeStateMonitor.SetNodeState((int)message.Recipient, NodeState.TxLog);
            NodeStateMonitor.SetTotalLogReadings((int)message.Recipient, (int)message.NumReadings);
            OnNotification(msg);
        }

        /// <summary>
        /// Both the normal end and the failure of a log transfer return the node to Normal; only
        /// the notification text differs.
        /// </summary>
        private static void HandleEndLog(CallemexIOStreamAdapter dev, EndLogMsg message) {
            string msg = String.Format("Node {0} has finished transmitting its log", message.Recipient);
            Trace.TraceInformation(msg);
            NodeStateMonitor.SetNodeState((int)message.Recipient, NodeState.Normal);
            OnNotification(msg);
        }

        private static void HandleErrSendLog(CallemexIOStreamAdapter dev, ErrSendLogMsg message) {
            string msg = String.Format("Node {0} has failed transmitting its log", message.Recipient);
            Trace.TraceInformation(msg);
            NodeStateMonitor.SetNodeState((int)message.Recipient, NodeState.Normal);
            OnNotification(msg);
        }

        /// <summary>
        /// The timer is stored in milliseconds here, as HandleRTCChangedMsg stores it.
        /// </summary>
        private static void HandleTimerChanged(CallemexIOStreamAdapter dev, TimerChangedMsg message) {
            // Only rows for the active job are updated, so the same PhyID in other jobs keeps its
            // timer. An unknown node updates no rows and still produces the notification.
            using (SqlCeCommand cmd = Database.NewCommand("UPDATE Node SET Timer = @timer WHERE PhyID = @phyID AND JobID = @jobID")) {
                cmd.Parameters.AddWithValue("@timer", (long)message.NewTimer.TotalMilliseconds);
                cmd.Parameters.AddWithValue("@phyID", (int)message.Recipient);
                cmd.Parameters.AddWithValue("@jobID", AppSettings.ActiveJobID);
                cmd.ExecuteNonQuery();
            }
            // NewTimer is a TimeSpan, so the notification shows its default hh:mm:ss style string.
            string msg = String.Format("Node {0} has changed its timer to {1}", message.Recipient, message.NewTimer);
            Trace.TraceInformation(msg);
            OnNotification(msg);
        }

        /// <summary>
        /// Makes sure the active job has a Node row for the sender and stores the timer from the
        /// log header. HandleLogReading later reads that timer to date each log reading.
        /// </summary>
        public static void HandleLogHeader(CallemexIOStreamAdapter dev, LogHeaderMsg message) {
            int numRows = 0;
            object nodeID = null;
            using (SqlCeCommand cmd = Database.NewCommand("SELECT ID FROM Node WHERE PhyID = @phyId AND JobID = @jobId")) {
                cmd.Parameters.AddWithValue("@phyId", message.Recipient);
                cmd.Parameters.AddWithValue("@jobId", AppSettings.ActiveJobID);
                nodeID = cmd.ExecuteScalar();
            }

            // A missing node is inserted under the fixed name 'Autonomous Node'. If the insert
            // reports any row count other than one, an exception is thrown.
            if (nodeID == null || nodeID is DBNull) {
                using (SqlCeCommand cmd = Database.NewCommand("INSERT INTO Node (PhyID,   JobID,  Name,               Timer) \r\n                      VALUES           (@phyId, @jobId, 'Autonomous Node',  @timer)")) {
                    cmd.Parameters.AddWithValue("@phyId", message.Recipient);
                    cmd.Parameters.AddWithValue("@jobId", AppSettings.ActiveJobID);
                    cmd.Parameters.AddWithValue("@timer", message.Timer);
                    numRows = cmd.ExecuteNonQuery();
                }

                if (numRows != 1) {
                    throw new Exception("Unable to add Node : " + message.Recipient + " to the database");
                }
            }
            else {
                // An existing node only has its timer replaced. The row count is stored but not
                // checked.
                using (SqlCeCommand cmd = Database.NewCommand("UPDATE Node SET Timer = @timer WHERE ID = @nodeID")) {
                    cmd.Parameters.AddWithValue("@nodeID", nodeID);
                    cmd.Parameters.AddWithValue("@timer", message.Timer);
                    numRows = cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Turns one stored log entry into a LogReading whose time is worked back from the sensor's
        /// latest stored reading, then raises LogReadingReceived. It stores nothing in SensorData.
        /// </summary>
        public static void HandleLogReading(CallemexIOStreamAdapter adapter, LogReadingoMsg message) {
            long timer = 0;
            DateTime lastReadingTime = DateTime.Now;

            // Creates the sensor with node type 0 when it is unknown, so naming and typing follow
            // the nodeTypeID rules in CreateDetectedSensor for that value.
            int? senId = GetSensorID(message.Recipient, message.Input);
            if (!senId.HasValue) {
                senId = CreateDetectedSensor(adapter, message.Recipient, message.Input, 0);
            }            

            // A null Timer column gives a timer of 0. With a timer of 0, every log entry gets the
            // same time as the last reading.
            if (cmdGetTimer == null) {
                cmdGetTimer = Database.NewCommand("SELECT Timer FROM Node WHERE PhyID = @nodeId AND JobID = @jobId");
                cmdGetTimer.Parameters.Add("@nodeId", System.Data.SqlDbType.Int);
                cmdGetTimer.Parameters.Add("@jobId", System.Data.SqlDbType.Int);
                cmdGetTimer.Prepare();
            }

            cmdGetTimer.Parameters["@nodeId"].Value = message.Recipient;
            cmdGetTimer.Parameters["@jobId"].Value = AppSettings.ActiveJobID;
            object resultRaw = cmdGetTimer.ExecuteScalar();

            if (resultRaw == DBNull.Value) {
                timer = 0;
            }
            else {
                timer = (long)resultRaw;
            }
           
            if (cmdGetLastReadingTime == null) {
                cmdGetLastReadingTime = Database.NewCommand("SELECT MAX(Date) FROM SensorData WHERE Sensor = @sensorId");
                cmdGetLastReadingTime.Parameters.Add("@sensorId", System.Data.SqlDbType.Int);
                cmdGetLastReadingTime.Prepare();
            }

            cmdGetLastReadingTime.Parameters["@sensorId"].Value = senId.Value;
            object lastReadingTimeRaw = cmdGetLastReadingTime.ExecuteScalar();
            // If the sensor has no stored readings yet, there is no time to anchor to, so nothing
            // is raised.
            if (lastReadingTimeRaw != null && !(lastReadingTimeRaw is DBNull)) {
                lastReadingTime = (DateTime)lastReadingTimeRaw;
                
                LogReading log = new LogReading(message.Recipient);
                log.Input = message.Input;
                // The entry's time is the offset multiplied by the timer in ms, taken back from
                // the last reading. For example, a timer of 60000 and an Offset of 3 give 180000
                // ms, so a last reading at 12:00 yields 11:57.
                log.Received = lastReadingTime.Subtract(TimeSpan.FromMilliseconds(timer * message.Offset));
                log.Value = message.Value;

                if (LogReadingReceived != null) {
                    LogReadingReceived(adapter, log);                
                }
            }
        }

        /// <summary>
        /// Stores one live reading, applies conversion and alarm checks, updates node state, and
        /// notifies the monitors and subscribers. It can be called directly for each part of a
        /// multi-reading message.
        /// </summary>
        public static void HandleReading(CallemexIOStreamAdapter adapter, ISMTReading message) {
            try {
                // Unknown sensors are created on the fly using the node type in the message, so
                // the first reading from a new input defines that input's name and type.
                int? sensor = GetSensorID(message.Recipient, message.Input);
                if (!sensor.HasValue) {
                    sensor = CreateDetectedSensor(adapter, message.Recipient, message.Input, message.NodeTypeID);
                }

                // Alarm checks return deferred EventInfo factories. They are invoked only after
                // SubmitChanges, so they read latestEvent.ID once the event changes have been
                // written.
                List<Func<EventInfo>> checkAlarmCallbacks = null;
                using (JalvirenDataContext db = Database.CreateDataContext()) {
                    SensorData reading = new SensorData();
                    reading.SensorSensor = db.Sensor.Single(s => s.ID == sensor.Value);
                    reading.Date = message.ReadingDate;
                    reading.Value = message.Value;

                    db.SensorData.InsertOnSubmit(reading);
                    // Conversion runs before the alarm check because an alarm may compare the
                    // Converted value instead of the raw Value.
                    Converter.Convert(reading);
                    // Alarm checks run before SubmitChanges so that opened or closed events are
                    // saved in the same submit as the reading.
                    if (AppSettings.CheckAlarms) {
                        checkAlarmCallbacks = checkAlarms(reading, db);
                    }

                    db.SubmitChanges();

                    // A reading on input 255 from a node marked Diagnostics counts as leaving
                    // diagnostics, the same change HandleExitDiagnostics makes.
                    if (message.Input == 255 && NodeStateMonitor.GetNodeState((int)message.Recipient) == NodeState.Diagnostics) {
                        string msg = String.Format("Node {0} has exited diagnostics", message.Recipient);
                        Trace.TraceInformation(msg);
                        NodeStateMonitor.SetNodeState((int)message.Recipient, NodeState.Normal);
                        OnNotification(msg);
                    }

                    // Notify subscribers of a new reading (e.g. Logviewer)
                    try {
                        OnReadingInserted(adapter, reading);
                    }
                    catch (Exception ex) {
                        ErrorHandler.Handle(ex, false);
                    }

                    // Add reading to alarm system and monitoring systems
                    try {
                        uint warninglevel = 0;
                        uint alarmLevel = 0;

                        // Counts this sensor's alarms whose latest event has no OffDate, which
                        // includes any event just opened above. For example, alarms with events
                        // open, closed and open give an alarmLevel of 2.
                        foreach (var alarm in reading.SensorSensor.SensorAlarm) {
                            var latestEvent = alarm.Event.OrderByDescending(ev => ev.OnDate).FirstOrDefault();

                            if (latestEvent != null && !latestEvent.OffDate.HasValue) {
                                alarmLevel++;
                            }
                        }

                        // MonitorManager only gets 0 or 1: any number of open alarms maps to
                        // warning level 1.
                        if (alarmLevel > 0) {
                            warninglevel = 1;
                        }
                        else {
                            warninglevel = 0;
                        }

                        // Errors from the monitors are reported here so that alarm events below
                        // are still fired.
                        MonitorManager.Process(reading, warninglevel);
                    }
                    catch (Exception ex) {
                        ErrorHandler.Handle(ex, false);
                    }
                    // Each factory builds its EventInfo now and FireEvent delivers it to every
                    // EventTriggered subscriber.
                    if (checkAlarmCallbacks != null) {
                        foreach (Func<EventInfo> callback in checkAlarmCallbacks) {
                            FireEvent(callback());
                        }
                    }
                }
            }
            catch (SqlCeLockTimeoutException ex) {
                ErrorHandler.Handle(ex, false);
                // The failed message is put at the head of the queue, not the tail, so it is
                // retried next, before newer messages.
                lock (inBuffer) {
                    // If we are having database lock timeout's we should try and requeue this reading
                    inBuffer.AddFirst(new DeviceMsg(adapter, (CALLEMEXMsg)message));
                    Monitor.Pulse(inBuffer);
                }
            }
            catch (SqlCeException ex) {
                // A duplicate-key error means the reading was already stored. Subscribers are told
                // it was skipped, and no error is reported.
                if (ex.NativeError != SSCE_M_KEYDUPLICATE) {
                    ErrorHandler.Handle(ex, false);
                }
                else {
                    if (DuplicateSkipped != null) {
                        foreach (MessageHandler<ISMTReading> h in DuplicateSkipped.GetInvocationList()) {
                            try {
                                h(adapter, message);
                            }
                            catch (Exception handlerEx) {
                                ErrorHandler.Handle(handlerEx, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each contained reading goes through HandleReading on its own, so a duplicate or lock
        /// timeout affects only that reading.
        /// </summary>
        private static void HandleMultiReadingMsg(CallemexIOStreamAdapter adapter, MultiReadingMsg msg) {

            foreach (var ioMsg in msg.GetReadings()) {
                HandleReading(adapter, ioMsg);
            }
        }

        /// <summary>
        /// Saves the new timer in milliseconds for the node in the active job. An unknown node
        /// changes nothing, but the notification is still sent.
        /// </summary>
        private static void HandleRTCChangedMsg(CallemexIOStreamAdapter adapter, RTCChangedMsg msg) {
            using (JalvirenDataContext db = Database.CreateDataContext()) {
                // As in HandleTimerChanged, the timer is saved in milliseconds.
                JalviRen.DB.Node node = db.Node.SingleOrDefault(n => n.JobID == AppSettings.ActiveJobID && n.PhyID == (int)msg.Recipient);
                if (node != null) {
                    node.Timer = (long)msg.Timer.TotalMilliseconds;
                }
                db.SubmitChanges();
            }
            // The clock value from the message is shown converted to local time.
            string notification = String.Format("Node {0} has changed its timer to {1} and clock to {2}", msg.Recipient, msg.Timer.UserFriendlyString(), msg.Time.ToLocalTime());
            Trace.TraceInformation(notification);
            OnNotification(notification);
        }

        /// <summary>
        /// Delivers one event to each EventTriggered subscriber in turn. A failing subscriber is
        /// reported and the others still run.
        /// </summary>
        private static void FireEvent(EventInfo eventInfo) {
            foreach (EventDelegate handler in EventTriggered.GetInvocationList()) {
                try {
                    handler(eventInfo);
                }
                catch (Exception ex) {
                    ErrorHandler.Handle(ex, false);
                }
            }
        }

        /// <summary>
        /// Manually clears an open alarm event by the current UTC time and raises an off event
        /// built from the alarm's off settings.
        /// </summary>
        internal static void ClearEvent(int eventID, bool fireTargets) {
            using (JalvirenDataContext db = Database.CreateDataContext()) {
                Event e = db.Event.SingleOrDefault(ev => ev.ID == eventID);
                // An unknown ID and an event that is already cleared are both rejected before
                // anything is written.
                if (e == null) {
                    throw new ArgumentOutOfRangeException("eventID", "No event found with corresponding ID");
                }
                if (e.OffDate.HasValue) {
                    throw new InvalidOperationException("Event is already cleared");
                }

                // ManualClear marks the event as cleared by a user rather than by checkAlarms
                // closing it on a reading.
                e.OffDate = DateTime.UtcNow;
                // manually cleared on an alarm event that also triggers another event, Should that event be cleared automatically?
                e.ManualClear = true;

                // No Converter for off/ manually cleared events
                db.SubmitChanges();

                // Passed false as the on flag, with the alarm's OffValue, OffSeconds and OffOp, so
                // subscribers see it as the alarm going off.
                FireEvent(new EventInfo(eventID, e.SensorAlarm.SensorID, e.SensorAlarm.Sensor.NodeID,
                    e.SensorAlarm.Sensor.Node.PhyID, e.SensorAlarm.Sensor.Node.Name,
                    e.SensorAlarm.Sensor.Input, e.SensorAlarm.Sensor.Name,
                    e.OffDate.Value, false, e.SensorAlarm.Alarm.OffValue, TimeSpan.FromSeconds(e.SensorAlarm.Alarm.OffSeconds),
                    e.SensorAlarm.AlarmID, e.SensorAlarm.Alarm.AlarmName, e.SensorAlarm.Alarm.WarningLevel, e.SensorAlarm.Alarm.OffOp.ToString(), 0, true, fireTargets));
            }
        }

        /// <summary>
        /// Finds or creates the node for phyId in the active job, then inserts a sensor for the
        /// input and returns the new sensor ID after raising Sensor.InvokeSensorCreated.
        /// </summary>
        private static int CreateDetectedSensor(CallemexIOStreamAdapter adapter, uint phyId, byte input, byte nodeTypeID) {
            int rows = 0;
            int? id = null;
            object nodeID = null;
            int realNodeID = 0;
            int? temperatureID = -1;
            DateTime now = DateTime.UtcNow;

            ICallemexNameProvider nameProvider = null;
            ICallemexSensorTypeProvider typeProvider = null;

            // Optional capabilities come from the stream itself. A stream may supply names, sensor
            // types, both or neither.
            if (adapter != null) {
                if (adapter.Stream is ICallemexNameProvider) {
                    nameProvider = (ICallemexNameProvider)adapter.Stream;
                }
                if (adapter.Stream is ICallemexSensorTypeProvider) {
                    typeProvider = (ICallemexSensorTypeProvider)adapter.Stream;
                }
            }

            // Get nodeID for specified wireless node
            using (SqlCeCommand cmd = Database.NewCommand("SELECT ID FROM Node WHERE PhyID = @phyId AND JobID = @jobId")) {
                cmd.Parameters.AddWithValue("@phyId", phyId);
                cmd.Parameters.AddWithValue("@jobId", AppSettings.ActiveJobID);
                nodeID = cmd.ExecuteScalar();

                // if no node, insert a new one
                if (nodeID == null || nodeID == DBNull.Value) {
                    // Insert Node
                    using (SqlCeCommand cmd2 = Database.NewCommand("INSERT INTO Node (JobID, PhyID, Name, Hidden, Created, Modified) VALUES (@jobId, @phyId, @name, 0, @created, @modified)")) {
                        // Default node name: 'New Node' for the AutonomousNode type and 'New
                        // CALLEMEX-A2' for any other type, unless the name provider returns a
                        // non-empty name.
                        string nodeName = "New Node";
                        if (nodeTypeID != (byte)CALLEMEXLegacyDeviceType.AutonomousNode) {
                            nodeName = "New CALLEMEX-A2";
                        }
                        if (nameProvider != null) {
                            string realNodeName = nameProvider.GetNodeName(phyId);
                            if (!string.IsNullOrEmpty(realNodeName)) {
                                nodeName = realNodeName;
                            }
                        }

                        cmd2.Parameters.AddWithValue("@jobId", AppSettings.ActiveJobID);
                        cmd2.Parameters.AddWithValue("@phyId", phyId);
                        cmd2.Parameters.AddWithValue("@name", nodeName);
                        cmd2.Parameters.AddWithValue("@created", now);
                        cmd2.Parameters.AddWithValue("@modified", now);
                        rows = cmd2.ExecuteNonQuery();
                    }
                    // Anything other than exactly one inserted row aborts the creation with an
                    // exception.
                    if (rows != 1) {
                        throw new Exception("Unable to add Node : " + phyId + " to the database");
                    }

                    // The same SELECT command is run again to read back the ID of the row just
                    // inserted.
                    nodeID = cmd.ExecuteScalar(); // get the newly inserted auto-generated node ID
                }
            }

            realNodeID = (int)nodeID;

            // When NodeClipboard supplies a default sensor for this node and input, that sensor is
            // used, and none of the naming and typing below runs.
            if (NodeClipboard.InsertDefaultSensor(realNodeID, input)) {
                id = GetSensorID(phyId, input);
                JalviRen.DB.Sensor.InvokeSensorCreated(id.Value);
                return id.Value;
            }

            // The insert command is prepared once and reused. New sensors get fixed defaults for
            // state, polling, wood type, offset and the custom columns.
            if (cmdInsertSensor == null) {
                cmdInsertSensor = Database.NewCommand("INSERT INTO Sensor (NodeID,   Name,   State, PollingFreq, Input, TempSensorID, Created,    Modified,   SensorType, WoodTypeID, [Offset], Custom1,    Custom2,    Custom3) VALUES (@nodeID,  @name,  1,     0,           @input, @tsid, @created,   @modified,  @type,      -1,         0,      0,          0,          0)");
                cmdInsertSensor.Parameters.Add("@nodeId", System.Data.SqlDbType.Int);
                cmdInsertSensor.Parameters.Add("@name", System.Data.SqlDbType.NVarChar);
                cmdInsertSensor.Parameters.Add("@input", System.Data.SqlDbType.TinyInt);
                cmdInsertSensor.Parameters.Add("@created", System.Data.SqlDbType.DateTime);
                cmdInsertSensor.Parameters.Add("@modified", System.Data.SqlDbType.DateTime);
                cmdInsertSensor.Parameters.Add("@type", System.Data.SqlDbType.TinyInt);
                cmdInsertSensor.Parameters.Add("@tsid", System.Data.SqlDbType.Int);
                cmdInsertSensor.Prepare();
            }

            // Names are chosen in order: a default by node type, then the name provider, then the
            // built-in table below. The table runs only when there is no type provider, and it
            // overwrites a provider name for the inputs it covers.
            string sensorName = "New Sensor";

            if (nodeTypeID != (byte)CALLEMEXLegacyDeviceType.AutonomousNode) {
                sensorName = "New CALLEMEX-A2 Sensor";
            }
            SensorTypeEnum sensorType = SensorTypeEnum.Unspecified;
            if (nameProvider != null) {
                // There's a node name provider (TEMP)
                string realSensorName = nameProvider.GetSensorName(phyId, input);
                if (!String.IsNullOrEmpty(realSensorName)) {
                    sensorName = realSensorName;
                }
            }

            // A type provider replaces the built-in table entirely, and its type is used only when
            // it reports the input as known. Otherwise the type stays Unspecified.
            if (typeProvider != null) {
                // There's a sensor type provider (TEMP)
                bool known = false;
                SensorTypeEnum type = typeProvider.GetSensorType(phyId, input, out known);
                if (known) {
                    sensorType = type;
                }
            }
            else {
                // The built-in table applies only to non-autonomous node types and chooses by
                // nodeTypeID and input. Inputs 4 to 6 and 255 are handled the same way for every
                // such type.
                if (nodeTypeID != (byte)CALLEMEXLegacyDeviceType.AutonomousNode) {
                    // Hardcoded hardware version instance info, this should probably move out to hardware specific plugins. (TEMP)
                    if (nodeTypeID == (byte)CALLEMEXLegacyDeviceType.JalviRenWireless) {
                        if(input <= 3) sensorType = SensorTypeEnum.Unspecified;
                        if (input <= 2) sensorName = "New Resistance Sensor";
                        if (input == 3) sensorName = "New Voltage Sensor";
                    }
                    else if (nodeTypeID == (byte)CALLEMEXLegacyDeviceType.CALLEMEXAsset) {
                        // Moisture and RH inputs are linked to a companion temperature input: 1 to
                        // 0, 3 to 2 and, below, 5 to 4. If that companion sensor does not exist
                        // yet, GetSensorID gives null and no link is stored.
                        if (input == 0) {
                            sensorType = SensorTypeEnum.Temperature;
                            sensorName = "Internal Temperature";
                        }
                        if (input == 1) {
                            sensorType = SensorTypeEnum.Moisture;
                            sensorName = "Internal Moisture Probe";
                            temperatureID = GetSensorID(phyId, 0);
                        }
                        if (input == 2) {
                            sensorType = SensorTypeEnum.AmbientTemperature;
                            sensorName = "External RH Temperature";
                        }
                        if (input == 3) {
                            sensorType = SensorTypeEnum.RelativeHumidity;
                            sensorName = "External RH";
                            temperatureID = GetSensorID(phyId, 2);
                        }
                    }
                    else if (nodeTypeID == (byte)CALLEMEXLegacyDeviceType.CALLEMEX2) {
                        if (input == 0) {
                            sensorType = SensorTypeEnum.Temperature;
                            sensorName = "External PMM Temperature";
                        }
                        if (input == 1) {
                            sensorType = SensorTypeEnum.Moisture;
                            sensorName = "External PMM";
                            temperatureID = GetSensorID(phyId, 0);
                        }
                        if (input == 2) {
                            sensorType = SensorTypeEnum.AmbientTemperature;
                            sensorName = "External RH Temperature";
                        }
                        if (input == 3) {
                            sensorType = SensorTypeEnum.RelativeHumidity;
                            sensorName = "External RH";
                            temperatureID = GetSensorID(phyId, 2);
                        }

                    }
                    if (input == 4) {
                        sensorType = SensorTypeEnum.Temperature;
                        sensorName = "Internal Temperature";
                    }
                    if (input == 5) {
                        sensorType = SensorTypeEnum.InternalRelativeHumidity;
                        sensorName = "Internal RH";
                        temperatureID = GetSensorID(phyId, 4);
                    }
                    if (input == 6) {
                        sensorType = SensorTypeEnum.Battery;
                        sensorName = "Battery";
                    }
                    // Input 255 is the status channel. It gets a name but keeps the type chosen
                    // earlier.
                    if (input == 255) {
                        sensorName = "Status";
                    }
                }
            }
            cmdInsertSensor.Parameters["@name"].Value = sensorName;
            cmdInsertSensor.Parameters["@nodeId"].Value = realNodeID;
            cmdInsertSensor.Parameters["@input"].Value = input;
            cmdInsertSensor.Parameters["@created"].Value = now;
            cmdInsertSensor.Parameters["@modified"].Value = now;
            cmdInsertSensor.Parameters["@type"].Value = (byte)sensorType;

            // temperatureID starts at -1, so both -1 (never set) and null (companion not found)
            // store NULL in TempSensorID.
            if (temperatureID == null || temperatureID == -1) {
                cmdInsertSensor.Parameters["@tsid"].Value = DBNull.Value;
            }
            else {
                cmdInsertSensor.Parameters["@tsid"].Value = temperatureID;
            }

            // After a single-row insert, the ID is read back by phyId and input through
            // GetSensorID, not from the insert.
            rows = cmdInsertSensor.ExecuteNonQuery();
            if (rows == 1) {
                id = GetSensorID(phyId, input);
                JalviRen.DB.Sensor.InvokeSensorCreated(id.Value);
                return id.Value;
            }
            else {
                throw new Exception("Unable to add Sensor to node: " + nodeID + " in the database");
            }
        }


        /// <summary>
        /// Stores the firmware, hardware and bootloader versions for the node in the active job
        /// inside a transaction.
        /// </summary>
        private static void HandleGetVersion(CallemexIOStreamAdapter adapter, GetVersionMsg message) {
            using (SqlCeTransaction tGetVersion = Database.Connection.BeginTransaction()) {
                using (SqlCeCommand cmd = Database.Connection.CreateCommand()) {
                    cmd.Transaction = tGetVersion;
                    cmd.CommandText = @"UPDATE Node 
                                   SET    [FirmwareVersion] = @firmwareVersion,
                                          [HardwareVersion] = @hardwareVersion,
                                          [BootloaderVersion] = @bootloaderVersion
                                   WHERE  [PhyID] = @phyId AND [JobID] = @jobId";
                    cmd.Parameters.AddWithValue("@firmwareVersion", message.FirmwareVersion);
                    cmd.Parameters.AddWithValue("@hardwareVersion", message.HardwareVersion);
                    cmd.Parameters.AddWithValue("@bootloaderVersion", message.BootloaderVersion);
                    cmd.Parameters.AddWithValue("@phyId", message.Recipient);
                    cmd.Parameters.AddWithValue("@jobId", AppSettings.ActiveJobID);

                    // The update commits only when exactly one node row matched. No match or an
                    // exception rolls back, and the exception is swallowed.
                    try {
                        if (cmd.ExecuteNonQuery() == 1)
                            tGetVersion.Commit();
                        else
                            tGetVersion.Rollback();
                    }
                    catch (Exception) {
                        tGetVersion.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// Error and timeout messages are only written to an attached debugger's log; no state
        /// changes.
        /// </summary>
        private static void HandleError(CallemexIOStreamAdapter adapter, CALLEMEXErrorMsg error) {
            Debugger.Log(0, "ERR", String.Format("EventHandler.HandleError: Handling error code: {0} from node: {1}", error.Error, error.Recipient));
        }

        private static void HandleTimeout(CallemexIOStreamAdapter adapter, CALLEMEXTimeoutMsg timeout) {
            Debugger.Log(0, "ERR", String.Format("EventHandler.HandleTimeout: Handle timeout from node: {0}", timeout.Recipient));
        }

        /// <summary>
        /// Picks the handler registered for the closest class in the message's inheritance chain,
        /// stopping at CALLEMEXMsg. If none is found, it falls back to the first matching
        /// interface, which is how ISMTReading messages reach HandleReading. Unmatched messages are
        /// dropped silently.
        /// </summary>
        private static void RouteMessage(DeviceMsg devMsg) {
            // Walks up from the concrete message type. For example, a message whose class has no
            // route but whose base class does is handled by the base class's handler.
            Type t = devMsg.msg.GetType();
            IDispatcher d = null;
            // The walk stops at CALLEMEXMsg without looking it up, so a route registered for
            // CALLEMEXMsg itself is never found by this loop.
            while (!t.Equals(typeof(CALLEMEXMsg)) && !ioDispatcher.TryGetValue(t, out d)) {
                t = t.BaseType;
            }
            // Interfaces are tried only when no class route was found. The first matching
            // interface in GetInterfaces order wins.
            if (d == null) {
                foreach (var i in devMsg.msg.GetType().GetInterfaces()) {
                    if (ioDispatcher.TryGetValue(i, out d)) {
                        break;
                    }
                }
            }
            if (d != null) {
                d.Invoke(devMsg.adapter, devMsg.msg);
            }
        }

        /// <summary>
        /// For each alarm on the reading's sensor, decides whether the reading switches it on or
        /// off. Any change is made to the tracked Event entities, and a factory is returned that
        /// builds the matching EventInfo later.
        /// </summary>
        private static List<Func<EventInfo>> checkAlarms(SensorData reading, JalvirenDataContext db) {

            List<Func<EventInfo>> events = new List<Func<EventInfo>>();

            var sensor = reading.SensorSensor;
            foreach (SensorAlarm sensorAlarm in sensor.SensorAlarm) {
                var latestEvent = sensorAlarm.Event.OrderByDescending(ev => ev.OnDate).FirstOrDefault();
                // state is true when the alarm is currently on, meaning its newest event by OnDate
                // has no OffDate.
                bool state = latestEvent != null && latestEvent.OffDate == null;

                if (latestEvent != null) {
                    // Readings no newer than the last change are ignored. For example, with an
                    // event on at 10:00 and off at 10:05, readings at 10:00 and 10:03 are skipped,
                    // and one at 10:06 is checked with state false.
                    if (!(reading.Date > latestEvent.OnDate)) continue; // Don't check alarm state on old readings
                    if (latestEvent.OffDate != null) {
                        if (!(reading.Date > (DateTime)latestEvent.OffDate)) continue; // Still inside the "low" state, don't send alarm notifications
                    }
                }


                // checkAlarm is asked whether the current state flips: from on to off when state
                // is true, or from off to on when it is false.
                if (checkAlarm(state, sensorAlarm.AlarmID, reading)) {

                    var alarm = sensorAlarm.Alarm; //get reference to alarm as we are going to change event
                    
                    // An open event is closed at the reading's time. Otherwise a new event starts
                    // at that time and is added to the alarm's events, which are submitted with
                    // the reading.
                    if (state) {
                        latestEvent.OffDate = reading.Date;
                    }
                    else {
                        latestEvent = new Event();
                        latestEvent.OnDate = reading.Date;
                        sensorAlarm.Event.Add(latestEvent);
                    }

                    // The captured state is the state before the change, so !state is the new on
                    // flag. The off or on value, seconds and operator are picked to match, and the
                    // value reported is the raw Value when UseRawData is non-zero, otherwise
                    // Converted.
                    Func<EventInfo> f = () => { return new EventInfo(latestEvent.ID, sensor.ID, sensor.NodeID, sensor.Node.PhyID, sensor.Node.Name, 
                        sensor.Input, sensor.Name, reading.Date, !state, state ? alarm.OffValue : alarm.OnValue, TimeSpan.FromSeconds(state ? alarm.OffSeconds : alarm.OnSeconds), 
                        (int)alarm.AlarmID, alarm.AlarmName, alarm.WarningLevel, state ? alarm.AlarmOperator.SqlOperator : alarm.OnOperatorAlarmOperator.SqlOperator, ((alarm.UseRawData != 0) ? reading.Value : reading.Converted) ,false, true); };

                    events.Add(f);                    
                }
            }
            return events;
        }

        /// <summary>
        /// Looks up the cached wrapper and lets it judge the reading. An alarm missing from the
        /// cache is traced and treated as not triggered.
        /// </summary>
        private static bool checkAlarm(bool on, int alarmId, SensorData reading) {
            bool triggered = false;
            lock (alarmCache) {
                Alarm alarm = null;
                if (alarmCache.TryGetValue(alarmId, out alarm)) {
                    triggered = alarm.CheckAlarm(on, reading);
                }
                else {
                    Trace.WriteLine("Could not find alarm command in chkAlarmCmdCache");
                }
            }
            return triggered;
        }
    }
}

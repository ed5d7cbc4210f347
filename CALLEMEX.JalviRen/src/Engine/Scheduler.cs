using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Plugins;

namespace CALLEMEX.JalviRen.Engine
{
    /// <summary>
    /// The polling settings of one connected bus device (an ICallemexSchedulableIOStream): how
    /// many of its nodes may be polled at once. MonitoringEngine creates it when the device
    /// connects, from the device's stored PollingMax, and drops it when the device disconnects.
    /// While it runs it polls each sensor of the active job that has polling on, once per its
    /// PollingFreq, with at most MaxPending nodes awaiting a reply; the replies are readings that
    /// take the engine's usual path.
    /// </summary>
    internal class Scheduler
    {
        #region Fields

        /// <summary>
        /// How often the sensors that are due are looked for.
        /// </summary>
        private static readonly TimeSpan TICK = TimeSpan.FromSeconds(1);

        private CallemexIOStreamAdapter m_adapter;
        private int m_maxPending;
        private int m_deviceID;
        private Timer m_timer;
        private readonly object m_pollLock = new object();
        /// <summary>
        /// The poll awaiting its reply, by node.
        /// </summary>
        private readonly Dictionary<uint, GetReadingMsg> m_pending = new Dictionary<uint, GetReadingMsg>();
        /// <summary>
        /// When each sensor, by its ID, was last polled.
        /// </summary>
        private readonly Dictionary<int, DateTime> m_lastPolled = new Dictionary<int, DateTime>();

        #endregion

        public Scheduler(CallemexIOStreamAdapter adapter, int maxPending)
        {
            m_adapter = adapter;
            m_maxPending = maxPending;
            m_deviceID = adapter.Stream.LookupID();
            m_adapter.Received += Adapter_Received;
            m_timer = new Timer(Poll, null, TICK, TICK);
        }

        #region Properties

        /// <summary>
        /// The adapter of the device this scheduler polls.
        /// </summary>
        public CallemexIOStreamAdapter Adapter
        {
            get { return m_adapter; }
        }

        /// <summary>
        /// The greatest number of the device's nodes that may have a poll outstanding at once.
        /// </summary>
        public int MaxPending
        {
            get { return m_maxPending; }
            set { m_maxPending = value; }
        }

        #endregion

        /// <summary>
        /// Stops polling; a reply still on its way is stored like any other reading.
        /// </summary>
        public void Stop()
        {
            m_adapter.Received -= Adapter_Received;
            m_timer.Dispose();
        }

        /// <summary>
        /// A poll's reply, its timeout or its error frees its node for the next poll.
        /// </summary>
        private void Adapter_Received(CallemexIOStreamAdapter adapter, CALLEMEXMsg msg)
        {
            CALLEMEXMsg answered = msg;
            if (msg is CALLEMEXTimeoutMsg)
                answered = ((CALLEMEXTimeoutMsg)msg).Message;
            else if (msg is CALLEMEXErrorMsg)
                answered = ((CALLEMEXErrorMsg)msg).Message;

            GetReadingMsg poll;
            lock (m_pending)
            {
                if (answered != null && m_pending.TryGetValue(answered.Recipient, out poll) && poll == answered)
                    m_pending.Remove(answered.Recipient);
            }
        }

        /// <summary>
        /// Sends a poll for each sensor that is due, as long as fewer than MaxPending nodes await
        /// a reply, one poll a node at a time. A node last heard through another device is left to
        /// that device.
        /// </summary>
        private void Poll(object state)
        {
            if (!System.Threading.Monitor.TryEnter(m_pollLock))
                return;
            try
            {
                // A bus that may have no node awaiting a reply is not polled, nor its sensors read.
                if (m_maxPending <= 0)
                    return;
                int jobID = AppSettings.ActiveJobID;
                DateTime now = DateTime.UtcNow;
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;
                    var sensors = (from s in db.Sensor
                                   join n in db.Node on s.NodeID equals n.ID
                                   where n.JobID == jobID && s.State == (byte)PollingState.Polling
                                   select new { s.ID, n.PhyID, s.Input, s.PollingFreq }).ToList();

                    // The sensor polled longest ago goes first, so a small MaxPending reaches
                    // every node in turn.
                    foreach (var sensor in sensors.OrderBy(s => m_lastPolled.ContainsKey(s.ID) ? m_lastPolled[s.ID] : DateTime.MinValue))
                    {
                        int? device = NodeStateMonitor.GetNodeDevice(sensor.PhyID);
                        DateTime last;
                        if ((device.HasValue && device.Value != m_deviceID) ||
                            (m_lastPolled.TryGetValue(sensor.ID, out last) && now - last < TimeSpan.FromMilliseconds(sensor.PollingFreq)))
                            continue;

                        uint node = (uint)sensor.PhyID;
                        GetReadingMsg poll;
                        lock (m_pending)
                        {
                            if (m_pending.ContainsKey(node) || m_pending.Count >= m_maxPending)
                                continue;
                            poll = ((ICallemexSchedulableIOStream)m_adapter.Stream).CreateGetReadingMsg(node, sensor.Input);
                            m_pending.Add(node, poll);
                        }
                        m_lastPolled[sensor.ID] = now;
                        m_adapter.Stream.Send(poll);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, false);
            }
            finally
            {
                System.Threading.Monitor.Exit(m_pollLock);
            }
        }
    }
}

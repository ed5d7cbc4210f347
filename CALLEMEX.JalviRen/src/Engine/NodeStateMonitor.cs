using System;
using System.Collections.Generic;
using System.Threading;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.Engine
{
    /// <summary>
    /// Keeps the state of each node (by PhyID) as its messages report it, the device it was last
    /// heard on, and the progress of a log transfer: how many of the announced log readings have
    /// arrived and how many of them were already stored. A node never heard of is Normal.
    /// </summary>
    internal static class NodeStateMonitor
    {
        #region Constants

        /// <summary>
        /// A node in TxLog that sends no log reading for this long is reported by NodeTimeout.
        /// </summary>
        private static readonly TimeSpan LOG_TIMEOUT = TimeSpan.FromSeconds(60);

        #endregion

        #region Fields

        private static Dictionary<int, NodeStatus> s_nodes = new Dictionary<int, NodeStatus>();
        /// <summary>
        /// When each node in TxLog was last heard from; a node is dropped from it once timed out.
        /// </summary>
        private static Dictionary<int, DateTime> s_lastLogActivity = new Dictionary<int, DateTime>();
        private static Timer s_timeoutTimer;

        #endregion

        #region Events

        /// <summary>
        /// Raised on every SetNodeState, on the thread that set it.
        /// </summary>
        internal static event NodeStateChangedEventHandler NodeStateChanged;
        /// <summary>
        /// Raised for each log reading, or duplicate, counted while a node is in TxLog.
        /// </summary>
        internal static event NodeLogProgressEventHandler NodeLogProgress;
        /// <summary>
        /// Raised once when a node in TxLog has sent no log reading for LOG_TIMEOUT; it stays in
        /// TxLog.
        /// </summary>
        internal static event NodeTimeoutEventHandler NodeTimeout;

        #endregion

        #region Start and Stop

        /// <summary>
        /// Starts counting the log readings and duplicates that the event handler reports.
        /// </summary>
        internal static void Start()
        {
            EventHandler.LogReadingReceived += EventHandler_LogReadingReceived;
            EventHandler.DuplicateSkipped += EventHandler_DuplicateSkipped;
            TimeSpan period = TimeSpan.FromTicks(LOG_TIMEOUT.Ticks / 4);
            s_timeoutTimer = new Timer(CheckTimeouts, null, period, period);
        }

        internal static void Stop()
        {
            EventHandler.LogReadingReceived -= EventHandler_LogReadingReceived;
            EventHandler.DuplicateSkipped -= EventHandler_DuplicateSkipped;
            if (s_timeoutTimer != null)
            {
                s_timeoutTimer.Dispose();
                s_timeoutTimer = null;
            }
        }

        #endregion

        #region Node status

        /// <summary>
        /// Returns the node's entry, creating a Normal one; call with s_nodes locked.
        /// </summary>
        private static NodeStatus GetStatus(int phyID)
        {
            NodeStatus status;
            if (!s_nodes.TryGetValue(phyID, out status))
            {
                status = new NodeStatus(NodeState.Normal, 0, 0, null);
                s_nodes.Add(phyID, status);
            }
            return status;
        }

        internal static NodeState GetNodeState(int phyID)
        {
            lock (s_nodes)
            {
                NodeStatus status;
                return s_nodes.TryGetValue(phyID, out status) ? status.State : NodeState.Normal;
            }
        }

        internal static void SetNodeState(int phyID, NodeState state)
        {
            lock (s_nodes)
            {
                GetStatus(phyID).State = state;
                if (state == NodeState.TxLog)
                    s_lastLogActivity[phyID] = DateTime.UtcNow;
                else
                    s_lastLogActivity.Remove(phyID);
            }

            NodeStateChangedEventHandler handler = NodeStateChanged;
            if (handler != null)
                handler(phyID, state);
        }

        /// <summary>
        /// Announces a new log transfer of the given size; its counts start again from zero.
        /// </summary>
        internal static void SetTotalLogReadings(int phyID, int total)
        {
            lock (s_nodes)
            {
                NodeStatus status = GetStatus(phyID);
                status.TotalLogReadings = total;
                status.TransmittedReadings = 0;
                status.DuplicateReadings = 0;
            }
        }

        /// <summary>
        /// Records the device (its PluginLibrary ID) that the node's last message came through.
        /// </summary>
        internal static void SetNodeDevice(int phyID, int deviceID)
        {
            lock (s_nodes)
            {
                GetStatus(phyID).DeviceID = deviceID;
            }
        }

        /// <summary>
        /// The device (its PluginLibrary ID) that the node's last message came through; null for a
        /// node not heard from.
        /// </summary>
        internal static int? GetNodeDevice(int phyID)
        {
            lock (s_nodes)
            {
                NodeStatus status;
                return s_nodes.TryGetValue(phyID, out status) ? status.DeviceID : null;
            }
        }

        /// <summary>
        /// The counts of the node's current or last log transfer; all 0 for a node never heard of.
        /// </summary>
        internal static void GetLogStatus(int phyID, out int received, out int total, out int duplicates)
        {
            lock (s_nodes)
            {
                NodeStatus status;
                if (!s_nodes.TryGetValue(phyID, out status))
                    status = new NodeStatus(NodeState.Normal, 0, 0, null);
                received = status.TransmittedReadings;
                total = status.TotalLogReadings;
                duplicates = status.DuplicateReadings;
            }
        }

        #endregion

        #region Log progress

        private static void EventHandler_LogReadingReceived(CallemexIOStreamAdapter adapter, LogReading reading)
        {
            CountLogReading((int)reading.Recipient, false);
        }

        /// <summary>
        /// Only log readings count as duplicates of a log transfer; others are left alone.
        /// </summary>
        private static void EventHandler_DuplicateSkipped(CallemexIOStreamAdapter adapter, ISMTReading reading)
        {
            if (reading is LogReading)
                CountLogReading((int)reading.Recipient, true);
        }

        /// <summary>
        /// A reading arrives once, and a duplicate is the same reading found already stored, so a
        /// duplicate only adds to the duplicate count.
        /// </summary>
        private static void CountLogReading(int phyID, bool duplicate)
        {
            int transmitted, total, duplicates;
            lock (s_nodes)
            {
                NodeStatus status;
                if (!s_nodes.TryGetValue(phyID, out status) || status.State != NodeState.TxLog)
                    return;

                if (duplicate)
                    status.DuplicateReadings++;
                else
                    status.TransmittedReadings++;
                s_lastLogActivity[phyID] = DateTime.UtcNow;

                transmitted = status.TransmittedReadings;
                total = status.TotalLogReadings;
                duplicates = status.DuplicateReadings;
            }

            NodeLogProgressEventHandler handler = NodeLogProgress;
            if (handler != null)
            {
                // A transfer of 0 announced readings shows as complete.
                int percentage = total > 0 ? Math.Min(100, (int)(100L * transmitted / total)) : 100;
                handler(phyID, percentage, transmitted, total, duplicates);
            }
        }

        private static void CheckTimeouts(object state)
        {
            List<int> timedOut = new List<int>();
            lock (s_nodes)
            {
                DateTime now = DateTime.UtcNow;
                foreach (KeyValuePair<int, DateTime> activity in s_lastLogActivity)
                {
                    if (now - activity.Value >= LOG_TIMEOUT)
                        timedOut.Add(activity.Key);
                }
                foreach (int phyID in timedOut)
                    s_lastLogActivity.Remove(phyID);
            }

            NodeTimeoutEventHandler handler = NodeTimeout;
            if (handler != null)
            {
                foreach (int phyID in timedOut)
                {
                    try
                    {
                        handler(phyID);
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.Handle(ex, false);
                    }
                }
            }
        }

        #endregion
    }
}

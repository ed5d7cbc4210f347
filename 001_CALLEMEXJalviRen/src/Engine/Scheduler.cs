using CALLEMEX.IO;

namespace CALLEMEX.JalviRen.Engine
{
    /// <summary>
    /// The polling settings of one connected bus device (an ICallemexSchedulableIOStream): how
    /// many of its nodes may be polled at once. MonitoringEngine creates it when the device
    /// connects, from the device's stored PollingMax, and drops it when the device disconnects.
    /// </summary>
    internal class Scheduler
    {
        private CallemexIOStreamAdapter m_adapter;
        private int m_maxPending;

        public Scheduler(CallemexIOStreamAdapter adapter, int maxPending)
        {
            m_adapter = adapter;
            m_maxPending = maxPending;
        }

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
    }
}

/*
 * A mutable record of one node's state and reading counters, with an optional device ID. Every
 * field can be read and replaced through its property.
 */
namespace CALLEMEX.JalviRen.Engine
{
    internal class NodeStatus
    {
        private NodeState state;
        private int totalLogReadings;
        private int transmittedReadings;
		private int duplicateReadings;
        /// <summary>
        /// Nullable: null when no device ID is known.
        /// </summary>
        private int? deviceID;

        public NodeStatus(NodeState state, int totalLogReadings, int transmittedReadings, int? deviceID)
        {
            this.state = state;
            this.totalLogReadings = totalLogReadings;
            this.transmittedReadings = transmittedReadings;
			// The constructor takes no duplicate count, so it always starts at zero and is set
			// later through DuplicateReadings.
			this.duplicateReadings = 0;
            this.deviceID = deviceID;
        }

        public NodeState State { get { return state; } set { state = value; } }
        public int TotalLogReadings { get { return totalLogReadings; } set { totalLogReadings = value; } }
        public int TransmittedReadings { get { return transmittedReadings; } set { transmittedReadings = value; } }
        public int DuplicateReadings { get { return duplicateReadings; } set { duplicateReadings = value; } }
        public int? DeviceID { get { return deviceID; } set { deviceID = value; }}
    }
}

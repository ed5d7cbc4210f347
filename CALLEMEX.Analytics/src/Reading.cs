/*
 * Holds one reading read-only. The internal constructor stores the unsigned raw value and the
 * double EngUnit value side by side as given, with no conversion between them, and the getters
 * only return them.
 */
using System;

namespace CALLEMEX.Analytics
{
    /// <summary>
    /// Represents a reading from a sensor attached to a node.
    /// </summary>
    public class Reading : IReading
    {
        /// <summary>
        /// DataID is a long, so it can hold values beyond the int range that SensorID uses.
        /// </summary>
        private long dataID;
        private int sensorID;
        private uint raw;
        private DateTime timestamp;
        private double engUnit;

        internal Reading(long dataID, int sensorID, uint raw, DateTime timestamp, double engUnit)
        {
            this.dataID = dataID;
            this.sensorID = sensorID;
            this.raw = raw;
            this.timestamp = timestamp;
            this.engUnit = engUnit;
        }

        public long DataID { get { return dataID; } }

        public int SensorID { get { return sensorID; } }

        public uint Raw { get { return raw; } }

        public DateTime Timestamp { get { return timestamp; } }

        public double EngUnit { get { return engUnit; } }
    }
}

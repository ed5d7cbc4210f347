using System;

namespace CALLEMEX.Analytics
{
    /// <summary>
    /// A reading as it is uploaded to the server: one CSV row of sensor ID, timestamp and raw value.
    /// </summary>
    public interface IReading
    {
        /// <summary>
        /// The server's (global) ID of the sensor that took the reading.
        /// </summary>
        int SensorID { get; }

        /// <summary>
        /// When the reading was taken.
        /// </summary>
        DateTime Timestamp { get; }

        /// <summary>
        /// The raw, unconverted value.
        /// </summary>
        uint Raw { get; }
    }
}

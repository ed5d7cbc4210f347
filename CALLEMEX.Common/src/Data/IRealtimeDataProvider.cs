using System;
using System.Collections.Generic;
using CALLEMEX.Common.UI.Controls;

namespace CALLEMEX.Common.Data
{
    /// <summary>
    /// Which neighbouring points <see cref="IRealtimeDataProvider.GetData"/> adds around a range.
    /// </summary>
    [Flags]
    public enum DataProviderFlags
    {
        /// <summary>Also the last point before the range.</summary>
        RangeStart = 1,
        /// <summary>Also the first point after the range.</summary>
        RangeEnd = 2
    }

    /// <summary>
    /// Handles one point that arrived while the program runs.
    /// </summary>
    public delegate void RealtimeDataHandler(KeyValuePair<DateTimeOffset, double> point);

    /// <summary>
    /// A source of time series data and bands for a <see cref="TimeGraph"/>, with live updates.
    /// </summary>
    public interface IRealtimeDataProvider
    {
        /// <summary>
        /// Raised when a band starts.
        /// </summary>
        event Action<TimeGraphBand> BandAdded;

        /// <summary>
        /// Raised when a band is removed.
        /// </summary>
        event Action<TimeGraphBand> BandDeleted;

        /// <summary>
        /// Raised for each new point.
        /// </summary>
        event RealtimeDataHandler RealtimeDataReceived;

        /// <summary>
        /// Returns the points in the range, in time order, with the neighbours that the flags ask for.
        /// </summary>
        List<KeyValuePair<DateTimeOffset, double>> GetData(TimeRange range, DataProviderFlags flags);

        /// <summary>
        /// Returns every band to show.
        /// </summary>
        List<TimeGraphBand> GetBands();
    }
}

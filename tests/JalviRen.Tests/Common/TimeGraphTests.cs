using System;
using System.Collections.Generic;
using CALLEMEX.Common.Data;
using CALLEMEX.Common.UI.Controls;
using Xunit;

namespace JalviRen.Tests.Common
{
    public class TimeGraphTests
    {
        /// <summary>
        /// A provider that records the ranges asked for and raises live points.
        /// </summary>
        private class Provider : IRealtimeDataProvider
        {
            public List<TimeRange> Ranges = new List<TimeRange>();
            public DataProviderFlags Flags;
            public int BandRequests;

            public event Action<TimeGraphBand> BandAdded;
            public event Action<TimeGraphBand> BandDeleted;
            public event RealtimeDataHandler RealtimeDataReceived;

            public List<KeyValuePair<DateTimeOffset, double>> GetData(TimeRange range, DataProviderFlags flags)
            {
                Ranges.Add(range);
                Flags = flags;
                return new List<KeyValuePair<DateTimeOffset, double>>();
            }

            public List<TimeGraphBand> GetBands()
            {
                BandRequests++;
                return new List<TimeGraphBand> { new TimeGraphBand(DateTimeOffset.Now, System.Drawing.Color.DarkRed) };
            }

            public void Receive(DateTimeOffset date)
            {
                RealtimeDataReceived(new KeyValuePair<DateTimeOffset, double>(date, 1.0));
            }
        }

        /// <summary>
        /// The main form's graph: a new provider is read for the window with the points on either
        /// side and for its bands, and a live point after the window moves it on by whole steps of
        /// AutoIncrement.
        /// </summary>
        [Fact]
        public void TimeGraph_ReadsTheWindowAndFollowsLivePoints()
        {
            DateTimeOffset start = new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero);
            Provider provider = new Provider();
            using (TimeGraph graph = new TimeGraph())
            {
                graph.AutoIncrement = 100;
                graph.ViewportWindow = new TimeRange(start, start.AddHours(1));
                graph.DataProvider = provider;

                Assert.Equal(start, provider.Ranges[0].Start);
                Assert.Equal(DataProviderFlags.RangeStart | DataProviderFlags.RangeEnd, provider.Flags);
                Assert.Equal(1, provider.BandRequests);

                provider.Receive(start.AddHours(1).AddMilliseconds(250));

                Assert.Equal(start.AddMilliseconds(300), graph.ViewportWindow.Start);
                Assert.Equal(start.AddHours(1).AddMilliseconds(300), graph.ViewportWindow.End);
            }
        }
    }
}

/*
 * Serves a time graph with one sensor's stored readings, its live readings and its event and alarm
 * bands. The constructor sets up three SQL commands and subscribes to static reading, event and
 * delete notifications. GetData runs those commands, GetBands rebuilds the bands from the data
 * context, and eventBands keys each open band by event ID so that later off and delete
 * notifications reach the same band object. UseRawValue chooses between the raw and converted
 * columns for both stored and live values, and Dispose undoes the subscriptions and releases the
 * commands.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Linq;
using CALLEMEX.JalviRen.Actions;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.Common.Data;
using CALLEMEX.Common.UI.Controls;
using CALLEMEX.IO;
using System.Data;
using EventHandler = CALLEMEX.JalviRen.Engine.EventHandler;

namespace CALLEMEX.JalviRen.Data
{
    /// <summary>
    /// Supplies readings, live values and alarm bands for one sensor to a time graph, using
    /// commands bound to the connection of the creating thread.
    /// </summary>
    public class DataProvider : IDisposable, IRealtimeDataProvider
    {
        /// <summary>
        /// Copied once from the sensor; it filters every query and every incoming notification.
        /// </summary>
        private int sensorId;
        private SqlCeCommand getPrevVal;
        private SqlCeCommand getNextVal;
        private SqlCeCommand getData;

        public event Action<TimeGraphBand> BandAdded;
        public event Action<TimeGraphBand> BandDeleted;
        public event RealtimeDataHandler RealtimeDataReceived;
        /// <summary>
        /// Maps event ID to the band already handed out. It is filled by GetBands and by
        /// on-notifications, and emptied entry by entry by delete notifications.
        /// </summary>
        private Dictionary<int, TimeGraphBand> eventBands;

        /// <summary>
        /// When true, readings come from the raw Value column; otherwise they come from the
        /// Converted column.
        /// </summary>
        private bool useRawValue;


        public DataProvider(Sensor sensor)
        {
            sensorId = sensor.ID;

            // The commands use the creating thread's connection, so GetData must run on that
            // thread.
            getPrevVal = Database.NewCommand(
                                     @"SELECT TOP (1) [Date], Value, Converted
                                          FROM SensorData
                                          WHERE Sensor = @sensorId AND [Date] < @minDate
                                          ORDER BY [Date] DESC");
            // The sensor parameter is fixed here, so each GetData call only overwrites the date
            // parameters.
            getPrevVal.Parameters.AddWithValue("@sensorId", sensorId);
            getPrevVal.Parameters.Add("@minDate", SqlDbType.DateTime);

            getNextVal = Database.NewCommand(
                                     @"SELECT TOP (1) [Date], Value, Converted
                                         FROM SensorData
                                          WHERE Sensor = @sensorId AND [Date] > @maxDate
                                          ORDER BY [Date]");
            getNextVal.Parameters.AddWithValue("@sensorId", sensorId);
            getNextVal.Parameters.Add("@maxDate", SqlDbType.DateTime);

            getData = Database.NewCommand(
                                      @"SELECT [Date], Value, Converted
                                          FROM SensorData
                                          WHERE Sensor = @sensorId AND [Date] > @minDate AND [Date] < @maxDate
                                          ORDER BY [Date]");
            getData.Parameters.AddWithValue("@sensorId", sensorId);
            getData.Parameters.Add("@minDate", SqlDbType.DateTime);
            getData.Parameters.Add("@maxDate", SqlDbType.DateTime);
            getData.Prepare();

            eventBands = new Dictionary<int, TimeGraphBand>();

            // Static events keep this object alive until Dispose unsubscribes it.
            EventHandler.ReadingInserted += new MessageHandler<SensorData>(EventHandler_ReadingInserted);
            EventHandler.EventTriggered += new EventDelegate(EventHandler_EventTriggered);

            CALLEMEX.JalviRen.DB.Event.EventDeleted += new Action<CALLEMEX.JalviRen.DB.Event>(Event_EventDeleted);
        }

        void Event_EventDeleted(CALLEMEX.JalviRen.DB.Event ev)
        {
            TimeGraphBand band;
            // IDs with no band are ignored. These include events for other sensors and bands
            // dropped by a GetBands rebuild.
            if (!eventBands.TryGetValue(ev.ID, out band))
                return;
            eventBands.Remove(ev.ID);
            // The entry is removed before BandDeleted is raised, so a handler already sees the map
            // without it.
            if (BandDeleted != null)
                BandDeleted(band);
        }

        void EventHandler_EventTriggered(EventInfo eventInfo)
        {
            // Only events for this provider's sensor are handled; all others fall through
            // silently.
            if (eventInfo.SensorID == sensorId)
                if (eventInfo.State == true)
                {
                    // The band starts at the event date and stays open until an off notification
                    // for the same event ID calls FixEnd.
                    TimeGraphBand band = new TimeGraphBand((DateTimeOffset)eventInfo.Date, Color.DarkRed);
                    // Add throws if the same event ID turns on twice.
                    eventBands.Add(eventInfo.EventID, band);
                    if (BandAdded != null) BandAdded(band);
                }
                else
                {
                    // An off event whose band was never added throws KeyNotFoundException, for
                    // example after GetBands cleared the map.
                    TimeGraphBand band = eventBands[eventInfo.EventID];
                    // The band is changed in place and neither BandAdded nor BandDeleted is
                    // raised. The change is carried only by the band object already handed out,
                    // and it stays in the map.
                    band.FixEnd((DateTimeOffset)eventInfo.Date);
                    // This matches GetBands, which gives the same label to stored events with
                    // ManualClear set.
                    if (eventInfo.ManuallyCleared)
                        band.Label = "[M]";
                }
        }

        void EventHandler_ReadingInserted(CallemexIOStreamAdapter adapter, SensorData data)
        {
            // Nothing is computed when there are no subscribers, and readings from other sensors
            // are dropped.
            if (RealtimeDataReceived != null && data.Sensor == sensorId)
            {
                double value = 0;
                if (useRawValue)
                    value = data.Value;
                else
                    value = data.Converted;
                // The offset comes from data.Date's Kind, so a local or unspecified date gets the
                // local offset, unlike GetData, which always uses a zero offset.
                RealtimeDataReceived(new KeyValuePair<DateTimeOffset, double>(new DateTimeOffset(data.Date), value));
            }
        }

        /// <summary>
        /// A change applies to the next GetData call and the next live reading; lists already
        /// returned keep their old values.
        /// </summary>
        public bool UseRawValue
        {
            get
            {
                return useRawValue;
            }
            set
            {
                useRawValue = value;
            }
        }

        /// <summary>
        /// Returns readings in ascending date order, with optional neighbours on each side. For a
        /// range of 10:00–11:00 with readings at 9:50, 10:00, 10:30, 11:00 and 11:05 and both flags
        /// set, the result is 9:50, 10:30 and 11:05. The readings at exactly 10:00 and 11:00 are
        /// left out because all three queries use strict comparisons.
        /// </summary>
        public List<KeyValuePair<DateTimeOffset, double>> GetData(TimeRange range, DataProviderFlags flags)
        {
            var list = new List<KeyValuePair<DateTimeOffset, double>>();

            // Adds the last reading before the range so that the line can start at the left edge.
            if ((flags & DataProviderFlags.RangeStart) == DataProviderFlags.RangeStart)
            {
                // UtcDateTime converts the range bound to UTC so that it compares with the stored
                // UTC dates.
                getPrevVal.Parameters["@minDate"].Value = range.Start.UtcDateTime;
                using (SqlCeDataReader reader = getPrevVal.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // Dates are stored in UTC and are wrapped with a zero offset.
                        DateTimeOffset date = new DateTimeOffset(reader.GetDateTime(0), TimeSpan.Zero);
                        // The raw Value column is read as Int64, while Converted is read as
                        // double.
                        double y = (useRawValue ? reader.GetInt64(1) : reader.GetDouble(2));
                        // This point is added first so the list stays in date order.
                        list.Add(new KeyValuePair<DateTimeOffset, double>(date, y));
                    }
                    reader.Close();
                }
            }
            // The same parameter objects are reused on every call, and only their values are
            // replaced.
            getData.Parameters["@minDate"].Value = range.Start.UtcDateTime;
            getData.Parameters["@maxDate"].Value = range.End.UtcDateTime;
            using (SqlCeDataReader reader = getData.ExecuteReader())
            {
                while (reader.Read())
                {
                    DateTimeOffset date = new DateTimeOffset(reader.GetDateTime(0), TimeSpan.Zero);
                    double y = (useRawValue ? reader.GetInt64(1) : reader.GetDouble(2));
                    list.Add(new KeyValuePair<DateTimeOffset, double>(date, y));
                }
                reader.Close();
            }
            // Adds the first reading after the range so that the line can reach the right edge.
            if ((flags & DataProviderFlags.RangeEnd) == DataProviderFlags.RangeEnd)
            {
                getNextVal.Parameters["@maxDate"].Value = range.End.UtcDateTime;
                using (SqlCeDataReader reader = getNextVal.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        DateTimeOffset date = new DateTimeOffset(reader.GetDateTime(0), TimeSpan.Zero);
                        double y = (useRawValue ? reader.GetInt64(1) : reader.GetDouble(2));
                        list.Add(new KeyValuePair<DateTimeOffset, double>(date, y));
                    }
                    reader.Close();
                }
            }
            // The list is empty when the range has no readings and no neighbour was requested or
            // found.
            return list;
        }

        /// <summary>
        /// Builds one window per SensorAlarm row of this sensor, taken from the linked alarm's
        /// seconds settings.
        /// </summary>
        private List<TimeSpan> GetAlarmWindows()
        {
            List<TimeSpan> windows = new List<TimeSpan>();
            using (JalvirenDataContext ctx = Database.CreateDataContext())
            {
                IQueryable<SensorAlarm> alarms = ctx.SensorAlarm.Where(sa => sa.SensorID == sensorId);
                foreach (SensorAlarm alarm in alarms)
                {
                    // Reads the state of the latest event by OnDate; with no events the alarm
                    // counts as off, and the OnSeconds window is used.
                    bool alarmOn = alarm.Event.OrderByDescending(e => e.OnDate).Select(e => !e.OffDate.HasValue).FirstOrDefault();
                    // For example, an alarm whose latest event has no OffDate is on, so with
                    // OffSeconds of 30 the window is 30 seconds long.
                    windows.Add(TimeSpan.FromSeconds(alarmOn ? alarm.Alarm.OffSeconds : alarm.Alarm.OnSeconds));
                }
            }
            return windows;
        }

        /// <summary>
        /// Returns the stored event bands in OnDate order, followed by the alarm-window bands.
        /// </summary>
        public List<TimeGraphBand> GetBands()
        {
            List<TimeGraphBand> bands = new List<TimeGraphBand>();
            // The map is rebuilt here, so older bands are no longer linked to live off or delete
            // events.
            eventBands.Clear();
            using (JalvirenDataContext ctx = Database.CreateDataContext())
            {
                foreach (CALLEMEX.JalviRen.DB.Event b in ctx.Event.Where(e => e.SensorAlarm.SensorID == sensorId).OrderBy(e => e.OnDate))
                {
                    TimeGraphBand band = null;
                    if (b.OffDate != null)
                        try
                        {
                            band = new TimeGraphBand(new TimeRange(new DateTimeOffset(b.OnDate, TimeSpan.Zero),
                                                     new DateTimeOffset(b.OffDate.Value, TimeSpan.Zero)),
                                                     Color.DarkRed);
                        }
                        catch (ArgumentException) { }
                    else
                        band = new TimeGraphBand(new DateTimeOffset(b.OnDate, TimeSpan.Zero), Color.DarkRed);
                    // A band is null here only when the TimeRange or band constructor threw
                    // ArgumentException for a closed event. That event is skipped and stays out of
                    // eventBands, so later notifications for it are ignored.
                    if (band != null)
                    {
                        if (b.ManualClear)
                            band.Label = "[M]";
                        bands.Add(band);
                        // Registering the band lets off and delete notifications for this event
                        // find it later.
                        eventBands.Add(b.ID, band);
                    }
                }
            }
            foreach (var window in GetAlarmWindows())
                bands.Add(new TimeGraphBand(window, Color.FromArgb(50, Color.Yellow)));
            return bands;
        }


        /// <summary>
        /// After this call, GetData must not be called, because the commands it runs are disposed.
        /// </summary>
        public void Dispose()
        {
            // Removing a new delegate works because delegates for the same method and target
            // compare equal.
            EventHandler.EventTriggered -= new EventDelegate(EventHandler_EventTriggered);
            EventHandler.ReadingInserted -= new MessageHandler<SensorData>(EventHandler_ReadingInserted);
            CALLEMEX.JalviRen.DB.Event.EventDeleted -= new Action<CALLEMEX.JalviRen.DB.Event>(Event_EventDeleted);
            getNextVal.Dispose();
            getPrevVal.Dispose();
            getData.Dispose();
        }
    }
}

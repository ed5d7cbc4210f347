/*
 * Keeps an in-memory map from sensor ID to that sensor's newest SensorData for the active job, so
 * callers can read last values without querying the database. Init must run first: it creates the
 * dictionary, fills it from the database, and subscribes to job changes, reading inserts and
 * sensor updates, which keep the map current; Stop detaches those handlers. Every read and write
 * locks the dictionary, so handlers and readers on other threads never see it half-updated. The
 * refresh methods load only sensors on non-hidden nodes of AppSettings.ActiveJobID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.Data
{
    internal static class LastReadingCache
    {
        /// <summary>
        /// Keyed by sensor ID; null until Init runs, so every member that locks it needs Init to
        /// have run first.
        /// </summary>
        private static Dictionary<int, SensorData> lastReadings;

        internal static void Init()
        {
            lastReadings = new Dictionary<int, SensorData>();
            // Loaded before the handlers are attached, so no event handler can run while the map
            // is still being built.
            RefreshReadings();

            AppSettings.ActiveJobChanged += new AppSettings.ActiveJobChangedEventArgs(AppSettings_ActiveJobChanged);
            CALLEMEX.JalviRen.Engine.EventHandler.ReadingInserted += new CALLEMEX.JalviRen.Engine.MessageHandler<DB.SensorData>(EventHandler_ReadingInserted);
            Sensor.SensorUpdated += new Action<Sensor>(Sensor_SensorUpdated);
        }

        internal static void Stop()
        {
            AppSettings.ActiveJobChanged -= new AppSettings.ActiveJobChangedEventArgs(AppSettings_ActiveJobChanged);
            CALLEMEX.JalviRen.Engine.EventHandler.ReadingInserted -= new CALLEMEX.JalviRen.Engine.MessageHandler<DB.SensorData>(EventHandler_ReadingInserted);
            Sensor.SensorUpdated -= new Action<Sensor>(Sensor_SensorUpdated);
        }

        /// <summary>
        /// Returns null both when the sensor has no cached entry and when its entry was stored as
        /// null.
        /// </summary>
        internal static SensorData GetLastReading(int sensorID)
        {
            SensorData reading = null;
            lock (lastReadings)
            {
                lastReadings.TryGetValue(sensorID, out reading);
            }

            return reading;
        }
       
        #region Event Handling

        private static void AppSettings_ActiveJobChanged(int oldActiveJobID, int newActiveJobID)
        {
            // The insert handler stays detached for the whole reload, so readings inserted in that
            // window are not applied; the reload reads the newest rows from the database instead.
            CALLEMEX.JalviRen.Engine.EventHandler.ReadingInserted -= new CALLEMEX.JalviRen.Engine.MessageHandler<DB.SensorData>(EventHandler_ReadingInserted);
            RefreshReadings();
            CALLEMEX.JalviRen.Engine.EventHandler.ReadingInserted += new CALLEMEX.JalviRen.Engine.MessageHandler<DB.SensorData>(EventHandler_ReadingInserted);
        }

        private static void EventHandler_ReadingInserted(CALLEMEX.IO.CallemexIOStreamAdapter adapter, SensorData msg)
        {
            lock (lastReadings)
            {
                SensorData currentLastReading;

                // Replaces the entry only when none exists or the new reading is strictly later: a
                // reading dated 10:05 replaces one at 10:00, while one with an equal or earlier
                // date is ignored.
                if (!lastReadings.TryGetValue(msg.Sensor, out currentLastReading) || currentLastReading.Date < msg.Date)
                {
                    lastReadings.Remove(msg.Sensor);
                    SensorData lastReading = new SensorData();
                    lastReading.Date = msg.Date;
                    lastReading.Converted = msg.Converted;
                    lastReading.Value = msg.Value;
                    lastReading.Sensor = msg.Sensor;
                    lastReadings.Add(msg.Sensor, msg);
                }
            }
        }

        private static void Sensor_SensorUpdated(Sensor sensor)
        {
            lock (lastReadings)
            {
                // Only sensors already in the map are reloaded; a sensor with no entry stays
                // absent.
                if (lastReadings.ContainsKey(sensor.ID))
                {
                    lastReadings.Remove(sensor.ID);

                    using (JalvirenDataContext db = Database.CreateDataContext())
                    {
                        db.ObjectTrackingEnabled = false;

                        // If the sensor has no readings, FirstOrDefault yields null and null is
                        // stored, which GetLastReading reports the same way as a missing entry.
                        SensorData lastReading = (from sd in db.SensorData where sd.Sensor == sensor.ID orderby sd.Date descending select sd).FirstOrDefault();

                        lastReadings.Add(sensor.ID, lastReading);
                    }
                }
            }
        }

        #endregion

        internal static void RefreshReadings(IEnumerable<int> sensorIDS)
        {
            // Copied into a list so the caller's sequence is enumerated once and Contains can be
            // used inside the query.
            List<int> sIDs = new List<int>(sensorIDS);
            lock (lastReadings)
            {
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;
                    foreach (var rslt in (from s in db.Sensor
                                          where s.Node.JobID == AppSettings.ActiveJobID
                                          && s.Node.Hidden == false
                                          && sIDs.Contains(s.ID)
                                          select new
                                          {
                                              id = s.ID, data =   s.SensorData.OrderByDescending(sd => sd.Date).FirstOrDefault()                                               
                                          }))
                    {
                        // A sensor with no readings loses its entry; requested IDs that are hidden
                        // or outside the active job are not returned by the query and keep
                        // whatever entry they had.
                        if (rslt.data != null)
                        {
                            if(lastReadings.ContainsKey(rslt.id))
                            {
                                lastReadings[rslt.id] = rslt.data;
                            }
                            else
                            {
                                lastReadings.Add(rslt.id, rslt.data);
                            }
                        }
                        else
                        {
                            lastReadings.Remove(rslt.id);
                        }
                    }
                }
            }
            
        }

        internal static void RefreshReadings()
        {
            lock (lastReadings)
            {
                // Cleared first, so sensors that left the active job or whose node became hidden
                // drop out of the map.
                lastReadings.Clear();
                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;

                    foreach (SensorData sd in from s in db.Sensor
                                              where s.Node.JobID == AppSettings.ActiveJobID &&
                                              s.Node.Hidden == false
                                              select s.SensorData.OrderByDescending(sd => sd.Date).FirstOrDefault())
                    {
                        if (sd != null)
                        {
                            // Keyed by the reading's own Sensor column, which is the ID of the
                            // sensor it was selected for.
                            lastReadings.Add(sd.Sensor, sd);
                        }
                    }                   
                }
            }
        }
    }
}

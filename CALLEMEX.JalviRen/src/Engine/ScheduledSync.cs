/*
 * Runs the timed export of readings to the analytics service and turns the sync engine's events
 * into percent and status notifications. Init must run first: it creates the shared timer and
 * hooks SyncTask and AnalyticsSync events to ProgressChanged and StatusChanged. Each tick checks
 * for data to upload or schema edits and calls Export, which stops the timer while it syncs.
 * Export may delete old exported readings on a pool thread before rescheduling. Progress uses 0 to
 * 100 for success and -1 for failure.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using CALLEMEX.Analytics;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.IO;
using SS = CALLEMEX.JalviRen.Data.AppSettings;
using System.Data.Linq;

namespace CALLEMEX.JalviRen.Engine
{
	/// <summary>
	/// Schedules the periodic export of readings to the analytics service
	/// </summary>
	internal static class ScheduledSync
	{
		private static void OnProgressChanged(int percent)
		{
			if (ProgressChanged != null)
				ProgressChanged(percent);
		}

		private static void OnNextExportChanged()
		{
			if (NextExportChanged != null)
				NextExportChanged();
		}

		private static void OnStatusChanged(string status)
		{
			if (StatusChanged != null)
				StatusChanged(status);
		}

		/// <summary>
		/// The getter reads the stored setting, while the setter only changes the running timer's
		/// interval and pushes the next export time out by the new period.
		/// </summary>
		internal static TimeSpan Frequency
		{
			get
			{
				return AppSettings.ScheduledExportFrequency;
			}
			set
			{
				exportTimer.Interval = value.TotalMilliseconds;
				nextExport = DateTimeOffset.Now.Add(value);
				OnNextExportChanged();
			}
		}

		/// <summary>
		/// The next export time is reset only when the state actually flips, so setting the same
		/// value leaves the countdown alone.
		/// </summary>
		internal static bool Enabled
		{
			get
			{
				return exportTimer.Enabled;
			}
			set
			{
				if (exportTimer.Enabled != value)
				{
					exportTimer.Enabled = value;
					nextExport = DateTimeOffset.Now.Add(Frequency);
					OnNextExportChanged();
				}
			}
		}

		internal static DateTimeOffset NextExport { get {return nextExport; } }

		private static DateTimeOffset nextExport;
		private static System.Timers.Timer exportTimer;

		public static event System.Action NextExportChanged;
		public static event Action<int> ProgressChanged;
		public static event Action<string> StatusChanged;

		/// <summary>
		/// Must run before any other member, since they all use exportTimer.
		/// </summary>
		public static void Init()
		{
			exportTimer = new System.Timers.Timer();
			exportTimer.Elapsed += exportTimer_Elapsed;
			exportTimer.Interval = AppSettings.ScheduledExportFrequency.TotalMilliseconds;
			nextExport = DateTimeOffset.Now.Add(AppSettings.ScheduledExportFrequency);
			exportTimer.Enabled = AppSettings.ScheduledExportEnabled;
			// Upload progress is held at 99 so that only EndSync, or the end of Export, reports
			// completion as 100.
			SyncTask.DataUploadProgressChanged += progress => OnProgressChanged(Math.Min(progress, 99));
			SyncTask.BeginSync += () => OnStatusChanged( "" );
			SyncTask.EndSync += () => { OnStatusChanged("Success"); OnProgressChanged(100); };
			// A progress of -1 signals failure to listeners.
			SyncTask.FailSync += () => OnProgressChanged(-1);
			SyncTask.BeginUpload += () => OnStatusChanged("Uploading data");
			SyncTask.BeginSchemaSync += () => OnStatusChanged("Syncing schema");
			AnalyticsSync.BeginMarkReadings += () => OnStatusChanged("Marking readings");
			SyncTask.Throttle += (chunk) => OnStatusChanged(string.Format("Throttling to chunks of {0}", chunk));
			OnNextExportChanged();
		}

		public static bool Export()
		{
			return Export(false);
		}

		/// <summary>
		/// The timer stays off for the whole sync and any deletion, and ScheduleNextExport turns it
		/// back on afterwards. A lock contention exception is treated as a plain failure.
		/// </summary>
		public static bool Export( bool wait )
		{
			bool success = false;
			exportTimer.Enabled = false;
			OnProgressChanged(0);
			OnStatusChanged("Connecting");
			try {
				success = AnalyticsSync.Sync( wait );
			}
			catch( SynchronizationLockException ) {
			}
			// EndSync reports a success; a failed sync is reported here, or the status would stay
			// at its last step.
			if (!success)
				OnStatusChanged("Failed");
			if (AppSettings.ScheduledExportDelete)
			{
				// Deletion runs on a pool thread, so the method can return before it finishes; the
				// finally block still reports the final progress and reschedules even if deletion
				// throws.
				ThreadPool.QueueUserWorkItem
				(
					o =>
					{
						try
						{
							OnStatusChanged("Deleting exported readings");
							DeleteUploadedData();
						}
						catch (Exception ex)
						{
							ErrorHandler.Handle(ex, false);
						}
						finally
						{
							OnProgressChanged(success ? 100 : -1);
							ScheduleNextExport();
						}
					}
				);
			}
			else
			{
				OnProgressChanged( success ? 100 : -1 );
				ScheduleNextExport();
			}
			return success;
		}

		/// <summary>
		/// Re-enables the timer from the setting, not from its prior state, and restarts the
		/// countdown from now.
		/// </summary>
		private static void ScheduleNextExport()
		{
			exportTimer.Enabled = AppSettings.ScheduledExportEnabled;
			nextExport = DateTimeOffset.Now.Add(Frequency);
			OnNextExportChanged();
		}

		private static bool HasExportData()
		{
			bool retValue = true;

			if( AnalyticsSync.UploadCount() == 0 ) {
				retValue = false;
			}
			return retValue;
		}

		private static void exportTimer_Elapsed(object o, ElapsedEventArgs e)
		{
			// The timer is stopped first so a long check or export cannot be entered twice by
			// overlapping ticks; an error in either schedules the next tick before the timer
			// swallows it.
			exportTimer.Enabled = false;
			try
			{
				// Either new readings or a changed job, node or sensor is enough to start an
				// export.
				if (HasExportData() || SchemaChanged())
					Export();
				else
					ScheduleNextExport();
			}
			catch
			{
				ScheduleNextExport();
				throw;
			}
		}

		//This will return true if the job, its nodes or sensors were modified after the last export
		private static bool SchemaChanged()
		{
			DateTime lastExport = AppSettings.ScheduledExportLast;
			// Each date defaults to the last export time, so a job with no nodes or sensors does
			// not count as changed.
			DateTime jobModified = lastExport;
			DateTime nodesModified = lastExport;
			DateTime sensorsModified = lastExport;
			using (var dc = Database.CreateDataContext())
			{
				dc.ObjectTrackingEnabled = false;
				// Single throws if the active job row is missing, and the tick handler then
				// reschedules and rethrows.
				jobModified = dc.Job.Where(j => j.ID == AppSettings.ActiveJobID).Select(j => j.Modified).Single();
				var nodes = dc.Node.Where(n => n.JobID == AppSettings.ActiveJobID).Select(n => n.Modified);
				if (nodes.Count() > 0)
					nodesModified = nodes.Max();
				var sensors = dc.Sensor.Where(s => s.Node.JobID == AppSettings.ActiveJobID).Select(s => s.Modified);
				if (sensors.Count() > 0)
					sensorsModified = sensors.Max();
			}
			return jobModified > lastExport || nodesModified > lastExport || sensorsModified > lastExport;
		}

		/// <summary>
		/// Deletes exported readings for each sensor but keeps enough history for its alarms' on or
		/// off delays. For each sensor it finds the earliest date that must be kept, then deletes
		/// anything older than the earlier of that date and the configured delete window.
		/// </summary>
		private static void DeleteUploadedData()
		{
			var windowStarts = new Dictionary<int, DateTime>();
			var sensorIds = new List<int>();
			var mustHaveDate = DateTime.UtcNow;
			using (var dc = Database.CreateDataContext())
			{
				dc.ObjectTrackingEnabled = false;
				var ro = new DataLoadOptions();
				ro.LoadWith<SensorAlarm>(sa => sa.Alarm);
				dc.LoadOptions = ro;
				sensorIds = dc.SensorData
					.Where(sd => sd.Exported)
					.Select(sd => sd.Sensor)
					.Distinct()
					.ToList();
				foreach (var sid in sensorIds)
				{
					var sensorAlarms = dc.SensorAlarm.Where(sa => sa.SensorID == sid);
					// Starts at now, so a sensor with no alarms keeps only what the delete window
					// keeps.
					var minWindowStart = mustHaveDate;
					foreach (var sa in sensorAlarms)
					{
						// True when the latest event for this alarm is still open (no OffDate),
						// in which case the off delay applies instead of the on delay.
						var hasPriorSpan = dc.Event
							.Where(e => e.SensorAlarmID == sa.ID)
							.OrderByDescending(e => e.OnDate)
							.Select(e => !e.OffDate.HasValue)
							.FirstOrDefault();
						// A delay of zero or less is read as a count of readings rather than
						// seconds.
						if ((hasPriorSpan ? sa.Alarm.OffSeconds : sa.Alarm.OnSeconds) <= 0)
						{
							// Example: OnSeconds of -5 takes the 4 newest reading dates, and the
							// oldest of those becomes the keep boundary.
							var minimumDelayReading = dc.SensorData
								.Where(sd => sd.Sensor == sa.SensorID)
								.OrderByDescending(sd => sd.Date)
								.Select(sd => sd.Date)
								.Take((hasPriorSpan ? -sa.Alarm.OffSeconds : -sa.Alarm.OnSeconds) - 1)
								.ToArray();
							// Ends holding the last, oldest date in the newest-first list.
							DateTime? delayedReading = null;
							foreach (var r in minimumDelayReading)
							{
								delayedReading = r;
							}
							if (delayedReading.HasValue && delayedReading.Value < minWindowStart)
								minWindowStart = delayedReading.Value;
						}
						else
						{
							// Example: OffSeconds of 600 gives a window starting ten minutes
							// before now.
							var windowStart = mustHaveDate.AddSeconds(hasPriorSpan ? -sa.Alarm.OffSeconds : -sa.Alarm.OnSeconds);
							if (windowStart < minWindowStart)
							{
								// The newest reading at or before the window start is kept too,
								// since it is the value in effect when the window opens.
								var sensorData = dc.SensorData.Where(sd => sd.Sensor == sid && sd.Date <= windowStart)
									.OrderByDescending(sd => sd.Date);
								var minReading = sensorData
									.Select(sd => (DateTime?)sd.Date)
									.FirstOrDefault();
								// If there is no reading that old, the window start itself is the
								// boundary.
								minWindowStart = minReading.HasValue ? minReading.Value : windowStart;
							}
						}
					}
					windowStarts.Add(sid, minWindowStart);
				}
			}

			using (var cmd = Database.NewCommand("DELETE FROM SensorData WHERE Sensor = @sensorID AND Date < @date AND Exported = 1"))
			{
				cmd.Parameters.Add("@sensorID", SqlDbType.Int);
				cmd.Parameters.Add("@date", SqlDbType.DateTime);
				cmd.Prepare();
				var hasDeleteWindow = AppSettings.ScheduledExportDeleteWin != TimeSpan.Zero;
				// With no delete window set this equals now, so only the alarm boundary limits
				// deletion.
				var deleteWindowStart = mustHaveDate.Subtract(AppSettings.ScheduledExportDeleteWin);
				foreach (var sid in sensorIds)
				{
					var mustHave = windowStarts[sid];
					cmd.Parameters["@sensorID"].Value = sid;
					// Example: a one-day window and an alarm boundary twelve minutes ago give a
					// cutoff of one day ago; the earlier date always wins.
					cmd.Parameters["@date"].Value = deleteWindowStart < mustHave ? deleteWindowStart : mustHave;
					cmd.ExecuteNonQuery();
				}
			}
		}
	} // ScheduledSync
} // CALLEMEX.JalviRen.Engine

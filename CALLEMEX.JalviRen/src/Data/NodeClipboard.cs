/*
 * Copies sensor configurations, with their alarm and alarm-target links, between nodes. Two
 * reserved nodes act as stores: a clipboard node found by PhyID 0, and a default node found by
 * PhyID -1 in job 0. Each public copy, save or load method looks up the reserved node's ID and
 * passes both IDs to CopyNode, which does the database work. CopyNode replaces the sensors of a
 * hidden target outright but merges into any other target. For a non-hidden target it then
 * reconverts stored data for overwritten sensors behind a progress dialog and raises update and
 * creation notifications. The Empty properties and Clear methods count or delete the reserved
 * nodes' sensors directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlServerCe;
using System.ComponentModel;
using System.Windows.Forms;
using CALLEMEX.JalviRen.UI.Forms;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.Common.UI.Forms;

namespace CALLEMEX.JalviRen.Data
{
	/// <summary>
	/// Provides a mechanism for copying, storing and loading node configurations.
	/// </summary>
	public static class NodeClipboard
	{
		/// <summary>
		/// The ID for the clipboard PhyID.
		/// </summary>
		private const int CLIPBOARD_PHYID_ID = 0;

		/// <summary>
		/// The ID for the default configuration PhyID.
		/// </summary>
		private const int DEFAULT_PHYID_ID = -1;

		/// <summary>
		/// Copies a sensor configuration from the default configuration to the specified node
		/// </summary>
		/// <param name="targetNodeID">Target NodeID</param>
		/// <param name="input">The input</param>
		/// <returns>True if a default configuration existed for the input and was inserted.</returns>
		public static bool InsertDefaultSensor(int targetNodeID, byte input)
		{
			bool status = false;
			
			using (JalvirenDataContext ctx = Database.CreateDataContext())
			{
				// SingleOrDefault returns null when the default node has no sensor on this input,
				// and throws if it has more than one, so the default store is expected to hold at
				// most one sensor per input.
				Sensor sourceSensor = ctx.Sensor.SingleOrDefault(s => s.Node.PhyID == DEFAULT_PHYID_ID && s.Node.JobID == 0 && s.Input == input);

				if (sourceSensor != null)
				{
					var targetSensor = new Sensor { 
						Input = input,
						Node = ctx.Node.Single(n => n.ID == targetNodeID)
					};

					// Adding the new sensor to the tracked node's Sensor collection is how it gets
					// inserted at SubmitChanges; no InsertOnSubmit is called for it.
					targetSensor.Node.Sensor.Add(targetSensor);

					targetSensor.CopyConfiguration(sourceSensor);
					// Created takes the Modified value left after CopyConfiguration, so both
					// timestamps match on the new sensor.
					targetSensor.Created = targetSensor.Modified;

					// Each alarm link of the source is re-created on the new sensor. One new
					// SensorAlarm is linked both to the sensor and to the source's Alarm, then
					// each of its targets is linked the same way to the source's Target.
					foreach(SensorAlarm srcSensorAlarm in sourceSensor.SensorAlarm)
					{
						SensorAlarm sa = targetSensor.SensorAlarm.SingleOrDefault(s => s.AlarmID == srcSensorAlarm.AlarmID);
						
						if(sa == null)
						{
							// Add the alarm
							sa = new SensorAlarm();
							targetSensor.SensorAlarm.Add(sa);
							// Adding to the alarm's collection sets the alarm side of the link, so
							// the new row points at the same Alarm as the source row.
							srcSensorAlarm.Alarm.SensorAlarm.Add(sa);
							ctx.SensorAlarm.InsertOnSubmit(sa);
						}
						foreach(SensorAlarmTarget srcSensorAlarmTarget in srcSensorAlarm.SensorAlarmTarget)
						{
							SensorAlarmTarget sat = sa.SensorAlarmTarget.SingleOrDefault(s => s.TargetID == srcSensorAlarmTarget.TargetID);
							if(sat == null)
							{
								// Add the alarm target
								sat = new SensorAlarmTarget();
								sa.SensorAlarmTarget.Add(sat);
								srcSensorAlarmTarget.Target.SensorAlarmTarget.Add(sat);
								ctx.SensorAlarmTarget.InsertOnSubmit(sat);
							}
						}
					}
					// All inserts go out in one SubmitChanges. status becomes true only after that
					// succeeds, and stays false when the default has no sensor for this input.
					ctx.SubmitChanges();
					status = true;
				}
			}
			return status;
		}

		/// <summary>
		/// Copies all configurations between two nodes
		/// </summary>
		/// <param name="sourceNodeID">Source NodeID</param>
		/// <param name="targetNodeID">Target NodeID</param>
		private static void CopyNode(int sourceNodeID, int targetNodeID)
		{
			// check if source or target is the active configuration if so we have to signal a config update on the affected sensors
			bool isActiveConfiguration = false;
			
			// The target's Hidden flag picks the mode: a hidden node is overwritten, any other
			// node is updated in place. A missing target row throws before anything is changed.
			using (SqlCeCommand cmd = Database.NewCommand("SELECT Hidden FROM Node WHERE ID = @nodeID"))
			{
				cmd.Parameters.AddWithValue("@nodeID", targetNodeID);

				using (SqlCeDataReader rdr = cmd.ExecuteReader())
				{
					if (!rdr.Read())
						throw new ArgumentException("Target not found");

					isActiveConfiguration = !rdr.GetBoolean(0);
				}
			}

			// sources collects target sensors that already existed and were overwritten; they get
			// reconversion and update notices. targets collects newly inserted sensors; they get
			// creation notices.
			List<Sensor> sources = new List<Sensor>();
			List<Sensor> targets = new List<Sensor>();

			using (JalvirenDataContext ctx = Database.CreateDataContext())
			{
				if (!isActiveConfiguration)
				{
					// For a hidden target, alarm targets, then alarms, then sensors are deleted,
					// children before parents, and submitted together. The copy below then inserts
					// every sensor fresh, so sources stays empty.
					ctx.SensorAlarmTarget.DeleteAllOnSubmit(ctx.SensorAlarmTarget.Where(sat => sat.SensorAlarm.Sensor.NodeID == targetNodeID));
					ctx.SensorAlarm.DeleteAllOnSubmit(ctx.SensorAlarm.Where(sa => sa.Sensor.NodeID == targetNodeID));
					ctx.Sensor.DeleteAllOnSubmit(ctx.Sensor.Where(s => s.NodeID == targetNodeID));
					ctx.SubmitChanges();
				}

				// The first pass copies sensor settings input by input. A target sensor on the
				// same Input is overwritten, otherwise a new one is inserted; target sensors on
				// inputs the source lacks are left as they are.
				foreach (Sensor sourceSensor in ctx.Sensor.Where(s => s.NodeID == sourceNodeID))
				{
					Sensor targetSensor = ctx.Sensor.SingleOrDefault(s => s.NodeID == targetNodeID && s.Input == sourceSensor.Input);

					if (targetSensor != null)
					{
						targetSensor.CopyConfiguration(sourceSensor);
						sources.Add(targetSensor);
					}
					else
					{
						targetSensor = new Sensor {
							Node = ctx.Node.Single(n => n.ID == targetNodeID),
							Input = sourceSensor.Input
						};

						targetSensor.CopyConfiguration(sourceSensor);
						targetSensor.Created = targetSensor.Modified;

						ctx.Sensor.InsertOnSubmit(targetSensor);
						targets.Add(targetSensor);
					}
				}
				// This submit has to come before the alarm pass, so the new target sensors are
				// stored and can be found by the queries below.
				ctx.SubmitChanges();

				// The second pass adds any alarm or alarm target that the source sensor has and
				// the matching target sensor lacks; this pass removes no existing links. Every
				// source input has a target sensor by now, because the first pass created one
				// where it was missing.
				foreach (Sensor srcSensor in ctx.Sensor.Where(s => s.NodeID == sourceNodeID))
				{
					Sensor targetSensor = ctx.Sensor.SingleOrDefault(s => s.NodeID == targetNodeID && s.Input == srcSensor.Input);

					foreach(SensorAlarm srcSensorAlarm in srcSensor.SensorAlarm)
					{
						SensorAlarm tarSensorAlarm = targetSensor.SensorAlarm.SingleOrDefault(s => s.AlarmID == srcSensorAlarm.AlarmID);
						
						if(tarSensorAlarm == null)
						{
							// Add the alarm
							tarSensorAlarm = new SensorAlarm();
							targetSensor.SensorAlarm.Add(tarSensorAlarm);
							srcSensorAlarm.Alarm.SensorAlarm.Add(tarSensorAlarm);
							ctx.SensorAlarm.InsertOnSubmit(tarSensorAlarm);
						}
						foreach(SensorAlarmTarget srcSensorAlarmTarget in srcSensorAlarm.SensorAlarmTarget)
						{
							SensorAlarmTarget sat = tarSensorAlarm.SensorAlarmTarget.SingleOrDefault(s => s.TargetID == srcSensorAlarmTarget.TargetID);
							if(sat == null)
							{
								// Add the alarm target
								sat = new SensorAlarmTarget();
								tarSensorAlarm.SensorAlarmTarget.Add(sat);
								srcSensorAlarmTarget.Target.SensorAlarmTarget.Add(sat);
								ctx.SensorAlarmTarget.InsertOnSubmit(sat);
							}
						}
					}
				}
				ctx.SubmitChanges();
			}

			// Only overwritten sensors of a non-hidden target are reconverted; newly created
			// sensors are not.
			if (isActiveConfiguration && sources.Count > 0)
			{
				// Reconvert
				BackgroundWorker bgConvert = new BackgroundWorker();

				bgConvert.DoWork += (object o, DoWorkEventArgs ev) =>
				{
					List<Sensor> list = (List<Sensor>)ev.Argument;

					try
					{
						// SensorData.Reconvert runs per sensor ID. The first failure stops the
						// remaining sensors, is passed to ErrorHandler and is returned as the
						// worker result for the completion handler.
						list.ForEach((Sensor s) => SensorData.Reconvert(s.ID));
					}
					catch (Exception ex)
					{
						ErrorHandler.Handle(ex, false);
						ev.Result = ex;
					}
				};

				using (ProgressForm progress = new ProgressForm(bgConvert, sources) { Text = "Converting", Prompt = "Converting sensor data..." })
				{
					// The completion handler shows an error dialog when the worker returned an
					// exception, and disposes the worker in every case.
					bgConvert.RunWorkerCompleted += (object o, RunWorkerCompletedEventArgs ev) =>
					{
						if (ev.Result != null && ev.Result is Exception)
						{
							Exception ex = (Exception)ev.Result;

							using (MonitoringCenterErrorForm errFrm = new MonitoringCenterErrorForm("An error occured converting data", ErrorHandler.BuildLogMsg(ex)) { Text = "JalviRen - Conversion Error" })
								errFrm.ShowDialog();
						}

						bgConvert.Dispose();
					};

					// ShowDialog blocks here, so the notifications below are raised only after the
					// progress dialog closes.
					progress.ShowDialog();
				}
			}


			// Update and created config stuff
			if (isActiveConfiguration)
			{
				// Notifications go out only for a non-hidden target: updates for overwritten
				// sensors, and creations, by ID, for new ones.
				foreach (Sensor sensor in sources)
					Sensor.InvokeSensorUpdate(sensor);

				foreach (Sensor sensor in targets)
					Sensor.InvokeSensorCreated(sensor.ID);
			}
		}

		/// <summary>
		/// Indicates if the default config is empty.
		/// </summary>
		public static bool DefaultEmpty
		{
			get
			{
				int count = 0;

				using (JalvirenDataContext ctx = Database.CreateDataContext())
				{
					// Default sensors match PhyID -1 and JobID 0, the same filter the other
					// default methods use; a count of 0 means nothing is stored there.
					count = ctx.Sensor.Where(s => s.Node.PhyID == DEFAULT_PHYID_ID && s.Node.JobID == 0).Count();
				}

				return count <= 0;
			}
		}

		/// <summary>
		/// Indicates if the clipboard is empty.
		/// </summary>
		public static bool Empty
		{
			get
			{
				int count = 0;

				using (JalvirenDataContext ctx = Database.CreateDataContext())
				{
					// Tracking is switched off because this context only reads a count. Unlike the
					// default filter, the clipboard match uses PhyID 0 with no job check.
					ctx.ObjectTrackingEnabled = false;
					count = ctx.Sensor.Where(s => s.Node.PhyID == CLIPBOARD_PHYID_ID).Count();
				}

				return count <= 0;
			}
		}

		/// <summary>
		/// Clears the clipboard.
		/// </summary>
		public static void Clear()
		{
			using (JalvirenDataContext ctx = Database.CreateDataContext())
			{
				// Rows are deleted in dependency order, alarm targets, then alarms, then sensors,
				// and submitted together. The clipboard node row itself stays, so later copies
				// still find it.
				ctx.SensorAlarmTarget.DeleteAllOnSubmit(ctx.SensorAlarmTarget.Where(sat => sat.SensorAlarm.Sensor.Node.PhyID == CLIPBOARD_PHYID_ID));
				ctx.SensorAlarm.DeleteAllOnSubmit(ctx.SensorAlarm.Where(sa => sa.Sensor.Node.PhyID == CLIPBOARD_PHYID_ID));
				ctx.Sensor.DeleteAllOnSubmit(ctx.Sensor.Where(s => s.Node.PhyID == CLIPBOARD_PHYID_ID));
				ctx.SubmitChanges();
			}
		}

		/// <summary>
		/// Clears the default configuration.
		/// </summary>
		public static void ClearDefault()
		{
			using (JalvirenDataContext ctx = Database.CreateDataContext())
			{
				// Same order as Clear, limited to the default node in job 0; the node row is kept.
				ctx.SensorAlarmTarget.DeleteAllOnSubmit(ctx.SensorAlarmTarget.Where(sat => sat.SensorAlarm.Sensor.Node.PhyID == DEFAULT_PHYID_ID && sat.SensorAlarm.Sensor.Node.JobID == 0));
				ctx.SensorAlarm.DeleteAllOnSubmit(ctx.SensorAlarm.Where(sa => sa.Sensor.Node.PhyID == DEFAULT_PHYID_ID && sa.Sensor.Node.JobID == 0));
				ctx.Sensor.DeleteAllOnSubmit(ctx.Sensor.Where(s => s.Node.PhyID == DEFAULT_PHYID_ID && s.Node.JobID == 0));
				ctx.SubmitChanges();
			}
		}

		/// <summary>
		/// Copies a node configuration to the clipboard.
		/// </summary>
		/// <param name="sourceNodeID">Source NodeID.</param>
		public static void CopyToClipboard(int sourceNodeID)
		{
			int targetNodeID = 0;
			using (JalvirenDataContext ctx = Database.CreateDataContext())
			{
				ctx.ObjectTrackingEnabled = false;
				// Single throws unless exactly one node has the clipboard PhyID; CopyFromClipboard
				// repeats the same lookup.
				targetNodeID = ctx.Node.Where(n => n.PhyID == CLIPBOARD_PHYID_ID).Select(n => n.ID).Single();
			}
			// The clipboard node is the target here, so CopyNode replaces or merges its contents
			// depending on its Hidden flag.
			CopyNode(sourceNodeID, targetNodeID);
		}

		/// <summary>
		/// Copies the clipboard to the specified node.
		/// </summary>
		/// <param name="targetNodeID">Target NodeID</param>
		public static void CopyFromClipboard(int targetNodeID)
		{
			int sourceNodeID = 0;
			using (JalvirenDataContext ctx = Database.CreateDataContext())
			{
				ctx.ObjectTrackingEnabled = false;
				sourceNodeID = ctx.Node.Where(n => n.PhyID == CLIPBOARD_PHYID_ID).Select(n => n.ID).Single();
			}
			CopyNode(sourceNodeID, targetNodeID);
		}

		/// <summary>
		/// Saves a node configuration as the default.
		/// </summary>
		/// <param name="sourceNodeID">Source NodeID.</param>
		public static void SaveAsDefault(int sourceNodeID)
		{
			int targetNodeID = 0;
			using (JalvirenDataContext ctx = Database.CreateDataContext())
			{
				ctx.ObjectTrackingEnabled = false;
				// Single throws unless exactly one default node exists in job 0; LoadFromDefault
				// repeats this lookup.
				targetNodeID = ctx.Node.Where(n => n.PhyID == DEFAULT_PHYID_ID && n.JobID == 0).Select(n => n.ID).Single();
			}
			CopyNode(sourceNodeID, targetNodeID);
		}

		/// <summary>
		/// Loads the default configuration to the specified node.
		/// </summary>
		/// <param name="targetNodeID">Target NodeID</param>
		public static void LoadFromDefault(int targetNodeID)
		{
			int sourceNodeID = 0;
			using (JalvirenDataContext ctx = Database.CreateDataContext())
			{
				ctx.ObjectTrackingEnabled = false;
				sourceNodeID = ctx.Node.Where(n => n.PhyID == DEFAULT_PHYID_ID && n.JobID == 0).Select(n => n.ID).Single();
			}
			CopyNode(sourceNodeID, targetNodeID);
		}
	}
}

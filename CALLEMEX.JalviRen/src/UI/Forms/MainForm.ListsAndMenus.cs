/*
 * Fills and refreshes the main window's lists: the grouping list (nodes or sensor groups), sensor
 * rows, the event list and the status and top-bar labels. It also drives the sensor context menu,
 * the file and toolbar menus, column sorting, window messages and closing. Each database read
 * opens its own short-lived data context with object tracking turned off, and the entities it
 * returns live on as ListViewItem tags. The form-level groupingMode decides what lvwGrouping
 * holds, and so which casts of Tag are valid and whether version messages get marshalled to the UI
 * thread. The form owns dataProvider and disposes the old one whenever the sensor selection
 * changes, and event rows are loaded by the bgLoadEvents background worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

using CALLEMEX.Common.UI.Controls;
using CALLEMEX.Common.Util;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.UI.Controls;
using CALLEMEX.JalviRen.Actions;
using Action = System.Action;
using Alarm = CALLEMEX.JalviRen.DB.Alarm;

namespace CALLEMEX.JalviRen.UI.Forms
{
	public partial class MainForm : Form
	{
		#region Private Helper Methods

		/// <summary>
		/// Rebuilds lvwGrouping for the active job according to groupingMode. BeginUpdate/EndUpdate
		/// keep the list from repainting while it is cleared and refilled. Each row's Tag is a
		/// Node, a SensorGroup or allGroup, and other handlers cast Tag on that basis.
		/// </summary>
		private void PopulateListViewGrouping()
		{
			lvwGrouping.BeginUpdate();
			lvwGrouping.Items.Clear();

			using (var db = Database.CreateDataContext())
			{
				// Rows are only read here and then outlive the context as tags, so change tracking
				// is not needed.
				db.ObjectTrackingEnabled = false;
				switch (groupingMode)
				{
					case GroupingMode.Node:
						// Nodes of other jobs and hidden nodes are left out.
						foreach (var n in db.Node.Where(n => n.JobID == AppSettings.ActiveJobID && !n.Hidden))
						{
							var lvi = NodeLVI(db, n);
							lvwGrouping.Items.Add(lvi);
						}
						break;

					case GroupingMode.Group:
						// The synthetic "all" row always comes first and is bold. Its Tag is
						// allGroup itself, not a SensorGroup, so readers of Tag must tell it
						// apart.
						var allLvi = new ListViewItem(allGroup, (int)Images.Group);
						allLvi.Font = new Font(allLvi.Font, FontStyle.Bold);
						allLvi.Tag = allGroup;
						lvwGrouping.Items.Add(allLvi);

						foreach (var sg in db.SensorGroup.Where(sg => sg.JobID == AppSettings.ActiveJobID))
						{
							var lvi = new ListViewItem(sg.GroupName, (int)Images.Group);
							lvi.Tag = sg;
							lvwGrouping.Items.Add(lvi);
						}
						break;
				}
			}
			lvwGrouping.EndUpdate();
		}

		/// <summary>
		/// Builds one node row: name, physical ID, monitor state and three version columns, each
		/// empty when the version is null. It uses the caller's context. The alarm icon is chosen
		/// when any event on any sensor of this node has no OffDate, meaning it is still open.
		/// </summary>
		private static ListViewItem NodeLVI(JalvirenDataContext db, Node node)
		{
			bool isAlarm = db.Event.Where(e => e.SensorAlarm.Sensor.NodeID == node.ID && !e.OffDate.HasValue).Select(e => e.ID).Count() > 0;
			NodeState state = NodeStateMonitor.GetNodeState(node.PhyID);
			var lvi = new ListViewItem(new string[] 
			{ 
				node.Name,
				node.PhyID.ToString(),
				state.ToString(),
				node.FirmwareVersion.HasValue ? node.FirmwareVersion.Value.ToString() : string.Empty,
				node.HardwareVersion.HasValue ? node.HardwareVersion.Value.ToString() : string.Empty,
				node.BootloaderVersion.HasValue ? node.BootloaderVersion.Value.ToString() : string.Empty
			}, isAlarm ? (int)Images.NodeRadioAlarm : (int)Images.Node);

			// Without this the item's own style overrides the subitems, and the state cell's
			// BackColor below would not show.
			lvi.UseItemStyleForSubItems = false;
			// Only Diagnostics (cyan) and TxLog (green) are coloured; every other state keeps the
			// default background.
			switch (state)
			{
				case NodeState.Diagnostics:
					lvi.SubItems[2].BackColor = Color.Cyan;
					break;
				case NodeState.TxLog:
					lvi.SubItems[2].BackColor = Color.Green;
					break;
			}

			lvi.Tag = node;
			return lvi;
		}

		/// <summary>
		/// Builds one sensor row with its own context. The input is shown 1-based, so input 0
		/// displays as "1". The value column uses the newest reading's converted value in "N"
		/// format with its local date, or "--" for both when the sensor has no readings.
		/// </summary>
		private static ListViewItem SensorLVI(Sensor sensor)
		{
			ListViewItem lvi = null;

			using (var db = Database.CreateDataContext())
			{
				db.ObjectTrackingEnabled = false;
				// A sensor counts as alarming when at least one of its SensorAlarm links has an
				// event with no OffDate.
				bool isAlarm = db.SensorAlarm
					.Where(sa => sa.SensorID == sensor.ID && sa.Event.Where(e => !e.OffDate.HasValue).Select(e => e.OffDate).Count() > 0)
					.Count() > 0;

				// The newest reading is found by ordering on Date descending.
				SensorData rs = db.SensorData.Where(sd => sd.Sensor == sensor.ID).OrderByDescending(sd => sd.Date).FirstOrDefault();
				bool hasData = (rs != null);
				lvi = new ListViewItem(new string[]
				{
					sensor.Name,
					((uint)sensor.Node.PhyID).ToString(),
					(sensor.Input+1).ToString(),
					sensor.PollingState == PollingState.Polling ? "yes" : "no",
					hasData ? rs.Converted.ToString("N") : "--",
					hasData ? rs.LocalDate.ToString(DATEFORMAT_SORTABLE) : "--"
				}, isAlarm ? (int)Images.SensorAlarm : (int)Images.Sensor);
				lvi.Tag = sensor;
			}

			return lvi;
		}

		/// <summary>
		/// May be called from any thread. Off the UI thread it posts itself with BeginInvoke and
		/// returns at once, so the label updates always run on the UI thread.
		/// </summary>
		private void RefreshGatewayInfo()
		{
			if (this.InvokeRequired)
			{
				BeginInvoke(new Action(RefreshGatewayInfo));
				return;
			}

			// Gateway and project labels appear only when Program.IsSerialized() is true, and the
			// project label only when AnalyticsProjectID is above zero.
			if (Program.IsSerialized())
			{
				tsslGateway.Visible = true;
				tsslGateway.Text = string.Format("Gateway: [{0}] {1}", AppSettings.GatewayID, AppSettings.GatewayName);
				if (AppSettings.AnalyticsProjectID > 0)
				{
					tsslProject.Visible = true;
					tsslProject.Text = string.Format("Project: [{0}] {1}", AppSettings.AnalyticsProjectID, AppSettings.AnalyticsProjectName);
				}
				else
				{
					tsslProject.Visible = false;
				}
			}
			else
			{
				tsslProject.Visible = false;
				tsslGateway.Visible = false;
			}

			using (var db = Database.CreateDataContext())
			{
				db.ObjectTrackingEnabled = false;
				// Single throws when no job has ActiveJobID, so the active job must exist.
				var job = db.Job.Where(j => j.ID == AppSettings.ActiveJobID).Single();
				tsslActiveJob.Text = string.Format("Job: [{0}] {1}", job.ID, job.Name);
			}

			string lastExportString = "";
			try
			{
				// Any exception while reading or converting the last export time shows "Error"
				// instead of propagating.
				lblLastExported.Text = (lastExportString == null) ? "Never" : AppSettings.ScheduledExportLast.ToLocalTime().ToString();
			}
			catch (Exception)
			{
				lblLastExported.Text = "Error";
				lastExportString = null;
			}

			lblExportQueue.Text = AnalyticsSync.UploadCount().ToString();

			// update top bar
			using (var db = Database.CreateDataContext())
			{
				// Counts sensors on visible nodes of the active job. The alarm count on the next
				// line covers all open events, with no job filter.
				lblGatewayTotalSensors.Text = db.Sensor.Where(s => !s.Node.Hidden && s.Node.JobID == AppSettings.ActiveJobID).Count().ToString();
				lblGatewayActiveAlarms.Text = db.Event.Where(e => !e.OffDate.HasValue).Select(e => e.ID).Count().ToString();
			}
		}

		/// <summary>
		/// Returns an array snapshot of the sensor control's selection, so callers can index it
		/// even if the selection changes later.
		/// </summary>
		private Sensor[] SelectedSensors
		{
			get
			{
				return sensorControl.SelectedSensors.ToArray();
			}
		}

		#endregion

		#region Control Event Handlers

		/// <summary>
		/// Cancels the menu when no sensor is selected. Calibrate and time graph are enabled only
		/// for a single selection. Drop-down items from index 2 onward are tagged with a
		/// SensorGroup or Alarm and get check marks from the database, and the first two entries
		/// are skipped.
		/// </summary>
		private void ctxtSensor_Opening(object sender, CancelEventArgs e)
		{
			Sensor[] sensors = SelectedSensors;
			if (sensors == null || sensors.Length == 0)
			{
				e.Cancel = true;
				return;
			}
			bool oneSensorSelected = sensors.Length == 1;

			tsmiSensorCalibrate.Enabled = tsmiTimeGraph.Enabled = oneSensorSelected;

			using (var db = Database.CreateDataContext())
			{
				db.ObjectTrackingEnabled = false;
				// With tracking disabled LINQ to SQL does not defer-load associations, so
				// SensorGroupRel and SensorAlarm must be loaded eagerly for the Count calls below
				// to see them.
				var dlo = new System.Data.Linq.DataLoadOptions();
				dlo.LoadWith<Sensor>(s => s.SensorGroupRel);
				dlo.LoadWith<Sensor>(s => s.SensorAlarm);
				db.LoadOptions = dlo;

				if (oneSensorSelected)
				{
					var sensor = sensors[0];
					// The sensor is re-read in this context so its associations come loaded under
					// the options above.
					Sensor dbSensor = db.Sensor.Single(s => s.ID == sensor.ID);

					for (int i = 2; i < tsmiGroup.DropDownItems.Count; i++)
					{
						var menuItem = (ToolStripMenuItem)tsmiGroup.DropDownItems[i];
						var dbGroup = (SensorGroup)menuItem.Tag;
						menuItem.CheckState = dbSensor.SensorGroupRel.Count(sgr => sgr.SensorGroupID == dbGroup.GroupID) == 1 ? CheckState.Checked : CheckState.Unchecked;
					}

					for (int i = 2; i < tsmiSensorAlarms.DropDownItems.Count; i++)
					{
						var menuItem = (ToolStripMenuItem)tsmiSensorAlarms.DropDownItems[i];
						var dbAlarm = (Alarm)menuItem.Tag;
						menuItem.CheckState = dbSensor.SensorAlarm.Count(r => r.AlarmID == dbAlarm.AlarmID) == 1 ? CheckState.Checked : CheckState.Unchecked;
					}
				}
				else
				{
					var dbSensors = sensors.ToList().ConvertAll(s => db.Sensor.Single(s2 => s2.ID == s.ID));				
					var sensorIds = sensors.ToList().ConvertAll(s => s.ID);
					for (int i = 2; i < tsmiGroup.DropDownItems.Count; i++)
					{
						var menuItem = (ToolStripMenuItem)tsmiGroup.DropDownItems[i];
						var dbGroup = (SensorGroup)menuItem.Tag;
						// Counts selected sensors linked to the group, which gives a tri-state
						// check. For example, with 3 sensors selected: 0 linked gives Unchecked, 3
						// gives Checked, and 2 gives Indeterminate.
						int numSensorsInGroup = db.Sensor.Count(s => s.SensorGroupRel.Count(sgr => sgr.SensorGroupID == dbGroup.GroupID && sensorIds.Contains(sgr.SensorID)) == 1);
						if (numSensorsInGroup == 0)
						{
							menuItem.CheckState = CheckState.Unchecked;
						}
						else if (numSensorsInGroup == dbSensors.Count)
						{
							menuItem.CheckState = CheckState.Checked;
						}
						else
						{
							menuItem.CheckState = CheckState.Indeterminate;
						}
					}

					for (int i = 2; i < tsmiSensorAlarms.DropDownItems.Count; i++)
					{
						var menuItem = (ToolStripMenuItem)tsmiSensorAlarms.DropDownItems[i];
						var dbAlarm = (Alarm)menuItem.Tag;
						int numSensorsInAlarm = db.Sensor.Count(s => s.SensorAlarm.Count(sa => sa.AlarmID == dbAlarm.AlarmID && sensorIds.Contains(sa.SensorID)) == 1);
						if (numSensorsInAlarm == 0)
						{
							menuItem.CheckState = CheckState.Unchecked;
						}
						else if (numSensorsInAlarm == dbSensors.Count)
						{
							menuItem.CheckState = CheckState.Checked;
						}
						else
						{
							menuItem.CheckState = CheckState.Indeterminate;
						}
					}
				}
			}
		}

		/// <summary>
		/// With exactly one sensor selected, binds a new DataProvider to the time graph and the
		/// alarm binder. Otherwise both are cleared. The previous provider is disposed only after
		/// the graph has been switched away from it.
		/// </summary>
		private void SelectedSensors_Changed(object sender, EventArgs e)
		{
			var sensors = this.SelectedSensors;
			if (sensors.Length == 1)
			{
				// one sensor was selected
				Sensor sensor = sensors[0];
				lastSelectedInput = sensor.Input;

				DataProvider tgDataProvider = new DataProvider(sensor);
				// The provider follows the raw-data menu toggle at the moment of selection.
				tgDataProvider.UseRawValue = tsmiRawData.Checked;
				timeGraph.DataProvider = tgDataProvider;
				if (dataProvider != null)
				{
					dataProvider.Dispose();
				}
				dataProvider = tgDataProvider;

				sensorAlarmBinder.SensorID = sensor.ID;
			}
			else
			{
				// too many or no sensors selected
				timeGraph.DataProvider = null;
				if (dataProvider != null)
				{
					dataProvider.Dispose();
				}
				dataProvider = null;

				sensorAlarmBinder.SensorID = null;
			}
		}

		/// <summary>
		/// Off the UI thread, only GetVersionMsg is forwarded, and only in Node mode, because only
		/// then are all grouping rows tagged with Node. All other messages are dropped.
		/// </summary>
		private void IO_Received(CallemexIOStreamAdapter adapter, CALLEMEXMsg msg)
		{
			if (this.InvokeRequired)
			{
				if (msg is GetVersionMsg && groupingMode == GroupingMode.Node)
				{
					BeginInvoke(new CALLEMEXReceivedHandler(IO_Received), adapter, msg);
				}
				return;
			}

			// Handle GetVersions
			try
			{
				// Only versions are handled here; a window without a handle yet is called on the
				// reader's own thread with every message.
				GetVersionMsg vermsg = msg as GetVersionMsg;
				if (vermsg == null) return;
				foreach (ListViewItem lvi in lvwGrouping.Items)
				{
					// This cast relies on Node grouping mode, the only mode in which version
					// messages are forwarded.
					var nodeItem = (Node)lvi.Tag;
					if (nodeItem.PhyID == vermsg.Recipient)
					{
						var fwVer = vermsg.FirmwareVersion.ToString();
						var hwVer = vermsg.HardwareVersion.ToString();
						var blVer = vermsg.BootloaderVersion.ToString();

						// Rows built by NodeLVI already have all six cells, so the cell is
						// normally overwritten. A shorter row gets the value appended instead.
						if (colGroupingFirmware.Index >= lvi.SubItems.Count)
						{
							lvi.SubItems.Add(fwVer);
						}
						else
						{
							lvi.SubItems[colGroupingFirmware.Index].Text = fwVer;
						}

						if (colGroupingHardware.Index >= lvi.SubItems.Count)
						{
							lvi.SubItems.Add(hwVer);
						}
						else
						{
							lvi.SubItems[colGroupingHardware.Index].Text = hwVer;
						}

						if (colGroupingBootloader.Index >= lvi.SubItems.Count)
						{
							lvi.SubItems.Add(blVer);
						}
						else
						{
							lvi.SubItems[colGroupingBootloader.Index].Text = blVer;
						}

						// found node in list, stop iterating
						break;
					}
				}
			}
			catch (ObjectDisposedException odex)
			{
				// Both exception types are written to standard error and swallowed so the receive
				// path keeps running.
				Console.Error.WriteLine(odex.ToString());
			}
			catch (NullReferenceException nullEx)
			{
				Console.Error.WriteLine(nullEx.ToString());
			}
		}

		/// <summary>
		/// On a worker thread it sleeps for the delay and then re-posts itself to the UI thread. On
		/// the UI thread it moves a highlighted icon back two image slots, to its normal image.
		/// Exceptions while sleeping or posting are ignored.
		/// </summary>
		private void UnhighlightSensor(object oParam)
		{
			UnhighlightParams oHLParams = (UnhighlightParams)oParam;
			if (this.InvokeRequired)
			{
				try
				{
					Thread.Sleep(oHLParams.delay);
					BeginInvoke(new TimerCallback(UnhighlightSensor), new object[] { oParam });
				}
				catch (Exception)
				{
				}
			}
			else
			{
				if (oHLParams.sensorItem.ImageIndex >= (int)Images.SensorHighlightGreen)
				{
					oHLParams.sensorItem.ImageIndex -= 2;
				}
			}
		}

		#endregion

		#region Menu Handlers

		/// <summary>
		/// A count of exactly one opens SensorConfig; any other count, zero included, opens
		/// MultiSensorConfig.
		/// </summary>
		private void tsmiSensorConfigure_Click(object sender, EventArgs e)
		{
			SensorConfig sensorConfig;

			List<Sensor> sensors = new List<Sensor>(SelectedSensors);
			if (sensors.Count == 1)
			{
				sensorConfig = new SensorConfig(sensors);
			}
			else
			{
				sensorConfig = new MultiSensorConfig(sensors);
			}
			sensorConfig.ShowDialog();
		}

		/// <summary>
		/// The dialog starts with the graph's visible range. On OK the graph, the reading cache and
		/// the sensor list reload so the deleted readings disappear.
		/// </summary>
		private void tsmiDeleteSensorData_Click(object sender, EventArgs e)
		{
			var sensorIDs = SelectedSensors.ToList().ConvertAll(s => s.ID);

			using (var form = new DeleteDataForm(sensorIDs))
			{
				form.Value = timeGraph.ViewportWindow;
				if (form.ShowDialog() == DialogResult.OK)
				{
					timeGraph.RefreshData();
					LastReadingCache.RefreshReadings(sensorIDs);
					sensorControl.RefreshSensors();
				}
			}
		}

		private void menuFileExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Writes the chosen range as XML or CSV to an ASCII file. Any other format leaves the file
		/// empty.
		/// </summary>
		private void menuFileExport_Click(object sender, System.EventArgs e)
		{
			using (ExportForm f = new ExportForm())
			{
				if (f.ShowDialog() == DialogResult.OK)
				{
					System.IO.Stream stream = null;
					System.IO.StreamWriter streamWriter = null;

					// File.OpenWrite does not truncate, so without deleting first, bytes from a
					// longer old file would remain after the new content.
					if (System.IO.File.Exists(f.Path))
					{
						// delete existing file
						System.IO.File.Delete(f.Path);
					}
					try
					{
						stream = System.IO.File.OpenWrite(f.Path);
						streamWriter = new System.IO.StreamWriter(stream, System.Text.Encoding.ASCII);
					}
					catch (Exception)
					{
						// Opening failed, so there is nothing to close before returning.
						MessageBox.Show("Invalid file or path", "Export Error");
						return;
					}

					IEnumerable<int> sensorIDs = null;
					if (f.FilterSource)
					{
						sensorIDs = f.FilteredSensorIDs;
					}

					switch (f.Format)
					{
						case ExportForm.ExportFormat.XML:
							XmlExporter.Export(streamWriter, f.From, f.To, sensorIDs, false, null);
							break;
						case ExportForm.ExportFormat.CSV:
							CsvExporter.Export(streamWriter, f.From, f.To, sensorIDs);
							break;
						default:
							break;
					}

					// The writer is closed before the stream so its buffered text is flushed into
					// the file.
					streamWriter.Close();
					streamWriter.Dispose();
					stream.Close();
					stream.Dispose();
				}
			}
		}

		#endregion

		/// <summary>
		/// Events load only when their tab is selected, and the rows are cleared again when another
		/// tab is chosen.
		/// </summary>
		private void tabControl1_Selected(object sender, TabControlEventArgs e)
		{
			// lazy load event list
			if (e.Action == TabControlAction.Selected)
			{
				if (e.TabPage == tabEvents)
				{
					RefreshEvents(eventListOrderProvider);
				}
				else
				{
					lvwEvents.Items.Clear();
				}
			}
		}

		private void RefreshEvents()
		{
			RefreshEvents(null);
		}

		/// <summary>
		/// Ignores the call while the worker is still busy; the request is not queued. It disables
		/// and clears the list, resets the progress bar, and hands orderProvider to the worker as
		/// its argument, or null from the parameterless overload.
		/// </summary>
		private void RefreshEvents(Converter<IQueryable<DB.Event>, IOrderedQueryable<DB.Event>> orderProvider)
		{
			// (bg worker ok) show progress bar after x milliseconds, because query could be slow
			if (bgLoadEvents.IsBusy)
			{
				return;
			}
			lvwEvents.Enabled = false;
			lvwEvents.Items.Clear();

			progressLoadEvents.Value = 0;
			progressLoadEvents.Label = "Loading Events: 0%";
			progressLoadEvents.Visible = true;

			bgLoadEvents.RunWorkerAsync(orderProvider);
		}

		/// <summary>
		/// Builds an event row from EventInfo. The off-date column is always "---" and the row
		/// always pink. The operator is spelled out as a word, the input is 1-based, "*" marks a
		/// manual clear and Tag holds the event ID.
		/// </summary>
		private ListViewItem NewEventLVI(Actions.EventInfo eventInfo)
		{
			string sop = string.Empty;
			// Throws for an unknown operator, which stops the row from being built.
			sop = SQLOperatorToText(eventInfo.AlarmOperator);


			var lvi = new ListViewItem(new string[] 
			{ 
				eventInfo.Date.ToLocalTime().ToString(DATEFORMAT_SORTABLE),
				"---",
				eventInfo.AlarmName,
				eventInfo.SensorName,
				eventInfo.PhyID.ToString(),
				(eventInfo.SensorInput+1).ToString(),
				string.Format("{0} {1}", sop, eventInfo.Threshold),
				eventInfo.ManuallyCleared ? "*" : string.Empty
			});

			lvi.BackColor = Color.Pink;
			lvi.Tag = eventInfo.EventID;

			return lvi;
		}

		/// <summary>
		/// Maps an SQL comparison operator to a word, for example "&gt;=" to "GreaterThanEqualTo"
		/// and "&lt;&gt;" to "NotEqual". Any other string throws ArgumentException.
		/// </summary>
		private string SQLOperatorToText(string sOp)
		{
			string sAlarmOp = null;
			if (sOp == ">")
			{
				sAlarmOp = "GreaterThan";
			}
			else if (sOp == ">=")
			{
				sAlarmOp = "GreaterThanEqualTo";
			}
			else if (sOp == "<")
			{
				sAlarmOp = "LessThan";
			}

			else if (sOp == "<=")
			{
				sAlarmOp = "LessThanEqualTo";
			}
			else if (sOp == "=")
			{
				sAlarmOp = "Equal";
			}
			else if (sOp == "<>")
			{
				sAlarmOp = "NotEqual";
			}
			else
			{
				throw new ArgumentException("Could not convert SQL operator \"" + sOp + "\" to text");
			}
			return sAlarmOp;
		}

		/// <summary>
		/// Builds an event row from a database Event. It shows the off date when there is one and
		/// shows OnOp as stored. The SensorAlarm, Alarm, Sensor and Node navigations must all be
		/// reachable.
		/// </summary>
		private ListViewItem NewEventLVI(DB.Event eventObj)
		{
			var lvi = new ListViewItem(new string[] 
			{ 
				eventObj.OnDateLocal.ToString(DATEFORMAT_SORTABLE),
				eventObj.OffDate.HasValue ? eventObj.OffDateLocal.Value.ToString(DATEFORMAT_SORTABLE) : "---",
				eventObj.SensorAlarm.Alarm.AlarmName,
				eventObj.SensorAlarm.Sensor.Name,
				eventObj.SensorAlarm.Sensor.Node.PhyID.ToString(),
				(eventObj.SensorAlarm.Sensor.Input+1).ToString(),
				string.Format("{0} {1}", eventObj.SensorAlarm.Alarm.OnOp, eventObj.SensorAlarm.Alarm.OnValue),
				eventObj.ManualClear ? "*" : ""
			});
			// Only events still open (no OffDate) are pink.
			if (!eventObj.OffDate.HasValue)
			{
				lvi.BackColor = Color.Pink;
			}
			lvi.Tag = eventObj.ID;
			return lvi;
		}

		/// <summary>
		/// Shared column-click handler for the list views. Clicking a new column sorts ascending on
		/// it; clicking the same column again toggles the order. For example, clicking column 2
		/// twice gives ascending, then descending.
		/// </summary>
		private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			ListView lvw = (ListView)sender;
			ListViewItemComparer comparer = (ListViewItemComparer)lvw.ListViewItemSorter;

			if (lvw == lvwGrouping)
			{
				// The grouping selection handler is detached while the sorter and order are
				// reassigned, so that re-sorting does not raise selection changes for it.
				lvwGrouping.ItemSelectionChanged -= lvwGrouping_ItemSelectionChanged;
			}

			// set new sorting column, order to ascending
			if (comparer == null || comparer.Column != e.Column)
			{
				// The asterisk prefix marks the sort column in its header text.
				lvw.ListViewItemSorter = new ListViewItemComparer(e.Column);

				// asterisk on current
				ColumnHeader currentCol = lvw.Columns[e.Column];
				if (!currentCol.Text.StartsWith("*"))
				{
					currentCol.Text = "*" + currentCol.Text;
				}

				// remove asterisk from others
				for (int i = 0; i < lvw.Columns.Count; i++)
				{
					if (i != e.Column)
					{
						ColumnHeader c = lvw.Columns[i];
						if (c.Text.StartsWith("*"))
						{
							c.Text = c.Text.Substring(1);
							// At most one other header carries the marker, so the loop stops after
							// the first one it strips.
							break;
						}
					}
				}

				lvw.Sorting = SortOrder.Ascending;
			}
			// same sorting column, toggle order
			else
			{
				lvw.Sorting = (lvw.Sorting == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
			}

			if (lvw == lvwGrouping)
			{
				lvwGrouping.ItemSelectionChanged += lvwGrouping_ItemSelectionChanged;
			}

			lvw.Sort();
		}

		// Toolbar button
		private void tsmiNewSensor_Click(object sender, EventArgs e)
		{
			using (SensorConfig sensorConfig = new SensorConfig())
			{
				sensorConfig.Text = "New Sensor";

				// pre-select node in config
				if (groupingMode == GroupingMode.Node)
				{
					if (lvwGrouping.SelectedItems.Count == 1)
					{
						Node selectedNode = (Node)lvwGrouping.SelectedItems[0].Tag;
						sensorConfig.InitialNode = selectedNode.ID;
					}
				}

				sensorConfig.ShowDialog();
			}
		}

		// Toolbar button
		private void tsmiNewNode_Click(object sender, EventArgs e)
		{
			using (NewNodeForm form = new NewNodeForm())
			{
				if (form.ShowDialog() == DialogResult.OK)
				{
					// The grouping list is rebuilt so the new node appears.
					PopulateListViewGrouping();
				}
			}
		}

		// Toolbar button
		private void tsmiAdvancedGraph_Click(object sender, EventArgs e)
		{
			// open the windows form
			using (var graphing = new Graphing(new List<Sensor>(SelectedSensors)))
			{
				graphing.DateRange = timeGraph.ViewportWindow;
				graphing.ShowDialog();
			}
		}

		// Toolbar button
		private void tsmiTimeGraph_Click(object sender, System.EventArgs e)
		{
			Sensor sensor = this.SelectedSensors[0];
			if (sensor != null)
			{
				UI.Forms.SensorView scView = new UI.Forms.SensorView(sensor, timeGraph.ViewportWindow);
				scView.Show();
			}
		}

		/// <summary>
		/// WM_SHOWME brings the window forward: from the tray via the double-click handler, or from
		/// minimized, and then it is shown, focused and repainted. Every message also reaches
		/// USBManager. Exceptions from USBManager and from base processing are both swallowed, so
		/// one cannot stop the other.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case (int)Win32.WindowsMessages.WM_QUERYENDSESSION:
					promptOnClose = true;
					break;
				case (int)Win32.WindowsMessages.WM_SHOWME:
					if (trayIcon.Visible)
					{
						trayIcon_DoubleClick(trayIcon, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
					}
					else if (WindowState == FormWindowState.Minimized)
					{
						WindowState = FormWindowState.Normal;
					}
					Win32.ShowWindow(Handle, Win32.WindowShowStyle.Normal);
					Win32.SetForegroundWindow(Handle);
					Win32.UpdateWindow(Handle);
					break;
			}
			try
			{
				USBManager.MsgProc(ref m);
			}
			catch (Exception)
			{
			}
			try
			{
				base.WndProc(ref m);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Confirmation is asked only on a user close while promptOnClose is set. Answering No
		/// cancels the close and skips Cleanup; every other path runs Cleanup.
		/// </summary>
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing && promptOnClose)
			{
				if (MessageBox.Show("JalviRen can only process alarms and sync with Analytics if it is running. Are you sure you want to close?", "Confirm Exit",
						MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
				{
					e.Cancel = true;
					return;
				}
			}
			Cleanup();
		}
	}
}

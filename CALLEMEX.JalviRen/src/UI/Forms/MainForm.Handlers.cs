using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using CALLEMEX.Common.Data;
using CALLEMEX.Common.UI.Forms;
using CALLEMEX.Common.Util;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.Monitors;
using CALLEMEX.JalviRen.Plugins;
using CALLEMEX.JalviRen.UI.Controls;
using CALLEMEX.JalviRen.Updates;

using Alarm = CALLEMEX.JalviRen.DB.Alarm;
using AnalyticsClient = CALLEMEX.Analytics.AnalyticsClient;
using APIClientInfo = CALLEMEX.Analytics.APIClientInfo;
using EventHandler = CALLEMEX.JalviRen.Engine.EventHandler;
using ProductUpdate = CALLEMEX.JalviRen.Updates.LiveUpdater.ProductUpdate;

namespace CALLEMEX.JalviRen.UI.Forms
{
	public partial class MainForm
	{
		#region Nested Types

		/// <summary>
		/// What the rows of the grouping list are: the nodes of the active job, or its sensor
		/// groups after an "all" row.
		/// </summary>
		private enum GroupingMode
		{
			Node,
			Group
		}

		/// <summary>
		/// Positions in imageList, and in imageListTouch, whose first entries are laid out alike.
		/// Each sensor highlight image sits two places after the image it highlights.
		/// </summary>
		private enum Images
		{
			/// <summary>WiDAQ16.png</summary>
			Node = 0,
			/// <summary>WiDAQ16_alarm.png</summary>
			NodeRadioAlarm = 1,
			/// <summary>Sensor.ico</summary>
			Sensor = 3,
			/// <summary>Sensor_offline.ico</summary>
			SensorAlarm = 4,
			/// <summary>Sensor_reading.ico</summary>
			SensorHighlightGreen = 5,
			/// <summary>Group.ico</summary>
			Group = 10
		}

		/// <summary>
		/// What UnhighlightSensor needs on the pool thread: the row to restore and how long to wait.
		/// </summary>
		private struct UnhighlightParams
		{
			public ListViewItem sensorItem;
			public int delay;
		}

		#endregion

		#region Constants

		/// <summary>
		/// The sensor list's sortable date format, so that both lists show dates alike.
		/// </summary>
		private const string DATEFORMAT_SORTABLE = SensorListView.DATEFORMAT_SORTABLE;

		/// <summary>
		/// Seconds that the update prompt shown at start-up waits before it cancels itself.
		/// </summary>
		private const int UPDATE_PROMPT_TIMEOUT = 60;

		/// <summary>
		/// Milliseconds that an engine notification stays on screen.
		/// </summary>
		private const int NOTIFICATION_TIMEOUT = 5000;

		#endregion

		#region Fields

		private GroupingMode groupingMode = GroupingMode.Node;

		/// <summary>
		/// Text and tag of the first row in group mode, which stands for every sensor of the job.
		/// </summary>
		private readonly string allGroup = "All Sensors";

		/// <summary>
		/// The selection of nodes or groups whose sensors the sensor control shows.
		/// </summary>
		private ISensorContainer sensorContainer;

		/// <summary>
		/// The sensor list or the dashboard, whichever AppSettings.SensorView chooses.
		/// </summary>
		private ISensorControl sensorControl;

		/// <summary>
		/// The time graph's provider for the one selected sensor, disposed when it is replaced.
		/// </summary>
		private DataProvider dataProvider;

		private byte lastSelectedInput;

		/// <summary>
		/// The order that the events tab was last loaded in; null is newest first.
		/// </summary>
		private Converter<IQueryable<Event>, IOrderedQueryable<Event>> eventListOrderProvider;

		/// <summary>
		/// One log-transfer progress form per node PhyID; every access holds its lock.
		/// </summary>
		private Dictionary<int, ProgressNotificationForm> logProgress = new Dictionary<int, ProgressNotificationForm>();

		/// <summary>
		/// Whether the window and tray icons show the alarm icon.
		/// </summary>
		private bool alarmActive = false;

		/// <summary>
		/// While set, an alarm that is saved is linked to the selected sensors.
		/// </summary>
		private bool linkNewAlarm = false;

		/// <summary>
		/// Whether closing the window asks first; cleared where the program closes itself.
		/// </summary>
		private bool promptOnClose = true;

		private bool lastExportSuccess = true;
		private Image iconExportEnable = Properties.Resources.Refresh;
		private Image iconExportInProgress = Properties.Resources.Loading;
		private Image iconExportFailure = Properties.Resources.Error;

		/// <summary>
		/// The mailbox command waiting for each node PhyID until the node asks for it.
		/// </summary>
		private Dictionary<uint, byte> mailbox = new Dictionary<uint, byte>();

		private FormWindowState windowStateBeforeFullScreen = FormWindowState.Normal;

		private Rectangle boundsBeforeFullScreen;

		#endregion

		#region Constructor

		public MainForm()
		{
			InitializeComponent();
		}

		#endregion

		#region Form Event Handlers

		/// <summary>
		/// Lays out the window from the stored settings, fills the lists and menus for the active
		/// job, listens to the engine, and checks for updates when that is wanted at start-up.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			SetRuntimeIcons();

			SensorOrderer orderer = new SensorOrderer();
			slvSensors.Orderer = orderer;
			dashboard.Orderer = orderer;

			sensorContainer = new MultiNodeSelection(new int[0]);
			ApplySensorView(AppSettings.SensorView);

			tsbShowTimegraph.Checked = AppSettings.ShowTimeGraph;
			splitContainerTimeGraph.Panel2Collapsed = !tsbShowTimegraph.Checked;
			tsbShowAlarmsPane.Checked = AppSettings.ShowAlarmsTab;
			splitContainerAlarmsPane.Panel2Collapsed = !tsbShowAlarmsPane.Checked;
			bShutdown.Visible = AppSettings.ShowShutdownButton;
			ApplyTouchUI();

			// A node that the engine registers while the lists fill is added by the handler.
			Sensor.SensorCreated += Sensor_SensorCreated;
			PopulateListViewGrouping();
			PopulateContextMenuGroups();
			PopulateContextMenuAlarms();
			PopulateDevices();
			PopulateMonitorMenu();
			RefreshGatewayInfo();
			RefreshGlobalAlarms();

			toolStripStatusExport.Image = iconExportEnable;
			timerCountdownExport.Enabled = AppSettings.ScheduledExportEnabled;

			NodeStateMonitor.NodeStateChanged += NodeStateMonitor_NodeStateChanged;
			NodeStateMonitor.NodeLogProgress += NodeStateMonitor_NodeLogProgress;
			NodeStateMonitor.NodeTimeout += NodeStateMonitor_NodeTimeout;
			AppSettings.ActiveJobChanged += AppSettings_ActiveJobChanged;
			EventHandler.ReadingInserted += EventHandler_ReadingInserted;
			EventHandler.EventTriggered += EventHandler_EventTriggered;
			EventHandler.Notification += EventHandler_Notification;
			ScheduledSync.StatusChanged += ScheduledSync_StatusChanged;
			ScheduledSync.ProgressChanged += ScheduledSync_ProgressChanged;
			SensorAlarm.Deleted += SensorAlarm_Deleted;
			Alarm.AlarmUpdated += Alarm_AlarmModified;
			Alarm.AlarmDeleted += Alarm_AlarmModified;
			MonitoringEngine.IODemux += IO_Received;
			USBManager.DeviceAdded += USBManager_DeviceChanged;
			USBManager.DeviceRemoved += USBManager_DeviceChanged;
			ErrorHandler.EventLog.EntryWritten += EventLog_EntryWritten;

			// The check waits until the window is up, so a slow update server does not hold it back.
			if (AppSettings.CheckForUpdatesOnStart)
			{
				BeginInvoke(new Action<bool>(CheckForUpdates), false);
			}
		}

		/// <summary>
		/// Alt+Enter switches full screen on or off, as View > Full Screen does.
		/// </summary>
		private void MainForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Alt && e.KeyCode == Keys.Enter)
			{
				ToolStripMenuItem fullScreen = (ToolStripMenuItem)((ToolStripMenuItem)menu.Items["menuEdit"]).DropDownItems["menuViewFullScreen"];
				fullScreen.Checked = !fullScreen.Checked;
				menuViewFullScreen_Click(fullScreen, EventArgs.Empty);
				e.Handled = true;
			}
		}

		/// <summary>
		/// A minimised window goes to the tray when AppSettings.MinimizeToTray is set.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (WindowState == FormWindowState.Minimized && AppSettings.MinimizeToTray)
			{
				trayIcon.Visible = true;
				Hide();
			}
		}

		/// <summary>
		/// Brings the window back from the tray or from being minimised.
		/// </summary>
		private void trayIcon_DoubleClick(object sender, MouseEventArgs e)
		{
			Show();
			WindowState = FormWindowState.Normal;
			Activate();
			trayIcon.Visible = false;
		}

		/// <summary>
		/// The Jobs tab's counters are only kept up while it is shown, so they are read again when
		/// it is clicked.
		/// </summary>
		private void tabControl1_Click(object sender, EventArgs e)
		{
			if (MainTab.SelectedTab == tabGateway)
			{
				RefreshGatewayInfo();
			}
		}

		/// <summary>
		/// Closes JalviRen and then shuts the computer down.
		/// </summary>
		private void bShutdown_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("JalviRen will close and the computer will shut down. Are you sure you want to shut down?", "Confirm Shutdown",
					MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
			{
				Program.Shutdown = true;
				promptOnClose = false;
				Close();
			}
		}

		/// <summary>
		/// A paste into the active job can add nodes, sensors and groups, so its lists are rebuilt.
		/// </summary>
		private void jobControl1_JobPasted(object sender, JobPastedEventArgs e)
		{
			if (e.JobID == AppSettings.ActiveJobID)
			{
				ReloadGrouping();
			}
		}

		/// <summary>
		/// Counts down to the next scheduled sync in the status bar.
		/// </summary>
		private void timerCountdownExport_Tick(object sender, EventArgs e)
		{
			TimeSpan remaining = ScheduledSync.NextExport - DateTimeOffset.Now;
			if (remaining < TimeSpan.Zero)
			{
				remaining = TimeSpan.Zero;
			}

			toolStripStatusExport.Image = lastExportSuccess ? iconExportEnable : iconExportFailure;
			toolStripStatusExport.Text = String.Format("Next sync in {0}", new TimeSpan(remaining.Days, remaining.Hours, remaining.Minutes, remaining.Seconds));
		}

		/// <summary>
		/// Shows the status bar's "Debug Log" link when JalviRen logs an error or a warning.
		/// </summary>
		private void EventLog_EntryWritten(object sender, System.Diagnostics.EntryWrittenEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new EntryWrittenEventHandler(EventLog_EntryWritten), sender, e);
				return;
			}

			if (e.Entry.Source == ErrorHandler.EVENT_LOG_SOURCE
				&& (e.Entry.EntryType == EventLogEntryType.Error || e.Entry.EntryType == EventLogEntryType.Warning))
			{
				tsslErrors.Visible = true;
			}
		}

		/// <summary>
		/// Shows the engine's notices, such as a node entering diagnostics mode, for a few seconds.
		/// </summary>
		private void EventHandler_Notification(string message)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<string>(EventHandler_Notification), message);
				return;
			}

			NotificationForm notification = new NotificationForm(message, NOTIFICATION_TIMEOUT);
			notification.FormClosed += delegate(object o, FormClosedEventArgs ev) { ((Form)o).Dispose(); };
			notification.Show();
		}

		/// <summary>
		/// Keeps a node's log-transfer form up to date with the readings received so far.
		/// </summary>
		private void NodeStateMonitor_NodeLogProgress(int phyID, int percentage, int transmitted, int total, int duplicates)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new NodeLogProgressEventHandler(NodeStateMonitor_NodeLogProgress), phyID, percentage, transmitted, total, duplicates);
				return;
			}

			lock (logProgress)
			{
				ProgressNotificationForm progress;
				if (logProgress.TryGetValue(phyID, out progress))
				{
					progress.Progress = percentage;
					progress.Message = string.Format("Receiving log data from {0}{1}({2}/{3} readings){1}({4} duplicates)",
						phyID, Environment.NewLine, transmitted, total, duplicates);
				}
			}
		}

		/// <summary>
		/// A transfer that has gone quiet is shown paused in red, and a click may close its form.
		/// The next TxLog state resumes it.
		/// </summary>
		private void NodeStateMonitor_NodeTimeout(int phyID)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new NodeTimeoutEventHandler(NodeStateMonitor_NodeTimeout), phyID);
				return;
			}

			lock (logProgress)
			{
				ProgressNotificationForm progress;
				if (logProgress.TryGetValue(phyID, out progress))
				{
					progress.Paused = true;
					progress.ForeColor = Color.Red;
					progress.ClickToClose = true;
				}
			}
		}

		#endregion

		#region Events Tab

		/// <summary>
		/// Reads the events of the active job on the worker, in the order given as the argument or
		/// newest first, and hands back their rows.
		/// </summary>
		private void bgLoadEvents_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = (BackgroundWorker)sender;
			Converter<IQueryable<Event>, IOrderedQueryable<Event>> orderProvider = (Converter<IQueryable<Event>, IOrderedQueryable<Event>>)e.Argument;
			eventListOrderProvider = orderProvider;

			List<ListViewItem> items = new List<ListViewItem>();
			using (JalvirenDataContext db = Database.CreateDataContext())
			{
				// The rows read the alarm, sensor and node after the context is gone, so they are
				// loaded together with each event.
				db.ObjectTrackingEnabled = false;
				DataLoadOptions options = new DataLoadOptions();
				options.LoadWith<Event>(ev => ev.SensorAlarm);
				options.LoadWith<SensorAlarm>(sa => sa.Alarm);
				options.LoadWith<SensorAlarm>(sa => sa.Sensor);
				options.LoadWith<Sensor>(s => s.Node);
				db.LoadOptions = options;

				int jobID = AppSettings.ActiveJobID;
				IQueryable<Event> query = db.Event.Where(ev => ev.SensorAlarm.Sensor.Node.JobID == jobID);
				int count = query.Count();
				query = orderProvider != null ? orderProvider(query) : query.OrderByDescending(ev => ev.OnDate);

				int percent = 0;
				foreach (Event ev in query)
				{
					items.Add(NewEventLVI(ev));
					int newPercent = count > 0 ? Math.Min(100, items.Count * 100 / count) : 100;
					if (newPercent != percent)
					{
						percent = newPercent;
						worker.ReportProgress(percent);
					}
				}
			}
			e.Result = items;
		}

		private void bgLoadEvents_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			progressLoadEvents.Value = e.ProgressPercentage;
			progressLoadEvents.Label = string.Format("Loading Events: {0}%", e.ProgressPercentage);
		}

		/// <summary>
		/// Fills the list, unless the tab was left while the events loaded.
		/// </summary>
		private void bgLoadEvents_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			progressLoadEvents.Visible = false;
			lvwEvents.Enabled = true;

			if (e.Error != null)
			{
				ErrorHandler.Handle(e.Error, false);
				MessageBox.Show("The events could not be loaded", "JalviRen", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else if (MainTab.SelectedTab == tabEvents)
			{
				lvwEvents.Items.AddRange(((List<ListViewItem>)e.Result).ToArray());
			}
		}

		/// <summary>
		/// Clears the chosen open event by hand. The engine then updates its row.
		/// </summary>
		private void lvwEvents_DoubleClick(object sender, EventArgs e)
		{
			if (lvwEvents.SelectedItems.Count != 1)
			{
				return;
			}

			int eventID = (int)lvwEvents.SelectedItems[0].Tag;
			bool open;
			using (JalvirenDataContext db = Database.CreateDataContext())
			{
				db.ObjectTrackingEnabled = false;
				open = db.Event.Where(ev => ev.ID == eventID).Select(ev => ev.OffDate).Single() == null;
			}

			if (open)
			{
				DialogResult answer = MessageBox.Show("Clear the selected alarm event?" + Environment.NewLine + Environment.NewLine
					+ "Yes clears it and notifies the alarm's targets, No clears it without notifying them.",
					"Clear Event", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (answer != DialogResult.Cancel)
				{
					EventHandler.ClearEvent(eventID, answer == DialogResult.Yes);
				}
			}
		}

		#endregion

		#region Grouping List

		/// <summary>
		/// Adds the sensors of a newly selected node or group to the selection, or takes those of
		/// a deselected one out.
		/// </summary>
		private void lvwGrouping_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			MultiNodeSelection nodes = sensorContainer as MultiNodeSelection;
			MultiGroupSelection groups = sensorContainer as MultiGroupSelection;
			object tag = e.Item.Tag;

			if (nodes != null && tag is Node)
			{
				if (e.IsSelected)
					nodes.AddNode(((Node)tag).ID);
				else
					nodes.RemoveNode(((Node)tag).ID);
			}
			else if (groups != null && tag is SensorGroup)
			{
				if (e.IsSelected)
					groups.AddGroup(((SensorGroup)tag).GroupID);
				else
					groups.RemoveGroup(((SensorGroup)tag).GroupID);
			}
			else if (groups != null && tag.Equals(allGroup))
			{
				groups.AllSensors = e.IsSelected;
			}
		}

		/// <summary>
		/// Stores a node's or group's new name, once edited in place.
		/// </summary>
		private void lvwGrouping_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			lvwGrouping.LabelEdit = false;
			if (e.Label == null)
			{
				return;
			}
			if (e.Label.Trim().Length == 0)
			{
				MessageBox.Show("Name field cannot be blank", "JalviRen");
				e.CancelEdit = true;
				return;
			}

			object tag = lvwGrouping.Items[e.Item].Tag;
			using (JalvirenDataContext db = Database.CreateDataContext())
			{
				if (tag is Node)
				{
					Node node = (Node)tag;
					Node dbNode = db.Node.Single(n => n.ID == node.ID);
					dbNode.Name = node.Name = e.Label;
					dbNode.Modified = DateTime.UtcNow;
					db.SubmitChanges();
					Node.InvokeNodeUpdate(dbNode);
				}
				else
				{
					SensorGroup group = (SensorGroup)tag;
					SensorGroup dbGroup = db.SensorGroup.Single(g => g.GroupID == group.GroupID);
					dbGroup.GroupName = group.GroupName = e.Label;
					dbGroup.Modified = DateTime.UtcNow;
					db.SubmitChanges();
				}
			}

			if (!(tag is Node))
			{
				PopulateContextMenuGroups();
			}
		}

		/// <summary>
		/// Sensors dragged from the sensor list may be dropped on a group.
		/// </summary>
		private void lvwGrouping_DragEnter(object sender, DragEventArgs e)
		{
			e.Effect = (e.Data.GetDataPresent(typeof(Sensor[])) && GroupAt(e.X, e.Y) != null) ? DragDropEffects.Link : DragDropEffects.None;
		}

		/// <summary>
		/// Adds the dropped sensors to the group they were dropped on.
		/// </summary>
		private void lvwGrouping_DragDrop(object sender, DragEventArgs e)
		{
			SensorGroup group = GroupAt(e.X, e.Y);
			Sensor[] sensors = (Sensor[])e.Data.GetData(typeof(Sensor[]));
			if (group == null || sensors == null)
			{
				return;
			}

			List<int> added = new List<int>();
			using (JalvirenDataContext db = Database.CreateDataContext())
			{
				foreach (Sensor sensor in sensors)
				{
					Sensor dbSensor = db.Sensor.Single(s => s.ID == sensor.ID);
					if (!dbSensor.SensorGroupRel.Any(r => r.SensorGroupID == group.GroupID))
					{
						SensorGroupRel sgr = new SensorGroupRel();
						sgr.SensorGroupID = group.GroupID;
						dbSensor.SensorGroupRel.Add(sgr);
						db.SensorGroupRel.InsertOnSubmit(sgr);
						added.Add(sensor.ID);
					}
				}
				db.SubmitChanges();
			}

			foreach (int sensorID in added)
			{
				SensorGroupRel.InvokeAdded(sensorID, group.GroupID);
			}
		}

		/// <summary>
		/// Offers what applies to the selection: node commands in node mode, renaming for one row,
		/// and nothing at all without a selection.
		/// </summary>
		private void ctxtGrouping_Opening(object sender, CancelEventArgs e)
		{
			int count = lvwGrouping.SelectedItems.Count;
			if (count == 0)
			{
				e.Cancel = true;
				return;
			}

			bool nodeMode = groupingMode == GroupingMode.Node;
			bool allSelected = lvwGrouping.SelectedItems.Cast<ListViewItem>().Any(i => i.Tag.Equals(allGroup));

			tsmiConfigureNode.Visible = tsmiSepGrouping2.Visible = tsmiNetworkMsg.Visible = tsmiSepGrouping3.Visible =
				tsmiCopyNode.Visible = tsmiPasteNode.Visible = tsmiPasteAsNewNode.Visible =
				tsmiSepGrouping.Visible = tsmiDefaultNode.Visible = nodeMode;

			tsmiGroupingRename.Enabled = count == 1 && !allSelected;
			tsmiDeleteGrouping.Enabled = !allSelected;
			tsmiCopyNode.Enabled = tsmiDefaultNodeSet.Enabled = count == 1;

			if (nodeMode)
			{
				bool clipboardEmpty = NodeClipboard.Empty;
				tsmiPasteNode.Enabled = tsmiPasteAsNewNode.Enabled = !clipboardEmpty;
				tsmiDefaultNodeClear.Enabled = !NodeClipboard.DefaultEmpty;
			}
		}

		/// <summary>
		/// Switches the grouping list between nodes and groups.
		/// </summary>
		private void tsmiGroupBy_Click(object sender, EventArgs e)
		{
			GroupingMode mode = sender == tsmiGroupByGroup ? GroupingMode.Group : GroupingMode.Node;
			tsmiGroupByNode.Checked = mode == GroupingMode.Node;
			tsmiGroupByGroup.Checked = mode == GroupingMode.Group;

			if (mode != groupingMode)
			{
				// Group rows have no state or version columns to sort by, so the sort is dropped.
				groupingMode = mode;
				lvwGrouping.ListViewItemSorter = null;
				foreach (ColumnHeader column in lvwGrouping.Columns)
				{
					column.Text = column.Text.TrimStart('*');
				}
				ReloadGrouping();
			}
		}

		/// <summary>
		/// Configures the sensors of the selected nodes, which are the ones the sensor view shows.
		/// </summary>
		private void tsmiConfigureNode_Click(object sender, EventArgs e)
		{
			sensorControl.SelectSensors(s => true);
			if (SelectedSensors.Length == 0)
			{
				MessageBox.Show("The selected node has no sensors to configure", "JalviRen");
				return;
			}
			tsmiSensorConfigure_Click(sender, e);
		}

		private void tsmiGroupingRename_Click(object sender, EventArgs e)
		{
			if (lvwGrouping.SelectedItems.Count == 1 && !lvwGrouping.SelectedItems[0].Tag.Equals(allGroup))
			{
				lvwGrouping.LabelEdit = true;
				lvwGrouping.SelectedItems[0].BeginEdit();
			}
		}

		/// <summary>
		/// Copies the selected node's configuration to the node clipboard.
		/// </summary>
		private void tsmiCopyNode_Click(object sender, EventArgs e)
		{
			List<int> nodeIDs = SelectedNodeIDs();
			if (nodeIDs.Count == 1)
			{
				NodeClipboard.CopyToClipboard(nodeIDs[0]);
			}
		}

		/// <summary>
		/// Copies the clipboard's configuration onto each selected node.
		/// </summary>
		private void tsmiPasteNode_Click(object sender, EventArgs e)
		{
			List<int> nodeIDs = SelectedNodeIDs();
			if (nodeIDs.Count == 0 || NodeClipboard.Empty)
			{
				return;
			}

			if (MessageBox.Show("The copied configuration will replace the sensor settings of the selected node(s). Are you sure you wish to paste?", "Confirm Paste",
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				foreach (int nodeID in nodeIDs)
				{
					NodeClipboard.CopyFromClipboard(nodeID);
				}
			}
		}

		/// <summary>
		/// Adds a node and copies the clipboard's configuration onto it.
		/// </summary>
		private void tsmiPasteAsNewNode_Click(object sender, EventArgs e)
		{
			if (NodeClipboard.Empty)
			{
				return;
			}

			using (NewNodeForm form = new NewNodeForm())
			{
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					int nodeID;
					using (JalvirenDataContext db = Database.CreateDataContext())
					{
						// The node the form has just inserted has the highest identity of the job.
						int jobID = AppSettings.ActiveJobID;
						nodeID = db.Node.Where(n => n.JobID == jobID).Max(n => n.ID);
					}
					NodeClipboard.CopyFromClipboard(nodeID);
					PopulateListViewGrouping();
				}
			}
		}

		/// <summary>
		/// Deletes the selected nodes with everything of theirs, or the selected groups, whose
		/// sensors stay on their nodes.
		/// </summary>
		private void tsmiDeleteGrouping_Click(object sender, EventArgs e)
		{
			if (lvwGrouping.SelectedItems.Count == 0 || lvwGrouping.SelectedItems.Cast<ListViewItem>().Any(i => i.Tag.Equals(allGroup)))
			{
				return;
			}

			if (groupingMode == GroupingMode.Node)
			{
				List<int> nodeIDs = SelectedNodeIDs();
				if (MessageBox.Show(
					"CAUTION: Deleting node(s) will delete all associated:\r\n\t* Sensors\r\n\t* Data\r\n\t* Linked alarms\r\n\t* Events\r\n\r\nAre you sure you wish to proceed?",
					"Confirm delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
				{
					return;
				}

				List<Node> nodes;
				List<int> sensorIDs;
				using (JalvirenDataContext db = Database.CreateDataContext())
				{
					db.ObjectTrackingEnabled = false;
					nodes = db.Node.Where(n => nodeIDs.Contains(n.ID)).ToList();
					sensorIDs = db.Sensor.Where(s => nodeIDs.Contains(s.NodeID)).Select(s => s.ID).ToList();
				}

				foreach (int sensorID in sensorIDs)
				{
					Sensor.InvokeBeforeSensorDeleted(sensorID);
				}

				Exception error = RunInTransaction("Deleting Nodes", "Deleting nodes...", delegate(SqlCeTransaction transaction)
				{
					DeleteSensors(sensorIDs, transaction);
					foreach (int nodeID in nodeIDs)
					{
						using (SqlCeCommand cmd = Database.NewCommand("DELETE FROM Node WHERE ID = @nodeID", transaction))
						{
							cmd.Parameters.AddWithValue("@nodeID", nodeID);
							cmd.ExecuteNonQuery();
						}
					}
				});

				if (error == null)
				{
					foreach (int sensorID in sensorIDs)
					{
						Sensor.InvokeAfterSensorDeleted(sensorID);
					}
					foreach (Node node in nodes)
					{
						Node.InvokeNodeDeleted(node);
					}
				}
				ShowDeleteError(error);
			}
			else
			{
				List<int> groupIDs = lvwGrouping.SelectedItems.Cast<ListViewItem>().Select(i => ((SensorGroup)i.Tag).GroupID).ToList();
				if (MessageBox.Show("Are you sure you wish to delete the selected group(s)? Their sensors are not deleted.", "Confirm delete",
						MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
				{
					return;
				}

				List<SensorGroupRel> relations;
				using (JalvirenDataContext db = Database.CreateDataContext())
				{
					relations = db.SensorGroupRel.Where(r => groupIDs.Contains(r.SensorGroupID)).ToList();
					foreach (SensorGroupRel relation in relations)
					{
						SensorGroupRel.InvokeBeforeDelete(relation.SensorID, relation.SensorGroupID);
					}
					db.SensorGroupRel.DeleteAllOnSubmit(relations);
					db.SensorGroup.DeleteAllOnSubmit(db.SensorGroup.Where(g => groupIDs.Contains(g.GroupID)));
					db.SubmitChanges();
				}

				foreach (SensorGroupRel relation in relations)
				{
					SensorGroupRel.InvokeAfterDelete(relation.SensorID, relation.SensorGroupID);
				}
				foreach (int groupID in groupIDs)
				{
					SensorGroup.InvokeAfterDeleted(groupID);
				}
			}

			ReloadGrouping();
		}

		/// <summary>
		/// Deletes readings of the selected nodes' or groups' sensors in a period.
		/// </summary>
		private void tsmiDeleteGroupingData_Click(object sender, EventArgs e)
		{
			List<int> sensorIDs = sensorContainer.GetSensorIDs().ToList();
			if (sensorIDs.Count == 0)
			{
				return;
			}

			using (DeleteDataForm form = new DeleteDataForm(sensorIDs))
			{
				form.Value = timeGraph.ViewportWindow;
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					timeGraph.RefreshData();
					LastReadingCache.RefreshReadings(sensorIDs);
					sensorControl.RefreshSensors();
				}
			}
		}

		/// <summary>
		/// Makes the selected node's configuration the default that new inputs get.
		/// </summary>
		private void tsmiSetAsDefaultNode_Click(object sender, EventArgs e)
		{
			List<int> nodeIDs = SelectedNodeIDs();
			if (nodeIDs.Count == 1)
			{
				NodeClipboard.SaveAsDefault(nodeIDs[0]);
			}
		}

		/// <summary>
		/// Leaves a mailbox command for the selected nodes, which they collect the next time they
		/// ask their device for it; clearing takes a waiting command back.
		/// </summary>
		private void tsmiNetworkMsg_Click(object sender, EventArgs e)
		{
			List<uint> phyIDs = lvwGrouping.SelectedItems.Cast<ListViewItem>().Where(i => i.Tag is Node).Select(i => (uint)((Node)i.Tag).PhyID).ToList();

			lock (mailbox)
			{
				foreach (uint phyID in phyIDs)
				{
					if (sender == tsmiNetworkMsgClear)
					{
						mailbox.Remove(phyID);
					}
					else if (sender == tsmiEnterDiagnostics)
					{
						mailbox[phyID] = (byte)CommandType.EnterDiagnostics;
					}
					else if (sender == tsmiTransmitLog)
					{
						mailbox[phyID] = (byte)CommandType.StartLog;
					}
					else if (sender == tsmiResetNode)
					{
						mailbox[phyID] = (byte)CommandType.Reset;
					}
				}
			}
		}

		/// <summary>
		/// Answers a node's mailbox request, on the device's thread, with the command left for it;
		/// the command is handed out once.
		/// </summary>
		private void ProvideNetworkCommand(NwkCmdReqMsg request)
		{
			lock (mailbox)
			{
				byte command;
				if (mailbox.TryGetValue(request.Recipient, out command))
				{
					request.NetworkCommand = command;
					mailbox.Remove(request.Recipient);
				}
			}
		}

		#endregion

		#region Sensors

		private void slvSensors_DoubleClick(object sender, EventArgs e)
		{
			if (SelectedSensors.Length > 0)
			{
				tsmiSensorConfigure_Click(sender, e);
			}
		}

		/// <summary>
		/// Starts dragging the selected sensors, which a group row accepts.
		/// </summary>
		private void slvSensors_ItemDrag(object sender, ItemDragEventArgs e)
		{
			Sensor[] sensors = SelectedSensors;
			if (sensors.Length > 0)
			{
				slvSensors.DoDragDrop(sensors, DragDropEffects.Link);
			}
		}

		/// <summary>
		/// Ctrl+A selects every row of the list.
		/// </summary>
		private void lvw_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.A)
			{
				if (sender == slvSensors)
				{
					slvSensors.SelectSensors(s => true);
				}
				else
				{
					foreach (ListViewItem item in ((ListView)sender).Items)
					{
						item.Selected = true;
					}
				}
				e.Handled = true;
			}
		}

		/// <summary>
		/// Shows the sensors as a list or as a dashboard of gauges, and remembers the choice.
		/// </summary>
		private void tsmiSensorView_Click(object sender, EventArgs e)
		{
			SensorView view = sender == tsmiDashboardView ? SensorView.Dashboard : SensorView.List;
			AppSettings.SensorView = view;
			ApplySensorView(view);
		}

		/// <summary>
		/// Shows raw readings instead of converted values in the sensor view and the graph.
		/// </summary>
		private void cbRaw_CheckedChanged(object sender, EventArgs e)
		{
			slvSensors.RawData = dashboard.RawData = tsmiRawData.Checked;
			if (dataProvider != null)
			{
				dataProvider.UseRawValue = tsmiRawData.Checked;
				timeGraph.RefreshData();
			}
		}

		private void tsbShowAlarmsPane_CheckedChanged(object sender, EventArgs e)
		{
			splitContainerAlarmsPane.Panel2Collapsed = !tsbShowAlarmsPane.Checked;
			AppSettings.ShowAlarmsTab = tsbShowAlarmsPane.Checked;
		}

		/// <summary>
		/// Shows the period of the event that was double-clicked in the alarm pane.
		/// </summary>
		private void sensorAlarmBinder1_EventDoubleClicked(TimeRange range)
		{
			timeGraph.ViewportWindow = range;
		}

		/// <summary>
		/// Creates a sensor group in the active job. From the sensor menu, the selected sensors
		/// join it.
		/// </summary>
		private void tsmiNewGroup_Click(object sender, EventArgs e)
		{
			string name;
			using (InputForm form = new InputForm("Please enter the name of the new group", string.Empty))
			{
				form.Text = "New Group";
				if (form.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				name = form.Value.Trim();
			}
			if (name.Length == 0)
			{
				MessageBox.Show("Name field cannot be blank", "JalviRen");
				return;
			}

			int jobID = AppSettings.ActiveJobID;
			Sensor[] members = sender == tsmiCtxtNewGroup ? SelectedSensors : new Sensor[0];
			SensorGroup group = new SensorGroup();
			using (JalvirenDataContext db = Database.CreateDataContext())
			{
				if (db.SensorGroup.Any(g => g.JobID == jobID && g.GroupName == name))
				{
					MessageBox.Show(string.Format("A group named \"{0}\" already exists", name), "JalviRen");
					return;
				}

				group.GroupName = name;
				group.JobID = jobID;
				group.Created = group.Modified = DateTime.UtcNow;
				db.SensorGroup.InsertOnSubmit(group);
				foreach (Sensor sensor in members)
				{
					SensorGroupRel sgr = new SensorGroupRel();
					sgr.SensorID = sensor.ID;
					group.SensorGroupRel.Add(sgr);
					db.SensorGroupRel.InsertOnSubmit(sgr);
				}
				db.SubmitChanges();
			}

			foreach (Sensor sensor in members)
			{
				SensorGroupRel.InvokeAdded(sensor.ID, group.GroupID);
			}

			PopulateContextMenuGroups();
			if (groupingMode == GroupingMode.Group)
			{
				ListViewItem lvi = new ListViewItem(group.GroupName, (int)Images.Group);
				lvi.Tag = group;
				lvwGrouping.Items.Add(lvi);
			}
		}

		/// <summary>
		/// Opens a new alarm; once saved, it is linked to the selected sensors.
		/// </summary>
		private void tsmiCtxtNewAlarm_Click(object sender, EventArgs e)
		{
			linkNewAlarm = true;
			try
			{
				using (AlarmConfig form = new AlarmConfig())
				{
					form.ShowDialog(this);
				}
			}
			finally
			{
				linkNewAlarm = false;
			}
		}

		/// <summary>
		/// Deletes the selected sensors with their readings, alarm links and events.
		/// </summary>
		private void tsmiDeleteSensor_Click(object sender, EventArgs e)
		{
			List<int> sensorIDs = SelectedSensors.Select(s => s.ID).ToList();
			if (sensorIDs.Count == 0)
			{
				return;
			}
			if (MessageBox.Show(
				"CAUTION: Deleting sensor(s) will delete all associated:\r\n\t* Data\r\n\t* Linked alarms\r\n\t* Events\r\n\r\nAre you sure you wish to proceed?",
				"Confirm delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
			{
				return;
			}

			foreach (int sensorID in sensorIDs)
			{
				Sensor.InvokeBeforeSensorDeleted(sensorID);
			}

			Exception error = RunInTransaction("Deleting Sensors", "Deleting sensors...", delegate(SqlCeTransaction transaction)
			{
				DeleteSensors(sensorIDs, transaction);
			});

			if (error == null)
			{
				foreach (int sensorID in sensorIDs)
				{
					Sensor.InvokeAfterSensorDeleted(sensorID);
				}
			}
			ShowDeleteError(error);

			sensorControl.RefreshSensors();
			RefreshGatewayInfo();
			RefreshGlobalAlarms();
		}

		/// <summary>
		/// Deletes the alarm events of the selected sensors.
		/// </summary>
		private void tsmiDeleteSensorEvents_Click(object sender, EventArgs e)
		{
			List<int> sensorIDs = SelectedSensors.Select(s => s.ID).ToList();
			if (sensorIDs.Count == 0)
			{
				return;
			}
			if (MessageBox.Show("Are you sure you wish to delete the events of the selected sensor(s)?", "Confirm delete",
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
			{
				return;
			}

			List<Event> events;
			using (JalvirenDataContext db = Database.CreateDataContext())
			{
				events = db.Event.Where(ev => sensorIDs.Contains(ev.SensorAlarm.SensorID)).ToList();
				db.Event.DeleteAllOnSubmit(events);
				db.SubmitChanges();
			}

			foreach (Event ev in events)
			{
				Event.InvokeEventDeleted(ev);
			}
			foreach (int sensorID in sensorIDs)
			{
				RecheckAlarms(sensorID);
			}
			RefreshGlobalAlarms();
			RefreshGatewayInfo();
			sensorControl.RefreshSensors();
			if (sensorAlarmBinder.SensorID.HasValue)
			{
				sensorAlarmBinder.RefreshDB();
			}
		}

		#endregion

		#region Menu Handlers

		/// <summary>
		/// Imports the readings of a data file into the active job, as if they arrived from a
		/// device; the importer shows its own progress and closes the form at the end.
		/// </summary>
		private void menuFileImport_Click(object sender, EventArgs e)
		{
			ImportForm form = new ImportForm();
			if (form.ShowDialog(this) != DialogResult.OK)
			{
				form.Dispose();
				return;
			}

			try
			{
				DataImporter importer = new DataImporter(form);
				importer.Start();
			}
			catch (Exception ex)
			{
				form.Dispose();
				ErrorHandler.Handle(ex, false);
				MessageBox.Show("Could not import the data file: " + ex.Message, "Import Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Writes the active job's configuration to an XML file.
		/// </summary>
		private void menuFileSchemaExport_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Title = "Schema Export";
				dialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
				dialog.DefaultExt = "xml";
				if (dialog.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				try
				{
					XmlWriterSettings settings = new XmlWriterSettings();
					settings.Indent = true;
					using (XmlWriter writer = XmlWriter.Create(dialog.FileName, settings))
					{
						GatewaySchema.Export(writer);
					}
				}
				catch (Exception ex)
				{
					ErrorHandler.Handle(ex, false);
					MessageBox.Show("Could not export the schema: " + ex.Message, "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Merges the configuration in a schema file into the active job, with the options the user
		/// chooses.
		/// </summary>
		private void menuFileSchemaImport_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = "Schema Import";
				dialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
				if (dialog.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}

				ImportSchemaOptions options = ImportSchemaOptions.Default;
				DialogResult answer = MessageBox.Show("Import the sensor groups of the schema?", "Schema Import", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (answer == DialogResult.Cancel) return;
				if (answer == DialogResult.Yes) options |= ImportSchemaOptions.Groups;

				answer = MessageBox.Show("Import the temperature correlations between sensors?", "Schema Import", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (answer == DialogResult.Cancel) return;
				if (answer == DialogResult.Yes) options |= ImportSchemaOptions.TempearatureCorrelations;

				answer = MessageBox.Show("Overwrite the nodes and sensors that already exist in the active job?", "Schema Import", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (answer == DialogResult.Cancel) return;
				if (answer == DialogResult.No) options |= ImportSchemaOptions.DoNotOverwrite;

				try
				{
					using (XmlReader reader = XmlReader.Create(dialog.FileName))
					{
						GatewaySchema.Import(reader, options);
					}
				}
				catch (Exception ex)
				{
					ErrorHandler.Handle(ex, false);
					MessageBox.Show("Could not import the schema: " + ex.Message, "Schema Import Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				jobControl1.RefreshJobs();
				ReloadGrouping();
			}
		}

		/// <summary>
		/// Edits the program settings, then applies those that the window shows.
		/// </summary>
		private void menuViewSettings_Click(object sender, EventArgs e)
		{
			using (SettingsForm form = new SettingsForm())
			{
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					bShutdown.Visible = AppSettings.ShowShutdownButton;
					timerCountdownExport.Enabled = AppSettings.ScheduledExportEnabled;
					if (!AppSettings.ScheduledExportEnabled)
					{
						toolStripStatusExport.Text = "Export Disabled";
					}
					Win32.SetThreadExecutionState(AppSettings.PreventSleep ? ExecutionState.Continuous | ExecutionState.SystemRequired : ExecutionState.Continuous);
				}
			}
		}

		private void menuViewAlarms_Click(object sender, EventArgs e)
		{
			using (AlarmForm form = new AlarmForm())
			{
				form.ShowDialog(this);
			}
		}

		private void menuViewTargets_Click(object sender, EventArgs e)
		{
			using (TargetForm form = new TargetForm())
			{
				form.ShowDialog(this);
			}
		}

		private void menuViewRelays_Click(object sender, EventArgs e)
		{
			using (RelayForm form = new RelayForm())
			{
				form.ShowDialog(this);
			}
		}

		/// <summary>
		/// Shows what JalviRen has written to the event log, and hides the status bar's link.
		/// </summary>
		private void menuViewDebugLog_Click(object sender, EventArgs e)
		{
			tsslErrors.Visible = false;
			using (DebugLogForm form = new DebugLogForm())
			{
				form.ShowDialog(this);
			}
		}

		/// <summary>
		/// Fills the screen with the window, without its border, or brings the window back.
		/// </summary>
		private void menuViewFullScreen_Click(object sender, EventArgs e)
		{
			if (((ToolStripMenuItem)sender).Checked)
			{
				windowStateBeforeFullScreen = WindowState;
				// A maximised window keeps its old bounds unless it is restored first.
				WindowState = FormWindowState.Normal;
				boundsBeforeFullScreen = Bounds;
				FormBorderStyle = FormBorderStyle.None;
				// Without a window manager (as under Xvfb) a maximise is not carried out, so the
				// window is also sized to its screen.
				Bounds = Screen.FromControl(this).Bounds;
				WindowState = FormWindowState.Maximized;
			}
			else
			{
				FormBorderStyle = FormBorderStyle.Sizable;
				WindowState = FormWindowState.Normal;
				Bounds = boundsBeforeFullScreen;
				WindowState = windowStateBeforeFullScreen;
			}
		}

		/// <summary>
		/// Opens a monitor plug-in's configuration form.
		/// </summary>
		private void menuMonitorItem_Click(object sender, EventArgs e)
		{
			IMonitor monitor = (IMonitor)((ToolStripMenuItem)sender).Tag;
			bool isModal;
			Form form = monitor.CreateConfigurationForm(out isModal);
			if (form != null)
			{
				if (isModal)
				{
					form.ShowDialog(this);
					form.Dispose();
				}
				else
				{
					form.Show(this);
				}
			}
		}

		/// <summary>
		/// Syncs with Analytics now, on a pool thread; the status bar follows its progress.
		/// </summary>
		private void menuAnalyticsSync_Click(object sender, EventArgs e)
		{
			if (AppSettings.AnalyticsProjectID <= 0)
			{
				MessageBox.Show("This gateway must be commissioned to an Analytics project before it can sync.", "JalviRen", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			btnSync.Enabled = menuAnalyticsSync.Enabled = false;
			ThreadPool.QueueUserWorkItem(delegate(object state)
			{
				try
				{
					ScheduledSync.Export();
				}
				catch (Exception ex)
				{
					ErrorHandler.Handle(ex, false);
					ScheduledSync_ProgressChanged(-1);
				}
			});
		}

		/// <summary>
		/// Runs the commissioning wizard, which can rename the jobs and change the active one.
		/// </summary>
		private void menuAnalyticsCommission_Click(object sender, EventArgs e)
		{
			using (CommissionGatewayForm form = new CommissionGatewayForm())
			{
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					jobControl1.RefreshJobs();
					ReloadGrouping();
				}
			}
			RefreshGatewayInfo();
		}

		/// <summary>
		/// Detaches the gateway from its Analytics project.
		/// </summary>
		private void menuAnalyticsDecommission_Click(object sender, EventArgs e)
		{
			if (AppSettings.AnalyticsProjectID <= 0)
			{
				MessageBox.Show("This gateway is not commissioned to an Analytics project.", "JalviRen", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			if (MessageBox.Show(string.Format("This gateway will no longer sync with the Analytics project \"{0}\". Are you sure you wish to decommission it?", AppSettings.AnalyticsProjectName),
					"Confirm Decommission", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
			{
				return;
			}

			// Like commissioning, decommissioning is done by an Analytics user, not by the gateway.
			string username = AskCredential("Please enter your Analytics user name", false);
			string password = username != null ? AskCredential("Please enter your Analytics password", true) : null;
			if (password == null)
			{
				return;
			}

			Cursor = Cursors.WaitCursor;
			try
			{
				using (AnalyticsClient client = new AnalyticsClient(GetAnalyticsDestination(), username, password, Program.UserAgent))
				{
					client.Decommission(AppSettings.GatewayID);
				}
				AppSettings.AnalyticsProjectID = 0;
				AppSettings.AnalyticsProjectName = string.Empty;
				AppSettings.GatewayKey = string.Empty;
			}
			catch (Exception ex)
			{
				ErrorHandler.Handle(ex, false);
				MessageBox.Show(string.Format("An error occurred decommissioning the gateway: {0}{0}{1}", Environment.NewLine, ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
			RefreshGatewayInfo();
		}

		/// <summary>
		/// Registers this gateway with Analytics, as a new gateway or as one listed there that is
		/// not registered. A registered gateway first releases its record, which the service
		/// refuses while the gateway is commissioned.
		/// </summary>
		private void menuAnalyticsRegister_Click(object sender, EventArgs e)
		{
			if (Program.IsSerialized() && MessageBox.Show(string.Format("This gateway is registered as [{0}] {1}. Release that record and register it again?", AppSettings.GatewayID, AppSettings.GatewayName),
					"Register Gateway", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			string username = AskCredential("Please enter your Analytics user name", false);
			string password = username != null ? AskCredential("Please enter your Analytics password", true) : null;
			if (password == null)
			{
				return;
			}

			try
			{
				using (AnalyticsClient client = new AnalyticsClient(GetAnalyticsDestination(), username, password, Program.UserAgent))
				{
					if (Program.IsSerialized())
					{
						client.Unserialize(AppSettings.GatewayID);
						AppSettings.GatewayID = 0;
					}
					Program.Serialize(client);
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.Handle(ex, false);
				MessageBox.Show(string.Format("An error occurred registering the gateway: {0}{0}{1}", Environment.NewLine, ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			RefreshGatewayInfo();
		}

		/// <summary>
		/// Brings the project's jobs that are not here yet, with their nodes and sensors, into the
		/// local database.
		/// </summary>
		private void menuAnalyticsImportJobs_Click(object sender, EventArgs e)
		{
			if (AppSettings.AnalyticsProjectID <= 0)
			{
				MessageBox.Show("This gateway must be commissioned to an Analytics project before jobs can be imported.", "JalviRen", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			int imported = 0;
			Cursor = Cursors.WaitCursor;
			try
			{
				using (AnalyticsClient client = CreateGatewayClient())
				using (JalvirenDataContext db = Database.CreateDataContext())
				{
					List<int> known = db.Job.Where(j => j.AnalyticsID.HasValue).Select(j => j.AnalyticsID.Value).ToList();
					List<KeyValuePair<Sensor, int>> temperatureLinks = new List<KeyValuePair<Sensor, int>>();
					Dictionary<int, Sensor> importedSensors = new Dictionary<int, Sensor>();

					foreach (CALLEMEX.Analytics.Job analyticsJob in client.ListJobs(AppSettings.AnalyticsProjectID))
					{
						if (analyticsJob.Archived || known.Contains(analyticsJob.JobID))
						{
							continue;
						}

						Job job = new Job();
						job.Import(analyticsJob);
						job.ID = AppSettings.NextJobID++;
						db.Job.InsertOnSubmit(job);

						foreach (CALLEMEX.Analytics.Node analyticsNode in client.ListNodes(analyticsJob.JobID))
						{
							Node node = new Node();
							node.Import(analyticsNode);
							job.Node.Add(node);
							db.Node.InsertOnSubmit(node);

							foreach (CALLEMEX.Analytics.Sensor analyticsSensor in client.ListSensors(analyticsNode))
							{
								Sensor sensor = new Sensor();
								sensor.Import(analyticsSensor);
								node.Sensor.Add(sensor);
								db.Sensor.InsertOnSubmit(sensor);
								importedSensors[analyticsSensor.SensorID] = sensor;
								if (analyticsSensor.TempCompSensorID.HasValue)
								{
									temperatureLinks.Add(new KeyValuePair<Sensor, int>(sensor, analyticsSensor.TempCompSensorID.Value));
								}
							}
						}
						imported++;
					}

					// A temperature sensor is named by its Analytics ID; it is linked when it came in
					// with this import.
					foreach (KeyValuePair<Sensor, int> link in temperatureLinks)
					{
						Sensor temperature;
						if (importedSensors.TryGetValue(link.Value, out temperature))
						{
							link.Key.TempSensor = temperature;
						}
					}
					db.SubmitChanges();
				}

				MessageBox.Show(imported == 0 ? "There are no new jobs to import." : string.Format("{0} job(s) imported.", imported), "Import Jobs", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				ErrorHandler.Handle(ex, false);
				MessageBox.Show(string.Format("An error occurred importing jobs from Analytics: {0}{0}{1}", Environment.NewLine, ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
			jobControl1.RefreshJobs();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Looks for newer versions of the installed products and for new ones, offers them, and
		/// hands a finished download to the updater, which needs JalviRen closed. Only a check the
		/// user asked for reports that nothing was found or that the check failed; the check at
		/// start-up cancels its prompt after a while.
		/// </summary>
		private void CheckForUpdates(bool userRequested)
		{
			List<ProductUpdate> found;
			Cursor = Cursors.WaitCursor;
			try
			{
				found = LiveUpdater.CheckForUpdates();
			}
			catch (Exception ex)
			{
				ErrorHandler.Handle(ex, false);
				if (userRequested)
				{
					MessageBox.Show("Could not check for updates: " + ex.Message, "JalviRen - Updater", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return;
			}
			finally
			{
				Cursor = Cursors.Default;
			}

			// Products not yet installed come back without a current version.
			List<ProductUpdate> updates = found.Where(u => u.Product.Version != null).ToList();
			List<ProductUpdate> newProducts = found.Where(u => u.Product.Version == null).ToList();
			if (found.Count == 0)
			{
				if (userRequested)
				{
					MessageBox.Show("JalviRen is up to date.", "JalviRen - Updater", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				return;
			}

			using (UpdatesPromptForm form = userRequested
				? new UpdatesPromptForm(updates, newProducts)
				: new UpdatesPromptForm(updates, newProducts, UPDATE_PROMPT_TIMEOUT))
			{
				if (form.ShowDialog(this) == DialogResult.OK && form.DownloadDir != null)
				{
					if (Program.LaunchUpdater(form.DownloadDir))
					{
						promptOnClose = false;
						Close();
					}
					else
					{
						MessageBox.Show("The updater could not be started.", "JalviRen - Updater", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Lets go of the engine's events and the window's resources as the window closes.
		/// </summary>
		private void Cleanup()
		{
			timerCountdownExport.Enabled = false;

			NodeStateMonitor.NodeStateChanged -= NodeStateMonitor_NodeStateChanged;
			NodeStateMonitor.NodeLogProgress -= NodeStateMonitor_NodeLogProgress;
			NodeStateMonitor.NodeTimeout -= NodeStateMonitor_NodeTimeout;
			AppSettings.ActiveJobChanged -= AppSettings_ActiveJobChanged;
			EventHandler.ReadingInserted -= EventHandler_ReadingInserted;
			EventHandler.EventTriggered -= EventHandler_EventTriggered;
			EventHandler.Notification -= EventHandler_Notification;
			ScheduledSync.StatusChanged -= ScheduledSync_StatusChanged;
			ScheduledSync.ProgressChanged -= ScheduledSync_ProgressChanged;
			SensorAlarm.Deleted -= SensorAlarm_Deleted;
			Alarm.AlarmUpdated -= Alarm_AlarmModified;
			Alarm.AlarmDeleted -= Alarm_AlarmModified;
			Sensor.SensorCreated -= Sensor_SensorCreated;
			MonitoringEngine.IODemux -= IO_Received;
			USBManager.DeviceAdded -= USBManager_DeviceChanged;
			USBManager.DeviceRemoved -= USBManager_DeviceChanged;
			ErrorHandler.EventLog.EntryWritten -= EventLog_EntryWritten;

			foreach (CallemexIOStreamAdapter adapter in MonitoringEngine.Adapters)
			{
				INetworkProvider provider = adapter.Stream as INetworkProvider;
				if (provider != null && provider.NetworkProvider == ProvideNetworkCommand)
				{
					provider.NetworkProvider = null;
				}
			}

			lock (logProgress)
			{
				foreach (ProgressNotificationForm progress in logProgress.Values.ToList())
				{
					progress.Close();
				}
			}

			timeGraph.DataProvider = null;
			if (dataProvider != null)
			{
				dataProvider.Dispose();
				dataProvider = null;
			}
			slvSensors.SensorContainer = null;
			dashboard.SensorContainer = null;
			IDisposable container = sensorContainer as IDisposable;
			if (container != null)
			{
				container.Dispose();
			}

			trayIcon.Visible = false;
		}

		/// <summary>
		/// Makes the sensor list or the dashboard the sensor control, hands it the selection and
		/// hides the other one.
		/// </summary>
		private void ApplySensorView(SensorView view)
		{
			ISensorControl old = sensorControl;
			if (view == SensorView.Dashboard)
			{
				sensorControl = dashboard;
			}
			else
			{
				sensorControl = slvSensors;
			}

			dashboard.Visible = view == SensorView.Dashboard;
			slvSensors.Visible = !dashboard.Visible;
			tsmiDashboardView.Checked = dashboard.Visible;
			tsmiListView.Checked = slvSensors.Visible;

			if (old != null && old != sensorControl)
			{
				old.SensorContainer = null;
			}
			sensorControl.RawData = tsmiRawData.Checked;
			sensorControl.SensorContainer = sensorContainer;
			SelectedSensors_Changed(sensorControl, EventArgs.Empty);
		}

		/// <summary>
		/// Rebuilds the grouping list, the selection and the menus for the active job as a job
		/// change does, and releases the selection it replaces.
		/// </summary>
		private void ReloadGrouping()
		{
			IDisposable oldContainer = sensorContainer as IDisposable;
			int jobID = AppSettings.ActiveJobID;
			AppSettings_ActiveJobChanged(jobID, jobID);
			if (oldContainer != null)
			{
				oldContainer.Dispose();
			}
		}

		/// <summary>
		/// Lists the devices that the engine's plug-ins provide, and lets each network provider
		/// hand out the mailbox commands.
		/// </summary>
		private void PopulateDevices()
		{
			lvwDevices.BeginUpdate();
			lvwDevices.Items.Clear();
			using (JalvirenDataContext db = Database.CreateDataContext())
			{
				db.ObjectTrackingEnabled = false;
				foreach (CallemexIOStreamAdapter adapter in MonitoringEngine.Adapters)
				{
					ICallemexIOStream dev = adapter.Stream;
					int devID = dev.LookupID();
					DB.Device dbdev = db.Device.Single(d => d.ID == devID);

					ListViewItem lvi = new ListViewItem(new string[]
					{
						dbdev.Name,
						dbdev.Timer.HasValue ? TimeSpan.FromMilliseconds(dbdev.Timer.Value).UserFriendlyString() : string.Empty
					}, dev.Connected ? 3 : 4);
					lvi.Tag = dev;
					lvwDevices.Items.Add(lvi);

					INetworkProvider provider = dev as INetworkProvider;
					if (provider != null)
					{
						provider.NetworkProvider = ProvideNetworkCommand;
					}
				}
			}
			lvwDevices.EndUpdate();
			RefreshDeviceMenus();
		}

		/// <summary>
		/// A device was plugged or unplugged; the engine, which heard of it first, has taken it up
		/// or let it go, so the Devices tab lists the engine's devices again.
		/// </summary>
		private void USBManager_DeviceChanged(string devicePath)
		{
			PopulateDevices();
		}

		/// <summary>
		/// One Monitor menu entry per loaded monitor plug-in, each opening its configuration.
		/// </summary>
		private void PopulateMonitorMenu()
		{
			foreach (IMonitor monitor in MonitorManager.Monitors)
			{
				ToolStripMenuItem item = new ToolStripMenuItem(monitor.Name + "...", null, menuMonitorItem_Click);
				item.Tag = monitor;
				menuMonitor.DropDownItems.Add(item);
			}
			menuMonitor.Enabled = menuMonitor.DropDownItems.Count > 0;
		}

		/// <summary>
		/// The IDs of the selected rows that are nodes.
		/// </summary>
		private List<int> SelectedNodeIDs()
		{
			return lvwGrouping.SelectedItems.Cast<ListViewItem>().Where(i => i.Tag is Node).Select(i => ((Node)i.Tag).ID).ToList();
		}

		/// <summary>
		/// The group under a screen point of the grouping list, or null.
		/// </summary>
		private SensorGroup GroupAt(int screenX, int screenY)
		{
			Point point = lvwGrouping.PointToClient(new Point(screenX, screenY));
			ListViewItem item = lvwGrouping.GetItemAt(point.X, point.Y);
			return item != null ? item.Tag as SensorGroup : null;
		}

		/// <summary>
		/// The Analytics server that the gateway was commissioned on.
		/// </summary>
		private static APIClientInfo GetAnalyticsDestination()
		{
			APIClientInfo destination = APIDestinationConfigurationHandler.GetAPIDestinaton(AppSettings.APIServerName);
			if (destination == null)
			{
				throw new InvalidOperationException("No Analytics server has been chosen for this gateway");
			}
			return destination;
		}

		/// <summary>
		/// Logs in to the gateway's Analytics server as the gateway.
		/// </summary>
		private static AnalyticsClient CreateGatewayClient()
		{
			return new AnalyticsClient(GetAnalyticsDestination(), AppSettings.GatewayID, AppSettings.GatewayKey, Program.UserAgent);
		}

		/// <summary>
		/// Asks for a user name or, hidden as it is typed, a password; null when cancelled.
		/// </summary>
		private string AskCredential(string prompt, bool secret)
		{
			using (InputForm form = new InputForm(prompt, string.Empty))
			{
				form.Text = "Analytics Login";
				foreach (TextBox box in form.Controls.OfType<TextBox>())
				{
					box.UseSystemPasswordChar = secret;
				}
				return form.ShowDialog(this) == DialogResult.OK ? form.Value : null;
			}
		}

		/// <summary>
		/// Runs the work in one transaction on a worker while a progress dialog shows, and returns
		/// what it threw after rolling back, or null once committed.
		/// </summary>
		private Exception RunInTransaction(string title, string prompt, Action<SqlCeTransaction> work)
		{
			Exception error = null;
			using (BackgroundWorker worker = new BackgroundWorker())
			{
				// Connections are per thread, so the transaction is begun on the worker.
				worker.DoWork += delegate(object o, DoWorkEventArgs ev)
				{
					using (SqlCeTransaction transaction = Database.Connection.BeginTransaction())
					{
						try
						{
							work(transaction);
							transaction.Commit();
						}
						catch (Exception ex)
						{
							transaction.Rollback();
							error = ex;
						}
					}
				};

				using (ProgressForm progress = new ProgressForm(worker))
				{
					progress.Text = title;
					progress.Prompt = prompt;
					progress.ShowDialog(this);
				}
			}
			return error;
		}

		/// <summary>
		/// Deletes the sensors with every row that refers to them, children first, and unlinks the
		/// sensors that used them for temperature compensation.
		/// </summary>
		private static void DeleteSensors(IEnumerable<int> sensorIDs, SqlCeTransaction transaction)
		{
			string[] statements = new string[]
			{
				"DELETE FROM SensorData WHERE Sensor = @sensorID",
				"DELETE FROM Event WHERE SensorAlarmID IN (SELECT ID FROM SensorAlarm WHERE SensorID = @sensorID)",
				"DELETE FROM SensorAlarmTarget WHERE SensorAlarmID IN (SELECT ID FROM SensorAlarm WHERE SensorID = @sensorID)",
				"DELETE FROM SensorAlarm WHERE SensorID = @sensorID",
				"DELETE FROM SensorGroupRel WHERE SensorID = @sensorID",
				"UPDATE Sensor SET TempSensorID = NULL WHERE TempSensorID = @sensorID",
				"DELETE FROM Sensor WHERE ID = @sensorID"
			};

			foreach (int sensorID in sensorIDs)
			{
				foreach (string statement in statements)
				{
					using (SqlCeCommand cmd = Database.NewCommand(statement, transaction))
					{
						cmd.Parameters.AddWithValue("@sensorID", sensorID);
						cmd.ExecuteNonQuery();
					}
				}
			}
		}

		/// <summary>
		/// Logs a failed delete and tells the user that nothing was deleted.
		/// </summary>
		private void ShowDeleteError(Exception error)
		{
			if (error != null)
			{
				ErrorHandler.Handle(error, false);
				MessageBox.Show("Nothing was deleted: " + error.Message, "Delete Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion
	}
}

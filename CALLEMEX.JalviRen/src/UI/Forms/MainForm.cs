/*
 * These MainForm handlers receive notifications from node monitoring, reading inserts, scheduled
 * sync, alarm events, sensor creation and job changes, and apply them to the grouping list, event
 * list, gateway labels, status strip and tray icon. Handlers that may be called off the UI thread
 * check InvokeRequired and re-enter themselves through BeginInvoke or Invoke. They share the
 * groupingMode setting, the logProgress dictionary of open log-download windows (guarded by a
 * lock), and the alarmActive flag that drives the window and tray icon. The context-menu methods
 * rebuild the alarm and group submenus and link or unlink the selected sensors through a data
 * context, raising change notifications after SubmitChanges.
 */
namespace CALLEMEX.JalviRen.UI.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlServerCe;
    using System.Drawing;
    using System.Linq;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using CALLEMEX.JalviRen.Actions;
    using CALLEMEX.JalviRen.Data;
    using CALLEMEX.JalviRen.DB;
    using CALLEMEX.JalviRen.UI.Controls;
    using CALLEMEX.JalviRen.Engine;
    using CALLEMEX.Common.UI.Controls;
    using CALLEMEX.Common.UI.Forms;
    using CALLEMEX.IO;
    using Alarm = CALLEMEX.JalviRen.DB.Alarm;

    public partial class MainForm : Form
    {
        /// <summary>
        /// Shows a node's new state in its row and opens, reactivates or closes the log-download
        /// progress window for that node, keyed by phyID in logProgress.
        /// </summary>
        private void NodeStateMonitor_NodeStateChanged(int phyID, NodeState newState)
        {
            // Only node mode has node rows; a group row's Tag is not a Node.
            if (groupingMode != GroupingMode.Node) return;
            if (this.InvokeRequired && groupingMode == GroupingMode.Node)
            {
                // BeginInvoke queues this same method on the UI thread with the same arguments and
                // does not wait for it, so the monitor's thread is not blocked; the return keeps
                // the rest of the method on the UI thread.
                this.BeginInvoke(new NodeStateChangedEventHandler(NodeStateMonitor_NodeStateChanged), new object[] { phyID, newState });
                return;
            }

            // Rows are searched in order by PhyID, and the return after the first match means only
            // one row is updated.
            foreach (ListViewItem item in lvwGrouping.Items)
            {
                if (((Node)item.Tag).PhyID == phyID)
                {
                    // Column 2 holds the state text; the same index is checked below to decide
                    // whether to re-sort.
                    item.SubItems[2].Text = newState.ToString();

                    // Normal and any state not named in the switch keep Color.Empty, which is
                    // written to the cell's background after the switch.
                    Color color = Color.Empty;
                    switch (newState)
                    {
                        case NodeState.Diagnostics:
                            color = Color.Cyan;
                            break;
                        case NodeState.TxLog:
                            color = Color.Green;

                            // The lock is needed because the FormClosed handler below also removes
                            // entries from logProgress.
                            lock (logProgress)
                            {
                                ProgressNotificationForm progress;
                                // The first TxLog for a node creates and shows a window. A later
                                // TxLog while that window is still open reuses it rather than
                                // opening a second one.
                                if (!logProgress.TryGetValue(phyID, out progress))
                                {
                                    int receivedReadings, totalReadings, duplicateReadings;
                                    // The counts only set the window's opening text. For example
                                    // phyID 7 with 12 of 40 readings and 0 duplicates shows
                                    // "Receiving log data from 7", then "(12/40 readings)" and "(0
                                    // duplicates)" on separate lines.
                                    NodeStateMonitor.GetLogStatus(phyID, out
                                        receivedReadings, out totalReadings, out duplicateReadings);
                                    progress = new ProgressNotificationForm(string.Format(
                                        "Receiving log data from {0}{1}({2}/{3} readings){1}({4} duplicates)",
                                        phyID, Environment.NewLine, receivedReadings,
                                        totalReadings, duplicateReadings));
                                    progress.TopMost = true;
                                    // Keeping phyID in Tag lets the close handler recover its
                                    // dictionary key from the sender.
                                    progress.Tag = phyID;

                                    // The entry is removed on every kind of close, whether from
                                    // the Normal state below or from the user, so the next TxLog
                                    // for that node opens a fresh window.
                                    progress.FormClosed += delegate(object o, FormClosedEventArgs e)
                                    {
                                        int phyId = (int)((Form)o).Tag;
                                        lock (logProgress)
                                        {
                                            logProgress.Remove(phyId);
                                        }
                                    };

                                    logProgress.Add(phyID, progress);
                                    progress.Show();
                                }
                                else
                                {
                                    // A reused window is returned to its active look: unpaused,
                                    // normal text colour, and not closed by a click.
                                    progress.Paused = false;

                                    progress.ForeColor = SystemColors.ControlText;
                                    progress.ClickToClose = false;
                                }
                            }
                            break;
                        case NodeState.Normal:
                            // Closing raises FormClosed on this same thread, and that handler
                            // takes the logProgress lock again; C# locks are re-entrant for the
                            // owning thread, so this does not deadlock.
                            lock (logProgress)
                            {
                                ProgressNotificationForm progress;
                                if (logProgress.TryGetValue(phyID, out progress))
                                {
                                    progress.Close();
                                }
                            }
                            break;
                    }
                    item.SubItems[2].BackColor = color;

                    //resort if sorting by node state
                    ListViewItemComparer comparer = (ListViewItemComparer)lvwGrouping.ListViewItemSorter;
                    // The list is re-sorted only when its sorter orders by the state column, so
                    // other orderings are left alone.
                    if (comparer != null && comparer.Column == 2)
                    {
                        lvwGrouping.Sort();
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// On a job change, clears the sensor selection and rebuilds every job-dependent view.
        /// Invoke, unlike BeginInvoke, makes the caller wait until the UI has been rebuilt.
        /// </summary>
        private void AppSettings_ActiveJobChanged(int oldActiveJobID, int newActiveJobID)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new AppSettings.ActiveJobChangedEventArgs(AppSettings_ActiveJobChanged), new object[] { oldActiveJobID, newActiveJobID });
                return;
            }

            switch (groupingMode)
            {
                case GroupingMode.Node:
                    // An empty ID array gives a container with nothing selected, of the kind
                    // matching the current grouping mode; any other mode throws.
                    sensorContainer = new MultiNodeSelection(new int[0]);
                    break;
                case GroupingMode.Group:
                    sensorContainer = new MultiGroupSelection(new int[0]);
                    break;
                default:
                    throw new NotImplementedException();
            }
            // The new container is assigned before the list is repopulated. The group menu is
            // rebuilt last, and it is filtered by the now-active job ID.
            sensorControl.SensorContainer = sensorContainer;
            this.PopulateListViewGrouping();
            this.RefreshGatewayInfo();
            this.sensorAlarmBinder.SensorID = null;
            this.PopulateContextMenuGroups();
        }

        /// <summary>
        /// Adds one to the export queue label for each inserted reading, but only while the Gateway
        /// tab is showing; readings that arrive on other tabs do not change the label here.
        /// </summary>
        private void EventHandler_ReadingInserted(CallemexIOStreamAdapter adapter, SensorData reading)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MessageHandler<SensorData>(
                    EventHandler_ReadingInserted), new object[] { adapter, reading });
                return;
            }

            try
            {
                if (MainTab.SelectedTab == tabGateway)
                {
                    // The label text is parsed and incremented, for example "4" becomes "5"; text
                    // that is not a number throws FormatException, which is not caught here.
                    lblExportQueue.Text = (int.Parse(lblExportQueue.Text) + 1).ToString();
                }
            }
            catch (ObjectDisposedException err)
            {
                // ObjectDisposedException and NullReferenceException from the queued call are
                // passed to ErrorHandler.Handle with false and do not propagate.
                ErrorHandler.Handle(err, false);
            }
            catch (NullReferenceException err)
            {
                ErrorHandler.Handle(err, false);
            }
        }

        private void ScheduledSync_StatusChanged(string status)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(ScheduledSync_StatusChanged), new object[] { status });
                return;
            }

            // The status text is appended to a fixed "Syncing..." prefix, so "42%" shows as
            // "Syncing...42%".
            this.toolStripStatusExport.Text = "Syncing..." + status;
        }

        private void SensorAlarm_Deleted(SensorAlarm sa)
        {
            // After a link is deleted, the alarm state of the sensor it belonged to is worked out
            // again.
            this.RecheckAlarms(sa.SensorID);
        }

        /// <summary>
        /// Decides whether the sensor's node and the global icon can return to the no-alarm state.
        /// Single throws if no sensor has this ID.
        /// </summary>
        private void RecheckAlarms(int sensorID)
        {
            int nodeID = 0;
            bool triggered = false, historical = true;
            using (JalvirenDataContext context = Database.CreateDataContext())
            {
                Sensor sensor = context.Sensor.Single(s => s.ID == sensorID);
                sensorID = sensor.ID;
                nodeID = sensor.NodeID;

                // triggered is true when any alarm linked to this sensor has an event with no
                // OffDate, meaning it has not been cleared.
                triggered = sensor.SensorAlarm.Count(sa2 =>
                    sa2.Event.Count(e => !e.OffDate.HasValue) > 0) > 0;
                if (!triggered)
                {
                    // This check is only made when the sensor itself has no open event. It looks
                    // for open events on any sensor of the same node, so one active sensor keeps
                    // the node flagged.
                    historical = context.Event.Where(e =>
                        e.SensorAlarm.Sensor.NodeID == nodeID
                        && !e.OffDate.HasValue).Select(e => e.ID
                        ).Count() > 0;
                }
            }
            // The node icon and the global alarm state are reset only when neither the sensor nor
            // its node has an open event.
            if (!triggered && !historical)
            {
                if (groupingMode == GroupingMode.Node)
                {
                    foreach (ListViewItem item in lvwGrouping.Items)
                    {
                        if (((Node)item.Tag).ID == nodeID)
                        {
                            // Image index 0 is the node icon used when no event is open;
                            // EventHandler_EventTriggered sets 1 when events are open.
                            item.ImageIndex = 0;
                            break;
                        }
                    }
                }
                this.RefreshGlobalAlarms();
            }

            // The graph's bands are redrawn only when exactly this sensor is selected, because
            // only then does the graph show it.
            if (SelectedSensors.Length == 1 && SelectedSensors[0].ID == sensorID)
            {
                this.timeGraph.RefreshBands();
            }
        }

        /// <summary>
        /// When linkNewAlarm is set, links the saved alarm to every selected sensor in a single
        /// SubmitChanges. The alarm submenu is rebuilt in every case.
        /// </summary>
        private void Alarm_AlarmModified(Alarm alarm)
        {
            if (this.linkNewAlarm)
            {
                using (JalvirenDataContext context = Database.CreateDataContext())
                {
                    // The alarm is loaded again inside this context so that the new links attach
                    // to a tracked entity.
                    Alarm contextAlarm = context.Alarm.Single(a => a.AlarmID == alarm.AlarmID);
                    foreach (Sensor selectedSensor in SelectedSensors)
                    {
                        SensorAlarm sa = new SensorAlarm();
                        sa.SensorID = selectedSensor.ID;
                        // Adding the link to the alarm's collection sets its AlarmID, and
                        // InsertOnSubmit queues the row for the submit.
                        contextAlarm.SensorAlarm.Add(sa);
                        context.SensorAlarm.InsertOnSubmit(sa);
                    }
                    context.SubmitChanges();
                }
                if (this.sensorAlarmBinder.SensorID.HasValue)
                {
                    // The binder reloads only if it is showing a sensor's alarms.
                    this.sensorAlarmBinder.RefreshDB();
                }
            }

            this.PopulateContextMenuAlarms();
        }

        /// <summary>
        /// Gives menu and toolbar items their images from imageList by index. Items of one kind
        /// share an index: 0 for node entries, 3 for sensor entries and 10 for group entries. A
        /// missing DropDownItems key returns null, and setting Image on it throws.
        /// </summary>
        private void SetRuntimeIcons()
        {
            tsmiSensorAlarms.Image = imageList.Images[9];
            tsmiDeleteSensorEvents.Image = imageList.Images[8];
            tsmiDeleteSensor.Image = imageList.Images[3];
            tsmiViewGraph.Image = imageList.Images[12];
            tsmiGroup.Image = imageList.Images[10];

            tsddbNew.DropDownItems["tsmiNewNode"].Image = imageList.Images[0];
            tsddbNew.DropDownItems["tsmiNewSensor"].Image = imageList.Images[3];
            tsddbNew.DropDownItems["tsmiNewGroup"].Image = imageList.Images[10];
            menuFileNew.DropDownItems["menuFileNewGroup"].Image = imageList.Images[10];
            tsmiGroupByNode.Image = imageList.Images[0];
            tsmiGroupByGroup.Image = imageList.Images[10];
            tsmiDashboardView.Image = imageList.Images[11];
            menuFileNew.DropDownItems["menuFileNewNode"].Image = imageList.Images[0];
        }

        /// <summary>
        /// Uses the sync progress value in three ways: a negative value means failure, exactly 100
        /// means finished, and any other non-negative value means in progress. For example, 40
        /// shows the bar at 40, stops the countdown timer and disables syncing.
        /// </summary>
        private void ScheduledSync_ProgressChanged(int progress)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(ScheduledSync_ProgressChanged), progress);
                return;
            }

            if (progress >= 0)
            {
                if (progress == 100)
                {
                    this.lastExportSuccess = true;
                    this.RefreshGatewayInfo();
                    // On success the icon is restored, the bar is hidden, gateway info is
                    // refreshed and the countdown restarts only if scheduled export is enabled.
                    this.toolStripStatusExport.Image = this.iconExportEnable;
                    this.toolStripProgressBarExport.Visible = false;
                    //hack - DataGraph's timegraph not updating view automatically when export finishes
                    if (this.SelectedSensors.Length == 1 && AppSettings.ScheduledExportDelete)
                    {
                        // Data is reloaded only when exactly one sensor is graphed and scheduled
                        // export deletes readings, because only then can the graph's data have
                        // changed during the sync.
                        this.timeGraph.RefreshData();
                    }
                    this.timerCountdownExport.Enabled = AppSettings.ScheduledExportEnabled;

                    this.btnSync.Enabled = this.menuAnalyticsSync.Enabled = true;
                    this.jobControl1.RefreshJobs();
                }
                else
                {
                    this.timerCountdownExport.Enabled = false;
                    this.toolStripStatusExport.Image = this.iconExportInProgress;
                    this.toolStripProgressBarExport.Value = progress;
                    this.toolStripProgressBarExport.Visible = true;

                    // The sync button and the menu entry are disabled while a sync runs and
                    // enabled again on both success and failure.
                    this.btnSync.Enabled = this.menuAnalyticsSync.Enabled = false;
                }
            }
            else
            {
                // lastExportSuccess is left false until the next run that reaches 100.
                this.lastExportSuccess = false;
                this.toolStripStatusExport.Image = this.iconExportFailure;
                this.toolStripProgressBarExport.Value = 0;
                this.toolStripProgressBarExport.Visible = false;

                this.btnSync.Enabled = this.menuAnalyticsSync.Enabled = true;
                this.timerCountdownExport.Enabled = AppSettings.ScheduledExportEnabled;
            }
        }

        /// <summary>
        /// Reacts to an alarm event being triggered (State true) or cleared (State false). It
        /// updates the node icon, the global alarm flag and the tray balloon, then whichever of the
        /// Events or Gateway tabs is showing.
        /// </summary>
        private void EventHandler_EventTriggered(EventInfo eventInfo)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventDelegate(EventHandler_EventTriggered), new object[] { eventInfo });
                return;
            }

            #region sensor information
            Sensor sensor = null;
            using (JalvirenDataContext context = Database.CreateDataContext())
            {
                // Tracking is switched off because the data here is only read.
                context.ObjectTrackingEnabled = false;
                sensor = context.Sensor.Single(s => s.ID == eventInfo.SensorID);

                if (groupingMode == GroupingMode.Node)
                {
                    foreach (ListViewItem item in lvwGrouping.Items)
                    {
                        if (((Node)item.Tag).ID == sensor.NodeID)
                        {
                            // Open events are counted across the whole node; icon 1 marks a node
                            // with at least one open event and 0 marks none.
                            int count = context.Event.Where(e => e.SensorAlarm.Sensor.NodeID == sensor.NodeID && !e.OffDate.HasValue).Select(e => e.ID).Count();
                            item.ImageIndex = count > 0 ? 1 : 0;
                            break;
                        }
                    }
                }
                // Refreshing only when the event's state differs from alarmActive skips repeat
                // triggers. A clear recounts the open events, so the icon stays in alarm while any
                // other event is still open.
                if (alarmActive != eventInfo.State)
                {
                    RefreshGlobalAlarms();
                }

                if (this.WindowState == FormWindowState.Minimized)
                {
                    trayIcon.Visible = true;
                    // The balloon is shown only while the window is minimized and lasts 5000 ms.
                    // Format item {0} is the newline, which puts Alarm, Node and Sensor on
                    // separate lines.
                    trayIcon.ShowBalloonTip(5000, eventInfo.State ? "Alarm triggered" : "Alarm cleared",
                        String.Format("Alarm: {1}{0}Node: [{2}] {3}{0}Sensor: [{4}] {5}",
                        Environment.NewLine, eventInfo.AlarmName,
                        eventInfo.NodeID, eventInfo.NodeName,
                        eventInfo.SensorInput, eventInfo.SensorName),
                        eventInfo.State ? ToolTipIcon.Warning : ToolTipIcon.Info);
                }
            }
            #endregion

            if (MainTab.SelectedTab == tabEvents)
            {
                // A cleared event updates the existing row whose Tag matches its event ID; a
                // triggered event is added as a new row and the list re-sorted.
                if (!eventInfo.State)
                {
                    foreach (ListViewItem item in lvwEvents.Items)
                    {
                        if ((int)item.Tag == eventInfo.EventID)
                        {
                            item.SubItems[7].Text = eventInfo.ManuallyCleared ? "*" : "";
                            item.SubItems[colEventTimeCleared.Index].Text = eventInfo.Date.ToLocalTime().ToString(DATEFORMAT_SORTABLE);
                            // A freshly constructed item supplies the default background colour,
                            // which replaces the row's highlight.
                            item.BackColor = new ListViewItem().BackColor;
                            break;
                        }
                    }
                }
                else
                {
                    ListViewItem lvi = NewEventLVI(eventInfo);
                    lvwEvents.Items.Insert(0, lvi);
                    lvwEvents.Sort();
                }
            }
            else if (MainTab.SelectedTab == tabGateway)
            {
                // The Gateway tab's active-alarm label goes up by one for a trigger and down by
                // one for a clear, starting from its parsed text.
                int i = int.Parse(lblGatewayActiveAlarms.Text);
                i += eventInfo.State ? 1 : -1;
                lblGatewayActiveAlarms.Text = i.ToString();
            }
        }

        /// <summary>
        /// Counts uncleared events for the active job by joining each event through its link,
        /// sensor and node to the node's JobID. The window and tray icons are swapped only when the
        /// on/off state changes, and the new state is stored in alarmActive.
        /// </summary>
        private void RefreshGlobalAlarms()
        {
            int count = 0;
            using (SqlCeCommand command = Database.NewCommand(@"SELECT COUNT(1) FROM Event E JOIN SensorAlarm SA ON SA.ID = E.SensorAlarmID JOIN Sensor S ON S.ID = SA.SensorID JOIN Node N ON N.ID = S.NodeID WHERE E.OffDate IS NULL AND N.JobID = @activeJobID"))
            {
                command.Parameters.AddWithValue("@activeJobID", AppSettings.ActiveJobID);
                count = (int)command.ExecuteScalar();
            }
            // Despite its name, stateChanged holds whether any alarm is open, for example true for
            // a count of 3 and false for 0.
            bool stateChanged = count > 0;
            if (stateChanged != this.alarmActive)
            {
                this.Icon = this.trayIcon.Icon = stateChanged ? Properties.Resources.CALLEMEXAlarm : Properties.Resources.CALLEMEX;
            }

            this.alarmActive = stateChanged;
        }

        /// <summary>
        /// When a sensor is created, adds a row for its node if the node is not already listed in
        /// node mode, and always adds one to the Gateway total-sensors label.
        /// </summary>
        private void Sensor_SensorCreated(int sensorId)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(Sensor_SensorCreated), new object[] { sensorId });
                return;
            }

            Sensor sensor = null;
            using (JalvirenDataContext context = Database.CreateDataContext())
            {
                context.ObjectTrackingEnabled = false;
                System.Data.Linq.DataLoadOptions options = new System.Data.Linq.DataLoadOptions();
                // With object tracking off, LINQ to SQL does not lazy-load associations, so Node
                // must be loaded eagerly with the sensor.
                options.LoadWith<Sensor>(s => s.Node);
                context.LoadOptions = options;

                sensor = context.Sensor.Single(s => s.ID == sensorId);

                if (groupingMode == GroupingMode.Node)
                {
                    bool found = false;
                    foreach (ListViewItem lvi in lvwGrouping.Items)
                    {
                        if (((Node)lvi.Tag).ID == sensor.NodeID)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        Node node = sensor.Node;
                        // NodeLVI runs inside the using block and receives the context while it is
                        // still open.
                        ListViewItem lvi = NodeLVI(context, node);
                        lvwGrouping.Items.Add(lvi);
                        if (lvwGrouping.ListViewItemSorter != null)
                        {
                            lvwGrouping.Sort();
                        }
                    }
                }
            }
            // The label text is parsed and incremented whatever the grouping mode or tab.
            lblGatewayTotalSensors.Text = (int.Parse(lblGatewayTotalSensors.Text) + 1).ToString();
        }

        /// <summary>
        /// Returns true when any selected grouping row covers the sensor: the allGroup entry, the
        /// sensor's own node, or a group that contains it. An empty selection returns false.
        /// </summary>
        private bool IsSensorVisible(Sensor sensor)
        {
            bool visible = false;
            foreach (ListViewItem item in lvwGrouping.SelectedItems)
            {
                object tag = item.Tag;
                // Equals is called on the tag, so each selected row must have a non-null Tag.
                if (tag.Equals(allGroup))
                {
                    visible = true;
                    break;
                }
                if (tag is Node)
                {
                    if (((Node)tag).ID != sensor.NodeID)
                    {
                        continue;
                    }
                    visible = true;
                    break;
                }
                if (tag is SensorGroup)
                {
                    SensorGroup group = (SensorGroup)tag;
                    // Each selected group costs one database query, and the loop stops at the
                    // first group that contains the sensor.
                    using (JalvirenDataContext context = Database.CreateDataContext())
                    {
                        context.ObjectTrackingEnabled = false;
                        visible = context.SensorGroupRel.Count(sgr =>
                            sgr.SensorID == sensor.ID && sgr.SensorGroupID == group.GroupID) > 0;
                    }
                    if (visible)
                    {
                        break;
                    }
                }
            }
            return visible;
        }

        /// <summary>
        /// Rebuilds the group submenu for the active job, sorted by name. The first two entries are
        /// fixed and are kept; the separator shows only when at least one group is added.
        /// </summary>
        private void PopulateContextMenuGroups()
        {
            while (this.tsmiGroup.DropDownItems.Count > 2)
            {
                this.tsmiGroup.DropDownItems.RemoveAt(2);
            }
            bool popd = false;
            using (JalvirenDataContext context = Database.CreateDataContext())
            {
                context.ObjectTrackingEnabled = false;

                foreach (SensorGroup group in context.SensorGroup.Where(sg => sg.JobID == AppSettings.ActiveJobID).OrderBy(sg => sg.GroupName))
                {
                    // Each item keeps its SensorGroup in Tag and gets a name of "tsmiGroup_"
                    // followed by the group ID, and all items share the click handler.
                    ToolStripMenuItem tsmi = new ToolStripMenuItem(group.GroupName, null, tsmiGroup_GroupClick, "tsmiGroup_" + group.GroupID);
                    tsmi.Tag = group;
                    this.tsmiGroup.DropDownItems.Add(tsmi);
                    popd = true;
                }
            }

            tsmiCtxtGroupSep.Visible = popd;
        }

        /// <summary>
        /// Rebuilds the alarm submenu from every alarm, with no job filter, keeping the first two
        /// fixed entries. The separator shows only if any alarm is added.
        /// </summary>
        private void PopulateContextMenuAlarms()
        {
            bool popd = false;
            while (this.tsmiSensorAlarms.DropDownItems.Count > 2)
            {
                this.tsmiSensorAlarms.DropDownItems.RemoveAt(2);
            }
            using (JalvirenDataContext context = Database.CreateDataContext())
            {
                foreach (Alarm alarm in context.Alarm)
                {
                    ToolStripMenuItem tsmi = new ToolStripMenuItem(alarm.AlarmName, null, tsmiSensorAlarm_AlarmClick, "tsmiSensorAlarm_" + alarm.AlarmID);
                    tsmi.Tag = alarm;
                    this.tsmiSensorAlarms.DropDownItems.Add(tsmi);
                    popd = true;
                }
            }

            tsmiCtxtAlarmSep.Visible = popd;
        }

        /// <summary>
        /// A Checked item unlinks the alarm from each selected sensor after the user confirms. An
        /// Unchecked or Indeterminate item links it to each selected sensor that lacks it. Added
        /// and deleted notifications are raised only after SubmitChanges succeeds.
        /// </summary>
        private void tsmiSensorAlarm_AlarmClick(object source, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)source;
            Alarm alarm = (Alarm)tsmi.Tag;

            List<SensorAlarm> deleteSA = new List<SensorAlarm>();
            List<SensorAlarm> insertSA = new List<SensorAlarm>();

            if (tsmi.CheckState == CheckState.Checked)
            {
                if (MessageBox.Show("Unlinking this alarm will also unlink attached targets and delete events. Are you sure you wish to unlink the selected alarm?", "Confirm Unlink", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            }

            using (JalvirenDataContext context = Database.CreateDataContext())
            {
                foreach (Sensor sensor in SelectedSensors)
                {
                    Sensor contextSensor = context.Sensor.Single(s => s.ID == sensor.ID);
                    switch (tsmi.CheckState)
                    {
                        case CheckState.Checked:
                            // Single needs exactly one link between each selected sensor and this
                            // alarm, otherwise it throws InvalidOperationException. The link's
                            // events and targets are queued for deletion before the link itself.
                            SensorAlarm sa = contextSensor.SensorAlarm.Single(a => a.AlarmID == alarm.AlarmID);
                            context.Event.DeleteAllOnSubmit(sa.Event);
                            sa.Event.Clear();
                            context.SensorAlarmTarget.DeleteAllOnSubmit(sa.SensorAlarmTarget);
                            sa.SensorAlarmTarget.Clear();
                            contextSensor.SensorAlarm.Remove(sa);
                            context.SensorAlarm.DeleteOnSubmit(sa);
                            // The real link is being deleted, so a new object holding just its
                            // SensorID and AlarmID is what the Deleted notification receives.
                            SensorAlarm sa2 = new SensorAlarm();
                            sa2.SensorID = sensor.ID;
                            sa2.AlarmID = alarm.AlarmID;
                            deleteSA.Add(sa2);
                            break;
                        case CheckState.Unchecked:
                        case CheckState.Indeterminate:
                            SensorAlarm sa3 = contextSensor.SensorAlarm.SingleOrDefault(r => r.AlarmID == alarm.AlarmID);
                            if (sa3 == null)
                            {
                                sa3 = new SensorAlarm();
                                sa3.AlarmID = alarm.AlarmID;
                                // Adding the new link to the sensor's collection supplies its
                                // SensorID; only sensors that received a new link are put in
                                // insertSA.
                                contextSensor.SensorAlarm.Add(sa3);
                                context.SensorAlarm.InsertOnSubmit(sa3);
                                insertSA.Add(sa3);
                            }
                            break;
                    }
                }
                context.SubmitChanges();
            }

            foreach (SensorAlarm sa in deleteSA)
            {
                SensorAlarm.InvokeDeleted(sa);
            }
            foreach (SensorAlarm sa in insertSA)
            {
                SensorAlarm.InvokeAdded(sa);
            }
        }

        /// <summary>
        /// Adds every selected sensor to the group or removes them, depending on the item's check
        /// state, and then flips the check. InvokeBeforeDelete is raised before the submit, while
        /// InvokeAfterDelete and InvokeAdded are raised after it.
        /// </summary>
        private void tsmiGroup_GroupClick(object source, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)source;
            SensorGroup group = (SensorGroup)tsmi.Tag;

            List<int> changedSensor = new List<int>();
            using (JalvirenDataContext context = Database.CreateDataContext())
            {
                foreach (Sensor sensor in SelectedSensors)
                {
                    Sensor contextSensor = context.Sensor.Single(s => s.ID == sensor.ID);
                    switch (tsmi.CheckState)
                    {
                        case CheckState.Checked:
                            // Single throws if a selected sensor is not in this group.
                            SensorGroupRel sgr = contextSensor.SensorGroupRel.Single(r => r.SensorGroupID == group.GroupID);
                            contextSensor.SensorGroupRel.Remove(sgr);
                            context.SensorGroupRel.DeleteOnSubmit(sgr);
                            SensorGroupRel.InvokeBeforeDelete(sensor.ID, group.GroupID);
                            changedSensor.Add(sensor.ID);
                            break;
                        case CheckState.Unchecked:
                        case CheckState.Indeterminate:
                            // Sensors already in the group are skipped, so changedSensor holds
                            // only the sensors whose membership actually changed.
                            SensorGroupRel sgr2 = contextSensor.SensorGroupRel.SingleOrDefault(r => r.SensorGroupID == group.GroupID);
                            if (sgr2 == null)
                            {
                                sgr2 = new SensorGroupRel();
                                sgr2.SensorGroupID = group.GroupID;
                                contextSensor.SensorGroupRel.Add(sgr2);
                                context.SensorGroupRel.InsertOnSubmit(sgr2);
                                changedSensor.Add(sensor.ID);
                            }
                            break;
                    }
                }

                context.SubmitChanges();
            }

            // Indeterminate becomes Checked because, after the loop, every selected sensor belongs
            // to the group.
            switch (tsmi.CheckState)
            {
                case CheckState.Checked:
                    tsmi.CheckState = CheckState.Unchecked;
                    foreach (int sensorId in changedSensor)
                    {
                        SensorGroupRel.InvokeAfterDelete(sensorId, group.GroupID);
                    }
                    break;
                case CheckState.Unchecked:
                case CheckState.Indeterminate:
                    tsmi.CheckState = CheckState.Checked;
                    foreach (int sensorId in changedSensor)
                    {
                        SensorGroupRel.InvokeAdded(sensorId, group.GroupID);
                    }
                    break;
            }
        }
    }
}

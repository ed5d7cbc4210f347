/*
 * Shows every stored alarm in a details list, lets the user sort it by column, and opens a
 * configuration dialog for a new or selected alarm or deletes the selected alarms with their
 * dependent rows. loadAlarmData rebuilds the list from the database and stores each Alarm object
 * in its item's Tag. The configure and delete handlers read the alarm back from that Tag.
 * Selection changes decide which toolbar buttons and context menu items are usable. After a dialog
 * the list is reloaded, while deletions remove items in place and raise notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using CALLEMEX.JalviRen.UI.Controls;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.UI.Forms
{
    public partial class AlarmForm : Form
    {
        public AlarmForm()
        {
            this.InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.loadAlarmData();
        }

        private void loadAlarmData()
        {
            this.lvwAlarms.BeginUpdate();
            this.lvwAlarms.Items.Clear();
            using (JalvirenDataContext ctx = Database.CreateDataContext())
            {
                foreach (Alarm alarm in ctx.Alarm)
                {
                    // A non-negative count is a time in seconds, so 90 shows as "00:01:30". A
                    // negative count is a number of readings, so -3 shows as "3 readings".
                    string onText = alarm.OnSeconds >= 0 ? TimeSpan.FromSeconds(Convert.ToDouble(alarm.OnSeconds)).ToString() : string.Format("{0} readings", -alarm.OnSeconds);
                    string offText = alarm.OffSeconds >= 0 ? TimeSpan.FromSeconds(Convert.ToDouble(alarm.OffSeconds)).ToString() : string.Format("{0} readings", -alarm.OffSeconds);
                    // The seven values line up with the seven column headers, from Name through
                    // Off Duration.
                    ListViewItem lvi = new ListViewItem(new string[] {
                        alarm.AlarmName,
                        alarm.OnOp.ToString(),
                        alarm.OnValue.ToString(),
                        onText,
                        alarm.OffOp.ToString(),
                        alarm.OffValue.ToString(),
                        offText,
                    });
                    lvi.ImageIndex = 0;
                    // The configure and delete handlers cast this Tag back to Alarm, so every item
                    // must carry one.
                    lvi.Tag = alarm;
                    this.lvwAlarms.Items.Add(lvi);
                }
            }
            // Calling the handler directly makes the button and menu state match the rebuilt list,
            // in which nothing is selected yet.
            this.lvwAlarms_SelectedIndexChanged(this.lvwAlarms, EventArgs.Empty);
            this.lvwAlarms.EndUpdate();
        }

        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListView listView = (ListView)sender;
            ListViewItemComparer sorter = (ListViewItemComparer)listView.ListViewItemSorter;

            // Clicking a new column, or the first click of all, starts an ascending sort on it and
            // moves the "*" marker to its header. Clicking the same column again only flips the
            // sort direction.
            if (sorter == null || sorter.Column != e.Column)
            {
                listView.ListViewItemSorter = new ListViewItemComparer(e.Column);

                ColumnHeader column = listView.Columns[e.Column];
                if (!column.Text.StartsWith("*"))
                {
                    column.Text = "*" + column.Text;
                }

                // At most one header carries the marker at a time, so the loop stops after
                // unmarking the first one it finds.
                for (int i = 0; i < listView.Columns.Count; i++)
                {
                    if (i != e.Column)
                    {
                        ColumnHeader lastcolumn = listView.Columns[i];
                        if (lastcolumn.Text.StartsWith("*"))
                        {
                            lastcolumn.Text = lastcolumn.Text.Substring(1);
                            break;
                        }
                    }
                }

                listView.Sorting = SortOrder.Ascending;
            }
            else
            {
                listView.Sorting = listView.Sorting == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            }

            listView.Sort();
        }

        private void lvwAlarms_SelectedIndexChanged(object sender, EventArgs e)
        {
            int n = this.lvwAlarms.SelectedIndices.Count;
            // Configure needs exactly one selected alarm, while delete accepts any number. The
            // context menu is attached only while something is selected.
            this.ctxtConfigAlarm.Enabled = this.tsbConfigureAlarm.Enabled = n == 1;
            this.tsbDeleteAlarm.Enabled = n > 0;
            this.lvwAlarms.ContextMenuStrip = n > 0 ? this.ctxtAlarm : null;
        }

        private void tsNewAlarm_Click(object sender, EventArgs e)
        {
            using (AlarmConfig form = new AlarmConfig())
            {
                if (form.ShowDialog() == DialogResult.OK)
                    this.loadAlarmData();
            }
        }

        private void tsbConfigureAlarm_Click(object sender, EventArgs e)
        {
            // This guard matters because double-clicking the list also calls this handler,
            // whatever the selection.
            if (this.lvwAlarms.SelectedItems.Count == 1)
            {
                AlarmConfig form = new AlarmConfig((Alarm)this.lvwAlarms.SelectedItems[0].Tag);
                form.ShowDialog();
                // The list is reloaded whatever result the dialog returns.
                this.loadAlarmData();
            }
        }

        private void tsbDeleteAlarm_Click(object sender, EventArgs e)
        {
            List<SensorAlarm> updated = new List<SensorAlarm>();
            using (JalvirenDataContext ctx = Database.CreateDataContext())
            {
                if (MessageBox.Show("Deleting the selected alarm(s) will unlink it from all sensors and remove the correponding events and targets. Are you sure you want to delete the selected alarm(s)?", "Confirm delete", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    // Indices are handled from highest to lowest so that RemoveAt does not shift
                    // indices still waiting. With items 1 and 3 selected, 3 is removed first.
                    // Going the other way, removing 1 would move item 3 to index 2.
                    foreach (int i in lvwAlarms.SelectedIndices.Cast<int>().OrderByDescending(i => i))
                    {
                        Alarm alarm = (Alarm)lvwAlarms.Items[i].Tag;
                        // AddRange runs the query now, before the deletes below, so the links are
                        // captured while they still exist and can be reported afterwards.
                        updated.AddRange(ctx.SensorAlarm.Where(sa => sa.AlarmID == alarm.AlarmID));
                        // Event and target rows that point at this alarm's SensorAlarm rows are
                        // deleted first. The SensorAlarm rows go next and the Alarm row last, so
                        // no remaining row still references a deleted one.
                        using (SqlCeCommand comm = Database.NewCommand("DELETE FROM Event WHERE SensorAlarmID IN (SELECT ID FROM SensorAlarm WHERE AlarmID = @alarmId)"))
                        {
                            comm.Parameters.AddWithValue("@alarmId", alarm.AlarmID);
                            comm.ExecuteNonQuery();
                        }
                        using (SqlCeCommand comm = Database.NewCommand("DELETE FROM SensorAlarmTarget WHERE SensorAlarmID IN (SELECT ID FROM SensorAlarm WHERE AlarmID = @alarmID)"))
                        {
                            comm.Parameters.AddWithValue("@alarmId", alarm.AlarmID);
                            comm.ExecuteNonQuery();
                        }
                        using (SqlCeCommand comm = Database.NewCommand("DELETE FROM SensorAlarm WHERE AlarmID = @alarmId"))
                        {
                            comm.Parameters.AddWithValue("@alarmId", alarm.AlarmID);
                            comm.ExecuteNonQuery();
                        }
                        using (SqlCeCommand comm = Database.NewCommand("DELETE FROM Alarm WHERE AlarmID = @alarmId"))
                        {
                            comm.Parameters.AddWithValue("@alarmId", alarm.AlarmID);
                            comm.ExecuteNonQuery();
                        }

                        lvwAlarms.Items.RemoveAt(i);
                        Alarm.InvokeAlarmDeleted(alarm);
                    }

                    // Sensor links are announced only after all selected alarms are gone and their
                    // own deletion notices are raised.
                    foreach (SensorAlarm sa in updated)
                        SensorAlarm.InvokeDeleted(sa);
                }

            }
        }

    }
}

/*
 * Loads jobs from the database into a list view and lets the user create, edit, rename, delete,
 * activate, copy and paste them. RefreshJobs rebuilds the list from a fresh data context and
 * stores each Job in its item's Tag, which every handler reads back. The active job comes from
 * AppSettings.ActiveJobID and is drawn bold with image 3. lvwJobs_SelectedIndexChanged decides
 * which buttons and menu items are enabled, and several click handlers repeat those checks
 * themselves. Copy only records a job ID, Paste copies from that job into the selected one, and
 * Delete hands a comma-joined ID list to a background worker that clears dependent tables in one
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.UI.Controls
{
    public partial class JobControl : UserControl
    {
        /// <summary>
        /// Raised at the end of tsmiPasteJob_Click with the ID of the job pasted into, whether or
        /// not the paste dialog was confirmed.
        /// </summary>
        public event EventHandler<JobPastedEventArgs> JobPasted;

        public JobControl()
        {
            InitializeComponent();
        }

        protected virtual void OnJobPasted(JobPastedEventArgs e)
        {
            if (JobPasted != null)
            {
                JobPasted(this, e);
            }
        }

        private void JobControl_Resize(object sender, EventArgs e)
        {
            // Splits the list width across four buttons with three 10-pixel gaps: a list 376 wide
            // gives (376 - 30) / 4 = 86 per button.
            btnDelete.Width = btnActivate.Width = (lvwJobs.Width - 30) / 4;
            btnEdit.Width = btnDelete.Width;
            btnNew.Width = btnDelete.Width;

            // Buttons line up from the list's left edge, each 10 pixels after the previous one;
            // with left 14 and width 86 they start at 14, 110, 206 and 302.
            btnNew.Left = lvwJobs.Left;
            btnEdit.Left = btnNew.Right + 10;
            btnDelete.Left = btnEdit.Right + 10;
            btnActivate.Left = btnDelete.Right + 10;
        }

        private void JobControl_Load(object sender, EventArgs e)
        {
            // Set up list view sorting
            lvwJobs.ListViewItemSorter = new ListViewItemComparer(2); // Column 2 = 'Created'
            // Comparer and order are set before the first RefreshJobs, which calls Sort once its
            // items are added.
            lvwJobs.Sorting = SortOrder.Descending;

            // Skips database access while the control is hosted in the designer.
            if (!DesignMode)
            {
                RefreshJobs();
            }
        }

        public void RefreshJobs()
        {
            // Read once to style the active row; the archive filter below reads
            // AppSettings.ActiveJobID again inside its lambda.
            int activeJobID = AppSettings.ActiveJobID;

            lvwJobs.BeginUpdate();
            lvwJobs.Items.Clear();

            // Each refresh uses its own short-lived context, so the Job objects kept in Tag
            // outlive it; handlers that save load a fresh row from a new context.
            using (var db = Database.CreateDataContext())
            {
                var jobs = from j in db.Job
                           select j;

                // With archived jobs hidden, the active job is still listed even if it is
                // archived, so the active job stays visible.
                if (!chkShowArchived.Checked)
                    jobs = jobs.Where(j => j.Archived == false || j.ID == AppSettings.ActiveJobID);

                foreach (var job in jobs)
                {
                    // Columns are name, ID and creation time converted to local time as
                    // yy/MM/dd-HH:mm:ss; btnNew_Click stores Created in UTC.
                    var item = new ListViewItem(new string[]{ job.Name, job.ID.ToString(), job.Created.ToLocalTime().ToString("yy/MM/dd-HH:mm:ss") });
                    item.Tag = job;
                    if (job.Archived)
                        item.ForeColor = SystemColors.GrayText;
                    if (job.ID == activeJobID)
                    {
                        // btnActivate_Click applies this same bold font and image 3 in place
                        // instead of reloading.
                        item.Font = new Font(item.Font, FontStyle.Bold);
                        item.ImageIndex = 3;
                    }
                    lvwJobs.Items.Add(item);
                }
            }

            lvwJobs.Sort();
            lvwJobs.EndUpdate();
        }

        private void lvwJobs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Despite their names, editable becomes true when the selection holds job 0 and
            // selected when it holds the active job; the loop stops once both are found.
            int c = lvwJobs.SelectedIndices.Count;

            bool editable = false, selected = false;
            if (c > 0)
            {
                foreach (ListViewItem item in lvwJobs.SelectedItems)
                {
                    var job = (Job)item.Tag;
                    if (job.ID == 0) // "Default" job is not editable/deleted but can be activated.
                        editable = true;
                    if (job.ID == AppSettings.ActiveJobID)
                        selected = true;
                    if (editable && selected)
                        break;
                }
            }

            // With one row selected: Edit unless it is job 0, Activate unless it is already
            // active, Copy always, and Paste only if a copied ID exists that differs from this
            // job.
            if (c == 1)
            {
                var job = (Job)lvwJobs.SelectedItems[0].Tag;
                tsmiEditJob.Enabled = btnEdit.Enabled = !editable;
                tsmiActivateJob.Enabled = btnActivate.Enabled = (job.ID != AppSettings.ActiveJobID);

                tsmiCopyJob.Enabled = true;
                tsmiPasteJob.Enabled = _copyJobID.HasValue && (_copyJobID.Value != job.ID);
            }
            else
            {
                // With no rows or several rows selected, only Delete can remain enabled.
                tsmiCopyJob.Enabled = tsmiPasteJob.Enabled = btnActivate.Enabled = tsmiActivateJob.Enabled = 
                tsmiEditJob.Enabled = btnEdit.Enabled = false;
            }

            // Delete needs at least one row and neither job 0 nor the active job in the selection.
            tsmiDeleteJob.Enabled = btnDelete.Enabled = (c > 0) && !editable && !selected;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            using (var newJobForm = new Forms.NewJob())
            {
                if (newJobForm.ShowDialog() == DialogResult.OK)
                {
                    var job = newJobForm.Job;
                    // The ID comes from the AppSettings counter, not from the database; the
                    // post-increment leaves the counter at the next free value.
                    job.ID = AppSettings.NextJobID++;
                    job.Modified= job.Created = DateTime.UtcNow;

                    using (var db = Database.CreateDataContext())
                    {
                        db.Job.InsertOnSubmit(job);

                        // Import runs on the same context before the single SubmitChanges, so the
                        // new job and its pasted content are submitted in one call; no change
                        // lists are needed here.
                        if (newJobForm.ImportOptions != JobImportOptions.None)
                        {
                            // Paste options...
                            Job.Paste(job, db, newJobForm.ImportJobID, newJobForm.ImportOptions, null, null, null);
                        }

                        db.SubmitChanges();
                    }
                    RefreshJobs();
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Make sure no selected items have the default job ID (0) and which is the active job.

            bool containsDefaultJob = false, containsActiveJob = false;
            // Also reached from the context menu, so the default and active checks are repeated
            // here; job 0 is tested first, so a selection holding both reports only the default
            // job.
            foreach (ListViewItem item in lvwJobs.SelectedItems)
            {
                var job = (Job)item.Tag;
                if (job.ID == 0)
                    containsDefaultJob = true;
                else
                    if (job.ID == AppSettings.ActiveJobID)
                        containsActiveJob = true;
            }
            if (containsDefaultJob)
            {
                MessageBox.Show("The default job cannot be deleted", "JalviRen");
                return;
            }
            if (containsActiveJob)
            {
                MessageBox.Show("The active job cannot be deleted", "JalviRen");
                return;
            }

            if (MessageBox.Show(
                "CAUTION: Deleting job(s) will delete all associated:\r\n\t* Nodes\r\n\t* Groups\r\n\t* Sensors\r\n\t* Data\r\n\t* Linked alarms\r\n\t* Events\r\n\r\nAre you sure you wish to proceed?",
                "Confirm delete",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                // Builds a list such as "3,7,12", which bgworkerDelete_DoWork places inside each
                // IN (...) clause.
                string ids = string.Join(",", lvwJobs.SelectedItems.Cast<ListViewItem>().ToList().ConvertAll<string>(
                    delegate(ListViewItem lvi) { return ((Job)lvi.Tag).ID.ToString(); }).ToArray());

                using (var progress = new Common.UI.Forms.ProgressForm(bgworkerDelete, ids))
                {
                    progress.Text = "Deleting Jobs";
                    progress.Prompt = "Deleting jobs...";
                    progress.ShowDialog();
                }
                
                // The rebuilt list has no selection, so every selection-dependent command is
                // disabled.
                RefreshJobs();
                btnEdit.Enabled = tsmiEditJob.Enabled =
                    btnDelete.Enabled = tsmiDeleteJob.Enabled =
                    btnActivate.Enabled = tsmiActivateJob.Enabled =
                    tsmiCopyJob.Enabled = tsmiPasteJob.Enabled = false;
            }
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            // Takes the first selected row; both triggers are enabled only when exactly one row is
            // selected.
            var j = lvwJobs.SelectedItems[0];

            AppSettings.ActiveJobID = ((Job)j.Tag).ID;

            // The newly active job may not be activated again or deleted.
            tsmiActivateJob.Enabled = btnActivate.Enabled =
                tsmiDeleteJob.Enabled = btnDelete.Enabled = false;

            lvwJobs.BeginUpdate();
            // Runs backward so RemoveAt does not shift rows not yet visited; an archived job that
            // was listed only because it was active drops out when archived jobs are hidden.
            for (int i = lvwJobs.Items.Count - 1; i >= 0; i--)
            {
                var item = lvwJobs.Items[i];
                var active = (item == j);
                item.Font = new Font(item.Font, active ? FontStyle.Bold : FontStyle.Regular);
                item.ImageIndex = active ? 3 : -1;

                if (!active && !chkShowArchived.Checked && ((Job)item.Tag).Archived)
                    lvwJobs.Items.RemoveAt(i);
            }
            lvwJobs.EndUpdate();
        }

        private void lvwJobs_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // e.Item indexes the row being renamed; its Tag holds the Job to update.
            var item = lvwJobs.Items[e.Item]; 
            var job = (Job)item.Tag;

            // The default job is also blocked in BeforeLabelEdit. This check covers edits that
            // still arrive with a new name; one that ends without a name (Mono raises one for
            // that cancel) is left to the check below, which saves nothing.
            if (job.ID == 0 && e.Label != null)
            {
                MessageBox.Show("The default job cannot be renamed", "JalviRen");
                e.CancelEdit = true;
                return;
            }

            // A null label means the edit ended with no new text, so nothing is saved.
            if (e.Label != null)
            {
                // The in-memory Job in Tag and a freshly loaded row both get the new name and
                // time; Single throws if the row no longer exists.
                job.Name = e.Label;
                job.Modified = DateTime.UtcNow;

                using (var db = Database.CreateDataContext())
                {
                    var dbJob = db.Job.Single(j => j.ID == job.ID);
                    dbJob.Name = e.Label;
                    dbJob.Modified = job.Modified;
                    db.SubmitChanges();
                }

                // Called only after SubmitChanges returns.
                Job.InvokeJobModified(job);
            }
        }

        private void tsmiEditJob_Click(object sender, EventArgs e)
        {
            // The save below reads Name, Address, ContactPerson and ContactPhone from the same Job
            // object handed to EditJob, so edits must land on that object to be stored.
            var item = lvwJobs.SelectedItems[0];
            var job = (Job)item.Tag;
            if (job.ID == 0)
            {
                MessageBox.Show("The default job cannot be edited", "JalviRen");
                return;
            }

            using (var f = new Forms.EditJob(job))
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    using (var db = Database.CreateDataContext())
                    {
                        var dbJob = db.Job.Single(j => j.ID == job.ID);
                        dbJob.Name = job.Name;
                        dbJob.Address = job.Address;
                        dbJob.ContactPerson = job.ContactPerson;
                        dbJob.ContactPhone = job.ContactPhone;
                        dbJob.Modified = DateTime.UtcNow;
                        db.SubmitChanges();
                    }
                    // Rebuilds the list so the edited name appears.
                    RefreshJobs();

                    Job.InvokeJobModified(job);
                }
            }
        }

        // Sorting by column 
        private void lvwJobs_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // A new comparer is made on each click and the order flips each time regardless of
            // column, so a newly clicked column may start in either direction.
            ListViewItemComparer comparer = new ListViewItemComparer(e.Column);

            lvwJobs.ListViewItemSorter = comparer;
            if (lvwJobs.Sorting == SortOrder.Ascending)
                lvwJobs.Sorting = SortOrder.Descending;
            else
                lvwJobs.Sorting = SortOrder.Ascending;

            lvwJobs.Sort();
        }

        private void lvwJobs_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Cancels the edit before the editor opens when the row is job 0.
            var job = (Job)lvwJobs.Items[e.Item].Tag;
            if (job.ID == 0)
                e.CancelEdit = true;
        }

        /// <summary>
        /// Held only in this control and null until the first Copy; tsmiPasteJob_Click reads
        /// .Value, relying on Paste being enabled only when this has a value.
        /// </summary>
        private int? _copyJobID = null;
        private void tsmiCopyJob_Click(object sender, EventArgs e)
        {
            var job = (Job)lvwJobs.SelectedItems[0].Tag;
            _copyJobID = job.ID;
        }

        private void tsmiPasteJob_Click(object sender, EventArgs e)
        {
            // The target is reloaded into this context so Job.Paste's changes are tracked and
            // saved by its SubmitChanges.
            var pasteJob = (Job)lvwJobs.SelectedItems[0].Tag;
            using (var db = Database.CreateDataContext())
            {
                var job = db.Job.Single(j => j.ID == pasteJob.ID);
                using (var f = new Forms.PasteJobForm())
                {
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        // Job.Paste fills these lists; the notifications below are sent after
                        // SubmitChanges so they refer to saved rows.
                        List<Node> updatedNodes = new List<Node>();
                        List<Sensor> createdSensors = new List<Sensor>();
                        List<Sensor> updatedSensors = new List<Sensor>();

                        Job.Paste(job, db, _copyJobID.Value, f.ImportOptions, updatedNodes, createdSensors, updatedSensors);
                        
                        db.SubmitChanges();

                        // Notify interested parties...
                        foreach (var s in createdSensors)
                            Sensor.InvokeSensorCreated(s.ID);

                        foreach (var s in updatedSensors)
                            Sensor.InvokeSensorUpdate(s);

                        foreach (var n in updatedNodes)
                            Node.InvokeNodeUpdate(n);

                        // No notifications for groups yet. Nodes and sensors are the only UI elements that
                        // aren't refreshed/reloaded after a job is activated.
                    }
                }
            }
            // Raised after both using blocks have closed.
            OnJobPasted(new JobPastedEventArgs(pasteJob.ID));
        }

        private void lvwJobs_DoubleClick(object sender, EventArgs e)
        {
            // Edits only when exactly one row is selected.
            if (lvwJobs.SelectedItems.Count == 1)
            {
                tsmiEditJob_Click(sender, e);
            }
        }

        private void bgworkerDelete_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the comma-separated ID list built in btnDelete_Click; every
            // statement runs on Database.Connection inside this one transaction.
            string ids = (string)e.Argument;
            using (var transaction = Database.Connection.BeginTransaction())
            {
                try
                {
                    // Delete in order of dependents...

                    // Delete data
                    using (var cmd = Database.NewCommand(
                        string.Format("DELETE FROM SensorData WHERE Sensor IN " +
                            "(SELECT Sensor.ID FROM Sensor JOIN Node ON Node.ID = Sensor.NodeID WHERE Node.JobID IN ({0}))",
                            ids),
                        transaction))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    // Delete events
                    using (var cmd = Database.NewCommand(
                        string.Format("DELETE FROM Event WHERE SensorAlarmID IN " +
                            "(SELECT SensorAlarm.ID FROM SensorAlarm JOIN Sensor ON SensorAlarm.SensorID = Sensor.ID JOIN Node ON Node.ID = Sensor.NodeID WHERE Node.JobID IN ({0}))",
                            ids),
                        transaction))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    // Delete alarm targets
                    using (var cmd = Database.NewCommand(
                        string.Format("DELETE FROM SensorAlarmTarget WHERE SensorAlarmID IN " +
                            "(SELECT SensorAlarm.ID FROM SensorAlarm JOIN Sensor ON SensorAlarm.SensorID = Sensor.ID JOIN Node ON Node.ID = Sensor.NodeID WHERE Node.JobID IN ({0}))",
                            ids),
                        transaction))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    
                    // Delete alarms
                    using (var cmd = Database.NewCommand(
                        string.Format("DELETE FROM SensorAlarm WHERE SensorID IN " +
                            "(SELECT Sensor.ID FROM Sensor JOIN Node ON Node.ID = Sensor.NodeID WHERE Node.JobID IN ({0}))",
                            ids),
                        transaction))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    // Delete sensor/group relations
                    using (var cmd = Database.NewCommand(
                        string.Format("DELETE FROM SensorGroupRel WHERE SensorID IN " +
                            "(SELECT Sensor.ID FROM Sensor JOIN Node ON Node.ID = Sensor.NodeID WHERE Node.JobID IN ({0}))",
                            ids),
                        transaction))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    // Clear temp. clone sensor IDs
                    using (var cmd = Database.NewCommand(
                        string.Format("UPDATE Sensor SET TempSensorID = NULL WHERE NodeID IN " +
                            "(SELECT ID FROM Node WHERE JobID IN ({0}))",
                            ids),
                        transaction))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    // Delete sensors
                    using (var cmd = Database.NewCommand(
                        string.Format("DELETE FROM Sensor WHERE NodeID IN " +
                            "(SELECT ID FROM Node WHERE Node.JobID IN ({0}))",
                            ids),
                        transaction))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    // Delete groups
                    using (var cmd = Database.NewCommand(
                        string.Format("DELETE FROM SensorGroup WHERE JobID IN ({0})",
                            ids),
                        transaction))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    // Delete nodes
                    using (var cmd = Database.NewCommand(
                        string.Format("DELETE FROM Node WHERE JobID IN ({0})",
                            ids),
                        transaction))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    // Delete job
                    using (var cmd = Database.NewCommand(
                        string.Format("DELETE FROM Job WHERE ID IN ({0})",
                            ids),
                        transaction))
                    {
                        cmd.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Any failure rolls back every step; the exception is handed back as the
                    // worker result instead of being rethrown.
                    e.Result = ex;

                    transaction.Rollback();                    
                }
            }
        }

        private void chkShowArchived_CheckedChanged(object sender, EventArgs e)
        {
            // Reloads the list with or without archived jobs.
            RefreshJobs();
        }
    }
}

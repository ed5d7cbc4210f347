/*
 * Keeps a list box of all targets, sorted by name, in step with the database, and hands the
 * selected target's ID to the TargetControl for editing. Each create, rename or delete opens its
 * own data context, commits, raises the matching Target event, then reloads the whole list and
 * reselects the affected target. LoadTargets always ends by running the selection handler, which
 * enables the Rename and Delete buttons and points the editor at the selection.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using CALLEMEX.Common.UI.Forms;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.UI.Forms
{
    /// <summary>
    /// Lists the alarm targets, creates, renames and deletes them, and edits the chosen target's
    /// actions and on/off rules in a TargetControl.
    /// </summary>
    public partial class TargetForm : Form
    {
        #region Constructor

        public TargetForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // DesignMode is checked so the designer does not query the database when it hosts the
            // form.
            if (!DesignMode)
            {
                LoadTargets(null);
            }
        }

        private void lbTargets_SelectedIndexChanged(object sender, EventArgs e)
        {
            Target target = (Target)lbTargets.SelectedItem;
            // Rename and Delete read SelectedItem without a null check; they rely on being
            // disabled here whenever nothing is selected.
            btnRename.Enabled = btnDelete.Enabled = target != null;
            // The int? cast gives the conditional a nullable type, so a null selection clears the
            // editor.
            targetControl.TargetID = target != null ? (int?)target.ID : null;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            string name = AskName("Please enter the name of the new target", string.Empty);
            if (name == null)
            {
                return;
            }

            Target target = new Target();
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                target.Name = name;
                db.Target.InsertOnSubmit(target);
                // The ID is read after SubmitChanges, once the insert has given the target its
                // stored ID, so LoadTargets can select the new row.
                db.SubmitChanges();
            }
            Target.InvokeTargetUpdated(target);
            LoadTargets(target.ID);
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            Target selected = (Target)lbTargets.SelectedItem;
            string name = AskName("Please enter the new name of the target", selected.Name);
            if (name == null)
            {
                return;
            }

            Target target;
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                // The list items come from an untracked context that is already disposed, so the
                // row is fetched again here to be changed. Single throws if the row no longer
                // exists.
                target = db.Target.Single(t => t.ID == selected.ID);
                target.Name = name;
                db.SubmitChanges();
            }
            Target.InvokeTargetUpdated(target);
            LoadTargets(target.ID);
        }

        /// <summary>
        /// Deletes the target with its actions and its links to sensor alarms.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            Target selected = (Target)lbTargets.SelectedItem;
            if (MessageBox.Show("Deleting the selected target will delete its actions and unlink it from all alarms. Are you sure you wish to delete it?",
                    "Confirm delete", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
            {
                return;
            }

            // The editor is detached first, so it no longer refers to the target being deleted.
            targetControl.TargetID = null;
            Target target;
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                target = db.Target.Single(t => t.ID == selected.ID);
                // Alarm links and actions are queued in the same SubmitChanges as the target, so
                // they are removed along with it.
                db.SensorAlarmTarget.DeleteAllOnSubmit(db.SensorAlarmTarget.Where(sat => sat.TargetID == target.ID));
                db.TargetAction.DeleteAllOnSubmit(db.TargetAction.Where(ta => ta.TargetID == target.ID));
                db.Target.DeleteOnSubmit(target);
                db.SubmitChanges();
            }
            Target.InvokeTargetDeleted(target);
            LoadTargets(null);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills the list by name and selects the target with the given ID, if any.
        /// </summary>
        private void LoadTargets(int? selectID)
        {
            lbTargets.BeginUpdate();
            lbTargets.Items.Clear();
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                // Tracking is off because these targets are only displayed; every edit goes
                // through a fresh context.
                db.ObjectTrackingEnabled = false;
                foreach (Target target in db.Target.OrderBy(t => t.Name))
                {
                    int index = lbTargets.Items.Add(target);
                    if (selectID.HasValue && target.ID == selectID.Value)
                    {
                        // A selectID that matches no row leaves nothing selected.
                        lbTargets.SelectedIndex = index;
                    }
                }
            }
            lbTargets.EndUpdate();
            // Called directly so the buttons and editor match the final selection, even when
            // nothing ended up selected.
            lbTargets_SelectedIndexChanged(lbTargets, EventArgs.Empty);
        }

        /// <summary>
        /// Asks for a name; null when cancelled or left blank.
        /// </summary>
        private string AskName(string prompt, string value)
        {
            using (InputForm form = new InputForm(prompt, value))
            {
                form.Text = "Target";
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return null;
                }
                // Blank or whitespace-only input is rejected here, so callers only need to check
                // for null. For example, "  Pump " returns "Pump".
                if (form.Value.Trim().Length == 0)
                {
                    MessageBox.Show("Name field cannot be blank", "JalviRen");
                    return null;
                }
                return form.Value.Trim();
            }
        }

        #endregion
    }
}

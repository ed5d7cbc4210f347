/*
 * Edits one Target: a list of its TargetAction rows that the user can add, configure and delete,
 * plus two radio pairs for its trigger and clear modes. OnLoad opens the data context and builds
 * the Add menus; setting TargetID then loads a target and RefreshFields syncs every control with
 * it. All handlers share the `db` context and `target` entity, and each edit calls SubmitChanges
 * at once, so changes persist immediately. The menu items built in PopulateActions carry an action
 * ID that tsmiAction_Click uses to create the new row.
 */
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.Actions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Properties;

namespace CALLEMEX.JalviRen.UI.Controls
{
    public partial class TargetControl : UserControl
    {
        /// <summary>
        /// The loaded entity, or null when no target is shown; RefreshFields disables the editing
        /// controls in that case.
        /// </summary>
        private Target target;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int? TargetID
        {
            // Assigning the ID disposes the context and opens a new one, so the assignment
            // queries a fresh context instead of the previous one's cached entities.
            get { return target != null ? (int?)target.ID : null; }
            // SingleOrDefault yields null for an ID with no row, which RefreshFields treats the
            // same as assigning null.
            set { db.Dispose(); db = Data.Database.CreateDataContext(); target = value != null ? db.Target.Where(t => t.ID == value.Value).SingleOrDefault() : null; RefreshFields(); }
        }

        public bool ReadOnly
        {
            // The read-only state is stored only as whether the list currently has its context
            // menu attached.
            get { return lbActions.ContextMenuStrip == null; }
            set { lbActions.ContextMenuStrip = value ? null : ctxtActions; }
        }

        private JalvirenDataContext db;

        public TargetControl()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
            {
                // Skipped in the designer, matching the DesignMode check before db.Dispose in
                // Dispose.
                db = Data.Database.CreateDataContext();
                PopulateActions();
            }
        }

        /// <summary>
        /// Two separate menu items are built per action because a ToolStripItem can belong to only
        /// one owner at a time: one set fills the context menu's Add submenu, the other the
        /// drop-down behind the Add button. Both sets are sorted by display name, and each Tag
        /// holds the action ID.
        /// </summary>
        private void PopulateActions()
        {
            Dictionary<int, string> actionNames = ActionLibrary.GetNames();
            List<int> actionIDs = actionNames.Keys.ToList();

            List<ToolStripMenuItem> pendingTSMIs = new List<ToolStripMenuItem>();
            List<ToolStripMenuItem> addTSMIs = new List<ToolStripMenuItem>();
            foreach (int id in actionIDs)
            {
                // An instance is created here only to read its icon for the menu items.
                IAction action = ActionLibrary.Create(id);
                ToolStripMenuItem tsmi = new ToolStripMenuItem(actionNames[id], null, tsmiAction_Click);
                tsmi.Image = action.Icon;
                tsmi.Tag = id;
                pendingTSMIs.Add(tsmi);

                tsmi = new ToolStripMenuItem(actionNames[id], null, tsmiAction_Click);
                tsmi.Image = action.Icon;
                tsmi.Tag = id;
                addTSMIs.Add(tsmi);
            }

            foreach (ToolStripMenuItem tsmi in pendingTSMIs.OrderBy(tsmi => tsmi.Text))
            {
                tsmiAddAction.DropDownItems.Add(tsmi);
            }

            foreach (ToolStripMenuItem tsmi in addTSMIs.OrderBy(tsmi => tsmi.Text))
            {
                ctxtAddActions.Items.Add(tsmi);
            }
        }

        private void RefreshFields()
        {
            // This one flag drives the enabled state of every editing control below.
            bool targetEnabled = target != null;

            RefreshActions();
            rbOnAll.Enabled = rbOnAny.Enabled = rbOffAll.Enabled = rbOffAny.Enabled = targetEnabled;
            if (targetEnabled)
            {
                // Setting Checked here raises the radio handlers, which write the same value back
                // and submit.
                if (target.TriggerOnAll) rbOnAll.Checked = true;
                else rbOnAny.Checked = true;

                if (target.ClearOnAll) rbOffAll.Checked = true;
                else rbOffAny.Checked = true;
            }
            cbAddAction.Enabled = lbActions.Enabled = targetEnabled;
            // The list was just refilled with nothing selected, so the selection-dependent buttons
            // start disabled.
            btnConfigureAction.Enabled = btnDeleteAction.Enabled = false;
            lbActions.BackColor = targetEnabled ? SystemColors.Window : SystemColors.Control;
        }

        private void RefreshActions()
        {
            lbActions.Items.Clear();
            if (target != null)
            {
                foreach (TargetAction action in target.TargetAction)
                {
                    lbActions.Items.Add(action);
                }
            }
        }

        /// <summary>
        /// The new row is attached to the target before its form is shown. If there is no form, or
        /// the form returns OK, the row is inserted and submitted and added to the list; otherwise
        /// it is detached again so nothing is saved.
        /// </summary>
        private void tsmiAction_Click(object sender, EventArgs e)
        {
            int id = (int)((ToolStripMenuItem)sender).Tag;
            TargetAction action = new TargetAction();
            action.ActionID = id;
            target.TargetAction.Add(action);
            using (Form dlg = action.ActionLogic.CreateConfigurationForm())
            {
                if (dlg == null || dlg.ShowDialog() == DialogResult.OK)
                {
                    db.TargetAction.InsertOnSubmit(action);
                    db.SubmitChanges();

                    lbActions.Items.Add(action);
                }
                else
                {
                    target.TargetAction.Remove(action);
                }
            }
        }

        private void lbActions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Configure needs exactly one selected item and delete needs at least one; with three
            // selected, Configure is disabled and Delete is enabled.
            btnConfigureAction.Enabled = tsmiConfigureAction.Visible = lbActions.SelectedIndices.Count == 1;
            tsmiActionSep.Visible = btnDeleteAction.Enabled = tsmiDeleteAction.Visible = lbActions.SelectedIndices.Count > 0;
        }

        private void tsmiConfigureAction_Click(object sender, EventArgs e)
        {
            if (lbActions.SelectedItems.Count == 1)
            {
                // On OK, whatever the form changed on the tracked entity is committed; a null form
                // means the action has no settings to edit.
                using (Form dlg = ((TargetAction)lbActions.SelectedItem).ActionLogic.CreateConfigurationForm())
                {
                    if (dlg != null && dlg.ShowDialog() == DialogResult.OK)
                    {
                        db.SubmitChanges();
                    }
                }
            }
        }

        private void tsmiDeleteAction_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you wish to delete the selected action(s)?", "Confirm delete", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // Each row is first detached from the target's collection, then all of them are
                // marked for deletion and submitted together.
                foreach (TargetAction action in lbActions.SelectedItems)
                {
                    target.TargetAction.Remove(action);
                }
                db.TargetAction.DeleteAllOnSubmit(lbActions.SelectedItems.Cast<TargetAction>());
                db.SubmitChanges();

                // Indices are sorted and removed from the highest down so that earlier removals
                // don't shift later ones. With items 1 and 3 selected, removing 3 and then 1 is
                // correct, whereas removing 1 first would move the old item 3 to index 2.
                int[] pendingRemovals = new int[lbActions.SelectedIndices.Count];
                lbActions.SelectedIndices.CopyTo(pendingRemovals, 0);
                Array.Sort(pendingRemovals);

                lbActions.BeginUpdate();
                for (int i = pendingRemovals.Length - 1; i >= 0; i--)
                {
                    int index = pendingRemovals[i];
                    lbActions.Items.RemoveAt(index);
                }
                lbActions.EndUpdate();
            }
        }

        private void lbActions_MouseDown(object sender, MouseEventArgs e)
        {
            // A click on an unselected item makes it the only selection; a click inside the
            // current selection keeps it, so the menu acts on all selected items; a click on empty
            // space clears it.
            int index = lbActions.IndexFromPoint(e.X, e.Y);
            if (index >= 0 && index < lbActions.Items.Count)
            {
                // provide right-click selection
                if (!lbActions.SelectedIndices.Contains(index))
                {
                    lbActions.SelectedIndices.Clear();
                    lbActions.SelectedIndices.Add(index);
                }
            }
            else
            {
                lbActions.SelectedIndices.Clear();
            }
            // Called directly so that the buttons and menu items match the new selection before
            // the context menu opens.
            lbActions_SelectedIndexChanged(null, EventArgs.Empty);
        }

        private void cbAddAction_CheckedChanged(object sender, EventArgs e)
        {
            if (cbAddAction.Checked)
            {
                // The menu opens against the checkbox's right edge, one pixel down.
                ctxtAddActions.Show(cbAddAction, cbAddAction.Width - 1, 1);
            }
            else
            {
                ctxtAddActions.Hide();
            }
        }

        private void ctxtAddActions_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // However the menu closes, the toggle-style checkbox pops back up.
            cbAddAction.Checked = false;
        }

        private static readonly Size ICON_DIMENSIONS = new Size(ICON_DIMENSION, ICON_DIMENSION);
        /// <summary>
        /// Being a constant, this is usable in the static initializer above even though it is
        /// declared after it.
        /// </summary>
        private const int ICON_DIMENSION = 16;

        private void lbActions_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                TargetAction action = ((TargetAction)lbActions.Items[e.Index]);

                // Actions without an icon get the default icon from the resources.
                if (action.ActionLogic.Icon == null)
                {
                    e.Graphics.DrawIcon(Resources.LightningBolt, e.Bounds.Left, e.Bounds.Top); // default icon
                }
                else
                {
                    // Icons are scaled to 16 by 16 to fit ItemHeight, and the text starts 16 + 4 =
                    // 20 pixels from the item's left edge.
                    e.Graphics.DrawImage(action.ActionLogic.Icon, new Rectangle(e.Bounds.Location, ICON_DIMENSIONS));
                }

                string text = lbActions.GetItemText(lbActions.Items[e.Index]);
                e.Graphics.DrawString(text, e.Font, (e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemBrushes.HighlightText : SystemBrushes.WindowText, e.Bounds.Left + ICON_DIMENSION + 4, e.Bounds.Top);
                if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                {
                    using (Pen dottedPen = new Pen(Color.Black))
                    {
                        dottedPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        e.Graphics.DrawRectangle(dottedPen, e.Bounds);
                    }
                }
            }
            else
            {
                // An index of -1 occurs for an empty list, so only the focus cue is drawn.
                e.DrawFocusRectangle();
            }
        }

        private void rbOnAny_CheckedChanged(object sender, EventArgs e)
        {
            // Only rbOnAny has this handler; because the pair always flips together, any change
            // raises it, and rbOnAll.Checked gives the new mode.
            target.TriggerOnAll = rbOnAll.Checked;
            db.SubmitChanges();
        }

        private void rbOffAny_CheckedChanged(object sender, EventArgs e)
        {
            target.ClearOnAll = rbOffAll.Checked;
            db.SubmitChanges();
        }
    }
}

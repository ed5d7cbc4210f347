/*
 * Lists available product updates and optional new products, lets the user start a download of the
 * updates plus any checked new products, and, when given a timeout, cancels itself after a
 * per-second countdown. The constructors fill the two list views and set the Update button's
 * state. btnUpdate_Click hands the checked new products to a background worker, whose progress
 * reports carry a combined index across both lists so the UI thread can mark items as downloaded
 * or in progress. On completion the form closes with OK and exposes the temporary download folder
 * through DownloadDir, or closes with Cancel on error or timeout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Updates;
using CALLEMEX.Common.Util;
using ProductUpdate = CALLEMEX.JalviRen.Updates.LiveUpdater.ProductUpdate;

namespace CALLEMEX.JalviRen.UI.Forms
{
    public partial class UpdatesPromptForm : Form
    {
        /// <summary>
        /// Both lists are kept for the worker thread: updates is read directly in DoWork, while
        /// newProducts is kept but only the checked subset is passed to DoWork.
        /// </summary>
        private List<ProductUpdate> updates, newProducts;
        private string downloadDir;
        /// <summary>
        /// Combined index of the item currently downloading; indexes below lvUpdates.Items.Count
        /// are updates, the rest are checked new products in CheckedItems order.
        /// </summary>
        private int cur;
        /// <summary>
        /// Remaining seconds before auto-cancel; null when the form was built without a timeout,
        /// and then the timer is never started.
        /// </summary>
        private int? timeoutSeconds;

        internal UpdatesPromptForm(List<ProductUpdate> updates, List<ProductUpdate> newProducts)
        {
            InitializeComponent();

            // Ends up false as soon as one update exists; new products alone do not change it.
            var enableUpdate = true;

            foreach (var update in updates)
            {
                var lvi = new ListViewItem(new[] { update.Product.Name, update.Product.Version.ToString(), update.NewVersion.ToString() });
                lvi.ImageIndex = -1;
                this.lvUpdates.Items.Add(lvi);
                enableUpdate = false;
            }

            foreach (var np in newProducts)
            {
                var lvi = new ListViewItem(new[] { np.Product.Name, np.NewVersion.ToString() });
                lvi.ImageIndex = -1;
                // The ProductUpdate is kept in Tag so the click handler can rebuild the download
                // list from the checked items.
                lvi.Tag = np;
                this.lvNewProducts.Items.Add(lvi);
            }

            this.updates = updates;
            this.newProducts = newProducts;

            if (!Program.HasUpdater)
            {
                btnUpdate.Enabled = false;
                lblUpdaterNotFound.Visible = true;
                llContact.Visible = true;
            }

            // Update is enabled only when at least one update is listed and the updater is
            // present; for example, zero updates and three new products leaves it disabled until a
            // new product is checked.
            btnUpdate.Enabled = !enableUpdate && Program.HasUpdater;
        }

        internal UpdatesPromptForm(List<ProductUpdate> updates, List<ProductUpdate> newProducts, int timeoutSeconds)
            : this(updates, newProducts)
        {
            this.timeoutSeconds = timeoutSeconds;
            lblTimeout.Visible = true;
            SetTimeoutLabel();

        }

        void SetTimeoutLabel()
        {
            lblTimeout.Text = string.Format("Updates will be cancelled in {0} seconds", timeoutSeconds.Value);
        }

        private void UpdatesPromptForm_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                Win32.MakeElevatedButton(btnUpdate);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Starting the countdown here rather than in the constructor keeps it from running
            // before the form is visible.
            if (timeoutSeconds != null)
            {
                timer.Enabled = true;
            }
        }

        private void llContact_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the support page through the shell.
            Process.Start("http://www.vendor-support.example/support");
        }

        private void bgDownloadUpdates_DoWork(object sender, DoWorkEventArgs e)
        {
            var dltempbase = Path.GetTempPath();
            string dltemp = null;
            int itr = 0;
            // Draws random names under the temp folder until one is not an existing directory,
            // drawing at most 20 times.
            do
            {
                dltemp = Path.Combine(dltempbase, Path.GetRandomFileName());
                itr++;
            } while (Directory.Exists(dltemp) && itr < 20);

            // Reaching the twentieth draw raises an exception, which reaches RunWorkerCompleted as
            // e.Error.
            if (itr == 20) throw new InvalidOperationException("Error in code");

            Directory.CreateDirectory(dltemp);

            var np = (List<ProductUpdate>)e.Argument;
            for (int i = 0; i < updates.Count; i++)
            {
                LiveUpdater.DownloadUpdate(updates[i], dltemp);
                // Progress spans both lists; with 2 updates and 1 new product, the reports are 33,
                // 67 and 100.
                var ratio = 100.0 * ((i + 1) / (double)(updates.Count + np.Count));
                var progress = (int)Math.Round(ratio);
                // The user state is the combined index that ProgressChanged maps back to a
                // list-view item.
                bgDownloadUpdates.ReportProgress(progress, i);
            }

            for (int i = 0; i < np.Count; i++)
            {
                LiveUpdater.DownloadUpdate(np[i], dltemp);

                var ratio = 100.0 * ((updates.Count + i + 1) / (double)(updates.Count + np.Count));
                var progress = (int)Math.Round(ratio);
                bgDownloadUpdates.ReportProgress(progress, updates.Count+i);
            }

            e.Result = dltemp;
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Disabling lvNewProducts keeps CheckedItems fixed, so its order still matches the np
            // list the worker receives.
            btnUpdate.Enabled = btnCancel.Enabled = lvNewProducts.Enabled = ControlBox = false;
            timer.Enabled = false;
            lblTimeout.Visible = false;

            foreach (ListViewItem lvi in lvUpdates.Items) lvi.ImageIndex = -1;
            foreach (ListViewItem lvi in lvNewProducts.CheckedItems) lvi.ImageIndex = -1;

            if (lvUpdates.Items.Count > 0) lvUpdates.Items[0].ImageIndex = 0;
            else lvNewProducts.CheckedItems[0].ImageIndex = 0;

            cur = 0;
            progressDownload.Value = 0;
            progressDownload.Visible = true;
            var np = new List<ProductUpdate>();
            foreach (ListViewItem lvi in lvNewProducts.CheckedItems)
            {
                var pu = (ProductUpdate)lvi.Tag;
                np.Add(pu);
            }

            bgDownloadUpdates.RunWorkerAsync(np);
        }

        private void bgDownloadUpdates_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Image 1 marks the finished item and image 0 marks the next one, moving from the
            // updates list into the checked new products once the updates are exhausted.
            var updateidx = (int)e.UserState;

            progressDownload.Value = e.ProgressPercentage;
            if (updateidx < lvUpdates.Items.Count)
            {
                lvUpdates.Items[updateidx].ImageIndex = 1;
            }
            else
            {
                lvNewProducts.CheckedItems[updateidx - lvUpdates.Items.Count].ImageIndex = 1;
            }


            if (updateidx + 1 < lvUpdates.Items.Count)
            {
                lvUpdates.Items[updateidx + 1].ImageIndex = 0;
                cur = updateidx + 1;
            }
            else if (updateidx + 1 < lvUpdates.Items.Count + lvNewProducts.CheckedItems.Count)
            {
                lvNewProducts.CheckedItems[updateidx + 1 - lvUpdates.Items.Count].ImageIndex = 0;
                cur = updateidx + 1;
            }
        }

        /// <summary>
        /// Set only when the worker finishes without error; otherwise it stays null.
        /// </summary>
        public string DownloadDir { get { return downloadDir; } }

        private void bgDownloadUpdates_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The item at cur, if still in range, gets image 2.
            if (lvUpdates.Items.Count + lvNewProducts.CheckedItems.Count > cur)
            {
                if (cur < lvUpdates.Items.Count)
                {
                    lvUpdates.Items[cur].ImageIndex = 2;
                }
                else
                {
                    lvNewProducts.CheckedItems[cur - lvUpdates.Items.Count].ImageIndex = 2;
                }
            }

            if (e.Error != null)
            {
                MessageBox.Show("An error occurred while downloading the updates", "JalviRen - Updater", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
            }
            else if (e.Result != null && e.Result is string)
            {
                downloadDir = (string)e.Result;
                DialogResult = DialogResult.OK;
            }
            else throw new NotImplementedException("unknown result");
            Close();
        }

        /// <summary>
        /// Runs every 1000 ms; starting from 30, the first tick shows 29 and the form cancels once
        /// the count reaches 0.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timeoutSeconds--;
            if (timeoutSeconds <= 0)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            else
            {
                SetTimeoutLabel();
            }
        }

        private void lvNewProducts_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            //disable timer if user touches list views, but only if the device update list is empty
            if (lvUpdates.Items.Count == 0)
            {
                // New products alone can enable Update here, as long as the updater exists and at
                // least one is checked.
                btnUpdate.Enabled = Program.HasUpdater && lvNewProducts.CheckedIndices.Count > 0;
                timer.Enabled = false;
                lblTimeout.Visible = false;
            }
        }
    }
}

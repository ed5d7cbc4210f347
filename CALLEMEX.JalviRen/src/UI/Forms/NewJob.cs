/*
 * Adds an import section to the job editor it inherits from. On load it fills the source combo
 * with every job from a new data context and preselects the active job. The checkbox turns the
 * combo and the paste-options panel on or off together, and the caller reads ImportOptions and
 * ImportJobID once the form closes.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.UI.Forms
{
    public partial class NewJob : EditJob
    {
        public NewJob()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!DesignMode)
            {
                int jobId = AppSettings.ActiveJobID;
                // Populate "import from" combo box
                using (JalvirenDataContext dc = Database.CreateDataContext())
                {
                    // The context only reads jobs here, so it does not need to track changes to
                    // them.
                    dc.ObjectTrackingEnabled = false;

                    // If no job's ID matches the active job, index stays 0 and the first job is
                    // selected. For example, if the active job is third in the list, index becomes
                    // 2.
                    int index = 0, curIndex = 0;
                    foreach (Job j in dc.Job)
                    {
                        cboImportJobSource.Items.Add(j);
                        if (j.ID == jobId)
                            index = curIndex;
                        curIndex++;
                    }

                    cboImportJobSource.SelectedIndex = index;
                }
            }
        }

        internal JobImportOptions ImportOptions
        {
            get
            {
                // Returns None when the checkbox is off. Otherwise it returns NodesSensors OR'd
                // with whatever flags the panel reports.
                JobImportOptions options = JobImportOptions.None;

                if (cbImportNodesSensors.Checked)
                {
                    options |= JobImportOptions.NodesSensors;
                    options |= pasteJobOptionsPanel1.ImportOptions;
                }

                return options;
            }
        }

        public int ImportJobID
        {
            // The combo items are the Job objects added in OnLoad, so the cast gives back the
            // chosen job.
            get { return ((Job)cboImportJobSource.SelectedItem).ID; }
        }

        private void cbImportNodesSensors_CheckedChanged(object sender, EventArgs e)
        {
            cboImportJobSource.Enabled = pasteJobOptionsPanel1.Enabled = cbImportNodesSensors.Checked;
            
            // Resets the panel to None so its earlier choices are cleared while import is off.
            if (!cbImportNodesSensors.Checked)
                pasteJobOptionsPanel1.ImportOptions = JobImportOptions.None;
        }
    }
}

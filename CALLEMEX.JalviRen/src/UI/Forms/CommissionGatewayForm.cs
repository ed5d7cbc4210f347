/*
 * Runs a modal wizard that links this gateway to a project on an Analytics server. Only one
 * top-level panel is visible at a time, and btnNext_Click and btnPrev_Click decide what to do by
 * checking which panel is visible. The steps are login, an optional naming step, choosing a
 * project, mapping each local job to a merge action, and picking what to import. On Finish, a
 * background worker calls MergeJobs, which rewrites the local job, node and sensor tables inside
 * one SQL CE transaction, and then calls Commission. The client, projectID, analyticsJobs and
 * analyticsLookup fields are shared state: each step relies on the earlier steps having filled
 * them in.
 */
namespace CALLEMEX.JalviRen.UI.Forms
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.SqlServerCe;
    using System.Drawing;
    using System.Linq;
    using System.Net;
    using System.Windows.Forms;
    using CALLEMEX.Analytics;
    using CALLEMEX.JalviRen.Data;
    using CALLEMEX.JalviRen.DB;
    using CALLEMEX.Common.UI.Forms;
    using Job = CALLEMEX.Analytics.Job;

    public partial class CommissionGatewayForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Created at the login step from the chosen server and credentials, and used by every
        /// later step. It is disposed when the user logs in again and when the form is disposed.
        /// </summary>
        private AnalyticsClient client;
        private string projectName = "";
        /// <summary>
        /// Project chosen in ChooseProject. Commission later reads it, together with projectName,
        /// to register the gateway.
        /// </summary>
        private int projectID;
        /// <summary>
        /// All jobs of the chosen project as returned by the server. ChooseProject replaces this
        /// list each time a project is chosen. PopulateMergeJobs and MergeJobs both read from it.
        /// </summary>
        private List<Job> analyticsJobs = new List<Job>();
        /// <summary>
        /// Maps an Analytics JobID to its job. Grid cells whose value comes back as a numeric ID
        /// string are turned back into jobs through this map.
        /// </summary>
        private Dictionary<int, Job> analyticsLookup = new Dictionary<int,Job>();
        /// <summary>
        /// Set when the user goes back from the merge grid to the project list. While it is set,
        /// choosing the same project again keeps the user's grid choices. Choosing a different
        /// project clears it, so the grid is rebuilt.
        /// </summary>
        private bool preserveJobMerge;
        private string destinationSrv;
        private List<APIDestinationInfo> APIDestinations;

        /// <summary>
        /// One entry in a row's merge-action combo box. NEW and DELETE are single shared instances
        /// and are compared by reference. Every other instance wraps one Analytics job, and its ID
        /// is that job's JobID as text. The "n" and "d" IDs are the strings that MergeJobs and
        /// ValidateMerge decode when a cell holds the ID instead of the object.
        /// </summary>
        private class MergeAction
        {
            internal static readonly MergeAction NEW = new MergeAction("n");
            internal static readonly MergeAction DELETE = new MergeAction("d");

            private string id;
            private Job mergeJob;

            /// <summary>
            /// Used only to build the NEW and DELETE instances, which have no job.
            /// </summary>
            private MergeAction(string id)
            {
                this.id = id;
            }

            /// <summary>
            /// Merge targets must carry a job, because MergeJobs and ValidateMerge read MergeJob
            /// from every action that is not NEW or DELETE.
            /// </summary>
            public MergeAction(Job mergeJob)
            {
                if (mergeJob == null)
                    throw new ArgumentNullException("mergeJob");

                this.id = mergeJob.JobID.ToString();
                this.mergeJob = mergeJob;
            }

            public Job MergeJob
            {
                get { return this.mergeJob; }
            }

            /// <summary>
            /// Set as the combo cell's DisplayMember, so this is the text shown in the grid. The
            /// title-matching fallback in MergeJobs and ValidateMerge compares against it.
            /// </summary>
            public string Title
            {
                get { return this.ToString(); }
            }

            public string ID
            {
                get { return this.id; }
            }

            /// <summary>
            /// Reference checks against the two shared instances pick the fixed labels. Any other
            /// action shows its job's own text.
            /// </summary>
            public override string ToString()
            {
                if (this == NEW)
                    return "(NEW)";
                else if (this == DELETE)
                    return "(DELETE)";
                else
                    return this.mergeJob.ToString();
            }
        }

        public CommissionGatewayForm()
        {
            InitializeComponent();
            // Fills the server list, then reselects the server saved at the last successful login
            // by matching its Name. If no entry matches, FirstOrDefault gives null and nothing is
            // selected, so btnNext_Click asks the user to pick one.
            this.cmbDestinationSrv.Items.AddRange(APIDestinationConfigurationHandler.GetAPIDestinations.ToArray());
            if (AppSettings.APIServerName != null)
                this.cmbDestinationSrv.SelectedItem = this.cmbDestinationSrv.Items.Cast<APIClientInfo>().FirstOrDefault(d => d.Name == AppSettings.APIServerName);
        }

        /// <summary>
        /// The client is disposed after the base form's disposal, and only when disposing is true.
        /// It is null if the user never got past the login step.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);

            if (disposing && this.client != null)
            {
                this.client.Dispose();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The designer leaves the project panel visible. ShowPanel hides every other panel, so
            // the wizard always starts on login.
            if (!this.DesignMode)
            {
                this.ShowPanel(this.pnlLogin);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Focus is set here and not in OnLoad, because the text box can take focus only once
            // the form is on screen.
            if (!this.DesignMode)
            {
                this.txtUsername.Focus();
            }
        }

        #region Events
        private void txtCredentials_TextChanged(object sender, EventArgs e)
        {
            // Next is enabled only when both credential fields are non-empty. The server choice is
            // checked later, in btnNext_Click.
            this.btnNext.Enabled =    !String.IsNullOrEmpty(this.txtUsername.Text) 
                                   && !String.IsNullOrEmpty(this.txtPassword.Text);
        }

        /// <summary>
        /// Hides every panel that sits directly on the form, shows the requested one, and stretches
        /// it to fill the area above the buttons.
        /// </summary>
        private void ShowPanel(Panel panel)
        {
            // collapse all panels
            foreach (Panel p in this.Controls.OfType<Panel>())
            {
                if (!p.Equals(panel))
                {
                    p.Visible = false;
                }
            }

            panel.Visible = true;

            // set min panel size as function of this.ClientSize
            int min = this.ClientSize.Width - this.btnCancel.Right;
            panel.Location = new Point(min, min);
            panel.Width = this.ClientSize.Width - (2 * min);
            panel.Height = this.btnNext.Top - (2 * min);
        }

        /// <summary>
        /// Rebuilds the project list from the server. On any failure it shows the error and leaves
        /// the current panel unchanged, so the user can try again.
        /// </summary>
        private void ListProjects()
        {
            this.lvProjects.Items.Clear();
            try
            {
                foreach (Project p in this.client.ListProjects())
                {
                    ListViewItem lvi = new ListViewItem(new string[] { p.ID.ToString(), p.Name });
                    // ChooseProject reads the Project back from the selected item's Tag.
                    lvi.Tag = p;
                    this.lvProjects.Items.Add(lvi);
                }

                this.ShowPanel(this.pnlProject);
                // Next stays disabled until lvProjects_SelectedIndexChanged sees exactly one
                // selected project.
                this.btnNext.Enabled = false;
                this.btnPrev.Enabled = true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Moves the wizard forward. Which action runs depends on which panel is visible, and the
        /// checks are made in order.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (this.pnlLogin.Visible)
            {
                try
                {
                    if (this.cmbDestinationSrv.SelectedItem == null)
                    {
                        MessageBox.Show("Please select a API destination server.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // Going back to login and pressing Next again builds a new client, so the old
                    // one is disposed first.
                    if (this.client != null)
                    {
                        this.client.Dispose();
                        this.client = null;
                    }
                    this.client = new AnalyticsClient((APIClientInfo)this.cmbDestinationSrv.SelectedItem, this.txtUsername.Text, this.txtPassword.Text, Program.UserAgent);
                    // The chosen server name is saved here, so the constructor preselects it the
                    // next time the wizard opens.
                    AppSettings.APIServerName = ((APIClientInfo)this.cmbDestinationSrv.SelectedItem).Name;

                    // A gateway without an Analytics identity must be named and registered first.
                    // Otherwise the project list is loaded straight away.
                    if (!Program.IsSerialized())
                    {
                        this.ShowPanel(this.pnlSerialize);
                    }
                    else
                    {
                        this.ListProjects();
                    }
                }
                catch (WebException wex)
                {
                    ErrorHandler.Handle(wex, false);
                    MessageBox.Show(String.Format("An error occurred communicating with the Analytics server: {0}{0}{1}", Environment.NewLine, wex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception exc)
                {
                    ErrorHandler.Handle(exc, false);
                    MessageBox.Show(String.Format("An error occurred during login to Analytics: {0}{0}{1}", Environment.NewLine, exc.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (this.pnlSerialize.Visible)
            {
                try
                {
                    // Registers the gateway under the typed name. The returned gateway ID is
                    // stored because PopulateMergeJobs, MergeJobs and Commission all compare
                    // Analytics jobs' GatewayID against it.
                    AppSettings.GatewayID = this.client.Serialize(this.txtGatewayName.Text);
                    AppSettings.GatewayName = this.txtGatewayName.Text;
                    this.ListProjects();
                }
                catch (WebException wex)
                {
                    ErrorHandler.Handle(wex, false);
                    MessageBox.Show(String.Format("An error occurred communicating with the Analytics server: {0}{0}{1}", Environment.NewLine, wex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception exc)
                {
                    ErrorHandler.Handle(exc, false);
                    MessageBox.Show(String.Format("An error occurred serializing BiG: {0}{0}{1}", Environment.NewLine, exc.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (this.pnlProject.Visible)
            {
                this.ChooseProject();
            }
            else if (this.pnlMergeJobs.Visible)
            {
                // The merge grid does no checks of its own. All validation happens on Finish, on
                // the import panel.
                this.ShowPanel(this.pnlImport);
                this.btnNext.Text = "Finish";
            }
            else if (this.pnlImport.Visible)
            {
                // Duplicate mappings are rejected before the worker starts, so MergeJobs never
                // sees two local jobs mapped to the same Analytics job.
                string message = this.ValidateMerge();
                if (String.IsNullOrEmpty(message))
                {
                    using (ProgressForm dlg = new ProgressForm(this.bgworkerMerge))
                    {
                        // The handler is removed before it is added again. A failed run leaves the
                        // wizard open, so Finish can be pressed again, and this keeps exactly one
                        // subscription each time.
                        this.bgworkerMerge.RunWorkerCompleted -= this.bgworkerMerge_RunWorkerCompleted;
                        this.bgworkerMerge.RunWorkerCompleted += this.bgworkerMerge_RunWorkerCompleted;

                        dlg.Text = "Commissioning";
                        dlg.Prompt = "Merging jobs...";
                        dlg.ShowDialog();
                    }
                }
                else
                {
                    MessageBox.Show(message, "Merge Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #region Worker
        /// <summary>
        /// Applies the chosen merge actions to the local database.
        /// </summary>
        private Exception MergeJobs()
        {
            // Returns null when the merge committed, or the exception that stopped it. The caller
            // uses this result to decide whether to commission.
            Exception exc = null;

            // importJobs, deleteJobs and mergeJobs are all keyed by local job ID and filled from
            // the grid. Each grid row falls into exactly one of them.
            List<int> importJobs = new List<int>();
            List<int> deleteJobs = new List<int>();
            Dictionary<int, Job> mergeJobs = new Dictionary<int, Job>();
            // IDs of local sensors created while merging jobs. They are announced only after
            // commit, so listeners never see rows from a transaction that was rolled back.
            List<int> alteredSensors = new List<int>();
            int nextJobID;
            int? activeJobIDPtr;

            foreach (DataGridViewRow item in this.dgvMergeJobs.Rows)
            {
                // Column 0 holds the local job ID that PopulateMergeJobs put in each row.
                int bigID = int.Parse(item.Cells[0].Value.ToString());
                MergeAction act = null;

                // A cell's value is either the MergeAction object or, through ValueMember, its ID
                // string. For example, "42" is looked up in analyticsLookup as Analytics job 42.
                if (item.Cells[2].Value is MergeAction)
                {
                    act = (MergeAction)item.Cells[2].Value;
                }
                else if (item.Cells[2].Value is string)
                {
                    string s = (string)item.Cells[2].Value;
                    int n = 0;

                    if (s == "d")
                    {
                        act = MergeAction.DELETE;
                    }
                    else if (s == "n")
                    {
                        act = MergeAction.NEW;
                    }
                    else if (Int32.TryParse(s, out n))
                    {
                        act = new MergeAction(this.analyticsLookup[n]);
                    }
                    else
                    {
                        // Mono's combo cell keeps the title of the item the user picked, not its ID.
                        act = ((DataGridViewComboBoxCell)item.Cells[2]).Items.OfType<MergeAction>().FirstOrDefault(a => a.Title == s);
                        if (act == null)
                            throw new InvalidOperationException();
                    }
                }

                if (act == MergeAction.NEW)
                {
                    importJobs.Add(bigID);
                }
                else if (act == MergeAction.DELETE)
                {
                    deleteJobs.Add(bigID);
                }
                else
                {
                    mergeJobs.Add(bigID, act.MergeJob);
                }
            }

            nextJobID = 0;
            activeJobIDPtr = null;
            try
            {
                using (SqlCeTransaction trans = Database.Connection.BeginTransaction())
                {
                    try
                    {
                        // Analytics jobs still in this list after the merge loop are the ones no
                        // local job was mapped to. Only these are candidates for import.
                        List<Job> unusedAnalyticsJobs = new List<Job>(this.analyticsJobs);

                        // Note IDs
                        using (SqlCeCommand cmd = Database.NewCommand("UPDATE Job SET AnalyticsID = NULL", trans))
                        {
                            cmd.ExecuteNonQuery();
                        }

                        using (SqlCeCommand cmd = Database.NewCommand("UPDATE Node SET AnalyticsID = NULL", trans))
                        {
                            cmd.ExecuteNonQuery();
                        }

                        using (SqlCeCommand cmd = Database.NewCommand("UPDATE Sensor SET AnalyticsID = NULL", trans))
                        {
                            cmd.ExecuteNonQuery();
                        }

                        // Node generation
                        using (SqlCeCommand cmdGenerateNode = Database.NewCommand(
                            "INSERT INTO Node (Name, JobID, PhyID, AnalyticsID, Created, Modified, Hidden) VALUES (@name, @jobID, @phyID, @analyticsID, @created, @modified, 0)",
                            trans))
                        {
                            cmdGenerateNode.Parameters.Add("@name", System.Data.SqlDbType.NVarChar);
                            cmdGenerateNode.Parameters.Add("@jobID", System.Data.SqlDbType.Int);
                            cmdGenerateNode.Parameters.Add("@phyID", System.Data.SqlDbType.Int);
                            cmdGenerateNode.Parameters.Add("@analyticsID", System.Data.SqlDbType.Int);
                            cmdGenerateNode.Parameters.Add("@created", System.Data.SqlDbType.DateTime);
                            cmdGenerateNode.Parameters.Add("@modified", System.Data.SqlDbType.DateTime);
                            cmdGenerateNode.Prepare();

                            // Sensor generation
                            using (SqlCeCommand cmdGenerateSensor = Database.NewCommand(
                                "INSERT INTO Sensor (Name, NodeID, Input, State, PollingFreq, SensorType, WoodTypeID, AnalyticsID, Comments, [Offset], TempSensorID, Custom1, Custom2, Custom3, Created, Modified) "
                                    + "SELECT @name, Node.ID, @input, 1, 5000, @sensorTypeID, @woodTypeID, @analyticsID, @comments, @offset, NULL, @custom1, @custom2, @custom3, @created, @modified FROM Node WHERE JobID = @jobID AND PhyID = @phyID", 
                                trans))
                            {
                                cmdGenerateSensor.Parameters.Add("@name", System.Data.SqlDbType.NVarChar);
                                cmdGenerateSensor.Parameters.Add("@input", System.Data.SqlDbType.TinyInt);
                                cmdGenerateSensor.Parameters.Add("@sensorTypeID", System.Data.SqlDbType.TinyInt);
                                cmdGenerateSensor.Parameters.Add("@woodTypeID", System.Data.SqlDbType.Int);
                                cmdGenerateSensor.Parameters.Add("@analyticsID", System.Data.SqlDbType.Int);
                                cmdGenerateSensor.Parameters.Add("@comments", System.Data.SqlDbType.NVarChar);
                                cmdGenerateSensor.Parameters.Add("@offset", System.Data.SqlDbType.BigInt);
                                cmdGenerateSensor.Parameters.Add("@custom1", System.Data.SqlDbType.Real);
                                cmdGenerateSensor.Parameters.Add("@custom2", System.Data.SqlDbType.Real);
                                cmdGenerateSensor.Parameters.Add("@custom3", System.Data.SqlDbType.Real);
                                cmdGenerateSensor.Parameters.Add("@created", System.Data.SqlDbType.DateTime);
                                cmdGenerateSensor.Parameters.Add("@modified", System.Data.SqlDbType.DateTime);
                                cmdGenerateSensor.Parameters.Add("@jobID", System.Data.SqlDbType.Int);
                                cmdGenerateSensor.Parameters.Add("@phyID", System.Data.SqlDbType.Int);
                                cmdGenerateSensor.Prepare();

                                // Job updating (only used for merges)
                                using (SqlCeCommand cmdUpdateJob = Database.NewCommand("UPDATE Job SET AnalyticsID = @analyticsID, Created = @created, Modified = @modified, Name = @name WHERE ID = @id", trans))
                                {
                                    cmdUpdateJob.Parameters.Add("@analyticsID", System.Data.SqlDbType.Int);
                                    cmdUpdateJob.Parameters.Add("@created", System.Data.SqlDbType.DateTime);
                                    cmdUpdateJob.Parameters.Add("@modified", System.Data.SqlDbType.DateTime);
                                    cmdUpdateJob.Parameters.Add("@name", System.Data.SqlDbType.NVarChar);
                                    cmdUpdateJob.Parameters.Add("@id", System.Data.SqlDbType.Int);
                                    cmdUpdateJob.Prepare();

                                    // Node updating (only used for merges)
                                    using (SqlCeCommand cmdUpdateNode = Database.NewCommand("UPDATE Node SET AnalyticsID = @analyticsID WHERE JobID = @jobID AND PhyID = @phyID", trans))
                                    {
                                        cmdUpdateNode.Parameters.Add("@analyticsID", System.Data.SqlDbType.Int);
                                        cmdUpdateNode.Parameters.Add("@jobID", System.Data.SqlDbType.Int);
                                        cmdUpdateNode.Parameters.Add("@phyID", System.Data.SqlDbType.Int);
                                        cmdUpdateNode.Prepare();

                                        // Sensor updating (only used for merges)
                                        using (SqlCeCommand cmdUpdateSensor = Database.NewCommand("UPDATE Sensor SET AnalyticsID = @analyticsID WHERE Input = @input AND NodeID IN (SELECT ID FROM Node WHERE JobID = @jobID AND PhyID = @phyID)", trans))
                                        {
                                            cmdUpdateSensor.Parameters.Add("@analyticsID", System.Data.SqlDbType.Int);
                                            cmdUpdateSensor.Parameters.Add("@input", System.Data.SqlDbType.TinyInt);
                                            cmdUpdateSensor.Parameters.Add("@jobID", System.Data.SqlDbType.Int);
                                            cmdUpdateSensor.Parameters.Add("@phyID", System.Data.SqlDbType.Int);
                                            cmdUpdateSensor.Prepare();

                                            // Each merged local job takes the Analytics job's ID,
                                            // created time and name. Then its nodes and sensors
                                            // are linked to the server's, matching by PhyID within
                                            // the job and by Input within the node.
                                            foreach (int id in mergeJobs.Keys)
                                            {
                                                Job j = mergeJobs[id];

                                                cmdUpdateJob.Parameters["@analyticsID"].Value = j.JobID;
                                                cmdUpdateJob.Parameters["@created"].Value = j.Created;
                                                cmdUpdateJob.Parameters["@modified"].Value = j.Created;
                                                cmdUpdateJob.Parameters["@name"].Value = j.Name;
                                                cmdUpdateJob.Parameters["@id"].Value = id;
                                                // Exactly one local row must match. Any other count
                                                // throws, which rolls back the whole transaction.
                                                if (cmdUpdateJob.ExecuteNonQuery() != 1)
                                                {
                                                    throw new Exception("Did not merge expected number of jobs");
                                                }

                                                // Pairs of (sensor AnalyticsID, AnalyticsID of the
                                                // sensor it uses for temperature compensation). They
                                                // are resolved only after all of the job's nodes are
                                                // processed, because the referenced sensor may be
                                                // inserted after the sensor that refers to it.
                                                List<KeyValuePair<int, int>> dependencies = new List<KeyValuePair<int, int>>();
                                                foreach (Analytics.Node n in this.client.ListNodes(j.JobID))
                                                {
                                                    cmdUpdateNode.Parameters["@analyticsID"].Value = n.NodeID;
                                                    cmdUpdateNode.Parameters["@jobID"].Value = id;
                                                    cmdUpdateNode.Parameters["@phyID"].Value = n.PhyID;
                                                    // A remote node with no local match is inserted only
                                                    // when "Nodes & Sensors" import is checked.
                                                    // Otherwise it stays unlinked.
                                                    if (cmdUpdateNode.ExecuteNonQuery() == 0 && this.chkImportNodesSensors.Checked)
                                                    {
                                                        cmdGenerateNode.Parameters["@name"].Value = n.Name;
                                                        cmdGenerateNode.Parameters["@phyID"].Value = n.PhyID;
                                                        cmdGenerateNode.Parameters["@jobID"].Value = id;
                                                        cmdGenerateNode.Parameters["@analyticsID"].Value = n.NodeID;
                                                        cmdGenerateNode.Parameters["@created"].Value = n.Created;
                                                        cmdGenerateNode.Parameters["@modified"].Value = n.Modified;
                                                        cmdGenerateNode.ExecuteNonQuery();
                                                    }

                                                    foreach (Analytics.Sensor s in this.client.ListSensors(n))
                                                    {
                                                        cmdUpdateSensor.Parameters["@analyticsID"].Value = s.SensorID;
                                                        cmdUpdateSensor.Parameters["@input"].Value = s.Input;
                                                        cmdUpdateSensor.Parameters["@jobID"].Value = id;
                                                        cmdUpdateSensor.Parameters["@phyID"].Value = n.PhyID;
                                                        // Same rule as for nodes: a remote sensor without a
                                                        // local match is created only when import is
                                                        // checked.
                                                        if (cmdUpdateSensor.ExecuteNonQuery() == 0 && this.chkImportNodesSensors.Checked)
                                                        {
                                                            cmdGenerateSensor.Parameters["@name"].Value = s.Name;
                                                            cmdGenerateSensor.Parameters["@jobID"].Value = id;
                                                            cmdGenerateSensor.Parameters["@phyID"].Value = n.PhyID;
                                                            cmdGenerateSensor.Parameters["@input"].Value = s.Input;
                                                            cmdGenerateSensor.Parameters["@sensorTypeID"].Value = s.JalviRenSensorType;
                                                            cmdGenerateSensor.Parameters["@woodTypeID"].Value = s.WoodSpeciesID;
                                                            cmdGenerateSensor.Parameters["@analyticsID"].Value = s.SensorID;
                                                            cmdGenerateSensor.Parameters["@comments"].Value = s.Comments;
                                                            cmdGenerateSensor.Parameters["@offset"].Value = s.Offset;
                                                            cmdGenerateSensor.Parameters["@custom1"].Value = s.Custom1;
                                                            cmdGenerateSensor.Parameters["@custom2"].Value = s.Custom2;
                                                            cmdGenerateSensor.Parameters["@custom3"].Value = s.Custom3;
                                                            cmdGenerateSensor.Parameters["@created"].Value = s.Created;
                                                            cmdGenerateSensor.Parameters["@modified"].Value = s.Modified;
                                                            if (s.TempCompSensorID != null)
                                                            {
                                                                dependencies.Add(new KeyValuePair<int, int>(s.SensorID, s.TempCompSensorID.Value));
                                                            }
                                                            cmdGenerateSensor.ExecuteNonQuery();

                                                            using (SqlCeCommand cmd = Database.NewCommand(
                                                                "SELECT S.ID FROM Sensor S JOIN Node N ON S.NodeID = N.ID WHERE S.Input = @input AND N.PhyID = @phyID AND N.JobID = @jobID", 
                                                                trans))
                                                            {
                                                                cmd.Parameters.AddWithValue("@input", s.Input);
                                                                cmd.Parameters.AddWithValue("@phyID", n.PhyID);
                                                                cmd.Parameters.AddWithValue("@jobID", id);

                                                                // Reads back the local ID of the sensor just
                                                                // inserted, using the same job, PhyID and Input that
                                                                // placed it.
                                                                int sensorID = (int)cmd.ExecuteScalar();

                                                                alteredSensors.Add(sensorID);
                                                            }
                                                        }
                                                    }
                                                }

                                                using (SqlCeCommand cmdSelectSensor = Database.NewCommand("SELECT ID FROM Sensor WHERE AnalyticsID = @analyticsID", trans))
                                                {
                                                    cmdSelectSensor.Parameters.Add("@analyticsID", System.Data.SqlDbType.Int);
                                                    cmdSelectSensor.Prepare();

                                                    using (SqlCeCommand cmdUpdateSensorDependency = Database.NewCommand("UPDATE Sensor SET TempSensorID = @tempSensorID WHERE AnalyticsID = @depAnalyticsID", trans))
                                                    {
                                                        cmdUpdateSensorDependency.Parameters.Add("@tempSensorID", System.Data.SqlDbType.Int);
                                                        cmdUpdateSensorDependency.Parameters.Add("@depAnalyticsID", System.Data.SqlDbType.Int);
                                                        cmdUpdateSensorDependency.Prepare();

                                                        // For each recorded pair, the referenced sensor's
                                                        // local ID is looked up by its AnalyticsID and
                                                        // stored as the dependent sensor's TempSensorID. If
                                                        // the referenced sensor has no local row, the link
                                                        // stays NULL.
                                                        foreach (KeyValuePair<int, int> dep in dependencies)
                                                        {
                                                            cmdSelectSensor.Parameters["@analyticsID"].Value = dep.Value;
                                                            object buff = cmdSelectSensor.ExecuteScalar();
                                                            if (buff != null && buff != DBNull.Value)
                                                            {
                                                                cmdUpdateSensorDependency.Parameters["@tempSensorID"].Value = buff;
                                                                cmdUpdateSensorDependency.Parameters["@depAnalyticsID"].Value = dep.Key;
                                                                cmdUpdateSensorDependency.ExecuteNonQuery();
                                                            }
                                                        }
                                                    }
                                                }

                                                // Takes the merged job out of the import candidates,
                                                // so it is not inserted again as a new local job.
                                                unusedAnalyticsJobs.Remove(mergeJobs[id]);
                                            }
                                        }
                                    }
                                }

                                if (deleteJobs.Count > 0)
                                {
                                    // The list is built only from integer job IDs. For example,
                                    // jobs 3 and 7 give "3,7".
                                    string inList = string.Join(",", deleteJobs.ConvertAll<string>(Convert.ToString).ToArray());

                                    // Alarm data deletion
                                    using (SqlCeCommand cmd = Database.NewCommand(
                                        string.Format("DELETE FROM Event WHERE SensorAlarmID IN "
                                            + "(SELECT SensorAlarm.ID FROM SensorAlarm JOIN Sensor ON SensorAlarm.SensorID = Sensor.ID JOIN Node ON Sensor.NodeID = Node.ID WHERE Node.JobID IN ({0}))", 
                                            inList), 
                                        trans))
                                    {
                                        cmd.ExecuteNonQuery();
                                    }

                                    using (SqlCeCommand cmd = Database.NewCommand(
                                        string.Format("DELETE FROM SensorAlarmTarget WHERE SensorAlarmID IN "
                                            + "(SELECT SensorAlarm.ID FROM SensorAlarm JOIN Sensor ON SensorAlarm.SensorID = Sensor.ID JOIN Node ON Sensor.NodeID = Node.ID WHERE Node.JobID IN ({0}))", 
                                            inList), 
                                        trans))
                                    {
                                        cmd.ExecuteNonQuery();
                                    }

                                    using (SqlCeCommand cmd = Database.NewCommand(
                                        string.Format("DELETE FROM SensorAlarm WHERE SensorID IN (SELECT Sensor.ID FROM Sensor JOIN Node ON Sensor.NodeID = Node.ID WHERE Node.JobID IN ({0}))", 
                                            inList), 
                                        trans))
                                    {
                                        cmd.ExecuteNonQuery();
                                    }

                                    // Sensor grouping data deletion
                                    using (SqlCeCommand cmd = Database.NewCommand(
                                        string.Format("DELETE FROM SensorGroupRel WHERE SensorID IN (SELECT Sensor.ID FROM Sensor JOIN Node ON Sensor.NodeID = Node.ID WHERE Node.JobID IN ({0}))", 
                                            inList), 
                                        trans))
                                    {
                                        cmd.ExecuteNonQuery();
                                    }

                                    using (SqlCeCommand cmd = Database.NewCommand(
                                        string.Format("DELETE FROM SensorGroup WHERE JobID IN ({0})", 
                                            inList),
                                        trans))
                                    {
                                        cmd.ExecuteNonQuery();
                                    }

                                    // Node/sensor data deletion
                                    using (SqlCeCommand cmd = Database.NewCommand(
                                        string.Format("DELETE FROM Sensor WHERE NodeID IN (SELECT ID FROM Node WHERE JobID IN ({0})) AND TempSensorID IS NOT NULL",
                                            inList),
                                        trans))
                                    {
                                        cmd.ExecuteNonQuery();
                                    }
                                    using (SqlCeCommand cmd = Database.NewCommand(
                                        string.Format("DELETE FROM Sensor WHERE NodeID IN (SELECT ID FROM Node WHERE JobID IN ({0}))",
                                            inList),
                                        trans))
                                    {
                                        cmd.ExecuteNonQuery();
                                    }
                                    using (SqlCeCommand cmd = Database.NewCommand(
                                        string.Format("DELETE FROM Node WHERE JobID IN ({0})",
                                            inList),
                                        trans))
                                    {
                                        cmd.ExecuteNonQuery();
                                    }
                                    using (SqlCeCommand cmd = Database.NewCommand(
                                        string.Format("DELETE FROM Job WHERE ID IN ({0})",
                                            inList),
                                        trans))
                                    {
                                        // Every listed job must be deleted. A shortfall throws and
                                        // rolls everything back.
                                        if (cmd.ExecuteNonQuery() != deleteJobs.Count)
                                            throw new Exception("Did not delete expected number of jobs");
                                    }
                                }

                                // Local job IDs this gateway has already used in Analytics. New
                                // local jobs must not reuse them. nextJobID is raised past the
                                // highest one: with a stored NextJobID of 5 and merged IDs {3,7},
                                // it becomes 8.
                                List<int> mergedIDs = (from aj in this.analyticsJobs where aj.GatewayID == AppSettings.GatewayID select aj.JalviRenJobID).ToList();
                                nextJobID = AppSettings.NextJobID;
                                if (mergedIDs.Count > 0)
                                    nextJobID = Math.Max((mergedIDs.Max() + 1), nextJobID);

                                if (importJobs.Count > 0)
                                {
                                    string inList = string.Join(",", importJobs.ConvertAll<string>(Convert.ToString).ToArray());

                                    // Clear these since the IDs are almost certainly going to be in conflict while renumbering.
                                    using (SqlCeCommand cmd = Database.NewCommand(
                                        string.Format("UPDATE Job SET AnalyticsID = NULL WHERE ID IN ({0})", 
                                            inList),
                                        trans))
                                    {
                                        cmd.ExecuteNonQuery();
                                    }

                                    // Job renumbering
                                    using (SqlCeCommand cmdRenumberJob = Database.NewCommand("UPDATE Job SET ID = @destID WHERE ID = @srcID", trans))
                                    {
                                        cmdRenumberJob.Parameters.Add("@srcID", System.Data.SqlDbType.Int);
                                        cmdRenumberJob.Parameters.Add("@destID", System.Data.SqlDbType.Int);
                                        cmdRenumberJob.Prepare();

                                        // Only jobs marked NEW whose ID is already taken in
                                        // Analytics are moved. With nextJobID 8, NEW jobs {3,4}
                                        // and merged IDs {3,7}, job 3 becomes 8, job 4 stays, and
                                        // nextJobID ends at 9.
                                        foreach (int id in importJobs)
                                        {
                                            if (mergedIDs.Contains(id))
                                            {
                                                cmdRenumberJob.Parameters["@srcID"].Value = id;
                                                cmdRenumberJob.Parameters["@destID"].Value = nextJobID++;
                                                if (cmdRenumberJob.ExecuteNonQuery() != 1)
                                                {
                                                    throw new Exception("Did not move job as expected");
                                                }
                                                // If the active job is moved, its new ID is held
                                                // back and applied to the settings only after
                                                // commit.
                                                if (id == AppSettings.ActiveJobID)
                                                    activeJobIDPtr = nextJobID - 1;
                                            }
                                        }
                                    }
                                }

                                // Brings unmapped Analytics jobs into the local database. These
                                // come from the whole project, not only from the jobs the grid's
                                // filter offered.
                                if (this.chkImportJobs.Checked)
                                {
                                    using (SqlCeCommand cmdNewJob = Database.NewCommand(
                                        "INSERT INTO Job (ID, AnalyticsID, Address, ContactPerson, ContactPhone, Archived, Created, Modified, Name) "
                                            + "VALUES (@id, @analyticsID, @address, @contactPerson, @contactPhone, @archived, @created, @modified, @name)", 
                                        trans))
                                    {
                                        cmdNewJob.Parameters.Add("@id", System.Data.SqlDbType.Int);
                                        cmdNewJob.Parameters.Add("@analyticsID", System.Data.SqlDbType.Int);
                                        cmdNewJob.Parameters.Add("@address", System.Data.SqlDbType.NVarChar);
                                        cmdNewJob.Parameters.Add("@contactPerson", System.Data.SqlDbType.NVarChar);
                                        cmdNewJob.Parameters.Add("@contactPhone", System.Data.SqlDbType.NVarChar);
                                        cmdNewJob.Parameters.Add("@archived", System.Data.SqlDbType.Bit);
                                        cmdNewJob.Parameters.Add("@created", System.Data.SqlDbType.DateTime);
                                        cmdNewJob.Parameters.Add("@modified", System.Data.SqlDbType.DateTime);
                                        cmdNewJob.Parameters.Add("@name", System.Data.SqlDbType.NVarChar);
                                        cmdNewJob.Prepare();

                                        using (SqlCeCommand cmdVerifyID = Database.NewCommand("SELECT COUNT(*) FROM Job WHERE ID = @id", trans))
                                        {
                                            cmdVerifyID.Parameters.Add("@id", System.Data.SqlDbType.Int);
                                            cmdVerifyID.Prepare();

                                            foreach (Job j in unusedAnalyticsJobs)
                                            {
                                                // Archived Analytics jobs are never imported.
                                                if (j.Archived)
                                                    continue;

                                                cmdVerifyID.Parameters["@id"].Value = j.JalviRenJobID;
                                                // Keeps the project's local job ID when no local row
                                                // has it yet; otherwise the job gets the next free
                                                // ID. For example, with nextJobID 9, a job with
                                                // JalviRenJobID 4 and a local job 4 already present
                                                // becomes 9.
                                                int id = ((int)cmdVerifyID.ExecuteScalar() > 0) ? (nextJobID++) : j.JalviRenJobID;
                                                // Keeps the counter ahead of any ID that was kept.
                                                // With nextJobID 9 and a free JalviRenJobID of 12,
                                                // the job keeps 12 and nextJobID becomes 13.
                                                if (id >= nextJobID)
                                                    nextJobID = id + 1;

                                                cmdNewJob.Parameters["@id"].Value = id;
                                                cmdNewJob.Parameters["@analyticsID"].Value = j.JobID;
                                                cmdNewJob.Parameters["@address"].Value = j.Address;
                                                cmdNewJob.Parameters["@contactPerson"].Value = j.ContactPerson;
                                                cmdNewJob.Parameters["@contactPhone"].Value = j.ContactPhone;
                                                cmdNewJob.Parameters["@archived"].Value = j.Archived;
                                                cmdNewJob.Parameters["@created"].Value = j.Created;
                                                cmdNewJob.Parameters["@modified"].Value = j.Modified;
                                                cmdNewJob.Parameters["@name"].Value = j.Name; 
                                                if (cmdNewJob.ExecuteNonQuery() != 1)
                                                    throw new Exception("Did not create job as expected");

                                                // An imported job has no local nodes yet, so nodes
                                                // and sensors are inserted directly, without first
                                                // trying an update.
                                                if (this.chkImportNodesSensors.Checked)
                                                {
                                                    List<KeyValuePair<int, int>> dependencies = new List<KeyValuePair<int, int>>();
                                                    foreach (Analytics.Node n in this.client.ListNodes(j.JobID))
                                                    {
                                                        cmdGenerateNode.Parameters["@name"].Value = n.Name;
                                                        cmdGenerateNode.Parameters["@phyID"].Value = n.PhyID;
                                                        cmdGenerateNode.Parameters["@jobID"].Value = id;
                                                        cmdGenerateNode.Parameters["@analyticsID"].Value = n.NodeID;
                                                        cmdGenerateNode.Parameters["@created"].Value = n.Created;
                                                        cmdGenerateNode.Parameters["@modified"].Value = n.Modified;
                                                        cmdGenerateNode.ExecuteNonQuery();

                                                        foreach (Analytics.Sensor s in this.client.ListSensors(n))
                                                        {
                                                            cmdGenerateSensor.Parameters["@name"].Value = s.Name;
                                                            cmdGenerateSensor.Parameters["@jobID"].Value = id;
                                                            cmdGenerateSensor.Parameters["@phyID"].Value = n.PhyID;
                                                            cmdGenerateSensor.Parameters["@input"].Value = s.Input;
                                                            cmdGenerateSensor.Parameters["@sensorTypeID"].Value = s.JalviRenSensorType;
                                                            cmdGenerateSensor.Parameters["@woodTypeID"].Value = s.WoodSpeciesID;
                                                            cmdGenerateSensor.Parameters["@analyticsID"].Value = s.SensorID;
                                                            cmdGenerateSensor.Parameters["@comments"].Value = s.Comments;
                                                            cmdGenerateSensor.Parameters["@offset"].Value = s.Offset;
                                                            cmdGenerateSensor.Parameters["@custom1"].Value = s.Custom1;
                                                            cmdGenerateSensor.Parameters["@custom2"].Value = s.Custom2;
                                                            cmdGenerateSensor.Parameters["@custom3"].Value = s.Custom3;
                                                            cmdGenerateSensor.Parameters["@created"].Value = s.Created;
                                                            cmdGenerateSensor.Parameters["@modified"].Value = s.Modified;
                                                            if (s.TempCompSensorID != null)
                                                            {
                                                                dependencies.Add(new KeyValuePair<int, int>(s.SensorID, s.TempCompSensorID.Value));
                                                            }
                                                            cmdGenerateSensor.ExecuteNonQuery();
                                                        }
                                                    }

                                                    // Same dependency pass as for merged jobs: each
                                                    // temperature-compensation link is turned from
                                                    // Analytics IDs into local sensor IDs.
                                                    using (SqlCeCommand cmdSelectSensor = Database.NewCommand("SELECT ID FROM Sensor WHERE AnalyticsID = @analyticsID", trans))
                                                    {
                                                        cmdSelectSensor.Parameters.Add("@analyticsID", System.Data.SqlDbType.Int);
                                                        cmdSelectSensor.Prepare();

                                                        using (SqlCeCommand cmdUpdateSensorDependency = Database.NewCommand("UPDATE Sensor SET TempSensorID = @tempSensorID WHERE AnalyticsID = @depAnalyticsID", trans))
                                                        {
                                                            cmdUpdateSensorDependency.Parameters.Add("@tempSensorID", System.Data.SqlDbType.Int);
                                                            cmdUpdateSensorDependency.Parameters.Add("@depAnalyticsID", System.Data.SqlDbType.Int);
                                                            cmdUpdateSensorDependency.Prepare();

                                                            foreach (KeyValuePair<int, int> dep in dependencies)
                                                            {
                                                                cmdSelectSensor.Parameters["@analyticsID"].Value = dep.Value;
                                                                object buff = cmdSelectSensor.ExecuteScalar();
                                                                if (buff != null && buff != DBNull.Value)
                                                                {
                                                                    cmdUpdateSensorDependency.Parameters["@tempSensorID"].Value = buff;
                                                                    cmdUpdateSensorDependency.Parameters["@depAnalyticsID"].Value = dep.Key;
                                                                    cmdUpdateSensorDependency.ExecuteNonQuery();
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Stores the counter as advanced by renumbering and imports, so later
                        // local jobs start above every ID used here.
                        AppSettings.NextJobID = nextJobID;

                        trans.Commit();

                        // The active job ID changes only after a successful commit, so it never
                        // points at an ID from a rolled-back run.
                        if (activeJobIDPtr != null)
                        {
                            AppSettings.ActiveJobID = (int)activeJobIDPtr;
                        }

                        foreach (int id in alteredSensors)
                        {
                            DB.Sensor.InvokeSensorCreated(id);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure inside the transaction undoes every update, delete and
                        // insert above. The error is then logged and returned rather than thrown.
                        trans.Rollback();
                        ErrorHandler.Handle(ex, false);
                        exc = ex;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from outside the inner block, such as starting the transaction
                // or rolling it back.
                ErrorHandler.Handle(ex, false);
                exc = ex;
            }
            return exc;
        }

        /// <summary>
        /// Chooses a project and loads its jobs for merging.
        /// </summary>
        private void ChooseProject()
        {
            // Runs when Next is pressed on the project panel. It loads the chosen project's jobs
            // and shows the merge grid.
            string message = this.ValidateFields();

            if (!String.IsNullOrEmpty(message))
            {
                MessageBox.Show(message);
                return;
            }

            try
            {
                Project p = (Project)this.lvProjects.SelectedItems[0].Tag;

                // Going back and choosing a different project invalidates the saved grid, because
                // its actions refer to the other project's jobs.
                if (this.preserveJobMerge && this.projectID != p.ID)
                {
                    this.preserveJobMerge = false;
                }

                this.projectID = p.ID;
                this.projectName = p.Name;
                // The job list is fetched again on every call, even for the same project.
                // ToDictionary throws if the server returns two jobs with the same JobID, and that
                // is then reported by the error dialog below.
                this.analyticsJobs = this.client.ListJobs(p.ID);
                this.analyticsLookup = this.analyticsJobs.ToDictionary<Job,int>(aj => aj.JobID);

                if (!this.preserveJobMerge)
                {
                    this.PopulateMergeJobs();
                }

                this.ShowPanel(this.pnlMergeJobs);
            }
            catch (Exception exc)
            {
                // On failure the wizard stays on the project panel.
                using (MonitoringCenterErrorForm dlg = new MonitoringCenterErrorForm("An error occurred when commissioning", exc.Message))
                {
                    dlg.Text = "BiG - Commission Error";
                    dlg.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Runs on the worker only after MergeJobs returns null. It registers the gateway with the
        /// project and stores the returned key and the project details in the settings.
        /// </summary>
        private void Commission()
        {
            AppSettings.GatewayKey = this.client.Commission(AppSettings.GatewayID, this.projectID);
            AppSettings.AnalyticsProjectName = this.projectName;
            AppSettings.AnalyticsProjectID = this.projectID;
        }

        /// <summary>
        /// Fills the merge grid with the local jobs and their possible merge actions.
        /// </summary>
        private void PopulateMergeJobs()
        {
            // Rebuilds the grid from scratch. Called when a project is first chosen and whenever a
            // merge filter radio button changes, so any earlier choices are lost.
            this.dgvMergeJobs.Rows.Clear();
            List<Job> analyticsJobs = new List<Job>(this.analyticsJobs);
            // "Any Job" offers every job in the project. The other two filters start from this
            // gateway's jobs only, and "Matching Jobs" narrows that further below.
            if (!this.rbMergeAny.Checked)
            {
                analyticsJobs = (from aj in analyticsJobs where aj.GatewayID == AppSettings.GatewayID select aj).ToList();
            }

            using (JalvirenDataContext ctx = Database.CreateDataContext())
            {
                // One row per local job. Column order is ID, Name, Action, and MergeJobs,
                // ValidateMerge and the bulk buttons all read cells by these positions.
                foreach (DB.Job dbJob in from dbJob in ctx.Job select dbJob)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    DataGridViewTextBoxCell idCell = new DataGridViewTextBoxCell();
                    idCell.Value = dbJob.ID;
                    row.Cells.Add(idCell);
                    idCell.ReadOnly = true;

                    DataGridViewTextBoxCell nameCell = new DataGridViewTextBoxCell();
                    nameCell.Value = dbJob.Name;
                    row.Cells.Add(nameCell);
                    nameCell.ReadOnly = true;

                    DataGridViewComboBoxCell actionCell = new DataGridViewComboBoxCell();
                    // Because of ValueMember, the cell's value may come back as the action's ID
                    // string instead of the object. MergeJobs and ValidateMerge decode both forms.
                    actionCell.DisplayMember = "Title";
                    actionCell.ValueMember = "ID";
                    // A local job counts as already commissioned when its stored AnalyticsID is
                    // one of this project's jobs. Such a row gets that single merge option and is
                    // greyed out.
                    bool isCommissioned = (dbJob.AnalyticsID != null && this.analyticsJobs.Exists(j => j.JobID == dbJob.AnalyticsID.Value));
                    if (isCommissioned)
                    {
                        actionCell.Items.Add(new MergeAction(this.analyticsJobs.Single(j => j.JobID == dbJob.AnalyticsID.Value)));
                        actionCell.Value = actionCell.Items[0];
                        actionCell.Style.BackColor = SystemColors.Control;
                        actionCell.Style.SelectionBackColor = SystemColors.Control;
                    }
                    else
                    {
                        // offset counts the NEW and DELETE entries placed before the job options,
                        // so an index into the job list can be turned into an index into the
                        // cell's items.
                        int offset = 0;
                        bool isActiveJob = (AppSettings.ActiveJobID == dbJob.ID);
                        // NEW is offered unless this is local job 0 and this gateway already has
                        // an Analytics job with local ID 0.
                        if (dbJob.ID != 0 || this.analyticsJobs.Count(j => j.GatewayID == AppSettings.GatewayID && j.JalviRenJobID == 0) == 0)
                        {
                            actionCell.Items.Add(MergeAction.NEW);
                            offset++;
                        }
                        // The active job and job 0 can never be deleted.
                        if (!isActiveJob && dbJob.ID != 0)
                        {
                            actionCell.Items.Add(MergeAction.DELETE);
                            offset++;
                        }
                        IEnumerable<MergeAction> lst = analyticsJobs.Select(aj => new MergeAction(aj));
                        if (this.rbMergeMatchOnly.Checked)
                        {
                            lst = lst.Where(aj => aj.MergeJob.JalviRenJobID == dbJob.ID);
                        }
                        // Options are grouped by gateway and then by local job ID.
                        List<MergeAction> menu = lst.OrderBy(ma => ma.MergeJob.GatewayID).ThenBy(ma => ma.MergeJob.JalviRenJobID).ToList();
                        actionCell.Items.AddRange(menu.ToArray());
                        // The default is the job this gateway created from the same local ID. For
                        // example, local job 5 with NEW and DELETE (offset 2) and menu [other
                        // gateway's 5, this gateway's 5] gets FindIndex 1, so item 3 is selected.
                        // With no such job, the first item is selected.
                        int index = menu.FindIndex(ma => ma.MergeJob.GatewayID == AppSettings.GatewayID && ma.MergeJob.JalviRenJobID == dbJob.ID);
                        if (index < 0)
                        {
                            index = 0;
                        }
                        else
                        {
                            index += offset;
                        }
                        actionCell.Value = actionCell.Items[index];
                    }
                    row.Cells.Add(actionCell);

                    this.dgvMergeJobs.Rows.Add(row);
                    if (isCommissioned)
                        actionCell.ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Returns null when exactly one project is selected, otherwise a message for the user.
        /// </summary>
        private string ValidateFields()
        {
            string message = null;

            if (this.lvProjects.SelectedItems.Count != 1)
            {
                message = "No project selected";
            }

            return message;
        }
        #endregion

        #endregion

        private void lvProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // MultiSelect is off, so the count is 0 or 1. Next is enabled only while a project is
            // selected.
            this.btnNext.Enabled = (this.lvProjects.SelectedItems.Count == 1);
        }

        /// <summary>
        /// Steps back one panel. Next is re-enabled in every case, because every earlier panel
        /// already passed its own check once.
        /// </summary>
        private void btnPrev_Click(object sender, EventArgs e)
        {
            if (this.pnlProject.Visible)
            {
                this.ShowPanel(this.pnlLogin);
                this.btnPrev.Enabled = false;
            }
            else if (this.pnlMergeJobs.Visible)
            {
                // Marks the grid choices to be kept if the same project is chosen again.
                this.preserveJobMerge = true;
                this.ShowPanel(this.pnlProject);
            }
            else if (this.pnlImport.Visible)
            {
                this.ShowPanel(this.pnlMergeJobs);
                // Restores the label that the merge-grid step changed to "Finish".
                this.btnNext.Text = "Next >>";
            }
            this.btnNext.Enabled = true;
        }

        /// <summary>
        /// Returns null when no two grid rows map to the same Analytics job. Otherwise it returns a
        /// message naming the first clash, with the earlier row, the current row and the job. NEW
        /// and DELETE rows are never checked against each other.
        /// </summary>
        private string ValidateMerge()
        {
            string message = null;
            Dictionary<int, string> alreadyMerged = new Dictionary<int, string>();

            foreach (DataGridViewRow item in this.dgvMergeJobs.Rows)
            {
                MergeAction act = null;

                if (item.Cells[2].Value is MergeAction)
                {
                    act = (MergeAction)item.Cells[2].Value;
                }
                else if (item.Cells[2].Value is string)
                {
                    string s = (string)item.Cells[2].Value;
                    int n = 0;

                    if (s == "d")
                    {
                        act = MergeAction.DELETE;
                    }
                    else if (s == "n")
                    {
                        act = MergeAction.NEW;
                    }
                    else if (Int32.TryParse(s, out n))
                    {
                        act = new MergeAction(this.analyticsLookup[n]);
                    }
                    else
                    {
                        // Mono's combo cell keeps the title of the item the user picked, not its ID.
                        act = ((DataGridViewComboBoxCell)item.Cells[2]).Items.OfType<MergeAction>().FirstOrDefault(a => a.Title == s);
                        if (act == null)
                            throw new InvalidOperationException();
                    }
                }

                if (act != MergeAction.NEW && act != MergeAction.DELETE)
                {
                    string local = null;
                    // Keyed by Analytics JobID, so a second row mapped to the same job is found
                    // here. Locked, already-commissioned rows take part too.
                    if (alreadyMerged.TryGetValue(act.MergeJob.JobID, out local))
                    {
                        message = String.Format("Both local jobs:\r\n\t{0}\r\n\t{1}\r\n\r\nare mapped to the same Analytics job:\r\n\t{2}", local, String.Format("[{0}] {1}", item.Cells[0].Value, item.Cells[1].Value), act.ToString());
                        break;
                    }
                    alreadyMerged.Add(act.MergeJob.JobID, String.Format("[{0}] {1}", item.Cells[0].Value, item.Cells[1].Value));
                }
            }

            return message;
        }

        /// <summary>
        /// Sets every row that offers NEW to NEW. Rows without that option, such as commissioned
        /// ones, keep their choice.
        /// </summary>
        private void btnMergeAllNew_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in this.dgvMergeJobs.Rows)
            {
                DataGridViewComboBoxCell cell = row.Cells[2] as DataGridViewComboBoxCell;
                if (cell.Items.Contains(MergeAction.NEW))
                {
                    cell.Value = MergeAction.NEW;
                }
            }
        }

        /// <summary>
        /// Sets every row that offers DELETE to DELETE. The active job, job 0 and commissioned rows
        /// are left as they are.
        /// </summary>
        private void btnMergeAllDelete_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in this.dgvMergeJobs.Rows)
            {
                DataGridViewComboBoxCell cell = row.Cells[2] as DataGridViewComboBoxCell;
                if (cell.Items.Contains(MergeAction.DELETE))
                {
                    cell.Value = MergeAction.DELETE;
                }
            }
        }

        /// <summary>
        /// For each row, picks the first option that is this gateway's job with the same local ID.
        /// Rows with no such option keep their current choice.
        /// </summary>
        private void btnMergeAllAuto_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow item in this.dgvMergeJobs.Rows)
            {
                DataGridViewComboBoxCell cell = item.Cells[2] as DataGridViewComboBoxCell;
                MergeAction patternMatch = null;
                // Skips the leading NEW and DELETE entries. Job 0 and the active job are never
                // offered DELETE, so their job options start one place earlier.
                int startIndex = 2;
                int itemID = int.Parse(item.Cells[0].Value.ToString());

                if (itemID == 0 || itemID == AppSettings.ActiveJobID)
                {
                    startIndex = 1;
                }

                for (int i = startIndex; i < cell.Items.Count; i++)
                {
                    MergeAction act = (MergeAction)cell.Items[i];

                    if (act.MergeJob.JalviRenJobID == int.Parse(item.Cells[0].Value.ToString()) && act.MergeJob.GatewayID == AppSettings.GatewayID)
                    {
                        patternMatch = act;
                        break;
                    }
                }
                if (patternMatch != null)
                {
                    cell.Value = patternMatch;
                }
            }
        }

        /// <summary>
        /// Shared by all three filter buttons. Each change rebuilds the grid with the new filter
        /// and drops the choices made so far.
        /// </summary>
        private void rbAllowMerge_CheckedChanged(object sender, EventArgs e)
        {
            this.PopulateMergeJobs();
        }

        /// <summary>
        /// Runs off the UI thread. Commission is called only when the merge committed. Any
        /// exception, from either step, becomes e.Result, so a null Result means success.
        /// </summary>
        private void bgworkerMerge_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Exception exc = this.MergeJobs();
                if (exc == null)
                {
                    this.Commission();
                }
                else
                {
                    e.Result = exc;
                }
            }
            catch (Exception exc)
            {
                ErrorHandler.Handle(exc, false);
                e.Result = exc;
            }
        }

        /// <summary>
        /// On error, shows the message and stack trace and leaves the wizard open on the import
        /// panel so Finish can be tried again. On success, closes the dialog with OK.
        /// </summary>
        private void bgworkerMerge_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null && e.Result is Exception)
            {
                Exception exc = (Exception)e.Result;
                ErrorHandler.Handle(exc, false);
                using (MonitoringCenterErrorForm dlg = new MonitoringCenterErrorForm("An error has occurred commissioning BiG", exc.Message + Environment.NewLine + exc.StackTrace))
                {
                    dlg.Text = "BiG Commission Error";
                    dlg.ShowDialog(this);
                }
            }
            else
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void dgvMergeJobs_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void pnlImport_Paint(object sender, PaintEventArgs e)
        {

        }

        private void pnlMergeJobs_Paint(object sender, PaintEventArgs e)
        {

        }

    }
}

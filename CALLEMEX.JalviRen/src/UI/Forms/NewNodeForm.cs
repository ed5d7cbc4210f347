using System;
using System.Linq;
using System.Windows.Forms;

using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.UI.Forms
{
    /// <summary>
    /// Adds a node to the active job before it has reported anything. The node ID is the node's
    /// physical ID, which readings are matched by.
    /// </summary>
    public partial class NewNodeForm : Form
    {
        public NewNodeForm()
        {
            InitializeComponent();
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            int phyID;

            // PhyID 0 is the node clipboard and -1 the default node schema, so only positive IDs
            // are free for real nodes.
            if (string.IsNullOrEmpty(txtNodeID.Text.Trim()))
            {
                MessageBox.Show("Please enter the node ID", "JalviRen");
                return;
            }
            if (!int.TryParse(txtNodeID.Text.Trim(), out phyID) || phyID <= 0)
            {
                MessageBox.Show("The node ID must be a whole number greater than 0", "JalviRen");
                return;
            }
            if (string.IsNullOrEmpty(txtName.Text))
            {
                MessageBox.Show("Name field cannot be blank", "JalviRen");
                return;
            }

            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                int jobID = AppSettings.ActiveJobID;

                // Readings are matched to a node by PhyID within the active job, hidden nodes
                // included, so the ID must not be taken by any node of the job.
                if (db.Node.Any(n => n.JobID == jobID && n.PhyID == phyID))
                {
                    MessageBox.Show(string.Format("A node with ID {0} already exists in this job", phyID), "JalviRen");
                    return;
                }

                Node node = new Node();
                node.JobID = jobID;
                node.PhyID = phyID;
                node.Name = txtName.Text;
                node.Hidden = false;
                node.Modified = node.Created = DateTime.UtcNow;
                db.Node.InsertOnSubmit(node);
                db.SubmitChanges();
            }

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

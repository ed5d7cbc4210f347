/*
 * Links this installation to a gateway through the given analytics client. On load it lists the
 * gateways the client returns that are not yet serialized, and stores each Gateway in its row's
 * Tag. The radio buttons choose between serializing a new gateway by name and reserializing an
 * existing one. Every input change runs ValidateFields, which enables Serialize only when the
 * chosen mode has its input. On success the gateway's ID and name are saved to AppSettings and the
 * form closes with OK. On failure an error dialog is shown and the form stays open.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using CALLEMEX.Analytics;

namespace CALLEMEX.JalviRen.UI.Forms
{
    public partial class SerializeGatewayForm : Form
    {
        /// <summary>
        /// Supplied by the caller and used both to list gateways and to serialize.
        /// </summary>
        private AnalyticsClient client;

        public SerializeGatewayForm(AnalyticsClient analyticsClient)
        {
            InitializeComponent();

            client = analyticsClient;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!DesignMode)
            {
                foreach (var g in client.ListGateways(-1).Where(g => !g.Serialized))
                {
                    ListViewItem lvi = new ListViewItem(new string[] { g.ID.ToString(), g.Name });
                    // The click handler reads the gateway's ID and name back from this Tag.
                    lvi.Tag = g;

                    lvExistingGateway.Items.Add(lvi);
                }
            }
        }

        /// <summary>
        /// Only the New Gateway button is wired to this handler. Its CheckedChanged fires both when
        /// it is checked and when it is unchecked, so it also covers switching to Existing Gateway.
        /// </summary>
        private void rbSerializationMode_CheckedChanged(object sender, EventArgs e)
        {
            txtGatewayName.Enabled = rbNewGateway.Checked;
            lvExistingGateway.Enabled = rbExistingGateway.Checked;

            ValidateFields();
        }

        private void btnSerialize_Click(object sender, EventArgs e)
        {
            try
            {
                if (rbNewGateway.Checked)
                {
                    // Serialize new gateway
                    Data.AppSettings.GatewayID = client.Serialize(txtGatewayName.Text);
                    // Both settings are written only after Serialize returns, so if it throws the
                    // stored gateway is left as it was.
                    Data.AppSettings.GatewayName = txtGatewayName.Text;
                }
                else if (rbExistingGateway.Checked)
                {
                    // Serialize existing gateway
                    Gateway g = (Gateway)lvExistingGateway.SelectedItems[0].Tag;
                    // Reserialize runs before the settings are changed, so a failed call leaves
                    // them as they were.
                    client.Reserialize(g.ID);

                    Data.AppSettings.GatewayID = g.ID;
                    Data.AppSettings.GatewayName = g.Name;
                }
                else
                    throw new NotImplementedException("Serialization mode not implemented");

                // The Serialize button has no DialogResult of its own, so OK is set here before
                // the form closes.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Report error
                using (MonitoringCenterErrorForm ef = new MonitoringCenterErrorForm("An error occurred during serialization", ex.Message))
                {
                    ef.Text = "jalviRen - Serialization Error";
                    // After the error dialog the form stays open, so the user can change the input
                    // and try again.
                    ef.ShowDialog();
                }
            }
        }

        private bool ValidateFields()
        {
            // New mode needs a name that is not empty. Existing mode needs exactly one selected
            // row, and the list allows only one.
            btnSerialize.Enabled = (rbNewGateway.Checked && !string.IsNullOrEmpty(txtGatewayName.Text)) ||
                (rbExistingGateway.Checked && lvExistingGateway.SelectedItems.Count == 1);

            return btnSerialize.Enabled;
        }

        private void txtGatewayName_TextChanged(object sender, EventArgs e)
        {
            ValidateFields();
        }

        private void lvExistingGateway_SelectedIndexChanged(object sender, EventArgs e)
        {
            ValidateFields();
        }
    }
}

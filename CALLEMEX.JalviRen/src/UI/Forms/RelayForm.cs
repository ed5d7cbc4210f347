/*
 * Lists the relay port names that IO.Relay reports and lets the user select one or more of them.
 * Each click on the relay control sends the clicked output and input to every selected port.
 */
using System;
using System.Windows.Forms;

using IO = CALLEMEX.JalviRen.IO;

namespace CALLEMEX.JalviRen.UI.Forms
{
    public partial class RelayForm : Form
    {
        public RelayForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!DesignMode)
            {
                foreach (var port in IO.Relay.GetPortNames())
                {
                    lbRelays.Items.Add(port);
                }
            }
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The relay control starts disabled and stays disabled until at least one port is
            // selected.
            relayControl.Enabled = lbRelays.SelectedItems.Count > 0;
        }

        private void relayControl_RelayClicked(object sender, UI.Controls.RelayInputClickedArgs e)
        {
            foreach (string port in lbRelays.SelectedItems)
            {
                // Output 5 fans out to outputs 1 through 4. For example, with three ports selected
                // it makes twelve Set calls.
                if (e.Output == 5)
                    // All outputs - loop through 1 to 4
                    for (int output = 1; output <= 4; output++) IO.Relay.Set(port, output, e.Input);
                else
                    IO.Relay.Set(port, e.Output, e.Input);
            }
        }
    }
}

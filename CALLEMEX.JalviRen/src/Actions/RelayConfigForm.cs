/*
 * Dialog that edits a relay action's port name, output number, and the relay inputs for the
 * triggered and cleared states, exposing each as a property that reads or writes its control. Save
 * closes the dialog with OK only when the port text matches COM followed by digits; otherwise it
 * shows a message and stays open.
 */
using System;
using System.Windows.Forms;
using CALLEMEX.JalviRen.IO;

namespace CALLEMEX.JalviRen.Actions
{
    public partial class RelayConfigForm : Form
    {
        public RelayConfigForm()
        {
            InitializeComponent();
        }

        private void RelayConfigForm_Load(object sender, EventArgs e)
        {
            // Port names are not queried when the form is hosted in the designer. At run time the
            // list only offers choices, since the combo text can still be typed freely.
            if (!this.DesignMode)
            {
                cbPortName.Items.AddRange(Relay.GetPortNames());
            }
        }

        public string PortName
        {
            get { return cbPortName.Text; }
            set { cbPortName.Text = value; }
        }

        public int Output
        {
            get { return (int)nudOutput.Value; }
            // The up-down control allows 1 to 4, so setting a value outside that range makes
            // NumericUpDown throw.
            set { nudOutput.Value = value; }
        }

        internal Relay.Input OnInput
        {
            get
            {
                // Checks A, B and Toggle in that order, and falls back to NoChange when none of
                // them is checked.
                if (rbOnA.Checked) return Relay.Input.A;
                if (rbOnB.Checked) return Relay.Input.B;
                if (rbOnToggle.Checked) return Relay.Input.Toggle;
                return Relay.Input.NoChange;
            }
            set
            {
                // A value with no case here leaves the current radio selection unchanged.
                switch (value)
                {
                    case Relay.Input.A:
                        rbOnA.Checked = true;
                        break;
                    case Relay.Input.B:
                        rbOnB.Checked = true;
                        break;
                    case Relay.Input.Toggle:
                        rbOnToggle.Checked = true;
                        break;
                    case Relay.Input.NoChange:
                        rbOnNoChange.Checked = true;
                        break;
                }
            }
        }

        internal Relay.Input OffInput
        {
            get
            {
                if (rbOffA.Checked) return Relay.Input.A;
                if (rbOffB.Checked) return Relay.Input.B;
                if (rbOffToggle.Checked) return Relay.Input.Toggle;
                return Relay.Input.NoChange;
            }
            set
            {
                switch (value)
                {
                    case Relay.Input.A:
                        rbOffA.Checked = true;
                        break;
                    case Relay.Input.B:
                        rbOffB.Checked = true;
                        break;
                    case Relay.Input.Toggle:
                        rbOffToggle.Checked = true;
                        break;
                    case Relay.Input.NoChange:
                        rbOffNoChange.Checked = true;
                        break;
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The pattern is case-sensitive and anchored at both ends: "COM3" and "COM12" pass,
            // while "com3", "COM" and "COM3 " fail.
            if (REG_PORTNAME.IsMatch(cbPortName.Text))
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show("Please specify a valid port", "Configure Relay Action");
            }
        }
    }
}

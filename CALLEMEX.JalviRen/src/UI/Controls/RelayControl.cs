using System;
using System.Drawing;
using System.Windows.Forms;

using CALLEMEX.JalviRen.IO;

namespace CALLEMEX.JalviRen.UI.Controls
{
    /// <summary>
    /// A grid of buttons, one row per relay output (1 to 4, then "All") and one column per
    /// input (A, B, Toggle). A click raises <see cref="RelayClicked"/>; switching the relay is
    /// left to the handler.
    /// </summary>
    public partial class RelayControl : UserControl
    {
        /// <summary>
        /// The output number that stands for all four outputs.
        /// </summary>
        private const int ALL_OUTPUTS = 5;

        private static readonly Relay.Input[] s_inputs = new Relay.Input[] { Relay.Input.A, Relay.Input.B, Relay.Input.Toggle };

        /// <summary>
        /// Raised when one of the buttons is clicked.
        /// </summary>
        public event EventHandler<RelayInputClickedArgs> RelayClicked;

        public RelayControl()
        {
            InitializeComponent();

            tableRelays.SuspendLayout();
            for (int output = 1; output <= ALL_OUTPUTS; output++)
            {
                Label label = new Label();
                label.Text = output == ALL_OUTPUTS ? "All" : "Output " + output;
                label.TextAlign = ContentAlignment.MiddleLeft;
                label.Dock = DockStyle.Fill;
                tableRelays.Controls.Add(label, 0, output);

                for (int i = 0; i < s_inputs.Length; i++)
                {
                    Button button = new Button();
                    button.Text = s_inputs[i].ToString();
                    button.Dock = DockStyle.Fill;
                    button.Tag = new RelayInputClickedArgs(output, s_inputs[i]);
                    button.UseVisualStyleBackColor = true;
                    button.Click += new EventHandler(button_Click);
                    tableRelays.Controls.Add(button, i + 1, output);
                }
            }
            tableRelays.ResumeLayout();
        }

        protected virtual void OnRelayClicked(RelayInputClickedArgs e)
        {
            if (RelayClicked != null)
            {
                RelayClicked(this, e);
            }
        }

        private void button_Click(object sender, EventArgs e)
        {
            OnRelayClicked((RelayInputClickedArgs)((Button)sender).Tag);
        }
    }
}

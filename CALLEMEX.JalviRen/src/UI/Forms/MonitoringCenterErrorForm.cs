using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.UI.Forms
{
    /// <summary>
    /// Shows an error: a short prompt above the full details. The details can be copied to the
    /// clipboard or sent to the error-report service through <see cref="ErrorHandler.ReportError"/>.
    /// </summary>
    public partial class MonitoringCenterErrorForm : Form
    {
        private const string DEFAULT_PROMPT = "JalviRen encountered an unexpected error. You may send the details below as an error report.";

        /// <summary>
        /// Shows the details under the default prompt.
        /// </summary>
        public MonitoringCenterErrorForm(string details)
            : this(DEFAULT_PROMPT, details)
        {
        }

        /// <summary>
        /// Shows the message as the prompt and the details below it.
        /// </summary>
        public MonitoringCenterErrorForm(string message, string details)
        {
            InitializeComponent();

            lblPrompt.Text = message;
            // Lines of the details may end in \n alone, which a TextBox does not break on.
            txtDetails.Text = (details ?? string.Empty).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
        }

        /// <summary>
        /// Gets or sets the text above the details.
        /// </summary>
        public string Prompt
        {
            get { return lblPrompt.Text; }
            set { lblPrompt.Text = value; }
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(txtDetails.Text);
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // ReportError blocks until the online task has run, so it is called off the UI thread.
            btnSend.Enabled = false;
            Cursor = Cursors.WaitCursor;
            bgReport.RunWorkerAsync(txtDetails.Text);
        }

        private void bgReport_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = ErrorHandler.ReportError((string)e.Argument);
        }

        private void bgReport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            if (e.Error == null && (bool)e.Result)
            {
                MessageBox.Show(this, "The error report was sent. Thank you.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // A failed report may be sent again.
                btnSend.Enabled = true;
                MessageBox.Show(this, "The error report could not be sent. Please copy the details and send them by e-mail.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}

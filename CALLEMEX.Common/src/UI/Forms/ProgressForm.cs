using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CALLEMEX.Common.UI.Forms
{
    /// <summary>
    /// A modal dialog that runs a background worker while it is shown and closes when the work
    /// completes. Handlers that the caller adds to the worker's RunWorkerCompleted before
    /// ShowDialog run after the form has begun to close.
    /// </summary>
    public partial class ProgressForm : Form
    {
        #region Fields

        private readonly BackgroundWorker m_worker;
        private readonly object m_argument;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a form that runs the worker without an argument.
        /// </summary>
        public ProgressForm(BackgroundWorker worker)
            : this(worker, null)
        {
        }

        /// <summary>
        /// Creates a form that runs the worker with the argument, which DoWork reads from
        /// e.Argument.
        /// </summary>
        public ProgressForm(BackgroundWorker worker, object argument)
        {
            InitializeComponent();
            m_worker = worker;
            m_argument = argument;
            m_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the text shown above the progress bar.
        /// </summary>
        public string Prompt
        {
            get { return lblPrompt.Text; }
            set { lblPrompt.Text = value; }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Starts the work once the dialog is on screen.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            m_worker.RunWorkerAsync(m_argument);
        }

        /// <summary>
        /// The dialog cannot be closed while the work runs, since its callers go on only once the
        /// work is done.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = m_worker.IsBusy;
            base.OnFormClosing(e);
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The worker may be shown again with another form.
            m_worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            Close();
        }

        #endregion
    }
}

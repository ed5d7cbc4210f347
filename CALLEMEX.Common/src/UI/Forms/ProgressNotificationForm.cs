using System;
using System.Drawing;
using System.Windows.Forms;

namespace CALLEMEX.Common.UI.Forms
{
    /// <summary>
    /// A message with a progress bar shown in the corner of the screen. The bar runs without a
    /// percentage until <see cref="Progress"/> is set. Message and Progress may be set from any
    /// thread.
    /// </summary>
    public partial class ProgressNotificationForm : Form
    {
        #region Fields

        private bool m_clickToClose;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the notification with its first message.
        /// </summary>
        public ProgressNotificationForm(string message)
        {
            InitializeComponent();
            lblMessage.Text = message;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sets the text shown above the bar.
        /// </summary>
        public string Message
        {
            set { OnOwnThread(() => lblMessage.Text = value); }
        }

        /// <summary>
        /// Sets the percentage done, 0 to 100.
        /// </summary>
        public int Progress
        {
            set
            {
                OnOwnThread(() =>
                {
                    progressBar.Style = ProgressBarStyle.Continuous;
                    progressBar.Value = value;
                });
            }
        }

        /// <summary>
        /// Sets whether the work is paused; a running bar then stands still.
        /// </summary>
        public bool Paused
        {
            set { progressBar.MarqueeAnimationSpeed = value ? 0 : 100; }
        }

        /// <summary>
        /// Sets whether a click on the form closes it.
        /// </summary>
        public bool ClickToClose
        {
            set { m_clickToClose = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs the action on the form's thread.
        /// </summary>
        private void OnOwnThread(Action action)
        {
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Places the form in the lower right corner of the screen.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Right - Width, area.Bottom - Height);
        }

        private void Notification_Click(object sender, EventArgs e)
        {
            if (m_clickToClose)
                Close();
        }

        #endregion
    }
}

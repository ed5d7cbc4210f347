using System;
using System.Drawing;
using System.Windows.Forms;

namespace CALLEMEX.Common.UI.Forms
{
    /// <summary>
    /// A message shown in the corner of the screen that closes itself after a while.
    /// </summary>
    public partial class NotificationForm : Form
    {
        #region Constructor

        /// <summary>
        /// Creates the notification; once shown it closes after the timeout.
        /// </summary>
        /// <param name="message">The text to show.</param>
        /// <param name="timeout">How long it stays, in milliseconds.</param>
        public NotificationForm(string message, int timeout)
        {
            InitializeComponent();
            lblMessage.Text = message;
            timerClose.Interval = timeout;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Places the form in the lower right corner of the screen and starts the timeout.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(area.Right - Width, area.Bottom - Height);
            timerClose.Start();
        }

        private void timerClose_Tick(object sender, EventArgs e)
        {
            timerClose.Stop();
            Close();
        }

        #endregion
    }
}

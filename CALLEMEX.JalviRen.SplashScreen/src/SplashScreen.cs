using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.SplashScreen
{
    /// <summary>
    /// The splash screen: plays the animation of <see cref="SplashType"/> once and shows the
    /// start-up status below it. Also serves as the About box, without the status.
    /// </summary>
    public partial class SplashScreen : Form
    {
        #region Fields

        /// <summary>
        /// The frames of the animation.
        /// </summary>
        private readonly List<Image> m_frames;

        /// <summary>
        /// The frame on screen.
        /// </summary>
        private int m_frame;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the splash screen on its first frame.
        /// </summary>
        public SplashScreen()
        {
            InitializeComponent();
            m_frames = SplashType.GetFrames();
            picAnimation.Image = m_frames[0];
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sets the start-up status and lets the splash draw it.
        /// </summary>
        public string Status
        {
            set
            {
                lblStatus.Text = value;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Sets whether the start-up status is shown.
        /// </summary>
        public bool ShowLoading
        {
            set { lblStatus.Visible = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows a splash screen and returns it once it is on screen. It draws whenever the
        /// calling thread sets its status (Windows Forms under Mono keeps to one UI thread).
        /// </summary>
        public static SplashScreen StartupSplash()
        {
            SplashScreen splash = new SplashScreen();
            splash.Show();
            Application.DoEvents();
            return splash;
        }

        /// <summary>
        /// Closes the splash screen.
        /// </summary>
        public void Done()
        {
            Close();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Starts the animation once on screen.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            tmrAnimation.Start();
        }

        /// <summary>
        /// Releases the frames.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            tmrAnimation.Stop();
            picAnimation.Image = null;
            m_frames.ForEach(frame => frame.Dispose());
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Shows the next frame; the last one stays.
        /// </summary>
        private void tmrAnimation_Tick(object sender, EventArgs e)
        {
            picAnimation.Image = m_frames[++m_frame];
            if (m_frame == m_frames.Count - 1)
                tmrAnimation.Stop();
        }

        #endregion
    }
}

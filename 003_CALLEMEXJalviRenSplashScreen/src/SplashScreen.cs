using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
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

        /// <summary>
        /// The thread that runs a start-up splash; null for a splash shown by its caller.
        /// </summary>
        private Thread m_thread;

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
        /// Sets the start-up status; may be set from any thread.
        /// </summary>
        public string Status
        {
            set
            {
                if (InvokeRequired)
                    Invoke(new Action(() => lblStatus.Text = value));
                else
                    lblStatus.Text = value;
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
        /// Shows a splash screen on a thread of its own, so that it keeps drawing while the
        /// calling thread starts the program, and returns it once it is on screen.
        /// </summary>
        public static SplashScreen StartupSplash()
        {
            SplashScreen splash = null;
            using (ManualResetEvent shown = new ManualResetEvent(false))
            {
                Thread thread = new Thread(() =>
                {
                    splash = new SplashScreen();
                    splash.m_thread = Thread.CurrentThread;
                    splash.Shown += (sender, e) => shown.Set();
                    Application.Run(splash);
                });
                thread.Name = "Splash screen";
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                shown.WaitOne();
            }
            return splash;
        }

        /// <summary>
        /// Closes the splash screen; a start-up splash is closed on its own thread, and the call
        /// returns when that thread has ended.
        /// </summary>
        public void Done()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(Close));
                m_thread.Join();
            }
            else
            {
                Close();
            }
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

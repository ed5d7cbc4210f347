/*
 * Shows the stored program settings in a property grid and writes back only the ones the user
 * edited when OK is pressed. The constructor loads two separate SettingValues snapshots from
 * AppSettings. One stays untouched as the baseline, and the other is bound to the grid, which
 * edits it in place. On OK, Save compares the edited snapshot with the baseline property by
 * property and assigns only the differing values to AppSettings. If that throws, the error is
 * reported and the dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.UI.Forms
{
    /// <summary>
    /// Edits the program settings kept in AppSettings. The values are read when the form opens and
    /// only OK writes back those that changed, so Cancel leaves every setting as it was.
    /// </summary>
    public partial class SettingsForm : Form
    {
        #region Fields

        /// <summary>
        /// Baseline read when the form opens and never edited, so Save can tell which values the
        /// user changed.
        /// </summary>
        private readonly SettingValues original;
        /// <summary>
        /// Snapshot bound to the property grid; the grid writes each edit straight into its
        /// properties.
        /// </summary>
        private readonly SettingValues values;

        #endregion

        #region Constructor

        public SettingsForm()
        {
            InitializeComponent();

            original = SettingValues.Load();
            // Loaded a second time instead of sharing the original instance, because with one
            // shared object every comparison in Save would be equal and nothing would ever be
            // written.
            values = SettingValues.Load();
            // Assigning the object makes the grid list its public properties, grouped and labelled
            // by their Category and DisplayName attributes.
            propertyGrid.SelectedObject = values;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Stores the changes; a value that AppSettings refuses keeps the form open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Save writes one setting at a time, so any written before an exception keep their
                // new value. Original is not refreshed, so pressing OK again compares against the
                // values first read and writes those settings again.
                values.Save(original);
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, false);
                // The box shows the exception text, for example the UriFormatException raised when
                // the SMTP server text cannot be parsed as a URI.
                MessageBox.Show(ex.Message, "Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning without setting DialogResult leaves the dialog open with the user's
                // edits still in the grid.
                return;
            }

            // OK is the result the caller of ShowDialog sees; Cancel reaches the caller through
            // the button's DialogResult and CancelButton instead.
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// The editable settings, as the property grid shows them.
        /// </summary>
        private class SettingValues
        {
            [Category("E-mail"), DisplayName("SMTP server"), Description("Server that e-mail actions send through, e.g. smtp://mail.example.com:25; the ssmtp scheme uses SSL.")]
            public string SMTPServer { get; set; }

            [Category("E-mail"), DisplayName("SMTP user"), Description("User name for the SMTP server; empty for none.")]
            public string SMTPUser { get; set; }

            /// <summary>
            /// PasswordPropertyText makes the grid mask this value where it is shown and typed.
            /// </summary>
            [Category("E-mail"), DisplayName("SMTP password"), PasswordPropertyText(true), Description("Password for the SMTP server.")]
            public string SMTPPassword { get; set; }

            [Category("E-mail"), DisplayName("From address"), Description("Sender address of e-mail actions.")]
            public string EmailFromAddress { get; set; }

            [Category("Scheduled sync"), DisplayName("Enabled"), Description("Sync with Analytics on a schedule.")]
            public bool ScheduledExportEnabled { get; set; }

            [Category("Scheduled sync"), DisplayName("Frequency"), Description("Time between scheduled syncs (hh:mm:ss).")]
            public TimeSpan ScheduledExportFrequency { get; set; }

            [Category("Scheduled sync"), DisplayName("Delete synced readings"), Description("Delete readings once they have been synced.")]
            public bool ScheduledExportDelete { get; set; }

            [Category("Scheduled sync"), DisplayName("Keep synced readings for"), Description("How long synced readings are kept before they are deleted (d.hh:mm:ss).")]
            public TimeSpan ScheduledExportDeleteWin { get; set; }

            [Category("Start-up and window"), DisplayName("Launch on start"), Description("Start JalviRen when Windows starts.")]
            public bool LaunchOnStart { get; set; }

            [Category("Start-up and window"), DisplayName("Prevent sleep"), Description("Keep the computer awake while JalviRen runs.")]
            public bool PreventSleep { get; set; }

            [Category("Start-up and window"), DisplayName("Minimize to tray"), Description("Hide the minimized window in the notification area.")]
            public bool MinimizeToTray { get; set; }

            [Category("Start-up and window"), DisplayName("Check for updates on start"), Description("Look for updates each time JalviRen starts.")]
            public bool CheckForUpdatesOnStart { get; set; }

            [Category("Start-up and window"), DisplayName("Show shutdown button"), Description("Show the button on the Jobs tab that shuts the computer down.")]
            public bool ShowShutdownButton { get; set; }

            [Category("Readings"), DisplayName("Report ohms"), Description("Devices report resistance readings in ohms.")]
            public bool ReportOhms { get; set; }

            /// <summary>
            /// Reads the stored settings.
            /// </summary>
            internal static SettingValues Load()
            {
                SettingValues v = new SettingValues();
                Uri smtpServer = AppSettings.SMTPServer;
                // The URI is shown as text, and a missing one becomes an empty string, as do null
                // user and password below. An untouched blank field therefore compares equal in
                // Save and is not written back.
                v.SMTPServer = smtpServer != null ? smtpServer.ToString() : string.Empty;
                v.SMTPUser = AppSettings.SMTPUser ?? string.Empty;
                v.SMTPPassword = AppSettings.SMTPPassword ?? string.Empty;
                v.EmailFromAddress = AppSettings.EmailFromAddress;
                v.ScheduledExportEnabled = AppSettings.ScheduledExportEnabled;
                v.ScheduledExportFrequency = AppSettings.ScheduledExportFrequency;
                v.ScheduledExportDelete = AppSettings.ScheduledExportDelete;
                v.ScheduledExportDeleteWin = AppSettings.ScheduledExportDeleteWin;
                v.LaunchOnStart = AppSettings.LaunchOnStart;
                v.PreventSleep = AppSettings.PreventSleep;
                v.MinimizeToTray = AppSettings.MinimizeToTray;
                v.CheckForUpdatesOnStart = AppSettings.CheckForUpdatesOnStart;
                v.ShowShutdownButton = AppSettings.ShowShutdownButton;
                v.ReportOhms = AppSettings.ReportOhms;
                return v;
            }

            /// <summary>
            /// Writes the values that differ from those first read. The user name goes before the
            /// password, which AppSettings stores with it.
            /// </summary>
            internal void Save(SettingValues original)
            {
                // An emptied field stores null; any other text goes through new Uri, which throws
                // for text that is not an absolute URI, such as a host name without a scheme.
                if (SMTPServer != original.SMTPServer)
                    AppSettings.SMTPServer = string.IsNullOrEmpty(SMTPServer) ? null : new Uri(SMTPServer);
                if (SMTPUser != original.SMTPUser)
                    AppSettings.SMTPUser = SMTPUser ?? string.Empty;
                if (SMTPPassword != original.SMTPPassword)
                    AppSettings.SMTPPassword = SMTPPassword ?? string.Empty;
                if (EmailFromAddress != original.EmailFromAddress)
                    AppSettings.EmailFromAddress = EmailFromAddress;
                // TimeSpan compares by value, so entering the same duration in another form, for
                // example 01:00:00 and 0.01:00:00, counts as unchanged.
                if (ScheduledExportFrequency != original.ScheduledExportFrequency)
                    AppSettings.ScheduledExportFrequency = ScheduledExportFrequency;
                if (ScheduledExportEnabled != original.ScheduledExportEnabled)
                    AppSettings.ScheduledExportEnabled = ScheduledExportEnabled;
                if (ScheduledExportDelete != original.ScheduledExportDelete)
                    AppSettings.ScheduledExportDelete = ScheduledExportDelete;
                if (ScheduledExportDeleteWin != original.ScheduledExportDeleteWin)
                    AppSettings.ScheduledExportDeleteWin = ScheduledExportDeleteWin;
                if (LaunchOnStart != original.LaunchOnStart)
                {
                    // The Run key is what starts JalviRen with Windows; the setting records it.
                    RegistryUtils.setAppStartupKey(LaunchOnStart);
                    // Written after the registry call, so if setAppStartupKey throws, the stored
                    // setting keeps its old value.
                    AppSettings.LaunchOnStart = LaunchOnStart;
                }
                if (PreventSleep != original.PreventSleep)
                    AppSettings.PreventSleep = PreventSleep;
                if (MinimizeToTray != original.MinimizeToTray)
                    AppSettings.MinimizeToTray = MinimizeToTray;
                if (CheckForUpdatesOnStart != original.CheckForUpdatesOnStart)
                    AppSettings.CheckForUpdatesOnStart = CheckForUpdatesOnStart;
                if (ShowShutdownButton != original.ShowShutdownButton)
                    AppSettings.ShowShutdownButton = ShowShutdownButton;
                if (ReportOhms != original.ReportOhms)
                    AppSettings.ReportOhms = ReportOhms;
            }
        }

        #endregion
    }
}

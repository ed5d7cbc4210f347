/*
 * Starts and stops the whole application. Main sets up error handling and takes a lock file in the
 * shared program-data folder, so that only one instance runs on the machine. It then swaps in a
 * new updater if one is waiting, prepares and upgrades the database, starts the monitoring engine
 * and runs the main form. On the way out it shows a progress dialog with Terminate as its worker,
 * which stops the engine and compacts the database. The lock file also holds the main window's
 * handle, which a second instance reads so it can ask the first to restore itself.
 */
using System;
using System.Windows.Forms;
using CALLEMEX.JalviRen.UI.Forms;
using System.IO;
using CALLEMEX.JalviRen.Data;
using System.Diagnostics;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.Properties;
using System.Security.Cryptography;
using System.Reflection;
using CALLEMEX.Analytics;
using System.ComponentModel;
using CALLEMEX.JalviRen.Updates;
using CALLEMEX.Common.Util;
using CALLEMEX.Common.UI.Forms;

namespace CALLEMEX.JalviRen
{
    internal static class Program
    {
        /// <summary>
        /// Message the first instance receives from a second one; the value lies in the WM_APP
        /// range that Windows reserves for private application messages.
        /// </summary>
        internal const int WM_RESTORE_JALVIREN = 0x8001;

        internal const string AUTOUPDATER_NAME = "Update.exe";
        private const string AUTOUPDATER_UPDATE_NAME = AUTOUPDATER_NAME + ".update";
        private const string AUTOUPDATER_BACKUP_NAME = AUTOUPDATER_NAME + ".backup";
        private const string REPLACEUPDATER_NAME = "ReplaceUpdater.exe";

        internal const string MANUAL_FILENAME = "Manual.pdf";
        internal const string AUTOUPDATE_CONFIG_FILENAME = "Autoupdate.xml";

        /// <summary>
        /// Main sets this back to null after disposing it on each path, so the check after the main
        /// try block only closes a splash screen that an exception left open.
        /// </summary>
        private static SplashScreen.SplashScreen splashScreen;
        /// <summary>
        /// Read at the very end of Main. It is volatile because the Shutdown property can set it
        /// while Main is blocked in Application.Run.
        /// </summary>
        private static volatile bool s_shutdown = false;

        /// <summary>
        /// Captured once at start-up, before UpdateAutoupdater may replace the updater file, so
        /// HasUpdater reports whether Update.exe was present at launch.
        /// </summary>
        private static bool s_hasUpdater = false;

        private static MainForm s_mainForm = null;

        [STAThread]
        static void Main(string[] args)
        {  
            // This runs first so the thread and AppDomain exception handlers are in place for
            // every later step, including the lock-file and database work.
            ErrorHandler.Initialize();

            Application.EnableVisualStyles();
            Application.DoEvents();

            s_hasUpdater = File.Exists(AutoupdaterPath);
            

            // A null result means the lock is held elsewhere. In that case EnsureSingleInstance
            // has already sent the restore message to the running instance.
            StreamWriter lockFile = EnsureSingleInstance();
            if (lockFile == null)
            {
                // another instance exists
                ErrorHandler.Close();
                return;
            }

            try
            {
                // OnlineTaskManager is initialised before anything that can reach
                // ErrorHandler.ReportError, which queues its upload through the manager.
                OnlineTaskManager.Init();

                // The same args are read here as an updater process id, so a first argument such
                // as "1234" makes start-up wait for process 1234 before replacing the updater.
                UpdateAutoupdater(args);

                // Set user-appdata/JalviRen as current directory
                AppDomain.CurrentDomain.SetData("DataDirectory", DataDirectory);

                // Boot-time launch is a no-op exit unless a database already exists and the
                // startup registry key is absent. The lock is released and the file deleted so a
                // later normal launch can take it.
                if ((args.Length > 0) && args[0].Equals("-atboottime", StringComparison.OrdinalIgnoreCase) && File.Exists(DBPath) && (!RegistryUtils.isAppStartupKeyExists()))
                {
                    // silently run on boot time..
                    try
                    {
                        lockFile.Close();
                        lockFile.Dispose();
                        File.Delete(LockFilePath);
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.Handle(ex, false);
                    }
                    ErrorHandler.Close();
                    return;
                }
                               
                // Show splashscreen
                splashScreen = SplashScreen.SplashScreen.StartupSplash();

                // Initialize database
                splashScreen.Status = "Initializing database";
                // A false result means the database file was already there, so it is checked and
                // repaired instead. A repair failure is logged but does not stop start-up.
                if ((!Database.CheckAndCreateDB()))
                {
                    // DB already exists..
                    //db is not a compacted db..converting the exiting uncompacted db to compacted.

                    Database.DisconnectAll();
                    splashScreen.Status = "Verifying database";
                    try
                    {
                        Database.CheckAndRepairDB();
                    }                    
                    catch (Exception ex)
                    {
                        ErrorHandler.Handle(ex, false);
                    }
                }

                // Connections are dropped again before UpdateDB opens its own commands.
                Database.DisconnectAll();
                                              
                // Update database
                splashScreen.Status = "Upgrading database";
                try
                {
                    // Any failure here, including a malformed DBVersion string, lands in one of
                    // the two catches. Both show the report form and end the program without
                    // starting the engine.
                    UpdateDB();
                }
                catch (DBUpdateException dbe)
                {
                    // Database update failed.  Display message to user, shutdown program
                    splashScreen.Done(); splashScreen.Dispose();
                    splashScreen = null;

                    Database.DisconnectAll();

                    // For a DBUpdateException the report shows the wrapped inner exception, not
                    // the wrapper.
                    using (MonitoringCenterErrorForm ecf = new MonitoringCenterErrorForm(ErrorHandler.BuildLogMsg(dbe.InnerException)))
                    {
                        ecf.Icon = Resources.CALLEMEX;
                        ecf.ShowInTaskbar = true;
                        ecf.StartPosition = FormStartPosition.CenterScreen;
                        ecf.Prompt = "JalviRen encountered an error updating the database.  Please copy the error message and attach it in an e-mail to support@vendor.example";
                        ecf.ShowDialog();
                    }

                    Application.Exit();

                    ErrorHandler.Close();
                    return;
                }
                catch (Exception e)
                {
                    // Database update failed.  Display message to user, shutdown program
                    splashScreen.Done(); splashScreen.Dispose();
                    splashScreen = null;

                    Database.DisconnectAll();

                    using (MonitoringCenterErrorForm ecf = new MonitoringCenterErrorForm(ErrorHandler.BuildLogMsg(e)))
                    {
                        ecf.Icon = Resources.CALLEMEX;
                        ecf.ShowInTaskbar = true;
                        ecf.StartPosition = FormStartPosition.CenterScreen;
                        ecf.Prompt = "JalviRen encountered an error updating the database.  Please copy the error message and attach it in an e-mail to support@vendor.example";
                        ecf.ShowDialog();
                    }

                    Application.Exit();

                    ErrorHandler.Close();
                    return;
                }
                
                // Start monitoring engine
                splashScreen.Status = "Starting monitoring engine";
                // Anything thrown from here to Application.Run goes to the outer catch as fatal,
                // which stops the engine, disconnects and calls Application.Exit.
                MonitoringEngine.Start();

                // Launch user interface
                splashScreen.Status = "Starting user interface";
                // When set, the system is kept awake for the life of the process; the flag is
                // cleared after the shutdown dialog.
                if (AppSettings.PreventSleep)
                {
                    // prevent sleep
                    Win32.SetThreadExecutionState(ExecutionState.Continuous | ExecutionState.SystemRequired);
                }
                splashScreen.Done();
                splashScreen.Dispose();
                splashScreen = null;

                // start age process 
                Database.AutoPrune = true;

                // The form is created after the splash screen is gone, so its handle and the USB
                // registration come only after start-up has finished.
                MainForm form = new MainForm();

                // JalviRen needs a windows handle so that it can detect system-wide messages                
                IntPtr deviceNotificationHandle = new IntPtr();
                // The window handle is written to the lock file once it exists, so a second
                // instance can read it and send WM_RESTORE_JALVIREN.
                form.HandleCreated += (sender,e) =>
                        {
                            // AutoFlush on the writer makes the handle reach the file at once,
                            // where a second instance reads it as the first line.
                            lockFile.WriteLine(form.Handle.ToInt64());
                            //For USB events

                            // For Plug and Play notifications to be received,
                            // we need to Start receiving them
                            USBManager.RegisterForUSBNotifications(form.Handle, ref deviceNotificationHandle);
                        };

                // When the main windows is closed, we need to stop listening for the event
                form.FormClosing += (sender, e) =>
                    {
                        // This will stop the app from receiving further Broadcast messages. 
                        USBManager.StopReceivingDeviceNotifications(deviceNotificationHandle);
                    };

                // MainForm exposes this so ErrorHandler can parent its error dialog on the main
                // window when it is visible.
                s_mainForm = form;

                Application.Run(form);                               
            }
            catch (Exception exc)
            {
                // Fatal handling stops the engine and disconnects, then execution still falls
                // through to the shutdown dialog, lock release and ErrorHandler.Close below.
                ErrorHandler.Handle(exc, true);
            }

            // An exception thrown while the splash screen was up leaves it open; it is closed here
            // before the progress dialog.
            if (splashScreen != null && (!splashScreen.IsDisposed) && splashScreen.Visible)
            {
                try
                {
                    splashScreen.Done();
                    splashScreen.Dispose();
                }
                catch (Exception)
                { }
            }

            // Show terminating form
            using (BackgroundWorker worker = new BackgroundWorker())
            {
                // Terminate is the worker's DoWork handler, and ProgressForm is given the worker
                // while it shows the shutdown prompt.
                worker.DoWork += new DoWorkEventHandler(Terminate);
                using (ProgressForm progressForm = new ProgressForm(worker))
                {
                    progressForm.Text = "JalviRen";
                    progressForm.Prompt = "Shutting down, please wait...";
                    progressForm.Icon = Resources.CALLEMEX;
                    progressForm.ShowIcon = true;
                    progressForm.StartPosition = FormStartPosition.CenterScreen;
                    progressForm.ShowDialog();
                }
            }

            try
            {
                // release singleton
                lockFile.Close();
                // The lock file is deleted after its stream is closed, so the next launch creates
                // it again with an empty first line.
                lockFile.Dispose();
                File.Delete(LockFilePath);
            }
            catch (ApplicationException e)
            {
                ErrorHandler.Handle(e, false);
                // GC.Collect runs only on this failure path, after the error is logged.
                GC.Collect();
            }

            try
            {
                // release the hold on sleep
                Win32.SetThreadExecutionState(ExecutionState.Continuous);
            }
            catch (Exception ep)
            {
                // Passing Continuous alone to SetThreadExecutionState clears the SystemRequired
                // request. It runs whether or not PreventSleep was set.
                ErrorHandler.Handle(ep, false);
            }

            if (s_shutdown)
            {
                // shutdown the system
                Win32.Shutdown(true);
            }
            // This is the last step on the normal exit path, so the event log is closed after
            // every other ErrorHandler call above.
            ErrorHandler.Close();
        }
        internal static bool SuperUserMode
        {
            get
            {
                // Only the presence of a file named "superuser" in the data folder counts; its
                // content is never read.
                return (File.Exists(Path.Combine(DataDirectory, "superuser")));
            }
        }
        internal static MainForm MainForm
        {
            get { return s_mainForm; }
        }

        /// <summary>
        /// Passes this process id and the download directory so the updater can wait for JalviRen to
        /// exit; returns false only when Windows refuses to start it.
        /// </summary>
        internal static bool LaunchUpdater(string downloadDir)
        {
            bool launchErrorMsg = true;

            Process updaterProcess = new Process();

            ProcessStartInfo startInfo = new ProcessStartInfo(AutoupdaterPath);
            startInfo.WorkingDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            // For process id 4321 and folder C:\dl the updater gets the arguments 4321 "C:\dl".
            // The quotes keep paths with spaces as one argument.
            startInfo.Arguments = Process.GetCurrentProcess().Id.ToString() + " \"" + downloadDir + "\"";
            startInfo.UseShellExecute = true; // must set this so privileges can be upgraded

            updaterProcess.StartInfo = startInfo;

            try
            {
                updaterProcess.Start();
                // The updater is only brought to the front once it has finished starting and is
                // waiting for input, so that it has a main window handle to activate.
                updaterProcess.WaitForInputIdle();
                Win32.SetForegroundWindow(updaterProcess.MainWindowHandle);                
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                launchErrorMsg = false;
            }
            catch (Exception e)
            { }

            // Any exception other than Win32Exception is swallowed, and the method still returns
            // true.
            return launchErrorMsg;
        }

        /// <summary>
        /// DataDirectory uses the all-users application data folder, so the lock file, database and
        /// superuser marker are shared by every account on the machine.
        /// </summary>
        internal static string DataDirectory
        {
            // All user datafiles should be placed somewhere consistent across reboots
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "JalviRen"); }
        }
        private static string AutoupdaterPath
        {
            get { return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), AUTOUPDATER_NAME); }
        }
        internal static string LockFilePath
        {
            get { return Path.Combine(DataDirectory, "lock"); }
        }
        internal static string DBPath
        {
            get { return Path.Combine(DataDirectory, "Database.sdf"); }
        }

        private static StreamWriter EnsureSingleInstance()
        {
            StreamWriter lockFile = null;

            try
            {
                // Ensure user_data folder exists
                if (!Directory.Exists(Path.GetDirectoryName(LockFilePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LockFilePath));
                }

                // Create a lockfile to guarantee that only one instance of the application runs on a machine
                // Mono keeps FileShare within one process, so the file's first byte is also locked;
                // it is emptied only once this instance holds it.
                FileStream lockStream = new FileStream(LockFilePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
                // Locking byte 0 fails in a second instance even on platforms where the share mode
                // alone would not, which sends that instance into the catch.
                lockStream.Lock(0, 1);
                lockStream.SetLength(0);
                lockFile = new StreamWriter(lockStream);
                lockFile.AutoFlush = true;                
            }
            catch (Exception e)
            {
                // This catch is the second-instance path. The error is logged as non-fatal, and
                // the lock file is reopened read-only with ReadWrite sharing, which the holder's
                // FileShare.Read allows.
                ErrorHandler.Handle(e, false);

                long winHandle = 0;
                using (FileStream lockFileStrm = new FileStream(LockFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    lockFileStrm.Seek(0, SeekOrigin.Begin);
                    using (StreamReader sr = new StreamReader(lockFileStrm))
                    {
                        // If the file is empty or its first line is not a number, TryParse leaves
                        // winHandle at 0 and no message is sent.
                        long.TryParse(sr.ReadLine(), out winHandle);
                    }
                }
                IntPtr result = new IntPtr(winHandle);

                if (result != IntPtr.Zero)
                {
                    Win32.SendAppMsg(result, WM_RESTORE_JALVIREN);
                }
            }

            // The value is null after any failure, which Main treats as another instance running.
            return lockFile;
        }

        internal static bool IsSerialized()
        {
            // A gateway id of 0 or below counts as not serialized.
            return AppSettings.GatewayID > 0;
        }
        internal static bool Serialize(AnalyticsClient client)
        {
            // The result starts from the current state, so cancelling the dialog returns true only
            // when the gateway was already serialized.
            bool result = IsSerialized();

            using (SerializeGatewayForm sgf = new SerializeGatewayForm(client))
            {
                if (sgf.ShowDialog() == DialogResult.OK)
                {
                    result = true;
                }
            }

            return result;
        }

        private static void Terminate(object sender, DoWorkEventArgs e)
        {
            // shutdown monitoring engine thread
            try
            {
                // The engine is stopped before the database is disconnected and compacted.
                // Failures here are ignored so compaction still runs.
                if (MonitoringEngine.Enabled)
                    MonitoringEngine.Stop();
            }
            catch (Exception)
            {
                //This can throw an exception if the engine doesn't get started 
            }

            try
            {
                Database.DisconnectAll();
                Database.Compact();
            }
            catch (Exception err)
            {
                try
                {
                    // Compaction errors are only traced. Shutdown goes on regardless, and the
                    // trace call itself is guarded in case the event log cannot be written.
                    Trace.TraceError(err.Message + Environment.NewLine + err.StackTrace);
                }
                catch (Exception)
                { }
            }
        }
        private static void UpdateDB()
        {
            // Get current DB version
            Version dbVersion = new Version(1, 0);
            // A missing or empty DBVersion row is treated as version 1.0; a value such as "2.3"
            // becomes Version(2, 3) and is passed to DBUpdater.
            using (var cmdDBVersion = Database.NewCommand("SELECT Value from Settings WHERE Name = 'DBVersion'"))
            {
                String dbVersionStr = (String)cmdDBVersion.ExecuteScalar();
                if (!String.IsNullOrEmpty(dbVersionStr))
                {
                    dbVersion = new Version(dbVersionStr);
                }
            }

            // Update DB
            DBUpdater updater = new DBUpdater(dbVersion);
            updater.Update();
        }

        private static bool UpdateAutoupdater(string[] args)
        {
            bool updated = false;

            string dir = Path.GetDirectoryName(Application.ExecutablePath);
            string newUpdatePath = Path.Combine(dir, AUTOUPDATER_UPDATE_NAME);
            string replaceUpdatePath = Path.Combine(dir, AUTOUPDATER_NAME);

            string replaceUpdaterPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), REPLACEUPDATER_NAME);
            // Replacement only happens when both Update.exe.update and ReplaceUpdater.exe sit
            // beside the executable; otherwise the method returns false at once.
            if (File.Exists(newUpdatePath) && File.Exists(replaceUpdaterPath))
            {
                // wait for updater to shutdown
                int pid = 0;
                if (args.Length > 0 && int.TryParse(args[0], out pid))
                {
                    try
                    {
                        // The old updater gets up to 10 seconds to exit; if it is still running,
                        // its file is locked and the replacement is skipped. Mono's WaitForExit
                        // returns at once for a process this one did not start, so HasExited is
                        // polled for those seconds first.
                        Process updater = Process.GetProcessById(pid);
                        for (int waited = 0; !updater.HasExited && waited < 10000; waited += 100)
                            System.Threading.Thread.Sleep(100);
                        // Returning false here leaves Update.exe.update in place and skips the
                        // replacement for this launch.
                        if (!Process.GetProcessById(pid).WaitForExit(10000))
                        {
                            try
                            {
                                Trace.TraceWarning("Updater is still running. Cannot replace the updater.");
                            }
                            catch (Exception)
                            { }
                            return false;
                        }

                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            // An exception here, such as the id no longer naming a running
                            // process, is logged and replacement goes ahead.
                            ErrorHandler.Handle(ex, false);
                        }
                        catch (Exception)
                        { }
                        //this is generally thrown when the updater exits to make way for the upater
                        //so bury this exeption.
                    }
                }

                // launch REPLACEUPDATER_NAME
                ProcessStartInfo startInfo = new ProcessStartInfo(replaceUpdaterPath, string.Format("\"{0}\" \"{1}\"", newUpdatePath, replaceUpdatePath));
                startInfo.WorkingDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                try
                {
                    // Start-up blocks until the replacer exits; it receives the quoted paths of
                    // the new file and of Update.exe.
                    using (Process p = Process.Start(startInfo))
                    {
                        p.WaitForExit();
                        int result = p.ExitCode;

                        // Exit code 0 is the only code treated as a successful replacement.
                        if (result == 0)
                        {
                            updated = true;
                        }
                        else
                        {
                            // Failed to update the autoupdater
                            MessageBox.Show("An error occured while attempting to update the Autoupdater.  Please contact Example Instruments for support.", "JalviRen", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.GetType().FullName+": "+e.Message+Environment.NewLine+e.StackTrace);
                }
            }

            return updated;
        }

        internal static bool Shutdown
        {
            get { return s_shutdown; }
            set { s_shutdown = value; }
        }

        public static Version Version
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public static String UserAgent
        {
            get { return String.Format("JalviRen/{0}", Version); }
        }

        internal static bool HasUpdater
        {
            get { return s_hasUpdater; }
        }

        internal static int ARev
        {
            get
            {
                int arev = 0;
                if (!File.Exists(AutoupdaterPath))
                    throw new FileNotFoundException("Autoupdater not found");
                bool gotRev = false;

                // A reflection-only load reads the updater's metadata without running its code.
                // Its attributes can then only be read as CustomAttributeData, which is why the
                // attribute is matched by type name.
                Assembly aupdater = Assembly.ReflectionOnlyLoadFrom(AutoupdaterPath);
                Version build = aupdater.GetName().Version;
                if (build.Revision > 0)
                {
                    arev = build.Revision;
                    gotRev = true;
                }
                else
                {
                    foreach (var attr in CustomAttributeData.GetCustomAttributes(aupdater))
                    {
                        // The attribute is matched by its full type name as a string, and the
                        // first match wins.
                        if (attr.Constructor.DeclaringType.FullName == "CALLEMEX.Common.Util.AssemblySvnRevisionAttribute")
                        {
                            arev = (int)attr.ConstructorArguments[0].Value;
                            gotRev = true;
                            break;
                        }
                    }
                }

                if (!gotRev)
                {
                    throw new InvalidOperationException("Could not find SVN revision attribute of Autoupdater assembly");
                }

                // A missing Update.exe throws FileNotFoundException before any load is attempted.
                return arev;
            }
        }

        #region User Interface Methods
        /// <summary>
        /// Opens the manual in the default pdf viewer
        /// </summary>
        internal static void OpenManual()
        {
            // Open the manual file in the default pdf viewer            
            using (Process.Start(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), MANUAL_FILENAME)))
                ;
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.UI.Forms;
using CALLEMEX.Common.UI.Forms;

namespace CALLEMEX.JalviRen
{
    /// <summary>
    /// Central crash handling: hooks the UI-thread and AppDomain exception events, mirrors Trace
    /// output into the Windows Application event log, and on fatal errors stops the engine, closes
    /// the database and exits.
    /// </summary>
    internal static class ErrorHandler
    {
        private const String ERROR_REPORT_URI = "https://analytics.vendor.example/errorReport.php?product=JalviRen&gwID={0}&token={1}&hash={2}";
        internal const String EVENT_LOG_SOURCE = "JalviRen";

        /// <summary>
        /// The error report's address: the app config's ErrorReportURI setting, else the code's own.
        /// </summary>
        private static string ErrorReportURI { get { return System.Configuration.ConfigurationManager.AppSettings["ErrorReportURI"] ?? ERROR_REPORT_URI; } }
        
        private static EventLog eventLog;

        public static EventLog EventLog
        {
            get { return ErrorHandler.eventLog; }
        }
        
        // Initialize
        internal static void Initialize()
        {
            // CatchException routes UI-thread exceptions to Application_ThreadException instead of
            // letting them end the process; this must be set before any form or control is
            // created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // Access the App's event log
            eventLog = new EventLog("Application");

            // Create an event source for our custom messages
            if (!EventLog.SourceExists(EVENT_LOG_SOURCE))
            {
                // Creating an event source needs administrative rights; if this throws, Initialize
                // stops here and the trace listener below is never added.
                EventLog.CreateEventSource(EVENT_LOG_SOURCE, "Application");
            }

            // Configure the event log to track messages we create
            eventLog.Source = EVENT_LOG_SOURCE;
            eventLog.EnableRaisingEvents = true;

            // Send trace messages to the event log
            EventLogTraceListener eventLogListener = new EventLogTraceListener(eventLog);
            // Every Trace.TraceError from now on is written to the event log, so LogError can fail
            // once that log is full.
            Trace.Listeners.Add(eventLogListener);
        }

        /// <summary>
        /// Stops the event log raising events and closes it. Main calls this on each of its exits,
        /// so that no log is left open for its finalizer, which fails at process end under Mono.
        /// </summary>
        internal static void Close()
        {
            eventLog.EnableRaisingEvents = false;
            eventLog.Dispose();
        }
        
        // Event handlers
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // UI-thread exceptions are always treated as fatal, so any exception escaping a
            // WinForms handler shuts the application down.
            Handle(e.Exception, true);
        }
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject can be a non-Exception object thrown from other languages; ex then
            // stays null and Handle skips logging but still shuts down when IsTerminating is true.
            Exception ex = null;
            if (e.ExceptionObject is Exception)
            {
                ex = (Exception)e.ExceptionObject;
            }

            Handle(ex, e.IsTerminating);
        }

        /// <summary>
        /// A null exception is allowed: it skips both debugger output and logging, while fatal
        /// still stops the engine, disconnects the database and exits.
        /// </summary>
        internal static void Handle(Exception e, bool fatal)
        {
            if (e != null)
            {
                Debugger.Log(20, "EXCEPT", String.Format("{0}: {1}\n{2}", e.GetType().FullName, e.Message, e.StackTrace));
            }

            // The engine is stopped before logging because LogError may block on a modal report
            // dialog for as long as the user leaves it open.
            if (fatal)
            {
                // Attempt to shutdown the monitoring engine.
                // Monitoring engine may need to upload data records so doing this now
                // is safer than waiting till later
                try
                {
                    if (MonitoringEngine.Enabled)
                        MonitoringEngine.Stop();
                }
                catch (Exception except)
                {
                    try
                    {
                        Debugger.Log(100, "ErrorHandler", String.Format("An exception occurred while trying to shut down the MonitoringEngine - {0}: {1}\n{2}", except.GetType().FullName, except.Message, except.StackTrace));
                    }
                    catch (Exception)
                    {
                        // Debugger.Log may throw an exception here if the event log has maximum capacity
                        MessageBox.Show("Could not log error.  Application event log may have reached maximum capacity", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            // Logging comes after the engine stop but before the database disconnect, so the
            // report dialog is shown while the database is still connected.
            if (e != null)
            {
                // Attempt to log error to log file & event viewer
                try
                {
                    LogError(e, fatal);
                }
                catch (Exception)
                {
                    // On a fatal error a modal box is used because the application is about to
                    // exit; a non-fatal one only gets a 5-second notification so the user is not
                    // interrupted.
                    if (fatal)
                    {
                        // LogError may throw an exception here if the event log has maximum capacity
                        MessageBox.Show("Could not log error.  Application event log may have reached maximum capacity", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        NotificationForm nForm = new NotificationForm("Could not log error: Application event log may be full", 5000);
                        nForm.Show();
                    }
                }
            }

            if (fatal)
            {
                // Disconnect from the database - needed to delete file later
                Database.DisconnectAll();
                Application.Exit();
            }
        }

        /// <summary>
        /// Builds the report text: the exception chain with nested inner exceptions indented one
        /// tab deeper per level, followed by the assembly version list.
        /// </summary>
        internal static string BuildLogMsg(Exception e)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            BuildExceptionMsg(e, sb, 0);
            BuildPluginMsg(sb);

            return sb.ToString();
        }

        private static void BuildPluginMsg(StringBuilder sb)
        {
            bool pluginsLoaded = false;
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine("[ ASSEMBLY VERSIONS ]");

            List<Assembly> assemblies = new List<Assembly>();
            if (MonitoringEngine.Plugins != null)
            {
                // Several plugins can live in one assembly, so Distinct keeps each assembly listed
                // once.
                assemblies = MonitoringEngine.Plugins.ConvertAll<Assembly>(p => Assembly.GetAssembly(p.GetType())).Distinct<Assembly>().ToList<Assembly>();
                pluginsLoaded = true;
            }

            // Add the Main Assembly
            Assembly main = Assembly.GetExecutingAssembly();
            if (assemblies.Contains(main) == false)
            {
                // The main assembly always appears first unless it already appears as a plugin
                // assembly.
                assemblies.Insert(0, main);
            }

            // retrieve the major, minor, build, revision numbers for each assembly
            foreach (Assembly asm in assemblies)
            {
                System.Reflection.AssemblyName asmName = asm.GetName();
                sb.Append(asmName.FullName);
                sb.Append(' ');
                sb.AppendLine(asmName.Version.ToString());
            }

            if (!pluginsLoaded)
            {
                sb.AppendLine("* Plug-ins not yet loaded");
            }
        }

        private static void BuildExceptionMsg(Exception e, StringBuilder sb, int indentLevel)
        {
            string prefix = new string('\t', indentLevel);

            string stackTrace = e.StackTrace;
            // A never-thrown exception has a null StackTrace; an empty array then prints only the
            // type and message line.
            string[] stackTraceLines = stackTrace != null ? stackTrace.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries) : new string[] { };

            sb.Append(prefix);
            sb.AppendLine(String.Format("{0}: {1}", e.GetType().FullName, e.Message));
            foreach (string line in stackTraceLines)
            {
                sb.AppendLine(String.Format("{0}{1}", prefix, line.Trim()));
            }

            if (e.InnerException != null)
            {
                BuildExceptionMsg(e.InnerException, sb, indentLevel + 1);
            }
        }

        private static void LogError(Exception e, bool fatal)
        {
            string logMsg = BuildLogMsg(e);

            // Log error to debugger
            Trace.TraceError(logMsg);

            if (fatal)
            {
                // Give user the opportunity to upload report for further analysis if the
                // error was fatal
                using (MonitoringCenterErrorForm ecf = new MonitoringCenterErrorForm(logMsg))
                {
                    // The dialog is owned by the main window only while it is alive and visible;
                    // during startup or after disposal it is shown without an owner.
                    if (Program.MainForm != null && Program.MainForm.IsDisposed == false && Program.MainForm.Visible)
                    {
                        ecf.ShowDialog(Program.MainForm);
                    }
                    else
                    {
                        ecf.ShowDialog();
                    }
                }
            } 
        }

        /// <summary>
        /// Uploads the report synchronously and returns whether it succeeded; the calling thread
        /// blocks until the online task raises Success or Fail.
        /// </summary>
        internal static bool ReportError(string errorMsg)
        {
            int gwID = -1;
            try
            {
                gwID = AppSettings.GatewayID;
                // A gateway ID of 0, or a failure reading the setting, is sent as -1.
                if (gwID == 0)
                {
                    gwID = -1;
                }
            }
            catch (Exception)
            { }

            byte[] tokenBytes = new byte[4];
            using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(tokenBytes);
            }
            // Masking with int.MaxValue clears the sign bit so the token is always non-negative,
            // ranging from 0 to 2147483647.
            int token = BitConverter.ToInt32(tokenBytes, 0) & int.MaxValue;
            byte[] data = Encoding.ASCII.GetBytes(token.ToString());

            // Dumb algorithm to make it difficult to spoof error logs
            System.Security.Cryptography.MD5CryptoServiceProvider md5csp = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // The hash is MD5 applied twice to the token's ASCII decimal text, giving 16 bytes
            // that become 32 lowercase hex characters.
            data = md5csp.ComputeHash(md5csp.ComputeHash(data));

            StringBuilder sb = new StringBuilder();
            foreach (byte b in data)
            {
                sb.Append(b.ToString("x2"));
            }
            string hash = sb.ToString();

            // Create the online task and MRE
            ManualResetEvent mre = new ManualResetEvent(false);

            OnlineTask task = new OnlineTask(
                delegate(object o, OnlineTaskArgs ev)
                {
                    using (System.Net.WebClient wc = new System.Net.WebClient())
                    {
                        string uri = String.Format(ErrorReportURI, gwID, token, hash);
                        wc.UploadString(uri, errorMsg);
                    }
                }
            );

            bool success = false;
            // Both callbacks set the event; if the task manager never raises either, WaitOne
            // blocks forever.
            task.Success += delegate(object o, OnlineTaskArgs ev) {
                success = true;
                mre.Set();
            };
            task.Fail += delegate(object o, OnlineTaskArgs ev) {
                success = false;
                mre.Set();
            };

            OnlineTaskManager.Add(task, null);

            // wait for the result
            mre.WaitOne();
            mre.Close();

            return success;
        }

        private static void ReportError(Exception ex)
        {
            ReportError(BuildLogMsg(ex));
        }
    }
}

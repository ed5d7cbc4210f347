using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using CALLEMEX.Analytics;
using CALLEMEX.JalviRen;
using Stubs.AnalyticsServer;

namespace JalviRen.Tests.Analytics
{
    /// <summary>
    /// The Analytics stand-in on a free loopback port, with the project "Site A" and the user
    /// admin:secret, and the program's own app config (JalviRen.exe.config, its "local" server and
    /// error-report address) pointed at it, for as long as it lives.
    /// </summary>
    internal sealed class AnalyticsSite : IDisposable
    {
        public const string USER = "admin";
        public const string PASSWORD = "secret";
        private const string CONFIG_ADDRESS = "127.0.0.1:8080";

        public readonly Server Server;
        public readonly APIClientInfo Destination;
        public readonly int ProjectID;
        private readonly string m_config;
        private readonly string m_oldConfig;

        public AnalyticsSite()
        {
            // A failed sync writes to the event log that the program's start opens, with its
            // source; a write that throws would leave the sync waiting for good.
            FieldInfo field = typeof(ErrorHandler).GetField("eventLog", BindingFlags.NonPublic | BindingFlags.Static);
            EventLog eventLog = (EventLog)field.GetValue(null);
            if (eventLog == null)
                field.SetValue(null, eventLog = new EventLog("Application"));
            if (string.IsNullOrEmpty(eventLog.Source))
                eventLog.Source = ErrorHandler.EVENT_LOG_SOURCE;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Store store = new Store();
            ProjectID = store.AddProject("Site A").ID;
            Server = new Server(port, store, null, new Dictionary<string, string> { { USER, PASSWORD } }, null);
            Server.Start();
            Destination = new APIClientInfo { Name = "local", URL = "127.0.0.1:" + port, HTTPS = false };
            m_oldConfig = UseProgramConfig(Destination, out m_config);
        }

        /// <summary>
        /// Only the program's app config, pointed at another server.
        /// </summary>
        public AnalyticsSite(APIClientInfo destination)
        {
            Destination = destination;
            m_oldConfig = UseProgramConfig(Destination, out m_config);
        }

        /// <summary>
        /// Makes a copy of the program's app config that names the destination this AppDomain's
        /// config; returns the old one.
        /// </summary>
        private static string UseProgramConfig(APIClientInfo destination, out string path)
        {
            string programConfig = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JalviRen.exe.config");
            path = Path.Combine(Path.GetTempPath(), "jalviren-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(path, File.ReadAllText(programConfig).Replace(CONFIG_ADDRESS, destination.URL));
            return UseConfig(path);
        }

        /// <summary>
        /// Logs in as the user, as commissioning does.
        /// </summary>
        public AnalyticsClient User()
        {
            return new AnalyticsClient(Destination, USER, PASSWORD, "tests");
        }

        /// <summary>
        /// Makes the file this AppDomain's config and has the next read load it; returns the old one.
        /// </summary>
        private static string UseConfig(string path)
        {
            AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain, null);
            string old = setup.ConfigurationFile;
            setup.ConfigurationFile = path;
            // System.Configuration is not among the test project's references.
            Type manager = Type.GetType("System.Configuration.ConfigurationManager, System.Configuration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", true);
            object system = manager.GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            system.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(system, null);
            return old;
        }

        /// <summary>
        /// Answers the dialogs that open while open runs, as the user would: an input dialog gets
        /// the next of the texts typed in and OK, a message box its Yes or OK button; other
        /// dialogs are left to the caller. Returns the message boxes' texts.
        /// </summary>
        public static List<string> Answer(Action open, params string[] typed)
        {
            List<string> messages = new List<string>();
            Queue<string> texts = new Queue<string>(typed);
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (o, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !before.Contains(f));
                    if (dialog == null)
                        return;
                    List<Control> controls = All(dialog).ToList();
                    Button ok = controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes")
                        ?? controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "OK");
                    FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    TextBox box = controls.OfType<TextBox>().FirstOrDefault();
                    if (ok == null)
                        return;
                    if (text != null)
                        messages.Add((string)text.GetValue(dialog));
                    else if (box != null && ok != null && texts.Count > 0)
                        box.Text = texts.Dequeue();
                    else
                        return;
                    before.Add(dialog);
                    ok.PerformClick();
                };
                timer.Start();
                open();
            }
            return messages;
        }

        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandchild in All(child))
                    yield return grandchild;
            }
        }

        public void Dispose()
        {
            UseConfig(m_oldConfig);
            if (Server != null)
                Server.Dispose();
            File.Delete(m_config);
        }
    }
}

using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Data;
using JalviRen.Tests.Engine;
using Xunit;

namespace JalviRen.Tests.MainWindow
{
    /// <summary>
    /// The main window as Program.Main shows it, on this thread: its controls and handlers by
    /// name, and a pump for what the engine's threads hand it with BeginInvoke.
    /// </summary>
    internal sealed class Window : IDisposable
    {
        private static readonly FieldInfo s_invokeControl = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly object m_firstInvokeControl;
        private readonly Control m_invokeControl = new Control();
        private readonly TestDatabase m_database;
        public MainForm Form;

        /// <summary>
        /// On a new database that seed fills, with the engine started as Program.Main starts it
        /// before the window.
        /// </summary>
        public Window(Action seed)
        {
            m_database = new TestDatabase();
            seed();
            // The event handler prepares its commands once, on the database of its first run.
            EngineFixture.ForgetPreparedCommands();
            MonitoringEngine.Start();
            // The gateway's own node (PhyID 1) stores its five first readings as the engine
            // starts; the window opens once they are in, as after the program's splash screen, so
            // that they do not reach its lists while Mono creates their handles (Mono's
            // InvokeRequired is false until a control's own handle exists).
            DateTime end = DateTime.UtcNow.AddSeconds(5);
            while (DateTime.UtcNow < end && TestDatabase.Count("SELECT COUNT(DISTINCT [Sensor]) FROM [SensorData] JOIN [Sensor] ON [Sensor].[ID] = [Sensor] JOIN [Node] ON [Node].[ID] = [NodeID] WHERE [PhyID] = 1") < 5)
                Thread.Sleep(20);
            if (ErrorHandler.EventLog == null)
                ErrorHandler.Initialize();
            // Mono hands every BackgroundWorker's result to one control of the first thread that
            // used WinForms; the events tab's worker reports to this thread instead.
            m_firstInvokeControl = s_invokeControl.GetValue(null);
            m_invokeControl.CreateControl();
            s_invokeControl.SetValue(null, m_invokeControl);

            Open();
        }

        internal TestDevicePlugin Plugin
        {
            get { return TestDevicePlugin.Current; }
        }

        /// <summary>
        /// Shows a new main window, as the next start of the program would.
        /// </summary>
        public void Open()
        {
            Form = new MainForm();
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// Closes the window as File, Exit does once the prompt is answered.
        /// </summary>
        public void Close()
        {
            typeof(MainForm).GetField("promptOnClose", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, false);
            Form.Close();
            Form.Dispose();
        }

        public T Get<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        /// <summary>
        /// A menu or toolbar item of any of the window's tool strips, the menu bar among them.
        /// </summary>
        public ToolStripItem Item(string name)
        {
            foreach (ToolStrip strip in Strips(Form))
            {
                ToolStripItem found = Find(strip.Items, name);
                if (found != null)
                    return found;
            }
            throw new ArgumentException(name);
        }

        private static ToolStripItem Find(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripItem found = item.Name == name ? item : item is ToolStripDropDownItem ? Find(((ToolStripDropDownItem)item).DropDownItems, name) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        private static System.Collections.Generic.IEnumerable<ToolStrip> Strips(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is ToolStrip)
                    yield return (ToolStrip)child;
                foreach (ToolStrip strip in Strips(child))
                    yield return strip;
            }
        }

        /// <summary>
        /// Pumps the window's messages until the condition holds.
        /// </summary>
        public static void Pump(Func<bool> condition, string what)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(15);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Works the modal dialog that the action opens, from a timer, once it is shown.
        /// </summary>
        public static void WithDialog<T>(Action action, Action<T> work) where T : Form
        {
            bool done = false;
            Form[] open = Application.OpenForms.Cast<Form>().ToArray();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (o, e) =>
                {
                    T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !open.Contains(f));
                    if (dialog != null && !done)
                    {
                        done = true;
                        timer.Stop();
                        work(dialog);
                    }
                };
                timer.Start();
                action();
            }
            Assert.True(done, typeof(T).Name + " was not shown");
        }

        /// <summary>
        /// The text of a message box, which Mono's message box draws itself.
        /// </summary>
        public static string MessageText(Form box)
        {
            FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text != null ? (string)text.GetValue(box) : string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text));
        }

        public void Dispose()
        {
            try
            {
                Close();
                s_invokeControl.SetValue(null, m_firstInvokeControl);
                m_invokeControl.Dispose();
            }
            finally
            {
                MonitoringEngine.Stop();
                m_database.Dispose();
            }
        }
    }
}

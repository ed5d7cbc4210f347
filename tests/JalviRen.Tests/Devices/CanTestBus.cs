using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using CALLEMEX.IO;
using CALLEMEX.IO.CAN;

namespace JalviRen.Tests.Devices
{
	/// <summary>
	/// Runs the CAN stand-in (stubs/CanBus/canbus.py: a Lawicel adapter with nodes 12 and 13) on a
	/// fresh serial port link, keeps its log of the frames on the wire, and opens the CAN stream
	/// on it as the engine does: plug-in settings naming the port, Initialize, GetDevices, Connect.
	/// </summary>
	internal sealed class CanTestBus : IDisposable
	{
		public readonly string Port = Path.Combine(Path.GetTempPath(), "ttyCAN-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		public CanStream Stream;
		private readonly Process m_process;
		private readonly List<string> m_log = new List<string>();

		public CanTestBus()
		{
			string root = Path.GetDirectoryName(typeof(CanTestBus).Assembly.Location);
			while (!File.Exists(Path.Combine(root, "JalviRen.sln")))
				root = Path.GetDirectoryName(root);
			ProcessStartInfo start = new ProcessStartInfo("python3", "-u \"" + Path.Combine(root, "stubs", "CanBus", "canbus.py") + "\" " + Port);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			m_process = Process.Start(start);
			m_process.OutputDataReceived += (o, e) => { if (e.Data != null) lock (m_log) { m_log.Add(e.Data); Monitor.PulseAll(m_log); } };
			m_process.BeginOutputReadLine();
			if (!WaitFor(l => l.StartsWith("ready"), 10000))
				throw new InvalidOperationException("the CAN stand-in did not start");
		}

		/// <summary>
		/// The plug-in as the engine loads it, with settings that name this bus's port.
		/// </summary>
		public static CALLEMEX.IO.CAN.Plugin LoadPlugin(string settingsXml, CanSettingsStore store)
		{
			store.Settings = null;
			if (settingsXml != null)
			{
				store.Settings = new XmlDocument();
				store.Settings.LoadXml(settingsXml);
			}
			CALLEMEX.IO.CAN.Plugin plugin = new CALLEMEX.IO.CAN.Plugin();
			plugin.Initialize(store);
			return plugin;
		}

		/// <summary>
		/// Connects the bus's one device.
		/// </summary>
		public CanStream Connect()
		{
			IPlugin plugin = LoadPlugin("<Settings><Port>" + Port + "</Port></Settings>", new CanSettingsStore());
			Stream = (CanStream)plugin.GetDevices().Single();
			Stream.Initialize(new CanSettingsStore());
			if (Stream.Connect() != 1)
				throw new InvalidOperationException("could not connect " + Port);
			return Stream;
		}

		/// <summary>
		/// The frames the program has sent, as the adapter got them (T, identifier, length, data).
		/// </summary>
		public List<string> Sent
		{
			get { lock (m_log) return m_log.Where(l => l.StartsWith("> ")).Select(l => l.Substring(2)).ToList(); }
		}

		public int NodeFrames
		{
			get { lock (m_log) return m_log.Count(l => l.StartsWith("< ")); }
		}

		public bool WaitFor(Func<string, bool> line, int milliseconds)
		{
			DateTime end = DateTime.UtcNow.AddMilliseconds(milliseconds);
			lock (m_log)
			{
				while (!m_log.Any(line))
				{
					TimeSpan left = end - DateTime.UtcNow;
					if (left <= TimeSpan.Zero || !Monitor.Wait(m_log, left))
						return m_log.Any(line);
				}
				return true;
			}
		}

		public void Dispose()
		{
			if (Stream != null)
				Stream.Dispose();
			if (!m_process.HasExited)
				m_process.Kill();
			m_process.WaitForExit(5000);
			m_process.Dispose();
			if (File.Exists(Port))
				File.Delete(Port);
		}
	}

	/// <summary>
	/// Settings kept in memory, as the engine's settings managers keep them in the database.
	/// </summary>
	internal sealed class CanSettingsStore : ISettingsManager
	{
		public XmlDocument Settings { get; set; }
	}

	/// <summary>
	/// Shows a device's diagnostics control in a window, clicks its buttons, and answers the
	/// dialogs that its actions open: message boxes are closed and their texts kept; a file dialog
	/// given to Answer is answered with its path.
	/// </summary>
	internal sealed class CanFormDriver : IDisposable
	{
		public readonly List<string> Messages = new List<string>();
		private readonly Form m_form = new Form();
		private readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
		private readonly Dictionary<FileDialog, string> m_answers = new Dictionary<FileDialog, string>();

		public CanFormDriver(Control control)
		{
			m_form.ClientSize = control.Size;
			control.Dock = DockStyle.Fill;
			m_form.Controls.Add(control);
			m_form.Show();
			m_timer.Interval = 50;
			m_timer.Tick += AnswerDialogs;
			m_timer.Start();
		}

		public T Get<T>(string name) where T : Control
		{
			return (T)m_form.Controls.Find(name, true).Single();
		}

		public void Click(string button)
		{
			Get<Button>(button).PerformClick();
		}

		public void Answer(string dialogField, string path)
		{
			Control control = m_form.Controls[0];
			m_answers[(FileDialog)control.GetType().GetField(dialogField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control)] = path;
		}

		private void AnswerDialogs(object sender, EventArgs e)
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
			{
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text != null && form.Visible)
				{
					Messages.Add((string)text.GetValue(form));
					form.DialogResult = DialogResult.OK;
				}
			}
			// Mono's file dialog: the name typed in, then its Save/Open button.
			foreach (KeyValuePair<FileDialog, string> answer in m_answers.ToList())
			{
				Form form = (Form)typeof(CommonDialog).GetField("form", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(answer.Key);
				if (form != null && form.Visible)
				{
					m_answers.Remove(answer.Key);
					((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(answer.Key)).Text = answer.Value;
					typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(answer.Key, new object[] { null, EventArgs.Empty });
				}
			}
		}

		public void Dispose()
		{
			m_timer.Dispose();
			m_form.Dispose();
		}
	}
}

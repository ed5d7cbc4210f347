using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CALLEMEX.IO;

namespace JalviRen.Tests.Devices
{
	/// <summary>
	/// A device's diagnostics control, as the program opens it in a tool window, driven by calling
	/// its own handlers. Message boxes it shows are closed and their texts kept in Messages; the
	/// file dialogs it opens are accepted with the name already in them.
	/// </summary>
	internal sealed class Screen : IDisposable
	{
		private readonly Form m_form = new Form();
		private readonly Timer m_timer = new Timer();
		public readonly Control Control;
		public readonly List<string> Messages = new List<string>();
		private FileDialog m_accept;

		public Screen(ICallemexIOStream stream, bool superUser)
		{
			Control = stream.CreateDiagnosticsControl(superUser);
			m_form.Controls.Add(Control);
			m_timer.Interval = 50;
			m_timer.Tick += CloseModals;
			m_timer.Start();
		}

		/// <summary>
		/// Runs the handler name as a click in the open tool window would, so that the message
		/// boxes it shows belong to that window.
		/// </summary>
		public void Click(string name)
		{
			Exception error = null;
			// The window needs its handle before the click can be queued to it.
			IntPtr handle = m_form.Handle;
			m_form.BeginInvoke((MethodInvoker)delegate
			{
				try
				{
					Control.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Control, new object[] { null, EventArgs.Empty });
				}
				catch (TargetInvocationException e)
				{
					error = e.InnerException;
				}
				m_form.Close();
			});
			m_form.ShowDialog();
			if (error != null)
			{
				throw error;
			}
		}

		public T Get<T>(string field)
		{
			return (T)Control.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Control);
		}

		public string this[string field]
		{
			get { return Get<Control>(field).Text; }
			set { Get<Control>(field).Text = value; }
		}

		public void Check(string field, bool value)
		{
			Get<CheckBox>(field).Checked = value;
		}

		/// <summary>
		/// Has the file dialog field choose path when it opens.
		/// </summary>
		public void Choose(string field, string path)
		{
			m_accept = Get<FileDialog>(field);
			m_accept.InitialDirectory = System.IO.Path.GetDirectoryName(path);
			m_accept.FileName = System.IO.Path.GetFileName(path);
		}

		private void CloseModals(object sender, EventArgs e)
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
			{
				FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
				if (text != null)
				{
					Messages.Add((string)text.GetValue(form));
					form.Close();
				}
				else if (form.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm" && m_accept != null)
				{
					typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_accept, new object[] { null, EventArgs.Empty });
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

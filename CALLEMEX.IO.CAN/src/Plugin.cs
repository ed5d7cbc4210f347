using System;
using System.Collections.Generic;
using System.Xml;

namespace CALLEMEX.IO.CAN
{
	/// <summary>
	/// The CAN plug-in: one CanStream for each adapter port that its settings name, as in
	/// &lt;Settings&gt;&lt;Port&gt;COM3&lt;/Port&gt;&lt;/Settings&gt;.
	/// </summary>
	public class Plugin : IPlugin
	{
		#region Fields

		private List<CanStream> streams = new List<CanStream>();
		private ISettingsManager settingsManager;
		private XmlDocument settings;

		#endregion

		public virtual string Name
		{
			get { return "CAN"; }
		}

		/// <summary>
		/// Loads the settings, or stores an empty Settings root on first run, and makes a stream
		/// for every port they name. None is connected yet.
		/// </summary>
		public virtual void Initialize(ISettingsManager settingsManager)
		{
			this.settingsManager = settingsManager;
			this.settings = settingsManager.Settings;
			if (this.settings == null)
			{
				this.settings = new XmlDocument();
				this.settings.AppendChild(this.settings.CreateElement("Settings"));
				settingsManager.Settings = this.settings;
			}
			foreach (string port in this.Ports)
			{
				this.DeviceAdded(port);
			}
		}

		public virtual IEnumerable<ICallemexIOStream> GetDevices()
		{
			// A snapshot, so callers may enumerate it while devices come and go.
			return this.streams.ToArray();
		}

		/// <summary>
		/// Returns a new stream when devicePath is a port that the settings name and no stream
		/// has yet, otherwise null.
		/// </summary>
		public virtual ICallemexIOStream DeviceAdded(string devicePath)
		{
			foreach (CanStream stream in this.streams)
			{
				if (stream.DeviceRemoved(devicePath))
				{
					return null;
				}
			}
			foreach (string port in this.Ports)
			{
				if (string.Equals(port, devicePath, StringComparison.OrdinalIgnoreCase))
				{
					CanStream stream = new CanStream(port);
					this.streams.Add(stream);
					return stream;
				}
			}
			return null;
		}

		/// <summary>
		/// Removes and returns the stream of devicePath, or null; the stream is not disconnected
		/// here.
		/// </summary>
		public virtual ICallemexIOStream DeviceRemoved(string devicePath)
		{
			for (int i = 0; i < this.streams.Count; i++)
			{
				CanStream stream = this.streams[i];
				if (stream.DeviceRemoved(devicePath))
				{
					this.streams.RemoveAt(i);
					return stream;
				}
			}
			return null;
		}

		public virtual void Cleanup()
		{
			foreach (CanStream stream in this.streams)
			{
				stream.Dispose();
			}
			this.streams.Clear();
		}

		/// <summary>
		/// The ports named by the Port elements of the settings.
		/// </summary>
		private IEnumerable<string> Ports
		{
			get
			{
				List<string> ports = new List<string>();
				if (this.settings != null)
				{
					foreach (XmlNode node in this.settings.SelectNodes("/Settings/Port"))
					{
						ports.Add(node.InnerText.Trim());
					}
				}
				return ports;
			}
		}
	}
}

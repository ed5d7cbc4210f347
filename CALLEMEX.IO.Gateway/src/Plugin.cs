using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace CALLEMEX.IO.Gateway
{
	/// <summary>
	/// The Gateway plug-in: the one GatewayStream of this PC. Its settings may name the program's
	/// database as &lt;Settings&gt;&lt;DatabaseFile&gt;path&lt;/DatabaseFile&gt;&lt;/Settings&gt;; the default is
	/// Database.sdf in the program's data folder, JalviRen under the common application data.
	/// </summary>
	public class Plugin : IPlugin
	{
		#region Fields

		private GatewayStream stream;
		private ISettingsManager settingsManager;
		private XmlDocument settings;

		#endregion

		public Plugin()
		{
			this.stream = new GatewayStream(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "JalviRen"), "Database.sdf"));
		}

		public virtual string Name
		{
			get { return "Gateway"; }
		}

		/// <summary>
		/// Loads the settings, or stores an empty Settings root on first run.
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
			XmlNode databaseFile = this.settings.SelectSingleNode("/Settings/DatabaseFile");
			if (databaseFile != null && databaseFile.InnerText.Trim().Length > 0)
			{
				this.stream.DatabaseFile = databaseFile.InnerText.Trim();
			}
		}

		public virtual IEnumerable<ICallemexIOStream> GetDevices()
		{
			return new ICallemexIOStream[] { this.stream };
		}

		/// <summary>
		/// No device of this plug-in comes or goes.
		/// </summary>
		public virtual ICallemexIOStream DeviceAdded(string devicePath)
		{
			return null;
		}

		public virtual ICallemexIOStream DeviceRemoved(string devicePath)
		{
			return null;
		}

		public virtual void Cleanup()
		{
			this.stream.Dispose();
		}
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using CALLEMEX.IO.Gateway.UI.Controls;

namespace CALLEMEX.IO.Gateway
{
	/// <summary>
	/// The gateway PC as a node of its own: while connected it reports this machine's readings as
	/// node Settings.PhyID, at the intervals of its settings. The inputs are the VirtualSensor
	/// values: Power (1 on mains, 0 on battery, sent when it changes), DBSize (bytes of the
	/// program's database), DiskFree (MB free on the database's disk), MemFree (MB of memory
	/// available) and CPUUsage (percent, averaged over the interval).
	/// </summary>
	public class GatewayStream : ICallemexIOStream, IDisposable
	{
		#region Fields

		private readonly object m_lock = new object();
		private readonly Queue<CALLEMEXMsg> m_inQueue = new Queue<CALLEMEXMsg>();
		private ISettingsManager m_settingsManager;
		private GatewaySettings m_settings = CreateDefaultSettings();
		private string m_databaseFile;
		private Thread m_thread;
		private bool m_connected;
		private PerformanceCounter m_cpu;

		#endregion

		/// <summary>
		/// databaseFile is the program's database, whose size and disk are reported.
		/// </summary>
		public GatewayStream(string databaseFile)
		{
			m_databaseFile = databaseFile;
		}

		/// <summary>
		/// The virtual node's settings; a new value is stored through the settings manager and
		/// restarts the readings with it.
		/// </summary>
		public GatewaySettings Settings
		{
			get { return m_settings; }
			set
			{
				lock (m_lock)
				{
					m_settings = value;
					Monitor.PulseAll(m_lock);
				}
				SaveSettings();
			}
		}

		internal string DatabaseFile
		{
			get { return m_databaseFile; }
			set { m_databaseFile = value; }
		}

		#region ICallemexIOStream Members

		public virtual string Name
		{
			get { return "Gateway"; }
		}

		public virtual bool Connected
		{
			get { return m_connected; }
		}

		public virtual int Connect()
		{
			if (!m_connected)
			{
				m_connected = true;
				m_thread = new Thread(ReadingsProc);
				m_thread.Name = "Gateway";
				m_thread.IsBackground = true;
				m_thread.Start();
			}
			return 1;
		}

		public virtual int Disconnect()
		{
			Thread thread = m_thread;
			lock (m_lock)
			{
				m_connected = false;
				Monitor.PulseAll(m_lock);
			}
			if (thread != null && thread != Thread.CurrentThread)
			{
				thread.Join();
			}
			m_thread = null;
			lock (m_inQueue)
			{
				m_inQueue.Clear();
			}
			return 1;
		}

		/// <summary>
		/// The gateway is not a device that can be unplugged.
		/// </summary>
		public virtual bool DeviceRemoved(string devicePath)
		{
			return false;
		}

		/// <summary>
		/// Loads the stored settings, or stores the defaults on first run.
		/// </summary>
		public virtual void Initialize(ISettingsManager settingsManager)
		{
			m_settingsManager = settingsManager;
			XmlDocument document = settingsManager.Settings;
			GatewaySettings settings = null;
			if (document != null && document.DocumentElement != null)
			{
				try
				{
					settings = (GatewaySettings)new XmlSerializer(typeof(GatewaySettings)).Deserialize(new XmlNodeReader(document.DocumentElement));
				}
				catch (InvalidOperationException e)
				{
					Trace.WriteLine("Stored gateway settings unreadable: " + e.Message, "Gateway");
				}
			}
			if (settings == null)
			{
				Settings = CreateDefaultSettings();
			}
			else
			{
				lock (m_lock)
				{
					m_settings = settings;
					Monitor.PulseAll(m_lock);
				}
			}
		}

		public virtual CALLEMEXMsg Receive()
		{
			lock (m_inQueue)
			{
				while (m_inQueue.Count == 0)
				{
					Monitor.Wait(m_inQueue);
				}
				return m_inQueue.Dequeue();
			}
		}

		public virtual CALLEMEXMsg Receive(TimeSpan timeout)
		{
			lock (m_inQueue)
			{
				if (m_inQueue.Count > 0 || Monitor.Wait(m_inQueue, timeout))
				{
					return m_inQueue.Dequeue();
				}
				return null;
			}
		}

		/// <summary>
		/// The virtual node answers no requests: each one times out.
		/// </summary>
		public virtual void Send(CALLEMEXUnicastMsg msg)
		{
			Enqueue(new CALLEMEXTimeoutMsg(msg));
		}

		public virtual void SendBlocking(CALLEMEXUnicastMsg msg)
		{
			throw new TimeoutException("The gateway's virtual node takes no requests");
		}

		/// <summary>
		/// No node answers a broadcast here.
		/// </summary>
		public virtual void Broadcast(CALLEMEXBroadcastMsg msg)
		{
		}

		public virtual Control CreateDiagnosticsControl(bool superUser)
		{
			return new GatewayConfig(this);
		}

		#endregion

		public void Dispose()
		{
			Disconnect();
			GC.SuppressFinalize(this);
		}

		#region Readings

		/// <summary>
		/// Every reading is taken at once on connecting and after a change of settings, then again
		/// when its interval has passed; power is looked at every second and sent when it changes.
		/// </summary>
		private void ReadingsProc()
		{
			GatewaySettings current = null;
			Dictionary<VirtualSensor, DateTime> due = new Dictionary<VirtualSensor, DateTime>();
			int lastPower = -1;
			if (m_cpu == null && PerformanceCounterCategory.Exists("Processor"))
			{
				m_cpu = new PerformanceCounter("Processor", "% Processor Time", "_Total");
			}
			if (m_cpu != null)
			{
				m_cpu.NextValue();
			}
			while (true)
			{
				GatewaySettings settings;
				lock (m_lock)
				{
					if (!m_connected)
					{
						return;
					}
					settings = m_settings;
				}
				if (!object.ReferenceEquals(settings, current))
				{
					current = settings;
					due.Clear();
					lastPower = -1;
				}
				GatewaySettingsMachineMonitoring monitoring = settings.MachineMonitoring;
				DateTime now = DateTime.UtcNow;
				if (monitoring.Power.Enabled && (!due.ContainsKey(VirtualSensor.Power) || due[VirtualSensor.Power] <= now))
				{
					due[VirtualSensor.Power] = now.AddSeconds(1);
					int power = OnMains() ? 1 : 0;
					if (power != lastPower)
					{
						lastPower = power;
						Report(settings, VirtualSensor.Power, (uint)power);
					}
				}
				Take(settings, due, now, VirtualSensor.DBSize, monitoring.DBSize.Enabled, monitoring.DBSize.Interval);
				Take(settings, due, now, VirtualSensor.DiskFree, monitoring.DiskFree.Enabled, monitoring.DiskFree.Interval);
				Take(settings, due, now, VirtualSensor.MemFree, monitoring.MemFree.Enabled, monitoring.MemFree.Interval);
				Take(settings, due, now, VirtualSensor.CPUUsage, monitoring.CPUUsage.Enabled, monitoring.CPUUsage.Interval);
				lock (m_lock)
				{
					if (m_connected && object.ReferenceEquals(settings, m_settings))
					{
						Monitor.Wait(m_lock, 100);
					}
				}
			}
		}

		private void Take(GatewaySettings settings, Dictionary<VirtualSensor, DateTime> due, DateTime now, VirtualSensor sensor, bool enabled, int interval)
		{
			DateTime next;
			if (enabled && (!due.TryGetValue(sensor, out next) || next <= now))
			{
				due[sensor] = now.AddMilliseconds(interval);
				Report(settings, sensor, Sample(sensor));
			}
		}

		private uint Sample(VirtualSensor sensor)
		{
			switch (sensor)
			{
				case VirtualSensor.DBSize:
					FileInfo file = new FileInfo(m_databaseFile);
					return file.Exists ? (uint)Math.Min(file.Length, uint.MaxValue) : 0;
				case VirtualSensor.DiskFree:
					DriveInfo drive = DatabaseDrive();
					return drive == null ? 0 : (uint)(drive.AvailableFreeSpace / (1024 * 1024));
				case VirtualSensor.MemFree:
					return AvailableMemoryMB();
				case VirtualSensor.CPUUsage:
					return m_cpu == null ? 0 : (uint)Math.Round(Math.Min(100f, m_cpu.NextValue()));
			}
			return 0;
		}

		private void Report(GatewaySettings settings, VirtualSensor sensor, uint value)
		{
			GatewayReadingMsg msg = new GatewayReadingMsg(settings.PhyID);
			msg.Input = (byte)sensor;
			msg.Value = value;
			msg.Received = DateTime.UtcNow;
			Enqueue(msg);
		}

		/// <summary>
		/// The mounted drive whose root is the longest start of the database's path.
		/// </summary>
		private DriveInfo DatabaseDrive()
		{
			string path = Path.GetFullPath(m_databaseFile);
			DriveInfo found = null;
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				if (drive.IsReady && path.StartsWith(drive.RootDirectory.FullName, StringComparison.OrdinalIgnoreCase) &&
					(found == null || drive.RootDirectory.FullName.Length > found.RootDirectory.FullName.Length))
				{
					found = drive;
				}
			}
			return found;
		}

		/// <summary>
		/// MemAvailable of /proc/meminfo where there is one, else the Memory performance counter.
		/// </summary>
		private static uint AvailableMemoryMB()
		{
			if (File.Exists("/proc/meminfo"))
			{
				foreach (string line in File.ReadAllLines("/proc/meminfo"))
				{
					if (line.StartsWith("MemAvailable:"))
					{
						return (uint)(ulong.Parse(line.Substring(13).Trim().Split(' ')[0]) / 1024);
					}
				}
				return 0;
			}
			using (PerformanceCounter counter = new PerformanceCounter("Memory", "Available MBytes"))
			{
				return (uint)counter.NextValue();
			}
		}

		/// <summary>
		/// Where /sys/class/power_supply lists mains supplies, one of them must be online; where
		/// there are none, a discharging battery means battery power. Elsewhere Windows' power
		/// status tells.
		/// </summary>
		private static bool OnMains()
		{
			const string supplies = "/sys/class/power_supply";
			if (Directory.Exists(supplies))
			{
				bool mainsSeen = false;
				bool discharging = false;
				foreach (string supply in Directory.GetDirectories(supplies))
				{
					string type = ReadValue(Path.Combine(supply, "type"));
					if (type == "Mains")
					{
						mainsSeen = true;
						if (ReadValue(Path.Combine(supply, "online")) == "1")
						{
							return true;
						}
					}
					else if (type == "Battery" && ReadValue(Path.Combine(supply, "status")) == "Discharging")
					{
						discharging = true;
					}
				}
				return !mainsSeen && !discharging;
			}
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				return true;
			}
			return SystemInformation.PowerStatus.PowerLineStatus != PowerLineStatus.Offline;
		}

		private static string ReadValue(string file)
		{
			return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
		}

		#endregion

		#region Settings

		/// <summary>
		/// As the settings panel starts: node 1, everything monitored, hourly except the CPU every
		/// minute.
		/// </summary>
		private static GatewaySettings CreateDefaultSettings()
		{
			GatewaySettings settings = new GatewaySettings();
			settings.PhyID = 1;
			settings.MachineMonitoring = new GatewaySettingsMachineMonitoring();
			settings.MachineMonitoring.Power = new GatewaySettingsMachineMonitoringPower();
			settings.MachineMonitoring.Power.Enabled = true;
			settings.MachineMonitoring.DBSize = new GatewaySettingsMachineMonitoringDBSize();
			settings.MachineMonitoring.DBSize.Enabled = true;
			settings.MachineMonitoring.DBSize.Interval = 60 * 60 * 1000;
			settings.MachineMonitoring.DiskFree = new GatewaySettingsMachineMonitoringDiskFree();
			settings.MachineMonitoring.DiskFree.Enabled = true;
			settings.MachineMonitoring.DiskFree.Interval = 60 * 60 * 1000;
			settings.MachineMonitoring.MemFree = new GatewaySettingsMachineMonitoringMemFree();
			settings.MachineMonitoring.MemFree.Enabled = true;
			settings.MachineMonitoring.MemFree.Interval = 60 * 60 * 1000;
			settings.MachineMonitoring.CPUUsage = new GatewaySettingsMachineMonitoringCPUUsage();
			settings.MachineMonitoring.CPUUsage.Enabled = true;
			settings.MachineMonitoring.CPUUsage.Interval = 60 * 1000;
			return settings;
		}

		private void SaveSettings()
		{
			if (m_settingsManager == null)
			{
				return;
			}
			XmlDocument document = new XmlDocument();
			using (XmlWriter writer = document.CreateNavigator().AppendChild())
			{
				XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
				namespaces.Add("", "");
				new XmlSerializer(typeof(GatewaySettings)).Serialize(writer, m_settings, namespaces);
			}
			m_settingsManager.Settings = document;
		}

		#endregion

		private void Enqueue(CALLEMEXMsg msg)
		{
			lock (m_inQueue)
			{
				m_inQueue.Enqueue(msg);
				Monitor.Pulse(m_inQueue);
			}
		}
	}

	/// <summary>
	/// One reading of the gateway's virtual node; it is made here, not read off a wire.
	/// </summary>
	internal class GatewayReadingMsg : AutonomousReadingMsg
	{
		public GatewayReadingMsg(uint nodeID)
			: base(nodeID)
		{
		}
	}
}

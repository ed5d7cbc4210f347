/*
 * Loads the Gateway plug-in with CanSettingsStore objects as plug-in and device stores and checks
 * its single virtual-node device. One test edits settings through the diagnostics panel and
 * reloads from the same store to see they were kept. The other connects the device, collects the
 * readings it emits through a CallemexIOStreamAdapter, and compares them with this machine's
 * values from df and /proc/meminfo. That test therefore needs a host with the df command and
 * /proc/meminfo.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using CALLEMEX.IO;
using CALLEMEX.IO.Gateway;
using Xunit;

namespace JalviRen.Tests.Devices
{
	/// <summary>
	/// The Gateway plug-in as the engine loads it: its one device, the gateway PC's virtual node.
	/// </summary>
	public class GatewayTests
	{
		/// <summary>
		/// A null pluginSettings leaves the plug-in store empty, and Initialize must fill it, as
		/// the NotNull check shows. The device store is passed in so a test can load twice from the
		/// same one.
		/// </summary>
		private static GatewayStream LoadDevice(string pluginSettings, CanSettingsStore deviceStore)
		{
			CanSettingsStore pluginStore = new CanSettingsStore();
			if (pluginSettings != null)
			{
				pluginStore.Settings = new XmlDocument();
				pluginStore.Settings.LoadXml(pluginSettings);
			}
			IPlugin plugin = new CALLEMEX.IO.Gateway.Plugin();
			plugin.Initialize(pluginStore);
			Assert.NotNull(pluginStore.Settings);
			GatewayStream device = (GatewayStream)plugin.GetDevices().Single();
			device.Initialize(deviceStore);
			return device;
		}

		/// <summary>
		/// The device stores default settings on first run; its settings panel
		/// shows them, Apply stores what was edited (intervals in minutes or seconds, kept in
		/// milliseconds) and Revert brings back what is stored.
		/// </summary>
		[Fact]
		public void SettingsPanelEditsTheStoredVirtualNodeSettings()
		{
			CanSettingsStore store = new CanSettingsStore();
			GatewayStream device = LoadDevice(null, store);
			Assert.Equal("Gateway", device.Name);
			// On first run the device wrote defaults into the empty store, with PhyID 1.
			Assert.Equal("1", store.Settings.SelectSingleNode("/GatewaySettings/PhyID").InnerText);

			using (CanFormDriver ui = new CanFormDriver(device.CreateDiagnosticsControl(false)))
			{
				// The database-size interval shows 60. Apply stays disabled until something is
				// edited.
				Assert.Equal(60, ui.Get<NumericUpDown>("nudDBSizeInterval").Value);
				Assert.False(ui.Get<Button>("btnApply").Enabled);
				ui.Get<NumericUpDown>("nudPhyID").Value = 7;
				ui.Get<CheckBox>("cbMemFreeEnabled").Checked = false;
				ui.Get<NumericUpDown>("nudCPUUsageInterval").Value = 30;
				ui.Get<NumericUpDown>("nudDiskFreeInterval").Value = 15;
				ui.Click("btnApply");

				Assert.Equal(7u, device.Settings.PhyID);
				Assert.False(device.Settings.MachineMonitoring.MemFree.Enabled);
				// CPU 30 becomes 30000 ms, counted in seconds. Disk 15 becomes 15 * 60000 ms,
				// counted in minutes.
				Assert.Equal(30000, device.Settings.MachineMonitoring.CPUUsage.Interval);
				Assert.Equal(15 * 60000, device.Settings.MachineMonitoring.DiskFree.Interval);

				// After editing PhyID to 9, Revert brings back the stored 7 and disables Apply
				// again.
				ui.Get<NumericUpDown>("nudPhyID").Value = 9;
				ui.Click("btnRevert");
				Assert.Equal(7, ui.Get<NumericUpDown>("nudPhyID").Value);
				Assert.False(ui.Get<Button>("btnApply").Enabled);
			}

			// A fresh load from the same device store proves the values were persisted. Untouched
			// settings keep their defaults: power on and database size every 60 minutes.
			GatewaySettings stored = LoadDevice(null, store).Settings;
			Assert.Equal(7u, stored.PhyID);
			Assert.False(stored.MachineMonitoring.MemFree.Enabled);
			Assert.True(stored.MachineMonitoring.Power.Enabled);
			Assert.Equal(60 * 60000, stored.MachineMonitoring.DBSize.Interval);
			Assert.Equal(30000, stored.MachineMonitoring.CPUUsage.Interval);
		}

		/// <summary>
		/// Once connected, the virtual node reports this machine's power, database size,
		/// free disk, free memory and CPU use as its five inputs, again at each interval, and
		/// nothing after Disconnect.
		/// </summary>
		[Fact]
		public void ConnectedGatewayReportsThisMachinesReadings()
		{
			// A 12345-byte temporary file acts as the database whose size the device reports; the
			// plug-in settings point at it.
			string database = Path.GetTempFileName();
			File.WriteAllBytes(database, new byte[12345]);
			try
			{
				GatewayStream device = LoadDevice("<Settings><DatabaseFile>" + database + "</DatabaseFile></Settings>", new CanSettingsStore());
				GatewaySettings settings = device.Settings;
				settings.PhyID = 5;
				// The four repeating intervals are cut to 400 ms so several rounds fit into the
				// sleeps below.
				settings.MachineMonitoring.DBSize.Interval = settings.MachineMonitoring.DiskFree.Interval =
					settings.MachineMonitoring.MemFree.Interval = settings.MachineMonitoring.CPUUsage.Interval = 400;
				device.Settings = settings;

				List<ISMTReading> readings = new List<ISMTReading>();
				Assert.Equal(1, device.Connect());
				using (CallemexIOStreamAdapter adapter = new CallemexIOStreamAdapter(device))
				{
					// Readings arrive on the adapter's thread, so the list is only touched under
					// its lock.
					adapter.Received += (a, msg) => { lock (readings) readings.Add(msg as ISMTReading); };
					adapter.Start();
					// About 700 ms gives the first readings plus at least one repeat. The file
					// then grows to 20000 bytes, and 900 ms more lets the new size be read. This
					// yields at least three size readings, first 12345 and last 20000.
					Thread.Sleep(700);
					File.WriteAllBytes(database, new byte[20000]);
					Thread.Sleep(900);
					device.Disconnect();
				}
				Thread.Sleep(600);

				lock (readings)
				{
					Assert.All(readings, r => Assert.Equal(5u, r.Recipient));
					Assert.All(readings, r => Assert.Equal(DateTimeKind.Utc, r.ReadingDate.Kind));
					Assert.Equal(new byte[] { 0, 1, 2, 3, 4 }, readings.Select(r => r.Input).Distinct().OrderBy(i => i));
					// Power, input 0, had its interval left at the default, so it is reported only
					// once in this run.
					Assert.Single(readings, r => r.Input == 0);
					// With no power supplies listed, the machine is on mains.
					if (!Directory.Exists("/sys/class/power_supply"))
						Assert.Equal(1u, readings.Single(r => r.Input == 0).Value);
					Assert.Equal(12345u, readings.First(r => r.Input == 1).Value);
					Assert.Equal(20000u, readings.Last(r => r.Input == 1).Value);
					Assert.True(readings.Count(r => r.Input == 1) >= 3, "the database size was not taken again at its interval");
					// Free disk must be within 10% of what df reports in MB. The +1 keeps the
					// range wide enough when df reports a very small value.
					Assert.InRange(readings.Last(r => r.Input == 2).Value, Df(database) * 0.9, Df(database) * 1.1 + 1);
					// Free memory must be within 25% of MemAvailable, converted to MB.
					Assert.InRange(readings.Last(r => r.Input == 3).Value, MemAvailableMB() * 0.75, MemAvailableMB() * 1.25);
					Assert.InRange(readings.Last(r => r.Input == 4).Value, 0u, 100u);
				}
			}
			finally
			{
				File.Delete(database);
			}
		}

		private static double Df(string file)
		{
			ProcessStartInfo start = new ProcessStartInfo("df", "-m --output=avail \"" + file + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
			using (Process df = Process.Start(start))
				return double.Parse(df.StandardOutput.ReadToEnd().Split('\n')[1].Trim());
		}

		private static double MemAvailableMB()
		{
			string line = File.ReadAllLines("/proc/meminfo").Single(l => l.StartsWith("MemAvailable:"));
			// MemAvailable is given in kB, so dividing by 1024 gives MB.
			return double.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) / 1024;
		}
	}
}

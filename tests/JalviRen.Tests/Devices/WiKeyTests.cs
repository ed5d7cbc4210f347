using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using CALLEMEX.IO;
using CALLEMEX.IO.WiKey;
using UsbDongle;
using Xunit;

namespace JalviRen.Tests.Devices
{
	/// <summary>
	/// The WiKey plug-in as the engine drives it, against the stand-in dongle.
	/// </summary>
	public class WiKeyTests
	{
		private class SettingsStore : ISettingsManager
		{
			public XmlDocument Settings { get; set; }
		}

		[Fact]
		public void PluginFindsTheDongleConnectsAndReceivesReadingsFromBothNodes()
		{
			using (DongleFolder folder = new DongleFolder())
			{
				folder.Plug(DongleKind.WiKey, "1", 200);
				Plugin plugin = new Plugin();
				SettingsStore settings = new SettingsStore();
				plugin.Initialize(settings);
				Assert.Equal("Settings", settings.Settings.DocumentElement.Name);
				WiKey stream = (WiKey)plugin.GetDevices().Single();
				stream.Initialize(new SettingsStore());
				Assert.Equal("1000", stream.Name);

				Assert.Equal(1, stream.Connect());
				HashSet<uint> nodes = new HashSet<uint>();
				DateTime end = DateTime.Now.AddSeconds(5);
				while (nodes.Count < 2 && DateTime.Now < end)
				{
					UsbAutonomousReadingoMsg reading = stream.Receive(TimeSpan.FromSeconds(1)) as UsbAutonomousReadingoMsg;
					if (reading != null)
					{
						Assert.InRange(reading.Value, 9000u, 12000u);
						nodes.Add(reading.Recipient);
					}
				}
				Assert.Equal(new uint[] { 12, 13 }, nodes.OrderBy(n => n));
				plugin.Cleanup();
				Assert.False(stream.Connected);
			}
		}
	}
}

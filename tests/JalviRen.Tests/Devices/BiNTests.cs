/*
 * Exercises the BiN plug-in against dongles plugged into a DongleFolder. It loads the plug-in
 * through the loader, connects to its single device, receives autonomous readings and a remote
 * node's flash log, and sets the autonomous timer. It also checks where several USB message types
 * put their fields in a report buffer. Connect is shared with DiagnosticsTests, which open BiN
 * screens on a stream connected the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALLEMEX.Common.Plugins;
using CALLEMEX.IO;
using CALLEMEX.IO.BiN;
using UsbDongle;
using Xunit;

namespace JalviRen.Tests.Devices
{
	/// <summary>
	/// The BiN plug-in as the engine drives it, against the stand-in dongle.
	/// </summary>
	public class BiNTests
	{
		/// <summary>
		/// Initializes the plug-in with the WiKey tests' settings store, expects exactly one device
		/// and a Connect result of 1, and returns the open stream.
		/// </summary>
		internal static BiN Connect(Plugin plugin)
		{
			plugin.Initialize(new WiKeyTests.SettingsStore());
			BiN stream = (BiN)plugin.GetDevices().Single();
			Assert.Equal(1, stream.Connect());
			return stream;
		}

		[Fact]
		public void PluginFindsTheDongleAndReceivesReadingsAndARemoteNodesLog()
		{
			using (DongleFolder folder = new DongleFolder())
			{
				// A WiKey dongle is plugged as well, so the BiN plug-in has to report only its own
				// device.
				folder.Plug(DongleKind.WiKey, "1", 200);
				folder.Plug(DongleKind.BiN, "2", 200);
				// The callback loads only types from the BiN plug-in's assembly, so Single finds
				// exactly this plug-in.
				Plugin plugin = (Plugin)Loader.GetPlugins<IPlugin>(AppDomain.CurrentDomain, (load, type) =>
				{
					if (type.Assembly == typeof(Plugin).Assembly)
					{
						load();
					}
				}).Single();
				BiN stream = Connect(plugin);
				Assert.Equal("1000", stream.Name);
				Assert.True(stream.Connected);

				HashSet<uint> nodes = new HashSet<uint>();
				// Reads until readings from two different nodes have arrived. Each reading's date
				// must be UTC.
				while (nodes.Count < 2)
				{
					UsbAutonomousReadingoMsg reading = (UsbAutonomousReadingoMsg)stream.Receive(TimeSpan.FromSeconds(2));
					Assert.Equal(DateTimeKind.Utc, reading.ReadingDate.Kind);
					nodes.Add(reading.Recipient);
				}
				// Asks node 12, through dongle 1000, to send its flash log, then collects log
				// messages for one second.
				stream.TxFlash(1000, 12);
				List<UsbLogReadingoMsg> log = new List<UsbLogReadingoMsg>();
				for (DateTime end = DateTime.Now.AddSeconds(1); DateTime.Now < end; )
				{
					UsbLogReadingoMsg msg = stream.Receive(TimeSpan.FromMilliseconds(100)) as UsbLogReadingoMsg;
					if (msg != null)
					{
						log.Add(msg);
					}
				}
				Assert.NotEmpty(log);
				Assert.All(log, l => Assert.Equal(12u, l.Recipient));
				// Offsets count back from the newest reading of each input, which comes last.
				Assert.Equal(1u, log.Last(l => l.Input == 0).Offset);
				Assert.InRange(log.Last().Value, 9000u, 12000u);

				// Cleanup must leave the stream disconnected.
				plugin.Cleanup();
				Assert.False(stream.Connected);
			}
		}

		[Fact]
		public void TheAutonomousTimerIsTheDonglesClockTimer()
		{
			using (DongleFolder folder = new DongleFolder())
			{
				folder.Plug(DongleKind.BiN, "2", 60000);
				Plugin plugin = new Plugin();
				BiN stream = Connect(plugin);

				stream.SetAutonomousTimer(TimeSpan.FromMinutes(5));
				Assert.Equal(TimeSpan.FromMinutes(5), stream.GetAutonomousTimer());
				// The per-node getter reports milliseconds, so five minutes reads back as 300000.
				Assert.Equal(300000u, stream.GetAutonomousTimer(13));
				plugin.Cleanup();
			}
		}

		[Fact]
		public unsafe void BiNMessagesLayOutTheirFieldsWhereTheDongleReadsThem()
		{
			// A 65-byte report buffer is pinned so the messages can write and read through a
			// pointer. Each read sees the bytes the preceding writes left there.
			byte[] report = new byte[65];
			fixed (byte* p = report)
			{
				DateTime time = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc);
				new UsbSetRTCMsg(1000, TimeSpan.FromSeconds(90), time).Write(p);
				// After the RTC set message is written, byte 6 holds 8.
				Assert.Equal(8, report[6]);
				UsbGetRTCMsg rtc = new UsbGetRTCMsg(1000);
				// The get message reads the same bytes the set message wrote, so time and timer
				// round-trip.
				rtc.Read(p);
				Assert.Equal(time, rtc.Time.ToUniversalTime());
				Assert.Equal(TimeSpan.FromSeconds(90), rtc.Timer);

				new UsbTxFlashMsg(1000, 0x1234).Write(p);
				// The flash message writes 2 at byte 6, followed by node ID 0x1234 high byte
				// first.
				Assert.Equal(new byte[] { 2, 0x12, 0x34 }, report.Skip(6).Take(3));

				Module1.bo(p, 7, 0x0004A300);
				Module1.bo(p, 11, 0x0000000C);
				UsbGetEUIMsg eui = new UsbGetEUIMsg(12);
				// The EUI is read as one 64-bit value with the part at offset 7 as its high half,
				// as the expected value shows.
				eui.Read(p);
				Assert.Equal(0x0004A3000000000CUL, eui.EUI);

				UsbSetChannelMaskMsg mask = new UsbSetChannelMaskMsg(12);
				// The mask written by the set message is read back by the get message from the
				// same bytes.
				mask.ChannelMask = 0x07FFF800;
				mask.Write(p);
				UsbGetChannelMaskMsg getMask = new UsbGetChannelMaskMsg(12);
				getMask.Read(p);
				Assert.Equal(0x07FFF800u, getMask.ChannelMask);
			}
		}
	}
}

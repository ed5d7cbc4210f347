/*
 * Runs the WiKey plug-in against dongles plugged into a DongleFolder and checks what it reports
 * and answers. Most tests plug one WiKey dongle and get its only stream through Connect. Only
 * nodes 12 and 13 answer, so node 99 is used wherever a request must time out. Each test calls
 * plugin.Cleanup before the folder is disposed, so the stream is disconnected first. The last test
 * writes and reads message fields directly in a 65-byte report buffer, without a dongle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Xml;
using CALLEMEX.Common.Plugins;
using CALLEMEX.IO;
using CALLEMEX.IO.WiKey;
using UsbDongle;
using Xunit;

namespace JalviRen.Tests.Devices
{
	/// <summary>
	/// The WiKey plug-in as the engine drives it, against the stand-in dongle, and the rules of
	/// its transport.
	/// </summary>
	public class WiKeyTests
	{
		/// <summary>
		/// Starts with a null Settings, so the plug-in's Initialize finds no settings and sets its
		/// own document, as the first test checks from the root element's name.
		/// </summary>
		internal class SettingsStore : ISettingsManager
		{
			public XmlDocument Settings { get; set; }
		}

		/// <summary>
		/// The plug-in's only stream, connected.
		/// </summary>
		internal static WiKey Connect(Plugin plugin)
		{
			plugin.Initialize(new SettingsStore());
			// Single throws unless the plug-in lists exactly one device, so exactly one dongle
			// must be plugged before this is called.
			WiKey stream = (WiKey)plugin.GetDevices().Single();
			Assert.Equal(1, stream.Connect());
			return stream;
		}

		[Fact]
		public void PluginFindsTheDongleConnectsAndReceivesReadingsFromBothNodes()
		{
			using (DongleFolder folder = new DongleFolder())
			{
				folder.Plug(DongleKind.WiKey, "1", 200);
				// As the engine finds the device plug-ins.
				IPlugin plugin = Loader.GetPlugins<IPlugin>(AppDomain.CurrentDomain, (load, type) =>
				{
					// Only types from the WiKey plug-in's assembly are loaded, so Single sees one
					// plug-in even though the test assembly also holds TestDevicePlugin.
					if (type.Assembly == typeof(Plugin).Assembly)
					{
						load();
					}
				}).Single();
				SettingsStore settings = new SettingsStore();
				plugin.Initialize(settings);
				Assert.Equal("Settings", settings.Settings.DocumentElement.Name);
				WiKey stream = (WiKey)plugin.GetDevices().Single();
				Assert.Equal("1000", stream.Name);

				Assert.Equal(1, stream.Connect());
				Dictionary<uint, uint> values = new Dictionary<uint, uint>();
				// The loop stops once two nodes have reported or after five seconds. Each Receive
				// waits up to one second, and messages that are not readings are skipped.
				DateTime end = DateTime.Now.AddSeconds(5);
				while (values.Count < 2 && DateTime.Now < end)
				{
					UsbAutonomousReadingoMsg reading = stream.Receive(TimeSpan.FromSeconds(1)) as UsbAutonomousReadingoMsg;
					if (reading != null)
					{
						// Keyed by recipient, so a repeated reading from a node overwrites the
						// earlier one, and the count reaches 2 only when two different nodes have
						// reported.
						values[reading.Recipient] = reading.Value;
						Assert.Equal(DateTimeKind.Utc, reading.ReadingDate.Kind);
					}
				}
				Assert.Equal(new uint[] { 12, 13 }, values.Keys.OrderBy(n => n));
				Assert.InRange(values[12], 9000u, 12000u);

				// Cleanup must leave the stream disconnected, which Connected shows afterwards.
				plugin.Cleanup();
				Assert.False(stream.Connected);
			}
		}

		[Fact]
		public void PluggedAndUnpluggedDonglesComeAndGoThroughThePlugin()
		{
			using (DongleFolder folder = new DongleFolder())
			{
				Plugin plugin = new Plugin();
				plugin.Initialize(new SettingsStore());
				Assert.Empty(plugin.GetDevices());

				folder.Plug(DongleKind.WiKey, "2", 1000);
				folder.Plug(DongleKind.BiN, "3", 1000);
				// The path as USBManager passes it on from the device notification.
				Assert.Null(plugin.DeviceAdded(@"HID\VID_04D8&PID_FE5B\3"));
				ICallemexIOStream stream = plugin.DeviceAdded(@"HID\VID_04D8&PID_FE5A\2");
				Assert.NotNull(stream);
				Assert.Equal(1, stream.Connect());
				Assert.Equal("1000", stream.Name);

				// DeviceRemoved hands back the very instance DeviceAdded returned, after which the
				// plug-in lists no devices, so the test disconnects the stream itself.
				Assert.Same(stream, plugin.DeviceRemoved(@"HID\VID_04D8&PID_FE5A\2"));
				Assert.Empty(plugin.GetDevices());
				stream.Disconnect();
			}
		}

		[Fact]
		public void RequestsAreAnsweredByTheNodeTheyAddress()
		{
			using (DongleFolder folder = new DongleFolder())
			{
				folder.Plug(DongleKind.WiKey, "1", 60000);
				Plugin plugin = new Plugin();
				WiKey stream = Connect(plugin);

				UsbGetVersionMsg version = new UsbGetVersionMsg(12);
				stream.SendBlocking(version);
				Assert.Equal(0x0102u, version.FirmwareVersion);
				Assert.InRange(stream.GetReading(13, 1, Polarity.Both), 10500u, 11700u);

				// A byte written at address 247 of node 12 reads back, while the same address on
				// node 13 still reads 0, so each node's memory is separate.
				stream.WriteMemory(12, MemoryType.NodeMemory, 247, 0x5A);
				Assert.Equal((byte)0x5A, stream.ReadMemory(12, MemoryType.NodeMemory, 247));
				Assert.Equal((byte)0, stream.ReadMemory(13, MemoryType.NodeMemory, 247));
				plugin.Cleanup();
			}
		}

		[Fact]
		public void ChangingTheAutonomousTimerReachesTheNodes()
		{
			using (DongleFolder folder = new DongleFolder())
			{
				folder.Plug(DongleKind.WiKey, "1", 60000);
				Plugin plugin = new Plugin();
				WiKey stream = Connect(plugin);

				stream.SetAutonomousTimer(TimeSpan.FromMinutes(5));
				Assert.Equal(TimeSpan.FromMinutes(5), stream.GetAutonomousTimer());
				// The per-node form returns milliseconds: 5 minutes is 5 × 60 × 1000 = 300000.
				Assert.Equal(300000u, stream.GetAutonomousTimer(12));
				// The timer change is also queued as a UsbTimerChangedMsg, which Receive hands
				// out.
				UsbTimerChangedMsg changed = stream.Receive(TimeSpan.FromSeconds(2)) as UsbTimerChangedMsg;
				Assert.NotNull(changed);
				Assert.Equal(TimeSpan.FromMinutes(5), changed.NewTimer);
				plugin.Cleanup();
			}
		}

		[Fact]
		public void AnUnansweredRequestTimesOutAndIsReportedThroughReceive()
		{
			using (DongleFolder folder = new DongleFolder())
			{
				folder.Plug(DongleKind.WiKey, "1", 60000);
				Plugin plugin = new Plugin();
				WiKey stream = Connect(plugin);

				UsbGetVersionMsg request = new UsbGetVersionMsg(99);
				// The short timeout keeps the test fast, since node 99 never answers.
				request.TimeoutPeriod = TimeSpan.FromMilliseconds(300);
				Assert.Throws<TimeoutException>(() => stream.SendBlocking(request));
				// A timeout is reported twice: thrown from SendBlocking and queued as a
				// CALLEMEXTimeoutMsg wrapping the same request object.
				CALLEMEXTimeoutMsg timeout = stream.Receive(TimeSpan.FromSeconds(2)) as CALLEMEXTimeoutMsg;
				Assert.Same(request, timeout.Message);
				plugin.Cleanup();
			}
		}

		[Fact]
		public void ANodeHasOneRequestInFlightWhileOtherNodesGoAhead()
		{
			using (DongleFolder folder = new DongleFolder())
			{
				folder.Plug(DongleKind.WiKey, "1", 60000);
				Plugin plugin = new Plugin();
				WiKey stream = Connect(plugin);

				Stopwatch watch = Stopwatch.StartNew();
				UsbGetVersionMsg first = new UsbGetVersionMsg(99);
				UsbGetVersionMsg second = new UsbGetVersionMsg(99);
				// Send returns at once for both unanswered requests. The request to node 12 must
				// still finish within 600 ms, before even the first 700 ms timeout, so a waiting
				// node does not block another node.
				first.TimeoutPeriod = second.TimeoutPeriod = TimeSpan.FromMilliseconds(700);
				stream.Send(first);
				stream.Send(second);
				stream.SendBlocking(new UsbGetVersionMsg(12));
				Assert.True(watch.ElapsedMilliseconds < 600);

				// Timeouts arrive in send order. The second started only after the first ended, so
				// it ends no earlier than 700 + 700 = 1400 ms.
				Assert.Same(first, ((CALLEMEXTimeoutMsg)stream.Receive(TimeSpan.FromSeconds(3))).Message);
				Assert.Same(second, ((CALLEMEXTimeoutMsg)stream.Receive(TimeSpan.FromSeconds(3))).Message);
				// The second went out only once the first had timed out.
				Assert.True(watch.ElapsedMilliseconds >= 1400);
				plugin.Cleanup();
			}
		}

		[Fact]
		public void ABroadcastCollectsEveryNodeAndHoldsBackTheNextBroadcast()
		{
			using (DongleFolder folder = new DongleFolder())
			{
				folder.Plug(DongleKind.WiKey, "1", 60000);
				Plugin plugin = new Plugin();
				WiKey stream = Connect(plugin);

				UsbIdentifyBroadcastMsg first = new UsbIdentifyBroadcastMsg();
				UsbIdentifyBroadcastMsg second = new UsbIdentifyBroadcastMsg();
				// Each broadcast times out after 500 ms and the second waits for the first, so
				// both together take at least 1000 ms.
				first.TimeoutPeriod = second.TimeoutPeriod = TimeSpan.FromMilliseconds(500);
				Stopwatch watch = Stopwatch.StartNew();
				Thread[] broadcasts = { new Thread(() => stream.Broadcast(first)), new Thread(() => stream.Broadcast(second)) };
				broadcasts[0].Start();
				broadcasts[1].Start();
				// The pause lets both broadcast threads start before the unicast request is sent.
				Thread.Sleep(100);
				// A request to a node is not held back by a broadcast.
				stream.SendBlocking(new UsbGetVersionMsg(13));
				Assert.True(watch.ElapsedMilliseconds < 450);
				broadcasts[0].Join();
				broadcasts[1].Join();

				// Both broadcasts, including the one that was held back, collect results from
				// nodes 12 and 13.
				Assert.Equal(new uint[] { 12, 13 }, first.Results.OrderBy(n => n));
				Assert.Equal(new uint[] { 12, 13 }, second.Results.OrderBy(n => n));
				Assert.True(watch.ElapsedMilliseconds >= 1000);
				plugin.Cleanup();
			}
		}

		[Fact]
		public unsafe void MessagesLayOutTheirFieldsWhereTheDongleReadsThem()
		{
			// The tests write into this buffer and read back from it at fixed offsets.
			byte[] report = new byte[65];
			fixed (byte* p = report)
			{
				new UsbSetPANMsg(0x01020304, 0x1234).Write(p);
				// The expected bytes put the first argument at offsets 2 to 5, most significant
				// byte first, then 2 at offset 6 and the second argument at offsets 7 and 8.
				Assert.Equal(new byte[] { 0, 0, 1, 2, 3, 4, 2, 0x12, 0x34 }, report.Take(9));

				UsbReadMemoryMsg read = new UsbReadMemoryMsg(5, UsbMemoryMsg.MemoryType.XRAM, 0x012345);
				read.Write(p);
				// The request writes 4, 2 and the three-byte address 0x012345 at offsets 6 to 10;
				// the answer's value is then read from offset 8.
				Assert.Equal(new byte[] { 4, 2, 0x01, 0x23, 0x45 }, report.Skip(6).Take(5));
				report[8] = 0x7E;
				read.Read(p);
				Assert.Equal((byte)0x7E, read.Value);

				UsbSetNodeIDMsg setID = new UsbSetNodeIDMsg(12, 40);
				setID.Write(p);
				// The new ID goes to offset 7, and the message's Recipient becomes that new ID
				// rather than 12.
				Assert.Equal(40u, Module1.GetUnsigned(p, 7));
				Assert.Equal(40u, setID.Recipient);

				// Read takes the reading's value from offset 7 and its input from offset 11.
				Module1.bo(p, 7, 10000);
				report[11] = 3;
				UsbGetReadingoMsg reading = new UsbGetReadingoMsg(12, 0, Polarity.Both);
				reading.Read(p);
				Assert.Equal(10000u, reading.Value);
				Assert.Equal((byte)3, reading.Input);

				// The stamped reading takes its date from offset 13, and the date must convert
				// back to the same UTC instant.
				report[6] = 10;
				Module1.bo(p, 13, Module1.bq(new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc)));
				UsbAutonomousReadingoTSMsg stamped = new UsbAutonomousReadingoTSMsg(0);
				stamped.Read(p);
				Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc), stamped.ReadingDate.ToUniversalTime());
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using CALLEMEX.IO;
using CALLEMEX.IO.CAN;
using Xunit;

namespace JalviRen.Tests.Devices
{
	public class CanStreamTests
	{
		/// <summary>
		/// The plug-in stores empty settings on first run, lists a device for every
		/// port its settings name, takes a named port that comes back, and lets one go.
		/// </summary>
		[Fact]
		public void PluginListsThePortsItsSettingsNameAndFollowsThemComingAndGoing()
		{
			CanSettingsStore store = new CanSettingsStore();
			Assert.Empty(CanTestBus.LoadPlugin(null, store).GetDevices());
			Assert.Equal("<Settings />", store.Settings.OuterXml);

			CALLEMEX.IO.CAN.Plugin plugin = CanTestBus.LoadPlugin("<Settings><Port>COM3</Port><Port>/dev/ttyUSB0</Port></Settings>", store);
			Assert.Equal(new[] { "COM3", "/dev/ttyUSB0" }, plugin.GetDevices().Select(d => d.Name));
			Assert.Null(plugin.DeviceAdded("COM3"));
			Assert.Null(plugin.DeviceAdded("COM4"));

			ICallemexIOStream removed = plugin.DeviceRemoved("com3");
			Assert.Equal("COM3", removed.Name);
			Assert.Equal(new[] { "/dev/ttyUSB0" }, plugin.GetDevices().Select(d => d.Name));
			Assert.Same(typeof(CanStream), plugin.DeviceAdded("COM3").GetType());
			Assert.Equal(2, plugin.GetDevices().Count());
		}

		/// <summary>
		/// Once connected, both stand-in nodes' own readings come through the
		/// adapter as the engine reads them, with values that change; after Disconnect the adapter
		/// channel is closed and nothing more comes. A port that is not there does not connect.
		/// </summary>
		[Fact]
		public void ConnectedStreamDeliversTheNodesReadingsUntilDisconnected()
		{
			Assert.Equal(-1, new CanStream("/nonexistent/ttyCAN").Connect());
			using (CanTestBus bus = new CanTestBus())
			{
				CanStream stream = bus.Connect();
				Assert.True(stream.Connected);
				List<CanAutonomousReadingMsg> readings = new List<CanAutonomousReadingMsg>();
				using (CallemexIOStreamAdapter adapter = new CallemexIOStreamAdapter(stream))
				{
					adapter.Received += (a, msg) => { lock (readings) readings.Add(msg as CanAutonomousReadingMsg); };
					adapter.Start();
					Thread.Sleep(3300);
				}
				lock (readings)
				{
					Assert.Equal(new[] { "12/0", "12/1", "13/0" }, readings.Select(r => r.Recipient + "/" + r.Input).Distinct().OrderBy(s => s));
					Assert.All(readings, r => Assert.Equal(Polarity.Positive, r.Polarity));
					Assert.All(readings, r => Assert.Equal(DateTimeKind.Utc, r.ReadingDate.Kind));
					Assert.InRange(readings.First(r => r.Recipient == 13).Value, 19900u, 20200u);
					Assert.True(readings.Where(r => r.Recipient == 12 && r.Input == 0).Select(r => r.Value).Distinct().Count() > 1, "the readings do not change");
				}

				Assert.Equal(1, stream.Disconnect());
				Assert.False(stream.Connected);
				int frames = bus.NodeFrames;
				Thread.Sleep(1600);
				Assert.Equal(frames, bus.NodeFrames);
			}
		}

		/// <summary>
		/// The frame layout: a node's address in the identifier, the command in byte 0 and the
		/// message's payload after it; the replies' fields are read back from the same places.
		/// </summary>
		[Fact]
		public void RequestsGoOutAsCommandAndPayloadAndRepliesAreReadBack()
		{
			using (CanTestBus bus = new CanTestBus())
			{
				CanStream stream = bus.Connect();
				stream.SendBlocking(new CanWriteMemoryMsg(13, MemoryType.EEPROM, 0x10107, 0xAB));
				CanReadMemoryMsg read = new CanReadMemoryMsg(13, MemoryType.EEPROM, 0x107);
				stream.SendBlocking(read);
				stream.SendBlocking(new CanSetAutonomousTimerMsg(13, 1500));
				CanGetReadingMsg reading = new CanGetReadingMsg(13, 0, Polarity.Positive);
				stream.SendBlocking(reading);
				CanGetVersionMsg version = new CanGetVersionMsg(12);
				stream.SendBlocking(version);
				stream.SendBlocking(new CanSetNodeIDMsg(12, 0x010203));
				// The node took its new address and answers from it; the bus's log, read on
				// another channel than the replies, is waited for up to that last frame.
				stream.SendBlocking(new CanIdentifyMsg(0x010203));
				Assert.True(bus.WaitFor(l => l.StartsWith("> T00010203"), 5000), "the identify frame in the bus log");

				Assert.Equal(new[]
				{
					"T0000000D50A020107AB",
					"T0000000D50902000107",
					"T0000000D50F000005DC",
					"T0000000D3040001",
					"T0000000C103",
					"T0000000C408010203",
				}, bus.Sent.Take(6));
				Assert.Equal(0xAB, read.Value);
				Assert.InRange(reading.Value, 19900u, 20200u);
				Assert.Equal(DateTimeKind.Utc, reading.ReadingDate.Kind);
				Assert.Equal(new uint[] { 0x0102, 3, 4 }, new[] { version.FirmwareVersion, version.HardwareVersion, version.BootloaderVersion });
			}
		}

		/// <summary>
		/// One request in flight per node: a second request to a silent node waits until the first
		/// has timed out, while a request to another node goes ahead of it; each timed-out request
		/// comes back through Receive, and a blocking one throws.
		/// </summary>
		[Fact]
		public void ASecondRequestToANodeWaitsForTheFirstWhileOtherNodesGoAhead()
		{
			using (CanTestBus bus = new CanTestBus())
			{
				CanStream stream = bus.Connect();
				CanGetVersionMsg first = new CanGetVersionMsg(77) { TimeoutPeriod = TimeSpan.FromMilliseconds(700) };
				CanGetVersionMsg second = new CanGetVersionMsg(77) { TimeoutPeriod = TimeSpan.FromMilliseconds(700) };
				CanGetVersionMsg other = new CanGetVersionMsg(13);
				Stopwatch watch = Stopwatch.StartNew();
				stream.Send(first);
				stream.Send(second);
				stream.Send(other);

				List<CALLEMEXMsg> answers = new List<CALLEMEXMsg>();
				while (answers.Count < 3 && watch.ElapsedMilliseconds < 5000)
				{
					CALLEMEXMsg msg = stream.Receive(TimeSpan.FromSeconds(1));
					if (msg != null && !(msg is CanAutonomousReadingMsg))
						answers.Add(msg);
				}
				Assert.Same(other, answers[0]);
				Assert.Same(first, ((CALLEMEXTimeoutMsg)answers[1]).Message);
				Assert.Same(second, ((CALLEMEXTimeoutMsg)answers[2]).Message);
				Assert.True(watch.ElapsedMilliseconds >= 1400, "the second request did not wait for the first");
				List<string> sent = bus.Sent;
				Assert.Equal(new[] { "T0000004D103", "T0000000D103", "T0000004D103" }, sent);

				watch.Restart();
				Assert.Throws<TimeoutException>(() => stream.SendBlocking(new CanResetMsg(77) { TimeoutPeriod = TimeSpan.FromMilliseconds(500) }));
				Assert.InRange(watch.ElapsedMilliseconds, 450, 3000);
			}
		}

		/// <summary>
		/// One broadcast at a time: each gathers the answers of both nodes for its whole period,
		/// and a second one goes on the bus only when the first's period is over.
		/// </summary>
		[Fact]
		public void BroadcastsGatherEveryNodeOneAtATime()
		{
			using (CanTestBus bus = new CanTestBus())
			{
				CanStream stream = bus.Connect();
				CanIdentifyBroadcastMsg[] broadcasts =
				{
					new CanIdentifyBroadcastMsg { TimeoutPeriod = TimeSpan.FromMilliseconds(800) },
					new CanIdentifyBroadcastMsg { TimeoutPeriod = TimeSpan.FromMilliseconds(800) },
				};
				Stopwatch watch = Stopwatch.StartNew();
				Thread[] threads = broadcasts.Select(b => new Thread(() => stream.Broadcast(b))).ToArray();
				foreach (Thread thread in threads)
					thread.Start();
				foreach (Thread thread in threads)
					Assert.True(thread.Join(5000));

				Assert.True(watch.ElapsedMilliseconds >= 1600, "the broadcasts overlapped");
				Assert.All(broadcasts, b => Assert.Equal(new uint[] { 12, 13 }, b.Results.OrderBy(n => n)));
				Assert.Equal(new[] { "T00FFFFFF102", "T00FFFFFF102" }, bus.Sent);
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.Engine;
using JalviRen.Tests.Data;
using UsbDongle;
using Xunit;
using BiN = CALLEMEX.IO.BiN;
using WiKey = CALLEMEX.IO.WiKey;

namespace JalviRen.Tests.Devices
{
	/// <summary>
	/// The rules the device transports and the engine's bus scheduler keep: one request in flight
	/// per node, a held-back queue that waits rather than spins, timeouts that free a node, and the
	/// BiN dongle's own message layouts.
	/// </summary>
	public class DeviceTransportRulesTests
	{
		/// <summary>
		/// Two requests to a node that never answers, and one to node 12 in between: node 12 goes
		/// ahead, the second request to the silent node waits for the first one's timeout, and the
		/// write thread meanwhile uses little processor time.
		/// </summary>
		private static void OneRequestPerNodeWithoutSpinning(ICallemexIOStream stream, Func<uint, CALLEMEXUnicastMsg> request)
		{
			CALLEMEXUnicastMsg first = request(99);
			CALLEMEXUnicastMsg second = request(99);
			first.TimeoutPeriod = second.TimeoutPeriod = TimeSpan.FromMilliseconds(700);
			Stopwatch watch = Stopwatch.StartNew();
			TimeSpan cpu = Process.GetCurrentProcess().TotalProcessorTime;
			stream.Send(first);
			stream.Send(second);
			stream.SendBlocking(request(12));
			Assert.True(watch.ElapsedMilliseconds < 600);

			Assert.Same(first, ((CALLEMEXTimeoutMsg)stream.Receive(TimeSpan.FromSeconds(3))).Message);
			Assert.Same(second, ((CALLEMEXTimeoutMsg)stream.Receive(TimeSpan.FromSeconds(3))).Message);
			Assert.True(watch.ElapsedMilliseconds >= 1400);
			Assert.True((Process.GetCurrentProcess().TotalProcessorTime - cpu).TotalMilliseconds < watch.ElapsedMilliseconds / 2, "the held-back queue spun");
		}

		[Fact]
		public void WiKeyAndBiNHoldBackASecondRequestToANodeWithoutSpinning()
		{
			using (DongleFolder folder = new DongleFolder())
			{
				folder.Plug(DongleKind.WiKey, "1", 60000);
				WiKey.Plugin wikeys = new WiKey.Plugin();
				OneRequestPerNodeWithoutSpinning(WiKeyTests.Connect(wikeys), n => new WiKey.UsbGetVersionMsg(n));
				wikeys.Cleanup();

				folder.Plug(DongleKind.BiN, "2", 60000);
				BiN.Plugin bins = new BiN.Plugin();
				OneRequestPerNodeWithoutSpinning(BiNTests.Connect(bins), n => new BiN.UsbGetAutonomousTimerMsg(n));
				bins.Cleanup();
			}
		}

		[Fact]
		public unsafe void BiNMessagesLayOutTheirFieldsWhereTheDongleReadsThem()
		{
			byte[] report = new byte[65];
			fixed (byte* p = report)
			{
				// The clock setting is laid out as the clock reading's reply.
				DateTime time = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Local);
				new BiN.UsbSetRTCMsg(12, TimeSpan.FromSeconds(30), time).Write(p);
				Assert.Equal(new byte[] { 0, 0, 0, 12, 8 }, report.Skip(2).Take(5));
				BiN.UsbGetRTCMsg clock = new BiN.UsbGetRTCMsg(12);
				clock.Read(p);
				Assert.Equal(time, clock.Time);
				Assert.Equal(TimeSpan.FromSeconds(30), clock.Timer);

				new BiN.UsbEraseFlashMsg(1000, 0x1234).Write(p);
				Assert.Equal(new byte[] { 0, 0, 0x03, 0xE8, 2, 0x12, 0x34 }, report.Skip(2).Take(7));

				Module1.bo(p, 2, 13);
				Module1.bo(p, 7, 10500);
				report[11] = 1;
				report[12] = (byte)Polarity.Positive;
				BiN.UsbAutonomousReadingoMsg reading = new BiN.UsbAutonomousReadingoMsg(0);
				reading.Read(p);
				Assert.Equal(new object[] { 13u, 10500u, (byte)1, Polarity.Positive }, new object[] { reading.Recipient, reading.Value, reading.Input, reading.Polarity });
			}
		}

		/// <summary>
		/// A CAN bus whose device may poll one node at a time, with polling on for node 12's two
		/// inputs and for node 99, which is not on the bus.
		/// </summary>
		[Fact]
		public void TheSchedulerPollsOneNodeAtATimeEachSensorInTurnAndATimeoutFreesTheNode()
		{
			using (CanTestBus bus = new CanTestBus())
			using (new TestDatabase())
			{
				TestDatabase.Execute("INSERT INTO [Plugin] ([Name], [Settings]) VALUES ('CAN', '<Settings><Port>" + bus.Port + "</Port></Settings>')");
				TestDatabase.Execute("INSERT INTO [Device] ([DeviceID], [Name], [PluginID], [PollingMax]) SELECT '" + bus.Port + "', 'Bus', [ID], 1 FROM [Plugin] WHERE [Name] = 'CAN'");
				foreach (int[] sensor in new[] { new[] { 99, 0 }, new[] { 12, 0 }, new[] { 12, 1 } })
				{
					if (TestDatabase.Count("SELECT COUNT(*) FROM [Node] WHERE [PhyID] = " + sensor[0]) == 0)
						TestDatabase.Execute("INSERT INTO [Node] ([JobID], [PhyID], [Name]) VALUES (0, " + sensor[0] + ", 'Node')");
					TestDatabase.Execute("INSERT INTO [Sensor] ([Name], [SensorType], [State], [PollingFreq], [Input], [WoodTypeID], [NodeID], [Created], [Modified], [Offset]) " +
						"SELECT 'Polled', 0, 0, 0, " + sensor[1] + ", -1, [ID], '2020-01-01', '2020-01-01', 0 FROM [Node] WHERE [PhyID] = " + sensor[0]);
				}
				JalviRen.Tests.Engine.EngineFixture.ForgetPreparedCommands();

				MonitoringEngine.Start();
				try
				{
					// Requests for a reading (command 04) of input 0 or 1, with the time each was seen.
					string[] polls = { "T000000633040000", "T0000000C3040000", "T0000000C3040100" };
					Dictionary<string, DateTime> seen = new Dictionary<string, DateTime>();
					List<string> order = new List<string>();
					DateTime end = DateTime.UtcNow.AddSeconds(15);
					while (seen.Count < polls.Length && DateTime.UtcNow < end)
					{
						foreach (string poll in bus.Sent.Where(polls.Contains).Where(s => !seen.ContainsKey(s)))
						{
							seen[poll] = DateTime.UtcNow;
							order.Add(poll);
						}
						Thread.Sleep(20);
					}
					Assert.Equal(polls.OrderBy(s => s), seen.Keys.OrderBy(s => s));
					// Each sensor had its turn, and node 99 kept the one slot until its poll timed
					// out (5 s): it was polled once, and nothing went out until then.
					int silent = order.IndexOf(polls[0]);
					if (silent < order.Count - 1)
						Assert.True(seen[order[silent + 1]] - seen[polls[0]] > TimeSpan.FromSeconds(4));
					// Counted up to the first poll of the last sensor, since node 99 has its turn
					// again after that (the log may be read a little later).
					List<string> sent = bus.Sent;
					Assert.Equal(1, sent.Take(polls.Max(p => sent.IndexOf(p)) + 1).Count(s => s == polls[0]));
				}
				finally
				{
					MonitoringEngine.Stop();
				}
			}
		}
	}
}

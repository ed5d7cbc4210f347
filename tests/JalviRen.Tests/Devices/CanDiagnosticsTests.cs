using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using CALLEMEX.IO;
using CALLEMEX.IO.CAN;
using Xunit;

namespace JalviRen.Tests.Devices
{
	/// <summary>
	/// The CAN diagnostics screen as the Devices tab opens it (CreateDiagnosticsControl of a
	/// connected stream), its buttons clicked against the stand-in nodes.
	/// </summary>
	public class CanDiagnosticsTests
	{
		private static void Run(string node, Action<CanTestBus, CanFormDriver> test)
		{
			using (CanTestBus bus = new CanTestBus())
			{
				CanStream stream = bus.Connect();
				using (CanFormDriver ui = new CanFormDriver(stream.CreateDiagnosticsControl(true)))
				{
					ui.Get<ComboBox>("cboDeviceID").Text = node;
					test(bus, ui);
				}
			}
		}

		private static CALLEMEXMsg ReceiveFrom(CanStream stream, Func<CALLEMEXMsg, bool> wanted)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(4);
			while (DateTime.UtcNow < end)
			{
				CALLEMEXMsg msg = stream.Receive(TimeSpan.FromMilliseconds(200));
				if (msg != null && wanted(msg))
					return msg;
			}
			return null;
		}

		/// <summary>
		/// The privileged groups are enabled only in super-user mode.
		/// </summary>
		[Fact]
		public void PrivilegedGroupsAreEnabledOnlyForTheSuperUser()
		{
			CanStream stream = new CanStream("COM9");
			foreach (bool superUser in new[] { false, true })
			{
				using (CanFormDriver ui = new CanFormDriver(stream.CreateDiagnosticsControl(superUser)))
				{
					foreach (string group in new[] { "grpChangeID", "grpMemory", "grpReadFullMemory", "grpRU", "grpTesting", "grpConfigXML" })
						Assert.Equal(superUser, ui.Get<GroupBox>(group).Enabled);
					Assert.True(ui.Get<GroupBox>("grpChannel").Enabled);
				}
			}
		}

		/// <summary>
		/// Get ID lists the nodes that answer the identify broadcast and selects the first.
		/// </summary>
		[Fact]
		public void GetIdListsTheNodesOnTheBus()
		{
			Run("", (bus, ui) =>
			{
				ui.Click("bGetID");
				ComboBox ids = ui.Get<ComboBox>("cboDeviceID");
				Assert.Equal(new object[] { "12", "13" }, ids.Items.Cast<object>());
				Assert.Equal(0, ids.SelectedIndex);
				Assert.Empty(ui.Messages);
			});
		}

		/// <summary>
		/// Switching the base keeps the selected node, also when its new form is another node's old
		/// form (node 18 is 12 in hex).
		/// </summary>
		[Fact]
		public void SwitchingTheBaseKeepsTheSelectedNode()
		{
			Run("13", (bus, ui) =>
			{
				ui.Get<TextBox>("tChangeID").Text = "18";
				ui.Click("bChangeID");
				ui.Click("bGetID");
				ComboBox ids = ui.Get<ComboBox>("cboDeviceID");
				ids.SelectedItem = "18";
				ui.Get<RadioButton>("radioHex").Checked = true;
				Assert.Equal("12", ids.SelectedItem);
				ui.Get<RadioButton>("radioDec").Checked = true;
				Assert.Equal("18", ids.SelectedItem);
				Assert.Empty(ui.Messages);
			});
		}

		/// <summary>
		/// Channel, PAN (the low byte, in EEPROM at 262) and channel mask are written to the
		/// node and read back.
		/// </summary>
		[Fact]
		public void RadioSettingsAreWrittenAndReadBack()
		{
			Run("13", (bus, ui) =>
			{
				ui.Get<TextBox>("tChannel").Text = "20";
				ui.Click("bSetChannel");
				ui.Get<TextBox>("tChannel").Text = "";
				ui.Click("bGetChannel");
				Assert.Equal("20", ui.Get<TextBox>("tChannel").Text);

				ui.Get<TextBox>("tPAN").Text = "4660";
				ui.Click("bSetPAN");
				ui.Get<TextBox>("tPAN").Text = "";
				ui.Click("bGetPAN");
				Assert.Equal("52", ui.Get<TextBox>("tPAN").Text);
				Assert.Contains("T0000000D50A02010634", bus.Sent);

				for (int rf = 11; rf <= 26; rf++)
					ui.Get<CheckBox>("checkRF" + rf).Checked = rf == 11 || rf == 19 || rf == 26;
				ui.Click("bChannelMaskSet");
				ui.Click("bAllSettingsClear");
				ui.Click("bChannelMaskGet");
				Assert.Equal(new[] { 11, 19, 26 }, Enumerable.Range(11, 16).Where(rf => ui.Get<CheckBox>("checkRF" + rf).Checked));
				Assert.Empty(ui.Messages);
			});
		}

		/// <summary>
		/// The timer is typed in seconds, sent in milliseconds and shown back in seconds;
		/// less than 0.2 s is refused.
		/// </summary>
		[Fact]
		public void TimerIsSentInMillisecondsAndShownInSeconds()
		{
			Run("13", (bus, ui) =>
			{
				ui.Get<TextBox>("tTimer").Text = (1.5).ToString(CultureInfo.CurrentCulture);
				ui.Click("bSetTimer");
				ui.Get<TextBox>("tTimer").Text = "";
				ui.Click("bGetTimer");
				Assert.Equal((1.5).ToString(CultureInfo.CurrentCulture), ui.Get<TextBox>("tTimer").Text);
				Assert.Contains("T0000000D50F000005DC", bus.Sent);

				ui.Get<TextBox>("tTimer").Text = (0.1).ToString(CultureInfo.CurrentCulture);
				ui.Click("bSetTimer");
				Assert.Equal(new[] { "Minimum autonomous timer is 200ms" }, ui.Messages);
				Assert.Equal(1, bus.Sent.Count(f => f.StartsWith("T0000000D50F")));
			});
		}

		/// <summary>
		/// A node given a new ID reports under it; a reset node restarts and
		/// announces its firmware version.
		/// </summary>
		[Fact]
		public void ChangeIdAndResetReachTheNode()
		{
			Run("12", (bus, ui) =>
			{
				ui.Get<TextBox>("tChangeID").Text = "40";
				ui.Click("bChangeID");
				Assert.NotNull(ReceiveFrom(bus.Stream, m => m is CanAutonomousReadingMsg && m.Recipient == 40));

				ui.Get<ComboBox>("cboDeviceID").Text = "13";
				ui.Click("bReset");
				CanGetVersionMsg version = (CanGetVersionMsg)ReceiveFrom(bus.Stream, m => m is CanGetVersionMsg);
				Assert.Equal(13u, version.Recipient);
				Assert.Equal(0x0102u, version.FirmwareVersion);
				Assert.Empty(ui.Messages);
			});
		}

		/// <summary>
		/// A spot reading and the noise of panel input 1 (device input 0), shown in the base
		/// chosen.
		/// </summary>
		[Fact]
		public void ReadingAndNoiseAreShownInTheChosenBase()
		{
			Run("13", (bus, ui) =>
			{
				ui.Click("bReading");
				Assert.InRange(uint.Parse(ui.Get<TextBox>("tReading").Text), 19900u, 20200u);
				Assert.InRange(uint.Parse(ui.Get<TextBox>("tNoise").Text), 3u, 7u);

				ui.Get<RadioButton>("radioHex").Checked = true;
				ui.Click("bReading");
				Assert.InRange(uint.Parse(ui.Get<TextBox>("tReading").Text, NumberStyles.HexNumber), 19900u, 20200u);
				Assert.Equal(new[] { "T0000000D3050001", "T0000000D20D00" }, bus.Sent.Distinct());
			});
		}

		/// <summary>
		/// Configuration flags, an input's configuration and the input selection are
		/// written to the node's EEPROM and read back into the boxes.
		/// </summary>
		[Fact]
		public void ConfigurationRegistersAreWrittenAndReadBack()
		{
			Run("12", (bus, ui) =>
			{
				ui.Get<CheckBox>("checkConfRoot").Checked = true;
				ui.Get<CheckBox>("checkConfLogOverflow").Checked = true;
				ui.Click("bConfigSet");
				Assert.Contains("T0000000C50A0200F710", bus.Sent);
				Assert.Contains("T0000000C50A0200F801", bus.Sent);
				ui.Get<CheckBox>("checkConfRoot").Checked = ui.Get<CheckBox>("checkConfLogOverflow").Checked = false;
				ui.Get<CheckBox>("checkConf5V").Checked = true;
				ui.Click("bConfigGet");
				Assert.True(ui.Get<CheckBox>("checkConfRoot").Checked && ui.Get<CheckBox>("checkConfLogOverflow").Checked);
				Assert.False(ui.Get<CheckBox>("checkConf5V").Checked);

				ui.Get<NumericUpDown>("nInputConfigChannel").Value = 2;
				foreach (string radio in new[] { "radioIC_modeGndRes", "radioIC_polTerm", "radioIC_samples1", "radioIC_speed16" })
					ui.Get<RadioButton>(radio).Checked = true;
				ui.Click("bInputConfigSet");
				Assert.Contains("T0000000C50A020201AA", bus.Sent);
				foreach (string radio in new[] { "radioIC_modeNorm", "radioIC_polAvg", "radioIC_samples32", "radioIC_speed62" })
					ui.Get<RadioButton>(radio).Checked = true;
				ui.Click("bInputConfigGet");
				Assert.All(new[] { "radioIC_modeGndRes", "radioIC_polTerm", "radioIC_samples1", "radioIC_speed16" }, r => Assert.True(ui.Get<RadioButton>(r).Checked, r));

				ui.Get<CheckBox>("checkInput3").Checked = true;
				ui.Get<CheckBox>("checkInput17_20").Checked = true;
				ui.Click("bChannelSelSet");
				ui.Click("bAllSettingsClear");
				ui.Click("bChannelSelGet");
				Assert.True(ui.Get<CheckBox>("checkInput3").Checked && ui.Get<CheckBox>("checkInput17_20").Checked);
				Assert.False(ui.Get<CheckBox>("checkInput1").Checked || ui.Get<CheckBox>("checkInput21_24").Checked);

				// All Settings Set writes the channel mask with the rest.
				ui.Click("bAllSettingsGet");
				for (int rf = 11; rf <= 26; rf++)
					ui.Get<CheckBox>("checkRF" + rf).Checked = rf == 19;
				ui.Click("bAllSettingsSet");
				ui.Click("bAllSettingsClear");
				ui.Click("bChannelMaskGet");
				Assert.Equal(new[] { 19 }, Enumerable.Range(11, 16).Where(rf => ui.Get<CheckBox>("checkRF" + rf).Checked));
				Assert.Empty(ui.Messages);
			});
		}

		/// <summary>
		/// A 32-bit word goes to four addresses low byte first and reads back whole; a
		/// configuration file writes each of its pairs, and a value past a byte rejects the file.
		/// </summary>
		[Fact]
		public void MemoryWordsAndConfigurationFilesAreWritten()
		{
			Run("13", (bus, ui) =>
			{
				ui.Get<ComboBox>("cboMemoryType").SelectedIndex = 2;
				ui.Get<RadioButton>("rMemoryBits32").Checked = true;
				ui.Get<TextBox>("tMemoryAddr").Text = "768";
				ui.Get<TextBox>("tMemoryValue").Text = "287454020";
				ui.Click("bSetMemory");
				ui.Get<TextBox>("tMemoryValue").Text = "";
				ui.Click("bGetMemory");
				Assert.Equal("287454020", ui.Get<TextBox>("tMemoryValue").Text);
				Assert.Equal(new[] { "T0000000D50A02030044", "T0000000D50A02030133", "T0000000D50A02030222", "T0000000D50A02030311" },
					bus.Sent.Where(f => f.StartsWith("T0000000D50A")));

				string file = Path.GetTempFileName();
				try
				{
					File.WriteAllText(file, "<WiDAQConfig><Memory><Address>900</Address><Value>1</Value></Memory><Memory><Address>901</Address><Value>2</Value></Memory><Memory><Address>902</Address><Value>255</Value></Memory></WiDAQConfig>");
					ui.Get<TextBox>("tConfigXML").Text = file;
					ui.Click("bConfigXML");
					Assert.Equal(new[] { "T0000000D50A02038401", "T0000000D50A02038502", "T0000000D50A020386FF" },
						bus.Sent.Where(f => f.StartsWith("T0000000D50A0203") && f.Length == 20 && f[16] == '8'));
					Assert.Equal(3, ui.Get<ProgressBar>("progressConfigXML").Value);

					int sent = bus.Sent.Count;
					File.WriteAllText(file, File.ReadAllText(file).Replace("255", "256"));
					ui.Click("bConfigXML");
					Assert.Equal(new[] { "Failed to parse xml file.  Hint:  Is the configuration file in Hex format?" }, ui.Messages);
					Assert.Equal(sent, bus.Sent.Count);
				}
				finally
				{
					File.Delete(file);
				}
			});
		}

		/// <summary>
		/// The full memory read saves each EEPROM byte from 0xF0 to 0x240 to the file chosen.
		/// </summary>
		[Fact]
		public void FullMemoryReadSavesEveryAddress()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
			try
			{
				Run("12", (bus, ui) =>
				{
					ui.Answer("saveFileDialogReadFullMemory", file);
					ui.Click("bReadFullMemory");
					Assert.Equal(new[] { "Read Sucessful" }, ui.Messages);
				});
				List<XElement> memory = XElement.Load(file).Elements("Memory").ToList();
				Assert.Equal(337, memory.Count);
				Assert.Equal("240", memory[0].Element("Address").Value);
				Assert.Equal("17", memory.Single(m => m.Element("Address").Value == "247").Element("Value").Value);
			}
			finally
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// A test script runs reading, noise and message tests against the node and reports
		/// each as passed or failed.
		/// </summary>
		[Fact]
		public void ScriptedTestsReportPassesAndFailures()
		{
			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllText(file, "<Tests>" +
					"<Test><Name>level</Name><Type>getreadingo</Type><Input>1</Input><ExpectedValue>20000</ExpectedValue><Tolerance>5</Tolerance></Test>" +
					"<Test><Name>wrong</Name><Type>getreadingo</Type><Input>1</Input><ExpectedValue>1000</ExpectedValue><Tolerance>10</Tolerance></Test>" +
					"<Test><Name>quiet</Name><Type>getnoise</Type><Input>1</Input><ExpectedValue>5</ExpectedValue><Tolerance>90</Tolerance></Test>" +
					"<Test><Name>probe</Name><Type>message</Type><Message>Move the probe</Message></Test></Tests>");
				Run("13", (bus, ui) =>
				{
					ui.Get<TextBox>("tTestingFile").Text = file;
					ui.Click("bTesting");
					string[] lines = ui.Get<TextBox>("tTestingResult").Text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToArray();
					Assert.Equal("Node: 13", lines[0]);
					Assert.StartsWith("level\t Reading", lines[1]);
					Assert.EndsWith("PASSED", lines[1]);
					Assert.StartsWith("wrong", lines[2]);
					Assert.EndsWith("FAILED", lines[2]);
					Assert.StartsWith("quiet\tNoise", lines[3]);
					Assert.EndsWith("PASSED", lines[3]);
					Assert.Equal(new[] { "Move the probe", "Tests Done" }, ui.Messages);
				});
			}
			finally
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// The image's two regions are written to the node; its CRC matches the one kept
		/// while sending, so Program commits it; a CRC that differs is refused.
		/// </summary>
		[Fact]
		public void RemoteUpgradeCommitsOnlyAnImageWhoseCrcMatches()
		{
			string file = Path.GetTempFileName();
			try
			{
				StringBuilder hex = new StringBuilder();
				for (int address = 0x1040; address < 0x1080; address += 16)
					hex.AppendLine(HexRecord(address, 0, Enumerable.Range(address, 16).Select(b => (byte)(b * 7)).ToArray()));
				hex.AppendLine(HexRecord(0, 4, new byte[] { 0x00, 0xF0 }));
				for (int address = 0; address < 0xF0; address += 16)
					hex.AppendLine(HexRecord(address, 0, Enumerable.Range(address, 16).Select(b => (byte)(b ^ 0x5A)).ToArray()));
				hex.AppendLine(":00000001FF");
				File.WriteAllText(file, hex.ToString());

				Run("13", (bus, ui) =>
				{
					ui.Get<TextBox>("tRUFile").Text = file;
					ui.Get<TextBox>("tRUFlashStart").Text = "4160";
					ui.Get<TextBox>("tRUFlashEnd").Text = "4224";
					ui.Click("bRUProgram");
					Assert.Equal(new[] { "Finished Program" }, ui.Messages);
					Assert.Contains("T0000000D431000000", bus.Sent);
					Assert.Contains("T0000000D43100DD00", bus.Sent);

					ui.Click("bRUGetCRC");
					Assert.NotEqual("", ui.Get<TextBox>("tLocalCRC").Text);
					Assert.Equal(ui.Get<TextBox>("tLocalCRC").Text, ui.Get<TextBox>("tRemoteCRC").Text);
					ui.Click("bRUProgramImage");
					Assert.Equal("T0000000D134", bus.Sent.Last());

					ui.Get<TextBox>("tRemoteCRC").Text = "1";
					ui.Click("bRUProgramImage");
					Assert.Equal(new[] { "Finished Program", "Failed CRC check." }, ui.Messages);
					Assert.Equal(1, bus.Sent.Count(f => f == "T0000000D134"));
				});
			}
			finally
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// A node that stops answering once the upgrade has begun (it is given another ID) ends it
		/// with a message when every address set has timed out; it answers again only long after.
		/// </summary>
		[Fact]
		public void RemoteUpgradeEndsWhenTheNodeStopsAnswering()
		{
			string file = Path.GetTempFileName();
			try
			{
				StringBuilder hex = new StringBuilder();
				for (int address = 0x1040; address < 0x2040; address += 16)
					hex.AppendLine(HexRecord(address, 0, new byte[16]));
				File.WriteAllText(file, hex.ToString() + ":00000001FF");
				Run("13", (bus, ui) =>
				{
					ui.Get<TextBox>("tRUFile").Text = file;
					ui.Get<TextBox>("tRUFlashStart").Text = "4160";
					ui.Get<TextBox>("tRUFlashEnd").Text = "8256";
					ManualResetEvent ended = new ManualResetEvent(false);
					Thread pause = new Thread(() =>
					{
						if (bus.WaitFor(l => l.StartsWith("> T0000000D431"), 10000))
						{
							bus.Stream.Send(new CanSetNodeIDMsg(13, 99));
							ended.WaitOne(100000);
							bus.Stream.Send(new CanSetNodeIDMsg(99, 13));
						}
					});
					pause.Start();
					ui.Click("bRUProgram");
					ended.Set();
					pause.Join();
					Assert.Equal(new[] { "Remote upgrade timed out" }, ui.Messages);
				});
			}
			finally
			{
				File.Delete(file);
			}
		}

		private static string HexRecord(int address, int type, byte[] data)
		{
			List<byte> bytes = new List<byte> { (byte)data.Length, (byte)(address >> 8), (byte)address, (byte)type };
			bytes.AddRange(data);
			bytes.Add((byte)(-bytes.Sum(b => b) & 0xFF));
			return ":" + string.Concat(bytes.Select(b => b.ToString("X2")));
		}
	}
}

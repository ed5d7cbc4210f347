/*
 * Tests each diagnostics job through a Screen built over the connected WiKey or BiN object,
 * setting controls by name, invoking handlers by their method names and then checking control
 * values, the screen's Messages or the node's memory as read straight from the dongle. The
 * constructor plugs both dongles into a fresh DongleFolder before each plug-in connects, and makes
 * a private folder for input files. Dispose cleans up the plug-ins before the DongleFolder stops
 * the dongles, then deletes the file folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using CALLEMEX.IO;
using CALLEMEX.IO.WiKey;
using UsbDongle;
using Xunit;
using BiN = CALLEMEX.IO.BiN;

namespace JalviRen.Tests.Devices
{
	/// <summary>
	/// One test per diagnostics job, through the screens the plug-ins create, against the stand-in
	/// dongles (node 12 behind a WiKey; a BiN screen talks to its dongle, ID 1000).
	/// </summary>
	public sealed class DiagnosticsTests : IDisposable
	{
		/// <summary>
		/// A field initializer, so it runs before the constructor body and the dongle folder exists
		/// before anything is plugged.
		/// </summary>
		private readonly DongleFolder m_folder = new DongleFolder();
		private readonly Plugin m_wiKeyPlugin;
		private readonly BiN.Plugin m_binPlugin;
		private readonly WiKey m_wiKey;
		private readonly BiN.BiN m_bin;
		/// <summary>
		/// xUnit makes a new instance for every test, so each test gets its own folder under the
		/// temp path.
		/// </summary>
		private readonly string m_files = Path.Combine(Path.GetTempPath(), "jalviren-diag-" + Guid.NewGuid().ToString("N"));

		public DiagnosticsTests()
		{
			// Both dongles get the long 60000 ms report period and different serials.
			m_folder.Plug(DongleKind.WiKey, "1", 60000);
			m_folder.Plug(DongleKind.BiN, "2", 60000);
			m_wiKeyPlugin = new Plugin();
			// The connected device objects are kept for the life of the test and passed to every
			// Screen.
			m_wiKey = WiKeyTests.Connect(m_wiKeyPlugin);
			m_binPlugin = new BiN.Plugin();
			m_bin = BiNTests.Connect(m_binPlugin);
			Directory.CreateDirectory(m_files);
		}

		public void Dispose()
		{
			// Plug-ins are cleaned up while their dongles still run; the folder's Dispose then
			// stops the dongles and clears the variable.
			m_wiKeyPlugin.Cleanup();
			m_binPlugin.Cleanup();
			m_folder.Dispose();
			// Recursive, so files written through File go with the folder.
			Directory.Delete(m_files, true);
		}

		/// <summary>
		/// WiKey jobs act on the node chosen in cboDeviceID, so node 12 is picked here by its
		/// decimal text.
		/// </summary>
		private Screen WiKeyScreen(bool superUser)
		{
			Screen screen = new Screen(m_wiKey, superUser);
			screen["cboDeviceID"] = "12";
			return screen;
		}

		/// <summary>
		/// The method's name hides System.IO.File inside this class, which is why the write below
		/// names the type in full.
		/// </summary>
		private string File(string name, string text)
		{
			string path = Path.Combine(m_files, name);
			System.IO.File.WriteAllText(path, text);
			return path;
		}

		[Fact]
		public void ScreensOpenWithThePrivilegedGroupsForTheSuperUserOnly()
		{
			using (Screen user = new Screen(m_wiKey, false))
			using (Screen superUser = new Screen(m_wiKey, true))
			using (Screen binUser = new Screen(m_bin, false))
			using (Screen binSuperUser = new Screen(m_bin, true))
			{
				// Only super-user screens enable the privileged groups, and the reset button is
				// then highlighted with SystemColors.Info.
				Assert.False(user.Get<GroupBox>("grpChangeID").Enabled);
				Assert.True(superUser.Get<GroupBox>("grpChangeID").Enabled);
				Assert.Equal(SystemColors.Info, superUser.Get<Button>("bReset").BackColor);
				Assert.False(binUser.Get<GroupBox>("grpMemory").Enabled);
				Assert.True(binSuperUser.Get<GroupBox>("grpMemory").Enabled);
				// A BiN screen keeps the dongle's ID, 1000, in nodeID.
				Assert.Equal(1000u, binUser.Get<uint>("nodeID"));
			}
		}

		[Fact]
		public void TheDongleAndTheWirelessNodesAreFound()
		{
			using (Screen screen = new Screen(m_wiKey, false))
			{
				// The dongle's own ID is the only entry after the USB search; the wireless search
				// then lists nodes 12 and 13.
				screen.Click("bGetUsbID_Click");
				Assert.Equal(new object[] { "1000" }, screen.Get<ComboBox>("cboDeviceID").Items.Cast<object>());
				screen.Click("bGetWirelessID_Click");
				// Sorting makes the check independent of the order in which the nodes answer.
				Assert.Equal(new[] { "12", "13" }, screen.Get<ComboBox>("cboDeviceID").Items.Cast<string>().OrderBy(s => s));
				Assert.Empty(screen.Messages);
			}
		}

		/// <summary>
		/// Switching the base keeps the selected node, also when its new form is another node's old
		/// form (node 18 is 12 in hex).
		/// </summary>
		[Fact]
		public void SwitchingTheBaseKeepsTheSelectedNode()
		{
			using (Screen screen = new Screen(m_wiKey, true))
			{
				// Renaming 13 to 18 leaves nodes 12 and 18, so in hex the selected node's text
				// "12" equals node 12's decimal text.
				screen["cboDeviceID"] = "13";
				screen["tChangeID"] = "18";
				screen.Click("bChangeID_Click");
				screen.Click("bGetWirelessID_Click");
				ComboBox ids = screen.Get<ComboBox>("cboDeviceID");
				ids.SelectedItem = "18";
				screen.Get<RadioButton>("radioHex").Checked = true;
				Assert.Equal("12", ids.SelectedItem);
				screen.Get<RadioButton>("radioDec").Checked = true;
				Assert.Equal("18", ids.SelectedItem);
				Assert.Empty(screen.Messages);
			}
		}

		[Fact]
		public void RadioSettingsAreWrittenAndReadBack()
		{
			using (Screen screen = WiKeyScreen(false))
			{
				// 4660 is 0x1234; only the RF26 box is checked before the mask is set.
				screen["tChannel"] = "20";
				screen["tPAN"] = "4660";
				screen.Check("checkRF26", true);
				screen.Click("bSetChannel_Click");
				screen.Click("bSetPAN_Click");
				screen.Click("bChannelMaskSet_Click");
				// Clearing the fields means each Get handler must refill its own field from the
				// node.
				screen.Click("bAllSettingsClear_Click");
				screen.Click("bGetChannel_Click");
				screen.Click("bGetPAN_Click");
				screen.Click("bChannelMaskGet_Click");
				Assert.Equal("20", screen["tChannel"]);
				Assert.Equal("4660", screen["tPAN"]);
				Assert.True(screen.Get<CheckBox>("checkRF26").Checked);
				Assert.False(screen.Get<CheckBox>("checkRF11").Checked);
			}
			using (Screen screen = new Screen(m_bin, false))
			{
				screen.Click("bAllSettingsClear_Click");
				screen["tPAN"] = "300";
				// The power value is read back into the track bar, and lblRFPower follows from
				// that value.
				screen.Get<TrackBar>("tbRFPower").Value = 22;
				screen.Check("checkRF15", true);
				screen.Click("bSetPAN_Click");
				screen.Click("bSetRFPower_Click");
				screen.Click("bChannelMaskSet_Click");
				// The fields are blanked so the asserts see only what the node returned.
				screen["tPAN"] = "";
				screen.Get<TrackBar>("tbRFPower").Value = 0;
				screen.Click("bGetPAN_Click");
				screen.Click("bGetRFPower_Click");
				screen.Click("bChannelMaskGet_Click");
				Assert.Equal("300", screen["tPAN"]);
				Assert.Equal(22, screen.Get<TrackBar>("tbRFPower").Value);
				Assert.Equal("-10.5dBm", screen["lblRFPower"]);
				Assert.True(screen.Get<CheckBox>("checkRF15").Checked);
				Assert.False(screen.Get<CheckBox>("checkRF16").Checked);
				Assert.Empty(screen.Messages);
			}
		}

		[Fact]
		public void TheNodeTimerAndClockAreSetAndReadBack()
		{
			DateTime when = new DateTime(2022, 5, 6, 7, 8, 9);
			using (Screen screen = WiKeyScreen(false))
			{
				// The timer is given as the text "1.5" and must come back in that same form.
				screen["tTimer"] = "1.5";
				screen.Get<DateTimePicker>("dtpDate").Value = when;
				screen.Get<DateTimePicker>("dtpTime").Value = when;
				screen.Click("bSetTimer_Click");
				screen.Click("bTimeSet_Click");
				screen["tTimer"] = "";
				screen.Get<DateTimePicker>("dtpDate").Value = DateTime.Today;
				screen.Click("bGetTimer_Click");
				screen.Click("bTimeGet_Click");
				Assert.Equal("1.5", screen["tTimer"]);
				// Up to five seconds of drift is allowed, as the node's clock runs between the set
				// and the read.
				Assert.InRange(screen.Get<DateTimePicker>("dtpDate").Value, when, when.AddSeconds(5));

				// In hex mode the node is shown as C.
				DateTime later = when.AddDays(1);
				screen.Get<RadioButton>("radioHex").Checked = true;
				// A day later, so the read-back cannot match the first set by chance.
				screen.Get<DateTimePicker>("dtpDate").Value = later;
				screen.Get<DateTimePicker>("dtpTime").Value = later;
				screen.Click("bTimeSet_Click");
				screen.Get<DateTimePicker>("dtpDate").Value = DateTime.Today;
				screen.Click("bTimeGet_Click");
				Assert.InRange(screen.Get<DateTimePicker>("dtpDate").Value, later, later.AddSeconds(5));
				Assert.Empty(screen.Messages);
			}
			using (Screen screen = new Screen(m_bin, false))
			{
				// cbNow is unchecked before the pickers are set.
				screen.Check("cbNow", false);
				screen.Get<DateTimePicker>("dtpDate").Value = when;
				screen.Get<DateTimePicker>("dtpTime").Value = when;
				// One RTC set click stores both the 90-second timer and the clock, and one get
				// reads both back.
				screen.Get<CALLEMEX.Common.UI.Controls.TimeSpanControl>("tscTimer").Value = TimeSpan.FromSeconds(90);
				screen.Click("bRTCSet_Click");
				screen.Click("bAllSettingsClear_Click");
				screen.Click("bRTCGet_Click");
				Assert.Equal(TimeSpan.FromSeconds(90), screen.Get<CALLEMEX.Common.UI.Controls.TimeSpanControl>("tscTimer").Value);
				Assert.InRange(screen.Get<DateTimePicker>("dtpTime").Value, when, when.AddSeconds(5));
				Assert.Empty(screen.Messages);
			}
		}

		[Fact]
		public void ANodeTakesItsNewIdentity()
		{
			using (Screen screen = WiKeyScreen(true))
			{
				// Needs a super-user screen, as grpChangeID is enabled only there.
				screen["tChangeID"] = "40";
				screen.Click("bChangeID_Click");
				Assert.Empty(screen.Messages);
			}
			// The node is then asked for its version under its new ID 40 by a blocking send.
			m_wiKey.SendBlocking(new UsbGetVersionMsg(40));
			using (Screen screen = new Screen(m_bin, true))
			{
				// The EUI is set to 77, zeroed in the control, then fetched so only the node can
				// restore 77.
				screen.Get<NumericUpDown>("nudEUI").Value = 77;
				screen.Click("bSetEUI_Click");
				screen.Get<NumericUpDown>("nudEUI").Value = 0;
				screen.Click("bGetEUI_Click");
				Assert.Equal(77, screen.Get<NumericUpDown>("nudEUI").Value);
				Assert.Empty(screen.Messages);
			}
		}

		[Fact]
		public void ResetIsAnsweredByTheNode()
		{
			using (Screen screen = new Screen(m_bin, false))
			{
				screen.Click("bReset_Click");
				Assert.Empty(screen.Messages);
			}
			using (Screen screen = WiKeyScreen(false))
			{
				screen.Click("bReset_Click");
				Assert.Empty(screen.Messages);
			}
		}

		[Fact]
		public void ASpotReadingAndItsNoiseAreShown()
		{
			using (Screen screen = WiKeyScreen(false))
			{
				screen.Click("bReading_Click");
				// The WiKey node's input reads near 10100, the BiN node's first input near 20000;
				// noise falls within 1 to 29.
				Assert.InRange(uint.Parse(screen["tReading"]), 9500u, 10700u);
				Assert.InRange(uint.Parse(screen["tNoise"]), 1u, 29u);
			}
			using (Screen screen = new Screen(m_bin, true))
			{
				screen.Click("bReading_Click");
				uint input1 = uint.Parse(screen["tReading"]);
				Assert.InRange(input1, 19400u, 20600u);
				Assert.InRange(uint.Parse(screen["tNoise"]), 1u, 29u);
				// The node's second input reads about 1000 more than its first.
				screen.Get<NumericUpDown>("nReadingChannel").Value = 2;
				screen.Click("bReading_Click");
				// The difference is unsigned, so a second reading below the first would wrap to a
				// huge value and fail the range.
				Assert.InRange(uint.Parse(screen["tReading"]) - input1, 500u, 1500u);
			}
		}

		[Fact]
		public void ConfigurationFlagsAndInputSelectionAreStoredInTheNode()
		{
			using (Screen screen = WiKeyScreen(false))
			{
				screen.Check("checkConfRoot", true);
				screen.Check("checkInput3", true);
				screen.Click("bConfigSet_Click");
				screen.Click("bChannelSelSet_Click");
				// Worked values: the root flag is bit 4 (0x10) at node address 247, and input 3 is
				// bit 2 (1 << 2 = 0x04) at XRAM 0x100.
				Assert.Equal((byte)0x10, m_wiKey.ReadMemory(12, MemoryType.NodeMemory, 247));
				Assert.Equal((byte)0x04, m_wiKey.ReadMemory(12, UsbMemoryMsg.MemoryType.XRAM, 0x100));
				screen.Click("bAllSettingsClear_Click");
				// The type radio is chosen before all settings are read back.
				screen.Get<RadioButton>("rTypeWiDAQ").Checked = true;
				screen.Click("bAllSettingsGet_Click");
				Assert.True(screen.Get<CheckBox>("checkConfRoot").Checked);
				Assert.True(screen.Get<CheckBox>("checkInput3").Checked);
				Assert.False(screen.Get<CheckBox>("checkInput1").Checked);

				// All Settings Set writes the channel mask with the rest.
				for (int rf = 11; rf <= 26; rf++)
					screen.Check("checkRF" + rf, rf == 19);
				screen.Click("bAllSettingsSet_Click");
				screen.Click("bAllSettingsClear_Click");
				screen.Click("bChannelMaskGet_Click");
				// Range(11, 16) yields 11 to 26, the sixteen channel boxes.
				Assert.Equal(new[] { 19 }, Enumerable.Range(11, 16).Where(rf => screen.Get<CheckBox>("checkRF" + rf).Checked));
				Assert.Empty(screen.Messages);
			}
		}

		[Fact]
		public void MemoryWordsAndAConfigurationFileAreWritten()
		{
			using (Screen screen = WiKeyScreen(true))
			{
				// 4660 is 0x1234; the low byte 0x34 sits at address 300 itself, so the word is
				// stored low byte first.
				screen.Get<RadioButton>("rMemoryBits16").Checked = true;
				screen["tMemoryAddr"] = "300";
				screen["tMemoryValue"] = "4660";
				screen.Click("bSetMemory_Click");
				screen["tMemoryValue"] = "";
				screen.Click("bGetMemory_Click");
				Assert.Equal("4660", screen["tMemoryValue"]);
				Assert.Equal((byte)0x34, m_wiKey.ReadMemory(12, MemoryType.NodeMemory, 300));

				// Sets address 260 to 7 and 261 to 8; reading 261 shows the whole file was
				// applied.
				screen["tConfigXML"] = File("config.xml", "<WiDAQConfig><Memory><Address>260</Address><Value>7</Value></Memory><Memory><Address>261</Address><Value>8</Value></Memory></WiDAQConfig>");
				screen.Click("bConfigXML_Click");
				Assert.Equal((byte)8, m_wiKey.ReadMemory(12, MemoryType.NodeMemory, 261));
				Assert.Empty(screen.Messages);
				// The value 300 is above a byte's 255, and the job must end with the parse-failure
				// message as the only message.
				screen["tConfigXML"] = File("bad.xml", "<WiDAQConfig><Memory><Address>262</Address><Value>300</Value></Memory></WiDAQConfig>");
				screen.Click("bConfigXML_Click");
				Assert.StartsWith("Failed to parse xml file.", screen.Messages.Single());
			}
			using (Screen screen = new Screen(m_bin, true))
			{
				screen.Get<RadioButton>("rMemoryBits32").Checked = true;
				screen["tMemoryAddr"] = "16";
				// 305419896 is 0x12345678, a full 32-bit word at address 16.
				screen["tMemoryValue"] = "305419896";
				screen.Click("bSetMemory_Click");
				screen["tMemoryValue"] = "";
				screen.Click("bGetMemory_Click");
				Assert.Equal("305419896", screen["tMemoryValue"]);
			}
		}

		[Fact]
		public void TheNodesMemoryIsDumpedToAFile()
		{
			// The file dialog keeps the folder it saved in for the next one, so it is one that stays.
			string file = Path.Combine(Path.GetTempPath(), "12_memory_dec.xml");
			// Removed first so a file left by an earlier run cannot pass the load below.
			System.IO.File.Delete(file);
			try
			{
				using (Screen screen = WiKeyScreen(true))
				{
					screen.Choose("saveFileDialogReadFullMemory", file);
					screen.Click("bReadFullMemory_Click");
					Assert.Equal(new[] { "Read Sucessful" }, screen.Messages);
					XmlDocument dump = new XmlDocument();
					dump.Load(file);
					// The dump holds 337 Memory elements.
					Assert.Equal(337, dump.SelectNodes("/WiDAQConfig/Memory").Count);
				}
			}
			finally
			{
				System.IO.File.Delete(file);
			}
		}

		[Fact]
		public void AScriptedTestReportsEachCheck()
		{
			using (Screen screen = WiKeyScreen(true))
			{
				// in1 expects 10120 with tolerance 10 and passes; in2 expects 20000 with tolerance
				// 5 and fails; the message step shows in Messages and adds no result line, so
				// lines[2] belongs to in2.
				screen["tTestingFile"] = File("test.xml", "<Tests>"
					+ "<Test><Name>in1</Name><Type>getreadingo</Type><Input>1</Input><ExpectedValue>10120</ExpectedValue><Tolerance>10</Tolerance></Test>"
					+ "<Test><Name>probe</Name><Type>message</Type><Message>Move the probe</Message></Test>"
					+ "<Test><Name>in2</Name><Type>getreadingo</Type><Input>2</Input><ExpectedValue>20000</ExpectedValue><Tolerance>5</Tolerance></Test>"
					+ "</Tests>");
				screen.Click("bTesting_Click");
				string[] lines = screen["tTestingResult"].Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
				Assert.Equal("Node: 12", lines[0]);
				Assert.EndsWith("PASSED", lines[1]);
				Assert.EndsWith("FAILED", lines[2]);
				Assert.Equal(new[] { "Move the probe", "Tests Done" }, screen.Messages);
			}
		}

		[Fact]
		public void AFirmwareImageIsProgrammedOnlyWhenTheCrcsMatch()
		{
			// Intel HEX records; the flash range 4160 to 4192 is 0x1040 to 0x1060, which takes in
			// the two 16-byte records at 0x1040 and 0x1050, while the type-04 record moves the
			// last data record to 0x00F0 in the upper address bits, outside the range.
			string image = File("image.hex", string.Join("\n",
				":10104000000102030405060708090A0B0C0D0E0F00",
				":10105000101112131415161718191A1B1C1D1E1F00",
				":0800600020212223242526270",
				":0200000400F00A",
				":10000000F0F1F2F3F4F5F6F7F8F9FAFBFCFDFEFF00",
				":00000001FF"));
			using (Screen screen = WiKeyScreen(true))
			{
				screen["tRUFile"] = image;
				screen["tRUFlashStart"] = "4160";
				screen["tRUFlashEnd"] = "4192";
				screen.Click("bRUProgram_Click");
				screen.Click("bRUGetCRC_Click");
				// A programmed range yields a non-empty local CRC that the node's CRC must equal.
				Assert.NotEqual("", screen["tLocalCRC"]);
				Assert.Equal(screen["tLocalCRC"], screen["tRemoteCRC"]);
				screen.Click("bRUProgramImage_Click");
				Assert.Equal(new[] { "Finished Program" }, screen.Messages);

				// A changed remote CRC makes the two differ, so programming the image is refused.
				screen["tRemoteCRC"] = "1";
				screen.Click("bRUProgramImage_Click");
				Assert.Equal("Failed CRC check.", screen.Messages.Last());
			}
		}

		/// <summary>
		/// A node that stops answering once the upgrade has begun (it is given another ID) ends it
		/// with a message when every address set has timed out; it answers again only long after.
		/// </summary>
		[Fact]
		public void AFirmwareUpgradeEndsWhenTheNodeStopsAnswering()
		{
			// 256 records of 16 zero bytes from 0x1040 fill 4096 bytes, up to 0x2040, which is the
			// end address 8256.
			string image = File("large.hex", string.Join("\n", Enumerable.Range(0, 256).Select(i => string.Format(":10{0:X4}00{1}00", 0x1040 + 16 * i, new string('0', 32)))
				.Concat(new[] { ":00000001FF" })));
			using (Screen screen = WiKeyScreen(true))
			{
				screen["tRUFile"] = image;
				screen["tRUFlashStart"] = "4160";
				screen["tRUFlashEnd"] = "8256";
				ProgressBar progress = screen.Get<ProgressBar>("progressRU");
				ManualResetEvent ended = new ManualResetEvent(false);
				// Waits until the progress bar moves, or the test ends, then renames node 12 to 99
				// so it no longer answers as 12, and renames it back only once the test releases
				// it or 100 seconds pass.
				Thread silence = new Thread(() =>
				{
					while (progress.Value == 0 && !ended.WaitOne(10))
					{
					}
					m_wiKey.Send(new UsbSetNodeIDMsg(12, 99));
					ended.WaitOne(100000);
					m_wiKey.Send(new UsbSetNodeIDMsg(99, 12));
				});
				silence.Start();
				screen.Click("bRUProgram_Click");
				// Releases the thread so node 99 is renamed back to 12, and the Join waits for
				// that before Dispose.
				ended.Set();
				silence.Join();
				Assert.Equal(new[] { "Remote upgrade timed out" }, screen.Messages);
			}
		}

		[Fact]
		public void ARemoteNodesLogIsSentAgainOrErased()
		{
			using (Screen screen = new Screen(m_bin, false))
			{
				// Asks node 12's log to be sent again; messages are gathered until one second
				// passes with none.
				screen["tRemoteNodeID"] = "12";
				screen.Click("bTxFlash_Click");
				List<CALLEMEXMsg> received = new List<CALLEMEXMsg>();
				for (CALLEMEXMsg msg; (msg = m_bin.Receive(TimeSpan.FromSeconds(1))) != null; )
					received.Add(msg);
				// The first message carries the recipient node 12.
				Assert.Equal(12u, ((BiN.UsbLogReadingoMsg)received[0]).Recipient);
				// The log comes once: no input's reading at the same offset comes twice.
				List<BiN.UsbLogReadingoMsg> log = received.OfType<BiN.UsbLogReadingoMsg>().ToList();
				Assert.Equal(log.Count, log.Select(r => r.Input + "/" + r.Offset).Distinct().Count());
				// After the erase every message is drained, so the next send is judged on its own.
				screen.Click("bEraseFlash_Click");
				while (m_bin.Receive(TimeSpan.FromMilliseconds(300)) != null)
				{
				}
				screen.Click("bTxFlash_Click");
				// An erased log sends nothing within 300 ms.
				Assert.Null(m_bin.Receive(TimeSpan.FromMilliseconds(300)));
				Assert.Empty(screen.Messages);
			}
		}
	}
}

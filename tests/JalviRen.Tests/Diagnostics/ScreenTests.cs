using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using CALLEMEX.IO;
using CALLEMEX.IO.WiKey;
using JalviRen.Tests.Devices;
using UsbDongle;
using Xunit;
using BiN = CALLEMEX.IO.BiN;
using Screen = JalviRen.Tests.Devices.Screen;

namespace JalviRen.Tests.Diagnostics
{
	/// <summary>
	/// The diagnostics screens as the Devices tab opens them from the loaded plug-ins, against the
	/// stand-in dongles: what the super-user sees, the mailbox, and a memory dump written back.
	/// </summary>
	public sealed class ScreenTests : IDisposable
	{
		private readonly DongleFolder m_folder = new DongleFolder();
		private readonly Plugin m_wiKeyPlugin;
		private readonly BiN.Plugin m_binPlugin;
		private readonly WiKey m_wiKey;
		private readonly BiN.BiN m_bin;

		public ScreenTests()
		{
			m_folder.Plug(DongleKind.WiKey, "1", 300);
			m_folder.Plug(DongleKind.BiN, "2", 60000);
			m_wiKeyPlugin = new Plugin();
			m_binPlugin = new BiN.Plugin();
			m_wiKey = WiKeyTests.Connect(m_wiKeyPlugin);
			m_bin = BiNTests.Connect(m_binPlugin);
		}

		public void Dispose()
		{
			m_wiKeyPlugin.Cleanup();
			m_binPlugin.Cleanup();
			m_folder.Dispose();
		}

		/// <summary>
		/// The WiKey's Time and Remote Upgrade groups open for the super-user only; the BiN
		/// screen is as tall as its last group shown, Reading for the super-user, RTC otherwise.
		/// </summary>
		[Fact]
		public void TheSuperUsersGroupsCanBeReached()
		{
			foreach (bool superUser in new[] { false, true })
			{
				using (Screen wiKey = new Screen(m_wiKey, superUser))
				using (Screen bin = new Screen(m_bin, superUser))
				{
					Assert.Equal(superUser, wiKey.Get<GroupBox>("grpTime").Enabled);
					Assert.Equal(superUser, wiKey.Get<GroupBox>("grpRU").Enabled);
					GroupBox last = bin.Get<GroupBox>(superUser ? "grpReading" : "grpRTC");
					Assert.InRange(bin.Control.Height, last.Bottom, last.Bottom + 10);
				}
			}
		}

		/// <summary>
		/// A node whose configuration asks for its mailbox gets the command that the network
		/// provider leaves for it and carries it out: told to retransmit, it sends its whole log and
		/// ends it; told to enter diagnostics, it says that it has.
		/// </summary>
		[Fact]
		public void NodesCollectTheirMailboxCommandsWhenTheyAsk()
		{
			m_wiKey.NetworkProvider = request => request.NetworkCommand = (byte)(request.Recipient == 12 ? CommandType.StartLog : CommandType.EnterDiagnostics);
			using (Screen screen = new Screen(m_wiKey, false))
			{
				screen.Check("checkConfSyncTime", true);
				foreach (string node in new[] { "12", "13" })
				{
					screen["cboDeviceID"] = node;
					screen.Click("bConfigSet_Click");
				}
			}
			StartLogMsg start = null;
			int logged = 0;
			CALLEMEXMsg end = null, diagnostics = null;
			DateTime until = DateTime.UtcNow.AddSeconds(5);
			while (DateTime.UtcNow < until && (end == null || diagnostics == null))
			{
				CALLEMEXMsg msg = m_wiKey.Receive(TimeSpan.FromMilliseconds(200));
				start = start ?? msg as StartLogMsg;
				// Node 12 asks again after each report: only its first log is counted.
				logged += (end == null && msg is LogReadingoMsg) ? 1 : 0;
				end = end ?? msg as EndLogMsg;
				diagnostics = diagnostics ?? msg as EnterDiagnosticsMsg;
			}
			Assert.Equal(12u, start.Recipient);
			Assert.True(start.NumReadings >= 6);
			Assert.Equal(start.NumReadings, logged);
			Assert.Equal(12u, end.Recipient);
			Assert.Equal(13u, diagnostics.Recipient);
		}

		/// <summary>
		/// The full memory read holds the configuration that the screen wrote, so
		/// the file written back as a configuration file restores it.
		/// </summary>
		[Fact]
		public void AMemoryDumpWrittenBackRestoresTheConfiguration()
		{
			string file = Path.Combine(Path.GetTempPath(), "12_memory_dec.xml");
			File.Delete(file);
			try
			{
				using (Screen screen = new Screen(m_wiKey, true))
				{
					screen["cboDeviceID"] = "12";
					screen.Get<RadioButton>("rTypeWiDAQ").Checked = true;
					screen.Check("checkConfRoot", true);
					screen.Check("checkInput3", true);
					screen.Click("bConfigSet_Click");
					screen.Click("bChannelSelSet_Click");
					screen.Choose("saveFileDialogReadFullMemory", file);
					screen.Click("bReadFullMemory_Click");
					XElement[] memory = XElement.Load(file).Elements("Memory").ToArray();
					Assert.Equal("16", memory.Single(m => m.Element("Address").Value == "247").Element("Value").Value);
					Assert.Equal("4", memory.Single(m => m.Element("Address").Value == "256").Element("Value").Value);

					screen.Check("checkConfRoot", false);
					screen.Check("checkInput3", false);
					screen.Click("bConfigSet_Click");
					screen.Click("bChannelSelSet_Click");
					screen["tConfigXML"] = file;
					screen.Click("bConfigXML_Click");
					screen.Click("bAllSettingsGet_Click");
					Assert.True(screen.Get<CheckBox>("checkConfRoot").Checked);
					Assert.True(screen.Get<CheckBox>("checkInput3").Checked);
					Assert.Equal(new[] { "Read Sucessful" }, screen.Messages);
				}
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CALLEMEX.IO;
using CALLEMEX.IO.CAN;
using CALLEMEX.IO.Gateway;
using CALLEMEX.IO.WiKey;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Data;
using Dongle = UsbDongle.Dongle;
using DongleKind = UsbDongle.DongleKind;
using Xunit;

namespace JalviRen.Tests.Devices
{
	/// <summary>
	/// The program as a user starts it, Program.Main on a thread of its own, with the stand-in
	/// WiKey dongle (nodes 22, 23), BiN dongle (nodes 32, 33) and CAN bus (nodes 12, 13) plugged
	/// in, the CAN plug-in's settings naming the bus's port, and the gateway of this machine.
	/// </summary>
	public sealed class DeviceProgram : IDisposable
	{
		public readonly DongleFolder Folder = new DongleFolder();
		internal readonly CanTestBus Bus = new CanTestBus();
		private readonly Dongle[] m_dongles;
		private readonly TestDatabase m_database;
		private readonly Thread m_main;
		public readonly MainForm Form;

		public DeviceProgram()
		{
			m_dongles = new[] { new Dongle(DongleKind.WiKey, "1", 1000, new uint[] { 22, 23 }, 1000), new Dongle(DongleKind.BiN, "2", 2000, new uint[] { 32, 33 }, 1000) };
			foreach (Dongle dongle in m_dongles)
				dongle.Start(0);
			m_database = new TestDatabase(Program.DataDirectory);
			TestDatabase.Execute("INSERT INTO [Plugin] ([Name], [Settings]) VALUES ('CAN', '<Settings><Port>" + Bus.Port + "</Port></Settings>')");
			TestDatabase.Reset();
			// As EngineFixture: the event handler's commands are prepared again on this database.
			JalviRen.Tests.Engine.EngineFixture.ForgetPreparedCommands();
			// The plug-ins' assemblies are loaded, as the Plugins folder beside the exe has them loaded.
			foreach (Type plugin in new[] { typeof(CALLEMEX.IO.WiKey.Plugin), typeof(CALLEMEX.IO.BiN.Plugin), typeof(CALLEMEX.IO.Gateway.Plugin) })
				Assert.NotNull(plugin.Assembly);

			MainForm before = Program.MainForm;
			m_main = Startup.ProgramTests.StartMain();
			MainForm form = null;
			WaitFor(() => (form = Program.MainForm) != before && form.IsHandleCreated && form.Visible, "the main window", 60);
			Form = form;
			// Visible comes before the end of Load, which lists the devices.
			WaitFor(() => On(() => Get<ListView>("lvwDevices").Items.Count) == MonitoringEngine.Adapters.Count(), "the Devices tab", 30);
		}

		internal static void WaitFor(Func<bool> condition, string what, int seconds)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			while (!condition())
			{
				Assert.True(DateTime.UtcNow < end, "timed out waiting for " + what);
				Thread.Sleep(50);
			}
		}

		public T Get<T>(string field)
		{
			return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
		}

		/// <summary>
		/// The Devices tab's row of the first device that is a T.
		/// </summary>
		public ListViewItem Row<T>()
		{
			return On(() => Get<ListView>("lvwDevices").Items.Cast<ListViewItem>().FirstOrDefault(i => i.Tag is T));
		}

		public TResult On<TResult>(Func<TResult> read)
		{
			return (TResult)Form.Invoke(read);
		}

		/// <summary>
		/// Selects the row alone and clicks the toolbar button (if any) on the window's thread; each modal
		/// dialog that the click opens is handed in turn to the next answer, which fills it in and
		/// ends it. Returns the number of dialogs answered.
		/// </summary>
		public int Click(ListViewItem row, string button, params Action<Form>[] answers)
		{
			return On(() =>
			{
				int next = 0;
				Form last = null;
				using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
				{
					timer.Tick += (o, e) =>
					{
						Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f != last);
						if (dialog != null && next < answers.Length)
						{
							last = dialog;
							answers[next++](dialog);
						}
					};
					timer.Start();
					// Mono keeps a selection only in a list with a window; the Devices tab stays
					// hidden, as Mono fails on paints that reach the list's window once Close has
					// destroyed it.
					Assert.NotEqual(IntPtr.Zero, row.ListView.Handle);
					foreach (ListViewItem item in row.ListView.Items)
						item.Selected = item == row;
					if (button != null)
						Get<ToolStripButton>(button).PerformClick();
				}
				return next;
			});
		}

		/// <summary>
		/// An answer that types text into the dialog's text box (if given) and ends it with result.
		/// </summary>
		public static Action<Form> Answer(DialogResult result, string text = null)
		{
			return f =>
			{
				if (text != null)
					f.Controls.OfType<TextBox>().Single().Text = text;
				f.DialogResult = result;
			};
		}

		public void Dispose()
		{
			Form.Invoke(new Action(() =>
			{
				typeof(MainForm).GetField("promptOnClose", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, false);
				Form.Close();
			}));
			m_main.Join(TimeSpan.FromSeconds(60));
			foreach (Dongle dongle in m_dongles)
				dongle.Stop();
			Bus.Dispose();
			m_database.Dispose();
			Folder.Dispose();
		}
	}

	/// <summary>
	/// The Devices tab's jobs in the running program, each through the
	/// tab's own buttons and the plug-ins as the engine loaded them.
	/// </summary>
	public class ProgramDeviceJobsTests : IClassFixture<DeviceProgram>
	{
		private readonly DeviceProgram m_program;

		public ProgramDeviceJobsTests(DeviceProgram program)
		{
			m_program = program;
		}

		private static int Readings(int phyID, string where = "1 = 1")
		{
			return TestDatabase.Count("SELECT COUNT(*) FROM [SensorData] JOIN [Sensor] ON [SensorData].[Sensor] = [Sensor].[ID] JOIN [Node] ON [Sensor].[NodeID] = [Node].[ID] WHERE [Node].[JobID] = 0 AND [Node].[PhyID] = " + phyID + " AND " + where);
		}

		[Fact]
		public void EachPluginsDevicesAreRegisteredAndListed()
		{
			string[] names = m_program.On(() => m_program.Get<ListView>("lvwDevices").Items.Cast<ListViewItem>().Select(i => ((ICallemexIOStream)i.Tag).Name).ToArray());
			Assert.Superset(new HashSet<string> { "Gateway", "1000", "2000", m_program.Bus.Port }, new HashSet<string>(names));
			// Each is registered under its own plug-in, by its own name.
			foreach (string[] device in new[] { new[] { "Gateway", "Gateway" }, new[] { "WiKey", "1000" }, new[] { "BiN", "2000" }, new[] { "CAN", m_program.Bus.Port } })
				Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM [Device] JOIN [Plugin] ON [Device].[PluginID] = [Plugin].[ID] WHERE [Plugin].[Name] = '" + device[0] + "' AND [DeviceID] = '" + device[1] + "'"));
			Assert.All(MonitoringEngine.Adapters, a => Assert.True(a.Stream.Connected));
		}

		[Fact]
		public void ADonglePluggedWhileRunningIsListedAndDroppedWhenUnplugged()
		{
			Dongle dongle = new Dongle(DongleKind.WiKey, "7", 1007, new uint[] { 27 }, 1000);
			dongle.Start(0);
			Func<bool> listed = () => m_program.On(() => m_program.Get<ListView>("lvwDevices").Items.Cast<ListViewItem>().Any(i => ((ICallemexIOStream)i.Tag).Name == "1007"));
			try
			{
				DeviceProgram.WaitFor(listed, "the plugged dongle", 10);
				Assert.True(MonitoringEngine.Adapters.Single(a => a.Stream.Name == "1007").Stream.Connected);
			}
			finally
			{
				dongle.Stop();
			}
			DeviceProgram.WaitFor(() => !listed(), "the unplugged dongle to go", 10);
			Assert.DoesNotContain(MonitoringEngine.Adapters, a => a.Stream.Name == "1007");
		}

		[Fact]
		public void DisconnectAndConnectFromTheDevicesTab()
		{
			ListViewItem row = m_program.Row<CALLEMEX.IO.BiN.BiN>();
			ICallemexIOStream bin = (ICallemexIOStream)row.Tag;
			// "No" leaves the device as it is.
			Assert.Equal(1, m_program.Click(row, "tsbDeviceConnect", DeviceProgram.Answer(DialogResult.No)));
			Assert.True(bin.Connected);

			Assert.Equal(1, m_program.Click(row, "tsbDeviceConnect", DeviceProgram.Answer(DialogResult.Yes)));
			Assert.False(bin.Connected);
			Assert.Equal(4, m_program.On(() => row.ImageIndex));
			Assert.False(m_program.On(() => m_program.Get<ToolStripButton>("tsbDeviceTimer").Enabled));
			Assert.Equal("Connect", m_program.On(() => m_program.Get<ToolStripButton>("tsbDeviceConnect").Text));

			Assert.Equal(1, m_program.Click(row, "tsbDeviceConnect", DeviceProgram.Answer(DialogResult.Yes)));
			Assert.True(bin.Connected);
			Assert.Equal(3, m_program.On(() => row.ImageIndex));
		}

		[Fact]
		public void ReadingsOfEveryDevicesNodesAreStoredUnderNewNodesOfTheActiveJob()
		{
			int[] nodes = { 12, 13, 22, 23, 32, 33 };
			DeviceProgram.WaitFor(() => nodes.All(n => Readings(n) > 0), "readings of every node", 20);
			// Each node was registered on its first reading, with a sensor for each input.
			foreach (int node in nodes)
				Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM [Node] WHERE [JobID] = 0 AND [PhyID] = " + node));
			Assert.Equal(2, TestDatabase.Count("SELECT COUNT(*) FROM [Sensor] JOIN [Node] ON [Sensor].[NodeID] = [Node].[ID] WHERE [Node].[PhyID] = 12"));
			DeviceProgram.WaitFor(() => m_program.On(() => new HashSet<string>(m_program.Get<ListView>("lvwGrouping").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text))).IsSupersetOf(nodes.Select(n => n.ToString())), "the Nodes tab", 10);
		}

		[Fact]
		public void PollingSettingsTakeOnlyAPositiveNumberAndTheBusIsPolled()
		{
			ListViewItem row = m_program.Row<CanStream>();
			m_program.Click(row, null);
			Assert.True(m_program.On(() => m_program.Get<ToolStripButton>("tsbDevicePollingSettings").Available));
			// "0" is refused with a message, and the prompt comes again.
			Assert.Equal(3, m_program.Click(row, "tsbDevicePollingSettings", DeviceProgram.Answer(DialogResult.OK, "0"), f => f.Close(), DeviceProgram.Answer(DialogResult.OK, "2")));
			Assert.Equal(2, TestDatabase.Count("SELECT [PollingMax] FROM [Device] WHERE [DeviceID] = '" + m_program.Bus.Port + "'"));
			Scheduler scheduler = MonitoringEngine.Schedulers.Single(s => s.Adapter.Stream == row.Tag);
			Assert.Equal(2, scheduler.MaxPending);

			// Polling on for input 1 of node 12: the scheduler sends CanGetReadingMsg (04) for it.
			DeviceProgram.WaitFor(() => Readings(12, "[Sensor].[Input] = 1") > 0, "node 12's input 1", 20);
			TestDatabase.Execute("UPDATE [Sensor] SET [State] = 0, [PollingFreq] = 500 WHERE [Input] = 1 AND [NodeID] = (SELECT [ID] FROM [Node] WHERE [JobID] = 0 AND [PhyID] = 12)");
			try
			{
				Assert.True(m_program.Bus.WaitFor(l => l == "> T0000000C3040100", 10000), "no poll of node 12's input 1");
			}
			finally
			{
				TestDatabase.Execute("UPDATE [Sensor] SET [State] = 1");
			}
		}

		[Fact]
		public void TheTimerIsSetOnTheDongleStoredAndShown()
		{
			ListViewItem row = m_program.Row<WiKey>();
			WiKey wikey = (WiKey)row.Tag;
			Assert.Equal(1, m_program.Click(row, "tsbDeviceTimer", f =>
			{
				((CALLEMEX.Common.UI.Forms.TimeSpanForm)f).Value = TimeSpan.FromMinutes(5);
				f.DialogResult = DialogResult.OK;
			}));
			Assert.Equal(TimeSpan.FromMinutes(5), wikey.GetAutonomousTimer());
			Assert.Equal(300000, TestDatabase.Count("SELECT [Timer] FROM [Device] WHERE [DeviceID] = '1000'"));
			Assert.Equal(CALLEMEX.Common.Util.ExtensionMethods.UserFriendlyString(TimeSpan.FromMinutes(5)), m_program.On(() => row.SubItems[1].Text));
		}

		[Fact]
		public void ARenamedDeviceKeepsItsNewName()
		{
			ListViewItem row = m_program.Row<CALLEMEX.IO.BiN.BiN>();
			m_program.Click(row, "tsbDeviceRename");
			Assert.True(m_program.On(() => m_program.Get<ListView>("lvwDevices").LabelEdit));
			// The edit box's end, as Mono's ListView raises it when the user presses Enter.
			MethodInfo afterEdit = typeof(MainForm).GetMethod("lvwDevices_AfterLabelEdit", BindingFlags.NonPublic | BindingFlags.Instance);
			m_program.On(() => afterEdit.Invoke(m_program.Form, new object[] { row.ListView, new LabelEditEventArgs(row.Index, "BiN stick") }));
			Assert.Equal("BiN stick", TestDatabase.Scalar("SELECT [Name] FROM [Device] WHERE [DeviceID] = '2000'"));
			Assert.False(m_program.On(() => m_program.Get<ListView>("lvwDevices").LabelEdit));
			// A cancelled edit keeps the name.
			m_program.On(() => afterEdit.Invoke(m_program.Form, new object[] { row.ListView, new LabelEditEventArgs(row.Index, null) }));
			Assert.Equal("BiN stick", TestDatabase.Scalar("SELECT [Name] FROM [Device] WHERE [DeviceID] = '2000'"));
		}

		[Fact]
		public void TheGatewaysDiagnosticsSetItsVirtualNodeWhichThenReports()
		{
			ListViewItem row = m_program.Row<GatewayStream>();
			m_program.Click(row, "tsbDeviceDiagnostics");
			Form window = m_program.On(() => Application.OpenForms.Cast<Form>().Single(f => f.Name == "GatewayDiagnosticsForm"));
			try
			{
				m_program.On(() =>
				{
					((NumericUpDown)window.Controls.Find("nudPhyID", true).Single()).Value = 7;
					((Button)window.Controls.Find("btnApply", true).Single()).PerformClick();
					return 0;
				});
				Assert.Contains("<PhyID>7</PhyID>", (string)TestDatabase.Scalar("SELECT [Settings] FROM [Device] WHERE [DeviceID] = 'Gateway'"));
				// Power, database size, free disk, free memory and CPU usage, inputs 0 to 4.
				DeviceProgram.WaitFor(() => TestDatabase.Count("SELECT COUNT(DISTINCT [Input]) FROM [Sensor] JOIN [Node] ON [Sensor].[NodeID] = [Node].[ID] WHERE [Node].[PhyID] = 7") == 5, "the virtual node's readings", 20);
			}
			finally
			{
				m_program.On(() => { window.Close(); return 0; });
			}
		}
	}
}

// Stand-in for a WiKey or BiN USB dongle and the wireless nodes behind it. The host's USB stand-in
// (stubs/UsbHost) reaches it over a loopback TCP connection that carries 65-byte HID reports:
// byte 1 the command code, 2-5 the node ID (most significant byte first), 6 the payload length,
// payload from 7. It answers the requests that the plug-ins' message classes write, and while a
// host is connected its nodes send their readings on their timers, then, if their configuration
// asks for it, a mailbox request whose answer they carry out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UsbDongle
{
	public enum DongleKind
	{
		WiKey,
		BiN
	}

	/// <summary>
	/// The command codes in byte 1 of a report.
	/// </summary>
	internal enum Command : byte
	{
		Identify = 0x01,
		GetVersion = 0x03,
		GetReadingo = 0x05,
		Reset = 0x07,
		SetNodeID = 0x08,
		ReadMemory = 0x09,
		WriteMemory = 0x0A,
		GetNoise = 0x0D,
		GetChannel = 0x12,
		SetChannel = 0x13,
		SetPAN = 0x15,
		GetTime = 0x16,
		SetTime = 0x17,
		SyncTime = 0x18,
		NwkCmdReq = 0x19,
		AckKey = 0x1A,
		AutonomousReading = 0x20,
		LogHeader = 0x21,
		LogReadingo = 0x22,
		StartLog = 0x23,
		EndLog = 0x24,
		EnterDiagnostics = 0x26,
		TimerChanged = 0x28,
		RUWriteImageData = 0x30,
		RUSetAddress = 0x31,
		RUEnterUpgradeMode = 0x32,
		RUGetCRC = 0x33,
		RUProgramImage = 0x34,
		GetWiMoteID = 0x40,
		LEDToggle = 0x41,
		GetAutoTimer = 0x42,
		SetAutoTimer = 0x43,
		GetPANID = 0x44,
		GetRTC = 0x50,
		SetRTC = 0x51,
		TxFlash = 0x52,
		EraseFlash = 0x53,
		GetEUI = 0x54,
		SetEUI = 0x55,
		GetChannelMask = 0x56,
		SetChannelMask = 0x57,
		GetRFPower = 0x58,
		SetRFPower = 0x59,
		Connect = 0x70
	}

	public class Dongle
	{
		private const int ReportLength = 65;
		private static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public readonly DongleKind Kind;
		public readonly string Serial;
		public int Port;
		private readonly Node m_self;
		private readonly List<Node> m_nodes = new List<Node>();
		private readonly List<Connection> m_connections = new List<Connection>();
		private TcpListener m_listener;
		private string m_file;
		private volatile bool m_stopped;

		/// <summary>
		/// One host that opened the dongle; HostConnected once it said it is connected.
		/// </summary>
		private class Connection
		{
			public TcpClient Client;
			public bool HostConnected;

			public void Send(byte[] report)
			{
				try
				{
					lock (this)
					{
						Client.GetStream().Write(report, 0, report.Length);
					}
				}
				catch (Exception)
				{
					Client.Close();
				}
			}
		}

		/// <summary>
		/// A dongle whose own node has ID id, with wireless nodes of the given IDs that report every
		/// periodMs milliseconds.
		/// </summary>
		public Dongle(DongleKind kind, string serial, uint id, IEnumerable<uint> nodes, uint periodMs)
		{
			Kind = kind;
			Serial = serial;
			m_self = new Node(id, periodMs, 0x0200);
			foreach (uint node in nodes)
			{
				m_nodes.Add(new Node(node, periodMs, 0x0102));
			}
		}

		public uint ID
		{
			get { return m_self.ID; }
		}

		/// <summary>
		/// Listens on 127.0.0.1:port (0 takes a free one) and announces the dongle with a file in
		/// the folder that JALVIREN_USB_DIR names (default: jalviren-usb in the temp folder).
		/// </summary>
		public void Start(int port)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			Thread accept = new Thread(AcceptProc);
			accept.IsBackground = true;
			accept.Start();
			Thread timer = new Thread(TimerProc);
			timer.IsBackground = true;
			timer.Start();
			string folder = Environment.GetEnvironmentVariable("JALVIREN_USB_DIR");
			if (string.IsNullOrEmpty(folder))
			{
				folder = Path.Combine(Path.GetTempPath(), "jalviren-usb");
			}
			Directory.CreateDirectory(folder);
			m_file = Path.Combine(folder, Kind.ToString().ToLowerInvariant() + "-" + Serial + ".dongle");
			File.WriteAllLines(m_file, new string[] { "vid=04D8", "pid=" + (Kind == DongleKind.WiKey ? "FE5A" : "FE5B"), "serial=" + Serial, "port=" + Port });
		}

		/// <summary>
		/// Unplugs the dongle: its file goes and its connections close.
		/// </summary>
		public void Stop()
		{
			if (m_stopped)
			{
				return;
			}
			m_stopped = true;
			File.Delete(m_file);
			m_listener.Stop();
			lock (m_connections)
			{
				foreach (Connection connection in m_connections)
				{
					connection.Client.Close();
				}
			}
		}

		private void AcceptProc()
		{
			try
			{
				while (!m_stopped)
				{
					Connection connection = new Connection();
					connection.Client = m_listener.AcceptTcpClient();
					connection.Client.NoDelay = true;
					lock (m_connections)
					{
						m_connections.Add(connection);
					}
					Thread reader = new Thread(delegate () { ReadProc(connection); });
					reader.IsBackground = true;
					reader.Start();
				}
			}
			catch (Exception)
			{
				// The listener was stopped.
			}
		}

		private void ReadProc(Connection connection)
		{
			byte[] report = new byte[ReportLength];
			try
			{
				Stream stream = connection.Client.GetStream();
				while (true)
				{
					int got = 0;
					while (got < ReportLength)
					{
						int n = stream.Read(report, got, ReportLength - got);
						if (n <= 0)
						{
							throw new IOException("The host closed the device");
						}
						got += n;
					}
					Handle(connection, report);
				}
			}
			catch (Exception)
			{
				connection.Client.Close();
				lock (m_connections)
				{
					m_connections.Remove(connection);
				}
			}
		}

		/// <summary>
		/// Sends each node's readings when its timer is due, to every connected host, and keeps
		/// them in its log; a node whose configuration has the Sync Time / Req Nwk Msg flag (bit
		/// 0x10 of its memory byte 248) then asks for its mailbox command.
		/// </summary>
		private void TimerProc()
		{
			while (!m_stopped)
			{
				Thread.Sleep(50);
				foreach (Node node in m_nodes)
				{
					List<byte[]> reports = new List<byte[]>();
					lock (node)
					{
						if (DateTime.UtcNow < node.NextReport)
						{
							continue;
						}
						node.NextReport = DateTime.UtcNow.AddMilliseconds(node.TimerMs);
						for (byte input = 0; input < Node.Inputs; input++)
						{
							uint value = node.Reading(input);
							node.AddToLog(input, value);
							reports.Add(Report(Command.AutonomousReading, node.ID, Be(value), new byte[] { input, 0 }));
						}
						if ((node.ReadMemory(2, 248) & 0x10) != 0)
						{
							reports.Add(Report(Command.NwkCmdReq, node.ID));
						}
					}
					foreach (byte[] report in reports)
					{
						SendToHosts(report);
					}
				}
			}
		}

		private void SendToHosts(byte[] report)
		{
			List<Connection> connections;
			lock (m_connections)
			{
				connections = m_connections.FindAll(delegate (Connection c) { return c.HostConnected; });
			}
			foreach (Connection connection in connections)
			{
				connection.Send(report);
			}
		}

		/// <summary>
		/// Answers one request. A request to an ID that no node has gets no answer.
		/// </summary>
		private void Handle(Connection connection, byte[] r)
		{
			Command command = (Command)r[1];
			uint target = GetUnsigned(r, 2);
			if (command == Command.Connect)
			{
				connection.HostConnected = r[7] != 0;
				if (!connection.HostConnected)
				{
					connection.Client.Close();
				}
				return;
			}
			if (target == uint.MaxValue)
			{
				if (command == Command.Identify)
				{
					foreach (Node wireless in m_nodes)
					{
						connection.Send(Report(Command.Identify, wireless.ID));
					}
				}
				return;
			}
			Node node = (target == 0 || target == m_self.ID) ? m_self : m_nodes.Find(delegate (Node n) { return n.ID == target; });
			if (node == null)
			{
				return;
			}
			List<byte[]> after = new List<byte[]>();
			byte[] reply;
			lock (node)
			{
				reply = Answer(node, command, target, r, after);
			}
			if (reply != null)
			{
				connection.Send(reply);
			}
			foreach (byte[] report in after)
			{
				connection.Send(report);
			}
		}

		/// <summary>
		/// The reply to a request to node, or null for none; reports that follow the reply go into
		/// after.
		/// </summary>
		private byte[] Answer(Node node, Command command, uint target, byte[] r, List<byte[]> after)
		{
			switch (command)
			{
				case Command.GetWiMoteID:
					return Report(command, m_self.ID);
				case Command.GetVersion:
					return Report(command, target, new byte[] { (byte)(node.FirmwareVersion >> 8), (byte)node.FirmwareVersion, 3, 1 });
				case Command.GetReadingo:
					return Report(command, target, Be(node.Reading(r[7])), new byte[] { r[7] });
				case Command.GetNoise:
					return Report(command, target, Be(node.Noise(r[7])), new byte[] { r[7] });
				case Command.SetNodeID:
					node.ID = GetUnsigned(r, 7);
					return Report(command, node.ID);
				case Command.ReadMemory:
					return Report(command, target, new byte[] { r[7], node.ReadMemory(r[7], (uint)(r[8] << 16 | r[9] << 8 | r[10])) });
				case Command.WriteMemory:
					node.Memory[r[7] & 3][(uint)(r[8] << 8 | r[9])] = r[10];
					return Report(command, target);
				case Command.GetChannel:
					return Report(command, target, new byte[] { node.Channel });
				case Command.SetChannel:
					node.Channel = r[7];
					return Report(command, target);
				case Command.GetPANID:
					return Report(command, target, new byte[] { (byte)(node.PAN >> 8), (byte)node.PAN });
				case Command.SetPAN:
					node.PAN = (ushort)(r[7] << 8 | r[8]);
					return Report(command, target);
				case Command.GetAutoTimer:
					return Report(command, target, Be(node.TimerMs));
				case Command.SetAutoTimer:
				case Command.SetRTC:
					if (command == Command.SetRTC)
					{
						node.ClockOffset = s_epoch.AddSeconds(GetUnsigned(r, 7)) - DateTime.UtcNow;
					}
					SetTimer(node, GetUnsigned(r, command == Command.SetRTC ? 11 : 7), after);
					return Report(command, target);
				case Command.GetTime:
					return Report(command, target, Be(Clock(node)));
				case Command.SetTime:
				case Command.SyncTime:
				case Command.NwkCmdReq:
					node.ClockOffset = s_epoch.AddSeconds(GetUnsigned(r, 7)) - DateTime.UtcNow;
					if (command == Command.NwkCmdReq)
					{
						Mailbox(node, (Command)r[15], after);
					}
					return (command == Command.SetTime) ? Report(command, target) : null;
				case Command.GetRTC:
					return Report(command, target, Be(Clock(node)), Be(node.TimerMs));
				case Command.Reset:
				case Command.AckKey:
				case Command.RUProgramImage:
					return Report(command, target);
				case Command.LEDToggle:
					node.Led = !node.Led;
					return Report(command, target, new byte[] { (byte)(node.Led ? 1 : 0) });
				case Command.RUEnterUpgradeMode:
					node.Image.Clear();
					return Report(command, target, new byte[] { 0 });
				case Command.RUSetAddress:
					node.ImageAddress = (uint)(r[7] << 16 | r[8] << 8 | r[9]);
					return Report(command, target, new byte[] { r[7], r[8], r[9] });
				case Command.RUWriteImageData:
					for (int i = 0; i < r[7] && i < 8; i++)
					{
						node.Image[node.ImageAddress++] = r[8 + i];
					}
					return Report(command, target);
				case Command.RUGetCRC:
					return Report(command, target, Be(node.ImageCrc((uint)(r[7] << 8 | r[8]), (uint)(r[9] << 8 | r[10]))));
				case Command.TxFlash:
				case Command.EraseFlash:
					Node remote = m_nodes.Find(delegate (Node n) { return n.ID == (uint)(r[7] << 8 | r[8]); });
					if (remote != null)
					{
						lock (remote)
						{
							if (command == Command.EraseFlash)
							{
								remote.Log.Clear();
							}
							LogReports(remote, after);
						}
					}
					return Report(command, target);
				case Command.GetEUI:
					return Report(command, target, Be((uint)(node.EUI >> 32)), Be((uint)node.EUI));
				case Command.SetEUI:
					node.EUI = GetUnsigned(r, 7);
					return Report(command, target);
				case Command.GetChannelMask:
					return Report(command, target, Be(node.ChannelMask));
				case Command.SetChannelMask:
					node.ChannelMask = GetUnsigned(r, 7);
					return Report(command, target);
				case Command.GetRFPower:
					return Report(command, target, new byte[] { node.RFPower });
				case Command.SetRFPower:
					node.RFPower = r[7];
					return Report(command, target);
			}
			return null;
		}

		/// <summary>
		/// Adds a node's log to after, oldest first, each reading with its offset from the newest
		/// one of its input.
		/// </summary>
		private static void LogReports(Node node, List<byte[]> after)
		{
			int[] offsets = new int[Node.Inputs];
			int at = after.Count;
			for (int i = node.Log.Count - 1; i >= 0; i--)
			{
				byte input = node.Log[i].Key;
				after.Insert(at, Report(Command.LogReadingo, node.ID, Be(node.Log[i].Value), new byte[] { input, (byte)offsets[input]++ }));
			}
		}

		/// <summary>
		/// Carries out the command that the host's answer to a mailbox request holds: a node told
		/// to transmit its log announces the count and its timer, sends it and ends it; one told
		/// to enter diagnostics says that it has; one told to reset starts its timer again; 0 is
		/// none.
		/// </summary>
		private static void Mailbox(Node node, Command command, List<byte[]> after)
		{
			switch (command)
			{
				case Command.StartLog:
					after.Add(Report(Command.StartLog, node.ID, new byte[] { (byte)(node.Log.Count >> 8), (byte)node.Log.Count }));
					after.Add(Report(Command.LogHeader, node.ID, Be(node.TimerMs)));
					LogReports(node, after);
					after.Add(Report(Command.EndLog, node.ID));
					break;
				case Command.EnterDiagnostics:
					after.Add(Report(Command.EnterDiagnostics, node.ID));
					break;
				case Command.Reset:
					node.NextReport = DateTime.UtcNow.AddMilliseconds(node.TimerMs);
					break;
			}
		}

		/// <summary>
		/// Sets a node's reporting timer; the dongle's own timer is the network's, so it goes to
		/// every node. A WiKey node tells the host of its new timer.
		/// </summary>
		private void SetTimer(Node node, uint timerMs, List<byte[]> after)
		{
			node.TimerMs = timerMs;
			foreach (Node n in (node == m_self) ? m_nodes : new List<Node>(new Node[] { node }))
			{
				lock (n)
				{
					n.TimerMs = timerMs;
					n.NextReport = DateTime.UtcNow.AddMilliseconds(timerMs);
				}
				if (Kind == DongleKind.WiKey)
				{
					after.Add(Report(Command.TimerChanged, n.ID, Be(timerMs)));
				}
			}
		}

		private static uint Clock(Node node)
		{
			return (uint)((DateTime.UtcNow + node.ClockOffset) - s_epoch).TotalSeconds;
		}

		private static byte[] Report(Command command, uint id, params byte[][] payload)
		{
			byte[] report = new byte[ReportLength];
			report[1] = (byte)command;
			Array.Copy(Be(id), 0, report, 2, 4);
			int length = 0;
			foreach (byte[] part in payload)
			{
				Array.Copy(part, 0, report, 7 + length, part.Length);
				length += part.Length;
			}
			report[6] = (byte)length;
			return report;
		}

		private static byte[] Be(uint value)
		{
			return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
		}

		private static uint GetUnsigned(byte[] r, int offset)
		{
			return (uint)(r[offset] << 24 | r[offset + 1] << 16 | r[offset + 2] << 8 | r[offset + 3]);
		}
	}
}

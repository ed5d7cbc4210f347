using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CALLEMEX.IO.CAN.COM;

namespace CALLEMEX.IO.CAN
{
	/// <summary>
	/// The nodes on one CAN bus, reached through a Lawicel adapter on a serial port. Every frame
	/// has a 29-bit identifier: the low 24 bits are the node's address (0xFFFFFF for all nodes),
	/// and bit 24 is set on frames that a node sends. Data byte 0 is the message's CommandType and
	/// bytes 1 to 7 the payload that the Can*Msg classes write and read. A frame from a node is
	/// the reply to the request pending for that node when it carries the same command, else an
	/// answer to the pending broadcast with that command, else a message of the node's own.
	/// </summary>
	public class CanStream : ICallemexSchedulableIOStream, IWiDAQConfig, IDisposable
	{
		#region Fields

		/// <summary>
		/// Set in the identifier of every frame that a node sends.
		/// </summary>
		public const uint FromNode = 0x1000000;

		private const uint AddressMask = 0xFFFFFF;

		private readonly string m_portName;
		private LawicelAdapter m_adapter;
		private ISettingsManager m_settingsManager;
		private bool m_connected;

		/// <summary>
		/// One thread reads the bus, one drains the outgoing queue and one expires replies that
		/// never came, as long as the stream is connected.
		/// </summary>
		private Thread m_readThread;
		private Thread m_writeThread;
		private Thread m_cleanupThread;
		private readonly Queue<CALLEMEXMsg> m_inQueue = new Queue<CALLEMEXMsg>();
		private readonly List<PendingMsg> m_outQueue = new List<PendingMsg>();

		/// <summary>
		/// At most one request in flight per node, keyed by node address; it is also the lock over
		/// m_pendingBcast.
		/// </summary>
		private readonly Dictionary<uint, PendingMsg> m_pendingUni = new Dictionary<uint, PendingMsg>();

		/// <summary>
		/// The one broadcast gathering answers; another broadcast waits until its time is up.
		/// </summary>
		private PendingMsg m_pendingBcast;

		#endregion

		/// <summary>
		/// portName names the adapter's serial port (COM3, /dev/ttyUSB0, ...).
		/// </summary>
		public CanStream(string portName)
		{
			m_portName = portName;
		}

		#region ICallemexIOStream Members

		/// <summary>
		/// The adapter's port, which is what the plug-in's settings name it by.
		/// </summary>
		public virtual string Name
		{
			get { return m_portName; }
		}

		public virtual bool Connected
		{
			get { return m_connected; }
		}

		/// <summary>
		/// Opens the adapter and the bus; returns 1 when connected and -1 when the adapter could
		/// not be opened.
		/// </summary>
		public virtual int Connect()
		{
			if (m_connected)
			{
				return 1;
			}
			if (m_adapter != null)
			{
				// The line failed earlier; what is left of that session goes first.
				Disconnect();
			}
			LawicelAdapter adapter = new LawicelAdapter(m_portName);
			try
			{
				adapter.Open();
			}
			catch (Exception e)
			{
				if (!(e is IOException || e is UnauthorizedAccessException || e is ArgumentException))
				{
					throw;
				}
				Trace.WriteLine(string.Format("Could not open {0}: {1}", m_portName, e.Message), "CAN");
				return -1;
			}
			m_adapter = adapter;
			startIOProc();
			return 1;
		}

		/// <summary>
		/// Stops the threads, closes the bus and drops every queued and pending message; the
		/// senders of dropped broadcasts are released.
		/// </summary>
		public virtual int Disconnect()
		{
			stopIOProc();
			if (m_adapter != null)
			{
				m_adapter.Close();
				m_adapter = null;
			}
			lock (m_pendingUni)
			{
				m_pendingUni.Clear();
				if (m_pendingBcast != null)
				{
					m_pendingBcast.WaitHandle.Set();
					m_pendingBcast = null;
				}
			}
			lock (m_outQueue)
			{
				foreach (PendingMsg item in m_outQueue)
				{
					if (item.Message is CALLEMEXBroadcastMsg)
					{
						item.WaitHandle.Set();
					}
				}
				m_outQueue.Clear();
			}
			lock (m_inQueue)
			{
				m_inQueue.Clear();
			}
			return 1;
		}

		public virtual bool DeviceRemoved(string devicePath)
		{
			return string.Equals(devicePath, m_portName, StringComparison.OrdinalIgnoreCase);
		}

		public virtual void Initialize(ISettingsManager settingsManager)
		{
			m_settingsManager = settingsManager;
		}

		public virtual CALLEMEXMsg Receive()
		{
			lock (m_inQueue)
			{
				while (m_inQueue.Count == 0)
				{
					Monitor.Wait(m_inQueue);
				}
				return m_inQueue.Dequeue();
			}
		}

		public virtual CALLEMEXMsg Receive(TimeSpan timeout)
		{
			lock (m_inQueue)
			{
				if (m_inQueue.Count > 0 || Monitor.Wait(m_inQueue, timeout))
				{
					return m_inQueue.Dequeue();
				}
				return null;
			}
		}

		public virtual void Send(CALLEMEXUnicastMsg msg)
		{
			queue(new PendingMsg(msg, false));
		}

		public virtual void SendBlocking(CALLEMEXUnicastMsg msg)
		{
			PendingMsg item = new PendingMsg(msg, true);
			queue(item);
			if (!item.WaitAfterQueue(m_outQueue, msg.TimeoutPeriod))
			{
				throw new TimeoutException("The node did not respond in time");
			}
		}

		public virtual void Broadcast(CALLEMEXBroadcastMsg msg)
		{
			PendingMsg item = new PendingMsg(msg, true);
			queue(item);
			item.WaitHandle.WaitOne();
		}

		public virtual Control CreateDiagnosticsControl(bool superUser)
		{
			return new CALLEMEX.IO.CAN.UI.Controls.DiagnosticsControl(this, superUser);
		}

		#endregion

		#region ICallemexSchedulableIOStream Members

		public virtual GetReadingMsg CreateGetReadingMsg(uint nodeID, byte input)
		{
			return new CanGetReadingMsg(nodeID, input, Polarity.Both);
		}

		#endregion

		public void Dispose()
		{
			Disconnect();
			GC.SuppressFinalize(this);
		}

		#region Threads

		private void startIOProc()
		{
			m_readThread = new Thread(ReadProc);
			m_writeThread = new Thread(WriteProc);
			m_cleanupThread = new Thread(CleanupProc);
			m_readThread.IsBackground = m_writeThread.IsBackground = m_cleanupThread.IsBackground = true;
			m_readThread.Name = "CANRead";
			m_writeThread.Name = "CANWrite";
			m_cleanupThread.Name = "CANCleanup";
			// Set before the threads start, since each loop ends as soon as it sees false.
			m_connected = true;
			m_readThread.Start();
			m_writeThread.Start();
			m_cleanupThread.Start();
		}

		private void stopIOProc()
		{
			m_connected = false;
			lock (m_outQueue)
			{
				Monitor.PulseAll(m_outQueue);
			}
			foreach (Thread thread in new Thread[] { m_writeThread, m_readThread, m_cleanupThread })
			{
				if (thread != null && thread != Thread.CurrentThread && !thread.Join(1500))
				{
					thread.Abort();
				}
			}
			m_readThread = m_writeThread = m_cleanupThread = null;
		}

		/// <summary>
		/// Reads frames until the stream is disconnected. When the line fails the stream ends: a
		/// null goes to Receive.
		/// </summary>
		private void ReadProc()
		{
			byte[] data = new byte[8];
			uint id;
			while (m_connected)
			{
				int length;
				try
				{
					length = m_adapter.Read(100, out id, data);
				}
				catch (IOException e)
				{
					Trace.WriteLine(string.Format("{0} failed: {1}", m_portName, e.Message), "CAN");
					m_connected = false;
					enqueue(null);
					break;
				}
				if (length > 0 && (id & FromNode) != 0)
				{
					handleFrame(id & AddressMask, data);
				}
			}
		}

		private void WriteProc()
		{
			while (m_connected)
			{
				writeNext();
			}
		}

		private void CleanupProc()
		{
			while (m_connected)
			{
				cleanTimeouts();
				Thread.Sleep(50);
			}
		}

		#endregion

		#region Queues

		private void queue(PendingMsg item)
		{
			lock (m_outQueue)
			{
				m_outQueue.Add(item);
				Monitor.Pulse(m_outQueue);
			}
		}

		private void enqueue(CALLEMEXMsg msg)
		{
			lock (m_inQueue)
			{
				m_inQueue.Enqueue(msg);
				Monitor.Pulse(m_inQueue);
			}
		}

		/// <summary>
		/// Sends the first queued message that may go: a query at once; a request only when its
		/// node has none pending, so later requests to other nodes may overtake it; a broadcast
		/// only when no other broadcast is gathering answers.
		/// </summary>
		private void writeNext()
		{
			PendingMsg next = null;
			lock (m_outQueue)
			{
				lock (m_pendingUni)
				{
					for (int i = 0; i < m_outQueue.Count && next == null; i++)
					{
						CALLEMEXMsg msg = m_outQueue[i].Message;
						if (msg is CALLEMEXQueryMsg ||
							(msg is CALLEMEXBroadcastMsg ? m_pendingBcast == null : !m_pendingUni.ContainsKey(msg.Recipient)))
						{
							next = m_outQueue[i];
							m_outQueue.RemoveAt(i);
						}
					}
				}
				if (next == null)
				{
					// Woken by a new message or, while something is held back, to look again.
					Monitor.Wait(m_outQueue, 50);
					return;
				}
			}
			// The node's entry is made under the same lock as the send, so a quick reply finds it.
			lock (m_pendingUni)
			{
				try
				{
					sendMessage(next.Message);
				}
				catch (IOException e)
				{
					Debug.WriteLine("CAN: There was an error sending a message: " + e.Message);
					if (next.Message is CALLEMEXBroadcastMsg)
					{
						next.WaitHandle.Set();
					}
					return;
				}
				if (next.Message is CALLEMEXQueryMsg)
				{
					return;
				}
				// The deadline counts from when the message went on the bus.
				next.Message.Timeout = DateTime.UtcNow + next.Message.TimeoutPeriod;
				if (next.Message is CALLEMEXBroadcastMsg)
				{
					m_pendingBcast = next;
				}
				else
				{
					// SetNodeID's Write readdresses it to the new ID, which the node answers from.
					m_pendingUni[next.Message.Recipient] = next;
				}
			}
		}

		/// <summary>
		/// A request past its deadline becomes a CALLEMEXTimeoutMsg for Receive (a blocking sender
		/// has already given up); a broadcast past its deadline releases its sender.
		/// </summary>
		private void cleanTimeouts()
		{
			DateTime now = DateTime.UtcNow;
			lock (m_pendingUni)
			{
				foreach (uint node in new List<uint>(m_pendingUni.Keys))
				{
					PendingMsg pending = m_pendingUni[node];
					if (pending.Message.Timeout < now)
					{
						m_pendingUni.Remove(node);
						if (!pending.Blocking)
						{
							enqueue(new CALLEMEXTimeoutMsg(pending.Message));
						}
					}
				}
				if (m_pendingBcast != null && m_pendingBcast.Message.Timeout < now)
				{
					m_pendingBcast.WaitHandle.Set();
					m_pendingBcast = null;
				}
			}
		}

		#endregion

		#region Frames

		private unsafe void sendMessage(CALLEMEXMsg msg)
		{
			byte[] data = new byte[8];
			uint recipient = msg.Recipient;
			data[0] = (byte)msg.GetCommandCode();
			uint length;
			fixed (byte* pData = data)
			{
				length = msg.Write(pData + 1);
			}
			m_adapter.Write(recipient & AddressMask, data, (int)length + 1);
		}

		private unsafe void handleFrame(uint sender, byte[] data)
		{
			CALLEMEXMsg msg = null;
			fixed (byte* pData = data)
			{
				lock (m_pendingUni)
				{
					PendingMsg pending;
					if (m_pendingUni.TryGetValue(sender, out pending) && (byte)pending.Message.GetCommandCode() == data[0])
					{
						m_pendingUni.Remove(sender);
						pending.Message.Read(pData + 1);
						pending.Message.Received = DateTime.UtcNow;
						if (pending.Blocking)
						{
							pending.WaitHandle.Set();
							return;
						}
						msg = pending.Message;
					}
					else if (m_pendingBcast != null && (byte)m_pendingBcast.Message.GetCommandCode() == data[0])
					{
						((CALLEMEXBroadcastMsg)m_pendingBcast.Message).Read(sender, pData + 1);
						return;
					}
				}
				if (msg == null)
				{
					msg = createMessage((CommandType)data[0], sender);
					if (msg == null)
					{
						Debug.WriteLine(string.Format("CAN: node {0} sent unknown command {1}", sender, data[0]));
						return;
					}
					msg.Read(pData + 1);
					msg.Received = DateTime.UtcNow;
				}
			}
			enqueue(msg);
		}

		/// <summary>
		/// The messages that a node sends on its own.
		/// </summary>
		private static CALLEMEXMsg createMessage(CommandType command, uint sender)
		{
			switch (command)
			{
				case CommandType.AutonomousReading:
					return new CanAutonomousReadingMsg(sender);
				case CommandType.LogHeader:
					return new CanLogHeaderMsg(sender);
				case CommandType.LogReadingo:
					return new CanLogReadingoMsg(sender);
				case CommandType.GetVersion:
					return new CanGetVersionMsg(sender);
			}
			return null;
		}

		#endregion
	}
}

/*
 * Drives a USB-attached network device. Callers add messages to an outgoing list, and a write
 * thread sends them. Each sent unicast or broadcast is recorded as pending until it is answered or
 * its deadline passes. A cleanup thread turns expired unicasts into timeout notices in the
 * incoming queue that Receive drains, while query messages at the head of the list go out without
 * being tracked. The outgoing list, the pending table and the incoming queue each have their own
 * monitor: writeUSB takes the pending table while holding the outgoing list, and cleanTimeouts
 * takes the incoming queue while holding the pending table, so keep that order to avoid deadlock.
 * Most configuration calls build a request message, wait on it through SendBlocking and then read
 * the result back from the same message object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CALLEMEX.IO;
using System.Threading;
using System.Runtime.InteropServices;
using CALLEMEX.IO.BiN.UI.Controls;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;
namespace CALLEMEX.IO.BiN {
public partial class BiN : ICallemexIOStream, IWiDAQConfig, INetworkProvider, IDisposable
{
	
	/// <summary>
	/// Each of the three I/O threads loops until m_stopIO is set; startIOProc creates them and
	/// stopIOProc tears them down.
	/// </summary>
	private Thread m_readThread;
	private Thread m_writeThread;

	private Thread m_cleanupThread;

	
	/// <summary>
	/// Messages handed to Receive callers, including CALLEMEXTimeoutMsg notices added by
	/// cleanTimeouts; Receive also waits on this object's monitor.
	/// </summary>
	private Queue<CALLEMEXMsg> m_inQueue;

	/// <summary>
	/// This is a List rather than a Queue because writeUSB may take a message from the middle when
	/// earlier ones are held back. Its monitor is pulsed on every add so that the write thread
	/// wakes.
	/// </summary>
	private List<PendingMsg> m_outQueue;

	/// <summary>
	/// Sent unicast messages awaiting an answer, keyed by recipient, so at most one is outstanding
	/// per recipient. This object's monitor also guards m_pendingBcast.
	/// </summary>
	private Dictionary<uint, PendingMsg> m_pendingUni;

	/// <summary>
	/// The single broadcast in flight, or null; writeUSB sends no further broadcast while this is
	/// set.
	/// </summary>
	private PendingMsg m_pendingBcast;

	private ISettingsManager m_settingsManager;

	private string m_cachedName;

	/// <summary>
	/// Device handle; (void*)-1 means closed, which is what closeIO checks for and restores.
	/// </summary>
	private unsafe void* m_handle;

	/// <summary>
	/// Both event handles are created in the constructor and closed only in ReleaseResources.
	/// </summary>
	private unsafe void* m_handleReadEvent;

	private unsafe void* m_handleWriteEvent;

	private bool m_connected;

	/// <summary>
	/// Ends all three thread loops when set. It is true from construction until startIOProc clears
	/// it.
	/// </summary>
	private bool m_stopIO;

	internal string devicePath;

	internal string interfacePath;

	private ProvideNwkCmd m_networkProvider;

	
	private void ReadProc()
	{
		if (!m_stopIO)
		{
			do
			{
				readUSB();
			}
			while (!m_stopIO);
		}
	}

	
	private void WriteProc()
	{
		if (!m_stopIO)
		{
			do
			{
				writeUSB();
			}
			while (!m_stopIO);
		}
	}

	
	private void CleanupProc()
	{
		if (!m_stopIO)
		{
			do
			{
				cleanTimeouts();
				// Expiry is checked about every 50 ms, so a message may stay pending up to that
				// long past its Timeout.
				Thread.Sleep(50);
			}
			while (!m_stopIO);
		}
	}

	
	private void startIOProc()
	{
		// Cleared before the threads start; otherwise their loops would exit at once.
		m_stopIO = false;
		ThreadStart readStart = ReadProc;
		ThreadStart writeStart = WriteProc;
		ThreadStart cleanupStart = CleanupProc;
		m_readThread = new Thread(readStart);
		m_writeThread = new Thread(writeStart);
		m_cleanupThread = new Thread(cleanupStart);
		// Background threads do not keep the process alive if stopIOProc is never reached.
		m_readThread.IsBackground = true;
		m_writeThread.IsBackground = true;
		m_cleanupThread.IsBackground = true;
		m_readThread.Name = "BiNRead";
		m_writeThread.Name = "BiNWrite";
		m_cleanupThread.Name = "BiNCleanup";
		m_readThread.Start();
		m_writeThread.Start();
		m_cleanupThread.Start();
	}

	
	private void stopIOProc()
	{
		m_stopIO = true;
		if (m_writeThread != null)
		{
			// Wakes the write thread if it is blocked in Monitor.Wait on an empty outgoing list,
			// so that it sees m_stopIO and returns.
			Monitor.Enter(m_outQueue);
			Monitor.Pulse(m_outQueue);
			Monitor.Exit(m_outQueue);
			// Each thread gets 1.5 s to finish its current pass before it is aborted.
			if (!m_writeThread.Join(1500))
			{
				m_writeThread.Abort();
				m_writeThread.Join();
			}
			m_writeThread = null;
		}
		if (m_readThread != null)
		{
			if (!m_readThread.Join(1500))
			{
				m_readThread.Abort();
				m_readThread.Join();
			}
			m_readThread = null;
		}
		if (m_cleanupThread != null)
		{
			if (!m_cleanupThread.Join(1500))
			{
				m_cleanupThread.Abort();
				m_cleanupThread.Join();
			}
			m_cleanupThread = null;
		}
	}

	
	private unsafe void closeIO()
	{
		stopIOProc();
		void* handle = m_handle;
		if (handle != (void*)-1)
		{
			Module1.CloseHandle(handle);
			m_handle = (void*)-1;
		}
		// Pending unicasts are dropped without notice. Queued and pending broadcasts have their
		// wait handles set, so any thread blocked in Broadcast returns.
		m_pendingUni?.Clear();
		if (m_outQueue != null)
		{
			Monitor.Enter(m_outQueue);
			foreach (PendingMsg queued in m_outQueue)
			{
				if (queued.Message is CALLEMEXBroadcastMsg)
				{
					queued.WaitHandle.Set();
				}
			}
			m_outQueue.Clear();
			Monitor.Exit(m_outQueue);
		}
		if (m_inQueue != null)
		{
			Monitor.Enter(m_inQueue);
			m_inQueue.Clear();
			Monitor.Exit(m_inQueue);
		}
		PendingMsg pendingBcast = m_pendingBcast;
		if (pendingBcast != null)
		{
			pendingBcast.WaitHandle.Set();
			IDisposable disposable = pendingBcast as IDisposable;
			disposable?.Dispose();
			m_pendingBcast = null;
		}
	}

	
	[return: MarshalAs(UnmanagedType.U1)]
	private bool writeUSB()
	{
		PendingMsg pendingMsg = null;
		bool sent = false;
		CALLEMEXBroadcastMsg broadcastMsg = null;
		Monitor.Enter(m_outQueue);
		// Sleeps until Send, SendBlocking, Broadcast or stopIOProc pulses the list.
		if (!m_stopIO && m_outQueue.Count == 0)
		{
			Monitor.Wait(m_outQueue);
		}
		if (m_stopIO)
		{
			Monitor.Exit(m_outQueue);
			return false;
		}
		// A query at the head is sent at once and is never registered as pending.
		CALLEMEXQueryMsg queryMsg = m_outQueue[0].Message as CALLEMEXQueryMsg;
		bool isNotQuery = queryMsg == null;
		if (isNotQuery)
		{
			Monitor.Enter(m_pendingUni);
			int index = 0;
			// Takes the first message that is not blocked. A unicast is blocked while its
			// recipient has an entry in m_pendingUni, and a broadcast is blocked while
			// m_pendingBcast is set. For example, with [A to 5, B to 5, C to 7] and recipient 5
			// pending, A and B are skipped and C is sent, so order is still kept per recipient.
			if (0 < m_outQueue.Count)
			{
				while (true)
				{
					PendingMsg candidate = m_outQueue[index];
					broadcastMsg = candidate.Message as CALLEMEXBroadcastMsg;
					bool isUnicast = broadcastMsg == null;
					bool ready;
					if (isUnicast)
					{
						ready = !m_pendingUni.ContainsKey(candidate.Message.Recipient);
					}
					else
					{
						ready = m_pendingBcast == null;
					}
					if (!ready)
					{
						index++;
						// If every queued message is blocked, nothing is sent on this pass.
						if (index >= m_outQueue.Count)
						{
							break;
						}
						continue;
					}
					pendingMsg = candidate;
					m_outQueue.RemoveAt(index);
					break;
				}
			}
			Monitor.Exit(m_pendingUni);
			// Every queued message is held back: wait a little for a reply, a timeout or a new
			// message rather than going around again at once.
			if (pendingMsg == null)
			{
				Monitor.Wait(m_outQueue, 10);
			}
		}
		else
		{
			pendingMsg = m_outQueue[0];
			m_outQueue.RemoveAt(0);
		}
		Monitor.Exit(m_outQueue);
		if (pendingMsg != null)
		{
			// The pending table stays locked across the send and the registration, so
			// cleanTimeouts never sees a message that is sent but not yet registered.
			Monitor.Enter(m_pendingUni);
			sent = sendMessage(pendingMsg.Message);
			if (isNotQuery)
			{
				if (sent)
				{
					// The deadline counts from the moment of sending: a 2 s TimeoutPeriod sent at
					// time T expires at T + 2 s.
					TimeSpan timeoutPeriod = pendingMsg.Message.TimeoutPeriod;
					DateTime timeout = DateTime.UtcNow + timeoutPeriod;
					pendingMsg.Message.Timeout = timeout;
					bool isBroadcast = broadcastMsg != null;
					if (isBroadcast)
					{
						m_pendingBcast = pendingMsg;
					}
					else
					{
						m_pendingUni.Add(pendingMsg.Message.Recipient, pendingMsg);
					}
				}
			}
			bool failed = !sent;
			if (failed)
			{
				Debug.WriteLineIf(true, "A2: There was an error sending a message");
				// A failed broadcast releases its Broadcast caller now; a failed unicast is simply
				// not registered as pending.
				if (broadcastMsg != null)
				{
					pendingMsg.WaitHandle.Set();
				}
			}
			Monitor.Exit(m_pendingUni);
		}
		return sent;
	}

	
	private void cleanTimeouts()
	{
		Monitor.Enter(m_pendingUni);
		// Keys are copied first because entries are removed during the walk, which direct
		// enumeration of the dictionary would not allow.
		uint[] keys = new uint[m_pendingUni.Count];
		m_pendingUni.Keys.CopyTo(keys, 0);
		int index = keys.Length - 1;
		if (index >= 0)
		{
			do
			{
				PendingMsg pendingMsg = m_pendingUni[keys[index]];
				DateTime utcNow = DateTime.UtcNow;
				bool expired = pendingMsg.Message.Timeout < utcNow;
				if (expired)
				{
					// An expired unicast becomes a CALLEMEXTimeoutMsg for Receive, and its
					// recipient is free for the next queued message.
					m_pendingUni.Remove(keys[index]);
					Monitor.Enter(m_inQueue);
					m_inQueue.Enqueue(new CALLEMEXTimeoutMsg(pendingMsg.Message));
					Monitor.Pulse(m_inQueue);
					Monitor.Exit(m_inQueue);
				}
				index--;
			}
			while (index >= 0);
		}
		// An expired broadcast only releases its waiter; no timeout message is queued for it.
		bool hasBroadcast = m_pendingBcast != null;
		if (hasBroadcast)
		{
			DateTime utcNow = DateTime.UtcNow;
			bool broadcastExpired = m_pendingBcast.Message.Timeout < utcNow;
			if (broadcastExpired)
			{
				m_pendingBcast.WaitHandle.Set();
				m_pendingBcast = null;
			}
		}
		Monitor.Exit(m_pendingUni);
	}

	
	/// <summary>
	/// Only records the device paths and creates the events; the device is not opened here, and no
	/// I/O loop runs yet.
	/// </summary>
	public unsafe BiN(DevInterface devInt)
	{
		m_connected = false;
		m_stopIO = true;
		m_inQueue = new Queue<CALLEMEXMsg>();
		m_outQueue = new List<PendingMsg>();
		m_pendingUni = new Dictionary<uint, PendingMsg>();
		m_pendingBcast = null;
		devicePath = devInt.DevicePath;
		interfacePath = devInt.InterfacePath;
		// Manual-reset events created already signalled; construction fails if either one cannot
		// be created.
		void* eventHandle = (m_handleReadEvent = Module1.CreateEventW(null, 1, 1, null));
		if (eventHandle == null)
		{
			throw new ApplicationException("A2() - Could not create event object");
		}
		eventHandle = (m_handleWriteEvent = Module1.CreateEventW(null, 1, 1, null));
		if (eventHandle == null)
		{
			throw new ApplicationException("A2() - Could not create event object");
		}
		m_cachedName = null;
	}

	
	private void ReleaseOnFinalize()
	{
		ReleaseResources();
	}

	
	private unsafe void ReleaseResources()
	{
		// Disconnect stops the threads and closes the device before the two event handles are
		// closed.
		Disconnect();
		Module1.CloseHandle(m_handleReadEvent);
		Module1.CloseHandle(m_handleWriteEvent);
	}

	
	public virtual ProvideNwkCmd NetworkProvider
	{
		
		get
		{
			return m_networkProvider;
		}
		
		set
		{
			m_networkProvider = value;
		}
	}

	
	public virtual void SetAutonomousTimer(uint phyID, uint timerMs)
	{
		UsbSetAutonomousTimerMsg sendMsg = new UsbSetAutonomousTimerMsg(phyID, timerMs);
		SendBlocking(sendMsg);
	}

	
	public virtual void SetAutonomousTimer(TimeSpan timer)
	{
		// The recipient for the RTC message is taken from the ID reply, so this makes two blocking
		// round trips; the current UTC time is sent along with the timer.
		UsbGetWiMoteIDMsg usbGetWiMoteIDMsg = new UsbGetWiMoteIDMsg();
		SendBlocking(usbGetWiMoteIDMsg);
		DateTime utcNow = DateTime.UtcNow;
		UsbSetRTCMsg sendMsg = new UsbSetRTCMsg(usbGetWiMoteIDMsg.Recipient, timer, utcNow);
		SendBlocking(sendMsg);
	}

	
	public virtual uint GetAutonomousTimer(uint phyID)
	{
		UsbGetAutonomousTimerMsg usbGetAutonomousTimerMsg = new UsbGetAutonomousTimerMsg(phyID);
		SendBlocking(usbGetAutonomousTimerMsg);
		return usbGetAutonomousTimerMsg.Timer;
	}

	
	public virtual TimeSpan GetAutonomousTimer()
	{
		UsbGetWiMoteIDMsg usbGetWiMoteIDMsg = new UsbGetWiMoteIDMsg();
		SendBlocking(usbGetWiMoteIDMsg);
		UsbGetRTCMsg usbGetRTCMsg = new UsbGetRTCMsg(usbGetWiMoteIDMsg.Recipient);
		SendBlocking(usbGetRTCMsg);
		return usbGetRTCMsg.Timer;
	}

	
	public virtual CALLEMEXMsg Receive(TimeSpan timeout)
	{
		CALLEMEXMsg result = null;
		Monitor.Enter(m_inQueue);
		// Returns null if nothing arrives within timeout; Monitor.Wait returns false only when the
		// wait timed out.
		if (m_inQueue.Count > 0 || Monitor.Wait(m_inQueue, timeout))
		{
			result = m_inQueue.Dequeue();
		}
		Monitor.Exit(m_inQueue);
		return result;
	}

	
	public virtual CALLEMEXMsg Receive()
	{
		// Blocks with no time limit until a message is queued.
		Monitor.Enter(m_inQueue);
		if (m_inQueue.Count == 0)
		{
			Monitor.Wait(m_inQueue);
		}
		CALLEMEXMsg result = m_inQueue.Dequeue();
		Monitor.Exit(m_inQueue);
		return result;
	}

	
	public virtual int Connect()
	{
		// Returns 1 once the device is open and the connect message is sent. Returns -1 if openIO
		// fails, leaving Connected false.
		bool opened = openIO();
		int result;
		if (opened)
		{
			sendConnect(true);
			m_connected = true;
			result = 1;
		}
		else
		{
			result = -1;
		}
		return result;
	}

	
	public virtual int Disconnect()
	{
		// Always returns 1; closeIO clears the handle, the queues and the pending entries.
		sendConnect(false);
		closeIO();
		m_connected = false;
		return 1;
	}

	
	public virtual void Send(CALLEMEXUnicastMsg msg)
	{
		// Queued without waiting for a reply; if the message times out, the timeout surfaces
		// through Receive as a CALLEMEXTimeoutMsg.
		PendingMsg item = new PendingMsg(msg, false);
		Monitor.Enter(m_outQueue);
		m_outQueue.Add(item);
		Monitor.Pulse(m_outQueue);
		Monitor.Exit(m_outQueue);
	}

	
	public virtual void SendBlocking(CALLEMEXUnicastMsg msg)
	{
		// Throws TimeoutException when no answer arrives; the callers in this class then read
		// their results from msg itself.
		PendingMsg pendingMsg = new PendingMsg(msg, true);
		Monitor.Enter(m_outQueue);
		m_outQueue.Add(pendingMsg);
		Monitor.Pulse(m_outQueue);
		Monitor.Exit(m_outQueue);
		TimeSpan timeoutPeriod = msg.TimeoutPeriod;
		// Waits up to the message's own TimeoutPeriod after it has left the queue.
		if (!pendingMsg.WaitAfterQueue(m_outQueue, timeoutPeriod))
		{
			throw new TimeoutException("The node did not respond in time");
		}
	}

	
	public virtual void Broadcast(CALLEMEXBroadcastMsg msg)
	{
		PendingMsg pendingMsg = new PendingMsg(msg, true);
		Monitor.Enter(m_outQueue);
		m_outQueue.Add(pendingMsg);
		Monitor.Pulse(m_outQueue);
		Monitor.Exit(m_outQueue);
		// Waits with no limit. The handle is set on a send failure, on broadcast timeout in
		// cleanTimeouts, or by closeIO.
		pendingMsg.WaitHandle.WaitOne();
	}

	
	[return: MarshalAs(UnmanagedType.U1)]
	public virtual bool DeviceRemoved(string deviceString)
	{
		// Case-sensitive ordinal match against the stored device path; throws if deviceString is
		// null.
		return deviceString.Equals(devicePath);
	}

	
	public virtual bool Connected
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return m_connected;
		}
	}

	
	public virtual string Name
	{
		get
		{
			// The ID lookup runs only while the cache is null or empty. Afterwards the ID, or
			// interfacePath if the lookup failed, is cached either way.
			string text = m_cachedName;
			bool notCached = string.IsNullOrEmpty(text);
			if (notCached)
			{
				bool connected = Connected;
				text = interfacePath;
				// Opens and closes the device around the lookup only when it is not already
				// connected.
				bool mustOpen = !connected;
				if (mustOpen)
				{
					openIO();
				}
				UsbGetWiMoteIDMsg usbGetWiMoteIDMsg = new UsbGetWiMoteIDMsg();
				try
				{
					SendBlocking(usbGetWiMoteIDMsg);
					uint recipient = usbGetWiMoteIDMsg.Recipient;
					text = recipient.ToString();
				}
				catch (Exception)
				{
					Trace.WriteLine("Error getting A2 ID", "A2");
				}
				bool mustClose = !connected;
				if (mustClose)
				{
					closeIO();
				}
				m_cachedName = text;
			}
			return text;
		}
	}

	
	public virtual Control CreateDiagnosticsControl([MarshalAs(UnmanagedType.U1)] bool superUser)
	{
		return new DiagnosticsControl(this, superUser);
	}

	
	public virtual void Initialize(ISettingsManager settingsManager)
	{
		m_settingsManager = settingsManager;
	}

	
	public virtual void GetID(uint phyID)
	{
	}

	
	public virtual void SetID(uint oldPhyID, uint newPhyID)
	{
		UsbSetNodeIDMsg sendMsg = new UsbSetNodeIDMsg(oldPhyID, newPhyID);
		SendBlocking(sendMsg);
	}

	
	public virtual void Reset(uint phyID)
	{
		UsbResetMsg sendMsg = new UsbResetMsg(phyID);
		SendBlocking(sendMsg);
	}

	
	public virtual void SetChannel(uint phyID, byte channel)
	{
		UsbSetChannelMsg sendMsg = new UsbSetChannelMsg(phyID, channel);
		SendBlocking(sendMsg);
	}

	
	public virtual byte GetChannel(uint phyID)
	{
		UsbGetChannelMsg usbGetChannelMsg = new UsbGetChannelMsg(phyID);
		SendBlocking(usbGetChannelMsg);
		return usbGetChannelMsg.Channel;
	}

	
	public virtual void SetPAN(uint phyID, ushort pan)
	{
		UsbSetPANMsg sendMsg = new UsbSetPANMsg(phyID, pan);
		SendBlocking(sendMsg);
	}

	
	public virtual ushort GetPAN(uint phyID)
	{
		UsbGetPANMsg usbGetPANMsg = new UsbGetPANMsg(phyID);
		SendBlocking(usbGetPANMsg);
		return usbGetPANMsg.PAN;
	}

	
	public virtual byte ReadMemory(uint phyID, MemoryType type, uint address)
	{
		UsbReadMemoryMsg usbReadMemoryMsg = new UsbReadMemoryMsg(phyID, type, address);
		SendBlocking(usbReadMemoryMsg);
		return usbReadMemoryMsg.Value;
	}

	
	public virtual void WriteMemory(uint phyID, MemoryType type, uint address, byte value)
	{
		UsbWriteMemoryMsg sendMsg = new UsbWriteMemoryMsg(phyID, type, address, value);
		SendBlocking(sendMsg);
	}

	
	public virtual uint GetNoise(uint phyID, byte input)
	{
		UsbGetNoiseMsg usbGetNoiseMsg = new UsbGetNoiseMsg(phyID, input);
		SendBlocking(usbGetNoiseMsg);
		return usbGetNoiseMsg.Value;
	}

	
	public virtual uint GetReading(uint phyID, byte input, Polarity polarity)
	{
		UsbGetReadingoMsg usbGetReadingoMsg = new UsbGetReadingoMsg(phyID, input, polarity);
		SendBlocking(usbGetReadingoMsg);
		return usbGetReadingoMsg.Value;
	}

	
	public virtual void AckKey(uint phyID, byte ack_num)
	{
		// Timeouts are swallowed here and in TxFlash and EraseFlash, so these calls return
		// normally whether or not the node answered.
		UsbAckKeyMsg sendMsg = new UsbAckKeyMsg(phyID, 0);
		try
		{
			SendBlocking(sendMsg);
		}
		catch (TimeoutException)
		{
		}
	}

	
	public virtual void TxFlash(uint phyID, ushort remote_node_id)
	{
		UsbTxFlashMsg sendMsg = new UsbTxFlashMsg(phyID, remote_node_id);
		try
		{
			SendBlocking(sendMsg);
		}
		catch (TimeoutException)
		{
		}
	}

	
	public virtual void EraseFlash(uint phyID, ushort remote_node_id)
	{
		UsbEraseFlashMsg sendMsg = new UsbEraseFlashMsg(phyID, remote_node_id);
		try
		{
			SendBlocking(sendMsg);
		}
		catch (TimeoutException)
		{
		}
	}

	
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both paths release the same resources.
		if (disposing)
		{
			ReleaseResources();
			return;
		}
		ReleaseResources();
	}

	
	public void Dispose()
	{
		Dispose(true);
		// Finalization is skipped because the resources have already been released here.
		GC.SuppressFinalize(this);
	}
}
}

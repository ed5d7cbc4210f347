/*
 * Drives one device through three background threads that share queues, each guarded by a Monitor
 * lock on the collection itself. Send, SendBlocking and Broadcast only append to m_outQueue and
 * pulse it. The write thread picks the next sendable message, sends it, and records it in
 * m_pendingUni or m_pendingBcast with a deadline. The read thread calls readUSB in a loop, and
 * Receive drains m_inQueue, where the cleanup thread also turns expired unicasts into
 * CALLEMEXTimeoutMsg entries. The threads run while m_connected is true, from startIOProc until
 * stopIOProc, and helpers such as GetChannel rely on SendBlocking and its TimeoutException.
 */
namespace CALLEMEX.IO.WiKey
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    public partial class WiKey : ICallemexIOStream, IWiDAQConfig, INetworkProvider, IDisposable
    {
        private Thread m_readThread;
        private Thread m_writeThread;
        private Thread m_cleanupThread;
        private Queue<CALLEMEXMsg> m_inQueue;
        private List<PendingMsg> m_outQueue;
        /// <summary>
        /// Holds at most one awaited reply per recipient id. writeUSB holds back further unicasts
        /// to an id while that id is in here.
        /// </summary>
        private Dictionary<uint, PendingMsg> m_pendingUni;
        /// <summary>
        /// The single broadcast waiting out its Timeout. While it is set, no other broadcast is
        /// sent.
        /// </summary>
        private PendingMsg m_pendingBcast;
        private ProvideNwkCmd networkProviderField;
        private ISettingsManager m_settingsManager;
        private string m_cachedName;
        /// <summary>
        /// (void*)-1 marks that no handle is open; closeIO closes the handle and resets it to this.
        /// </summary>
        private unsafe void* m_handle;
        private unsafe void* m_handleReadEvent;
        private unsafe void* m_handleWriteEvent;
        /// <summary>
        /// Loop flag for all three threads; stopIOProc ends them by clearing it.
        /// </summary>
        private bool m_connected;
        internal string devicePath;
        internal string interfacePath;

        private EventHandler m_disconnected;
        public event EventHandler Disconnected
        {
            // Synchronized add and remove lock this instance, so concurrent subscriptions don't
            // lose a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_disconnected = (EventHandler) Delegate.Combine(this.m_disconnected, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_disconnected = (EventHandler) Delegate.Remove(this.m_disconnected, value);
            }
        }

        private void CleanupProc()
        {
            // The check runs about every 50 ms, so a deadline may be noticed up to that late.
            if (this.m_connected)
            {
                do
                {
                    this.cleanTimeouts();
                    Thread.Sleep(50);
                }
                while (this.m_connected);
            }
        }

        private unsafe void closeIO()
        {
            // The threads are stopped first, so none of them uses the handle or the queues while
            // these are closed and cleared.
            this.stopIOProc();
            if (this.m_handle != (void*) -1)
            {
                Module1.CloseHandle(this.m_handle);
                this.m_handle = (void*) -1;
            }
            if (this.m_pendingUni != null)
            {
                this.m_pendingUni.Clear();
            }
            if (this.m_outQueue != null)
            {
                // Only broadcast entries still in the queue get their wait handle set, which wakes
                // callers blocked in Broadcast. Queued unicasts are just dropped.
                Monitor.Enter(this.m_outQueue);
                foreach (PendingMsg queued in this.m_outQueue)
                {
                    if (queued.Message is CALLEMEXBroadcastMsg)
                    {
                        queued.WaitHandle.Set();
                    }
                }
                this.m_outQueue.Clear();
                Monitor.Exit(this.m_outQueue);
            }
            if (this.m_inQueue != null)
            {
                Monitor.Enter(this.m_inQueue);
                this.m_inQueue.Clear();
                Monitor.Exit(this.m_inQueue);
            }
            if (this.m_pendingBcast != null)
            {
                // PendingMsg is disposed only if it implements IDisposable. The broadcast slot is
                // then dropped once its wait handle has been set.
                this.m_pendingBcast.WaitHandle.Set();
                IDisposable disposable = this.m_pendingBcast as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                this.m_pendingBcast = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            // Both paths end in ReleaseHandles, which runs Disconnect again even after an earlier
            // call, as in Plugin.Cleanup. closeIO then finds the handle already at -1 and the
            // thread fields null, and skips that work.
            if (disposing)
            {
                this.ReleaseResources();
            }
            else
            {
                this.ReleaseHandles();
            }
        }

        private void ReleaseResources()
        {
            this.ReleaseHandles();
        }

        private unsafe void ReleaseHandles()
        {
            this.Disconnect();
            Module1.CloseHandle(this.m_handleReadEvent);
            Module1.CloseHandle(this.m_handleWriteEvent);
        }

        public virtual int Connect()
        {
            int result;
            // Returns 1 after a successful openIO and the connect notice. Returns -1 when openIO
            // fails, and then nothing is sent.
            bool opened = this.openIO();
            if (opened)
            {
                this.sendConnect(true);
                result = 1;
            }
            else
            {
                result = -1;
            }
            return result;
        }

        public virtual void Broadcast(CALLEMEXBroadcastMsg msg)
        {
            PendingMsg item = new PendingMsg(msg, true);
            Monitor.Enter(this.m_outQueue);
            this.m_outQueue.Add(item);
            Monitor.Pulse(this.m_outQueue);
            Monitor.Exit(this.m_outQueue);
            // Blocks with no timeout until the handle is set, normally by cleanTimeouts when the
            // broadcast's Timeout passes. Replies gather on the message meanwhile.
            item.WaitHandle.WaitOne();
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public virtual bool DeviceRemoved(string deviceString)
        {
            return deviceString.Equals(this.devicePath);
        }

        public virtual int Disconnect()
        {
            EventHandler disconnected;
            // The disconnect notice goes out before closeIO stops the threads and closes the
            // handle. Handlers then run on the calling thread after the queues are cleared, and
            // the result is always 1.
            this.sendConnect(false);
            this.closeIO();
            EventArgs e = EventArgs.Empty;
            disconnected = this.m_disconnected;
            if (disconnected != null)
            {
                disconnected(this, e);
            }
            return 1;
        }

        public virtual void Initialize(ISettingsManager settingsManager)
        {
            this.m_settingsManager = settingsManager;
        }

        public virtual CALLEMEXMsg Receive()
        {
            CALLEMEXMsg msg;
            Monitor.Enter(this.m_inQueue);
            // Waits with no timeout until another thread pulses m_inQueue, as cleanTimeouts does
            // when it enqueues a timeout message.
            if (this.m_inQueue.Count == 0)
            {
                Monitor.Wait(this.m_inQueue);
            }
            msg = this.m_inQueue.Dequeue();
            Monitor.Exit(this.m_inQueue);
            return msg;
        }

        public virtual CALLEMEXMsg Receive(TimeSpan timeout)
        {
            CALLEMEXMsg msg = null;
            Monitor.Enter(this.m_inQueue);
            // Returns null if nothing arrives within timeout. A message already queued is taken
            // without waiting.
            if ((this.m_inQueue.Count > 0) || Monitor.Wait(this.m_inQueue, timeout))
            {
                msg = this.m_inQueue.Dequeue();
            }
            Monitor.Exit(this.m_inQueue);
            return msg;
        }

        private void ReadProc()
        {
            if (this.m_connected)
            {
                do
                {
                    this.readUSB();
                }
                while (this.m_connected);
            }
        }

        /// <summary>
        /// Fire and forget. The reply or a CALLEMEXTimeoutMsg later shows up through Receive.
        /// </summary>
        public virtual void Send(CALLEMEXUnicastMsg msg)
        {
            PendingMsg item = new PendingMsg(msg, false);
            Monitor.Enter(this.m_outQueue);
            this.m_outQueue.Add(item);
            Monitor.Pulse(this.m_outQueue);
            Monitor.Exit(this.m_outQueue);
        }

        /// <summary>
        /// Waits up to msg.TimeoutPeriod, after the message has left the queue, for the reply and
        /// throws TimeoutException if none comes. Reply fields are read from msg after this returns.
        /// </summary>
        public virtual void SendBlocking(CALLEMEXUnicastMsg msg)
        {
            PendingMsg item = new PendingMsg(msg, true);
            Monitor.Enter(this.m_outQueue);
            this.m_outQueue.Add(item);
            Monitor.Pulse(this.m_outQueue);
            Monitor.Exit(this.m_outQueue);
            if (!item.WaitAfterQueue(this.m_outQueue, msg.TimeoutPeriod))
            {
                throw new TimeoutException("The node did not respond in time");
            }
        }

        private void startIOProc()
        {
            // m_connected is set before Start because each thread's loop checks it first and would
            // end at once if it were false. All three are background threads, so they don't keep
            // the process alive.
            this.m_readThread = new Thread(this.ReadProc);
            this.m_writeThread = new Thread(this.WriteProc);
            this.m_cleanupThread = new Thread(this.CleanupProc);
            this.m_readThread.IsBackground = true;
            this.m_writeThread.IsBackground = true;
            this.m_cleanupThread.IsBackground = true;
            this.m_readThread.Name = "WiKeyRead";
            this.m_writeThread.Name = "WiKeyWrite";
            this.m_cleanupThread.Name = "WiKeyCleanup";
            this.m_connected = true;
            this.m_readThread.Start();
            this.m_writeThread.Start();
            this.m_cleanupThread.Start();
        }

        private void stopIOProc()
        {
            // Clearing the flag and then pulsing m_outQueue wakes writeUSB from its untimed Wait,
            // so it sees the flag and returns. Each thread gets 1500 ms (0x5dc) to end before it
            // is aborted.
            this.m_connected = false;
            if (this.m_writeThread != null)
            {
                Monitor.Enter(this.m_outQueue);
                Monitor.Pulse(this.m_outQueue);
                Monitor.Exit(this.m_outQueue);
                if (!this.m_writeThread.Join(0x5dc))
                {
                    this.m_writeThread.Abort();
                    this.m_writeThread.Join();
                }
                this.m_writeThread = null;
            }
            if (this.m_readThread != null)
            {
                if (!this.m_readThread.Join(0x5dc))
                {
                    this.m_readThread.Abort();
                    this.m_readThread.Join();
                }
                this.m_readThread = null;
            }
            if (this.m_cleanupThread != null)
            {
                if (!this.m_cleanupThread.Join(0x5dc))
                {
                    this.m_cleanupThread.Abort();
                    this.m_cleanupThread.Join();
                }
                this.m_cleanupThread = null;
            }
        }

        private void WriteProc()
        {
            if (this.m_connected)
            {
                do
                {
                    this.writeUSB();
                }
                while (this.m_connected);
            }
        }

        private void cleanTimeouts()
        {
            Monitor.Enter(this.m_pendingUni);
            // The keys are copied first because entries are removed inside the loop, which
            // enumerating the live Keys collection would not allow. The lock order is
            // m_pendingUni, then m_inQueue.
            uint[] array = new uint[this.m_pendingUni.Count];
            this.m_pendingUni.Keys.CopyTo(array, 0);
            for (int i = array.Length - 1; i >= 0; i--)
            {
                PendingMsg msg = this.m_pendingUni[array[i]];
                DateTime utcNow = DateTime.UtcNow;
                // Each expired unicast is turned into a CALLEMEXTimeoutMsg on the inbound queue,
                // so Receive callers see the failure.
                if (msg.Message.Timeout < utcNow)
                {
                    this.m_pendingUni.Remove(array[i]);
                    Monitor.Enter(this.m_inQueue);
                    this.m_inQueue.Enqueue(new CALLEMEXTimeoutMsg(msg.Message));
                    Monitor.Pulse(this.m_inQueue);
                    Monitor.Exit(this.m_inQueue);
                }
            }
            // A broadcast sent at time t with a 5 s period is released on the first pass after t +
            // 5 s. Clearing the slot lets writeUSB send the next broadcast.
            if (this.m_pendingBcast != null)
            {
                DateTime now = DateTime.UtcNow;
                if (this.m_pendingBcast.Message.Timeout < now)
                {
                    this.m_pendingBcast.WaitHandle.Set();
                    this.m_pendingBcast = null;
                }
            }
            Monitor.Exit(this.m_pendingUni);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        private bool writeUSB()
        {
            PendingMsg nextMsg = null;
            bool success = false;
            CALLEMEXBroadcastMsg bcastMsg = null;
            Monitor.Enter(this.m_outQueue);
            // Waits with no timeout while the queue is empty; an enqueue or stopIOProc's pulse
            // ends the wait.
            if (this.m_connected && (this.m_outQueue.Count == 0))
            {
                Monitor.Wait(this.m_outQueue);
            }
            if (!this.m_connected)
            {
                Monitor.Exit(this.m_outQueue);
                return false;
            }
            // A CALLEMEXQueryMsg at the head goes out at once, ahead of the rest. It is never
            // recorded as pending, so it gets no deadline and no timeout message.
            CALLEMEXQueryMsg queryMsg = this.m_outQueue[0].Message as CALLEMEXQueryMsg;
            if (queryMsg == null)
            {
                Monitor.Enter(this.m_pendingUni);
                // Otherwise the first sendable entry in queue order wins: a unicast whose
                // recipient has nothing pending, or a broadcast when none is pending. With [A to
                // 5, B to 5, C to 7] and node 5 pending, C goes while A and B wait, so each node
                // has one request outstanding at a time.
                for (int i = 0; i < this.m_outQueue.Count; i++)
                {
                    PendingMsg candidate = this.m_outQueue[i];
                    bcastMsg = candidate.Message as CALLEMEXBroadcastMsg;
                    if (bcastMsg == null)
                    {
                        if (!this.m_pendingUni.ContainsKey(candidate.Message.Recipient))
                        {
                            nextMsg = candidate;
                            this.m_outQueue.RemoveAt(i);
                            break;
                        }
                    }
                    else if (this.m_pendingBcast == null)
                    {
                        nextMsg = candidate;
                        this.m_outQueue.RemoveAt(i);
                        break;
                    }
                }
                Monitor.Exit(this.m_pendingUni);
                // Every queued message is held back: wait a little for a reply, a timeout or a new
                // message rather than going around again at once.
                if (nextMsg == null)
                {
                    Monitor.Wait(this.m_outQueue, 10);
                }
            }
            else
            {
                nextMsg = this.m_outQueue[0];
                this.m_outQueue.RemoveAt(0);
            }
            // The device write happens outside the m_outQueue lock, so Send and SendBlocking can
            // enqueue meanwhile.
            Monitor.Exit(this.m_outQueue);
            if (nextMsg != null)
            {
                byte failed;
                // m_pendingUni is held across sendMessage and the registration below, so
                // cleanTimeouts can't run in between.
                Monitor.Enter(this.m_pendingUni);
                success = this.sendMessage(nextMsg.Message);
                if ((queryMsg == null) && success)
                {
                    // The deadline starts at send time, not enqueue time: a 2 s period sent at t
                    // expires at t + 2 s, however long the message sat in the queue.
                    nextMsg.Message.Timeout = DateTime.UtcNow + nextMsg.Message.TimeoutPeriod;
                    if (bcastMsg != null)
                    {
                        this.m_pendingBcast = nextMsg;
                    }
                    else
                    {
                        this.m_pendingUni.Add(nextMsg.Message.Recipient, nextMsg);
                    }
                }
                if (success)
                {
                    failed = 0;
                }
                else
                {
                    // A failed send is not registered. A failed broadcast has its handle set at
                    // once, so Broadcast returns instead of waiting for a deadline that was never
                    // set.
                    failed = 1;
                    if (bcastMsg != null)
                    {
                        nextMsg.WaitHandle.Set();
                    }
                }
                Debug.WriteLineIf(failed != 0, "WiKey: There was an error sending a message");
                Monitor.Exit(this.m_pendingUni);
            }
            return success;
        }

        public unsafe WiKey(DevInterface devInt)
        {
            // The queues are built here, before any thread or caller can use them. The object
            // starts disconnected, with no threads.
            this.m_connected = false;
            this.m_inQueue = new Queue<CALLEMEXMsg>();
            this.m_outQueue = new List<PendingMsg>();
            this.m_pendingUni = new Dictionary<uint, PendingMsg>();
            this.m_pendingBcast = null;
            this.devicePath = devInt.DevicePath;
            this.interfacePath = devInt.InterfacePath;
            this.m_handleReadEvent = Module1.CreateEventW(null, 1, 1, null);
            // A null result means the event was not created, and construction fails with
            // ApplicationException.
            if (this.m_handleReadEvent == null)
            {
                throw new ApplicationException("WiKey() - Could not create event object");
            }
            this.m_handleWriteEvent = Module1.CreateEventW(null, 1, 1, null);
            if (this.m_handleWriteEvent == null)
            {
                throw new ApplicationException("WiKey() - Could not create event object");
            }
            this.m_cachedName = null;
        }

        public virtual void AckKey(uint phyID, byte ack_num)
        {
            UsbAckKeyMsg msg = new UsbAckKeyMsg(phyID, 0);
            try
            {
                // A missing acknowledgement is ignored: the TimeoutException is swallowed, so
                // AckKey returns normally either way.
                this.SendBlocking(msg);
            }
            catch (TimeoutException)
            {
            }
        }

        public virtual Control CreateDiagnosticsControl([MarshalAs(UnmanagedType.I1)] bool superUser)
        {
            return new CALLEMEX.IO.WiKey.UI.Controls.DiagnosticsControl(this, superUser);
        }

        public virtual byte GetChannel(uint phyID)
        {
            UsbGetChannelMsg msg = new UsbGetChannelMsg(phyID);
            // Here and in the helpers below, nothing catches TimeoutException, so a node that
            // doesn't reply makes the call throw.
            this.SendBlocking(msg);
            return msg.Channel;
        }

        public virtual uint GetNoise(uint phyID, byte input)
        {
            UsbGetNoiseMsg msg = new UsbGetNoiseMsg(phyID, input);
            this.SendBlocking(msg);
            return msg.Value;
        }

        public virtual ushort GetPAN(uint phyID)
        {
            UsbGetPANMsg msg = new UsbGetPANMsg(phyID);
            this.SendBlocking(msg);
            return msg.PAN;
        }

        public virtual uint GetReading(uint phyID, byte input, Polarity polarity)
        {
            UsbGetReadingoMsg msg = new UsbGetReadingoMsg(phyID, input, polarity);
            this.SendBlocking(msg);
            return msg.Value;
        }

        public virtual TimeSpan GetAutonomousTimer()
        {
            // This takes two round trips. The id request learns the device's own id from its
            // reply, and then the timer is asked of that id. A Timer of 60000 becomes one minute.
            UsbGetWiMoteIDMsg msg = new UsbGetWiMoteIDMsg();
            this.SendBlocking(msg);
            UsbGetAutonomousTimerMsg msg2 = new UsbGetAutonomousTimerMsg(msg.Recipient);
            this.SendBlocking(msg2);
            return TimeSpan.FromMilliseconds((double) msg2.Timer);
        }

        public virtual uint GetAutonomousTimer(uint phyID)
        {
            UsbGetAutonomousTimerMsg msg = new UsbGetAutonomousTimerMsg(phyID);
            this.SendBlocking(msg);
            return msg.Timer;
        }

        public virtual void GetID(uint phyID)
        {
        }

        public virtual void Reset(uint phyID)
        {
            UsbResetMsg msg = new UsbResetMsg(phyID);
            this.SendBlocking(msg);
        }

        public virtual byte ReadMemory(uint phyID, MemoryType type, uint address)
        {
            UsbReadMemoryMsg msg = new UsbReadMemoryMsg(phyID, type, address);
            this.SendBlocking(msg);
            return msg.Value;
        }

        public virtual void SetChannel(uint phyID, byte channel)
        {
            UsbSetChannelMsg msg = new UsbSetChannelMsg(phyID, channel);
            this.SendBlocking(msg);
        }

        public virtual void SetPAN(uint phyID, ushort pan)
        {
            UsbSetPANMsg msg = new UsbSetPANMsg(phyID, pan);
            this.SendBlocking(msg);
        }

        public virtual void SetID(uint oldPhyID, uint newPhyID)
        {
            UsbSetNodeIDMsg msg = new UsbSetNodeIDMsg(oldPhyID, newPhyID);
            this.SendBlocking(msg);
        }

        public virtual void SetAutonomousTimer(TimeSpan timer)
        {
            UsbGetWiMoteIDMsg msg = new UsbGetWiMoteIDMsg();
            this.SendBlocking(msg);
            uint recipient = msg.Recipient;
            // The cast drops fractional milliseconds: 1.5 s gives 1500, and 1.9 ms gives 1.
            this.SetAutonomousTimer(recipient, (uint) timer.TotalMilliseconds);
        }

        public virtual void SetAutonomousTimer(uint phyID, uint timerMs)
        {
            UsbSetAutonomousTimerMsg msg = new UsbSetAutonomousTimerMsg(phyID, timerMs);
            this.SendBlocking(msg);
        }

        public virtual void WriteMemory(uint phyID, MemoryType type, uint address, byte value)
        {
            UsbWriteMemoryMsg msg = new UsbWriteMemoryMsg(phyID, type, address, value);
            this.SendBlocking(msg);
        }

        public virtual bool Connected
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                return this.m_connected;
            }
        }

        public virtual string Name
        {
            get
            {
                // The id lookup runs only while nothing is cached. The id as text is cached, or
                // interfacePath if the lookup throws. A null or empty result, as with an empty
                // interfacePath, starts another lookup on the next get.
                string m_cachedName = this.m_cachedName;
                if (string.IsNullOrEmpty(m_cachedName))
                {
                    bool connected = this.Connected;
                    m_cachedName = this.interfacePath;
                    if (!connected)
                    {
                        // When not connected, the I/O is opened only for this lookup and closed
                        // again below; the openIO result is not checked here.
                        this.openIO();
                    }
                    UsbGetWiMoteIDMsg msg = new UsbGetWiMoteIDMsg();
                    try
                    {
                        this.SendBlocking(msg);
                        m_cachedName = msg.Recipient.ToString();
                    }
                    catch (Exception)
                    {
                        Trace.WriteLine("Error getting WiKey ID", "WiKey");
                    }
                    if (!connected)
                    {
                        this.closeIO();
                    }
                    this.m_cachedName = m_cachedName;
                }
                return m_cachedName;
            }
        }

        public virtual ProvideNwkCmd NetworkProvider
        {
            get
            {
                return this.networkProviderField;
            }
            set
            {
                this.networkProviderField = value;
            }
        }

        [SpecialName]
        protected void raise_Disconnected(object value0, EventArgs value1)
        {
            // Copying the delegate first keeps the null check and the call on the same handler
            // list, even if a handler is removed in between.
            EventHandler handler2 = this.m_disconnected;
            if (handler2 != null)
            {
                handler2(value0, value1);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Threading;

namespace CALLEMEX.IO
{
	/// <summary>
	/// A message waiting in a stream's outgoing queue or for its reply. WaitHandle is set when the
	/// reply has arrived, or when a broadcast's time is up.
	/// </summary>
	public class PendingMsg
	{
		private CALLEMEXMsg m_Message;
		private bool m_Blocking;
		private EventWaitHandle m_WaitHandle;

		/// <summary>
		/// blocking is true when a caller waits on WaitHandle for the reply, rather than taking it
		/// from Receive.
		/// </summary>
		public PendingMsg(CALLEMEXUnicastMsg msg, bool blocking)
			: this((CALLEMEXMsg)msg, blocking)
		{
		}

		public PendingMsg(CALLEMEXBroadcastMsg msg, bool blocking)
			: this((CALLEMEXMsg)msg, blocking)
		{
		}

		private PendingMsg(CALLEMEXMsg msg, bool blocking)
		{
			m_Message = msg;
			m_Blocking = blocking;
			m_WaitHandle = new ManualResetEvent(false);
		}

		public CALLEMEXMsg Message
		{
			get { return m_Message; }
		}

		public bool Blocking
		{
			get { return m_Blocking; }
		}

		public EventWaitHandle WaitHandle
		{
			get { return m_WaitHandle; }
		}

		/// <summary>
		/// Waits up to timeout for WaitHandle, and again while this message is still in outQueue
		/// (locked on itself) behind another request to its node, so the time counts from when it
		/// leaves the queue. Returns whether the handle was set.
		/// </summary>
		public bool WaitAfterQueue(List<PendingMsg> outQueue, TimeSpan timeout)
		{
			bool queued;
			bool signalled;
			do
			{
				lock (outQueue)
				{
					queued = outQueue.Contains(this);
				}
				signalled = m_WaitHandle.WaitOne(timeout, false);
			}
			while (!signalled && queued);
			return signalled;
		}
	}
}

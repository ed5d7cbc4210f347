using System;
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
	}
}

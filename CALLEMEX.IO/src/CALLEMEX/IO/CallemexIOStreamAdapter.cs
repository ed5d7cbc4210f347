/*
 * Pumps messages from an ICallemexIOStream on a background thread and raises Received for each
 * one. The constructor builds the thread, Start runs it, and ReadProc keeps calling Receive until
 * it gets a null message or Dispose sets m_quit.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace CALLEMEX.IO {
	using System.Threading;

	public class CallemexIOStreamAdapter : IDisposable{
		
		public ICallemexIOStream Stream{
			get{
				return m_stream;
			}
		}

		ICallemexIOStream m_stream = null;
		
		public event CALLEMEXReceivedHandler Received = null;

		Thread m_recvThread;

		bool m_quit = false;

		private void ReadProc(){
			CALLEMEXMsg msg;
			while(!m_quit){
				msg = m_stream.Receive();
				// Copied to a local so that a handler removed between the null check and the call
				// is not invoked as null.
				CALLEMEXReceivedHandler handler = Received;
				if(handler != null){
					handler(this, msg);
				}
				// A null message still goes to the handlers first, which lets them see the end of
				// the stream before the loop stops.
				if(msg == null){
					m_quit = true;
				}
			}
			
		} 

		public CallemexIOStreamAdapter(ICallemexIOStream s){
			m_stream = s;
			m_recvThread = new Thread(new ThreadStart(this.ReadProc));
			m_recvThread.Name = string.Format("CallemexIOStreamAdapter({0})", s.Name);
			// As a background thread, it does not keep the process alive.
			m_recvThread.IsBackground = true;
		}
		
		public void Start(){
			m_recvThread.Start();
		}
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both branches only set m_quit, so the loop exits once its current Receive call
			// returns.
			if (!disposing)
			{
				m_quit = true;
			}
			else
			{
				this.m_quit = true;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		
	}
}

/*
 * Checks that CallemexIOStreamAdapter, once started, reads its stream on its own and raises
 * Received for each message with itself as sender. It then raises Received once more with null at
 * the end of the stream and stops reading. ListStream hands out a fixed queue and counts its
 * Receive calls, so the test can prove that no read follows the null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using CALLEMEX.IO;
using Xunit;

namespace JalviRen.Tests.IO
{
	public class CallemexIOStreamAdapterTests
	{
		/// <summary>
		/// Test-only stream: hands out its messages, then null for the end of the stream.
		/// </summary>
		private class ListStream : ICallemexIOStream
		{
			private readonly Queue<CALLEMEXMsg> m_messages;
			/// <summary>
			/// A public field so that Interlocked can increment it; Receive is called from the
			/// adapter's thread, not the test's.
			/// </summary>
			public int ReceiveCalls;

			public ListStream(params CALLEMEXMsg[] messages)
			{
				m_messages = new Queue<CALLEMEXMsg>(messages);
			}

			public CALLEMEXMsg Receive()
			{
				Interlocked.Increment(ref ReceiveCalls);
				lock (m_messages)
					return m_messages.Count > 0 ? m_messages.Dequeue() : null;
			}

			public string Name { get { return "list"; } }
			public bool Connected { get { return true; } }
			public int Connect() { return 1; }
			public int Disconnect() { return 1; }
			public bool DeviceRemoved(string devicePath) { return false; }
			public void Initialize(ISettingsManager settingsManager) { }
			public CALLEMEXMsg Receive(TimeSpan timeout) { return Receive(); }
			public void Send(CALLEMEXUnicastMsg msg) { }
			public void SendBlocking(CALLEMEXUnicastMsg msg) { }
			public void Broadcast(CALLEMEXBroadcastMsg msg) { }
			public Control CreateDiagnosticsControl(bool superUser) { return null; }
		}

		[Fact]
		public void HandsEveryMessageToListenersAndStopsAtTheEndOfTheStream()
		{
			CALLEMEXMsg first = new CALLEMEXErrorMsg { Recipient = 12, Error = 3 };
			// Built from first, so it carries first's recipient, 12, as checked after the run.
			CALLEMEXMsg second = new CALLEMEXTimeoutMsg(first);
			ListStream stream = new ListStream(first, second);
			List<CALLEMEXMsg> received = new List<CALLEMEXMsg>();
			List<CallemexIOStreamAdapter> senders = new List<CallemexIOStreamAdapter>();
			ManualResetEvent ended = new ManualResetEvent(false);

			using (CallemexIOStreamAdapter adapter = new CallemexIOStreamAdapter(stream))
			{
				adapter.Received += delegate(CallemexIOStreamAdapter sender, CALLEMEXMsg msg)
				{
					lock (received)
					{
						received.Add(msg);
						senders.Add(sender);
					}
					// Null is the end signal; setting ended lets the test stop waiting.
					if (msg == null)
						ended.Set();
				};
				adapter.Start();

				Assert.True(ended.WaitOne(TimeSpan.FromSeconds(5)), "the end of the stream was not reported");
				// The pause gives any further, unwanted Receive call time to happen before the
				// call count is checked.
				Thread.Sleep(200);
				Assert.All(senders, s => Assert.Same(adapter, s));
			}

			// Order is kept, and the end is reported once, as a trailing null. Three Receive calls
			// cover the two messages and the null.
			Assert.Equal(new CALLEMEXMsg[] { first, second, null }, received);
			Assert.Equal(12u, received[1].Recipient);
			// Nothing is read after the end of the stream.
			Assert.Equal(3, stream.ReceiveCalls);
		}
	}
}

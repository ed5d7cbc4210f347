// Stand-in for the two Windows kernel32 calls that the USB streams make, CreateEventW and
// CloseHandle: the host's event objects are not there under Mono on Linux, so each handle names a
// managed EventWaitHandle that this class keeps until the handle is closed.
using System;
using System.Collections.Generic;
using System.Threading;

namespace CALLEMEX.IO
{
	public static unsafe partial class Module1
	{
		private static readonly Dictionary<IntPtr, EventWaitHandle> s_handles = new Dictionary<IntPtr, EventWaitHandle>();
		private static long s_lastHandle;

		/// <summary>
		/// Creates an event, manual-reset when bManualReset is not 0 and signalled when
		/// bInitialState is not 0. Attributes and name are not used.
		/// </summary>
		public static void* CreateEventW(void* lpEventAttributes, int bManualReset, int bInitialState, void* lpName)
		{
			EventWaitHandle handle = new EventWaitHandle(bInitialState != 0, bManualReset != 0 ? EventResetMode.ManualReset : EventResetMode.AutoReset);
			lock (s_handles)
			{
				IntPtr key = new IntPtr(++s_lastHandle);
				s_handles.Add(key, handle);
				return (void*)key;
			}
		}

		/// <summary>
		/// Returns 0 for a handle that CreateEventW did not give out, or that is already closed.
		/// </summary>
		public static int CloseHandle(void* hObject)
		{
			EventWaitHandle handle;
			lock (s_handles)
			{
				if (!s_handles.TryGetValue((IntPtr)hObject, out handle))
				{
					return 0;
				}
				s_handles.Remove((IntPtr)hObject);
			}
			handle.Close();
			return 1;
		}
	}
}

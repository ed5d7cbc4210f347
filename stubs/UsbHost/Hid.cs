// Stand-in for hid.dll's HidD_GetHidGuid: the class of HID device interfaces that setupapi lists.
using System;

namespace UsbHost
{
	public static unsafe class Hid
	{
		/// <summary>
		/// The HID interface class GUID.
		/// </summary>
		public static readonly Guid HidGuid = new Guid("4d1e55b2-f16f-11cf-88cb-001111000030");

		public static void HidD_GetHidGuid(Guid* hidGuid)
		{
			*hidGuid = HidGuid;
		}
	}
}

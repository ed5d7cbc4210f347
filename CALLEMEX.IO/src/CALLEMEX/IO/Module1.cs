using System;

namespace CALLEMEX.IO
{
	/// <summary>
	/// Helpers for the USB frames. Every multi-byte number in a frame is sent most significant byte
	/// first, as the 16- and 24-bit fields of the messages are; times are whole seconds since
	/// 1970-01-01 UTC.
	/// </summary>
	public static unsafe partial class Module1
	{
		private static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Reads the 32-bit number at pData + offset; e.g. 00 00 01 2C gives 300.
		/// </summary>
		public static UInt32 GetUnsigned(byte* pData, int offset)
		{
			byte* p = pData + offset;
			return ((UInt32)p[0] << 24) | ((UInt32)p[1] << 16) | ((UInt32)p[2] << 8) | p[3];
		}

		/// <summary>
		/// Writes value as 32 bits at pData + offset, in the order GetUnsigned reads.
		/// </summary>
		public static void bo(byte* pData, int offset, UInt32 value)
		{
			byte* p = pData + offset;
			p[0] = (byte)(value >> 24);
			p[1] = (byte)(value >> 16);
			p[2] = (byte)(value >> 8);
			p[3] = (byte)value;
		}

		/// <summary>
		/// The local time of a node clock value.
		/// </summary>
		public static DateTime bp(UInt32 seconds)
		{
			return s_epoch.AddSeconds(seconds).ToLocalTime();
		}

		/// <summary>
		/// The node clock value of a time; a time of unspecified kind counts as local.
		/// </summary>
		public static UInt32 bq(DateTime time)
		{
			return (UInt32)(time.ToUniversalTime() - s_epoch).TotalSeconds;
		}
	}
}

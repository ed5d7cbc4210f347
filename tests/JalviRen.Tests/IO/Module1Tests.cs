/*
 * Checks two frame rules the USB messages rely on: where a 32-bit number sits in a frame and how
 * it reads back, and how a node clock count relates to UTC and local time.
 */
using System;
using CALLEMEX.IO;
using Xunit;

namespace JalviRen.Tests.IO
{
	/// <summary>
	/// The frame rules that the USB messages rest on.
	/// </summary>
	public class Module1Tests
	{
		[Fact]
		public unsafe void NumbersGoMostSignificantByteFirstAndReadBackFromTheSameOffset()
		{
			byte[] frame = new byte[8];
			fixed (byte* pData = frame)
			{
				Module1.bo(pData, 2, 0x12345678u);
				Assert.Equal(new byte[] { 0, 0, 0x12, 0x34, 0x56, 0x78, 0, 0 }, frame);
				Assert.Equal(0x12345678u, Module1.GetUnsigned(pData, 2));

				frame[7] = 0xFF;
				// GetUnsigned at offset 4 reads bytes 4 to 7 (0x56, 0x78, 0x00, 0xFF), most
				// significant first, giving 0x567800FF.
				Assert.Equal(0x567800FFu, Module1.GetUnsigned(pData, 4));
			}
		}

		[Fact]
		public void NodeClockCountsSecondsSince1970InUtcAndReadsBackAsLocalTime()
		{
			DateTime utc = new DateTime(2020, 6, 1, 12, 30, 15, DateTimeKind.Utc);

			Assert.Equal(1591014615u, Module1.bq(utc));
			// The local-time form of the same instant must give the same count, so the result does
			// not depend on the DateTime's kind.
			Assert.Equal(1591014615u, Module1.bq(utc.ToLocalTime()));

			// The count reads back as Local time, which converts to the original UTC instant.
			DateTime back = Module1.bp(1591014615u);
			Assert.Equal(DateTimeKind.Local, back.Kind);
			Assert.Equal(utc, back.ToUniversalTime());
		}
	}
}

/*
 * Checks, in a 65-byte report, where the network-command request, the start-log answer and the
 * memory write put their fields, and how each reads its own fields back.
 */
using System;
using System.Linq;
using CALLEMEX.IO;
using CALLEMEX.IO.WiKey;
using Xunit;

namespace JalviRen.Tests.Diagnostics
{
	/// <summary>
	/// Where the WiKey messages of the mailbox and the configuration memory put their fields in a
	/// report.
	/// </summary>
	public class MessageTests
	{
		[Fact]
		public unsafe void MailboxAndConfigurationMemoryMessagesLayOutTheirFields()
		{
			byte[] report = new byte[65];
			fixed (byte* p = report)
			{
				UsbNwkCmdReqMsg request = new UsbNwkCmdReqMsg(0);
				// The recipient is read from offset 5 before the request is filled in, so it
				// becomes node 12 (0x0C).
				report[5] = 0x0C;
				request.Read(p);
				request.NetworkCommand = (byte)CommandType.StartLog;
				request.Timer = 60000;
				uint now = Module1.bq(DateTime.UtcNow);
				request.Write(p);
				Assert.Equal(12u, request.Recipient);
				Assert.Equal(new byte[] { 0, 0, 0, 0x0C, 9 }, report.Skip(2).Take(5));
				// The current clock value is written at offset 7; the range allows for the clock
				// moving on by one second between the two reads.
				Assert.InRange(Module1.GetUnsigned(p, 7), now, now + 1);
				Assert.Equal(60000u, Module1.GetUnsigned(p, 11));
				Assert.Equal((byte)0x23, report[15]);

				report[7] = 0x01;
				report[8] = 0x2C;
				UsbStartLogMsg start = new UsbStartLogMsg(12);
				start.Read(p);
				// Offsets 7 and 8 hold the count, most significant byte first: 0x01 × 256 + 0x2C =
				// 300.
				Assert.Equal(300, start.NumReadings);

				new UsbWriteMemoryMsg(12, UsbMemoryMsg.MemoryType.XRAM, 0x100, 0x04).Write(p);
				// The XRAM memory type is written out as the same byte as MemoryType.NodeMemory.
				Assert.Equal(new byte[] { 4, (byte)MemoryType.NodeMemory, 0x01, 0x00, 0x04 }, report.Skip(6).Take(5));
			}
		}
	}
}

using System;
using System.Windows.Forms;

namespace CALLEMEX.IO.CAN.UI.Controls
{
	public partial class DiagnosticsControl : UserControl
	{
		/// <summary>
		/// The node's first configuration byte, EEPROM 0xF7.
		/// </summary>
		[Flags]
		private enum ConfigurationFlagsByte1 : byte
		{
			Use5V = 0x01,
			Disciplined = 0x02,
			Timestamp = 0x04,
			Radio = 0x08,
			Root = 0x10,
			Block = 0x20,
			DisableRF = 0x40,
			Install = 0x80
		}

		/// <summary>
		/// The node's second configuration byte, EEPROM 0xF8; bits 0x20 and 0x40 are not used.
		/// </summary>
		[Flags]
		private enum ConfigurationFlagsByte2 : byte
		{
			LogWrap = 0x01,
			StandAlone = 0x02,
			Blink = 0x04,
			SelectPrescale = 0x08,
			SyncTime = 0x10,
			TimestampEnabled = 0x80
		}

		/// <summary>
		/// Fills the table of the reflected CRC-32 (polynomial 0xEDB88320) that transmithex keeps
		/// over the image it sends.
		/// </summary>
		static DiagnosticsControl()
		{
			crc_table = new int[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				}
				crc_table[n] = (int)c;
			}
		}
	}
}

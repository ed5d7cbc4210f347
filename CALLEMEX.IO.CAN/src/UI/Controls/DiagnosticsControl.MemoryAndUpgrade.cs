/*
 * Handlers for resetting, fetching and pushing all settings on the diagnostics control, dumping a
 * node's EEPROM range to XML, and remote-upgrading a node from an Intel HEX image. The upgrade
 * sends an enter-upgrade-mode message, then runs transmithex over two address regions; each run
 * parses the file line by line and sends a set-address message followed by data messages of up to
 * three bytes, while folding every sent byte into crc_remainder. RU_last_address and
 * last_crc_remainder hold a resume checkpoint, so a failed run restarts from the last
 * 256-byte-aligned record with the CRC rolled back. The final commit in bRUProgramImage requires
 * the displayed local CRC to match the remote one fetched by bRUGetCRC.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CALLEMEX.IO.CAN.UI.Controls
{
	public partial class DiagnosticsControl : UserControl
	{
		/// <summary>
		/// Only resets the on-screen fields to empty or unchecked; nothing is sent to the device.
		/// </summary>
		private void bAllSettingsClear_Click(object sender, EventArgs e)
		{
			tChangeID.Text = "";
			tChannel.Text = "";
			tPAN.Text = "";
			tTimer.Text = "";
			tMemoryAddr.Text = "";
			tMemoryValue.Text = "";
			tReading.Text = "";
			checkConf5V.Checked = false;
			checkConfAutonomous.Checked = false;
			checkConfDisableCH.Checked = false;
			checkConfDisc.Checked = false;
			checkConfInstall.Checked = false;
			checkConfRadio.Checked = false;
			checkConfReqAT.Checked = false;
			checkConfRoot.Checked = false;
			checkInput1.Checked = false;
			checkInput2.Checked = false;
			checkInput3.Checked = false;
			checkInput4.Checked = false;
			checkInput5.Checked = false;
			checkInput6.Checked = false;
			checkInput7.Checked = false;
			checkInput8.Checked = false;
			checkInput9.Checked = false;
			checkInput10.Checked = false;
			checkInput11.Checked = false;
			checkInput12.Checked = false;
			checkInput13.Checked = false;
			checkInput14.Checked = false;
			checkInput15.Checked = false;
			checkInput16.Checked = false;
			checkInput17_20.Checked = false;
			checkInput21_24.Checked = false;
			checkInput25_28.Checked = false;
			checkInput29_32.Checked = false;
			checkRF11.Checked = false;
			checkRF12.Checked = false;
			checkRF13.Checked = false;
			checkRF14.Checked = false;
			checkRF15.Checked = false;
			checkRF16.Checked = false;
			checkRF17.Checked = false;
			checkRF18.Checked = false;
			checkRF19.Checked = false;
			checkRF20.Checked = false;
			checkRF21.Checked = false;
			checkRF22.Checked = false;
			checkRF23.Checked = false;
			checkRF24.Checked = false;
			checkRF25.Checked = false;
			checkRF26.Checked = false;
		}

		/// <summary>
		/// Replays the individual Get handlers in a fixed order, passing this control as sender and
		/// no event data.
		/// </summary>
		private void bAllSettingsGet_Click(object sender, EventArgs e)
		{
			bGetChannel_Click(this, EventArgs.Empty);
			bGetPAN_Click(this, EventArgs.Empty);
			bGetTimer_Click(this, EventArgs.Empty);
			bChannelSelGet_Click(this, EventArgs.Empty);
			bConfigGet_Click(this, EventArgs.Empty);
			bChannelMaskGet_Click(this, EventArgs.Empty);
		}
		
		/// <summary>
		/// Replays the individual Set handlers in the same order as the Get sequence.
		/// </summary>
		private void bAllSettingsSet_Click(object sender, EventArgs e)
		{
			bSetChannel_Click(this, EventArgs.Empty);
			bSetPAN_Click(this, EventArgs.Empty);
			bSetTimer_Click(this, EventArgs.Empty);
			bChannelSelSet_Click(this, EventArgs.Empty);
			bConfigSet_Click(this, EventArgs.Empty);
			bChannelMaskSet_Click(this, EventArgs.Empty);
		}
		
		private void tTestingResult_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.A) {
				tTestingResult.SelectAll();
			}
		}

		private void bReadFullMemory_Click(object sender, EventArgs e)
		{
			System.Xml.XmlTextWriter outFile;
			uint addr;
			CanReadMemoryMsg inMsg;
			int valMsg;
			uint deviceID = 0;
			bool success = true;
			TimeoutException timeoutException = null;
			
			// An unparsable device ID aborts silently, before any dialog or file is opened.
			if (!uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out deviceID)) {
				return;
			}
			
			// File IO
			if (radioHex.Checked) {
				saveFileDialogReadFullMemory.FileName = deviceID + "_memory_hex.xml";
			} else {
				saveFileDialogReadFullMemory.FileName = deviceID + "_memory_dec.xml";
			}
			if (saveFileDialogReadFullMemory.ShowDialog() != DialogResult.OK) return;
			string outputFilePath = saveFileDialogReadFullMemory.FileName;
			
			busyStart();
			
			outFile = new System.Xml.XmlTextWriter(outputFilePath, System.Text.Encoding.ASCII);
			progressReadFullMemory.Value = 0;
			// The loop runs from 0xF0 (240) to 0x240 (576) inclusive, so there are 337 reads and
			// one progress step per read.
			progressReadFullMemory.Maximum = ((576 - 240) + 1); // top + bottom + inclusive
			
			outFile.WriteStartElement("WiDAQConfig");
			// One message object is reused; only its Address changes per iteration, and its Value
			// is read back after SendBlocking returns.
			inMsg = new CanReadMemoryMsg(deviceID, MemoryType.Eeprom, 0); // NodeID, Type, Address
			
			try
			{
				for (addr = 0xF0; addr <= 0x240; ++addr) {
					inMsg.Address = addr;
					stream.SendBlocking(inMsg);
					
					valMsg = progressReadFullMemory.Value++;
					
					// XML
					outFile.WriteStartElement("Memory");
	
					outFile.WriteStartElement("Address");
					if (radioHex.Checked) {
						// Hex output has no prefix or padding, so address 0xF0 is written as "f0".
						outFile.WriteValue(Convert.ToString(addr, 16));
					} else {
						outFile.WriteValue(addr.ToString());
					}
					outFile.WriteEndElement();
	
					outFile.WriteStartElement("Value");
					if (radioHex.Checked) {
						outFile.WriteValue(Convert.ToString(inMsg.Value, 16));
					} else {
						outFile.WriteValue((int) inMsg.Value);
					}
					outFile.WriteEndElement();
	
					outFile.WriteEndElement();
				}
			}
			catch (TimeoutException ex)
			{
				// A timeout ends the loop early; the records already written stay in the file and
				// the success message is suppressed.
				timeoutException = ex;
				handleTimeout(timeoutException, inMsg);
				success = false;
			}
			
			// File IO: Finish
			outFile.WriteEndElement(); // WiDAQ Config
			outFile.Close();
			busyEnd();
			if (success) {
				MessageBox.Show("Read Sucessful");
			}
		}
		
		/// <summary>
		/// Returns 0 when the device echoes the same address, 1 when the echoed RetrAddress
		/// differs, and 2 when every attempt times out. With max_retransmits 4 there are at most
		/// four sends; with 0 or less nothing is sent and 2 is returned.
		/// </summary>
		private int sendRUAddress(uint nodeid, uint address, int max_retransmits)
		{
			CanRUSetAddressMsg msg = new CanRUSetAddressMsg(nodeid, address);
			int retry = 0;
			if (0 < max_retransmits)
			{
				do
				{
					if (sendRUCmd (msg))
					{
						break;
					}
					retry++;
				} while (retry < max_retransmits);
			}
			if (retry < max_retransmits)
			{
				if (msg.Address != msg.RetrAddress)
				{
					return 1;
				}
				return 0;
			}
			return 2;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool sendRUCmd(CALLEMEXUnicastMsg msg)
		{
			// Only a timeout is turned into false; any other exception propagates to the caller.
			try
			{
				stream.SendBlocking(msg);
			}
			catch (TimeoutException)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns 0 when the range is sent, 1 when a data send or address check fails (caller
		/// retries), and 2 when address retries are exhausted. The device address starts at
		/// address_offset + (start - base); for example, a resume at 0x1140 with base 0x1040 and
		/// offset 0 starts writing at device address 0x100.
		/// </summary>
		private int transmithex(string filename, uint nodeid, uint start, uint end, uint @base, uint address_offset)
		{
			System.IO.FileStream f = new System.IO.FileStream (filename, System.IO.FileMode.Open);
			System.IO.StreamReader s = new System.IO.StreamReader(f);
			string l;
			CanRUWriteImageDataMsg msg = new CanRUWriteImageDataMsg(nodeid, 0);
			int i;
			uint j;
			uint hex_record_type = 0;
			uint hex_address = 0;
			uint hex_length = 0;
			uint byt = 0;
			uint write_address_offset;
			uint write_address;
			string extended_hex_back = "";
			int addressResult;
			RU_last_address = start;
			write_address_offset = (address_offset + (start - @base));
			write_address = write_address_offset;
			if (0 != (addressResult = sendRUAddress (nodeid, write_address_offset, 4)))
			{
				s.Close ();
				f.Close ();
				return addressResult;
			}
			do
			{
				l = s.ReadLine();
				if (l == null) break;
				// Fixed Intel HEX positions after the leading colon: byte count at 1-2, 16-bit
				// address at 3-6, record type at 7-8, data from 9.
				string reclen = l.Substring (1, 2);
				string offset = l.Substring (3, 4);
				string rectype = l.Substring (7, 2);
				// hex_record_type receives the byte count and hex_length the record type; a failed
				// parse leaves the value 0.
				uint.TryParse (reclen, NumberStyles.HexNumber, cultureInfo, out hex_record_type);
				// The saved upper address digits are prepended to the 4-digit offset, so an
				// extended value "00F0" with offset "0010" gives 0xF00010.
				uint.TryParse (extended_hex_back + offset, NumberStyles.HexNumber, cultureInfo, out hex_address);
				uint.TryParse (rectype, NumberStyles.HexNumber, cultureInfo, out hex_length);
				if (4 == hex_length)
				{
					// A type 4 record replaces the upper address digits used for later records;
					// record types other than 0 and 4 are skipped.
					extended_hex_back = l.Substring (9, (int) hex_record_type << 1);
				}
				else if ((0 == hex_length) &&
				         ((hex_address + hex_record_type) >= start) &&
				         hex_address < end)
				{
					// At each 256-byte boundary the write address is resent and the checkpoint is
					// saved, so a later failure restarts here with the CRC as it was before this
					// record.
					if (0 == (hex_address & 0xff))
					{
						if (0 != (addressResult = sendRUAddress (nodeid, write_address, 4)))
						{
							s.Close ();
							f.Close ();
							return addressResult;
						}
						last_crc_remainder = crc_remainder;
						RU_last_address = hex_address;
					}
					for (i = 0; i < (int) hex_record_type; i++)
					{
						j = (uint) (hex_address + ((uint) i));
						// Filtering per byte lets a record that straddles start or end contribute
						// only its in-range bytes; a record at 0x1038 with 16 bytes sends only
						// 0x1040-0x1047 when start is 0x1040.
						if ((j >= start) && (j < end))
						{
							uint.TryParse (l.Substring (9 + (2 * i), 2), NumberStyles.HexNumber, cultureInfo, out byt);
							// Table-driven CRC update: the low byte of the remainder XOR the data
							// byte selects the table entry, and the remainder is shifted right by
							// 8.
							crc_remainder = (crc_remainder >> 8) ^ (uint) crc_table[((byte)crc_remainder) ^ ((byte)byt)];
							// msg.Length counts bytes packed so far and selects the next slot, d1
							// to d3.
							switch (msg.Length)
							{
								case 0: msg.d1 = (byte) byt; break;
								case 1: msg.d2 = (byte) byt; break;
								case 2: msg.d3 = (byte) byt; break;
								default: break;
							}
							msg.Length = (byte) (msg.Length + ((uint) 1));
							progressRU.Value++;
							if (3 == msg.Length)
							{
								if (!sendRUCmd(msg))
								{
									s.Close ();
									f.Close ();
									return 1;
								}
								// write_address follows what the device has received, so a
								// boundary resend points at the next unwritten byte.
								write_address += (uint) msg.Length;
								msg.Length = 0;
							}
						}
					}
					// The leftover bytes are flushed at the end of each record, so a message never
					// spans two records; 16 bytes go as five 3-byte messages and one 1-byte
					// message.
					if (0 != msg.Length)
					{
						if (!sendRUCmd(msg))
						{
							s.Close ();
							f.Close ();
							return 1;
						}
						write_address += (uint) msg.Length;
						msg.Length = 0;
					}
				}
			} while (true);
			s.Close ();
			f.Close ();
			return 0;
		}

		private void bRUFileSel_Click(object sender, EventArgs e)
		{
			if (DialogResult.OK == openFileDialogRU.ShowDialog())
			{
				tRUFile.Text = openFileDialogRU.FileName;
			}
		}

		private void bRUProgram_Click(object sender, EventArgs e)
		{
			int rv;
			CanRUEnterUpgradeModeMsg msg;
			int i;
			uint target;
			uint end;
			uint deviceid = 0;
			TimeoutException timeoutException = null;

			// The CRC seed is set before input checks, so even an aborted attempt resets it.
			crc_remainder = 0xffffffff;
			if ("" == tRUFile.Text)
			{
				MessageBox.Show("Invalid Image File");
			}
			else if (! uint.TryParse (cboValue(cboDeviceID), numStyle, cultureInfo, out deviceid))
			{
				// An invalid device ID returns silently, unlike the other checks, which show a
				// message.
				return;
			}
			else if (! uint.TryParse (tRUFlashStart.Text, numStyle, cultureInfo, out target))
			{
				MessageBox.Show("Invalid Flash Start/End address");
			}
			else if (! uint.TryParse (tRUFlashEnd.Text, numStyle, cultureInfo, out end))
			{
				MessageBox.Show("Invalid Flash Start/End address");
			}
			else
			{
				tLocalCRC.Text = "";

				busyStart();
				progressRU.Value = 0;
				progressRU.Maximum = (int) (end-target) + 248;

				msg = new CanRUEnterUpgradeModeMsg(deviceid);
				try
				{
					stream.SendBlocking(msg);
				}
				catch (TimeoutException ex)
				{
					timeoutException = ex;
					handleTimeout(timeoutException, msg);
					busyEnd();
					return;
				}
				if (0 != msg.Status)
				{
					MessageBox.Show("WiDAQ was unable to enter into remote upgrade mode.");
					busyEnd();
				}
				else
				{
				  // The first region resumes from target and is rebased on 0x1040 with no device
				  // offset.
				  RU_last_address = target;
					last_crc_remainder = crc_remainder;
					do
					{
						rv = transmithex (tRUFile.Text, deviceid, RU_last_address, end, 0x1040, 0x0000);
						// On 1, the progress bar and the CRC are rolled back to the checkpoint and
						// the loop retries from RU_last_address; on 2 the upgrade aborts; on 0 the
						// loop ends.
						switch (rv)
						{
							case 1:
								// 4160 equals the base 0x1040, so progress becomes the number of
								// bytes already past the base.
								progressRU.Value = (int) (RU_last_address - 4160);
								crc_remainder = last_crc_remainder;
								break;
							case 2: MessageBox.Show("Remote upgrade timed out"); busyEnd(); return;
						}
					} while (0 != rv);

					// The second region starts at 0xF00000 and ends before 0xF000F0, and it is
					// written to the device starting at 0xDD00. Its CRC continues from the first
					// region's.
					RU_last_address = 0xf00000;
					last_crc_remainder = crc_remainder;
					do
					{
						i = transmithex (tRUFile.Text,
						                 deviceid,
						                 RU_last_address,
						                 0xf000f0,
						                 0xf00000,
						                 0x00dd00);
						switch (i)
						{
							case 1:
								// Progress is recomputed from the resume address so that it
								// follows on from the first region's span.
								progressRU.Value = (int) (RU_last_address + (end - target ) - 15728632);
								crc_remainder = last_crc_remainder;
								break;
							case 2: MessageBox.Show("Remote upgrade timed out"); busyEnd(); return;
						}
					} while (0 != i);

					// The displayed local CRC is what bRUProgramImage compares against the remote
					// CRC.
					tLocalCRC.Text = toBase (crc_remainder);
					MessageBox.Show("Finished Program");
					busyEnd();
				}
			}
		}

		private void bRUGetCRC_Click(object sender, EventArgs e)
		{
			uint start;
			uint end;
			uint deviceID = 0;
			CanRUGetCRCMsg getCRCMsg;
			TimeoutException timeoutException = null;

			if (! uint.TryParse (cboValue(cboDeviceID), numStyle, cultureInfo, out deviceID)) {
				MessageBox.Show("Invalid node ID");
				return;
			} else if (! uint.TryParse (tRUFlashStart.Text, numStyle, cultureInfo, out start)) {
				MessageBox.Show("Invalid Flash Start/End address");
				return;
			} else if (! uint.TryParse (tRUFlashEnd.Text, numStyle, cultureInfo, out end)) {
				MessageBox.Show("Invalid Flash Start/End address");
				return;
			} else {
			
				busyStart();
				tRemoteCRC.Text = "";
				
				// The bounds are sent as 16-bit offsets from 0x1040; start 0x1040 and end 0x9040
				// become 0 and 0x8000.
				getCRCMsg = new CanRUGetCRCMsg(deviceID, (ushort)(start - 0x1040), (ushort)(end - 0x1040));
				try
				{
					stream.SendBlocking(getCRCMsg);
					tRemoteCRC.Text = toBase (getCRCMsg.crc);
				}
				catch (TimeoutException ex)
				{
					timeoutException = ex;
					handleTimeout(timeoutException, getCRCMsg);
				}
				busyEnd();
			}
		}

		private void bRUProgramImage_Click(object sender, EventArgs e)
		{
		    CanRUProgramImageMsg msg;
			uint deviceID = 0;
			TimeoutException timeoutException = null;

			if(!uint.TryParse (cboValue(cboDeviceID), numStyle, cultureInfo, out deviceID))
			{
				MessageBox.Show("Invalid node ID");
				return;
			}
			// Commit requires that both CRCs have been shown and match as text; an empty local CRC
			// always blocks it.
			if (	(tLocalCRC.Text == tRemoteCRC.Text) &&
					(tLocalCRC.Text != "")	)
			{
				busyStart();
				
				msg = new CanRUProgramImageMsg(deviceID);
				try
				{
					stream.SendBlocking(msg);
				}
				catch (TimeoutException ex)
				{
					timeoutException = ex;
					handleTimeout(timeoutException, msg);
				}
				busyEnd();
			}
			else
			{
				MessageBox.Show("Failed CRC check.");
			}
		}
	}
}

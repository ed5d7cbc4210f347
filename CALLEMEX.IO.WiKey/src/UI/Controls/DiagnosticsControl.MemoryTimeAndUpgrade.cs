/*
 * Button handlers for a diagnostics panel that talk to one device over a blocking message stream,
 * addressed by the node ID parsed from cboDeviceID. Channel selection is stored as four XRAM bytes
 * from 0x100 to 0x103. Those bytes map to sixteen single-bit checkboxes and four checkboxes that
 * each cover a 4-bit group. A memory dump writes XRAM 0xF0 to 0x240 to an XML file, and the device
 * clock can be read and set. The remote upgrade flow enters upgrade mode, streams an image file in
 * two address ranges while keeping a running CRC, and commands programming only when that CRC's
 * text matches the device's. Most device calls are wrapped in busyStart/busyEnd, and timeouts go
 * to handleTimeout.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace CALLEMEX.IO.WiKey.UI.Controls
{
    public partial class DiagnosticsControl : UserControl
    {
        /// <summary>
        /// Reads XRAM 0x100 to 0x103 with a single message whose Address is advanced between sends.
        /// Bytes 0x100 and 0x101 map bit by bit to inputs 1 to 16, with bit 0 of 0x100 driving
        /// input 1 and bit 7 of 0x101 driving input 16. Bytes 0x102 and 0x103 map by nibble to the
        /// group checkboxes. On a timeout the remaining checkboxes keep their earlier state, and
        /// busyEnd still runs.
        /// </summary>
        private void bChannelSelGet_Click(object sender, EventArgs e)
        {
			UInt32 DeviceID = 0;
			if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out DeviceID)) {
				busyStart();
	            // 256 is 0x100, the same base address that bChannelSelSet writes to.
	            UsbReadMemoryMsg msg = new UsbReadMemoryMsg(DeviceID, UsbMemoryMsg.MemoryType.XRAM, 256);
				System.TimeoutException tex = null;
				try {
		            stream.SendBlocking(msg);
					if ((msg.Value & 0x01) != 0) {
						checkInput1.Checked = true;
					} else {
						checkInput1.Checked = false;
					}
					if ((msg.Value & 0x02) != 0) {
						checkInput2.Checked = true;
					} else {
						checkInput2.Checked = false;
					}
					if ((msg.Value & 0x04) != 0) {
						checkInput3.Checked = true;
					} else {
						checkInput3.Checked = false;
					}
					if ((msg.Value & 0x08) != 0) {
						checkInput4.Checked = true;
					} else {
						checkInput4.Checked = false;
					}
					if ((msg.Value & 0x10) != 0) {
						checkInput5.Checked = true;
					} else {
						checkInput5.Checked = false;
					}
					if ((msg.Value & 0x20) != 0) {
						checkInput6.Checked = true;
					} else {
						checkInput6.Checked = false;
					}
					if ((msg.Value & 0x40) != 0) {
						checkInput7.Checked = true;
					} else {
						checkInput7.Checked = false;
					}
					if ((msg.Value & 0x80) != 0) {
						checkInput8.Checked = true;
					} else {
						checkInput8.Checked = false;
					}
		            msg.Address++;
		            stream.SendBlocking(msg);
					if ((msg.Value & 0x01) != 0) {
						checkInput9.Checked = true;
					} else {
						checkInput9.Checked = false;
					}
					if ((msg.Value & 0x02) != 0) {
						checkInput10.Checked = true;
					} else {
						checkInput10.Checked = false;
					}
					if ((msg.Value & 0x04) != 0) {
						checkInput11.Checked = true;
					} else {
						checkInput11.Checked = false;
					}
					if ((msg.Value & 0x08) != 0) {
						checkInput12.Checked = true;
					} else {
						checkInput12.Checked = false;
					}
					if ((msg.Value & 0x10) != 0) {
						checkInput13.Checked = true;
					} else {
						checkInput13.Checked = false;
					}
					if ((msg.Value & 0x20) != 0) {
						checkInput14.Checked = true;
					} else {
						checkInput14.Checked = false;
					}
					if ((msg.Value & 0x40) != 0) {
						checkInput15.Checked = true;
					} else {
						checkInput15.Checked = false;
					}
					if ((msg.Value & 0x80) != 0) {
						checkInput16.Checked = true;
					} else {
						checkInput16.Checked = false;
					}
		            msg.Address++;
		            stream.SendBlocking(msg);
		            // A group box is checked only when all four bits of its nibble are set. For
		            // example, 0x0E in byte 0x102 leaves checkInput17_20 unchecked, because bit 0
		            // is clear.
		            if ((msg.Value & 0x0F) == 0x0F) {
						checkInput17_20.Checked = true;
					} else {
						checkInput17_20.Checked = false;
					}
					if ((msg.Value & 0xF0) == 0xF0) {
						checkInput21_24.Checked = true;
					} else {
						checkInput21_24.Checked = false;
					}
		            msg.Address++;
		            stream.SendBlocking(msg);
					if ((msg.Value & 0x0F) == 0x0F) {
						checkInput25_28.Checked = true;
					} else {
						checkInput25_28.Checked = false;
					}
					if ((msg.Value & 0xF0) == 0xF0) {
						checkInput29_32.Checked = true;
					} else {
						checkInput29_32.Checked = false;
					}
	            } catch (System.TimeoutException ex) {
					tex = ex;
					handleTimeout(tex, msg);
				}
				busyEnd();
			} else {
				System.Windows.Forms.MessageBox.Show("Failed to parse value");
			}
        }

        /// <summary>
        /// Packs the checkboxes into one 32-bit value and writes it one byte at a time, low byte
        /// first, to 0x100 to 0x103. For example, input 1 plus group 17_20 gives 0x000F0001, which
        /// is written as bytes 0x01, 0x00, 0x0F and 0x00. A group box writes all four bits of its
        /// nibble or none, so a partly set nibble on the device reads back unchecked and is then
        /// written as zero.
        /// </summary>
        private void bChannelSelSet_Click(object sender, EventArgs e)
        {
            UInt32 value = 0;
			UsbWriteMemoryMsg msg = null;
			UInt32 address;
			byte data;
			System.TimeoutException tex = null;
			UInt32 DeviceID = 0;
			value = 0;
			data = 0;
			address = 0;
	        value |= checkInput1.Checked ? ((UInt32)(0x01)) : ((UInt32)(0x00));
	        if (checkInput2.Checked) value |= 0x02;
	        if (checkInput3.Checked) value |= 0x04;
	        if (checkInput4.Checked) value |= 0x08;
	        if (checkInput5.Checked) value |= 0x10;
	        if (checkInput6.Checked) value |= 0x20;
	        if (checkInput7.Checked) value |= 0x40;
	        if (checkInput8.Checked) value |= 0x80;
	        if (checkInput9.Checked) value |= 0x100;
	        if (checkInput10.Checked) value |= 0x200;
	        if (checkInput11.Checked) value |= 0x400;
	        if (checkInput12.Checked) value |= 0x800;
	        if (checkInput13.Checked) value |= 0x1000;
	        if (checkInput14.Checked) value |= 0x2000;
	        if (checkInput15.Checked) value |= 0x4000;
	        if (checkInput16.Checked) value |= 0x8000;
	        if (checkInput17_20.Checked) value |= 0xF0000;
	        if (checkInput21_24.Checked) value |= 0xF00000;
	        if (checkInput25_28.Checked) value |= 0xF000000;
	        if (checkInput29_32.Checked) value |= 0xF0000000;
			if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out DeviceID)) {
				busyStart();
				msg = null;
				try {
					for (int ctr=0; ctr<4; ctr++) {
            			address = (UInt32)(ctr + 0x100);
			        	// ctr << 3 turns the byte index into a bit shift. For example, ctr 2
			        	// shifts right by 16, so bits 16 to 23 go to address 0x102.
			        	data = (byte)(value >> (ctr << 3));
			            msg = new UsbWriteMemoryMsg(DeviceID, UsbMemoryMsg.MemoryType.XRAM, address, data);
			            stream.SendBlocking(msg);
					}
	            } catch (System.TimeoutException ex) {
					tex = ex;
					handleTimeout(tex, msg);
				}
				busyEnd();
			} else {
				System.Windows.Forms.MessageBox.Show("Failed to parse value");
			}
        }

        /// <summary>
        /// Resets only the on-screen fields; nothing is sent to the device.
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
        /// Runs the single get handlers in sequence. Each one parses the device ID, manages the
        /// busy state and reports its own errors, so a failure in one does not stop the next.
        /// Channel selection, config and channel mask are read only when the WiDAQ type is
        /// selected.
        /// </summary>
        private void bAllSettingsGet_Click(object sender, EventArgs e)
        {
			bGetChannel_Click(this, EventArgs.Empty);
			bGetPAN_Click(this, EventArgs.Empty);
			bGetTimer_Click(this, EventArgs.Empty);
			if (rTypeWiDAQ.Checked) {
				bChannelSelGet_Click(this, EventArgs.Empty);
				bConfigGet_Click(this, EventArgs.Empty);
				bChannelMaskGet_Click(this, EventArgs.Empty);
			}
        }

        /// <summary>
        /// Mirrors bAllSettingsGet_Click, running each set handler in turn, with the WiDAQ-only
        /// writes gated on rTypeWiDAQ.
        /// </summary>
        private void bAllSettingsSet_Click(object sender, EventArgs e)
        {
			bSetChannel_Click(this, EventArgs.Empty);
			bSetPAN_Click(this, EventArgs.Empty);
			bSetTimer_Click(this, EventArgs.Empty);
			if (rTypeWiDAQ.Checked) {
				bChannelSelSet_Click(this, EventArgs.Empty);
				bConfigSet_Click(this, EventArgs.Empty);
				bChannelMaskSet_Click(this, EventArgs.Empty);
	        }
        }

        /// <summary>
        /// Gives the result box Ctrl+A select-all.
        /// </summary>
        private void tTestingResult_KeyDown(object sender, KeyEventArgs e)
        {
	        if ((e.Control) && (e.KeyCode == System.Windows.Forms.Keys.A)) {
	        	tTestingResult.SelectAll();
			}
        }

        /// <summary>
        /// Dumps XRAM to XML as a WiDAQConfig root holding one Memory element per address, each
        /// with Address and Value children. In hex mode both values are written as lowercase hex
        /// with no prefix, so 0x1A becomes "1a"; otherwise they are written in decimal. If the node
        /// ID fails to parse, or the dialog is cancelled, nothing happens and no message is shown.
        /// </summary>
        private void bReadFullMemory_Click(object sender, EventArgs e)
        {
        	XmlTextWriter writer;
        	UInt32 address;
        	UsbReadMemoryMsg msg;
        	int ctr;
        	UInt32 DeviceID = 0;
        	bool successful = true;
			System.TimeoutException tex = null;
			DeviceID = 0;
        	successful = true;
			if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out DeviceID)) {
				if (radioHex.Checked) {
					saveFileDialogReadFullMemory.FileName = DeviceID.ToString() + "_memory_hex.xml";
				} else {
					saveFileDialogReadFullMemory.FileName = DeviceID.ToString() + "_memory_dec.xml";
				}
				if (saveFileDialogReadFullMemory.ShowDialog() == DialogResult.OK) {
					string filename = saveFileDialogReadFullMemory.FileName;
					busyStart();
					writer = new XmlTextWriter(filename, Encoding.ASCII);
					progressReadFullMemory.Value = 0;
					// 0x240 - 0xF0 + 1 = 337 addresses. The bar advances once per address, so it
					// reaches exactly its maximum after the last read.
					progressReadFullMemory.Maximum = 337;
						writer.WriteStartElement("WiDAQConfig");
			            // One message is created with address 0 and re-addressed on each pass.
			            msg = new UsbReadMemoryMsg(DeviceID, UsbMemoryMsg.MemoryType.XRAM, 0);
						try {
				        	for (address = 0xF0; address <= 0x240; address++) {
				            	msg.Address = address;
					            stream.SendBlocking(msg);
								ctr = progressReadFullMemory.Value;
								progressReadFullMemory.Value = ++ctr;
								writer.WriteStartElement("Memory");
									writer.WriteStartElement("Address");
									if (radioHex.Checked) {
										writer.WriteValue(Convert.ToString((int)address, 16));
									} else {
										writer.WriteValue(address.ToString());
									}
									writer.WriteEndElement();
									writer.WriteStartElement("Value");
									if (radioHex.Checked) {
										writer.WriteValue(Convert.ToString((int)msg.Value, 16));
									} else {
										writer.WriteValue((int)msg.Value);
									}
									writer.WriteEndElement();
								writer.WriteEndElement();
							}
			            } catch (System.TimeoutException ex) {
							tex = ex;
							handleTimeout(tex, msg);
							successful = false;
						}
						// The root element is closed after the catch, so the file stays
						// well-formed even after a timeout; it then holds only the addresses read
						// so far.
						writer.WriteEndElement();
					writer.Close();
					busyEnd();
					if (successful) {
						System.Windows.Forms.MessageBox.Show("Read Sucessful");
					}
				}
			}
        }

        /// <summary>
        /// The same device time fills both pickers: one shows the date part and the other the time
        /// part.
        /// </summary>
        private void bTimeGet_Click(object sender, EventArgs e)
        {
            UInt32 DeviceID = 0;
            if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out DeviceID)) {
	            busyStart();
		        UsbGetTimeMsg msg = new UsbGetTimeMsg(DeviceID);
	            try {
		            stream.SendBlocking(msg);
		            dtpDate.Value = msg.Value;
		            dtpTime.Value = msg.Value;
	            } catch (System.TimeoutException ex) {
					handleTimeout(ex, msg);
				}
				busyEnd();
			} else {
	            System.Windows.Forms.MessageBox.Show("Unable to parse node ID");
				return;
			}
        }
        
        /// <summary>
        /// Joins the date from dtpDate with the time of day from dtpTime. For example, day D with a
        /// time picker showing 14:30 on any day gives D at 14:30. ToUniversalTime then treats an
        /// Unspecified or Local value as local time, so localtime holds the UTC result.
        /// sendNoResponse waits for no reply, so no timeout is caught here.
        /// </summary>
        private void bTimeSet_Click(object sender, EventArgs e)
        {
			DateTime localtime;
			UsbSetTimeMsg msg;
            DateTime new_time;
            TimeSpan time_of_day;
            DateTime just_date;
            UInt32 DeviceID = 0;
            if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out DeviceID)) {
				busyStart();
                just_date = dtpTime.Value.Date;
                time_of_day = dtpTime.Value - just_date;
                new_time = dtpDate.Value.Date + time_of_day;
                localtime = new_time.ToUniversalTime();                
		        msg = new UsbSetTimeMsg(DeviceID, localtime);
				sendNoResponse(msg);
				busyEnd();
			} else {
	            System.Windows.Forms.MessageBox.Show("Unable to parse node ID");
				return;
			}
        }

        // RU
        private void bRUFileSel_Click(object sender, EventArgs e)
        {
            // The chosen path is kept only in tRUFile, which bRUProgram_Click reads for each
            // transmission pass.
            if (openFileDialogRU.ShowDialog() == DialogResult.OK) {
                tRUFile.Text = openFileDialogRU.FileName;
            }
        }

        /// <summary>
        /// Drives the upgrade transfer. crc_remainder is seeded with 0xFFFFFFFF before anything is
        /// sent. Both flash addresses must parse, and the progress bar spans (end - start) + 248
        /// steps across the two phases.
        /// </summary>
        private void bRUProgram_Click(object sender, EventArgs e)
        {
			UsbRUEnterUpgradeModeMsg msg;

			UInt32 start_addr;
			UInt32 end_addr;
			UInt32 DeviceID;		

			DeviceID = 0;
			crc_remainder = 0xFFFFFFFF;
			if (tRUFile.Text == "") {
				System.Windows.Forms.MessageBox.Show("Invalid Image File");
			} else {
				if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out DeviceID)) {
					if ((UInt32.TryParse(tRUFlashStart.Text, numStyle, cultureInfo, out start_addr)) && (UInt32.TryParse(tRUFlashEnd.Text, numStyle, cultureInfo, out end_addr))) {
						tLocalCRC.Text = "";
						busyStart();
            			progressRU.Value = 0;
						progressRU.Maximum = (int)((end_addr - start_addr) + 248);
						
            			msg = new UsbRUEnterUpgradeModeMsg(DeviceID);
			            try {
            				stream.SendBlocking(msg);
			            } catch (System.TimeoutException ex) {
							handleTimeout(ex, msg);
							busyEnd();
							return;
						}
						
            			// A nonzero status aborts before any image data is sent.
            			if (msg.Status != 0) {
            				System.Windows.Forms.MessageBox.Show("WiDAQ was unable to enter into remote upgrade mode.");
            				busyEnd();
            			} else {
							RU_last_address = start_addr;
							last_crc_remainder = crc_remainder;
							// The loop repeats while transmithex returns 1; each pass resumes
							// from RU_last_address, and crc_remainder is reset to
							// last_crc_remainder so a retried chunk is not folded into the CRC
							// twice. A 2, every address set timed out, ends the upgrade.
							int rv;
							while (0 != (rv = transmithex(tRUFile.Text, DeviceID, RU_last_address, end_addr, 0x1040, 0x0))) {
								if (2 == rv) {
									System.Windows.Forms.MessageBox.Show("Remote upgrade timed out");
									busyEnd();
									return;
								}
								// Progress counts from 0x1040. This equals the distance covered in
								// the flash range when start_addr is 0x1040.
								progressRU.Value = (int)RU_last_address - 0x1040;
								crc_remainder = last_crc_remainder;
						    }
							// The second phase sends 0xF00000 to 0xF000F0 with 0xF00000 and 0xDD00
							// as the last two arguments. crc_remainder is not reseeded, so the CRC
							// runs on across both ranges.
							RU_last_address = 0xF00000;
							last_crc_remainder = crc_remainder;
							while (0 != (rv = transmithex(tRUFile.Text, DeviceID, RU_last_address, 0xF000F0, 0xF00000, 0xDD00))) {
								if (2 == rv) {
									System.Windows.Forms.MessageBox.Show("Remote upgrade timed out");
									busyEnd();
									return;
								}
				        		// Progress continues from the first phase. At 0xF00000 it reads
				        		// (end - start) + 8, and at 0xF000F0 it reads (end - start) +
				        		// 0xF8, which is exactly the maximum set earlier.
				        		progressRU.Value = (int)(RU_last_address + (end_addr - start_addr)) - 0xEFFFF8;
								crc_remainder = last_crc_remainder;
							}
							// This text is what bRUProgramImage_Click compares with tRemoteCRC.
							tLocalCRC.Text = toBase(crc_remainder);
							System.Windows.Forms.MessageBox.Show("Finished Program");
							busyEnd();
            			}
            		} else {
            			System.Windows.Forms.MessageBox.Show("Invalid Flash Start/End address");
            		}
            	}
			}
        }

        /// <summary>
        /// Asks the device for the CRC over the configured flash range and shows it through toBase.
        /// Because the local CRC is shown the same way, the two strings can be compared directly.
        /// </summary>
        private void bRUGetCRC_Click(object sender, EventArgs e)
        {
            UsbRUGetCRCMsg msg;
			System.TimeoutException tex = null;
			UInt32 end_addr;
			UInt32 start_addr;
            UInt32 DeviceID = 0;
            if (!UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out DeviceID)) {
	            System.Windows.Forms.MessageBox.Show("Invalid node ID");
	            return;
			}
			    
			if ((UInt32.TryParse(tRUFlashStart.Text, numStyle, cultureInfo, out start_addr)) && (UInt32.TryParse(tRUFlashEnd.Text, numStyle, cultureInfo, out end_addr))) {
				busyStart();
				tRemoteCRC.Text = "";
            	// The addresses are sent as 16-bit offsets from 0x1040. For example, start 0x1040
            	// and end 0x5040 are sent as 0x0000 and 0x4000.
            	msg = new UsbRUGetCRCMsg(DeviceID, (UInt16)(start_addr-0x1040), (UInt16)(end_addr-0x1040));
	            try {
		            stream.SendBlocking(msg);
		            tRemoteCRC.Text = toBase(msg.crc);
            	} catch (System.TimeoutException ex) {
					tex = ex;
					handleTimeout(tex, msg);
				}
				busyEnd();
			} else {
		        System.Windows.Forms.MessageBox.Show("Invalid Flash Start/End address");
		        return;
			}
        }

        /// <summary>
        /// Commands the device to program the uploaded image. It refuses when no local CRC has been
        /// computed, or when the local and remote CRC strings differ by even one character.
        /// </summary>
        private void bRUProgramImage_Click(object sender, EventArgs e)
        {
            UsbRUProgramImageMsg msg;
            System.TimeoutException tex = null;

            UInt32 DeviceID = 0;
            if (!UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out DeviceID)) {
	            System.Windows.Forms.MessageBox.Show("Invalid node ID");
	            return;
	        }
		        
			if ((tLocalCRC.Text != tRemoteCRC.Text) || (tLocalCRC.Text == "")) {
            	System.Windows.Forms.MessageBox.Show("Failed CRC check.");
            } else {
				busyStart();
            	msg = new UsbRUProgramImageMsg(DeviceID);
	            try {
		            stream.SendBlocking(msg);
            	} catch (System.TimeoutException ex) {
					tex = ex;
					handleTimeout(tex, msg);
				}
				busyEnd();
			}
        }

        /// <summary>
        /// Closes the hosting form when the device disconnects.
        /// </summary>
        private void WiKey_Disconnected(object sender, EventArgs e)
        {
            this.ParentForm.Close();
        }
    }
}

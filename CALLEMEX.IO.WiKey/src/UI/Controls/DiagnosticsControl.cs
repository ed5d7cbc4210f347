/*
 * Provides a WinForms panel for inspecting and configuring devices over a WiKey stream. Most
 * buttons follow one path: parse a node ID from cboDeviceID, build a Usb message, send it with
 * SendBlocking, then show the reply or a timeout dialog. Two shared fields set how numbers are
 * read and shown: numStyle for parsing and radix for display, both switched together by
 * changeHexDec. A superUser flag, set by the constructor or toggled by a Ctrl+Alt click on Reset,
 * enables the privileged groups. transmithex streams an Intel-HEX image to a node and keeps a
 * running CRC-32 in crc_remainder; the constructor subscribes to Disconnected and Dispose
 * unsubscribes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;


namespace CALLEMEX.IO.WiKey.UI.Controls
{
	public partial class DiagnosticsControl : UserControl
	{
		private IContainer components;
		/// <summary>
		/// Style used to parse user-entered numbers. changeHexDec switches it between HexNumber and
		/// Any together with radix.
		/// </summary>
		private NumberStyles numStyle;
		/// <summary>
		/// Display base, 10 or 16, used by toBase and by the Get handlers when formatting replies.
		/// </summary>
		private int radix;
		/// <summary>
		/// Set by transmithex to start, then to the image address of each 256-aligned record it
		/// re-addresses.
		/// </summary>
		private uint RU_last_address;
		private CultureInfo cultureInfo;
		private Queue<WiDAQTest> widaqTests;
		private WiDAQTest runningTest;
		private bool superUser;
		private static int[] crc_table;
		/// <summary>
		/// Running CRC-32 state. transmithex only folds bytes into it and never resets it, so a
		/// caller must set the starting value before a transfer.
		/// </summary>
		private uint crc_remainder;
		/// <summary>
		/// Snapshot of crc_remainder taken just before each 256-aligned record, so it holds the CRC
		/// of all bytes sent before that block.
		/// </summary>
		private uint last_crc_remainder;
		private WiKey stream;

		/// <summary>
		/// The kinds of scripted test, as WiDAQTest.type holds them.
		/// </summary>
		private static class Types
		{
			public const int Read = 0;
			public const int Noise = 1;
			public const int Message = 2;
		}

		/// <summary>
		/// Fills crc_table: the reflected CRC-32 table (polynomial 0xEDB88320) that transmithex
		/// folds each image byte with.
		/// </summary>
		static DiagnosticsControl()
		{
			crc_table = new int[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
				{
					// Each of the 8 steps shifts right and XORs in the polynomial when the dropped
					// bit was 1. Example: n = 0x80 shifts down to 1 in seven steps, and the eighth
					// step gives 0xEDB88320, so crc_table[128] = 0xEDB88320.
					c = ((c & 1) != 0) ? (0xEDB88320 ^ (c >> 1)) : (c >> 1);
				}
				// Stored as int, so entries with the top bit set are negative. The (uint) cast in
				// transmithex restores the same 32 bits.
				crc_table[n] = (int)c;
			}
		}

		/// <summary>
		/// stream must be non-null, because it is dereferenced at the end to subscribe to
		/// Disconnected.
		/// </summary>
		public DiagnosticsControl(WiKey stream, bool superUser)
		{
			InitializeComponent();
			numStyle = NumberStyles.Any;
			cultureInfo = CultureInfo.CurrentCulture;
			widaqTests = new Queue<WiDAQTest>();
			radix = 10;
			this.stream = stream;
            this.superUser = superUser;
            bReset.BackColor = superUser ? SystemColors.Info : Color.Transparent;
            grpChangeID.Enabled = superUser;
            grpTime.Enabled = grpRU.Enabled = superUser;
			toolUSBDiagnostics.SetToolTip(bGetWirelessID, "Locate devices in Diagnostics Mode (using PAN broadcast)");
			toolUSBDiagnostics.SetToolTip(bGetUsbID, "Locates the device ID on the USB bus");
			toolUSBDiagnostics.SetToolTip(bSetChannel, "Setting channel does not take effect until device is reset");
			toolUSBDiagnostics.SetToolTip(bSetPAN, "Setting PAN does not take effect until after device is reset");
			toolUSBDiagnostics.SetToolTip(bReset, "Resets device.  JalviRen needs to reconnect to USB devices ");
			toolUSBDiagnostics.SetToolTip(bSetTimer, "USB devices use timer immediately. Wireless devices need to be reset");
			toolUSBDiagnostics.SetToolTip(bConfigXML, "Only WiDAQ's can be configure with the tool\n Reset is required after configuration for setting to take affect");
			toolUSBDiagnostics.SetToolTip(bConfigSet, "A reset is required for configuration settings to take effect");
			
			// These groups start disabled. bReset_Click's superuser toggle re-enables grpConfigXML
			// and grpTesting when the WiDAQ type is checked.
			grpChannelMask.Enabled = false;
			grpInputConfig.Enabled = false;
			grpConfigXML.Enabled = false;
			grpChannelSel.Enabled = false;
			grpTesting.Enabled = false;
			grpConfig.Enabled = false;
			grpReading.Enabled = false;
			cboMemoryType.SelectedIndex = 2;
            stream.Disconnected += new System.EventHandler(WiKey_Disconnected);
		}
		/// <summary>
		/// Leaves stream null and superUser false, so Dispose skips the unsubscription step.
		/// </summary>
		public DiagnosticsControl()
		{
			InitializeComponent();
			numStyle = NumberStyles.Any;
			cultureInfo = CultureInfo.CurrentCulture;
			widaqTests = new Queue<WiDAQTest>();
			radix = 10;
		}
        void diagnosticsCtl_Disposed()
        {
            if (components != null)
            {
                components.Dispose();
            }
            // Removing a new delegate instance works because delegate equality compares target and
            // method, not instance.
            stream.Disconnected -= new System.EventHandler(WiKey_Disconnected);
        }

		/// <summary>
		/// A control made for a stream ends its Disconnected subscription when it is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (stream != null))
			{
				diagnosticsCtl_Disposed();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Asks the USB-attached device for its own ID. On success that ID, in the current radix,
		/// becomes the only combo entry.
		/// </summary>
		private void bGetUsbID_Click(object sender, System.EventArgs e)
		{
			rTypeUSBMote.Checked = true;
			rTypeWiDAQ.Checked = false;
			this.busyStart();
			cboDeviceID.Items.Clear();
			UsbGetWiMoteIDMsg getid = new UsbGetWiMoteIDMsg();
			try
			{
				this.stream.SendBlocking(getid);
				this.cboDeviceID.Items.Add(this.toBase(getid.Recipient));
				this.cboDeviceID.SelectedIndex = 0;
			}
			catch (TimeoutException ex)
			{
				this.handleTimeout(ex, getid);
			}
			finally
			{
				// finally re-enables the control even when a non-timeout exception escapes.
				this.busyEnd();
			}
		}
		/// <summary>
		/// Handler for the hex/decimal radio buttons. It sets the parse style and display base
		/// first, then rewrites every numeric field so its shown value stays the same.
		/// </summary>
		private void changeHexDec(object sender, System.EventArgs e)
		{
			bool toHex = this.radioHex.Checked;
			if (toHex)
			{
				numStyle = NumberStyles.HexNumber;
				radix = 16;
			}
			else
			{
				numStyle = NumberStyles.Any;
				radix = 10;
			}
			this._changeHexToDecCBO(this.cboDeviceID, toHex);
			this.tChannel.Text = this._changeHexDexText(this.tChannel.Text, toHex);
			this.tPAN.Text = this._changeHexDexText(this.tPAN.Text, toHex);
			this.tChangeID.Text = this._changeHexDexText(this.tChangeID.Text, toHex);
			this.tMemoryAddr.Text = this._changeHexDexText(this.tMemoryAddr.Text, toHex);
			this.tMemoryValue.Text = this._changeHexDexText(this.tMemoryValue.Text, toHex);
			this.tReading.Text = this._changeHexDexText(this.tReading.Text, toHex);
			this.tRUFlashStart.Text = this._changeHexDexText(this.tRUFlashStart.Text, toHex);
			this.tRUFlashEnd.Text = this._changeHexDexText(this.tRUFlashEnd.Text, toHex);
			this.tRemoteCRC.Text = this._changeHexDexText(this.tRemoteCRC.Text, toHex);
			this.tLocalCRC.Text = this._changeHexDexText(this.tLocalCRC.Text, toHex);
		}
		/// <summary>
		/// Converts every list item and then the edit text. Text is saved before the items change
		/// and converted separately, so a typed value that isn't in the list is converted too.
		/// </summary>
		private void _changeHexToDecCBO(ComboBox cbo, bool toHex)
		{
			string text = cbo.Text;
			for (int i = 0; i < cbo.Items.Count; i++)
			{
				cbo.Items[i] = this._changeHexDexText((string)cbo.Items[i], toHex);
			}
			cbo.Text = this._changeHexDexText(text, toHex);
		}
		/// <summary>
		/// Toggles one value's text between bases: empty stays empty, and any parse failure,
		/// including overflow, gives "0". Example: "255" to hex gives "ff", and "ff" back to
		/// decimal gives "255".
		/// </summary>
		private string _changeHexDexText(string inText, bool toHex)
		{
			string result;
			try
			{
				if (inText == "")
				{
					result = "";
				}
				else
				{
					if (toHex)
					{
						// int.Parse accepts negatives, which Convert.ToString writes as
						// two's-complement hex. Example: "-1" becomes "ffffffff".
						result = Convert.ToString(int.Parse(inText), 16);
					}
					else
					{
						uint r = uint.Parse(inText, System.Globalization.NumberStyles.HexNumber);
						result = r.ToString();
					}
				}
			}
			catch (Exception)
			{
				result = "0";
			}
			return result;
		}
		/// <summary>
		/// Returns the selected item, or the typed text when SelectedIndex is -1, so both picked
		/// and hand-entered IDs are used.
		/// </summary>
		private string cboValue(ComboBox cbo)
		{
			int i = cbo.SelectedIndex;
			string result;
			if (i == -1)
			{
				result = cbo.Text;
			}
			else
			{
				result = (string)cbo.Items[i];
			}
			return result;
		}
		/// <summary>
		/// The cast to int means IDs of 2^31 or more display as negative in decimal. Example:
		/// 0x80000000 shows as "-2147483648", but as "80000000" in hex.
		/// </summary>
		private string toBase(uint val)
		{
			return Convert.ToString((int)val, this.radix);
		}
		private void handleTimeout(System.TimeoutException to, CALLEMEXMsg msg)
		{
			string msg2 = "Response not received in time";
			string caption;
			// The caption is the entry assembly's name, or "Error" when that name is empty.
			if (string.IsNullOrEmpty(Assembly.GetEntryAssembly().GetName().Name))
			{
				caption = "Error";
			}
			else
			{
				caption = Assembly.GetEntryAssembly().GetName().Name;
			}
			System.Windows.Forms.MessageBox.Show(msg2, caption);
		}
		/// <summary>
		/// Returns false after showing the timeout dialog, and true when the send completes.
		/// </summary>
		private bool sendNoResponse(CALLEMEXUnicastMsg msg)
		{
			bool result = true;
			try
			{
				this.stream.SendBlocking(msg);
			}
			catch (TimeoutException ex)
			{
				result = false;
				this.handleTimeout(ex, msg);
			}
			return result;
		}
		/// <summary>
		/// Result codes: 0 when the device echoes the requested address, 1 when it replies with a
		/// different RetrAddress, 2 when every try times out or max_retransmits is 0 or less.
		/// Example: with 4 tries, three timeouts and then a matching reply return 0.
		/// </summary>
		private int sendRUAddress(uint nodeid, uint address, int max_retransmits)
		{
			int num = 2;
			UsbRUSetAddressMsg setAddrMsg = new UsbRUSetAddressMsg(nodeid, address);
			if (0 < max_retransmits)
			{
				int i = 0;
				while (i < max_retransmits)
				{
					if (this.sendRUCmd(setAddrMsg))
					{
						if (setAddrMsg.Address == setAddrMsg.RetrAddress)
						{
							num = 0;
							break;
						}
						num = 1;
						break;
					}
					else
					{
						i++;
					}
				}
			}
			return num;
		}
		/// <summary>
		/// Silent version of sendNoResponse. A timeout becomes false with no dialog, so callers can
		/// retry or abort.
		/// </summary>
		private bool sendRUCmd(CALLEMEXUnicastMsg msg)
		{
			bool result;
			try
			{
				this.stream.SendBlocking(msg);
			}
			catch (TimeoutException)
			{
				result = false;
				return result;
			}
			result = true;
			return result;
		}
		/// <summary>
		/// Streams an Intel-HEX image to the node and folds every byte inside [start, end) into
		/// crc_remainder. Returns sendRUAddress's 1 or 2 when an address set fails after 4 tries, 1
		/// when a data message times out, and 0 when the whole file was read.
		/// </summary>
		private int transmithex(string filename, uint nodeid, uint start, uint end, uint @base, uint address_offset)
		{
			// The file is opened before the try block, so a missing file throws to the caller
			// before any address is sent.
			FileStream FILE_IN = new FileStream(filename, System.IO.FileMode.Open);
			System.IO.StreamReader FILE_inp = new System.IO.StreamReader(FILE_IN);
			try
			{
				UsbRUWriteImageDataMsg msg = new UsbRUWriteImageDataMsg(nodeid, 0);
				uint data_length = 0u;
				uint data_addr = 0u;
				string segment_base = "";
				this.RU_last_address = start;
				// Maps the image address to a device address. Example: start 0x1000, base 0x0800
				// and offset 0 give device address 0x0800. If start is below base, the uint
				// subtraction wraps.
				uint base_address = address_offset + (start - @base);
				uint cur_address = base_address;
				int addressResult;
				if (0 != (addressResult = this.sendRUAddress(nodeid, base_address, 4)))
				{
					return addressResult;
				}
				string readbuf;
				while ((readbuf = FILE_inp.ReadLine()) != null)
				{
					// Intel-HEX record layout is ':LLAAAATT', with data from character 9. A line
					// shorter than 9 characters makes Substring throw, and a failed TryParse
					// leaves 0.
					string str_length = readbuf.Substring(1, 2);
					string str_addr = readbuf.Substring(3, 4);
					string str_type = readbuf.Substring(7, 2);
					uint.TryParse(str_length, System.Globalization.NumberStyles.HexNumber, this.cultureInfo, out data_length);
					// The extended base is prepended as hex text. Example: base "0001" and offset
					// "2000" parse as 0x12000.
					uint.TryParse(segment_base + str_addr, System.Globalization.NumberStyles.HexNumber, this.cultureInfo, out data_addr);
					uint rec_type;
					uint.TryParse(str_type, System.Globalization.NumberStyles.HexNumber, this.cultureInfo, out rec_type);
					// Type 4 is the extended linear address record; its 2×length hex characters
					// become the new segment_base.
					if (rec_type == 4u)
					{
						segment_base = readbuf.Substring(9, (int)(data_length << 1));
					}
					else
					{
						// Only data records that overlap [start, end) are processed. The >= lets a
						// record that ends exactly at start pass this test, but the per-byte check
						// below still skips its bytes.
						if (rec_type == 0u && data_addr + data_length >= start && data_addr < end)
						{
							// A record starting on a 256-byte boundary resends cur_address, so the
							// device's write pointer is resynchronised at each page. The CRC is
							// snapshotted before that page's bytes are folded in.
							if (0u == (data_addr & 255u))
							{
								if (0 != (addressResult = this.sendRUAddress(nodeid, cur_address, 4)))
								{
									return addressResult;
								}
								this.last_crc_remainder = this.crc_remainder;
								this.RU_last_address = data_addr;
							}
							int i = 0;
							int j = 9;
							// j walks the hex text two characters per byte: byte i sits at
							// characters 9+2i and 10+2i.
							while ((uint)i < data_length)
							{
								uint seg_addr = data_addr + (uint)i;
								if (seg_addr >= start && seg_addr < end)
								{
									uint data_element;
									uint.TryParse(readbuf.Substring(j, 2), System.Globalization.NumberStyles.HexNumber, this.cultureInfo, out data_element);
									// Reflected CRC-32 step: the low byte of the remainder XOR the
									// data byte selects a table entry, which is XORed with the
									// remainder shifted right 8.
									this.crc_remainder = (this.crc_remainder >> 8 ^ (uint)crc_table[(byte)this.crc_remainder ^ (byte)data_element]);
									// msg.Length counts the bytes already placed, so the bytes
									// fill d1 to d8 in order.
									switch (msg.Length)
									{
									case 0:
										msg.d1 = (byte)data_element;
										break;
									case 1:
										msg.d2 = (byte)data_element;
										break;
									case 2:
										msg.d3 = (byte)data_element;
										break;
									case 3:
										msg.d4 = (byte)data_element;
										break;
									case 4:
										msg.d5 = (byte)data_element;
										break;
									case 5:
										msg.d6 = (byte)data_element;
										break;
									case 6:
										msg.d7 = (byte)data_element;
										break;
									case 7:
										msg.d8 = (byte)data_element;
										break;
									}
									msg.Length = (byte)(msg.Length + 1u);
									// Increments once per in-range byte. progressRU.Maximum must
									// cover the byte count, or ProgressBar throws
									// ArgumentOutOfRangeException.
									this.progressRU.Value++;
									if (msg.Length == 8)
									{
										if (!this.sendRUCmd(msg))
										{
											return 1;
										}
										// cur_address advances by 8 after each full message,
										// tracking the device address for the next page resync.
										cur_address = msg.Length + cur_address;
										msg.Length = 0;
									}
								}
								i++;
								j += 2;
							}
							// A partial message is flushed at the end of every record, so no
							// message spans two records. Example: a 0x0C-byte record sends 8
							// bytes, then 4, and cur_address advances by 12.
							if (msg.Length != 0)
							{
								if (!this.sendRUCmd(msg))
								{
									return 1;
								}
								cur_address = msg.Length + cur_address;
								msg.Length = 0;
							}
						}
					}
				}
				return 0;
			}
			finally
			{
				// Runs on every exit, including the early returns, so the file handle is released.
				FILE_inp.Close();
				FILE_IN.Close();
			}
		}
		/// <summary>
		/// Blocks further clicks and shows a wait cursor while SendBlocking runs on the UI thread.
		/// busyEnd undoes both.
		/// </summary>
		private void busyStart()
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			this.Enabled = false;
		}
		private void busyEnd()
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			this.Enabled = true;
		}
		private void bGetChannel_Click(object sender, EventArgs e)
		{
			System.TimeoutException ex = null;
			uint destId = 0u;
			bool success = uint.TryParse(this.cboValue(this.cboDeviceID), numStyle, this.cultureInfo, out destId);
			if (success)
			{
				this.busyStart();
				UsbGetChannelMsg msg = new UsbGetChannelMsg(destId);
				try
				{
					this.stream.SendBlocking(msg);
					// The channel is shown in the current radix.
					this.tChannel.Text = Convert.ToString(msg.Channel, this.radix);
				}
				catch (TimeoutException ex2)
				{
					ex = ex2;
					this.handleTimeout(ex, msg);
				}
				this.busyEnd();
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Failed to parse Node ID");
				this.busyEnd();
			}
		}
		private void bSetChannel_Click(object sender, System.EventArgs e)
		{
			uint destid = 0u;
			byte channel = 0;
			bool channelsuccess = uint.TryParse(this.cboValue(this.cboDeviceID), numStyle, this.cultureInfo, out destid);
			// The channel parses as a byte, so values above 255 fail and show the parse error.
			bool channel2 = byte.TryParse(this.tChannel.Text, numStyle, this.cultureInfo, out channel);
			if (channelsuccess && channel2)
			{
				this.busyStart();
				UsbSetChannelMsg msg = new UsbSetChannelMsg(destid, channel);
				this.sendNoResponse(msg);
				this.busyEnd();
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Failed to parse value");
			}
		}
		private void bGetPAN_Click(object sender, System.EventArgs e)
		{
			System.TimeoutException ex = null;
			uint destId = 0u;
			bool success = uint.TryParse(this.cboValue(this.cboDeviceID), numStyle, this.cultureInfo, out destId);
			if (success)
			{
				this.busyStart();
				UsbGetPANMsg msg = new UsbGetPANMsg(destId);
				try
				{
					this.stream.SendBlocking(msg);
					this.tPAN.Text = Convert.ToString((int)msg.PAN, this.radix);
				}
				catch (TimeoutException ex2)
				{
					ex = ex2;
					this.handleTimeout(ex, msg);
				}
				this.busyEnd();
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Failed to parse value");
			}
		}
		private void bSetPAN_Click(object sender, System.EventArgs e)
		{
			uint destid = 0u;
			uint pan = 0u;
			bool destidSuccess = uint.TryParse(this.cboValue(this.cboDeviceID), numStyle, this.cultureInfo, out destid);
			bool panSuccess = uint.TryParse(this.tPAN.Text, numStyle, this.cultureInfo, out pan);
			if (destidSuccess && panSuccess)
			{
				this.busyStart();
				// The PAN parses as uint and is cast to ushort, keeping only the low 16 bits.
				// Example: 0x12345 is sent as 0x2345.
				UsbSetPANMsg msg = new UsbSetPANMsg(destid, (ushort)pan);
				this.sendNoResponse(msg);
				this.busyEnd();
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Failed to parse value");
			}
		}
		private void bGetTimer_Click(object sender, System.EventArgs e)
		{
			System.TimeoutException ex = null;
			uint destId = 0u;
			bool success = uint.TryParse(this.cboValue(this.cboDeviceID), numStyle, this.cultureInfo, out destId);
			if (success)
			{
				this.busyStart();
				UsbGetAutonomousTimerMsg msg = new UsbGetAutonomousTimerMsg(destId);
				try
				{
					this.stream.SendBlocking(msg);
					// The device reports the timer in milliseconds and it is shown in seconds.
					// Example: 1500 shows as "1.5".
					double timer = (double)msg.Timer / 1000.0;
					this.tTimer.Text = timer.ToString();
				}
				catch (TimeoutException ex2)
				{
					ex = ex2;
					this.handleTimeout(ex, msg);
				}
				this.busyEnd();
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Failed to parse value");
				this.busyEnd();
			}
		}
		private void bSetTimer_Click(object sender, System.EventArgs e)
		{
			double timer = 0.0;
			uint destId = 0u;
			bool success = uint.TryParse(this.cboValue(this.cboDeviceID), numStyle, this.cultureInfo, out destId);
			// The timer always parses as a current-culture decimal, whatever the hex/decimal
			// setting.
			bool success2 = double.TryParse(this.tTimer.Text, out timer);
			if (success && success2)
			{
				if (timer >= 0.2)
				{
					this.busyStart();
					// Converts seconds to milliseconds, and the uint cast drops any fraction.
					// Example: 0.25 becomes 250, and 0.2005 becomes 200.
					timer *= 1000.0;
					UsbSetAutonomousTimerMsg msg = new UsbSetAutonomousTimerMsg(destId, (uint)timer);
					try
					{
						this.stream.SendBlocking(msg);
					}
					catch (TimeoutException ex)
					{
						this.handleTimeout(ex, msg);
					}
					this.busyEnd();
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("Minimum autonomous timer is 200ms");
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Failed to parse value");
			}
		}
		private void bChangeID_Click(object sender, System.EventArgs e)
		{
			System.TimeoutException ex = null;
			uint value = 0u;
			uint destId = 0u;
			bool destSuccess = uint.TryParse(this.cboValue(this.cboDeviceID), numStyle, this.cultureInfo, out destId);
			bool success = uint.TryParse(this.tChangeID.Text, numStyle, this.cultureInfo, out value);
			if (destSuccess && success)
			{
				UsbSetNodeIDMsg msg = new UsbSetNodeIDMsg(destId, value);
				try
				{
					this.stream.SendBlocking(msg);
				}
				catch (TimeoutException ex2)
				{
					ex = ex2;
					this.handleTimeout(ex, msg);
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Failed to parse value");
			}
			// Runs on both paths, restoring the default cursor and Enabled.
			this.busyEnd();
		}
		private void bReset_Click(object sender, EventArgs e)
		{
		    // A Ctrl+Alt click toggles superuser mode instead of resetting. The memory, testing
		    // and XML groups also require the WiDAQ type to be checked.
		    if ((Control.ModifierKeys & Keys.Alt) != 0 && (Control.ModifierKeys & Keys.Control) != 0)
		    {
                this.superUser = !this.superUser;
                this.grpConfigXML.Enabled = this.rTypeWiDAQ.Checked && this.superUser;
                this.grpTesting.Enabled = this.rTypeWiDAQ.Checked && this.superUser;
                this.grpReadFullMemory.Enabled = this.rTypeWiDAQ.Checked && this.superUser;
                this.grpMemory.Enabled = this.rTypeWiDAQ.Checked && this.superUser;
                this.grpChangeID.Enabled = this.superUser;
                this.grpTime.Enabled = this.grpRU.Enabled = this.superUser;
                bReset.BackColor = this.superUser ? SystemColors.Info : Color.Transparent;
		    }
		    else
		    {
		        uint destId = 0u;
		        bool success = uint.TryParse(this.cboValue(this.cboDeviceID), numStyle, this.cultureInfo, out destId);
		        if (success)
		        {
		            this.busyStart();
		            UsbResetMsg msg = new UsbResetMsg(destId);
		            try
		            {
		                this.stream.SendBlocking(msg);
		            }
		            catch (TimeoutException)
		            {
		            }
		            this.busyEnd();
		        }
		        else
		        {
		            System.Windows.Forms.MessageBox.Show("Failed to parse value");
		        }
		    }
		}
		private void bGetWirelessID_Click(object sender, System.EventArgs e)
		{
			this.busyStart();
			this.rTypeUSBMote.Checked = false;
			this.rTypeWiDAQ.Checked = true;
			UsbIdentifyBroadcastMsg msg = new UsbIdentifyBroadcastMsg();
			// Broadcast gathers every replying node ID into msg.Results, which is copied into an
			// array before the combo is refilled.
			this.stream.Broadcast(msg);
			uint[] results = new uint[msg.Results.Count];
			msg.Results.CopyTo(results, 0);
			this.cboDeviceID.Items.Clear();
			if (0 < results.Length)
			{
				int i = 0;
				while (i < results.Length)
				{
					string item = this.toBase(results[i]);
					this.cboDeviceID.Items.Add(item);
					// Setting SelectedIndex to 0 on each pass leaves the first found ID selected.
					this.cboDeviceID.SelectedIndex = 0;
					i++;
				}
			}
			if (results.Length == 0)
			{
				System.Windows.Forms.MessageBox.Show("No Devices found");
			}
			this.busyEnd();
		}
	}
}

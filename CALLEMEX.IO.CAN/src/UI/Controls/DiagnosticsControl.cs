/*
 * A Windows Forms diagnostics panel that sends CAN request messages to one node, chosen by ID,
 * through an ICallemexIOStream and shows the replies in its text boxes. Each button handler
 * follows the same path: it parses the node ID and any inputs with the shared numStyle and
 * cultureInfo, disables the control, sends a message with SendBlocking, and writes the result back
 * in the current radix. A TimeoutException is reported through handleTimeout. The Hex/Dec radio
 * buttons switch the number base used for parsing and display, and rewrite the values already on
 * screen. A superUser flag enables the memory, ID-change, time, testing, remote-update and
 * XML-config groups, and the XML loader writes address/value pairs from a file into the node's
 * EEPROM.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

#endregion

namespace CALLEMEX.IO.CAN.UI.Controls
{
    public partial class DiagnosticsControl : UserControl
    {
        /// <summary>
        /// Designer container that dm disposes, but only when it is not null.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Number style passed to every TryParse of a node ID, address or value; changeHexDec sets
        /// it to HexNumber or Any together with radix, so input is parsed in the same base that
        /// results are displayed in.
        /// </summary>
        private NumberStyles numStyle;

        /// <summary>
        /// Base (10 or 16) used by Convert.ToString and toBase when showing results; it must stay
        /// in step with numStyle, or values read back would be parsed in a different base than they
        /// were shown in.
        /// </summary>
        private int radix;
        /// <summary>
        /// Captured once in each constructor from the current culture and passed to every numeric
        /// TryParse alongside numStyle.
        /// </summary>
        private CultureInfo cultureInfo;

        private Queue<WiDAQTest> widaqTests;
        private WiDAQTest runningTest;

        /// <summary>
        /// Transport for every command: SendBlocking for messages addressed to one node, Broadcast
        /// for discovery. Only the two-argument constructor assigns it.
        /// </summary>
        private ICallemexIOStream stream;

        /// <summary>
        /// Decides whether the restricted groups are enabled; it is set by the constructor and
        /// flipped by an Alt+Ctrl click on Reset.
        /// </summary>
        private bool superUser;

        private uint RU_last_address;
        private static int[] crc_table;
        private uint crc_remainder;

        private CheckBox checkConfLogOverflow;
        private CheckBox checkConfEnableTime;
        private ComboBox cboMemoryType;
        private Label lMemoryBits;
        private RadioButton rMemoryBits32;
        private RadioButton rMemoryBits16;
        private RadioButton rMemoryBits8;
        private CheckBox checkConfClockPrescale;
        private CheckBox checkConfStandAlone;
        private CheckBox checkConfBlink;
        private CheckBox checkConfSyncTime;
        private RadioButton radioIC_speed4;
        private RadioButton radioIC_speed19;
        private GroupBox grpTime;
        private Button bTimeSet;
        private Button bTimeGet;
        private DateTimePicker dtpTime;
        private DateTimePicker dtpDate;
        private TextBox tNoise;
        private Label lNoise;
        private uint last_crc_remainder;
        private ComboBox cboDeviceID;
        private TextBox tChannel;
        private GroupBox grpChannel;
        private Button bGetChannel;
        private Button bSetChannel;
        private GroupBox grpPAN;
        private Button bSetPAN;
        private Button bGetPAN;
        private TextBox tPAN;
        private GroupBox grpTimer;
        private Button bSetTimer;
        private Button bGetTimer;
        private TextBox tTimer;
        private GroupBox grpChangeID;
        private Button bChangeID;
        private TextBox tChangeID;
        private Button bGetID;
        private RadioButton radioHex;
        private RadioButton radioDec;
        private Button bReset;
        private ToolTip toolUSBDiagnostics;
        private GroupBox grpMemory;
        private Button bSetMemory;
        private Button bGetMemory;
        private TextBox tMemoryAddr;
        private Label lMemoryAddress;
        private TextBox tMemoryValue;
        private Label lMemoryValue;
        private GroupBox grpConfigXML;
        private Button bConfigXML;
        private TextBox tConfigXML;
        private Label lCfongXML;
        private ProgressBar progressConfigXML;
        private OpenFileDialog openFileDialogXMLConfig;
        private Button bConfigXMLFile;
        private GroupBox grpReading;
        private Label lReading;
        private Label lReadingChannelTxt;
        private TextBox tReading;
        private Button bReading;
        private GroupBox grpTesting;
        private Label lTestingFileTxt;
        private TextBox tTestingResult;
        private ProgressBar progressTesting;
        private Button bTesting;
        private Button bTestFile;
        private TextBox tTestingFile;
        private OpenFileDialog openFileDialogTesting;
        private NumericUpDown nReadingChannel;
        private GroupBox grpConfig;
        private CheckBox checkConfInstall;
        private CheckBox checkConfDisableCH;
        private CheckBox checkConfReqAT;
        private CheckBox checkConfRoot;
        private CheckBox checkConfRadio;
        private CheckBox checkConfAutonomous;
        private CheckBox checkConfDisc;
        private CheckBox checkConf5V;
        private Button bConfigSet;
        private Button bConfigGet;
        private GroupBox grpChannelMask;
        private CheckBox checkRF26;
        private CheckBox checkRF25;
        private CheckBox checkRF24;
        private CheckBox checkRF23;
        private CheckBox checkRF22;
        private CheckBox checkRF21;
        private CheckBox checkRF20;
        private CheckBox checkRF19;
        private CheckBox checkRF18;
        private CheckBox checkRF17;
        private CheckBox checkRF16;
        private CheckBox checkRF15;
        private CheckBox checkRF14;
        private CheckBox checkRF13;
        private CheckBox checkRF12;
        private Button bChannelMaskSet;
        private Button bChannelMaskGet;
        private CheckBox checkRF11;
        private GroupBox grpbInputConfigFreq;
        private RadioButton radioIC_speed16;
        private RadioButton radioIC_speed62;
        private GroupBox grpbInputConfigSamples;
        private RadioButton radioIC_samples16;
        private RadioButton radioIC_samples1;
        private RadioButton radioIC_samples64;
        private RadioButton radioIC_samples32;
        private GroupBox grpbInputConfigPolarity;
        private RadioButton radioIC_polRev;
        private RadioButton radioIC_polTerm;
        private RadioButton radioIC_polForward;
        private RadioButton radioIC_polAvg;
        private GroupBox grpbInputConfigMode;
        private RadioButton radioIC_modeNoise;
        private RadioButton radioIC_modeGndRes;
        private RadioButton radioIC_modeComLeg;
        private RadioButton radioIC_modeNorm;
        private GroupBox grpInputConfig;
        private NumericUpDown nInputConfigChannel;
        private Button bInputConfigGet;
        private Button bInputConfigSet;
        private GroupBox grpChannelSel;
        private Button bChannelSelSet;
        private Button bChannelSelGet;
        private CheckBox checkInput4;
        private CheckBox checkInput3;
        private CheckBox checkInput2;
        private CheckBox checkInput1;
        private CheckBox checkInput6;
        private CheckBox checkInput5;
        private CheckBox checkInput8;
        private CheckBox checkInput7;
        private CheckBox checkInput10;
        private CheckBox checkInput9;
        private CheckBox checkInput12;
        private CheckBox checkInput11;
        private CheckBox checkInput14;
        private CheckBox checkInput13;
        private CheckBox checkInput16;
        private CheckBox checkInput15;
        private CheckBox checkInput29_32;
        private CheckBox checkInput25_28;
        private CheckBox checkInput21_24;
        private CheckBox checkInput17_20;
        private GroupBox grpHex;
        private GroupBox grpAllSettings;
        private Button bAllSettingsClear;
        private Button bAllSettingsSet;
        private Button bAllSettingsGet;
        private Label lTimerS;
        private GroupBox grpReadFullMemory;
        private Button bReadFullMemory;
        private ProgressBar progressReadFullMemory;
        private OpenFileDialog openFileDialogWriteFullMemory;
        private SaveFileDialog saveFileDialogReadFullMemory;
        private GroupBox grpRU;
        private Button bRUProgramImage;
        private Label lRemoteCRC;
        private TextBox tRemoteCRC;
        private Label lRULocalCRC;
        private TextBox tLocalCRC;
        private Button bRUGetCRC;
        private Label lFlash;
        private TextBox tRUFlashEnd;
        private TextBox tRUFlashStart;
        private Button tRUFileSel;
        private ProgressBar progressRU;
        private Button bRUProgram;
        private TextBox tRUFile;
        private OpenFileDialog openFileDialogRU;

        /// <summary>
        /// InitializeComponent must run before anything else here, because applySuperUserMode and
        /// the tooltip calls touch controls it creates; the control starts in decimal mode with a
        /// radix of 10.
        /// </summary>
        public DiagnosticsControl(ICallemexIOStream stream, bool superUser)
        {
            InitializeComponent();
            numStyle = NumberStyles.Any;
            cultureInfo = CultureInfo.CurrentCulture;
            widaqTests = new Queue<WiDAQTest>();
            radix = 10;
            this.superUser = superUser;
            applySuperUserMode();

            this.stream = stream;

                      // Tooltips warn that channel, PAN, timer and configuration changes only take
                      // effect after the node is reset.
                      toolUSBDiagnostics.SetToolTip(bGetID, "Locate devices on the CAN bus");
                      toolUSBDiagnostics.SetToolTip(bSetChannel, "Setting channel does not take effect until device is reset");
                      toolUSBDiagnostics.SetToolTip(bSetPAN, "Setting PAN does not take effect until after device is reset");
                      toolUSBDiagnostics.SetToolTip(bReset, "Resets a device.");
                      toolUSBDiagnostics.SetToolTip(bSetTimer, "USB devices use timer immediately. Wireless devices need to be reset");
                      toolUSBDiagnostics.SetToolTip(bConfigXML, "Only WiDAQ's can be configure with the tool\n Reset is required after configuration for setting to take affect");
                      toolUSBDiagnostics.SetToolTip(bConfigSet, "A reset is required for configuration settings to take effect");
        }

        /// <summary>
        /// Without a stream, superUser stays false and applySuperUserMode is not called, so the
        /// groups keep the enabled state that InitializeComponent gave them; any command button
        /// would then reach a null stream.
        /// </summary>
        public DiagnosticsControl()
        {
            InitializeComponent();
            numStyle = NumberStyles.Any;
            cultureInfo = CultureInfo.CurrentCulture;
            widaqTests = new Queue<WiDAQTest>();
            radix = 10;

        }

        /// <summary>
        /// Disposes the designer component container if one was created.
        /// </summary>
        private void dm()
        {
          if (components != null)
          {
            components.Dispose();
          }
        }

        /// <summary>
        /// Updates numStyle and radix first, then converts the combo box and each numeric text box
        /// to the new base. tTimer and tNoise are not converted, so the timer always stays in
        /// decimal seconds.
        /// </summary>
        private void changeHexDec(object sender, EventArgs e)
        {
            bool hexCheck = radioHex.Checked;

            if (hexCheck)
            {
                numStyle = NumberStyles.HexNumber;
                radix = 16;
            }
            else
            {
                numStyle = NumberStyles.Any;
                radix = 10;
            }

            _changeHexToDecCBO(cboDeviceID, hexCheck);

            tChannel.Text = _changeHexDexText(tChannel.Text, hexCheck);
            tPAN.Text = _changeHexDexText(tPAN.Text, hexCheck);
            tChangeID.Text = _changeHexDexText(tChangeID.Text, hexCheck);
            tMemoryAddr.Text = _changeHexDexText(tMemoryAddr.Text, hexCheck);
            tMemoryValue.Text = _changeHexDexText(tMemoryValue.Text, hexCheck);
            tReading.Text = _changeHexDexText(tReading.Text, hexCheck);
            tRUFlashStart.Text = _changeHexDexText(tRUFlashStart.Text, hexCheck);
            tRUFlashEnd.Text = _changeHexDexText(tRUFlashEnd.Text, hexCheck);
            tRemoteCRC.Text = _changeHexDexText(tRemoteCRC.Text, hexCheck);
            tLocalCRC.Text = _changeHexDexText(tLocalCRC.Text, hexCheck);
        }

        /// <summary>
        /// The typed Text is read before the items are rewritten and is converted on its own, so an
        /// ID typed by hand that is not in the list is converted as well.
        /// </summary>
        private void _changeHexToDecCBO(ComboBox cbo, bool toHex)
        {
            String text = cbo.Text;

            for (int i = 0; i < cbo.Items.Count; i++)
            {
                cbo.Items[i] = _changeHexDexText((String)cbo.Items[i], toHex);
            }

            cbo.Text = _changeHexDexText(text, toHex);
        }

        /// <summary>
        /// Converts one value between decimal and hex text; an empty string stays empty, and any
        /// value that fails to parse becomes "0", so a value typed in the wrong base is lost when
        /// the mode is switched.
        /// </summary>
        private string _changeHexDexText(String inText, bool toHex)
        {
            if (inText == "")
                return "";

            try
            {
                if (toHex)
                {
                    // Parses as signed decimal and formats as lowercase hex, e.g. "255" becomes
                    // "ff"; text that already contains hex letters, such as "1a", throws and falls
                    // back to "0".
                    string s = Convert.ToString(Int32.Parse(inText), 16);
                    return s;
                }
                else
                {
                    uint dec;

                    // Parses the hex text as unsigned, e.g. "ff" becomes "255"; a value too large
                    // for 32 bits throws and falls back to "0".
                    dec = UInt32.Parse(inText, NumberStyles.HexNumber);

                    return dec.ToString();
                }
            }
            catch (Exception)
            {
                return "0";
            }
        }

        /// <summary>
        /// Returns the selected list item when there is one, otherwise the text the user typed, so
        /// a node ID can be entered by hand without running discovery first.
        /// </summary>
        private string cboValue(ComboBox cbo)
        {
            int i = cbo.SelectedIndex;
            if (i == -1)
            {
                return cbo.Text;
            }
            return (string)cbo.Items[i];
        }

        /// <summary>
        /// Casts to int before formatting because Convert.ToString has no uint overload that takes
        /// a base; in hex mode the same bits print, e.g. 3000000000 shows as "b2d05e00".
        /// </summary>
        private string toBase(uint val)
        {
            return Convert.ToString((int)val, radix);
        }

        /// <summary>
        /// Shows a fixed timeout message box, with the entry assembly's name as its caption, or
        /// "Error" when that name is empty.
        /// </summary>
        private void handleTimeout(TimeoutException to, CALLEMEXMsg msg)
        {
            string appName = Assembly.GetEntryAssembly().GetName().Name;
            var name = string.IsNullOrEmpty(appName) ? "Error" : appName;
            MessageBox.Show("Response not received in time", name);
        }

        /// <summary>
        /// Sends a message whose reply carries no data; returns false after reporting a timeout.
        /// </summary>
        private bool sendNoResponse(CALLEMEXUnicastMsg msg)
        {
            var ok = true;
            try
            {
                stream.SendBlocking(msg);
            }
            catch (TimeoutException to)
            {
                ok = false;
                handleTimeout(to, msg);
            }
            return ok;
        }

        /// <summary>
        /// Enables or disables each restricted group as a block, and tints Reset with the Info
        /// colour as a visual cue that super-user mode is on.
        /// </summary>
        private void applySuperUserMode()
        {
            grpChangeID.Enabled = superUser;
            grpMemory.Enabled = superUser;
            grpReadFullMemory.Enabled = superUser;
            grpRU.Enabled = superUser;
            grpTesting.Enabled = superUser;
            grpTime.Enabled = superUser;
            grpConfigXML.Enabled = superUser;
            bReset.BackColor = superUser ? SystemColors.Info : Color.Transparent;
        }

        /// <summary>
        /// Disabling the whole UserControl also disables all of its child controls, so no second
        /// command can be started while a blocking send is running on the UI thread; busyEnd
        /// restores the control.
        /// </summary>
        private void busyStart()
        {
            Cursor.Current = Cursors.WaitCursor;
            Enabled = false;
        }

        private void busyEnd()
        {
            Cursor.Current = Cursors.Default;
            Enabled = true;
        }

        /// <summary>
        /// Asks the node for its radio channel and shows the reply in the current radix; a parse
        /// failure sends nothing.
        /// </summary>
        private void bGetChannel_Click(object sender, EventArgs e)
        {
            uint addr = 0;

            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out addr))
            {
                busyStart();
                CanGetChannelMsg msg = new CanGetChannelMsg(addr);
                try
                {
                    stream.SendBlocking(msg);
                    tChannel.Text = Convert.ToString(msg.Channel, radix);
                }
                catch (TimeoutException to)
                {
                    handleTimeout(to, msg);
                }
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse Node ID");
            }
        }

        /// <summary>
        /// The channel must parse as a byte, so a value above 255, such as 300, fails to parse and
        /// only the message box appears.
        /// </summary>
        private void bSetChannel_Click(object sender, EventArgs e)
        {
            uint addr = 0;
            byte chan = 0;

            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out addr) &&
                byte.TryParse(tChannel.Text, numStyle, cultureInfo, out chan))
            {
                busyStart();
                var msg = new CanSetChannelMsg(addr, chan);
                sendNoResponse(msg);
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        /// <summary>
        /// Reads one EEPROM byte at the fixed address 262, the same address that bSetPAN writes,
        /// and shows it in the current radix.
        /// </summary>
        private void bGetPAN_Click(object sender, EventArgs e)
        {
            uint addr = 0;

            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out addr))
            {
                busyStart();
                CanReadMemoryMsg msg = new CanReadMemoryMsg(addr, MemoryType.EEPROM, 262);
                try
                {
                    stream.SendBlocking(msg);
                    tPAN.Text = Convert.ToString(msg.Value, radix);
                }
                catch (TimeoutException to)
                {
                    handleTimeout(to, msg);
                }
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        private void bSetPAN_Click(object sender, EventArgs e)
        {
            uint addr = 0;
            uint pan = 0;

            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out addr) &&
                uint.TryParse(tPAN.Text, numStyle, cultureInfo, out pan))
            {
                busyStart();
                // The PAN is parsed as a uint, but only its low eight bits go into the write, e.g.
                // 300 is stored as 44.
                CanWriteMemoryMsg wmsg = new CanWriteMemoryMsg( addr, MemoryType.EEPROM, 262, (byte)pan );
                sendNoResponse(wmsg);
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        /// <summary>
        /// The node reports the timer in milliseconds, and the value is shown as decimal seconds
        /// whatever the radix.
        /// </summary>
        private void bGetTimer_Click(object sender, EventArgs e)
        {
            uint addr = 0;
            double seconds;

	          if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out addr))
	          {
	              busyStart();
	              CanGetAutonomousTimerMsg msg = new CanGetAutonomousTimerMsg(addr);
	              try
	              {
	                  stream.SendBlocking(msg);
	                  // E.g. a Timer of 1500 is displayed as 1.5.
	                  seconds = (double)msg.Timer / 1000;
						  double testing = seconds;
	                  tTimer.Text = testing.ToString();
	              }
	              catch (TimeoutException to)
	              {
	                  handleTimeout(to, msg);
	              }
	          }
	          else
	          {
	              MessageBox.Show("Failed to parse value");
	          }

            busyEnd();
        }

          /// <summary>
          /// The seconds are parsed with double.TryParse and the default style rather than
          /// numStyle, so hex mode does not affect this field.
          /// </summary>
          private void bSetTimer_Click(object sender, EventArgs e)
        {
            double seconds = 0;
            uint addr = 0;
            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out addr) &&
                double.TryParse(tTimer.Text, out seconds ) )
            {
                // Values under 0.2 s are rejected before anything is sent.
                if (seconds >= 0.2)
                {
                    busyStart();
                    // Converts to milliseconds; the uint cast drops the fraction, e.g. 0.2505 s is
                    // sent as 250.
                    seconds *= 1000;
                    CanSetAutonomousTimerMsg msg = new CanSetAutonomousTimerMsg(addr, (uint) seconds);
                    try
                    {
                        stream.SendBlocking(msg);
                    }
                    catch (TimeoutException to)
                    {
                        handleTimeout(to, msg);
                    }
                    busyEnd();
                }
                else
                {
                    MessageBox.Show("Minimum autonomous timer is 200ms");
                }
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        /// <summary>
        /// Sends the new node ID to the currently selected node; the combo box is not updated here,
        /// so Locate must be run again before the node can be addressed by its new ID.
        /// </summary>
        private void bChangeID_Click(object sender, EventArgs e)
        {
            uint newId;
            uint addr = 0;
            newId = 0;

            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out addr) &&
               uint.TryParse(tChangeID.Text, numStyle, cultureInfo, out newId))
            {
                var msg = new CanSetNodeIDMsg(addr, newId);
                try
                {
                    stream.SendBlocking(msg);
                }
                catch (TimeoutException to)
                {
                    handleTimeout(to, msg);
                }
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }

            busyEnd();
        }

        /// <summary>
        /// An Alt+Ctrl click toggles super-user mode instead of sending a reset.
        /// </summary>
        private void bReset_Click(object sender, EventArgs e)
        {
            //Is the user pressing Alt-Control
            if ((ModifierKeys & Keys.Alt) != 0 && (ModifierKeys & Keys.Control) != 0)
            {
                superUser = !superUser;
                applySuperUserMode();
            }
            else
            {
                uint addr = 0;

                if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out addr))
                {
                    busyStart();
                    var msg = new CanResetMsg(addr);
                    try
                    {
                        stream.SendBlocking(msg);
                    }
                    catch (TimeoutException)
                    {
                    }
                    busyEnd();
                }
                else
                {
                    MessageBox.Show("Failed to parse value");
                }
            }
        }

        /// <summary>
        /// Discovery needs no node ID: Broadcast fills msg.Results, and the list is cleared before
        /// it is refilled, so old IDs disappear even when no node answers.
        /// </summary>
        private void bGetID_Click(object sender, EventArgs e)
        {
            busyStart();

            var msg = new CanIdentifyBroadcastMsg();

            stream.Broadcast(msg);
            var ids = new uint[msg.Results.Count];
            msg.Results.CopyTo(ids, 0);

            cboDeviceID.Items.Clear();

            for (int i = 0; i < ids.Length; i++)
            {
                // IDs are added in the current radix, so the entries parse correctly with the
                // current numStyle when they are chosen.
                string txId = toBase(ids[i]);
                cboDeviceID.Items.Add(txId);
            }

            if (ids.Length == 0)
            {
                MessageBox.Show("No Devices found");
            }
            else
            {
                cboDeviceID.SelectedIndex = 0;
            }

            busyEnd();
        }

        /// <summary>
        /// Reads one byte per request at consecutive addresses and builds the value little-endian,
        /// the first byte lowest; e.g. 16-bit mode at address 0x10, with bytes 0x34 and 0x12, gives
        /// 0x1234.
        /// </summary>
        private void bGetMemory_Click(object sender, EventArgs e)
        {
            uint address = 0;
            uint addr = 0;
            uint val = 0;

            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out addr) &&
               uint.TryParse(tMemoryAddr.Text, numStyle, cultureInfo, out address))
            {
                busyStart();

                // The memory type is the combo box's SelectedIndex cast to MemoryType, so the
                // order of the combo box items must match the enum values.
                var msg = new CanReadMemoryMsg( addr, (MemoryType)cboMemoryType.SelectedIndex, address );
                try
                {
                    stream.SendBlocking(msg);
                    val = msg.Value;
                    // In 8-bit mode only the single read above is made.
                    if(rMemoryBits16.Checked || rMemoryBits32.Checked)
                    {
                        msg.Address++;
                        stream.SendBlocking(msg);
                        val |= (uint)msg.Value << 8;
                    }
                    if(rMemoryBits32.Checked)
                    {
                        msg.Address++;
                        stream.SendBlocking(msg);
                        val |= (uint)msg.Value << 16;
                        msg.Address++;
                        stream.SendBlocking(msg);
                        val |= (uint)msg.Value << 24;
                    }
                    tMemoryValue.Text = toBase( val );
                }
                catch (TimeoutException to)
                {
                    handleTimeout(to, msg);
                }
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        /// <summary>
        /// Writes the value as one, two or four separate byte writes to consecutive addresses,
        /// lowest byte first, matching the order that bGetMemory reads them back in.
        /// </summary>
        private void bSetMemory_Click(object sender, EventArgs e)
        {
            uint address = 0;
            uint addr = 0;
            uint val = 0;

            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out addr) &&
               uint.TryParse(tMemoryAddr.Text, numStyle, cultureInfo, out address) &&
               uint.TryParse(tMemoryValue.Text, numStyle, cultureInfo, out val))
            {
                busyStart();

                // The first write carries only the low byte, so in 8-bit mode any higher bits of
                // the entered value are dropped.
                var msg = new CanWriteMemoryMsg(addr, (MemoryType)cboMemoryType.SelectedIndex, address, (byte)val);
                try
                {
                    stream.SendBlocking(msg);
                    if(rMemoryBits16.Checked || rMemoryBits32.Checked)
                    {
                        msg.Address++;
                        // E.g. a value of 0x1234 in 16-bit mode writes 0x34 at the address and
                        // 0x12 at the address plus one.
                        msg.Value = (byte)(val >> 8);
                        stream.SendBlocking(msg);
                    }
                    if(rMemoryBits32.Checked)
                    {
                        msg.Address++;
                        msg.Value = (byte)(val >> 16);
                        stream.SendBlocking(msg);
                        msg.Value = (byte)(val >> 24);
                        msg.Address++;
                        stream.SendBlocking(msg);
                    }
                }
                catch (TimeoutException to)
                {
                    handleTimeout(to, msg);
                }
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
            busyEnd();
        }

        /// <summary>
        /// Reads the whole XML file into a queue of address/value pairs first, and writes them to
        /// the node's EEPROM only when every number in the file has parsed, so a bad file changes
        /// nothing on the device.
        /// </summary>
        private void bConfigXML_Click(object sender, EventArgs e)
        {
          bool parseResult = true;
          XmlTextReader textReader;
          Queue<WiDAQMemory> widaqQueue;
          uint tempValue = 0;
          uint addr = 0;
          byte value = 0;
          bool addressFound = false;
          bool valueFound = false;
          bool parseFileSuccess = true;
          WiDAQMemory tempWiDAQmemory = null;

          widaqQueue = new Queue<WiDAQMemory>();

          if (tConfigXML.Text == "")
              return;

          busyStart();

          textReader = new XmlTextReader(tConfigXML.Text);
          // With no resolver, external DTDs and entities referenced by the file are not fetched.
          textReader.XmlResolver = null;

          try
          {
            // A small state machine: an Address or Value start tag sets a flag, the next text node
            // is parsed into addr or value and clears the flag, and a closing Memory tag commits
            // the pair.
            while (textReader.Read())
            {
              switch (textReader.NodeType)
              {
                case XmlNodeType.Element: // The node is an element.
                  if (textReader.Name == "Address")
                  {
                    addressFound = true;
                  }
                  else if (textReader.Name == "Value")
                  {
                    valueFound = true;
                  }
                  break;

                case XmlNodeType.Text: // The node is a text node.

                  // parseResult is always true, so each comparison is a plain test for true.
                  if (addressFound == parseResult)
                  {
                    // The number is parsed with the current numStyle, so a file written in hex
                    // only loads in hex mode, which is what the failure hint suggests.
                    if (uint.TryParse(textReader.Value, numStyle, cultureInfo, out tempValue) == parseResult)
                    {
                      addr = tempValue;
                      addressFound = false;   //Make sure we stop looking for addresses after we find one
                    }
                    else
                    {
                      parseFileSuccess = false;
                    }
                  }

                  if (valueFound == parseResult)
                  {
                    // A value has to fit in one byte; 256 or more marks the whole file as failed.
                    if (byte.TryParse(textReader.Value, numStyle, cultureInfo, out value) == parseResult)
                    {
                      valueFound = false;   //Make sure we stop trying to find value
                    }
                    else
                    {
                      parseFileSuccess = false;
                    }
                  }
                  break;

                case XmlNodeType.EndElement:
                  // A Memory element that has no Address or Value child uses 0 for it; addr and
                  // value are reset after each element, so nothing carries over to the next one.
                  if (textReader.Name == "Memory") //We have completed the filling of a memory element
                  {
                    widaqQueue.Enqueue(new WiDAQMemory(addr, value));
                    addr = 0;
                    value = 0;
                  }
                  break;
              }
            }
          }
          catch (XmlException)
          {
            MessageBox.Show("Failed to parse xml file.");
            busyEnd();
            return;
          }
          catch (IOException)
          {
            MessageBox.Show("Failed to open xml file.");
            busyEnd();
            return;
          }
          finally
          {
            // Closes the reader on every path, including the early returns from the catch blocks.
            textReader.Close();
          }

          progressConfigXML.Value = 0;

          if (parseFileSuccess == true)
          {
            // tempValue is reused here to hold the target node ID; it is parsed only after the
            // file has been read.
            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out tempValue) == true)
            {
              progressConfigXML.Maximum = widaqQueue.Count;

              try
              {

                // Pairs are written in file order, one blocking EEPROM write each, so a repeated
                // address is written more than once and the later value is sent last; the progress
                // bar advances after each write.
                while (widaqQueue.Count != 0)
                {
                  tempWiDAQmemory = widaqQueue.Dequeue();

                  var msg = new CanWriteMemoryMsg(tempValue, MemoryType.EEPROM, tempWiDAQmemory.address, tempWiDAQmemory.value);
                  stream.SendBlocking(msg);

                  int tempo = progressConfigXML.Value;
                  tempo++;
                  progressConfigXML.Value = tempo;

                }
              }
              catch (TimeoutException)
              {
                MessageBox.Show("A timeout occurred");
                widaqQueue.Clear();
              }

              busyEnd();
            }
            else
            {
              MessageBox.Show("Failed to parse value");
              busyEnd();
            }
          }
          else // File not properly parsed
          {
            // When the file did not parse cleanly, nothing is written.
            widaqQueue.Clear();
            MessageBox.Show("Failed to parse xml file.  Hint:  Is the configuration file in Hex format?");
            busyEnd();
          }

          busyEnd();
        }

        /// <summary>
        /// Only stores the chosen path; loading and writing happen when bConfigXML is clicked.
        /// </summary>
        private void bConfigXMLFile_Click(object sender, EventArgs e)
        {
            if (openFileDialogXMLConfig.ShowDialog() == DialogResult.OK)
            {
                tConfigXML.Text = openFileDialogXMLConfig.FileName;
            }
        }

    }
}

/*
 * A WinForms panel that reads and writes the settings of one device reached through a BiN stream.
 * It covers PAN, RF power, channel mask, clock and timer, EUI, raw memory, channel reading and
 * noise, flash log requests and reset. Most button handlers follow one pattern: busyStart, build a
 * message for nodeID, SendBlocking, copy the reply fields into the editors, turn a
 * TimeoutException into a dialog, then busyEnd. Two pieces of shared state shape every handler.
 * The Hex/Dec pair sets numStyle and radix, which govern how text is parsed and shown. The
 * superUser flag decides the control's height and which advanced groups are enabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CALLEMEX.IO.BiN.UI.Controls
{
    /// <summary>
    /// Handlers run on the UI thread and block it for each SendBlocking call, so a multi-byte
    /// memory read waits for every reply in turn.
    /// </summary>
    public class DiagnosticsControl : UserControl
    {
        /// <summary>
        /// Container created in InitializeComponent that owns the tooltip component;
        /// disposeComponents releases it when Dispose(true) runs.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// changeHexDec switches it between Any and HexNumber, and every TryParse of a text box
        /// uses it. HexNumber accepts bare hex digits only, so text such as "0x1F" fails to parse
        /// in hex mode.
        /// </summary>
        private System.Globalization.NumberStyles numStyle = System.Globalization.NumberStyles.Any;   // for parsing string as an integer
        /// <summary>
        /// Always 10 or 16, kept in step with numStyle by changeHexDec. It is passed to
        /// Convert.ToString, which accepts only 2, 8, 10 or 16.
        /// </summary>
        private int radix;                                                  // for converting UInt32 to string (as a binary integer)

        /// <summary>
        /// Starts from the constructor argument and is read only by applySuperUserMode.
        /// </summary>
        private bool superUser;

        /// <summary>
        /// With NumberStyles.Any, the current culture's group separators are accepted, so in a
        /// culture that groups with commas, "1,000" parses as 1000.
        /// </summary>
        private System.Globalization.CultureInfo cultureInfo;

        private Queue<WiDAQTest> widaqTests;

        private WiDAQTest runningTest;

        #region PEC b
        /// <summary>
        /// Table for calculating CRC.
        /// </summary>
        static int[] crc_table = {
                                    0, 1996959894,  -301047508, -1727442502,
                                    124634137,   1886057615,  -379345611, -1637575261,
                                    249268274,   2044508324,  -522852066, -1747789432,
                                    162941995,   2125561021,  -407360249, -1866523247,
                                    498536548,   1789927666,  -205950648, -2067906082,
                                    450548861,   1843258603,  -187386543, -2083289657,
                                    325883990,   1684777152,   -43845254, -1973040660,
                                    335633487,   1661365465,   -99664541, -1928851979,
                                    997073096,   1281953886,  -715111964, -1570279054,
                                    1006888145,   1258607687,  -770865667, -1526024853,
                                    901097722,   1119000684,  -608450090, -1396901568,
                                    853044451,   1172266101,  -589951537, -1412350631,
                                    651767980,   1373503546,  -925412992, -1076862698,
                                    565507253,   1454621731,  -809855591, -1195530993,
                                    671266974,   1594198024,  -972236366, -1324619484,
                                    795835527,   1483230225, -1050600021, -1234817731,
                                    1994146192,     31158534, -1731059524,  -271249366,
                                    1907459465,    112637215, -1614814043,  -390540237,
                                    2013776290,    251722036, -1777751922,  -519137256,
                                    2137656763,    141376813, -1855689577,  -429695999,
                                    1802195444,    476864866, -2056965928,  -228458418,
                                    1812370925,    453092731, -2113342271,  -183516073,
                                    1706088902,    314042704, -1950435094,   -54949764,
                                    1658658271,    366619977, -1932296973,   -69972891,
                                    1303535960,    984961486, -1547960204,  -725929758,
                                    1256170817,   1037604311, -1529756563,  -740887301,
                                    1131014506,    879679996, -1385723834,  -631195440,
                                    1141124467,    855842277, -1442165665,  -586318647,
                                    1342533948,    654459306, -1106571248,  -921952122,
                                    1466479909,    544179635, -1184443383,  -832445281,
                                    1591671054,    702138776, -1328506846,  -942167884,
                                    1504918807,    783551873, -1212326853, -1061524307,
                                    -306674912, -1698712650,    62317068,  1957810842,
                                    -355121351, -1647151185,    81470997,  1943803523,
                                    -480048366, -1805370492,   225274430,  2053790376,
                                    -468791541, -1828061283,   167816743,  2097651377,
                                    -267414716, -2029476910,   503444072,  1762050814,
                                    -144550051, -2140837941,   426522225,  1852507879,
                                    -19653770, -1982649376,   282753626,  1742555852,
                                    -105259153, -1900089351,   397917763,  1622183637,
                                    -690576408, -1580100738,   953729732,  1340076626,
                                    -776247311, -1497606297,  1068828381,  1219638859,
                                    -670225446, -1358292148,   906185462,  1090812512,
                                    -547295293, -1469587627,   829329135,  1181335161,
                                    -882789492, -1134132454,   628085408,  1382605366,
                                    -871598187, -1156888829,   570562233,  1426400815,
                                    -977650754, -1296233688,   733239954,  1555261956,
                                    -1026031705, -1244606671,   752459403,  1541320221,
                                    -1687895376,  -328994266,  1969922972,    40735498,
                                    -1677130071,  -351390145,  1913087877,    83908371,
                                    -1782625662,  -491226604,  2075208622,   213261112,
                                    -1831694693,  -438977011,  2094854071,   198958881,
                                    -2032938284,  -237706686,  1759359992,   534414190,
                                    -2118248755,  -155638181,  1873836001,   414664567,
                                    -2012718362,   -15766928,  1711684554,   285281116,
                                    -1889165569,  -127750551,  1634467795,   376229701,
                                    -1609899400,  -686959890,  1308918612,   956543938,
                                    -1486412191,  -799009033,  1231636301,  1047427035,
                                    -1362007478,  -640263460,  1088359270,   936918000,
                                    -1447252397,  -558129467,  1202900863,   817233897,
                                    -1111625188,  -893730166,  1404277552,   615818150,
                                    -1160759803,  -841546093,  1423857449,   601450431,
                                    -1285129682, -1000256840,  1567103746,   711928724,
                                    -1274298825, -1022587231,  1510334235,   755167117};
        #endregion //PEC e



        /// <summary>
        /// The link every message goes over. SendBlocking writes the reply into the same message
        /// object, which is why handlers read msg fields after it returns. Only the two-argument
        /// constructor sets it.
        /// </summary>
        BiN stream;
        /// <summary>
        /// Stays 0 when the parameterless constructor is used.
        /// </summary>
        uint nodeID;

        private System.Windows.Forms.GroupBox grpRTC;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.DateTimePicker dtpTime;
        private System.Windows.Forms.Button bRTCSet;
        private System.Windows.Forms.Button bRTCGet;
        /// <summary>
        /// DropDownList style, so no text can be typed; its index is cast straight to MemoryType by
        /// the memory handlers.
        /// </summary>
        private System.Windows.Forms.ComboBox cboMemoryType;
        private System.Windows.Forms.Label lMemoryBits;
        private System.Windows.Forms.RadioButton rMemoryBits32;
        private System.Windows.Forms.RadioButton rMemoryBits16;
        private System.Windows.Forms.RadioButton rMemoryBits8;
        private System.Windows.Forms.Label lblTimer;
        /// <summary>
        /// Its span is sent with each RTC set and replaced by each RTC get; the designer starts it
        /// at one hour.
        /// </summary>
        private CALLEMEX.Common.UI.Controls.TimeSpanControl tscTimer;
        /// <summary>
        /// Starts checked, so an RTC set sends the current UTC time unless the user clears it.
        /// </summary>
        private System.Windows.Forms.CheckBox cbNow;
        private System.Windows.Forms.GroupBox grpChangeID;
        private System.Windows.Forms.Button bGetID;
        /// <summary>
        /// Shares its location with hexEUI. changeHexDec keeps exactly one of the two visible, and
        /// this decimal editor is the one visible at start.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudEUI;
        private CALLEMEX.Common.UI.Controls.Hex64 hexEUI;
        private System.Windows.Forms.Button bSetEUI;
        private System.Windows.Forms.Button bGetEUI;
        private System.Windows.Forms.GroupBox grpRFPower;
        /// <summary>
        /// Ranges 0 to 31 and maps inversely onto the raw power byte, so 31, the designer default,
        /// means raw 0.
        /// </summary>
        private System.Windows.Forms.TrackBar tbRFPower;
        private System.Windows.Forms.Button bGetRFPower;
        private System.Windows.Forms.Button bSetRFPower;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label lblRFPower;
        private System.Windows.Forms.TextBox tNoise;
        private System.Windows.Forms.Label lblNoise;
        private System.Windows.Forms.Label lblLogs;
        private System.Windows.Forms.TextBox tRemoteNodeID;
        private System.Windows.Forms.GroupBox grpPAN;
        private System.Windows.Forms.Button bSetPAN;
        private System.Windows.Forms.Button bGetPAN;
        private System.Windows.Forms.TextBox tPAN;
        private System.Windows.Forms.GroupBox grpEUI;
        private System.Windows.Forms.RadioButton radioHex;
        private System.Windows.Forms.RadioButton radioDec;
        private System.Windows.Forms.Button bReset;
        private System.Windows.Forms.GroupBox grpLogs;
        private System.Windows.Forms.Button bTxFlash;
        private System.Windows.Forms.Button bEraseFlash;
        private System.Windows.Forms.ToolTip toolUSBDiagnostics;
        private System.Windows.Forms.GroupBox grpMemory;
        private System.Windows.Forms.Button bSetMemory;
        private System.Windows.Forms.Button bGetMemory;
        private System.Windows.Forms.TextBox tMemoryAddr;
        private System.Windows.Forms.Label lMemoryAddress;
        private System.Windows.Forms.TextBox tMemoryValue;
        private System.Windows.Forms.Label lMemoryValue;
        private System.Windows.Forms.OpenFileDialog openFileDialogXMLConfig;
        private System.Windows.Forms.GroupBox grpReading;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.Label lReadingChannelTxt;
        private System.Windows.Forms.TextBox tReading;
        private System.Windows.Forms.Button bReading;
        private System.Windows.Forms.OpenFileDialog openFileDialogTesting;
        private System.Windows.Forms.NumericUpDown nReadingChannel;
        /// <summary>
        /// Holds the sixteen channel checkboxes plus the Get and Set buttons; bChannelMaskGet_Click
        /// picks out the checkboxes by type.
        /// </summary>
        private System.Windows.Forms.GroupBox grpChannelMask;
        private System.Windows.Forms.CheckBox checkRF26;
        private System.Windows.Forms.CheckBox checkRF25;
        private System.Windows.Forms.CheckBox checkRF24;
        private System.Windows.Forms.CheckBox checkRF23;
        private System.Windows.Forms.CheckBox checkRF22;
        private System.Windows.Forms.CheckBox checkRF21;
        private System.Windows.Forms.CheckBox checkRF20;
        private System.Windows.Forms.CheckBox checkRF19;
        private System.Windows.Forms.CheckBox checkRF18;
        private System.Windows.Forms.CheckBox checkRF17;
        private System.Windows.Forms.CheckBox checkRF16;
        private System.Windows.Forms.CheckBox checkRF15;
        private System.Windows.Forms.CheckBox checkRF14;
        private System.Windows.Forms.CheckBox checkRF13;
        private System.Windows.Forms.CheckBox checkRF12;
        private System.Windows.Forms.Button bChannelMaskSet;
        private System.Windows.Forms.Button bChannelMaskGet;
        private System.Windows.Forms.CheckBox checkRF11;
        /// <summary>
        /// Only radioHex is wired to changeHexDec. Both radio buttons sit in this group, so
        /// checking either one flips radioHex and fires the handler.
        /// </summary>
        private System.Windows.Forms.GroupBox grpHex;
        private System.Windows.Forms.GroupBox grpAllSettings;
        private System.Windows.Forms.Button bAllSettingsClear;
        private System.Windows.Forms.Button bAllSettingsSet;
        private System.Windows.Forms.Button bAllSettingsGet;
        private System.Windows.Forms.OpenFileDialog openFileDialogWriteFullMemory;
        private System.Windows.Forms.SaveFileDialog saveFileDialogReadFullMemory;

        /// <summary>
        /// InitializeComponent must run first, because the later steps read controls it creates.
        /// stream must be set before the ID query is sent through it.
        /// </summary>
        public DiagnosticsControl(BiN stream, [MarshalAs(UnmanagedType.U1)] bool superUser)
        {
            bool resourcesAllocated = false;
            try
            {
                InitializeComponent();

                numStyle = System.Globalization.NumberStyles.Any;   // for parsing string as an integer

                cultureInfo = System.Globalization.CultureInfo.CurrentCulture;      // default: could allow customization later

                widaqTests = new Queue<WiDAQTest>();

                radix = 10;     // setting to default based on default checked radio button.

                this.stream = stream;

                // Asks the attached device for its own ID once; every later message is addressed
                // to this nodeID. With a null stream nodeID stays 0.
                UsbGetWiMoteIDMsg msg = new UsbGetWiMoteIDMsg();
                BiN thestream = this.stream; if (null != thestream) {
                    // A TimeoutException here is not caught, so it leaves the constructor through
                    // the finally below.
                    thestream.SendBlocking(msg);
                    nodeID = msg.Recipient;
                }

                this.superUser = superUser;
                // The control is not yet on a form at this point, so ParentForm is null and only
                // the height and group states change.
                applySuperUserMode();
                toolUSBDiagnostics.SetToolTip(bSetPAN, "Setting PAN does not take effect until after device is reset");
                toolUSBDiagnostics.SetToolTip(bReset, "Resets device.  JalviRen needs to reconnect to USB devices ");
                // Index 2 selects the third memory type in the list as the default.
                cboMemoryType.SelectedIndex = 2;

                resourcesAllocated = true;
            }
            finally
            {
                // If construction throws part way, the control is disposed before the exception
                // leaves the constructor.
                if (!resourcesAllocated)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// No stream, no ID query and no applySuperUserMode call. The control keeps the designer's
        /// 419 by 690 size, with grpEUI, grpMemory and grpReading disabled as the designer set
        /// them.
        /// </summary>
        public DiagnosticsControl()
        {
            bool resourcesAllocated = false;
            try
            {
                InitializeComponent();

                numStyle = System.Globalization.NumberStyles.Any;   // for parsing string as an integer

                cultureInfo = System.Globalization.CultureInfo.CurrentCulture;      // default: could allow customization later

                widaqTests = new Queue<WiDAQTest>();

                radix = 10;     // setting to default based on default checked radio button.

                resourcesAllocated = true;
            }
            finally
            {
                if (!resourcesAllocated)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Runs only from Dispose(true); the container's Dispose releases the tooltip it owns.
        /// </summary>
        void disposeComponents()
        {
            if (null != this.components) this.components.Dispose();
        }

        /// <summary>
        /// Determines the relative order of two CheckBox instances based on their name.
        /// </summary>
        private int compareCheckboxesByName(CheckBox cb1, CheckBox cb2)
        {
            // The checkRF names differ only in their two-digit suffix, so this comparison puts
            // checkRF12 before checkRF20 and keeps channel order.
            return cb1.Name.CompareTo(cb2.Name);
        }

        /// <summary>
        /// Runs on every change of radioHex.Checked, in both directions, so it runs once per
        /// switch. numStyle and radix are set before the text boxes are rewritten, so the next
        /// parse reads them in the new base.
        /// </summary>
        private void changeHexDec(Object sender, EventArgs e)
        {
            bool hex = radioHex.Checked;

            hexEUI.Visible = hex;
            nudEUI.Visible = !hex;

            // Switching mode copies the EUI between the hex and decimal editors and rewrites the
            // shown fields in the new base, so the value is kept across the switch.
            if (hex)
            {
                numStyle = System.Globalization.NumberStyles.HexNumber;   // for parsing string as an integer
                radix = 16;
                // nudEUI's designer maximum is UInt64.MaxValue, so this conversion stays in range.
                UInt64 valAsDec = Convert.ToUInt64(nudEUI.Value);
                hexEUI.Value = valAsDec;
            }
            else
            {
                numStyle = System.Globalization.NumberStyles.Any;   // for parsing string as an integer
                radix = 10;
                decimal valAsHex = hexEUI.Value;
                nudEUI.Value = valAsHex;
            }

            // Example: a PAN text of "255" becomes "ff" on switching to hex, and "ff" becomes
            // "255" on switching back.
            tPAN.Text = _changeHexDexText(tPAN.Text, hex);
            tMemoryAddr.Text = _changeHexDexText(tMemoryAddr.Text, hex);
            tMemoryValue.Text = _changeHexDexText(tMemoryValue.Text, hex);
            tReading.Text = _changeHexDexText(tReading.Text, hex);
        }

        /// <summary>
        /// Replaces the combo text and each item in place by index, so the list keeps its order and
        /// count. Every item must be a string, because the cast sits outside any try.
        /// </summary>
        void _changeHexToDecCBO(ComboBox cbo, [MarshalAs(UnmanagedType.U1)] bool toHex)
        {
            cbo.Text = _changeHexDexText(cbo.Text, toHex);
            for (int k = 0; k < cbo.Items.Count; k++) cbo.Items[k] = _changeHexDexText((string)cbo.Items[k],
                toHex);
        }

        /// <summary>
        /// Converts the text of one number between decimal and hex. Every exception raised inside,
        /// including a format or overflow error, becomes "0".
        /// </summary>
        string _changeHexDexText(string inText, [MarshalAs(UnmanagedType.U1)] bool toHex)
        {
            try
            {
                if (inText == "")
                {
                    return "";
                }
                else if (toHex)
                {
                    // Decimal to hex goes through a signed int, so input above int.MaxValue fails
                    // to parse and becomes "0". Any text that fails to parse also becomes "0", and
                    // empty text stays empty.
                    return Convert.ToString(int.Parse(inText), 16);
                }
                else
                {
                    // Hex is parsed as unsigned, so "ffffffff" becomes "4294967295". Nine or more
                    // significant hex digits overflow and fall to "0".
                    uint result = uint.Parse(inText, System.Globalization.NumberStyles.HexNumber);
                    return result.ToString();
                }
            }
            catch (Exception)
            {
                return "0";
            }
        }

        /// <summary>
        /// Items are cast to string, so the list must hold strings.
        /// </summary>
        string cboValue(ComboBox cbo)
        {
            int selectedIndex = cbo.SelectedIndex;
            // A value typed into the combo box, rather than picked from the list, is returned as
            // its text.
            if (-1 == selectedIndex) return cbo.Text;
            else return (string)cbo.Items[selectedIndex];
        }

        /// <summary>
        /// Example: 300 shows as "300" in decimal and as "12c" in hex; 0xFFFFFFFF shows as
        /// "ffffffff" in hex and as "-1" in decimal.
        /// </summary>
        private string toBase(uint val)
        {
            // The cast to int means that with radix 16 the full 32-bit pattern is shown; in
            // decimal, values at or above 2^31 show as negative.
            return Convert.ToString((int)val, radix);
        }

        /// <summary>
        /// Shows one modal box per timeout, captioned with the entry assembly's name, or with
        /// "Error" when that name is empty.
        /// </summary>
        private void handleTimeout(TimeoutException to, CALLEMEXMsg msg)
        {
            string errHead;
            string annoyance = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
            if (!string.IsNullOrEmpty(annoyance)) errHead = annoyance;
            else errHead = "Error";
            MessageBox.Show("Response not received in time", errHead);
        }

        /// <summary>
        /// Returns false after showing the timeout dialog and true otherwise. Exceptions other than
        /// TimeoutException pass to the caller.
        /// </summary>
        [return:MarshalAs(UnmanagedType.U1)]
        private bool sendNoResponse(CALLEMEXUnicastMsg msg)
        {
            bool result = true;
            try
            {
                stream.SendBlocking(msg);
            }
            catch (TimeoutException to)
            {
                result = false;
                handleTimeout(to, msg);
            }
            return result;
        }

        /// <summary>
        /// Called from the constructor and from the Ctrl+Alt branch of bReset_Click. It changes the
        /// control's height and the enabled state of the EUI, Memory and Reading groups together.
        /// </summary>
        private void applySuperUserMode()
        {
            if (superUser)
            {
                // The height ends below the Reading group or below the RTC group (475 and 247 at
                // the design's scale), so the advanced groups placed below the basic settings are
                // shown or cut off whatever the font scales the groups to; the parent form is
                // resized to match.
                this.Height = grpReading.Bottom + 7;
                grpEUI.Enabled = true;
                grpMemory.Enabled = true;
                grpReading.Enabled = true;
            }
            else
            {
                // At designer coordinates grpRTC ends at 210 + 84 = 294, so the height 302 stops
                // exactly where grpEUI begins. grpLogs is not disabled, but it lies below that cut
                // as well.
                this.Height = grpRTC.Bottom + 8;
                grpEUI.Enabled = false;
                grpMemory.Enabled = false;
                grpReading.Enabled = false;
            }

            // ClientSize is set instead of Size, so the form's border and caption are added around
            // the control.
            if (null != ParentForm) {
                Size todo = this.Size;
                ParentForm.ClientSize = todo;
            }
        }

        /// <summary>
        /// Disabling the whole control blocks further clicks while a blocking send is running.
        /// </summary>
        private void busyStart()
        {
            Cursor.Current = Cursors.WaitCursor;
            this.Enabled = false;
        }

        /// <summary>
        /// Handlers call it after their try/catch, so it runs after a successful send and after a
        /// timeout.
        /// </summary>
        private void busyEnd()
        {
            Cursor.Current = Cursors.Default;
            this.Enabled = true;
        }

        /// <summary>
        /// Writes the PAN in the current radix, so a later Set parses the same text back with the
        /// matching numStyle.
        /// </summary>
        private void bGetPAN_Click(object sender, EventArgs e)
        {
            busyStart();
            UsbGetPANMsg msg = new UsbGetPANMsg(nodeID);
            try
            {
                stream.SendBlocking(msg);
                tPAN.Text = Convert.ToString(msg.PAN, radix);
            }
            catch (TimeoutException to)
            {
                handleTimeout(to, msg);
            }
            busyEnd();
        }

        private void bSetPAN_Click(object sender, EventArgs e)
        {
            UInt32 parsedValue = 0;
            // numStyle and radix follow the Hex/Dec radio buttons, so the same text parses
            // differently depending on which mode is active.
            if (UInt32.TryParse(tPAN.Text, numStyle, cultureInfo, out parsedValue))
            {
                // The upper bound is Int16.MaxValue (32767), even though the value is sent as a
                // ushort.
                if (parsedValue <= Int16.MaxValue)
                {
                    busyStart();
                    UsbSetPANMsg msg = new UsbSetPANMsg(nodeID, (ushort)parsedValue);
                    sendNoResponse(msg);
                    busyEnd();
                }
                else
                {
                    MessageBox.Show(string.Format("Pan value out of range. Must be between {0} and {1}", 0, short.MaxValue));
                }
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        private void bSetEUI_Click(object sender, EventArgs e)
        {
            // Reads whichever editor is visible; changeHexDec copies the value into the hidden one
            // only at the moment of switching.
            busyStart();
            UsbSetEUIMsg msg = new UsbSetEUIMsg(0);
            if (radioHex.Checked)
            {
                // The EUI editors hold 64-bit values, but only the low 32 bits are kept by the
                // cast to uint.
                msg.EUI = (uint)hexEUI.Value;
            }
            else
            {
                decimal val = nudEUI.Value;

                // Example: a decimal value of 4294967296 + 5 is sent as 5.
                msg.EUI = (uint)Convert.ToUInt64(val);
            }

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

        private void bReset_Click(object sender, EventArgs e)
        {
            Console.WriteLine(Control.ModifierKeys);
            // Ctrl+Alt+click on Reset switches advanced mode instead of resetting the device.
            if (0 != (Control.ModifierKeys & Keys.Control) && 0 != (Control.ModifierKeys & Keys.Alt))
            {
                // superUser is flipped before applySuperUserMode runs, so the layout follows the
                // new mode. No message is sent on this path.
                superUser = !superUser;
                applySuperUserMode();
            }
            else {
                busyStart();
                UsbResetMsg msg = new UsbResetMsg(nodeID);
                try
                {
                    stream.SendBlocking(msg);
                }
                catch (TimeoutException)
                {
                    // A timeout is expected when the USB node itself resets, because it drops the
                    // connection before replying.
                    MessageBox.Show("If Resetting USB-WiMote, reestablish connection");
                }
                busyEnd();
            }
        }

        private void bTxFlash_Click(object sender, EventArgs e)
        {
            UInt32 parsedValue = 0;
            // Uses the shared numStyle, so the node ID is read in the current base. The ushort
            // cast wraps larger values: 65536 + 7 sends 7.
            if (UInt32.TryParse(tRemoteNodeID.Text, numStyle, cultureInfo, out parsedValue))
            {
                busyStart();
                UsbTxFlashMsg msg = new UsbTxFlashMsg(nodeID, (ushort)parsedValue);
                try
                {
                    stream.SendBlocking(msg);
                }
                catch (TimeoutException)
                {
                    // The confirmation shows only on a timeout; a send that returns quietly shows
                    // nothing. The ID is echoed in the current radix through a signed cast.
                    MessageBox.Show("Requested a flash log transfer of Node: " + Convert.ToString((int)parsedValue, radix));
                }
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        private void bEraseFlash_Click(object sender, EventArgs e)
        {
            UInt32 parsedValue = 0;
            // Parses and truncates the node ID the same way as bTxFlash_Click, and on a timeout
            // shows the same text as that handler.
            if (UInt32.TryParse(tRemoteNodeID.Text, numStyle, cultureInfo, out parsedValue))
            {
                busyStart();
                UsbEraseFlashMsg msg = new UsbEraseFlashMsg(nodeID, (ushort)parsedValue);
                try
                {
                    stream.SendBlocking(msg);
                }
                catch (TimeoutException)
                {
                    MessageBox.Show("Requested a flash log transfer of Node: " + Convert.ToString((int)parsedValue, radix));
                }
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        private void bGetMemory_Click(object sender, EventArgs e)
        {
            TimeoutException toe = null;
            UInt32 parsedValue = 0, value = 0;
            if (UInt32.TryParse(tMemoryAddr.Text, numStyle, cultureInfo, out parsedValue))
            {
                busyStart();
                // The combo index is cast straight to MemoryType, so the item order in the
                // designer must follow the order of that enum.
                UsbReadMemoryMsg msg = new UsbReadMemoryMsg(nodeID, (MemoryType)cboMemoryType.SelectedIndex, parsedValue);
                try
                {
                    stream.SendBlocking(msg);
                    // Bytes that are not requested stay zero, so an 8-bit read of 0xFF shows "255"
                    // in decimal or "ff" in hex.
                    value = msg.Value;
                    // Memory is read one byte per message at rising addresses, and each byte goes
                    // in at the next higher 8 bits (little-endian). Example: bytes 0x34, 0x12 read
                    // as 16 bits give 0x1234.
                    if (rMemoryBits16.Checked || rMemoryBits32.Checked)
                    {
                        // The same message object is sent again with a bumped address, so the
                        // reply to each send must be read from msg.Value before the next send.
                        msg.Address++;
                        stream.SendBlocking(msg);
                        value |= (uint)msg.Value << 8;
                    }
                    if (rMemoryBits32.Checked)
                    {
                        msg.Address++;
                        stream.SendBlocking(msg);
                        value |= (uint)msg.Value << 16;

                        msg.Address++;
                        stream.SendBlocking(msg);
                        value |= (uint)msg.Value << 24;
                    }

                    // Reached only after every requested byte arrives; a timeout on a later byte
                    // leaves tMemoryValue unchanged, even though earlier bytes were read.
                    tMemoryValue.Text = toBase(value);
                }
                catch (TimeoutException to)
                {
                    toe = to;
                    handleTimeout(toe, msg);
                }
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        private void bSetMemory_Click(object sender, EventArgs e)
        {
            TimeoutException toe = null;
            uint parsedAddr = 0, parsedValue = 0;
            // Both the address and the value must parse before anything is sent. Bits beyond the
            // chosen width are dropped: 0x1234 with 8 bits picked writes only 0x34.
            if (UInt32.TryParse(tMemoryAddr.Text, numStyle, cultureInfo, out parsedAddr) && UInt32.TryParse(tMemoryValue.Text, numStyle, cultureInfo, out parsedValue))
            {
                busyStart();
                // The first write carries only the low byte; higher bytes follow at address + 1, +
                // 2 and + 3 when 16 or 32 bits are picked, matching the little-endian order used
                // on read.
                UsbWriteMemoryMsg msg = new UsbWriteMemoryMsg(nodeID, (MemoryType)cboMemoryType.SelectedIndex, parsedAddr, (byte)parsedValue);
                try
                {
                    // Each byte is its own message, so a timeout part way leaves the lower bytes
                    // already written.
                    stream.SendBlocking(msg);
                    if (rMemoryBits16.Checked || rMemoryBits32.Checked)
                    {
                        msg.Address++;
                        msg.Value = (byte)(parsedValue >> 8);
                        stream.SendBlocking(msg);
                    }
                    if (rMemoryBits32.Checked)
                    {
                        msg.Address++;
                        msg.Value = (byte)(parsedValue >> 16);
                        stream.SendBlocking(msg);

                        msg.Value = (byte)(parsedValue >> 24);
                        msg.Address++;
                        stream.SendBlocking(msg);
                    }
                }
                catch (TimeoutException to)
                {
                    toe = to;
                    handleTimeout(toe, msg);
                }
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
            busyEnd();
        }

        private void bReading_Click(object sender, EventArgs e)
        {
            // The selector's inputs start at 1 and the device's at 0, so 1 is subtracted.
            byte channelNum = (byte)(nReadingChannel.Value - 1);
            busyStart();
            UsbGetReadingoMsg msg = new UsbGetReadingoMsg(nodeID, channelNum, Polarity.Both);
            // Tracks which message was in flight, so a timeout reports the request that actually
            // failed.
            CALLEMEXMsg lastMsg = msg;
            try
            {

                stream.SendBlocking(msg);
                uint value1 = msg.Value;

                uint noise = 0;
                UsbGetNoiseMsg nmsg = new UsbGetNoiseMsg(nodeID, channelNum);
                lastMsg = nmsg;
                stream.SendBlocking(nmsg);
                noise = nmsg.Value;

                // Both boxes are written only after both replies arrive, so a noise timeout leaves
                // the previous reading on screen.
                tReading.Text = toBase(value1);
                tNoise.Text = toBase(noise);
            }
            catch (TimeoutException to)
            {
                handleTimeout(to, lastMsg);
            }
            busyEnd();
        }

        private void bChannelMaskSet_Click(object sender, EventArgs e)
        {
            UInt32 mask = 0;
            busyStart();
            // Bit 11 is 0x800, the same as 1 << 11, so channels 11 to 26 take bits 11 to 26 of the
            // mask.
            uint tempEat11 = (uint)(checkRF11.Checked ? 0x800 : 0x000);
            mask = tempEat11;
            // Bits 0 to 10 and 27 to 31 stay clear. Example: only 11 and 26 checked gives 0x800 |
            // 0x4000000 = 0x4000800.
            if (checkRF12.Checked) mask |= 1 << 12;
            if (checkRF13.Checked) mask |= 1 << 13;
            if (checkRF14.Checked) mask |= 1 << 14;
            if (checkRF15.Checked) mask |= 1 << 15;
            if (checkRF16.Checked) mask |= 1 << 16;
            if (checkRF17.Checked) mask |= 1 << 17;
            if (checkRF18.Checked) mask |= 1 << 18;
            if (checkRF19.Checked) mask |= 1 << 19;
            if (checkRF20.Checked) mask |= 1 << 20;
            if (checkRF21.Checked) mask |= 1 << 21;
            if (checkRF22.Checked) mask |= 1 << 22;
            if (checkRF23.Checked) mask |= 1 << 23;
            if (checkRF24.Checked) mask |= 1 << 24;
            if (checkRF25.Checked) mask |= 1 << 25;
            if (checkRF26.Checked) mask |= 1 << 26;

            UsbSetChannelMaskMsg msg = new UsbSetChannelMaskMsg(nodeID);
            msg.ChannelMask = mask;
            sendNoResponse(msg);
            busyEnd();
        }

        private void bChannelMaskGet_Click(object sender, EventArgs e)
        {
            busyStart();
            UsbGetChannelMaskMsg msg = new UsbGetChannelMaskMsg(nodeID);
            try
            {
                stream.SendBlocking(msg);

                List<CheckBox> sortedBoxes = new List<CheckBox>();

                // The checkboxes are collected from the group at run time, and the type test skips
                // the Get and Set buttons.
                foreach (Control ctrl in grpChannelMask.Controls)
                {
                    CheckBox box = ctrl as CheckBox;
                    if (null != box) sortedBoxes.Add(box);
                }
                sortedBoxes.Sort(compareCheckboxesByName);

                // Bit i + 11 goes to the i-th box in name order, so the names must sort in channel
                // order. Ordinal string order holds here only because every suffix from 11 to 26
                // has two digits.
                for (int i = 0; i < sortedBoxes.Count; i++)
                {
                    CheckBox cb = sortedBoxes[i];
                    // Example: a mask of 0x800 checks only the first sorted box, checkRF11, and
                    // clears the other fifteen.
                    uint b = (uint)(1 << (i + 11));
                    bool enabled = ((msg.ChannelMask & b) == 0) ? false : true;
                    cb.Checked = enabled;
                }
            }
            catch (TimeoutException to)
            {
                handleTimeout(to, msg);
            }
            busyEnd();
        }

        private void bAllSettingsClear_Click(object sender, EventArgs e)
        {
            // Only clears editors and sends nothing. The RF power bar, date pickers, Now box,
            // noise box and remote node ID keep their values.
            decimal valAsHex = 0;
            nudEUI.Value = valAsHex;
            hexEUI.Value = 0;
            tPAN.Text = "";
            tscTimer.Value = TimeSpan.Zero;
            tMemoryAddr.Text = "";
            tMemoryValue.Text = "";
            tReading.Text = "";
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
        /// The gets run one after another, each with its own busy state and timeout dialog, so one
        /// failure does not stop the rest.
        /// </summary>
        private void bAllSettingsGet_Click(object sender, EventArgs e)
        {
            // Order is PAN, RF power, channel mask, then RTC. EUI, memory and readings are not
            // part of this set.
            bGetPAN_Click(bGetPAN, EventArgs.Empty);
            bGetRFPower_Click(bGetRFPower, EventArgs.Empty);
            bChannelMaskGet_Click(bChannelMaskGet, EventArgs.Empty);
            bRTCGet_Click(bRTCGet, EventArgs.Empty);
        }

        private void bAllSettingsSet_Click(object sender, EventArgs e)
        {
            // Runs the four set handlers in the same order. A PAN parse or range dialog does not
            // stop the later sets, and the RTC set sends the current time while Now stays checked.
            bSetPAN_Click(bSetPAN, EventArgs.Empty);
            bSetRFPower_Click(bSetRFPower, EventArgs.Empty);
            bChannelMaskSet_Click(bChannelMaskSet, EventArgs.Empty);
            bRTCSet_Click(bRTCSet, EventArgs.Empty);
        }

        private void bRTCGet_Click(object sender, EventArgs e)
        {
            busyStart();
            UsbGetRTCMsg msg = new UsbGetRTCMsg(nodeID);
            try
            {
                stream.SendBlocking(msg);
                // Both pickers get the full value; their Format settings show only the date part
                // in one and only the time part in the other.
                dtpDate.Value = msg.Time;
                dtpTime.Value = msg.Time;
                tscTimer.Value = msg.Timer;

            }
            catch (TimeoutException to)
            {
                handleTimeout(to, msg);
            }
            busyEnd();
        }

        private void bRTCSet_Click(object sender, EventArgs e)
        {
            busyStart();
            DateTime dateTime;
            DateTime time = dtpTime.Value;
            DateTime timeOnly = time.Date;
            // Subtracting the picker's own date leaves only its time of day, which is then added
            // to the date from the date picker.
            TimeSpan timeSpan = dtpTime.Value - timeOnly;

            DateTime date = dtpDate.Value;
            // Example: date picker D with any time, and time picker showing 14:30 on another day,
            // gives D at 14:30 local time.
            dateTime = date.Date + timeSpan;
            // The local date and time are turned into UTC before sending; "Now" overrides both
            // pickers with the current UTC time.
            dateTime = dateTime.ToUniversalTime();
            if (cbNow.Checked) dateTime = DateTime.UtcNow;

            // The timer span is sent even when Now is checked.
            TimeSpan timeout = tscTimer.Value;
            UsbSetRTCMsg msg = new UsbSetRTCMsg(nodeID, timeout, dateTime);
            sendNoResponse(msg);

            busyEnd();
        }

        private void cbNow_CheckedChanged(object sender, EventArgs e)
        {
            // The designer starts Now checked with both pickers disabled, which matches the state
            // this handler produces.
            dtpDate.Enabled = !cbNow.Checked;
            dtpTime.Enabled = !cbNow.Checked;
        }

        private void bGetEUI_Click(object sender, EventArgs e)
        {
            busyStart();
            UsbGetEUIMsg msg = new UsbGetEUIMsg(nodeID);
            try
            {
                stream.SendBlocking(msg);
                // Fills only the visible editor; the hidden one keeps its old value until the next
                // Hex/Dec switch copies the value across.
                if (radioHex.Checked)
                {
                    hexEUI.Value = msg.EUI;
                }
                else
                {
                    decimal valAsHex = Convert.ToDecimal(msg.EUI);

                    nudEUI.Value = valAsHex;
                }

            }
            catch (TimeoutException to)
            {
                handleTimeout(to, msg);
            }
            busyEnd();
        }

        private void tbRFPower_Scroll(object sender, EventArgs e)
        {
            // The track bar runs inverted against the raw byte: value 31 gives raw 0 (0 dBm), and
            // value 0 gives (31 << 3) = 0xF8. The mask keeps the shifted result within one byte.
            byte raw = (byte)(((0x1f - (byte)tbRFPower.Value) << 3) & 0xff);
            // Example: bar value 22 gives (31 - 22) << 3 = 72 = 0x48, shown as -10.5dBm. Bar value
            // 0 gives 0xF8, shown as -30 - 6.3 = -36.3dBm.
            double pwr = rawToDBM(raw);
            lblRFPower.Text = string.Format("{0}dBm", pwr);
        }

        private void bSetRFPower_Click(object sender, EventArgs e)
        {
            busyStart();
            UsbSetRFPowerMsg msg = new UsbSetRFPowerMsg(nodeID);
            // Uses the same inverted encoding as the scroll handler, so the label shown before Set
            // matches the power that is sent.
            msg.Power = (byte)((0x1f - tbRFPower.Value) << 3);
            sendNoResponse(msg);
            busyEnd();
        }

        private void bGetRFPower_Click(object sender, EventArgs e)
        {
            busyStart();
            UsbGetRFPowerMsg msg = new UsbGetRFPowerMsg(nodeID);
            try
            {
                stream.SendBlocking(msg);
                // Reverses the encoding used on Set: raw 0x48 >> 3 = 9, so the bar moves to 31 - 9
                // = 22.
                tbRFPower.Value = (0x1f - (msg.Power >> 3));
                double pwr = rawToDBM(msg.Power);
                lblRFPower.Text = string.Format("{0}dBm", pwr);
            }
            catch (TimeoutException to)
            {
                handleTimeout(to, msg);
            }
            busyEnd();
        }

        /// <summary>
        /// Returns 0 or a negative dBm figure. The lowest value, -36.3, comes from upper bits 3 and
        /// a middle field of 7, as in raw 0xF8.
        /// </summary>
        private double rawToDBM(byte raw)
        {
            double dbm = 0;
            // Bits 3 to 5 of the raw byte give a step of 0 to 7; bits 6 and 7 give a coarse offset
            // in tens of dB, and bits 0 to 2 are ignored.
            byte db = (byte)((raw & 0x38) >> 3);    // convert to value (0 - 7);

            // A byte shifted right by six is 0 to 3, so exactly one of the four cases matches.
            switch (raw >> 6)   // get upper 2 bits
            {
                case 0x00: break;   // handled in next switch
                case 0x01: dbm = -10; break;
                case 0x02: dbm = -20; break;
                case 0x03: dbm = -30; break;
            }

            // The switch runs on db - 1, so a middle field of 0 matches no case and adds no
            // offset. Example: raw 0x48 has upper bits 1 and field 1, giving -10 - 0.5 = -10.5
            // dBm.
            switch (db - 1)
            {
                case 0x00: dbm -= 0.5; break;
                case 0x01: dbm -= 1.2; break;
                case 0x02: dbm -= 1.9; break;
                case 0x03: dbm -= 2.8; break;
                case 0x04: dbm -= 3.7; break;
                case 0x05: dbm -= 4.9; break;
                case 0x06: dbm -= 6.3; break;
            }
            return dbm;
        }

        /// <summary>
        /// Creates, places and wires every child control, including the Click and CheckedChanged
        /// handlers. The constructors call it before anything else, because every other member
        /// reads these controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpPAN = new System.Windows.Forms.GroupBox();
            this.bSetPAN = new System.Windows.Forms.Button();
            this.bGetPAN = new System.Windows.Forms.Button();
            this.tPAN = new System.Windows.Forms.TextBox();
            this.grpEUI = new System.Windows.Forms.GroupBox();
            this.bSetEUI = new System.Windows.Forms.Button();
            this.bGetEUI = new System.Windows.Forms.Button();
            this.nudEUI = new System.Windows.Forms.NumericUpDown();
            this.hexEUI = new CALLEMEX.Common.UI.Controls.Hex64();
            this.radioHex = new System.Windows.Forms.RadioButton();
            this.radioDec = new System.Windows.Forms.RadioButton();
            this.bReset = new System.Windows.Forms.Button();
            this.grpLogs = new System.Windows.Forms.GroupBox();
            this.lblLogs = new System.Windows.Forms.Label();
            this.tRemoteNodeID = new System.Windows.Forms.TextBox();
            this.bTxFlash = new System.Windows.Forms.Button();
            this.bEraseFlash = new System.Windows.Forms.Button();
            this.toolUSBDiagnostics = new System.Windows.Forms.ToolTip(this.components);
            this.grpMemory = new System.Windows.Forms.GroupBox();
            this.tMemoryValue = new System.Windows.Forms.TextBox();
            this.tMemoryAddr = new System.Windows.Forms.TextBox();
            this.cboMemoryType = new System.Windows.Forms.ComboBox();
            this.lMemoryBits = new System.Windows.Forms.Label();
            this.rMemoryBits32 = new System.Windows.Forms.RadioButton();
            this.rMemoryBits16 = new System.Windows.Forms.RadioButton();
            this.rMemoryBits8 = new System.Windows.Forms.RadioButton();
            this.lMemoryValue = new System.Windows.Forms.Label();
            this.lMemoryAddress = new System.Windows.Forms.Label();
            this.bSetMemory = new System.Windows.Forms.Button();
            this.bGetMemory = new System.Windows.Forms.Button();
            this.openFileDialogXMLConfig = new System.Windows.Forms.OpenFileDialog();
            this.grpReading = new System.Windows.Forms.GroupBox();
            this.tNoise = new System.Windows.Forms.TextBox();
            this.tReading = new System.Windows.Forms.TextBox();
            this.nReadingChannel = new System.Windows.Forms.NumericUpDown();
            this.lblNoise = new System.Windows.Forms.Label();
            this.lblValue = new System.Windows.Forms.Label();
            this.lReadingChannelTxt = new System.Windows.Forms.Label();
            this.bReading = new System.Windows.Forms.Button();
            this.openFileDialogTesting = new System.Windows.Forms.OpenFileDialog();
            this.grpChannelMask = new System.Windows.Forms.GroupBox();
            this.checkRF26 = new System.Windows.Forms.CheckBox();
            this.checkRF25 = new System.Windows.Forms.CheckBox();
            this.checkRF24 = new System.Windows.Forms.CheckBox();
            this.checkRF23 = new System.Windows.Forms.CheckBox();
            this.checkRF22 = new System.Windows.Forms.CheckBox();
            this.checkRF21 = new System.Windows.Forms.CheckBox();
            this.checkRF20 = new System.Windows.Forms.CheckBox();
            this.checkRF19 = new System.Windows.Forms.CheckBox();
            this.checkRF18 = new System.Windows.Forms.CheckBox();
            this.checkRF17 = new System.Windows.Forms.CheckBox();
            this.checkRF16 = new System.Windows.Forms.CheckBox();
            this.checkRF15 = new System.Windows.Forms.CheckBox();
            this.checkRF14 = new System.Windows.Forms.CheckBox();
            this.checkRF13 = new System.Windows.Forms.CheckBox();
            this.checkRF12 = new System.Windows.Forms.CheckBox();
            this.bChannelMaskSet = new System.Windows.Forms.Button();
            this.bChannelMaskGet = new System.Windows.Forms.Button();
            this.checkRF11 = new System.Windows.Forms.CheckBox();
            this.grpHex = new System.Windows.Forms.GroupBox();
            this.grpAllSettings = new System.Windows.Forms.GroupBox();
            this.bAllSettingsClear = new System.Windows.Forms.Button();
            this.bAllSettingsSet = new System.Windows.Forms.Button();
            this.bAllSettingsGet = new System.Windows.Forms.Button();
            this.openFileDialogWriteFullMemory = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogReadFullMemory = new System.Windows.Forms.SaveFileDialog();
            this.grpRTC = new System.Windows.Forms.GroupBox();
            this.cbNow = new System.Windows.Forms.CheckBox();
            this.tscTimer = new CALLEMEX.Common.UI.Controls.TimeSpanControl();
            this.lblTimer = new System.Windows.Forms.Label();
            this.bRTCSet = new System.Windows.Forms.Button();
            this.bRTCGet = new System.Windows.Forms.Button();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.grpChangeID = new System.Windows.Forms.GroupBox();
            this.bGetID = new System.Windows.Forms.Button();
            this.grpRFPower = new System.Windows.Forms.GroupBox();
            this.lblRFPower = new System.Windows.Forms.Label();
            this.tbRFPower = new System.Windows.Forms.TrackBar();
            this.bGetRFPower = new System.Windows.Forms.Button();
            this.bSetRFPower = new System.Windows.Forms.Button();
            this.grpPAN.SuspendLayout();
            this.grpEUI.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudEUI)).BeginInit();
            this.grpLogs.SuspendLayout();
            this.grpMemory.SuspendLayout();
            this.grpReading.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nReadingChannel)).BeginInit();
            this.grpChannelMask.SuspendLayout();
            this.grpHex.SuspendLayout();
            this.grpAllSettings.SuspendLayout();
            this.grpRTC.SuspendLayout();
            this.grpRFPower.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRFPower)).BeginInit();
            this.SuspendLayout();
            // 
            // grpPAN
            // 
            this.grpPAN.Controls.Add(this.bSetPAN);
            this.grpPAN.Controls.Add(this.bGetPAN);
            this.grpPAN.Controls.Add(this.tPAN);
            this.grpPAN.Location = new System.Drawing.Point(11, 57);
            this.grpPAN.Margin = new System.Windows.Forms.Padding(4);
            this.grpPAN.Name = "grpPAN";
            this.grpPAN.Padding = new System.Windows.Forms.Padding(4);
            this.grpPAN.Size = new System.Drawing.Size(131, 68);
            this.grpPAN.TabIndex = 8;
            this.grpPAN.TabStop = false;
            this.grpPAN.Text = "PAN";
            // 
            // bSetPAN
            // 
            this.bSetPAN.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bSetPAN.Location = new System.Drawing.Point(68, 36);
            this.bSetPAN.Margin = new System.Windows.Forms.Padding(4);
            this.bSetPAN.Name = "bSetPAN";
            this.bSetPAN.Size = new System.Drawing.Size(49, 25);
            this.bSetPAN.TabIndex = 2;
            this.bSetPAN.Text = "Set";
            this.bSetPAN.UseVisualStyleBackColor = true;
            this.bSetPAN.Click += new System.EventHandler(this.bSetPAN_Click);
            // 
            // bGetPAN
            // 
            this.bGetPAN.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bGetPAN.Location = new System.Drawing.Point(68, 11);
            this.bGetPAN.Margin = new System.Windows.Forms.Padding(4);
            this.bGetPAN.Name = "bGetPAN";
            this.bGetPAN.Size = new System.Drawing.Size(49, 25);
            this.bGetPAN.TabIndex = 1;
            this.bGetPAN.Text = "Get";
            this.bGetPAN.UseVisualStyleBackColor = true;
            this.bGetPAN.Click += new System.EventHandler(this.bGetPAN_Click);
            // 
            // tPAN
            // 
            this.tPAN.Location = new System.Drawing.Point(8, 23);
            this.tPAN.Margin = new System.Windows.Forms.Padding(4);
            this.tPAN.MaxLength = 7;
            this.tPAN.Name = "tPAN";
            this.tPAN.Size = new System.Drawing.Size(55, 22);
            this.tPAN.TabIndex = 0;
            this.tPAN.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tPAN.WordWrap = false;
            // 
            // grpEUI
            // 
            this.grpEUI.Controls.Add(this.bSetEUI);
            this.grpEUI.Controls.Add(this.bGetEUI);
            this.grpEUI.Controls.Add(this.nudEUI);
            this.grpEUI.Controls.Add(this.hexEUI);
            this.grpEUI.Enabled = false;
            this.grpEUI.Location = new System.Drawing.Point(9, 302);
            this.grpEUI.Margin = new System.Windows.Forms.Padding(4);
            this.grpEUI.Name = "grpEUI";
            this.grpEUI.Padding = new System.Windows.Forms.Padding(4);
            this.grpEUI.Size = new System.Drawing.Size(401, 94);
            this.grpEUI.TabIndex = 19;
            this.grpEUI.TabStop = false;
            this.grpEUI.Text = "Extended Unique Identifier (EUI)";
            // 
            // bSetEUI
            // 
            this.bSetEUI.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bSetEUI.Location = new System.Drawing.Point(88, 54);
            this.bSetEUI.Margin = new System.Windows.Forms.Padding(4);
            this.bSetEUI.Name = "bSetEUI";
            this.bSetEUI.Size = new System.Drawing.Size(71, 28);
            this.bSetEUI.TabIndex = 2;
            this.bSetEUI.Text = "Set";
            this.bSetEUI.UseVisualStyleBackColor = true;
            this.bSetEUI.Click += new System.EventHandler(this.bSetEUI_Click);
            // 
            // bGetEUI
            // 
            this.bGetEUI.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bGetEUI.Location = new System.Drawing.Point(9, 54);
            this.bGetEUI.Margin = new System.Windows.Forms.Padding(4);
            this.bGetEUI.Name = "bGetEUI";
            this.bGetEUI.Size = new System.Drawing.Size(71, 28);
            this.bGetEUI.TabIndex = 1;
            this.bGetEUI.Text = "Get";
            this.bGetEUI.UseVisualStyleBackColor = true;
            this.bGetEUI.Click += new System.EventHandler(this.bGetEUI_Click);
            // 
            // nudEUI
            // 
            this.nudEUI.Location = new System.Drawing.Point(13, 25);
            this.nudEUI.Margin = new System.Windows.Forms.Padding(4);
            this.nudEUI.Maximum = new decimal(new int[] {
            -1,
            -1,
            0,
            0});
            this.nudEUI.Name = "nudEUI";
            this.nudEUI.Size = new System.Drawing.Size(380, 22);
            this.nudEUI.TabIndex = 0;
            // 
            // hexEUI
            // 
            this.hexEUI.Location = new System.Drawing.Point(13, 25);
            this.hexEUI.Margin = new System.Windows.Forms.Padding(5);
            this.hexEUI.MaximumSize = new System.Drawing.Size(352, 25);
            this.hexEUI.MinimumSize = new System.Drawing.Size(352, 25);
            this.hexEUI.Name = "hexEUI";
            this.hexEUI.Size = new System.Drawing.Size(352, 25);
            this.hexEUI.TabIndex = 1;
            this.hexEUI.Value = ((ulong)(0ul));
            this.hexEUI.Visible = false;
            // 
            // radioHex
            // 
            this.radioHex.AutoSize = true;
            this.radioHex.Location = new System.Drawing.Point(75, 20);
            this.radioHex.Margin = new System.Windows.Forms.Padding(4);
            this.radioHex.Name = "radioHex";
            this.radioHex.Size = new System.Drawing.Size(53, 21);
            this.radioHex.TabIndex = 29;
            this.radioHex.Text = "Hex";
            this.radioHex.UseVisualStyleBackColor = true;
            this.radioHex.CheckedChanged += new System.EventHandler(this.changeHexDec);
            // 
            // radioDec
            // 
            this.radioDec.AutoSize = true;
            this.radioDec.Checked = true;
            this.radioDec.Location = new System.Drawing.Point(8, 20);
            this.radioDec.Margin = new System.Windows.Forms.Padding(4);
            this.radioDec.Name = "radioDec";
            this.radioDec.Size = new System.Drawing.Size(54, 21);
            this.radioDec.TabIndex = 28;
            this.radioDec.TabStop = true;
            this.radioDec.Text = "Dec";
            this.radioDec.UseVisualStyleBackColor = true;
            // 
            // bReset
            // 
            this.bReset.Location = new System.Drawing.Point(321, 11);
            this.bReset.Margin = new System.Windows.Forms.Padding(4);
            this.bReset.Name = "bReset";
            this.bReset.Size = new System.Drawing.Size(89, 41);
            this.bReset.TabIndex = 3;
            this.bReset.Text = "Reset";
            this.bReset.UseVisualStyleBackColor = true;
            this.bReset.Click += new System.EventHandler(this.bReset_Click);
            // 
            // grpLogs
            // 
            this.grpLogs.Controls.Add(this.lblLogs);
            this.grpLogs.Controls.Add(this.tRemoteNodeID);
            this.grpLogs.Controls.Add(this.bTxFlash);
            this.grpLogs.Controls.Add(this.bEraseFlash);
            this.grpLogs.Location = new System.Drawing.Point(264, 404);
            this.grpLogs.Margin = new System.Windows.Forms.Padding(4);
            this.grpLogs.Name = "grpLogs";
            this.grpLogs.Padding = new System.Windows.Forms.Padding(4);
            this.grpLogs.Size = new System.Drawing.Size(147, 92);
            this.grpLogs.TabIndex = 21;
            this.grpLogs.TabStop = false;
            this.grpLogs.Text = "Logs";
            // 
            // lblLogs
            // 
            this.lblLogs.AutoSize = true;
            this.lblLogs.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblLogs.Location = new System.Drawing.Point(5, 31);
            this.lblLogs.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLogs.Name = "lblLogs";
            this.lblLogs.Size = new System.Drawing.Size(52, 15);
            this.lblLogs.TabIndex = 60;
            this.lblLogs.Text = "Node ID";
            this.lblLogs.Click += new System.EventHandler(this.label1_Click);
            // 
            // tRemoteNodeID
            // 
            this.tRemoteNodeID.Location = new System.Drawing.Point(8, 48);
            this.tRemoteNodeID.Margin = new System.Windows.Forms.Padding(4);
            this.tRemoteNodeID.Name = "tRemoteNodeID";
            this.tRemoteNodeID.Size = new System.Drawing.Size(53, 22);
            this.tRemoteNodeID.TabIndex = 5;
            // 
            // bTxFlash
            // 
            this.bTxFlash.Location = new System.Drawing.Point(75, 22);
            this.bTxFlash.Margin = new System.Windows.Forms.Padding(4);
            this.bTxFlash.Name = "bTxFlash";
            this.bTxFlash.Size = new System.Drawing.Size(64, 27);
            this.bTxFlash.TabIndex = 4;
            this.bTxFlash.Text = "ReTX";
            this.bTxFlash.UseVisualStyleBackColor = true;
            this.bTxFlash.Click += new System.EventHandler(this.bTxFlash_Click);
            // 
            // bEraseFlash
            // 
            this.bEraseFlash.Location = new System.Drawing.Point(75, 49);
            this.bEraseFlash.Margin = new System.Windows.Forms.Padding(4);
            this.bEraseFlash.Name = "bEraseFlash";
            this.bEraseFlash.Size = new System.Drawing.Size(64, 27);
            this.bEraseFlash.TabIndex = 4;
            this.bEraseFlash.Text = "Erase ";
            this.bEraseFlash.UseVisualStyleBackColor = true;
            this.bEraseFlash.Click += new System.EventHandler(this.bEraseFlash_Click);
            // 
            // grpMemory
            // 
            this.grpMemory.Controls.Add(this.tMemoryValue);
            this.grpMemory.Controls.Add(this.tMemoryAddr);
            this.grpMemory.Controls.Add(this.cboMemoryType);
            this.grpMemory.Controls.Add(this.lMemoryBits);
            this.grpMemory.Controls.Add(this.rMemoryBits32);
            this.grpMemory.Controls.Add(this.rMemoryBits16);
            this.grpMemory.Controls.Add(this.rMemoryBits8);
            this.grpMemory.Controls.Add(this.lMemoryValue);
            this.grpMemory.Controls.Add(this.lMemoryAddress);
            this.grpMemory.Controls.Add(this.bSetMemory);
            this.grpMemory.Controls.Add(this.bGetMemory);
            this.grpMemory.Enabled = false;
            this.grpMemory.Location = new System.Drawing.Point(9, 402);
            this.grpMemory.Margin = new System.Windows.Forms.Padding(4);
            this.grpMemory.Name = "grpMemory";
            this.grpMemory.Padding = new System.Windows.Forms.Padding(4);
            this.grpMemory.Size = new System.Drawing.Size(243, 94);
            this.grpMemory.TabIndex = 11;
            this.grpMemory.TabStop = false;
            this.grpMemory.Text = "Memory";
            // 
            // tMemoryValue
            // 
            this.tMemoryValue.Location = new System.Drawing.Point(69, 31);
            this.tMemoryValue.Margin = new System.Windows.Forms.Padding(4);
            this.tMemoryValue.Name = "tMemoryValue";
            this.tMemoryValue.Size = new System.Drawing.Size(53, 22);
            this.tMemoryValue.TabIndex = 1;
            // 
            // tMemoryAddr
            // 
            this.tMemoryAddr.Location = new System.Drawing.Point(8, 31);
            this.tMemoryAddr.Margin = new System.Windows.Forms.Padding(4);
            this.tMemoryAddr.Name = "tMemoryAddr";
            this.tMemoryAddr.Size = new System.Drawing.Size(53, 22);
            this.tMemoryAddr.TabIndex = 0;
            // 
            // cboMemoryType
            // 
            this.cboMemoryType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMemoryType.FormattingEnabled = true;
            this.cboMemoryType.Items.AddRange(new object[] {
            "Internal RAM",
            "External RAM",
            "Internal EEPROM",
            "External EEPROM"});
            this.cboMemoryType.Location = new System.Drawing.Point(8, 59);
            this.cboMemoryType.Margin = new System.Windows.Forms.Padding(4);
            this.cboMemoryType.Name = "cboMemoryType";
            this.cboMemoryType.Size = new System.Drawing.Size(115, 24);
            this.cboMemoryType.TabIndex = 2;
            // 
            // lMemoryBits
            // 
            this.lMemoryBits.AutoSize = true;
            this.lMemoryBits.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lMemoryBits.Location = new System.Drawing.Point(133, 11);
            this.lMemoryBits.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lMemoryBits.Name = "lMemoryBits";
            this.lMemoryBits.Size = new System.Drawing.Size(27, 15);
            this.lMemoryBits.TabIndex = 59;
            this.lMemoryBits.Text = "Bits";
            // 
            // rMemoryBits32
            // 
            this.rMemoryBits32.AutoSize = true;
            this.rMemoryBits32.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.rMemoryBits32.Location = new System.Drawing.Point(133, 65);
            this.rMemoryBits32.Margin = new System.Windows.Forms.Padding(4);
            this.rMemoryBits32.Name = "rMemoryBits32";
            this.rMemoryBits32.Size = new System.Drawing.Size(42, 19);
            this.rMemoryBits32.TabIndex = 5;
            this.rMemoryBits32.Text = "32";
            this.rMemoryBits32.UseVisualStyleBackColor = true;
            // 
            // rMemoryBits16
            // 
            this.rMemoryBits16.AutoSize = true;
            this.rMemoryBits16.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.rMemoryBits16.Location = new System.Drawing.Point(133, 46);
            this.rMemoryBits16.Margin = new System.Windows.Forms.Padding(4);
            this.rMemoryBits16.Name = "rMemoryBits16";
            this.rMemoryBits16.Size = new System.Drawing.Size(42, 19);
            this.rMemoryBits16.TabIndex = 4;
            this.rMemoryBits16.Text = "16";
            this.rMemoryBits16.UseVisualStyleBackColor = true;
            // 
            // rMemoryBits8
            // 
            this.rMemoryBits8.AutoSize = true;
            this.rMemoryBits8.Checked = true;
            this.rMemoryBits8.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.rMemoryBits8.Location = new System.Drawing.Point(133, 26);
            this.rMemoryBits8.Margin = new System.Windows.Forms.Padding(4);
            this.rMemoryBits8.Name = "rMemoryBits8";
            this.rMemoryBits8.Size = new System.Drawing.Size(35, 19);
            this.rMemoryBits8.TabIndex = 3;
            this.rMemoryBits8.TabStop = true;
            this.rMemoryBits8.Text = "8";
            this.rMemoryBits8.UseVisualStyleBackColor = true;
            // 
            // lMemoryValue
            // 
            this.lMemoryValue.AutoSize = true;
            this.lMemoryValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lMemoryValue.Location = new System.Drawing.Point(71, 16);
            this.lMemoryValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lMemoryValue.Name = "lMemoryValue";
            this.lMemoryValue.Size = new System.Drawing.Size(38, 15);
            this.lMemoryValue.TabIndex = 33;
            this.lMemoryValue.Text = "Value";
            // 
            // lMemoryAddress
            // 
            this.lMemoryAddress.AutoSize = true;
            this.lMemoryAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lMemoryAddress.Location = new System.Drawing.Point(8, 16);
            this.lMemoryAddress.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lMemoryAddress.Name = "lMemoryAddress";
            this.lMemoryAddress.Size = new System.Drawing.Size(51, 15);
            this.lMemoryAddress.TabIndex = 32;
            this.lMemoryAddress.Text = "Address";
            // 
            // bSetMemory
            // 
            this.bSetMemory.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bSetMemory.Location = new System.Drawing.Point(189, 46);
            this.bSetMemory.Margin = new System.Windows.Forms.Padding(4);
            this.bSetMemory.Name = "bSetMemory";
            this.bSetMemory.Size = new System.Drawing.Size(40, 28);
            this.bSetMemory.TabIndex = 7;
            this.bSetMemory.Text = "Set";
            this.bSetMemory.UseVisualStyleBackColor = true;
            this.bSetMemory.Click += new System.EventHandler(this.bSetMemory_Click);
            // 
            // bGetMemory
            // 
            this.bGetMemory.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bGetMemory.Location = new System.Drawing.Point(191, 14);
            this.bGetMemory.Margin = new System.Windows.Forms.Padding(4);
            this.bGetMemory.Name = "bGetMemory";
            this.bGetMemory.Size = new System.Drawing.Size(39, 28);
            this.bGetMemory.TabIndex = 6;
            this.bGetMemory.Text = "Get";
            this.bGetMemory.UseVisualStyleBackColor = true;
            this.bGetMemory.Click += new System.EventHandler(this.bGetMemory_Click);
            // 
            // openFileDialogXMLConfig
            // 
            this.openFileDialogXMLConfig.DefaultExt = "xml";
            this.openFileDialogXMLConfig.FileName = "openFileDialog1";
            this.openFileDialogXMLConfig.Filter = "XML Config File|*.xml";
            // 
            // grpReading
            // 
            this.grpReading.Controls.Add(this.tNoise);
            this.grpReading.Controls.Add(this.tReading);
            this.grpReading.Controls.Add(this.nReadingChannel);
            this.grpReading.Controls.Add(this.lblNoise);
            this.grpReading.Controls.Add(this.lblValue);
            this.grpReading.Controls.Add(this.lReadingChannelTxt);
            this.grpReading.Controls.Add(this.bReading);
            this.grpReading.Enabled = false;
            this.grpReading.Location = new System.Drawing.Point(9, 503);
            this.grpReading.Margin = new System.Windows.Forms.Padding(4);
            this.grpReading.Name = "grpReading";
            this.grpReading.Padding = new System.Windows.Forms.Padding(4);
            this.grpReading.Size = new System.Drawing.Size(400, 73);
            this.grpReading.TabIndex = 12;
            this.grpReading.TabStop = false;
            this.grpReading.Text = "Reading";
            // 
            // tNoise
            // 
            this.tNoise.Location = new System.Drawing.Point(272, 38);
            this.tNoise.Margin = new System.Windows.Forms.Padding(4);
            this.tNoise.Name = "tNoise";
            this.tNoise.ReadOnly = true;
            this.tNoise.Size = new System.Drawing.Size(120, 22);
            this.tNoise.TabIndex = 3;
            // 
            // tReading
            // 
            this.tReading.Location = new System.Drawing.Point(133, 38);
            this.tReading.Margin = new System.Windows.Forms.Padding(4);
            this.tReading.Name = "tReading";
            this.tReading.ReadOnly = true;
            this.tReading.Size = new System.Drawing.Size(120, 22);
            this.tReading.TabIndex = 3;
            // 
            // nReadingChannel
            // 
            this.nReadingChannel.Location = new System.Drawing.Point(8, 38);
            this.nReadingChannel.Margin = new System.Windows.Forms.Padding(4);
            this.nReadingChannel.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.nReadingChannel.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nReadingChannel.Name = "nReadingChannel";
            this.nReadingChannel.Size = new System.Drawing.Size(53, 22);
            this.nReadingChannel.TabIndex = 2;
            this.nReadingChannel.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblNoise
            // 
            this.lblNoise.AutoSize = true;
            this.lblNoise.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblNoise.Location = new System.Drawing.Point(272, 21);
            this.lblNoise.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNoise.Name = "lblNoise";
            this.lblNoise.Size = new System.Drawing.Size(39, 15);
            this.lblNoise.TabIndex = 33;
            this.lblNoise.Text = "Noise";
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblValue.Location = new System.Drawing.Point(133, 21);
            this.lblValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(38, 15);
            this.lblValue.TabIndex = 33;
            this.lblValue.Text = "Value";
            // 
            // lReadingChannelTxt
            // 
            this.lReadingChannelTxt.AutoSize = true;
            this.lReadingChannelTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lReadingChannelTxt.Location = new System.Drawing.Point(5, 20);
            this.lReadingChannelTxt.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lReadingChannelTxt.Name = "lReadingChannelTxt";
            this.lReadingChannelTxt.Size = new System.Drawing.Size(34, 15);
            this.lReadingChannelTxt.TabIndex = 32;
            this.lReadingChannelTxt.Text = "Input";
            // 
            // bReading
            // 
            this.bReading.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bReading.Location = new System.Drawing.Point(72, 36);
            this.bReading.Margin = new System.Windows.Forms.Padding(4);
            this.bReading.Name = "bReading";
            this.bReading.Size = new System.Drawing.Size(53, 28);
            this.bReading.TabIndex = 4;
            this.bReading.Text = "Get >>";
            this.bReading.UseVisualStyleBackColor = true;
            this.bReading.Click += new System.EventHandler(this.bReading_Click);
            // 
            // openFileDialogTesting
            // 
            this.openFileDialogTesting.DefaultExt = "xml";
            this.openFileDialogTesting.FileName = "openFileDialog1";
            this.openFileDialogTesting.Filter = "XML Test File|*.xml";
            // 
            // grpChannelMask
            // 
            this.grpChannelMask.Controls.Add(this.checkRF26);
            this.grpChannelMask.Controls.Add(this.checkRF25);
            this.grpChannelMask.Controls.Add(this.checkRF24);
            this.grpChannelMask.Controls.Add(this.checkRF23);
            this.grpChannelMask.Controls.Add(this.checkRF22);
            this.grpChannelMask.Controls.Add(this.checkRF21);
            this.grpChannelMask.Controls.Add(this.checkRF20);
            this.grpChannelMask.Controls.Add(this.checkRF19);
            this.grpChannelMask.Controls.Add(this.checkRF18);
            this.grpChannelMask.Controls.Add(this.checkRF17);
            this.grpChannelMask.Controls.Add(this.checkRF16);
            this.grpChannelMask.Controls.Add(this.checkRF15);
            this.grpChannelMask.Controls.Add(this.checkRF14);
            this.grpChannelMask.Controls.Add(this.checkRF13);
            this.grpChannelMask.Controls.Add(this.checkRF12);
            this.grpChannelMask.Controls.Add(this.bChannelMaskSet);
            this.grpChannelMask.Controls.Add(this.bChannelMaskGet);
            this.grpChannelMask.Controls.Add(this.checkRF11);
            this.grpChannelMask.Location = new System.Drawing.Point(11, 132);
            this.grpChannelMask.Margin = new System.Windows.Forms.Padding(4);
            this.grpChannelMask.Name = "grpChannelMask";
            this.grpChannelMask.Padding = new System.Windows.Forms.Padding(4);
            this.grpChannelMask.Size = new System.Drawing.Size(400, 71);
            this.grpChannelMask.TabIndex = 14;
            this.grpChannelMask.TabStop = false;
            this.grpChannelMask.Text = "Channel Mask";
            // 
            // checkRF26
            // 
            this.checkRF26.AutoSize = true;
            this.checkRF26.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF26.Location = new System.Drawing.Point(308, 46);
            this.checkRF26.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF26.Name = "checkRF26";
            this.checkRF26.Size = new System.Drawing.Size(43, 19);
            this.checkRF26.TabIndex = 15;
            this.checkRF26.Text = "26";
            this.checkRF26.UseVisualStyleBackColor = true;
            // 
            // checkRF25
            // 
            this.checkRF25.AutoSize = true;
            this.checkRF25.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF25.Location = new System.Drawing.Point(264, 46);
            this.checkRF25.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF25.Name = "checkRF25";
            this.checkRF25.Size = new System.Drawing.Size(43, 19);
            this.checkRF25.TabIndex = 14;
            this.checkRF25.Text = "25";
            this.checkRF25.UseVisualStyleBackColor = true;
            // 
            // checkRF24
            // 
            this.checkRF24.AutoSize = true;
            this.checkRF24.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF24.Location = new System.Drawing.Point(221, 46);
            this.checkRF24.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF24.Name = "checkRF24";
            this.checkRF24.Size = new System.Drawing.Size(43, 19);
            this.checkRF24.TabIndex = 13;
            this.checkRF24.Text = "24";
            this.checkRF24.UseVisualStyleBackColor = true;
            // 
            // checkRF23
            // 
            this.checkRF23.AutoSize = true;
            this.checkRF23.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF23.Location = new System.Drawing.Point(180, 46);
            this.checkRF23.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF23.Name = "checkRF23";
            this.checkRF23.Size = new System.Drawing.Size(43, 19);
            this.checkRF23.TabIndex = 12;
            this.checkRF23.Text = "23";
            this.checkRF23.UseVisualStyleBackColor = true;
            // 
            // checkRF22
            // 
            this.checkRF22.AutoSize = true;
            this.checkRF22.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF22.Location = new System.Drawing.Point(137, 46);
            this.checkRF22.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF22.Name = "checkRF22";
            this.checkRF22.Size = new System.Drawing.Size(43, 19);
            this.checkRF22.TabIndex = 11;
            this.checkRF22.Text = "22";
            this.checkRF22.UseVisualStyleBackColor = true;
            // 
            // checkRF21
            // 
            this.checkRF21.AutoSize = true;
            this.checkRF21.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF21.Location = new System.Drawing.Point(95, 46);
            this.checkRF21.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF21.Name = "checkRF21";
            this.checkRF21.Size = new System.Drawing.Size(43, 19);
            this.checkRF21.TabIndex = 10;
            this.checkRF21.Text = "21";
            this.checkRF21.UseVisualStyleBackColor = true;
            // 
            // checkRF20
            // 
            this.checkRF20.AutoSize = true;
            this.checkRF20.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF20.Location = new System.Drawing.Point(53, 46);
            this.checkRF20.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF20.Name = "checkRF20";
            this.checkRF20.Size = new System.Drawing.Size(43, 19);
            this.checkRF20.TabIndex = 9;
            this.checkRF20.Text = "20";
            this.checkRF20.UseVisualStyleBackColor = true;
            // 
            // checkRF19
            // 
            this.checkRF19.AutoSize = true;
            this.checkRF19.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF19.Location = new System.Drawing.Point(9, 46);
            this.checkRF19.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF19.Name = "checkRF19";
            this.checkRF19.Size = new System.Drawing.Size(43, 19);
            this.checkRF19.TabIndex = 8;
            this.checkRF19.Text = "19";
            this.checkRF19.UseVisualStyleBackColor = true;
            // 
            // checkRF18
            // 
            this.checkRF18.AutoSize = true;
            this.checkRF18.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF18.Location = new System.Drawing.Point(308, 20);
            this.checkRF18.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF18.Name = "checkRF18";
            this.checkRF18.Size = new System.Drawing.Size(43, 19);
            this.checkRF18.TabIndex = 7;
            this.checkRF18.Text = "18";
            this.checkRF18.UseVisualStyleBackColor = true;
            // 
            // checkRF17
            // 
            this.checkRF17.AutoSize = true;
            this.checkRF17.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF17.Location = new System.Drawing.Point(264, 20);
            this.checkRF17.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF17.Name = "checkRF17";
            this.checkRF17.Size = new System.Drawing.Size(43, 19);
            this.checkRF17.TabIndex = 6;
            this.checkRF17.Text = "17";
            this.checkRF17.UseVisualStyleBackColor = true;
            // 
            // checkRF16
            // 
            this.checkRF16.AutoSize = true;
            this.checkRF16.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF16.Location = new System.Drawing.Point(221, 20);
            this.checkRF16.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF16.Name = "checkRF16";
            this.checkRF16.Size = new System.Drawing.Size(43, 19);
            this.checkRF16.TabIndex = 5;
            this.checkRF16.Text = "16";
            this.checkRF16.UseVisualStyleBackColor = true;
            // 
            // checkRF15
            // 
            this.checkRF15.AutoSize = true;
            this.checkRF15.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF15.Location = new System.Drawing.Point(180, 20);
            this.checkRF15.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF15.Name = "checkRF15";
            this.checkRF15.Size = new System.Drawing.Size(43, 19);
            this.checkRF15.TabIndex = 4;
            this.checkRF15.Text = "15";
            this.checkRF15.UseVisualStyleBackColor = true;
            // 
            // checkRF14
            // 
            this.checkRF14.AutoSize = true;
            this.checkRF14.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF14.Location = new System.Drawing.Point(137, 20);
            this.checkRF14.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF14.Name = "checkRF14";
            this.checkRF14.Size = new System.Drawing.Size(43, 19);
            this.checkRF14.TabIndex = 3;
            this.checkRF14.Text = "14";
            this.checkRF14.UseVisualStyleBackColor = true;
            // 
            // checkRF13
            // 
            this.checkRF13.AutoSize = true;
            this.checkRF13.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF13.Location = new System.Drawing.Point(95, 20);
            this.checkRF13.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF13.Name = "checkRF13";
            this.checkRF13.Size = new System.Drawing.Size(43, 19);
            this.checkRF13.TabIndex = 2;
            this.checkRF13.Text = "13";
            this.checkRF13.UseVisualStyleBackColor = true;
            // 
            // checkRF12
            // 
            this.checkRF12.AutoSize = true;
            this.checkRF12.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF12.Location = new System.Drawing.Point(53, 18);
            this.checkRF12.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF12.Name = "checkRF12";
            this.checkRF12.Size = new System.Drawing.Size(43, 19);
            this.checkRF12.TabIndex = 1;
            this.checkRF12.Text = "12";
            this.checkRF12.UseVisualStyleBackColor = true;
            // 
            // bChannelMaskSet
            // 
            this.bChannelMaskSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bChannelMaskSet.Location = new System.Drawing.Point(353, 41);
            this.bChannelMaskSet.Margin = new System.Windows.Forms.Padding(4);
            this.bChannelMaskSet.Name = "bChannelMaskSet";
            this.bChannelMaskSet.Size = new System.Drawing.Size(44, 25);
            this.bChannelMaskSet.TabIndex = 17;
            this.bChannelMaskSet.Text = "Set";
            this.bChannelMaskSet.UseVisualStyleBackColor = true;
            this.bChannelMaskSet.Click += new System.EventHandler(this.bChannelMaskSet_Click);
            // 
            // bChannelMaskGet
            // 
            this.bChannelMaskGet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bChannelMaskGet.Location = new System.Drawing.Point(353, 15);
            this.bChannelMaskGet.Margin = new System.Windows.Forms.Padding(4);
            this.bChannelMaskGet.Name = "bChannelMaskGet";
            this.bChannelMaskGet.Size = new System.Drawing.Size(44, 25);
            this.bChannelMaskGet.TabIndex = 16;
            this.bChannelMaskGet.Text = "Get";
            this.bChannelMaskGet.UseVisualStyleBackColor = true;
            this.bChannelMaskGet.Click += new System.EventHandler(this.bChannelMaskGet_Click);
            // 
            // checkRF11
            // 
            this.checkRF11.AutoSize = true;
            this.checkRF11.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.checkRF11.Location = new System.Drawing.Point(9, 18);
            this.checkRF11.Margin = new System.Windows.Forms.Padding(4);
            this.checkRF11.Name = "checkRF11";
            this.checkRF11.Size = new System.Drawing.Size(43, 19);
            this.checkRF11.TabIndex = 0;
            this.checkRF11.Text = "11";
            this.checkRF11.UseVisualStyleBackColor = true;
            // 
            // grpHex
            // 
            this.grpHex.Controls.Add(this.radioDec);
            this.grpHex.Controls.Add(this.radioHex);
            this.grpHex.Location = new System.Drawing.Point(164, 4);
            this.grpHex.Margin = new System.Windows.Forms.Padding(4);
            this.grpHex.Name = "grpHex";
            this.grpHex.Padding = new System.Windows.Forms.Padding(4);
            this.grpHex.Size = new System.Drawing.Size(149, 48);
            this.grpHex.TabIndex = 4;
            this.grpHex.TabStop = false;
            this.grpHex.Text = "Hex/Dec";
            // 
            // grpAllSettings
            // 
            this.grpAllSettings.Controls.Add(this.bAllSettingsClear);
            this.grpAllSettings.Controls.Add(this.bAllSettingsSet);
            this.grpAllSettings.Controls.Add(this.bAllSettingsGet);
            this.grpAllSettings.Location = new System.Drawing.Point(11, 4);
            this.grpAllSettings.Margin = new System.Windows.Forms.Padding(4);
            this.grpAllSettings.Name = "grpAllSettings";
            this.grpAllSettings.Padding = new System.Windows.Forms.Padding(4);
            this.grpAllSettings.Size = new System.Drawing.Size(149, 48);
            this.grpAllSettings.TabIndex = 6;
            this.grpAllSettings.TabStop = false;
            this.grpAllSettings.Text = "All Settings";
            // 
            // bAllSettingsClear
            // 
            this.bAllSettingsClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bAllSettingsClear.Location = new System.Drawing.Point(91, 18);
            this.bAllSettingsClear.Margin = new System.Windows.Forms.Padding(4);
            this.bAllSettingsClear.Name = "bAllSettingsClear";
            this.bAllSettingsClear.Size = new System.Drawing.Size(55, 25);
            this.bAllSettingsClear.TabIndex = 8;
            this.bAllSettingsClear.Text = "Clear";
            this.bAllSettingsClear.UseVisualStyleBackColor = true;
            this.bAllSettingsClear.Click += new System.EventHandler(this.bAllSettingsClear_Click);
            // 
            // bAllSettingsSet
            // 
            this.bAllSettingsSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bAllSettingsSet.Location = new System.Drawing.Point(47, 18);
            this.bAllSettingsSet.Margin = new System.Windows.Forms.Padding(4);
            this.bAllSettingsSet.Name = "bAllSettingsSet";
            this.bAllSettingsSet.Size = new System.Drawing.Size(43, 25);
            this.bAllSettingsSet.TabIndex = 7;
            this.bAllSettingsSet.Text = "Set";
            this.bAllSettingsSet.UseVisualStyleBackColor = true;
            this.bAllSettingsSet.Click += new System.EventHandler(this.bAllSettingsSet_Click);
            // 
            // bAllSettingsGet
            // 
            this.bAllSettingsGet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bAllSettingsGet.Location = new System.Drawing.Point(4, 18);
            this.bAllSettingsGet.Margin = new System.Windows.Forms.Padding(4);
            this.bAllSettingsGet.Name = "bAllSettingsGet";
            this.bAllSettingsGet.Size = new System.Drawing.Size(43, 25);
            this.bAllSettingsGet.TabIndex = 6;
            this.bAllSettingsGet.Text = "Get";
            this.bAllSettingsGet.UseVisualStyleBackColor = true;
            this.bAllSettingsGet.Click += new System.EventHandler(this.bAllSettingsGet_Click);
            // 
            // openFileDialogWriteFullMemory
            // 
            this.openFileDialogWriteFullMemory.DefaultExt = "xml";
            this.openFileDialogWriteFullMemory.FileName = "openFileDialog1";
            this.openFileDialogWriteFullMemory.Filter = "XML Config File|*.xml";
            // 
            // saveFileDialogReadFullMemory
            // 
            this.saveFileDialogReadFullMemory.Filter = "XML Test File|*.xml";
            // 
            // grpRTC
            // 
            this.grpRTC.Controls.Add(this.cbNow);
            this.grpRTC.Controls.Add(this.tscTimer);
            this.grpRTC.Controls.Add(this.lblTimer);
            this.grpRTC.Controls.Add(this.bRTCSet);
            this.grpRTC.Controls.Add(this.bRTCGet);
            this.grpRTC.Controls.Add(this.dtpTime);
            this.grpRTC.Controls.Add(this.dtpDate);
            this.grpRTC.Location = new System.Drawing.Point(11, 210);
            this.grpRTC.Margin = new System.Windows.Forms.Padding(4);
            this.grpRTC.Name = "grpRTC";
            this.grpRTC.Padding = new System.Windows.Forms.Padding(4);
            this.grpRTC.Size = new System.Drawing.Size(401, 84);
            this.grpRTC.TabIndex = 20;
            this.grpRTC.TabStop = false;
            this.grpRTC.Text = "RTC";
            // 
            // cbNow
            // 
            this.cbNow.AutoSize = true;
            this.cbNow.Checked = true;
            this.cbNow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbNow.Location = new System.Drawing.Point(8, 26);
            this.cbNow.Margin = new System.Windows.Forms.Padding(4);
            this.cbNow.Name = "cbNow";
            this.cbNow.Size = new System.Drawing.Size(57, 21);
            this.cbNow.TabIndex = 0;
            this.cbNow.Text = "Now";
            this.cbNow.UseVisualStyleBackColor = true;
            this.cbNow.CheckedChanged += new System.EventHandler(this.cbNow_CheckedChanged);
            // 
            // tscTimer
            // 
            this.tscTimer.AllowZero = true;
            this.tscTimer.AutoSize = true;
            this.tscTimer.Location = new System.Drawing.Point(73, 53);
            this.tscTimer.Margin = new System.Windows.Forms.Padding(5);
            this.tscTimer.Name = "tscTimer";
            this.tscTimer.Size = new System.Drawing.Size(99, 26);
            this.tscTimer.TabIndex = 4;
            this.tscTimer.Value = System.TimeSpan.Parse("01:00:00");
            // 
            // lblTimer
            // 
            this.lblTimer.AutoSize = true;
            this.lblTimer.Location = new System.Drawing.Point(9, 55);
            this.lblTimer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTimer.Name = "lblTimer";
            this.lblTimer.Size = new System.Drawing.Size(48, 17);
            this.lblTimer.TabIndex = 3;
            this.lblTimer.Text = "Timer:";
            // 
            // bRTCSet
            // 
            this.bRTCSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bRTCSet.Location = new System.Drawing.Point(353, 47);
            this.bRTCSet.Margin = new System.Windows.Forms.Padding(4);
            this.bRTCSet.Name = "bRTCSet";
            this.bRTCSet.Size = new System.Drawing.Size(44, 25);
            this.bRTCSet.TabIndex = 6;
            this.bRTCSet.Text = "Set";
            this.bRTCSet.UseVisualStyleBackColor = true;
            this.bRTCSet.Click += new System.EventHandler(this.bRTCSet_Click);
            // 
            // bRTCGet
            // 
            this.bRTCGet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bRTCGet.Location = new System.Drawing.Point(353, 21);
            this.bRTCGet.Margin = new System.Windows.Forms.Padding(4);
            this.bRTCGet.Name = "bRTCGet";
            this.bRTCGet.Size = new System.Drawing.Size(44, 25);
            this.bRTCGet.TabIndex = 5;
            this.bRTCGet.Text = "Get";
            this.bRTCGet.UseVisualStyleBackColor = true;
            this.bRTCGet.Click += new System.EventHandler(this.bRTCGet_Click);
            // 
            // dtpTime
            // 
            this.dtpTime.Enabled = false;
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTime.Location = new System.Drawing.Point(187, 21);
            this.dtpTime.Margin = new System.Windows.Forms.Padding(4);
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;
            this.dtpTime.Size = new System.Drawing.Size(112, 22);
            this.dtpTime.TabIndex = 2;
            // 
            // dtpDate
            // 
            this.dtpDate.Enabled = false;
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDate.Location = new System.Drawing.Point(73, 21);
            this.dtpDate.Margin = new System.Windows.Forms.Padding(4);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(111, 22);
            this.dtpDate.TabIndex = 1;
            // 
            // grpChangeID
            // 
            this.grpChangeID.BackColor = System.Drawing.SystemColors.Info;
            this.grpChangeID.Location = new System.Drawing.Point(418, 477);
            this.grpChangeID.Name = "grpChangeID";
            this.grpChangeID.Size = new System.Drawing.Size(285, 76);
            this.grpChangeID.TabIndex = 10;
            this.grpChangeID.TabStop = false;
            this.grpChangeID.Text = "Change ID";
            // 
            // bGetID
            // 
            this.bGetID.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bGetID.Location = new System.Drawing.Point(9, 47);
            this.bGetID.Name = "bGetID";
            this.bGetID.Size = new System.Drawing.Size(30, 23);
            this.bGetID.TabIndex = 1;
            this.bGetID.Text = "Set";
            this.bGetID.UseVisualStyleBackColor = true;
            this.bGetID.Click += new System.EventHandler(this.bSetEUI_Click);
            // 
            // grpRFPower
            // 
            this.grpRFPower.Controls.Add(this.lblRFPower);
            this.grpRFPower.Controls.Add(this.tbRFPower);
            this.grpRFPower.Controls.Add(this.bGetRFPower);
            this.grpRFPower.Controls.Add(this.bSetRFPower);
            this.grpRFPower.Location = new System.Drawing.Point(149, 57);
            this.grpRFPower.Margin = new System.Windows.Forms.Padding(4);
            this.grpRFPower.Name = "grpRFPower";
            this.grpRFPower.Padding = new System.Windows.Forms.Padding(4);
            this.grpRFPower.Size = new System.Drawing.Size(263, 66);
            this.grpRFPower.TabIndex = 9;
            this.grpRFPower.TabStop = false;
            this.grpRFPower.Text = "RF Power";
            // 
            // lblRFPower
            // 
            this.lblRFPower.AutoSize = true;
            this.lblRFPower.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblRFPower.Location = new System.Drawing.Point(148, 27);
            this.lblRFPower.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRFPower.Name = "lblRFPower";
            this.lblRFPower.Size = new System.Drawing.Size(40, 15);
            this.lblRFPower.TabIndex = 1;
            this.lblRFPower.Text = "0dBm";
            // 
            // tbRFPower
            // 
            this.tbRFPower.AutoSize = false;
            this.tbRFPower.LargeChange = 8;
            this.tbRFPower.Location = new System.Drawing.Point(8, 21);
            this.tbRFPower.Margin = new System.Windows.Forms.Padding(4);
            this.tbRFPower.Maximum = 31;
            this.tbRFPower.Name = "tbRFPower";
            this.tbRFPower.Size = new System.Drawing.Size(139, 26);
            this.tbRFPower.TabIndex = 0;
            this.tbRFPower.TickFrequency = 8;
            this.tbRFPower.Value = 31;
            this.tbRFPower.Scroll += new System.EventHandler(this.tbRFPower_Scroll);
            // 
            // bGetRFPower
            // 
            this.bGetRFPower.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bGetRFPower.Location = new System.Drawing.Point(215, 11);
            this.bGetRFPower.Margin = new System.Windows.Forms.Padding(4);
            this.bGetRFPower.Name = "bGetRFPower";
            this.bGetRFPower.Size = new System.Drawing.Size(44, 25);
            this.bGetRFPower.TabIndex = 2;
            this.bGetRFPower.Text = "Get";
            this.bGetRFPower.UseVisualStyleBackColor = true;
            this.bGetRFPower.Click += new System.EventHandler(this.bGetRFPower_Click);
            // 
            // bSetRFPower
            // 
            this.bSetRFPower.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bSetRFPower.Location = new System.Drawing.Point(215, 36);
            this.bSetRFPower.Margin = new System.Windows.Forms.Padding(4);
            this.bSetRFPower.Name = "bSetRFPower";
            this.bSetRFPower.Size = new System.Drawing.Size(44, 23);
            this.bSetRFPower.TabIndex = 3;
            this.bSetRFPower.Text = "Set";
            this.bSetRFPower.UseVisualStyleBackColor = true;
            this.bSetRFPower.Click += new System.EventHandler(this.bSetRFPower_Click);
            // 
            // DiagnosticsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.grpLogs);
            this.Controls.Add(this.grpRFPower);
            this.Controls.Add(this.grpRTC);
            this.Controls.Add(this.grpAllSettings);
            this.Controls.Add(this.grpHex);
            this.Controls.Add(this.grpChannelMask);
            this.Controls.Add(this.grpReading);
            this.Controls.Add(this.grpMemory);
            this.Controls.Add(this.bReset);
            this.Controls.Add(this.grpEUI);
            this.Controls.Add(this.grpPAN);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "DiagnosticsControl";
            this.Size = new System.Drawing.Size(419, 690);
            this.grpPAN.ResumeLayout(false);
            this.grpPAN.PerformLayout();
            this.grpEUI.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudEUI)).EndInit();
            this.grpLogs.ResumeLayout(false);
            this.grpLogs.PerformLayout();
            this.grpMemory.ResumeLayout(false);
            this.grpMemory.PerformLayout();
            this.grpReading.ResumeLayout(false);
            this.grpReading.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nReadingChannel)).EndInit();
            this.grpChannelMask.ResumeLayout(false);
            this.grpChannelMask.PerformLayout();
            this.grpHex.ResumeLayout(false);
            this.grpHex.PerformLayout();
            this.grpAllSettings.ResumeLayout(false);
            this.grpRTC.ResumeLayout(false);
            this.grpRTC.PerformLayout();
            this.grpRFPower.ResumeLayout(false);
            this.grpRFPower.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRFPower)).EndInit();
            this.ResumeLayout(false);

        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Attached to lblLogs.Click and does nothing.
        /// </summary>
        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The constructors' failure path calls base.Dispose(true) directly, which bypasses this
        /// override and its disposeComponents call.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Components are disposed only on an explicit Dispose; base.Dispose still runs if that
            // throws.
            if (disposing)
            {
                try { disposeComponents(); }
                finally { base.Dispose(true); }
            }
            else base.Dispose(false);
        }
    }
}

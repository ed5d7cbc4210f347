/*
 * Backs the diagnostics buttons that read and write single bytes of a WiKey device's memory, fetch
 * a channel's reading and noise, and pack or unpack the configuration, input-setup and
 * channel-mask bytes to and from check boxes and radio buttons. Every device-facing handler first
 * parses the destination ID from the device combo box with the shared numStyle and cultureInfo. It
 * then brackets its work with busyStart and busyEnd and sends messages through stream.SendBlocking
 * or sendNoResponse, reading results from each message's Value once the send returns. Where a
 * TimeoutException is caught, most handlers hand it to handleTimeout along with the message that
 * failed. The two XML handlers read their whole file into a queue before anything is sent, so a
 * file that fails to parse causes no device traffic, and the USB-mote radio button switches the
 * device groups off, four of them also needing superUser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace CALLEMEX.IO.WiKey.UI.Controls
{
    /// <summary>
    /// Control used to debug WiKey.  Allows direct access to the memory of WiKey and information on the USB interface.  
    /// </summary>
    public partial class DiagnosticsControl : UserControl
    {
        #region UI Handlers

        /// <summary>
        /// Gets memory from WiKey
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bGetMemory_Click(object sender, EventArgs e)
        {
            // One read message is reused for every byte of the value: its Address is bumped and it
            // is sent again, and each returned byte is OR-ed into result at a higher shift, so the
            // value is assembled low byte first from consecutive addresses.
            UsbReadMemoryMsg rMemMsg;
            uint result = 0;
            TimeoutException to = null;
            uint addr = 0;
            uint dest = 0;

            // Nothing is sent unless both the device ID and the start address parse with the
            // shared numStyle and cultureInfo; otherwise only the failure box appears and the busy
            // state is never entered.
            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out dest) &&
                uint.TryParse(tMemoryAddr.Text, numStyle, cultureInfo, out addr))
            {
                busyStart();

                // The memory type is the combo box's SelectedIndex cast straight to MemoryType, so
                // the order of the combo's items must line up with the enum's values; the first
                // byte always comes from addr itself.
                rMemMsg = new UsbReadMemoryMsg(dest, (MemoryType)cboMemoryType.SelectedIndex, addr);
                try
                {
                    stream.SendBlocking(rMemMsg);
                    // In 8-bit mode this single byte is the whole result and no further reads are
                    // made.
                    result = rMemMsg.Value;

                        // Get a bit more data
                        if (rMemoryBits16.Checked || rMemoryBits32.Checked)
                        {
                            // For 16 and 32 bits the next byte comes from addr+1 and lands in bits
                            // 8–15; for example, bytes 0x34 at addr and 0x12 at addr+1 give
                            // 0x1234.
                            rMemMsg.Address = rMemMsg.Address + 1;
                            stream.SendBlocking(rMemMsg);
                            result = result | ((uint)(rMemMsg.Value << 8));
                        }
                       
                        // Result is an int
                        if (rMemoryBits32.Checked)
                        {
                            // In 32-bit mode addr+2 and addr+3 supply bits 16–23 and 24–31, so
                            // bytes 0x78, 0x56, 0x34 and 0x12 build 0x12345678. Each byte is its
                            // own blocking round trip to the device.
                            rMemMsg.Address = rMemMsg.Address + 1;
                            stream.SendBlocking(rMemMsg);
                            result = result | ((uint)(rMemMsg.Value << 16));
                            rMemMsg.Address = rMemMsg.Address + 1;
                            stream.SendBlocking(rMemMsg);
                            result = result | ((uint)(rMemMsg.Value << 24));
                        }

                        // This line is reached only if every read returned, so a timeout on any
                        // byte leaves the previous text in the value box.
                        tMemoryValue.Text = toBase(result);

                }
                catch (TimeoutException e2)
                {
                    to = e2;
                    handleTimeout(to, rMemMsg);
                }
                busyEnd();
            }
            else
            {
                // The box does not say which field failed, and the device is not contacted.
                MessageBox.Show("Failed to parse value");
            }

        }

        /// <summary>
        /// Sets memory in WiKey
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bSetMemory_Click(object sender, EventArgs e)
        {
            UsbWriteMemoryMsg wMemMsg;
            uint result = 0;               
            TimeoutException to = null;
            uint addr = 0;
            uint dest = 0;


            // All three fields must parse before any write: device ID, start address and the
            // value, which is parsed as a full uint even when only one byte will be written.
            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out dest) &&
                uint.TryParse(tMemoryAddr.Text, numStyle, cultureInfo, out addr) &&
                uint.TryParse(tMemoryValue.Text, numStyle, cultureInfo, out result))
            {
                busyStart();
            // The first write carries only the low byte of result; in 8-bit mode the cast simply
            // drops the rest, so a value of 511 (0x1FF) writes 0xFF.
            wMemMsg = new UsbWriteMemoryMsg(dest, (MemoryType)cboMemoryType.SelectedIndex, addr, (byte)result);
            try
            {
                // Each write is a blocking send; the only failure this handler catches is a
                // TimeoutException.
                stream.SendBlocking(wMemMsg);

                // Is the response 2 bytes
                if (rMemoryBits16.Checked || rMemoryBits32.Checked)
                {
                    // Bytes go out low first at rising addresses, mirroring bGetMemory, so a value
                    // written here in 16- or 32-bit mode reads back unchanged there in the same
                    // mode.
                    wMemMsg.Address = wMemMsg.Address + 1;
                    wMemMsg.Value = (byte)(result >> 8);
                    stream.SendBlocking(wMemMsg);
                }

                // Is the response 4 bytes
                if (rMemoryBits32.Checked)
                {
                    // For 32 bits, addr+2 gets bits 16–23 and addr+3 gets bits 24–31, so
                    // 0x12345678 leaves 0x78, 0x56, 0x34, 0x12 at addr through addr+3. The last
                    // byte sets Value before bumping Address, but both change before its send, so
                    // that order has no effect.
                    wMemMsg.Address = wMemMsg.Address + 1;
                    wMemMsg.Value = (byte)(result >> 16);						
                    stream.SendBlocking(wMemMsg);
                    wMemMsg.Value = (byte)(result >> 24);
                        wMemMsg.Address = wMemMsg.Address + 1;
                        stream.SendBlocking(wMemMsg);
                        
                }

               

            }
            catch (TimeoutException e2)
            {
                to = e2;
                handleTimeout(to, wMemMsg);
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
        /// Configures WiKey using an xml file.  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bConfigXML_Click(object sender, EventArgs e)
        {
            // Parse state for the file: addrNext and valueNext mark that the next text node
            // belongs to an Address or Value element, addr and val hold the pair being built, and
            // xmlparse turns false on the first bad number or XML error.
            bool result = true;
            XmlTextReader xml;
            Queue<WiDAQMemory> memoryQueue;
            bool addrNext = false, valueNext = false, xmlparse=true;
            WiDAQMemory mem = null;
            byte val = 0;
            uint addr = 0;
            UsbWriteMemoryMsg msg = null;
            uint dest = 0;
           
            // An empty path does nothing at all: no busy state, no message and no file access.
            if (tConfigXML.Text != "")
            {
                busyStart();
                memoryQueue = new Queue<WiDAQMemory>();

                // The text box holds a file path; with XmlResolver set to null the reader does not
                // fetch external DTDs or entities named in the file.
                xml = new XmlTextReader(tConfigXML.Text);
                xml.XmlResolver = null;
                try
                {
                // The whole file is walked before any write, so a parse failure anywhere in it
                // means nothing is sent to the device.
                if (xml.Read())
                {
                    do
                    {
                        switch (xml.NodeType) 
                        {
                            case XmlNodeType.Element:
                                // Element names are matched wherever they occur, not only inside
                                // Memory, and nesting is not checked.
                                if (xml.Name == "Address")
                                {
                                    addrNext = true;
                                }
                                else if (xml.Name == "Value")
                                {
                                    valueNext = true;
                                }
                                break;
                            case XmlNodeType.Text:                               
                                if (addrNext)
                                {
                                    // Address text parses as a uint; on failure the flag stays set
                                    // and xmlparse goes false, but reading carries on to the end
                                    // of the file.
                                    result = uint.TryParse(xml.Value, numStyle, cultureInfo, out addr);
                                    if (result == true)
                                    {
                                        addrNext = false;
                                    }
                                    else
                                    {
                                        xmlparse = false;
                                    }
                                }
                                if (valueNext)
                                {
                                    // Value text must fit in a byte, so a number above 255 fails
                                    // the parse and blocks the whole file.
                                    result = byte.TryParse(xml.Value, numStyle, cultureInfo, out val);
                                    if (result == true)
                                    {
                                        valueNext = false;
                                    }
                                    else
                                    {
                                        xmlparse = false;
                                    }
                                }

                                break;
                            case XmlNodeType.EndElement:
                                // Closing a Memory element queues the current pair and resets both
                                // to 0, so a Memory block with no Address is written to address 0,
                                // and one with no Value writes 0.
                                if (xml.Name == "Memory")
                                {
                                    memoryQueue.Enqueue(new WiDAQMemory(addr, val));
                                    addr = 0;
                                    val = 0;
                                }
                                break;
                        }

                    } while (xml.Read());
                }
                }
                catch (XmlException)
                {
                    xmlparse = false;
                }

                xml.Close();

                

                // Progress runs one step per queued entry, with Maximum set to the queue length
                // just before sending starts.
                progressConfigXML.Value = 0;
                if (xmlparse)
                {

                    // The device ID is parsed only after the file has been read, so a bad ID is
                    // reported only once the file itself is known to be good.
                    if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out dest))
                    {
                        progressConfigXML.Maximum = memoryQueue.Count;
                        try
                        {


                            while (memoryQueue.Count != 0)
                            {

                                mem = memoryQueue.Dequeue();
                                // Every entry goes to NodeMemory, whatever memory type the combo
                                // box shows, one byte per message, in file order.
                                msg = new UsbWriteMemoryMsg(dest, MemoryType.NodeMemory, mem.address, mem.value);                                                                   

                                stream.SendBlocking(msg);
                                progressConfigXML.Value++;
                            }

                        }
                        catch (TimeoutException)
                        {
                            MessageBox.Show("A timeout occurred");
                            memoryQueue.Clear();
                        }
                        busyEnd();
                    }
                    else
                    {
                        MessageBox.Show("Failed to parse value");
                        busyEnd();
                    }
                }
                else
                {
                    // A failed parse discards everything queued so far, so a partly read file
                    // writes nothing.
                    memoryQueue.Clear();
                    MessageBox.Show("Failed to parse xml file.  Hint:  Is the configuration file in Hex format?");
                    busyEnd();
                }
                busyEnd();
            }
        }

        /// <summary>
        /// Select the xml configuration file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bConfigXMLFile_Click(object sender, EventArgs e)
        {
            // Only a confirmed selection replaces the path; cancelling keeps whatever text was
            // there.
            if (openFileDialogXMLConfig.ShowDialog() == DialogResult.OK)
            {
                tConfigXML.Text = openFileDialogXMLConfig.FileName;
            }
        }

        /// <summary>
        /// Gets readings from wikey
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bReading_Click(object sender, EventArgs e)
        {
            // The channel sent is the numeric control's value minus CHANNEL_OFFSET, so channel 1
            // becomes index 0 and channel 4 becomes 3.
            int CHANNEL_OFFSET = 1;
            UsbGetNoiseMsg nMsg;
            uint result;
            uint dest = 0;;
            UsbGetReadingoMsg rMsg;
            byte chan;

            TimeoutException toRead = null;
            TimeoutException toNoise=null;

            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out dest))
            {
                chan = (byte)(nReadingChannel.Value - CHANNEL_OFFSET);
                busyStart();

                // The reading is always requested with Polarity.ForwardTerm here, whatever the
                // input-configuration radio buttons show.
                rMsg = new UsbGetReadingoMsg(dest, chan, Polarity.ForwardTerm);
                try
                {
                    stream.SendBlocking(rMsg);
                    result = rMsg.Value;

                    // The reading is shown through toBase, in the same format as memory values.
                    tReading.Text = toBase(result);
                }
                catch (TimeoutException to)
                {
                    toRead = to;
                    handleTimeout(toRead, rMsg);
                }

                // The noise request has its own try block, so a timeout on the reading is reported
                // and the noise is still requested; the two text boxes update independently.
                nMsg = new UsbGetNoiseMsg(dest, chan);
                try
                {
                    stream.SendBlocking(nMsg);
                    result = nMsg.Value;

                    tNoise.Text = toBase(result);

                }
                catch (TimeoutException to)
                {
                    toNoise = to;
                    handleTimeout(toNoise, nMsg);
                }

                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }

        }

        /// <summary>
        /// Get WiKey configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bConfigGet_Click(object sender, EventArgs e)
        {
            // Separate messages for addresses 247 and 248 let each byte succeed or time out on its
            // own.
            UsbReadMemoryMsg rMemMsg, rMemMsg2;
            TimeoutException to2 =null, to = null;
         
                uint dest = 0;

            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out dest))
            {
                busyStart();



                // NOTE: NODE_CONFIG (247) 0xf7
                rMemMsg = new UsbReadMemoryMsg(dest, MemoryType.NodeMemory, 247);
                // Each flag bit of the byte at 247 drives one check box, set bit checked and clear
                // bit unchecked, so all eight boxes are overwritten on a successful read; for
                // example 0x11 checks 5V and Root and clears the other six.
                try
                {
                    stream.SendBlocking(rMemMsg);

                    // NOTE:  NODE_CONFIG_5V 0x01
                    if ((rMemMsg.Value & 0x01) > 0)
                    {
                        checkConf5V.Checked = true;
                    }
                    else
                    {
                        checkConf5V.Checked = false;
                    }


                    // NOTE:  NODE_CONFIG_DISC 0x02
                    if ((rMemMsg.Value & 0x02) > 0)
                    {
                        checkConfDisc.Checked = true;
                    }
                    else
                    {
                        checkConfDisc.Checked = false;
                    }

                    // NOTE:  NODE_CONFIG_AUTONOMOUS 0x04
                    if ((rMemMsg.Value & 0x04) > 0)
                    {
                        checkConfAutonomous.Checked = true;
                    }
                    else
                    {
                        checkConfAutonomous.Checked = false;
                    }

                    // NOTE:  NODE_CONFIG_RADIO 0x08
                    if ((rMemMsg.Value & 0x08) > 0)
                    {
                        checkConfRadio.Checked = true;
                    }
                    else
                    {
                        checkConfRadio.Checked = false;
                    }

                    // NOTE:  NODE_CONFIG_ROOT 0x10
                    if ((rMemMsg.Value & 0x10) > 0)
                    {
                        checkConfRoot.Checked = true;
                    }
                    else
                    {
                        checkConfRoot.Checked = false;
                    }

                    // NOTE: NODE_CONFIG_REQ_AT 0x20
                    if ((rMemMsg.Value & 0x20) > 0)
                    {
                        checkConfReqAT.Checked = true;
                    }
                    else
                    {
                        checkConfReqAT.Checked = false;
                    }

                    // NOTE: NODE_CONFIG_DISABLE_CH0 0x40
                    if ((rMemMsg.Value & 0x40) > 0)
                    {
                        checkConfDisableCH.Checked = true;
                    }
                    else
                    {
                        checkConfDisableCH.Checked = false;
                    }

                    // NOTE: NODE_CONFIG_INSTALL 0x80
                    if ((rMemMsg.Value & 0x80) > 0)
                    {
                        checkConfInstall.Checked = true;
                    }
                    else
                    {
                        checkConfInstall.Checked = false;
                    }

               }
                catch (TimeoutException e2)
                {
                    to = e2;
                    handleTimeout(to, rMemMsg);

                }

                // The byte at 248 uses bits 0x01 to 0x10 and 0x80; bits 0x20 and 0x40 have no
                // check box and are ignored by this read.
                rMemMsg2 = new UsbReadMemoryMsg(dest, MemoryType.NodeMemory, 248);
                try
                {
                    stream.SendBlocking(rMemMsg2);

                    // NOTE: NODE_CONFIG_LOG_OVERFLOW 0x01
                    if ((rMemMsg2.Value & 0x01) > 0)
                    {
                        checkConfLogOverflow.Checked = true;
                    }
                    else
                    {
                        checkConfLogOverflow.Checked = false;
                    }

                    // NOTE:  NODE_CONFIG_STAND_ALONE 0x02
                    if ((rMemMsg2.Value & 0x02) > 0)
                    {
                        checkConfStandAlone.Checked = true;
                    }
                    else
                    {
                        checkConfStandAlone.Checked = false;
                    }

                    // NOTE:  NODE_CONFIG_BLINK 0x04
                    if ((rMemMsg2.Value & 0x04) > 0)
                    {
                        checkConfBlink.Checked = true;
                    }
                    else
                    {
                        checkConfBlink.Checked = false;
                    }

                    // NOTE:  NODE_CONFIG_CLOCK_PRESCALE 0x08
                    if ((rMemMsg2.Value & 0x08) > 0)
                    {
                        checkConfClockPrescale.Checked = true;
                    }
                    else
                    {
                        checkConfClockPrescale.Checked = false;
                    }

                    // NOTE:  NODE_CONFIG_SYNC_TIME 0x10

                    if ((rMemMsg2.Value & 0x10) > 0)
                    {
                        checkConfSyncTime.Checked = true;
                    }
                    else
                    {
                        checkConfSyncTime.Checked = false;
                    }

                    // NOTE:  NODE_CONFIG_ENABLE_TIME 0x80
                    if ((rMemMsg2.Value & 0x80) > 0)
                    {
                        checkConfEnableTime.Checked = true;
                    }
                    else
                    {
                        checkConfEnableTime.Checked = false;
                    }
                }
                catch (TimeoutException e2)
                {
                    to2 = e2;
                    handleTimeout(to2, rMemMsg2);

                }

            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
            busyEnd();


        }

        /// <summary>
        /// Configures WiKey
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bConfigSet_Click(object sender, EventArgs e)
        {
            // Both bytes are rebuilt from zero out of the check boxes, with the same bit per box
            // as bConfigGet, so each write replaces the whole byte on the device rather than
            // changing single flags.
            byte config = 0;
            byte config2 = 0;
            uint dest = 0;

            if (checkConf5V.Checked == true)
            {
                // NOTE: NODE_CONFIG_5V
                config = (byte)(config | 0x01);
            }
            if (checkConfDisc.Checked == true)
            {
                // NOTE: NODE_CONFIG_DISC
                config = (byte)(config | 0x02);
            }
            if (checkConfAutonomous.Checked == true)
            {
                // NOTE:  NODE_CONFIG_AUTONOMOUS
                config = (byte)(config | 0x04);
            }
            if (checkConfRadio.Checked == true)
            {
                // NOTE:  NODE_CONFIG_RADIO
                config = (byte)(config | 0x08);
            }
            if (checkConfRoot.Checked == true)
            {
                // NOTE:  NODE_CONFIG_ROOT
                config = (byte)(config | 0x10);
            }
            if (checkConfReqAT.Checked == true)
            {
                // NOTE: NODE_CONFIG_REQ_AT
                config = (byte)(config | 0x20);
            }
            if (checkConfDisableCH.Checked == true)
            {
                // NOTE: NODE_CONFIG_DISABLE_CH0
                config = (byte)(config | 0x40);
            }
            if (checkConfInstall.Checked == true)
            {
                // NOTE:  NODE_CONFIG_INSTALL
                config = (byte)(config | 0x80);
            }


            // config2 never sets 0x20 or 0x40, so writing it clears those two bits at 248 whatever
            // they held; Blink and EnableTime checked, for example, give 0x84.
            if (checkConfLogOverflow.Checked == true)
            {
                // NOTE:  NODE_CONFIG_LOG_OVERFLOW
                config2 = (byte)(config2 | 0x01);
            }
            if (checkConfStandAlone.Checked == true)
            {
                // NOTE:  NODE_CONFIG_STAND_ALONE
                config2 = (byte)(config2 | 0x02);
            }
            if (checkConfBlink.Checked == true)
            {
                // NOTE:  NODE_CONFIG_BLINK
                config2 = (byte)(config2 | 0x04);
            }
            if (checkConfClockPrescale.Checked == true)
            {
                // NOTE: NODE_CONFIG_CLOCK_PRESCALE
                config2 = (byte)(config2 | 0x08);
            }
            if (checkConfSyncTime.Checked == true)
            {
                // NOTE:  NODE_CONFIG_SYNC_TIME
                config2 = (byte)(config2 | 0x10);
            }
            if (checkConfEnableTime.Checked == true)
            {
                // NOTE:  NODE_CONFIG_ENABLE_TIME
                config2 = (byte)(config2 | 0x80);
            }


            // The check boxes are read even if the ID then fails to parse; in that case nothing is
            // written.
            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out dest))
            {
                busyStart();

                UsbWriteMemoryMsg wMemMsg = new UsbWriteMemoryMsg(dest, MemoryType.NodeMemory, 247, config);
                // The bool that sendNoResponse returns is not checked for either write, so 248 is
                // sent whatever the first call returned.
                sendNoResponse(wMemMsg);

                UsbWriteMemoryMsg wMemMsg2 = new UsbWriteMemoryMsg(dest, MemoryType.NodeMemory, 248, config2);
                sendNoResponse(wMemMsg2);


                busyEnd();

            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        /// <summary>
        /// Gets input configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bInputConfigGet_Click(object sender, EventArgs e)
        {
            // Each channel has one configuration byte at INPUT_CONFIG_OFFSET + channel − 1, so
            // channel 1 is at 512 and channel 3 at 514.
            int TEST_CHANNEL_OFFSET = 1;
            int INPUT_CONFIG_OFFSET = 512;
            UsbReadMemoryMsg rMsg;
            TimeoutException to = null;
            int temp, ispeed, numSamples, presance; //Intermediate calculations
            decimal address, index, offset; //Memory to read from
            uint dest = 0;

            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out dest))
            {
                busyStart();
                offset = (decimal)TEST_CHANNEL_OFFSET;
                index = nInputConfigChannel.Value;
                // The arithmetic is done in decimal because the numeric control's Value is
                // decimal; the sum is cast to uint for the message.
                address = (decimal)INPUT_CONFIG_OFFSET + index - offset;

                rMsg = new UsbReadMemoryMsg(dest, MemoryType.NodeMemory, (uint)address);
                try
                {
                    stream.SendBlocking(rMsg);


                    // The byte packs four 2-bit fields: bits 0–1 mode, 2–3 polarity, 4–5 sample
                    // count, 6–7 speed. For example 0x5B (01011011) gives mode 3, polarity 2,
                    // samples 1 and speed 1, which is noise mode, Term polarity, 64 samples and 19
                    // Hz.
                    temp = rMsg.Value & 0x03; //00000011
                    presance = (rMsg.Value >> 2) & 3; //00001100
                    numSamples = (rMsg.Value >> 4) & 3; //00110000
                    // Speed takes the top bits with no mask; for an eight-bit value that is 0 to
                    // 3, and any other result matches no case below and leaves the speed buttons
                    // as they were.
                    ispeed = rMsg.Value >> 6; //11000000

                    switch (temp)
                    {
                        // mode normal = 0x00
                        case 0x00:
                            radioIC_modeNorm.Checked = true;
                            break;
                        //mode common leg = 0x01
                        case 0x01:
                            radioIC_modeComLeg.Checked = true;
                            break;
                        //mode ground resistance = 0x02
                        case 0x02:
                            radioIC_modeGndRes.Checked = true;
                            break;
                        //mode noise = 0x03
                        case 0x03:
                            radioIC_modeNoise.Checked = true;
                            break;
                    }

                    // Polarity codes: 0 average, 1 forward, 2 term, 3 reverse; bInputConfigSet
                    // encodes the same codes.
                    switch (presance)
                    {
                        case 0x00:
                            radioIC_polAvg.Checked = true;
                            break;
                        case 0x01:
                            radioIC_polForward.Checked = true;
                            break;
                        case 0x02:
                            radioIC_polTerm.Checked = true;
                            break;
                        case 0x03:
                            radioIC_polRev.Checked = true;
                            break;
                    }

                    // The sample codes are not in size order: 0 is 32, 1 is 64, 2 is 1 and 3 is
                    // 16.
                    switch (numSamples)
                    {
                        //num samples 32 == 0x0
                        case 0x00:
                            radioIC_samples32.Checked = true;
                            break;
                        //num samples 64 == 0x1
                        case 0x01:
                            radioIC_samples64.Checked = true;
                            break;
                        //num samples 1 == 0x2
                        case 0x02:
                            radioIC_samples1.Checked = true;
                            break;

                        //num samples 16 == 0x3
                        case 0x03:
                            radioIC_samples16.Checked = true;
                            break;
                    }

                    switch (ispeed)
                    {
                        case 0x00:
                            //input speed 62Hz = 0x0
                            radioIC_speed62.Checked = true;
                            break;
                        case 0x01:
                            //input speed 19Hz = 0x1
                            radioIC_speed19.Checked = true;
                            break;
                        case 0x02:
                            //input speed 16Hz = 0x2
                            radioIC_speed16.Checked = true;
                            break;
                        case 0x03:
                            //input speed 4Hz = 0x3
                            radioIC_speed4.Checked = true;
                            break;
                    }
                }
                catch (TimeoutException e2)
                {
                    to = e2;
                    handleTimeout(to, rMsg);

                }
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        /// <summary>
        /// Sets input configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bInputConfigSet_Click(object sender, EventArgs e)
        {
            // Builds the same layout that bInputConfigGet decodes, so a byte read and written back
            // unchanged round-trips; Noise, Term, 64 samples and 19 Hz give 0x03 | 0x08 | 0x10 |
            // 0x40 = 0x5B.
            byte bitmask = 0x00;
            UsbWriteMemoryMsg wMsg;
            decimal address, index, offset; //Memory to write to

            uint dest = 0;


            //array offset is index - 1
            int CHANNEL_OFFSET = 1;
            int INPUT_CONFIG_OFFSET = 512;

            // For mode, polarity and speed the first checked button in each chain wins; with none
            // checked the field stays 0, the code for normal mode, average polarity and 62 Hz.
            if (radioIC_modeNorm.Checked)
            {
                bitmask |= (byte)(0x00);
            }
            else if (radioIC_modeComLeg.Checked)
            {
                bitmask |= (byte)(0x01);
            }
            else if (radioIC_modeGndRes.Checked)
            {
                bitmask |= (byte)(0x02);
            }
            else if (radioIC_modeNoise.Checked)
            {
                bitmask |= (byte)(0x03);
            }




            if (radioIC_polAvg.Checked)
            {
                bitmask |= (byte)(0x00 << 2);
            }
            else if (radioIC_polForward.Checked)
            {
                bitmask |= (byte)(0x01 << 2);
            }
            else if (radioIC_polRev.Checked)
            {
                bitmask |= (byte)(0x03 << 2);
            }
            else if (radioIC_polTerm.Checked)
            {
                bitmask |= (byte)(0x02 << 2);
            }


            // 32 samples has code 0, so it needs no branch; these three are separate ifs rather
            // than a chain, so their codes would OR together if more than one were checked.
            if (radioIC_samples64.Checked)
            {
                bitmask |= (byte)(0x01 << 4);
            }
            if (radioIC_samples1.Checked)
            {
                bitmask |= (byte)(0x02 << 4);
            }
            if (radioIC_samples16.Checked)
            {
                bitmask |= (byte)(0x03 << 4);
            }


            if (radioIC_speed62.Checked)
            {
                bitmask |= (byte)(0x00 << 6);
            }
            else if (radioIC_speed19.Checked)
            {
                bitmask |= (byte)(0x01 << 6);
            }
            else if (radioIC_speed16.Checked)
            {
                bitmask |= (byte)(0x02 << 6);
            }
            else if (radioIC_speed4.Checked)
            {
                bitmask |= (byte)(0x03 << 6);
            }

            // The bitmask is built before the ID is parsed; the address follows the same rule as
            // the read, so channel 2 writes address 513.
            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out dest))
            {
                busyStart();
                offset = (decimal)CHANNEL_OFFSET;
                index = nInputConfigChannel.Value;
                address = (decimal)INPUT_CONFIG_OFFSET + index - offset;
                wMsg = new UsbWriteMemoryMsg(dest, MemoryType.NodeMemory,(uint)(address), bitmask);
                // Only this one byte is written, and the result of sendNoResponse is not used.
                sendNoResponse(wMsg);
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
            busyEnd();
        }

        /// <summary>
        /// Select the testing configuration file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bTestFile_Click(object sender, EventArgs e)
        {
            // Only a confirmed selection replaces the path; cancelling keeps whatever text was
            // there.
            if (openFileDialogTesting.ShowDialog() == DialogResult.OK)
            {
                tTestingFile.Text = openFileDialogTesting.FileName;
            }
        }

        /// <summary>
        /// Tests WiKey
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bTesting_Click(object sender, EventArgs e)
        {
            // Parse state for the test file: each Next flag marks which field the next text node
            // fills, test is the record being built between a Test start and end tag, and xmlparse
            // goes false on the first bad number or XML error.
            bool result = true;
            XmlTextReader xml;
            WiDAQTest test = null;
            string testres = null;
            TimeoutException to2 = null;
            TimeoutException to = null;
            uint dest = 0;

            bool typeNext = false, valueNext = false,
                expectedNext = false, toleranceNext = false, messageNext = false,
                nameNext = false, xmlparse = true, passedTest;

            // The result box is cleared on every click, even when no file is set.
            tTestingResult.Text = "";

            // As with the configuration file, the whole file is parsed into widaqTests before any
            // message goes to the device.
            if (tTestingFile.Text != "")
            {
                busyStart();

                xml = new XmlTextReader(tTestingFile.Text);
                xml.XmlResolver = null;
                try
                {
                if (xml.Read())
                {
                    do
                    {
                        switch (xml.NodeType)
                        {
                            case XmlNodeType.Element:
                                if (xml.Name == "Test")
                                {
                                    // A new record starts at each Test start tag; text met while
                                    // test is null, outside any Test element, is ignored.
                                    test = new WiDAQTest();
                                    
                                }
                                else if (xml.Name == "Input")
                                {
                                    valueNext = true;
                                }
                                else if (xml.Name == "Type")
                                {
                                    typeNext = true;
                                }
                                else if (xml.Name == "ExpectedValue")
                                {
                                    expectedNext = true;
                                }
                                else if (xml.Name == "Tolerance")
                                {
                                    toleranceNext = true;
                                }
                                else if (xml.Name == "Message")
                                {
                                    messageNext = true;
                                }
                                else if (xml.Name == "Name")
                                {
                                    nameNext = true;
                                }

                                break;
                            case XmlNodeType.Text:
                                if (null != test)
                                {
                                    // typeNext is not cleared after use, so after the first Type
                                    // element every later text node is compared with the three
                                    // keywords; text that matches none of them leaves test.type as
                                    // it was.
                                    if (typeNext)
                                    {
                                        if (xml.Value == "getreadingo")
                                        {
                                            test.type = Types.Read;
                                        }
                                        else if (xml.Value == "getnoise")
                                        {
                                            test.type = Types.Noise;
                                        }
                                        else if (xml.Value == "message")
                                        {
                                            test.type = Types.Message;
                                        }
                                    }

                                    if (valueNext)
                                    {
                                        // Input, ExpectedValue and Tolerance parse straight into
                                        // the record's fields; Input is used as a 1-based channel
                                        // and Tolerance as a whole-number percentage.
                                        result = uint.TryParse(xml.Value, numStyle, cultureInfo, out test.input);
                                        if (result == true)
                                        {
                                            valueNext = false;
                                        }
                                        else
                                        {
                                            xmlparse = false;
                                        }
                                    }

                                    if (expectedNext)
                                    {
                                        result = uint.TryParse(xml.Value, numStyle, cultureInfo, out test.expectedValue);
                                        if (result == true)
                                        {
                                            expectedNext = false;
                                        }
                                        else
                                        {
                                            xmlparse = false;
                                        }
                                    }

                                    if (toleranceNext)
                                    {
                                        result = int.TryParse(xml.Value, numStyle, cultureInfo, out test.tolerance);
                                        if (result == true)
                                        {
                                            toleranceNext = false;
                                        }
                                        else
                                        {
                                            xmlparse = false;
                                        }
                                    }

                                    // Message and Name take the raw text without parsing, so they
                                    // cannot fail the file.
                                    if (messageNext)
                                    {
                                        test.message = xml.Value;
                                        messageNext = false;
                                    }

                                    if (nameNext)
                                    {
                                        test.name = xml.Value;
                                        nameNext = false;
                                    }
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (xml.Name == "Test")
                                {
                                    // Closing a Test queues the record into the widaqTests field
                                    // and clears test, so further text is dropped until another
                                    // Test opens.
                                    widaqTests.Enqueue(test);
                                   
                                    test = null;
                                }
                                break;

                        }

                    } while (xml.Read());
                }
                }
                catch (XmlException)
                {
                    xmlparse = false;
                }

                xml.Close();

                // Tests run only if the whole file parsed and the device ID then parses; the node
                // number heads the result text.
                if (xmlparse)
                {
                    if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out dest))
                    {
                        progressTesting.Value = 0;
                        // Maximum is the number of queued tests, and each test that finishes adds
                        // one step.
                        progressTesting.Maximum = widaqTests.Count;
                        tTestingResult.AppendText("Node: " + dest+"\n");

                        while (widaqTests.Count > 0)
                        {
                            // runningTest is a member of the control, not a local, and holds the
                            // test being run.
                            runningTest = widaqTests.Dequeue();

                            // Each test type maps to one message kind; a record whose type matched
                            // no keyword hits no case, so it is dequeued and skipped without
                            // moving the progress bar.
                            switch (runningTest.type)
                            {
                                case Types.Read:
                                UsbGetReadingoMsg rMsg;
                                // d and d2 start at 100 but are always reassigned before they are
                                // printed.
                                double d = 100;
                                double max;
                               
                                double reading;
                                
                                // The test's Input is 1-based, so input 1 reads channel 0; with
                                // input 0 the unsigned subtraction wraps in the default unchecked
                                // context and the byte cast gives channel 255.
                                rMsg= new UsbGetReadingoMsg(dest,(byte)(runningTest.input-1), Polarity.ForwardTerm);
                                try
                                {
                                    stream.SendBlocking(rMsg);

                                    progressTesting.Value++;

                                    reading = rMsg.Value;
                                    // The error is the percentage distance from the expected
                                    // value, so a reading of 1049 against 1000 gives 4.9. The
                                    // division is done in double, so an expected value of 0 gives
                                    // infinity or NaN rather than an exception.
                                    d = Math.Abs((reading/ runningTest.expectedValue) - 1) * 100;
                                    
                                        // The pass band is open at both ends: expected 1000 with
                                        // tolerance 5 gives max 1050 and min 950, so 1049 passes
                                        // and 1050 fails. With expected 0 both limits are 0 and no
                                        // reading passes; a negative tolerance puts min above max,
                                        // so nothing passes either.
                                        max = (((double)runningTest.tolerance/100.00) + 1) * (double)runningTest.expectedValue;
                                        passedTest= false;

                                        if (max > rMsg.Value)
                                        {
                                            double min = (1-((double)runningTest.tolerance / 100.00)) * (double)runningTest.expectedValue;

                                            if (min < rMsg.Value)
                                            {
                                                // WITHIN RANGE
                                                passedTest = true;   

                                            }
                                        }

                                    
                                    // Each result is one tab-separated line; the error uses the
                                    // "N" format, which groups digits and shows the culture's
                                    // default number of decimals.
                                    testres = String.Format("{0}\t Reading\tInput {1}\tMeasured  {2}\tExpected: {3}\t+/- {4}\tError: {5}%\t{6}\n", runningTest.name, runningTest.input, rMsg.Value, runningTest.expectedValue, runningTest.tolerance, d.ToString("N"),(passedTest==true?"PASSED":"FAILED"));                                    
                                    tTestingResult.AppendText(testres);
                                    tTestingResult.ScrollToCaret();

                                }
                                catch (TimeoutException e2)
                                {
                                    to = e2;
                                    handleTimeout(to, rMsg);
                                    widaqTests.Clear();
                                    busyEnd();
                                    return;
                                }
                                break;

                            case Types.Noise:
                                UsbGetNoiseMsg nMsg;

                                double test2;
                                double d2 = 100;
                                double max2;
                                // Noise tests use the same 1-based input, error formula and open
                                // pass band as reading tests, applied to the noise value.
                                nMsg = new UsbGetNoiseMsg(dest, (byte)(runningTest.input - 1));
                                try
                                {
                                    stream.SendBlocking(nMsg);

                                    progressTesting.Value++;
                                    test2 = nMsg.Value;
                                    d2 = Math.Abs((test2 / runningTest.expectedValue) - 1) * 100; 

                                    max2 = (((double)runningTest.tolerance / 100.00) + 1) * (double)runningTest.expectedValue;
                                    passedTest = false;

                                    if (max2 > nMsg.Value)
                                    {
                                        double min = (1 - ((double)runningTest.tolerance / 100.00)) * (double)runningTest.expectedValue;

                                        if (min < nMsg.Value)
                                        {
                                            // WITHIN RANGE
                                            passedTest = true;

                                        }
                                    }
                                    testres = String.Format("{0}\tNoise\tInput {1}\tMeasured:  {2}\tExpected: {3}\t+/- {4}%\tError: {5}%\t{6}\n", runningTest.name, runningTest.input, nMsg.Value, runningTest.expectedValue, runningTest.tolerance, d2.ToString("N"), (passedTest == true ? "PASSED" : "FAILED"));  
                                                                     
                                    tTestingResult.AppendText(testres);
                                    tTestingResult.ScrollToCaret();

                                }
                                catch (TimeoutException e2)
                                {
                                    to2 = e2;
                                    handleTimeout(to2, nMsg);
                                    widaqTests.Clear();
                                    busyEnd();
                                    return;
                                }

                                break;
                            case Types.Message:
                                    // A Message test shows its text in a modal box, so the run
                                    // pauses until the user closes it, then counts as one finished
                                    // test.
                                    MessageBox.Show(runningTest.message);
                                    int prog2 = progressTesting.Value + 1;
                                    progressTesting.Value = prog2;

                                    runningTest = null;
                                    break;
                            } 
                        }

                        // Reached only when every queued test ran without a timeout.
                        MessageBox.Show("Tests Done");
                        busyEnd();
                    }
                    else
                    {
                        MessageBox.Show("Invalid Input");
                        busyEnd();
                    }
                }
                else
                {
                    // On a parse failure the queue is emptied, so tests read before the error
                    // never run.
                    widaqTests.Clear();
                    MessageBox.Show("Failed to parse xml file");
                    busyEnd();
                }
                
            }
        }

        /// <summary>
        /// Sets the channel mask
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bChannelMaskSet_Click(object sender, EventArgs e)
        {
            // Check boxes RF11–RF18 form the byte at 264 and RF19–RF26 the byte at 265, one bit
            // each from 0x01 upward; RF11 and RF14 checked, for example, give 0x09.
            byte value = 0; UsbWriteMemoryMsg msg;
           uint dest = 0;;

            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out dest))
            {
                busyStart();

                if (checkRF11.Checked == true)
                {
                    value = (byte)(value | 0x01);
                }
                if(checkRF12.Checked == true)
                {
                    value = (byte)(value | 0x02);
                }
                if (checkRF13.Checked == true)
                {
                    value = (byte)(value | 0x04);
                }
                if (checkRF14.Checked == true)
                {
                    value = (byte)(value | 0x08);
                }
                if (checkRF15.Checked == true)
                {
                    value = (byte)(value | 0x10);
                }
                if (checkRF16.Checked == true)
                {
                    value = (byte)(value | 0x20);
                }
                if (checkRF17.Checked == true)
                {
                    value = (byte)(value | 0x40);
                }
                if (checkRF18.Checked == true)
                {
                    value = (byte)(value | 0x80);
                }


                msg = new UsbWriteMemoryMsg(dest, MemoryType.NodeMemory, 264, value);
                // The second byte is built and written only if sendNoResponse reports success for
                // the first, so when the first write fails, 265 is not touched.
                if (sendNoResponse(msg))
                {
                    // value is cleared because it still holds the first byte's bits.
                    value = 0;

                    if (checkRF19.Checked == true)
                    {
                        value = (byte)(value | 0x01);
                    }
                    if (checkRF20.Checked == true)
                    {
                        value = (byte)(value | 0x02);
                    }
                    if (checkRF21.Checked == true)
                    {
                        value = (byte)(value | 0x04);
                    }
                    if (checkRF22.Checked == true)
                    {
                        value = (byte)(value | 0x08);
                    }
                    if (checkRF23.Checked == true)
                    {
                        value = (byte)(value | 0x10);
                    }
                    if (checkRF24.Checked == true)
                    {
                        value = (byte)(value | 0x20);
                    }
                    if (checkRF25.Checked == true)
                    {
                        value = (byte)(value | 0x40);
                    }
                    if (checkRF26.Checked == true)
                    {
                        value = (byte)(value | 0x80);
                    }


                    msg = new UsbWriteMemoryMsg(dest, MemoryType.NodeMemory, 265, value);
                    sendNoResponse(msg);
                }
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        /// <summary>
        /// Gets the channel mask
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bChannelMaskGet_Click(object sender, EventArgs e)
        {
            UsbReadMemoryMsg rMemMsg;
            TimeoutException to = null;
            uint dest = 0;

            if (uint.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out dest))
            {


                busyStart();

                // One message reads both bytes: 264 first, then its Address is changed to 265 and
                // it is sent again.
                rMemMsg = new UsbReadMemoryMsg(dest, MemoryType.NodeMemory, 264);
                try
                {
                    stream.SendBlocking(rMemMsg);


                        // Each bit sets or clears its box, so after a good read all eight boxes
                        // mirror the device byte.
                        if ((rMemMsg.Value & 0x01) > 0)
                        {
                            checkRF11.Checked = true;
                        }
                        else
                        {
                            checkRF11.Checked = false;
                        }


                        if ((rMemMsg.Value & 0x02) > 0)
                        {
                            checkRF12.Checked = true;
                        }
                        else
                        {
                            checkRF12.Checked = false;
                        }

                        if ((rMemMsg.Value & 0x04) > 0)
                        {
                            checkRF13.Checked = true;
                        }
                        else
                        {
                            checkRF13.Checked = false;
                        }

                        if ((rMemMsg.Value & 0x08) > 0)
                        {
                            checkRF14.Checked = true;
                        }
                        else
                        {
                            checkRF14.Checked = false;
                        }

                        if ((rMemMsg.Value & 0x10) > 0)
                        {
                            checkRF15.Checked = true;
                        }
                        else
                        {
                            checkRF15.Checked = false;
                        }

                        if ((rMemMsg.Value & 0x20) > 0)
                        {
                            checkRF16.Checked = true;
                        }
                        else
                        {
                            checkRF16.Checked = false;
                        }

                        if ((rMemMsg.Value & 0x40) > 0)
                        {
                            checkRF17.Checked = true;
                        }
                        else
                        {
                            checkRF17.Checked = false;
                        }

                        if ((rMemMsg.Value & 0x80) > 0)
                        {
                            checkRF18.Checked = true;
                        }
                        else
                        {
                            checkRF18.Checked = false;
                        }

                        // The boxes for 264 are already updated before this second read, so a
                        // timeout here leaves only RF19–RF26 at their old state.
                        rMemMsg.Address = 265;
                        stream.SendBlocking(rMemMsg);

                        if ((rMemMsg.Value & 0x01) > 0)
                        {
                            checkRF19.Checked = true;
                        }
                        else
                        {
                            checkRF19.Checked = false;
                        }


                        if ((rMemMsg.Value & 0x02) > 0)
                        {
                            checkRF20.Checked = true;
                        }
                        else
                        {
                            checkRF20.Checked = false;
                        }

                        if ((rMemMsg.Value & 0x04) > 0)
                        {
                            checkRF21.Checked = true;
                        }
                        else
                        {
                            checkRF21.Checked = false;
                        }

                        if ((rMemMsg.Value & 0x08) > 0)
                        {
                            checkRF22.Checked = true;
                        }
                        else
                        {
                            checkRF22.Checked = false;
                        }

                        if ((rMemMsg.Value & 0x10) > 0)
                        {
                            checkRF23.Checked = true;
                        }
                        else
                        {
                            checkRF23.Checked = false;
                        }

                        if ((rMemMsg.Value & 0x20) > 0)
                        {
                            checkRF24.Checked = true;
                        }
                        else
                        {
                            checkRF24.Checked = false;
                        }

                        if ((rMemMsg.Value & 0x40) > 0)
                        {
                            checkRF25.Checked = true;
                        }
                        else
                        {
                            checkRF25.Checked = false;
                        }

                        if ((rMemMsg.Value & 0x80) > 0)
                        {
                            checkRF26.Checked = true;
                        }
                        else
                        {
                            checkRF26.Checked = false;
                        }

                }
                catch (TimeoutException e2)
                {
                    // The same catch serves both reads; the Address on rMemMsg at this point shows
                    // which of the two timed out.
                    to = e2;
                    handleTimeout(to, rMemMsg);

                }

                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }

        }

        /// <summary>
        /// Disables compatible control when IR mote is used
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rTypeUSBMote_CheckedChanged(object sender, EventArgs e)
        {
            // All nine groups are disabled while the USB mote is chosen, and the first five come
            // back as soon as it is cleared.
            grpChannelMask.Enabled = !rTypeUSBMote.Checked;
            grpInputConfig.Enabled = !rTypeUSBMote.Checked;
            grpChannelSel.Enabled = !rTypeUSBMote.Checked;
            grpConfig.Enabled = !rTypeUSBMote.Checked;
            grpReading.Enabled = !rTypeUSBMote.Checked;
            // The last four groups also require superUser, so without it they stay disabled
            // whatever this radio button shows.
            grpMemory.Enabled = !rTypeUSBMote.Checked && superUser;
            grpConfigXML.Enabled = !rTypeUSBMote.Checked && superUser;
            grpTesting.Enabled = !rTypeUSBMote.Checked && superUser;
            grpReadFullMemory.Enabled = !rTypeUSBMote.Checked && superUser;
        }

        #endregion

    };
}

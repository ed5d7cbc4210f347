/*
 * Handles the diagnostics buttons for a CAN node. Most handlers parse the target node number from
 * cboDeviceID, call busyStart and busyEnd around their bus work, and send EEPROM read or write
 * messages, or reading and noise requests, over the shared stream. Read handlers send a message
 * with SendBlocking and then decode its Value bit by bit into checkboxes or radio buttons. The
 * matching write handlers pack those controls back into the same bits at the same addresses, so
 * each Get/Set pair must keep its bit layout in step. The test runner loads test definitions from
 * an XML file into the widaqTests queue, then drains the queue and appends a pass or fail line per
 * test to tTestingResult.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace CALLEMEX.IO.CAN.UI.Controls
{
    public partial class DiagnosticsControl : UserControl
    {
        /// <summary>
        /// Reads one channel's reading and then its noise from the selected node, and shows both
        /// values through toBase. The two requests run one after the other, and the nested try
        /// blocks decide which text boxes show ERROR when a request times out.
        /// </summary>
        private void bReading_Click(object sender, EventArgs e)
        {
            UInt32 result = 0;
            int step = 1;

            if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out result))
            {
                // nReadingChannel is 1-based but the message takes a 0-based byte, so channel 1
                // becomes input 0 and channel 8 becomes input 7.
                byte input = (Byte)(nReadingChannel.Value - (decimal)step);
                busyStart();
                CanGetNoiseMsg getnoise = null;
                // The reading is requested with positive polarity only. The noise request built
                // later carries no polarity.
                CanGetReadingoMsg getreading = new CanGetReadingoMsg(result, input, Polarity.Positive);
                try
                {
                    stream.SendBlocking(getreading);
                    // After SendBlocking returns, the reply value is read back from the same
                    // message object.
                    UInt32 reading = getreading.Value;
                    tReading.Text = toBase(reading);
                    // The noise message is created only after the reading reply arrives, so a
                    // reading timeout skips the noise request entirely.
                    getnoise = new CanGetNoiseMsg(result, input);
                    try
                    {
                        stream.SendBlocking(getnoise);
                        UInt32 noise = getnoise.Value;
                        tNoise.Text = toBase(noise);
                    }
                    catch (TimeoutException ex)
                    {
                        // A noise timeout keeps the reading already shown and marks only the noise
                        // box.
                        handleTimeout(ex, getnoise);
                        tNoise.Text = "ERROR";
                    }
                }
                catch (TimeoutException ex)
                {
                    // A reading timeout lands here before any noise request is made, so both boxes
                    // are marked as errors.
                    handleTimeout(ex, getreading);
                    tReading.Text = "ERROR";
                    tNoise.Text = "ERROR";
                }
                // busyEnd runs after either outcome of the exchange, pairing with the busyStart
                // above. A failed parse never reaches busyStart.
                busyEnd();                
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        /// <summary>
        /// Loads the two device configuration flag bytes from EEPROM and mirrors each flag bit onto
        /// its checkbox. Byte 1 sits at 0x100 - 9 (0xF7) and byte 2 at 0x100 - 8 (0xF8).
        /// bConfigSet_Click writes the same two addresses, so the flag-to-checkbox pairing here
        /// must match it.
        /// </summary>
        private void bConfigGet_Click(object sender, EventArgs e)
        {
            UInt32 result = 0;

            if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out result))
            {
                busyStart();
                // 0x100 - 9 is 0xF7, the address of the first configuration flag byte.
                CanReadMemoryMsg msg = new CanReadMemoryMsg(result, MemoryType.EEProm, (0x100 - 9));
                try
                {
                    stream.SendBlocking(msg);

                    // Each test masks one ConfigurationFlagsByte1 bit, and any nonzero result
                    // means the flag is set. Some checkbox names differ from their flags:
                    // Timestamp drives checkConfAutonomous, Block drives checkConfReqAT and
                    // DisableRF drives checkConfDisableCH. Keep this mapping identical in
                    // bConfigSet_Click.
                    if ((msg.Value & (Byte)ConfigurationFlagsByte1.Use5V) > 0)
                    {
                        checkConf5V.Checked = true;
                    }
                    else
                    {
                        checkConf5V.Checked = false;
                    }

                    if ((msg.Value & (Byte)ConfigurationFlagsByte1.Disciplined) > 0)
                    {
                        checkConfDisc.Checked = true;
                    }
                    else
                    {
                        checkConfDisc.Checked = false;
                    }

                    if ((msg.Value & (Byte)ConfigurationFlagsByte1.Timestamp) > 0)
                    {
                        checkConfAutonomous.Checked = true;
                    }
                    else
                    {
                        checkConfAutonomous.Checked = false;
                    }

                    if ((msg.Value & (Byte)ConfigurationFlagsByte1.Radio) > 0)
                    {
                        checkConfRadio.Checked = true;
                    }
                    else
                    {
                        checkConfRadio.Checked = false;
                    }

                    if ((msg.Value & (Byte)ConfigurationFlagsByte1.Root) > 0)
                    {
                        checkConfRoot.Checked = true;
                    }
                    else
                    {
                        checkConfRoot.Checked = false;
                    }

                    if ((msg.Value & (Byte)ConfigurationFlagsByte1.Block) > 0)
                    {
                        checkConfReqAT.Checked = true;
                    }
                    else
                    {
                        checkConfReqAT.Checked = false;
                    }

                    if ((msg.Value & (Byte)ConfigurationFlagsByte1.DisableRF) > 0)
                    {
                        checkConfDisableCH.Checked = true;
                    }
                    else
                    {
                        checkConfDisableCH.Checked = false;
                    }

                    if ((msg.Value & (Byte)ConfigurationFlagsByte1.Install) > 0)
                    {
                        checkConfInstall.Checked = true;
                    }
                    else
                    {
                        checkConfInstall.Checked = false;
                    }

                }
                catch (TimeoutException ex)
                {
                    // A timeout on byte 1 leaves those checkboxes unchanged, but the code still
                    // goes on to read byte 2.
                    handleTimeout(ex, msg);
                }

                // The second flag byte sits directly after the first, at 0xF8, and is read with
                // its own message and its own timeout handling.
                CanReadMemoryMsg msg2 = new CanReadMemoryMsg(result, MemoryType.EEProm, (0x100 - 8));
                try
                {
                    stream.SendBlocking(msg2);

                    // These bits are decoded with ConfigurationFlagsByte2. checkConfLogOverflow
                    // reflects LogWrap, checkConfClockPrescale reflects SelectPrescale and
                    // checkConfEnableTime reflects TimestampEnabled.
                    if ((msg2.Value & (Byte)ConfigurationFlagsByte2.LogWrap) > 0)
                    {
                        checkConfLogOverflow.Checked = true;
                    }
                    else
                    {
                        checkConfLogOverflow.Checked = false;
                    }

                    if ((msg2.Value & (Byte)ConfigurationFlagsByte2.StandAlone) > 0)
                    {
                        checkConfStandAlone.Checked = true;
                    }
                    else
                    {
                        checkConfStandAlone.Checked = false;
                    }

                    if ((msg2.Value & (Byte)ConfigurationFlagsByte2.Blink) > 0)
                    {
                        checkConfBlink.Checked = true;
                    }
                    else
                    {
                        checkConfBlink.Checked = false;
                    }

                    if ((msg2.Value & (Byte)ConfigurationFlagsByte2.SelectPrescale) > 0)
                    {
                        checkConfClockPrescale.Checked = true;
                    }
                    else
                    {
                        checkConfClockPrescale.Checked = false;
                    }

                    if ((msg2.Value & (Byte)ConfigurationFlagsByte2.SyncTime) > 0)
                    {
                        checkConfSyncTime.Checked = true;
                    }
                    else
                    {
                        checkConfSyncTime.Checked = false;
                    }

                    if ((msg2.Value & (Byte)ConfigurationFlagsByte2.TimestampEnabled) > 0)
                    {
                        checkConfEnableTime.Checked = true;
                    }
                    else
                    {
                        checkConfEnableTime.Checked = false;
                    }

                }
                catch (TimeoutException ex)
                {
                    handleTimeout(ex, msg2);
                }
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
            busyEnd();
        }

        /// <summary>
        /// Packs the configuration checkboxes into two flag bytes and writes them to EEPROM 0xF7
        /// and 0xF8 with sendNoResponse. These are the same addresses and bit mapping that
        /// bConfigGet_Click reads. Each checked box ORs in one flag bit and an unchecked box leaves
        /// its bit clear, so both bytes are rebuilt from the checkboxes alone and not merged with
        /// what the device holds.
        /// </summary>
        private void bConfigSet_Click(object sender, EventArgs e)
        {
            Byte flag1 = 0;
            Byte flag2 = 0;
            UInt32 result = 0;

            if (checkConf5V.Checked)
            {
                // Plain assignment works like OR here because flag1 is still 0 at this point.
                flag1 = (Byte)ConfigurationFlagsByte1.Use5V;
            }

            if (checkConfDisc.Checked)
            {
                flag1 |= (Byte)ConfigurationFlagsByte1.Disciplined;
            }

            if (checkConfAutonomous.Checked)
            {
                flag1 |= (Byte)ConfigurationFlagsByte1.Timestamp;
            }

            if (checkConfRadio.Checked)
            {
                flag1 |= (Byte)ConfigurationFlagsByte1.Radio;
            }

            if (checkConfRoot.Checked)
            {
                flag1 |= (Byte)ConfigurationFlagsByte1.Root;
            }

            if (checkConfReqAT.Checked)
            {
                flag1 |= (Byte)ConfigurationFlagsByte1.Block;
            }

            if (checkConfDisableCH.Checked)
            {
                flag1 |= (Byte)ConfigurationFlagsByte1.DisableRF;
            }

            if (checkConfInstall.Checked)
            {
                flag1 |= (Byte)ConfigurationFlagsByte1.Install;
            }

            if (checkConfLogOverflow.Checked)
            {
                // As with flag1, flag2 starts at 0, so this assignment sets the first bit without
                // losing anything.
                flag2 = (Byte)ConfigurationFlagsByte2.LogWrap;
            }

            if (checkConfStandAlone.Checked)
            {
                flag2 |= (Byte)ConfigurationFlagsByte2.StandAlone;
            }

            if (checkConfBlink.Checked)
            {
                flag2 |= (Byte)ConfigurationFlagsByte2.Blink;
            }

            if (checkConfClockPrescale.Checked)
            {
                flag2 |= (Byte)ConfigurationFlagsByte2.SelectPrescale;
            }

            if (checkConfSyncTime.Checked)
            {
                flag2 |= (Byte)ConfigurationFlagsByte2.SyncTime;
            }

            if (checkConfEnableTime.Checked)
            {
                flag2 |= (Byte)ConfigurationFlagsByte2.TimestampEnabled;
            }
         
            // The flags are built before the node number is parsed, so a parse failure discards
            // them without writing anything.
            if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out result))
            {
                busyStart();
                // Byte 1 is written before byte 2. The return value of sendNoResponse is not used
                // here, so byte 2 is sent whatever happened to byte 1.
                CanWriteMemoryMsg msg = new CanWriteMemoryMsg(result, MemoryType.EEProm, (0x100 - 9), flag1);
                sendNoResponse(msg);
                CanWriteMemoryMsg msg2 = new CanWriteMemoryMsg(result, MemoryType.EEProm, (0x100 - 8), flag2);
                sendNoResponse(msg2);
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }     
        }

        /// <summary>
        /// Reads one input channel's configuration byte and sets four radio groups from its four
        /// 2-bit fields: mode in bits 0-1, polarity in bits 2-3, sample count in bits 4-5 and speed
        /// in bits 6-7. Example: 0x5B (binary 01011011) gives mode 3 (Noise), polarity 2 (Term),
        /// sample 1 (64 samples) and speed 1 (speed19).
        /// </summary>
        private void bInputConfigGet_Click(object sender, EventArgs e)
        {
            UInt32 result = 0;

            int step = 1;
            // Per-channel configuration bytes start at EEPROM address 512 (0x200), with one byte
            // per channel.
            int configBase = 512;
            if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out result))
            {
                busyStart();
                UInt32 address = 0;
                // The channel control is 1-based, so channel 1 maps to address 512 and channel 5
                // to address 516.
                decimal input = (decimal)configBase + nInputConfigChannel.Value - (decimal)step;
                address = (UInt32)input;
                CanReadMemoryMsg msg = new CanReadMemoryMsg(result, MemoryType.EEProm, address);
                try
                {
                    stream.SendBlocking(msg);
                    // Each field is shifted down and masked with 3, so the switches below cover
                    // every possible value and one radio button per group gets set.
                    int mode = msg.Value & 3;
                    int polarity = (msg.Value >> 2) & 3;
                    int sample = (msg.Value >> 4) & 3;
                    int speed = (msg.Value >> 6) & 3;

                    switch (mode)
                    {
                        case 0:
                            radioIC_modeNorm.Checked = true;
                            break;

                        case 1:
                            radioIC_modeComLeg.Checked = true;
                            break;

                        case 2:
                            radioIC_modeGndRes.Checked = true;
                            break;

                        case 3:
                            radioIC_modeNoise.Checked = true;
                            break;
                    }

                    // Polarity code 2 is Term and code 3 is Rev. bInputConfigSet_Click encodes
                    // them as 8 and 12, which are the same codes shifted into bits 2-3.
                    switch (polarity)
                    {
                        case 0:
                            radioIC_polAvg.Checked = true;
                            break;

                        case 1:
                            radioIC_polForward.Checked = true;
                            break;

                        case 2:
                            radioIC_polTerm.Checked = true;
                            break;

                        case 3:
                            radioIC_polRev.Checked = true;
                            break;
                    }

                    // Sample codes do not follow the sample counts in order: 0 is 32 samples, 1 is
                    // 64, 2 is 1 and 3 is 16.
                    switch (sample)
                    {
                        case 0:
                            radioIC_samples32.Checked = true;
                            break;

                        case 1:
                            radioIC_samples64.Checked = true;
                            break;

                        case 2:
                            radioIC_samples1.Checked = true;
                            break;

                        case 3:
                            radioIC_samples16.Checked = true;
                            break;
                    }

                    switch (speed)
                    {
                        case 0:
                            radioIC_speed62.Checked = true;
                            break;

                        case 1:
                            radioIC_speed19.Checked = true;
                            break;

                        case 2:
                            radioIC_speed16.Checked = true;
                            break;

                        case 3:
                            radioIC_speed4.Checked = true;
                            break;
                    }
                }
                catch (TimeoutException ex)
                {
                    // On timeout the radio buttons keep whatever they showed before.
                    handleTimeout(ex, msg);
                }

                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        /// <summary>
        /// Does the reverse of bInputConfigGet_Click: each radio group contributes its 2-bit code
        /// at the same bit position, and the byte is written to address 512 plus the 0-based
        /// channel. The first option of each group (Norm, Avg, 32 samples, speed62) encodes as 0.
        /// Example: ComLeg, Rev, 16 samples and speed19 give 1 | 12 | 48 | 64 = 125 (0x7D).
        /// </summary>
        private void bInputConfigSet_Click(object sender, EventArgs e)
        {
            UInt32 result = 0;
            Byte flags = 0;

            int step = 1;
            int configBase = 512;

            if (!radioIC_modeNorm.Checked)
            {
                if (radioIC_modeComLeg.Checked)
                {
                    // Mode is assigned rather than ORed because it is the first field written into
                    // flags, which is still 0 here.
                    flags = 1;
                }
                else if (radioIC_modeGndRes.Checked)
                {
                    flags = 2;
                }
                else if (radioIC_modeNoise.Checked)
                {
                    flags = 3;
                }
            }

            if (!radioIC_polAvg.Checked)
            {
                if (radioIC_polForward.Checked)
                {
                    flags |= 4;
                }
                else if (radioIC_polRev.Checked)
                {
                    // Rev is 12 (code 3 in bits 2-3) and Term is 8 (code 2), matching the decode
                    // in bInputConfigGet_Click.
                    flags |= 12;
                }
                else if (radioIC_polTerm.Checked)
                {
                    flags |= 8;
                }
            }

            // The sample checks are separate ifs. With one radio button checked at a time, only
            // one of them adds its bits, and 32 samples adds nothing.
            if (radioIC_samples64.Checked)
            {
                flags |= 16;
            }

            if (radioIC_samples1.Checked)
            {
                flags |= 32;
            }

            if (radioIC_samples16.Checked)
            {
                flags |= 48;
            }

            if (!radioIC_speed62.Checked)
            {
                if (radioIC_speed19.Checked)
                {
                    flags |= 64;
                }
                else if (radioIC_speed16.Checked)
                {
                    flags |= 128;
                }
                else if (radioIC_speed4.Checked)
                {
                    flags |= 192;
                }
            }
             
            if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out result))
            {
                busyStart();

                UInt32 address = 0;
                // Uses the same address rule as the Get handler: 512 + channel - 1.
                decimal input = (decimal)configBase + nInputConfigChannel.Value - (decimal)step;
                address = (UInt32)input;
                CanWriteMemoryMsg msg = new CanWriteMemoryMsg(result, MemoryType.EEProm, address, flags);
                sendNoResponse(msg);
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
            busyEnd();
        }

        /// <summary>
        /// Lets the user pick the XML test file. The path is stored in tTestingFile only when the
        /// dialog is confirmed, so Cancel keeps the previous path.
        /// </summary>
        private void bTestFile_Click(object sender, EventArgs e)
        {
            if (openFileDialogTesting.ShowDialog() == DialogResult.OK)
            {
                tTestingFile.Text = openFileDialogTesting.FileName;
            }
        }

        /// <summary>
        /// Loads test definitions from the XML file named in tTestingFile into the widaqTests
        /// queue, then runs them in file order against the selected node. Parsing is driven by
        /// flags: an element name sets a flag, the next text node fills the matching field of the
        /// current WiDAQTest, and the closing Test element queues it. Running stops at the first
        /// timeout and clears the queue.
        /// </summary>
        private void bTesting_Click(object sender, EventArgs e)
        {
            // test is the WiDAQTest being filled. It is null outside a Test element, and any text
            // seen then is ignored.
            WiDAQTest test = null;
            UInt32 result = 0;
            string outstrng = null;
            TimeoutException gtoex = null;
            TimeoutException gnoex = null;
            // readSuccessful stays true only if every numeric field parses and the XML reader
            // throws nothing.
            bool readSuccessful = true;
            bool getNoise = false;
            bool getInput = false;
            bool getExpectedValue = false;
            bool getTolerance = false;
            bool getMessage = false;
            bool getName = false;

            // Previous results are cleared first. If the file path is empty, the handler does
            // nothing more.
            tTestingResult.Text = "";

            if (tTestingFile.Text != "")
            {

                busyStart();
                XmlTextReader reader = new XmlTextReader(tTestingFile.Text);
                // With XmlResolver set to null, the reader does not resolve external resources
                // such as external DTDs that the file refers to.
                reader.XmlResolver = null;
                try
                {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (reader.Name == "Test")
                            {
                                // A Test start tag begins a fresh object. The previous one was
                                // already queued on its end tag.
                                test = new WiDAQTest();
                            }
                            else if (reader.Name == "Input")
                            {
                                getInput = true;
                            }
                            else if (reader.Name == "Type")
                            {
                                // The Type element sets getNoise, and that flag selects every test
                                // kind, not only the noise kind.
                                getNoise = true;
                            }
                            else if (reader.Name == "ExpectedValue")
                            {
                                getExpectedValue = true;
                            }
                            else if (reader.Name == "Tolerance")
                            {
                                getTolerance = true;
                            }
                            else if (reader.Name == "Message")
                            {
                                getMessage = true;
                            }
                            else if (reader.Name == "Name")
                            {
                                getName = true;
                            }
                            break;

                        case XmlNodeType.Text:
                            if (null != test)
                            {
                                if (getNoise)
                                {
                                    // Type text maps to a numeric kind: getreadingo is 1, getnoise
                                    // is 2 and message is 3. Any other text leaves the type
                                    // unchanged.
                                    if (reader.Value == "getreadingo")
                                    {
                                        test.type = 1;
                                    }
                                    else if (reader.Value == "getnoise")
                                    {
                                        test.type = 2;
                                    }
                                    else if (reader.Value == "message")
                                    {
                                        test.type = 3;
                                    }
                                }

                                if (getInput)
                                {
                                    // A parsed value clears its flag. A failed parse leaves the
                                    // flag set and marks the whole file as failed, so no test will
                                    // run.
                                    if (UInt32.TryParse(reader.Value, numStyle, cultureInfo, out test.input) == true)
                                    {
                                        getInput = false;
                                    }
                                    else
                                    {
                                        readSuccessful = false;
                                    }
                                }

                                if (getExpectedValue)
                                {
                                    if (UInt32.TryParse(reader.Value, numStyle, cultureInfo, out test.expectedValue) == true)
                                    {
                                        getExpectedValue = false;
                                    }
                                    else
                                    {
                                        readSuccessful = false;
                                    }
                                }

                                if (getTolerance)
                                {
                                    // Tolerance is parsed as a signed Int32 percentage and is used
                                    // below to compute the pass window.
                                    if (Int32.TryParse(reader.Value, numStyle, cultureInfo, out test.tolerance) == true)
                                    {
                                        getTolerance = false;
                                    }
                                    else
                                    {
                                        readSuccessful = false;
                                    }
                                }

                                if (getMessage)
                                {
                                    // Message and Name take the text as is and cannot fail to
                                    // parse.
                                    test.message = reader.Value;
                                    getMessage = false;
                                }

                                if (getName)
                                {
                                    test.name = reader.Value;
                                    getName = false;
                                }
                            }
                            break;

                        case XmlNodeType.EndElement:
                            if (reader.Name == "Test")
                            {
                                // The finished test joins the shared widaqTests queue in file
                                // order, and the run loop below drains it.
                                widaqTests.Enqueue(test);
                                test = null;
                            }
                            break;
                    }
                }
                }
                catch (Exception)
                {
                    // Any exception thrown while reading, such as one from malformed XML, is
                    // treated as a parse failure.
                    readSuccessful = false;
                }
                finally
                {
                    // The reader is closed on every path, including when Read() throws.
                    reader.Close();
                }
                // Tests run only if the whole file parsed without error. A failure at any point
                // skips the run.
                if (readSuccessful)
                {
                    if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out result))
                    {
                        progressTesting.Value = 0;
                        // The progress bar counts one step per queued test, message tests
                        // included.
                        progressTesting.Maximum = widaqTests.Count;
                        tTestingResult.AppendText("Node: " + result +  "\n");
                        while (widaqTests.Count > 0)
                        {
                            WiDAQTest currentTest = widaqTests.Dequeue();
                            // runningTest holds the test being executed, and the pass check and
                            // the result line read their values from it.
                            runningTest = currentTest;
                            switch (currentTest.type)
                            {
                                case 1: 
                                    // Test inputs are 1-based like the channel controls, so input
                                    // 1 is sent as channel byte 0.
                                    CanGetReadingoMsg msgo = new CanGetReadingoMsg(result, (Byte)(currentTest.input - (UInt32)1), Polarity.Positive);
                                    
                                    try
                                    {
                                        stream.SendBlocking(msgo);
                                        progressTesting.Value++;
                                        double value = msgo.Value;
                                        // Error is the absolute relative deviation in percent.
                                        // With expected 1000 and measured 1030 this is |1.03 - 1|
                                        // * 100 = 3.
                                        double errorPercent = Math.Abs((value / runningTest.expectedValue) - (1)) * 100;
                                        // The pass window is expected * (1 +/- tolerance / 100)
                                        // with strict bounds. Expected 1000 with tolerance 5 gives
                                        // 950 to 1050, so 1030 passes but exactly 1050 fails.
                                        double expectedLimitMax = ((double)runningTest.tolerance / 100 + 1) * runningTest.expectedValue;
                                        double expectedLimitMin = (1 - (double)runningTest.tolerance / 100) * runningTest.expectedValue;
                                        bool passed = (expectedLimitMax > value && expectedLimitMin < value);
                                        // Writes one tab-separated line per test: name, kind,
                                        // input, measured value, expected value, tolerance, error
                                        // formatted with N, and PASSED or FAILED.
                                        outstrng = String.Format("{0}" + "\t Reading\t" + "Input " + "{1}" + "\t" + "Measured  " + "{2}" + "\t" + "Expected: " + "{3}" + "\t" + "+/- " + "{4}" + "\t" + "Error: " + "{5}" + "%" + "\t" + "{6}" + "\n",
                                            runningTest.name,  //0
                                            runningTest.input, //1 
                                            msgo.Value, //2 
                                            runningTest.expectedValue,   //3
                                            runningTest.tolerance,  //4
                                            errorPercent.ToString("N"), //5
                                            ((passed) ? "PASSED":"FAILED"));   //6 
                                        tTestingResult.AppendText(outstrng);
                                        // ScrollToCaret keeps the newest line in view as results
                                        // pile up.
                                        tTestingResult.ScrollToCaret();  
                                    }
                                    catch (TimeoutException ex)
                                    {   
                                        gtoex = ex;
                                        handleTimeout(gtoex, msgo);
                                        // A timeout ends the whole run. The remaining tests are
                                        // dropped, busyEnd runs and the method returns without
                                        // showing the 'Tests Done' box.
                                        widaqTests.Clear();
                                        busyEnd();
                                        return;
                                    }
                                break;

                                case 2:
                                    CanGetNoiseMsg msgn = new CanGetNoiseMsg(result, (Byte)(currentTest.input - (UInt32)1));
                                    try
                                    {
                                        stream.SendBlocking(msgn);
                                        progressTesting.Value++;
                                        double value = msgn.Value;
                                        double errorPercent = Math.Abs((value / runningTest.expectedValue) - (1)) * 100;
                                        double expectedLimitMax = ((double)runningTest.tolerance / 100 + 1) * runningTest.expectedValue;
                                        double expectedLimitMin = (1 - (double)runningTest.tolerance / 100) * runningTest.expectedValue;
                                        // Noise tests use the same error formula and pass window
                                        // as reading tests. Only the request and the label in the
                                        // line differ.
                                        bool passed = (expectedLimitMax > value && expectedLimitMin < value);
                                        outstrng = String.Format("{0}" + "\t" + "Noise" + "\t" + "Input " + "{1}" + "\t" + "Measured:  " + "{2}" + "\t" + "Expected: " + "{3}" + "\t" + "+/- " + "{4}" + "%\t" + "Error: " + "{5}" + "%" + "\t" + "{6}" + "\n",
                                            runningTest.name,  //0
                                            runningTest.input, //1 
                                            msgn.Value, //2 
                                            runningTest.expectedValue,   //3
                                            runningTest.tolerance,  //4
                                            errorPercent.ToString("N"), //5
                                            ((passed) ? "PASSED":"FAILED"));   //6 
                                        tTestingResult.AppendText(outstrng);
                                        tTestingResult.ScrollToCaret();  
                                    }
                                    catch (TimeoutException ex)
                                    {
                                        gnoex = ex;
                                        handleTimeout(gnoex, msgn);
                                        widaqTests.Clear();
                                        busyEnd();
                                        return;
                                    }
                                    break;

                                case 3:
                                    // A message test shows a modal box, which pauses the run until
                                    // the operator closes it, and then counts as one completed
                                    // step.
                                    MessageBox.Show(currentTest.message);
                                    progressTesting.Value++;
                                    runningTest = null;
                                break;
                            }
                        }
                        // Reached only when every queued test ran without a timeout. A test whose
                        // type is not 1, 2 or 3 matches no case above, so it is dequeued without
                        // running and without advancing the progress bar.
                        MessageBox.Show("Tests Done");
                        busyEnd();
                    }
                    else
                    {
                        // Shown when the node number does not parse, in which case no test is
                        // sent.
                        MessageBox.Show("Invalid Input");
                        busyEnd();
                    }
                }
                else
                {
                    // Tests queued before the parse failure are discarded so they do not run on
                    // the next click.
                    widaqTests.Clear();
                    MessageBox.Show("Failed to parse xml file");
                    busyEnd();
                }
            }
        }

        /// <summary>
        /// Writes the 16 RF channel checkboxes as two mask bytes, RF11-RF18 to EEPROM 0x108 and
        /// RF19-RF26 to 0x109, with the lowest channel in bit 0. Example: if only RF11 and RF14 are
        /// checked, the first byte is 1 + 8 = 9.
        /// </summary>
        private void bChannelMaskSet_Click(object sender, EventArgs e)
        {
            UInt32 result = 0;
            byte flags = 0;
            if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out result))
            {
                busyStart();
                // Each line adds the next power of two when its box is checked. Every bit is added
                // at most once, so the sums never carry and addition works like OR.
                flags = (checkRF11.Checked) ? (byte)1 : flags;
                flags = (checkRF12.Checked) ? (byte)(flags + 2) : flags;
                flags = (checkRF13.Checked) ? (byte)(flags + 4) : flags;
                flags = (checkRF14.Checked) ? (byte)(flags + 8) : flags;
                flags = (checkRF15.Checked) ? (byte)(flags + 16) : flags;
                flags = (checkRF16.Checked) ? (byte)(flags + 32) : flags;
                flags = (checkRF17.Checked) ? (byte)(flags + 64) : flags;
                flags = (checkRF18.Checked) ? (byte)(flags + 128) : flags;

                CanWriteMemoryMsg msg = new CanWriteMemoryMsg(result, MemoryType.EEProm, 0x108, flags);
                // The second byte is written only if sendNoResponse reports success for the first.
                if (sendNoResponse(msg))
                {
                    flags = 0;
                    flags = (checkRF19.Checked) ? (byte)1 : flags;
                    flags = (checkRF20.Checked) ? (byte)(flags + 2) : flags;
                    flags = (checkRF21.Checked) ? (byte)(flags + 4) : flags;
                    flags = (checkRF22.Checked) ? (byte)(flags + 8) : flags;
                    flags = (checkRF23.Checked) ? (byte)(flags + 16) : flags;
                    flags = (checkRF24.Checked) ? (byte)(flags + 32) : flags;
                    flags = (checkRF25.Checked) ? (byte)(flags + 64) : flags;
                    flags = (checkRF26.Checked) ? (byte)(flags + 128) : flags;
                    // The same message object is reused for the second byte by changing its
                    // address and value.
                    msg.Address = 0x109;
                    msg.Value = flags;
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
        /// Reads the two RF mask bytes at 0x108 and 0x109 and sets one checkbox per bit. It is the
        /// reverse of bChannelMaskSet_Click.
        /// </summary>
        private void bChannelMaskGet_Click(object sender, EventArgs e)
        {
            UInt32 result = 0;

            if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out result))
            {
                busyStart();
                CanReadMemoryMsg msg = new CanReadMemoryMsg(result, MemoryType.EEProm, 0x108);
                try
                {
                    stream.SendBlocking(msg);
                    checkRF11.Checked = (byte)(msg.Value & 1) > 0 ? true : false;
                    checkRF12.Checked = (byte)(msg.Value & 2) > 0 ? true : false;
                    checkRF13.Checked = (byte)(msg.Value & 4) > 0 ? true : false;
                    checkRF14.Checked = (byte)(msg.Value & 8) > 0 ? true : false;
                    checkRF15.Checked = (byte)(msg.Value & 16) > 0 ? true : false;
                    checkRF16.Checked = (byte)(msg.Value & 32) > 0 ? true : false;
                    checkRF17.Checked = (byte)(msg.Value & 64) > 0 ? true : false;
                    checkRF18.Checked = (byte)(msg.Value & 128) > 0 ? true : false;

                    // The message is sent again with the next address. A timeout on the first read
                    // skips this one and leaves RF19-RF26 as they were.
                    msg.Address = 0x109;
                    stream.SendBlocking(msg);
                    checkRF19.Checked = (byte)(msg.Value & 1) > 0 ? true : false;
                    checkRF20.Checked = (byte)(msg.Value & 2) > 0 ? true : false;
                    checkRF21.Checked = (byte)(msg.Value & 4) > 0 ? true : false;
                    checkRF22.Checked = (byte)(msg.Value & 8) > 0 ? true : false;
                    checkRF23.Checked = (byte)(msg.Value & 16) > 0 ? true : false;
                    checkRF24.Checked = (byte)(msg.Value & 32) > 0 ? true : false;
                    checkRF25.Checked = (byte)(msg.Value & 64) > 0 ? true : false;
                    checkRF26.Checked = (byte)(msg.Value & 128) > 0 ? true : false;
                }
                catch (TimeoutException ex)
                {
                    handleTimeout(ex, msg);
                }
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        /// <summary>
        /// Reads the four input-selection bytes at EEPROM 0x100 to 0x103 with one message, stepping
        /// its address after each reply. The first two bytes map bit for bit onto inputs 1-16. Each
        /// of the last two bytes holds two 4-input groups, one per nibble.
        /// </summary>
        private void bChannelSelGet_Click(object sender, EventArgs e)
        {
            UInt32 result = 0;
            
            if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out result))
            {
                busyStart();
                CanReadMemoryMsg msg = new CanReadMemoryMsg(result, MemoryType.EEProm, 0x100);
                try
                {
                    stream.SendBlocking(msg);

                    checkInput1.Checked = (((byte)(msg.Value & 1)) > 0) ? true : false;
                    checkInput2.Checked = (((byte)(msg.Value & 2)) > 0) ? true : false;
                    checkInput3.Checked = (((byte)(msg.Value & 4)) > 0) ? true : false;
                    checkInput4.Checked = (((byte)(msg.Value & 8)) > 0) ? true : false;
                    checkInput5.Checked = (((byte)(msg.Value & 16)) > 0) ? true : false;
                    checkInput6.Checked = (((byte)(msg.Value & 32)) > 0) ? true : false;
                    checkInput7.Checked = (((byte)(msg.Value & 64)) > 0) ? true : false;
                    checkInput8.Checked = (((byte)(msg.Value & 128)) > 0) ? true : false;
                    ++msg.Address;
                    stream.SendBlocking(msg);
                    checkInput9.Checked = (((byte)(msg.Value & 1)) > 0) ? true : false;
                    checkInput10.Checked = (((byte)(msg.Value & 2)) > 0) ? true : false;
                    checkInput11.Checked = (((byte)(msg.Value & 4)) > 0) ? true : false;
                    checkInput12.Checked = (((byte)(msg.Value & 8)) > 0) ? true : false;
                    checkInput13.Checked = (((byte)(msg.Value & 16)) > 0) ? true : false;
                    checkInput14.Checked = (((byte)(msg.Value & 32)) > 0) ? true : false;
                    checkInput15.Checked = (((byte)(msg.Value & 64)) > 0) ? true : false;
                    checkInput16.Checked = (((byte)(msg.Value & 128)) > 0) ? true : false;
                    ++msg.Address;
                    stream.SendBlocking(msg);
                    // A group box is checked only when all four bits of its nibble are set. 0x0F
                    // checks inputs 17-20, but 0x07 leaves that box unchecked.
                    checkInput17_20.Checked = (((byte)(msg.Value & 15)) == 15) ? true : false;
                    checkInput21_24.Checked = (((byte)(msg.Value & 240)) == 240) ? true : false;
                    ++msg.Address;
                    stream.SendBlocking(msg);
                    checkInput25_28.Checked = (((byte)(msg.Value & 15)) == 15) ? true : false;
                    checkInput29_32.Checked = (((byte)(msg.Value & 240)) == 240) ? true : false;

                }
                catch (TimeoutException ex)
                {
                    // A timeout at any step leaves the checkboxes for that byte and all later
                    // bytes unchanged. Checkboxes for earlier bytes keep the values just read.
                    handleTimeout(ex, msg);
                }

                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }
        }

        /// <summary>
        /// Packs the selection checkboxes into one 32-bit word, with one bit each for inputs 1-16
        /// and four bits for each group box. It then writes the word low byte first to EEPROM
        /// 0x100-0x103.
        /// </summary>
        private void bChannelSelSet_Click(object sender, EventArgs e)
        {
            UInt32 inputConf = 0;
            UInt32 result = 0;

            // When a box is unchecked, the expression ORs inputConf with itself and leaves it
            // unchanged. When checked, it ORs in that input's bit.
            inputConf |= checkInput1.Checked ? (UInt32)1 : inputConf;
            inputConf |= checkInput2.Checked ? (UInt32)2 : inputConf;
            inputConf |= checkInput3.Checked ? (UInt32)4 : inputConf;
            inputConf |= checkInput4.Checked ? (UInt32)8 : inputConf;
            inputConf |= checkInput5.Checked ? (UInt32)16 : inputConf;
            inputConf |= checkInput6.Checked ? (UInt32)32 : inputConf;
            inputConf |= checkInput7.Checked ? (UInt32)64 : inputConf;
            inputConf |= checkInput8.Checked ? (UInt32)128 : inputConf;
            inputConf |= checkInput9.Checked ? (UInt32)256 : inputConf;
            inputConf |= checkInput10.Checked ? (UInt32)512 : inputConf;
            inputConf |= checkInput11.Checked ? (UInt32)1024 : inputConf;
            inputConf |= checkInput12.Checked ? (UInt32)2048 : inputConf;
            inputConf |= checkInput13.Checked ? (UInt32)4096 : inputConf;
            inputConf |= checkInput14.Checked ? (UInt32)8192 : inputConf;
            inputConf |= checkInput15.Checked ? (UInt32)16384 : inputConf;
            inputConf |= checkInput16.Checked ? (UInt32)32768 : inputConf;
            // Each group mask covers four bits: 983040 is 0x000F0000 (bits 16-19), 15728640 is
            // 0x00F00000, 251658240 is 0x0F000000 and 4026531840 is 0xF0000000.
            inputConf |= checkInput17_20.Checked ? (UInt32)983040 : inputConf;
            inputConf |= checkInput21_24.Checked ? (UInt32)15728640 : inputConf;
            inputConf |= checkInput25_28.Checked ? (UInt32)251658240 : inputConf;
            inputConf |= checkInput29_32.Checked ? (UInt32)4026531840 : inputConf;

            if (UInt32.TryParse(cboValue(cboDeviceID), numStyle, cultureInfo, out result))
            {
                busyStart();
                CanWriteMemoryMsg msg = new CanWriteMemoryMsg(result, MemoryType.EEProm, 0, 0);
                try
                {
                    // Byte i of the word goes to address 0x100 + i. Example: with input 9 and
                    // group 17-20 checked the word is 0x000F0100, written as 0x00, 0x01, 0x0F and
                    // 0x00.
                    for (int i = 0; i < 4; ++i)
                    {
                        msg.Address = (UInt32)(i + 0x100);
                        // i << 3 is i * 8, so each pass shifts the next byte down, and the Byte
                        // cast keeps only its low eight bits.
                        msg.Value = (Byte)(inputConf >> (int)(i << 3));
                        stream.SendBlocking(msg); 
                    }
                }
                catch (TimeoutException ex)
                {
                    // The try wraps the whole loop, so a timeout stops it and bytes after the
                    // failed one are not written.
                    handleTimeout(ex, msg);
                }
                busyEnd();
            }
            else
            {
                MessageBox.Show("Failed to parse value");
            }

        }

    }


}

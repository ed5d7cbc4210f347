namespace CALLEMEX.IO.WiKey.UI.Controls
{
    partial class DiagnosticsControl
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cboDeviceID = new System.Windows.Forms.ComboBox();
            this.bGetUsbID = new System.Windows.Forms.Button();
            this.tChannel = new System.Windows.Forms.TextBox();
            this.grpChannel = new System.Windows.Forms.GroupBox();
            this.bSetChannel = new System.Windows.Forms.Button();
            this.bGetChannel = new System.Windows.Forms.Button();
            this.grpPAN = new System.Windows.Forms.GroupBox();
            this.bSetPAN = new System.Windows.Forms.Button();
            this.bGetPAN = new System.Windows.Forms.Button();
            this.tPAN = new System.Windows.Forms.TextBox();
            this.grpTimer = new System.Windows.Forms.GroupBox();
            this.lTimerS = new System.Windows.Forms.Label();
            this.bSetTimer = new System.Windows.Forms.Button();
            this.bGetTimer = new System.Windows.Forms.Button();
            this.tTimer = new System.Windows.Forms.TextBox();
            this.grpChangeID = new System.Windows.Forms.GroupBox();
            this.bChangeID = new System.Windows.Forms.Button();
            this.tChangeID = new System.Windows.Forms.TextBox();
            this.bGetWirelessID = new System.Windows.Forms.Button();
            this.radioHex = new System.Windows.Forms.RadioButton();
            this.radioDec = new System.Windows.Forms.RadioButton();
            this.bReset = new System.Windows.Forms.Button();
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
            this.grpConfigXML = new System.Windows.Forms.GroupBox();
            this.bConfigXMLFile = new System.Windows.Forms.Button();
            this.progressConfigXML = new System.Windows.Forms.ProgressBar();
            this.lCfongXML = new System.Windows.Forms.Label();
            this.bConfigXML = new System.Windows.Forms.Button();
            this.tConfigXML = new System.Windows.Forms.TextBox();
            this.openFileDialogXMLConfig = new System.Windows.Forms.OpenFileDialog();
            this.grpReading = new System.Windows.Forms.GroupBox();
            this.tNoise = new System.Windows.Forms.TextBox();
            this.tReading = new System.Windows.Forms.TextBox();
            this.nReadingChannel = new System.Windows.Forms.NumericUpDown();
            this.lReadingChannelTxt = new System.Windows.Forms.Label();
            this.bReading = new System.Windows.Forms.Button();
            this.grpTesting = new System.Windows.Forms.GroupBox();
            this.lTestingFileTxt = new System.Windows.Forms.Label();
            this.tTestingResult = new System.Windows.Forms.TextBox();
            this.progressTesting = new System.Windows.Forms.ProgressBar();
            this.bTesting = new System.Windows.Forms.Button();
            this.bTestFile = new System.Windows.Forms.Button();
            this.tTestingFile = new System.Windows.Forms.TextBox();
            this.openFileDialogTesting = new System.Windows.Forms.OpenFileDialog();
            this.grpConfig = new System.Windows.Forms.GroupBox();
            this.checkConfBlink = new System.Windows.Forms.CheckBox();
            this.checkConfClockPrescale = new System.Windows.Forms.CheckBox();
            this.checkConfEnableTime = new System.Windows.Forms.CheckBox();
            this.checkConfSyncTime = new System.Windows.Forms.CheckBox();
            this.checkConfStandAlone = new System.Windows.Forms.CheckBox();
            this.checkConfLogOverflow = new System.Windows.Forms.CheckBox();
            this.checkConfInstall = new System.Windows.Forms.CheckBox();
            this.checkConfDisableCH = new System.Windows.Forms.CheckBox();
            this.checkConfReqAT = new System.Windows.Forms.CheckBox();
            this.checkConfRoot = new System.Windows.Forms.CheckBox();
            this.checkConfRadio = new System.Windows.Forms.CheckBox();
            this.checkConfAutonomous = new System.Windows.Forms.CheckBox();
            this.checkConfDisc = new System.Windows.Forms.CheckBox();
            this.checkConf5V = new System.Windows.Forms.CheckBox();
            this.bConfigSet = new System.Windows.Forms.Button();
            this.bConfigGet = new System.Windows.Forms.Button();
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
            this.grpInputConfig = new System.Windows.Forms.GroupBox();
            this.bInputConfigSet = new System.Windows.Forms.Button();
            this.bInputConfigGet = new System.Windows.Forms.Button();
            this.nInputConfigChannel = new System.Windows.Forms.NumericUpDown();
            this.grpbInputConfigMode = new System.Windows.Forms.GroupBox();
            this.radioIC_modeNoise = new System.Windows.Forms.RadioButton();
            this.radioIC_modeGndRes = new System.Windows.Forms.RadioButton();
            this.radioIC_modeComLeg = new System.Windows.Forms.RadioButton();
            this.radioIC_modeNorm = new System.Windows.Forms.RadioButton();
            this.grpbInputConfigFreq = new System.Windows.Forms.GroupBox();
            this.radioIC_speed4 = new System.Windows.Forms.RadioButton();
            this.radioIC_speed16 = new System.Windows.Forms.RadioButton();
            this.radioIC_speed19 = new System.Windows.Forms.RadioButton();
            this.radioIC_speed62 = new System.Windows.Forms.RadioButton();
            this.grpbInputConfigPolarity = new System.Windows.Forms.GroupBox();
            this.radioIC_polRev = new System.Windows.Forms.RadioButton();
            this.radioIC_polTerm = new System.Windows.Forms.RadioButton();
            this.radioIC_polForward = new System.Windows.Forms.RadioButton();
            this.radioIC_polAvg = new System.Windows.Forms.RadioButton();
            this.grpbInputConfigSamples = new System.Windows.Forms.GroupBox();
            this.radioIC_samples16 = new System.Windows.Forms.RadioButton();
            this.radioIC_samples1 = new System.Windows.Forms.RadioButton();
            this.radioIC_samples64 = new System.Windows.Forms.RadioButton();
            this.radioIC_samples32 = new System.Windows.Forms.RadioButton();
            this.grpChannelSel = new System.Windows.Forms.GroupBox();
            this.checkInput29_32 = new System.Windows.Forms.CheckBox();
            this.checkInput25_28 = new System.Windows.Forms.CheckBox();
            this.checkInput21_24 = new System.Windows.Forms.CheckBox();
            this.checkInput17_20 = new System.Windows.Forms.CheckBox();
            this.checkInput16 = new System.Windows.Forms.CheckBox();
            this.checkInput15 = new System.Windows.Forms.CheckBox();
            this.checkInput14 = new System.Windows.Forms.CheckBox();
            this.checkInput13 = new System.Windows.Forms.CheckBox();
            this.checkInput12 = new System.Windows.Forms.CheckBox();
            this.checkInput11 = new System.Windows.Forms.CheckBox();
            this.checkInput10 = new System.Windows.Forms.CheckBox();
            this.checkInput9 = new System.Windows.Forms.CheckBox();
            this.checkInput8 = new System.Windows.Forms.CheckBox();
            this.checkInput7 = new System.Windows.Forms.CheckBox();
            this.checkInput6 = new System.Windows.Forms.CheckBox();
            this.checkInput5 = new System.Windows.Forms.CheckBox();
            this.checkInput4 = new System.Windows.Forms.CheckBox();
            this.checkInput3 = new System.Windows.Forms.CheckBox();
            this.checkInput2 = new System.Windows.Forms.CheckBox();
            this.checkInput1 = new System.Windows.Forms.CheckBox();
            this.bChannelSelSet = new System.Windows.Forms.Button();
            this.bChannelSelGet = new System.Windows.Forms.Button();
            this.grpHex = new System.Windows.Forms.GroupBox();
            this.grpViewType = new System.Windows.Forms.GroupBox();
            this.rTypeUSBMote = new System.Windows.Forms.RadioButton();
            this.rTypeWiDAQ = new System.Windows.Forms.RadioButton();
            this.grpAllSettings = new System.Windows.Forms.GroupBox();
            this.bAllSettingsClear = new System.Windows.Forms.Button();
            this.bAllSettingsSet = new System.Windows.Forms.Button();
            this.bAllSettingsGet = new System.Windows.Forms.Button();
            this.grpReadFullMemory = new System.Windows.Forms.GroupBox();
            this.bReadFullMemory = new System.Windows.Forms.Button();
            this.progressReadFullMemory = new System.Windows.Forms.ProgressBar();
            this.openFileDialogWriteFullMemory = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogReadFullMemory = new System.Windows.Forms.SaveFileDialog();
            this.grpTime = new System.Windows.Forms.GroupBox();
            this.bTimeSet = new System.Windows.Forms.Button();
            this.bTimeGet = new System.Windows.Forms.Button();
            this.dtpTime = new System.Windows.Forms.DateTimePicker();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.grpRU = new System.Windows.Forms.GroupBox();
            this.bRUProgramImage = new System.Windows.Forms.Button();
            this.lRemoteCRC = new System.Windows.Forms.Label();
            this.tRemoteCRC = new System.Windows.Forms.TextBox();
            this.lRULocalCRC = new System.Windows.Forms.Label();
            this.tLocalCRC = new System.Windows.Forms.TextBox();
            this.bRUGetCRC = new System.Windows.Forms.Button();
            this.lFlash = new System.Windows.Forms.Label();
            this.tRUFlashEnd = new System.Windows.Forms.TextBox();
            this.tRUFlashStart = new System.Windows.Forms.TextBox();
            this.tRUFileSel = new System.Windows.Forms.Button();
            this.progressRU = new System.Windows.Forms.ProgressBar();
            this.bRUProgram = new System.Windows.Forms.Button();
            this.tRUFile = new System.Windows.Forms.TextBox();
            this.openFileDialogRU = new System.Windows.Forms.OpenFileDialog();
            System.Windows.Forms.Label lValue;
            System.Windows.Forms.Label lNoise;
            lValue = new System.Windows.Forms.Label();
            lNoise = new System.Windows.Forms.Label();
            this.grpChannel.SuspendLayout();
            this.grpPAN.SuspendLayout();
            this.grpTimer.SuspendLayout();
            this.grpChangeID.SuspendLayout();
            this.grpMemory.SuspendLayout();
            this.grpConfigXML.SuspendLayout();
            this.grpReading.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nReadingChannel)).BeginInit();
            this.grpTesting.SuspendLayout();
            this.grpConfig.SuspendLayout();
            this.grpChannelMask.SuspendLayout();
            this.grpInputConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nInputConfigChannel)).BeginInit();
            this.grpbInputConfigMode.SuspendLayout();
            this.grpbInputConfigFreq.SuspendLayout();
            this.grpbInputConfigPolarity.SuspendLayout();
            this.grpbInputConfigSamples.SuspendLayout();
            this.grpChannelSel.SuspendLayout();
            this.grpHex.SuspendLayout();
            this.grpViewType.SuspendLayout();
            this.grpAllSettings.SuspendLayout();
            this.grpReadFullMemory.SuspendLayout();
            this.grpTime.SuspendLayout();
            this.grpRU.SuspendLayout();
            this.SuspendLayout();
            // 
            // lValue
            // 
            lValue.AutoSize = true;
            lValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lValue.Location = new System.Drawing.Point(63, 25);
            lValue.Name = "lValue";
            lValue.Size = new System.Drawing.Size(32, 12);
            lValue.TabIndex = 33;
            lValue.Text = "Value:";
            // 
            // lNoise
            // 
            lNoise.AutoSize = true;
            lNoise.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lNoise.Location = new System.Drawing.Point(63, 46);
            lNoise.Name = "lNoise";
            lNoise.Size = new System.Drawing.Size(32, 12);
            lNoise.TabIndex = 33;
            lNoise.Text = "Noise:";
            // 
            // cboDeviceID
            // 
            this.cboDeviceID.FormattingEnabled = true;
            this.cboDeviceID.Location = new System.Drawing.Point(8, 18);
            this.cboDeviceID.Name = "cboDeviceID";
            this.cboDeviceID.Size = new System.Drawing.Size(75, 21);
            this.cboDeviceID.TabIndex = 0;
            // 
            // bGetUsbID
            // 
            this.bGetUsbID.Location = new System.Drawing.Point(86, 18);
            this.bGetUsbID.Name = "bGetUsbID";
            this.bGetUsbID.Size = new System.Drawing.Size(73, 22);
            this.bGetUsbID.TabIndex = 1;
            this.bGetUsbID.Text = "Get USB ID";
            this.bGetUsbID.UseVisualStyleBackColor = true;
            this.bGetUsbID.Click += new System.EventHandler(this.bGetUsbID_Click);
            // 
            // tChannel
            // 
            this.tChannel.Location = new System.Drawing.Point(6, 19);
            this.tChannel.Name = "tChannel";
            this.tChannel.Size = new System.Drawing.Size(42, 20);
            this.tChannel.TabIndex = 0;
            // 
            // grpChannel
            // 
            this.grpChannel.BackColor = System.Drawing.SystemColors.Info;
            this.grpChannel.Controls.Add(this.bSetChannel);
            this.grpChannel.Controls.Add(this.bGetChannel);
            this.grpChannel.Controls.Add(this.tChannel);
            this.grpChannel.Location = new System.Drawing.Point(8, 46);
            this.grpChannel.Name = "grpChannel";
            this.grpChannel.Size = new System.Drawing.Size(99, 54);
            this.grpChannel.TabIndex = 7;
            this.grpChannel.TabStop = false;
            this.grpChannel.Text = "Channel";
            // 
            // bSetChannel
            // 
            this.bSetChannel.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSetChannel.Location = new System.Drawing.Point(54, 30);
            this.bSetChannel.Name = "bSetChannel";
            this.bSetChannel.Size = new System.Drawing.Size(34, 19);
            this.bSetChannel.TabIndex = 2;
            this.bSetChannel.Text = "Set";
            this.bSetChannel.UseVisualStyleBackColor = true;
            this.bSetChannel.Click += new System.EventHandler(this.bSetChannel_Click);
            // 
            // bGetChannel
            // 
            this.bGetChannel.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bGetChannel.Location = new System.Drawing.Point(54, 10);
            this.bGetChannel.Name = "bGetChannel";
            this.bGetChannel.Size = new System.Drawing.Size(35, 20);
            this.bGetChannel.TabIndex = 1;
            this.bGetChannel.Text = "Get";
            this.bGetChannel.UseVisualStyleBackColor = true;
            this.bGetChannel.Click += new System.EventHandler(this.bGetChannel_Click);
            // 
            // grpPAN
            // 
            this.grpPAN.BackColor = System.Drawing.SystemColors.Info;
            this.grpPAN.Controls.Add(this.bSetPAN);
            this.grpPAN.Controls.Add(this.bGetPAN);
            this.grpPAN.Controls.Add(this.tPAN);
            this.grpPAN.Location = new System.Drawing.Point(110, 47);
            this.grpPAN.Name = "grpPAN";
            this.grpPAN.Size = new System.Drawing.Size(98, 54);
            this.grpPAN.TabIndex = 8;
            this.grpPAN.TabStop = false;
            this.grpPAN.Text = "PAN";
            // 
            // bSetPAN
            // 
            this.bSetPAN.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSetPAN.Location = new System.Drawing.Point(51, 29);
            this.bSetPAN.Name = "bSetPAN";
            this.bSetPAN.Size = new System.Drawing.Size(37, 20);
            this.bSetPAN.TabIndex = 2;
            this.bSetPAN.Text = "Set";
            this.bSetPAN.UseVisualStyleBackColor = true;
            this.bSetPAN.Click += new System.EventHandler(this.bSetPAN_Click);
            // 
            // bGetPAN
            // 
            this.bGetPAN.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bGetPAN.Location = new System.Drawing.Point(51, 9);
            this.bGetPAN.Name = "bGetPAN";
            this.bGetPAN.Size = new System.Drawing.Size(37, 20);
            this.bGetPAN.TabIndex = 1;
            this.bGetPAN.Text = "Get";
            this.bGetPAN.UseVisualStyleBackColor = true;
            this.bGetPAN.Click += new System.EventHandler(this.bGetPAN_Click);
            // 
            // tPAN
            // 
            this.tPAN.Location = new System.Drawing.Point(6, 19);
            this.tPAN.Name = "tPAN";
            this.tPAN.Size = new System.Drawing.Size(42, 20);
            this.tPAN.TabIndex = 0;
            // 
            // grpTimer
            // 
            this.grpTimer.BackColor = System.Drawing.SystemColors.Info;
            this.grpTimer.Controls.Add(this.lTimerS);
            this.grpTimer.Controls.Add(this.bSetTimer);
            this.grpTimer.Controls.Add(this.bGetTimer);
            this.grpTimer.Controls.Add(this.tTimer);
            this.grpTimer.Location = new System.Drawing.Point(212, 47);
            this.grpTimer.Name = "grpTimer";
            this.grpTimer.Size = new System.Drawing.Size(95, 53);
            this.grpTimer.TabIndex = 9;
            this.grpTimer.TabStop = false;
            this.grpTimer.Text = "Timer";
            // 
            // lTimerS
            // 
            this.lTimerS.AutoSize = true;
            this.lTimerS.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lTimerS.Location = new System.Drawing.Point(45, 23);
            this.lTimerS.Name = "lTimerS";
            this.lTimerS.Size = new System.Drawing.Size(16, 12);
            this.lTimerS.TabIndex = 7;
            this.lTimerS.Text = "(s)";
            // 
            // bSetTimer
            // 
            this.bSetTimer.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSetTimer.Location = new System.Drawing.Point(60, 29);
            this.bSetTimer.Name = "bSetTimer";
            this.bSetTimer.Size = new System.Drawing.Size(32, 20);
            this.bSetTimer.TabIndex = 2;
            this.bSetTimer.Text = "Set";
            this.bSetTimer.UseVisualStyleBackColor = true;
            this.bSetTimer.Click += new System.EventHandler(this.bSetTimer_Click);
            // 
            // bGetTimer
            // 
            this.bGetTimer.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bGetTimer.Location = new System.Drawing.Point(60, 9);
            this.bGetTimer.Name = "bGetTimer";
            this.bGetTimer.Size = new System.Drawing.Size(32, 20);
            this.bGetTimer.TabIndex = 1;
            this.bGetTimer.Text = "Get";
            this.bGetTimer.UseVisualStyleBackColor = true;
            this.bGetTimer.Click += new System.EventHandler(this.bGetTimer_Click);
            // 
            // tTimer
            // 
            this.tTimer.Location = new System.Drawing.Point(4, 19);
            this.tTimer.Name = "tTimer";
            this.tTimer.Size = new System.Drawing.Size(41, 20);
            this.tTimer.TabIndex = 0;
            // 
            // grpChangeID
            // 
            this.grpChangeID.BackColor = System.Drawing.SystemColors.Info;
            this.grpChangeID.Controls.Add(this.bChangeID);
            this.grpChangeID.Controls.Add(this.tChangeID);
            this.grpChangeID.Enabled = false;
            this.grpChangeID.Location = new System.Drawing.Point(309, 46);
            this.grpChangeID.Name = "grpChangeID";
            this.grpChangeID.Size = new System.Drawing.Size(103, 54);
            this.grpChangeID.TabIndex = 10;
            this.grpChangeID.TabStop = false;
            this.grpChangeID.Text = "Change ID";
            // 
            // bChangeID
            // 
            this.bChangeID.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bChangeID.Location = new System.Drawing.Point(66, 16);
            this.bChangeID.Name = "bChangeID";
            this.bChangeID.Size = new System.Drawing.Size(30, 23);
            this.bChangeID.TabIndex = 1;
            this.bChangeID.Text = "Set";
            this.bChangeID.UseVisualStyleBackColor = true;
            this.bChangeID.Click += new System.EventHandler(this.bChangeID_Click);
            // 
            // tChangeID
            // 
            this.tChangeID.Location = new System.Drawing.Point(6, 19);
            this.tChangeID.Name = "tChangeID";
            this.tChangeID.Size = new System.Drawing.Size(54, 20);
            this.tChangeID.TabIndex = 0;
            // 
            // bGetWirelessID
            // 
            this.bGetWirelessID.Location = new System.Drawing.Point(161, 18);
            this.bGetWirelessID.Name = "bGetWirelessID";
            this.bGetWirelessID.Size = new System.Drawing.Size(113, 22);
            this.bGetWirelessID.TabIndex = 2;
            this.bGetWirelessID.Text = "GetWireless ID";
            this.bGetWirelessID.UseVisualStyleBackColor = true;
            this.bGetWirelessID.Click += new System.EventHandler(this.bGetWirelessID_Click);
            // 
            // radioHex
            // 
            this.radioHex.AutoSize = true;
            this.radioHex.Location = new System.Drawing.Point(56, 16);
            this.radioHex.Name = "radioHex";
            this.radioHex.Size = new System.Drawing.Size(44, 17);
            this.radioHex.TabIndex = 29;
            this.radioHex.Text = "Hex";
            this.radioHex.UseVisualStyleBackColor = true;
            this.radioHex.CheckedChanged += new System.EventHandler(changeHexDec);
            // 
            // radioDec
            // 
            this.radioDec.AutoSize = true;
            this.radioDec.Checked = true;
            this.radioDec.Location = new System.Drawing.Point(6, 16);
            this.radioDec.Name = "radioDec";
            this.radioDec.Size = new System.Drawing.Size(45, 17);
            this.radioDec.TabIndex = 28;
            this.radioDec.TabStop = true;
            this.radioDec.Text = "Dec";
            this.radioDec.UseVisualStyleBackColor = true;
            // 
            // bReset
            // 
            this.bReset.Location = new System.Drawing.Point(275, 19);
            this.bReset.Name = "bReset";
            this.bReset.Size = new System.Drawing.Size(44, 22);
            this.bReset.TabIndex = 3;
            this.bReset.Text = "Reset";
            this.bReset.UseVisualStyleBackColor = true;
            this.bReset.Click += new System.EventHandler(this.bReset_Click);
            // 
            // grpMemory
            // 
            this.grpMemory.BackColor = System.Drawing.SystemColors.Info;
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
            this.grpMemory.Location = new System.Drawing.Point(8, 104);
            this.grpMemory.Name = "grpMemory";
            this.grpMemory.Size = new System.Drawing.Size(178, 76);
            this.grpMemory.TabIndex = 12;
            this.grpMemory.TabStop = false;
            this.grpMemory.Text = "Memory";
            // 
            // tMemoryValue
            // 
            this.tMemoryValue.Location = new System.Drawing.Point(52, 25);
            this.tMemoryValue.Name = "tMemoryValue";
            this.tMemoryValue.Size = new System.Drawing.Size(41, 20);
            this.tMemoryValue.TabIndex = 1;
            // 
            // tMemoryAddr
            // 
            this.tMemoryAddr.Location = new System.Drawing.Point(6, 25);
            this.tMemoryAddr.Name = "tMemoryAddr";
            this.tMemoryAddr.Size = new System.Drawing.Size(41, 20);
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
            this.cboMemoryType.Location = new System.Drawing.Point(6, 48);
            this.cboMemoryType.Name = "cboMemoryType";
            this.cboMemoryType.Size = new System.Drawing.Size(87, 21);
            this.cboMemoryType.TabIndex = 2;
            // 
            // lMemoryBits
            // 
            this.lMemoryBits.AutoSize = true;
            this.lMemoryBits.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lMemoryBits.Location = new System.Drawing.Point(100, 9);
            this.lMemoryBits.Name = "lMemoryBits";
            this.lMemoryBits.Size = new System.Drawing.Size(21, 12);
            this.lMemoryBits.TabIndex = 59;
            this.lMemoryBits.Text = "Bits";
            // 
            // rMemoryBits32
            // 
            this.rMemoryBits32.AutoSize = true;
            this.rMemoryBits32.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rMemoryBits32.Location = new System.Drawing.Point(100, 53);
            this.rMemoryBits32.Name = "rMemoryBits32";
            this.rMemoryBits32.Size = new System.Drawing.Size(33, 16);
            this.rMemoryBits32.TabIndex = 5;
            this.rMemoryBits32.Text = "32";
            this.rMemoryBits32.UseVisualStyleBackColor = true;
            // 
            // rMemoryBits16
            // 
            this.rMemoryBits16.AutoSize = true;
            this.rMemoryBits16.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rMemoryBits16.Location = new System.Drawing.Point(100, 37);
            this.rMemoryBits16.Name = "rMemoryBits16";
            this.rMemoryBits16.Size = new System.Drawing.Size(33, 16);
            this.rMemoryBits16.TabIndex = 4;
            this.rMemoryBits16.Text = "16";
            this.rMemoryBits16.UseVisualStyleBackColor = true;
            // 
            // rMemoryBits8
            // 
            this.rMemoryBits8.AutoSize = true;
            this.rMemoryBits8.Checked = true;
            this.rMemoryBits8.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rMemoryBits8.Location = new System.Drawing.Point(100, 21);
            this.rMemoryBits8.Name = "rMemoryBits8";
            this.rMemoryBits8.Size = new System.Drawing.Size(28, 16);
            this.rMemoryBits8.TabIndex = 3;
            this.rMemoryBits8.TabStop = true;
            this.rMemoryBits8.Text = "8";
            this.rMemoryBits8.UseVisualStyleBackColor = true;
            // 
            // lMemoryValue
            // 
            this.lMemoryValue.AutoSize = true;
            this.lMemoryValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lMemoryValue.Location = new System.Drawing.Point(53, 13);
            this.lMemoryValue.Name = "lMemoryValue";
            this.lMemoryValue.Size = new System.Drawing.Size(29, 12);
            this.lMemoryValue.TabIndex = 33;
            this.lMemoryValue.Text = "Value";
            // 
            // lMemoryAddress
            // 
            this.lMemoryAddress.AutoSize = true;
            this.lMemoryAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lMemoryAddress.Location = new System.Drawing.Point(6, 13);
            this.lMemoryAddress.Name = "lMemoryAddress";
            this.lMemoryAddress.Size = new System.Drawing.Size(40, 12);
            this.lMemoryAddress.TabIndex = 32;
            this.lMemoryAddress.Text = "Address";
            // 
            // bSetMemory
            // 
            this.bSetMemory.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSetMemory.Location = new System.Drawing.Point(142, 37);
            this.bSetMemory.Name = "bSetMemory";
            this.bSetMemory.Size = new System.Drawing.Size(30, 23);
            this.bSetMemory.TabIndex = 7;
            this.bSetMemory.Text = "Set";
            this.bSetMemory.UseVisualStyleBackColor = true;
            this.bSetMemory.Click += new System.EventHandler(this.bSetMemory_Click);
            // 
            // bGetMemory
            // 
            this.bGetMemory.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bGetMemory.Location = new System.Drawing.Point(143, 11);
            this.bGetMemory.Name = "bGetMemory";
            this.bGetMemory.Size = new System.Drawing.Size(29, 23);
            this.bGetMemory.TabIndex = 6;
            this.bGetMemory.Text = "Get";
            this.bGetMemory.UseVisualStyleBackColor = true;
            this.bGetMemory.Click += new System.EventHandler(this.bGetMemory_Click);
            // 
            // grpConfigXML
            // 
            this.grpConfigXML.BackColor = System.Drawing.SystemColors.Info;
            this.grpConfigXML.Controls.Add(this.bConfigXMLFile);
            this.grpConfigXML.Controls.Add(this.progressConfigXML);
            this.grpConfigXML.Controls.Add(this.lCfongXML);
            this.grpConfigXML.Controls.Add(this.bConfigXML);
            this.grpConfigXML.Controls.Add(this.tConfigXML);
            this.grpConfigXML.Enabled = false;
            this.grpConfigXML.Location = new System.Drawing.Point(8, 270);
            this.grpConfigXML.Name = "grpConfigXML";
            this.grpConfigXML.Size = new System.Drawing.Size(404, 50);
            this.grpConfigXML.TabIndex = 16;
            this.grpConfigXML.TabStop = false;
            this.grpConfigXML.Text = "XML Configuration";
            // 
            // bConfigXMLFile
            // 
            this.bConfigXMLFile.Location = new System.Drawing.Point(227, 23);
            this.bConfigXMLFile.Name = "bConfigXMLFile";
            this.bConfigXMLFile.Size = new System.Drawing.Size(26, 23);
            this.bConfigXMLFile.TabIndex = 1;
            this.bConfigXMLFile.Text = "...";
            this.bConfigXMLFile.UseVisualStyleBackColor = true;
            this.bConfigXMLFile.Click += new System.EventHandler(this.bConfigXMLFile_Click);
            // 
            // progressConfigXML
            // 
            this.progressConfigXML.Location = new System.Drawing.Point(257, 24);
            this.progressConfigXML.Name = "progressConfigXML";
            this.progressConfigXML.Size = new System.Drawing.Size(74, 23);
            this.progressConfigXML.TabIndex = 2;
            // 
            // lCfongXML
            // 
            this.lCfongXML.AutoSize = true;
            this.lCfongXML.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lCfongXML.Location = new System.Drawing.Point(6, 12);
            this.lCfongXML.Name = "lCfongXML";
            this.lCfongXML.Size = new System.Drawing.Size(99, 12);
            this.lCfongXML.TabIndex = 33;
            this.lCfongXML.Text = "XML Configuration File";
            // 
            // bConfigXML
            // 
            this.bConfigXML.Location = new System.Drawing.Point(333, 24);
            this.bConfigXML.Name = "bConfigXML";
            this.bConfigXML.Size = new System.Drawing.Size(63, 23);
            this.bConfigXML.TabIndex = 3;
            this.bConfigXML.Text = "Configure";
            this.bConfigXML.UseVisualStyleBackColor = true;
            this.bConfigXML.Click += new System.EventHandler(this.bConfigXML_Click);
            // 
            // tConfigXML
            // 
            this.tConfigXML.Location = new System.Drawing.Point(6, 26);
            this.tConfigXML.Name = "tConfigXML";
            this.tConfigXML.Size = new System.Drawing.Size(215, 20);
            this.tConfigXML.TabIndex = 0;
            // 
            // openFileDialogXMLConfig
            // 
            this.openFileDialogXMLConfig.DefaultExt = "xml";
            this.openFileDialogXMLConfig.FileName = "openFileDialog1";
            this.openFileDialogXMLConfig.Filter = "XML Config File|*.xml";
            // 
            // grpReading
            // 
            this.grpReading.BackColor = System.Drawing.SystemColors.Info;
            this.grpReading.Controls.Add(this.tNoise);
            this.grpReading.Controls.Add(this.tReading);
            this.grpReading.Controls.Add(this.nReadingChannel);
            this.grpReading.Controls.Add(lNoise);
            this.grpReading.Controls.Add(lValue);
            this.grpReading.Controls.Add(this.lReadingChannelTxt);
            this.grpReading.Controls.Add(this.bReading);
            this.grpReading.Enabled = false;
            this.grpReading.Location = new System.Drawing.Point(192, 104);
            this.grpReading.Name = "grpReading";
            this.grpReading.Size = new System.Drawing.Size(220, 74);
            this.grpReading.TabIndex = 13;
            this.grpReading.TabStop = false;
            this.grpReading.Text = "Reading";
            // 
            // tNoise
            // 
            this.tNoise.Location = new System.Drawing.Point(101, 42);
            this.tNoise.Name = "tNoise";
            this.tNoise.ReadOnly = true;
            this.tNoise.Size = new System.Drawing.Size(111, 20);
            this.tNoise.TabIndex = 3;
            // 
            // tReading
            // 
            this.tReading.Location = new System.Drawing.Point(101, 19);
            this.tReading.Name = "tReading";
            this.tReading.ReadOnly = true;
            this.tReading.Size = new System.Drawing.Size(111, 20);
            this.tReading.TabIndex = 3;
            // 
            // nReadingChannel
            // 
            this.nReadingChannel.Location = new System.Drawing.Point(6, 26);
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
            this.nReadingChannel.Size = new System.Drawing.Size(40, 20);
            this.nReadingChannel.TabIndex = 2;
            this.nReadingChannel.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lReadingChannelTxt
            // 
            this.lReadingChannelTxt.AutoSize = true;
            this.lReadingChannelTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lReadingChannelTxt.Location = new System.Drawing.Point(4, 11);
            this.lReadingChannelTxt.Name = "lReadingChannelTxt";
            this.lReadingChannelTxt.Size = new System.Drawing.Size(26, 12);
            this.lReadingChannelTxt.TabIndex = 32;
            this.lReadingChannelTxt.Text = "Input";
            // 
            // bReading
            // 
            this.bReading.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bReading.Location = new System.Drawing.Point(6, 48);
            this.bReading.Name = "bReading";
            this.bReading.Size = new System.Drawing.Size(40, 21);
            this.bReading.TabIndex = 4;
            this.bReading.Text = "Get";
            this.bReading.UseVisualStyleBackColor = true;
            this.bReading.Click += new System.EventHandler(this.bReading_Click);
            // 
            // grpTesting
            // 
            this.grpTesting.BackColor = System.Drawing.SystemColors.Info;
            this.grpTesting.Controls.Add(this.lTestingFileTxt);
            this.grpTesting.Controls.Add(this.tTestingResult);
            this.grpTesting.Controls.Add(this.progressTesting);
            this.grpTesting.Controls.Add(this.bTesting);
            this.grpTesting.Controls.Add(this.bTestFile);
            this.grpTesting.Controls.Add(this.tTestingFile);
            this.grpTesting.Enabled = false;
            this.grpTesting.Location = new System.Drawing.Point(8, 324);
            this.grpTesting.Name = "grpTesting";
            this.grpTesting.Size = new System.Drawing.Size(404, 127);
            this.grpTesting.TabIndex = 18;
            this.grpTesting.TabStop = false;
            this.grpTesting.Text = "Testing";
            // 
            // lTestingFileTxt
            // 
            this.lTestingFileTxt.AutoSize = true;
            this.lTestingFileTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lTestingFileTxt.Location = new System.Drawing.Point(6, 14);
            this.lTestingFileTxt.Name = "lTestingFileTxt";
            this.lTestingFileTxt.Size = new System.Drawing.Size(74, 12);
            this.lTestingFileTxt.TabIndex = 34;
            this.lTestingFileTxt.Text = "XML Testing File";
            // 
            // tTestingResult
            // 
            this.tTestingResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 5.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tTestingResult.Location = new System.Drawing.Point(6, 54);
            this.tTestingResult.Multiline = true;
            this.tTestingResult.Name = "tTestingResult";
            this.tTestingResult.ReadOnly = true;
            this.tTestingResult.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tTestingResult.Size = new System.Drawing.Size(391, 65);
            this.tTestingResult.TabIndex = 4;
            this.tTestingResult.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tTestingResult_KeyDown);
            // 
            // progressTesting
            // 
            this.progressTesting.Location = new System.Drawing.Point(257, 26);
            this.progressTesting.Name = "progressTesting";
            this.progressTesting.Size = new System.Drawing.Size(74, 23);
            this.progressTesting.TabIndex = 2;
            // 
            // bTesting
            // 
            this.bTesting.Location = new System.Drawing.Point(333, 25);
            this.bTesting.Name = "bTesting";
            this.bTesting.Size = new System.Drawing.Size(63, 23);
            this.bTesting.TabIndex = 3;
            this.bTesting.Text = "Run";
            this.bTesting.UseVisualStyleBackColor = true;
            this.bTesting.Click += new System.EventHandler(this.bTesting_Click);
            // 
            // bTestFile
            // 
            this.bTestFile.Location = new System.Drawing.Point(227, 25);
            this.bTestFile.Name = "bTestFile";
            this.bTestFile.Size = new System.Drawing.Size(26, 23);
            this.bTestFile.TabIndex = 1;
            this.bTestFile.Text = "...";
            this.bTestFile.UseVisualStyleBackColor = true;
            this.bTestFile.Click += new System.EventHandler(this.bTestFile_Click);
            // 
            // tTestingFile
            // 
            this.tTestingFile.Location = new System.Drawing.Point(6, 29);
            this.tTestingFile.Name = "tTestingFile";
            this.tTestingFile.Size = new System.Drawing.Size(215, 20);
            this.tTestingFile.TabIndex = 0;
            // 
            // openFileDialogTesting
            // 
            this.openFileDialogTesting.DefaultExt = "xml";
            this.openFileDialogTesting.FileName = "openFileDialog1";
            this.openFileDialogTesting.Filter = "XML Test File|*.xml";
            // 
            // grpConfig
            // 
            this.grpConfig.BackColor = System.Drawing.SystemColors.Info;
            this.grpConfig.Controls.Add(this.checkConfBlink);
            this.grpConfig.Controls.Add(this.checkConfClockPrescale);
            this.grpConfig.Controls.Add(this.checkConfEnableTime);
            this.grpConfig.Controls.Add(this.checkConfSyncTime);
            this.grpConfig.Controls.Add(this.checkConfStandAlone);
            this.grpConfig.Controls.Add(this.checkConfLogOverflow);
            this.grpConfig.Controls.Add(this.checkConfInstall);
            this.grpConfig.Controls.Add(this.checkConfDisableCH);
            this.grpConfig.Controls.Add(this.checkConfReqAT);
            this.grpConfig.Controls.Add(this.checkConfRoot);
            this.grpConfig.Controls.Add(this.checkConfRadio);
            this.grpConfig.Controls.Add(this.checkConfAutonomous);
            this.grpConfig.Controls.Add(this.checkConfDisc);
            this.grpConfig.Controls.Add(this.checkConf5V);
            this.grpConfig.Controls.Add(this.bConfigSet);
            this.grpConfig.Controls.Add(this.bConfigGet);
            this.grpConfig.Location = new System.Drawing.Point(418, 48);
            this.grpConfig.Name = "grpConfig";
            this.grpConfig.Size = new System.Drawing.Size(285, 150);
            this.grpConfig.TabIndex = 11;
            this.grpConfig.TabStop = false;
            this.grpConfig.Text = "Configuration";
            // 
            // checkConfBlink
            // 
            this.checkConfBlink.AutoSize = true;
            this.checkConfBlink.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConfBlink.Location = new System.Drawing.Point(184, 61);
            this.checkConfBlink.Name = "checkConfBlink";
            this.checkConfBlink.Size = new System.Drawing.Size(44, 16);
            this.checkConfBlink.TabIndex = 13;
            this.checkConfBlink.Text = "Blink";
            this.checkConfBlink.UseVisualStyleBackColor = true;
            // 
            // checkConfClockPrescale
            // 
            this.checkConfClockPrescale.AutoSize = true;
            this.checkConfClockPrescale.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConfClockPrescale.Location = new System.Drawing.Point(95, 61);
            this.checkConfClockPrescale.Name = "checkConfClockPrescale";
            this.checkConfClockPrescale.Size = new System.Drawing.Size(86, 16);
            this.checkConfClockPrescale.TabIndex = 7;
            this.checkConfClockPrescale.Text = "Clock Prescale";
            this.checkConfClockPrescale.UseVisualStyleBackColor = true;
            // 
            // checkConfEnableTime
            // 
            this.checkConfEnableTime.AutoSize = true;
            this.checkConfEnableTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConfEnableTime.Location = new System.Drawing.Point(10, 101);
            this.checkConfEnableTime.Name = "checkConfEnableTime";
            this.checkConfEnableTime.Size = new System.Drawing.Size(74, 16);
            this.checkConfEnableTime.TabIndex = 4;
            this.checkConfEnableTime.Text = "Enable Time";
            this.checkConfEnableTime.UseVisualStyleBackColor = true;
            // 
            // checkConfSyncTime
            // 
            this.checkConfSyncTime.AutoSize = true;
            this.checkConfSyncTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConfSyncTime.Location = new System.Drawing.Point(95, 121);
            this.checkConfSyncTime.Name = "checkConfSyncTime";
            this.checkConfSyncTime.Size = new System.Drawing.Size(137, 16);
            this.checkConfSyncTime.TabIndex = 10;
            this.checkConfSyncTime.Text = "Sync. Time / Req Nwk Msg";
            this.checkConfSyncTime.UseVisualStyleBackColor = true;
            // 
            // checkConfStandAlone
            // 
            this.checkConfStandAlone.AutoSize = true;
            this.checkConfStandAlone.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConfStandAlone.Location = new System.Drawing.Point(95, 101);
            this.checkConfStandAlone.Name = "checkConfStandAlone";
            this.checkConfStandAlone.Size = new System.Drawing.Size(74, 16);
            this.checkConfStandAlone.TabIndex = 9;
            this.checkConfStandAlone.Text = "Stand Alone";
            this.checkConfStandAlone.UseVisualStyleBackColor = true;
            // 
            // checkConfLogOverflow
            // 
            this.checkConfLogOverflow.AutoSize = true;
            this.checkConfLogOverflow.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConfLogOverflow.Location = new System.Drawing.Point(10, 81);
            this.checkConfLogOverflow.Name = "checkConfLogOverflow";
            this.checkConfLogOverflow.Size = new System.Drawing.Size(80, 16);
            this.checkConfLogOverflow.TabIndex = 3;
            this.checkConfLogOverflow.Text = "Log Overflow";
            this.checkConfLogOverflow.UseVisualStyleBackColor = true;
            // 
            // checkConfInstall
            // 
            this.checkConfInstall.AutoSize = true;
            this.checkConfInstall.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConfInstall.Location = new System.Drawing.Point(184, 20);
            this.checkConfInstall.Name = "checkConfInstall";
            this.checkConfInstall.Size = new System.Drawing.Size(75, 16);
            this.checkConfInstall.TabIndex = 11;
            this.checkConfInstall.Text = "Install Mode";
            this.checkConfInstall.UseVisualStyleBackColor = true;
            // 
            // checkConfDisableCH
            // 
            this.checkConfDisableCH.AutoSize = true;
            this.checkConfDisableCH.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConfDisableCH.Location = new System.Drawing.Point(95, 81);
            this.checkConfDisableCH.Name = "checkConfDisableCH";
            this.checkConfDisableCH.Size = new System.Drawing.Size(111, 16);
            this.checkConfDisableCH.TabIndex = 8;
            this.checkConfDisableCH.Text = "Disable Cluster Head";
            this.checkConfDisableCH.UseVisualStyleBackColor = true;
            // 
            // checkConfReqAT
            // 
            this.checkConfReqAT.AutoSize = true;
            this.checkConfReqAT.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConfReqAT.Location = new System.Drawing.Point(10, 61);
            this.checkConfReqAT.Name = "checkConfReqAT";
            this.checkConfReqAT.Size = new System.Drawing.Size(81, 16);
            this.checkConfReqAT.TabIndex = 2;
            this.checkConfReqAT.Text = "Reques Timer";
            this.checkConfReqAT.UseVisualStyleBackColor = true;
            // 
            // checkConfRoot
            // 
            this.checkConfRoot.AutoSize = true;
            this.checkConfRoot.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConfRoot.Location = new System.Drawing.Point(95, 21);
            this.checkConfRoot.Name = "checkConfRoot";
            this.checkConfRoot.Size = new System.Drawing.Size(44, 16);
            this.checkConfRoot.TabIndex = 5;
            this.checkConfRoot.Text = "Root";
            this.checkConfRoot.UseVisualStyleBackColor = true;
            // 
            // checkConfRadio
            // 
            this.checkConfRadio.AutoSize = true;
            this.checkConfRadio.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConfRadio.Location = new System.Drawing.Point(184, 41);
            this.checkConfRadio.Name = "checkConfRadio";
            this.checkConfRadio.Size = new System.Drawing.Size(96, 16);
            this.checkConfRadio.TabIndex = 12;
            this.checkConfRadio.Text = "Radio Always On";
            this.checkConfRadio.UseVisualStyleBackColor = true;
            // 
            // checkConfAutonomous
            // 
            this.checkConfAutonomous.AutoSize = true;
            this.checkConfAutonomous.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConfAutonomous.Location = new System.Drawing.Point(10, 41);
            this.checkConfAutonomous.Name = "checkConfAutonomous";
            this.checkConfAutonomous.Size = new System.Drawing.Size(77, 16);
            this.checkConfAutonomous.TabIndex = 1;
            this.checkConfAutonomous.Text = "Autonomous";
            this.checkConfAutonomous.UseVisualStyleBackColor = true;
            // 
            // checkConfDisc
            // 
            this.checkConfDisc.AutoSize = true;
            this.checkConfDisc.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConfDisc.Location = new System.Drawing.Point(95, 41);
            this.checkConfDisc.Name = "checkConfDisc";
            this.checkConfDisc.Size = new System.Drawing.Size(69, 16);
            this.checkConfDisc.TabIndex = 6;
            this.checkConfDisc.Text = "Static Path";
            this.checkConfDisc.UseVisualStyleBackColor = true;
            // 
            // checkConf5V
            // 
            this.checkConf5V.AutoSize = true;
            this.checkConf5V.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkConf5V.Location = new System.Drawing.Point(10, 21);
            this.checkConf5V.Name = "checkConf5V";
            this.checkConf5V.Size = new System.Drawing.Size(84, 16);
            this.checkConf5V.TabIndex = 0;
            this.checkConf5V.Text = "5V Always On";
            this.checkConf5V.UseVisualStyleBackColor = true;
            // 
            // bConfigSet
            // 
            this.bConfigSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bConfigSet.Location = new System.Drawing.Point(51, 124);
            this.bConfigSet.Name = "bConfigSet";
            this.bConfigSet.Size = new System.Drawing.Size(40, 19);
            this.bConfigSet.TabIndex = 15;
            this.bConfigSet.Text = "Set";
            this.bConfigSet.UseVisualStyleBackColor = true;
            this.bConfigSet.Click += new System.EventHandler(this.bConfigSet_Click);
            // 
            // bConfigGet
            // 
            this.bConfigGet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bConfigGet.Location = new System.Drawing.Point(9, 124);
            this.bConfigGet.Name = "bConfigGet";
            this.bConfigGet.Size = new System.Drawing.Size(40, 19);
            this.bConfigGet.TabIndex = 14;
            this.bConfigGet.Text = "Get";
            this.bConfigGet.UseVisualStyleBackColor = true;
            this.bConfigGet.Click += new System.EventHandler(this.bConfigGet_Click);
            // 
            // grpChannelMask
            // 
            this.grpChannelMask.BackColor = System.Drawing.SystemColors.Info;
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
            this.grpChannelMask.Location = new System.Drawing.Point(418, 204);
            this.grpChannelMask.Name = "grpChannelMask";
            this.grpChannelMask.Size = new System.Drawing.Size(285, 83);
            this.grpChannelMask.TabIndex = 15;
            this.grpChannelMask.TabStop = false;
            this.grpChannelMask.Text = "Channel Mask";
            // 
            // checkRF26
            // 
            this.checkRF26.AutoSize = true;
            this.checkRF26.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF26.Location = new System.Drawing.Point(233, 37);
            this.checkRF26.Name = "checkRF26";
            this.checkRF26.Size = new System.Drawing.Size(34, 16);
            this.checkRF26.TabIndex = 15;
            this.checkRF26.Text = "26";
            this.checkRF26.UseVisualStyleBackColor = true;
            // 
            // checkRF25
            // 
            this.checkRF25.AutoSize = true;
            this.checkRF25.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF25.Location = new System.Drawing.Point(200, 37);
            this.checkRF25.Name = "checkRF25";
            this.checkRF25.Size = new System.Drawing.Size(34, 16);
            this.checkRF25.TabIndex = 14;
            this.checkRF25.Text = "25";
            this.checkRF25.UseVisualStyleBackColor = true;
            // 
            // checkRF24
            // 
            this.checkRF24.AutoSize = true;
            this.checkRF24.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF24.Location = new System.Drawing.Point(168, 37);
            this.checkRF24.Name = "checkRF24";
            this.checkRF24.Size = new System.Drawing.Size(34, 16);
            this.checkRF24.TabIndex = 13;
            this.checkRF24.Text = "24";
            this.checkRF24.UseVisualStyleBackColor = true;
            // 
            // checkRF23
            // 
            this.checkRF23.AutoSize = true;
            this.checkRF23.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF23.Location = new System.Drawing.Point(137, 37);
            this.checkRF23.Name = "checkRF23";
            this.checkRF23.Size = new System.Drawing.Size(34, 16);
            this.checkRF23.TabIndex = 12;
            this.checkRF23.Text = "23";
            this.checkRF23.UseVisualStyleBackColor = true;
            // 
            // checkRF22
            // 
            this.checkRF22.AutoSize = true;
            this.checkRF22.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF22.Location = new System.Drawing.Point(105, 37);
            this.checkRF22.Name = "checkRF22";
            this.checkRF22.Size = new System.Drawing.Size(34, 16);
            this.checkRF22.TabIndex = 11;
            this.checkRF22.Text = "22";
            this.checkRF22.UseVisualStyleBackColor = true;
            // 
            // checkRF21
            // 
            this.checkRF21.AutoSize = true;
            this.checkRF21.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF21.Location = new System.Drawing.Point(73, 37);
            this.checkRF21.Name = "checkRF21";
            this.checkRF21.Size = new System.Drawing.Size(34, 16);
            this.checkRF21.TabIndex = 10;
            this.checkRF21.Text = "21";
            this.checkRF21.UseVisualStyleBackColor = true;
            // 
            // checkRF20
            // 
            this.checkRF20.AutoSize = true;
            this.checkRF20.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF20.Location = new System.Drawing.Point(42, 37);
            this.checkRF20.Name = "checkRF20";
            this.checkRF20.Size = new System.Drawing.Size(34, 16);
            this.checkRF20.TabIndex = 9;
            this.checkRF20.Text = "20";
            this.checkRF20.UseVisualStyleBackColor = true;
            // 
            // checkRF19
            // 
            this.checkRF19.AutoSize = true;
            this.checkRF19.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF19.Location = new System.Drawing.Point(9, 37);
            this.checkRF19.Name = "checkRF19";
            this.checkRF19.Size = new System.Drawing.Size(34, 16);
            this.checkRF19.TabIndex = 8;
            this.checkRF19.Text = "19";
            this.checkRF19.UseVisualStyleBackColor = true;
            // 
            // checkRF18
            // 
            this.checkRF18.AutoSize = true;
            this.checkRF18.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF18.Location = new System.Drawing.Point(233, 16);
            this.checkRF18.Name = "checkRF18";
            this.checkRF18.Size = new System.Drawing.Size(34, 16);
            this.checkRF18.TabIndex = 7;
            this.checkRF18.Text = "18";
            this.checkRF18.UseVisualStyleBackColor = true;
            // 
            // checkRF17
            // 
            this.checkRF17.AutoSize = true;
            this.checkRF17.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF17.Location = new System.Drawing.Point(200, 16);
            this.checkRF17.Name = "checkRF17";
            this.checkRF17.Size = new System.Drawing.Size(34, 16);
            this.checkRF17.TabIndex = 6;
            this.checkRF17.Text = "17";
            this.checkRF17.UseVisualStyleBackColor = true;
            // 
            // checkRF16
            // 
            this.checkRF16.AutoSize = true;
            this.checkRF16.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF16.Location = new System.Drawing.Point(168, 16);
            this.checkRF16.Name = "checkRF16";
            this.checkRF16.Size = new System.Drawing.Size(34, 16);
            this.checkRF16.TabIndex = 5;
            this.checkRF16.Text = "16";
            this.checkRF16.UseVisualStyleBackColor = true;
            // 
            // checkRF15
            // 
            this.checkRF15.AutoSize = true;
            this.checkRF15.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF15.Location = new System.Drawing.Point(137, 16);
            this.checkRF15.Name = "checkRF15";
            this.checkRF15.Size = new System.Drawing.Size(34, 16);
            this.checkRF15.TabIndex = 4;
            this.checkRF15.Text = "15";
            this.checkRF15.UseVisualStyleBackColor = true;
            // 
            // checkRF14
            // 
            this.checkRF14.AutoSize = true;
            this.checkRF14.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF14.Location = new System.Drawing.Point(105, 16);
            this.checkRF14.Name = "checkRF14";
            this.checkRF14.Size = new System.Drawing.Size(34, 16);
            this.checkRF14.TabIndex = 3;
            this.checkRF14.Text = "14";
            this.checkRF14.UseVisualStyleBackColor = true;
            // 
            // checkRF13
            // 
            this.checkRF13.AutoSize = true;
            this.checkRF13.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF13.Location = new System.Drawing.Point(73, 16);
            this.checkRF13.Name = "checkRF13";
            this.checkRF13.Size = new System.Drawing.Size(34, 16);
            this.checkRF13.TabIndex = 2;
            this.checkRF13.Text = "13";
            this.checkRF13.UseVisualStyleBackColor = true;
            // 
            // checkRF12
            // 
            this.checkRF12.AutoSize = true;
            this.checkRF12.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF12.Location = new System.Drawing.Point(42, 15);
            this.checkRF12.Name = "checkRF12";
            this.checkRF12.Size = new System.Drawing.Size(34, 16);
            this.checkRF12.TabIndex = 1;
            this.checkRF12.Text = "12";
            this.checkRF12.UseVisualStyleBackColor = true;
            // 
            // bChannelMaskSet
            // 
            this.bChannelMaskSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bChannelMaskSet.Location = new System.Drawing.Point(49, 56);
            this.bChannelMaskSet.Name = "bChannelMaskSet";
            this.bChannelMaskSet.Size = new System.Drawing.Size(40, 19);
            this.bChannelMaskSet.TabIndex = 17;
            this.bChannelMaskSet.Text = "Set";
            this.bChannelMaskSet.UseVisualStyleBackColor = true;
            this.bChannelMaskSet.Click += new System.EventHandler(this.bChannelMaskSet_Click);
            // 
            // bChannelMaskGet
            // 
            this.bChannelMaskGet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bChannelMaskGet.Location = new System.Drawing.Point(7, 56);
            this.bChannelMaskGet.Name = "bChannelMaskGet";
            this.bChannelMaskGet.Size = new System.Drawing.Size(40, 19);
            this.bChannelMaskGet.TabIndex = 16;
            this.bChannelMaskGet.Text = "Get";
            this.bChannelMaskGet.UseVisualStyleBackColor = true;
            this.bChannelMaskGet.Click += new System.EventHandler(this.bChannelMaskGet_Click);
            // 
            // checkRF11
            // 
            this.checkRF11.AutoSize = true;
            this.checkRF11.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkRF11.Location = new System.Drawing.Point(9, 15);
            this.checkRF11.Name = "checkRF11";
            this.checkRF11.Size = new System.Drawing.Size(34, 16);
            this.checkRF11.TabIndex = 0;
            this.checkRF11.Text = "11";
            this.checkRF11.UseVisualStyleBackColor = true;
            // 
            // grpInputConfig
            // 
            this.grpInputConfig.BackColor = System.Drawing.SystemColors.Info;
            this.grpInputConfig.Controls.Add(this.bInputConfigSet);
            this.grpInputConfig.Controls.Add(this.bInputConfigGet);
            this.grpInputConfig.Controls.Add(this.nInputConfigChannel);
            this.grpInputConfig.Controls.Add(this.grpbInputConfigMode);
            this.grpInputConfig.Controls.Add(this.grpbInputConfigFreq);
            this.grpInputConfig.Controls.Add(this.grpbInputConfigPolarity);
            this.grpInputConfig.Controls.Add(this.grpbInputConfigSamples);
            this.grpInputConfig.Location = new System.Drawing.Point(418, 290);
            this.grpInputConfig.Name = "grpInputConfig";
            this.grpInputConfig.Size = new System.Drawing.Size(285, 181);
            this.grpInputConfig.TabIndex = 17;
            this.grpInputConfig.TabStop = false;
            this.grpInputConfig.Text = "Input Configuration";
            // 
            // bInputConfigSet
            // 
            this.bInputConfigSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bInputConfigSet.Location = new System.Drawing.Point(66, 153);
            this.bInputConfigSet.Name = "bInputConfigSet";
            this.bInputConfigSet.Size = new System.Drawing.Size(53, 23);
            this.bInputConfigSet.TabIndex = 6;
            this.bInputConfigSet.Text = "Set";
            this.bInputConfigSet.UseVisualStyleBackColor = true;
            this.bInputConfigSet.Click += new System.EventHandler(this.bInputConfigSet_Click);
            // 
            // bInputConfigGet
            // 
            this.bInputConfigGet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bInputConfigGet.Location = new System.Drawing.Point(7, 153);
            this.bInputConfigGet.Name = "bInputConfigGet";
            this.bInputConfigGet.Size = new System.Drawing.Size(53, 23);
            this.bInputConfigGet.TabIndex = 5;
            this.bInputConfigGet.Text = "Get";
            this.bInputConfigGet.UseVisualStyleBackColor = true;
            this.bInputConfigGet.Click += new System.EventHandler(this.bInputConfigGet_Click);
            // 
            // nInputConfigChannel
            // 
            this.nInputConfigChannel.Location = new System.Drawing.Point(9, 26);
            this.nInputConfigChannel.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nInputConfigChannel.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nInputConfigChannel.Name = "nInputConfigChannel";
            this.nInputConfigChannel.Size = new System.Drawing.Size(46, 20);
            this.nInputConfigChannel.TabIndex = 0;
            this.nInputConfigChannel.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // grpbInputConfigMode
            // 
            this.grpbInputConfigMode.Controls.Add(this.radioIC_modeNoise);
            this.grpbInputConfigMode.Controls.Add(this.radioIC_modeGndRes);
            this.grpbInputConfigMode.Controls.Add(this.radioIC_modeComLeg);
            this.grpbInputConfigMode.Controls.Add(this.radioIC_modeNorm);
            this.grpbInputConfigMode.Location = new System.Drawing.Point(6, 91);
            this.grpbInputConfigMode.Name = "grpbInputConfigMode";
            this.grpbInputConfigMode.Size = new System.Drawing.Size(139, 56);
            this.grpbInputConfigMode.TabIndex = 3;
            this.grpbInputConfigMode.TabStop = false;
            this.grpbInputConfigMode.Text = "Mode";
            // 
            // radioIC_modeNoise
            // 
            this.radioIC_modeNoise.AutoSize = true;
            this.radioIC_modeNoise.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_modeNoise.Location = new System.Drawing.Point(73, 33);
            this.radioIC_modeNoise.Name = "radioIC_modeNoise";
            this.radioIC_modeNoise.Size = new System.Drawing.Size(47, 16);
            this.radioIC_modeNoise.TabIndex = 3;
            this.radioIC_modeNoise.Text = "Noise";
            this.radioIC_modeNoise.UseVisualStyleBackColor = true;
            // 
            // radioIC_modeGndRes
            // 
            this.radioIC_modeGndRes.AutoSize = true;
            this.radioIC_modeGndRes.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_modeGndRes.Location = new System.Drawing.Point(9, 33);
            this.radioIC_modeGndRes.Name = "radioIC_modeGndRes";
            this.radioIC_modeGndRes.Size = new System.Drawing.Size(65, 16);
            this.radioIC_modeGndRes.TabIndex = 2;
            this.radioIC_modeGndRes.Text = "Gnd. Res.";
            this.radioIC_modeGndRes.UseVisualStyleBackColor = true;
            // 
            // radioIC_modeComLeg
            // 
            this.radioIC_modeComLeg.AutoSize = true;
            this.radioIC_modeComLeg.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_modeComLeg.Location = new System.Drawing.Point(62, 13);
            this.radioIC_modeComLeg.Name = "radioIC_modeComLeg";
            this.radioIC_modeComLeg.Size = new System.Drawing.Size(71, 16);
            this.radioIC_modeComLeg.TabIndex = 1;
            this.radioIC_modeComLeg.Text = "Comm. Leg";
            this.radioIC_modeComLeg.UseVisualStyleBackColor = true;
            // 
            // radioIC_modeNorm
            // 
            this.radioIC_modeNorm.AutoSize = true;
            this.radioIC_modeNorm.Checked = true;
            this.radioIC_modeNorm.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_modeNorm.Location = new System.Drawing.Point(9, 13);
            this.radioIC_modeNorm.Name = "radioIC_modeNorm";
            this.radioIC_modeNorm.Size = new System.Drawing.Size(53, 16);
            this.radioIC_modeNorm.TabIndex = 0;
            this.radioIC_modeNorm.TabStop = true;
            this.radioIC_modeNorm.Text = "Normal";
            this.radioIC_modeNorm.UseVisualStyleBackColor = true;
            // 
            // grpbInputConfigFreq
            // 
            this.grpbInputConfigFreq.Controls.Add(this.radioIC_speed4);
            this.grpbInputConfigFreq.Controls.Add(this.radioIC_speed16);
            this.grpbInputConfigFreq.Controls.Add(this.radioIC_speed19);
            this.grpbInputConfigFreq.Controls.Add(this.radioIC_speed62);
            this.grpbInputConfigFreq.Location = new System.Drawing.Point(151, 91);
            this.grpbInputConfigFreq.Name = "grpbInputConfigFreq";
            this.grpbInputConfigFreq.Size = new System.Drawing.Size(120, 55);
            this.grpbInputConfigFreq.TabIndex = 4;
            this.grpbInputConfigFreq.TabStop = false;
            this.grpbInputConfigFreq.Text = "Speed";
            // 
            // radioIC_speed4
            // 
            this.radioIC_speed4.AutoSize = true;
            this.radioIC_speed4.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_speed4.Location = new System.Drawing.Point(62, 36);
            this.radioIC_speed4.Name = "radioIC_speed4";
            this.radioIC_speed4.Size = new System.Drawing.Size(55, 16);
            this.radioIC_speed4.TabIndex = 3;
            this.radioIC_speed4.Text = "4.17 Hz";
            this.radioIC_speed4.UseVisualStyleBackColor = true;
            // 
            // radioIC_speed16
            // 
            this.radioIC_speed16.AutoSize = true;
            this.radioIC_speed16.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_speed16.Location = new System.Drawing.Point(9, 36);
            this.radioIC_speed16.Name = "radioIC_speed16";
            this.radioIC_speed16.Size = new System.Drawing.Size(55, 16);
            this.radioIC_speed16.TabIndex = 2;
            this.radioIC_speed16.Text = "16.7 Hz";
            this.radioIC_speed16.UseVisualStyleBackColor = true;
            // 
            // radioIC_speed19
            // 
            this.radioIC_speed19.AutoSize = true;
            this.radioIC_speed19.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_speed19.Location = new System.Drawing.Point(62, 14);
            this.radioIC_speed19.Name = "radioIC_speed19";
            this.radioIC_speed19.Size = new System.Drawing.Size(55, 16);
            this.radioIC_speed19.TabIndex = 1;
            this.radioIC_speed19.Text = "19.6 Hz";
            this.radioIC_speed19.UseVisualStyleBackColor = true;
            // 
            // radioIC_speed62
            // 
            this.radioIC_speed62.AutoSize = true;
            this.radioIC_speed62.Checked = true;
            this.radioIC_speed62.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_speed62.Location = new System.Drawing.Point(10, 14);
            this.radioIC_speed62.Name = "radioIC_speed62";
            this.radioIC_speed62.Size = new System.Drawing.Size(47, 16);
            this.radioIC_speed62.TabIndex = 0;
            this.radioIC_speed62.TabStop = true;
            this.radioIC_speed62.Text = "62 Hz";
            this.radioIC_speed62.UseVisualStyleBackColor = true;
            // 
            // grpbInputConfigPolarity
            // 
            this.grpbInputConfigPolarity.Controls.Add(this.radioIC_polRev);
            this.grpbInputConfigPolarity.Controls.Add(this.radioIC_polTerm);
            this.grpbInputConfigPolarity.Controls.Add(this.radioIC_polForward);
            this.grpbInputConfigPolarity.Controls.Add(this.radioIC_polAvg);
            this.grpbInputConfigPolarity.Location = new System.Drawing.Point(6, 50);
            this.grpbInputConfigPolarity.Name = "grpbInputConfigPolarity";
            this.grpbInputConfigPolarity.Size = new System.Drawing.Size(273, 39);
            this.grpbInputConfigPolarity.TabIndex = 2;
            this.grpbInputConfigPolarity.TabStop = false;
            this.grpbInputConfigPolarity.Text = "Polairty";
            // 
            // radioIC_polRev
            // 
            this.radioIC_polRev.AutoSize = true;
            this.radioIC_polRev.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_polRev.Location = new System.Drawing.Point(137, 14);
            this.radioIC_polRev.Name = "radioIC_polRev";
            this.radioIC_polRev.Size = new System.Drawing.Size(59, 16);
            this.radioIC_polRev.TabIndex = 2;
            this.radioIC_polRev.Text = "Reverse";
            this.radioIC_polRev.UseVisualStyleBackColor = true;
            // 
            // radioIC_polTerm
            // 
            this.radioIC_polTerm.AutoSize = true;
            this.radioIC_polTerm.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_polTerm.Location = new System.Drawing.Point(199, 14);
            this.radioIC_polTerm.Name = "radioIC_polTerm";
            this.radioIC_polTerm.Size = new System.Drawing.Size(71, 16);
            this.radioIC_polTerm.TabIndex = 3;
            this.radioIC_polTerm.Text = "Termination";
            this.radioIC_polTerm.UseVisualStyleBackColor = true;
            // 
            // radioIC_polForward
            // 
            this.radioIC_polForward.AutoSize = true;
            this.radioIC_polForward.Checked = true;
            this.radioIC_polForward.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_polForward.Location = new System.Drawing.Point(73, 14);
            this.radioIC_polForward.Name = "radioIC_polForward";
            this.radioIC_polForward.Size = new System.Drawing.Size(58, 16);
            this.radioIC_polForward.TabIndex = 1;
            this.radioIC_polForward.TabStop = true;
            this.radioIC_polForward.Text = "Forward";
            this.radioIC_polForward.UseVisualStyleBackColor = true;
            // 
            // radioIC_polAvg
            // 
            this.radioIC_polAvg.AutoSize = true;
            this.radioIC_polAvg.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_polAvg.Location = new System.Drawing.Point(15, 14);
            this.radioIC_polAvg.Name = "radioIC_polAvg";
            this.radioIC_polAvg.Size = new System.Drawing.Size(59, 16);
            this.radioIC_polAvg.TabIndex = 0;
            this.radioIC_polAvg.Text = "Average";
            this.radioIC_polAvg.UseVisualStyleBackColor = true;
            // 
            // grpbInputConfigSamples
            // 
            this.grpbInputConfigSamples.Controls.Add(this.radioIC_samples16);
            this.grpbInputConfigSamples.Controls.Add(this.radioIC_samples1);
            this.grpbInputConfigSamples.Controls.Add(this.radioIC_samples64);
            this.grpbInputConfigSamples.Controls.Add(this.radioIC_samples32);
            this.grpbInputConfigSamples.Location = new System.Drawing.Point(61, 12);
            this.grpbInputConfigSamples.Name = "grpbInputConfigSamples";
            this.grpbInputConfigSamples.Size = new System.Drawing.Size(218, 36);
            this.grpbInputConfigSamples.TabIndex = 1;
            this.grpbInputConfigSamples.TabStop = false;
            this.grpbInputConfigSamples.Text = "Sampling";
            // 
            // radioIC_samples16
            // 
            this.radioIC_samples16.AutoSize = true;
            this.radioIC_samples16.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_samples16.Location = new System.Drawing.Point(39, 15);
            this.radioIC_samples16.Name = "radioIC_samples16";
            this.radioIC_samples16.Size = new System.Drawing.Size(54, 16);
            this.radioIC_samples16.TabIndex = 1;
            this.radioIC_samples16.Text = "16 avg.";
            this.radioIC_samples16.UseVisualStyleBackColor = true;
            // 
            // radioIC_samples1
            // 
            this.radioIC_samples1.AutoSize = true;
            this.radioIC_samples1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_samples1.Location = new System.Drawing.Point(6, 15);
            this.radioIC_samples1.Name = "radioIC_samples1";
            this.radioIC_samples1.Size = new System.Drawing.Size(28, 16);
            this.radioIC_samples1.TabIndex = 0;
            this.radioIC_samples1.Text = "1";
            this.radioIC_samples1.UseVisualStyleBackColor = true;
            // 
            // radioIC_samples64
            // 
            this.radioIC_samples64.AutoSize = true;
            this.radioIC_samples64.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_samples64.Location = new System.Drawing.Point(158, 15);
            this.radioIC_samples64.Name = "radioIC_samples64";
            this.radioIC_samples64.Size = new System.Drawing.Size(54, 16);
            this.radioIC_samples64.TabIndex = 3;
            this.radioIC_samples64.Text = "64 avg.";
            this.radioIC_samples64.UseVisualStyleBackColor = true;
            // 
            // radioIC_samples32
            // 
            this.radioIC_samples32.AutoSize = true;
            this.radioIC_samples32.Checked = true;
            this.radioIC_samples32.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioIC_samples32.Location = new System.Drawing.Point(99, 15);
            this.radioIC_samples32.Name = "radioIC_samples32";
            this.radioIC_samples32.Size = new System.Drawing.Size(54, 16);
            this.radioIC_samples32.TabIndex = 2;
            this.radioIC_samples32.TabStop = true;
            this.radioIC_samples32.Text = "32 avg.";
            this.radioIC_samples32.UseVisualStyleBackColor = true;
            // 
            // grpChannelSel
            // 
            this.grpChannelSel.BackColor = System.Drawing.SystemColors.Info;
            this.grpChannelSel.Controls.Add(this.checkInput29_32);
            this.grpChannelSel.Controls.Add(this.checkInput25_28);
            this.grpChannelSel.Controls.Add(this.checkInput21_24);
            this.grpChannelSel.Controls.Add(this.checkInput17_20);
            this.grpChannelSel.Controls.Add(this.checkInput16);
            this.grpChannelSel.Controls.Add(this.checkInput15);
            this.grpChannelSel.Controls.Add(this.checkInput14);
            this.grpChannelSel.Controls.Add(this.checkInput13);
            this.grpChannelSel.Controls.Add(this.checkInput12);
            this.grpChannelSel.Controls.Add(this.checkInput11);
            this.grpChannelSel.Controls.Add(this.checkInput10);
            this.grpChannelSel.Controls.Add(this.checkInput9);
            this.grpChannelSel.Controls.Add(this.checkInput8);
            this.grpChannelSel.Controls.Add(this.checkInput7);
            this.grpChannelSel.Controls.Add(this.checkInput6);
            this.grpChannelSel.Controls.Add(this.checkInput5);
            this.grpChannelSel.Controls.Add(this.checkInput4);
            this.grpChannelSel.Controls.Add(this.checkInput3);
            this.grpChannelSel.Controls.Add(this.checkInput2);
            this.grpChannelSel.Controls.Add(this.checkInput1);
            this.grpChannelSel.Controls.Add(this.bChannelSelSet);
            this.grpChannelSel.Controls.Add(this.bChannelSelGet);
            this.grpChannelSel.Location = new System.Drawing.Point(8, 184);
            this.grpChannelSel.Name = "grpChannelSel";
            this.grpChannelSel.Size = new System.Drawing.Size(404, 83);
            this.grpChannelSel.TabIndex = 14;
            this.grpChannelSel.TabStop = false;
            this.grpChannelSel.Text = "Input Selection";
            // 
            // checkInput29_32
            // 
            this.checkInput29_32.AutoSize = true;
            this.checkInput29_32.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput29_32.Location = new System.Drawing.Point(267, 61);
            this.checkInput29_32.Name = "checkInput29_32";
            this.checkInput29_32.Size = new System.Drawing.Size(100, 16);
            this.checkInput29_32.TabIndex = 20;
            this.checkInput29_32.Text = "Exp. Board (29-32)";
            this.checkInput29_32.UseVisualStyleBackColor = true;
            // 
            // checkInput25_28
            // 
            this.checkInput25_28.AutoSize = true;
            this.checkInput25_28.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput25_28.Location = new System.Drawing.Point(267, 46);
            this.checkInput25_28.Name = "checkInput25_28";
            this.checkInput25_28.Size = new System.Drawing.Size(95, 16);
            this.checkInput25_28.TabIndex = 19;
            this.checkInput25_28.Text = "Exp. Board (9-12)";
            this.checkInput25_28.UseVisualStyleBackColor = true;
            // 
            // checkInput21_24
            // 
            this.checkInput21_24.AutoSize = true;
            this.checkInput21_24.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput21_24.Location = new System.Drawing.Point(267, 31);
            this.checkInput21_24.Name = "checkInput21_24";
            this.checkInput21_24.Size = new System.Drawing.Size(90, 16);
            this.checkInput21_24.TabIndex = 18;
            this.checkInput21_24.Text = "Exp. Board (5-8)";
            this.checkInput21_24.UseVisualStyleBackColor = true;
            // 
            // checkInput17_20
            // 
            this.checkInput17_20.AutoSize = true;
            this.checkInput17_20.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput17_20.Location = new System.Drawing.Point(267, 16);
            this.checkInput17_20.Name = "checkInput17_20";
            this.checkInput17_20.Size = new System.Drawing.Size(90, 16);
            this.checkInput17_20.TabIndex = 17;
            this.checkInput17_20.Text = "Exp. Board (1-4)";
            this.checkInput17_20.UseVisualStyleBackColor = true;
            // 
            // checkInput16
            // 
            this.checkInput16.AutoSize = true;
            this.checkInput16.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput16.Location = new System.Drawing.Point(210, 61);
            this.checkInput16.Name = "checkInput16";
            this.checkInput16.Size = new System.Drawing.Size(54, 16);
            this.checkInput16.TabIndex = 16;
            this.checkInput16.Text = "Battery";
            this.checkInput16.UseVisualStyleBackColor = true;
            // 
            // checkInput15
            // 
            this.checkInput15.AutoSize = true;
            this.checkInput15.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput15.Location = new System.Drawing.Point(210, 46);
            this.checkInput15.Name = "checkInput15";
            this.checkInput15.Size = new System.Drawing.Size(46, 16);
            this.checkInput15.TabIndex = 15;
            this.checkInput15.Text = "RSSI";
            this.checkInput15.UseVisualStyleBackColor = true;
            // 
            // checkInput14
            // 
            this.checkInput14.AutoSize = true;
            this.checkInput14.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput14.Location = new System.Drawing.Point(210, 31);
            this.checkInput14.Name = "checkInput14";
            this.checkInput14.Size = new System.Drawing.Size(56, 16);
            this.checkInput14.TabIndex = 14;
            this.checkInput14.Text = "input 14";
            this.checkInput14.UseVisualStyleBackColor = true;
            // 
            // checkInput13
            // 
            this.checkInput13.AutoSize = true;
            this.checkInput13.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput13.Location = new System.Drawing.Point(210, 16);
            this.checkInput13.Name = "checkInput13";
            this.checkInput13.Size = new System.Drawing.Size(56, 16);
            this.checkInput13.TabIndex = 13;
            this.checkInput13.Text = "input 13";
            this.checkInput13.UseVisualStyleBackColor = true;
            // 
            // checkInput12
            // 
            this.checkInput12.AutoSize = true;
            this.checkInput12.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput12.Location = new System.Drawing.Point(130, 61);
            this.checkInput12.Name = "checkInput12";
            this.checkInput12.Size = new System.Drawing.Size(56, 16);
            this.checkInput12.TabIndex = 12;
            this.checkInput12.Text = "input 12";
            this.checkInput12.UseVisualStyleBackColor = true;
            // 
            // checkInput11
            // 
            this.checkInput11.AutoSize = true;
            this.checkInput11.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput11.Location = new System.Drawing.Point(130, 46);
            this.checkInput11.Name = "checkInput11";
            this.checkInput11.Size = new System.Drawing.Size(80, 16);
            this.checkInput11.TabIndex = 11;
            this.checkInput11.Text = "OW Wind Dir.";
            this.checkInput11.UseVisualStyleBackColor = true;
            // 
            // checkInput10
            // 
            this.checkInput10.AutoSize = true;
            this.checkInput10.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput10.Location = new System.Drawing.Point(130, 31);
            this.checkInput10.Name = "checkInput10";
            this.checkInput10.Size = new System.Drawing.Size(79, 16);
            this.checkInput10.TabIndex = 10;
            this.checkInput10.Text = "OW Wind Sp.";
            this.checkInput10.UseVisualStyleBackColor = true;
            // 
            // checkInput9
            // 
            this.checkInput9.AutoSize = true;
            this.checkInput9.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput9.Location = new System.Drawing.Point(130, 16);
            this.checkInput9.Name = "checkInput9";
            this.checkInput9.Size = new System.Drawing.Size(65, 16);
            this.checkInput9.TabIndex = 9;
            this.checkInput9.Text = "OW Temp";
            this.checkInput9.UseVisualStyleBackColor = true;
            // 
            // checkInput8
            // 
            this.checkInput8.AutoSize = true;
            this.checkInput8.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput8.Location = new System.Drawing.Point(66, 61);
            this.checkInput8.Name = "checkInput8";
            this.checkInput8.Size = new System.Drawing.Size(66, 16);
            this.checkInput8.TabIndex = 8;
            this.checkInput8.Text = "Int. Temp.";
            this.checkInput8.UseVisualStyleBackColor = true;
            // 
            // checkInput7
            // 
            this.checkInput7.AutoSize = true;
            this.checkInput7.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput7.Location = new System.Drawing.Point(66, 46);
            this.checkInput7.Name = "checkInput7";
            this.checkInput7.Size = new System.Drawing.Size(61, 16);
            this.checkInput7.TabIndex = 7;
            this.checkInput7.Text = "Pressure";
            this.checkInput7.UseVisualStyleBackColor = true;
            // 
            // checkInput6
            // 
            this.checkInput6.AutoSize = true;
            this.checkInput6.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput6.Location = new System.Drawing.Point(66, 31);
            this.checkInput6.Name = "checkInput6";
            this.checkInput6.Size = new System.Drawing.Size(46, 16);
            this.checkInput6.TabIndex = 6;
            this.checkInput6.Text = "mV 2";
            this.checkInput6.UseVisualStyleBackColor = true;
            // 
            // checkInput5
            // 
            this.checkInput5.AutoSize = true;
            this.checkInput5.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput5.Location = new System.Drawing.Point(66, 16);
            this.checkInput5.Name = "checkInput5";
            this.checkInput5.Size = new System.Drawing.Size(46, 16);
            this.checkInput5.TabIndex = 5;
            this.checkInput5.Text = "mV 1";
            this.checkInput5.UseVisualStyleBackColor = true;
            // 
            // checkInput4
            // 
            this.checkInput4.AutoSize = true;
            this.checkInput4.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput4.Location = new System.Drawing.Point(10, 61);
            this.checkInput4.Name = "checkInput4";
            this.checkInput4.Size = new System.Drawing.Size(56, 16);
            this.checkInput4.TabIndex = 4;
            this.checkInput4.Text = "Ohms 4";
            this.checkInput4.UseVisualStyleBackColor = true;
            // 
            // checkInput3
            // 
            this.checkInput3.AutoSize = true;
            this.checkInput3.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput3.Location = new System.Drawing.Point(10, 46);
            this.checkInput3.Name = "checkInput3";
            this.checkInput3.Size = new System.Drawing.Size(56, 16);
            this.checkInput3.TabIndex = 3;
            this.checkInput3.Text = "Ohms 3";
            this.checkInput3.UseVisualStyleBackColor = true;
            // 
            // checkInput2
            // 
            this.checkInput2.AutoSize = true;
            this.checkInput2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput2.Location = new System.Drawing.Point(10, 31);
            this.checkInput2.Name = "checkInput2";
            this.checkInput2.Size = new System.Drawing.Size(56, 16);
            this.checkInput2.TabIndex = 2;
            this.checkInput2.Text = "Ohms 2";
            this.checkInput2.UseVisualStyleBackColor = true;
            // 
            // checkInput1
            // 
            this.checkInput1.AutoSize = true;
            this.checkInput1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkInput1.Location = new System.Drawing.Point(10, 16);
            this.checkInput1.Name = "checkInput1";
            this.checkInput1.Size = new System.Drawing.Size(56, 16);
            this.checkInput1.TabIndex = 1;
            this.checkInput1.Text = "Ohms 1";
            this.checkInput1.UseVisualStyleBackColor = true;
            // 
            // bChannelSelSet
            // 
            this.bChannelSelSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bChannelSelSet.Location = new System.Drawing.Point(363, 31);
            this.bChannelSelSet.Name = "bChannelSelSet";
            this.bChannelSelSet.Size = new System.Drawing.Size(33, 19);
            this.bChannelSelSet.TabIndex = 21;
            this.bChannelSelSet.Text = "Set";
            this.bChannelSelSet.UseVisualStyleBackColor = true;
            this.bChannelSelSet.Click += new System.EventHandler(this.bChannelSelSet_Click);
            // 
            // bChannelSelGet
            // 
            this.bChannelSelGet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bChannelSelGet.Location = new System.Drawing.Point(363, 11);
            this.bChannelSelGet.Name = "bChannelSelGet";
            this.bChannelSelGet.Size = new System.Drawing.Size(33, 20);
            this.bChannelSelGet.TabIndex = 0;
            this.bChannelSelGet.Text = "Get";
            this.bChannelSelGet.UseVisualStyleBackColor = true;
            this.bChannelSelGet.Click += new System.EventHandler(this.bChannelSelGet_Click);
            // 
            // grpHex
            // 
            this.grpHex.Controls.Add(this.radioDec);
            this.grpHex.Controls.Add(this.radioHex);
            this.grpHex.Location = new System.Drawing.Point(322, 5);
            this.grpHex.Name = "grpHex";
            this.grpHex.Size = new System.Drawing.Size(112, 39);
            this.grpHex.TabIndex = 4;
            this.grpHex.TabStop = false;
            this.grpHex.Text = "Hex/Dec";
            // 
            // grpViewType
            // 
            this.grpViewType.Controls.Add(this.rTypeUSBMote);
            this.grpViewType.Controls.Add(this.rTypeWiDAQ);
            this.grpViewType.Location = new System.Drawing.Point(441, 5);
            this.grpViewType.Name = "grpViewType";
            this.grpViewType.Size = new System.Drawing.Size(146, 39);
            this.grpViewType.TabIndex = 5;
            this.grpViewType.TabStop = false;
            this.grpViewType.Text = "Device Type";
            // 
            // rTypeUSBMote
            // 
            this.rTypeUSBMote.AutoSize = true;
            this.rTypeUSBMote.Checked = true;
            this.rTypeUSBMote.Location = new System.Drawing.Point(6, 16);
            this.rTypeUSBMote.Name = "rTypeUSBMote";
            this.rTypeUSBMote.Size = new System.Drawing.Size(62, 17);
            this.rTypeUSBMote.TabIndex = 28;
            this.rTypeUSBMote.TabStop = true;
            this.rTypeUSBMote.Text = "WiMote";
            this.rTypeUSBMote.UseVisualStyleBackColor = true;
            this.rTypeUSBMote.CheckedChanged += new System.EventHandler(this.rTypeUSBMote_CheckedChanged);
            // 
            // rTypeWiDAQ
            // 
            this.rTypeWiDAQ.AutoSize = true;
            this.rTypeWiDAQ.Location = new System.Drawing.Point(79, 16);
            this.rTypeWiDAQ.Name = "rTypeWiDAQ";
            this.rTypeWiDAQ.Size = new System.Drawing.Size(61, 17);
            this.rTypeWiDAQ.TabIndex = 29;
            this.rTypeWiDAQ.Text = "WiDAQ";
            this.rTypeWiDAQ.UseVisualStyleBackColor = true;
            // 
            // grpAllSettings
            // 
            this.grpAllSettings.Controls.Add(this.bAllSettingsClear);
            this.grpAllSettings.Controls.Add(this.bAllSettingsSet);
            this.grpAllSettings.Controls.Add(this.bAllSettingsGet);
            this.grpAllSettings.Location = new System.Drawing.Point(592, 5);
            this.grpAllSettings.Name = "grpAllSettings";
            this.grpAllSettings.Size = new System.Drawing.Size(112, 39);
            this.grpAllSettings.TabIndex = 6;
            this.grpAllSettings.TabStop = false;
            this.grpAllSettings.Text = "All Settings";
            // 
            // bAllSettingsClear
            // 
            this.bAllSettingsClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAllSettingsClear.Location = new System.Drawing.Point(68, 15);
            this.bAllSettingsClear.Name = "bAllSettingsClear";
            this.bAllSettingsClear.Size = new System.Drawing.Size(41, 20);
            this.bAllSettingsClear.TabIndex = 8;
            this.bAllSettingsClear.Text = "Clear";
            this.bAllSettingsClear.UseVisualStyleBackColor = true;
            this.bAllSettingsClear.Click += new System.EventHandler(this.bAllSettingsClear_Click);
            // 
            // bAllSettingsSet
            // 
            this.bAllSettingsSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAllSettingsSet.Location = new System.Drawing.Point(35, 15);
            this.bAllSettingsSet.Name = "bAllSettingsSet";
            this.bAllSettingsSet.Size = new System.Drawing.Size(32, 20);
            this.bAllSettingsSet.TabIndex = 7;
            this.bAllSettingsSet.Text = "Set";
            this.bAllSettingsSet.UseVisualStyleBackColor = true;
            this.bAllSettingsSet.Click += new System.EventHandler(this.bAllSettingsSet_Click);
            // 
            // bAllSettingsGet
            // 
            this.bAllSettingsGet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAllSettingsGet.Location = new System.Drawing.Point(3, 15);
            this.bAllSettingsGet.Name = "bAllSettingsGet";
            this.bAllSettingsGet.Size = new System.Drawing.Size(32, 20);
            this.bAllSettingsGet.TabIndex = 6;
            this.bAllSettingsGet.Text = "Get";
            this.bAllSettingsGet.UseVisualStyleBackColor = true;
            this.bAllSettingsGet.Click += new System.EventHandler(this.bAllSettingsGet_Click);
            // 
            // grpReadFullMemory
            // 
            this.grpReadFullMemory.BackColor = System.Drawing.SystemColors.Info;
            this.grpReadFullMemory.Controls.Add(this.bReadFullMemory);
            this.grpReadFullMemory.Controls.Add(this.progressReadFullMemory);
            this.grpReadFullMemory.Enabled = false;
            this.grpReadFullMemory.Location = new System.Drawing.Point(8, 454);
            this.grpReadFullMemory.Name = "grpReadFullMemory";
            this.grpReadFullMemory.Size = new System.Drawing.Size(404, 47);
            this.grpReadFullMemory.TabIndex = 19;
            this.grpReadFullMemory.TabStop = false;
            this.grpReadFullMemory.Text = "Full Memory Read";
            // 
            // bReadFullMemory
            // 
            this.bReadFullMemory.Location = new System.Drawing.Point(337, 16);
            this.bReadFullMemory.Name = "bReadFullMemory";
            this.bReadFullMemory.Size = new System.Drawing.Size(63, 23);
            this.bReadFullMemory.TabIndex = 1;
            this.bReadFullMemory.Text = "Read";
            this.bReadFullMemory.UseVisualStyleBackColor = true;
            this.bReadFullMemory.Click += new System.EventHandler(this.bReadFullMemory_Click);
            // 
            // progressReadFullMemory
            // 
            this.progressReadFullMemory.Location = new System.Drawing.Point(8, 16);
            this.progressReadFullMemory.Name = "progressReadFullMemory";
            this.progressReadFullMemory.Size = new System.Drawing.Size(323, 23);
            this.progressReadFullMemory.TabIndex = 0;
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
            // grpTime
            // 
            this.grpTime.BackColor = System.Drawing.SystemColors.Info;
            this.grpTime.Controls.Add(this.bTimeSet);
            this.grpTime.Controls.Add(this.bTimeGet);
            this.grpTime.Controls.Add(this.dtpTime);
            this.grpTime.Controls.Add(this.dtpDate);
            this.grpTime.Enabled = false;
            this.grpTime.Location = new System.Drawing.Point(8, 507);
            this.grpTime.Name = "grpTime";
            this.grpTime.Size = new System.Drawing.Size(404, 46);
            this.grpTime.TabIndex = 21;
            this.grpTime.TabStop = false;
            this.grpTime.Text = "Time";
            // 
            // bTimeSet
            // 
            this.bTimeSet.Location = new System.Drawing.Point(235, 16);
            this.bTimeSet.Name = "bTimeSet";
            this.bTimeSet.Size = new System.Drawing.Size(36, 22);
            this.bTimeSet.TabIndex = 3;
            this.bTimeSet.Text = "Set";
            this.bTimeSet.UseVisualStyleBackColor = true;
            this.bTimeSet.Click += new System.EventHandler(this.bTimeSet_Click);
            // 
            // bTimeGet
            // 
            this.bTimeGet.Location = new System.Drawing.Point(193, 16);
            this.bTimeGet.Name = "bTimeGet";
            this.bTimeGet.Size = new System.Drawing.Size(36, 22);
            this.bTimeGet.TabIndex = 2;
            this.bTimeGet.Text = "Get";
            this.bTimeGet.UseVisualStyleBackColor = true;
            this.bTimeGet.Click += new System.EventHandler(this.bTimeGet_Click);
            // 
            // dtpTime
            // 
            this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpTime.Location = new System.Drawing.Point(97, 19);
            this.dtpTime.Name = "dtpTime";
            this.dtpTime.ShowUpDown = true;
            this.dtpTime.Size = new System.Drawing.Size(85, 20);
            this.dtpTime.TabIndex = 1;
            // 
            // dtpDate
            // 
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDate.Location = new System.Drawing.Point(11, 19);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(84, 20);
            this.dtpDate.TabIndex = 0;
            // 
            // grpRU
            // 
            this.grpRU.BackColor = System.Drawing.SystemColors.Info;
            this.grpRU.Controls.Add(this.bRUProgramImage);
            this.grpRU.Controls.Add(this.lRemoteCRC);
            this.grpRU.Controls.Add(this.tRemoteCRC);
            this.grpRU.Controls.Add(this.lRULocalCRC);
            this.grpRU.Controls.Add(this.tLocalCRC);
            this.grpRU.Controls.Add(this.bRUGetCRC);
            this.grpRU.Controls.Add(this.lFlash);
            this.grpRU.Controls.Add(this.tRUFlashEnd);
            this.grpRU.Controls.Add(this.tRUFlashStart);
            this.grpRU.Controls.Add(this.tRUFileSel);
            this.grpRU.Controls.Add(this.progressRU);
            this.grpRU.Controls.Add(this.bRUProgram);
            this.grpRU.Controls.Add(this.tRUFile);
            this.grpRU.Enabled = false;
            this.grpRU.Location = new System.Drawing.Point(422, 474);
            this.grpRU.Name = "grpRU";
            this.grpRU.Size = new System.Drawing.Size(281, 96);
            this.grpRU.TabIndex = 20;
            this.grpRU.TabStop = false;
            this.grpRU.Text = "Remote Upgrade";
            // 
            // bRUProgramImage
            // 
            this.bRUProgramImage.Location = new System.Drawing.Point(204, 67);
            this.bRUProgramImage.Name = "bRUProgramImage";
            this.bRUProgramImage.Size = new System.Drawing.Size(63, 23);
            this.bRUProgramImage.TabIndex = 9;
            this.bRUProgramImage.Text = "Program";
            this.bRUProgramImage.UseVisualStyleBackColor = true;
            this.bRUProgramImage.Click += new System.EventHandler(this.bRUProgramImage_Click);
            // 
            // lRemoteCRC
            // 
            this.lRemoteCRC.AutoSize = true;
            this.lRemoteCRC.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lRemoteCRC.Location = new System.Drawing.Point(67, 60);
            this.lRemoteCRC.Name = "lRemoteCRC";
            this.lRemoteCRC.Size = new System.Drawing.Size(61, 12);
            this.lRemoteCRC.TabIndex = 57;
            this.lRemoteCRC.Text = "Remote CRC";
            // 
            // tRemoteCRC
            // 
            this.tRemoteCRC.Location = new System.Drawing.Point(67, 72);
            this.tRemoteCRC.Name = "tRemoteCRC";
            this.tRemoteCRC.Size = new System.Drawing.Size(49, 20);
            this.tRemoteCRC.TabIndex = 7;
            // 
            // lRULocalCRC
            // 
            this.lRULocalCRC.AutoSize = true;
            this.lRULocalCRC.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lRULocalCRC.Location = new System.Drawing.Point(11, 60);
            this.lRULocalCRC.Name = "lRULocalCRC";
            this.lRULocalCRC.Size = new System.Drawing.Size(50, 12);
            this.lRULocalCRC.TabIndex = 4;
            this.lRULocalCRC.Text = "Local CRC";
            // 
            // tLocalCRC
            // 
            this.tLocalCRC.Location = new System.Drawing.Point(11, 72);
            this.tLocalCRC.Name = "tLocalCRC";
            this.tLocalCRC.Size = new System.Drawing.Size(49, 20);
            this.tLocalCRC.TabIndex = 6;
            // 
            // bRUGetCRC
            // 
            this.bRUGetCRC.Location = new System.Drawing.Point(130, 67);
            this.bRUGetCRC.Name = "bRUGetCRC";
            this.bRUGetCRC.Size = new System.Drawing.Size(63, 23);
            this.bRUGetCRC.TabIndex = 8;
            this.bRUGetCRC.Text = "Get CRC";
            this.bRUGetCRC.UseVisualStyleBackColor = true;
            this.bRUGetCRC.Click += new System.EventHandler(this.bRUGetCRC_Click);
            // 
            // lFlash
            // 
            this.lFlash.AutoSize = true;
            this.lFlash.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lFlash.Location = new System.Drawing.Point(134, 9);
            this.lFlash.Name = "lFlash";
            this.lFlash.Size = new System.Drawing.Size(69, 12);
            this.lFlash.TabIndex = 1;
            this.lFlash.Text = "Flash Start/End";
            // 
            // tRUFlashEnd
            // 
            this.tRUFlashEnd.Location = new System.Drawing.Point(170, 23);
            this.tRUFlashEnd.Name = "tRUFlashEnd";
            this.tRUFlashEnd.Size = new System.Drawing.Size(43, 20);
            this.tRUFlashEnd.TabIndex = 3;
            this.tRUFlashEnd.Text = "49152";
            // 
            // tRUFlashStart
            // 
            this.tRUFlashStart.Location = new System.Drawing.Point(132, 23);
            this.tRUFlashStart.Name = "tRUFlashStart";
            this.tRUFlashStart.Size = new System.Drawing.Size(35, 20);
            this.tRUFlashStart.TabIndex = 2;
            this.tRUFlashStart.Text = "4160";
            // 
            // tRUFileSel
            // 
            this.tRUFileSel.Location = new System.Drawing.Point(102, 21);
            this.tRUFileSel.Name = "tRUFileSel";
            this.tRUFileSel.Size = new System.Drawing.Size(26, 23);
            this.tRUFileSel.TabIndex = 1;
            this.tRUFileSel.Text = "...";
            this.tRUFileSel.UseVisualStyleBackColor = true;
            this.tRUFileSel.Click += new System.EventHandler(this.bRUFileSel_Click);
            // 
            // progressRU
            // 
            this.progressRU.Location = new System.Drawing.Point(7, 49);
            this.progressRU.Name = "progressRU";
            this.progressRU.Size = new System.Drawing.Size(268, 10);
            this.progressRU.TabIndex = 5;
            // 
            // bRUProgram
            // 
            this.bRUProgram.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRUProgram.Location = new System.Drawing.Point(216, 9);
            this.bRUProgram.Name = "bRUProgram";
            this.bRUProgram.Size = new System.Drawing.Size(60, 35);
            this.bRUProgram.TabIndex = 4;
            this.bRUProgram.Text = "Write Image";
            this.bRUProgram.UseVisualStyleBackColor = true;
            this.bRUProgram.Click += new System.EventHandler(this.bRUProgram_Click);
            // 
            // tRUFile
            // 
            this.tRUFile.Location = new System.Drawing.Point(7, 23);
            this.tRUFile.Name = "tRUFile";
            this.tRUFile.Size = new System.Drawing.Size(92, 20);
            this.tRUFile.TabIndex = 0;
            // 
            // openFileDialogRU
            // 
            this.openFileDialogRU.DefaultExt = "hex";
            this.openFileDialogRU.FileName = "WiDAQ";
            this.openFileDialogRU.Filter = "Hex file |*hex";
            // 
            // DiagnosticsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.grpRU);
            this.Controls.Add(this.grpTime);
            this.Controls.Add(this.grpReadFullMemory);
            this.Controls.Add(this.grpAllSettings);
            this.Controls.Add(this.grpViewType);
            this.Controls.Add(this.grpHex);
            this.Controls.Add(this.grpChannelSel);
            this.Controls.Add(this.grpInputConfig);
            this.Controls.Add(this.grpChannelMask);
            this.Controls.Add(this.grpConfig);
            this.Controls.Add(this.grpTimer);
            this.Controls.Add(this.grpTesting);
            this.Controls.Add(this.grpReading);
            this.Controls.Add(this.grpConfigXML);
            this.Controls.Add(this.grpMemory);
            this.Controls.Add(this.bReset);
            this.Controls.Add(this.bGetWirelessID);
            this.Controls.Add(this.grpChangeID);
            this.Controls.Add(this.grpPAN);
            this.Controls.Add(this.grpChannel);
            this.Controls.Add(this.cboDeviceID);
            this.Controls.Add(this.bGetUsbID);
            this.Name = "DiagnosticsControl";
            this.Size = new System.Drawing.Size(708, 573);
            this.grpChannel.ResumeLayout(false);
            this.grpChannel.PerformLayout();
            this.grpPAN.ResumeLayout(false);
            this.grpPAN.PerformLayout();
            this.grpTimer.ResumeLayout(false);
            this.grpTimer.PerformLayout();
            this.grpChangeID.ResumeLayout(false);
            this.grpChangeID.PerformLayout();
            this.grpMemory.ResumeLayout(false);
            this.grpMemory.PerformLayout();
            this.grpConfigXML.ResumeLayout(false);
            this.grpConfigXML.PerformLayout();
            this.grpReading.ResumeLayout(false);
            this.grpReading.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nReadingChannel)).EndInit();
            this.grpTesting.ResumeLayout(false);
            this.grpTesting.PerformLayout();
            this.grpConfig.ResumeLayout(false);
            this.grpConfig.PerformLayout();
            this.grpChannelMask.ResumeLayout(false);
            this.grpChannelMask.PerformLayout();
            this.grpInputConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nInputConfigChannel)).EndInit();
            this.grpbInputConfigMode.ResumeLayout(false);
            this.grpbInputConfigMode.PerformLayout();
            this.grpbInputConfigFreq.ResumeLayout(false);
            this.grpbInputConfigFreq.PerformLayout();
            this.grpbInputConfigPolarity.ResumeLayout(false);
            this.grpbInputConfigPolarity.PerformLayout();
            this.grpbInputConfigSamples.ResumeLayout(false);
            this.grpbInputConfigSamples.PerformLayout();
            this.grpChannelSel.ResumeLayout(false);
            this.grpChannelSel.PerformLayout();
            this.grpHex.ResumeLayout(false);
            this.grpHex.PerformLayout();
            this.grpViewType.ResumeLayout(false);
            this.grpViewType.PerformLayout();
            this.grpAllSettings.ResumeLayout(false);
            this.grpReadFullMemory.ResumeLayout(false);
            this.grpTime.ResumeLayout(false);
            this.grpRU.ResumeLayout(false);
            this.grpRU.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
namespace CALLEMEX.IO.WiKey.UI.Controls
{
    partial class DiagnosticsControl
    {
        #region System TextBoxes

        private System.Windows.Forms.ComboBox cboDeviceID;
        private System.Windows.Forms.Button bGetUsbID;
        private System.Windows.Forms.TextBox tChannel;
        private System.Windows.Forms.GroupBox grpChannel;
        private System.Windows.Forms.GroupBox grpPAN;
        private System.Windows.Forms.TextBox tPAN;
        private System.Windows.Forms.GroupBox grpTimer;
        private System.Windows.Forms.Label lTimerS;
        private System.Windows.Forms.TextBox tTimer;
        private System.Windows.Forms.GroupBox grpChangeID;
        private System.Windows.Forms.TextBox tChangeID;
        private System.Windows.Forms.Button bGetWirelessID;
        private System.Windows.Forms.RadioButton radioHex;
        private System.Windows.Forms.RadioButton radioDec;
        private System.Windows.Forms.Button bChangeID;
        private System.Windows.Forms.Button bGetChannel;
        private System.Windows.Forms.Button bGetPAN;
        private System.Windows.Forms.Button bReset;
        private System.Windows.Forms.Button bSetChannel;
        private System.Windows.Forms.Button bSetPAN;
        private System.Windows.Forms.Button bSetTimer;
        private System.Windows.Forms.Button bGetTimer;

        #endregion
        #region Helper Panel
        private System.Windows.Forms.ToolTip toolUSBDiagnostics;
        #endregion
        #region Memory Panel

        private System.Windows.Forms.GroupBox grpMemory;
        private System.Windows.Forms.TextBox tMemoryValue;
        private System.Windows.Forms.TextBox tMemoryAddr;
        private System.Windows.Forms.ComboBox cboMemoryType;
        private System.Windows.Forms.Label lMemoryValue;
        private System.Windows.Forms.Label lMemoryAddress;
        private System.Windows.Forms.Button bSetMemory;
        private System.Windows.Forms.Button bGetMemory;
        private System.Windows.Forms.Label lMemoryBits;
        private System.Windows.Forms.RadioButton rMemoryBits32;
        private System.Windows.Forms.RadioButton rMemoryBits16;
        private System.Windows.Forms.RadioButton rMemoryBits8;

        #endregion
        #region Configuration XML Panel

        private System.Windows.Forms.GroupBox grpConfigXML;
        private System.Windows.Forms.TextBox tConfigXML;
        private System.Windows.Forms.Label lCfongXML;
        private System.Windows.Forms.Button bConfigXML;
        private System.Windows.Forms.OpenFileDialog openFileDialogXMLConfig;
        private System.Windows.Forms.Button bConfigXMLFile;
        private System.Windows.Forms.ProgressBar progressConfigXML;

        #endregion
        #region Reading Panel

        private System.Windows.Forms.GroupBox grpReading;
        private System.Windows.Forms.TextBox tNoise;
        private System.Windows.Forms.TextBox tReading;
        private System.Windows.Forms.NumericUpDown nReadingChannel;
        private System.Windows.Forms.Label lReadingChannelTxt;
        private System.Windows.Forms.Button bReading;
        #endregion
        #region Testing Panel

        private System.Windows.Forms.GroupBox grpTesting;
        private System.Windows.Forms.TextBox tTestingResult;
        private System.Windows.Forms.OpenFileDialog openFileDialogTesting;
        private System.Windows.Forms.Button bTestFile;
        private System.Windows.Forms.TextBox tTestingFile;
        private System.Windows.Forms.Button bTesting;
        private System.Windows.Forms.ProgressBar progressTesting;
        private System.Windows.Forms.Label lTestingFileTxt;

        #endregion
        #region Configuration Panel

        private System.Windows.Forms.GroupBox grpConfig;
        private System.Windows.Forms.Button bConfigSet;
        private System.Windows.Forms.Button bConfigGet;
        private System.Windows.Forms.CheckBox checkConfRoot;
        private System.Windows.Forms.CheckBox checkConfDisc;
        private System.Windows.Forms.CheckBox checkConfRadio;
        private System.Windows.Forms.CheckBox checkConfInstall;
        private System.Windows.Forms.CheckBox checkConfAutonomous;
        private System.Windows.Forms.CheckBox checkConfLogOverflow;
        private System.Windows.Forms.CheckBox checkConfReqAT;
        private System.Windows.Forms.CheckBox checkConf5V;
        private System.Windows.Forms.CheckBox checkConfSyncTime;
        private System.Windows.Forms.CheckBox checkConfStandAlone;
        private System.Windows.Forms.CheckBox checkConfDisableCH;
        private System.Windows.Forms.CheckBox checkConfClockPrescale;
        private System.Windows.Forms.CheckBox checkConfEnableTime;
        private System.Windows.Forms.CheckBox checkConfBlink;
        #endregion
        #region Channel Mask

        private System.Windows.Forms.GroupBox grpChannelMask;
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
        private System.Windows.Forms.CheckBox checkRF26;
        private System.Windows.Forms.CheckBox checkRF25;
        private System.Windows.Forms.CheckBox checkRF24;
        private System.Windows.Forms.CheckBox checkRF23;
        private System.Windows.Forms.CheckBox checkRF22;
        #endregion
        #region Input Configuration Panel

        private System.Windows.Forms.GroupBox grpInputConfig;
        private System.Windows.Forms.Button bInputConfigSet;
        private System.Windows.Forms.Button bInputConfigGet;
        private System.Windows.Forms.NumericUpDown nInputConfigChannel;
        private System.Windows.Forms.GroupBox grpbInputConfigMode;
        private System.Windows.Forms.RadioButton radioIC_modeNoise;
        private System.Windows.Forms.RadioButton radioIC_modeGndRes;
        private System.Windows.Forms.RadioButton radioIC_modeComLeg;
        private System.Windows.Forms.RadioButton radioIC_modeNorm;
        private System.Windows.Forms.GroupBox grpbInputConfigFreq;
        private System.Windows.Forms.RadioButton radioIC_speed4;
        private System.Windows.Forms.RadioButton radioIC_speed16;
        private System.Windows.Forms.RadioButton radioIC_speed19;
        private System.Windows.Forms.RadioButton radioIC_speed62;
        private System.Windows.Forms.GroupBox grpbInputConfigPolarity;
        private System.Windows.Forms.RadioButton radioIC_polRev;
        private System.Windows.Forms.RadioButton radioIC_polTerm;
        private System.Windows.Forms.RadioButton radioIC_polForward;
        private System.Windows.Forms.RadioButton radioIC_polAvg;
        private System.Windows.Forms.GroupBox grpbInputConfigSamples;
        private System.Windows.Forms.RadioButton radioIC_samples16;
        private System.Windows.Forms.RadioButton radioIC_samples1;
        private System.Windows.Forms.RadioButton radioIC_samples64;
        private System.Windows.Forms.RadioButton radioIC_samples32;
        #endregion
        #region Channel Selection Panel

        private System.Windows.Forms.GroupBox grpChannelSel;
        private System.Windows.Forms.CheckBox checkInput29_32;
        private System.Windows.Forms.CheckBox checkInput25_28;
        private System.Windows.Forms.CheckBox checkInput21_24;
        private System.Windows.Forms.CheckBox checkInput17_20;
        private System.Windows.Forms.CheckBox checkInput16;
        private System.Windows.Forms.CheckBox checkInput15;
        private System.Windows.Forms.CheckBox checkInput14;
        private System.Windows.Forms.CheckBox checkInput13;
        private System.Windows.Forms.CheckBox checkInput12;
        private System.Windows.Forms.CheckBox checkInput11;
        private System.Windows.Forms.CheckBox checkInput10;
        private System.Windows.Forms.CheckBox checkInput9;
        private System.Windows.Forms.CheckBox checkInput8;
        private System.Windows.Forms.CheckBox checkInput7;
        private System.Windows.Forms.CheckBox checkInput6;
        private System.Windows.Forms.CheckBox checkInput5;
        private System.Windows.Forms.CheckBox checkInput4;
        private System.Windows.Forms.CheckBox checkInput3;
        private System.Windows.Forms.CheckBox checkInput2;
        private System.Windows.Forms.CheckBox checkInput1;
        private System.Windows.Forms.Button bChannelSelSet;
        private System.Windows.Forms.Button bChannelSelGet;
        #endregion
        #region Options

        private System.Windows.Forms.GroupBox grpHex;
        private System.Windows.Forms.GroupBox grpViewType;
        private System.Windows.Forms.RadioButton rTypeUSBMote;
        private System.Windows.Forms.RadioButton rTypeWiDAQ;
        #endregion
        #region All Settings Part

        private System.Windows.Forms.GroupBox grpAllSettings;
        private System.Windows.Forms.Button bAllSettingsSet;
        private System.Windows.Forms.Button bAllSettingsGet;
        private System.Windows.Forms.Button bAllSettingsClear;
        #endregion
        #region Test Flash Memory Read - WiDAQ Only

        private System.Windows.Forms.GroupBox grpReadFullMemory;
        private System.Windows.Forms.Button bReadFullMemory;
        private System.Windows.Forms.ProgressBar progressReadFullMemory;
        private System.Windows.Forms.OpenFileDialog openFileDialogWriteFullMemory;
        private System.Windows.Forms.SaveFileDialog saveFileDialogReadFullMemory;
        #endregion

        #region Time Get/Set Commands
        private System.Windows.Forms.GroupBox grpTime;
        private System.Windows.Forms.Button bTimeSet;
        private System.Windows.Forms.Button bTimeGet;
        private System.Windows.Forms.DateTimePicker dtpTime;
        private System.Windows.Forms.DateTimePicker dtpDate;
        #endregion
        #region Remote Update - WiDAQ Only
        private System.Windows.Forms.GroupBox grpRU;
        private System.Windows.Forms.Button bRUProgramImage;
        private System.Windows.Forms.Label lRemoteCRC;
        private System.Windows.Forms.TextBox tRemoteCRC;
        private System.Windows.Forms.Label lRULocalCRC;
        private System.Windows.Forms.TextBox tLocalCRC;
        private System.Windows.Forms.Button bRUGetCRC;
        private System.Windows.Forms.Label lFlash;
        private System.Windows.Forms.TextBox tRUFlashEnd;
        private System.Windows.Forms.TextBox tRUFlashStart;
        private System.Windows.Forms.Button tRUFileSel;
        private System.Windows.Forms.ProgressBar progressRU;
        private System.Windows.Forms.Button bRUProgram;
        private System.Windows.Forms.TextBox tRUFile;
        private System.Windows.Forms.OpenFileDialog openFileDialogRU;

        #endregion
    }
}

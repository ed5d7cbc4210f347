#pragma warning disable 1591

namespace CALLEMEX.JalviRen.UI.Forms {
    public partial class MainForm {
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStripMenuItem tsmiAdvancedGraph;
            System.Windows.Forms.StatusStrip statusStrip;
            System.Windows.Forms.ToolStripStatusLabel tsslStatusSpacer;
            System.Windows.Forms.ToolStripMenuItem menuFile;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.toolStripStatusExport = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBarExport = new System.Windows.Forms.ToolStripProgressBar();
            this.tsslProject = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslGateway = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslActiveJob = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslErrors = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileNewNode = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileNewSensor = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileNewGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileImport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileSchemaImport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuViewAlarms = new System.Windows.Forms.ToolStripMenuItem();
            this.menuViewRelays = new System.Windows.Forms.ToolStripMenuItem();
            this.menuViewDebugLog = new System.Windows.Forms.ToolStripMenuItem();
            this.menuViewTouchscreen = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainerAlarmsPane = new System.Windows.Forms.SplitContainer();
            this.splitContainerTimeGraph = new System.Windows.Forms.SplitContainer();
            this.splitContainerNodeSelection = new System.Windows.Forms.SplitContainer();
            this.lvwGrouping = new System.Windows.Forms.ListView();
            this.colGroupingID = new System.Windows.Forms.ColumnHeader();
            this.colGroupingState = new System.Windows.Forms.ColumnHeader();
            this.colGroupingFirmware = new System.Windows.Forms.ColumnHeader();
            this.colGroupingHardware = new System.Windows.Forms.ColumnHeader();
            this.colGroupingBootloader = new System.Windows.Forms.ColumnHeader();
            this.ctxtGrouping = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiConfigureNode = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSepGrouping2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiNetworkMsg = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEnterDiagnostics = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTransmitLog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiResetNode = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiNetworkMsgClear = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSepGrouping3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiGroupingRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCopyNode = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPasteNode = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPasteAsNewNode = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteGrouping = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteGroupingData = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSepGrouping = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDefaultNode = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDefaultNodeSet = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDefaultNodeClear = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.slvSensors = new CALLEMEX.JalviRen.UI.Controls.SensorListView();
            this.ctxtSensor = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSensorConfigure = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSensorCalibrate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTimeGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCtxtNewGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCtxtGroupSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiSensorAlarms = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCtxtNewAlarm = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCtxtAlarmSep = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDeleteMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteSensor = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteSensorData = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteSensorEvents = new System.Windows.Forms.ToolStripMenuItem();
            this.dashboard = new CALLEMEX.JalviRen.UI.Controls.Dashboard();
            this.timeGraph = new CALLEMEX.Common.UI.Controls.TimeGraph();
            this.sensorAlarmBinder = new CALLEMEX.JalviRen.UI.Controls.SensorAlarmBinder();
            this.tsSensors = new System.Windows.Forms.ToolStrip();
            this.tsddbNew = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsSep3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbShowAlarmsPane = new System.Windows.Forms.ToolStripButton();
            this.tsddbViewingOptions = new System.Windows.Forms.ToolStripDropDownButton();
            this.browseByToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGroupByNode = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGroupByGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.sensorViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiListView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDashboardView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRawData = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbShowTimegraph = new System.Windows.Forms.ToolStripButton();
            this.lblGatewayTotalSensors = new System.Windows.Forms.Label();
            this.lblGatewayActiveAlarms = new System.Windows.Forms.Label();
            this.lblLastExported = new System.Windows.Forms.Label();
            this.lblExportQueue = new System.Windows.Forms.Label();
            this.menuAnalyticsSync = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAnalyticsImportJobs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAnalyticsCommission = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAnalyticsDecommission = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAnalyticsRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelpCheckForUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeviceSep = new System.Windows.Forms.ToolStripSeparator();
            this.lvwDevices = new System.Windows.Forms.ListView();
            this.colDeviceName = new System.Windows.Forms.ColumnHeader();
            this.colDeviceTimer = new System.Windows.Forms.ColumnHeader();
            this.ctxtDevice = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiDeviceConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeviceDiagnostics = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeviceRename = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeviceTimer = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDevicePollingSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.tabGateway = new System.Windows.Forms.TabPage();
            this.bShutdown = new System.Windows.Forms.Button();
            this.btnSync = new System.Windows.Forms.Button();
            this.jobControl1 = new CALLEMEX.JalviRen.UI.Controls.JobControl();
            this.colEventTimeCleared = new System.Windows.Forms.ColumnHeader();
            this.menu = new System.Windows.Forms.MenuStrip();
            this.menuMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.tabEvents = new System.Windows.Forms.TabPage();
            this.progressLoadEvents = new CALLEMEX.Common.UI.Controls.LabelProgressBar();
            this.lvwEvents = new System.Windows.Forms.ListView();
            this.MainTab = new System.Windows.Forms.TabControl();
            this.tabDevices = new System.Windows.Forms.TabPage();
            this.tsDevice = new System.Windows.Forms.ToolStrip();
            this.tsbDeviceConnect = new System.Windows.Forms.ToolStripButton();
            this.tsbDeviceDiagnostics = new System.Windows.Forms.ToolStripButton();
            this.tsbDeviceRename = new System.Windows.Forms.ToolStripButton();
            this.tsbDeviceTimer = new System.Windows.Forms.ToolStripButton();
            this.tsbDevicePollingSettings = new System.Windows.Forms.ToolStripButton();
            this.timerCountdownExport = new System.Windows.Forms.Timer(this.components);
            this.bgLoadEvents = new System.ComponentModel.BackgroundWorker();
            this.imageListTouch = new System.Windows.Forms.ImageList(this.components);
            this.trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            tsmiAdvancedGraph = new System.Windows.Forms.ToolStripMenuItem();
            statusStrip = new System.Windows.Forms.StatusStrip();
            tsslStatusSpacer = new System.Windows.Forms.ToolStripStatusLabel();
            menuFile = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator menuFileSep2 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem menuFileExport = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator menuFileSep1 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem menuFileSchemaExport = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator menuFileSep = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem menuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem menuEdit = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem menuViewSettings = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator menuViewSep1 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem menuViewTargets = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator menuViewSep2 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator menuViewSep3 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem menuViewFullScreen = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ColumnHeader columnHeader11 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader columnHeader12 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader columnHeader13 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader columnHeader14 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader columnHeader20 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.TabPage tabNodes = new System.Windows.Forms.TabPage();
            System.Windows.Forms.ColumnHeader colGroupingPath = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ToolStripMenuItem theseMessagesGetCheckedPeriodicallyByTheTargetNodeExpectDelaysToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator tsmiNetworkMsgSep = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator tsmiSensorSep = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem tsmiNewNode = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem tsmiNewSensor = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem tsmiNewGroup = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator tsSep1 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.TableLayoutPanel tableGateway = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label labelLastSynced = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblSyncQueueTxt = new System.Windows.Forms.Label();
            System.Windows.Forms.ColumnHeader columnHeader23 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ToolStripMenuItem menuAnalytics = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator menuAnalyticsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ColumnHeader columnHeader21 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ToolStripMenuItem menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem menuHelpManual = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator menuHelpSeparator = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem menuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator tssDeviceSeparator = new System.Windows.Forms.ToolStripSeparator();
            statusStrip.SuspendLayout();
            tabNodes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAlarmsPane)).BeginInit();
            this.splitContainerAlarmsPane.Panel1.SuspendLayout();
            this.splitContainerAlarmsPane.Panel2.SuspendLayout();
            this.splitContainerAlarmsPane.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTimeGraph)).BeginInit();
            this.splitContainerTimeGraph.Panel1.SuspendLayout();
            this.splitContainerTimeGraph.Panel2.SuspendLayout();
            this.splitContainerTimeGraph.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerNodeSelection)).BeginInit();
            this.splitContainerNodeSelection.Panel1.SuspendLayout();
            this.splitContainerNodeSelection.Panel2.SuspendLayout();
            this.splitContainerNodeSelection.SuspendLayout();
            this.ctxtGrouping.SuspendLayout();
            this.ctxtSensor.SuspendLayout();
            this.tsSensors.SuspendLayout();
            tableGateway.SuspendLayout();
            this.ctxtDevice.SuspendLayout();
            this.tabGateway.SuspendLayout();
            this.menu.SuspendLayout();
            this.tabEvents.SuspendLayout();
            this.MainTab.SuspendLayout();
            this.tabDevices.SuspendLayout();
            this.tsDevice.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsmiAdvancedGraph
            // 
            tsmiAdvancedGraph.Name = "tsmiAdvancedGraph";
            tsmiAdvancedGraph.Size = new System.Drawing.Size(179, 22);
            tsmiAdvancedGraph.Text = "Advanced Graphing";
            tsmiAdvancedGraph.Click += new System.EventHandler(this.tsmiAdvancedGraph_Click);
            // 
            // statusStrip
            // 
            statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusExport,
            this.toolStripProgressBarExport,
            tsslStatusSpacer,
            this.tsslProject,
            this.tsslGateway,
            this.tsslActiveJob,
            this.tsslErrors});
            statusStrip.Location = new System.Drawing.Point(0, 418);
            statusStrip.Name = "statusStrip";
            statusStrip.Size = new System.Drawing.Size(807, 24);
            statusStrip.TabIndex = 2;
            statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusExport
            // 
            this.toolStripStatusExport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripStatusExport.Name = "toolStripStatusExport";
            this.toolStripStatusExport.Size = new System.Drawing.Size(88, 19);
            this.toolStripStatusExport.Text = "Export Disabled";
            this.toolStripStatusExport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // toolStripProgressBarExport
            // 
            this.toolStripProgressBarExport.Name = "toolStripProgressBarExport";
            this.toolStripProgressBarExport.Size = new System.Drawing.Size(100, 19);
            this.toolStripProgressBarExport.Visible = false;
            // 
            // tsslStatusSpacer
            // 
            tsslStatusSpacer.Name = "tsslStatusSpacer";
            tsslStatusSpacer.Size = new System.Drawing.Size(562, 19);
            tsslStatusSpacer.Spring = true;
            // 
            // tsslProject
            // 
            this.tsslProject.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.tsslProject.Name = "tsslProject";
            this.tsslProject.Size = new System.Drawing.Size(51, 19);
            this.tsslProject.Text = "Project:";
            // 
            // tsslGateway
            // 
            this.tsslGateway.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.tsslGateway.Name = "tsslGateway";
            this.tsslGateway.Size = new System.Drawing.Size(59, 19);
            this.tsslGateway.Text = "Gateway:";
            this.tsslGateway.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tsslActiveJob
            // 
            this.tsslActiveJob.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.tsslActiveJob.Name = "tsslActiveJob";
            this.tsslActiveJob.Size = new System.Drawing.Size(32, 19);
            this.tsslActiveJob.Text = "Job:";
            // 
            // tsslErrors
            // 
            this.tsslErrors.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsslErrors.Image = global::CALLEMEX.JalviRen.Properties.Resources.Error;
            this.tsslErrors.IsLink = true;
            this.tsslErrors.Name = "tsslErrors";
            this.tsslErrors.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.tsslErrors.Size = new System.Drawing.Size(21, 19);
            this.tsslErrors.Text = "Debug Log";
            this.tsslErrors.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tsslErrors.Visible = false;
            this.tsslErrors.Click += new System.EventHandler(this.menuViewDebugLog_Click);
            // 
            // menuFile
            // 
            menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFileNew,
            menuFileSep2,
            this.menuFileImport,
            menuFileExport,
            menuFileSep1,
            this.menuFileSchemaImport,
            menuFileSchemaExport,
            menuFileSep,
            menuFileExit});
            menuFile.Name = "menuFile";
            menuFile.Size = new System.Drawing.Size(37, 20);
            menuFile.Text = "&File";
            // 
            // menuFileNew
            // 
            this.menuFileNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFileNewNode,
            this.menuFileNewSensor,
            this.menuFileNewGroup});
            this.menuFileNew.Image = global::CALLEMEX.JalviRen.Properties.Resources.New;
            this.menuFileNew.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.menuFileNew.Name = "menuFileNew";
            this.menuFileNew.Size = new System.Drawing.Size(164, 22);
            this.menuFileNew.Text = "New";
            // 
            // menuFileNewNode
            // 
            this.menuFileNewNode.Name = "menuFileNewNode";
            this.menuFileNewNode.Size = new System.Drawing.Size(118, 22);
            this.menuFileNewNode.Text = "Node...";
            this.menuFileNewNode.Click += new System.EventHandler(this.tsmiNewNode_Click);
            // 
            // menuFileNewSensor
            // 
            this.menuFileNewSensor.Image = ((System.Drawing.Image)(resources.GetObject("menuFileNewSensor.Image")));
            this.menuFileNewSensor.Name = "menuFileNewSensor";
            this.menuFileNewSensor.Size = new System.Drawing.Size(118, 22);
            this.menuFileNewSensor.Text = "Sensor...";
            this.menuFileNewSensor.Click += new System.EventHandler(this.tsmiNewSensor_Click);
            // 
            // menuFileNewGroup
            // 
            this.menuFileNewGroup.Name = "menuFileNewGroup";
            this.menuFileNewGroup.Size = new System.Drawing.Size(118, 22);
            this.menuFileNewGroup.Text = "Group...";
            this.menuFileNewGroup.Click += new System.EventHandler(this.tsmiNewGroup_Click);
            // 
            // menuFileSep2
            // 
            menuFileSep2.Name = "menuFileSep2";
            menuFileSep2.Size = new System.Drawing.Size(161, 6);
            // 
            // menuFileImport
            // 
            this.menuFileImport.Name = "menuFileImport";
            this.menuFileImport.Size = new System.Drawing.Size(164, 22);
            this.menuFileImport.Text = "D&ata Import...";
            this.menuFileImport.Click += new System.EventHandler(this.menuFileImport_Click);
            // 
            // menuFileExport
            // 
            menuFileExport.Name = "menuFileExport";
            menuFileExport.Size = new System.Drawing.Size(164, 22);
            menuFileExport.Text = "&Data Export...";
            menuFileExport.Click += new System.EventHandler(this.menuFileExport_Click);
            // 
            // menuFileSep1
            // 
            menuFileSep1.Name = "menuFileSep1";
            menuFileSep1.Size = new System.Drawing.Size(161, 6);
            // 
            // menuFileSchemaImport
            // 
            this.menuFileSchemaImport.Name = "menuFileSchemaImport";
            this.menuFileSchemaImport.Size = new System.Drawing.Size(164, 22);
            this.menuFileSchemaImport.Text = "Schema &Import...";
            this.menuFileSchemaImport.Click += new System.EventHandler(this.menuFileSchemaImport_Click);
            // 
            // menuFileSchemaExport
            // 
            menuFileSchemaExport.Name = "menuFileSchemaExport";
            menuFileSchemaExport.Size = new System.Drawing.Size(164, 22);
            menuFileSchemaExport.Text = "Schema &Export...";
            menuFileSchemaExport.Click += new System.EventHandler(this.menuFileSchemaExport_Click);
            // 
            // menuFileSep
            // 
            menuFileSep.Name = "menuFileSep";
            menuFileSep.Size = new System.Drawing.Size(161, 6);
            // 
            // menuFileExit
            // 
            menuFileExit.Name = "menuFileExit";
            menuFileExit.Size = new System.Drawing.Size(164, 22);
            menuFileExit.Text = "E&xit";
            menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
            // 
            // menuEdit
            // 
            menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            menuViewSettings,
            menuViewSep1,
            this.menuViewAlarms,
            menuViewTargets,
            this.menuViewRelays,
            this.menuViewDebugLog,
            menuViewSep2,
            this.menuViewTouchscreen,
            menuViewSep3,
            menuViewFullScreen});
            menuEdit.Name = "menuEdit";
            menuEdit.Size = new System.Drawing.Size(44, 20);
            menuEdit.Text = "&View";
            // 
            // menuViewSettings
            // 
            menuViewSettings.Image = global::CALLEMEX.JalviRen.Properties.Resources.Edit;
            menuViewSettings.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            menuViewSettings.Name = "menuViewSettings";
            menuViewSettings.Size = new System.Drawing.Size(188, 22);
            menuViewSettings.Text = "Settings...";
            menuViewSettings.Click += new System.EventHandler(this.menuViewSettings_Click);
            // 
            // menuViewSep1
            // 
            menuViewSep1.Name = "menuViewSep1";
            menuViewSep1.Size = new System.Drawing.Size(185, 6);
            // 
            // menuViewAlarms
            // 
            this.menuViewAlarms.Image = ((System.Drawing.Image)(resources.GetObject("menuViewAlarms.Image")));
            this.menuViewAlarms.Name = "menuViewAlarms";
            this.menuViewAlarms.Size = new System.Drawing.Size(188, 22);
            this.menuViewAlarms.Text = "Alarms...";
            this.menuViewAlarms.Click += new System.EventHandler(this.menuViewAlarms_Click);
            // 
            // menuViewTargets
            // 
            menuViewTargets.Image = ((System.Drawing.Image)(resources.GetObject("menuViewTargets.Image")));
            menuViewTargets.Name = "menuViewTargets";
            menuViewTargets.Size = new System.Drawing.Size(188, 22);
            menuViewTargets.Text = "Targets...";
            menuViewTargets.Click += new System.EventHandler(this.menuViewTargets_Click);
            // 
            // menuViewRelays
            // 
            this.menuViewRelays.Image = global::CALLEMEX.JalviRen.Properties.Resources.Relay;
            this.menuViewRelays.Name = "menuViewRelays";
            this.menuViewRelays.Size = new System.Drawing.Size(188, 22);
            this.menuViewRelays.Text = "Relays...";
            this.menuViewRelays.Click += new System.EventHandler(this.menuViewRelays_Click);
            // 
            // menuViewDebugLog
            // 
            this.menuViewDebugLog.Image = global::CALLEMEX.JalviRen.Properties.Resources.Error;
            this.menuViewDebugLog.Name = "menuViewDebugLog";
            this.menuViewDebugLog.Size = new System.Drawing.Size(188, 22);
            this.menuViewDebugLog.Text = "Debug Log...";
            this.menuViewDebugLog.Click += new System.EventHandler(this.menuViewDebugLog_Click);
            // 
            // menuViewSep2
            // 
            menuViewSep2.Name = "menuViewSep2";
            menuViewSep2.Size = new System.Drawing.Size(185, 6);
            // 
            // menuViewTouchscreen
            // 
            this.menuViewTouchscreen.CheckOnClick = true;
            this.menuViewTouchscreen.Image = global::CALLEMEX.JalviRen.Properties.Resources.Touchscreen;
            this.menuViewTouchscreen.Name = "menuViewTouchscreen";
            this.menuViewTouchscreen.Size = new System.Drawing.Size(188, 22);
            this.menuViewTouchscreen.Text = "Touchscreen";
            this.menuViewTouchscreen.Click += new System.EventHandler(this.menuViewTouchscreen_Click);
            // 
            // menuViewSep3
            // 
            menuViewSep3.Name = "menuViewSep3";
            menuViewSep3.Size = new System.Drawing.Size(185, 6);
            // 
            // menuViewFullScreen
            // 
            menuViewFullScreen.CheckOnClick = true;
            menuViewFullScreen.Image = global::CALLEMEX.JalviRen.Properties.Resources.FullScreen;
            menuViewFullScreen.Name = "menuViewFullScreen";
            menuViewFullScreen.ShortcutKeyDisplayString = "Alt+Enter";
            menuViewFullScreen.Size = new System.Drawing.Size(188, 22);
            menuViewFullScreen.Text = "Full Screen";
            menuViewFullScreen.Click += new System.EventHandler(this.menuViewFullScreen_Click);
            // 
            // columnHeader11
            // 
            columnHeader11.Text = "Alarm";
            columnHeader11.Width = 111;
            // 
            // columnHeader12
            // 
            columnHeader12.Text = "Node";
            columnHeader12.Width = 79;
            // 
            // columnHeader13
            // 
            columnHeader13.Text = "Sensor";
            columnHeader13.Width = 125;
            // 
            // columnHeader14
            // 
            columnHeader14.Text = "Input";
            // 
            // columnHeader20
            // 
            columnHeader20.Text = "Time Set";
            columnHeader20.Width = 111;
            // 
            // tabNodes
            // 
            tabNodes.Controls.Add(this.splitContainerAlarmsPane);
            tabNodes.Controls.Add(this.tsSensors);
            tabNodes.ImageIndex = 0;
            tabNodes.Location = new System.Drawing.Point(4, 23);
            tabNodes.Name = "tabNodes";
            tabNodes.Size = new System.Drawing.Size(799, 367);
            tabNodes.TabIndex = 4;
            tabNodes.Text = "Nodes";
            tabNodes.UseVisualStyleBackColor = true;
            // 
            // splitContainerAlarmsPane
            // 
            this.splitContainerAlarmsPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAlarmsPane.Location = new System.Drawing.Point(0, 25);
            this.splitContainerAlarmsPane.Name = "splitContainerAlarmsPane";
            // 
            // splitContainerAlarmsPane.Panel1
            // 
            this.splitContainerAlarmsPane.Panel1.Controls.Add(this.splitContainerTimeGraph);
            this.splitContainerAlarmsPane.Panel1MinSize = 400;
            // 
            // splitContainerAlarmsPane.Panel2
            // 
            this.splitContainerAlarmsPane.Panel2.Controls.Add(this.sensorAlarmBinder);
            this.splitContainerAlarmsPane.Size = new System.Drawing.Size(799, 342);
            this.splitContainerAlarmsPane.SplitterDistance = 617;
            this.splitContainerAlarmsPane.TabIndex = 14;
            // 
            // splitContainerTimeGraph
            // 
            this.splitContainerTimeGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTimeGraph.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerTimeGraph.Location = new System.Drawing.Point(0, 0);
            this.splitContainerTimeGraph.Name = "splitContainerTimeGraph";
            this.splitContainerTimeGraph.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerTimeGraph.Panel1
            // 
            this.splitContainerTimeGraph.Panel1.Controls.Add(this.splitContainerNodeSelection);
            // 
            // splitContainerTimeGraph.Panel2
            // 
            this.splitContainerTimeGraph.Panel2.Controls.Add(this.timeGraph);
            this.splitContainerTimeGraph.Panel2MinSize = 90;
            this.splitContainerTimeGraph.Size = new System.Drawing.Size(617, 342);
            this.splitContainerTimeGraph.SplitterDistance = 220;
            this.splitContainerTimeGraph.TabIndex = 11;
            this.splitContainerTimeGraph.TabStop = false;
            // 
            // splitContainerNodeSelection
            // 
            this.splitContainerNodeSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerNodeSelection.Location = new System.Drawing.Point(0, 0);
            this.splitContainerNodeSelection.Name = "splitContainerNodeSelection";
            // 
            // splitContainerNodeSelection.Panel1
            // 
            this.splitContainerNodeSelection.Panel1.Controls.Add(this.lvwGrouping);
            // 
            // splitContainerNodeSelection.Panel2
            // 
            this.splitContainerNodeSelection.Panel2.AutoScroll = true;
            this.splitContainerNodeSelection.Panel2.Controls.Add(this.slvSensors);
            this.splitContainerNodeSelection.Panel2.Controls.Add(this.dashboard);
            this.splitContainerNodeSelection.Size = new System.Drawing.Size(617, 220);
            this.splitContainerNodeSelection.SplitterDistance = 233;
            this.splitContainerNodeSelection.TabIndex = 14;
            this.splitContainerNodeSelection.TabStop = false;
            // 
            // lvwGrouping
            // 
            this.lvwGrouping.AllowDrop = true;
            this.lvwGrouping.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            colGroupingPath,
            this.colGroupingID,
            this.colGroupingState,
            this.colGroupingFirmware,
            this.colGroupingHardware,
            this.colGroupingBootloader});
            this.lvwGrouping.ContextMenuStrip = this.ctxtGrouping;
            this.lvwGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwGrouping.FullRowSelect = true;
            this.lvwGrouping.GridLines = true;
            this.lvwGrouping.HideSelection = false;
            this.lvwGrouping.Location = new System.Drawing.Point(0, 0);
            this.lvwGrouping.Name = "lvwGrouping";
            this.lvwGrouping.Size = new System.Drawing.Size(233, 220);
            this.lvwGrouping.SmallImageList = this.imageList;
            this.lvwGrouping.TabIndex = 0;
            this.lvwGrouping.UseCompatibleStateImageBehavior = false;
            this.lvwGrouping.View = System.Windows.Forms.View.Details;
            this.lvwGrouping.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvwGrouping_AfterLabelEdit);
            this.lvwGrouping.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            this.lvwGrouping.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvwGrouping_ItemSelectionChanged);
            this.lvwGrouping.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvwGrouping_DragDrop);
            this.lvwGrouping.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvwGrouping_DragEnter);
            this.lvwGrouping.DragOver += new System.Windows.Forms.DragEventHandler(this.lvwGrouping_DragEnter);
            this.lvwGrouping.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvw_KeyDown);
            // 
            // colGroupingPath
            // 
            colGroupingPath.Text = "Name";
            colGroupingPath.Width = 121;
            // 
            // colGroupingID
            // 
            this.colGroupingID.Text = "ID";
            this.colGroupingID.Width = 46;
            // 
            // colGroupingState
            // 
            this.colGroupingState.Text = "State";
            // 
            // colGroupingFirmware
            // 
            this.colGroupingFirmware.Text = "Firmware";
            // 
            // colGroupingHardware
            // 
            this.colGroupingHardware.Text = "Hardware";
            // 
            // colGroupingBootloader
            // 
            this.colGroupingBootloader.Text = "Bootloader";
            // 
            // ctxtGrouping
            // 
            this.ctxtGrouping.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiConfigureNode,
            this.tsmiSepGrouping2,
            this.tsmiNetworkMsg,
            this.tsmiSepGrouping3,
            this.tsmiGroupingRename,
            this.tsmiCopyNode,
            this.tsmiPasteNode,
            this.tsmiPasteAsNewNode,
            this.tsmiDeleteGrouping,
            this.tsmiDeleteGroupingData,
            this.tsmiSepGrouping,
            this.tsmiDefaultNode});
            this.ctxtGrouping.Name = "ctxtGrouping";
            this.ctxtGrouping.Size = new System.Drawing.Size(226, 220);
            this.ctxtGrouping.Opening += new System.ComponentModel.CancelEventHandler(this.ctxtGrouping_Opening);
            // 
            // tsmiConfigureNode
            // 
            this.tsmiConfigureNode.Image = global::CALLEMEX.JalviRen.Properties.Resources.Edit;
            this.tsmiConfigureNode.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.tsmiConfigureNode.Name = "tsmiConfigureNode";
            this.tsmiConfigureNode.Size = new System.Drawing.Size(225, 22);
            this.tsmiConfigureNode.Text = "Configure...";
            this.tsmiConfigureNode.Click += new System.EventHandler(this.tsmiConfigureNode_Click);
            // 
            // tsmiSepGrouping2
            // 
            this.tsmiSepGrouping2.Name = "tsmiSepGrouping2";
            this.tsmiSepGrouping2.Size = new System.Drawing.Size(222, 6);
            // 
            // tsmiNetworkMsg
            // 
            this.tsmiNetworkMsg.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            theseMessagesGetCheckedPeriodicallyByTheTargetNodeExpectDelaysToolStripMenuItem,
            this.tsmiEnterDiagnostics,
            this.tsmiTransmitLog,
            this.tsmiResetNode,
            tsmiNetworkMsgSep,
            this.tsmiNetworkMsgClear});
            this.tsmiNetworkMsg.Name = "tsmiNetworkMsg";
            this.tsmiNetworkMsg.Size = new System.Drawing.Size(225, 22);
            this.tsmiNetworkMsg.Text = "Mailbox Message";
            // 
            // theseMessagesGetCheckedPeriodicallyByTheTargetNodeExpectDelaysToolStripMenuItem
            // 
            theseMessagesGetCheckedPeriodicallyByTheTargetNodeExpectDelaysToolStripMenuItem.BackColor = System.Drawing.SystemColors.Info;
            theseMessagesGetCheckedPeriodicallyByTheTargetNodeExpectDelaysToolStripMenuItem.Enabled = false;
            theseMessagesGetCheckedPeriodicallyByTheTargetNodeExpectDelaysToolStripMenuItem.Name = "theseMessagesGetCheckedPeriodicallyByTheTargetNodeExpectDelaysToolStripMenuItem";
            theseMessagesGetCheckedPeriodicallyByTheTargetNodeExpectDelaysToolStripMenuItem.Overflow = System.Windows.Forms.ToolStripItemOverflow.AsNeeded;
            theseMessagesGetCheckedPeriodicallyByTheTargetNodeExpectDelaysToolStripMenuItem.Size = new System.Drawing.Size(494, 22);
            theseMessagesGetCheckedPeriodicallyByTheTargetNodeExpectDelaysToolStripMenuItem.Text = "These messages get checked periodically by the destination node. Expect delays";
            // 
            // tsmiEnterDiagnostics
            // 
            this.tsmiEnterDiagnostics.Name = "tsmiEnterDiagnostics";
            this.tsmiEnterDiagnostics.Size = new System.Drawing.Size(494, 22);
            this.tsmiEnterDiagnostics.Text = "Enter Diagnostics Mode";
            this.tsmiEnterDiagnostics.ToolTipText = "Tells the node to enter diagnostics mode the next time it checks the mailbox";
            this.tsmiEnterDiagnostics.Click += new System.EventHandler(this.tsmiNetworkMsg_Click);
            // 
            // tsmiTransmitLog
            // 
            this.tsmiTransmitLog.Name = "tsmiTransmitLog";
            this.tsmiTransmitLog.Size = new System.Drawing.Size(494, 22);
            this.tsmiTransmitLog.Text = "Retransmit Entire Log";
            this.tsmiTransmitLog.ToolTipText = "Tells the node to transmit all readings in the node\'s history when it next checks" +
    " its mailbox. This includes readings that have already been trasmitted";
            this.tsmiTransmitLog.Click += new System.EventHandler(this.tsmiNetworkMsg_Click);
            // 
            // tsmiResetNode
            // 
            this.tsmiResetNode.Name = "tsmiResetNode";
            this.tsmiResetNode.Size = new System.Drawing.Size(494, 22);
            this.tsmiResetNode.Text = "Reset";
            this.tsmiResetNode.ToolTipText = "Tells the node to reset the next time it checks its mailbox";
            this.tsmiResetNode.Click += new System.EventHandler(this.tsmiNetworkMsg_Click);
            // 
            // tsmiNetworkMsgSep
            // 
            tsmiNetworkMsgSep.Name = "tsmiNetworkMsgSep";
            tsmiNetworkMsgSep.Size = new System.Drawing.Size(491, 6);
            // 
            // tsmiNetworkMsgClear
            // 
            this.tsmiNetworkMsgClear.Name = "tsmiNetworkMsgClear";
            this.tsmiNetworkMsgClear.Size = new System.Drawing.Size(494, 22);
            this.tsmiNetworkMsgClear.Text = "Clear Mailbox Message";
            this.tsmiNetworkMsgClear.Click += new System.EventHandler(this.tsmiNetworkMsg_Click);
            // 
            // tsmiSepGrouping3
            // 
            this.tsmiSepGrouping3.Name = "tsmiSepGrouping3";
            this.tsmiSepGrouping3.Size = new System.Drawing.Size(222, 6);
            // 
            // tsmiGroupingRename
            // 
            this.tsmiGroupingRename.Image = global::CALLEMEX.JalviRen.Properties.Resources.Rename;
            this.tsmiGroupingRename.Name = "tsmiGroupingRename";
            this.tsmiGroupingRename.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.tsmiGroupingRename.Size = new System.Drawing.Size(225, 22);
            this.tsmiGroupingRename.Text = "Rename...";
            this.tsmiGroupingRename.Click += new System.EventHandler(this.tsmiGroupingRename_Click);
            // 
            // tsmiCopyNode
            // 
            this.tsmiCopyNode.Image = ((System.Drawing.Image)(resources.GetObject("tsmiCopyNode.Image")));
            this.tsmiCopyNode.Name = "tsmiCopyNode";
            this.tsmiCopyNode.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
            this.tsmiCopyNode.Size = new System.Drawing.Size(225, 22);
            this.tsmiCopyNode.Text = "Copy";
            this.tsmiCopyNode.Click += new System.EventHandler(this.tsmiCopyNode_Click);
            // 
            // tsmiPasteNode
            // 
            this.tsmiPasteNode.Image = global::CALLEMEX.JalviRen.Properties.Resources.Paste;
            this.tsmiPasteNode.Name = "tsmiPasteNode";
            this.tsmiPasteNode.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V;
            this.tsmiPasteNode.Size = new System.Drawing.Size(225, 22);
            this.tsmiPasteNode.Text = "Paste";
            this.tsmiPasteNode.Click += new System.EventHandler(this.tsmiPasteNode_Click);
            // 
            // tsmiPasteAsNewNode
            // 
            this.tsmiPasteAsNewNode.Image = global::CALLEMEX.JalviRen.Properties.Resources.PasteAsNew;
            this.tsmiPasteAsNewNode.Name = "tsmiPasteAsNewNode";
            this.tsmiPasteAsNewNode.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.V;
            this.tsmiPasteAsNewNode.Size = new System.Drawing.Size(225, 22);
            this.tsmiPasteAsNewNode.Text = "Paste as New...";
            this.tsmiPasteAsNewNode.Click += new System.EventHandler(this.tsmiPasteAsNewNode_Click);
            // 
            // tsmiDeleteGrouping
            // 
            this.tsmiDeleteGrouping.Image = global::CALLEMEX.JalviRen.Properties.Resources.Delete;
            this.tsmiDeleteGrouping.Name = "tsmiDeleteGrouping";
            this.tsmiDeleteGrouping.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Delete;
            this.tsmiDeleteGrouping.Size = new System.Drawing.Size(225, 22);
            this.tsmiDeleteGrouping.Text = "Delete...";
            this.tsmiDeleteGrouping.Click += new System.EventHandler(this.tsmiDeleteGrouping_Click);
            // 
            // tsmiDeleteGroupingData
            // 
            this.tsmiDeleteGroupingData.Image = global::CALLEMEX.JalviRen.Properties.Resources.Delete;
            this.tsmiDeleteGroupingData.Name = "tsmiDeleteGroupingData";
            this.tsmiDeleteGroupingData.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.tsmiDeleteGroupingData.Size = new System.Drawing.Size(225, 22);
            this.tsmiDeleteGroupingData.Text = "Delete Data...";
            this.tsmiDeleteGroupingData.Click += new System.EventHandler(this.tsmiDeleteGroupingData_Click);
            // 
            // tsmiSepGrouping
            // 
            this.tsmiSepGrouping.Name = "tsmiSepGrouping";
            this.tsmiSepGrouping.Size = new System.Drawing.Size(222, 6);
            // 
            // tsmiDefaultNode
            // 
            this.tsmiDefaultNode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDefaultNodeSet,
            this.tsmiDefaultNodeClear});
            this.tsmiDefaultNode.Name = "tsmiDefaultNode";
            this.tsmiDefaultNode.Size = new System.Drawing.Size(225, 22);
            this.tsmiDefaultNode.Text = "Default Node Schema";
            // 
            // tsmiDefaultNodeSet
            // 
            this.tsmiDefaultNodeSet.Image = global::CALLEMEX.JalviRen.Properties.Resources.Flag;
            this.tsmiDefaultNodeSet.Name = "tsmiDefaultNodeSet";
            this.tsmiDefaultNodeSet.Size = new System.Drawing.Size(202, 22);
            this.tsmiDefaultNodeSet.Text = "Snapshot Selected Node";
            this.tsmiDefaultNodeSet.Click += new System.EventHandler(this.tsmiSetAsDefaultNode_Click);
            // 
            // tsmiDefaultNodeClear
            // 
            this.tsmiDefaultNodeClear.Image = global::CALLEMEX.JalviRen.Properties.Resources.Delete;
            this.tsmiDefaultNodeClear.Name = "tsmiDefaultNodeClear";
            this.tsmiDefaultNodeClear.Size = new System.Drawing.Size(202, 22);
            this.tsmiDefaultNodeClear.Text = "Clear...";
            this.tsmiDefaultNodeClear.Click += new System.EventHandler(this.tsmiDefaultNodeClear_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "WiDAQ16.png");
            this.imageList.Images.SetKeyName(1, "WiDAQ16_alarm.png");
            this.imageList.Images.SetKeyName(2, "WiDAQ.ico");
            this.imageList.Images.SetKeyName(3, "Sensor.ico");
            this.imageList.Images.SetKeyName(4, "Sensor_offline.ico");
            this.imageList.Images.SetKeyName(5, "Sensor_reading.ico");
            this.imageList.Images.SetKeyName(6, "Sensor_autonomous_reading.ico");
            this.imageList.Images.SetKeyName(7, "CALLEMEX.ico");
            this.imageList.Images.SetKeyName(8, "Alarm_new.ico");
            this.imageList.Images.SetKeyName(9, "Alarm.ico");
            this.imageList.Images.SetKeyName(10, "Group.ico");
            this.imageList.Images.SetKeyName(11, "Gauge.ico");
            this.imageList.Images.SetKeyName(12, "Graph.ico");
            this.imageList.Images.SetKeyName(13, "Transmit.png");
            this.imageList.Images.SetKeyName(14, "OpenProject.gif");
            // 
            // slvSensors
            // 
            this.slvSensors.ContextMenuStrip = this.ctxtSensor;
            this.slvSensors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.slvSensors.FullRowSelect = true;
            this.slvSensors.GridLines = true;
            this.slvSensors.HideSelection = false;
            this.slvSensors.Location = new System.Drawing.Point(0, 0);
            this.slvSensors.Name = "slvSensors";
            this.slvSensors.RawData = false;
            this.slvSensors.Size = new System.Drawing.Size(380, 220);
            this.slvSensors.TabIndex = 16;
            this.slvSensors.TouchScreen = false;
            this.slvSensors.UseCompatibleStateImageBehavior = false;
            this.slvSensors.View = System.Windows.Forms.View.Details;
            this.slvSensors.SelectedSensorsChanged += new System.EventHandler(this.SelectedSensors_Changed);
            this.slvSensors.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.slvSensors_ItemDrag);
            this.slvSensors.DoubleClick += new System.EventHandler(this.slvSensors_DoubleClick);
            this.slvSensors.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvw_KeyDown);
            // 
            // ctxtSensor
            // 
            this.ctxtSensor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSensorConfigure,
            this.tsmiSensorCalibrate,
            tsmiSensorSep,
            this.tsmiViewGraph,
            this.tsmiGroup,
            this.tsmiSensorAlarms,
            this.tsmiDeleteMenu});
            this.ctxtSensor.Name = "ctxtSensor";
            this.ctxtSensor.Size = new System.Drawing.Size(138, 142);
            this.ctxtSensor.Opening += new System.ComponentModel.CancelEventHandler(this.ctxtSensor_Opening);
            // 
            // tsmiSensorConfigure
            // 
            this.tsmiSensorConfigure.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tsmiSensorConfigure.Image = global::CALLEMEX.JalviRen.Properties.Resources.Edit;
            this.tsmiSensorConfigure.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsmiSensorConfigure.Name = "tsmiSensorConfigure";
            this.tsmiSensorConfigure.Size = new System.Drawing.Size(137, 22);
            this.tsmiSensorConfigure.Text = "Configure...";
            this.tsmiSensorConfigure.Click += new System.EventHandler(this.tsmiSensorConfigure_Click);
            // 
            // tsmiSensorCalibrate
            // 
            this.tsmiSensorCalibrate.Name = "tsmiSensorCalibrate";
            this.tsmiSensorCalibrate.Size = new System.Drawing.Size(137, 22);
            this.tsmiSensorCalibrate.Text = "Calibrate...";
            this.tsmiSensorCalibrate.Click += new System.EventHandler(this.tsmiSensorCalibrate_Click);
            // 
            // tsmiSensorSep
            // 
            tsmiSensorSep.Name = "tsmiSensorSep";
            tsmiSensorSep.Size = new System.Drawing.Size(134, 6);
            // 
            // tsmiViewGraph
            // 
            this.tsmiViewGraph.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiTimeGraph,
            tsmiAdvancedGraph});
            this.tsmiViewGraph.Name = "tsmiViewGraph";
            this.tsmiViewGraph.Size = new System.Drawing.Size(137, 22);
            this.tsmiViewGraph.Text = "View Graph";
            // 
            // tsmiTimeGraph
            // 
            this.tsmiTimeGraph.Name = "tsmiTimeGraph";
            this.tsmiTimeGraph.Size = new System.Drawing.Size(179, 22);
            this.tsmiTimeGraph.Text = "Time Graph";
            this.tsmiTimeGraph.Click += new System.EventHandler(this.tsmiTimeGraph_Click);
            // 
            // tsmiGroup
            // 
            this.tsmiGroup.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCtxtNewGroup,
            this.tsmiCtxtGroupSep});
            this.tsmiGroup.Name = "tsmiGroup";
            this.tsmiGroup.Size = new System.Drawing.Size(137, 22);
            this.tsmiGroup.Text = "Group";
            // 
            // tsmiCtxtNewGroup
            // 
            this.tsmiCtxtNewGroup.Image = global::CALLEMEX.JalviRen.Properties.Resources.New;
            this.tsmiCtxtNewGroup.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.tsmiCtxtNewGroup.Name = "tsmiCtxtNewGroup";
            this.tsmiCtxtNewGroup.Size = new System.Drawing.Size(107, 22);
            this.tsmiCtxtNewGroup.Text = "New...";
            this.tsmiCtxtNewGroup.Click += new System.EventHandler(this.tsmiNewGroup_Click);
            // 
            // tsmiCtxtGroupSep
            // 
            this.tsmiCtxtGroupSep.Name = "tsmiCtxtGroupSep";
            this.tsmiCtxtGroupSep.Size = new System.Drawing.Size(104, 6);
            // 
            // tsmiSensorAlarms
            // 
            this.tsmiSensorAlarms.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCtxtNewAlarm,
            this.tsmiCtxtAlarmSep});
            this.tsmiSensorAlarms.Name = "tsmiSensorAlarms";
            this.tsmiSensorAlarms.Size = new System.Drawing.Size(137, 22);
            this.tsmiSensorAlarms.Text = "Alarms";
            // 
            // tsmiCtxtNewAlarm
            // 
            this.tsmiCtxtNewAlarm.Image = global::CALLEMEX.JalviRen.Properties.Resources.New;
            this.tsmiCtxtNewAlarm.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.tsmiCtxtNewAlarm.Name = "tsmiCtxtNewAlarm";
            this.tsmiCtxtNewAlarm.Size = new System.Drawing.Size(107, 22);
            this.tsmiCtxtNewAlarm.Text = "New...";
            this.tsmiCtxtNewAlarm.Click += new System.EventHandler(this.tsmiCtxtNewAlarm_Click);
            // 
            // tsmiCtxtAlarmSep
            // 
            this.tsmiCtxtAlarmSep.Name = "tsmiCtxtAlarmSep";
            this.tsmiCtxtAlarmSep.Size = new System.Drawing.Size(104, 6);
            // 
            // tsmiDeleteMenu
            // 
            this.tsmiDeleteMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDeleteSensor,
            this.tsmiDeleteSensorData,
            this.tsmiDeleteSensorEvents});
            this.tsmiDeleteMenu.Image = global::CALLEMEX.JalviRen.Properties.Resources.Delete;
            this.tsmiDeleteMenu.Name = "tsmiDeleteMenu";
            this.tsmiDeleteMenu.Size = new System.Drawing.Size(137, 22);
            this.tsmiDeleteMenu.Text = "Delete";
            // 
            // tsmiDeleteSensor
            // 
            this.tsmiDeleteSensor.Name = "tsmiDeleteSensor";
            this.tsmiDeleteSensor.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Delete;
            this.tsmiDeleteSensor.Size = new System.Drawing.Size(200, 22);
            this.tsmiDeleteSensor.Text = "Sensor...";
            this.tsmiDeleteSensor.Click += new System.EventHandler(this.tsmiDeleteSensor_Click);
            // 
            // tsmiDeleteSensorData
            // 
            this.tsmiDeleteSensorData.Name = "tsmiDeleteSensorData";
            this.tsmiDeleteSensorData.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.tsmiDeleteSensorData.Size = new System.Drawing.Size(200, 22);
            this.tsmiDeleteSensorData.Text = "Data...";
            this.tsmiDeleteSensorData.Click += new System.EventHandler(this.tsmiDeleteSensorData_Click);
            // 
            // tsmiDeleteSensorEvents
            // 
            this.tsmiDeleteSensorEvents.Name = "tsmiDeleteSensorEvents";
            this.tsmiDeleteSensorEvents.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Delete;
            this.tsmiDeleteSensorEvents.Size = new System.Drawing.Size(200, 22);
            this.tsmiDeleteSensorEvents.Text = "Events...";
            this.tsmiDeleteSensorEvents.Click += new System.EventHandler(this.tsmiDeleteSensorEvents_Click);
            // 
            // dashboard
            // 
            this.dashboard.AutoScroll = true;
            this.dashboard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dashboard.Location = new System.Drawing.Point(0, 0);
            this.dashboard.MinimumSize = new System.Drawing.Size(255, 185);
            this.dashboard.Name = "dashboard";
            this.dashboard.RawData = false;
            this.dashboard.SensorContextMenuStrip = this.ctxtSensor;
            this.dashboard.ShowNode = false;
            this.dashboard.Size = new System.Drawing.Size(380, 220);
            this.dashboard.TabIndex = 15;
            this.dashboard.Visible = false;
            this.dashboard.SelectedSensorsChanged += new System.EventHandler(this.SelectedSensors_Changed);
            // 
            // timeGraph
            // 
            this.timeGraph.AutoIncrement = 100;
            this.timeGraph.DataProvider = null;
            this.timeGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timeGraph.GraphBackgroundColor = System.Drawing.Color.Black;
            this.timeGraph.Location = new System.Drawing.Point(0, 0);
            this.timeGraph.Name = "timeGraph";
            this.timeGraph.ShowControls = false;
            this.timeGraph.Size = new System.Drawing.Size(617, 118);
            this.timeGraph.TabIndex = 0;
            this.timeGraph.TabStop = false;
            // 
            // sensorAlarmBinder
            // 
            this.sensorAlarmBinder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sensorAlarmBinder.Location = new System.Drawing.Point(0, 0);
            this.sensorAlarmBinder.Name = "sensorAlarmBinder";
            this.sensorAlarmBinder.SelectedAlarmID = -1;
            this.sensorAlarmBinder.Size = new System.Drawing.Size(178, 342);
            this.sensorAlarmBinder.TabIndex = 1;
            this.sensorAlarmBinder.TabStop = false;
            this.sensorAlarmBinder.EventDoubleClicked += new System.Action<CALLEMEX.Common.Data.TimeRange>(this.sensorAlarmBinder1_EventDoubleClicked);
            // 
            // tsSensors
            // 
            this.tsSensors.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsddbNew,
            tsSep1,
            this.tsSep3,
            this.tsbShowAlarmsPane,
            this.tsddbViewingOptions,
            this.tsbShowTimegraph});
            this.tsSensors.Location = new System.Drawing.Point(0, 0);
            this.tsSensors.Name = "tsSensors";
            this.tsSensors.Size = new System.Drawing.Size(799, 25);
            this.tsSensors.TabIndex = 0;
            this.tsSensors.Text = "toolStrip1";
            // 
            // tsddbNew
            // 
            this.tsddbNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tsmiNewNode,
            tsmiNewSensor,
            tsmiNewGroup});
            this.tsddbNew.Image = global::CALLEMEX.JalviRen.Properties.Resources.New;
            this.tsddbNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddbNew.Name = "tsddbNew";
            this.tsddbNew.Size = new System.Drawing.Size(60, 22);
            this.tsddbNew.Text = "New";
            // 
            // tsmiNewNode
            // 
            tsmiNewNode.Name = "tsmiNewNode";
            tsmiNewNode.Size = new System.Drawing.Size(118, 22);
            tsmiNewNode.Text = "Node...";
            tsmiNewNode.Click += new System.EventHandler(this.tsmiNewNode_Click);
            // 
            // tsmiNewSensor
            // 
            tsmiNewSensor.Name = "tsmiNewSensor";
            tsmiNewSensor.Size = new System.Drawing.Size(118, 22);
            tsmiNewSensor.Text = "Sensor...";
            tsmiNewSensor.Click += new System.EventHandler(this.tsmiNewSensor_Click);
            // 
            // tsmiNewGroup
            // 
            tsmiNewGroup.Name = "tsmiNewGroup";
            tsmiNewGroup.Size = new System.Drawing.Size(118, 22);
            tsmiNewGroup.Text = "Group...";
            tsmiNewGroup.Click += new System.EventHandler(this.tsmiNewGroup_Click);
            // 
            // tsSep1
            // 
            tsSep1.Name = "tsSep1";
            tsSep1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsSep3
            // 
            this.tsSep3.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsSep3.Name = "tsSep3";
            this.tsSep3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbShowAlarmsPane
            // 
            this.tsbShowAlarmsPane.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbShowAlarmsPane.CheckOnClick = true;
            this.tsbShowAlarmsPane.Image = ((System.Drawing.Image)(resources.GetObject("tsbShowAlarmsPane.Image")));
            this.tsbShowAlarmsPane.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbShowAlarmsPane.Name = "tsbShowAlarmsPane";
            this.tsbShowAlarmsPane.Size = new System.Drawing.Size(64, 22);
            this.tsbShowAlarmsPane.Text = "Alarms";
            this.tsbShowAlarmsPane.ToolTipText = "Toggle Alarms";
            this.tsbShowAlarmsPane.CheckedChanged += new System.EventHandler(this.tsbShowAlarmsPane_CheckedChanged);
            // 
            // tsddbViewingOptions
            // 
            this.tsddbViewingOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.browseByToolStripMenuItem,
            this.sensorViewToolStripMenuItem,
            this.tsmiRawData});
            this.tsddbViewingOptions.Name = "tsddbViewingOptions";
            this.tsddbViewingOptions.Size = new System.Drawing.Size(107, 22);
            this.tsddbViewingOptions.Text = "Viewing Options";
            // 
            // browseByToolStripMenuItem
            // 
            this.browseByToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiGroupByNode,
            this.tsmiGroupByGroup});
            this.browseByToolStripMenuItem.Name = "browseByToolStripMenuItem";
            this.browseByToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.browseByToolStripMenuItem.Text = "Browse By";
            // 
            // tsmiGroupByNode
            // 
            this.tsmiGroupByNode.Checked = true;
            this.tsmiGroupByNode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiGroupByNode.Name = "tsmiGroupByNode";
            this.tsmiGroupByNode.Size = new System.Drawing.Size(107, 22);
            this.tsmiGroupByNode.Text = "Node";
            this.tsmiGroupByNode.Click += new System.EventHandler(this.tsmiGroupBy_Click);
            // 
            // tsmiGroupByGroup
            // 
            this.tsmiGroupByGroup.Name = "tsmiGroupByGroup";
            this.tsmiGroupByGroup.Size = new System.Drawing.Size(107, 22);
            this.tsmiGroupByGroup.Text = "Group";
            this.tsmiGroupByGroup.Click += new System.EventHandler(this.tsmiGroupBy_Click);
            // 
            // sensorViewToolStripMenuItem
            // 
            this.sensorViewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiListView,
            this.tsmiDashboardView});
            this.sensorViewToolStripMenuItem.Name = "sensorViewToolStripMenuItem";
            this.sensorViewToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.sensorViewToolStripMenuItem.Text = "Sensor View";
            // 
            // tsmiListView
            // 
            this.tsmiListView.Checked = true;
            this.tsmiListView.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiListView.Image = global::CALLEMEX.JalviRen.Properties.Resources.ListView;
            this.tsmiListView.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.tsmiListView.Name = "tsmiListView";
            this.tsmiListView.Size = new System.Drawing.Size(131, 22);
            this.tsmiListView.Text = "List";
            this.tsmiListView.Click += new System.EventHandler(this.tsmiSensorView_Click);
            // 
            // tsmiDashboardView
            // 
            this.tsmiDashboardView.Name = "tsmiDashboardView";
            this.tsmiDashboardView.Size = new System.Drawing.Size(131, 22);
            this.tsmiDashboardView.Text = "Dashboard";
            this.tsmiDashboardView.Click += new System.EventHandler(this.tsmiSensorView_Click);
            // 
            // tsmiRawData
            // 
            this.tsmiRawData.CheckOnClick = true;
            this.tsmiRawData.Name = "tsmiRawData";
            this.tsmiRawData.Size = new System.Drawing.Size(137, 22);
            this.tsmiRawData.Text = "Raw Data";
            this.tsmiRawData.CheckedChanged += new System.EventHandler(this.cbRaw_CheckedChanged);
            // 
            // tsbShowTimegraph
            // 
            this.tsbShowTimegraph.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbShowTimegraph.CheckOnClick = true;
            this.tsbShowTimegraph.Image = ((System.Drawing.Image)(resources.GetObject("tsbShowTimegraph.Image")));
            this.tsbShowTimegraph.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbShowTimegraph.Name = "tsbShowTimegraph";
            this.tsbShowTimegraph.Size = new System.Drawing.Size(59, 22);
            this.tsbShowTimegraph.Text = "Graph";
            this.tsbShowTimegraph.ToolTipText = "Toggle Graph";
            this.tsbShowTimegraph.CheckedChanged += new System.EventHandler(this.tsbShowTimegraph_CheckedChanged);
            // 
            // tableGateway
            // 
            tableGateway.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            tableGateway.ColumnCount = 2;
            tableGateway.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableGateway.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableGateway.Controls.Add(label6, 0, 0);
            tableGateway.Controls.Add(this.lblGatewayTotalSensors, 1, 0);
            tableGateway.Controls.Add(label7, 0, 1);
            tableGateway.Controls.Add(this.lblGatewayActiveAlarms, 1, 1);
            tableGateway.Controls.Add(labelLastSynced, 0, 3);
            tableGateway.Controls.Add(this.lblLastExported, 1, 3);
            tableGateway.Controls.Add(lblSyncQueueTxt, 0, 4);
            tableGateway.Controls.Add(this.lblExportQueue, 1, 4);
            tableGateway.Location = new System.Drawing.Point(523, 20);
            tableGateway.Name = "tableGateway";
            tableGateway.RowCount = 5;
            tableGateway.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableGateway.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableGateway.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableGateway.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableGateway.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableGateway.Size = new System.Drawing.Size(263, 101);
            tableGateway.TabIndex = 1;
            // 
            // label6
            // 
            label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label6.Location = new System.Drawing.Point(71, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(56, 13);
            label6.TabIndex = 4;
            label6.Text = "Sensors:";
            // 
            // lblGatewayTotalSensors
            // 
            this.lblGatewayTotalSensors.AutoSize = true;
            this.lblGatewayTotalSensors.Location = new System.Drawing.Point(133, 0);
            this.lblGatewayTotalSensors.Name = "lblGatewayTotalSensors";
            this.lblGatewayTotalSensors.Size = new System.Drawing.Size(75, 13);
            this.lblGatewayTotalSensors.TabIndex = 5;
            this.lblGatewayTotalSensors.Text = "Set at run-time";
            // 
            // label7
            // 
            label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label7.Location = new System.Drawing.Point(39, 20);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(88, 13);
            label7.TabIndex = 6;
            label7.Text = "Active Alarms:";
            // 
            // lblGatewayActiveAlarms
            // 
            this.lblGatewayActiveAlarms.AutoSize = true;
            this.lblGatewayActiveAlarms.Location = new System.Drawing.Point(133, 20);
            this.lblGatewayActiveAlarms.Name = "lblGatewayActiveAlarms";
            this.lblGatewayActiveAlarms.Size = new System.Drawing.Size(75, 13);
            this.lblGatewayActiveAlarms.TabIndex = 7;
            this.lblGatewayActiveAlarms.Text = "Set at run-time";
            // 
            // labelLastSynced
            // 
            labelLastSynced.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            labelLastSynced.AutoSize = true;
            labelLastSynced.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelLastSynced.Location = new System.Drawing.Point(60, 60);
            labelLastSynced.Name = "labelLastSynced";
            labelLastSynced.Size = new System.Drawing.Size(67, 13);
            labelLastSynced.TabIndex = 8;
            labelLastSynced.Text = "Last Sync:";
            // 
            // lblLastExported
            // 
            this.lblLastExported.AutoSize = true;
            this.lblLastExported.Location = new System.Drawing.Point(133, 60);
            this.lblLastExported.Name = "lblLastExported";
            this.lblLastExported.Size = new System.Drawing.Size(75, 13);
            this.lblLastExported.TabIndex = 9;
            this.lblLastExported.Text = "Set at run-time";
            // 
            // lblSyncQueueTxt
            // 
            lblSyncQueueTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblSyncQueueTxt.AutoSize = true;
            lblSyncQueueTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblSyncQueueTxt.Location = new System.Drawing.Point(3, 80);
            lblSyncQueueTxt.Name = "lblSyncQueueTxt";
            lblSyncQueueTxt.Size = new System.Drawing.Size(124, 13);
            lblSyncQueueTxt.TabIndex = 10;
            lblSyncQueueTxt.Text = "Unsynced Readings:";
            // 
            // lblExportQueue
            // 
            this.lblExportQueue.AutoSize = true;
            this.lblExportQueue.Location = new System.Drawing.Point(133, 80);
            this.lblExportQueue.Name = "lblExportQueue";
            this.lblExportQueue.Size = new System.Drawing.Size(75, 13);
            this.lblExportQueue.TabIndex = 11;
            this.lblExportQueue.Text = "Set at run-time";
            // 
            // columnHeader23
            // 
            columnHeader23.Text = "Condition";
            columnHeader23.Width = 91;
            // 
            // menuAnalytics
            // 
            menuAnalytics.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAnalyticsSync,
            menuAnalyticsSeparator1,
            this.menuAnalyticsImportJobs,
            this.menuAnalyticsCommission,
            this.menuAnalyticsDecommission,
            this.menuAnalyticsRegister});
            menuAnalytics.Name = "menuAnalytics";
            menuAnalytics.Size = new System.Drawing.Size(67, 20);
            menuAnalytics.Text = "&Analytics";
            // 
            // menuAnalyticsSync
            // 
            this.menuAnalyticsSync.Image = global::CALLEMEX.JalviRen.Properties.Resources.Refresh;
            this.menuAnalyticsSync.Name = "menuAnalyticsSync";
            this.menuAnalyticsSync.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.menuAnalyticsSync.Size = new System.Drawing.Size(151, 22);
            this.menuAnalyticsSync.Text = "Sync";
            this.menuAnalyticsSync.Click += new System.EventHandler(this.menuAnalyticsSync_Click);
            // 
            // menuAnalyticsSeparator1
            // 
            menuAnalyticsSeparator1.Name = "menuAnalyticsSeparator";
            menuAnalyticsSeparator1.Size = new System.Drawing.Size(148, 6);
            // 
            // menuAnalyticsImportJobs
            // 
            this.menuAnalyticsImportJobs.Name = "menuAnalyticsImportJobs";
            this.menuAnalyticsImportJobs.Size = new System.Drawing.Size(151, 22);
            this.menuAnalyticsImportJobs.Text = "Import Jobs...";
            this.menuAnalyticsImportJobs.Click += new System.EventHandler(this.menuAnalyticsImportJobs_Click);
            // 
            // menuAnalyticsCommission
            // 
            this.menuAnalyticsCommission.Name = "menuAnalyticsCommission";
            this.menuAnalyticsCommission.Size = new System.Drawing.Size(151, 22);
            this.menuAnalyticsCommission.Text = "Commission...";
            this.menuAnalyticsCommission.Click += new System.EventHandler(this.menuAnalyticsCommission_Click);
            // 
            // menuAnalyticsDecommission
            // 
            this.menuAnalyticsDecommission.Name = "menuAnalyticsDecommission";
            this.menuAnalyticsDecommission.Size = new System.Drawing.Size(151, 22);
            this.menuAnalyticsDecommission.Text = "Decomission...";
            this.menuAnalyticsDecommission.Click += new System.EventHandler(this.menuAnalyticsDecommission_Click);
            // 
            // menuAnalyticsRegister
            // 
            this.menuAnalyticsRegister.Name = "menuAnalyticsRegister";
            this.menuAnalyticsRegister.Size = new System.Drawing.Size(151, 22);
            this.menuAnalyticsRegister.Text = "Register Gateway...";
            this.menuAnalyticsRegister.Click += new System.EventHandler(this.menuAnalyticsRegister_Click);
            // 
            // columnHeader21
            // 
            columnHeader21.Text = "Manually Cleared";
            columnHeader21.Width = 98;
            // 
            // menuHelp
            // 
            menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            menuHelpManual,
            this.menuHelpCheckForUpdates,
            menuHelpSeparator,
            menuHelpAbout});
            menuHelp.Name = "menuHelp";
            menuHelp.Size = new System.Drawing.Size(44, 20);
            menuHelp.Text = "&Help";
            // 
            // menuHelpManual
            // 
            menuHelpManual.Name = "menuHelpManual";
            menuHelpManual.Size = new System.Drawing.Size(171, 22);
            menuHelpManual.Text = "&Manual";
            menuHelpManual.Click += new System.EventHandler(this.menuHelpManual_Click);
            // 
            // menuHelpCheckForUpdates
            // 
            this.menuHelpCheckForUpdates.Name = "menuHelpCheckForUpdates";
            this.menuHelpCheckForUpdates.Size = new System.Drawing.Size(171, 22);
            this.menuHelpCheckForUpdates.Text = "Check for &Updates";
            this.menuHelpCheckForUpdates.Click += new System.EventHandler(this.menuHelpCheckForUpdates_Click);
            // 
            // menuHelpSeparator
            // 
            menuHelpSeparator.Name = "menuHelpSeparator";
            menuHelpSeparator.Size = new System.Drawing.Size(168, 6);
            // 
            // menuHelpAbout
            // 
            menuHelpAbout.Name = "menuHelpAbout";
            menuHelpAbout.Size = new System.Drawing.Size(171, 22);
            menuHelpAbout.Text = "&About JalviRen";
            menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
            // 
            // tssDeviceSeparator
            // 
            tssDeviceSeparator.Name = "tssDeviceSeparator";
            tssDeviceSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // tsmiDeviceSep
            // 
            this.tsmiDeviceSep.Name = "tsmiDeviceSep";
            this.tsmiDeviceSep.Size = new System.Drawing.Size(153, 6);
            // 
            // lvwDevices
            // 
            this.lvwDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDeviceName,
            this.colDeviceTimer});
            this.lvwDevices.ContextMenuStrip = this.ctxtDevice;
            this.lvwDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwDevices.FullRowSelect = true;
            this.lvwDevices.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwDevices.HideSelection = false;
            this.lvwDevices.Location = new System.Drawing.Point(3, 28);
            this.lvwDevices.Name = "lvwDevices";
            this.lvwDevices.Size = new System.Drawing.Size(793, 338);
            this.lvwDevices.SmallImageList = this.imageList;
            this.lvwDevices.TabIndex = 0;
            this.lvwDevices.UseCompatibleStateImageBehavior = false;
            this.lvwDevices.View = System.Windows.Forms.View.Details;
            this.lvwDevices.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvwDevices_AfterLabelEdit);
            this.lvwDevices.SelectedIndexChanged += new System.EventHandler(this.lvwDevices_SelectedIndexChanged);
            this.lvwDevices.DoubleClick += new System.EventHandler(this.lvwDevices_DoubleClick);
            // 
            // colDeviceName
            // 
            this.colDeviceName.Text = "Name";
            this.colDeviceName.Width = 245;
            // 
            // colDeviceTimer
            // 
            this.colDeviceTimer.Text = "Autonomous Timer";
            this.colDeviceTimer.Width = 132;
            // 
            // ctxtDevice
            // 
            this.ctxtDevice.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDeviceConnect,
            this.tsmiDeviceSep,
            this.tsmiDeviceDiagnostics,
            this.tsmiDeviceRename,
            this.tsmiDeviceTimer,
            this.tsmiDevicePollingSettings});
            this.ctxtDevice.Name = "ctxtDevice";
            this.ctxtDevice.Size = new System.Drawing.Size(157, 120);
            this.ctxtDevice.Opening += new System.ComponentModel.CancelEventHandler(this.ctxtDevice_Opening);
            // 
            // tsmiDeviceConnect
            // 
            this.tsmiDeviceConnect.Name = "tsmiDeviceConnect";
            this.tsmiDeviceConnect.Size = new System.Drawing.Size(156, 22);
            this.tsmiDeviceConnect.Text = "Connect";
            this.tsmiDeviceConnect.Click += new System.EventHandler(this.tsmiDeviceConnect_Click);
            // 
            // tsmiDeviceDiagnostics
            // 
            this.tsmiDeviceDiagnostics.Image = global::CALLEMEX.JalviRen.Properties.Resources.Edit;
            this.tsmiDeviceDiagnostics.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.tsmiDeviceDiagnostics.Name = "tsmiDeviceDiagnostics";
            this.tsmiDeviceDiagnostics.Size = new System.Drawing.Size(156, 22);
            this.tsmiDeviceDiagnostics.Text = "Diagnostics";
            this.tsmiDeviceDiagnostics.Click += new System.EventHandler(this.tsmiDeviceDiagnostics_Click);
            // 
            // tsmiDeviceRename
            // 
            this.tsmiDeviceRename.Image = global::CALLEMEX.JalviRen.Properties.Resources.Rename;
            this.tsmiDeviceRename.Name = "tsmiDeviceRename";
            this.tsmiDeviceRename.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.tsmiDeviceRename.Size = new System.Drawing.Size(156, 22);
            this.tsmiDeviceRename.Text = "Rename";
            this.tsmiDeviceRename.Click += new System.EventHandler(this.tsmiDeviceRename_Click);
            // 
            // tsmiDeviceTimer
            // 
            this.tsmiDeviceTimer.Enabled = false;
            this.tsmiDeviceTimer.Image = global::CALLEMEX.JalviRen.Properties.Resources.Alarm;
            this.tsmiDeviceTimer.Name = "tsmiDeviceTimer";
            this.tsmiDeviceTimer.Size = new System.Drawing.Size(156, 22);
            this.tsmiDeviceTimer.Text = "Change Timer";
            this.tsmiDeviceTimer.Click += new System.EventHandler(this.tsbDeviceTimer_Click);
            // 
            // tsmiDevicePollingSettings
            // 
            this.tsmiDevicePollingSettings.Enabled = false;
            this.tsmiDevicePollingSettings.Name = "tsmiDevicePollingSettings";
            this.tsmiDevicePollingSettings.Size = new System.Drawing.Size(156, 22);
            this.tsmiDevicePollingSettings.Text = "Polling Settings";
            this.tsmiDevicePollingSettings.Visible = false;
            this.tsmiDevicePollingSettings.Click += new System.EventHandler(this.tsmiDevicePollingSettings_Click);
            // 
            // tabGateway
            // 
            this.tabGateway.Controls.Add(this.bShutdown);
            this.tabGateway.Controls.Add(tableGateway);
            this.tabGateway.Controls.Add(this.btnSync);
            this.tabGateway.Controls.Add(this.jobControl1);
            this.tabGateway.ImageIndex = 14;
            this.tabGateway.Location = new System.Drawing.Point(4, 23);
            this.tabGateway.Name = "tabGateway";
            this.tabGateway.Padding = new System.Windows.Forms.Padding(3);
            this.tabGateway.Size = new System.Drawing.Size(799, 369);
            this.tabGateway.TabIndex = 3;
            this.tabGateway.Text = "Jobs";
            this.tabGateway.UseVisualStyleBackColor = true;
            // 
            // bShutdown
            // 
            this.bShutdown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bShutdown.Image = global::CALLEMEX.JalviRen.Properties.Resources.Shutdown;
            this.bShutdown.Location = new System.Drawing.Point(659, 302);
            this.bShutdown.Name = "bShutdown";
            this.bShutdown.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.bShutdown.Size = new System.Drawing.Size(127, 46);
            this.bShutdown.TabIndex = 3;
            this.bShutdown.Text = "Shutdown";
            this.bShutdown.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bShutdown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.bShutdown.UseVisualStyleBackColor = true;
            this.bShutdown.Click += new System.EventHandler(this.bShutdown_Click);
            // 
            // btnSync
            // 
            this.btnSync.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSync.Image = global::CALLEMEX.JalviRen.Properties.Resources.Refresh32;
            this.btnSync.Location = new System.Drawing.Point(523, 302);
            this.btnSync.Name = "btnSync";
            this.btnSync.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.btnSync.Size = new System.Drawing.Size(130, 46);
            this.btnSync.TabIndex = 2;
            this.btnSync.Text = "Sync";
            this.btnSync.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSync.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSync.UseVisualStyleBackColor = true;
            this.btnSync.Click += new System.EventHandler(this.menuAnalyticsSync_Click);
            // 
            // jobControl1
            // 
            this.jobControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.jobControl1.Location = new System.Drawing.Point(17, 11);
            this.jobControl1.Name = "jobControl1";
            this.jobControl1.Size = new System.Drawing.Size(500, 337);
            this.jobControl1.TabIndex = 0;
            this.jobControl1.JobPasted += new System.EventHandler<CALLEMEX.JalviRen.UI.Controls.JobPastedEventArgs>(this.jobControl1_JobPasted);
            // 
            // colEventTimeCleared
            // 
            this.colEventTimeCleared.Text = "Time Cleared";
            this.colEventTimeCleared.Width = 122;
            // 
            // menu
            // 
            this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            menuFile,
            menuEdit,
            this.menuMonitor,
            menuAnalytics,
            menuHelp});
            this.menu.Location = new System.Drawing.Point(0, 0);
            this.menu.Name = "menu";
            this.menu.Size = new System.Drawing.Size(807, 24);
            this.menu.TabIndex = 0;
            this.menu.Text = "menuStrip1";
            // 
            // menuMonitor
            // 
            this.menuMonitor.Name = "menuMonitor";
            this.menuMonitor.Size = new System.Drawing.Size(62, 20);
            this.menuMonitor.Text = "&Monitor";
            // 
            // tabEvents
            // 
            this.tabEvents.Controls.Add(this.progressLoadEvents);
            this.tabEvents.Controls.Add(this.lvwEvents);
            this.tabEvents.ImageIndex = 8;
            this.tabEvents.Location = new System.Drawing.Point(4, 23);
            this.tabEvents.Name = "tabEvents";
            this.tabEvents.Size = new System.Drawing.Size(799, 369);
            this.tabEvents.TabIndex = 5;
            this.tabEvents.Text = "Events";
            this.tabEvents.UseVisualStyleBackColor = true;
            // 
            // progressLoadEvents
            // 
            this.progressLoadEvents.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressLoadEvents.Label = null;
            this.progressLoadEvents.Location = new System.Drawing.Point(0, 346);
            this.progressLoadEvents.Name = "progressLoadEvents";
            this.progressLoadEvents.ProgressColor = null;
            this.progressLoadEvents.Size = new System.Drawing.Size(799, 23);
            this.progressLoadEvents.TabIndex = 5;
            this.progressLoadEvents.Visible = false;
            // 
            // lvwEvents
            // 
            this.lvwEvents.AllowColumnReorder = true;
            this.lvwEvents.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvwEvents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader20,
            this.colEventTimeCleared,
            columnHeader11,
            columnHeader13,
            columnHeader12,
            columnHeader14,
            columnHeader23,
            columnHeader21});
            this.lvwEvents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwEvents.FullRowSelect = true;
            this.lvwEvents.Location = new System.Drawing.Point(0, 0);
            this.lvwEvents.Name = "lvwEvents";
            this.lvwEvents.Size = new System.Drawing.Size(799, 369);
            this.lvwEvents.TabIndex = 4;
            this.lvwEvents.UseCompatibleStateImageBehavior = false;
            this.lvwEvents.View = System.Windows.Forms.View.Details;
            this.lvwEvents.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvwEvents_ColumnClick);
            this.lvwEvents.DoubleClick += new System.EventHandler(this.lvwEvents_DoubleClick);
            // 
            // MainTab
            // 
            this.MainTab.Controls.Add(tabNodes);
            this.MainTab.Controls.Add(this.tabEvents);
            this.MainTab.Controls.Add(this.tabDevices);
            this.MainTab.Controls.Add(this.tabGateway);
            this.MainTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainTab.ImageList = this.imageList;
            this.MainTab.ItemSize = new System.Drawing.Size(96, 19);
            this.MainTab.Location = new System.Drawing.Point(0, 24);
            this.MainTab.Multiline = true;
            this.MainTab.Name = "MainTab";
            this.MainTab.SelectedIndex = 0;
            this.MainTab.Size = new System.Drawing.Size(807, 394);
            this.MainTab.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.MainTab.TabIndex = 0;
            this.MainTab.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            this.MainTab.Click += new System.EventHandler(this.tabControl1_Click);
            // 
            // tabDevices
            // 
            this.tabDevices.Controls.Add(this.lvwDevices);
            this.tabDevices.Controls.Add(this.tsDevice);
            this.tabDevices.ImageIndex = 13;
            this.tabDevices.Location = new System.Drawing.Point(4, 23);
            this.tabDevices.Name = "tabDevices";
            this.tabDevices.Padding = new System.Windows.Forms.Padding(3);
            this.tabDevices.Size = new System.Drawing.Size(799, 369);
            this.tabDevices.TabIndex = 6;
            this.tabDevices.Text = "Devices";
            this.tabDevices.UseVisualStyleBackColor = true;
            // 
            // tsDevice
            // 
            this.tsDevice.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbDeviceConnect,
            tssDeviceSeparator,
            this.tsbDeviceDiagnostics,
            this.tsbDeviceRename,
            this.tsbDeviceTimer,
            this.tsbDevicePollingSettings});
            this.tsDevice.Location = new System.Drawing.Point(3, 3);
            this.tsDevice.Name = "tsDevice";
            this.tsDevice.Size = new System.Drawing.Size(793, 25);
            this.tsDevice.TabIndex = 1;
            this.tsDevice.Text = "toolStrip1";
            // 
            // tsbDeviceConnect
            // 
            this.tsbDeviceConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbDeviceConnect.Enabled = false;
            this.tsbDeviceConnect.Image = ((System.Drawing.Image)(resources.GetObject("tsbDeviceConnect.Image")));
            this.tsbDeviceConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeviceConnect.Name = "tsbDeviceConnect";
            this.tsbDeviceConnect.Size = new System.Drawing.Size(56, 22);
            this.tsbDeviceConnect.Text = "Connect";
            this.tsbDeviceConnect.Click += new System.EventHandler(this.tsmiDeviceConnect_Click);
            // 
            // tsbDeviceDiagnostics
            // 
            this.tsbDeviceDiagnostics.Enabled = false;
            this.tsbDeviceDiagnostics.Image = global::CALLEMEX.JalviRen.Properties.Resources.Edit;
            this.tsbDeviceDiagnostics.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeviceDiagnostics.Name = "tsbDeviceDiagnostics";
            this.tsbDeviceDiagnostics.Size = new System.Drawing.Size(88, 22);
            this.tsbDeviceDiagnostics.Text = "Diagnostics";
            this.tsbDeviceDiagnostics.Click += new System.EventHandler(this.tsmiDeviceDiagnostics_Click);
            // 
            // tsbDeviceRename
            // 
            this.tsbDeviceRename.Enabled = false;
            this.tsbDeviceRename.Image = global::CALLEMEX.JalviRen.Properties.Resources.Rename;
            this.tsbDeviceRename.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeviceRename.Name = "tsbDeviceRename";
            this.tsbDeviceRename.Size = new System.Drawing.Size(70, 22);
            this.tsbDeviceRename.Text = "Rename";
            this.tsbDeviceRename.Click += new System.EventHandler(this.tsmiDeviceRename_Click);
            // 
            // tsbDeviceTimer
            // 
            this.tsbDeviceTimer.Enabled = false;
            this.tsbDeviceTimer.Image = global::CALLEMEX.JalviRen.Properties.Resources.Alarm;
            this.tsbDeviceTimer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeviceTimer.Name = "tsbDeviceTimer";
            this.tsbDeviceTimer.Size = new System.Drawing.Size(102, 22);
            this.tsbDeviceTimer.Text = "Change Timer";
            this.tsbDeviceTimer.Click += new System.EventHandler(this.tsbDeviceTimer_Click);
            // 
            // tsbDevicePollingSettings
            // 
            this.tsbDevicePollingSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbDevicePollingSettings.Enabled = false;
            this.tsbDevicePollingSettings.Image = ((System.Drawing.Image)(resources.GetObject("tsbDevicePollingSettings.Image")));
            this.tsbDevicePollingSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDevicePollingSettings.Name = "tsbDevicePollingSettings";
            this.tsbDevicePollingSettings.Size = new System.Drawing.Size(93, 22);
            this.tsbDevicePollingSettings.Text = "Polling Settings";
            this.tsbDevicePollingSettings.Visible = false;
            this.tsbDevicePollingSettings.Click += new System.EventHandler(this.tsmiDevicePollingSettings_Click);
            // 
            // timerCountdownExport
            // 
            this.timerCountdownExport.Interval = 1000;
            this.timerCountdownExport.Tick += new System.EventHandler(this.timerCountdownExport_Tick);
            // 
            // bgLoadEvents
            // 
            this.bgLoadEvents.WorkerReportsProgress = true;
            this.bgLoadEvents.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgLoadEvents_DoWork);
            this.bgLoadEvents.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgLoadEvents_ProgressChanged);
            this.bgLoadEvents.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgLoadEvents_RunWorkerCompleted);
            // 
            // imageListTouch
            // 
            this.imageListTouch.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTouch.ImageStream")));
            this.imageListTouch.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTouch.Images.SetKeyName(0, "WiDAQ.png");
            this.imageListTouch.Images.SetKeyName(1, "WiDAQ_alarm.png");
            this.imageListTouch.Images.SetKeyName(2, "WiDAQ.ico");
            this.imageListTouch.Images.SetKeyName(3, "Sensor.ico");
            this.imageListTouch.Images.SetKeyName(4, "Sensor_offline.ico");
            this.imageListTouch.Images.SetKeyName(5, "Sensor_reading.ico");
            this.imageListTouch.Images.SetKeyName(6, "Sensor_autonomous_reading.ico");
            this.imageListTouch.Images.SetKeyName(7, "CALLEMEX.ico");
            this.imageListTouch.Images.SetKeyName(8, "Alarm_new.ico");
            this.imageListTouch.Images.SetKeyName(9, "Alarm.ico");
            this.imageListTouch.Images.SetKeyName(10, "Group.ico");
            // 
            // trayIcon
            // 
            this.trayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("trayIcon.Icon")));
            this.trayIcon.Text = "JalviRen";
            this.trayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.trayIcon_DoubleClick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(807, 442);
            this.Controls.Add(this.MainTab);
            this.Controls.Add(statusStrip);
            this.Controls.Add(this.menu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menu;
            this.MinimumSize = new System.Drawing.Size(746, 417);
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "JalviRen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            tabNodes.ResumeLayout(false);
            tabNodes.PerformLayout();
            this.splitContainerAlarmsPane.Panel1.ResumeLayout(false);
            this.splitContainerAlarmsPane.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAlarmsPane)).EndInit();
            this.splitContainerAlarmsPane.ResumeLayout(false);
            this.splitContainerTimeGraph.Panel1.ResumeLayout(false);
            this.splitContainerTimeGraph.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTimeGraph)).EndInit();
            this.splitContainerTimeGraph.ResumeLayout(false);
            this.splitContainerNodeSelection.Panel1.ResumeLayout(false);
            this.splitContainerNodeSelection.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerNodeSelection)).EndInit();
            this.splitContainerNodeSelection.ResumeLayout(false);
            this.ctxtGrouping.ResumeLayout(false);
            this.ctxtSensor.ResumeLayout(false);
            this.tsSensors.ResumeLayout(false);
            this.tsSensors.PerformLayout();
            tableGateway.ResumeLayout(false);
            tableGateway.PerformLayout();
            this.ctxtDevice.ResumeLayout(false);
            this.tabGateway.ResumeLayout(false);
            this.menu.ResumeLayout(false);
            this.menu.PerformLayout();
            this.tabEvents.ResumeLayout(false);
            this.MainTab.ResumeLayout(false);
            this.tabDevices.ResumeLayout(false);
            this.tabDevices.PerformLayout();
            this.tsDevice.ResumeLayout(false);
            this.tsDevice.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Designer Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusExport;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBarExport;
        private System.Windows.Forms.ToolStripStatusLabel tsslProject;
        private System.Windows.Forms.ToolStripStatusLabel tsslGateway;
        private System.Windows.Forms.ToolStripStatusLabel tsslActiveJob;
        private System.Windows.Forms.ToolStripStatusLabel tsslErrors;
        private System.Windows.Forms.ToolStripMenuItem menuFileNew;
        private System.Windows.Forms.ToolStripMenuItem menuFileNewNode;
        private System.Windows.Forms.ToolStripMenuItem menuFileNewSensor;
        private System.Windows.Forms.ToolStripMenuItem menuFileNewGroup;
        private System.Windows.Forms.ToolStripMenuItem menuFileImport;
        private System.Windows.Forms.ToolStripMenuItem menuFileSchemaImport;
        private System.Windows.Forms.ToolStripMenuItem menuViewAlarms;
        private System.Windows.Forms.ToolStripMenuItem menuViewRelays;
        private System.Windows.Forms.ToolStripMenuItem menuViewDebugLog;
        private System.Windows.Forms.ToolStripMenuItem menuViewTouchscreen;
        private System.Windows.Forms.SplitContainer splitContainerAlarmsPane;
        private System.Windows.Forms.SplitContainer splitContainerTimeGraph;
        private System.Windows.Forms.SplitContainer splitContainerNodeSelection;
        private System.Windows.Forms.ListView lvwGrouping;
        private System.Windows.Forms.ColumnHeader colGroupingID;
        private System.Windows.Forms.ColumnHeader colGroupingState;
        private System.Windows.Forms.ColumnHeader colGroupingFirmware;
        private System.Windows.Forms.ColumnHeader colGroupingHardware;
        private System.Windows.Forms.ColumnHeader colGroupingBootloader;
        private System.Windows.Forms.ContextMenuStrip ctxtGrouping;
        private System.Windows.Forms.ToolStripMenuItem tsmiConfigureNode;
        private System.Windows.Forms.ToolStripSeparator tsmiSepGrouping2;
        private System.Windows.Forms.ToolStripMenuItem tsmiNetworkMsg;
        private System.Windows.Forms.ToolStripMenuItem tsmiEnterDiagnostics;
        private System.Windows.Forms.ToolStripMenuItem tsmiTransmitLog;
        private System.Windows.Forms.ToolStripMenuItem tsmiResetNode;
        private System.Windows.Forms.ToolStripMenuItem tsmiNetworkMsgClear;
        private System.Windows.Forms.ToolStripSeparator tsmiSepGrouping3;
        private System.Windows.Forms.ToolStripMenuItem tsmiGroupingRename;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopyNode;
        private System.Windows.Forms.ToolStripMenuItem tsmiPasteNode;
        private System.Windows.Forms.ToolStripMenuItem tsmiPasteAsNewNode;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteGrouping;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteGroupingData;
        private System.Windows.Forms.ToolStripSeparator tsmiSepGrouping;
        private System.Windows.Forms.ToolStripMenuItem tsmiDefaultNode;
        private System.Windows.Forms.ToolStripMenuItem tsmiDefaultNodeSet;
        private System.Windows.Forms.ToolStripMenuItem tsmiDefaultNodeClear;
        private System.Windows.Forms.ImageList imageList;
        private CALLEMEX.JalviRen.UI.Controls.SensorListView slvSensors;
        private System.Windows.Forms.ContextMenuStrip ctxtSensor;
        private System.Windows.Forms.ToolStripMenuItem tsmiSensorConfigure;
        private System.Windows.Forms.ToolStripMenuItem tsmiSensorCalibrate;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewGraph;
        private System.Windows.Forms.ToolStripMenuItem tsmiTimeGraph;
        private System.Windows.Forms.ToolStripMenuItem tsmiGroup;
        private System.Windows.Forms.ToolStripMenuItem tsmiCtxtNewGroup;
        private System.Windows.Forms.ToolStripSeparator tsmiCtxtGroupSep;
        private System.Windows.Forms.ToolStripMenuItem tsmiSensorAlarms;
        private System.Windows.Forms.ToolStripMenuItem tsmiCtxtNewAlarm;
        private System.Windows.Forms.ToolStripSeparator tsmiCtxtAlarmSep;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteMenu;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteSensor;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteSensorData;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteSensorEvents;
        private CALLEMEX.JalviRen.UI.Controls.Dashboard dashboard;
        private CALLEMEX.Common.UI.Controls.TimeGraph timeGraph;
        private CALLEMEX.JalviRen.UI.Controls.SensorAlarmBinder sensorAlarmBinder;
        private System.Windows.Forms.ToolStrip tsSensors;
        private System.Windows.Forms.ToolStripDropDownButton tsddbNew;
        private System.Windows.Forms.ToolStripSeparator tsSep3;
        private System.Windows.Forms.ToolStripButton tsbShowAlarmsPane;
        private System.Windows.Forms.ToolStripDropDownButton tsddbViewingOptions;
        private System.Windows.Forms.ToolStripMenuItem browseByToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiGroupByNode;
        private System.Windows.Forms.ToolStripMenuItem tsmiGroupByGroup;
        private System.Windows.Forms.ToolStripMenuItem sensorViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiListView;
        private System.Windows.Forms.ToolStripMenuItem tsmiDashboardView;
        private System.Windows.Forms.ToolStripMenuItem tsmiRawData;
        private System.Windows.Forms.ToolStripButton tsbShowTimegraph;
        private System.Windows.Forms.Label lblGatewayTotalSensors;
        private System.Windows.Forms.Label lblGatewayActiveAlarms;
        private System.Windows.Forms.Label lblLastExported;
        private System.Windows.Forms.Label lblExportQueue;
        private System.Windows.Forms.ToolStripMenuItem menuAnalyticsSync;
        private System.Windows.Forms.ToolStripMenuItem menuAnalyticsImportJobs;
        private System.Windows.Forms.ToolStripMenuItem menuAnalyticsCommission;
        private System.Windows.Forms.ToolStripMenuItem menuAnalyticsDecommission;
        private System.Windows.Forms.ToolStripMenuItem menuAnalyticsRegister;
        private System.Windows.Forms.ToolStripMenuItem menuHelpCheckForUpdates;
        private System.Windows.Forms.ToolStripSeparator tsmiDeviceSep;
        private System.Windows.Forms.ListView lvwDevices;
        private System.Windows.Forms.ColumnHeader colDeviceName;
        private System.Windows.Forms.ColumnHeader colDeviceTimer;
        private System.Windows.Forms.ContextMenuStrip ctxtDevice;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeviceConnect;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeviceDiagnostics;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeviceRename;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeviceTimer;
        private System.Windows.Forms.ToolStripMenuItem tsmiDevicePollingSettings;
        private System.Windows.Forms.TabPage tabGateway;
        private System.Windows.Forms.Button bShutdown;
        private System.Windows.Forms.Button btnSync;
        private CALLEMEX.JalviRen.UI.Controls.JobControl jobControl1;
        private System.Windows.Forms.ColumnHeader colEventTimeCleared;
        private System.Windows.Forms.MenuStrip menu;
        private System.Windows.Forms.ToolStripMenuItem menuMonitor;
        private System.Windows.Forms.TabPage tabEvents;
        private CALLEMEX.Common.UI.Controls.LabelProgressBar progressLoadEvents;
        private System.Windows.Forms.ListView lvwEvents;
        private System.Windows.Forms.TabControl MainTab;
        private System.Windows.Forms.TabPage tabDevices;
        private System.Windows.Forms.ToolStrip tsDevice;
        private System.Windows.Forms.ToolStripButton tsbDeviceConnect;
        private System.Windows.Forms.ToolStripButton tsbDeviceDiagnostics;
        private System.Windows.Forms.ToolStripButton tsbDeviceRename;
        private System.Windows.Forms.ToolStripButton tsbDeviceTimer;
        private System.Windows.Forms.ToolStripButton tsbDevicePollingSettings;
        private System.Windows.Forms.Timer timerCountdownExport;
        private System.ComponentModel.BackgroundWorker bgLoadEvents;
        private System.Windows.Forms.ImageList imageListTouch;
        private System.Windows.Forms.NotifyIcon trayIcon;

        #endregion
    }
}

#pragma warning restore 1591

-- Schema of a new JalviRen database (SQL Server Compact), run by Database.CheckAndCreateDB.
-- It creates the tables the entities in DB/ map, at the schema version of the program, so
-- the DBUpdate steps only run on databases made by older versions.

CREATE TABLE [Job] (
    [ID] int NOT NULL PRIMARY KEY,
    [AnalyticsID] int NULL,
    [Name] nvarchar(1023) NULL,
    [Created] datetime NOT NULL,
    [Modified] datetime NOT NULL,
    [Address] nvarchar(255) NULL,
    [ContactPerson] nvarchar(255) NULL,
    [ContactPhone] nvarchar(255) NULL,
    [Archived] bit NOT NULL DEFAULT 0
);

CREATE TABLE [Plugin] (
    [ID] int IDENTITY(1,1) PRIMARY KEY,
    [Name] nvarchar(255) NOT NULL,
    [Settings] ntext NULL
);

CREATE TABLE [Device] (
    [ID] int IDENTITY(1,1) PRIMARY KEY,
    [DeviceID] nvarchar(255) NOT NULL,
    [Name] nvarchar(255) NULL,
    [PluginID] int NOT NULL,
    [Settings] ntext NULL,
    [Timer] bigint NULL,
    [PollingMax] int NOT NULL DEFAULT 0
);

-- Rows added by raw SQL without Hidden, Created or Modified get the defaults.
CREATE TABLE [Node] (
    [ID] int IDENTITY(1,1) PRIMARY KEY,
    [AnalyticsID] int NULL,
    [JobID] int NOT NULL,
    [PhyID] int NOT NULL,
    [Name] nvarchar(55) NULL,
    [HardwareVersion] int NULL,
    [FirmwareVersion] int NULL,
    [BootloaderVersion] int NULL,
    [DeviceID] int NULL,
    [Timer] bigint NULL,
    [Hidden] bit NOT NULL DEFAULT 0,
    [Created] datetime NOT NULL DEFAULT GETDATE(),
    [Modified] datetime NOT NULL DEFAULT GETDATE()
);

CREATE TABLE [SensorTypeCategory] (
    [ID] int NOT NULL PRIMARY KEY,
    [Name] nvarchar(64) NOT NULL
);

CREATE TABLE [SensorType] (
    [ID] tinyint NOT NULL PRIMARY KEY,
    [Name] nvarchar(64) NOT NULL,
    [PowerConsumption] int NOT NULL,
    [AllowTempComp] bit NOT NULL,
    [IsTemperature] bit NOT NULL,
    [SensorTypeCategoryID] int NOT NULL DEFAULT 0,
    [Unit] nvarchar(12) NULL
);

CREATE TABLE [WoodTypeCategory] (
    [ID] int NOT NULL PRIMARY KEY,
    [Name] nvarchar(100) NOT NULL
);

CREATE TABLE [WoodTypes] (
    [ID] int NOT NULL PRIMARY KEY,
    [Name] nvarchar(100) NOT NULL,
    [Value1] numeric(20,18) NOT NULL,
    [Value2] numeric(20,18) NOT NULL,
    [WoodTypeCategoryID] int NULL
);

CREATE TABLE [Sensor] (
    [ID] int IDENTITY(1,1) PRIMARY KEY,
    [Name] nvarchar(55) NULL,
    [SensorType] tinyint NOT NULL,
    [State] tinyint NOT NULL,
    [PollingFreq] int NOT NULL,
    [Input] tinyint NOT NULL,
    [Comments] nvarchar(255) NULL,
    [WoodTypeID] int NOT NULL,
    [TempSensorID] int NULL,
    [NodeID] int NOT NULL,
    [Created] datetime NOT NULL,
    [Modified] datetime NOT NULL,
    [AnalyticsID] int NULL,
    [Offset] bigint NOT NULL,
    [Custom1] float NOT NULL DEFAULT 0,
    [Custom2] float NOT NULL DEFAULT 0,
    [Custom3] float NOT NULL DEFAULT 0
);

CREATE TABLE [SensorData] (
    [Sensor] int NOT NULL,
    [Date] datetime NOT NULL,
    [Value] bigint NOT NULL,
    [Converted] float NOT NULL,
    [Exported] bit NOT NULL DEFAULT 0,
    CONSTRAINT [PK_SensorData] PRIMARY KEY ([Sensor], [Date])
);

CREATE TABLE [SensorGroup] (
    [GroupID] int IDENTITY(1,1) PRIMARY KEY,
    [GroupName] nvarchar(100) NOT NULL,
    [JobID] int NOT NULL,
    [AnalyticsID] int NULL,
    [Created] datetime NOT NULL,
    [Modified] datetime NOT NULL
);

CREATE TABLE [SensorGroupRel] (
    [SensorID] int NOT NULL,
    [SensorGroupID] int NOT NULL,
    CONSTRAINT [PK_SensorGroupRel] PRIMARY KEY ([SensorID], [SensorGroupID])
);

CREATE TABLE [AlarmOperator] (
    [ID] tinyint NOT NULL PRIMARY KEY,
    [SqlOperator] nvarchar(2) NOT NULL
);

CREATE TABLE [Alarm] (
    [AlarmID] int IDENTITY(1,1) PRIMARY KEY,
    [AlarmName] nvarchar(100) NOT NULL,
    [OnValue] float NOT NULL,
    [OffValue] float NOT NULL,
    [WarningLevel] int NOT NULL,
    [UseRawData] tinyint NOT NULL,
    [OnSeconds] int NOT NULL,
    [OffSeconds] int NOT NULL,
    [OnOperator] tinyint NOT NULL,
    [OffOperator] tinyint NOT NULL,
    [AnalyticsID] int NULL,
    [Created] datetime NOT NULL,
    [Modified] datetime NOT NULL
);

CREATE TABLE [SensorAlarm] (
    [ID] int IDENTITY(1,1) PRIMARY KEY,
    [SensorID] int NOT NULL,
    [AlarmID] int NOT NULL
);

CREATE TABLE [Event] (
    [ID] int IDENTITY(1,1) PRIMARY KEY,
    [AnalyticsID] int NULL,
    [SensorAlarmID] int NOT NULL,
    [OnDate] datetime NOT NULL,
    [OffDate] datetime NULL,
    [ManualClear] bit NOT NULL DEFAULT 0
);

CREATE TABLE [Target] (
    [ID] int IDENTITY(1,1) PRIMARY KEY,
    [Name] nvarchar(255) NOT NULL,
    [TriggerOnAll] bit NOT NULL,
    [ClearOnAll] bit NOT NULL
);

CREATE TABLE [SensorAlarmTarget] (
    [SensorAlarmID] int NOT NULL,
    [TargetID] int NOT NULL,
    CONSTRAINT [PK_SensorAlarmTarget] PRIMARY KEY ([SensorAlarmID], [TargetID])
);

CREATE TABLE [Action] (
    [ID] int IDENTITY(1,1) PRIMARY KEY,
    [Name] nvarchar(255) NOT NULL,
    [Settings] ntext NULL
);

CREATE TABLE [TargetAction] (
    [ID] int IDENTITY(1,1) PRIMARY KEY,
    [TargetID] int NOT NULL,
    [ActionID] int NOT NULL,
    [Settings] ntext NULL
);

CREATE TABLE [Monitor] (
    [ID] varbinary(16) NOT NULL PRIMARY KEY,
    [Settings] ntext NULL
);

CREATE TABLE [Relay] (
    [ID] int IDENTITY(1,1) PRIMARY KEY,
    [PortName] nvarchar(64) NOT NULL
);

CREATE TABLE [RelayOutput] (
    [RelayID] int NOT NULL,
    [OutputNumber] int NOT NULL,
    [InitialState] tinyint NOT NULL,
    CONSTRAINT [PK_RelayOutput] PRIMARY KEY ([RelayID], [OutputNumber])
);

CREATE TABLE [DialupEntry] (
    [DialOrder] int NOT NULL PRIMARY KEY,
    [Name] nvarchar(64) NULL,
    [UserName] nvarchar(64) NULL,
    [Password] nvarchar(64) NULL
);

CREATE TABLE [User] (
    [ID] int IDENTITY(1,1) PRIMARY KEY,
    [Name] nvarchar(64) NOT NULL
);

CREATE TABLE [Settings] (
    [Name] nvarchar(64) NOT NULL PRIMARY KEY,
    [Value] nvarchar(4000) NULL
);

-- The default job (ID 0) cannot be renamed or deleted; new jobs are numbered from NextJobID.
-- CheckAndCreateDB stamps its Created and Modified, and those of every node and sensor.
INSERT INTO [Job] ([ID], [Name], [Created], [Modified], [Archived]) VALUES (0, 'Default', GETDATE(), GETDATE(), 0);

-- The default node schema of job 0 (PhyID -1), hidden from the node lists.
INSERT INTO [Node] ([JobID], [PhyID], [Name], [Hidden], [Created], [Modified]) VALUES (0, -1, 'Default', 1, GETDATE(), GETDATE());

-- The node clipboard of job 0 (PhyID 0), hidden from the node lists; copy and paste use it.
INSERT INTO [Node] ([JobID], [PhyID], [Name], [Hidden], [Created], [Modified]) VALUES (0, 0, 'Clipboard', 1, GETDATE(), GETDATE());

-- One row per AlarmOperatorEnum value.
INSERT INTO [AlarmOperator] ([ID], [SqlOperator]) VALUES (0, '<');
INSERT INTO [AlarmOperator] ([ID], [SqlOperator]) VALUES (1, '<=');
INSERT INTO [AlarmOperator] ([ID], [SqlOperator]) VALUES (2, '=');
INSERT INTO [AlarmOperator] ([ID], [SqlOperator]) VALUES (3, '<>');
INSERT INTO [AlarmOperator] ([ID], [SqlOperator]) VALUES (4, '>=');
INSERT INTO [AlarmOperator] ([ID], [SqlOperator]) VALUES (5, '>');

-- One row per SensorTypeCategoryEnum value.
INSERT INTO [SensorTypeCategory] ([ID], [Name]) VALUES (0, '');
INSERT INTO [SensorTypeCategory] ([ID], [Name]) VALUES (1, 'Moisture');
INSERT INTO [SensorTypeCategory] ([ID], [Name]) VALUES (2, 'Temperature');
INSERT INTO [SensorTypeCategory] ([ID], [Name]) VALUES (3, 'Humidity');
INSERT INTO [SensorTypeCategory] ([ID], [Name]) VALUES (4, 'Pressure');
INSERT INTO [SensorTypeCategory] ([ID], [Name]) VALUES (5, 'Power');
INSERT INTO [SensorTypeCategory] ([ID], [Name]) VALUES (6, 'Other');
INSERT INTO [SensorTypeCategory] ([ID], [Name]) VALUES (7, 'CO2');
INSERT INTO [SensorTypeCategory] ([ID], [Name]) VALUES (8, 'Custom');
INSERT INTO [SensorTypeCategory] ([ID], [Name]) VALUES (9, 'Incline');

-- One row per SensorTypeEnum value that the engine converts.
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (0, 'Unspecified', 0, 0, 0, 0, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (1, 'Room Temperature', 0, 0, 1, 2, N'°C');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (2, 'Wood Moisture', 0, 1, 0, 1, N'%');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (3, 'Temperature', 0, 0, 1, 2, N'°C');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (4, 'Custom', 0, 0, 0, 8, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (5, 'Lux', 0, 0, 0, 6, N'lx');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (6, 'Light', 0, 0, 0, 6, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (7, 'Power', 0, 0, 0, 5, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (8, 'Relative Humidity', 0, 0, 0, 3, N'%RH');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (9, 'Temperature 4-20 mA', 0, 0, 1, 2, N'°C');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (10, 'CO2', 0, 0, 0, 7, N'ppm');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (11, 'Battery Voltage', 0, 0, 0, 5, N'V');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (12, 'IAQ Index', 0, 0, 0, 6, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (13, 'Gas Resistance', 0, 0, 0, 6, N'Ohm');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (14, 'VOC Meter', 0, 0, 0, 6, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (15, 'GP2Y1080 VOC 0-2500', 0, 1, 0, 6, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (16, 'GP2Y1087 Dust 0-2500', 0, 1, 0, 6, N'ug/m3');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (17, 'Differential Pressure', 0, 0, 0, 4, N'Pa');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (18, 'Type 18', 0, 0, 0, 6, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (19, 'Thermistor', 0, 0, 1, 2, N'°C');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (20, '10K Thermistor', 0, 0, 1, 2, N'°C');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (21, 'IAQ Pressure', 0, 0, 0, 4, N'Pa');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (22, 'Color Classifier', 0, 0, 0, 6, N'%');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (23, 'Proximity', 0, 0, 0, 6, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (24, 'Absolute Humidity', 0, 0, 0, 3, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (25, 'Absolute Pressure', 0, 0, 0, 4, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (26, 'GP2Y1087 Dust 0-2500 mg/m3', 0, 1, 0, 6, N'mg/m3');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (27, 'IAQ Status', 0, 0, 0, 6, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (28, 'IAQ SO2', 0, 0, 0, 9, N'°');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (29, 'OSB Moisture', 0, 0, 0, 1, N'%');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (30, 'Borate Wood Moisture', 0, 0, 0, 1, N'%');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (31, 'Type 31', 0, 0, 0, 6, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (32, 'IAQ Current', 0, 0, 0, 6, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (33, 'IAQ Custom Function', 0, 0, 0, 8, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (34, 'Wood Moisture 1A', 0, 0, 0, 1, N'%');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (35, 'Absolute Pressure 102A', 0, 0, 0, 4, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (36, 'Wood Temperature 1A', 0, 0, 1, 2, N'°C');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (37, 'Gypsum Moisture', 0, 0, 0, 1, N'%');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (38, 'Accelerometer', 0, 0, 0, 6, N'');

-- Wood types the engine names. -1 is the wood type of sensors that have none; the species
-- correction of the others is the neutral one (Value1 = 1, Value2 = 0).
INSERT INTO [WoodTypes] ([ID], [Name], [Value1], [Value2], [WoodTypeCategoryID]) VALUES (-1, 'None', 1, 0, NULL);
INSERT INTO [WoodTypes] ([ID], [Name], [Value1], [Value2], [WoodTypeCategoryID]) VALUES (26, 'Gypsum', 1, 0, NULL);
INSERT INTO [WoodTypes] ([ID], [Name], [Value1], [Value2], [WoodTypeCategoryID]) VALUES (27, 'Borate Treated (Native)', 1, 0, NULL);
INSERT INTO [WoodTypes] ([ID], [Name], [Value1], [Value2], [WoodTypeCategoryID]) VALUES (28, 'Borate Treated (Formosan)', 1, 0, NULL);
INSERT INTO [WoodTypes] ([ID], [Name], [Value1], [Value2], [WoodTypeCategoryID]) VALUES (29, 'OSB (Research)', 1, 0, NULL);
INSERT INTO [WoodTypes] ([ID], [Name], [Value1], [Value2], [WoodTypeCategoryID]) VALUES (30, 'DF Corrected OSB', 1, 0, NULL);
INSERT INTO [WoodTypes] ([ID], [Name], [Value1], [Value2], [WoodTypeCategoryID]) VALUES (31, 'Custom A and B', 1, 0, NULL);

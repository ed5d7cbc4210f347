-- Keeps the settings that AppSettings reads (and AutonomousTimer, which 1.0.0.788 moves to Device.Timer).
DELETE FROM [Settings] WHERE [Name] NOT IN ('GatewayID', 'GatewayName', 'GatewayModified', 'CheckAlarms',
    'ScheduledExportEnabled', 'ScheduledExportLast', 'ScheduledExportFrequency', 'ScheduledExportDelete',
    'ScheduledExportDeleteWin', 'ConvertedUnconverted', 'UseDialup', 'ActiveJobID', 'NextJobID', 'ShowAlarmsTab',
    'ReportOhms', 'UpdatedScheduledExport', 'SMTPServer', 'SMTPCredentials', 'EmailFromAddress',
    'LiveAutoupdatesEnabled', 'GatewayKey', 'AnalyticsProjectID', 'AnalyticsProjectName', 'AutonomousTimer',
    'CheckForUpdatesOnStart', 'TouchUI', 'MinimizeToTray', 'LaunchOnStart', 'DBVersion', 'PreventSleep',
    'ShowTimeGraph', 'SensorView', 'ShowShutdownButton', 'EnableIcmpPing', 'DelOldRdgs', 'APIServerName');

-- Pressure sensor types (their category column comes with 1.0.0.781).
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [Unit]) VALUES (17, 'Differential Pressure', 0, 0, 0, 'Pa');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [Unit]) VALUES (21, 'IAQ Pressure', 0, 0, 0, 'Pa');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [Unit]) VALUES (25, 'Absolute Pressure', 0, 0, 0, '');

INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (11, 'Battery Voltage', 0, 0, 0, 5, N'V');

INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (34, 'Wood Moisture 1A', 0, 0, 0, 1, N'%');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (35, 'Absolute Pressure 102A', 0, 0, 0, 4, N'');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (36, 'Wood Temperature 1A', 0, 0, 1, 2, N'°C');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (37, 'Gypsum Moisture', 0, 0, 0, 1, N'%');
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [SensorTypeCategoryID], [Unit]) VALUES (38, 'Accelerometer', 0, 0, 0, 6, N'');

-- The custom sensor type converts with Custom1 * x * x + Custom2 * x + Custom3.
ALTER TABLE [Sensor] ADD [Custom1] float NOT NULL DEFAULT 0;
ALTER TABLE [Sensor] ADD [Custom2] float NOT NULL DEFAULT 0;
ALTER TABLE [Sensor] ADD [Custom3] float NOT NULL DEFAULT 0;
INSERT INTO [SensorType] ([ID], [Name], [PowerConsumption], [AllowTempComp], [IsTemperature], [Unit]) VALUES (4, 'Custom', 0, 0, 0, '');

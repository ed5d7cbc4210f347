-- Sensor type names may not hold double quotes.
UPDATE [SensorType] SET [Name] = REPLACE([Name], '"', '');

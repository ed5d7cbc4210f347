UPDATE [SensorType] SET [Unit] = N'°C' WHERE [IsTemperature] = 1;

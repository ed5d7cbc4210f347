-- Readings that were never converted cannot be shown or exported.
DELETE FROM [SensorData] WHERE [Converted] IS NULL;

-- Value is a bigint, so readings no longer overflow into a second column.
ALTER TABLE [SensorData] DROP COLUMN [Overflow];

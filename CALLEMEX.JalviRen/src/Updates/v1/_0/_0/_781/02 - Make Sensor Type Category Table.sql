-- Sensor types get a category, which decides how their gauge is drawn.
CREATE TABLE [SensorTypeCategory] (
    [ID] int NOT NULL PRIMARY KEY,
    [Name] nvarchar(64) NOT NULL
);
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
ALTER TABLE [SensorType] ADD [SensorTypeCategoryID] int NOT NULL DEFAULT 0;
UPDATE [SensorType] SET [SensorTypeCategoryID] = 1 WHERE [ID] IN (2, 29, 30, 34, 37);
UPDATE [SensorType] SET [SensorTypeCategoryID] = 2 WHERE [ID] IN (1, 3, 9, 19, 20, 36);
UPDATE [SensorType] SET [SensorTypeCategoryID] = 3 WHERE [ID] IN (8, 24);
UPDATE [SensorType] SET [SensorTypeCategoryID] = 4 WHERE [ID] IN (17, 21, 25, 35);
UPDATE [SensorType] SET [SensorTypeCategoryID] = 5 WHERE [ID] IN (7, 11);
UPDATE [SensorType] SET [SensorTypeCategoryID] = 6 WHERE [ID] IN (5, 6, 12, 13, 14, 15, 16, 18, 22, 23, 26, 27, 31, 32, 38);
UPDATE [SensorType] SET [SensorTypeCategoryID] = 7 WHERE [ID] IN (10);
UPDATE [SensorType] SET [SensorTypeCategoryID] = 8 WHERE [ID] IN (4, 33);
UPDATE [SensorType] SET [SensorTypeCategoryID] = 9 WHERE [ID] IN (28);

INSERT INTO [WoodTypes] ([ID], [Name], [Value1], [Value2], [WoodTypeCategoryID]) VALUES (30, 'DF Corrected OSB', 1, 0, NULL);

ALTER TABLE [Device] ADD [PollingMax] int NOT NULL DEFAULT 0;

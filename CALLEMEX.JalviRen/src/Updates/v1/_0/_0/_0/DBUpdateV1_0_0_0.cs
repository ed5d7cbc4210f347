/*
 * Brings a database to version 1.0.0.0. First it moves the stored timestamps in SensorData, Job,
 * Node, Sensor, SensorGroup and Event, plus the GatewayModified and ScheduledExportLast settings,
 * back by the machine's UTC offset. It then runs six embedded SQL scripts in numbered order. Every
 * command is given conn and tx, so all steps share the caller's transaction.
 */
using System;
using System.Globalization;
using System.Data.SqlServerCe;

using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.Updates.v1._0._0._0
{
    class DBUpdateV1_0_0_0 : DBUpdate
    {
        #region Overrides of DBUpdate

        public override Version Version
        {
            get { return new Version(1, 0, 0, 0); }
        }

        public override void Run(SqlCeConnection conn, SqlCeTransaction tx, string productDir)
        {
            // One offset, taken when the update runs, is applied to every row. It is negated so
            // DATEADD subtracts it: at UTC+10 the offset is 600 minutes and offsetMinutes is -600,
            // moving local values ten hours back to UTC. Invariant culture keeps the number plain
            // for the SQL text.
            TimeSpan localUTCOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
            string offsetMinutes = ((int)Math.Round(-localUTCOffset.TotalMinutes)).ToString(CultureInfo.InvariantCulture);

            // [Date] is part of the primary key (Sensor, [Date]). The key is therefore dropped for
            // the shift and re-created right after it, which checks uniqueness again.
            using (SqlCeCommand dropPKCmd = new SqlCeCommand("ALTER TABLE SensorData DROP CONSTRAINT PK_SensorData", conn, tx))
                dropPKCmd.ExecuteNonQuery();

            //then do the date adjustment
            using (SqlCeCommand timeAdjCmd = new SqlCeCommand(String.Format("UPDATE SensorData SET [Date] = DATEADD(minute, {0}, [Date])", offsetMinutes), conn, tx))
            {
                timeAdjCmd.ExecuteNonQuery();
            }

            //add the primary key again
            using (SqlCeCommand addPkCmd = new SqlCeCommand("ALTER TABLE SensorData ADD CONSTRAINT PK_SensorData PRIMARY KEY (Sensor, [Date])", conn, tx))
                addPkCmd.ExecuteNonQuery();

            using (SqlCeCommand tblJobAdjCmd = new SqlCeCommand(String.Format("UPDATE Job SET Created = DATEADD(minute, {0}, Created), Modified = DATEADD(minute, {0}, Modified)", offsetMinutes), conn, tx))
            {
                tblJobAdjCmd.ExecuteNonQuery();
            }

            using (SqlCeCommand tblNodeAdjCmd = new SqlCeCommand(String.Format("UPDATE Node SET Created = DATEADD(minute, {0}, Created), Modified = DATEADD(minute, {0}, Modified)", offsetMinutes), conn, tx))
            {
                tblNodeAdjCmd.ExecuteNonQuery();
            }

            using (SqlCeCommand tblSensorAdjCmd = new SqlCeCommand(String.Format("UPDATE Sensor SET Created = DATEADD(minute, {0}, Created), Modified = DATEADD(minute, {0}, Modified)", offsetMinutes), conn, tx))
            {
                tblSensorAdjCmd.ExecuteNonQuery();
            }

            using (SqlCeCommand tblSensorGroupAdjCmd = new SqlCeCommand(String.Format("UPDATE SensorGroup SET Created = DATEADD(minute, {0}, Created), Modified = DATEADD(minute, {0}, Modified)", offsetMinutes), conn, tx))
            {
                tblSensorGroupAdjCmd.ExecuteNonQuery();
            }

            using (SqlCeCommand tblEventAdjCmd = new SqlCeCommand(String.Format("UPDATE Event SET OnDate = DATEADD(minute, {0}, OnDate)", offsetMinutes), conn, tx))
            {
                tblEventAdjCmd.ExecuteNonQuery();
            }

            // Only rows that have an OffDate are touched; OnDate was shifted on every row above.
            using (SqlCeCommand tblOffEventAdjCmd = new SqlCeCommand(String.Format("UPDATE Event SET OffDate = DATEADD(minute, {0}, OffDate) WHERE OffDate IS NOT NULL", offsetMinutes), conn, tx))
            {
                tblOffEventAdjCmd.ExecuteNonQuery();
            }

            // The setting changes only when it exists and is a string. It is parsed with the
            // current culture, then with the exact pattern dd/MM/yyyy h:mm:ss tt, and if both fail
            // the current local time is used. The value is written back as a DateTime parameter.
            using (SqlCeCommand settingGwModifiedSelect = new SqlCeCommand("SELECT Value FROM Settings WHERE Name = 'GatewayModified'", conn, tx))
            {
                object gwModifiedObj = settingGwModifiedSelect.ExecuteScalar();
                if (gwModifiedObj != null && gwModifiedObj is string)
                {
                    string gwModifiedStr = (string)gwModifiedObj;
                    DateTime gwModifiedDT;
                    if (!DateTime.TryParse(gwModifiedStr, out gwModifiedDT) && !DateTime.TryParseExact(gwModifiedStr, "dd/MM/yyyy h:mm:ss tt", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out gwModifiedDT))
                    {
                        gwModifiedDT = DateTime.Now;
                    }
                    // Subtracting the offset matches the DATEADD on the tables: at UTC+10 the
                    // value moves ten hours back.
                    gwModifiedDT = gwModifiedDT.Subtract(localUTCOffset);

                    //then update setting
                    using (SqlCeCommand settingGwModifiedUpdate = new SqlCeCommand("UPDATE Settings SET Value = @gwModified WHERE Name = 'GatewayModified'", conn, tx))
                    {
                        settingGwModifiedUpdate.Parameters.AddWithValue("@gwModified", gwModifiedDT);
                        settingGwModifiedUpdate.ExecuteNonQuery();
                    }
                }
            }

            // Unlike GatewayModified there is no fallback: a missing, non-string or unparsable
            // value is left unchanged.
            using (SqlCeCommand settingSchedExportSelect = new SqlCeCommand("SELECT Value FROM Settings WHERE Name = 'ScheduledExportLast'", conn, tx))
            {
                object lastExpObj = settingSchedExportSelect.ExecuteScalar();
                DateTime lastExpDT;
                if ((lastExpObj != null) && (lastExpObj is string) && DateTime.TryParse((string)lastExpObj, out lastExpDT))
                {
                    lastExpDT = lastExpDT.Subtract(localUTCOffset);

                    //then update setting
                    using (SqlCeCommand settingSchedExportUpdate = new SqlCeCommand("UPDATE Settings SET Value = @schedExportLast WHERE Name = 'ScheduledExportLast'", conn, tx))
                    {
                        settingSchedExportUpdate.Parameters.AddWithValue("@schedExportLast", lastExpDT);
                        settingSchedExportUpdate.ExecuteNonQuery();
                    }
                }
            }

            // The scripts run after the time shift, in numbered order, on the same connection and
            // transaction.
            SQLScript s;
            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._0.v1._0._0._0.01 - Add Pressure Sensors.sql");
            s.Run(conn, tx);

            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._0.v1._0._0._0.02 - Add PollingMax Per Device.sql");
            s.Run(conn, tx);

            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._0.v1._0._0._0.03 - Add Archived Flag to Job.sql");
            s.Run(conn, tx);

            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._0.v1._0._0._0.04 - Add Custom Types.sql");
            s.Run(conn, tx);

            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._0.v1._0._0._0.05 - Add DF Corrected OSB.sql");
            s.Run(conn, tx);

            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._0.v1._0._0._0.06 - Remove Unsupported Chars From Sensor Types.sql");
            s.Run(conn, tx);
        }

        #endregion
    }
}

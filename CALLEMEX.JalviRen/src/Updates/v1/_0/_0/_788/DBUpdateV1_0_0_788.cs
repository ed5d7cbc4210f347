/*
 * Update step for 1.0.0.788. It adds a BIGINT Timer column to Device, copies the AutonomousTimer
 * setting into it for every device, and adds the ShowShutdownButton setting as 'true'. All three
 * commands run in tx.
 */
using System;
using System.Data.SqlServerCe;

using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.Updates.v1._0._0._788
{
    class DBUpdateV1_0_0_788 : DBUpdate
    {
        #region Overrides of DBUpdate

        public override Version Version
        {
            get { return new Version(1, 0, 0, 788); }
        }

        public override void Run(SqlCeConnection conn, SqlCeTransaction tx, string productDir)
        {
            // The column must exist before the UPDATE below can set it.
            using (SqlCeCommand alterCmd = conn.CreateCommand())
            {
                alterCmd.Transaction = tx;
                alterCmd.CommandText = "ALTER TABLE Device ADD Timer BIGINT";
                alterCmd.ExecuteNonQuery();
            }

            using (SqlCeCommand selCmd = conn.CreateCommand())
            {
                selCmd.Transaction = tx;
                selCmd.CommandText = "SELECT Value FROM Settings WHERE Name = 'AutonomousTimer'";
                object timer = selCmd.ExecuteScalar();
                // A missing row or a NULL value leaves Timer NULL on every device. Otherwise the
                // value must be a string holding a whole number in long range. The cast throws for
                // a non-string, and long.Parse throws for other text.
                if (timer != null && !(timer is DBNull))
                {
                    long ts = long.Parse((string)timer);

                    using (SqlCeCommand updCmd = conn.CreateCommand())
                    {
                        updCmd.Transaction = tx;
                        updCmd.CommandText = "UPDATE Device SET Timer = @timer";
                        updCmd.Parameters.Add("@timer", ts);
                        updCmd.ExecuteNonQuery();
                    }
                }
            }

            using (SqlCeCommand insCmd = conn.CreateCommand())
            {
                insCmd.Transaction = tx;
                insCmd.CommandText = "INSERT INTO Settings (Name, Value) VALUES ('ShowShutdownButton', 'true')";
                insCmd.ExecuteNonQuery();
            }
        }

        #endregion
    }
}

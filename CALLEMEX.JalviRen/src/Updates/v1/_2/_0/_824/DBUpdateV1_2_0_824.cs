/*
 * Update step for 1.2.0.824. It runs one embedded SQL script on the caller's connection, inside
 * the caller's transaction.
 */
using System;
using System.Data.SqlServerCe;

using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.Updates.v1._2._0._824
{
    class DBUpdateV1_2_0_824 : DBUpdate
    {
        #region Overrides of DBUpdate

        public override Version Version
        {
            get { return new Version(1, 2, 0, 824); }
        }

        public override void Run(SqlCeConnection conn, SqlCeTransaction tx, string productDir)
        {
            SQLScript s;

            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._2.v1._2._0._824.01 - New Sensors.sql");
            s.Run(conn, tx);
        }

        #endregion
    }
}

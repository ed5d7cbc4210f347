/*
 * Update step for 1.0.0.792. It runs one embedded SQL script on the caller's connection, inside
 * the supplied transaction.
 */
using System;
using System.Data.SqlServerCe;

using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.Updates.v1._0._0._792
{
    class DBUpdateV1_0_0_792 : DBUpdate
    {
        #region Overrides of DBUpdate

        public override Version Version
        {
            get { return new Version(1, 0, 0, 792); }
        }

        public override void Run(SqlCeConnection conn, SqlCeTransaction tx, string productDir)
        {
            SQLScript s;

            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._0.v1._0._0._792.01 - New Sensor Types.sql");
            s.Run(conn, tx);
        }

        #endregion
    }
}

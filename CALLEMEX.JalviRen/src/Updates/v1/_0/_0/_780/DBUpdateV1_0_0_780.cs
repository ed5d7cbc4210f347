/*
 * Update step for 1.0.0.780. It runs one embedded SQL script on the given connection, within the
 * given transaction.
 */
using System;
using System.Data.SqlServerCe;

using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.Updates.v1._0._0._780
{
    class DBUpdateV1_0_0_780 : DBUpdate
    {
        #region Overrides of DBUpdate

        public override Version Version
        {
            get { return new Version(1, 0, 0, 780); }
        }

        public override void Run(SqlCeConnection conn, SqlCeTransaction tx, string productDir)
        {
            SQLScript s;

            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._0.v1._0._0._780.01 - Remove Obsolete Settings.sql");
            s.Run(conn, tx);
        }

        #endregion
    }
}

/*
 * Update step for 1.0.0.796. It runs one embedded SQL script on the given connection, enlisted in
 * the given transaction.
 */
using System;
using System.Data.SqlServerCe;

using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.Updates.v1._0._0._796
{
    class DBUpdateV1_0_0_796 : DBUpdate
    {
        #region Overrides of DBUpdate

        public override Version Version
        {
            get { return new Version(1, 0, 0, 796); }
        }

        public override void Run(SqlCeConnection conn, SqlCeTransaction tx, string productDir)
        {
            SQLScript s;

            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._0.v1._0._0._796.01 - Drop overflow column.sql");
            s.Run(conn, tx);
        }

        #endregion
    }
}

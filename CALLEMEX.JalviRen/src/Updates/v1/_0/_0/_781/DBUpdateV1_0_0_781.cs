/*
 * Update step for 1.0.0.781. It runs four embedded SQL scripts in their numbered order, all on the
 * caller's connection and transaction.
 */
using System;
using System.Data.SqlServerCe;

using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.Updates.v1._0._0._781
{
    class DBUpdateV1_0_0_781 : DBUpdate
    {
        #region Overrides of DBUpdate

        public override Version Version
        {
            get { return new Version(1, 0, 0, 781); }
        }

        public override void Run(SqlCeConnection conn, SqlCeTransaction tx, string productDir)
        {
            SQLScript s;

            // Each script is loaded into s and run in turn. If a script throws, the scripts after
            // it do not run.
            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._0.v1._0._0._781.01 - Correct Guage Units.sql");
            s.Run(conn, tx);

            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._0.v1._0._0._781.02 - Make Sensor Type Category Table.sql");
            s.Run(conn, tx);

            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._0.v1._0._0._781.03 - Remove Gauges.sql");
            s.Run(conn, tx);

            s = SQLScript.FromEmbeddedResource("CALLEMEX.JalviRen.Updates.v1._0.v1._0._0._781.04 - Add Battery Sensor Types.sql");
            s.Run(conn, tx);
        }

        #endregion
    }
}

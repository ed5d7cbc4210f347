/*
 * Checks AppSettings against a fresh database that TestDatabase sets up for each test. Values
 * written through the typed properties must survive TestDatabase.Reset and come back from the
 * Settings table. Missing rows must be filled with defaults on first read, and the SMTP user and
 * password must share one stored value. ActiveJobChanged must fire only on a real change. Scalar
 * and Execute reach the table directly to read or plant raw stored text.
 */
using System;
using CALLEMEX.JalviRen.Data;
using Xunit;

namespace JalviRen.Tests.Data
{
    /// <summary>
    /// AppSettings over the Settings table: each read after TestDatabase.Reset comes from the
    /// database, as after a restart of the program.
    /// </summary>
    public class AppSettingsTests
    {
        [Fact]
        public void TypedSettingsAreStoredAndReadBack()
        {
            DateTime lastExport = new DateTime(2023, 11, 2, 8, 30, 0);
            using (new TestDatabase())
            {
                AppSettings.NextJobID = 7;
                AppSettings.GatewayName = "North Wing";
                AppSettings.ScheduledExportLast = lastExport;
                AppSettings.ScheduledExportDeleteWin = TimeSpan.FromHours(36);
                AppSettings.UseDialup = true;
                // 4000000000 is above int.MaxValue (2147483647), so this checks that the unsigned
                // value round-trips without truncation.
                AppSettings.AutonomousTimer = 4000000000;
                AppSettings.SMTPServer = new Uri("smtp://127.0.0.1:2525");

                TestDatabase.Reset();
                Assert.Equal(7, AppSettings.NextJobID);
                Assert.Equal("North Wing", AppSettings.GatewayName);
                Assert.Equal(lastExport, AppSettings.ScheduledExportLast);
                Assert.Equal(TimeSpan.FromHours(36), AppSettings.ScheduledExportDeleteWin);
                Assert.True(AppSettings.UseDialup);
                Assert.Equal(4000000000u, AppSettings.AutonomousTimer);
                Assert.Equal(new Uri("smtp://127.0.0.1:2525"), AppSettings.SMTPServer);
                // Values are stored as text, so NextJobID 7 is kept as the string "7".
                Assert.Equal("7", TestDatabase.Scalar("SELECT Value FROM Settings WHERE Name = 'NextJobID'"));
            }
        }

        [Fact]
        public void MissingSettingsGetTheirDefaultAndBadDatesTheDefaultDate()
        {
            using (new TestDatabase())
            {
                Assert.Equal(1, AppSettings.NextJobID);
                Assert.Equal("Gateway", AppSettings.GatewayName);
                Assert.Null(AppSettings.APIServerName);
                Assert.Null(AppSettings.SMTPServer);
                // The default is written on the first read, a null one as NULL.
                Assert.Equal("1", TestDatabase.Scalar("SELECT Value FROM Settings WHERE Name = 'NextJobID'"));
                Assert.Equal(DBNull.Value, TestDatabase.Scalar("SELECT Value FROM Settings WHERE Name = 'APIServerName'"));

                // An unparsable stored date is planted directly so the getter must handle it.
                TestDatabase.Execute("INSERT INTO Settings (Name, Value) VALUES ('ScheduledExportLast', 'not a date')");
                TestDatabase.Reset();
                // The bad text yields the default date instead of an exception.
                Assert.Equal(new DateTime(2000, 1, 1), AppSettings.ScheduledExportLast);
                // A stored NULL reads back as null, not as an empty string.
                Assert.Null(AppSettings.APIServerName);
            }
        }

        /// <summary>
        /// User and password share the setting SMTPCredentials as "user:password".
        /// </summary>
        [Fact]
        public void SmtpUserAndPasswordShareOneSetting()
        {
            using (new TestDatabase())
            {
                // Setting a password before any user exists is refused with
                // InvalidOperationException.
                Assert.Throws<InvalidOperationException>(() => AppSettings.SMTPPassword = "secret");
                AppSettings.SMTPUser = "alice";
                AppSettings.SMTPPassword = "secret";
                // Changing the user keeps the password already stored with it.
                AppSettings.SMTPUser = "bob";
                // A colon in the user would break the "user:password" split, so it is rejected
                // with ArgumentException.
                Assert.Throws<ArgumentException>(() => AppSettings.SMTPUser = "a:b");

                TestDatabase.Reset();
                Assert.Equal("bob", AppSettings.SMTPUser);
                Assert.Equal("secret", AppSettings.SMTPPassword);
                Assert.Equal("bob:secret", TestDatabase.Scalar("SELECT Value FROM Settings WHERE Name = 'SMTPCredentials'"));
            }
        }

        [Fact]
        public void ActiveJobChangedFiresOnlyOnAChange()
        {
            using (new TestDatabase())
            {
                int calls = 0, oldID = -1, newID = -1;
                // The handler counts calls and keeps the last old and new IDs it received.
                AppSettings.ActiveJobChangedEventArgs handler = (o, n) => { calls++; oldID = o; newID = n; };
                AppSettings.ActiveJobChanged += handler;
                try
                {
                    // Trace: setting 0 raises nothing, because the ID is already 0. The change
                    // from 0 to 4 raises one call (0, 4), and setting 4 again raises nothing,
                    // giving exactly one call.
                    AppSettings.ActiveJobID = 0;
                    AppSettings.ActiveJobID = 4;
                    AppSettings.ActiveJobID = 4;
                }
                finally
                {
                    // The event is static, so the handler is removed in finally to keep it from
                    // running in later tests.
                    AppSettings.ActiveJobChanged -= handler;
                }
                Assert.Equal(1, calls);
                Assert.Equal(0, oldID);
                Assert.Equal(4, newID);
            }
        }
    }
}

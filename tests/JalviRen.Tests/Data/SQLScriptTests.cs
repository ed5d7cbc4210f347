/*
 * Runs SQLScript on Database.Connection against a fresh test database and reads the effect back
 * with TestDatabase's raw SQL helpers. The cases cover where a command ends: a semicolon, a GO
 * line in either case, or the end of the text. They also cover text that must not split a command:
 * semicolons or comment marks inside quoted strings, doubled quotes and a backslash. The last case
 * checks that earlier commands are rolled back when a later one fails.
 */
using System;
using CALLEMEX.JalviRen.Data;
using Xunit;

namespace JalviRen.Tests.Data
{
    /// <summary>
    /// SQLScript as Database and the update steps run it: split into commands, then run on a
    /// connection in one transaction.
    /// </summary>
    public class SQLScriptTests
    {
        [Fact]
        public void CommandsAreSplitOnSemicolonsAndGoOutsideStringsAndComments()
        {
            using (new TestDatabase())
            {
                // Four commands: the CREATE and three INSERTs, each ended by a ';', a GO line or
                // the end of the text. The comment line, with its ';' and unmatched quote, yields
                // none.
                SQLScript script = new SQLScript(
                    "CREATE TABLE [Note] ([Text] nvarchar(40) NOT NULL);\r\n" +
                    "GO\r\n" +
                    "-- a comment; with 'a quote\r\n" +
                    "INSERT INTO [Note] ([Text]) VALUES ('a;b');\n" +
                    "insert into [Note] ([Text]) values ('it''s -- not a comment');\n" +
                    "go\n" +
                    "INSERT INTO [Note] ([Text]) VALUES ('last')");
                script.Run(Database.Connection);

                // Three rows, one per INSERT. A split at the ';' inside 'a;b', or at the quote in
                // the comment, would break a command and fail the run.
                Assert.Equal(3, TestDatabase.Count("SELECT COUNT(*) FROM Note"));
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM Note WHERE Text = 'a;b'"));
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM Note WHERE Text = 'it''s -- not a comment'"));
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM Note WHERE Text = 'last'"));
            }
        }

        /// <summary>
        /// A backslash in a literal is plain text, and a last command without ';' is run also when
        /// a comment ends the script.
        /// </summary>
        [Fact]
        public void ABackslashStaysInItsStringAndTheLastCommandRunsBeforeATrailingComment()
        {
            using (new TestDatabase())
            {
                // Each doubled backslash in the C# source is one backslash, so the SQL literal
                // holds a single backslash followed by data;old.
                new SQLScript(
                    "CREATE TABLE [Note] ([Text] nvarchar(40) NOT NULL);\n" +
                    "INSERT INTO [Note] ([Text]) VALUES ('C:\\data;old');\n" +
                    "INSERT INTO [Note] ([Text]) VALUES ('last') -- done").Run(Database.Connection);

                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM Note WHERE Text = 'C:\\data;old'"));
                Assert.Equal(1, TestDatabase.Count("SELECT COUNT(*) FROM Note WHERE Text = 'last'"));
            }
        }

        [Fact]
        public void AFailingCommandRollsTheScriptBackAndNamesItsSql()
        {
            using (new TestDatabase())
            {
                SQLScript script = new SQLScript(
                    "INSERT INTO Settings (Name, Value) VALUES ('Scripted', '1');\n" +
                    "INSERT INTO NoSuchTable (Name) VALUES ('x');");

                // Run throws a plain Exception. Its message quotes the failing command after "SQL:
                // ", and its inner exception is the database error.
                Exception ex = Assert.Throws<Exception>(() => script.Run(Database.Connection));

                Assert.Contains("SQL: INSERT INTO NoSuchTable", ex.Message);
                Assert.NotNull(ex.InnerException);
                // The first INSERT ran before the failure, so its absence shows the whole script
                // ran in one transaction that was rolled back.
                Assert.Null(TestDatabase.Scalar("SELECT Value FROM Settings WHERE Name = 'Scripted'"));
            }
        }
    }
}

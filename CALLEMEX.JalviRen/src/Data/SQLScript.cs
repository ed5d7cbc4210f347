/*
 * Splits SQL script text into separate statements and runs them in order on a SQL Server Compact
 * connection. ParseCommands walks the text one character at a time through a small state machine.
 * A ';' outside a quoted string ends a statement, '--' starts a comment that is dropped up to the
 * newline, doubled quotes stay inside a string, and a GO line after a finished statement is
 * discarded. The statement list is built once in the constructor. Run then executes it inside a
 * transaction that is committed only if every statement succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlServerCe;
using System.Text;
using System.Reflection;

namespace CALLEMEX.JalviRen.Data
{
    /// <summary>
    /// Executes a SQL text file, assuming it contains valid commands.
    /// </summary>
    public class SQLScript
    {
        /// <summary>
        /// Statements in script order, fixed after construction; Run reads this list and never
        /// changes it.
        /// </summary>
        private List<string> m_commands;
        /// <summary>
        /// Parsing happens here, once, so the same script can be run on several connections without
        /// parsing again.
        /// </summary>
        public SQLScript(string text)
        {
            m_commands = ParseCommands(text);
        }

        /// <summary>
        /// Commits only if every statement ran. Any exception rolls back all of them and is
        /// rethrown after the transaction is disposed.
        /// </summary>
        public void Run(SqlCeConnection connection)
        {
            Exception ex = null;
            using (SqlCeTransaction transaction = connection.BeginTransaction())
            {
                try
                {
                    Run(connection,transaction);
                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    ex = exception;
                    transaction.Rollback();
                }
            }
            if (ex != null)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs on a transaction owned by the caller and leaves commit or rollback to the caller.
        /// It stops at the first failing statement and throws a new Exception whose message ends
        /// with "\n\tSQL: " plus that statement, with the original as InnerException.
        /// </summary>
        public void Run(SqlCeConnection connection, SqlCeTransaction transaction)
        {
            Exception exception = null;
            foreach (string sql in m_commands)
            {
                using (SqlCeCommand command = new SqlCeCommand(sql, connection, transaction))
                {
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                    }
                }
                if (exception != null)
                {
                    throw new Exception(exception.Message + "\n\tSQL: " + sql, exception);
                }
            }
        }

        /// <summary>
        /// States of the splitter. Each In... state remembers one character of a two-character
        /// token (--, GO or '') until the next character decides it.
        /// </summary>
        enum ParseState { StartCommand, Command, String, Comment, InStringAcceptsQuote, InCommandNeedsOneMoreDashForComment, InCommandNeedsOForGO, InCommandNeedsNewLineForGO }
        /// <summary>
        /// Each character is appended to the current statement unless a state clears append, and
        /// addCommand closes the statement. Trace: "A;B -- note\n;" yields "A" and "B", because the
        /// second dash removes the first, the comment and its newline are dropped, and the trailing
        /// blank is trimmed.
        /// </summary>
        private List<string> ParseCommands(string text)
        {
            List<string> parsedCommands = new List<string>();
            StringBuilder commandStringBuilder = new StringBuilder();
            ParseState state = ParseState.StartCommand;
            for (int index = 0; index < text.Length; index++)
            {
                bool append = true;
                bool addCommand = false;
                bool skipAdd = false;
                char cur = text[index];

                switch (state)
                {
                    //Comment -----------------------------------------------------
                    case ParseState.Comment:
                        // Comment text and its closing newline are never appended, and parsing
                        // resumes in Command, not StartCommand.
                        append = false;
                        if (cur == '\n') //newline ends a comment
                        {
                            state = ParseState.Command;
                        }
                        break;

                    //String -----------------------------------------------------
                    case ParseState.String:
                        // Only a quote can end the string: the next character decides whether the
                        // string goes on. A backslash is ordinary text.
                        if (cur == '\'')
                        {
                            //possibly the end of the string ... need to check next char
                            state = ParseState.InStringAcceptsQuote;
                        }
                        break;

                    // Reached right after a quote inside a string. Another quote means the pair is
                    // an escaped quote and the string continues, so 'it''s' stays one string. Any
                    // other character means the string already closed.
                    case ParseState.InStringAcceptsQuote:
                        if (cur == '\'')
                        {
                            state = ParseState.String;
                        }
                        else //terminating quote handled by String when it sees the single quote, now append it
                        {
                            state = ParseState.Command;

                            //terminate commands that terminate a string (to catch unbalanced quotations)
                            if (cur == ';')
                            {
                                addCommand = true;
                                append = false;
                                state = ParseState.StartCommand;
                            }
                        }
                        break;

                    //Command -----------------------------------------------------
                    case ParseState.StartCommand:
                        // Whitespace and stray semicolons before a statement are dropped, so ";;"
                        // never produces empty statements. Only here can a G start GO detection,
                        // so GO is recognised only as the first text of a statement.
                        switch (cur)
                        {
                            case ' ':
                            case '\t':
                            case '\r':
                            case '\n':
                            case ';':
                                //ignorable or terminator
                                append = false;
                                break;
                            case '-':
                                //possible comment...add this to the command being built and advance to the next state...if next, make it a comment otherwise part of the command.
                                state = ParseState.InCommandNeedsOneMoreDashForComment;
                                break;
                            case 'g':
                            case 'G':
                                state = ParseState.InCommandNeedsOForGO;
                                break;
                            case '\'':
                                state = ParseState.String;
                                break;
                            default:
                                state = ParseState.Command;
                                break;
                        }
                        break;

                    // Ordinary text stays in this state; only a ';', a quote or a dash changes it.
                    case ParseState.Command:
                        if (cur == ';')
                        {
                            addCommand = true;
                            append = false;
                            state = ParseState.StartCommand;
                        }
                        else if (cur == '\'')
                        {
                            state = ParseState.String;
                        }
                        else if (cur == '-')
                        {
                            state = ParseState.InCommandNeedsOneMoreDashForComment;
                        }
                        break;

                    case ParseState.InCommandNeedsOneMoreDashForComment:
                        if (cur == '-')
                        {
                            state = ParseState.Comment;
                            // The first dash was already appended when it was seen. It is removed
                            // here and the second is skipped, so "x--y" keeps only "x".
                            commandStringBuilder.Remove(commandStringBuilder.Length - 1, 1);
                            append = false;
                        }
                        else
                        {
                            // A lone dash, as in "a-b", stays as ordinary text.
                            state = ParseState.Command;
                        }
                        break;

                    // After a leading G, an O continues GO detection and any other character is
                    // handled as in Command, so "GRANT ..." becomes a normal statement.
                    case ParseState.InCommandNeedsOForGO:
                        switch (cur)
                        {
                            case 'O':
                            case 'o':
                                state = ParseState.InCommandNeedsNewLineForGO;
                                break;

                            //Other cases handled the same as ParseState.Command
                            case '-':
                                state = ParseState.InCommandNeedsOneMoreDashForComment;
                                break;
                            case '\'':
                                state = ParseState.String;
                                break;
                            case ';':
                                append = false;
                                addCommand = true;
                                state = ParseState.StartCommand;
                                break;
                            default:
                                state = ParseState.Command;
                                break;
                        }
                        break;

                    // After "GO", a newline or ';' finishes it, and skipAdd resets the builder
                    // without adding anything, so the GO text itself is discarded. A '\r' keeps
                    // waiting for the newline, and any other character, as in "GOTO", turns it
                    // back into a normal statement.
                    case ParseState.InCommandNeedsNewLineForGO:
                        switch (cur)
                        {
                            case '\r':
                                break;

                            case ';':
                            case '\n':
                                skipAdd = true; //added full command already
                                addCommand = true;
                                state = ParseState.StartCommand;
                                break;

                            //Other cases handled the same as ParseState.Command
                            case '-':
                                state = ParseState.InCommandNeedsOneMoreDashForComment;
                                break;
                            case '\'':
                                state = ParseState.String;
                                break;
                            default:
                                state = ParseState.Command;
                                break;
                        }
                        break;

                    default:
                        throw new ApplicationException("Something is wrong in the state machine");
                }

                if (append)
                {
                    commandStringBuilder.Append(cur);
                }

                if (addCommand)
                {
                    if (!skipAdd)
                    {
                        // Leading and trailing whitespace is trimmed; the terminating ';' was
                        // never appended.
                        string commandString = commandStringBuilder.ToString().Trim(' ', '\t', '\n', '\r');
                        parsedCommands.Add(commandString);
                    }
                    commandStringBuilder = new StringBuilder();     //make a new builder
                }
            }

            //if command buffer was being built add last command
            if (state == ParseState.Command || state == ParseState.Comment || state == ParseState.InStringAcceptsQuote)
            {
                // A final statement with no closing ';' is kept only when parsing ends in Command,
                // Comment or right after a string's closing quote, and only if it is not blank.
                // Text ending inside a string, in StartCommand or in a two-character check state
                // is not added. This last statement is added untrimmed.
                if (!string.IsNullOrEmpty(commandStringBuilder.ToString().Trim(' ', '\t', '\n', '\r')))
                {
                    parsedCommands.Add(commandStringBuilder.ToString());
                }
            }
            return parsedCommands;
        }

        /// <summary>
        /// Load the file and parse the commands.
        /// </summary>
        public static SQLScript Load(string filename)
        {
            // File.ReadAllText detects the encoding from a byte-order mark and otherwise reads
            // UTF-8.
            string fileText = File.ReadAllText(filename);
            return new SQLScript(fileText);
        }

        /// <summary>
        /// Looks the resource up in the assembly of the method that calls this one, so the name
        /// must be a manifest resource of the caller's assembly.
        /// </summary>
        public static SQLScript FromEmbeddedResource(string resourceName)
        {
            string fileText = null;
            using (Stream stream = Assembly.GetCallingAssembly().GetManifestResourceStream(resourceName))
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    fileText = sr.ReadToEnd();
                }
            }
            
            return new SQLScript(fileText);
        }

        /// <summary>
        /// Writes each parsed statement on its own line to the console, which shows how a script
        /// was split.
        /// </summary>
        public void TestOutput()
        {
            Console.WriteLine(string.Join("\n", m_commands.ToArray()));
        }
    } //  class SQLScript
} // namespace CALLEMEX.JalviRen.Data

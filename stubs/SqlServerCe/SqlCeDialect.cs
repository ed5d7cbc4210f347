// Stand-in for Microsoft SQL Server Compact's System.Data.SqlServerCe: its SQL dialect, rewritten
// into the SQL of SQLite (Mono.Data.Sqlite), which runs it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Rewrites one statement of SQL Server Compact's T-SQL, as the program writes it and as LINQ to
    /// SQL emits it, into SQLite statements:
    /// <list type="bullet">
    /// <item>SELECT [DISTINCT] TOP (n) / TOP n: LIMIT n at the end of that SELECT's level;</item>
    /// <item>@@IDENTITY: last_insert_rowid(); CONVERT(type, x): CAST(x AS type), or x for dates;</item>
    /// <item>DATEADD, DATEPART, GETDATE(), GETUTCDATE(), LEN, ISNULL, SUBSTRING, CHARINDEX (two
    /// arguments): SQLite's date and string functions, dates as "yyyy-MM-dd HH:mm:ss.fff" text;</item>
    /// <item>N'text': 'text'; CLUSTERED, NONCLUSTERED, ROWGUIDCOL: dropped;</item>
    /// <item>CREATE TABLE: an IDENTITY column becomes INTEGER PRIMARY KEY AUTOINCREMENT (so that
    /// @@IDENTITY is its value), and a named PRIMARY KEY or UNIQUE constraint a unique index of that
    /// name;</item>
    /// <item>ALTER TABLE: ADD CONSTRAINT name PRIMARY KEY/UNIQUE (cols) creates that index, DROP
    /// CONSTRAINT name drops it, ADD of several columns adds each; ADD CONSTRAINT ... FOREIGN KEY
    /// adds nothing, as foreign keys are not enforced (SQLite's default);</item>
    /// <item>SET IDENTITY_INSERT: nothing (SQLite takes given identity values anyway).</item>
    /// </list>
    /// The rest (brackets, @parameters, joins, subqueries, UNION ALL, ...) SQLite reads as it is.
    /// </summary>
    internal static class SqlCeDialect
    {
        #region Tokens
        private enum TokenKind { Space, Word, Quoted, Text, Number, Parameter, Symbol }

        private struct Token
        {
            public TokenKind Kind;
            public string Text;

            public Token(TokenKind kind, string text)
            {
                Kind = kind;
                Text = text;
            }

            public string Upper
            {
                get { return Kind == TokenKind.Word || Kind == TokenKind.Parameter ? Text.ToUpperInvariant() : Text; }
            }

            public bool Is(string symbolOrWord)
            {
                return (Kind == TokenKind.Symbol || Kind == TokenKind.Word)
                    && string.Equals(Text, symbolOrWord, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Splits SQL into tokens; comments become spaces, N'..' becomes '..'.
        /// </summary>
        private static List<Token> Tokenize(string sql)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
                    tokens.Add(new Token(TokenKind.Space, sql.Substring(start, i - start)));
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    tokens.Add(new Token(TokenKind.Space, " "));
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 2;
                    tokens.Add(new Token(TokenKind.Space, " "));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\''))
                {
                    if (c != '\'') start = ++i;
                    i++;
                    while (i < sql.Length && (sql[i] != '\'' || (i + 1 < sql.Length && sql[i + 1] == '\'')))
                        i += sql[i] == '\'' ? 2 : 1;
                    i = Math.Min(i + 1, sql.Length);
                    tokens.Add(new Token(TokenKind.Text, sql.Substring(start, i - start)));
                }
                else if (c == '[' || c == '"')
                {
                    int end = sql.IndexOf(c == '[' ? ']' : '"', i + 1);
                    i = end < 0 ? sql.Length : end + 1;
                    tokens.Add(new Token(TokenKind.Quoted, sql.Substring(start, i - start)));
                }
                else if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$')) i++;
                    tokens.Add(new Token(TokenKind.Word, sql.Substring(start, i - start)));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < sql.Length && char.IsDigit(sql[i + 1])))
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '.')) i++;
                    tokens.Add(new Token(TokenKind.Number, sql.Substring(start, i - start)));
                }
                else if (c == '@')
                {
                    i++;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@')) i++;
                    tokens.Add(new Token(TokenKind.Parameter, sql.Substring(start, i - start)));
                }
                else
                {
                    i++;
                    tokens.Add(new Token(TokenKind.Symbol, c.ToString()));
                }
            }
            return tokens;
        }

        /// <summary>
        /// The index of the next token from start that is not a space, or end.
        /// </summary>
        private static int Next(List<Token> tokens, int start, int end)
        {
            while (start < end && tokens[start].Kind == TokenKind.Space) start++;
            return start;
        }

        /// <summary>
        /// The index of the ')' that closes the '(' at open, or end.
        /// </summary>
        private static int Close(List<Token> tokens, int open, int end)
        {
            int depth = 0;
            for (int i = open; i < end; i++)
            {
                if (tokens[i].Is("(")) depth++;
                else if (tokens[i].Is(")") && --depth == 0) return i;
            }
            return end;
        }

        /// <summary>
        /// The ranges between the commas of one level, as start and end index pairs.
        /// </summary>
        private static List<int[]> Split(List<Token> tokens, int start, int end)
        {
            List<int[]> parts = new List<int[]>();
            int from = start;
            for (int i = start; i < end; i++)
            {
                if (tokens[i].Is("("))
                    i = Close(tokens, i, end);
                else if (tokens[i].Is(","))
                {
                    parts.Add(new[] { from, i });
                    from = i + 1;
                }
            }
            parts.Add(new[] { from, end });
            return parts;
        }

        /// <summary>
        /// True when the token at index is the word or symbol.
        /// </summary>
        private static bool At(List<Token> tokens, int index, string symbolOrWord)
        {
            return index < tokens.Count && tokens[index].Is(symbolOrWord);
        }

        /// <summary>
        /// The significant words and symbols of a range, upper case, spaces left out.
        /// </summary>
        private static List<string> Words(List<Token> tokens, int start, int end)
        {
            List<string> words = new List<string>();
            for (int i = start; i < end; i++)
                if (tokens[i].Kind != TokenKind.Space)
                    words.Add(tokens[i].Upper);
            return words;
        }
        #endregion

        #region Statements
        /// <summary>
        /// The SQLite statements that do what one SQL Server Compact statement does; none for a
        /// statement SQLite has no need of.
        /// </summary>
        internal static List<string> Translate(string sql)
        {
            List<Token> tokens = Tokenize(sql ?? string.Empty);
            List<string> words = Words(tokens, 0, tokens.Count);
            if (words.Count > 1 && words[0] == "SET" && words[1] == "IDENTITY_INSERT")
                return new List<string>();
            if (words.Count > 3 && words[0] == "ALTER" && words[1] == "TABLE")
                return TranslateAlterTable(tokens);
            if (words.Count > 3 && words[0] == "CREATE" && words[1] == "TABLE")
                return TranslateCreateTable(tokens);
            return new List<string> { Rewrite(tokens, 0, tokens.Count) };
        }

        /// <summary>
        /// ALTER TABLE t ADD CONSTRAINT / DROP CONSTRAINT / ADD columns.
        /// </summary>
        private static List<string> TranslateAlterTable(List<Token> tokens)
        {
            int end = tokens.Count;
            int table = Next(tokens, Next(tokens, Next(tokens, 0, end) + 1, end) + 1, end);
            int verb = Next(tokens, table + 1, end);
            int what = Next(tokens, verb + 1, end);
            string tableName = tokens[table].Text;
            List<string> statements = new List<string>();
            if (At(tokens, what, "CONSTRAINT") && Next(tokens, what + 1, end) < end)
            {
                int name = Next(tokens, what + 1, end);
                int kind = Next(tokens, name + 1, end);
                if (tokens[verb].Is("DROP"))
                    statements.Add("DROP INDEX IF EXISTS " + tokens[name].Text);
                else if (tokens[verb].Is("ADD") && (At(tokens, kind, "PRIMARY") || At(tokens, kind, "UNIQUE")))
                {
                    int open = kind;
                    while (open < end && !tokens[open].Is("(")) open++;
                    statements.Add("CREATE UNIQUE INDEX " + tokens[name].Text + " ON " + tableName + " "
                        + Rewrite(tokens, open, Math.Min(end, Close(tokens, open, end) + 1)));
                }
                else if (!tokens[verb].Is("ADD"))
                    statements.Add(Rewrite(tokens, 0, end));
                return statements;
            }
            if (tokens[verb].Is("ADD") && what < end)
            {
                int first = At(tokens, what, "COLUMN") ? what + 1 : what;
                foreach (int[] column in Split(tokens, first, end))
                    statements.Add("ALTER TABLE " + tableName + " ADD COLUMN " + Rewrite(tokens, column[0], column[1]).Trim());
                return statements;
            }
            statements.Add(Rewrite(tokens, 0, end));
            return statements;
        }

        /// <summary>
        /// CREATE TABLE t (...): IDENTITY columns and named unique constraints.
        /// </summary>
        private static List<string> TranslateCreateTable(List<Token> tokens)
        {
            int end = tokens.Count;
            int open = 0;
            while (open < end && !tokens[open].Is("(")) open++;
            int close = Close(tokens, open, end);
            int table = Next(tokens, Next(tokens, Next(tokens, 0, end) + 1, end) + 1, end);
            string tableName = tokens[table].Text;

            List<int[]> elements = Split(tokens, open + 1, close);
            string identity = null;
            foreach (int[] element in elements)
                if (Words(tokens, element[0], element[1]).Contains("IDENTITY"))
                    identity = Unquote(tokens[Next(tokens, element[0], element[1])].Text);

            List<string> definitions = new List<string>();
            List<string> indexes = new List<string>();
            foreach (int[] element in elements)
            {
                int first = Next(tokens, element[0], element[1]);
                List<string> words = Words(tokens, element[0], element[1]);
                if (words.Count == 0)
                    continue;
                bool named = words[0] == "CONSTRAINT" && words.Count > 2;
                string kind = words[named ? 2 : 0];
                if (words.Contains("IDENTITY"))
                {
                    definitions.Add(tokens[first].Text + " INTEGER PRIMARY KEY AUTOINCREMENT");
                }
                else if (kind == "PRIMARY" || kind == "UNIQUE")
                {
                    int columns = first;
                    while (columns < element[1] && !tokens[columns].Is("(")) columns++;
                    List<string> keys = Words(tokens, columns + 1, Close(tokens, columns, element[1]));
                    keys.RemoveAll(key => key == "ASC" || key == "DESC");
                    if (kind == "PRIMARY" && identity != null && keys.Count == 1
                        && string.Equals(Unquote(keys[0]), identity, StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (named)
                        indexes.Add("CREATE UNIQUE INDEX " + tokens[Next(tokens, first + 1, element[1])].Text + " ON " + tableName + " "
                            + Rewrite(tokens, columns, Math.Min(element[1], Close(tokens, columns, element[1]) + 1)));
                    else
                        definitions.Add(Rewrite(tokens, element[0], element[1]).Trim());
                }
                else
                    definitions.Add(Rewrite(tokens, element[0], element[1]).Trim());
            }

            List<string> statements = new List<string>();
            statements.Add(Rewrite(tokens, 0, open) + "(" + string.Join(", ", definitions.ToArray()) + ")" + Rewrite(tokens, close + 1, end));
            statements.AddRange(indexes);
            return statements;
        }

        private static string Unquote(string name)
        {
            return name.Trim('[', ']', '"');
        }
        #endregion

        #region Expressions
        /// <summary>
        /// The T-SQL functions that Function rewrites.
        /// </summary>
        private static readonly HashSet<string> s_functions = new HashSet<string>
        {
            "CONVERT", "DATEADD", "DATEPART", "GETDATE", "GETUTCDATE", "LEN", "ISNULL", "SUBSTRING", "CHARINDEX"
        };

        /// <summary>
        /// Rewrites a range of tokens, each parenthesised level on its own (TOP's LIMIT belongs to
        /// the level of its SELECT).
        /// </summary>
        private static string Rewrite(List<Token> tokens, int start, int end)
        {
            StringBuilder sql = new StringBuilder();
            string limit = null;
            string previous = null;
            for (int i = start; i < end; i++)
            {
                Token token = tokens[i];
                string upper = token.Upper;
                if (token.Is("("))
                {
                    int close = Close(tokens, i, end);
                    sql.Append('(').Append(Rewrite(tokens, i + 1, close)).Append(')');
                    i = close;
                    previous = null;
                    continue;
                }
                if (token.Kind == TokenKind.Word)
                {
                    int next = Next(tokens, i + 1, end);
                    if (upper == "TOP" && (previous == "SELECT" || previous == "DISTINCT") && next < end)
                    {
                        if (tokens[next].Is("("))
                        {
                            i = Close(tokens, next, end);
                            limit = "(" + Rewrite(tokens, next + 1, i) + ")";
                        }
                        else
                        {
                            i = next;
                            limit = tokens[next].Text;
                        }
                        continue;
                    }
                    if (upper == "CLUSTERED" || upper == "NONCLUSTERED" || upper == "ROWGUIDCOL")
                        continue;
                    if (next < end && tokens[next].Is("(") && s_functions.Contains(upper))
                    {
                        int close = Close(tokens, next, end);
                        List<string> arguments = new List<string>();
                        foreach (int[] argument in Split(tokens, next + 1, close))
                            arguments.Add(Rewrite(tokens, argument[0], argument[1]).Trim());
                        string function = Function(upper, arguments);
                        if (function != null)
                        {
                            sql.Append(function);
                            i = close;
                            previous = null;
                            continue;
                        }
                    }
                    previous = upper;
                }
                else if (token.Kind != TokenKind.Space)
                    previous = null;

                if (upper == "@@IDENTITY")
                    sql.Append("last_insert_rowid()");
                else if (upper == "@@DATEFIRST")
                    sql.Append("7");
                else
                    sql.Append(token.Text);
            }
            if (limit != null)
            {
                int tail = sql.Length;
                while (tail > 0 && (char.IsWhiteSpace(sql[tail - 1]) || sql[tail - 1] == ';')) tail--;
                sql.Insert(tail, " LIMIT " + limit);
            }
            return sql.ToString();
        }

        /// <summary>
        /// The SQLite form of a T-SQL function call, or null to leave the call as it is.
        /// </summary>
        private static string Function(string name, List<string> arguments)
        {
            switch (name)
            {
                case "CONVERT":
                    if (arguments.Count < 2) return null;
                    string type = arguments[0].Trim('[', ']').ToUpperInvariant();
                    if (type.StartsWith("DATETIME") || type.StartsWith("SMALLDATETIME") || type.StartsWith("UNIQUEIDENTIFIER"))
                        return "(" + arguments[1] + ")";
                    return "CAST(" + arguments[1] + " AS " + arguments[0] + ")";
                case "DATEADD":
                    return arguments.Count == 3 ? DateAdd(arguments[0], arguments[1], arguments[2]) : null;
                case "DATEPART":
                    return arguments.Count == 2 ? DatePart(arguments[0], arguments[1]) : null;
                case "GETDATE":
                    return "(strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime'))";
                case "GETUTCDATE":
                    return "(strftime('%Y-%m-%d %H:%M:%f', 'now'))";
                case "LEN":
                    return arguments.Count == 1 ? "length(rtrim(" + arguments[0] + ", ' '))" : null;
                case "ISNULL":
                    return arguments.Count == 2 ? "ifnull(" + arguments[0] + ", " + arguments[1] + ")" : null;
                case "SUBSTRING":
                    return arguments.Count == 3 ? "substr(" + string.Join(", ", arguments.ToArray()) + ")" : null;
                case "CHARINDEX":
                    return arguments.Count == 2 ? "instr(" + arguments[1] + ", " + arguments[0] + ")" : null;
            }
            return null;
        }

        /// <summary>
        /// DATEADD(part, number, date): the number is truncated to a whole one, as T-SQL does.
        /// </summary>
        private static string DateAdd(string part, string number, string date)
        {
            string amount = "CAST(" + number + " AS INTEGER)";
            string unit;
            switch (part.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": unit = "years"; break;
                case "quarter": case "qq": case "q": amount = "(" + amount + " * 3)"; unit = "months"; break;
                case "month": case "mm": case "m": unit = "months"; break;
                case "week": case "wk": case "ww": amount = "(" + amount + " * 7)"; unit = "days"; break;
                case "day": case "dd": case "d": case "dayofyear": case "dy": case "y": case "weekday": case "dw": case "w": unit = "days"; break;
                case "hour": case "hh": unit = "hours"; break;
                case "minute": case "mi": case "n": unit = "minutes"; break;
                case "second": case "ss": case "s": unit = "seconds"; break;
                case "millisecond": case "ms": amount = "(" + amount + " / 1000.0)"; unit = "seconds"; break;
                default: return null;
            }
            return "strftime('%Y-%m-%d %H:%M:%f', " + date + ", " + amount + " || ' " + unit + "')";
        }

        /// <summary>
        /// DATEPART(part, date) as an integer; weekday counts from Sunday = 1.
        /// </summary>
        private static string DatePart(string part, string date)
        {
            string format;
            switch (part.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": format = "%Y"; break;
                case "month": case "mm": case "m": format = "%m"; break;
                case "day": case "dd": case "d": format = "%d"; break;
                case "dayofyear": case "dy": case "y": format = "%j"; break;
                case "hour": case "hh": format = "%H"; break;
                case "minute": case "mi": case "n": format = "%M"; break;
                case "second": case "ss": case "s": format = "%S"; break;
                case "quarter": case "qq": case "q":
                    return "((CAST(strftime('%m', " + date + ") AS INTEGER) + 2) / 3)";
                case "weekday": case "dw": case "w":
                    return "(CAST(strftime('%w', " + date + ") AS INTEGER) + 1)";
                case "millisecond": case "ms":
                    return "(CAST(strftime('%f', " + date + ") * 1000 AS INTEGER) % 1000)";
                default: return null;
            }
            return "CAST(strftime('" + format + "', " + date + ") AS INTEGER)";
        }
        #endregion
    }
}

// Part of SQL Server's replacement (stubs/SqlServer): the text and number built-ins of T-SQL as
// SQLite functions: text compared without regard to case (UPPER/LOWER of any letter, REPLACE,
// CHARINDEX, LIKE and PATINDEX with [ ] patterns), RIGHT, STUFF, REPLICATE, REVERSE, STR, FORMAT,
// QUOTENAME, ROUND (on exact decimals), NEWID, STRING_SPLIT (a JSON array for json_each) and the
// escaping of FOR XML PATH('').
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer
{
    public static partial class CLS_Builtins
    {
        [SqliteFunction(Name = "tsql_upper", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class FN_Upper : SqliteFunction
        {
            public override object Invoke(object[] Args) => IsNull(Args[0]) ? DBNull.Value : (object)Text(Args[0]).ToUpperInvariant();
        }

        [SqliteFunction(Name = "tsql_lower", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class FN_Lower : SqliteFunction
        {
            public override object Invoke(object[] Args) => IsNull(Args[0]) ? DBNull.Value : (object)Text(Args[0]).ToLowerInvariant();
        }

        [SqliteFunction(Name = "tsql_right", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class FN_Right : SqliteFunction
        {
            public override object Invoke(object[] Args) => Run(() =>
            {
                if (IsNull(Args[0]) || IsNull(Args[1]))
                {
                    return null;
                }
                string text = Text(Args[0]);
                long count = Integer(Args[1]);
                if (count < 0)
                {
                    throw new CLS_SqlError(536, "Invalid length parameter passed to the right function.");
                }
                return count >= text.Length ? text : text.Substring(text.Length - (int)count);
            });
        }

        /// <summary>
        /// REPLACE, finding the text without regard to case.
        /// </summary>
        [SqliteFunction(Name = "tsql_replace", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class FN_Replace : SqliteFunction
        {
            public override object Invoke(object[] Args)
            {
                if (IsNull(Args[0]) || IsNull(Args[1]) || IsNull(Args[2]))
                {
                    return DBNull.Value;
                }
                string text = Text(Args[0]), find = Text(Args[1]), with = Text(Args[2]);
                if (find.Length == 0)
                {
                    return text;
                }
                StringBuilder result = new StringBuilder();
                int start = 0, at;
                // The match always ignores case, whatever the collation. SQL Server's REPLACE
                // follows the input's collation, so under a case-sensitive or binary one 'A' does
                // not replace 'a'.
                while ((at = text.IndexOf(find, start, StringComparison.OrdinalIgnoreCase)) >= 0)
                {
                    result.Append(text, start, at - start).Append(with);
                    start = at + find.Length;
                }
                return result.Append(text, start, text.Length - start).ToString();
            }
        }

        /// <summary>
        /// CHARINDEX(find, text, start): where find begins in text (1 the first), 0 when it doesn't.
        /// </summary>
        [SqliteFunction(Name = "tsql_charindex", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class FN_CharIndex : SqliteFunction
        {
            public override object Invoke(object[] Args)
            {
                if (IsNull(Args[0]) || IsNull(Args[1]))
                {
                    return DBNull.Value;
                }
                string find = Text(Args[0]), text = Text(Args[1]);
                long start = IsNull(Args[2]) ? 1 : Math.Max(1, Integer(Args[2]));
                if (find.Length == 0 || start > text.Length)
                {
                    return 0L;
                }
                // As in REPLACE, case is ignored even where SQL Server's collation is
                // case-sensitive.
                return (long)(text.IndexOf(find, (int)start - 1, StringComparison.OrdinalIgnoreCase) + 1);
            }
        }

        private static readonly ConcurrentDictionary<string, Regex> LikePatterns = new ConcurrentDictionary<string, Regex>();

        /// <summary>
        /// A LIKE pattern (% _ [abc] [^a-z], with an escape character) as a regular expression.
        /// </summary>
        internal static Regex LikeRegex(string Pattern, string Escape, bool Anchored)
        {
            return LikePatterns.GetOrAdd((Anchored ? "A" : "U") + (Escape ?? "") + "\u0001" + Pattern, key =>
            {
                StringBuilder regex = new StringBuilder(Anchored ? "^" : "");
                char? escape = string.IsNullOrEmpty(Escape) ? (char?)null : Escape[0];
                for (int i = 0; i < Pattern.Length; i++)
                {
                    char c = Pattern[i];
                    if (escape.HasValue && c == escape.Value && i + 1 < Pattern.Length)
                    {
                        regex.Append(Regex.Escape(Pattern[++i].ToString()));
                    }
                    else if (c == '%')
                    {
                        regex.Append(".*");
                    }
                    else if (c == '_')
                    {
                        regex.Append('.');
                    }
                    else if (c == '[' && Pattern.IndexOf(']', i + 1) > i)
                    {
                        int close = Pattern.IndexOf(']', i + 1);
                        string set = Pattern.Substring(i + 1, close - i - 1);
                        bool negated = set.StartsWith("^");
                        if (negated)
                        {
                            set = set.Substring(1);
                        }
                        regex.Append('[').Append(negated ? "^" : "").Append(set.Replace("\\", "\\\\").Replace("[", "\\[")).Append(']');
                        i = close;
                    }
                    else
                    {
                        regex.Append(Regex.Escape(c.ToString()));
                    }
                }
                if (Anchored)
                {
                    regex.Append('$');
                }
                return new Regex(regex.ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
            });
        }

        [SqliteFunction(Name = "tsql_like", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class FN_Like : SqliteFunction
        {
            public override object Invoke(object[] Args)
            {
                if (IsNull(Args[0]) || IsNull(Args[1]))
                {
                    return DBNull.Value;
                }
                string text = Text(Args[0]);
                return LikeRegex(Text(Args[1]), IsNull(Args[2]) ? null : Text(Args[2]), true).IsMatch(text) ? 1L : 0L;
            }
        }

        [SqliteFunction(Name = "tsql_patindex", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class FN_PatIndex : SqliteFunction
        {
            public override object Invoke(object[] Args)
            {
                if (IsNull(Args[0]) || IsNull(Args[1]))
                {
                    return DBNull.Value;
                }
                string pattern = Text(Args[0]), text = Text(Args[1]);
                bool leading = pattern.StartsWith("%"), trailing = pattern.EndsWith("%") && pattern.Length > 1;
                string core = pattern.Substring(leading ? 1 : 0, pattern.Length - (leading ? 1 : 0) - (trailing ? 1 : 0));
                Regex regex = LikeRegex(core, null, false);
                for (int start = 0; start <= text.Length; start++)
                {
                    Match match = regex.Match(text, start);
                    if (!match.Success || match.Index != start && !leading)
                    {
                        return 0L;
                    }
                    if (trailing || match.Index + match.Length == text.Length)
                    {
                        return (long)match.Index + 1;
                    }
                    if (!leading)
                    {
                        return 0L;
                    }
                    start = match.Index;
                }
                return 0L;
            }
        }

        [SqliteFunction(Name = "tsql_stuff", Arguments = 4, FuncType = FunctionType.Scalar)]
        private sealed class FN_Stuff : SqliteFunction
        {
            public override object Invoke(object[] Args)
            {
                if (IsNull(Args[0]) || IsNull(Args[1]) || IsNull(Args[2]))
                {
                    return DBNull.Value;
                }
                string text = Text(Args[0]);
                long start = Integer(Args[1]), length = Integer(Args[2]);
                if (start < 1 || start > text.Length || length < 0)
                {
                    return DBNull.Value;
                }
                int from = (int)start - 1;
                int count = (int)Math.Min(length, text.Length - from);
                return text.Substring(0, from) + (Text(Args[3]) ?? "") + text.Substring(from + count);
            }
        }

        [SqliteFunction(Name = "tsql_replicate", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class FN_Replicate : SqliteFunction
        {
            public override object Invoke(object[] Args)
            {
                if (IsNull(Args[0]) || IsNull(Args[1]) || Integer(Args[1]) < 0)
                {
                    return DBNull.Value;
                }
                // No length cap applies here. SQL Server truncates REPLICATE's result at 8000
                // bytes unless the text is of a max type.
                return string.Concat(Enumerable.Repeat(Text(Args[0]), (int)Integer(Args[1])));
            }
        }

        [SqliteFunction(Name = "tsql_reverse", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class FN_Reverse : SqliteFunction
        {
            public override object Invoke(object[] Args) => IsNull(Args[0]) ? DBNull.Value : (object)new string(Text(Args[0]).Reverse().ToArray());
        }

        /// <summary>
        /// STR(number, length, decimals): the number right-aligned in length characters, '*' when
        /// it doesn't fit.
        /// </summary>
        [SqliteFunction(Name = "tsql_str", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class FN_Str : SqliteFunction
        {
            public override object Invoke(object[] Args)
            {
                if (IsNull(Args[0]))
                {
                    return DBNull.Value;
                }
                int length = IsNull(Args[1]) ? 10 : (int)Integer(Args[1]);
                int decimals = IsNull(Args[2]) ? 0 : (int)Math.Min(16, Integer(Args[2]));
                decimal value = Math.Round((decimal)Real(Args[0]), decimals, MidpointRounding.AwayFromZero);
                string text = value.ToString("F" + decimals, Invariant);
                while (text.Length > length && decimals > 0)
                {
                    decimals--;
                    text = Math.Round(value, decimals, MidpointRounding.AwayFromZero).ToString("F" + decimals, Invariant);
                }
                return text.Length > length ? new string('*', length) : text.PadLeft(length);
            }
        }

        /// <summary>
        /// FORMAT(value, format, culture): the value (kept as its type keeps it) formatted as .NET
        /// formats it.
        /// </summary>
        [SqliteFunction(Name = "tsql_format", Arguments = 4, FuncType = FunctionType.Scalar)]
        private sealed class FN_Format : SqliteFunction
        {
            public override object Invoke(object[] Args) => Run(() =>
            {
                if (IsNull(Args[0]) || IsNull(Args[2]))
                {
                    return null;
                }
                object value = TypeOf(Args[1]).FromStorage(Args[0]);
                CultureInfo culture;
                try
                {
                    culture = IsNull(Args[3]) ? CultureInfo.GetCultureInfo("en-US") : CultureInfo.GetCultureInfo(Text(Args[3]));
                }
                catch (CultureNotFoundException)
                {
                    // An unknown culture yields NULL here. SQL Server raises an error for an
                    // invalid culture and returns NULL only for other failures, such as a bad
                    // format string.
                    return null;
                }
                try
                {
                    return value is IFormattable formattable ? formattable.ToString(Text(Args[2]), culture) : Text(value);
                }
                catch (FormatException)
                {
                    return null;
                }
            });
        }

        [SqliteFunction(Name = "tsql_quotename", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class FN_QuoteName : SqliteFunction
        {
            public override object Invoke(object[] Args)
            {
                if (IsNull(Args[0]))
                {
                    return DBNull.Value;
                }
                string text = Text(Args[0]);
                string quote = IsNull(Args[1]) ? "[" : Text(Args[1]);
                if (text.Length > 128)
                {
                    return DBNull.Value;
                }
                switch (quote)
                {
                    case "[":
                    case "]": return "[" + text.Replace("]", "]]") + "]";
                    case "\"": return "\"" + text.Replace("\"", "\"\"") + "\"";
                    case "'": return "'" + text.Replace("'", "''") + "'";
                    case "(":
                    case ")": return "(" + text + ")";
                    case "<":
                    case ">": return "<" + text + ">";
                    case "{":
                    case "}": return "{" + text + "}";
                    case "`": return "`" + text + "`";
                    default: return DBNull.Value;
                }
            }
        }

        /// <summary>
        /// ROUND(number, decimals, truncate): rounded half away from zero on the exact decimal
        /// (truncated when the third argument isn't 0); an integer stays an integer.
        /// </summary>
        [SqliteFunction(Name = "tsql_round", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class FN_Round : SqliteFunction
        {
            public override object Invoke(object[] Args) => Run(() =>
            {
                if (IsNull(Args[0]) || IsNull(Args[1]))
                {
                    return null;
                }
                int decimals = (int)Integer(Args[1]);
                bool truncate = !IsNull(Args[2]) && Integer(Args[2]) != 0;
                decimal value = Args[0] is long whole ? whole : (decimal)Real(Args[0]);
                decimal factor = 1;
                for (int i = 0; i < Math.Abs(decimals); i++)
                {
                    factor *= 10;
                }
                decimal scaled = decimals >= 0 ? value * factor : value / factor;
                scaled = truncate ? decimal.Truncate(scaled) : Math.Round(scaled, 0, MidpointRounding.AwayFromZero);
                decimal result = decimals >= 0 ? scaled / factor : scaled * factor;
                return Args[0] is long ? (object)(long)result : (double)result;
            });
        }

        /// <summary>
        /// A text stored into a column of Length characters: the error SQL Server raises when it
        /// doesn't fit (trailing spaces apart).
        /// </summary>
        [SqliteFunction(Name = "tsql_fit", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class FN_Fit : SqliteFunction
        {
            public override object Invoke(object[] Args)
            {
                if (IsNull(Args[0]))
                {
                    return DBNull.Value;
                }
                string text = Text(Args[0]);
                long length = Integer(Args[1]);
                if (text.Length <= length)
                {
                    return text;
                }
                if (text.TrimEnd(' ').Length <= length)
                {
                    return text.Substring(0, (int)length);
                }
                return Fail(new CLS_SqlError(8152, "String or binary data would be truncated.", 16, 14));
            }
        }

        [SqliteFunction(Name = "tsql_newid", Arguments = 0, FuncType = FunctionType.Scalar)]
        private sealed class FN_NewId : SqliteFunction
        {
            public override object Invoke(object[] Args) => Guid.NewGuid().ToString("D").ToUpperInvariant();
        }

        /// <summary>
        /// STRING_SPLIT(text, separator) as a JSON array of the parts, which json_each turns into
        /// rows.
        /// </summary>
        [SqliteFunction(Name = "tsql_string_split", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class FN_StringSplit : SqliteFunction
        {
            public override object Invoke(object[] Args) => Run(() =>
            {
                if (IsNull(Args[0]))
                {
                    return "[]";
                }
                string separator = Text(Args[1]) ?? "";
                if (separator.Length != 1)
                {
                    throw new CLS_SqlError(214, "Procedure expects parameter 'separator' of type 'nchar(1)/nvarchar(1)'.");
                }
                return "[" + string.Join(",", Text(Args[0]).Split(separator[0]).Select(JsonString)) + "]";
            });
        }

        internal static string JsonString(string Text)
        {
            StringBuilder json = new StringBuilder("\"");
            foreach (char c in Text)
            {
                switch (c)
                {
                    case '"': json.Append("\\\""); break;
                    case '\\': json.Append("\\\\"); break;
                    case '\n': json.Append("\\n"); break;
                    case '\r': json.Append("\\r"); break;
                    case '\t': json.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            json.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            json.Append(c);
                        }
                        break;
                }
            }
            return json.Append('"').ToString();
        }

        /// <summary>
        /// A value as FOR XML PATH('') writes it: its text with &amp;, &lt; and &gt; escaped.
        /// </summary>
        [SqliteFunction(Name = "tsql_xml", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class FN_Xml : SqliteFunction
        {
            public override object Invoke(object[] Args) => IsNull(Args[0]) ? DBNull.Value : (object)Text(Args[0]).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\r", "&#x0D;");
        }
    }
}

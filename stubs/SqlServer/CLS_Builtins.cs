// Part of SQL Server's replacement (stubs/SqlServer): the scalar built-ins of T-SQL that SQLite lacks
// (CONVERT with its styles, the date functions, the text functions that compare without regard to
// case, ROUND, ISNUMERIC, STRING_SPLIT ...), written as SQLite functions over the values as
// CLS_SqlType keeps them. A function that fails as SQL Server does returns its error, which reaches
// the caller as a SqliteException whose message CLS_Builtins.ToSqlError turns back into CLS_SqlError.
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
        private static readonly object RegisterLock = new object();
        private static bool Registered;
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>
        /// Registers the SQLite functions of the scalar built-ins (global, once, before any
        /// connection opens).
        /// </summary>
        public static void Register()
        {
            lock (RegisterLock)
            {
                if (Registered)
                {
                    return;
                }
                foreach (Type type in typeof(CLS_Builtins).GetNestedTypes(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
                {
                    if (typeof(SqliteFunction).IsAssignableFrom(type) && type.GetCustomAttributes(typeof(SqliteFunctionAttribute), false).Length > 0)
                    {
                        SqliteFunction.RegisterFunction(type);
                    }
                }
                Registered = true;
            }
        }

        private const string ErrorMark = "[tsql ";

        /// <summary>
        /// The CLS_SqlError that a built-in raised inside a SQLite statement, from the exception the
        /// statement threw; null when the exception came from elsewhere.
        /// </summary>
        public static CLS_SqlError ToSqlError(Exception Error)
        {
            string message = Error?.Message ?? "";
            int start = message.IndexOf(ErrorMark, StringComparison.Ordinal);
            if (start < 0)
            {
                return null;
            }
            int end = message.IndexOf(']', start);
            if (end < 0 || !int.TryParse(message.Substring(start + ErrorMark.Length, end - start - ErrorMark.Length), out int number))
            {
                return null;
            }
            return new CLS_SqlError(number, message.Substring(end + 1).Trim());
        }

        /// <summary>
        /// What a function returns to report an error (Mono.Data.Sqlite turns a returned exception
        /// into sqlite3_result_error).
        /// </summary>
        private static Exception Fail(CLS_SqlError Error) => new Exception(ErrorMark + Error.Number + "] " + Error.Message);

        private static readonly ConcurrentDictionary<string, CLS_SqlType> Types = new ConcurrentDictionary<string, CLS_SqlType>(StringComparer.OrdinalIgnoreCase);

        internal static CLS_SqlType TypeOf(object Name) => Types.GetOrAdd(Convert.ToString(Name, Invariant), x => CLS_SqlType.Parse(x, 30));

        private static bool IsNull(object Value) => Value == null || Value is DBNull;

        private static string Text(object Value)
        {
            switch (Value)
            {
                case null:
                case DBNull _: return null;
                case string s: return s;
                case double d: return d.ToString("0.###############", Invariant);
                case byte[] b: return Encoding.Unicode.GetString(b);
                default: return Convert.ToString(Value, Invariant);
            }
        }

        private static long Integer(object Value) => Value is long l ? l : Value is double d ? (long)Math.Truncate(d) : Convert.ToInt64(CLS_SqlType.BigInt.FromStorage(Value), Invariant);

        private static double Real(object Value) => Value is double d ? d : Value is long l ? l : (double)CLS_SqlType.Float.FromStorage(Value);

        /// <summary>
        /// A date as kept in SQLite (or any value that converts to one) as a DateTime.
        /// </summary>
        internal static DateTime Date(object Value)
        {
            if (Value is string s && s.Length == 23 && DateTime.TryParseExact(s, CLS_SqlType.DateFormat, Invariant, DateTimeStyles.None, out DateTime date))
            {
                return date;
            }
            return (DateTime)CLS_SqlType.DateTime.FromStorage(Value);
        }

        internal static string DateStorage(DateTime Value) => Value.ToString(CLS_SqlType.DateFormat, Invariant);

        /// <summary>
        /// Runs a built-in: a CLS_SqlError it throws becomes the function's error.
        /// </summary>
        private static object Run(Func<object> Body)
        {
            try
            {
                return Body() ?? DBNull.Value;
            }
            catch (CLS_SqlError error)
            {
                return Fail(error);
            }
            catch (OverflowException)
            {
                return Fail(new CLS_SqlError(8115, "Arithmetic overflow error converting expression to data type."));
            }
            catch (Exception error) when (!(error is OutOfMemoryException))
            {
                return Fail(new CLS_SqlError(50000, error.Message));
            }
        }

        // ---- conversions -------------------------------------------------------------------

        /// <summary>
        /// CAST / CONVERT: Value (kept as From keeps it) into To, formatted or parsed with Style.
        /// </summary>
        internal static object ConvertValue(object Value, CLS_SqlType From, CLS_SqlType To, int? Style)
        {
            if (IsNull(Value))
            {
                return DBNull.Value;
            }
            object value = From.FromStorage(Value);
            if (To.IsText)
            {
                return To.ToStorage(ToText(value, From, Style));
            }
            if (value is string text)
            {
                if (To.IsDate && Style.HasValue)
                {
                    return To.ToStorage(ParseDate(text, Style.Value));
                }
                if (To.IsNumeric && To.DbType != System.Data.SqlDbType.Bit)
                {
                    string trimmed = text.Trim();
                    // The leading "$" is dropped for every non-integer numeric type. SQL Server
                    // accepts a currency sign in text only when converting to money or smallmoney.
                    if (!To.IsInteger && trimmed.Length > 0 && (trimmed[0] == '$'))
                    {
                        trimmed = trimmed.Substring(1);
                    }
                    return To.ToStorage(trimmed);
                }
            }
            // Any date converts to a number here. SQL Server allows this only from datetime and
            // smalldatetime, and raises error 529 for date and datetime2.
            if (value is DateTime moment && To.IsNumeric)
            {
                double days = (moment - new DateTime(1900, 1, 1)).TotalDays;
                return To.ToStorage(To.IsInteger ? Math.Round(days, MidpointRounding.AwayFromZero) : days);
            }
            if (value is double real && To.IsExactNumeric)
            {
                return To.ToStorage((decimal)real);
            }
            return To.ToStorage(value);
        }

        /// <summary>
        /// A value as CAST / CONVERT writes it as text.
        /// </summary>
        internal static string ToText(object Value, CLS_SqlType From, int? Style)
        {
            switch (Value)
            {
                case string s: return s;
                case DateTime date:
                    if (Style.HasValue)
                    {
                        return FormatDate(date, Style.Value);
                    }
                    switch (From.DbType)
                    {
                        case System.Data.SqlDbType.Date: return date.ToString("yyyy-MM-dd", Invariant);
                        // Math.Max keeps at least one fractional digit, so datetime2(0) gets a
                        // trailing ".0". SQL Server writes no fraction at that scale.
                        case System.Data.SqlDbType.DateTime2: return date.ToString("yyyy-MM-dd HH:mm:ss." + new string('f', Math.Max(1, Math.Min((int)From.Scale, 7))), Invariant);
                        default: return FormatDate(date, 0);
                    }
                case TimeSpan time: return time.ToString(@"hh\:mm\:ss" + (From.Scale > 0 ? @"\." + new string('f', Math.Min((int)From.Scale, 7)) : ""), Invariant);
                case decimal number:
                    if (From.DbType == System.Data.SqlDbType.Money || From.DbType == System.Data.SqlDbType.SmallMoney)
                    {
                        return Style == 1 ? number.ToString("#,0.00", Invariant) : Style == 2 ? number.ToString("0.0000", Invariant) : number.ToString("0.00", Invariant);
                    }
                    return number.ToString("F" + From.Scale, Invariant);
                case double d: return FormatFloat(d, Style);
                case float f: return FormatFloat(f, Style);
                case bool b: return b ? "1" : "0";
                case Guid g: return g.ToString("D").ToUpperInvariant();
                case byte[] bytes:
                    if (Style == 1 || Style == 2)
                    {
                        string hex = string.Concat(bytes.Select(x => x.ToString("X2")));
                        return Style == 1 ? "0x" + hex : hex;
                    }
                    // The bytes are decoded as UTF-16 whatever the target type. When converting to
                    // varchar, SQL Server takes one byte per character instead.
                    return Encoding.Unicode.GetString(bytes);
                default: return Convert.ToString(Value, Invariant);
            }
        }

        private static string FormatFloat(double Value, int? Style)
        {
            if (Style == 1 || Style == 2 || Style == 3)
            {
                return Value.ToString(Style == 1 ? "0.0000000e+000" : Style == 2 ? "0.000000000000000e+000" : "R", Invariant);
            }
            string text = Value.ToString("G6", Invariant);
            Match exponent = Regex.Match(text, @"E([+-])(\d+)$");
            if (exponent.Success)
            {
                text = text.Substring(0, exponent.Index) + "e" + exponent.Groups[1].Value + exponent.Groups[2].Value.PadLeft(3, '0');
            }
            return text;
        }

        private static readonly string[] MonthNames = CultureInfo.InvariantCulture.DateTimeFormat.MonthNames;

        /// <summary>
        /// A date as CONVERT(varchar, date, Style) writes it.
        /// </summary>
        internal static string FormatDate(DateTime Date, int Style)
        {
            string month = Date.ToString("MMM", Invariant);
            string hour12 = (Date.Hour % 12 == 0 ? 12 : Date.Hour % 12).ToString(Invariant).PadLeft(2);
            string ampm = Date.Hour < 12 ? "AM" : "PM";
            switch (Style)
            {
                case 0:
                case 100: return string.Format(Invariant, "{0} {1,2} {2:0000} {3}:{4:00}{5}", month, Date.Day, Date.Year, hour12, Date.Minute, ampm);
                case 9:
                case 109: return string.Format(Invariant, "{0} {1,2} {2:0000} {3}:{4:00}:{5:00}:{6:000}{7}", month, Date.Day, Date.Year, hour12, Date.Minute, Date.Second, Date.Millisecond, ampm);
                case 13:
                case 113: return Date.ToString("dd MMM yyyy HH:mm:ss:fff", Invariant);
                case 14:
                case 114: return Date.ToString("HH:mm:ss:fff", Invariant);
                case 8:
                case 24:
                case 108: return Date.ToString("HH:mm:ss", Invariant);
                case 20:
                case 120: return Date.ToString("yyyy-MM-dd HH:mm:ss", Invariant);
                case 21:
                case 25:
                case 121: return Date.ToString("yyyy-MM-dd HH:mm:ss.fff", Invariant);
                case 23: return Date.ToString("yyyy-MM-dd", Invariant);
                case 126:
                case 127: return Date.ToString(Date.Millisecond == 0 ? "yyyy-MM-ddTHH:mm:ss" : "yyyy-MM-ddTHH:mm:ss.fff", Invariant);
                // SQL Server accepts styles 130 and 131 and writes a Hijri date. This stub raises
                // error 281 for them.
                case 130:
                case 131: throw new CLS_SqlError(281, string.Format("{0} is not a valid style number when converting from datetime to a character string.", Style));
            }
            // Style 22 has no entry here, so it ends in error 281. SQL Server writes it as
            // mm/dd/yy with a 12-hour time.
            string[] dateStyles = { null, "MM/dd/yy", "yy.MM.dd", "dd/MM/yy", "dd.MM.yy", "dd-MM-yy", "dd MMM yy", "MMM dd, yy", null, null, "MM-dd-yy", "yy/MM/dd", "yyMMdd" };
            int basic = Style >= 100 ? Style - 100 : Style;
            if (basic >= 1 && basic < dateStyles.Length && dateStyles[basic] != null)
            {
                string format = dateStyles[basic];
                if (Style >= 100)
                {
                    format = format.Replace("yy", "yyyy");
                }
                return Date.ToString(format, Invariant);
            }
            throw new CLS_SqlError(281, string.Format("{0} is not a valid style number when converting from datetime to a character string.", Style));
        }

        /// <summary>
        /// A date from text written in a CONVERT style (103 dd/mm/yyyy, 101 mm/dd/yyyy, 112 ...).
        /// </summary>
        internal static DateTime ParseDate(string Text, int Style)
        {
            string text = Text.Trim();
            string[] formats;
            switch (Style >= 100 ? Style - 100 : Style)
            {
                case 1: formats = new[] { "M/d/yyyy", "M/d/yy", "M/d/yyyy H:mm:ss", "M/d/yyyy H:mm" }; break;
                case 3: formats = new[] { "d/M/yyyy", "d/M/yy", "d/M/yyyy H:mm:ss", "d/M/yyyy H:mm", "d/M/yyyy H:mm:ss.FFF" }; break;
                case 4: formats = new[] { "d.M.yyyy", "d.M.yy", "d.M.yyyy H:mm:ss" }; break;
                case 5: formats = new[] { "d-M-yyyy", "d-M-yy", "d-M-yyyy H:mm:ss" }; break;
                case 10: formats = new[] { "M-d-yyyy", "M-d-yy" }; break;
                case 11: formats = new[] { "yyyy/M/d", "yy/M/d" }; break;
                case 12: formats = new[] { "yyyyMMdd", "yyMMdd" }; break;
                default: formats = null; break;
            }
            if (formats != null)
            {
                if (DateTime.TryParseExact(text, formats, Invariant, DateTimeStyles.AllowWhiteSpaces, out DateTime date))
                {
                    return date;
                }
                throw new CLS_SqlError(241, "Conversion failed when converting date and/or time from character string.");
            }
            return (DateTime)CLS_SqlType.DateTime.FromStorage(text);
        }

        [SqliteFunction(Name = "tsql_convert", Arguments = 4, FuncType = FunctionType.Scalar)]
        private sealed class FN_Convert : SqliteFunction
        {
            public override object Invoke(object[] Args) => Run(() => ConvertValue(Args[0], TypeOf(Args[1]), TypeOf(Args[2]), IsNull(Args[3]) ? (int?)null : (int)Integer(Args[3])));
        }

        [SqliteFunction(Name = "tsql_try_convert", Arguments = 4, FuncType = FunctionType.Scalar)]
        private sealed class FN_TryConvert : SqliteFunction
        {
            public override object Invoke(object[] Args)
            {
                // Every failure gives NULL here. SQL Server's TRY_CONVERT still raises an error
                // when the conversion is not allowed at all.
                try
                {
                    return ConvertValue(Args[0], TypeOf(Args[1]), TypeOf(Args[2]), IsNull(Args[3]) ? (int?)null : (int)Integer(Args[3]));
                }
                catch (Exception)
                {
                    return DBNull.Value;
                }
            }
        }

        /// <summary>
        /// The divisor of a division, or the error SQL Server raises when it is zero.
        /// </summary>
        [SqliteFunction(Name = "tsql_divisor", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class FN_Divisor : SqliteFunction
        {
            public override object Invoke(object[] Args)
            {
                object value = Args[0];
                if (value is long l && l == 0 || value is double d && d == 0)
                {
                    return Fail(new CLS_SqlError(8134, "Divide by zero error encountered."));
                }
                return value ?? DBNull.Value;
            }
        }

        [SqliteFunction(Name = "tsql_isnumeric", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class FN_IsNumeric : SqliteFunction
        {
            public override object Invoke(object[] Args)
            {
                object value = Args[0];
                if (IsNull(value))
                {
                    return 0L;
                }
                if (!(value is string text))
                {
                    return 1L;
                }
                text = text.Trim();
                if (text == "+" || text == "-" || text == "." || text == "$")
                {
                    return 1L;
                }
                // Only "$" counts as a currency sign here. SQL Server's ISNUMERIC also returns 1
                // for other currency symbols, such as "£" or "€".
                return text.Length > 0 && Regex.IsMatch(text, @"^[+-]?\$?[+-]?(\d[\d,]*(\.\d*)?|\.\d+)([eEdD][+-]?\d+)?$") ? 1L : 0L;
            }
        }

        [SqliteFunction(Name = "tsql_isdate", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class FN_IsDate : SqliteFunction
        {
            public override object Invoke(object[] Args)
            {
                if (!(Args[0] is string text))
                {
                    return 0L;
                }
                try
                {
                    CLS_SqlType.DateTime.FromStorage(text);
                    return 1L;
                }
                catch (Exception)
                {
                    return 0L;
                }
            }
        }
    }
}

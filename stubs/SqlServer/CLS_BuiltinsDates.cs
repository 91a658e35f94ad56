// Part of SQL Server's replacement (stubs/SqlServer): the date built-ins of T-SQL (DATEADD, DATEDIFF,
// DATEPART, DATENAME, EOMONTH, DATEFROMPARTS) as SQLite functions over dates kept as text
// 'yyyy-MM-dd HH:mm:ss.fff', with SQL Server's date parts (us_english: weeks begin on Sunday).
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace SqlServer
{
    public static partial class CLS_Builtins
    {
        /// <summary>
        /// The date part a name or abbreviation (yy, mm, dd, hh, mi, ...) means.
        /// </summary>
        internal static string DatePart(object Name)
        {
            // Only the parts listed below are known here. Microsecond (mcs), nanosecond (ns),
            // iso_week (isowk) and tzoffset give error 155, unlike SQL Server, which accepts them.
            switch (Convert.ToString(Name, Invariant).Trim().ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return "year";
                case "quarter": case "qq": case "q": return "quarter";
                case "month": case "mm": case "m": return "month";
                case "dayofyear": case "dy": case "y": return "dayofyear";
                case "day": case "dd": case "d": return "day";
                case "week": case "wk": case "ww": return "week";
                case "weekday": case "dw": case "w": return "weekday";
                case "hour": case "hh": return "hour";
                case "minute": case "mi": case "n": return "minute";
                case "second": case "ss": case "s": return "second";
                case "millisecond": case "ms": return "millisecond";
                default: throw new CLS_SqlError(155, string.Format("'{0}' is not a recognized datepart option.", Name));
            }
        }

        internal static DateTime AddToDate(string Part, long Number, DateTime Date)
        {
            switch (Part)
            {
                case "year": return Date.AddYears(checked((int)Number));
                case "quarter": return Date.AddMonths(checked((int)Number * 3));
                case "month": return Date.AddMonths(checked((int)Number));
                case "dayofyear":
                case "day":
                case "weekday": return Date.AddDays(Number);
                case "week": return Date.AddDays(Number * 7);
                case "hour": return Date.AddHours(Number);
                case "minute": return Date.AddMinutes(Number);
                case "second": return Date.AddSeconds(Number);
                default: return Date.AddMilliseconds(Number);
            }
        }

        /// <summary>
        /// DATEDIFF: the boundaries of the part crossed from Start to End.
        /// </summary>
        internal static long DateDiff(string Part, DateTime Start, DateTime End)
        {
            // The count is a long and is never range-checked. SQL Server's DATEDIFF returns int
            // and raises error 535 when the count overflows it, as milliseconds across a few
            // decades do.
            switch (Part)
            {
                case "year": return End.Year - Start.Year;
                case "quarter": return (End.Year - Start.Year) * 4 + (End.Month - 1) / 3 - (Start.Month - 1) / 3;
                case "month": return (End.Year - Start.Year) * 12 + End.Month - Start.Month;
                case "dayofyear":
                case "day":
                case "weekday": return (long)(End.Date - Start.Date).TotalDays;
                case "week": return (long)(End.Date.AddDays(-(int)End.DayOfWeek) - Start.Date.AddDays(-(int)Start.DayOfWeek)).TotalDays / 7;
                case "hour": return (long)(Truncate(End, TimeSpan.TicksPerHour) - Truncate(Start, TimeSpan.TicksPerHour)).TotalHours;
                case "minute": return (long)(Truncate(End, TimeSpan.TicksPerMinute) - Truncate(Start, TimeSpan.TicksPerMinute)).TotalMinutes;
                case "second": return (long)(Truncate(End, TimeSpan.TicksPerSecond) - Truncate(Start, TimeSpan.TicksPerSecond)).TotalSeconds;
                default: return (long)(Truncate(End, TimeSpan.TicksPerMillisecond) - Truncate(Start, TimeSpan.TicksPerMillisecond)).TotalMilliseconds;
            }
        }

        private static DateTime Truncate(DateTime Date, long Ticks) => new DateTime(Date.Ticks - Date.Ticks % Ticks);

        internal static long DatePartOf(string Part, DateTime Date)
        {
            switch (Part)
            {
                case "year": return Date.Year;
                case "quarter": return (Date.Month - 1) / 3 + 1;
                case "month": return Date.Month;
                case "dayofyear": return Date.DayOfYear;
                case "day": return Date.Day;
                case "week": return (Date.DayOfYear - 1 + (int)new DateTime(Date.Year, 1, 1).DayOfWeek) / 7 + 1;
                case "weekday": return (int)Date.DayOfWeek + 1;
                case "hour": return Date.Hour;
                case "minute": return Date.Minute;
                case "second": return Date.Second;
                default: return Date.Millisecond;
            }
        }

        [SqliteFunction(Name = "tsql_dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class FN_DateAdd : SqliteFunction
        {
            public override object Invoke(object[] Args) => Run(() =>
            {
                if (IsNull(Args[1]) || IsNull(Args[2]))
                {
                    return null;
                }
                DateTime result;
                try
                {
                    result = AddToDate(DatePart(Args[0]), Integer(Args[1]), Date(Args[2]));
                }
                catch (ArgumentOutOfRangeException)
                {
                    throw new CLS_SqlError(517, "Adding a value to a 'datetime' column caused an overflow.");
                }
                return DateStorage(result);
            });
        }

        [SqliteFunction(Name = "tsql_datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class FN_DateDiff : SqliteFunction
        {
            public override object Invoke(object[] Args) => Run(() => IsNull(Args[1]) || IsNull(Args[2]) ? null : (object)DateDiff(DatePart(Args[0]), Date(Args[1]), Date(Args[2])));
        }

        [SqliteFunction(Name = "tsql_datepart", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class FN_DatePart : SqliteFunction
        {
            public override object Invoke(object[] Args) => Run(() => IsNull(Args[1]) ? null : (object)DatePartOf(DatePart(Args[0]), Date(Args[1])));
        }

        [SqliteFunction(Name = "tsql_datename", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class FN_DateName : SqliteFunction
        {
            public override object Invoke(object[] Args) => Run(() =>
            {
                if (IsNull(Args[1]))
                {
                    return null;
                }
                string part = DatePart(Args[0]);
                DateTime date = Date(Args[1]);
                switch (part)
                {
                    case "month": return date.ToString("MMMM", Invariant);
                    case "weekday": return date.ToString("dddd", Invariant);
                    default: return DatePartOf(part, date).ToString(Invariant);
                }
            });
        }

        [SqliteFunction(Name = "tsql_eomonth", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class FN_EoMonth : SqliteFunction
        {
            public override object Invoke(object[] Args) => Run(() =>
            {
                if (IsNull(Args[0]))
                {
                    return null;
                }
                DateTime date = Date(Args[0]).Date.AddMonths(IsNull(Args[1]) ? 0 : (int)Integer(Args[1]));
                return DateStorage(new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month)));
            });
        }

        [SqliteFunction(Name = "tsql_datefromparts", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class FN_DateFromParts : SqliteFunction
        {
            public override object Invoke(object[] Args) => Run(() =>
            {
                if (IsNull(Args[0]) || IsNull(Args[1]) || IsNull(Args[2]))
                {
                    return null;
                }
                try
                {
                    return DateStorage(new DateTime((int)Integer(Args[0]), (int)Integer(Args[1]), (int)Integer(Args[2])));
                }
                catch (ArgumentOutOfRangeException)
                {
                    throw new CLS_SqlError(289, "Cannot construct data type date, some of the arguments have values which are not valid.");
                }
            });
        }
    }
}

// Part of SQL Server's replacement (stubs/SqlServer): a SQL Server data type (int, nvarchar(50),
// numeric(18,4), datetime, ...) and how its values are kept in SQLite: integers and bit as
// integers, decimal, money and float as reals, dates as text 'yyyy-MM-dd HH:mm:ss.fff' (which sorts
// and compares as the dates do), uniqueidentifier as upper-case text, binary as blobs, the rest as
// text. FromStorage turns what SQLite gives back into the CLR value SqlClient hands the program,
// failing as SQL Server does when a value doesn't convert.
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer
{
    public sealed class CLS_SqlType
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        public SqlDbType DbType { get; }
        /// <summary>
        /// Characters of (n)char and (n)varchar, bytes of (var)binary; -1 for MAX.
        /// </summary>
        public int Length { get; }
        public byte Precision { get; }
        public byte Scale { get; }

        public static readonly CLS_SqlType Int = new CLS_SqlType(SqlDbType.Int);
        public static readonly CLS_SqlType BigInt = new CLS_SqlType(SqlDbType.BigInt);
        public static readonly CLS_SqlType Bit = new CLS_SqlType(SqlDbType.Bit);
        public static readonly CLS_SqlType Float = new CLS_SqlType(SqlDbType.Float);
        public static readonly CLS_SqlType DateTime = new CLS_SqlType(SqlDbType.DateTime);
        public static readonly CLS_SqlType UniqueIdentifier = new CLS_SqlType(SqlDbType.UniqueIdentifier);
        public static readonly CLS_SqlType NVarCharMax = new CLS_SqlType(SqlDbType.NVarChar, -1);
        public static readonly CLS_SqlType VarBinaryMax = new CLS_SqlType(SqlDbType.VarBinary, -1);

        public CLS_SqlType(SqlDbType DbType, int Length = 0, byte Precision = 0, byte Scale = 0)
        {
            this.DbType = DbType;
            this.Length = Length;
            this.Precision = Precision;
            this.Scale = Scale;
        }

        public static CLS_SqlType NVarChar(int Length) => new CLS_SqlType(SqlDbType.NVarChar, Length);
        public static CLS_SqlType Decimal(int Precision, int Scale) => new CLS_SqlType(SqlDbType.Decimal, 0, (byte)Precision, (byte)Scale);

        public bool IsText => DbType == SqlDbType.NVarChar || DbType == SqlDbType.VarChar || DbType == SqlDbType.NChar || DbType == SqlDbType.Char
            || DbType == SqlDbType.NText || DbType == SqlDbType.Text || DbType == SqlDbType.Xml;
        public bool IsUnicode => DbType == SqlDbType.NVarChar || DbType == SqlDbType.NChar || DbType == SqlDbType.NText || DbType == SqlDbType.Xml;
        public bool IsFixedLength => DbType == SqlDbType.NChar || DbType == SqlDbType.Char || DbType == SqlDbType.Binary;
        public bool IsInteger => DbType == SqlDbType.Int || DbType == SqlDbType.BigInt || DbType == SqlDbType.SmallInt || DbType == SqlDbType.TinyInt;
        public bool IsExactNumeric => DbType == SqlDbType.Decimal || DbType == SqlDbType.Money || DbType == SqlDbType.SmallMoney;
        public bool IsNumeric => IsInteger || IsExactNumeric || DbType == SqlDbType.Float || DbType == SqlDbType.Real || DbType == SqlDbType.Bit;
        public bool IsDate => DbType == SqlDbType.DateTime || DbType == SqlDbType.SmallDateTime || DbType == SqlDbType.Date || DbType == SqlDbType.DateTime2 || DbType == SqlDbType.DateTimeOffset;
        public bool IsBinary => DbType == SqlDbType.VarBinary || DbType == SqlDbType.Binary || DbType == SqlDbType.Image || DbType == SqlDbType.Timestamp;

        public Type ClrType
        {
            get
            {
                switch (DbType)
                {
                    case SqlDbType.Int: return typeof(int);
                    case SqlDbType.BigInt: return typeof(long);
                    case SqlDbType.SmallInt: return typeof(short);
                    case SqlDbType.TinyInt: return typeof(byte);
                    case SqlDbType.Bit: return typeof(bool);
                    case SqlDbType.Decimal:
                    case SqlDbType.Money:
                    case SqlDbType.SmallMoney: return typeof(decimal);
                    case SqlDbType.Float: return typeof(double);
                    case SqlDbType.Real: return typeof(float);
                    case SqlDbType.DateTime:
                    case SqlDbType.SmallDateTime:
                    case SqlDbType.Date:
                    case SqlDbType.DateTime2: return typeof(DateTime);
                    case SqlDbType.DateTimeOffset: return typeof(DateTimeOffset);
                    case SqlDbType.Time: return typeof(TimeSpan);
                    case SqlDbType.UniqueIdentifier: return typeof(Guid);
                    default: return IsBinary ? typeof(byte[]) : typeof(string);
                }
            }
        }

        /// <summary>
        /// A type as T-SQL writes it ("nvarchar(50)", "numeric(18, 4)", "varchar(max)", "int"); a
        /// character or binary type without a length takes DefaultLength (1 in a declaration, 30 in
        /// CAST and CONVERT).
        /// </summary>
        public static CLS_SqlType Parse(string Text, int DefaultLength = 1)
        {
            Match match = Regex.Match(Text ?? "", @"^\s*(?:\[?(?:sys|dbo)\]?\.)?\[?([A-Za-z0-9_ ]+?)\]?\s*(?:\(\s*(max|\d+)\s*(?:,\s*(\d+)\s*)?\))?\s*$", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                throw new CLS_SqlError(2715, string.Format("Column, parameter, or variable: cannot find data type {0}.", Text));
            }
            string name = match.Groups[1].Value.Trim().ToLowerInvariant();
            string first = match.Groups[2].Value;
            int length = first == "" ? DefaultLength : first.Equals("max", StringComparison.OrdinalIgnoreCase) ? -1 : int.Parse(first);
            int scale = match.Groups[3].Success ? int.Parse(match.Groups[3].Value) : 0;
            switch (name)
            {
                case "int":
                case "integer": return Int;
                case "bigint": return BigInt;
                case "smallint": return new CLS_SqlType(SqlDbType.SmallInt);
                case "tinyint": return new CLS_SqlType(SqlDbType.TinyInt);
                case "bit": return Bit;
                case "decimal":
                case "numeric":
                case "dec": return Decimal(first == "" ? 18 : length, scale);
                case "money": return new CLS_SqlType(SqlDbType.Money, 0, 19, 4);
                case "smallmoney": return new CLS_SqlType(SqlDbType.SmallMoney, 0, 10, 4);
                case "float": return first != "" && length <= 24 ? new CLS_SqlType(SqlDbType.Real) : Float;
                case "real": return new CLS_SqlType(SqlDbType.Real);
                case "datetime": return DateTime;
                case "smalldatetime": return new CLS_SqlType(SqlDbType.SmallDateTime);
                case "date": return new CLS_SqlType(SqlDbType.Date);
                case "datetime2": return new CLS_SqlType(SqlDbType.DateTime2, 0, 0, (byte)(first == "" ? 7 : length));
                case "datetimeoffset": return new CLS_SqlType(SqlDbType.DateTimeOffset, 0, 0, (byte)(first == "" ? 7 : length));
                case "time": return new CLS_SqlType(SqlDbType.Time, 0, 0, (byte)(first == "" ? 7 : length));
                case "uniqueidentifier": return UniqueIdentifier;
                case "nvarchar":
                case "national character varying":
                case "sysname": return name == "sysname" ? NVarChar(128) : NVarChar(length);
                case "varchar":
                case "character varying": return new CLS_SqlType(SqlDbType.VarChar, length);
                case "nchar":
                case "national character": return new CLS_SqlType(SqlDbType.NChar, length);
                case "char":
                case "character": return new CLS_SqlType(SqlDbType.Char, length);
                case "ntext": return new CLS_SqlType(SqlDbType.NText, -1);
                case "text": return new CLS_SqlType(SqlDbType.Text, -1);
                case "xml": return new CLS_SqlType(SqlDbType.Xml, -1);
                case "varbinary": return new CLS_SqlType(SqlDbType.VarBinary, length);
                case "binary": return new CLS_SqlType(SqlDbType.Binary, length);
                case "image": return new CLS_SqlType(SqlDbType.Image, -1);
                case "timestamp":
                case "rowversion": return new CLS_SqlType(SqlDbType.Timestamp, 8);
                case "sql_variant": return new CLS_SqlType(SqlDbType.Variant);
                default: throw new CLS_SqlError(2715, string.Format("Column, parameter, or variable: cannot find data type {0}.", Text));
            }
        }

        /// <summary>
        /// The type a ScriptDom data type names.
        /// </summary>
        public static CLS_SqlType From(DataTypeReference Type, int DefaultLength = 1)
        {
            string name = Type.Name.BaseIdentifier.Value;
            if (Type is ParameterizedDataTypeReference parameterized && parameterized.Parameters.Count > 0)
            {
                return Parse(name + "(" + string.Join(",", parameterized.Parameters.Select(x => x is MaxLiteral ? "max" : x.Value)) + ")", DefaultLength);
            }
            return Parse(name, DefaultLength);
        }

        /// <summary>
        /// The type SQL Server gives a CLR value (an untyped parameter, a literal).
        /// </summary>
        public static CLS_SqlType Of(object Value)
        {
            switch (Value)
            {
                case int _: return Int;
                case long _: return BigInt;
                case short _: return new CLS_SqlType(SqlDbType.SmallInt);
                case byte _: return new CLS_SqlType(SqlDbType.TinyInt);
                case bool _: return Bit;
                case decimal d: return Decimal(38, (byte)((decimal.GetBits(d)[3] >> 16) & 0xFF));
                case double _: return Float;
                case float _: return new CLS_SqlType(SqlDbType.Real);
                case System.DateTime _: return DateTime;
                case DateTimeOffset _: return new CLS_SqlType(SqlDbType.DateTimeOffset, 0, 0, 7);
                case TimeSpan _: return new CLS_SqlType(SqlDbType.Time, 0, 0, 7);
                case Guid _: return UniqueIdentifier;
                case byte[] _: return VarBinaryMax;
                case string s: return NVarChar(s.Length <= 4000 ? Math.Max(s.Length, 1) : -1);
                default: return NVarCharMax;
            }
        }

        /// <summary>
        /// The type as T-SQL writes it, as a column declaration takes it.
        /// </summary>
        public override string ToString()
        {
            string name = DbType == SqlDbType.Variant ? "sql_variant" : DbType == SqlDbType.Timestamp ? "timestamp" : DbType.ToString().ToLowerInvariant();
            if (IsText && DbType != SqlDbType.NText && DbType != SqlDbType.Text && DbType != SqlDbType.Xml || DbType == SqlDbType.VarBinary || DbType == SqlDbType.Binary)
            {
                return string.Format("{0}({1})", name, Length < 0 ? "max" : Length.ToString(CultureInfo.InvariantCulture));
            }
            if (DbType == SqlDbType.Decimal)
            {
                return string.Format("numeric({0},{1})", Precision, Scale);
            }
            if (DbType == SqlDbType.DateTime2 || DbType == SqlDbType.Time || DbType == SqlDbType.DateTimeOffset)
            {
                return string.Format("{0}({1})", name, Scale);
            }
            return name;
        }

        /// <summary>
        /// What SQLite keeps of a value that goes into this type: converted to it first, then held
        /// as the class says (char(n) without the padding that FromStorage gives back).
        /// </summary>
        public object ToStorage(object Value)
        {
            object value = FromStorage(Value);
            switch (value)
            {
                case DBNull _: return DBNull.Value;
                case bool b: return b ? 1L : 0L;
                case int i: return (long)i;
                case short s: return (long)s;
                case byte b: return (long)b;
                // Decimal, money and smallmoney are held as SQLite reals, so digits past what a
                // double keeps (about 15 to 17 significant) are lost in storage, unlike SQL
                // Server, which keeps the exact decimal.
                case decimal d: return (double)d;
                case float f: return (double)f;
                // Only milliseconds are stored, so datetime2, whose default scale is 7, loses its
                // sub-millisecond digits here, unlike SQL Server, which keeps them to 100 ns.
                case System.DateTime t: return t.ToString(DateFormat, CultureInfo.InvariantCulture);
                case DateTimeOffset o: return o.ToString("yyyy-MM-dd HH:mm:ss.fffffff zzz", CultureInfo.InvariantCulture);
                case TimeSpan t: return t.ToString(@"hh\:mm\:ss\.fffffff", CultureInfo.InvariantCulture);
                case Guid g: return g.ToString("D").ToUpperInvariant();
                case string s when IsFixedLength: return s.TrimEnd(' ');
                default: return value;
            }
        }

        /// <summary>
        /// A value (as SQLite gives it back, or any CLR value) as the CLR value of this type, DBNull
        /// for null; CLS_SqlError where SQL Server's conversion fails.
        /// </summary>
        public object FromStorage(object Value)
        {
            if (Value == null || Value is DBNull)
            {
                return DBNull.Value;
            }
            CultureInfo invariant = CultureInfo.InvariantCulture;
            try
            {
                switch (DbType)
                {
                    case SqlDbType.Int: return checked((int)ToInteger(Value));
                    case SqlDbType.BigInt: return ToInteger(Value);
                    case SqlDbType.SmallInt: return checked((short)ToInteger(Value));
                    case SqlDbType.TinyInt: return checked((byte)ToInteger(Value));
                    case SqlDbType.Bit:
                        if (Value is string text)
                        {
                            text = text.Trim();
                            return text.Equals("true", StringComparison.OrdinalIgnoreCase) || (!text.Equals("false", StringComparison.OrdinalIgnoreCase) && ToDecimal(text) != 0);
                        }
                        return Value is bool b ? b : Convert.ToDouble(Value, invariant) != 0;
                    case SqlDbType.Decimal:
                    case SqlDbType.Money:
                    case SqlDbType.SmallMoney:
                        decimal number = Math.Round(ToDecimal(Value), Scale, MidpointRounding.AwayFromZero);
                        // Precisions of 29 and above are never checked for overflow, so
                        // numeric(38, s), which Of gives every decimal, takes any value here,
                        // unlike SQL Server, which raises 8115 when a value has more integer
                        // digits than precision minus scale.
                        if (Precision > 0 && Precision < 29 && Math.Abs(number) >= (decimal)Math.Pow(10, Precision - Scale))
                        {
                            throw new CLS_SqlError(8115, string.Format("Arithmetic overflow error converting {0} to data type numeric.", Describe(Value)));
                        }
                        return number;
                    case SqlDbType.Float: return Value is string f ? double.Parse(f.Trim(), NumberStyles.Float, invariant) : Convert.ToDouble(Value, invariant);
                    case SqlDbType.Real: return Value is string r ? float.Parse(r.Trim(), NumberStyles.Float, invariant) : Convert.ToSingle(Value, invariant);
                    case SqlDbType.DateTime:
                    case SqlDbType.SmallDateTime:
                    // Values are kept as given, with no rounding, unlike SQL Server, which rounds
                    // datetime to steps of 1/300 second and smalldatetime to the minute.
                    case SqlDbType.DateTime2:
                        return ToDateTime(Value);
                    case SqlDbType.Date: return ToDateTime(Value).Date;
                    case SqlDbType.DateTimeOffset: return Value is DateTimeOffset o ? o : DateTimeOffset.Parse(Convert.ToString(Value, invariant), invariant);
                    case SqlDbType.Time: return Value is TimeSpan t ? t : Value is System.DateTime d ? d.TimeOfDay : ToDateTime(Value).TimeOfDay;
                    case SqlDbType.UniqueIdentifier:
                        if (Value is Guid g)
                        {
                            return g;
                        }
                        if (Value is byte[] bytes)
                        {
                            return new Guid(bytes);
                        }
                        if (!Guid.TryParse(Convert.ToString(Value, invariant).Trim(), out Guid guid))
                        {
                            throw new CLS_SqlError(8169, "Conversion failed when converting from a character string to uniqueidentifier.");
                        }
                        return guid;
                    case SqlDbType.VarBinary:
                    case SqlDbType.Binary:
                    case SqlDbType.Image:
                    case SqlDbType.Timestamp:
                        return Value is byte[] blob ? blob : Value is string s ? System.Text.Encoding.Unicode.GetBytes(s) : Value is Guid id ? id.ToByteArray() : BitConverter.GetBytes(Convert.ToInt64(Value, invariant));
                    case SqlDbType.Variant: return Value;
                    default:
                        string result = ToText(Value);
                        if (Length > 0 && result.Length > Length && !IsFixedLength)
                        {
                            result = result.Substring(0, Length);
                        }
                        return IsFixedLength && Length > 0 ? result.PadRight(Length).Substring(0, Length) : result;
                }
            }
            catch (CLS_SqlError)
            {
                throw;
            }
            catch (OverflowException)
            {
                throw new CLS_SqlError(8115, string.Format("Arithmetic overflow error converting {0} to data type {1}.", Describe(Value), ToString()));
            }
            catch (Exception)
            {
                if (IsDate)
                {
                    throw new CLS_SqlError(241, "Conversion failed when converting date and/or time from character string.");
                }
                if (IsExactNumeric)
                {
                    throw new CLS_SqlError(8114, string.Format("Error converting data type {0} to numeric.", Value is string ? "nvarchar" : Of(Value).ToString()));
                }
                throw new CLS_SqlError(245, string.Format("Conversion failed when converting the {0} value '{1}' to data type {2}.", Value is string ? "nvarchar" : Of(Value).ToString(), Describe(Value), ToString()));
            }
        }

        private static string Describe(object Value) => Convert.ToString(Value, CultureInfo.InvariantCulture);

        private static long ToInteger(object Value)
        {
            switch (Value)
            {
                case string s:
                    s = s.Trim();
                    return s == "" ? 0 : long.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
                case double d: return (long)Math.Truncate(d);
                case float f: return (long)Math.Truncate(f);
                case decimal m: return (long)decimal.Truncate(m);
                case bool b: return b ? 1 : 0;
                // The fraction of a day is dropped toward zero, so noon on 1900-01-02 gives 1,
                // unlike SQL Server, which rounds a datetime cast to int to the nearest day (2
                // here).
                case System.DateTime t: return (long)(t - new System.DateTime(1900, 1, 1)).TotalDays;
                default: return Convert.ToInt64(Value, CultureInfo.InvariantCulture);
            }
        }

        private static decimal ToDecimal(object Value)
        {
            switch (Value)
            {
                case string s: return decimal.Parse(s.Trim(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
                case double d: return (decimal)d;
                case bool b: return b ? 1 : 0;
                default: return Convert.ToDecimal(Value, CultureInfo.InvariantCulture);
            }
        }

        private static string ToText(object Value)
        {
            switch (Value)
            {
                case string s: return s;
                case bool b: return b ? "1" : "0";
                case System.DateTime t: return t.ToString(t.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : DateFormat, CultureInfo.InvariantCulture);
                case Guid g: return g.ToString("D").ToUpperInvariant();
                case double d: return d.ToString("0.###############", CultureInfo.InvariantCulture);
                case byte[] bytes: return System.Text.Encoding.Unicode.GetString(bytes);
                default: return Convert.ToString(Value, CultureInfo.InvariantCulture);
            }
        }

        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-ddTHH:mm",
            "yyyy-MM-dd H:mm:ss.FFFFFFF", "yyyy-MM-dd H:mm:ss", "yyyy-MM-dd H:mm", "yyyy-MM-dd", "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm:ss.FFF", "yyyyMMdd HH:mm", "yyyy/MM/dd", "yyyy/MM/dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK",
            "d/M/yyyy", "d/M/yyyy H:mm:ss", "d/M/yyyy H:mm", "d/M/yyyy h:mm:ss tt", "d-M-yyyy", "d-M-yyyy H:mm:ss", "d.M.yyyy", "d.M.yyyy H:mm:ss",
            "M/d/yyyy", "M/d/yyyy H:mm:ss", "M/d/yyyy h:mm:ss tt", "MMM d yyyy h:mmtt", "MMM d yyyy", "d MMM yyyy", "HH:mm:ss", "HH:mm:ss.FFFFFFF"
        };

        /// <summary>
        /// A date from its text as SQL Server takes it (ISO forms first, then day/month/year, the
        /// order of a Spanish login), or from a number of days since 1900-01-01.
        /// </summary>
        private static System.DateTime ToDateTime(object Value)
        {
            switch (Value)
            {
                case System.DateTime t: return t;
                case DateTimeOffset o: return o.DateTime;
                case long l: return new System.DateTime(1900, 1, 1).AddDays(l);
                case int i: return new System.DateTime(1900, 1, 1).AddDays(i);
                case double d: return new System.DateTime(1900, 1, 1).AddDays(d);
                case decimal m: return new System.DateTime(1900, 1, 1).AddDays((double)m);
            }
            string text = Regex.Replace(Convert.ToString(Value, CultureInfo.InvariantCulture).Trim(), @"\s*([ap])\.?\s*m\.?$", " $1M", RegexOptions.IgnoreCase).ToUpperInvariant();
            if (System.DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault, out System.DateTime date))
            {
                return date.Year < 1 ? new System.DateTime(1900, 1, 1).Add(date.TimeOfDay) : date;
            }
            throw new CLS_SqlError(241, "Conversion failed when converting date and/or time from character string.");
        }
    }
}

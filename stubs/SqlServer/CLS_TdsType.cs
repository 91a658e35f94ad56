// Part of SQL Server's replacement (stubs/SqlServer): a TDS TYPE_INFO (type byte, length, precision,
// scale, collation) as SqlClient sends it in RPC parameters and bulk loads and reads it in results,
// the CLS_SqlType it stands for, and how its values are read from and written to the wire.
using System;
using System.Data;
using System.Text;

namespace SqlServer
{
    internal sealed class CLS_TdsType
    {
        public const byte NULLTYPE = 0x1F, INT1 = 0x30, BIT = 0x32, INT2 = 0x34, INT4 = 0x38, DATETIM4 = 0x3A, FLT4 = 0x3B,
            MONEY = 0x3C, DATETIME = 0x3D, FLT8 = 0x3E, MONEY4 = 0x7A, INT8 = 0x7F, DECIMAL = 0x37, NUMERIC = 0x3F,
            GUID = 0x24, INTN = 0x26, BITN = 0x68, DECIMALN = 0x6A, NUMERICN = 0x6C, FLTN = 0x6D, MONEYN = 0x6E, DATETIMN = 0x6F,
            DATEN = 0x28, TIMEN = 0x29, DATETIME2N = 0x2A, DATETIMEOFFSETN = 0x2B, CHAR = 0x2F, VARCHAR = 0x27, BINARY = 0x2D,
            VARBINARY = 0x25, BIGVARBIN = 0xA5, BIGVARCHR = 0xA7, BIGBINARY = 0xAD, BIGCHAR = 0xAF, NVARCHAR = 0xE7, NCHAR = 0xEF,
            XML = 0xF1, TEXT = 0x23, IMAGE = 0x22, NTEXT = 0x63, SSVARIANT = 0x62;

        /// <summary>
        /// The collation the server announces and gives its character columns:
        /// SQL_Latin1_General_CP1_CI_AS (LCID 1033, case-insensitive, sort id 52, code page 1252).
        /// </summary>
        public static readonly byte[] ServerCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public static readonly Encoding Ansi = Encoding.GetEncoding(1252);

        private static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        public byte Type;
        public int MaxLength;
        public byte Precision;
        public byte Scale;
        public byte[] Collation;
        /// <summary>
        /// A NOT NULL column of a fixed-length type, which SqlClient reads without a length byte:
        /// sent as INT1/2/4/8, BIT, FLT4/8, MONEY4/MONEY or DATETIM4/DATETIME.
        /// </summary>
        public bool Fixed;

        public bool IsPlp => MaxLength == 0xFFFF && (Type == BIGVARBIN || Type == BIGVARCHR || Type == NVARCHAR) || Type == XML;
        private bool IsLongLength => Type == TEXT || Type == NTEXT || Type == IMAGE;

        /// <summary>
        /// TYPE_INFO as the client writes it; TableName: a text, ntext or image column of a
        /// COLMETADATA carries its table's name.
        /// </summary>
        public static CLS_TdsType Read(CLS_TdsReader Reader, bool TableName)
        {
            CLS_TdsType info = new CLS_TdsType { Type = Reader.ReadByte() };
            switch (info.Type)
            {
                case NULLTYPE: break;
                case INT1: info.MaxLength = 1; break;
                case BIT: info.MaxLength = 1; break;
                case INT2: info.MaxLength = 2; break;
                case INT4:
                case DATETIM4:
                case FLT4:
                case MONEY4: info.MaxLength = 4; break;
                case MONEY:
                case DATETIME:
                case FLT8:
                case INT8: info.MaxLength = 8; break;
                case GUID:
                case INTN:
                case BITN:
                case FLTN:
                case MONEYN:
                case DATETIMN:
                case CHAR:
                case VARCHAR:
                case BINARY:
                case VARBINARY: info.MaxLength = Reader.ReadByte(); break;
                case DECIMAL:
                case NUMERIC:
                case DECIMALN:
                case NUMERICN:
                    info.MaxLength = Reader.ReadByte();
                    info.Precision = Reader.ReadByte();
                    info.Scale = Reader.ReadByte();
                    break;
                case DATEN: info.MaxLength = 3; break;
                case TIMEN:
                case DATETIME2N:
                case DATETIMEOFFSETN: info.Scale = Reader.ReadByte(); break;
                case BIGVARBIN:
                case BIGBINARY: info.MaxLength = Reader.ReadUInt16(); break;
                case BIGVARCHR:
                case BIGCHAR:
                case NVARCHAR:
                case NCHAR:
                    info.MaxLength = Reader.ReadUInt16();
                    info.Collation = Reader.ReadBytes(5);
                    break;
                case TEXT:
                case NTEXT:
                case IMAGE:
                    info.MaxLength = Reader.ReadInt32();
                    if (info.Type != IMAGE)
                    {
                        info.Collation = Reader.ReadBytes(5);
                    }
                    if (TableName)
                    {
                        for (int parts = Reader.ReadByte(); parts > 0; parts--)
                        {
                            Reader.ReadUnicode(Reader.ReadUInt16());
                        }
                    }
                    break;
                case XML:
                    if (Reader.ReadByte() != 0)
                    {
                        Reader.ReadUnicode(Reader.ReadByte());
                        Reader.ReadUnicode(Reader.ReadByte());
                        Reader.ReadUnicode(Reader.ReadUInt16());
                    }
                    break;
                case SSVARIANT: info.MaxLength = Reader.ReadInt32(); break;
                default: throw new CLS_SqlError(8009, string.Format("The incoming tabular data stream (TDS) protocol stream is incorrect. Type 0x{0:X2} is unknown.", info.Type));
            }
            return info;
        }

        /// <summary>
        /// The SQL Server type this TYPE_INFO stands for.
        /// </summary>
        public CLS_SqlType ToSqlType()
        {
            switch (Type)
            {
                case INT1: return new CLS_SqlType(SqlDbType.TinyInt);
                case INT2: return new CLS_SqlType(SqlDbType.SmallInt);
                case INT4: return CLS_SqlType.Int;
                case INT8: return CLS_SqlType.BigInt;
                case INTN: return MaxLength == 1 ? new CLS_SqlType(SqlDbType.TinyInt) : MaxLength == 2 ? new CLS_SqlType(SqlDbType.SmallInt) : MaxLength == 8 ? CLS_SqlType.BigInt : CLS_SqlType.Int;
                case BIT:
                case BITN: return CLS_SqlType.Bit;
                case DECIMAL:
                case NUMERIC:
                case DECIMALN:
                case NUMERICN: return CLS_SqlType.Decimal(Precision, Scale);
                case MONEY4: return new CLS_SqlType(SqlDbType.SmallMoney, 0, 10, 4);
                case MONEY: return new CLS_SqlType(SqlDbType.Money, 0, 19, 4);
                case MONEYN: return MaxLength == 4 ? new CLS_SqlType(SqlDbType.SmallMoney, 0, 10, 4) : new CLS_SqlType(SqlDbType.Money, 0, 19, 4);
                case FLT4: return new CLS_SqlType(SqlDbType.Real);
                case FLT8: return CLS_SqlType.Float;
                case FLTN: return MaxLength == 4 ? new CLS_SqlType(SqlDbType.Real) : CLS_SqlType.Float;
                case DATETIM4: return new CLS_SqlType(SqlDbType.SmallDateTime);
                case DATETIME: return CLS_SqlType.DateTime;
                case DATETIMN: return MaxLength == 4 ? new CLS_SqlType(SqlDbType.SmallDateTime) : CLS_SqlType.DateTime;
                case DATEN: return new CLS_SqlType(SqlDbType.Date);
                case TIMEN: return new CLS_SqlType(SqlDbType.Time, 0, 0, Scale);
                case DATETIME2N: return new CLS_SqlType(SqlDbType.DateTime2, 0, 0, Scale);
                case DATETIMEOFFSETN: return new CLS_SqlType(SqlDbType.DateTimeOffset, 0, 0, Scale);
                case GUID: return CLS_SqlType.UniqueIdentifier;
                case NVARCHAR: return new CLS_SqlType(SqlDbType.NVarChar, MaxLength == 0xFFFF ? -1 : MaxLength / 2);
                case NCHAR: return new CLS_SqlType(SqlDbType.NChar, MaxLength / 2);
                case BIGVARCHR:
                case VARCHAR: return new CLS_SqlType(SqlDbType.VarChar, MaxLength == 0xFFFF ? -1 : MaxLength);
                case BIGCHAR:
                case CHAR: return new CLS_SqlType(SqlDbType.Char, MaxLength);
                case BIGVARBIN:
                case VARBINARY: return new CLS_SqlType(SqlDbType.VarBinary, MaxLength == 0xFFFF ? -1 : MaxLength);
                case BIGBINARY:
                case BINARY: return new CLS_SqlType(SqlDbType.Binary, MaxLength);
                case TEXT: return new CLS_SqlType(SqlDbType.Text, -1);
                case NTEXT: return new CLS_SqlType(SqlDbType.NText, -1);
                case IMAGE: return new CLS_SqlType(SqlDbType.Image, -1);
                case XML: return new CLS_SqlType(SqlDbType.Xml, -1);
                case SSVARIANT: return new CLS_SqlType(SqlDbType.Variant);
                default: return CLS_SqlType.NVarCharMax;
            }
        }

        /// <summary>
        /// The TYPE_INFO the server describes a column or output value of a SQL Server type with:
        /// ntext, text and image go as their MAX types, xml and sql_variant as nvarchar(max).
        /// </summary>
        public static CLS_TdsType Of(CLS_SqlType Type, bool Nullable = true)
        {
            CLS_TdsType info = Describe(Type);
            info.Fixed = !Nullable && info.FixedType() != 0;
            return info;
        }

        private byte FixedType()
        {
            switch (Type)
            {
                case INTN: return MaxLength == 1 ? INT1 : MaxLength == 2 ? INT2 : MaxLength == 4 ? INT4 : INT8;
                case BITN: return BIT;
                case FLTN: return MaxLength == 4 ? FLT4 : FLT8;
                case MONEYN: return MaxLength == 4 ? MONEY4 : MONEY;
                case DATETIMN: return MaxLength == 4 ? DATETIM4 : DATETIME;
                default: return 0;
            }
        }

        private static CLS_TdsType Describe(CLS_SqlType Type)
        {
            switch (Type.DbType)
            {
                case SqlDbType.TinyInt: return new CLS_TdsType { Type = INTN, MaxLength = 1 };
                case SqlDbType.SmallInt: return new CLS_TdsType { Type = INTN, MaxLength = 2 };
                case SqlDbType.Int: return new CLS_TdsType { Type = INTN, MaxLength = 4 };
                case SqlDbType.BigInt: return new CLS_TdsType { Type = INTN, MaxLength = 8 };
                case SqlDbType.Bit: return new CLS_TdsType { Type = BITN, MaxLength = 1 };
                case SqlDbType.Decimal:
                    byte precision = Type.Precision == 0 ? (byte)18 : Type.Precision;
                    // 17 bytes whatever the precision: SqlClient's bulk copy sends every decimal value in 17 bytes behind this length
                    return new CLS_TdsType { Type = DECIMALN, MaxLength = 17, Precision = precision, Scale = Type.Scale };
                case SqlDbType.Money: return new CLS_TdsType { Type = MONEYN, MaxLength = 8 };
                case SqlDbType.SmallMoney: return new CLS_TdsType { Type = MONEYN, MaxLength = 4 };
                case SqlDbType.Float: return new CLS_TdsType { Type = FLTN, MaxLength = 8 };
                case SqlDbType.Real: return new CLS_TdsType { Type = FLTN, MaxLength = 4 };
                case SqlDbType.DateTime: return new CLS_TdsType { Type = DATETIMN, MaxLength = 8 };
                case SqlDbType.SmallDateTime: return new CLS_TdsType { Type = DATETIMN, MaxLength = 4 };
                case SqlDbType.Date: return new CLS_TdsType { Type = DATEN, MaxLength = 3 };
                case SqlDbType.Time: return new CLS_TdsType { Type = TIMEN, Scale = Math.Min(Type.Scale, (byte)7) };
                case SqlDbType.DateTime2: return new CLS_TdsType { Type = DATETIME2N, Scale = Math.Min(Type.Scale, (byte)7) };
                case SqlDbType.DateTimeOffset: return new CLS_TdsType { Type = DATETIMEOFFSETN, Scale = Math.Min(Type.Scale, (byte)7) };
                case SqlDbType.UniqueIdentifier: return new CLS_TdsType { Type = GUID, MaxLength = 16 };
                case SqlDbType.NVarChar: return Text(NVARCHAR, Type.Length < 0 || Type.Length > 4000 ? 0xFFFF : Math.Max(Type.Length, 1) * 2);
                case SqlDbType.NChar: return Text(NCHAR, Math.Min(Math.Max(Type.Length, 1), 4000) * 2);
                case SqlDbType.VarChar: return Text(BIGVARCHR, Type.Length < 0 || Type.Length > 8000 ? 0xFFFF : Math.Max(Type.Length, 1));
                case SqlDbType.Char: return Text(BIGCHAR, Math.Min(Math.Max(Type.Length, 1), 8000));
                // text goes out as varchar(max), image as varbinary(max) at 230 and ntext as
                // nvarchar(max) by the default. SQL Server describes such columns with the TEXT,
                // IMAGE and NTEXT types, with a table name in COLMETADATA and a text pointer
                // before each row value.
                case SqlDbType.Text: return Text(BIGVARCHR, 0xFFFF);
                case SqlDbType.VarBinary: return new CLS_TdsType { Type = BIGVARBIN, MaxLength = Type.Length < 0 || Type.Length > 8000 ? 0xFFFF : Math.Max(Type.Length, 1) };
                case SqlDbType.Image: return new CLS_TdsType { Type = BIGVARBIN, MaxLength = 0xFFFF };
                case SqlDbType.Binary: return new CLS_TdsType { Type = BIGBINARY, MaxLength = Math.Min(Math.Max(Type.Length, 1), 8000) };
                case SqlDbType.Timestamp: return new CLS_TdsType { Type = BIGBINARY, MaxLength = 8 };
                // xml and sql_variant land here as nvarchar(max), while SQL Server sends them with
                // the XML and SSVARIANT types. Any other SqlDbType not listed above goes out as
                // nvarchar(max) as well.
                default: return Text(NVARCHAR, 0xFFFF);
            }
        }

        private static CLS_TdsType Text(byte Type, int MaxLength) => new CLS_TdsType { Type = Type, MaxLength = MaxLength, Collation = ServerCollation };

        public void Write(CLS_TdsWriter Writer)
        {
            if (Fixed)
            {
                Writer.WriteByte(FixedType());
                return;
            }
            Writer.WriteByte(Type);
            switch (Type)
            {
                case DECIMALN:
                    Writer.WriteByte((byte)MaxLength);
                    Writer.WriteByte(Precision);
                    Writer.WriteByte(Scale);
                    break;
                case DATEN: break;
                case TIMEN:
                case DATETIME2N:
                case DATETIMEOFFSETN: Writer.WriteByte(Scale); break;
                case BIGVARBIN:
                case BIGBINARY: Writer.WriteUInt16((ushort)MaxLength); break;
                case BIGVARCHR:
                case BIGCHAR:
                case NVARCHAR:
                case NCHAR:
                    Writer.WriteUInt16((ushort)MaxLength);
                    Writer.WriteBytes(Collation);
                    break;
                default: Writer.WriteByte((byte)MaxLength); break;
            }
        }

        /// <summary>
        /// A value of this type as the client sends it; InRow: a text, ntext or image value of a
        /// row (bulk load) carries a text pointer first, a parameter's doesn't.
        /// </summary>
        public object ReadValue(CLS_TdsReader Reader, bool InRow)
        {
            if (IsPlp)
            {
                byte[] data = Reader.ReadPlp();
                return data == null ? DBNull.Value : Bytes(data);
            }
            int length;
            switch (Type)
            {
                case NULLTYPE: return DBNull.Value;
                case INT1:
                case BIT:
                case INT2:
                case INT4:
                case INT8:
                case DATETIM4:
                case FLT4:
                case MONEY4:
                case MONEY:
                case DATETIME:
                case FLT8: length = MaxLength; break;
                case BIGVARBIN:
                case BIGBINARY:
                case BIGVARCHR:
                case BIGCHAR:
                case NVARCHAR:
                case NCHAR:
                    length = Reader.ReadUInt16();
                    if (length == 0xFFFF)
                    {
                        return DBNull.Value;
                    }
                    return Bytes(Reader.ReadBytes(length));
                case TEXT:
                case NTEXT:
                case IMAGE:
                    if (InRow)
                    {
                        int pointer = Reader.ReadByte();
                        if (pointer == 0)
                        {
                            return DBNull.Value;
                        }
                        Reader.ReadBytes(pointer + 8);
                    }
                    length = Reader.ReadInt32();
                    return length < 0 ? DBNull.Value : Bytes(Reader.ReadBytes(length));
                case SSVARIANT:
                    length = Reader.ReadInt32();
                    if (length == 0)
                    {
                        return DBNull.Value;
                    }
                    CLS_TdsType inner = new CLS_TdsType { Type = Reader.ReadByte() };
                    int properties = Reader.ReadByte();
                    CLS_TdsReader props = new CLS_TdsReader(Reader.ReadBytes(properties));
                    switch (inner.Type)
                    {
                        case DECIMALN:
                        case NUMERICN:
                            inner.Precision = props.ReadByte();
                            inner.Scale = props.ReadByte();
                            break;
                        case TIMEN:
                        case DATETIME2N:
                        case DATETIMEOFFSETN: inner.Scale = props.ReadByte(); break;
                        case BIGVARCHR:
                        case BIGCHAR:
                        case NVARCHAR:
                        case NCHAR: inner.Collation = props.ReadBytes(5); break;
                    }
                    byte[] value = Reader.ReadBytes(length - 2 - properties);
                    inner.MaxLength = value.Length;
                    return inner.Decode(value);
                default:
                    length = Reader.ReadByte();
                    if (length == 0 && Type != CHAR && Type != VARCHAR && Type != BINARY && Type != VARBINARY)
                    {
                        return DBNull.Value;
                    }
                    break;
            }
            return Decode(Reader.ReadBytes(length));
        }

        private object Bytes(byte[] Data)
        {
            switch (Type)
            {
                case NVARCHAR:
                case NCHAR:
                case NTEXT: return Encoding.Unicode.GetString(Data);
                case XML: return Encoding.Unicode.GetString(Data).TrimStart('\uFEFF');
                case BIGVARCHR:
                case BIGCHAR:
                case VARCHAR:
                case CHAR:
                // Every single-byte string is decoded with code page 1252, whatever Collation the
                // client sent. SQL Server uses the code page of the value's own collation, so
                // characters outside 1252 read differently here.
                case TEXT: return Ansi.GetString(Data);
                default: return Data;
            }
        }

        /// <summary>
        /// A fixed or byte-length value's data as its CLR value.
        /// </summary>
        private object Decode(byte[] Data)
        {
            CLS_TdsReader reader = new CLS_TdsReader(Data);
            switch (Type)
            {
                case INT1:
                case INT2:
                case INT4:
                case INT8:
                case INTN:
                    switch (Data.Length)
                    {
                        case 1: return Data[0];
                        case 2: return (short)reader.ReadUInt16();
                        case 4: return reader.ReadInt32();
                        default: return reader.ReadInt64();
                    }
                case BIT:
                case BITN: return Data[0] != 0;
                case FLT4:
                case FLT8:
                case FLTN: return Data.Length == 4 ? (object)BitConverter.ToSingle(Data, 0) : BitConverter.ToDouble(Data, 0);
                case MONEY4:
                case MONEY:
                case MONEYN:
                    if (Data.Length == 4)
                    {
                        return reader.ReadInt32() / 10000m;
                    }
                    long high = reader.ReadInt32();
                    return ((high << 32) | (uint)reader.ReadInt32()) / 10000m;
                case DATETIM4:
                case DATETIME:
                case DATETIMN:
                    if (Data.Length == 4)
                    {
                        int days = reader.ReadUInt16();
                        return Base1900.AddDays(days).AddMinutes(reader.ReadUInt16());
                    }
                    int day = reader.ReadInt32();
                    uint ticks = (uint)reader.ReadInt32();
                    return Base1900.AddDays(day).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
                case DECIMAL:
                case NUMERIC:
                case DECIMALN:
                case NUMERICN: return ReadDecimal(Data, Scale);
                case GUID: return new Guid(Data);
                case DATEN: return DateTime.MinValue.AddDays(ReadUnsigned(Data, 0, 3));
                case TIMEN: return new TimeSpan(TimeTicks(Data, 0, Data.Length));
                case DATETIME2N:
                    return DateTime.MinValue.AddDays(ReadUnsigned(Data, Data.Length - 3, 3)).AddTicks(TimeTicks(Data, 0, Data.Length - 3));
                case DATETIMEOFFSETN:
                    DateTime utc = DateTime.MinValue.AddDays(ReadUnsigned(Data, Data.Length - 5, 3)).AddTicks(TimeTicks(Data, 0, Data.Length - 5));
                    TimeSpan offset = TimeSpan.FromMinutes(BitConverter.ToInt16(Data, Data.Length - 2));
                    return new DateTimeOffset(utc.Add(offset), offset);
                default: return Bytes(Data);
            }
        }

        private static long ReadUnsigned(byte[] Data, int Start, int Count)
        {
            long value = 0;
            for (int i = Count - 1; i >= 0; i--)
            {
                value = (value << 8) | Data[Start + i];
            }
            return value;
        }

        private long TimeTicks(byte[] Data, int Start, int Count)
        {
            long value = ReadUnsigned(Data, Start, Count);
            for (int i = Scale; i < 7; i++)
            {
                value *= 10;
            }
            return value;
        }

        private static decimal ReadDecimal(byte[] Data, int Scale)
        {
            bool negative = Data[0] == 0;
            uint[] words = new uint[4];
            for (int i = 1; i < Data.Length; i++)
            {
                words[(i - 1) / 4] |= (uint)Data[i] << (8 * ((i - 1) % 4));
            }
            // a magnitude past 96 bits or a scale past 28 loses its last digits, as decimal can't hold them
            while (words[3] != 0 || Scale > 28)
            {
                DivideBy10(words);
                Scale--;
            }
            return new decimal((int)words[0], (int)words[1], (int)words[2], negative, (byte)Scale);
        }

        private static uint DivideBy10(uint[] Words)
        {
            ulong remainder = 0;
            for (int i = Words.Length - 1; i >= 0; i--)
            {
                ulong current = (remainder << 32) | Words[i];
                Words[i] = (uint)(current / 10);
                remainder = current % 10;
            }
            return (uint)remainder;
        }

        /// <summary>
        /// A value (already of this column's CLR type, or DBNull) as a ROW or RETURNVALUE carries it.
        /// </summary>
        public void WriteValue(CLS_TdsWriter Writer, object Value)
        {
            bool isNull = Value == null || Value is DBNull;
            if (IsPlp || Type == BIGVARBIN || Type == BIGBINARY || Type == BIGVARCHR || Type == BIGCHAR || Type == NVARCHAR || Type == NCHAR)
            {
                byte[] data = isNull ? null : Value is byte[] bytes ? bytes
                    : Type == NVARCHAR || Type == NCHAR ? Encoding.Unicode.GetBytes(Convert.ToString(Value))
                    : Ansi.GetBytes(Convert.ToString(Value));
                if (IsPlp)
                {
                    Writer.WritePlp(data);
                }
                else if (data == null)
                {
                    Writer.WriteUInt16(0xFFFF);
                }
                else
                {
                    Writer.WriteUInt16((ushort)data.Length);
                    Writer.WriteBytes(data);
                }
                return;
            }
            if (isNull)
            {
                if (Fixed)
                {
                    throw new InvalidOperationException("A NOT NULL column has no value.");
                }
                Writer.WriteByte(0);
                return;
            }
            if (!Fixed && Type != DECIMALN && Type != DATEN && Type != TIMEN && Type != DATETIME2N && Type != DATETIMEOFFSETN && Type != GUID)
            {
                Writer.WriteByte((byte)MaxLength);
            }
            switch (Type)
            {
                case INTN:
                    long integer = Convert.ToInt64(Value);
                    for (int i = 0; i < MaxLength; i++)
                    {
                        Writer.WriteByte((byte)(integer >> (8 * i)));
                    }
                    break;
                case BITN:
                    Writer.WriteByte((bool)Value ? (byte)1 : (byte)0);
                    break;
                case FLTN:
                    Writer.WriteBytes(MaxLength == 4 ? BitConverter.GetBytes(Convert.ToSingle(Value)) : BitConverter.GetBytes(Convert.ToDouble(Value)));
                    break;
                case MONEYN:
                    long money = (long)decimal.Round(Convert.ToDecimal(Value) * 10000m);
                    if (MaxLength == 4)
                    {
                        Writer.WriteInt32((int)money);
                    }
                    else
                    {
                        Writer.WriteInt32((int)(money >> 32));
                        Writer.WriteInt32((int)money);
                    }
                    break;
                case DECIMALN:
                    Writer.WriteByte((byte)MaxLength);
                    WriteDecimal(Writer, Convert.ToDecimal(Value), Scale, MaxLength - 1);
                    break;
                case DATETIMN:
                    DateTime date = (DateTime)Value;
                    if (MaxLength == 4)
                    {
                        DateTime minute = date.AddSeconds(30);
                        Writer.WriteUInt16((ushort)(minute.Date - Base1900).Days);
                        Writer.WriteUInt16((ushort)(minute.Hour * 60 + minute.Minute));
                    }
                    else
                    {
                        long ticks300 = (long)Math.Round(date.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                        int days = (date.Date - Base1900).Days;
                        if (ticks300 >= 300L * 86400)
                        {
                            days++;
                            ticks300 = 0;
                        }
                        Writer.WriteInt32(days);
                        Writer.WriteInt32((int)ticks300);
                    }
                    break;
                case DATEN:
                    Writer.WriteByte(3);
                    WriteUnsigned(Writer, ((DateTime)Value - DateTime.MinValue).Days, 3);
                    break;
                case TIMEN:
                    Writer.WriteByte((byte)TimeLength());
                    WriteTime(Writer, ((TimeSpan)Value).Ticks);
                    break;
                case DATETIME2N:
                    DateTime value2 = (DateTime)Value;
                    Writer.WriteByte((byte)(TimeLength() + 3));
                    WriteTime(Writer, value2.TimeOfDay.Ticks);
                    WriteUnsigned(Writer, (value2.Date - DateTime.MinValue).Days, 3);
                    break;
                case DATETIMEOFFSETN:
                    DateTimeOffset offset = (DateTimeOffset)Value;
                    DateTime utc = offset.UtcDateTime;
                    Writer.WriteByte((byte)(TimeLength() + 5));
                    WriteTime(Writer, utc.TimeOfDay.Ticks);
                    WriteUnsigned(Writer, (utc.Date - DateTime.MinValue).Days, 3);
                    Writer.WriteUInt16((ushort)(short)offset.Offset.TotalMinutes);
                    break;
                case GUID:
                    Writer.WriteByte(16);
                    Writer.WriteBytes(((Guid)Value).ToByteArray());
                    break;
                default: throw new InvalidOperationException("Type 0x" + Type.ToString("X2") + " has no value writer.");
            }
        }

        private int TimeLength() => Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5;

        private void WriteTime(CLS_TdsWriter Writer, long Ticks)
        {
            for (int i = Scale; i < 7; i++)
            {
                Ticks /= 10;
            }
            WriteUnsigned(Writer, Ticks, TimeLength());
        }

        private static void WriteUnsigned(CLS_TdsWriter Writer, long Value, int Count)
        {
            for (int i = 0; i < Count; i++)
            {
                Writer.WriteByte((byte)(Value >> (8 * i)));
            }
        }

        /// <summary>
        /// A decimal as sign byte and magnitude (value times ten to the scale), Count bytes.
        /// </summary>
        private static void WriteDecimal(CLS_TdsWriter Writer, decimal Value, int Scale, int Count)
        {
            Value = Math.Round(Value, Math.Min(Scale, 28), MidpointRounding.AwayFromZero);
            int[] bits = decimal.GetBits(Value);
            uint[] words = { (uint)bits[0], (uint)bits[1], (uint)bits[2], 0 };
            for (int current = (bits[3] >> 16) & 0xFF; current < Scale; current++)
            {
                ulong carry = 0;
                for (int i = 0; i < words.Length; i++)
                {
                    ulong product = (ulong)words[i] * 10 + carry;
                    words[i] = (uint)product;
                    carry = product >> 32;
                }
            }
            Writer.WriteByte(bits[3] < 0 ? (byte)0 : (byte)1);
            for (int i = 0; i < Count; i++)
            {
                Writer.WriteByte((byte)(words[i / 4] >> (8 * (i % 4))));
            }
        }
    }
}

// Part of SQL Server's replacement (stubs/SqlServer): the translator's function calls: the scalar
// built-ins the project's SQL calls (as SQLite's own functions where they agree with SQL Server,
// else as the tsql_* functions of CLS_Builtins), aggregates and window functions typed as SQL
// Server types them, the session values (@__NAME parameters), the catalog functions
// (tsql_catalog) and the user functions (tsql_udf).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer
{
    internal sealed partial class CLS_TranslatorState
    {
        /// <summary>
        /// Session functions: the parameter the session binds and its type.
        /// </summary>
        private static readonly Dictionary<string, KeyValuePair<string, CLS_SqlType>> SessionFunctions = new Dictionary<string, KeyValuePair<string, CLS_SqlType>>(StringComparer.OrdinalIgnoreCase)
        {
            { "SCOPE_IDENTITY", new KeyValuePair<string, CLS_SqlType>("SCOPE_IDENTITY", CLS_SqlType.Decimal(38, 0)) },
            { "ERROR_MESSAGE", new KeyValuePair<string, CLS_SqlType>("ERROR_MESSAGE", CLS_SqlType.NVarChar(4000)) },
            { "ERROR_NUMBER", new KeyValuePair<string, CLS_SqlType>("ERROR_NUMBER", CLS_SqlType.Int) },
            { "ERROR_SEVERITY", new KeyValuePair<string, CLS_SqlType>("ERROR_SEVERITY", CLS_SqlType.Int) },
            { "ERROR_STATE", new KeyValuePair<string, CLS_SqlType>("ERROR_STATE", CLS_SqlType.Int) },
            { "ERROR_LINE", new KeyValuePair<string, CLS_SqlType>("ERROR_LINE", CLS_SqlType.Int) },
            { "ERROR_PROCEDURE", new KeyValuePair<string, CLS_SqlType>("ERROR_PROCEDURE", CLS_SqlType.NVarChar(128)) },
            { "DB_NAME", new KeyValuePair<string, CLS_SqlType>("DB_NAME", CLS_SqlType.NVarChar(128)) },
            { "SUSER_SNAME", new KeyValuePair<string, CLS_SqlType>("USER", CLS_SqlType.NVarChar(128)) },
            { "SUSER_NAME", new KeyValuePair<string, CLS_SqlType>("USER", CLS_SqlType.NVarChar(128)) },
            { "USER_NAME", new KeyValuePair<string, CLS_SqlType>("USER", CLS_SqlType.NVarChar(128)) },
            { "ORIGINAL_LOGIN", new KeyValuePair<string, CLS_SqlType>("USER", CLS_SqlType.NVarChar(128)) },
            { "HOST_NAME", new KeyValuePair<string, CLS_SqlType>("HOST_NAME", CLS_SqlType.NVarChar(128)) },
            { "APP_NAME", new KeyValuePair<string, CLS_SqlType>("APP_NAME", CLS_SqlType.NVarChar(128)) },
        };

        /// <summary>
        /// Catalog functions, which the session answers through tsql_catalog('NAME', ...), with the
        /// type of what they return.
        /// </summary>
        private static readonly Dictionary<string, CLS_SqlType> CatalogFunctions = new Dictionary<string, CLS_SqlType>(StringComparer.OrdinalIgnoreCase)
        {
            { "OBJECT_ID", CLS_SqlType.Int },
            { "OBJECT_NAME", CLS_SqlType.NVarChar(128) },
            { "OBJECT_SCHEMA_NAME", CLS_SqlType.NVarChar(128) },
            { "OBJECT_DEFINITION", CLS_SqlType.NVarCharMax },
            { "OBJECTPROPERTY", CLS_SqlType.Int },
            { "COL_LENGTH", new CLS_SqlType(SqlDbType.SmallInt) },
            { "COL_NAME", CLS_SqlType.NVarChar(128) },
            { "COLUMNPROPERTY", CLS_SqlType.Int },
            { "INDEXPROPERTY", CLS_SqlType.Int },
            { "DB_ID", CLS_SqlType.Int },
            { "DB_NAME", CLS_SqlType.NVarChar(128) },
            { "SCHEMA_ID", CLS_SqlType.Int },
            { "SCHEMA_NAME", CLS_SqlType.NVarChar(128) },
            { "TYPE_ID", CLS_SqlType.Int },
            { "TYPE_NAME", CLS_SqlType.NVarChar(128) },
            { "IDENT_CURRENT", CLS_SqlType.Decimal(38, 0) },
            { "SERVERPROPERTY", CLS_SqlType.NVarChar(128) },
            { "DATABASEPROPERTYEX", CLS_SqlType.NVarChar(128) },
            { "USER_ID", CLS_SqlType.Int },
            { "HAS_PERMS_BY_NAME", CLS_SqlType.Int },
            { "IS_MEMBER", CLS_SqlType.Int },
            { "IS_SRVROLEMEMBER", CLS_SqlType.Int },
        };

        private CLS_SqlExpr Function(FunctionCall Call, CLS_Scope Scope)
        {
            string name = Call.FunctionName.Value.ToUpperInvariant();
            if (Call.CallTarget != null)
            {
                if (!(Call.CallTarget is MultiPartIdentifierCallTarget target))
                {
                    throw CLS_Translator.NotTaken(name + " method call");
                }
                return UserFunction(target.MultiPartIdentifier.Identifiers.Select(x => x.Value).Concat(new[] { Call.FunctionName.Value }).ToArray(), Call.Parameters, Scope);
            }
            // WITHIN GROUP always throws here, though SQL Server accepts it on STRING_AGG.
            if (Call.WithinGroupClause != null)
            {
                throw CLS_Translator.NotTaken(name + " WITHIN GROUP");
            }
            if (Call.OverClause != null)
            {
                return Window(Call, name, Scope);
            }
            if (CLS_AggregateFinder.Aggregates.Contains(name))
            {
                return Aggregate(Call, name, Scope);
            }
            // Only the form without arguments maps to a session value. USER_NAME(1) and the like
            // fall through to error 195 here, where SQL Server accepts the argument.
            if (SessionFunctions.TryGetValue(name, out KeyValuePair<string, CLS_SqlType> session) && Call.Parameters.Count == 0)
            {
                return SessionValue(session.Key, session.Value);
            }
            if (CatalogFunctions.TryGetValue(name, out CLS_SqlType catalogType))
            {
                List<string> arguments = new List<string> { "'" + name + "'" };
                arguments.AddRange(Call.Parameters.Select(x => Expr(x, Scope).Sql));
                return new CLS_SqlExpr("tsql_catalog(" + string.Join(", ", arguments) + ")", catalogType);
            }
            return Builtin(name, Call.Parameters, Scope);
        }

        private CLS_SqlExpr UserFunction(string[] Name, IList<ScalarExpression> Parameters, CLS_Scope Scope)
        {
            CLS_FunctionInfo info = Context.GetFunction(CLS_Translator.ObjectName(Name));
            if (info == null)
            {
                throw new CLS_SqlError(4121, string.Format("Cannot find either column \"{0}\" or the user-defined function or aggregate \"{1}\", or the name is ambiguous.", Name[0], string.Join(".", Name)));
            }
            // Too many arguments also raise 313 here, where SQL Server raises 8144 for that case.
            if (info.ParameterTypes.Count != Parameters.Count)
            {
                throw new CLS_SqlError(313, string.Format("An insufficient number of arguments were supplied for the procedure or function {0}.", string.Join(".", Name)));
            }
            List<string> arguments = new List<string> { "'" + info.Key.Replace("'", "''") + "'" };
            for (int i = 0; i < Parameters.Count; i++)
            {
                // DEFAULT passes NULL here, where SQL Server uses the default declared for that
                // parameter.
                arguments.Add(Parameters[i] is DefaultLiteral ? "NULL" : ConvertTo(Expr(Parameters[i], Scope), info.ParameterTypes[i], null).Sql);
            }
            return new CLS_SqlExpr("tsql_udf(" + string.Join(", ", arguments) + ")", info.ReturnType);
        }

        private static bool IsStar(IList<ScalarExpression> Parameters) => Parameters.Count == 1 && Parameters[0] is ColumnReferenceExpression column && column.ColumnType == ColumnType.Wildcard;

        private CLS_SqlExpr Aggregate(FunctionCall Call, string Name, CLS_Scope Scope)
        {
            string distinct = Call.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "";
            if ((Name == "COUNT" || Name == "COUNT_BIG") && IsStar(Call.Parameters))
            {
                return new CLS_SqlExpr("count(*)", Name == "COUNT" ? CLS_SqlType.Int : CLS_SqlType.BigInt);
            }
            if (Call.Parameters.Count == 0)
            {
                throw new CLS_SqlError(174, string.Format("The {0} function requires 1 argument(s).", Name.ToLowerInvariant()));
            }
            CLS_SqlExpr value = Expr(Call.Parameters[0], Scope);
            CLS_SqlType type = value.TypeOrInt;
            string collated = value.Sql + (type.IsText ? " COLLATE NOCASE" : "");
            switch (Name)
            {
                case "COUNT": return new CLS_SqlExpr("count(" + distinct + collated + ")", CLS_SqlType.Int);
                case "COUNT_BIG": return new CLS_SqlExpr("count(" + distinct + collated + ")", CLS_SqlType.BigInt);
                case "MIN":
                case "MAX": return new CLS_SqlExpr(Name.ToLowerInvariant() + "(" + distinct + collated + ")", value.Type);
                case "SUM":
                case "AVG":
                    {
                        if (type.IsText || type.IsDate || type.DbType == SqlDbType.UniqueIdentifier)
                        {
                            throw new CLS_SqlError(8117, string.Format("Operand data type {0} is invalid for {1} operator.", type.DbType.ToString().ToLowerInvariant(), Name.ToLowerInvariant()));
                        }
                        CLS_SqlType result = SumType(type, Name == "AVG");
                        string sql = (Name == "SUM" ? "sum(" : "avg(") + distinct + value.Sql + ")";
                        return new CLS_SqlExpr(result.IsInteger ? "CAST(" + sql + " AS INTEGER)" : sql, result);
                    }
                case "STRING_AGG":
                    {
                        if (Call.Parameters.Count != 2)
                        {
                            throw new CLS_SqlError(174, "The string_agg function requires 2 argument(s).");
                        }
                        CLS_SqlExpr separator = Expr(Call.Parameters[1], Scope);
                        CLS_SqlType text = type.IsText ? new CLS_SqlType(type.IsUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar, type.Length < 0 ? -1 : type.IsUnicode ? 4000 : 8000) : CLS_SqlType.NVarChar(4000);
                        return new CLS_SqlExpr("group_concat(" + ConvertTo(value, text, null).Sql + ", " + separator.Sql + ")", text);
                    }
                default:
                    throw CLS_Translator.NotTaken(Name);
            }
        }

        /// <summary>
        /// SUM and AVG's type: int for the integers (AVG of int is int), decimal(38, s) for
        /// decimal (AVG at least 6 decimals), money and float as they are.
        /// </summary>
        private static CLS_SqlType SumType(CLS_SqlType Type, bool Average)
        {
            switch (Type.DbType)
            {
                case SqlDbType.BigInt: return CLS_SqlType.BigInt;
                case SqlDbType.Int:
                case SqlDbType.SmallInt:
                case SqlDbType.TinyInt:
                // Bit is summed as int here, where SQL Server rejects SUM and AVG of bit with
                // error 8117.
                case SqlDbType.Bit: return CLS_SqlType.Int;
                case SqlDbType.Decimal: return CLS_SqlType.Decimal(38, Average ? Math.Max((int)Type.Scale, 6) : Type.Scale);
                case SqlDbType.Money:
                case SqlDbType.SmallMoney: return new CLS_SqlType(SqlDbType.Money, 0, 19, 4);
                default: return CLS_SqlType.Float;
            }
        }

        private CLS_SqlExpr Window(FunctionCall Call, string Name, CLS_Scope Scope)
        {
            OverClause over = Call.OverClause;
            // A ROWS or RANGE frame throws here, though SQL Server accepts one.
            if (over.WindowFrameClause != null)
            {
                throw CLS_Translator.NotTaken(Name + " OVER (ROWS/RANGE ...)");
            }
            List<string> parts = new List<string>();
            if (over.Partitions.Count > 0)
            {
                parts.Add("PARTITION BY " + string.Join(", ", over.Partitions.Select(x =>
                {
                    CLS_SqlExpr value = Expr(x, Scope);
                    return value.Sql + (value.Type != null && value.Type.IsText ? " COLLATE NOCASE" : "");
                })));
            }
            if (over.OrderByClause != null)
            {
                parts.Add("ORDER BY " + string.Join(", ", over.OrderByClause.OrderByElements.Select(x => OrderItem(x, Scope, false))));
            }
            string window = " OVER (" + string.Join(" ", parts) + ")";
            switch (Name)
            {
                case "ROW_NUMBER":
                case "RANK":
                case "DENSE_RANK":
                    return new CLS_SqlExpr(Name.ToLowerInvariant() + "()" + window, CLS_SqlType.BigInt);
                case "NTILE":
                    return new CLS_SqlExpr("ntile(" + Expr(Call.Parameters[0], Scope).Sql + ")" + window, CLS_SqlType.BigInt);
                case "LAG":
                case "LEAD":
                case "FIRST_VALUE":
                case "LAST_VALUE":
                    {
                        List<CLS_SqlExpr> arguments = Call.Parameters.Select(x => Expr(x, Scope)).ToList();
                        if (arguments.Count == 3)
                        {
                            arguments[2] = ConvertTo(arguments[2], arguments[0].Type, null);
                        }
                        return new CLS_SqlExpr(Name.ToLowerInvariant() + "(" + string.Join(", ", arguments.Select(x => x.Sql)) + ")" + window, arguments[0].Type);
                    }
            }
            if (!CLS_AggregateFinder.Aggregates.Contains(Name) || Name == "STRING_AGG")
            {
                throw CLS_Translator.NotTaken(Name + " OVER");
            }
            CLS_SqlExpr aggregate = Aggregate(Call, Name, Scope);
            string sql = aggregate.Sql;
            if (sql.StartsWith("CAST(") && sql.EndsWith(" AS INTEGER)"))
            {
                return new CLS_SqlExpr(sql.Substring(0, sql.Length - " AS INTEGER)".Length) + window + " AS INTEGER)", aggregate.Type);
            }
            return new CLS_SqlExpr(sql + window, aggregate.Type);
        }

        // ---- scalar built-ins --------------------------------------------------------------

        private static void Count(string Name, IList<ScalarExpression> Parameters, int Minimum, int Maximum)
        {
            if (Parameters.Count < Minimum || Parameters.Count > Maximum)
            {
                throw new CLS_SqlError(174, string.Format("The {0} function requires {1} argument(s).", Name.ToLowerInvariant(), Minimum == Maximum ? Minimum.ToString() : Minimum + " to " + Maximum));
            }
        }

        /// <summary>
        /// A value as text (for the text functions): texts as they are, the rest converted as
        /// CAST(x AS varchar) converts it.
        /// </summary>
        private CLS_SqlExpr AsText(CLS_SqlExpr Value)
        {
            if (Value.IsNull)
            {
                return new CLS_SqlExpr("NULL", new CLS_SqlType(SqlDbType.VarChar, 1));
            }
            if (Value.Type.IsText)
            {
                return Value;
            }
            return ConvertTo(Value, new CLS_SqlType(SqlDbType.VarChar, Value.Type.DbType == SqlDbType.UniqueIdentifier ? 36 : 30), null);
        }

        private static CLS_SqlType TextType(CLS_SqlType Of, int Length) => new CLS_SqlType(Of != null && Of.IsUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar,
            Of != null && Of.Length < 0 ? -1 : Length);

        private CLS_SqlExpr AsDate(CLS_SqlExpr Value)
        {
            // Time and datetimeoffset become datetime. So DATEADD on them returns datetime here,
            // where SQL Server keeps the argument's type.
            if (Value.IsNull || Value.Type.IsDate && Value.Type.DbType != SqlDbType.Time && Value.Type.DbType != SqlDbType.DateTimeOffset)
            {
                return Value;
            }
            return ConvertTo(Value, CLS_SqlType.DateTime, null);
        }

        private static string PartName(ScalarExpression Expression)
        {
            string name = Expression is ColumnReferenceExpression column && column.MultiPartIdentifier?.Identifiers.Count == 1 ? column.MultiPartIdentifier.Identifiers[0].Value
                : Expression is Literal literal ? literal.Value : null;
            if (name == null)
            {
                throw new CLS_SqlError(155, "'" + Expression.GetType().Name + "' is not a recognized datepart option.");
            }
            return CLS_Builtins.DatePart(name);
        }

        private CLS_SqlExpr Builtin(string Name, IList<ScalarExpression> Parameters, CLS_Scope Scope)
        {
            Func<int, CLS_SqlExpr> arg = i => Expr(Parameters[i], Scope);
            Func<int, string> text = i => AsText(arg(i)).Sql;
            Func<int, string> integer = i => ConvertTo(arg(i), CLS_SqlType.BigInt, null).Sql;
            Func<int, string> optional = i => i < Parameters.Count ? integer(i) : "NULL";
            switch (Name)
            {
                case "GETDATE":
                case "CURRENT_TIMESTAMP":
                    Count(Name, Parameters, 0, 0);
                    return Now(false);
                case "SYSDATETIME":
                    Count(Name, Parameters, 0, 0);
                    return new CLS_SqlExpr(Now(false).Sql, new CLS_SqlType(SqlDbType.DateTime2, 0, 0, 7));
                case "GETUTCDATE":
                case "SYSUTCDATETIME":
                    Count(Name, Parameters, 0, 0);
                    return new CLS_SqlExpr(Now(true).Sql, Name == "GETUTCDATE" ? CLS_SqlType.DateTime : new CLS_SqlType(SqlDbType.DateTime2, 0, 0, 7));
                case "DATEADD":
                    {
                        Count(Name, Parameters, 3, 3);
                        CLS_SqlExpr date = AsDate(arg(2));
                        return new CLS_SqlExpr("tsql_dateadd('" + PartName(Parameters[0]) + "', " + integer(1) + ", " + date.Sql + ")", date.Type ?? CLS_SqlType.DateTime);
                    }
                case "DATEDIFF":
                case "DATEDIFF_BIG":
                    Count(Name, Parameters, 3, 3);
                    return new CLS_SqlExpr("tsql_datediff('" + PartName(Parameters[0]) + "', " + AsDate(arg(1)).Sql + ", " + AsDate(arg(2)).Sql + ")", Name == "DATEDIFF" ? CLS_SqlType.Int : CLS_SqlType.BigInt);
                case "DATEPART":
                    {
                        Count(Name, Parameters, 2, 2);
                        string part = PartName(Parameters[0]);
                        CLS_SqlExpr date = AsDate(arg(1));
                        return part == "year" || part == "month" || part == "day" ? DatePiece(part, date) : new CLS_SqlExpr("tsql_datepart('" + part + "', " + date.Sql + ")", CLS_SqlType.Int);
                    }
                case "DATENAME":
                    Count(Name, Parameters, 2, 2);
                    return new CLS_SqlExpr("tsql_datename('" + PartName(Parameters[0]) + "', " + AsDate(arg(1)).Sql + ")", CLS_SqlType.NVarChar(30));
                case "YEAR":
                case "MONTH":
                case "DAY":
                    Count(Name, Parameters, 1, 1);
                    return DatePiece(Name.ToLowerInvariant(), AsDate(arg(0)));
                case "EOMONTH":
                    Count(Name, Parameters, 1, 2);
                    return new CLS_SqlExpr("tsql_eomonth(" + AsDate(arg(0)).Sql + ", " + optional(1) + ")", new CLS_SqlType(SqlDbType.Date));
                case "DATEFROMPARTS":
                    Count(Name, Parameters, 3, 3);
                    return new CLS_SqlExpr("tsql_datefromparts(" + integer(0) + ", " + integer(1) + ", " + integer(2) + ")", new CLS_SqlType(SqlDbType.Date));
                case "ISDATE":
                    Count(Name, Parameters, 1, 1);
                    return new CLS_SqlExpr("tsql_isdate(" + text(0) + ")", CLS_SqlType.Int);
                case "ISNUMERIC":
                    Count(Name, Parameters, 1, 1);
                    return new CLS_SqlExpr("tsql_isnumeric(" + arg(0).Sql + ")", CLS_SqlType.Int);
                case "ISNULL":
                    {
                        Count(Name, Parameters, 2, 2);
                        CLS_SqlExpr first = arg(0), second = arg(1);
                        CLS_SqlType type = first.Type ?? second.Type;
                        return new CLS_SqlExpr("coalesce(" + first.Sql + ", " + ConvertTo(second, type, null).Sql + ")", type);
                    }
                case "CHOOSE":
                    {
                        if (Parameters.Count < 2)
                        {
                            throw new CLS_SqlError(174, "The choose function requires 2 to 254 argument(s).");
                        }
                        string index = integer(0);
                        List<CLS_SqlExpr> values = Parameters.Skip(1).Select(x => Expr(x, Scope)).ToList();
                        CLS_SqlType type = values.Select(x => x.Type).Aggregate((CLS_SqlType)null, CommonType);
                        return new CLS_SqlExpr("CASE " + index + string.Concat(values.Select((x, i) => " WHEN " + (i + 1) + " THEN " + ConvertTo(x, type, null).Sql)) + " END", type);
                    }
                case "LEN":
                    {
                        Count(Name, Parameters, 1, 1);
                        CLS_SqlExpr value = AsText(arg(0));
                        return new CLS_SqlExpr("length(rtrim(" + value.Sql + ", ' '))", value.Type.Length < 0 ? CLS_SqlType.BigInt : CLS_SqlType.Int);
                    }
                case "DATALENGTH":
                    {
                        Count(Name, Parameters, 1, 1);
                        CLS_SqlExpr value = arg(0);
                        CLS_SqlType type = value.TypeOrInt;
                        if (type.IsText)
                        {
                            return new CLS_SqlExpr(type.IsUnicode ? "(length(" + value.Sql + ") * 2)" : "length(CAST(" + value.Sql + " AS BLOB))", type.Length < 0 ? CLS_SqlType.BigInt : CLS_SqlType.Int);
                        }
                        if (type.IsBinary)
                        {
                            return new CLS_SqlExpr("length(" + value.Sql + ")", type.Length < 0 ? CLS_SqlType.BigInt : CLS_SqlType.Int);
                        }
                        // Types not listed, such as datetime2 and time, count 4 bytes here. SQL
                        // Server gives their storage size, 8 and 5 at the default precision.
                        int size = type.DbType == SqlDbType.BigInt || type.DbType == SqlDbType.Float || type.DbType == SqlDbType.DateTime || type.DbType == SqlDbType.Money ? 8
                            : type.DbType == SqlDbType.UniqueIdentifier ? 16 : type.DbType == SqlDbType.Decimal ? (type.Precision <= 9 ? 5 : type.Precision <= 19 ? 9 : type.Precision <= 28 ? 13 : 17)
                            : type.DbType == SqlDbType.Bit || type.DbType == SqlDbType.TinyInt ? 1 : type.DbType == SqlDbType.SmallInt ? 2 : type.DbType == SqlDbType.Date ? 3 : 4;
                        return new CLS_SqlExpr("CASE WHEN " + value.Sql + " IS NULL THEN NULL ELSE " + size + " END", CLS_SqlType.Int);
                    }
                case "SUBSTRING":
                    {
                        Count(Name, Parameters, 3, 3);
                        CLS_SqlExpr value = AsText(arg(0));
                        return new CLS_SqlExpr("substr(" + value.Sql + ", " + integer(1) + ", " + integer(2) + ")", value.Type);
                    }
                case "LEFT":
                    {
                        Count(Name, Parameters, 2, 2);
                        CLS_SqlExpr value = AsText(arg(0));
                        return new CLS_SqlExpr("substr(" + value.Sql + ", 1, " + integer(1) + ")", value.Type);
                    }
                case "RIGHT":
                    {
                        Count(Name, Parameters, 2, 2);
                        CLS_SqlExpr value = AsText(arg(0));
                        return new CLS_SqlExpr("tsql_right(" + value.Sql + ", " + integer(1) + ")", value.Type);
                    }
                case "LTRIM":
                case "RTRIM":
                case "TRIM":
                    {
                        Count(Name, Parameters, 1, 2);
                        CLS_SqlExpr value = AsText(arg(0));
                        string characters = Parameters.Count == 2 ? ", " + text(1) : ", ' '";
                        return new CLS_SqlExpr(Name.ToLowerInvariant() + "(" + value.Sql + characters + ")", value.Type);
                    }
                case "UPPER":
                case "LOWER":
                    {
                        Count(Name, Parameters, 1, 1);
                        CLS_SqlExpr value = AsText(arg(0));
                        return new CLS_SqlExpr("tsql_" + Name.ToLowerInvariant() + "(" + value.Sql + ")", value.Type);
                    }
                case "REPLACE":
                    {
                        Count(Name, Parameters, 3, 3);
                        List<CLS_SqlExpr> values = Enumerable.Range(0, 3).Select(i => AsText(arg(i))).ToList();
                        bool unicode = values.Any(x => x.Type.IsUnicode);
                        CLS_SqlType type = new CLS_SqlType(unicode ? SqlDbType.NVarChar : SqlDbType.VarChar, values[0].Type.Length < 0 ? -1 : unicode ? 4000 : 8000);
                        return new CLS_SqlExpr("tsql_replace(" + string.Join(", ", values.Select(x => x.Sql)) + ")", type);
                    }
                case "CHARINDEX":
                    {
                        Count(Name, Parameters, 2, 3);
                        CLS_SqlExpr within = AsText(arg(1));
                        return new CLS_SqlExpr("tsql_charindex(" + text(0) + ", " + within.Sql + ", " + optional(2) + ")", within.Type.Length < 0 ? CLS_SqlType.BigInt : CLS_SqlType.Int);
                    }
                case "PATINDEX":
                    Count(Name, Parameters, 2, 2);
                    return new CLS_SqlExpr("tsql_patindex(" + text(0) + ", " + text(1) + ")", CLS_SqlType.Int);
                case "STUFF":
                    {
                        Count(Name, Parameters, 4, 4);
                        CLS_SqlExpr value = AsText(arg(0));
                        CLS_SqlExpr insert = AsText(arg(3));
                        bool unicode = value.Type.IsUnicode || insert.Type.IsUnicode;
                        return new CLS_SqlExpr("tsql_stuff(" + value.Sql + ", " + integer(1) + ", " + integer(2) + ", " + insert.Sql + ")",
                            new CLS_SqlType(unicode ? SqlDbType.NVarChar : SqlDbType.VarChar, value.Type.Length < 0 || insert.Type.Length < 0 ? -1 : unicode ? 4000 : 8000));
                    }
                case "REPLICATE":
                    {
                        Count(Name, Parameters, 2, 2);
                        CLS_SqlExpr value = AsText(arg(0));
                        return new CLS_SqlExpr("tsql_replicate(" + value.Sql + ", " + integer(1) + ")", TextType(value.Type, value.Type.IsUnicode ? 4000 : 8000));
                    }
                case "SPACE":
                    Count(Name, Parameters, 1, 1);
                    return new CLS_SqlExpr("tsql_replicate(' ', " + integer(0) + ")", new CLS_SqlType(SqlDbType.VarChar, 8000));
                case "REVERSE":
                    {
                        Count(Name, Parameters, 1, 1);
                        CLS_SqlExpr value = AsText(arg(0));
                        return new CLS_SqlExpr("tsql_reverse(" + value.Sql + ")", value.Type);
                    }
                case "STR":
                    {
                        Count(Name, Parameters, 1, 3);
                        int length = Parameters.Count > 1 && arg(1).HasConstant && arg(1).Constant is long l ? (int)l : 10;
                        return new CLS_SqlExpr("tsql_str(" + ConvertTo(arg(0), CLS_SqlType.Float, null).Sql + ", " + optional(1) + ", " + optional(2) + ")", new CLS_SqlType(SqlDbType.VarChar, Math.Max(1, length)));
                    }
                case "FORMAT":
                    {
                        Count(Name, Parameters, 2, 3);
                        CLS_SqlExpr value = arg(0);
                        return new CLS_SqlExpr("tsql_format(" + value.Sql + ", '" + value.TypeOrInt + "', " + text(1) + ", " + (Parameters.Count > 2 ? text(2) : "NULL") + ")", CLS_SqlType.NVarChar(4000));
                    }
                case "CONCAT":
                    {
                        if (Parameters.Count < 2)
                        {
                            throw new CLS_SqlError(189, "The concat function requires 2 to 254 arguments.");
                        }
                        List<CLS_SqlExpr> values = Parameters.Select((x, i) => AsText(arg(i))).ToList();
                        bool unicode = values.Any(x => x.Type.IsUnicode);
                        int length = values.Any(x => x.Type.Length < 0) ? -1 : values.Sum(x => x.Type.Length);
                        if (length > (unicode ? 4000 : 8000))
                        {
                            length = -1;
                        }
                        return new CLS_SqlExpr("(" + string.Join(" || ", values.Select(x => x.IsNull ? "''" : "coalesce(" + x.Sql + ", '')")) + ")", new CLS_SqlType(unicode ? SqlDbType.NVarChar : SqlDbType.VarChar, length));
                    }
                case "QUOTENAME":
                    Count(Name, Parameters, 1, 2);
                    return new CLS_SqlExpr("tsql_quotename(" + text(0) + ", " + (Parameters.Count > 1 ? text(1) : "NULL") + ")", CLS_SqlType.NVarChar(258));
                case "ROUND":
                    {
                        Count(Name, Parameters, 2, 3);
                        CLS_SqlExpr value = arg(0);
                        if (value.Type != null && (value.Type.IsText || value.Type.DbType == SqlDbType.Bit))
                        {
                            value = ConvertTo(value, CLS_SqlType.Float, null);
                        }
                        return new CLS_SqlExpr("tsql_round(" + value.Sql + ", " + integer(1) + ", " + optional(2) + ")", value.TypeOrInt);
                    }
                case "FLOOR":
                case "CEILING":
                    {
                        Count(Name, Parameters, 1, 1);
                        CLS_SqlExpr value = Numeric(arg(0));
                        CLS_SqlType type = value.TypeOrInt.DbType == SqlDbType.Decimal ? CLS_SqlType.Decimal(value.Type.Precision, 0) : value.TypeOrInt;
                        return new CLS_SqlExpr((Name == "FLOOR" ? "floor(" : "ceil(") + value.Sql + ")", type);
                    }
                case "ABS":
                case "SIGN":
                    {
                        Count(Name, Parameters, 1, 1);
                        CLS_SqlExpr value = Numeric(arg(0));
                        return new CLS_SqlExpr(Name.ToLowerInvariant() + "(" + value.Sql + ")", value.TypeOrInt);
                    }
                case "POWER":
                    {
                        Count(Name, Parameters, 2, 2);
                        CLS_SqlExpr value = Numeric(arg(0));
                        CLS_SqlType type = value.TypeOrInt;
                        string sql = "pow(" + value.Sql + ", " + ConvertTo(arg(1), CLS_SqlType.Float, null).Sql + ")";
                        if (type.IsInteger || type.DbType == SqlDbType.Bit)
                        {
                            return new CLS_SqlExpr("CAST(" + sql + " AS INTEGER)", type.DbType == SqlDbType.BigInt ? CLS_SqlType.BigInt : CLS_SqlType.Int);
                        }
                        return new CLS_SqlExpr(sql, type.DbType == SqlDbType.Decimal ? CLS_SqlType.Decimal(38, type.Scale) : type);
                    }
                case "SQRT":
                case "EXP":
                case "LOG":
                case "LOG10":
                case "SQUARE":
                    {
                        Count(Name, Parameters, 1, Name == "LOG" ? 2 : 1);
                        string value = ConvertTo(arg(0), CLS_SqlType.Float, null).Sql;
                        string sql = Name == "SQUARE" ? "(" + value + " * " + value + ")" : Name == "LOG" && Parameters.Count == 2 ? "(ln(" + value + ") / ln(" + ConvertTo(arg(1), CLS_SqlType.Float, null).Sql + "))"
                            : (Name == "LOG" ? "ln" : Name.ToLowerInvariant()) + "(" + value + ")";
                        return new CLS_SqlExpr(sql, CLS_SqlType.Float);
                    }
                case "PI":
                    Count(Name, Parameters, 0, 0);
                    return new CLS_SqlExpr(Literal(Math.PI), CLS_SqlType.Float);
                case "RAND":
                    // The seed argument is ignored, so RAND(n) does not repeat here. SQL Server
                    // repeats the value for a given seed, and without one it gives every row of a
                    // query the same number; here each row draws anew.
                    Count(Name, Parameters, 0, 1);
                    return new CLS_SqlExpr("((random() & 9007199254740991) / 9007199254740992.0)", CLS_SqlType.Float);
                case "NEWID":
                    Count(Name, Parameters, 0, 0);
                    return new CLS_SqlExpr("tsql_newid()", CLS_SqlType.UniqueIdentifier);
                case "CHAR":
                case "NCHAR":
                    Count(Name, Parameters, 1, 1);
                    // Any code point passes to SQLite's char here, where SQL Server's CHAR gives
                    // NULL outside 0 to 255.
                    return new CLS_SqlExpr("char(" + integer(0) + ")", new CLS_SqlType(Name == "CHAR" ? SqlDbType.Char : SqlDbType.NChar, 1));
                case "ASCII":
                case "UNICODE":
                    Count(Name, Parameters, 1, 1);
                    // ASCII is read as a Unicode code point, which agrees with SQL Server only for
                    // characters below 128.
                    return new CLS_SqlExpr("unicode(" + text(0) + ")", CLS_SqlType.Int);
                case "CONVERT":
                case "CAST":
                    throw CLS_Translator.NotTaken(Name);
                default:
                    throw new CLS_SqlError(195, string.Format("'{0}' is not a recognized built-in function name.", Name.ToLowerInvariant()), 15, 10);
            }
        }

        private CLS_SqlExpr Numeric(CLS_SqlExpr Value) => Value.Type != null && (Value.Type.IsText || !Value.Type.IsNumeric) ? ConvertTo(Value, CLS_SqlType.Float, null) : Value;

        /// <summary>
        /// YEAR, MONTH, DAY of a date kept as 'yyyy-MM-dd ...': read from its text.
        /// </summary>
        private static CLS_SqlExpr DatePiece(string Part, CLS_SqlExpr Date)
        {
            string position = Part == "year" ? "1, 4" : Part == "month" ? "6, 2" : "9, 2";
            return new CLS_SqlExpr("CAST(substr(" + Date.Sql + ", " + position + ") AS INTEGER)", CLS_SqlType.Int);
        }
    }
}

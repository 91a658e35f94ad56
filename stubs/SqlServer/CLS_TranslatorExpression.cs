// Part of SQL Server's replacement (stubs/SqlServer): the translator's expressions and conditions,
// typed as SQL Server types them: literals, columns, variables, arithmetic with the precedence of
// types (integer division stays integer, + on text joins it), CASE, COALESCE, ISNULL, NULLIF, IIF,
// subqueries; comparisons with SQL Server's implicit conversions (text to date or number), text
// compared without regard to case, LIKE, IN, BETWEEN, EXISTS; and the conversions between types,
// done at once on literals and by tsql_convert on the rest.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer
{
    internal sealed partial class CLS_TranslatorState
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public CLS_SqlExpr Expr(ScalarExpression Expression, CLS_Scope Scope)
        {
            switch (Expression)
            {
                case IntegerLiteral integer:
                    {
                        // An integer literal beyond System.Decimal's range (about 7.9e28, so some
                        // 29-digit and every longer literal) throws OverflowException here, while
                        // SQL Server takes up to 38 digits as numeric(p,0).
                        decimal value = decimal.Parse(integer.Value, Invariant);
                        if (value <= int.MaxValue)
                        {
                            return Constant(integer.Value, CLS_SqlType.Int, (long)value);
                        }
                        // The value is held as a double, so a literal such as 12345678901234567890
                        // loses its last digits, while SQL Server keeps a numeric literal exact.
                        return Constant(integer.Value, CLS_SqlType.Decimal(Math.Max(integer.Value.TrimStart('0').Length, 1), 0), (double)value);
                    }
                case NumericLiteral numeric:
                    {
                        string text = numeric.Value;
                        int point = text.IndexOf('.');
                        int scale = point < 0 ? 0 : text.Length - point - 1;
                        int precision = Math.Max(text.Replace(".", "").TrimStart('0').Length, scale);
                        // The value is a double here, so 0.1 is held only approximately, while SQL
                        // Server keeps a decimal literal exact at its scale.
                        double value = double.Parse(text, Invariant);
                        return Constant(Literal(value), CLS_SqlType.Decimal(Math.Max(1, Math.Min(38, precision)), scale), value);
                    }
                case RealLiteral real:
                    {
                        double value = double.Parse(real.Value, Invariant);
                        return Constant(Literal(value), CLS_SqlType.Float, value);
                    }
                case MoneyLiteral money:
                    {
                        double value = double.Parse(money.Value.TrimStart('$', '\u00a3', '\u20ac'), Invariant);
                        return Constant(Literal(value), new CLS_SqlType(SqlDbType.Money, 0, 19, 4), value);
                    }
                case StringLiteral text:
                    {
                        int length = Math.Max(1, text.Value.Length);
                        CLS_SqlType type = text.IsNational ? (length > 4000 ? CLS_SqlType.NVarCharMax : CLS_SqlType.NVarChar(length))
                            : new CLS_SqlType(SqlDbType.VarChar, length > 8000 ? -1 : length);
                        return Constant(Literal(text.Value), type, text.Value);
                    }
                case NullLiteral _:
                    // A bare NULL has no type here, while SQL Server types it as int (SELECT NULL
                    // INTO a table makes an int column).
                    return new CLS_SqlExpr("NULL", null) { HasConstant = true };
                case BinaryLiteral binary:
                    {
                        string hex = binary.Value.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? binary.Value.Substring(2) : binary.Value;
                        if (hex.Length % 2 == 1)
                        {
                            hex = "0" + hex;
                        }
                        return new CLS_SqlExpr("X'" + hex + "'", new CLS_SqlType(SqlDbType.VarBinary, Math.Max(1, hex.Length / 2)));
                    }
                case VariableReference variable:
                    return VariableValue(variable.Name);
                case GlobalVariableExpression global:
                    return SessionValue(global.Name.TrimStart('@'), global.Name.Equals("@@VERSION", StringComparison.OrdinalIgnoreCase) || global.Name.Equals("@@SERVERNAME", StringComparison.OrdinalIgnoreCase)
                        ? CLS_SqlType.NVarChar(300) : global.Name.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase) ? CLS_SqlType.Decimal(38, 0) : CLS_SqlType.Int);
                case ColumnReferenceExpression column:
                    return Column(column, Scope);
                case ParenthesisExpression parenthesis:
                    {
                        CLS_SqlExpr inner = Expr(parenthesis.Expression, Scope);
                        return new CLS_SqlExpr("(" + inner.Sql + ")", inner.Type) { HasConstant = inner.HasConstant, Constant = inner.Constant };
                    }
                case UnaryExpression unary:
                    {
                        CLS_SqlExpr inner = Expr(unary.Expression, Scope);
                        if (inner.Type != null && inner.Type.IsText)
                        {
                            inner = ConvertTo(inner, CLS_SqlType.Float, null);
                        }
                        switch (unary.UnaryExpressionType)
                        {
                            case UnaryExpressionType.Positive: return inner;
                            case UnaryExpressionType.Negative:
                                if (inner.HasConstant && inner.Constant is long l)
                                {
                                    return Constant((-l).ToString(Invariant), inner.Type, -l);
                                }
                                if (inner.HasConstant && inner.Constant is double d)
                                {
                                    return Constant(Literal(-d), inner.Type, -d);
                                }
                                return new CLS_SqlExpr("(-" + inner.Sql + ")", inner.Type);
                            default: return new CLS_SqlExpr("(~" + inner.Sql + ")", inner.Type);
                        }
                    }
                case BinaryExpression binary:
                    return Arith(binary.BinaryExpressionType, Expr(binary.FirstExpression, Scope), Expr(binary.SecondExpression, Scope));
                case ScalarSubquery subquery:
                    {
                        CLS_QueryResult result = Query(subquery.QueryExpression, Scope);
                        if (result.Columns.Count != 1)
                        {
                            throw new CLS_SqlError(116, "Only one expression can be specified in the select list when the subquery is not introduced with EXISTS.");
                        }
                        // If the subquery yields more than one row, SQLite uses the first row,
                        // while SQL Server raises error 512.
                        return new CLS_SqlExpr("(" + result.Sql + ")", result.Columns[0].Type);
                    }
                case SearchedCaseExpression searched:
                    {
                        List<string> conditions = searched.WhenClauses.Select(x => Cond(x.WhenExpression, Scope)).ToList();
                        List<CLS_SqlExpr> results = searched.WhenClauses.Select(x => Expr(x.ThenExpression, Scope)).ToList();
                        CLS_SqlExpr otherwise = searched.ElseExpression == null ? null : Expr(searched.ElseExpression, Scope);
                        return Case(conditions, results, otherwise);
                    }
                case SimpleCaseExpression simple:
                    {
                        CLS_SqlExpr input = Expr(simple.InputExpression, Scope);
                        List<string> conditions = simple.WhenClauses.Select(x => Compare(input, Expr(x.WhenExpression, Scope), "=")).ToList();
                        List<CLS_SqlExpr> results = simple.WhenClauses.Select(x => Expr(x.ThenExpression, Scope)).ToList();
                        CLS_SqlExpr otherwise = simple.ElseExpression == null ? null : Expr(simple.ElseExpression, Scope);
                        return Case(conditions, results, otherwise);
                    }
                case IIfCall iif:
                    return Case(new List<string> { Cond(iif.Predicate, Scope) }, new List<CLS_SqlExpr> { Expr(iif.ThenExpression, Scope) }, Expr(iif.ElseExpression, Scope));
                case CoalesceExpression coalesce:
                    {
                        List<CLS_SqlExpr> values = coalesce.Expressions.Select(x => Expr(x, Scope)).ToList();
                        CLS_SqlType type = values.Select(x => x.Type).Aggregate((CLS_SqlType)null, CommonType);
                        return new CLS_SqlExpr("coalesce(" + string.Join(", ", values.Select(x => ConvertTo(x, type, null).Sql)) + (values.Count == 1 ? ", NULL" : "") + ")", type);
                    }
                case NullIfExpression nullIf:
                    {
                        CLS_SqlExpr first = Expr(nullIf.FirstExpression, Scope);
                        CLS_SqlExpr second = Expr(nullIf.SecondExpression, Scope);
                        return new CLS_SqlExpr("CASE WHEN " + Compare(first, second, "=") + " THEN NULL ELSE " + first.Sql + " END", first.Type);
                    }
                case CastCall cast:
                    return Cast(Expr(cast.Parameter, Scope), cast.DataType, null, false);
                case TryCastCall tryCast:
                    return Cast(Expr(tryCast.Parameter, Scope), tryCast.DataType, null, true);
                case ConvertCall convert:
                    return Cast(Expr(convert.Parameter, Scope), convert.DataType, convert.Style == null ? null : Expr(convert.Style, Scope), false);
                case TryConvertCall tryConvert:
                    return Cast(Expr(tryConvert.Parameter, Scope), tryConvert.DataType, tryConvert.Style == null ? null : Expr(tryConvert.Style, Scope), true);
                case FunctionCall call:
                    return Function(call, Scope);
                case LeftFunctionCall left:
                    return Builtin("LEFT", left.Parameters, Scope);
                case RightFunctionCall right:
                    return Builtin("RIGHT", right.Parameters, Scope);
                case ParameterlessCall parameterless:
                    if (parameterless.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp)
                    {
                        return Now(false);
                    }
                    // CURRENT_USER, SESSION_USER and SYSTEM_USER all give the same value here,
                    // while in SQL Server SYSTEM_USER gives the login name rather than the
                    // database user.
                    return SessionValue("USER", CLS_SqlType.NVarChar(128));
                default:
                    throw CLS_Translator.NotTaken(CLS_Translator.StatementName(Expression));
            }
        }

        private static CLS_SqlExpr Constant(string Sql, CLS_SqlType Type, object Value) => new CLS_SqlExpr(Sql, Type) { HasConstant = true, Constant = Value };

        internal static string Literal(object Value)
        {
            switch (Value)
            {
                case null:
                case DBNull _: return "NULL";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case long l: return l.ToString(Invariant);
                case int i: return i.ToString(Invariant);
                case double d:
                    string text = d.ToString("R", Invariant);
                    return text.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? text + ".0" : text;
                case decimal m: return Literal((double)m);
                case byte[] bytes: return "X'" + string.Concat(bytes.Select(x => x.ToString("X2"))) + "'";
                default: return Literal(Convert.ToString(Value, Invariant));
            }
        }

        internal CLS_SqlExpr Now(bool Utc)
        {
            // This keeps every millisecond, while SQL Server's datetime stores time in steps of
            // 1/300 second, so its fractions end in .000, .003 or .007.
            return new CLS_SqlExpr(Utc ? "strftime('%Y-%m-%d %H:%M:%f', 'now')" : "strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')", CLS_SqlType.DateTime);
        }

        /// <summary>
        /// A column by its name as written (column, table.column, schema.table.column), first in
        /// the query's own sources, then in the outer queries'.
        /// </summary>
        private CLS_SqlExpr Column(ColumnReferenceExpression Column, CLS_Scope Scope)
        {
            if (Column.ColumnType != ColumnType.Regular || Column.MultiPartIdentifier == null)
            {
                throw CLS_Translator.NotTaken(Column.ColumnType.ToString());
            }
            IList<Identifier> identifiers = Column.MultiPartIdentifier.Identifiers;
            string name = identifiers[identifiers.Count - 1].Value;
            if (identifiers.Count > 1)
            {
                CLS_Source source = FindSource(Scope, identifiers, identifiers.Count - 1);
                int index = source.Columns.FindIndex(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                {
                    throw new CLS_SqlError(207, string.Format("Invalid column name '{0}'.", name));
                }
                return new CLS_SqlExpr(source.Sql(index), source.Columns[index].Type) { Column = source.Columns[index] };
            }
            for (CLS_Scope scope = Scope; scope != null; scope = scope.Parent)
            {
                CLS_SqlExpr found = null;
                foreach (CLS_Source source in scope.Sources)
                {
                    int index = source.Columns.FindIndex(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (index >= 0)
                    {
                        if (found != null)
                        {
                            throw new CLS_SqlError(209, string.Format("Ambiguous column name '{0}'.", name));
                        }
                        found = new CLS_SqlExpr(source.Sql(index), source.Columns[index].Type) { Column = source.Columns[index] };
                    }
                }
                if (found != null)
                {
                    return found;
                }
            }
            throw new CLS_SqlError(207, string.Format("Invalid column name '{0}'.", name));
        }

        // ---- types ---------------------------------------------------------------------------

        private static int Rank(CLS_SqlType Type)
        {
            switch (Type.DbType)
            {
                case SqlDbType.DateTimeOffset: return 30;
                case SqlDbType.DateTime2: return 29;
                case SqlDbType.DateTime: return 28;
                case SqlDbType.SmallDateTime: return 27;
                case SqlDbType.Date: return 26;
                case SqlDbType.Time: return 25;
                case SqlDbType.Float: return 24;
                case SqlDbType.Real: return 23;
                case SqlDbType.Decimal: return 22;
                case SqlDbType.Money: return 21;
                case SqlDbType.SmallMoney: return 20;
                case SqlDbType.BigInt: return 19;
                case SqlDbType.Int: return 18;
                case SqlDbType.SmallInt: return 17;
                case SqlDbType.TinyInt: return 16;
                case SqlDbType.Bit: return 15;
                case SqlDbType.NText: return 14;
                case SqlDbType.Text: return 13;
                case SqlDbType.Image: return 12;
                case SqlDbType.Timestamp: return 11;
                case SqlDbType.UniqueIdentifier: return 10;
                case SqlDbType.NVarChar: return 9;
                case SqlDbType.NChar: return 8;
                case SqlDbType.VarChar: return 7;
                case SqlDbType.Char: return 6;
                case SqlDbType.VarBinary: return 5;
                case SqlDbType.Binary: return 4;
                case SqlDbType.Xml: return 31;
                default: return 32;
            }
        }

        /// <summary>
        /// The type two values of a CASE, COALESCE or UNION take: the one of higher precedence,
        /// widened to hold both (text lengths, decimal digits).
        /// </summary>
        internal static CLS_SqlType CommonType(CLS_SqlType A, CLS_SqlType B)
        {
            if (A == null)
            {
                return B;
            }
            if (B == null)
            {
                return A;
            }
            if (A.IsText && B.IsText)
            {
                bool unicode = A.IsUnicode || B.IsUnicode;
                int length = A.Length < 0 || B.Length < 0 ? -1 : Math.Max(A.Length, B.Length);
                if (A.DbType == SqlDbType.NText || B.DbType == SqlDbType.NText || A.DbType == SqlDbType.Text || B.DbType == SqlDbType.Text)
                {
                    return unicode ? new CLS_SqlType(SqlDbType.NText, -1) : new CLS_SqlType(SqlDbType.Text, -1);
                }
                if (length > (unicode ? 4000 : 8000))
                {
                    length = -1;
                }
                return new CLS_SqlType(unicode ? SqlDbType.NVarChar : SqlDbType.VarChar, length);
            }
            if (A.DbType == SqlDbType.Decimal && B.DbType == SqlDbType.Decimal || A.DbType == SqlDbType.Decimal && B.IsNumeric && !B.IsText && B.DbType != SqlDbType.Float && B.DbType != SqlDbType.Real
                || B.DbType == SqlDbType.Decimal && A.IsNumeric && A.DbType != SqlDbType.Float && A.DbType != SqlDbType.Real)
            {
                (int p1, int s1) = Digits(A);
                (int p2, int s2) = Digits(B);
                int scale = Math.Max(s1, s2);
                return Decimal(Math.Max(p1 - s1, p2 - s2) + scale, scale);
            }
            return Rank(A) >= Rank(B) ? A : B;
        }

        private static (int, int) Digits(CLS_SqlType Type)
        {
            switch (Type.DbType)
            {
                case SqlDbType.Decimal: return (Type.Precision, Type.Scale);
                case SqlDbType.Money: return (19, 4);
                case SqlDbType.SmallMoney: return (10, 4);
                case SqlDbType.BigInt: return (19, 0);
                case SqlDbType.Int: return (10, 0);
                case SqlDbType.SmallInt: return (5, 0);
                case SqlDbType.TinyInt: return (3, 0);
                case SqlDbType.Bit: return (1, 0);
                default: return (38, 10);
            }
        }

        private static CLS_SqlType Decimal(int Precision, int Scale)
        {
            if (Precision > 38)
            {
                int whole = Precision - Scale;
                Scale = Math.Max(Math.Min(Scale, 6), 38 - whole);
                Scale = Math.Max(0, Math.Min(Scale, 38));
                Precision = 38;
            }
            return CLS_SqlType.Decimal(Math.Max(1, Precision), Math.Max(0, Scale));
        }

        private static bool IsApproximate(CLS_SqlType Type) => Type.DbType == SqlDbType.Float || Type.DbType == SqlDbType.Real;

        /// <summary>
        /// Arithmetic (+ - * / %) and bitwise operators, typed as SQL Server types them: + of two
        /// texts joins them, + of a date and a number adds days.
        /// </summary>
        public CLS_SqlExpr Arith(BinaryExpressionType Operator, CLS_SqlExpr A, CLS_SqlExpr B)
        {
            if (A.IsNull && B.IsNull)
            {
                return new CLS_SqlExpr("NULL", null);
            }
            CLS_SqlType a = A.Type ?? B.Type, b = B.Type ?? A.Type;
            if (Operator == BinaryExpressionType.Add && a.IsText && b.IsText)
            {
                bool unicode = a.IsUnicode || b.IsUnicode;
                int length = a.Length < 0 || b.Length < 0 ? -1 : a.Length + b.Length;
                if (length > (unicode ? 4000 : 8000))
                {
                    length = -1;
                }
                return new CLS_SqlExpr("(" + A.Sql + " || " + B.Sql + ")", new CLS_SqlType(unicode ? SqlDbType.NVarChar : SqlDbType.VarChar, length));
            }
            if (a.IsDate || b.IsDate)
            {
                // Two dates always raise 8117 here, while SQL Server allows datetime - datetime
                // and datetime + datetime and returns a datetime.
                if (Operator != BinaryExpressionType.Add && Operator != BinaryExpressionType.Subtract || a.IsDate && b.IsDate || (!a.IsDate && Operator == BinaryExpressionType.Subtract))
                {
                    throw new CLS_SqlError(8117, string.Format("Operand data type {0} is invalid for {1} operator.", (a.IsDate ? a : b).DbType.ToString().ToLowerInvariant(), Operator.ToString().ToLowerInvariant()));
                }
                CLS_SqlExpr date = a.IsDate ? A : B;
                CLS_SqlExpr days = ConvertTo(a.IsDate ? B : A, CLS_SqlType.Float, null);
                string sign = Operator == BinaryExpressionType.Subtract ? "-" : "";
                // Every date type reaches this path, while SQL Server allows a number to be added
                // to or subtracted from datetime and smalldatetime only, and raises an operand
                // type clash for date and datetime2.
                return new CLS_SqlExpr("tsql_dateadd('millisecond', CAST(round(" + sign + "(" + days.Sql + ") * 86400000) AS INTEGER), " + date.Sql + ")", date.Type ?? CLS_SqlType.DateTime);
            }
            if (a.IsText)
            {
                A = ConvertTo(A, b.IsNumeric ? b : CLS_SqlType.Int, null);
                a = A.Type;
            }
            if (b.IsText)
            {
                B = ConvertTo(B, a.IsNumeric ? a : CLS_SqlType.Int, null);
                b = B.Type;
            }
            if (!a.IsNumeric || !b.IsNumeric)
            {
                throw new CLS_SqlError(8117, string.Format("Operand data type {0} is invalid for {1} operator.", (!a.IsNumeric ? a : b).DbType.ToString().ToLowerInvariant(), Operator.ToString().ToLowerInvariant()));
            }
            CLS_SqlType type = ArithType(Operator, LiteralDigits(A, a, b), LiteralDigits(B, b, a));
            switch (Operator)
            {
                case BinaryExpressionType.Add: return new CLS_SqlExpr("(" + A.Sql + " + " + B.Sql + ")", type);
                case BinaryExpressionType.Subtract: return new CLS_SqlExpr("(" + A.Sql + " - " + B.Sql + ")", type);
                case BinaryExpressionType.Multiply: return new CLS_SqlExpr("(" + A.Sql + " * " + B.Sql + ")", type);
                case BinaryExpressionType.Divide:
                    string dividend = type.IsInteger || type.DbType == SqlDbType.Bit ? A.Sql : "CAST(" + A.Sql + " AS REAL)";
                    return new CLS_SqlExpr("(" + dividend + " / tsql_divisor(" + B.Sql + "))", type);
                case BinaryExpressionType.Modulo: return new CLS_SqlExpr("(" + A.Sql + " % tsql_divisor(" + B.Sql + "))", type);
                case BinaryExpressionType.BitwiseAnd: return new CLS_SqlExpr("(" + A.Sql + " & " + B.Sql + ")", type);
                case BinaryExpressionType.BitwiseOr: return new CLS_SqlExpr("(" + A.Sql + " | " + B.Sql + ")", type);
                default: return new CLS_SqlExpr("((" + A.Sql + " | " + B.Sql + ") - (" + A.Sql + " & " + B.Sql + "))", type);
            }
        }

        /// <summary>
        /// An integer literal next to a decimal counts as decimal of as many digits as it has.
        /// </summary>
        private static CLS_SqlType LiteralDigits(CLS_SqlExpr Value, CLS_SqlType Type, CLS_SqlType Other)
        {
            if (Value.HasConstant && Value.Constant is long number && Type.DbType == SqlDbType.Int && Other.DbType == SqlDbType.Decimal)
            {
                return CLS_SqlType.Decimal(Math.Max(1, Math.Abs(number).ToString(Invariant).Length), 0);
            }
            return Type;
        }

        private static CLS_SqlType ArithType(BinaryExpressionType Operator, CLS_SqlType A, CLS_SqlType B)
        {
            if (IsApproximate(A) || IsApproximate(B))
            {
                return A.DbType == SqlDbType.Float || B.DbType == SqlDbType.Float || !IsApproximate(A) || !IsApproximate(B) ? CLS_SqlType.Float : A;
            }
            bool integerA = A.IsInteger || A.DbType == SqlDbType.Bit, integerB = B.IsInteger || B.DbType == SqlDbType.Bit;
            if (integerA && integerB)
            {
                if (Operator >= BinaryExpressionType.BitwiseAnd && A.DbType == SqlDbType.Bit && B.DbType == SqlDbType.Bit)
                {
                    return CLS_SqlType.Bit;
                }
                return A.DbType == SqlDbType.BigInt || B.DbType == SqlDbType.BigInt ? CLS_SqlType.BigInt : CLS_SqlType.Int;
            }
            bool money = (A.DbType == SqlDbType.Money || A.DbType == SqlDbType.SmallMoney || integerA) && (B.DbType == SqlDbType.Money || B.DbType == SqlDbType.SmallMoney || integerB);
            if (money)
            {
                return new CLS_SqlType(SqlDbType.Money, 0, 19, 4);
            }
            (int p1, int s1) = Digits(A);
            (int p2, int s2) = Digits(B);
            switch (Operator)
            {
                case BinaryExpressionType.Multiply: return Decimal(p1 + p2 + 1, s1 + s2);
                case BinaryExpressionType.Divide:
                    int scale = Math.Max(6, s1 + p2 + 1);
                    return Decimal(p1 - s1 + s2 + scale, scale);
                case BinaryExpressionType.Modulo: return Decimal(Math.Min(p1 - s1, p2 - s2) + Math.Max(s1, s2), Math.Max(s1, s2));
                default:
                    int s = Math.Max(s1, s2);
                    return Decimal(Math.Max(p1 - s1, p2 - s2) + s + 1, s);
            }
        }

        private CLS_SqlExpr Case(List<string> Conditions, List<CLS_SqlExpr> Results, CLS_SqlExpr Otherwise)
        {
            CLS_SqlType type = Results.Select(x => x.Type).Aggregate(Otherwise?.Type, CommonType);
            string sql = "CASE" + string.Concat(Conditions.Select((x, i) => " WHEN " + x + " THEN " + ConvertTo(Results[i], type, null).Sql))
                + (Otherwise == null ? "" : " ELSE " + ConvertTo(Otherwise, type, null).Sql) + " END";
            return new CLS_SqlExpr(sql, type);
        }

        // ---- conversions -------------------------------------------------------------------

        private CLS_SqlExpr Cast(CLS_SqlExpr Value, DataTypeReference Type, CLS_SqlExpr Style, bool Try)
        {
            CLS_SqlType type = CLS_SqlType.From(Type, 30);
            int? style = null;
            if (Style != null)
            {
                if (!Style.HasConstant || !(Style.Constant is long number))
                {
                    throw CLS_Translator.NotTaken("CONVERT with a style that is not a number");
                }
                style = (int)number;
            }
            if (!Try)
            {
                return ConvertTo(Value, type, style);
            }
            if (Value.IsNull)
            {
                return new CLS_SqlExpr("NULL", type);
            }
            return new CLS_SqlExpr("tsql_try_convert(" + Value.Sql + ", '" + Value.Type + "', '" + type + "', " + (style.HasValue ? style.Value.ToString(Invariant) : "NULL") + ")", type);
        }

        private static bool Same(CLS_SqlType A, CLS_SqlType B) => A.DbType == B.DbType && A.Length == B.Length && A.Precision == B.Precision && A.Scale == B.Scale;

        /// <summary>
        /// A value converted to a type as CAST / CONVERT converts it: a literal at once, a value
        /// that SQLite keeps alike as it is or by a plain SQLite expression, the rest by
        /// tsql_convert.
        /// </summary>
        public CLS_SqlExpr ConvertTo(CLS_SqlExpr Value, CLS_SqlType Type, int? Style)
        {
            if (Type == null)
            {
                return Value;
            }
            if (Value.IsNull)
            {
                return new CLS_SqlExpr("NULL", Type) { HasConstant = true };
            }
            CLS_SqlType from = Value.Type;
            if (Same(from, Type) && !Style.HasValue)
            {
                return Value;
            }
            if (Value.HasConstant)
            {
                try
                {
                    object stored = CLS_Builtins.ConvertValue(from.ToStorage(Value.Constant), from, Type, Style);
                    return Constant(Literal(stored), Type, stored is DBNull ? null : stored);
                }
                catch (CLS_SqlError)
                {
                }
            }
            string sql = Value.Sql;
            if (!Style.HasValue)
            {
                bool integerFrom = from.IsInteger || from.DbType == SqlDbType.Bit;
                if (from.IsText && Type.IsText && from.DbType != SqlDbType.Xml)
                {
                    return new CLS_SqlExpr(Type.Length > 0 && (from.Length < 0 || from.Length > Type.Length) ? "substr(" + sql + ", 1, " + Type.Length + ")" : sql, Type);
                }
                if (integerFrom && Type.IsInteger)
                {
                    return new CLS_SqlExpr(sql, Type);
                }
                if (Type.DbType == SqlDbType.Bit && from.IsNumeric)
                {
                    return new CLS_SqlExpr("(" + sql + " <> 0)", Type);
                }
                // No precision check is made, so CAST(1000 AS decimal(3,0)) passes here, while SQL
                // Server raises arithmetic overflow error 8115.
                if (integerFrom && (Type.IsExactNumeric || IsApproximate(Type)))
                {
                    return new CLS_SqlExpr("CAST(" + sql + " AS REAL)", Type);
                }
                if ((from.IsExactNumeric || IsApproximate(from)) && IsApproximate(Type))
                {
                    return new CLS_SqlExpr(sql, Type);
                }
                if ((from.IsExactNumeric || IsApproximate(from)) && Type.IsExactNumeric)
                {
                    return new CLS_SqlExpr(from.IsExactNumeric && from.Scale <= Type.Scale ? sql : "round(" + sql + ", " + Type.Scale + ")", Type);
                }
                if ((from.IsExactNumeric || IsApproximate(from)) && Type.IsInteger)
                {
                    return new CLS_SqlExpr("CAST(" + sql + " AS INTEGER)", Type);
                }
                if (from.IsDate && from.DbType != SqlDbType.Time && from.DbType != SqlDbType.DateTimeOffset && Type.IsDate && Type.DbType != SqlDbType.Time && Type.DbType != SqlDbType.DateTimeOffset)
                {
                    return new CLS_SqlExpr(Type.DbType == SqlDbType.Date && from.DbType != SqlDbType.Date ? "(substr(" + sql + ", 1, 10) || ' 00:00:00.000')" : sql, Type);
                }
                if (from.IsInteger && Type.IsText && (Type.Length < 0 || Type.Length >= 11))
                {
                    return new CLS_SqlExpr("CAST(" + sql + " AS TEXT)", Type);
                }
                if (from.DbType == SqlDbType.UniqueIdentifier && Type.IsText && (Type.Length < 0 || Type.Length >= 36))
                {
                    return new CLS_SqlExpr(sql, Type);
                }
            }
            return new CLS_SqlExpr("tsql_convert(" + sql + ", '" + from + "', '" + Type + "', " + (Style.HasValue ? Style.Value.ToString(Invariant) : "NULL") + ")", Type);
        }

        // ---- conditions --------------------------------------------------------------------

        public string Cond(BooleanExpression Condition, CLS_Scope Scope)
        {
            switch (Condition)
            {
                case BooleanComparisonExpression comparison:
                    return Compare(Expr(comparison.FirstExpression, Scope), Expr(comparison.SecondExpression, Scope), Operator(comparison.ComparisonType));
                case BooleanBinaryExpression binary:
                    return "(" + Cond(binary.FirstExpression, Scope) + (binary.BinaryExpressionType == BooleanBinaryExpressionType.And ? " AND " : " OR ") + Cond(binary.SecondExpression, Scope) + ")";
                case BooleanNotExpression not:
                    return "(NOT " + Cond(not.Expression, Scope) + ")";
                case BooleanParenthesisExpression parenthesis:
                    return "(" + Cond(parenthesis.Expression, Scope) + ")";
                case BooleanIsNullExpression isNull:
                    return "(" + Expr(isNull.Expression, Scope).Sql + (isNull.IsNot ? " IS NOT NULL)" : " IS NULL)");
                case ExistsPredicate exists:
                    return "EXISTS (" + Query(exists.Subquery.QueryExpression, Scope).Sql + ")";
                case InPredicate inPredicate:
                    return In(inPredicate, Scope);
                case LikePredicate like:
                    return Like(like, Scope);
                case BooleanTernaryExpression ternary:
                    {
                        CLS_SqlExpr value = Expr(ternary.FirstExpression, Scope), low = Expr(ternary.SecondExpression, Scope), high = Expr(ternary.ThirdExpression, Scope);
                        CLS_SqlType type = ComparisonType(ComparisonType(value.Type, low.Type), high.Type);
                        string sql = ConvertTo(value, type, null).Sql + (type != null && type.IsText ? " COLLATE NOCASE" : "")
                            + (ternary.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? " NOT BETWEEN " : " BETWEEN ")
                            + ConvertTo(low, type, null).Sql + " AND " + ConvertTo(high, type, null).Sql;
                        return "(" + sql + ")";
                    }
                default:
                    throw CLS_Translator.NotTaken(CLS_Translator.StatementName(Condition));
            }
        }

        private static string Operator(BooleanComparisonType Type)
        {
            switch (Type)
            {
                case BooleanComparisonType.Equals: return "=";
                case BooleanComparisonType.NotEqualToBrackets:
                case BooleanComparisonType.NotEqualToExclamation: return "<>";
                case BooleanComparisonType.GreaterThan: return ">";
                case BooleanComparisonType.LessThan: return "<";
                case BooleanComparisonType.GreaterThanOrEqualTo:
                case BooleanComparisonType.NotLessThan: return ">=";
                case BooleanComparisonType.LessThanOrEqualTo:
                case BooleanComparisonType.NotGreaterThan: return "<=";
                default: throw CLS_Translator.NotTaken(Type.ToString());
            }
        }

        /// <summary>
        /// The type two compared values are brought to: the one of higher precedence (a text
        /// compared with a date becomes a date, with a number that number); two texts stay texts.
        /// </summary>
        private static CLS_SqlType ComparisonType(CLS_SqlType A, CLS_SqlType B)
        {
            if (A == null || B == null)
            {
                return A ?? B;
            }
            if (A.IsText && B.IsText)
            {
                return CommonType(A, B);
            }
            if (A.DbType == SqlDbType.UniqueIdentifier && B.IsText || B.DbType == SqlDbType.UniqueIdentifier && A.IsText)
            {
                return CLS_SqlType.NVarCharMax;
            }
            if (A.IsNumeric && B.IsNumeric)
            {
                return null;
            }
            return Rank(A) >= Rank(B) ? A : B;
        }

        public string Compare(CLS_SqlExpr A, CLS_SqlExpr B, string Operator)
        {
            CLS_SqlType type = ComparisonType(A.Type, B.Type);
            if (type == null)
            {
                return "(" + A.Sql + " " + Operator + " " + B.Sql + ")";
            }
            string a = ConvertTo(A, type, null).Sql, b = ConvertTo(B, type, null).Sql;
            if (type.IsText && (NonAscii(A) || NonAscii(B)))
            {
                // NOCASE folds only ASCII letters: a literal with other letters compares folded.
                return "(tsql_upper(" + a + ") " + Operator + " tsql_upper(" + b + "))";
            }
            // NOCASE compares trailing spaces, so 'a' = 'a ' is false here, while SQL Server
            // ignores trailing spaces when it compares with =.
            return "(" + a + " " + Operator + " " + b + (type.IsText ? " COLLATE NOCASE)" : ")");
        }

        private static bool NonAscii(CLS_SqlExpr Value) => Value.HasConstant && Value.Constant is string text && text.Any(c => c > 127 && char.ToUpperInvariant(c) != char.ToLowerInvariant(c));

        private string In(InPredicate Predicate, CLS_Scope Scope)
        {
            CLS_SqlExpr value = Expr(Predicate.Expression, Scope);
            string not = Predicate.NotDefined ? " NOT IN " : " IN ";
            if (Predicate.Subquery != null)
            {
                CLS_QueryResult result = Query(Predicate.Subquery.QueryExpression, Scope);
                if (result.Columns.Count != 1)
                {
                    throw new CLS_SqlError(116, "Only one expression can be specified in the select list when the subquery is not introduced with EXISTS.");
                }
                CLS_SqlType type = ComparisonType(value.Type, result.Columns[0].Type);
                string sub = result.Sql;
                if (type != null)
                {
                    string alias = NewAlias("i");
                    CLS_SqlExpr column = ConvertTo(new CLS_SqlExpr(Q(alias) + "." + Q(result.Names[0]), result.Columns[0].Type), type, null);
                    if (column.Sql != Q(alias) + "." + Q(result.Names[0]))
                    {
                        sub = "SELECT " + column.Sql + " FROM (" + sub + ") AS " + Q(alias);
                    }
                }
                return "(" + ConvertTo(value, type, null).Sql + (type != null && type.IsText ? " COLLATE NOCASE" : "") + not + "(" + sub + "))";
            }
            List<CLS_SqlExpr> values = Predicate.Values.Select(x => Expr(x, Scope)).ToList();
            CLS_SqlType common = values.Select(x => x.Type).Aggregate(value.Type, ComparisonType);
            return "(" + ConvertTo(value, common, null).Sql + (common != null && common.IsText ? " COLLATE NOCASE" : "") + not + "(" + string.Join(", ", values.Select(x => ConvertTo(x, common, null).Sql)) + "))";
        }

        /// <summary>
        /// LIKE: SQLite's own for a literal pattern of plain ASCII without [ ]; tsql_like (without
        /// regard to case for every letter, with [ ] sets) for the rest.
        /// </summary>
        private string Like(LikePredicate Predicate, CLS_Scope Scope)
        {
            if (Predicate.OdbcEscape)
            {
                throw CLS_Translator.NotTaken("LIKE {escape}");
            }
            CLS_SqlExpr value = Expr(Predicate.FirstExpression, Scope);
            CLS_SqlExpr pattern = Expr(Predicate.SecondExpression, Scope);
            CLS_SqlExpr escape = Predicate.EscapeExpression == null ? null : Expr(Predicate.EscapeExpression, Scope);
            CLS_SqlType text = value.Type != null && value.Type.IsUnicode ? CLS_SqlType.NVarCharMax : new CLS_SqlType(SqlDbType.VarChar, -1);
            string subject = value.Type != null && value.Type.IsText ? value.Sql : ConvertTo(value, text, null).Sql;
            string like = pattern.Type != null && pattern.Type.IsText ? pattern.Sql : ConvertTo(pattern, text, null).Sql;
            bool plain = pattern.HasConstant && pattern.Constant is string p && p.IndexOf('[') < 0 && p.All(c => c < 128) && (escape == null || escape.HasConstant);
            if (plain)
            {
                return "(" + subject + (Predicate.NotDefined ? " NOT LIKE " : " LIKE ") + like + (escape == null ? "" : " ESCAPE " + escape.Sql) + ")";
            }
            return "(" + (Predicate.NotDefined ? "NOT " : "") + "tsql_like(" + subject + ", " + like + ", " + (escape == null ? "NULL" : escape.Sql) + "))";
        }
    }
}

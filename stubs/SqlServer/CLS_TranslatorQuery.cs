// Part of SQL Server's replacement (stubs/SqlServer): the translator's queries: SELECT with its select
// list (*, aliases, SELECT @v =), FROM (tables, views, catalog views, table variables, derived
// tables, common table expressions, joins, CROSS/OUTER APPLY of a single-row query, STRING_SPLIT,
// table-valued functions the session has run), WHERE, GROUP BY, HAVING, ORDER BY, TOP, OFFSET/FETCH, DISTINCT,
// UNION/EXCEPT/INTERSECT and FOR XML PATH('').
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer
{
    internal sealed partial class CLS_TranslatorState
    {
        private static string Q(string Name) => CLS_Translator.Q(Name);

        public CLS_QueryResult Query(QueryExpression Query, CLS_Scope Outer)
        {
            switch (Query)
            {
                case QuerySpecification spec:
                    return Spec(spec, Outer, -1);
                case QueryParenthesisExpression parenthesis:
                    CLS_QueryResult inner = this.Query(parenthesis.QueryExpression, Outer);
                    if (parenthesis.OrderByClause == null && parenthesis.OffsetClause == null)
                    {
                        return inner;
                    }
                    return Ordered(inner, parenthesis.OrderByClause, parenthesis.OffsetClause);
                case BinaryQueryExpression binary:
                    return Compound(binary, Outer);
                default:
                    throw CLS_Translator.NotTaken(CLS_Translator.StatementName(Query));
            }
        }

        /// <summary>
        /// UNION [ALL], EXCEPT, INTERSECT: each part typed to the columns' common type; ORDER BY
        /// names the first part's columns.
        /// </summary>
        private CLS_QueryResult Compound(BinaryQueryExpression Binary, CLS_Scope Outer)
        {
            CLS_QueryResult first = Query(Binary.FirstQueryExpression, Outer);
            CLS_QueryResult second = Query(Binary.SecondQueryExpression, Outer);
            if (first.AssignTo != null || second.AssignTo != null)
            {
                throw new CLS_SqlError(141, "A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.");
            }
            if (first.Columns.Count != second.Columns.Count)
            {
                throw new CLS_SqlError(205, "All queries combined using a UNION, INTERSECT or EXCEPT operator must have an equal number of expressions in their target lists.");
            }
            List<CLS_SqlType> raw = first.Columns.Select((x, i) => CommonType(first.TypeOf(i), second.TypeOf(i))).ToList();
            List<CLS_SqlType> types = raw.Select(x => x ?? CLS_SqlType.Int).ToList();
            string op;
            switch (Binary.BinaryQueryExpressionType)
            {
                case BinaryQueryExpressionType.Union: op = Binary.All ? " UNION ALL " : " UNION "; break;
                case BinaryQueryExpressionType.Except: op = " EXCEPT "; break;
                default: op = " INTERSECT "; break;
            }
            CLS_QueryResult result = new CLS_QueryResult
            {
                Sql = Part(first, Binary.FirstQueryExpression, types, true) + op + Part(second, Binary.SecondQueryExpression, types, false),
                Names = first.Names
            };
            result.Columns = first.Columns.Select((x, i) => new CLS_Column(x.Name, types[i])).ToList();
            result.Untyped = raw.Select(x => x == null).ToList();
            if (Binary.OrderByClause == null && Binary.OffsetClause == null)
            {
                return result;
            }
            return Ordered(result, Binary.OrderByClause, Binary.OffsetClause, true);
        }

        /// <summary>
        /// One part of a compound query: as it is when it is a plain SELECT of the right types,
        /// else read through a derived table that converts its columns.
        /// </summary>
        private string Part(CLS_QueryResult Part, QueryExpression Query, List<CLS_SqlType> Types, bool First)
        {
            bool plain = Query is QuerySpecification spec && spec.OrderByClause == null && spec.OffsetClause == null && spec.TopRowFilter == null && spec.ForClause == null
                || First && Query is BinaryQueryExpression binary && binary.OrderByClause == null && binary.OffsetClause == null;
            string alias = NewAlias("p");
            List<string> converted = Part.Columns.Select((x, i) => ConvertTo(new CLS_SqlExpr(Q(alias) + "." + Q(Part.Names[i]), Part.TypeOf(i)), Types[i], null).Sql).ToList();
            bool same = converted.Select((x, i) => x == Q(alias) + "." + Q(Part.Names[i])).All(x => x);
            if (plain && same)
            {
                return Part.Sql;
            }
            return "SELECT " + string.Join(", ", converted.Select((x, i) => x + " AS " + Q(Part.Names[i]))) + " FROM (" + Part.Sql + ") AS " + Q(alias);
        }

        /// <summary>
        /// ORDER BY / OFFSET of a compound or parenthesized query, naming its output columns.
        /// </summary>
        private CLS_QueryResult Ordered(CLS_QueryResult Inner, OrderByClause OrderBy, OffsetClause Offset, bool Compound = false)
        {
            string alias = NewAlias("o");
            CLS_Scope scope = new CLS_Scope(null);
            scope.Sources.Add(new CLS_Source { Name = alias, Alias = alias, Columns = Inner.Columns, SqlNames = Inner.Names });
            scope.Aliases = Inner.Columns.Select((x, i) => new KeyValuePair<string, CLS_SqlExpr>(x.Name, new CLS_SqlExpr(Q(Inner.Names[i]), x.Type))).ToList();
            string order = OrderBy == null ? "" : " ORDER BY " + string.Join(", ", OrderBy.OrderByElements.Select(x => OrderItem(x, scope, true)));
            string sql = Compound ? Inner.Sql + order : "SELECT * FROM (" + Inner.Sql + ") AS " + Q(alias) + order;
            if (Compound && order.Contains(Q(alias) + "."))
            {
                sql = "SELECT * FROM (" + Inner.Sql + ") AS " + Q(alias) + order;
            }
            return new CLS_QueryResult { Sql = sql + Limit(null, Offset, scope), Columns = Inner.Columns, Names = Inner.Names };
        }

        private string OrderItem(ExpressionWithSortOrder Item, CLS_Scope Scope, bool OutputOnly)
        {
            string sql;
            CLS_SqlType type;
            if (Item.Expression is IntegerLiteral ordinal)
            {
                sql = ordinal.Value;
                type = null;
            }
            else
            {
                CLS_SqlExpr alias = Item.Expression is ColumnReferenceExpression column && column.ColumnType == ColumnType.Regular && Scope.Aliases != null
                    ? FindAlias(Scope.Aliases, column.MultiPartIdentifier.Identifiers, OutputOnly) : null;
                CLS_SqlExpr value = alias ?? Expr(Item.Expression, Scope);
                sql = value.Sql;
                type = value.Type;
            }
            // Text sorts case-insensitively here whatever the column's collation. SQL Server sorts
            // by that collation, which may be case-sensitive.
            if (type != null && type.IsText)
            {
                sql += " COLLATE NOCASE";
            }
            return sql + (Item.SortOrder == SortOrder.Descending ? " DESC" : "");
        }

        private static CLS_SqlExpr FindAlias(List<KeyValuePair<string, CLS_SqlExpr>> Aliases, IList<Identifier> Identifiers, bool AnyQualifier)
        {
            if (Identifiers.Count != 1 && !AnyQualifier)
            {
                return null;
            }
            string name = Identifiers[Identifiers.Count - 1].Value;
            foreach (KeyValuePair<string, CLS_SqlExpr> alias in Aliases)
            {
                if (string.Equals(alias.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    return alias.Value;
                }
            }
            return null;
        }

        private string Limit(TopRowFilter Top, OffsetClause Offset, CLS_Scope Scope)
        {
            if (Top != null)
            {
                // TOP ... PERCENT and TOP ... WITH TIES are refused here, though SQL Server runs
                // both.
                if (Top.Percent)
                {
                    throw CLS_Translator.NotTaken("TOP ... PERCENT");
                }
                if (Top.WithTies)
                {
                    throw CLS_Translator.NotTaken("TOP ... WITH TIES");
                }
                // A negative TOP count is not checked here. SQLite reads a negative LIMIT as no
                // limit, where SQL Server raises an error.
                return " LIMIT " + ConvertTo(Expr(Top.Expression, Scope), CLS_SqlType.BigInt, null).Sql;
            }
            if (Offset != null)
            {
                string fetch = Offset.FetchExpression == null ? "-1" : ConvertTo(Expr(Offset.FetchExpression, Scope), CLS_SqlType.BigInt, null).Sql;
                return " LIMIT " + fetch + " OFFSET " + ConvertTo(Expr(Offset.OffsetExpression, Scope), CLS_SqlType.BigInt, null).Sql;
            }
            return "";
        }

        /// <summary>
        /// One SELECT; Only (0 or more) keeps just that column of the select list.
        /// </summary>
        public CLS_QueryResult Spec(QuerySpecification Spec, CLS_Scope Outer, int Only)
        {
            CLS_Scope scope = new CLS_Scope(Outer);
            string from = Spec.FromClause == null ? null : string.Join(", ", Spec.FromClause.TableReferences.Select(x => TableRef(x, scope)));
            string where = null;
            if (Spec.WhereClause != null)
            {
                // WHERE CURRENT OF is refused here, while SQL Server uses it to update or delete
                // at a cursor's position.
                if (Spec.WhereClause.Cursor != null)
                {
                    throw CLS_Translator.NotTaken("WHERE CURRENT OF");
                }
                where = Cond(Spec.WhereClause.SearchCondition, scope);
            }
            CLS_QueryResult result = new CLS_QueryResult();
            List<string> items = new List<string>();
            List<CLS_SqlExpr> values = new List<CLS_SqlExpr>();
            HashSet<string> used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (SelectElement element in Spec.SelectElements)
            {
                switch (element)
                {
                    case SelectStarExpression star:
                        IEnumerable<CLS_Source> sources = star.Qualifier == null ? scope.Sources : new[] { FindSource(scope, star.Qualifier.Identifiers, star.Qualifier.Identifiers.Count) };
                        if (star.Qualifier == null && scope.Sources.Count == 0)
                        {
                            throw new CLS_SqlError(263, "Must specify table to select from.");
                        }
                        foreach (CLS_Source source in sources)
                        {
                            for (int i = 0; i < source.Columns.Count; i++)
                            {
                                result.Columns.Add(Browse(new CLS_Column(source.Columns[i].Name, source.Columns[i].Type) { Nullable = source.Columns[i].Nullable }, source.Columns[i]));
                                values.Add(new CLS_SqlExpr(source.Sql(i), source.Columns[i].Type));
                            }
                        }
                        break;
                    case SelectScalarExpression scalar:
                        CLS_SqlExpr value = Expr(scalar.Expression, scope);
                        string name = scalar.ColumnName?.Value ?? (scalar.Expression is ColumnReferenceExpression column && column.ColumnType == ColumnType.Regular
                            ? column.MultiPartIdentifier.Identifiers.Last().Value : "");
                        result.Columns.Add(Browse(new CLS_Column(name, value.TypeOrInt), value.Column));
                        values.Add(value);
                        break;
                    case SelectSetVariable assign:
                        // Only a plain SELECT @v = is taken. SQL Server also accepts compound
                        // assignments such as SELECT @v += expression, which this refuses.
                        if (assign.AssignmentKind != AssignmentKind.Equals)
                        {
                            throw CLS_Translator.NotTaken("SELECT @variable " + assign.AssignmentKind);
                        }
                        CLS_SqlExpr target = VariableValue(assign.Variable.Name);
                        result.AssignTo = result.AssignTo ?? new List<string>();
                        result.AssignTo.Add(assign.Variable.Name);
                        CLS_SqlExpr assigned = Expr(assign.Expression, scope);
                        result.Columns.Add(new CLS_Column(assign.Variable.Name, assigned.TypeOrInt));
                        values.Add(assigned);
                        break;
                    default:
                        throw CLS_Translator.NotTaken(CLS_Translator.StatementName(element));
                }
            }
            if (result.AssignTo != null && result.AssignTo.Count != result.Columns.Count)
            {
                throw new CLS_SqlError(141, "A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.");
            }
            bool distinct = Spec.UniqueRowFilter == UniqueRowFilter.Distinct;
            if (Spec == BrowseSpec && result.AssignTo == null && !distinct && Spec.GroupByClause == null && !new CLS_AggregateFinder().Finds(Spec))
            {
                HiddenKeys(scope, result, values);
            }
            if (Only >= 0)
            {
                result.Columns = new List<CLS_Column> { result.Columns[Only] };
                values = new List<CLS_SqlExpr> { values[Only] };
            }
            for (int i = 0; i < values.Count; i++)
            {
                string name = result.Columns[i].Name;
                string sqlName = !string.IsNullOrEmpty(name) && used.Add(name) ? name : "__c" + i;
                result.Names.Add(sqlName);
                result.Untyped.Add(values[i].IsNull);
                items.Add(values[i].Sql + (distinct && values[i].Type != null && values[i].Type.IsText ? " COLLATE NOCASE" : "") + " AS " + Q(sqlName));
            }
            string groupBy = "";
            if (Spec.GroupByClause != null)
            {
                // ROLLUP, CUBE, GROUPING SETS and GROUP BY ALL are refused here, though SQL Server
                // accepts them.
                if (Spec.GroupByClause.GroupByOption != GroupByOption.None || Spec.GroupByClause.All)
                {
                    throw CLS_Translator.NotTaken("GROUP BY " + Spec.GroupByClause.GroupByOption);
                }
                List<string> groups = new List<string>();
                foreach (GroupingSpecification grouping in Spec.GroupByClause.GroupingSpecifications)
                {
                    if (!(grouping is ExpressionGroupingSpecification expression))
                    {
                        throw CLS_Translator.NotTaken(CLS_Translator.StatementName(grouping));
                    }
                    CLS_SqlExpr value = Expr(expression.Expression, scope);
                    groups.Add(value.Sql + (value.Type != null && value.Type.IsText ? " COLLATE NOCASE" : ""));
                }
                groupBy = " GROUP BY " + string.Join(", ", groups);
            }
            string having = Spec.HavingClause == null ? "" : " HAVING " + Cond(Spec.HavingClause.SearchCondition, scope);
            string orderBy = "";
            if (Spec.OrderByClause != null)
            {
                scope.Aliases = result.Columns.Select((x, i) => new KeyValuePair<string, CLS_SqlExpr>(x.Name, new CLS_SqlExpr(Q(result.Names[i]), values[i].Type))).ToList();
                orderBy = " ORDER BY " + string.Join(", ", Spec.OrderByClause.OrderByElements.Select(x => OrderItem(x, scope, false)));
                scope.Aliases = null;
            }
            if (Spec.TopRowFilter != null && Spec.OffsetClause != null)
            {
                throw new CLS_SqlError(10741, "A TOP can not be used in the same query or sub-query as a OFFSET.");
            }
            result.Sql = "SELECT " + (distinct ? "DISTINCT " : "") + string.Join(", ", items)
                + (from == null ? "" : " FROM " + from) + (where == null ? "" : " WHERE " + where) + groupBy + having + orderBy
                + Limit(Spec.TopRowFilter, Spec.OffsetClause, scope);
            if (Spec.ForClause != null)
            {
                return ForXmlPath(Spec.ForClause, result);
            }
            return result;
        }

        /// <summary>
        /// Browse mode: a select list column that reads a table's column (Read, null for an
        /// expression) names that table and column, and keeps its key and identity.
        /// </summary>
        private CLS_Column Browse(CLS_Column Column, CLS_Column Read)
        {
            if (Read != null && Context.NoBrowseTable)
            {
                Column.Identity = Read.Identity;
                Column.BaseDatabase = Read.BaseDatabase;
                Column.BaseTable = Read.BaseTable;
                Column.BaseColumn = Read.BaseColumn;
                Column.IsKey = Read.IsKey;
            }
            return Column;
        }

        /// <summary>
        /// Browse mode: the primary key columns of the query's tables that its select list doesn't
        /// read, added as hidden columns, so that the client can tell its rows apart.
        /// </summary>
        private void HiddenKeys(CLS_Scope Scope, CLS_QueryResult Result, List<CLS_SqlExpr> Values)
        {
            foreach (CLS_Source source in Scope.Sources.Where(x => x.Table != null))
            {
                for (int i = 0; i < source.Columns.Count; i++)
                {
                    CLS_Column key = source.Columns[i];
                    if (key.IsKey && !Result.Columns.Any(x => string.Equals(x.BaseDatabase, key.BaseDatabase, StringComparison.OrdinalIgnoreCase)
                        && string.Equals(x.BaseTable, key.BaseTable, StringComparison.OrdinalIgnoreCase) && string.Equals(x.BaseColumn, key.BaseColumn, StringComparison.OrdinalIgnoreCase)))
                    {
                        Result.Columns.Add(Browse(new CLS_Column(key.Name, key.Type) { Hidden = true }, key));
                        Values.Add(new CLS_SqlExpr(source.Sql(i), key.Type));
                    }
                }
            }
        }

        /// <summary>
        /// FOR XML PATH(''): the rows' values run together as one text, escaped as XML; a named
        /// column is written as its element.
        /// </summary>
        private CLS_QueryResult ForXmlPath(ForClause For, CLS_QueryResult Inner)
        {
            XmlForClause xml = For as XmlForClause;
            XmlForClauseOption path = xml?.Options.FirstOrDefault(x => x.OptionKind == XmlForClauseOptions.Path);
            // Only FOR XML PATH('') with no other option is taken. SQL Server also has RAW, AUTO,
            // EXPLICIT, PATH with a row name, and options such as TYPE and ROOT.
            if (xml == null || path == null || xml.Options.Count != 1 || path.Value == null || path.Value.Value != "")
            {
                throw CLS_Translator.NotTaken("FOR " + (xml == null ? CLS_Translator.StatementName(For) : "XML"));
            }
            string alias = NewAlias("x");
            IEnumerable<string> pieces = Inner.Columns.Select((x, i) =>
            {
                string value = "tsql_xml(" + Q(alias) + "." + Q(Inner.Names[i]) + ")";
                return string.IsNullOrEmpty(x.Name) ? value : "('<" + x.Name.Replace("'", "''") + ">' || " + value + " || '</" + x.Name.Replace("'", "''") + ">')";
            });
            return new CLS_QueryResult
            {
                Sql = "SELECT group_concat(" + string.Join(" || ", pieces) + ", '') AS \"\" FROM (" + Inner.Sql + ") AS " + Q(alias),
                Columns = new List<CLS_Column> { new CLS_Column("", CLS_SqlType.NVarCharMax) },
                Names = new List<string> { "" }
            };
        }

        private CLS_Source FindSource(CLS_Scope Scope, IList<Identifier> Identifiers, int Count)
        {
            string name = Identifiers[Count - 1].Value;
            for (CLS_Scope scope = Scope; scope != null; scope = scope.Parent)
            {
                foreach (CLS_Source source in scope.Sources)
                {
                    if (string.Equals(source.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return source;
                    }
                }
            }
            throw new CLS_SqlError(4104, string.Format("The multi-part identifier \"{0}\" could not be bound.", string.Join(".", Identifiers.Take(Count).Select(x => x.Value))));
        }

        public CLS_TableInfo Table(SchemaObjectName Name)
        {
            CLS_TableInfo info = Context.GetTable(Name);
            if (info == null)
            {
                throw new CLS_SqlError(208, string.Format("Invalid object name '{0}'.", CLS_Translator.Written(Name)));
            }
            return info;
        }

        public CLS_TableInfo TableVariable(string Name)
        {
            CLS_TableInfo info = Context.GetTable(CLS_Translator.ObjectName(Name));
            if (info == null)
            {
                throw new CLS_SqlError(1087, string.Format("Must declare the table variable \"{0}\".", Name), 15, 2);
            }
            return info;
        }

        /// <summary>
        /// A table reference of FROM: its SQLite text; its sources join the scope.
        /// </summary>
        public string TableRef(TableReference Reference, CLS_Scope Scope)
        {
            switch (Reference)
            {
                case NamedTableReference named:
                    {
                        // FOR SYSTEM_TIME on temporal tables and TABLESAMPLE are refused here,
                        // though SQL Server accepts both.
                        if (named.TemporalClause != null || named.TableSampleClause != null)
                        {
                            throw CLS_Translator.NotTaken(named.TemporalClause != null ? "FOR SYSTEM_TIME" : "TABLESAMPLE");
                        }
                        string alias = named.Alias?.Value ?? named.SchemaObject.BaseIdentifier.Value;
                        CLS_Source cte = Cte(named.SchemaObject);
                        if (cte != null)
                        {
                            Scope.Sources.Add(new CLS_Source { Name = alias, Alias = alias, Columns = cte.Columns });
                            return Q(cte.Name) + " AS " + Q(alias);
                        }
                        CLS_TableInfo info = Table(named.SchemaObject);
                        Scope.Sources.Add(new CLS_Source { Name = alias, Alias = alias, Columns = info.Columns, Table = info });
                        return info.SqliteName + " AS " + Q(alias);
                    }
                case VariableTableReference variable:
                    {
                        CLS_TableInfo info = TableVariable(variable.Variable.Name);
                        string alias = variable.Alias?.Value ?? variable.Variable.Name;
                        Scope.Sources.Add(new CLS_Source { Name = alias, Alias = alias, Columns = info.Columns, Table = info });
                        return info.SqliteName + " AS " + Q(alias);
                    }
                case QueryDerivedTable derived:
                    {
                        CLS_QueryResult result = Query(derived.QueryExpression, Scope.Parent);
                        if (result.AssignTo != null)
                        {
                            throw new CLS_SqlError(141, "A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.");
                        }
                        string alias = derived.Alias.Value;
                        Scope.Sources.Add(new CLS_Source { Name = alias, Alias = alias, Columns = Named(result.Columns, derived.Columns), SqlNames = result.Names });
                        return "(" + result.Sql + ") AS " + Q(alias);
                    }
                case QualifiedJoin join:
                    {
                        string left = TableRef(join.FirstTableReference, Scope);
                        string right = TableRef(join.SecondTableReference, Scope);
                        string kind;
                        switch (join.QualifiedJoinType)
                        {
                            case QualifiedJoinType.Inner: kind = " INNER JOIN "; break;
                            case QualifiedJoinType.LeftOuter: kind = " LEFT JOIN "; break;
                            case QualifiedJoinType.RightOuter: kind = " RIGHT JOIN "; break;
                            default: kind = " FULL JOIN "; break;
                        }
                        return left + kind + right + " ON " + Cond(join.SearchCondition, Scope);
                    }
                case UnqualifiedJoin join:
                    {
                        string left = TableRef(join.FirstTableReference, Scope);
                        if (join.UnqualifiedJoinType == UnqualifiedJoinType.CrossJoin)
                        {
                            return left + " CROSS JOIN " + TableRef(join.SecondTableReference, Scope);
                        }
                        Apply(join.SecondTableReference, Scope, join.UnqualifiedJoinType == UnqualifiedJoinType.OuterApply);
                        return left;
                    }
                case JoinParenthesisTableReference parenthesis:
                    return "(" + TableRef(parenthesis.Join, Scope) + ")";
                case GlobalFunctionTableReference global:
                    return GlobalTableFunction(global, Scope);
                case SchemaObjectFunctionTableReference function:
                    return UserTableFunction(function, Scope);
                default:
                    throw CLS_Translator.NotTaken(CLS_Translator.StatementName(Reference));
            }
        }

        /// <summary>
        /// STRING_SPLIT(text, separator): the parts as rows of one column, value.
        /// </summary>
        private string GlobalTableFunction(GlobalFunctionTableReference Function, CLS_Scope Scope)
        {
            if (!string.Equals(Function.Name.Value, "STRING_SPLIT", StringComparison.OrdinalIgnoreCase))
            {
                throw new CLS_SqlError(208, string.Format("Invalid object name '{0}'.", Function.Name.Value));
            }
            if (Function.Parameters.Count != 2)
            {
                throw new CLS_SqlError(313, "An insufficient number of arguments were supplied for the procedure or function STRING_SPLIT.");
            }
            CLS_SqlExpr text = Expr(Function.Parameters[0], Scope);
            CLS_SqlType type = text.Type != null && text.Type.IsText ? new CLS_SqlType(text.Type.IsUnicode ? System.Data.SqlDbType.NVarChar : System.Data.SqlDbType.VarChar, text.Type.Length) : CLS_SqlType.NVarCharMax;
            string alias = Function.Alias?.Value ?? "STRING_SPLIT";
            Scope.Sources.Add(new CLS_Source { Name = alias, Alias = alias, Columns = new List<CLS_Column> { new CLS_Column("value", type) } });
            return "(SELECT \"value\" AS \"value\" FROM json_each(tsql_string_split(" + ConvertTo(text, type, null).Sql + ", " + ConvertTo(Expr(Function.Parameters[1], Scope), CLS_SqlType.NVarChar(1), null).Sql + "))) AS " + Q(alias);
        }

        /// <summary>
        /// A table-valued function (a user function, sys.dm_os_volume_stats): the session runs it
        /// with its arguments before the statement and GetTable gives, for this very name node,
        /// the table that holds its rows.
        /// </summary>
        private string UserTableFunction(SchemaObjectFunctionTableReference Function, CLS_Scope Scope)
        {
            CLS_TableInfo table = Context.GetTable(Function.SchemaObject);
            if (table == null || string.IsNullOrEmpty(table.SqliteName))
            {
                throw new CLS_SqlError(208, string.Format("Invalid object name '{0}'.", CLS_Translator.Written(Function.SchemaObject)));
            }
            string alias = Function.Alias?.Value ?? Function.SchemaObject.BaseIdentifier.Value;
            Scope.Sources.Add(new CLS_Source { Name = alias, Alias = alias, Columns = table.Columns });
            return table.SqliteName + " AS " + Q(alias);
        }

        /// <summary>
        /// CROSS / OUTER APPLY of a query that yields one row (expressions, or aggregates without
        /// GROUP BY): each of its columns becomes an expression over the rows it is applied to.
        /// </summary>
        private void Apply(TableReference Reference, CLS_Scope Scope, bool Outer)
        {
            string what = Outer ? "OUTER APPLY" : "CROSS APPLY";
            if (!(Reference is QueryDerivedTable derived))
            {
                throw CLS_Translator.NotTaken(what + " " + CLS_Translator.StatementName(Reference));
            }
            QuerySpecification spec = Unwrap(derived.QueryExpression);
            if (spec == null)
            {
                throw CLS_Translator.NotTaken(what);
            }
            CLS_Source source;
            if (Inlinable(spec))
            {
                source = Inline(spec, Scope);
            }
            else if (spec.GroupByClause == null && spec.TopRowFilter == null && spec.OffsetClause == null && spec.ForClause == null && new CLS_AggregateFinder().Finds(spec))
            {
                source = new CLS_Source { Columns = new List<CLS_Column>(), ColumnSql = new List<string>() };
                for (int i = 0; i < spec.SelectElements.Count; i++)
                {
                    CLS_QueryResult column = Spec(spec, Scope, i);
                    source.Columns.Add(column.Columns[0]);
                    source.ColumnSql.Add("(" + column.Sql + ")");
                }
            }
            else
            {
                // SQL Server applies table expressions of any number of rows, and table-valued
                // functions. This takes only a derived table that yields one row.
                throw CLS_Translator.NotTaken(what + " of a query of several rows");
            }
            source.Name = derived.Alias.Value;
            source.Alias = derived.Alias.Value;
            source.Columns = Named(source.Columns, derived.Columns);
            Scope.Sources.Add(source);
        }

        private static QuerySpecification Unwrap(QueryExpression Query)
        {
            while (Query is QueryParenthesisExpression parenthesis)
            {
                Query = parenthesis.QueryExpression;
            }
            return Query as QuerySpecification;
        }

        /// <summary>
        /// A SELECT of expressions only (FROM, if any, of such SELECTs), which yields one row.
        /// </summary>
        private static bool Inlinable(QuerySpecification Spec)
        {
            if (Spec.WhereClause != null || Spec.GroupByClause != null || Spec.HavingClause != null || Spec.TopRowFilter != null || Spec.OffsetClause != null
                || Spec.OrderByClause != null || Spec.ForClause != null || Spec.UniqueRowFilter == UniqueRowFilter.Distinct || new CLS_AggregateFinder().Finds(Spec)
                || Spec.SelectElements.Any(x => x is SelectSetVariable))
            {
                return false;
            }
            return Spec.FromClause == null || Spec.FromClause.TableReferences.All(x => x is QueryDerivedTable derived && Unwrap(derived.QueryExpression) is QuerySpecification inner && Inlinable(inner));
        }

        private CLS_Source Inline(QuerySpecification Spec, CLS_Scope Outer)
        {
            CLS_Scope scope = new CLS_Scope(Outer);
            if (Spec.FromClause != null)
            {
                foreach (QueryDerivedTable derived in Spec.FromClause.TableReferences.Cast<QueryDerivedTable>())
                {
                    CLS_Source inner = Inline(Unwrap(derived.QueryExpression), Outer);
                    inner.Name = derived.Alias.Value;
                    inner.Columns = Named(inner.Columns, derived.Columns);
                    scope.Sources.Add(inner);
                }
            }
            CLS_Source source = new CLS_Source { Columns = new List<CLS_Column>(), ColumnSql = new List<string>() };
            foreach (SelectElement element in Spec.SelectElements)
            {
                if (element is SelectScalarExpression scalar)
                {
                    CLS_SqlExpr value = Expr(scalar.Expression, scope);
                    string name = scalar.ColumnName?.Value ?? (scalar.Expression is ColumnReferenceExpression column ? column.MultiPartIdentifier.Identifiers.Last().Value : "");
                    source.Columns.Add(new CLS_Column(name, value.TypeOrInt));
                    source.ColumnSql.Add("(" + value.Sql + ")");
                }
                else if (element is SelectStarExpression star)
                {
                    foreach (CLS_Source inner in star.Qualifier == null ? scope.Sources : new List<CLS_Source> { FindSource(scope, star.Qualifier.Identifiers, star.Qualifier.Identifiers.Count) })
                    {
                        for (int i = 0; i < inner.Columns.Count; i++)
                        {
                            source.Columns.Add(inner.Columns[i]);
                            source.ColumnSql.Add(inner.Sql(i));
                        }
                    }
                }
            }
            return source;
        }
    }

    /// <summary>
    /// Whether a query's select list, HAVING or ORDER BY holds an aggregate (not counting those of
    /// its subqueries or windows).
    /// </summary>
    internal sealed class CLS_AggregateFinder : TSqlFragmentVisitor
    {
        internal static readonly HashSet<string> Aggregates = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "COUNT", "COUNT_BIG", "SUM", "AVG", "MIN", "MAX", "STRING_AGG", "STDEV", "STDEVP", "VAR", "VARP", "CHECKSUM_AGG", "GROUPING"
        };

        private bool Found;

        public bool Finds(QuerySpecification Spec)
        {
            foreach (SelectElement element in Spec.SelectElements)
            {
                element.Accept(this);
            }
            Spec.HavingClause?.Accept(this);
            return Found;
        }

        public override void ExplicitVisit(ScalarSubquery Node)
        {
        }

        public override void ExplicitVisit(FunctionCall Node)
        {
            if (Node.OverClause == null && Node.CallTarget == null && Aggregates.Contains(Node.FunctionName.Value))
            {
                Found = true;
            }
            base.ExplicitVisit(Node);
        }
    }
}

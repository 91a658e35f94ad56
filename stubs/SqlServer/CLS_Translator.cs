// Part of SQL Server's replacement (stubs/SqlServer): the translator of the project's T-SQL data
// statements (SELECT, INSERT, UPDATE, DELETE, MERGE) and expressions, parsed by ScriptDom, into
// SQLite statements typed as SQL Server types them. This file holds the entry points, the state of
// one translation (variables, common table expressions) and the scopes that resolve names.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer
{
    public static partial class CLS_Translator
    {
        /// <summary>
        /// SELECT (also SELECT @v = ..., SELECT ... INTO), INSERT (VALUES, SELECT, DEFAULT VALUES),
        /// UPDATE (incl. FROM/joins), DELETE (incl. FROM/joins), MERGE: the SQLite statements to
        /// run, in order.
        /// </summary>
        public static List<CLS_SqliteCommand> TranslateStatement(TSqlStatement Statement, ICLS_Context Context)
        {
            CLS_TranslatorState state = new CLS_TranslatorState(Context);
            switch (Statement)
            {
                case SelectStatement select: return new List<CLS_SqliteCommand> { state.Select(select) };
                case InsertStatement insert: return new List<CLS_SqliteCommand> { state.Insert(insert) };
                case UpdateStatement update: return new List<CLS_SqliteCommand> { state.Update(update) };
                case DeleteStatement delete: return new List<CLS_SqliteCommand> { state.Delete(delete) };
                case MergeStatement merge: return state.Merge(merge);
                default: throw NotTaken(StatementName(Statement));
            }
        }

        /// <summary>
        /// "SELECT &lt;expr&gt;": one column typed as the expression.
        /// </summary>
        public static CLS_SqliteCommand TranslateExpression(ScalarExpression Expression, ICLS_Context Context)
        {
            CLS_TranslatorState state = new CLS_TranslatorState(Context);
            CLS_SqlExpr value = state.Expr(Expression, new CLS_Scope(null));
            return state.Command("SELECT " + value.Sql + " AS \"\"", new List<CLS_Column> { new CLS_Column("", value.TypeOrInt) });
        }

        /// <summary>
        /// "SELECT CASE WHEN &lt;cond&gt; THEN 1 ELSE 0 END" (IF, WHILE).
        /// </summary>
        public static CLS_SqliteCommand TranslateCondition(BooleanExpression Condition, ICLS_Context Context)
        {
            CLS_TranslatorState state = new CLS_TranslatorState(Context);
            string condition = state.Cond(Condition, new CLS_Scope(null));
            return state.Command("SELECT CASE WHEN " + condition + " THEN 1 ELSE 0 END AS \"\"", new List<CLS_Column> { new CLS_Column("", CLS_SqlType.Int) });
        }

        /// <summary>
        /// A query (a view's body, a cursor's): "SELECT ..." with its Columns.
        /// </summary>
        public static CLS_SqliteCommand TranslateQuery(QueryExpression Query, WithCtesAndXmlNamespaces Ctes, ICLS_Context Context)
        {
            CLS_TranslatorState state = new CLS_TranslatorState(Context);
            state.DeclareCtes(Ctes);
            CLS_QueryResult result = state.Query(Query, null);
            return state.Command(state.WithPrefix() + result.Sql, result.Columns);
        }

        internal static CLS_SqlError NotTaken(string What) =>
            new CLS_SqlError(40517, string.Format("Keyword or statement option '{0}' is not supported by this SQL Server replacement.", What), 16, 1);

        internal static string StatementName(TSqlFragment Fragment)
        {
            string name = Fragment.GetType().Name;
            foreach (string suffix in new[] { "Statement", "Expression", "Reference", "Predicate" })
            {
                if (name.EndsWith(suffix) && name.Length > suffix.Length)
                {
                    name = name.Substring(0, name.Length - suffix.Length);
                    break;
                }
            }
            return name.ToUpperInvariant();
        }

        internal static string Q(string Name) => "\"" + (Name ?? "").Replace("\"", "\"\"") + "\"";

        internal static string Written(SchemaObjectName Name) => string.Join(".", Name.Identifiers.Select(x => x.Value));

        internal static SchemaObjectName ObjectName(params string[] Parts)
        {
            SchemaObjectName name = new SchemaObjectName();
            foreach (string part in Parts)
            {
                name.Identifiers.Add(new Identifier { Value = part });
            }
            return name;
        }
    }

    /// <summary>
    /// A translated scalar expression: its SQLite text and its SQL Server type (null for an
    /// untyped NULL); a literal also keeps its value, so that conversions of it are done at once.
    /// </summary>
    internal sealed class CLS_SqlExpr
    {
        public string Sql;
        public CLS_SqlType Type;
        public bool HasConstant;
        public object Constant;
        /// <summary>
        /// A plain column reference: the column of its source it reads.
        /// </summary>
        public CLS_Column Column;

        public CLS_SqlExpr(string Sql, CLS_SqlType Type)
        {
            this.Sql = Sql;
            this.Type = Type;
        }

        public CLS_SqlType TypeOrInt => Type ?? CLS_SqlType.Int;
        public bool IsNull => Type == null;
    }

    /// <summary>
    /// A table, view, derived table or common table expression of a FROM clause: the name it is
    /// reached by, the SQLite alias, its columns; an applied single-row query keeps, instead of an
    /// alias, the SQLite expression of each column.
    /// </summary>
    internal sealed class CLS_Source
    {
        public string Name;
        public string Alias;
        public List<CLS_Column> Columns;
        public List<string> ColumnSql;
        /// <summary>
        /// The SQLite names of a derived table's columns, where they differ from Columns' names.
        /// </summary>
        public List<string> SqlNames;
        /// <summary>
        /// The table or view, for a source that is one (the target of UPDATE and DELETE).
        /// </summary>
        public CLS_TableInfo Table;

        public string Sql(int Index) => ColumnSql != null ? ColumnSql[Index] : CLS_Translator.Q(Alias) + "." + CLS_Translator.Q(SqlNames != null ? SqlNames[Index] : Columns[Index].Name);
    }

    /// <summary>
    /// The names one query reaches: its FROM sources, then (for a subquery) the outer query's; in
    /// ORDER BY also the select list's aliases.
    /// </summary>
    internal sealed class CLS_Scope
    {
        public CLS_Scope Parent;
        public List<CLS_Source> Sources = new List<CLS_Source>();
        public List<KeyValuePair<string, CLS_SqlExpr>> Aliases;

        public CLS_Scope(CLS_Scope Parent)
        {
            this.Parent = Parent;
        }
    }

    /// <summary>
    /// What a query yields: its SQLite text and its columns (Names are the SQLite aliases).
    /// </summary>
    internal sealed class CLS_QueryResult
    {
        public string Sql;
        public List<CLS_Column> Columns = new List<CLS_Column>();
        public List<string> Names = new List<string>();
        /// <summary>
        /// The columns that are an untyped NULL (which take the type of the other parts of a UNION).
        /// </summary>
        public List<bool> Untyped = new List<bool>();
        public List<string> AssignTo;

        public CLS_SqlType TypeOf(int Index) => Index < Untyped.Count && Untyped[Index] ? null : Columns[Index].Type;
    }

    /// <summary>
    /// One translation: the variables the statement binds and its common table expressions.
    /// </summary>
    internal sealed partial class CLS_TranslatorState
    {
        public readonly ICLS_Context Context;
        private readonly List<string> Variables = new List<string>();
        private readonly Dictionary<string, string> VariableNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, CLS_Source> Ctes = new Dictionary<string, CLS_Source>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> CteSql = new List<string>();
        /// <summary>
        /// Browse mode: the SELECT statement's own query, which adds the keys it didn't select.
        /// </summary>
        private QuerySpecification BrowseSpec;
        private bool Recursive;
        private int Counter;

        public CLS_TranslatorState(ICLS_Context Context)
        {
            this.Context = Context;
        }

        public string NewAlias(string Prefix) => "__" + Prefix + (++Counter);

        public CLS_SqliteCommand Command(string Sql, List<CLS_Column> Columns)
        {
            return new CLS_SqliteCommand { Sql = Sql, Variables = new List<string>(Variables), Columns = Columns };
        }

        /// <summary>
        /// A variable or session value the statement binds: each spelled as it was first written.
        /// </summary>
        public string Variable(string Name)
        {
            if (!VariableNames.TryGetValue(Name, out string spelled))
            {
                spelled = Name;
                VariableNames[Name] = spelled;
                Variables.Add(spelled);
            }
            return spelled;
        }

        public CLS_SqlExpr VariableValue(string Name)
        {
            CLS_SqlType type = Context.GetVariableType(Name);
            if (type == null)
            {
                throw new CLS_SqlError(137, string.Format("Must declare the scalar variable \"{0}\".", Name), 15, 2);
            }
            return new CLS_SqlExpr(Variable(Name), type);
        }

        /// <summary>
        /// A system variable (@@ROWCOUNT) or session function (SCOPE_IDENTITY()) as the parameter
        /// @__NAME the session binds.
        /// </summary>
        public CLS_SqlExpr SessionValue(string Name, CLS_SqlType Default)
        {
            string name = "@__" + Name.ToUpperInvariant();
            CLS_SqlType type = Context.GetVariableType(name) ?? Default;
            return new CLS_SqlExpr(Variable(name), type);
        }

        public void DeclareCtes(WithCtesAndXmlNamespaces With)
        {
            if (With == null)
            {
                return;
            }
            if (With.XmlNamespaces != null)
            {
                throw CLS_Translator.NotTaken("WITH XMLNAMESPACES");
            }
            foreach (CommonTableExpression cte in With.CommonTableExpressions)
            {
                string name = cte.ExpressionName.Value;
                bool recursive = new CLS_NameFinder(name).Finds(cte.QueryExpression);
                CLS_Source source = new CLS_Source { Name = name, Alias = name };
                if (recursive)
                {
                    Recursive = true;
                    QueryExpression anchor = cte.QueryExpression;
                    while (anchor is BinaryQueryExpression binary)
                    {
                        anchor = binary.FirstQueryExpression;
                    }
                    source.Columns = Named(Query(anchor, null).Columns, cte.Columns);
                    Ctes[name] = source;
                }
                CLS_QueryResult result = Query(cte.QueryExpression, null);
                source.Columns = Named(result.Columns, cte.Columns);
                Ctes[name] = source;
                CteSql.Add(CLS_Translator.Q(name) + "(" + string.Join(", ", source.Columns.Select(x => CLS_Translator.Q(x.Name))) + ") AS (" + result.Sql + ")");
            }
        }

        private static List<CLS_Column> Named(List<CLS_Column> Columns, IList<Identifier> Names)
        {
            if (Names == null || Names.Count == 0)
            {
                foreach (CLS_Column column in Columns.Where(x => string.IsNullOrEmpty(x.Name)))
                {
                    throw new CLS_SqlError(8155, "No column name was specified for a column of a derived table or common table expression.");
                }
                return Columns;
            }
            if (Names.Count != Columns.Count)
            {
                throw new CLS_SqlError(8158, "The query has more or fewer columns than the column list names.");
            }
            return Columns.Select((x, i) => new CLS_Column(Names[i].Value, x.Type) { Nullable = x.Nullable }).ToList();
        }

        public CLS_Source Cte(SchemaObjectName Name)
        {
            if (Name.Identifiers.Count == 1 && Ctes.TryGetValue(Name.BaseIdentifier.Value, out CLS_Source source))
            {
                return source;
            }
            return null;
        }

        public string WithPrefix() => CteSql.Count == 0 ? "" : (Recursive ? "WITH RECURSIVE " : "WITH ") + string.Join(", ", CteSql) + " ";
    }

    /// <summary>
    /// Whether a query names a table (a recursive common table expression names itself).
    /// </summary>
    internal sealed class CLS_NameFinder : TSqlFragmentVisitor
    {
        private readonly string Name;
        private bool Found;

        public CLS_NameFinder(string Name)
        {
            this.Name = Name;
        }

        public bool Finds(TSqlFragment Fragment)
        {
            Fragment.Accept(this);
            return Found;
        }

        public override void Visit(NamedTableReference Node)
        {
            if (Node.SchemaObject.Identifiers.Count == 1 && string.Equals(Node.SchemaObject.BaseIdentifier.Value, Name, StringComparison.OrdinalIgnoreCase))
            {
                Found = true;
            }
        }
    }
}

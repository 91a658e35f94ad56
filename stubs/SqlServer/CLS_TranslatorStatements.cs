// Part of SQL Server's replacement (stubs/SqlServer): the translator's data statements: SELECT (with
// SELECT @v = and SELECT ... INTO), INSERT (VALUES of several rows, SELECT, DEFAULT VALUES, column
// lists, each value converted to its column's type), UPDATE and DELETE (with FROM and joins, TOP),
// as SQLite statements; an UPDATE or DELETE with FROM reaches its target's rows by rowid.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer
{
    internal sealed partial class CLS_TranslatorState
    {
        /// <summary>
        /// This stub refuses COMPUTE, and a SELECT with a query expression other than plain and
        /// INTO types may differ; only the forms below are taken.
        /// </summary>
        public CLS_SqliteCommand Select(SelectStatement Statement)
        {
            DeclareCtes(Statement.WithCtesAndXmlNamespaces);
            if (Statement.ComputeClauses != null && Statement.ComputeClauses.Count > 0)
            {
                throw CLS_Translator.NotTaken("COMPUTE");
            }
            BrowseSpec = Context.NoBrowseTable && Statement.Into == null ? Statement.QueryExpression as QuerySpecification : null;
            CLS_QueryResult result = Query(Statement.QueryExpression, null);
            CLS_SqliteCommand command = Command(WithPrefix() + result.Sql, result.Columns);
            command.AssignTo = result.AssignTo;
            if (Statement.Into != null)
            {
                if (result.AssignTo != null)
                {
                    throw new CLS_SqlError(141, "A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.");
                }
                if (result.Columns.Any(x => string.IsNullOrEmpty(x.Name)))
                {
                    throw new CLS_SqlError(1038, "An object or column name is missing or empty. For SELECT INTO statements, verify each column has a name.");
                }
                command.IntoTable = Statement.Into;
            }
            return command;
        }

        /// <summary>
        /// The table an INSERT, UPDATE or DELETE names as its target (a table, a temporary table,
        /// a table variable), with the name it is reached by.
        /// </summary>
        private CLS_TableInfo Target(TableReference Target, out string Name)
        {
            CLS_TableInfo info;
            switch (Target)
            {
                case NamedTableReference named:
                    // A common table expression as the target is refused here, while SQL Server
                    // modifies the rows of an updatable one.
                    if (Cte(named.SchemaObject) != null)
                    {
                        throw CLS_Translator.NotTaken("a common table expression as the target of a modification");
                    }
                    info = Table(named.SchemaObject);
                    Name = named.Alias?.Value ?? named.SchemaObject.BaseIdentifier.Value;
                    break;
                case VariableTableReference variable:
                    info = TableVariable(variable.Variable.Name);
                    Name = variable.Alias?.Value ?? variable.Variable.Name;
                    break;
                default:
                    throw CLS_Translator.NotTaken(CLS_Translator.StatementName(Target) + " as the target of a modification");
            }
            if (info.ReadOnly)
            {
                throw new CLS_SqlError(4406, string.Format("Update or insert of view or function '{0}' failed because it contains a derived or constant field.", info.Name));
            }
            return info;
        }

        private static CLS_Column TargetColumn(CLS_TableInfo Table, ColumnReferenceExpression Column)
        {
            string name = Column.MultiPartIdentifier.Identifiers.Last().Value;
            CLS_Column column = Table.Columns.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (column == null)
            {
                throw new CLS_SqlError(207, string.Format("Invalid column name '{0}'.", name));
            }
            return column;
        }

        /// <summary>
        /// A value stored into a column: converted to its type; a text that doesn't fit raises
        /// SQL Server's truncation error instead of being cut.
        /// </summary>
        private CLS_SqlExpr Store(CLS_SqlExpr Value, CLS_SqlType Type)
        {
            if (!Type.IsText || Type.Length <= 0 || Value.IsNull)
            {
                return ConvertTo(Value, Type, null);
            }
            CLS_SqlExpr text = ConvertTo(Value, new CLS_SqlType(Type.IsUnicode ? System.Data.SqlDbType.NVarChar : System.Data.SqlDbType.VarChar, -1), null);
            if (Value.Type.IsText && Value.Type.Length > 0 && Value.Type.Length <= Type.Length || Value.HasConstant && Value.Constant is string s && s.Length <= Type.Length)
            {
                return new CLS_SqlExpr(text.Sql, Type);
            }
            return new CLS_SqlExpr("tsql_fit(" + text.Sql + ", " + Type.Length + ")", Type);
        }

        public CLS_SqliteCommand Insert(InsertStatement Statement)
        {
            DeclareCtes(Statement.WithCtesAndXmlNamespaces);
            InsertSpecification spec = Statement.InsertSpecification;
            // OUTPUT is refused in this stub, whereas SQL Server returns or stores the inserted
            // rows.
            if (spec.OutputClause != null || spec.OutputIntoClause != null)
            {
                throw CLS_Translator.NotTaken("INSERT ... OUTPUT");
            }
            // INSERT TOP is refused here, though SQL Server accepts it.
            if (spec.TopRowFilter != null)
            {
                throw CLS_Translator.NotTaken("INSERT TOP");
            }
            CLS_TableInfo table = Target(spec.Target, out string _);
            List<CLS_Column> columns = spec.Columns.Count > 0 ? spec.Columns.Select(x => TargetColumn(table, x)).ToList()
                : table.Columns.Where(x => !x.Identity && x.Type.DbType != System.Data.SqlDbType.Timestamp).ToList();
            string into = "INSERT INTO " + table.SqliteName + " (" + string.Join(", ", columns.Select(x => Q(x.Name))) + ") ";
            string sql;
            switch (spec.InsertSource)
            {
                case ValuesInsertSource values when values.IsDefaultValues:
                    sql = "INSERT INTO " + table.SqliteName + " DEFAULT VALUES";
                    break;
                case ValuesInsertSource values:
                    {
                        List<string> rows = new List<string>();
                        CLS_Scope scope = new CLS_Scope(null);
                        foreach (RowValue row in values.RowValues)
                        {
                            if (row.ColumnValues.Count != columns.Count)
                            {
                                throw row.ColumnValues.Count > columns.Count
                                    ? new CLS_SqlError(110, "There are fewer columns in the INSERT statement than values specified in the VALUES clause. The number of values in the VALUES clause must match the number of columns specified in the INSERT statement.")
                                    : new CLS_SqlError(109, "There are more columns in the INSERT statement than values specified in the VALUES clause. The number of values in the VALUES clause must match the number of columns specified in the INSERT statement.");
                            }
                            rows.Add("(" + string.Join(", ", row.ColumnValues.Select((x, i) =>
                            {
                                // DEFAULT inside a VALUES row is refused in this stub; SQL Server
                                // stores the column's default there.
                                if (x is DefaultLiteral)
                                {
                                    throw CLS_Translator.NotTaken("DEFAULT in VALUES");
                                }
                                return Store(Expr(x, scope), columns[i].Type).Sql;
                            })) + ")");
                        }
                        sql = into + "VALUES " + string.Join(", ", rows);
                        break;
                    }
                case SelectInsertSource select:
                    {
                        CLS_QueryResult result = Query(select.Select, null);
                        if (result.AssignTo != null)
                        {
                            throw new CLS_SqlError(141, "A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.");
                        }
                        if (result.Columns.Count != columns.Count)
                        {
                            throw result.Columns.Count > columns.Count
                                ? new CLS_SqlError(121, "The select list for the INSERT statement contains more items than the insert list. The number of SELECT values must match the number of INSERT columns.")
                                : new CLS_SqlError(120, "The select list for the INSERT statement contains fewer items than the insert list. The number of SELECT values must match the number of INSERT columns.");
                        }
                        string alias = NewAlias("s");
                        List<string> converted = result.Columns.Select((x, i) => Store(new CLS_SqlExpr(Q(alias) + "." + Q(result.Names[i]), result.TypeOf(i)), columns[i].Type).Sql).ToList();
                        bool same = converted.Select((x, i) => x == Q(alias) + "." + Q(result.Names[i])).All(x => x);
                        sql = into + (same ? result.Sql : "SELECT " + string.Join(", ", converted) + " FROM (" + result.Sql + ") AS " + Q(alias));
                        break;
                    }
                default:
                    // Any source other than VALUES or a query is refused here, while SQL Server
                    // also inserts the rows returned by INSERT ... EXEC.
                    throw CLS_Translator.NotTaken("INSERT ... EXEC");
            }
            CLS_SqliteCommand command = Command(WithPrefix() + sql, null);
            command.IsModification = true;
            command.InsertTable = table;
            return command;
        }

        /// <summary>
        /// The source of FROM that an UPDATE or DELETE with FROM names as its target (by alias or by
        /// table name).
        /// </summary>
        private CLS_Source FromTarget(TableReference Target, CLS_Scope Scope, ref string From)
        {
            string name = Target is NamedTableReference named ? named.SchemaObject.BaseIdentifier.Value : Target is VariableTableReference variable ? variable.Variable.Name : null;
            CLS_Source source = Scope.Sources.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase) && x.Table != null);
            if (source == null)
            {
                // A target that FROM doesn't name joins FROM's rows as one more table.
                From = TableRef(Target, Scope) + ", " + From;
                source = Scope.Sources.Last();
            }
            if (source.Table.ReadOnly)
            {
                throw new CLS_SqlError(4406, string.Format("Update or insert of view or function '{0}' failed because it contains a derived or constant field.", source.Table.Name));
            }
            return source;
        }

        private List<string> Set(IList<SetClause> Clauses, CLS_TableInfo Table, CLS_Scope Scope, List<string> Columns)
        {
            List<string> values = new List<string>();
            foreach (SetClause clause in Clauses)
            {
                // SET @variable = ... is refused in this stub, though SQL Server allows assigning
                // a variable within an UPDATE.
                if (!(clause is AssignmentSetClause assignment) || assignment.Column == null || assignment.Variable != null)
                {
                    throw CLS_Translator.NotTaken(clause is AssignmentSetClause ? "UPDATE ... SET @variable" : "UPDATE ... SET " + CLS_Translator.StatementName(clause));
                }
                CLS_Column column = TargetColumn(Table, assignment.Column);
                CLS_SqlExpr value = Expr(assignment.NewValue, Scope);
                if (assignment.AssignmentKind != AssignmentKind.Equals)
                {
                    CLS_SqlExpr current = Expr(assignment.Column, Scope);
                    BinaryExpressionType op;
                    switch (assignment.AssignmentKind)
                    {
                        case AssignmentKind.AddEquals: op = BinaryExpressionType.Add; break;
                        case AssignmentKind.SubtractEquals: op = BinaryExpressionType.Subtract; break;
                        case AssignmentKind.MultiplyEquals: op = BinaryExpressionType.Multiply; break;
                        case AssignmentKind.DivideEquals: op = BinaryExpressionType.Divide; break;
                        case AssignmentKind.ModEquals: op = BinaryExpressionType.Modulo; break;
                        case AssignmentKind.BitwiseAndEquals: op = BinaryExpressionType.BitwiseAnd; break;
                        case AssignmentKind.BitwiseOrEquals: op = BinaryExpressionType.BitwiseOr; break;
                        default: op = BinaryExpressionType.BitwiseXor; break;
                    }
                    value = Arith(op, current, value);
                }
                Columns.Add(column.Name);
                values.Add(Store(value, column.Type).Sql);
            }
            return values;
        }

        public CLS_SqliteCommand Update(UpdateStatement Statement)
        {
            DeclareCtes(Statement.WithCtesAndXmlNamespaces);
            UpdateSpecification spec = Statement.UpdateSpecification;
            if (spec.OutputClause != null || spec.OutputIntoClause != null)
            {
                throw CLS_Translator.NotTaken("UPDATE ... OUTPUT");
            }
            // WHERE CURRENT OF is refused here, while SQL Server modifies the row a cursor stands
            // on.
            if (spec.WhereClause?.Cursor != null)
            {
                throw CLS_Translator.NotTaken("WHERE CURRENT OF");
            }
            string sql;
            if (spec.FromClause == null)
            {
                CLS_TableInfo table = Target(spec.Target, out string alias);
                CLS_Scope scope = new CLS_Scope(null);
                scope.Sources.Add(new CLS_Source { Name = alias, Alias = alias, Columns = table.Columns, Table = table });
                List<string> columns = new List<string>();
                List<string> parts = Set(spec.SetClauses, table, scope, columns);
                string where = spec.WhereClause == null ? null : Cond(spec.WhereClause.SearchCondition, scope);
                if (spec.TopRowFilter != null)
                {
                    where = Q(alias) + ".rowid IN (SELECT " + Q(alias) + ".rowid FROM " + table.SqliteName + " AS " + Q(alias) + (where == null ? "" : " WHERE " + where) + Limit(spec.TopRowFilter, null, scope) + ")";
                }
                sql = "UPDATE " + table.SqliteName + " AS " + Q(alias) + " SET " + string.Join(", ", columns.Select((x, i) => Q(x) + " = " + parts[i])) + (where == null ? "" : " WHERE " + where);
            }
            else
            {
                CLS_Scope scope = new CLS_Scope(null);
                string from = string.Join(", ", spec.FromClause.TableReferences.Select(x => TableRef(x, scope)));
                CLS_Source target = FromTarget(spec.Target, scope, ref from);
                List<string> columns = new List<string>();
                List<string> parts = Set(spec.SetClauses, target.Table, scope, columns);
                string where = spec.WhereClause == null ? "" : " WHERE " + Cond(spec.WhereClause.SearchCondition, scope);
                string rows = NewAlias("u"), updated = NewAlias("t");
                string inner = "SELECT " + Q(target.Alias) + ".rowid AS \"__rid\"" + string.Concat(parts.Select((x, i) => ", " + x + " AS \"__v" + i + "\"")) + " FROM " + from + where + Limit(spec.TopRowFilter, null, scope);
                sql = "UPDATE " + target.Table.SqliteName + " AS " + Q(updated) + " SET " + string.Join(", ", columns.Select((x, i) => Q(x) + " = " + Q(rows) + ".\"__v" + i + "\""))
                    + " FROM (" + inner + ") AS " + Q(rows) + " WHERE " + Q(updated) + ".rowid = " + Q(rows) + ".\"__rid\"";
            }
            CLS_SqliteCommand command = Command(WithPrefix() + sql, null);
            command.IsModification = true;
            return command;
        }

        public CLS_SqliteCommand Delete(DeleteStatement Statement)
        {
            DeclareCtes(Statement.WithCtesAndXmlNamespaces);
            DeleteSpecification spec = Statement.DeleteSpecification;
            if (spec.OutputClause != null || spec.OutputIntoClause != null)
            {
                throw CLS_Translator.NotTaken("DELETE ... OUTPUT");
            }
            if (spec.WhereClause?.Cursor != null)
            {
                throw CLS_Translator.NotTaken("WHERE CURRENT OF");
            }
            string sql;
            if (spec.FromClause == null)
            {
                CLS_TableInfo table = Target(spec.Target, out string alias);
                CLS_Scope scope = new CLS_Scope(null);
                scope.Sources.Add(new CLS_Source { Name = alias, Alias = alias, Columns = table.Columns, Table = table });
                string where = spec.WhereClause == null ? null : Cond(spec.WhereClause.SearchCondition, scope);
                if (spec.TopRowFilter != null)
                {
                    where = Q(alias) + ".rowid IN (SELECT " + Q(alias) + ".rowid FROM " + table.SqliteName + " AS " + Q(alias) + (where == null ? "" : " WHERE " + where) + Limit(spec.TopRowFilter, null, scope) + ")";
                }
                sql = "DELETE FROM " + table.SqliteName + " AS " + Q(alias) + (where == null ? "" : " WHERE " + where);
            }
            else
            {
                CLS_Scope scope = new CLS_Scope(null);
                string from = string.Join(", ", spec.FromClause.TableReferences.Select(x => TableRef(x, scope)));
                CLS_Source target = FromTarget(spec.Target, scope, ref from);
                string where = spec.WhereClause == null ? "" : " WHERE " + Cond(spec.WhereClause.SearchCondition, scope);
                sql = "DELETE FROM " + target.Table.SqliteName + " WHERE rowid IN (SELECT " + Q(target.Alias) + ".rowid FROM " + from + where + Limit(spec.TopRowFilter, null, scope) + ")";
            }
            CLS_SqliteCommand command = Command(WithPrefix() + sql, null);
            command.IsModification = true;
            return command;
        }

        public List<CLS_SqliteCommand> Merge(MergeStatement Statement)
        {
            // MERGE always fails in this stub, whereas SQL Server runs it.
            throw CLS_Translator.NotTaken("MERGE");
        }
    }
}

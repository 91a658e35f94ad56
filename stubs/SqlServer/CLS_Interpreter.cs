// Part of SQL Server's replacement (stubs/SqlServer): the T-SQL interpreter: control flow (IF, WHILE,
// BEGIN...END, TRY/CATCH, RETURN), variables, RAISERROR/THROW/PRINT, EXEC of procedures and strings,
// sp_executesql, cursors, SET options, USE and transactions; each data statement goes to the
// translator and its SQLite statements run here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Mono.Data.Sqlite;

namespace SqlServer
{
    public sealed partial class CLS_Session
    {
        /// <summary>
        /// Errors already told where they happened (the innermost statement and module).
        /// </summary>
        private readonly HashSet<CLS_SqlError> Located = new HashSet<CLS_SqlError>();

        private CLS_Flow Execute(IList<TSqlStatement> Statements)
        {
            foreach (TSqlStatement statement in Statements)
            {
                CLS_Flow flow = Execute(statement);
                if (flow != CLS_Flow.Normal)
                {
                    return flow;
                }
            }
            return CLS_Flow.Normal;
        }

        private CLS_Flow Execute(TSqlStatement Statement)
        {
            try
            {
                CLS_Flow flow = ExecuteStatement(Statement);
                if (!(Statement is TryCatchStatement) && !(Statement is BeginEndBlockStatement) && !(Statement is IfStatement) && !(Statement is WhileStatement))
                {
                    LastError = 0;
                }
                return flow;
            }
            catch (Exception e)
            {
                CLS_SqlError error = ToSqlError(e, Verb(Statement));
                if (!Located.Contains(error))
                {
                    Located.Add(error);
                    error.LineNumber = Statement.StartLine;
                    if (error.Procedure == "")
                    {
                        error.Procedure = Frame.Procedure;
                    }
                }
                LastError = error.Number;
                throw error;
            }
        }

        private static string Verb(TSqlStatement Statement)
        {
            switch (Statement)
            {
                case UpdateStatement _: return "UPDATE";
                case MergeStatement _: return "MERGE";
                case DeleteStatement _: return "DELETE";
                default: return "INSERT";
            }
        }

        private string TextOf(TSqlFragment Fragment) => Frame?.Source?.TextOf(Fragment) ?? "";

        private CLS_SqlError NotTaken(TSqlFragment Fragment)
        {
            string text = TextOf(Fragment);
            return new CLS_SqlError(50000, string.Format("SQL Server's replacement does not take this statement: {0}", text.Length > 200 ? text.Substring(0, 200) + "..." : text));
        }

        private CLS_Flow ExecuteStatement(TSqlStatement Statement)
        {
            switch (Statement)
            {
                case BeginEndBlockStatement block:
                    return Execute(block.StatementList.Statements);
                case IfStatement statement:
                    if (EvaluateCondition(statement.Predicate))
                    {
                        return Execute(statement.ThenStatement);
                    }
                    return statement.ElseStatement != null ? Execute(statement.ElseStatement) : CLS_Flow.Normal;
                case WhileStatement statement:
                    while (EvaluateCondition(statement.Predicate))
                    {
                        CLS_Flow flow = Execute(statement.Statement);
                        if (flow == CLS_Flow.Break)
                        {
                            break;
                        }
                        if (flow == CLS_Flow.Return)
                        {
                            return flow;
                        }
                    }
                    return CLS_Flow.Normal;
                case BreakStatement _:
                    return CLS_Flow.Break;
                case ContinueStatement _:
                    return CLS_Flow.Continue;
                case ReturnStatement statement:
                    Return(statement);
                    return CLS_Flow.Return;
                case TryCatchStatement statement:
                    return TryCatch(statement);
                case DeclareVariableStatement statement:
                    Declare(statement);
                    return CLS_Flow.Normal;
                case DeclareTableVariableStatement statement:
                    DeclareTable(statement.Body, statement);
                    return CLS_Flow.Normal;
                case SetVariableStatement statement:
                    SetVariable(statement);
                    return CLS_Flow.Normal;
                case PrintStatement statement:
                    Sink.Message(Convert.ToString(CLS_SqlType.NVarCharMax.FromStorage(Evaluate(statement.Expression, out _)) is string text ? text : ""));
                    return CLS_Flow.Normal;
                case RaiseErrorStatement statement:
                    RaiseError(statement);
                    return CLS_Flow.Normal;
                case ThrowStatement statement:
                    Throw(statement);
                    return CLS_Flow.Normal;
                case ExecuteStatement statement:
                    Exec(statement.ExecuteSpecification, Sink);
                    return CLS_Flow.Normal;
                case SelectStatement _:
                case InsertStatement _:
                case UpdateStatement _:
                case DeleteStatement _:
                case MergeStatement _:
                    ExecuteData(Statement);
                    return CLS_Flow.Normal;
                case DeclareCursorStatement statement:
                    DeclareCursor(statement);
                    return CLS_Flow.Normal;
                case OpenCursorStatement statement:
                    OpenCursor(FindCursor(statement.Cursor));
                    return CLS_Flow.Normal;
                case FetchCursorStatement statement:
                    Fetch(statement);
                    return CLS_Flow.Normal;
                case CloseCursorStatement statement:
                    CloseCursor(FindCursor(statement.Cursor));
                    return CLS_Flow.Normal;
                case DeallocateCursorStatement statement:
                    DeallocateCursor(statement.Cursor);
                    return CLS_Flow.Normal;
                case BeginTransactionStatement _:
                    BeginTran();
                    return CLS_Flow.Normal;
                case CommitTransactionStatement _:
                    CommitTran();
                    return CLS_Flow.Normal;
                case RollbackTransactionStatement _:
                    RollbackTran();
                    return CLS_Flow.Normal;
                case PredicateSetStatement statement:
                    SetOption(statement);
                    return CLS_Flow.Normal;
                case SetIdentityInsertStatement statement:
                    SetIdentityInsert(statement);
                    return CLS_Flow.Normal;
                case SetCommandStatement _:
                case SetTransactionIsolationLevelStatement _:
                    // DATEFORMAT, LANGUAGE, DEADLOCK_PRIORITY, LOCK_TIMEOUT, isolation: accepted; SQLite
                    // serializes writers and the types read dates in every form the project writes.
                    return CLS_Flow.Normal;
                case UseStatement statement:
                    UseDatabase(statement.DatabaseName.Value);
                    return CLS_Flow.Normal;
                default:
                    if (ExecuteDefinition(Statement))
                    {
                        return CLS_Flow.Normal;
                    }
                    throw NotTaken(Statement);
            }
        }

        #region Control flow

        private CLS_Flow TryCatch(TryCatchStatement Statement)
        {
            try
            {
                return Execute(Statement.TryStatements.Statements);
            }
            catch (CLS_SqlError error) when (error.Class > 10)
            {
                LastError = error.Number;
                CaughtErrors.Push(error);
                try
                {
                    return Execute(Statement.CatchStatements.Statements);
                }
                finally
                {
                    CaughtErrors.Pop();
                }
            }
        }

        private void Return(ReturnStatement Statement)
        {
            if (Statement.Expression == null)
            {
                return;
            }
            object value = Evaluate(Statement.Expression, out _);
            Frame.ReturnValue = (Frame.ReturnType ?? CLS_SqlType.Int).FromStorage(value);
        }

        private void RaiseError(RaiseErrorStatement Statement)
        {
            object first = Evaluate(Statement.FirstParameter, out _);
            int severity = Convert.ToInt32(CLS_SqlType.Int.FromStorage(Evaluate(Statement.SecondParameter, out _)));
            int state = Convert.ToInt32(CLS_SqlType.Int.FromStorage(Evaluate(Statement.ThirdParameter, out _)));
            List<object> arguments = Statement.OptionalParameters.Select(x => Evaluate(x, out _)).ToList();
            int number = 50000;
            string message;
            if (first is string format)
            {
                message = FormatMessage(format, arguments);
            }
            else
            {
                number = Convert.ToInt32(CLS_SqlType.Int.FromStorage(first));
                message = string.Format("Error {0}, severity {1}, state {2} was raised, but no message with that error number was found in sys.messages. If error is larger than 50000, make sure the user-defined message is added using sp_addmessage.", number, severity, state);
                // Any numeric message id gives 18054 in this stub, because no message is looked
                // up. SQL Server uses the text kept in sys.messages when that number has one.
                number = 18054;
            }
            if ((Statement.RaiseErrorOptions & RaiseErrorOptions.SetError) != 0)
            {
                LastError = number;
            }
            if (severity <= 10)
            {
                Sink.Message(message);
                return;
            }
            // A severity above 18 is raised here even without WITH LOG. SQL Server gives error
            // 2754 for that instead.
            throw new CLS_SqlError(number, message, (byte)Math.Min(severity, 25), (byte)Math.Max(0, Math.Min(state, 255)));
        }

        private void Throw(ThrowStatement Statement)
        {
            if (Statement.ErrorNumber == null)
            {
                if (CaughtErrors.Count == 0)
                {
                    throw new CLS_SqlError(10704, "To rethrow an error, a THROW statement must be used inside a CATCH block.", 15, 1);
                }
                throw CaughtErrors.Peek();
            }
            int number = Convert.ToInt32(CLS_SqlType.Int.FromStorage(Evaluate(Statement.ErrorNumber, out _)));
            string message = Convert.ToString(CLS_SqlType.NVarCharMax.FromStorage(Evaluate(Statement.Message, out _)));
            int state = Convert.ToInt32(CLS_SqlType.Int.FromStorage(Evaluate(Statement.State, out _)));
            if (number < 50000)
            {
                throw new CLS_SqlError(35100, string.Format("Error number {0} in the THROW statement is outside the valid range. Specify an error number in the valid range of 50000 to 2147483647.", number));
            }
            throw new CLS_SqlError(number, message, 16, (byte)Math.Max(0, Math.Min(state, 255)));
        }

        /// <summary>
        /// RAISERROR's printf-style message: %s, %d, %i, %u, %x, %X, %o with flags, width and
        /// precision; %% is a percent sign.
        /// </summary>
        internal static string FormatMessage(string Format, List<object> Arguments)
        {
            StringBuilder text = new StringBuilder();
            int next = 0;
            Regex spec = new Regex(@"\G%([-+ 0#]*)(\*|\d+)?(?:\.(\*|\d+))?(?:h|l|I64)?([sdiuxXoc])");
            for (int i = 0; i < Format.Length; i++)
            {
                if (Format[i] != '%')
                {
                    text.Append(Format[i]);
                    continue;
                }
                if (i + 1 < Format.Length && Format[i + 1] == '%')
                {
                    text.Append('%');
                    i++;
                    continue;
                }
                Match match = spec.Match(Format, i);
                if (!match.Success)
                {
                    text.Append('%');
                    continue;
                }
                string flags = match.Groups[1].Value;
                int width = 0, precision = -1;
                if (match.Groups[2].Value == "*")
                {
                    width = next < Arguments.Count ? Convert.ToInt32(Arguments[next++]) : 0;
                }
                else if (match.Groups[2].Value != "")
                {
                    width = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
                }
                if (match.Groups[3].Value == "*")
                {
                    precision = next < Arguments.Count ? Convert.ToInt32(Arguments[next++]) : -1;
                }
                else if (match.Groups[3].Value != "")
                {
                    precision = int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);
                }
                object argument = next < Arguments.Count ? Arguments[next++] : null;
                string value;
                if (argument == null || argument is DBNull)
                {
                    value = "(null)";
                }
                else
                {
                    switch (match.Groups[4].Value)
                    {
                        case "s":
                        case "c":
                            value = Convert.ToString(CLS_SqlType.NVarCharMax.FromStorage(argument), CultureInfo.InvariantCulture);
                            if (precision >= 0 && value.Length > precision)
                            {
                                value = value.Substring(0, precision);
                            }
                            break;
                        // The # flag is ignored here for x, X and o. In SQL Server it puts 0x, 0X
                        // or 0 before a nonzero value.
                        case "x": value = Convert.ToInt64(argument, CultureInfo.InvariantCulture).ToString("x", CultureInfo.InvariantCulture); break;
                        case "X": value = Convert.ToInt64(argument, CultureInfo.InvariantCulture).ToString("X", CultureInfo.InvariantCulture); break;
                        case "o": value = Convert.ToString(Convert.ToInt64(argument, CultureInfo.InvariantCulture), 8); break;
                        default:
                            long number = Convert.ToInt64(argument, CultureInfo.InvariantCulture);
                            value = (flags.Contains('+') && number >= 0 ? "+" : flags.Contains(' ') && number >= 0 ? " " : "") + number.ToString(CultureInfo.InvariantCulture);
                            break;
                    }
                }
                if (value.Length < width)
                {
                    value = flags.Contains('-') ? value.PadRight(width) : flags.Contains('0') && match.Groups[4].Value != "s" ? value.PadLeft(width, '0') : value.PadLeft(width);
                }
                text.Append(value);
                i += match.Length - 1;
            }
            return text.ToString();
        }

        #endregion

        #region Expressions

        /// <summary>
        /// The value of an expression (a CLR value of its type, or DBNull): literals and variables
        /// directly, the rest through the translator and SQLite.
        /// </summary>
        internal object Evaluate(ScalarExpression Expression, out CLS_SqlType Type)
        {
            switch (Expression)
            {
                case null:
                    Type = CLS_SqlType.Int;
                    return DBNull.Value;
                case NullLiteral _:
                    Type = CLS_SqlType.Int;
                    return DBNull.Value;
                case IntegerLiteral integer when int.TryParse(integer.Value, NumberStyles.None, CultureInfo.InvariantCulture, out int value):
                    Type = CLS_SqlType.Int;
                    return value;
                case StringLiteral text:
                    Type = new CLS_SqlType(text.IsNational ? System.Data.SqlDbType.NVarChar : System.Data.SqlDbType.VarChar, Math.Max(1, text.Value.Length));
                    return text.Value;
                case VariableReference variable when !variable.Name.StartsWith("@@"):
                    CLS_Variable found = FindVariable(variable.Name) ?? throw new CLS_SqlError(137, string.Format("Must declare the scalar variable \"{0}\".", variable.Name));
                    if (found.IsCursor || found.Table != null)
                    {
                        throw new CLS_SqlError(137, string.Format("Must declare the scalar variable \"{0}\".", variable.Name));
                    }
                    Type = found.Type;
                    return found.Value;
            }
            CLS_SqliteCommand command = CLS_Translator.TranslateExpression(Expression, this);
            return RunScalar(command, out Type);
        }

        internal bool EvaluateCondition(BooleanExpression Condition)
        {
            CLS_SqliteCommand command = CLS_Translator.TranslateCondition(Condition, this);
            object value = RunScalar(command, out _);
            return !(value is DBNull) && Convert.ToInt64(value, CultureInfo.InvariantCulture) == 1;
        }

        #endregion

        #region Variables

        private void Declare(DeclareVariableStatement Statement)
        {
            foreach (DeclareVariableElement element in Statement.Declarations)
            {
                string name = element.VariableName.Value;
                CLS_Variable existing = FindVariable(name);
                if (existing != null && existing.DeclaredBy != element)
                {
                    throw new CLS_SqlError(134, string.Format("The variable name '{0}' has already been declared. Variable names must be unique within a query batch or stored procedure.", name), 15, 1);
                }
                if (element.DataType is SqlDataTypeReference cursor && cursor.SqlDataTypeOption == SqlDataTypeOption.Cursor)
                {
                    Frame.Variables[name] = existing ?? new CLS_Variable { Name = name, IsCursor = true, DeclaredBy = element };
                    continue;
                }
                CLS_Variable variable = existing ?? new CLS_Variable { Name = name, Type = CLS_SqlType.From(element.DataType), DeclaredBy = element };
                if (element.Value != null)
                {
                    object value = Evaluate(element.Value, out _);
                    variable.Value = variable.Type.FromStorage(value);
                }
                Frame.Variables[name] = variable;
            }
        }

        private void DeclareTable(DeclareTableVariableBody Body, TSqlFragment DeclaredBy)
        {
            string name = Body.VariableName.Value;
            CLS_Variable existing = FindVariable(name);
            if (existing != null)
            {
                if (existing.DeclaredBy == DeclaredBy)
                {
                    return;
                }
                throw new CLS_SqlError(134, string.Format("The variable name '{0}' has already been declared. Variable names must be unique within a query batch or stored procedure.", name), 15, 1);
            }
            CLS_ObjectMeta meta = new CLS_ObjectMeta
            {
                ObjectId = NextTempId--,
                Name = name,
                Type = "U",
                Schema = "temp",
                SqliteTable = name + "~" + Frame.Id,
                Database = "tempdb",
                IsTemp = true,
                CreateDate = DateTime.Now,
                ModifyDate = DateTime.Now
            };
            DefineColumns(meta, Body.Definition);
            CreateTable(meta);
            Frame.Variables[name] = new CLS_Variable { Name = name, Table = meta, DeclaredBy = DeclaredBy };
        }

        private void SetVariable(SetVariableStatement Statement)
        {
            string name = Statement.Variable.Name;
            if (Statement.CursorDefinition != null)
            {
                CLS_Variable variable = FindVariable(name);
                if (variable == null || !variable.IsCursor)
                {
                    throw new CLS_SqlError(137, string.Format("Must declare the scalar variable \"{0}\".", name));
                }
                variable.Cursor = new CLS_Cursor { Name = name, Definition = Statement.CursorDefinition, Frame = Frame };
                return;
            }
            if (Statement.FunctionCallExists || Statement.Expression == null)
            {
                throw NotTaken(Statement);
            }
            ScalarExpression expression = Statement.Expression;
            if (Statement.AssignmentKind != AssignmentKind.Equals)
            {
                expression = new BinaryExpression { FirstExpression = Statement.Variable, SecondExpression = new ParenthesisExpression { Expression = Statement.Expression }, BinaryExpressionType = Compound(Statement.AssignmentKind) };
            }
            object value = Evaluate(expression, out _);
            Assign(name, value);
            RowCount = 1;
        }

        private static BinaryExpressionType Compound(AssignmentKind Kind)
        {
            switch (Kind)
            {
                case AssignmentKind.SubtractEquals: return BinaryExpressionType.Subtract;
                case AssignmentKind.MultiplyEquals: return BinaryExpressionType.Multiply;
                case AssignmentKind.DivideEquals: return BinaryExpressionType.Divide;
                case AssignmentKind.ModEquals: return BinaryExpressionType.Modulo;
                case AssignmentKind.BitwiseAndEquals: return BinaryExpressionType.BitwiseAnd;
                case AssignmentKind.BitwiseOrEquals: return BinaryExpressionType.BitwiseOr;
                case AssignmentKind.BitwiseXorEquals: return BinaryExpressionType.BitwiseXor;
                default: return BinaryExpressionType.Add;
            }
        }

        #endregion

        #region SET options

        private void SetOption(PredicateSetStatement Statement)
        {
            if ((Statement.Options & SetOptions.NoCount) != 0)
            {
                NoCount = Statement.IsOn;
            }
            if ((Statement.Options & SetOptions.XactAbort) != 0)
            {
                XactAbort = Statement.IsOn;
            }
            if ((Statement.Options & SetOptions.FmtOnly) != 0)
            {
                FmtOnly = Statement.IsOn;
            }
            if ((Statement.Options & SetOptions.NoBrowsetable) != 0)
            {
                NoBrowseTable = Statement.IsOn;
            }
            if ((Statement.Options & SetOptions.ImplicitTransactions) != 0 && Statement.IsOn)
            {
                // SET IMPLICIT_TRANSACTIONS ON fails in this stub. SQL Server accepts it and then
                // opens a transaction itself at the next statement that needs one.
                throw NotTaken(Statement);
            }
            // ANSI_NULLS, QUOTED_IDENTIFIER, ANSI_WARNINGS, ARITHABORT, CONCAT_NULL_YIELDS_NULL...:
            // SQL Server's defaults, which the replacement always keeps.
        }

        private void SetIdentityInsert(SetIdentityInsertStatement Statement)
        {
            CLS_ObjectMeta meta = ResolveWritable(Statement.Table, null);
            if (meta.IdentityColumn == null)
            {
                throw new CLS_SqlError(8106, string.Format("Table '{0}' does not have the identity property. Cannot perform SET operation.", meta.Name));
            }
            if (Statement.IsOn)
            {
                if (IdentityInsert != null && IdentityInsert.ObjectId != meta.ObjectId)
                {
                    throw new CLS_SqlError(8107, string.Format("IDENTITY_INSERT is already ON for table '{0}.dbo.{1}'. Cannot perform SET operation for table '{2}'.", IdentityInsert.Database, IdentityInsert.Name, meta.Name));
                }
                IdentityInsert = meta;
            }
            else if (IdentityInsert != null && IdentityInsert.ObjectId == meta.ObjectId)
            {
                IdentityInsert = null;
            }
        }

        #endregion

        #region Data statements

        private void ExecuteData(TSqlStatement Statement)
        {
            if (Statement is InsertStatement insert && insert.InsertSpecification.InsertSource is ExecuteInsertSource execute)
            {
                InsertExec(insert, execute);
                return;
            }
            if (Statement is InsertStatement checkedInsert)
            {
                CheckIdentityInsert(checkedInsert);
            }
            List<CLS_ObjectMeta> functions = MaterializeFunctions(Statement);
            try
            {
                List<CLS_SqliteCommand> commands = CLS_Translator.TranslateStatement(Statement, this);
                RunCommands(commands);
            }
            finally
            {
                ReleaseFunctions(functions);
            }
        }

        /// <summary>
        /// An INSERT that names the identity column needs SET IDENTITY_INSERT ON for the table (544).
        /// </summary>
        private void CheckIdentityInsert(InsertStatement Statement)
        {
            SchemaObjectName name = (Statement.InsertSpecification.Target as NamedTableReference)?.SchemaObject;
            CLS_ObjectMeta meta = name == null ? (Statement.InsertSpecification.Target is VariableTableReference variable ? FindVariable(variable.Variable.Name)?.Table : null) : ResolveTable(name);
            CLS_ColumnMeta identity = meta?.IdentityColumn;
            if (identity == null)
            {
                return;
            }
            bool named = Statement.InsertSpecification.Columns.Any(x => x.MultiPartIdentifier?.Identifiers.Last().Value.Equals(identity.Name, StringComparison.OrdinalIgnoreCase) == true);
            bool on = IdentityInsert != null && IdentityInsert.ObjectId == meta.ObjectId;
            if (named && !on)
            {
                throw new CLS_SqlError(544, string.Format("Cannot insert explicit value for identity column in table '{0}' when IDENTITY_INSERT is set to OFF.", meta.Name));
            }
            if (on && !named)
            {
                throw new CLS_SqlError(545, string.Format("Explicit value must be specified for identity column in table '{0}' either when IDENTITY_INSERT is set to ON or when a replication user is inserting into a NOT FOR REPLICATION identity column.", meta.Name));
            }
        }

        /// <summary>
        /// INSERT INTO t [(columns)] EXEC ...: the rows of every result set the call sends go into the table.
        /// </summary>
        private void InsertExec(InsertStatement Statement, ExecuteInsertSource Source)
        {
            CLS_ObjectMeta meta = Statement.InsertSpecification.Target is VariableTableReference variable
                ? FindVariable(variable.Variable.Name)?.Table ?? throw new CLS_SqlError(1087, string.Format("Must declare the table variable \"{0}\".", variable.Variable.Name))
                : ResolveWritable((Statement.InsertSpecification.Target as NamedTableReference)?.SchemaObject ?? throw NotTaken(Statement), null);
            List<CLS_ColumnMeta> columns = Statement.InsertSpecification.Columns.Count > 0
                ? Statement.InsertSpecification.Columns.Select(x => meta.GetColumn(x.MultiPartIdentifier.Identifiers.Last().Value) ?? throw new CLS_SqlError(207, string.Format("Invalid column name '{0}'.", x.MultiPartIdentifier.Identifiers.Last().Value))).ToList()
                : meta.Columns.Where(x => !x.Identity).ToList();
            if (columns.Any(x => x.Identity) && (IdentityInsert == null || IdentityInsert.ObjectId != meta.ObjectId))
            {
                throw new CLS_SqlError(544, string.Format("Cannot insert explicit value for identity column in table '{0}' when IDENTITY_INSERT is set to OFF.", meta.Name));
            }
            CLS_CaptureSink capture = new CLS_CaptureSink(Sink);
            Exec(Source.Execute, capture);
            string sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", meta.QualifiedName, string.Join(", ", columns.Select(x => CLS_Catalog.Quote(x.Name))), string.Join(", ", columns.Select((x, i) => "@p" + i)));
            long rows = 0;
            InSavepoint(() =>
            {
                foreach (object[] row in capture.Rows)
                {
                    if (row.Length != columns.Count)
                    {
                        throw new CLS_SqlError(213, "Column name or number of supplied values does not match table definition.");
                    }
                    CLS_Catalog.Execute(Connection, sql, row.Select((x, i) => columns[i].Type.ToStorage(x)).ToArray());
                    rows++;
                }
            });
            if (rows > 0 && meta.IdentityColumn != null)
            {
                LastIdentity = LastInsertRowId();
                Frame.ScopeIdentity = LastIdentity;
            }
            RowCount = rows;
            Sink.StatementDone(NoCount ? (long?)null : rows);
        }

        /// <summary>
        /// The table functions a statement reads (user functions, sys.dm_os_volume_stats) run first
        /// with their arguments; their rows wait in temporary tables that GetTable hands the
        /// translator for the function's name.
        /// </summary>
        private List<CLS_ObjectMeta> MaterializeFunctions(TSqlStatement Statement)
        {
            CLS_FunctionReferences finder = new CLS_FunctionReferences();
            Statement.Accept(finder);
            List<CLS_ObjectMeta> tables = new List<CLS_ObjectMeta>();
            if (finder.References.Count == 0)
            {
                return tables;
            }
            try
            {
                foreach (SchemaObjectFunctionTableReference reference in finder.References)
                {
                    CLS_ObjectMeta table = RunTableFunction(reference);
                    if (table != null)
                    {
                        FunctionTables[reference.SchemaObject] = table;
                        tables.Add(table);
                    }
                }
            }
            catch
            {
                ReleaseFunctions(tables);
                throw;
            }
            return tables;
        }

        private void ReleaseFunctions(List<CLS_ObjectMeta> Tables)
        {
            foreach (KeyValuePair<SchemaObjectName, CLS_ObjectMeta> entry in FunctionTables.Where(x => Tables.Contains(x.Value)).ToList())
            {
                FunctionTables.Remove(entry.Key);
            }
            foreach (CLS_ObjectMeta table in Tables)
            {
                DropSqliteTable(table);
            }
        }

        #endregion

        #region EXEC

        /// <summary>
        /// EXEC of a procedure (by name or by a variable holding it) or of a string; its results go
        /// to the sink given.
        /// </summary>
        private void Exec(ExecuteSpecification Specification, ICLS_ResultSink TargetSink)
        {
            ICLS_ResultSink saved = Sink;
            Sink = TargetSink;
            try
            {
                switch (Specification.ExecutableEntity)
                {
                    case ExecutableStringList strings:
                        StringBuilder sql = new StringBuilder();
                        foreach (ValueExpression part in strings.Strings)
                        {
                            object value = Evaluate(part, out _);
                            sql.Append(value is DBNull ? "" : Convert.ToString(CLS_SqlType.NVarCharMax.FromStorage(value), CultureInfo.InvariantCulture));
                        }
                        RunDynamic(sql.ToString(), new List<CLS_Argument>(), null);
                        break;
                    case ExecutableProcedureReference procedure:
                        SchemaObjectName name = procedure.ProcedureReference.ProcedureReference?.Name;
                        if (name == null)
                        {
                            object value = Evaluate(procedure.ProcedureReference.ProcedureVariable, out _);
                            name = CLS_Names.Parse(Convert.ToString(value, CultureInfo.InvariantCulture));
                        }
                        List<CLS_Argument> arguments = procedure.Parameters.Select(Argument).ToList();
                        int status = CallProcedure(name, arguments);
                        foreach (CLS_Argument argument in arguments.Where(x => x.IsOutput && x.Variable != null))
                        {
                            Assign(argument.Variable, argument.Value);
                        }
                        if (Specification.Variable != null)
                        {
                            Assign(Specification.Variable.Name, status);
                        }
                        break;
                    default:
                        throw NotTaken(Specification);
                }
            }
            finally
            {
                Sink = saved;
            }
        }

        private CLS_Argument Argument(ExecuteParameter Parameter)
        {
            CLS_Argument argument = new CLS_Argument { Name = Parameter.Variable?.Name, IsOutput = Parameter.IsOutput };
            if (Parameter.ParameterValue is DefaultLiteral)
            {
                argument.IsDefault = true;
                return argument;
            }
            if (Parameter.ParameterValue is ColumnReferenceExpression bare && bare.MultiPartIdentifier?.Count == 1)
            {
                // EXEC p @x = word: a bare word is a string, as SQL Server takes it.
                argument.Value = bare.MultiPartIdentifier.Identifiers[0].Value;
                argument.Type = CLS_SqlType.NVarChar(Math.Max(1, ((string)argument.Value).Length));
                return argument;
            }
            argument.Value = Evaluate(Parameter.ParameterValue, out CLS_SqlType type);
            argument.Type = type;
            if (Parameter.IsOutput)
            {
                argument.Variable = (Parameter.ParameterValue as VariableReference)?.Name ?? throw new CLS_SqlError(179, "Cannot use the OUTPUT option when passing a constant to a stored procedure.");
            }
            return argument;
        }

        /// <summary>
        /// Runs a procedure with its arguments; returns its return status, and the OUTPUT arguments
        /// take their parameters' values.
        /// </summary>
        private int CallProcedure(SchemaObjectName Name, List<CLS_Argument> Arguments)
        {
            string name = Name.BaseIdentifier?.Value ?? "";
            if (TrySystemProcedure(Name, Arguments, out int systemStatus))
            {
                return systemStatus;
            }
            string schema = Name.SchemaIdentifier?.Value;
            // A procedure is looked up only when the name has no schema or the dbo schema. Any
            // other schema gives 2812 in this stub, unlike SQL Server, which finds a procedure in
            // whatever schema the name gives.
            CLS_ObjectMeta meta = string.IsNullOrEmpty(schema) || schema.Equals("dbo", StringComparison.OrdinalIgnoreCase) ? FindObject(Name.DatabaseIdentifier?.Value, name) : null;
            if (meta == null || meta.Type != "P")
            {
                throw new CLS_SqlError(2812, string.Format("Could not find stored procedure '{0}'.", CLS_Names.Text(Name)));
            }
            CLS_ParsedScript source = Engine.Parse(meta.Definition);
            ProcedureStatementBody body = (ProcedureStatementBody)source.Script.Batches[0].Statements[0];
            CLS_Frame frame = NewFrame(source, meta.Name);
            frame.IsModule = true;
            BindParameters(meta.Name, body.Parameters, Arguments, frame);
            string previous = Database;
            if (!meta.Database.Equals(Database, StringComparison.OrdinalIgnoreCase))
            {
                Database = meta.Database;
                Cache.Clear();
            }
            try
            {
                RunFrame(frame, body.StatementList?.Statements ?? new List<TSqlStatement>());
            }
            finally
            {
                if (!previous.Equals(Database, StringComparison.OrdinalIgnoreCase))
                {
                    Database = previous;
                    Cache.Clear();
                }
            }
            CopyOutputs(body.Parameters, Arguments, frame);
            return frame.ReturnValue is int status ? status : 0;
        }

        /// <summary>
        /// A module's parameters take the arguments (by position, then by name), or their defaults.
        /// </summary>
        private void BindParameters(string Module, IList<ProcedureParameter> Parameters, List<CLS_Argument> Arguments, CLS_Frame Target)
        {
            int position = 0;
            Dictionary<string, CLS_Argument> given = new Dictionary<string, CLS_Argument>(StringComparer.OrdinalIgnoreCase);
            foreach (CLS_Argument argument in Arguments)
            {
                if (argument.Name == null)
                {
                    if (given.Count > position)
                    {
                        throw new CLS_SqlError(119, string.Format("Must pass parameter number {0} and subsequent parameters as '@name = value'. After the form '@name = value' has been used, all subsequent parameters must be passed in the form '@name = value'.", position + 1), 15, 1);
                    }
                    if (position >= Parameters.Count)
                    {
                        throw new CLS_SqlError(8144, string.Format("Procedure or function {0} has too many arguments specified.", Module));
                    }
                    given[Parameters[position++].VariableName.Value] = argument;
                    continue;
                }
                if (Parameters.All(x => !x.VariableName.Value.Equals(argument.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new CLS_SqlError(8145, string.Format("{0} is not a parameter for procedure {1}.", argument.Name, Module));
                }
                // If a parameter is named twice, the last value wins here and no error is raised.
                // SQL Server rejects such a call with error 8143.
                given[argument.Name] = argument;
            }
            foreach (ProcedureParameter parameter in Parameters)
            {
                string name = parameter.VariableName.Value;
                CLS_SqlType type = CLS_SqlType.From(parameter.DataType);
                CLS_Variable variable = new CLS_Variable { Name = name, Type = type, DeclaredBy = parameter };
                if (given.TryGetValue(name, out CLS_Argument argument) && !argument.IsDefault)
                {
                    variable.Value = type.FromStorage(argument.Value);
                }
                else if (parameter.Value != null)
                {
                    CLS_Frame saved = Frame;
                    Frame = Target;
                    try
                    {
                        variable.Value = type.FromStorage(Evaluate(parameter.Value, out _));
                    }
                    finally
                    {
                        Frame = saved;
                    }
                }
                else if (argument == null || argument.IsDefault)
                {
                    throw new CLS_SqlError(201, string.Format("Procedure or function '{0}' expects parameter '{1}', which was not supplied.", Module, name));
                }
                Target.Variables[name] = variable;
            }
        }

        private static void CopyOutputs(IList<ProcedureParameter> Parameters, List<CLS_Argument> Arguments, CLS_Frame Frame)
        {
            int position = 0;
            foreach (CLS_Argument argument in Arguments)
            {
                ProcedureParameter parameter = argument.Name == null
                    ? (position < Parameters.Count ? Parameters[position++] : null)
                    : Parameters.FirstOrDefault(x => x.VariableName.Value.Equals(argument.Name, StringComparison.OrdinalIgnoreCase));
                // An OUTPUT argument whose parameter is not declared OUTPUT is left unchanged
                // here. SQL Server rejects such a call with error 8162.
                if (argument.IsOutput && parameter != null && parameter.Modifier == ParameterModifier.Output)
                {
                    argument.Value = Frame.Variables[parameter.VariableName.Value].Value;
                }
            }
        }

        /// <summary>
        /// Dynamic SQL (EXEC of a string, sp_executesql): a batch of its own that sees the session's
        /// temporary tables but not the caller's variables; Declarations declares its parameters.
        /// </summary>
        private void RunDynamic(string Sql, List<CLS_Argument> Arguments, string Declarations)
        {
            CLS_ParsedScript parsed = ParseBatch(Sql);
            CLS_Frame frame = NewFrame(parsed, Frame?.Procedure ?? "");
            frame.IsModule = true;
            IList<ProcedureParameter> parameters = new List<ProcedureParameter>();
            if (!string.IsNullOrWhiteSpace(Declarations))
            {
                CLS_ParsedScript declared = Engine.Parse("CREATE PROCEDURE __sp_executesql " + Declarations + " AS RETURN");
                parameters = ((ProcedureStatementBody)declared.Script.Batches[0].Statements[0]).Parameters;
            }
            else if (Arguments.Count > 0)
            {
                throw new CLS_SqlError(8178, "The parameterized query expects parameters that were not supplied.");
            }
            BindParameters("sp_executesql", parameters, Arguments, frame);
            RunFrame(frame, Statements(parsed));
            CopyOutputs(parameters, Arguments, frame);
        }

        #endregion

        #region Cursors

        private void DeclareCursor(DeclareCursorStatement Statement)
        {
            string name = Statement.Name.Value;
            bool local = Statement.CursorDefinition.Options.Any(x => x.OptionKind == CursorOptionKind.Local);
            Dictionary<string, CLS_Cursor> cursors = local ? Frame.Cursors : GlobalCursors;
            if (cursors.ContainsKey(name))
            {
                throw new CLS_SqlError(16915, string.Format("A cursor with the name '{0}' already exists.", name));
            }
            cursors[name] = new CLS_Cursor { Name = name, Definition = Statement.CursorDefinition, Frame = Frame };
        }

        private CLS_Cursor FindCursor(CursorId Id)
        {
            if (Id.Name.ValueExpression is VariableReference variable)
            {
                CLS_Variable found = FindVariable(variable.Name);
                if (found == null || !found.IsCursor)
                {
                    throw new CLS_SqlError(137, string.Format("Must declare the scalar variable \"{0}\".", variable.Name));
                }
                return found.Cursor ?? throw new CLS_SqlError(16950, string.Format("The variable '{0}' does not currently have a cursor allocated to it.", variable.Name));
            }
            string name = Id.Name.Identifier?.Value ?? "";
            if (!Id.IsGlobal && Frame.Cursors.TryGetValue(name, out CLS_Cursor local))
            {
                return local;
            }
            return GlobalCursors.TryGetValue(name, out CLS_Cursor global) ? global : throw new CLS_SqlError(16916, string.Format("A cursor with the name '{0}' does not exist.", name));
        }

        /// <summary>
        /// OPEN: the cursor's query runs now and its rows are kept (a static cursor).
        /// </summary>
        private void OpenCursor(CLS_Cursor Cursor)
        {
            if (Cursor.IsOpen)
            {
                throw new CLS_SqlError(16905, "The cursor is already open.");
            }
            SelectStatement select = Cursor.Definition.Select;
            List<CLS_ObjectMeta> functions = MaterializeFunctions(select);
            try
            {
                // The rows are read once, at OPEN, whatever options the DECLARE gives, so later
                // changes to the tables never show through FETCH. In SQL Server that holds only
                // for STATIC or INSENSITIVE cursors.
                CLS_SqliteCommand command = CLS_Translator.TranslateQuery(select.QueryExpression, select.WithCtesAndXmlNamespaces, this);
                List<object[]> rows = new List<object[]>();
                ReadRows(command, x => rows.Add(x));
                Cursor.Columns = command.Columns;
                Cursor.Rows = rows;
            }
            finally
            {
                ReleaseFunctions(functions);
            }
            Cursor.Position = -1;
            Cursor.IsOpen = true;
        }

        private void Fetch(FetchCursorStatement Statement)
        {
            CLS_Cursor cursor = FindCursor(Statement.Cursor);
            if (!cursor.IsOpen)
            {
                throw new CLS_SqlError(16917, "Cursor is not open.");
            }
            FetchOrientation orientation = Statement.FetchType?.Orientation ?? FetchOrientation.Next;
            switch (orientation)
            {
                case FetchOrientation.None:
                case FetchOrientation.Next: cursor.Position = Math.Min(cursor.Position + 1, cursor.Rows.Count); break;
                case FetchOrientation.Prior: cursor.Position = Math.Max(cursor.Position - 1, -1); break;
                case FetchOrientation.First: cursor.Position = 0; break;
                case FetchOrientation.Last: cursor.Position = cursor.Rows.Count - 1; break;
                // ABSOLUTE and RELATIVE fail here, unlike SQL Server, which takes them on SCROLL
                // cursors. PRIOR, FIRST and LAST work here on any cursor, while SQL Server rejects
                // them on a forward-only one.
                default: throw NotTaken(Statement);
            }
            if (cursor.Position < 0 || cursor.Position >= cursor.Rows.Count)
            {
                FetchStatus = -1;
                return;
            }
            object[] row = cursor.Rows[cursor.Position];
            if (Statement.IntoVariables.Count == 0)
            {
                Sink.BeginResult(cursor.Columns);
                Sink.Row(row);
                Sink.StatementDone(NoCount ? (long?)null : 1);
            }
            else
            {
                if (Statement.IntoVariables.Count != row.Length)
                {
                    throw new CLS_SqlError(16924, "Cursorfetch: The number of variables declared in the INTO list must match that of selected columns.");
                }
                for (int i = 0; i < row.Length; i++)
                {
                    Assign(Statement.IntoVariables[i].Name, row[i]);
                }
            }
            FetchStatus = 0;
        }

        private void CloseCursor(CLS_Cursor Cursor)
        {
            if (!Cursor.IsOpen)
            {
                throw new CLS_SqlError(16917, "Cursor is not open.");
            }
            Cursor.IsOpen = false;
            Cursor.Rows = null;
        }

        private void DeallocateCursor(CursorId Id)
        {
            CLS_Cursor cursor = FindCursor(Id);
            if (Id.Name.ValueExpression is VariableReference variable)
            {
                FindVariable(variable.Name).Cursor = null;
                return;
            }
            if (!Frame.Cursors.Remove(cursor.Name))
            {
                GlobalCursors.Remove(cursor.Name);
            }
        }

        #endregion
    }

    /// <summary>
    /// The table functions a statement names (FROM dbo.f(...), sys.dm_os_volume_stats(...)).
    /// </summary>
    internal sealed class CLS_FunctionReferences : TSqlFragmentVisitor
    {
        public readonly List<SchemaObjectFunctionTableReference> References = new List<SchemaObjectFunctionTableReference>();

        public override void Visit(SchemaObjectFunctionTableReference Node)
        {
            References.Add(Node);
            base.Visit(Node);
        }
    }

    /// <summary>
    /// Where a function's statements report: nothing of a function reaches the client.
    /// </summary>
    internal sealed class CLS_SilentSink : ICLS_ResultSink
    {
        public static readonly CLS_SilentSink Instance = new CLS_SilentSink();

        public void BeginResult(IList<CLS_Column> Columns) { }
        public void Row(object[] Values) { }
        public void StatementDone(long? RowCount) { }
        public void Message(string Text) { }
        public void Error(CLS_SqlError Error) { }
        public void DatabaseChanged(string OldDatabase, string NewDatabase) { }
    }

    /// <summary>
    /// Keeps the rows of the result sets a call sends (INSERT ... EXEC); its messages go on to the
    /// client.
    /// </summary>
    internal sealed class CLS_CaptureSink : ICLS_ResultSink
    {
        private readonly ICLS_ResultSink Outer;
        public readonly List<object[]> Rows = new List<object[]>();

        public CLS_CaptureSink(ICLS_ResultSink Outer)
        {
            this.Outer = Outer;
        }

        public void BeginResult(IList<CLS_Column> Columns) { }
        public void Row(object[] Values) => Rows.Add(Values);
        public void StatementDone(long? RowCount) { }
        public void Message(string Text) => Outer.Message(Text);
        public void Error(CLS_SqlError Error) => Outer.Error(Error);
        public void DatabaseChanged(string OldDatabase, string NewDatabase) => Outer.DatabaseChanged(OldDatabase, NewDatabase);
    }
}

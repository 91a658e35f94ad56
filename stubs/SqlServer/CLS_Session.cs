// Part of SQL Server's replacement (stubs/SqlServer): a client connection's session: its SQLite
// connection (the login's database, the others attached as statements name them), its current
// database, transaction, SET options, variables, temporary tables and cursors; the requests of the
// protocol layer (ICLS_Session) and the names the translator asks about (ICLS_Context).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Mono.Data.Sqlite;

namespace SqlServer
{
    public sealed partial class CLS_Session : ICLS_Session, ICLS_Context
    {
        [ThreadStatic]
        private static CLS_Session CurrentSession;

        /// <summary>
        /// The session whose request this thread runs (the SQLite functions answer for it).
        /// </summary>
        internal static CLS_Session Current => CurrentSession;

        private const int AttachLimit = 10;
        private static long NextTransaction;

        private readonly CLS_Engine Engine;
        private readonly string LoginDatabase;
        private readonly string MainDatabase;
        internal readonly string Login;
        internal readonly int Spid;
        private SqliteConnection Connection;
        private readonly Dictionary<string, string> Aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> AttachOrder = new List<string>();

        public string Database { get; private set; }
        public long TransactionDescriptor { get; private set; }
        public bool NoBrowseTable { get; private set; }

        internal int TranCount;
        internal bool NoCount;
        internal bool XactAbort;
        internal bool FmtOnly;
        private CLS_ObjectMeta IdentityInsert;

        internal long RowCount;
        internal object LastIdentity = DBNull.Value;
        internal int LastError;
        internal int FetchStatus = -1;
        private readonly Stack<CLS_SqlError> CaughtErrors = new Stack<CLS_SqlError>();

        private CLS_Frame Frame;
        private int NextFrameId;
        private int Depth;
        private ICLS_ResultSink Sink;
        private readonly Dictionary<string, CLS_ObjectMeta> TempTables = new Dictionary<string, CLS_ObjectMeta>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, CLS_Cursor> GlobalCursors = new Dictionary<string, CLS_Cursor>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, CLS_ObjectMeta> Cache = new Dictionary<string, CLS_ObjectMeta>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The tables handed out by their SQLite name (for the identity an INSERT made, and SQLite's errors).
        /// </summary>
        private readonly Dictionary<string, CLS_ObjectMeta> MetaBySqliteName = new Dictionary<string, CLS_ObjectMeta>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The rows of the table functions a running statement names, by the name's node.
        /// </summary>
        private readonly Dictionary<SchemaObjectName, CLS_ObjectMeta> FunctionTables = new Dictionary<SchemaObjectName, CLS_ObjectMeta>();
        private long NextTempId = -1000;
        /// <summary>
        /// While a view's query is translated: the SQLite schema of the view, whose tables it names
        /// without the schema (a SQLite view names no other schema).
        /// </summary>
        private string ViewSchema;

        internal CLS_Session(CLS_Engine Engine, string Database, string Login, int Spid)
        {
            this.Engine = Engine;
            this.Login = Login ?? "";
            this.Spid = Spid;
            LoginDatabase = Database;
            MainDatabase = Database;
            this.Database = Database;
            Connection = CLS_Engine.OpenConnection(Engine.GetDatabaseFile(Database));
            Aliases[Database] = "main";
        }

        #region ICLS_Session

        public void ExecuteBatch(string Sql, ICLS_ResultSink Sink)
        {
            Run(Sink, () =>
            {
                CLS_ParsedScript parsed = ParseBatch(Sql);
                RunFrame(NewFrame(parsed, ""), Statements(parsed));
            });
        }

        public void ExecuteSql(string Sql, IList<CLS_Parameter> Parameters, ICLS_ResultSink Sink)
        {
            Run(Sink, () =>
            {
                CLS_ParsedScript parsed = ParseBatch(Sql);
                CLS_Frame frame = NewFrame(parsed, "");
                // sp_executesql is a module: its SET options and temporary tables end with it.
                frame.IsModule = true;
                foreach (CLS_Parameter parameter in Parameters ?? new List<CLS_Parameter>())
                {
                    CLS_SqlType type = parameter.Type ?? CLS_SqlType.Of(parameter.Value);
                    string name = parameter.Name.StartsWith("@") ? parameter.Name : "@" + parameter.Name;
                    frame.Variables[name] = new CLS_Variable { Name = name, Type = type, Value = type.FromStorage(parameter.Value) };
                }
                try
                {
                    RunFrame(frame, Statements(parsed));
                }
                finally
                {
                    foreach (CLS_Parameter parameter in (Parameters ?? new List<CLS_Parameter>()).Where(x => x.IsOutput))
                    {
                        object value = frame.Variables[parameter.Name.StartsWith("@") ? parameter.Name : "@" + parameter.Name].Value;
                        parameter.Value = parameter.Type != null ? parameter.Type.FromStorage(value) : value;
                    }
                }
            });
        }

        public int ExecuteProcedure(string Name, IList<CLS_Parameter> Parameters, ICLS_ResultSink Sink)
        {
            int status = -6;
            Run(Sink, () =>
            {
                List<CLS_Argument> arguments = (Parameters ?? new List<CLS_Parameter>()).Select(x => new CLS_Argument
                {
                    Name = string.IsNullOrEmpty(x.Name) ? null : x.Name.StartsWith("@") ? x.Name : "@" + x.Name,
                    Type = x.Type ?? CLS_SqlType.Of(x.Value),
                    Value = x.Type != null ? x.Type.FromStorage(x.Value) : x.Value ?? DBNull.Value,
                    IsOutput = x.IsOutput
                }).ToList();
                status = CallProcedure(CLS_Names.Parse(Name), arguments);
                for (int i = 0; i < arguments.Count; i++)
                {
                    if (arguments[i].IsOutput)
                    {
                        Parameters[i].Value = Parameters[i].Type != null ? Parameters[i].Type.FromStorage(arguments[i].Value) : arguments[i].Value;
                    }
                }
            });
            return status;
        }

        public void BeginTransaction() => Request(BeginTran);
        public void CommitTransaction() => Request(() =>
        {
            if (TranCount == 0)
            {
                throw new CLS_SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            }
            TranCount = 1;
            CommitTran();
        });
        public void RollbackTransaction() => Request(RollbackTran);

        public IList<CLS_Column> GetTableColumns(string Table)
        {
            IList<CLS_Column> columns = null;
            Request(() =>
            {
                CLS_TableInfo table = GetTable(CLS_Names.Parse(Table));
                if (table == null || table.ReadOnly)
                {
                    throw new CLS_SqlError(208, string.Format("Invalid object name '{0}'.", Table));
                }
                columns = table.Columns;
            });
            return columns;
        }

        public long BulkInsert(string Table, IList<CLS_Column> Columns, IList<object[]> Rows)
        {
            long added = 0;
            Request(() =>
            {
                CLS_ObjectMeta meta = ResolveWritable(CLS_Names.Parse(Table), Table);
                List<CLS_ColumnMeta> columns = Columns.Select(x => meta.GetColumn(x.Name) ?? throw new CLS_SqlError(207, string.Format("Invalid column name '{0}'.", x.Name))).ToList();
                string sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", meta.QualifiedName, string.Join(", ", columns.Select(x => CLS_Catalog.Quote(x.Name))),
                    string.Join(", ", columns.Select((x, i) => "@p" + i)));
                InSavepoint(() =>
                {
                    using (SqliteCommand command = Connection.CreateCommand())
                    {
                        command.CommandText = sql;
                        SqliteParameter[] parameters = columns.Select((x, i) => new SqliteParameter("@p" + i, DBNull.Value)).ToArray();
                        command.Parameters.AddRange(parameters);
                        foreach (object[] row in Rows)
                        {
                            for (int i = 0; i < columns.Count; i++)
                            {
                                parameters[i].Value = columns[i].Type.ToStorage(row[i]);
                            }
                            try
                            {
                                command.ExecuteNonQuery();
                            }
                            catch (SqliteException e)
                            {
                                throw MapSqliteError(e, "INSERT");
                            }
                            added++;
                        }
                    }
                });
                RowCount = added;
                if (meta.IdentityColumn != null && added > 0)
                {
                    LastIdentity = LastInsertRowId();
                }
            });
            return added;
        }

        public void Reset()
        {
            Request(() =>
            {
                if (TranCount > 0)
                {
                    RollbackTran();
                }
                foreach (CLS_ObjectMeta table in TempTables.Values.ToList())
                {
                    DropSqliteTable(table);
                }
                TempTables.Clear();
                GlobalCursors.Clear();
                CaughtErrors.Clear();
                NoCount = XactAbort = FmtOnly = NoBrowseTable = false;
                IdentityInsert = null;
                RowCount = 0;
                LastIdentity = DBNull.Value;
                LastError = 0;
                FetchStatus = -1;
                Database = LoginDatabase;
                Cache.Clear();
            });
        }

        public void Dispose()
        {
            if (Connection == null)
            {
                return;
            }
            try
            {
                if (TranCount > 0)
                {
                    CLS_Catalog.Execute(Connection, "ROLLBACK");
                }
            }
            catch (Exception)
            {
                // The connection goes anyway; SQLite rolls back what it didn't commit.
            }
            Connection.Dispose();
            Connection = null;
        }

        #endregion

        #region Requests

        /// <summary>
        /// Runs a request whose results go to the sink; an error that ends it goes to Sink.Error.
        /// </summary>
        private void Run(ICLS_ResultSink Sink, Action Work)
        {
            CLS_Session previous = CurrentSession;
            ICLS_ResultSink previousSink = this.Sink;
            CurrentSession = this;
            this.Sink = Sink;
            Cache.Clear();
            Located.Clear();
            try
            {
                Work();
            }
            catch (Exception e)
            {
                CLS_SqlError error = ToSqlError(e, null);
                LastError = error.Number;
                if (XactAbort && TranCount > 0)
                {
                    RollbackQuietly();
                }
                Sink.Error(error);
            }
            finally
            {
                this.Sink = previousSink;
                CurrentSession = previous;
            }
        }

        /// <summary>
        /// A request without results (transactions, bulk load): its errors are thrown as CLS_SqlError.
        /// </summary>
        private void Request(Action Work)
        {
            CLS_Session previous = CurrentSession;
            CurrentSession = this;
            Cache.Clear();
            try
            {
                Work();
            }
            catch (Exception e)
            {
                throw ToSqlError(e, null);
            }
            finally
            {
                CurrentSession = previous;
            }
        }

        /// <summary>
        /// Runs a script of GO-separated batches (a database's creation script); the first error
        /// is thrown.
        /// </summary>
        internal void ExecuteScript(string Script)
        {
            CLS_ScriptSink sink = new CLS_ScriptSink();
            CLS_ParsedScript parsed = null;
            Run(sink, () => parsed = Engine.Parse(Script));
            if (sink.Failure != null)
            {
                throw sink.Failure;
            }
            foreach (TSqlBatch batch in parsed.Script.Batches)
            {
                Run(sink, () => RunFrame(NewFrame(parsed, ""), batch.Statements));
                if (sink.Failure != null)
                {
                    throw sink.Failure;
                }
            }
        }

        private CLS_ParsedScript ParseBatch(string Sql)
        {
            CLS_ParsedScript parsed = Engine.Parse(Sql ?? "");
            if (parsed.Script.Batches.Count > 1)
            {
                throw new CLS_SqlError(102, "Incorrect syntax near 'GO'.", 15, 1);
            }
            return parsed;
        }

        private static IList<TSqlStatement> Statements(CLS_ParsedScript Parsed) =>
            Parsed.Script.Batches.Count == 0 ? new List<TSqlStatement>() : Parsed.Script.Batches[0].Statements;

        private CLS_Frame NewFrame(CLS_ParsedScript Source, string Procedure) =>
            new CLS_Frame { Source = Source, Procedure = Procedure ?? "", Id = ++NextFrameId };

        /// <summary>
        /// Runs statements in their own scope (a batch, a procedure, a function, dynamic SQL): its
        /// variables, table variables and local cursors end with it, and a module's temporary tables too.
        /// </summary>
        private CLS_Flow RunFrame(CLS_Frame NewFrame, IList<TSqlStatement> Statements)
        {
            CLS_Frame saved = Frame;
            if (Depth >= 32)
            {
                throw new CLS_SqlError(217, "Maximum stored procedure, function, trigger, or view nesting level exceeded (limit 32).");
            }
            Depth++;
            Frame = NewFrame;
            // SET options a procedure, function or dynamic SQL sets end with it.
            bool noCount = NoCount, xactAbort = XactAbort, fmtOnly = FmtOnly, noBrowseTable = NoBrowseTable;
            CLS_ObjectMeta identityInsert = IdentityInsert;
            try
            {
                return Execute(Statements);
            }
            finally
            {
                Frame = saved;
                Depth--;
                EndFrame(NewFrame);
                if (NewFrame.IsModule)
                {
                    NoCount = noCount;
                    XactAbort = xactAbort;
                    FmtOnly = fmtOnly;
                    NoBrowseTable = noBrowseTable;
                    IdentityInsert = identityInsert;
                }
            }
        }

        private void EndFrame(CLS_Frame Ended)
        {
            foreach (CLS_Variable variable in Ended.Variables.Values.Where(x => x.Table != null && !x.KeepTable))
            {
                DropSqliteTable(variable.Table);
            }
            if (Ended.IsModule)
            {
                foreach (string name in Ended.TempTables)
                {
                    if (TempTables.TryGetValue(name, out CLS_ObjectMeta table))
                    {
                        DropSqliteTable(table);
                        TempTables.Remove(name);
                    }
                }
            }
        }

        private void DropSqliteTable(CLS_ObjectMeta Table)
        {
            try
            {
                CLS_Catalog.Execute(Connection, "DROP TABLE IF EXISTS " + Table.QualifiedName);
            }
            catch (SqliteException)
            {
                // A statement still reading it (a function called from a query) keeps it until it ends.
            }
            MetaBySqliteName.Remove(Table.QualifiedName);
        }

        #endregion

        #region Transactions

        internal void BeginTran()
        {
            if (TranCount == 0)
            {
                try
                {
                    CLS_Catalog.Execute(Connection, "BEGIN IMMEDIATE");
                }
                catch (SqliteException e)
                {
                    throw MapSqliteError(e, null);
                }
                TransactionDescriptor = Interlocked.Increment(ref NextTransaction);
            }
            TranCount++;
        }

        internal void CommitTran()
        {
            if (TranCount == 0)
            {
                throw new CLS_SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            }
            if (TranCount == 1)
            {
                try
                {
                    CLS_Catalog.Execute(Connection, "COMMIT");
                }
                catch (SqliteException e)
                {
                    throw MapSqliteError(e, null);
                }
                TransactionDescriptor = 0;
            }
            TranCount--;
        }

        internal void RollbackTran()
        {
            if (TranCount == 0)
            {
                throw new CLS_SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            }
            RollbackQuietly();
        }

        private void RollbackQuietly()
        {
            try
            {
                CLS_Catalog.Execute(Connection, "ROLLBACK");
            }
            catch (SqliteException)
            {
                // SQLite already rolled it back.
            }
            TranCount = 0;
            TransactionDescriptor = 0;
            Cache.Clear();
            // A temporary table created in the transaction went with it, as in SQL Server.
            foreach (string name in TempTables.Keys.ToList())
            {
                if (CLS_Catalog.Scalar(Connection, "SELECT 1 FROM temp.sqlite_master WHERE type = 'table' AND name = @p0", TempTables[name].SqliteTable) == null)
                {
                    MetaBySqliteName.Remove(TempTables[name].QualifiedName);
                    TempTables.Remove(name);
                }
            }
        }

        /// <summary>
        /// Work that must be whole (DDL, a bulk load): a savepoint inside the transaction, or a
        /// transaction of its own.
        /// </summary>
        private void InSavepoint(Action Work)
        {
            // Outside a transaction the step takes the write lock first (as BEGIN TRAN does), so
            // that what it reads (the next object id, the rows it copies) can't be stale.
            bool own = TranCount == 0 && Steps == 0;
            try
            {
                CLS_Catalog.Execute(Connection, own ? "BEGIN IMMEDIATE" : "SAVEPOINT tsql_step");
            }
            catch (SqliteException e)
            {
                throw MapSqliteError(e, null);
            }
            Steps++;
            try
            {
                Work();
                CLS_Catalog.Execute(Connection, own ? "COMMIT" : "RELEASE tsql_step");
            }
            catch
            {
                try
                {
                    CLS_Catalog.Execute(Connection, own ? "ROLLBACK" : "ROLLBACK TO tsql_step");
                    if (!own)
                    {
                        CLS_Catalog.Execute(Connection, "RELEASE tsql_step");
                    }
                }
                catch (SqliteException)
                {
                    // Nothing left to undo.
                }
                Cache.Clear();
                throw;
            }
            finally
            {
                Steps--;
            }
        }

        /// <summary>
        /// The steps (InSavepoint) running now.
        /// </summary>
        private int Steps;

        #endregion

        #region Databases

        /// <summary>
        /// The SQLite schema of a database (attached when first named); null when there is no such database.
        /// </summary>
        internal string SchemaOf(string DatabaseName)
        {
            string name = string.IsNullOrEmpty(DatabaseName) ? Database : DatabaseName;
            if (Aliases.TryGetValue(name, out string alias))
            {
                AttachOrder.Remove(name);
                AttachOrder.Add(name);
                return alias;
            }
            string file = Engine.GetDatabaseFile(name);
            if (file == null)
            {
                return null;
            }
            name = Path.GetFileNameWithoutExtension(file);
            if (Aliases.TryGetValue(name, out alias))
            {
                return alias;
            }
            // With ten databases attached, the one named longest ago other than the current
            // database is detached first. SQL Server has no such limit on how many databases a
            // session names at once.
            while (AttachOrder.Count >= AttachLimit)
            {
                string oldest = AttachOrder.FirstOrDefault(x => !x.Equals(Database, StringComparison.OrdinalIgnoreCase));
                if (oldest == null)
                {
                    break;
                }
                try
                {
                    CLS_Catalog.Execute(Connection, "DETACH DATABASE " + CLS_Catalog.Quote(Aliases[oldest]));
                }
                catch (SqliteException)
                {
                    throw new CLS_SqlError(50000, string.Format("SQL Server's replacement can't name more than {0} other databases at once (database '{1}').", AttachLimit, name));
                }
                foreach (string key in Cache.Keys.Where(x => x.StartsWith(Aliases[oldest] + "|", StringComparison.OrdinalIgnoreCase)).ToList())
                {
                    Cache.Remove(key);
                }
                Aliases.Remove(oldest);
                AttachOrder.Remove(oldest);
            }
            alias = name.Equals("main", StringComparison.OrdinalIgnoreCase) || name.Equals("temp", StringComparison.OrdinalIgnoreCase) ? "db_" + name : name;
            CLS_Catalog.Execute(Connection, "ATTACH DATABASE @p0 AS " + CLS_Catalog.Quote(alias), file);
            CLS_Catalog.Execute(Connection, string.Format("PRAGMA {0}.synchronous = NORMAL", CLS_Catalog.Quote(alias)));
            Aliases[name] = alias;
            AttachOrder.Add(name);
            return alias;
        }

        /// <summary>
        /// The database name as its file writes it (DB_NAME, TABLE_CATALOG).
        /// </summary>
        internal string DatabaseNameOf(string Schema) => Aliases.FirstOrDefault(x => x.Value.Equals(Schema, StringComparison.OrdinalIgnoreCase)).Key ?? Database;

        internal void UseDatabase(string Name)
        {
            string file = Engine.GetDatabaseFile(Name);
            if (file == null)
            {
                throw new CLS_SqlError(911, string.Format("Database '{0}' does not exist. Make sure that the name is entered correctly.", Name));
            }
            string name = Path.GetFileNameWithoutExtension(file);
            SchemaOf(name);
            string old = Database;
            Database = name;
            Cache.Clear();
            Sink.DatabaseChanged(old, name);
        }

        #endregion

        #region Objects

        /// <summary>
        /// A table, view, procedure or function of a database by name (cached for the request); null
        /// when there is none.
        /// </summary>
        internal CLS_ObjectMeta FindObject(string DatabaseName, string Name)
        {
            string schema = SchemaOf(DatabaseName);
            if (schema == null || string.IsNullOrEmpty(Name))
            {
                return null;
            }
            string key = schema + "|" + Name;
            if (Cache.TryGetValue(key, out CLS_ObjectMeta meta))
            {
                return meta;
            }
            meta = CLS_Catalog.Load(Connection, schema, DatabaseNameOf(schema), Name);
            if (meta != null)
            {
                Cache[key] = meta;
            }
            return meta;
        }

        internal void Forget(CLS_ObjectMeta Meta)
        {
            Cache.Remove(Meta.Schema + "|" + Meta.Name);
            MetaBySqliteName.Remove(Meta.QualifiedName);
        }

        /// <summary>
        /// The table a name reaches for writing: a table, temporary table or table variable; 208
        /// when there is none.
        /// </summary>
        private CLS_ObjectMeta ResolveWritable(SchemaObjectName Name, string Text)
        {
            CLS_ObjectMeta meta = ResolveTable(Name);
            if (meta == null || meta.Type != "U")
            {
                throw new CLS_SqlError(208, string.Format("Invalid object name '{0}'.", Text ?? CLS_Names.Text(Name)));
            }
            return meta;
        }

        /// <summary>
        /// The table, temporary table, table variable or view a name reaches; null when none.
        /// </summary>
        internal CLS_ObjectMeta ResolveTable(SchemaObjectName Name)
        {
            if (Name == null || Name.BaseIdentifier == null)
            {
                return null;
            }
            if (FunctionTables.TryGetValue(Name, out CLS_ObjectMeta function))
            {
                return function;
            }
            string name = Name.BaseIdentifier.Value;
            if (name.StartsWith("@"))
            {
                return FindVariable(name)?.Table;
            }
            if (name.StartsWith("#"))
            {
                return TempTables.TryGetValue(name, out CLS_ObjectMeta temp) ? temp : null;
            }
            string schema = Name.SchemaIdentifier?.Value;
            // Only dbo, or no schema, reaches a table here. SQL Server also finds tables in other
            // schemas.
            if (!string.IsNullOrEmpty(schema) && !schema.Equals("dbo", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            CLS_ObjectMeta meta = FindObject(Name.DatabaseIdentifier?.Value, name);
            return meta != null && (meta.Type == "U" || meta.Type == "V") ? meta : null;
        }

        internal CLS_TableInfo ToTableInfo(CLS_ObjectMeta Meta)
        {
            string sqliteName = Meta.QualifiedName;
            // A view's query reaches only its own database's tables here. In SQL Server a view
            // that is not schema-bound may name another database's tables.
            if (ViewSchema != null)
            {
                if (!Meta.Schema.Equals(ViewSchema, StringComparison.OrdinalIgnoreCase))
                {
                    throw new CLS_SqlError(4512, string.Format("Cannot schema bind view: '{0}' is not in the view's database (SQL Server's replacement keeps a view to its own database).", Meta.Name));
                }
                sqliteName = CLS_Catalog.Quote(Meta.SqliteTable);
            }
            MetaBySqliteName[Meta.QualifiedName] = Meta;
            List<CLS_Column> columns = Meta.Columns.Select(x => x.ToColumn()).ToList();
            if (Meta.Type == "U" && !Meta.Name.StartsWith("@"))
            {
                // for browse mode: the table each column is of, and its primary key
                CLS_IndexMeta key = Meta.Indexes.FirstOrDefault(x => x.PrimaryKey);
                foreach (CLS_Column column in columns)
                {
                    column.BaseDatabase = Meta.Database;
                    column.BaseTable = Meta.Name;
                    column.BaseColumn = column.Name;
                    column.IsKey = key != null && key.Columns.Any(x => x.Name.Equals(column.Name, StringComparison.OrdinalIgnoreCase));
                }
            }
            return new CLS_TableInfo
            {
                SqliteName = sqliteName,
                Name = Meta.Name,
                Columns = columns,
                ReadOnly = Meta.Type != "U"
            };
        }

        #endregion

        #region ICLS_Context

        public CLS_TableInfo GetTable(SchemaObjectName Name)
        {
            if (Name == null || Name.BaseIdentifier == null)
            {
                return null;
            }
            string schema = Name.SchemaIdentifier?.Value;
            string database = Name.DatabaseIdentifier?.Value;
            string name = Name.BaseIdentifier.Value;
            if (!FunctionTables.ContainsKey(Name) && !name.StartsWith("#") && !name.StartsWith("@"))
            {
                if (database != null && Array.IndexOf(CLS_Engine.SystemDatabases, database.ToLowerInvariant()) >= 0 && !database.Equals("tempdb", StringComparison.OrdinalIgnoreCase))
                {
                    database = null;
                }
                if (schema != null && (schema.Equals("sys", StringComparison.OrdinalIgnoreCase) || schema.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase))
                    || (string.IsNullOrEmpty(schema) || schema.Equals("dbo", StringComparison.OrdinalIgnoreCase)) && CLS_CatalogViews.IsCompatibilityView(name))
                {
                    if (ViewSchema != null)
                    {
                        throw new CLS_SqlError(4512, string.Format("Cannot schema bind view: SQL Server's replacement keeps a view to its database's own tables ('{0}').", CLS_Names.Text(Name)));
                    }
                    return CatalogView(database, schema ?? "dbo", name);
                }
            }
            CLS_ObjectMeta meta = ResolveTable(Name);
            return meta == null ? null : ToTableInfo(meta);
        }

        public CLS_SqlType GetVariableType(string Name)
        {
            if (string.IsNullOrEmpty(Name))
            {
                return null;
            }
            if (Name.StartsWith("@@") || Name.StartsWith("@__"))
            {
                return SystemType(Name.TrimStart('@').TrimStart('_'));
            }
            CLS_Variable variable = FindVariable(Name);
            return variable == null || variable.IsCursor || variable.Table != null ? null : variable.Type;
        }

        public CLS_FunctionInfo GetFunction(SchemaObjectName Name)
        {
            // As with tables, only dbo or no schema reaches a function here, unlike SQL Server.
            if (Name?.BaseIdentifier == null || !string.IsNullOrEmpty(Name.SchemaIdentifier?.Value) && !Name.SchemaIdentifier.Value.Equals("dbo", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            CLS_ObjectMeta meta = FindObject(Name.DatabaseIdentifier?.Value, Name.BaseIdentifier.Value);
            if (meta == null || meta.Type != "FN")
            {
                return null;
            }
            return new CLS_FunctionInfo
            {
                Key = meta.Database + "." + meta.Name,
                ReturnType = meta.Parameters.First(x => x.Name == "").Type,
                ParameterTypes = meta.Parameters.Where(x => x.Name != "").Select(x => x.Type).ToList()
            };
        }

        #endregion

        #region Variables and system values

        internal CLS_Variable FindVariable(string Name) =>
            Frame != null && Frame.Variables.TryGetValue(Name, out CLS_Variable variable) ? variable : null;

        private static readonly Dictionary<string, CLS_SqlType> SystemTypes = new Dictionary<string, CLS_SqlType>(StringComparer.OrdinalIgnoreCase)
        {
            { "ROWCOUNT", CLS_SqlType.Int }, { "IDENTITY", CLS_SqlType.Decimal(38, 0) }, { "SCOPE_IDENTITY", CLS_SqlType.Decimal(38, 0) },
            { "ERROR", CLS_SqlType.Int }, { "TRANCOUNT", CLS_SqlType.Int }, { "FETCH_STATUS", CLS_SqlType.Int }, { "SPID", new CLS_SqlType(SqlDbType.SmallInt) },
            { "VERSION", CLS_SqlType.NVarChar(300) }, { "ERROR_MESSAGE", CLS_SqlType.NVarChar(4000) }, { "ERROR_NUMBER", CLS_SqlType.Int },
            { "ERROR_SEVERITY", CLS_SqlType.Int }, { "ERROR_STATE", CLS_SqlType.Int }, { "ERROR_LINE", CLS_SqlType.Int }, { "ERROR_PROCEDURE", CLS_SqlType.NVarChar(128) },
            { "DB_NAME", CLS_SqlType.NVarChar(128) }, { "USER", CLS_SqlType.NVarChar(128) }, { "HOST_NAME", CLS_SqlType.NVarChar(128) }, { "APP_NAME", CLS_SqlType.NVarChar(128) },
            { "SERVERNAME", CLS_SqlType.NVarChar(128) }, { "XACT_STATE", new CLS_SqlType(SqlDbType.SmallInt) }, { "NESTLEVEL", CLS_SqlType.Int }
        };

        private static CLS_SqlType SystemType(string Name) => SystemTypes.TryGetValue(Name, out CLS_SqlType type) ? type : null;

        /// <summary>
        /// The value a system variable or session function (@__NAME) is bound to, as SQLite keeps it.
        /// </summary>
        private object SystemValue(string Name)
        {
            CLS_SqlError error = CaughtErrors.Count > 0 ? CaughtErrors.Peek() : null;
            object value;
            switch (Name.ToUpperInvariant())
            {
                case "ROWCOUNT": value = RowCount; break;
                case "IDENTITY": value = LastIdentity; break;
                case "SCOPE_IDENTITY": value = Frame?.ScopeIdentity ?? DBNull.Value; break;
                case "ERROR": value = LastError; break;
                case "TRANCOUNT": value = TranCount; break;
                case "FETCH_STATUS": value = FetchStatus; break;
                case "SPID": value = Spid; break;
                case "VERSION": value = "Microsoft SQL Server 2022 - 16.0 (SQL Server's replacement on SQLite " + SqliteConnection.SQLiteVersion + ")"; break;
                case "ERROR_MESSAGE": value = error?.Message; break;
                case "ERROR_NUMBER": value = error?.Number; break;
                case "ERROR_SEVERITY": value = error?.Class; break;
                case "ERROR_STATE": value = error?.State; break;
                case "ERROR_LINE": value = error?.LineNumber; break;
                case "ERROR_PROCEDURE": value = error == null || error.Procedure == "" ? null : error.Procedure; break;
                case "DB_NAME": value = Database; break;
                // USER gives the login here. SQL Server gives the database user name, such as dbo
                // for the owner.
                case "USER": value = Login; break;
                // HOST_NAME gives this machine's name here. SQL Server gives the workstation name
                // the client sent.
                case "HOST_NAME": value = Environment.MachineName; break;
                // APP_NAME is always empty here. SQL Server gives the application name the client
                // sent at login.
                case "APP_NAME": value = ""; break;
                case "SERVERNAME": value = Environment.MachineName; break;
                // XACT_STATE is never -1 here. SQL Server gives -1 for a transaction that can only
                // be rolled back.
                case "XACT_STATE": value = TranCount > 0 ? 1 : 0; break;
                case "NESTLEVEL": value = Math.Max(0, Depth - 1); break;
                default: throw new CLS_SqlError(137, string.Format("Must declare the scalar variable \"@@{0}\".", Name));
            }
            return SystemType(Name).ToStorage(value ?? DBNull.Value);
        }

        /// <summary>
        /// The value a statement's variable (@x or @__NAME) is bound to.
        /// </summary>
        private object BindValue(string Name)
        {
            if (Name.StartsWith("@__"))
            {
                return SystemValue(Name.Substring(3));
            }
            if (Name.StartsWith("@@"))
            {
                return SystemValue(Name.Substring(2));
            }
            CLS_Variable variable = FindVariable(Name) ?? throw new CLS_SqlError(137, string.Format("Must declare the scalar variable \"{0}\".", Name));
            if (variable.IsCursor || variable.Table != null)
            {
                throw new CLS_SqlError(137, string.Format("Must declare the scalar variable \"{0}\".", Name));
            }
            return variable.Type.ToStorage(variable.Value);
        }

        #endregion

        #region Running SQLite commands

        private SqliteCommand Prepare(CLS_SqliteCommand Command)
        {
            SqliteCommand command = Connection.CreateCommand();
            command.CommandText = Command.Sql;
            foreach (string name in (Command.Variables ?? new List<string>()).Distinct(StringComparer.Ordinal))
            {
                command.Parameters.Add(new SqliteParameter(name, BindValue(name)));
            }
            return command;
        }

        /// <summary>
        /// The table SQLite's message names (without its schema): the one the session used last.
        /// </summary>
        private CLS_ObjectMeta TableNamed(string SqliteTable) => MetaBySqliteName.Values.LastOrDefault(x => x.SqliteTable.Equals(SqliteTable, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The value of a one-column query (an expression, a condition): the first row's, DBNull when
        /// there is none.
        /// </summary>
        private object RunScalar(CLS_SqliteCommand Command, out CLS_SqlType Type)
        {
            Type = Command.Columns != null && Command.Columns.Count > 0 ? Command.Columns[0].Type : null;
            using (SqliteCommand command = Prepare(Command))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                object raw = reader.Read() ? reader.GetValue(0) : DBNull.Value;
                Type = Type ?? CLS_SqlType.Of(raw);
                return Type.FromStorage(raw);
            }
        }

        /// <summary>
        /// Runs a query and hands each row, its values of the columns' types, to the action; returns
        /// the rows read.
        /// </summary>
        private long ReadRows(CLS_SqliteCommand Command, Action<object[]> OnRow)
        {
            long rows = 0;
            List<CLS_Column> columns = Command.Columns;
            using (SqliteCommand command = Prepare(Command))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    object[] values = new object[columns.Count];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = columns[i].Type.FromStorage(reader.GetValue(i));
                    }
                    rows++;
                    OnRow(values);
                }
            }
            return rows;
        }

        private long RunNonQuery(CLS_SqliteCommand Command)
        {
            using (SqliteCommand command = Prepare(Command))
            {
                return command.ExecuteNonQuery();
            }
        }

        private object LastInsertRowId() => Convert.ToInt64(CLS_Catalog.Scalar(Connection, "SELECT last_insert_rowid()"));

        /// <summary>
        /// Runs what the translator made of a data statement: result sets and row counts go to the
        /// sink, SELECT @v = assigns, SELECT INTO creates its table, @@ROWCOUNT and the identity
        /// values follow.
        /// </summary>
        private void RunCommands(List<CLS_SqliteCommand> Commands)
        {
            if (Commands.Count > 1 && Commands.Any(x => x.IsModification || x.IntoTable != null))
            {
                // A statement SQLite runs in steps (MERGE, OUTPUT INTO...) is whole or not at all.
                InSavepoint(() => RunSteps(Commands));
                return;
            }
            RunSteps(Commands);
        }

        private void RunSteps(List<CLS_SqliteCommand> Commands)
        {
            long modified = 0;
            bool modification = false;
            foreach (CLS_SqliteCommand command in Commands)
            {
                if (command.IntoTable != null)
                {
                    SelectInto(command);
                    continue;
                }
                if (command.Columns != null && command.AssignTo != null)
                {
                    object[] last = null;
                    long rows = ReadRows(command, x => last = x);
                    if (last != null)
                    {
                        for (int i = 0; i < command.AssignTo.Count; i++)
                        {
                            Assign(command.AssignTo[i], last[i]);
                        }
                    }
                    RowCount = rows;
                    continue;
                }
                if (command.Columns != null)
                {
                    Sink.BeginResult(command.Columns);
                    long rows = FmtOnly && !command.IsModification ? 0 : ReadRows(command, x => Sink.Row(x));
                    if (command.IsModification)
                    {
                        AfterInsert(command, rows);
                    }
                    RowCount = rows;
                    Sink.StatementDone(NoCount ? (long?)null : rows);
                    continue;
                }
                if (command.IsModification)
                {
                    long rows = FmtOnly ? 0 : RunNonQuery(command);
                    AfterInsert(command, rows);
                    modified += rows;
                    modification = true;
                    continue;
                }
                RunNonQuery(command);
            }
            if (modification)
            {
                RowCount = modified;
                Sink.StatementDone(NoCount ? (long?)null : modified);
            }
        }

        private void AfterInsert(CLS_SqliteCommand Command, long Rows)
        {
            if (Command.InsertTable == null || Rows == 0)
            {
                return;
            }
            if (MetaBySqliteName.TryGetValue(Command.InsertTable.SqliteName, out CLS_ObjectMeta meta) && meta.IdentityColumn != null)
            {
                LastIdentity = LastInsertRowId();
                Frame.ScopeIdentity = LastIdentity;
            }
        }

        /// <summary>
        /// SELECT ... INTO: the table made from the query's columns (an identity column stays one),
        /// filled with its rows.
        /// </summary>
        private void SelectInto(CLS_SqliteCommand Command)
        {
            CLS_ObjectMeta meta = NewTable(Command.IntoTable);
            int id = 0;
            foreach (CLS_Column column in Command.Columns)
            {
                if (string.IsNullOrEmpty(column.Name))
                {
                    throw new CLS_SqlError(1038, "An object or column name is missing or empty. For SELECT INTO statements, verify each column has a name.");
                }
                if (meta.GetColumn(column.Name) != null)
                {
                    throw new CLS_SqlError(2705, string.Format("Column names in each table must be unique. Column name '{0}' in table '{1}' is specified more than once.", column.Name, meta.Name));
                }
                meta.Columns.Add(new CLS_ColumnMeta { ColumnId = ++id, Name = column.Name, Type = column.Type, Nullable = column.Nullable && !column.Identity, Identity = column.Identity && meta.IdentityColumn == null });
            }
            long rows = 0;
            InSavepoint(() =>
            {
                CreateTable(meta);
                rows = FmtOnly ? 0 : RunNonQuery(new CLS_SqliteCommand
                {
                    Sql = string.Format("INSERT INTO {0} ({1}) {2}", meta.QualifiedName, string.Join(", ", meta.Columns.Select(x => CLS_Catalog.Quote(x.Name))), Command.Sql),
                    Variables = Command.Variables
                });
            });
            RowCount = rows;
            Sink.StatementDone(NoCount ? (long?)null : rows);
        }

        /// <summary>
        /// A variable takes a value (a CLR value of any type), converted to its declared type.
        /// </summary>
        internal void Assign(string Name, object Value)
        {
            CLS_Variable variable = FindVariable(Name) ?? throw new CLS_SqlError(137, string.Format("Must declare the scalar variable \"{0}\".", Name));
            if (variable.IsCursor || variable.Table != null)
            {
                throw new CLS_SqlError(137, string.Format("Must declare the scalar variable \"{0}\".", Name));
            }
            variable.Value = variable.Type.FromStorage(Value);
        }

        #endregion

        #region Errors

        /// <summary>
        /// An error as SQL Server reports it: SQLite's constraint and lock errors become SQL Server's.
        /// </summary>
        internal CLS_SqlError ToSqlError(Exception Error, string Verb)
        {
            switch (Error)
            {
                case CLS_SqlError error: return error;
                case SqliteException sqlite: return MapSqliteError(sqlite, Verb);
                case System.Reflection.TargetInvocationException invocation when invocation.InnerException != null: return ToSqlError(invocation.InnerException, Verb);
                default: return new CLS_SqlError(50000, "SQL Server's replacement failed: " + Error.GetType().Name + ": " + Error.Message);
            }
        }

        private CLS_SqlError MapSqliteError(SqliteException Error, string Verb)
        {
            string message = Error.Message.Split('\n').Last().Trim();
            if (Error.ErrorCode == SQLiteErrorCode.Busy || Error.ErrorCode == SQLiteErrorCode.Locked)
            {
                return new CLS_SqlError(1222, "Lock request time out period exceeded.");
            }
            if (message.StartsWith("UNIQUE constraint failed: ", StringComparison.Ordinal))
            {
                string[] columns = message.Substring(26).Split(',').Select(x => x.Trim()).ToArray();
                string table = columns[0].Contains('.') ? columns[0].Substring(0, columns[0].LastIndexOf('.')) : "";
                List<string> names = columns.Select(x => x.Substring(x.LastIndexOf('.') + 1)).ToList();
                CLS_ObjectMeta meta = TableNamed(table);
                CLS_IndexMeta index = meta?.Indexes.FirstOrDefault(x => x.Unique && x.Columns.Where(c => !c.Included).Select(c => c.Name).SequenceEqual(names, StringComparer.OrdinalIgnoreCase))
                    ?? meta?.Indexes.FirstOrDefault(x => x.PrimaryKey);
                string objectName = "dbo." + (meta?.Name ?? table);
                if (index == null || index.PrimaryKey || index.UniqueConstraint)
                {
                    return new CLS_SqlError(2627, string.Format("Violation of {0} constraint '{1}'. Cannot insert duplicate key in object '{2}'.",
                        index == null || index.PrimaryKey ? "PRIMARY KEY" : "UNIQUE KEY", index?.Name ?? "PK_" + table, objectName), 14, 1);
                }
                return new CLS_SqlError(2601, string.Format("Cannot insert duplicate key row in object '{0}' with unique index '{1}'.", objectName, index.Name), 14, 1);
            }
            if (message.StartsWith("NOT NULL constraint failed: ", StringComparison.Ordinal))
            {
                string column = message.Substring(28).Trim();
                string table = column.Contains('.') ? column.Substring(0, column.LastIndexOf('.')) : "";
                CLS_ObjectMeta meta = TableNamed(table);
                return new CLS_SqlError(515, string.Format("Cannot insert the value NULL into column '{0}', table '{1}.dbo.{2}'; column does not allow nulls. {3} fails.",
                    column.Substring(column.LastIndexOf('.') + 1), meta?.Database ?? Database, meta?.Name ?? table, Verb ?? "INSERT"), 16, 2);
            }
            if (message.StartsWith("no such table: ", StringComparison.Ordinal))
            {
                return new CLS_SqlError(208, string.Format("Invalid object name '{0}'.", message.Substring(15).Split('.').Last()));
            }
            return new CLS_SqlError(50000, "SQL Server's replacement (SQLite): " + message);
        }

        #endregion
    }

    /// <summary>
    /// How a statement ends: on to the next, or out of a loop, or out of the module.
    /// </summary>
    internal enum CLS_Flow
    {
        Normal,
        Break,
        Continue,
        Return
    }

    /// <summary>
    /// A scope: a batch, a procedure, a function or dynamic SQL.
    /// </summary>
    internal sealed class CLS_Frame
    {
        public readonly Dictionary<string, CLS_Variable> Variables = new Dictionary<string, CLS_Variable>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, CLS_Cursor> Cursors = new Dictionary<string, CLS_Cursor>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The temporary tables it created: a module's go when it ends.
        /// </summary>
        public readonly List<string> TempTables = new List<string>();
        public CLS_ParsedScript Source;
        public string Procedure = "";
        public bool IsModule;
        public object ReturnValue;
        public CLS_SqlType ReturnType;
        public object ScopeIdentity = DBNull.Value;
        public int Id;
    }

    internal sealed class CLS_Variable
    {
        public string Name;
        public CLS_SqlType Type;
        public object Value = DBNull.Value;
        /// <summary>
        /// The declaration that made it (a DECLARE met again in a loop declares nothing new).
        /// </summary>
        public TSqlFragment DeclaredBy;
        public bool IsCursor;
        public CLS_Cursor Cursor;
        public CLS_ObjectMeta Table;
        /// <summary>
        /// A table function's result: its table outlives the function's scope.
        /// </summary>
        public bool KeepTable;
    }

    internal sealed class CLS_Cursor
    {
        public string Name;
        public CursorDefinition Definition;
        public CLS_Frame Frame;
        public List<CLS_Column> Columns;
        public List<object[]> Rows;
        public int Position = -1;
        public bool IsOpen;
    }

    /// <summary>
    /// An argument of a procedure call: by position (no name) or by name, its value and whether the
    /// caller takes it back.
    /// </summary>
    internal sealed class CLS_Argument
    {
        public string Name;
        public CLS_SqlType Type;
        public object Value = DBNull.Value;
        public bool IsOutput;
        public bool IsDefault;
        /// <summary>
        /// The caller's variable an OUTPUT argument goes back into.
        /// </summary>
        public string Variable;
    }

    /// <summary>
    /// Where a creation script's batches report: the first error stops the script.
    /// </summary>
    internal sealed class CLS_ScriptSink : ICLS_ResultSink
    {
        public CLS_SqlError Failure;

        public void BeginResult(IList<CLS_Column> Columns) { }
        public void Row(object[] Values) { }
        public void StatementDone(long? RowCount) { }
        public void Message(string Text) => Console.WriteLine(Text);
        public void Error(CLS_SqlError Error) => Failure = Failure ?? Error;
        public void DatabaseChanged(string OldDatabase, string NewDatabase) { }
    }

    /// <summary>
    /// Multi-part names written as text ("[dbo].[t]", "db..t", "#t") as ScriptDom names them.
    /// </summary>
    internal static class CLS_Names
    {
        public static SchemaObjectName Parse(string Text)
        {
            List<string> parts = new List<string>();
            string text = (Text ?? "").Trim();
            int i = 0;
            System.Text.StringBuilder part = new System.Text.StringBuilder();
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    i++;
                    while (i < text.Length)
                    {
                        if (text[i] == close)
                        {
                            if (i + 1 < text.Length && text[i + 1] == close)
                            {
                                part.Append(close);
                                i += 2;
                                continue;
                            }
                            break;
                        }
                        part.Append(text[i++]);
                    }
                    i++;
                    continue;
                }
                if (c == '.')
                {
                    parts.Add(part.ToString().Trim());
                    part.Clear();
                    i++;
                    continue;
                }
                part.Append(c);
                i++;
            }
            parts.Add(part.ToString().Trim());
            return Make(parts.ToArray());
        }

        /// <summary>
        /// A name of parts (server, database, schema, name: the last ones given); empty parts are left out.
        /// </summary>
        public static SchemaObjectName Make(params string[] Parts)
        {
            SchemaObjectName name = new SchemaObjectName();
            foreach (string part in Parts)
            {
                name.Identifiers.Add(new Identifier { Value = part ?? "" });
            }
            return name;
        }

        public static string Text(SchemaObjectName Name) =>
            Name == null ? "" : string.Join(".", Name.Identifiers.Select(x => x?.Value ?? "")).TrimStart('.');
    }
}

// Part of SQL Server's replacement (stubs/SqlServer): the definitions a session runs: CREATE/ALTER/DROP
// TABLE (columns, identity, defaults, keys), indexes, TRUNCATE, views, procedures and functions kept
// with their text, and the database statements the project sends (ALTER DATABASE SET RECOVERY,
// DBCC SHRINKFILE, BACKUP DATABASE).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Mono.Data.Sqlite;

namespace SqlServer
{
    public sealed partial class CLS_Session
    {
        private bool ExecuteDefinition(TSqlStatement Statement)
        {
            switch (Statement)
            {
                case CreateTableStatement statement:
                    // Graph tables (AS NODE, AS EDGE), FileTables and CREATE TABLE AS SELECT are
                    // turned away here, where SQL Server creates node, edge and file tables.
                    if (statement.SelectStatement != null || statement.AsEdge || statement.AsNode || statement.AsFileTable)
                    {
                        throw NotTaken(statement);
                    }
                    CLS_ObjectMeta meta = NewTable(statement.SchemaObjectName);
                    DefineColumns(meta, statement.Definition);
                    InSavepoint(() => CreateTable(meta));
                    return true;
                case AlterTableAddTableElementStatement statement:
                    InSavepoint(() => AlterTableAdd(statement));
                    return true;
                case AlterTableAlterColumnStatement statement:
                    InSavepoint(() => AlterColumn(statement));
                    return true;
                case AlterTableDropTableElementStatement statement:
                    InSavepoint(() => AlterTableDrop(statement));
                    return true;
                case DropTableStatement statement:
                    InSavepoint(() => DropObjects(statement, "U", "table"));
                    return true;
                case DropViewStatement statement:
                    InSavepoint(() => DropObjects(statement, "V", "view"));
                    return true;
                case DropProcedureStatement statement:
                    InSavepoint(() => DropObjects(statement, "P", "procedure"));
                    return true;
                case DropFunctionStatement statement:
                    InSavepoint(() => DropObjects(statement, "FN TF IF", "function"));
                    return true;
                case CreateIndexStatement statement:
                    InSavepoint(() => CreateIndex(statement));
                    return true;
                case DropIndexStatement statement:
                    InSavepoint(() => DropIndex(statement));
                    return true;
                case TruncateTableStatement statement:
                    InSavepoint(() => Truncate(statement));
                    return true;
                case ViewStatementBody statement:
                    InSavepoint(() => DefineView(statement));
                    return true;
                case ProcedureStatementBody statement:
                    InSavepoint(() => DefineModule(statement, statement.ProcedureReference.Name, "P"));
                    return true;
                case FunctionStatementBody statement:
                    InSavepoint(() => DefineModule(statement, statement.Name, statement.ReturnType is ScalarFunctionReturnType ? "FN" : statement.ReturnType is SelectFunctionReturnType ? "IF" : "TF"));
                    return true;
                case AlterDatabaseSetStatement statement:
                    AlterDatabase(statement);
                    return true;
                case DbccStatement statement:
                    Dbcc(statement);
                    return true;
                case BackupDatabaseStatement statement:
                    Backup(statement);
                    return true;
                default:
                    return false;
            }
        }

        #region Tables

        /// <summary>
        /// A new table's description (no columns yet) under a name: a temporary table (#t) or a
        /// table of a database; 2714 when the name is taken.
        /// </summary>
        private CLS_ObjectMeta NewTable(SchemaObjectName Name)
        {
            string name = Name.BaseIdentifier.Value;
            bool temp = name.StartsWith("#");
            string schema = Name.SchemaIdentifier?.Value;
            // Only dbo, or no schema, is taken for a database table; SQL Server creates the table
            // in any schema that exists and that the caller may use.
            if (!temp && !string.IsNullOrEmpty(schema) && !schema.Equals("dbo", StringComparison.OrdinalIgnoreCase))
            {
                throw new CLS_SqlError(2760, string.Format("The specified schema name \"{0}\" either does not exist or you do not have permission to use it.", schema));
            }
            string sqliteSchema = temp ? "temp" : SchemaOf(Name.DatabaseIdentifier?.Value) ?? throw new CLS_SqlError(2702, string.Format("Database '{0}' does not exist.", Name.DatabaseIdentifier?.Value));
            if (temp ? TempTables.ContainsKey(name) : CLS_Catalog.FindAny(Connection, sqliteSchema, name) != null)
            {
                throw new CLS_SqlError(2714, string.Format("There is already an object named '{0}' in the database.", name));
            }
            return new CLS_ObjectMeta
            {
                ObjectId = temp ? NextTempId-- : CLS_Catalog.NextObjectId(Connection, sqliteSchema),
                Name = name,
                Type = "U",
                Schema = sqliteSchema,
                SqliteTable = name,
                Database = temp ? "tempdb" : DatabaseNameOf(sqliteSchema),
                IsTemp = temp,
                CreateDate = DateTime.Now,
                ModifyDate = DateTime.Now
            };
        }

        /// <summary>
        /// A table definition's columns, keys, defaults and indexes into the table's description.
        /// </summary>
        private void DefineColumns(CLS_ObjectMeta Meta, TableDefinition Definition)
        {
            foreach (ColumnDefinition column in Definition.ColumnDefinitions)
            {
                AddColumn(Meta, column);
            }
            foreach (ConstraintDefinition constraint in Definition.TableConstraints)
            {
                AddConstraint(Meta, constraint, null);
            }
            foreach (IndexDefinition index in Definition.Indexes)
            {
                AddIndex(Meta, index.Name.Value, index.Unique, index.IndexType?.IndexTypeKind == IndexTypeKind.Clustered, index.Columns, index.IncludeColumns);
            }
            foreach (CLS_IndexMeta key in Meta.Indexes.Where(x => x.PrimaryKey))
            {
                foreach (CLS_IndexColumnMeta column in key.Columns)
                {
                    Meta.GetColumn(column.Name).Nullable = false;
                }
            }
        }

        private CLS_ColumnMeta AddColumn(CLS_ObjectMeta Meta, ColumnDefinition Column)
        {
            string name = Column.ColumnIdentifier.Value;
            if (Meta.GetColumn(name) != null)
            {
                throw new CLS_SqlError(2705, string.Format("Column names in each table must be unique. Column name '{0}' in table '{1}' is specified more than once.", name, Meta.Name));
            }
            // Computed columns are turned away here, where SQL Server accepts them.
            if (Column.ComputedColumnExpression != null || Column.DataType == null)
            {
                throw NotTaken(Column);
            }
            CLS_ColumnMeta meta = new CLS_ColumnMeta
            {
                ColumnId = Meta.Columns.Count == 0 ? 1 : Meta.Columns.Max(x => x.ColumnId) + 1,
                Name = name,
                Type = CLS_SqlType.From(Column.DataType),
                TypeName = Column.DataType.Name.BaseIdentifier.Value,
                Collation = Column.Collation?.Value
            };
            Meta.Columns.Add(meta);
            if (Column.IdentityOptions != null)
            {
                if (Meta.Columns.Any(x => x.Identity))
                {
                    throw new CLS_SqlError(2744, string.Format("Multiple identity columns specified for table '{0}'. Only one identity column per table is allowed.", Meta.Name));
                }
                if (!meta.Type.IsInteger && !(meta.Type.IsExactNumeric && meta.Type.Scale == 0))
                {
                    throw new CLS_SqlError(2749, string.Format("Identity column '{0}' must be of data type int, bigint, smallint, tinyint, or decimal or numeric with a scale of 0, and constrained to be nonnullable.", name));
                }
                meta.Identity = true;
                meta.Nullable = false;
                meta.Seed = Column.IdentityOptions.IdentitySeed == null ? 1 : Convert.ToInt64(CLS_SqlType.BigInt.FromStorage(Evaluate(Column.IdentityOptions.IdentitySeed, out _)));
                meta.Increment = Column.IdentityOptions.IdentityIncrement == null ? 1 : Convert.ToInt64(CLS_SqlType.BigInt.FromStorage(Evaluate(Column.IdentityOptions.IdentityIncrement, out _)));
                // SQL Server accepts any nonzero increment, including a negative one; here only 1
                // is taken, since the SQLite sequence behind the column counts by 1.
                if (meta.Increment != 1)
                {
                    throw new CLS_SqlError(50000, string.Format("SQL Server's replacement takes identity columns that count by 1 only (column '{0}').", name));
                }
            }
            if (Column.DefaultConstraint != null)
            {
                SetDefault(Meta, meta, Column.DefaultConstraint);
            }
            foreach (ConstraintDefinition constraint in Column.Constraints)
            {
                AddConstraint(Meta, constraint, meta);
            }
            if (Column.Index != null)
            {
                AddIndex(Meta, Column.Index.Name.Value, Column.Index.Unique, Column.Index.IndexType?.IndexTypeKind == IndexTypeKind.Clustered,
                    new List<ColumnWithSortOrder> { new ColumnWithSortOrder { Column = new ColumnReferenceExpression { MultiPartIdentifier = CLS_Names.Make(name) } } }, new List<ColumnReferenceExpression>());
            }
            return meta;
        }

        /// <summary>
        /// A constraint of a column (Column given) or of the table: NULL/NOT NULL, DEFAULT, PRIMARY
        /// KEY, UNIQUE. CHECK and FOREIGN KEY are kept by SQL Server; the replacement doesn't enforce them.
        /// </summary>
        private void AddConstraint(CLS_ObjectMeta Meta, ConstraintDefinition Constraint, CLS_ColumnMeta Column)
        {
            switch (Constraint)
            {
                case NullableConstraintDefinition nullable:
                    if (Column.Identity && nullable.Nullable)
                    {
                        throw new CLS_SqlError(8147, string.Format("Could not create IDENTITY attribute on nullable column '{0}', table '{1}'.", Column.Name, Meta.Name));
                    }
                    Column.Nullable = nullable.Nullable;
                    break;
                case DefaultConstraintDefinition defaultValue:
                    CLS_ColumnMeta target = Column ?? Meta.GetColumn(defaultValue.Column?.Value ?? "") ?? throw new CLS_SqlError(1752, string.Format("Column '{0}' in table '{1}' is invalid for creating a default constraint.", defaultValue.Column?.Value, Meta.Name));
                    SetDefault(Meta, target, defaultValue);
                    break;
                case UniqueConstraintDefinition unique:
                    // a column's constraint may name its columns ("x int PRIMARY KEY (a, b)"): the key is theirs
                    List<CLS_IndexColumnMeta> columns = Column != null && unique.Columns.Count == 0
                        ? new List<CLS_IndexColumnMeta> { new CLS_IndexColumnMeta { Name = Column.Name } }
                        : unique.Columns.Select(x => new CLS_IndexColumnMeta { Name = ColumnName(Meta, x.Column), Descending = x.SortOrder == SortOrder.Descending }).ToList();
                    AddKey(Meta, Constraint.ConstraintIdentifier?.Value, unique.IsPrimaryKey, unique.Clustered ?? (unique.IsPrimaryKey && !Meta.Indexes.Any(x => x.Kind == 1)), columns);
                    break;
                case CheckConstraintDefinition _:
                case ForeignKeyConstraintDefinition _:
                    break;
                default:
                    throw NotTaken(Constraint);
            }
        }

        private static string ColumnName(CLS_ObjectMeta Meta, ColumnReferenceExpression Column)
        {
            string name = Column.MultiPartIdentifier.Identifiers.Last().Value;
            return Meta.GetColumn(name)?.Name ?? throw new CLS_SqlError(1911, string.Format("Column name '{0}' does not exist in the target table or view.", name));
        }

        /// <summary>
        /// A PRIMARY KEY or UNIQUE constraint: a unique index that the constraint owns.
        /// </summary>
        private CLS_IndexMeta AddKey(CLS_ObjectMeta Meta, string Name, bool PrimaryKey, bool Clustered, List<CLS_IndexColumnMeta> Columns)
        {
            if (PrimaryKey && Meta.Indexes.Any(x => x.PrimaryKey))
            {
                throw new CLS_SqlError(1779, string.Format("Table '{0}' already has a primary key defined on it.", Meta.Name));
            }
            if (Clustered && Meta.Indexes.Any(x => x.Kind == 1))
            {
                throw new CLS_SqlError(1902, string.Format("Cannot create more than one clustered index on table '{0}'. Drop the existing clustered index '{1}' before creating another.", Meta.Name, Meta.Indexes.First(x => x.Kind == 1).Name));
            }
            long constraintId = Meta.IsTemp ? NextTempId-- : Math.Max(CLS_Catalog.NextObjectId(Connection, Meta.Schema), Math.Max(Meta.ObjectId, Meta.Indexes.Select(x => x.ConstraintId).DefaultIfEmpty(0).Max()) + 1);
            string name = Name ?? string.Format("{0}__{1}__{2:X16}", PrimaryKey ? "PK" : "UQ", Meta.Name.TrimStart('#', '@').Length > 8 ? Meta.Name.TrimStart('#', '@').Substring(0, 8) : Meta.Name.TrimStart('#', '@'), (ulong)(Math.Abs(constraintId) * 2654435761L) ^ (ulong)DateTime.Now.Ticks);
            CLS_IndexMeta index = new CLS_IndexMeta
            {
                IndexId = Clustered ? 1 : Math.Max(2, Meta.Indexes.Select(x => x.IndexId).DefaultIfEmpty(1).Max() + 1),
                Name = name,
                Kind = Clustered ? 1 : 2,
                Unique = true,
                PrimaryKey = PrimaryKey,
                UniqueConstraint = !PrimaryKey,
                ConstraintId = constraintId,
                Columns = Columns
            };
            if (Columns.Any(x => Meta.GetColumn(x.Name) == null))
            {
                throw new CLS_SqlError(1911, string.Format("Column name '{0}' does not exist in the target table or view.", Columns.First(x => Meta.GetColumn(x.Name) == null).Name));
            }
            Meta.Indexes.Add(index);
            return index;
        }

        private CLS_IndexMeta AddIndex(CLS_ObjectMeta Meta, string Name, bool Unique, bool Clustered, IList<ColumnWithSortOrder> Columns, IList<ColumnReferenceExpression> Include)
        {
            if (Meta.Indexes.Any(x => x.Name.Equals(Name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new CLS_SqlError(1913, string.Format("The operation failed because an index or statistics with name '{0}' already exists on table '{1}'.", Name, Meta.Name));
            }
            if (Clustered && Meta.Indexes.Any(x => x.Kind == 1))
            {
                throw new CLS_SqlError(1902, string.Format("Cannot create more than one clustered index on table '{0}'. Drop the existing clustered index '{1}' before creating another.", Meta.Name, Meta.Indexes.First(x => x.Kind == 1).Name));
            }
            CLS_IndexMeta index = new CLS_IndexMeta
            {
                IndexId = Clustered ? 1 : Math.Max(2, Meta.Indexes.Select(x => x.IndexId).DefaultIfEmpty(1).Max() + 1),
                Name = Name,
                Kind = Clustered ? 1 : 2,
                Unique = Unique,
                Columns = Columns.Select(x => new CLS_IndexColumnMeta { Name = ColumnName(Meta, x.Column), Descending = x.SortOrder == SortOrder.Descending })
                    .Concat(Include.Select(x => new CLS_IndexColumnMeta { Name = ColumnName(Meta, x), Included = true })).ToList()
            };
            Meta.Indexes.Add(index);
            return index;
        }

        /// <summary>
        /// A column's DEFAULT: kept as T-SQL wrote it and, translated, as SQLite's column default.
        /// </summary>
        private void SetDefault(CLS_ObjectMeta Meta, CLS_ColumnMeta Column, DefaultConstraintDefinition Default)
        {
            CLS_SqliteCommand command = CLS_Translator.TranslateExpression(Default.Expression, this);
            string sql = command.Sql.Trim();
            if ((command.Variables?.Count ?? 0) > 0 || !sql.StartsWith("SELECT ", StringComparison.OrdinalIgnoreCase))
            {
                throw new CLS_SqlError(128, string.Format("The name \"{0}\" is not permitted in this context. Valid expressions are constants, constant expressions, and (in some contexts) variables. Column names are not permitted.", TextOf(Default.Expression)));
            }
            string text = TextOf(Default.Expression).Trim();
            Column.DefaultDefinition = text.StartsWith("(") && text.EndsWith(")") ? text : "(" + text + ")";
            sql = sql.Substring(7).Trim();
            Column.DefaultSqlite = sql.EndsWith(" AS \"\"", StringComparison.Ordinal) ? sql.Substring(0, sql.Length - 6).Trim() : sql;
            Column.DefaultName = Default.ConstraintIdentifier?.Value ?? string.Format("DF__{0}__{1}", Meta.Name.TrimStart('#', '@'), Column.Name);
        }

        /// <summary>
        /// Makes a described table's SQLite table and indexes and records it (the catalog, or the
        /// session for a temporary table).
        /// </summary>
        private void CreateTable(CLS_ObjectMeta Meta)
        {
            foreach (string statement in CLS_Catalog.CreateTableSql(Meta))
            {
                CLS_Catalog.Execute(Connection, statement);
            }
            CreateIndexes(Meta, Meta.Indexes);
            SetIdentitySeed(Meta);
            Record(Meta);
        }

        private void CreateIndexes(CLS_ObjectMeta Meta, IEnumerable<CLS_IndexMeta> Indexes)
        {
            foreach (CLS_IndexMeta index in Indexes)
            {
                string sql = CLS_Catalog.CreateIndexSql(Meta, index);
                if (sql == null)
                {
                    continue;
                }
                try
                {
                    CLS_Catalog.Execute(Connection, sql);
                }
                catch (SqliteException e) when (e.Message.Contains("UNIQUE constraint failed"))
                {
                    throw new CLS_SqlError(1505, string.Format("The CREATE UNIQUE INDEX statement terminated because a duplicate key was found for the object name 'dbo.{0}' and the index name '{1}'.", Meta.Name, index.Name));
                }
            }
        }

        /// <summary>
        /// The first identity value a table gives is its seed.
        /// </summary>
        private void SetIdentitySeed(CLS_ObjectMeta Meta)
        {
            CLS_ColumnMeta identity = Meta.IdentityColumn;
            if (identity == null)
            {
                return;
            }
            string q = CLS_Catalog.Quote(Meta.Schema);
            CLS_Catalog.Execute(Connection, string.Format("DELETE FROM {0}.sqlite_sequence WHERE name = @p0", q), Meta.SqliteTable);
            if (identity.Seed != 1)
            {
                CLS_Catalog.Execute(Connection, string.Format("INSERT INTO {0}.sqlite_sequence (name, seq) VALUES (@p0, @p1)", q), Meta.SqliteTable, identity.Seed - 1);
            }
        }

        /// <summary>
        /// A table's description as the session finds it from now on.
        /// </summary>
        private void Record(CLS_ObjectMeta Meta, IEnumerable<string> Dependencies = null)
        {
            Meta.ModifyDate = DateTime.Now;
            if (Meta.Name.StartsWith("@"))
            {
                MetaBySqliteName[Meta.QualifiedName] = Meta;
                return;
            }
            if (Meta.IsTemp)
            {
                TempTables[Meta.Name] = Meta;
                if (!Frame.TempTables.Contains(Meta.Name, StringComparer.OrdinalIgnoreCase))
                {
                    Frame.TempTables.Add(Meta.Name);
                }
            }
            else
            {
                CLS_Catalog.Save(Connection, Meta, Dependencies);
                Cache[Meta.Schema + "|" + Meta.Name] = Meta;
            }
            MetaBySqliteName[Meta.QualifiedName] = Meta;
        }

        private CLS_ObjectMeta TableToAlter(SchemaObjectName Name)
        {
            CLS_ObjectMeta meta = ResolveTable(Name);
            if (meta == null || meta.Type != "U")
            {
                throw new CLS_SqlError(4902, string.Format("Cannot find the object \"{0}\" because it does not exist or you do not have permissions.", CLS_Names.Text(Name)));
            }
            return meta.CloneTable();
        }

        private void AlterTableAdd(AlterTableAddTableElementStatement Statement)
        {
            CLS_ObjectMeta old = TableToAlter(Statement.SchemaObjectName);
            CLS_ObjectMeta meta = old.CloneTable();
            List<CLS_ColumnMeta> added = Statement.Definition.ColumnDefinitions.Select(x => AddColumn(meta, x)).ToList();
            foreach (ConstraintDefinition constraint in Statement.Definition.TableConstraints)
            {
                AddConstraint(meta, constraint, null);
            }
            foreach (CLS_IndexMeta key in meta.Indexes.Where(x => x.PrimaryKey))
            {
                CLS_ColumnMeta nullable = key.Columns.Select(x => meta.GetColumn(x.Name)).FirstOrDefault(x => x.Nullable && !added.Contains(x));
                if (nullable != null)
                {
                    throw new CLS_SqlError(8111, string.Format("Cannot define PRIMARY KEY constraint on nullable column in table '{0}'.", meta.Name));
                }
                foreach (CLS_IndexColumnMeta column in key.Columns)
                {
                    meta.GetColumn(column.Name).Nullable = false;
                }
            }
            bool simple = added.All(x => x.Nullable && !x.Identity && x.DefaultSqlite == null) && meta.Columns.Where(x => !added.Contains(x)).All(x => x.DefaultSqlite == old.GetColumn(x.Name).DefaultSqlite);
            if (simple)
            {
                foreach (CLS_ColumnMeta column in added)
                {
                    CLS_Catalog.Execute(Connection, string.Format("ALTER TABLE {0} ADD COLUMN {1}", meta.QualifiedName, CLS_Catalog.ColumnSql(column)));
                }
                CreateIndexes(meta, meta.Indexes.Where(x => !old.Indexes.Any(o => o.IndexId == x.IndexId)));
                Record(meta);
                return;
            }
            // A column with a default or NOT NULL: the table is made again, existing rows taking the
            // default when the column doesn't allow NULL (or WITH VALUES asks for it).
            Dictionary<string, string> sources = old.Columns.ToDictionary(x => x.Name, x => CLS_Catalog.Quote(x.Name), StringComparer.OrdinalIgnoreCase);
            foreach (CLS_ColumnMeta column in added)
            {
                bool withValues = Statement.Definition.ColumnDefinitions.First(x => x.ColumnIdentifier.Value.Equals(column.Name, StringComparison.OrdinalIgnoreCase)).DefaultConstraint?.WithValues == true;
                if (column.Nullable && !withValues || column.DefaultSqlite == null)
                {
                    if (!column.Nullable && !column.Identity && RowsOf(old) > 0)
                    {
                        throw new CLS_SqlError(4901, string.Format("ALTER TABLE only allows columns to be added that can contain nulls, or have a DEFAULT definition specified, or the column being added is an identity or timestamp column, or alternatively if none of the previous conditions are satisfied the table must be empty to allow addition of this last column. Column '{0}' cannot be added to non-empty table '{1}' because it does not satisfy these conditions.", column.Name, meta.Name));
                    }
                    // Existing rows get their SQLite rowid as the new identity value, whatever the
                    // seed is. SQL Server numbers them from the seed by the increment.
                    sources[column.Name] = column.Identity ? "rowid" : "NULL";
                }
                else
                {
                    sources[column.Name] = "(" + column.DefaultSqlite + ")";
                }
            }
            Rebuild(old, meta, sources, null);
        }

        private long RowsOf(CLS_ObjectMeta Meta) => Convert.ToInt64(CLS_Catalog.Scalar(Connection, "SELECT count(*) FROM " + Meta.QualifiedName));

        private void AlterColumn(AlterTableAlterColumnStatement Statement)
        {
            CLS_ObjectMeta old = TableToAlter(Statement.SchemaObjectName);
            CLS_ObjectMeta meta = old.CloneTable();
            string name = Statement.ColumnIdentifier.Value;
            CLS_ColumnMeta column = meta.GetColumn(name) ?? throw new CLS_SqlError(4924, string.Format("ALTER TABLE ALTER COLUMN failed because column '{0}' does not exist in table '{1}'.", name, meta.Name));
            CLS_ColumnMeta previous = old.GetColumn(name);
            if (Statement.DataType == null || Statement.AlterTableAlterColumnOption != AlterTableAlterColumnOption.NoOptionDefined
                && Statement.AlterTableAlterColumnOption != AlterTableAlterColumnOption.Null && Statement.AlterTableAlterColumnOption != AlterTableAlterColumnOption.NotNull)
            {
                throw NotTaken(Statement);
            }
            column.Type = CLS_SqlType.From(Statement.DataType);
            column.TypeName = Statement.DataType.Name.BaseIdentifier.Value;
            column.Collation = Statement.Collation?.Value ?? previous.Collation;
            column.Nullable = !column.Identity && Statement.AlterTableAlterColumnOption != AlterTableAlterColumnOption.NotNull;
            bool sameType = previous.Type.DbType == column.Type.DbType && previous.Type.Precision == column.Type.Precision && previous.Type.Scale == column.Type.Scale
                && (previous.Type.Length == column.Type.Length || column.Type.Length < 0 || previous.Type.Length >= 0 && column.Type.Length > previous.Type.Length);
            CLS_IndexMeta dependent = meta.Indexes.FirstOrDefault(x => x.Columns.Any(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase)));
            if (dependent != null && (!sameType || previous.Nullable != column.Nullable))
            {
                throw new CLS_SqlError(4922, string.Format("The object '{0}' is dependent on column '{1}'. ALTER TABLE ALTER COLUMN {1} failed because one or more objects access this column.", dependent.Name, name));
            }
            bool sameStorage = CLS_Catalog.ColumnSql(previous) == CLS_Catalog.ColumnSql(column);
            if (sameStorage && sameType)
            {
                Record(meta);
                return;
            }
            Dictionary<string, string> sources = old.Columns.ToDictionary(x => x.Name, x => CLS_Catalog.Quote(x.Name), StringComparer.OrdinalIgnoreCase);
            Rebuild(old, meta, sources, sameType ? null : column);
        }

        private void AlterTableDrop(AlterTableDropTableElementStatement Statement)
        {
            CLS_ObjectMeta old = TableToAlter(Statement.SchemaObjectName);
            CLS_ObjectMeta meta = old.CloneTable();
            bool rebuild = false;
            List<CLS_IndexMeta> dropped = new List<CLS_IndexMeta>();
            foreach (AlterTableDropTableElement element in Statement.AlterTableDropTableElements)
            {
                string name = element.Name.Value;
                if (element.TableElementType == TableElementType.Column)
                {
                    CLS_ColumnMeta column = meta.GetColumn(name);
                    if (column == null)
                    {
                        if (element.IsIfExists)
                        {
                            continue;
                        }
                        throw new CLS_SqlError(4924, string.Format("ALTER TABLE DROP COLUMN failed because column '{0}' does not exist in table '{1}'.", name, meta.Name));
                    }
                    CLS_IndexMeta dependent = meta.Indexes.FirstOrDefault(x => x.Columns.Any(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase)));
                    if (dependent != null)
                    {
                        throw new CLS_SqlError(4922, string.Format("The object '{0}' is dependent on column '{1}'. ALTER TABLE DROP COLUMN {1} failed because one or more objects access this column.", dependent.Name, name));
                    }
                    meta.Columns.Remove(column);
                    rebuild = true;
                    continue;
                }
                CLS_IndexMeta key = meta.Indexes.FirstOrDefault(x => (x.PrimaryKey || x.UniqueConstraint) && x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                CLS_ColumnMeta defaulted = meta.Columns.FirstOrDefault(x => x.DefaultName != null && x.DefaultName.Equals(name, StringComparison.OrdinalIgnoreCase));
                if (key != null)
                {
                    meta.Indexes.Remove(key);
                    dropped.Add(key);
                }
                else if (defaulted != null)
                {
                    defaulted.DefaultName = defaulted.DefaultDefinition = defaulted.DefaultSqlite = null;
                    rebuild = true;
                }
                else if (!element.IsIfExists)
                {
                    throw new CLS_SqlError(3728, string.Format("'{0}' is not a constraint.", name));
                }
            }
            if (rebuild)
            {
                Dictionary<string, string> sources = meta.Columns.ToDictionary(x => x.Name, x => CLS_Catalog.Quote(x.Name), StringComparer.OrdinalIgnoreCase);
                Rebuild(old, meta, sources, null);
                return;
            }
            foreach (CLS_IndexMeta index in dropped)
            {
                CLS_Catalog.Execute(Connection, CLS_Catalog.DropIndexSql(meta, index));
            }
            Record(meta);
        }

        /// <summary>
        /// Makes a table again as its new description says, its rows copied (Sources: each new
        /// column's SQLite expression over the old table; Converted: a column whose values change
        /// type, converted one by one); indexes and the identity's last value stay.
        /// </summary>
        private void Rebuild(CLS_ObjectMeta Old, CLS_ObjectMeta Meta, Dictionary<string, string> Sources, CLS_ColumnMeta Converted)
        {
            string q = CLS_Catalog.Quote(Meta.Schema);
            string work = "__rebuild_" + Meta.SqliteTable;
            // SQLite keeps sqlite_sequence only once a table of the database has an identity.
            object sequence = Old.IdentityColumn == null ? null : CLS_Catalog.Scalar(Connection, string.Format("SELECT seq FROM {0}.sqlite_sequence WHERE name = @p0", q), Old.SqliteTable);
            CLS_Catalog.Execute(Connection, "PRAGMA legacy_alter_table = ON");
            try
            {
                foreach (string statement in CLS_Catalog.CreateTableSql(Meta, work))
                {
                    CLS_Catalog.Execute(Connection, statement);
                }
                string columns = string.Join(", ", Meta.Columns.Select(x => CLS_Catalog.Quote(x.Name)));
                if (Converted == null)
                {
                    CLS_Catalog.Execute(Connection, string.Format("INSERT INTO {0}.{1} ({2}) SELECT {3} FROM {4}", q, CLS_Catalog.Quote(work), columns,
                        string.Join(", ", Meta.Columns.Select(x => Sources[x.Name])), Old.QualifiedName));
                }
                else
                {
                    CLS_ColumnMeta before = Old.GetColumn(Converted.Name);
                    List<object[]> rows = new List<object[]>();
                    using (SqliteCommand command = CLS_Catalog.Command(Connection, string.Format("SELECT {0} FROM {1}", string.Join(", ", Meta.Columns.Select(x => Sources[x.Name])), Old.QualifiedName)))
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        int index = Meta.Columns.IndexOf(Converted);
                        while (reader.Read())
                        {
                            object[] row = new object[Meta.Columns.Count];
                            reader.GetValues(row);
                            object value = before.Type.FromStorage(row[index]);
                            if (value is string text && Converted.Type.IsText && Converted.Type.Length > 0 && text.TrimEnd(' ').Length > Converted.Type.Length)
                            {
                                throw new CLS_SqlError(8152, "String or binary data would be truncated.");
                            }
                            row[index] = Converted.Type.ToStorage(value);
                            rows.Add(row);
                        }
                    }
                    string insert = string.Format("INSERT INTO {0}.{1} ({2}) VALUES ({3})", q, CLS_Catalog.Quote(work), columns, string.Join(", ", Meta.Columns.Select((x, i) => "@p" + i)));
                    foreach (object[] row in rows)
                    {
                        CLS_Catalog.Execute(Connection, insert, row);
                    }
                }
                CLS_Catalog.Execute(Connection, "DROP TABLE " + Old.QualifiedName);
                CLS_Catalog.Execute(Connection, string.Format("ALTER TABLE {0}.{1} RENAME TO {2}", q, CLS_Catalog.Quote(work), CLS_Catalog.Quote(Meta.SqliteTable)));
                if (sequence != null && !(sequence is DBNull) && Meta.IdentityColumn != null)
                {
                    CLS_Catalog.Execute(Connection, string.Format("UPDATE {0}.sqlite_sequence SET seq = max(seq, @p1) WHERE name = @p0", q), Meta.SqliteTable, sequence);
                }
                CreateIndexes(Meta, Meta.Indexes);
            }
            catch (SqliteException e)
            {
                throw MapSqliteError(e, "ALTER TABLE");
            }
            finally
            {
                CLS_Catalog.Execute(Connection, "PRAGMA legacy_alter_table = OFF");
            }
            Record(Meta);
        }

        private void DropObjects(DropObjectsStatement Statement, string Types, string Kind)
        {
            foreach (SchemaObjectName name in Statement.Objects)
            {
                string baseName = name.BaseIdentifier.Value;
                CLS_ObjectMeta meta;
                if (baseName.StartsWith("#"))
                {
                    meta = Kind == "table" && TempTables.TryGetValue(baseName, out CLS_ObjectMeta temp) ? temp : null;
                }
                else
                {
                    string schema = name.SchemaIdentifier?.Value;
                    meta = string.IsNullOrEmpty(schema) || schema.Equals("dbo", StringComparison.OrdinalIgnoreCase) ? FindObject(name.DatabaseIdentifier?.Value, baseName) : null;
                    if (meta != null && !Types.Split(' ').Contains(meta.Type))
                    {
                        meta = null;
                    }
                }
                if (meta == null)
                {
                    if (Statement.IsIfExists)
                    {
                        continue;
                    }
                    throw new CLS_SqlError(3701, string.Format("Cannot drop the {0} '{1}', because it does not exist or you do not have permission.", Kind, CLS_Names.Text(name)));
                }
                if (meta.Type == "U")
                {
                    CLS_Catalog.Execute(Connection, "DROP TABLE " + meta.QualifiedName);
                    if (meta.IdentityColumn != null)
                    {
                        CLS_Catalog.Execute(Connection, string.Format("DELETE FROM {0}.sqlite_sequence WHERE name = @p0", CLS_Catalog.Quote(meta.Schema)), meta.SqliteTable);
                    }
                    if (IdentityInsert != null && IdentityInsert.ObjectId == meta.ObjectId && IdentityInsert.Schema == meta.Schema)
                    {
                        IdentityInsert = null;
                    }
                }
                else if (meta.Type == "V")
                {
                    CLS_Catalog.Execute(Connection, "DROP VIEW IF EXISTS " + meta.QualifiedName);
                }
                if (meta.IsTemp)
                {
                    TempTables.Remove(meta.Name);
                }
                else
                {
                    CLS_Catalog.Delete(Connection, meta.Schema, meta.ObjectId);
                }
                Forget(meta);
            }
        }

        private void CreateIndex(CreateIndexStatement Statement)
        {
            CLS_ObjectMeta meta = TableToAlter(Statement.OnName);
            CLS_IndexMeta index = AddIndex(meta, Statement.Name.Value, Statement.Unique, Statement.Clustered == true, Statement.Columns, Statement.IncludeColumns);
            if (Statement.FilterPredicate != null)
            {
                index.Filter = "(" + TextOf(Statement.FilterPredicate) + ")";
            }
            CreateIndexes(meta, new[] { index });
            Record(meta);
        }

        private void DropIndex(DropIndexStatement Statement)
        {
            foreach (DropIndexClauseBase clause in Statement.DropIndexClauses)
            {
                string indexName;
                SchemaObjectName table;
                switch (clause)
                {
                    case DropIndexClause plain:
                        indexName = plain.Index.Value;
                        table = plain.Object;
                        break;
                    case BackwardsCompatibleDropIndexClause old:
                        indexName = old.Index.ChildIdentifier?.Value ?? old.Index.BaseIdentifier.Value;
                        table = CLS_Names.Make(old.Index.DatabaseIdentifier?.Value, old.Index.SchemaIdentifier?.Value, old.Index.BaseIdentifier.Value);
                        if (old.Index.ChildIdentifier == null)
                        {
                            table = CLS_Names.Make(old.Index.DatabaseIdentifier?.Value, old.Index.SchemaIdentifier?.Value);
                        }
                        break;
                    default:
                        throw NotTaken(clause);
                }
                CLS_ObjectMeta found = ResolveTable(table);
                CLS_IndexMeta index = found?.Indexes.FirstOrDefault(x => x.Name.Equals(indexName, StringComparison.OrdinalIgnoreCase));
                if (index == null)
                {
                    if (Statement.IsIfExists)
                    {
                        continue;
                    }
                    throw new CLS_SqlError(3701, string.Format("Cannot drop the index '{0}.{1}', because it does not exist or you do not have permission.", CLS_Names.Text(table), indexName));
                }
                if (index.PrimaryKey || index.UniqueConstraint)
                {
                    throw new CLS_SqlError(3723, string.Format("An explicit DROP INDEX is not allowed on index '{0}.{1}'. It is being used for {2} constraint enforcement.", found.Name, indexName, index.PrimaryKey ? "PRIMARY KEY" : "UNIQUE KEY"));
                }
                CLS_ObjectMeta meta = found.CloneTable();
                meta.Indexes.RemoveAll(x => x.IndexId == index.IndexId);
                CLS_Catalog.Execute(Connection, CLS_Catalog.DropIndexSql(meta, index));
                Record(meta);
            }
        }

        private void Truncate(TruncateTableStatement Statement)
        {
            CLS_ObjectMeta meta = TableToAlter(Statement.TableName);
            CLS_Catalog.Execute(Connection, "DELETE FROM " + meta.QualifiedName);
            SetIdentitySeed(meta);
        }

        #endregion

        #region Views, procedures and functions

        private void DefineView(ViewStatementBody Statement)
        {
            SchemaObjectName name = Statement.SchemaObjectName;
            string schema = SchemaOf(name.DatabaseIdentifier?.Value) ?? throw new CLS_SqlError(2702, string.Format("Database '{0}' does not exist.", name.DatabaseIdentifier?.Value));
            CLS_ObjectMeta existing = ExistingModule(schema, name, "V", Statement is CreateViewStatement, Statement is AlterViewStatement);
            CLS_SqliteCommand query;
            ViewSchema = schema;
            try
            {
                query = CLS_Translator.TranslateQuery(Statement.SelectStatement.QueryExpression, Statement.SelectStatement.WithCtesAndXmlNamespaces, this);
            }
            finally
            {
                ViewSchema = null;
            }
            if ((query.Variables?.Count ?? 0) > 0)
            {
                throw new CLS_SqlError(4104, "A view can't read variables or session values.");
            }
            List<string> columnNames = Statement.Columns.Count > 0 ? Statement.Columns.Select(x => x.Value).ToList() : query.Columns.Select(x => x.Name).ToList();
            if (columnNames.Count != query.Columns.Count || columnNames.Any(string.IsNullOrEmpty))
            {
                throw new CLS_SqlError(4511, string.Format("Create View or Function failed because no column name was specified for column {0}.", columnNames.FindIndex(string.IsNullOrEmpty) + 1));
            }
            CLS_ObjectMeta meta = new CLS_ObjectMeta
            {
                ObjectId = existing?.ObjectId ?? CLS_Catalog.NextObjectId(Connection, schema),
                Name = existing?.Name ?? name.BaseIdentifier.Value,
                Type = "V",
                Schema = schema,
                Database = DatabaseNameOf(schema),
                Definition = TextOf(Statement),
                CreateDate = existing?.CreateDate ?? DateTime.Now
            };
            meta.SqliteTable = meta.Name;
            for (int i = 0; i < columnNames.Count; i++)
            {
                meta.Columns.Add(new CLS_ColumnMeta { ColumnId = i + 1, Name = columnNames[i], Type = query.Columns[i].Type, Nullable = query.Columns[i].Nullable });
            }
            CLS_Catalog.Execute(Connection, "DROP VIEW IF EXISTS " + meta.QualifiedName);
            CLS_Catalog.Execute(Connection, string.Format("CREATE VIEW {0} ({1}) AS {2}", meta.QualifiedName, string.Join(", ", columnNames.Select(CLS_Catalog.Quote)), query.Sql));
            Record(meta, Dependencies(Statement.SelectStatement));
        }

        /// <summary>
        /// The module a CREATE, ALTER or CREATE OR ALTER names: 2714 when CREATE finds one, 208 when
        /// ALTER finds none.
        /// </summary>
        private CLS_ObjectMeta ExistingModule(string Schema, SchemaObjectName Name, string Types, bool Create, bool Alter)
        {
            string schemaName = Name.SchemaIdentifier?.Value;
            if (!string.IsNullOrEmpty(schemaName) && !schemaName.Equals("dbo", StringComparison.OrdinalIgnoreCase))
            {
                throw new CLS_SqlError(2760, string.Format("The specified schema name \"{0}\" either does not exist or you do not have permission to use it.", schemaName));
            }
            string name = Name.BaseIdentifier.Value;
            Tuple<long, string> any = CLS_Catalog.FindAny(Connection, Schema, name);
            if (any != null && (Create || !Types.Split(' ').Contains(any.Item2)))
            {
                throw new CLS_SqlError(2714, string.Format("There is already an object named '{0}' in the database.", name));
            }
            if (any == null && Alter)
            {
                throw new CLS_SqlError(208, string.Format("Invalid object name '{0}'.", name));
            }
            return any == null ? null : CLS_Catalog.Load(Connection, Schema, DatabaseNameOf(Schema), any.Item1);
        }

        /// <summary>
        /// CREATE/ALTER PROCEDURE and FUNCTION: kept with their text (run when called), parameters
        /// and the objects they name.
        /// </summary>
        private void DefineModule(ProcedureStatementBodyBase Statement, SchemaObjectName Name, string Type)
        {
            if (Statement.MethodSpecifier != null)
            {
                throw NotTaken(Statement);
            }
            string schema = SchemaOf(Name.DatabaseIdentifier?.Value) ?? throw new CLS_SqlError(2702, string.Format("Database '{0}' does not exist.", Name.DatabaseIdentifier?.Value));
            bool create = Statement is CreateProcedureStatement || Statement is CreateFunctionStatement;
            bool alter = Statement is AlterProcedureStatement || Statement is AlterFunctionStatement;
            CLS_ObjectMeta existing = ExistingModule(schema, Name, Type == "P" ? "P" : "FN TF IF", create, alter);
            CLS_ObjectMeta meta = new CLS_ObjectMeta
            {
                ObjectId = existing?.ObjectId ?? CLS_Catalog.NextObjectId(Connection, schema),
                Name = existing?.Name ?? Name.BaseIdentifier.Value,
                Type = Type,
                Schema = schema,
                Database = DatabaseNameOf(schema),
                Definition = TextOf(Statement),
                CreateDate = existing?.CreateDate ?? DateTime.Now
            };
            meta.SqliteTable = meta.Name;
            if (Statement is FunctionStatementBody function)
            {
                if (function.ReturnType is ScalarFunctionReturnType scalar)
                {
                    meta.Parameters.Add(new CLS_ParameterMeta { Name = "", Type = CLS_SqlType.From(scalar.DataType), TypeName = scalar.DataType.Name.BaseIdentifier.Value, IsOutput = true });
                }
                else if (function.ReturnType is TableValuedFunctionReturnType table)
                {
                    CLS_ObjectMeta columns = new CLS_ObjectMeta { Name = meta.Name };
                    foreach (ColumnDefinition column in table.DeclareTableVariableBody.Definition.ColumnDefinitions)
                    {
                        columns.Columns.Add(new CLS_ColumnMeta { ColumnId = columns.Columns.Count + 1, Name = column.ColumnIdentifier.Value, Type = CLS_SqlType.From(column.DataType), TypeName = column.DataType.Name.BaseIdentifier.Value });
                    }
                    meta.Columns = columns.Columns;
                }
            }
            foreach (ProcedureParameter parameter in Statement.Parameters)
            {
                meta.Parameters.Add(new CLS_ParameterMeta
                {
                    Name = parameter.VariableName.Value,
                    Type = CLS_SqlType.From(parameter.DataType),
                    TypeName = parameter.DataType.Name.BaseIdentifier.Value,
                    IsOutput = parameter.Modifier == ParameterModifier.Output,
                    HasDefault = parameter.Value != null
                });
            }
            Record(meta, Dependencies(Statement).Where(x => !x.Equals(meta.Name, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// The tables, views and procedures a module names (sys.sql_expression_dependencies).
        /// </summary>
        private static List<string> Dependencies(TSqlFragment Fragment)
        {
            CLS_NameReferences references = new CLS_NameReferences();
            Fragment.Accept(references);
            return references.Names;
        }

        #endregion

        #region Database statements

        /// <summary>
        /// ALTER DATABASE ... SET RECOVERY: the database keeps its log (SQLite's WAL) the same way
        /// under every model; the model asked for is what sys.databases reports.
        /// </summary>
        private void AlterDatabase(AlterDatabaseSetStatement Statement)
        {
            string schema = SchemaOf(Statement.DatabaseName?.Value) ?? throw new CLS_SqlError(911, string.Format("Database '{0}' does not exist. Make sure that the name is entered correctly.", Statement.DatabaseName?.Value));
            foreach (DatabaseOption option in Statement.Options)
            {
                if (!(option is RecoveryDatabaseOption recovery))
                {
                    throw NotTaken(Statement);
                }
                // The model is only recorded, in a static dictionary shared by every session and
                // lost when the process ends. SQL Server stores it with the database and changes
                // how the log is kept.
                RecoveryModel[DatabaseNameOf(schema)] = recovery.Value.ToString().ToUpperInvariant();
            }
        }

        /// <summary>
        /// The recovery model each database was set to (SIMPLE until ALTER DATABASE says otherwise).
        /// </summary>
        private static readonly Dictionary<string, string> RecoveryModel = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal static string RecoveryModelOf(string Database)
        {
            lock (RecoveryModel)
            {
                return RecoveryModel.TryGetValue(Database, out string model) ? model : "SIMPLE";
            }
        }

        /// <summary>
        /// DBCC SHRINKFILE of a database's log: SQLite's write-ahead log is checkpointed and cut.
        /// </summary>
        private void Dbcc(DbccStatement Statement)
        {
            if (Statement.Command != DbccCommand.ShrinkFile || Statement.Literals.Count == 0)
            {
                throw NotTaken(Statement);
            }
            // Only the file name is read. A target size or TRUNCATEONLY/NOTRUNCATE given after it
            // is ignored, and the write-ahead log is always cut to nothing, where SQL Server
            // shrinks to the size asked for.
            object file = Evaluate(Statement.Literals[0].Value, out _);
            string name = Convert.ToString(file, CultureInfo.InvariantCulture);
            // A name ending in _log is matched to the database named before that suffix, not
            // looked up as a logical file name in sys.database_files the way SQL Server does.
            string database = name.EndsWith("_log", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 4) : name;
            string schema = SchemaOf(database) ?? (name.EndsWith("_log", StringComparison.OrdinalIgnoreCase) || name.Equals(Database, StringComparison.OrdinalIgnoreCase) ? SchemaOf(Database) : null);
            if (schema == null)
            {
                throw new CLS_SqlError(8985, string.Format("Could not locate file '{0}' for database '{1}' in sys.database_files. The file either does not exist, or was dropped.", name, Database));
            }
            if (TranCount == 0)
            {
                CLS_Catalog.Scalar(Connection, string.Format("PRAGMA {0}.wal_checkpoint(TRUNCATE)", CLS_Catalog.Quote(schema)));
            }
        }

        /// <summary>
        /// BACKUP DATABASE x TO DISK = 'file' [WITH INIT]: a copy of the database's file (SQLite's
        /// VACUUM INTO), which RESTORE would bring back.
        /// </summary>
        private void Backup(BackupDatabaseStatement Statement)
        {
            object databaseName = Statement.DatabaseName.Identifier != null ? Statement.DatabaseName.Identifier.Value : Evaluate(Statement.DatabaseName.ValueExpression, out _);
            string schema = SchemaOf(Convert.ToString(databaseName, CultureInfo.InvariantCulture)) ?? throw new CLS_SqlError(911, string.Format("Database '{0}' does not exist. Make sure that the name is entered correctly.", databaseName));
            if (Statement.Devices.Count != 1 || Statement.Devices[0].DeviceType != DeviceType.Disk || Statement.Devices[0].PhysicalDevice == null)
            {
                throw NotTaken(Statement);
            }
            string file = Convert.ToString(CLS_SqlType.NVarCharMax.FromStorage(Evaluate(Statement.Devices[0].PhysicalDevice, out _)), CultureInfo.InvariantCulture);
            if (Path.DirectorySeparatorChar == '/')
            {
                file = file.Replace('\\', '/');
            }
            if (TranCount > 0)
            {
                throw new CLS_SqlError(3021, "Cannot perform a backup or restore operation within a transaction.");
            }
            // An existing file is always replaced, as though WITH INIT were given. Without INIT,
            // SQL Server appends the new backup set to the media, and other WITH options are not
            // read here.
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            try
            {
                CLS_Catalog.Execute(Connection, string.Format("VACUUM {0} INTO @p0", CLS_Catalog.Quote(schema)), file);
            }
            catch (SqliteException e)
            {
                throw new CLS_SqlError(3201, string.Format("Cannot open backup device '{0}'. Operating system error: {1}", file, e.Message.Split('\n').Last()));
            }
            Sink.Message(string.Format("BACKUP DATABASE successfully processed the database {0}.", DatabaseNameOf(schema)));
        }

        #endregion
    }

    /// <summary>
    /// The objects a module names: tables and views (not temporary tables or table variables),
    /// procedures it calls.
    /// </summary>
    internal sealed class CLS_NameReferences : TSqlFragmentVisitor
    {
        public readonly List<string> Names = new List<string>();

        public override void Visit(NamedTableReference Node)
        {
            string name = Node.SchemaObject?.BaseIdentifier?.Value;
            if (!string.IsNullOrEmpty(name) && !name.StartsWith("#") && !name.StartsWith("@") && !(Node.SchemaObject.SchemaIdentifier?.Value ?? "").Equals("sys", StringComparison.OrdinalIgnoreCase))
            {
                Names.Add(name);
            }
            base.Visit(Node);
        }

        public override void Visit(ProcedureReference Node)
        {
            if (Node.Name?.BaseIdentifier != null)
            {
                Names.Add(Node.Name.BaseIdentifier.Value);
            }
            base.Visit(Node);
        }
    }
}

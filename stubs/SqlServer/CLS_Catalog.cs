// Part of SQL Server's replacement (stubs/SqlServer): the catalog of a database: its tables, views,
// procedures and functions with their columns, indexes, parameters and texts, kept in the database's
// own SQLite file (tables __tsql_*), and the SQLite tables that hold a T-SQL table's rows.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServer
{
    /// <summary>
    /// A table, view, procedure or function of a database (or a temporary table or table variable of
    /// a session), as SQL Server's catalog describes it.
    /// </summary>
    internal sealed class CLS_ObjectMeta
    {
        public long ObjectId;
        public string Name;
        /// <summary>
        /// U table, V view, P procedure, FN scalar function, TF table function, IF inline table function.
        /// </summary>
        public string Type;
        public string Definition;
        public DateTime CreateDate;
        public DateTime ModifyDate;
        /// <summary>
        /// The SQLite schema that holds it ("main", "temp" or an attached database's alias).
        /// </summary>
        public string Schema;
        /// <summary>
        /// Its name in SQLite (a table variable's is made unique per scope).
        /// </summary>
        public string SqliteTable;
        public string Database;
        public bool IsTemp;
        public List<CLS_ColumnMeta> Columns = new List<CLS_ColumnMeta>();
        public List<CLS_IndexMeta> Indexes = new List<CLS_IndexMeta>();
        public List<CLS_ParameterMeta> Parameters = new List<CLS_ParameterMeta>();

        public CLS_ColumnMeta IdentityColumn => Columns.FirstOrDefault(x => x.Identity);
        public string QualifiedName => CLS_Catalog.Quote(Schema) + "." + CLS_Catalog.Quote(SqliteTable);
        public CLS_ColumnMeta GetColumn(string Name) => Columns.FirstOrDefault(x => x.Name.Equals(Name, StringComparison.OrdinalIgnoreCase));

        public CLS_ObjectMeta CloneTable()
        {
            CLS_ObjectMeta copy = (CLS_ObjectMeta)MemberwiseClone();
            copy.Columns = Columns.Select(x => x.Clone()).ToList();
            copy.Indexes = Indexes.Select(x => x.Clone()).ToList();
            copy.Parameters = Parameters.ToList();
            return copy;
        }
    }

    internal sealed class CLS_ColumnMeta
    {
        public int ColumnId;
        public string Name;
        public CLS_SqlType Type;
        /// <summary>
        /// The type's name as the declaration wrote it (decimal or numeric, sysname...).
        /// </summary>
        public string TypeName;
        public bool Nullable = true;
        public bool Identity;
        public long Seed = 1;
        public long Increment = 1;
        public string DefaultName;
        /// <summary>
        /// The DEFAULT as T-SQL wrote it, and as SQLite's column definition takes it.
        /// </summary>
        public string DefaultDefinition;
        public string DefaultSqlite;
        public string Collation;

        public bool CaseSensitive => Collation != null && (Collation.IndexOf("_CS", StringComparison.OrdinalIgnoreCase) >= 0 || Collation.IndexOf("_BIN", StringComparison.OrdinalIgnoreCase) >= 0);
        public CLS_ColumnMeta Clone() => (CLS_ColumnMeta)MemberwiseClone();
        public CLS_Column ToColumn() => new CLS_Column(Name, Type) { Nullable = Nullable, Identity = Identity };
    }

    internal sealed class CLS_IndexMeta
    {
        public int IndexId;
        public string Name;
        /// <summary>
        /// 1 clustered, 2 nonclustered.
        /// </summary>
        public int Kind = 2;
        public bool Unique;
        public bool PrimaryKey;
        public bool UniqueConstraint;
        /// <summary>
        /// The object of its PRIMARY KEY or UNIQUE constraint (sys.key_constraints), 0 for a plain index.
        /// </summary>
        public long ConstraintId;
        public string Filter;
        public List<CLS_IndexColumnMeta> Columns = new List<CLS_IndexColumnMeta>();

        public CLS_IndexMeta Clone()
        {
            CLS_IndexMeta copy = (CLS_IndexMeta)MemberwiseClone();
            copy.Columns = Columns.ToList();
            return copy;
        }
    }

    internal sealed class CLS_IndexColumnMeta
    {
        public string Name;
        public bool Descending;
        public bool Included;
    }

    internal sealed class CLS_ParameterMeta
    {
        public string Name;
        public CLS_SqlType Type;
        public string TypeName;
        public bool IsOutput;
        public bool HasDefault;
    }

    /// <summary>
    /// Reading and writing the catalog tables of a database, and the SQLite statements that make a
    /// T-SQL table.
    /// </summary>
    internal static class CLS_Catalog
    {
        public const string DefaultCollation = "SQL_Latin1_General_CP1_CI_AS";
        /// <summary>
        /// Object ids of a database's own objects start here (the smaller ones are SQL Server's).
        /// </summary>
        private const long FirstObjectId = 1000000;

        private static readonly string[] CatalogTables =
        {
            "CREATE TABLE IF NOT EXISTS {0}.__tsql_database (database_id INTEGER NOT NULL, create_date TEXT NOT NULL)",
            "CREATE TABLE IF NOT EXISTS {0}.__tsql_objects (object_id INTEGER PRIMARY KEY, name TEXT NOT NULL COLLATE NOCASE, type TEXT NOT NULL, " +
                "parent_object_id INTEGER NOT NULL DEFAULT 0, definition TEXT, create_date TEXT NOT NULL, modify_date TEXT NOT NULL)",
            "CREATE TABLE IF NOT EXISTS {0}.__tsql_columns (object_id INTEGER NOT NULL, column_id INTEGER NOT NULL, name TEXT NOT NULL COLLATE NOCASE, " +
                "type TEXT NOT NULL, type_name TEXT NOT NULL COLLATE NOCASE, system_type_id INTEGER, max_length INTEGER, precision INTEGER, scale INTEGER, " +
                "char_length INTEGER, numeric_precision INTEGER, numeric_scale INTEGER, datetime_precision INTEGER, is_nullable INTEGER NOT NULL, " +
                "is_identity INTEGER NOT NULL, seed INTEGER, increment INTEGER, default_name TEXT, default_definition TEXT, default_sqlite TEXT, " +
                "collation_name TEXT, PRIMARY KEY (object_id, column_id))",
            "CREATE TABLE IF NOT EXISTS {0}.__tsql_indexes (object_id INTEGER NOT NULL, index_id INTEGER NOT NULL, name TEXT COLLATE NOCASE, type INTEGER NOT NULL, " +
                "is_unique INTEGER NOT NULL, is_primary_key INTEGER NOT NULL, is_unique_constraint INTEGER NOT NULL, constraint_id INTEGER NOT NULL, " +
                "filter_definition TEXT, PRIMARY KEY (object_id, index_id))",
            "CREATE TABLE IF NOT EXISTS {0}.__tsql_index_columns (object_id INTEGER NOT NULL, index_id INTEGER NOT NULL, index_column_id INTEGER NOT NULL, " +
                "column_id INTEGER NOT NULL, key_ordinal INTEGER NOT NULL, is_descending_key INTEGER NOT NULL, is_included_column INTEGER NOT NULL, " +
                "PRIMARY KEY (object_id, index_id, index_column_id))",
            "CREATE TABLE IF NOT EXISTS {0}.__tsql_parameters (object_id INTEGER NOT NULL, parameter_id INTEGER NOT NULL, name TEXT NOT NULL COLLATE NOCASE, " +
                "type TEXT NOT NULL, type_name TEXT NOT NULL COLLATE NOCASE, system_type_id INTEGER, max_length INTEGER, precision INTEGER, scale INTEGER, " +
                "char_length INTEGER, numeric_precision INTEGER, numeric_scale INTEGER, datetime_precision INTEGER, is_output INTEGER NOT NULL, " +
                "has_default INTEGER NOT NULL, PRIMARY KEY (object_id, parameter_id))",
            "CREATE TABLE IF NOT EXISTS {0}.__tsql_dependencies (referencing_id INTEGER NOT NULL, referenced_name TEXT NOT NULL COLLATE NOCASE)"
        };

        public static string Quote(string Name) => "\"" + (Name ?? "").Replace("\"", "\"\"") + "\"";
        public static string Literal(string Text) => Text == null ? "NULL" : "'" + Text.Replace("'", "''") + "'";
        public static string Date(DateTime Value) => Value.ToString(CLS_SqlType.DateFormat, CultureInfo.InvariantCulture);

        /// <summary>
        /// Creates the catalog tables of a new database and records its id.
        /// </summary>
        public static void Initialize(SqliteConnection Connection, string Schema, int DatabaseId)
        {
            foreach (string sql in CatalogTables)
            {
                Execute(Connection, string.Format(sql, Quote(Schema)));
            }
            Execute(Connection, string.Format("INSERT INTO {0}.__tsql_database (database_id, create_date) VALUES ({1}, {2})", Quote(Schema), DatabaseId, Literal(Date(DateTime.Now))));
        }

        public static int GetDatabaseId(SqliteConnection Connection, string Schema)
        {
            object id = Scalar(Connection, string.Format("SELECT database_id FROM {0}.__tsql_database", Quote(Schema)));
            return id == null || id is DBNull ? 0 : Convert.ToInt32(id);
        }

        public static DateTime GetDatabaseCreateDate(SqliteConnection Connection, string Schema)
        {
            object date = Scalar(Connection, string.Format("SELECT create_date FROM {0}.__tsql_database", Quote(Schema)));
            return date is string text ? (DateTime)CLS_SqlType.DateTime.FromStorage(text) : DateTime.Now;
        }

        public static void Execute(SqliteConnection Connection, string Sql, params object[] Values)
        {
            using (SqliteCommand command = Command(Connection, Sql, Values))
            {
                command.ExecuteNonQuery();
            }
        }

        public static object Scalar(SqliteConnection Connection, string Sql, params object[] Values)
        {
            using (SqliteCommand command = Command(Connection, Sql, Values))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// A command whose parameters @p0, @p1... take the values given.
        /// </summary>
        public static SqliteCommand Command(SqliteConnection Connection, string Sql, params object[] Values)
        {
            SqliteCommand command = Connection.CreateCommand();
            command.CommandText = Sql;
            for (int i = 0; i < Values.Length; i++)
            {
                command.Parameters.Add(new SqliteParameter("@p" + i, Values[i] ?? DBNull.Value));
            }
            return command;
        }

        public static long NextObjectId(SqliteConnection Connection, string Schema)
        {
            object max = Scalar(Connection, string.Format("SELECT MAX(object_id) FROM {0}.__tsql_objects", Quote(Schema)));
            return max == null || max is DBNull ? FirstObjectId : Convert.ToInt64(max) + 1;
        }

        /// <summary>
        /// The object of that name (a table, view, procedure or function; not a constraint), null
        /// when there is none.
        /// </summary>
        public static CLS_ObjectMeta Load(SqliteConnection Connection, string Schema, string Database, string Name)
        {
            using (SqliteCommand command = Command(Connection, string.Format("SELECT object_id FROM {0}.__tsql_objects WHERE name = @p0 AND type IN ('U', 'V', 'P', 'FN', 'TF', 'IF')", Quote(Schema)), Name))
            {
                object id = command.ExecuteScalar();
                return id == null || id is DBNull ? null : Load(Connection, Schema, Database, Convert.ToInt64(id));
            }
        }

        public static CLS_ObjectMeta Load(SqliteConnection Connection, string Schema, string Database, long ObjectId)
        {
            string q = Quote(Schema);
            CLS_ObjectMeta meta = null;
            using (SqliteCommand command = Command(Connection, string.Format("SELECT object_id, name, type, definition, create_date, modify_date FROM {0}.__tsql_objects WHERE object_id = @p0", q), ObjectId))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return null;
                }
                meta = new CLS_ObjectMeta
                {
                    ObjectId = Convert.ToInt64(reader.GetValue(0)),
                    Name = Convert.ToString(reader.GetValue(1)),
                    Type = Convert.ToString(reader.GetValue(2)).Trim(),
                    Definition = reader.GetValue(3) as string,
                    CreateDate = (DateTime)CLS_SqlType.DateTime.FromStorage(reader.GetValue(4)),
                    ModifyDate = (DateTime)CLS_SqlType.DateTime.FromStorage(reader.GetValue(5)),
                    Schema = Schema,
                    Database = Database
                };
                meta.SqliteTable = meta.Name;
            }
            using (SqliteCommand command = Command(Connection, string.Format("SELECT column_id, name, type, type_name, is_nullable, is_identity, seed, increment, default_name, default_definition, default_sqlite, collation_name FROM {0}.__tsql_columns WHERE object_id = @p0 ORDER BY column_id", q), ObjectId))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    meta.Columns.Add(new CLS_ColumnMeta
                    {
                        ColumnId = Convert.ToInt32(reader.GetValue(0)),
                        Name = Convert.ToString(reader.GetValue(1)),
                        Type = CLS_SqlType.Parse(Convert.ToString(reader.GetValue(2))),
                        TypeName = Convert.ToString(reader.GetValue(3)),
                        Nullable = Convert.ToInt64(reader.GetValue(4)) != 0,
                        Identity = Convert.ToInt64(reader.GetValue(5)) != 0,
                        Seed = reader.IsDBNull(6) ? 1 : Convert.ToInt64(reader.GetValue(6)),
                        Increment = reader.IsDBNull(7) ? 1 : Convert.ToInt64(reader.GetValue(7)),
                        DefaultName = reader.GetValue(8) as string,
                        DefaultDefinition = reader.GetValue(9) as string,
                        DefaultSqlite = reader.GetValue(10) as string,
                        Collation = reader.GetValue(11) as string
                    });
                }
            }
            using (SqliteCommand command = Command(Connection, string.Format("SELECT index_id, name, type, is_unique, is_primary_key, is_unique_constraint, constraint_id, filter_definition FROM {0}.__tsql_indexes WHERE object_id = @p0 ORDER BY index_id", q), ObjectId))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    meta.Indexes.Add(new CLS_IndexMeta
                    {
                        IndexId = Convert.ToInt32(reader.GetValue(0)),
                        Name = Convert.ToString(reader.GetValue(1)),
                        Kind = Convert.ToInt32(reader.GetValue(2)),
                        Unique = Convert.ToInt64(reader.GetValue(3)) != 0,
                        PrimaryKey = Convert.ToInt64(reader.GetValue(4)) != 0,
                        UniqueConstraint = Convert.ToInt64(reader.GetValue(5)) != 0,
                        ConstraintId = Convert.ToInt64(reader.GetValue(6)),
                        Filter = reader.GetValue(7) as string
                    });
                }
            }
            using (SqliteCommand command = Command(Connection, string.Format("SELECT index_id, column_id, is_descending_key, is_included_column FROM {0}.__tsql_index_columns WHERE object_id = @p0 ORDER BY index_id, index_column_id", q), ObjectId))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    int indexId = Convert.ToInt32(reader.GetValue(0));
                    int columnId = Convert.ToInt32(reader.GetValue(1));
                    CLS_IndexMeta index = meta.Indexes.FirstOrDefault(x => x.IndexId == indexId);
                    CLS_ColumnMeta column = meta.Columns.FirstOrDefault(x => x.ColumnId == columnId);
                    if (index != null && column != null)
                    {
                        index.Columns.Add(new CLS_IndexColumnMeta { Name = column.Name, Descending = Convert.ToInt64(reader.GetValue(2)) != 0, Included = Convert.ToInt64(reader.GetValue(3)) != 0 });
                    }
                }
            }
            using (SqliteCommand command = Command(Connection, string.Format("SELECT name, type, type_name, is_output, has_default FROM {0}.__tsql_parameters WHERE object_id = @p0 ORDER BY parameter_id", q), ObjectId))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    meta.Parameters.Add(new CLS_ParameterMeta
                    {
                        Name = Convert.ToString(reader.GetValue(0)),
                        Type = CLS_SqlType.Parse(Convert.ToString(reader.GetValue(1))),
                        TypeName = Convert.ToString(reader.GetValue(2)),
                        IsOutput = Convert.ToInt64(reader.GetValue(3)) != 0,
                        HasDefault = Convert.ToInt64(reader.GetValue(4)) != 0
                    });
                }
            }
            return meta;
        }

        /// <summary>
        /// Writes an object's rows (its columns, indexes, constraints and parameters), replacing
        /// what the catalog held of it.
        /// </summary>
        public static void Save(SqliteConnection Connection, CLS_ObjectMeta Meta, IEnumerable<string> Dependencies = null)
        {
            string q = Quote(Meta.Schema);
            Delete(Connection, Meta.Schema, Meta.ObjectId, Dependencies != null);
            Execute(Connection, string.Format("INSERT INTO {0}.__tsql_objects (object_id, name, type, parent_object_id, definition, create_date, modify_date) VALUES (@p0, @p1, @p2, 0, @p3, @p4, @p5)", q),
                Meta.ObjectId, Meta.Name, Meta.Type, Meta.Definition, Date(Meta.CreateDate), Date(Meta.ModifyDate));
            foreach (CLS_ColumnMeta column in Meta.Columns)
            {
                CLS_TypeInfo info = CLS_TypeInfo.Of(column.Type, column.TypeName);
                Execute(Connection, string.Format("INSERT INTO {0}.__tsql_columns (object_id, column_id, name, type, type_name, system_type_id, max_length, precision, scale, char_length, " +
                    "numeric_precision, numeric_scale, datetime_precision, is_nullable, is_identity, seed, increment, default_name, default_definition, default_sqlite, collation_name) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20)", q),
                    Meta.ObjectId, column.ColumnId, column.Name, column.Type.ToString(), info.Name, info.SystemTypeId, info.MaxLength, info.Precision, info.Scale, info.CharLength,
                    info.NumericPrecision, info.NumericScale, info.DatetimePrecision, column.Nullable ? 1 : 0, column.Identity ? 1 : 0,
                    column.Identity ? (object)column.Seed : null, column.Identity ? (object)column.Increment : null, column.DefaultName, column.DefaultDefinition, column.DefaultSqlite,
                    column.Type.IsText ? column.Collation ?? DefaultCollation : null);
            }
            foreach (CLS_IndexMeta index in Meta.Indexes)
            {
                if (index.PrimaryKey || index.UniqueConstraint)
                {
                    Execute(Connection, string.Format("INSERT INTO {0}.__tsql_objects (object_id, name, type, parent_object_id, definition, create_date, modify_date) VALUES (@p0, @p1, @p2, @p3, NULL, @p4, @p4)", q),
                        index.ConstraintId, index.Name, index.PrimaryKey ? "PK" : "UQ", Meta.ObjectId, Date(Meta.ModifyDate));
                }
                Execute(Connection, string.Format("INSERT INTO {0}.__tsql_indexes (object_id, index_id, name, type, is_unique, is_primary_key, is_unique_constraint, constraint_id, filter_definition) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", q),
                    Meta.ObjectId, index.IndexId, index.Name, index.Kind, index.Unique ? 1 : 0, index.PrimaryKey ? 1 : 0, index.UniqueConstraint ? 1 : 0, index.ConstraintId, index.Filter);
                int position = 0, ordinal = 0;
                foreach (CLS_IndexColumnMeta column in index.Columns)
                {
                    position++;
                    Execute(Connection, string.Format("INSERT INTO {0}.__tsql_index_columns (object_id, index_id, index_column_id, column_id, key_ordinal, is_descending_key, is_included_column) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", q),
                        Meta.ObjectId, index.IndexId, position, Meta.GetColumn(column.Name).ColumnId, column.Included ? 0 : ++ordinal, column.Descending ? 1 : 0, column.Included ? 1 : 0);
                }
            }
            int parameterId = 0;
            foreach (CLS_ParameterMeta parameter in Meta.Parameters)
            {
                CLS_TypeInfo info = CLS_TypeInfo.Of(parameter.Type, parameter.TypeName);
                Execute(Connection, string.Format("INSERT INTO {0}.__tsql_parameters (object_id, parameter_id, name, type, type_name, system_type_id, max_length, precision, scale, char_length, " +
                    "numeric_precision, numeric_scale, datetime_precision, is_output, has_default) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14)", q),
                    Meta.ObjectId, parameter.Name == "" ? 0 : ++parameterId, parameter.Name, parameter.Type.ToString(), info.Name, info.SystemTypeId, info.MaxLength, info.Precision, info.Scale,
                    info.CharLength, info.NumericPrecision, info.NumericScale, info.DatetimePrecision, parameter.IsOutput ? 1 : 0, parameter.HasDefault ? 1 : 0);
            }
            if (Dependencies != null)
            {
                foreach (string name in Dependencies.Distinct(StringComparer.OrdinalIgnoreCase))
                {
                    Execute(Connection, string.Format("INSERT INTO {0}.__tsql_dependencies (referencing_id, referenced_name) VALUES (@p0, @p1)", q), Meta.ObjectId, name);
                }
            }
        }

        /// <summary>
        /// Removes an object's rows from the catalog (its constraints with it); its dependencies
        /// only when it goes for good.
        /// </summary>
        public static void Delete(SqliteConnection Connection, string Schema, long ObjectId, bool Dependencies = true)
        {
            string q = Quote(Schema);
            Execute(Connection, string.Format("DELETE FROM {0}.__tsql_objects WHERE object_id = @p0 OR (parent_object_id = @p0 AND type IN ('PK', 'UQ'))", q), ObjectId);
            Execute(Connection, string.Format("DELETE FROM {0}.__tsql_columns WHERE object_id = @p0", q), ObjectId);
            Execute(Connection, string.Format("DELETE FROM {0}.__tsql_indexes WHERE object_id = @p0", q), ObjectId);
            Execute(Connection, string.Format("DELETE FROM {0}.__tsql_index_columns WHERE object_id = @p0", q), ObjectId);
            Execute(Connection, string.Format("DELETE FROM {0}.__tsql_parameters WHERE object_id = @p0", q), ObjectId);
            if (Dependencies)
            {
                Execute(Connection, string.Format("DELETE FROM {0}.__tsql_dependencies WHERE referencing_id = @p0", q), ObjectId);
            }
        }

        /// <summary>
        /// An object or constraint of that name in the database (any type), its id and type; null
        /// when there is none.
        /// </summary>
        public static Tuple<long, string> FindAny(SqliteConnection Connection, string Schema, string Name)
        {
            using (SqliteCommand command = Command(Connection, string.Format("SELECT object_id, type FROM {0}.__tsql_objects WHERE name = @p0 ORDER BY object_id LIMIT 1", Quote(Schema)), Name))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                return reader.Read() ? Tuple.Create(Convert.ToInt64(reader.GetValue(0)), Convert.ToString(reader.GetValue(1)).Trim()) : null;
            }
        }

        public static string SqliteType(CLS_SqlType Type)
        {
            if (Type.IsInteger || Type.DbType == SqlDbType.Bit)
            {
                return "INTEGER";
            }
            // Exact numerics (decimal, numeric, money) are stored as SQLite DOUBLE, so values past
            // about 15 significant digits lose precision. SQL Server keeps them exactly.
            if (Type.IsExactNumeric || Type.DbType == SqlDbType.Float || Type.DbType == SqlDbType.Real)
            {
                return "DOUBLE";
            }
            return Type.IsBinary || Type.DbType == SqlDbType.Variant ? "BLOB" : "TEXT";
        }

        /// <summary>
        /// The SQLite column definition of a column.
        /// </summary>
        public static string ColumnSql(CLS_ColumnMeta Column)
        {
            StringBuilder sql = new StringBuilder(Quote(Column.Name));
            if (Column.Identity)
            {
                return sql.Append(" INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL").ToString();
            }
            sql.Append(' ').Append(SqliteType(Column.Type));
            // A uniqueidentifier orders here as its text. SQL Server orders it by byte groups,
            // last six bytes first, so ORDER BY on such a column can differ.
            if (Column.Type.IsText || Column.Type.DbType == SqlDbType.UniqueIdentifier)
            {
                // NOCASE folds only ASCII letters and keeps trailing spaces significant. SQL
                // Server's case-insensitive collations fold all letters and ignore trailing
                // spaces, so 'é' = 'É' and 'a' = 'a ' hold there but not here, in comparisons and
                // unique indexes alike.
                sql.Append(Column.CaseSensitive ? " COLLATE BINARY" : " COLLATE NOCASE");
            }
            if (!Column.Nullable)
            {
                sql.Append(" NOT NULL");
            }
            if (Column.DefaultSqlite != null)
            {
                sql.Append(" DEFAULT (").Append(Column.DefaultSqlite).Append(')');
            }
            return sql.ToString();
        }

        /// <summary>
        /// The statements that make a table's SQLite table (under SqliteTable, or another name) and
        /// its indexes.
        /// </summary>
        public static List<string> CreateTableSql(CLS_ObjectMeta Meta, string TableName = null)
        {
            string table = TableName ?? Meta.SqliteTable;
            List<string> statements = new List<string>
            {
                string.Format("CREATE TABLE {0}.{1} ({2})", Quote(Meta.Schema), Quote(table), string.Join(", ", Meta.Columns.Select(ColumnSql)))
            };
            return statements;
        }

        public static string IndexSqliteName(CLS_ObjectMeta Meta, CLS_IndexMeta Index) => Meta.SqliteTable + "$" + Index.Name;

        public static string CreateIndexSql(CLS_ObjectMeta Meta, CLS_IndexMeta Index)
        {
            List<CLS_IndexColumnMeta> keys = Index.Columns.Where(x => !x.Included).ToList();
            // The identity column is SQLite's rowid: an index on it alone adds nothing.
            if (keys.Count == 0 || (!Index.Unique && keys.Count == 1 && Meta.GetColumn(keys[0].Name).Identity))
            {
                return null;
            }
            // A UNIQUE index here lets several rows hold NULL, unlike SQL Server, where a unique
            // index or constraint admits only one NULL per key. Index.Filter is not applied, so a
            // filtered unique index constrains every row rather than only the filtered ones.
            return string.Format("CREATE {0}INDEX {1}.{2} ON {3} ({4})", Index.Unique ? "UNIQUE " : "", Quote(Meta.Schema), Quote(IndexSqliteName(Meta, Index)), Quote(Meta.SqliteTable),
                string.Join(", ", keys.Select(x => Quote(x.Name) + (x.Descending ? " DESC" : ""))));
        }

        public static string DropIndexSql(CLS_ObjectMeta Meta, CLS_IndexMeta Index) =>
            string.Format("DROP INDEX IF EXISTS {0}.{1}", Quote(Meta.Schema), Quote(IndexSqliteName(Meta, Index)));
    }

    /// <summary>
    /// How SQL Server's catalog describes a type (sys.columns, sys.types, INFORMATION_SCHEMA).
    /// </summary>
    internal sealed class CLS_TypeInfo
    {
        public string Name;
        public int SystemTypeId;
        public int MaxLength;
        public int Precision;
        public int Scale;
        public object CharLength;
        public object NumericPrecision;
        public object NumericScale;
        public object DatetimePrecision;

        private static readonly Dictionary<string, int> SystemTypeIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "image", 34 }, { "text", 35 }, { "uniqueidentifier", 36 }, { "date", 40 }, { "time", 41 }, { "datetime2", 42 }, { "datetimeoffset", 43 },
            { "tinyint", 48 }, { "smallint", 52 }, { "int", 56 }, { "smalldatetime", 58 }, { "real", 59 }, { "money", 60 }, { "datetime", 61 },
            { "float", 62 }, { "sql_variant", 98 }, { "ntext", 99 }, { "bit", 104 }, { "decimal", 106 }, { "numeric", 108 }, { "smallmoney", 122 },
            { "bigint", 127 }, { "varbinary", 165 }, { "varchar", 167 }, { "binary", 173 }, { "char", 175 }, { "timestamp", 189 }, { "nvarchar", 231 },
            { "nchar", 239 }, { "xml", 241 }, { "sysname", 231 }
        };

        /// <summary>
        /// The system types (sys.types): name, id, max_length, precision, scale.
        /// </summary>
        public static IEnumerable<CLS_TypeInfo> SystemTypes()
        {
            // The list holds no hierarchyid, geometry or geography. Its sysname entry comes out of
            // Of named nvarchar, so no row is named sysname. SQL Server's sys.types lists all
            // four.
            foreach (string name in SystemTypeIds.Keys)
            {
                CLS_SqlType type = CLS_SqlType.Parse(name == "char" || name == "varchar" || name == "binary" || name == "varbinary" ? name + "(8000)" : name == "nchar" || name == "nvarchar" ? name + "(4000)" : name);
                yield return Of(type, name);
            }
        }

        public static CLS_TypeInfo Of(CLS_SqlType Type, string DeclaredName)
        {
            string name = (DeclaredName ?? "").ToLowerInvariant();
            if (!SystemTypeIds.ContainsKey(name) || name == "sysname")
            {
                name = name == "sysname" ? "nvarchar" : Type.ToString().Split('(')[0];
            }
            CLS_TypeInfo info = new CLS_TypeInfo { Name = name, SystemTypeId = SystemTypeIds.TryGetValue(name, out int id) ? id : 0, CharLength = DBNull.Value, NumericPrecision = DBNull.Value, NumericScale = DBNull.Value, DatetimePrecision = DBNull.Value };
            switch (Type.DbType)
            {
                case SqlDbType.TinyInt: info.Set(1, 3, 0); info.NumericPrecision = 3; info.NumericScale = 0; break;
                case SqlDbType.SmallInt: info.Set(2, 5, 0); info.NumericPrecision = 5; info.NumericScale = 0; break;
                case SqlDbType.Int: info.Set(4, 10, 0); info.NumericPrecision = 10; info.NumericScale = 0; break;
                case SqlDbType.BigInt: info.Set(8, 19, 0); info.NumericPrecision = 19; info.NumericScale = 0; break;
                case SqlDbType.Bit: info.Set(1, 1, 0); break;
                case SqlDbType.Decimal:
                    info.Set(Type.Precision <= 9 ? 5 : Type.Precision <= 19 ? 9 : Type.Precision <= 28 ? 13 : 17, Type.Precision, Type.Scale);
                    info.NumericPrecision = (int)Type.Precision;
                    info.NumericScale = (int)Type.Scale;
                    break;
                case SqlDbType.Money: info.Set(8, 19, 4); info.NumericPrecision = 19; info.NumericScale = 4; break;
                case SqlDbType.SmallMoney: info.Set(4, 10, 4); info.NumericPrecision = 10; info.NumericScale = 4; break;
                case SqlDbType.Float: info.Set(8, 53, 0); info.NumericPrecision = 53; break;
                case SqlDbType.Real: info.Set(4, 24, 0); info.NumericPrecision = 24; break;
                case SqlDbType.DateTime: info.Set(8, 23, 3); info.DatetimePrecision = 3; break;
                case SqlDbType.SmallDateTime: info.Set(4, 16, 0); info.DatetimePrecision = 0; break;
                case SqlDbType.Date: info.Set(3, 10, 0); info.DatetimePrecision = 0; break;
                case SqlDbType.Time: info.Set(5, 16, Type.Scale); info.DatetimePrecision = (int)Type.Scale; break;
                case SqlDbType.DateTime2: info.Set(8, 27, Type.Scale); info.DatetimePrecision = (int)Type.Scale; break;
                case SqlDbType.DateTimeOffset: info.Set(10, 34, Type.Scale); info.DatetimePrecision = (int)Type.Scale; break;
                case SqlDbType.UniqueIdentifier: info.Set(16, 0, 0); break;
                case SqlDbType.Timestamp: info.Set(8, 0, 0); break;
                case SqlDbType.Variant: info.Set(8016, 0, 0); break;
                case SqlDbType.Text: info.Set(16, 0, 0); info.CharLength = 2147483647; break;
                case SqlDbType.NText: info.Set(16, 0, 0); info.CharLength = 1073741823; break;
                case SqlDbType.Image: info.Set(16, 0, 0); info.CharLength = 2147483647; break;
                case SqlDbType.Xml: info.Set(-1, 0, 0); info.CharLength = -1; break;
                default:
                    int bytes = Type.Length < 0 ? -1 : Type.IsUnicode ? Type.Length * 2 : Type.Length;
                    info.Set(bytes, 0, 0);
                    info.CharLength = Type.Length;
                    break;
            }
            return info;
        }

        private void Set(int MaxLength, int Precision, int Scale)
        {
            this.MaxLength = MaxLength;
            this.Precision = Precision;
            this.Scale = Scale;
        }
    }
}

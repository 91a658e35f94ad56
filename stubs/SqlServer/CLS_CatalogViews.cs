// Part of SQL Server's replacement (stubs/SqlServer): the catalog as SQL Server shows it: the catalog
// views the project reads (sys.tables, sys.objects, sys.columns, sys.indexes, sys.index_columns,
// sys.key_constraints, sys.procedures, sys.partitions, sys.databases, sys.master_files, sys.types,
// INFORMATION_SCHEMA.TABLES/COLUMNS/ROUTINES/PARAMETERS...) as queries over the catalog tables, the
// catalog functions (OBJECT_ID, COL_LENGTH, DB_ID...), the system procedures and the table and
// user functions a statement calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Mono.Data.Sqlite;

namespace SqlServer
{
    internal static class CLS_CatalogViews
    {
        private static readonly string[] CompatibilityViews = { "sysobjects", "syscolumns", "sysindexes", "sysdatabases" };

        /// <summary>
        /// The old catalog views a name reaches without the sys schema (dbo.sysobjects).
        /// </summary>
        public static bool IsCompatibilityView(string Name) => CompatibilityViews.Contains(Name, StringComparer.OrdinalIgnoreCase);
    }

    public sealed partial class CLS_Session
    {
        private static readonly CLS_SqlType SysName = CLS_SqlType.NVarChar(128);
        private static readonly CLS_SqlType TinyInt = new CLS_SqlType(SqlDbType.TinyInt);
        private static readonly CLS_SqlType SmallInt = new CLS_SqlType(SqlDbType.SmallInt);

        private sealed class ViewColumn
        {
            public string Name;
            public CLS_SqlType Type;
            public string Expression;
        }

        private static ViewColumn C(string Name, CLS_SqlType Type, string Expression) => new ViewColumn { Name = Name, Type = Type, Expression = Expression };

        private static CLS_TableInfo View(string Name, string From, params ViewColumn[] Columns) => new CLS_TableInfo
        {
            Name = Name,
            SqliteName = "(SELECT " + string.Join(", ", Columns.Select(x => x.Expression + " AS " + CLS_Catalog.Quote(x.Name))) + " " + From + ")",
            Columns = Columns.Select(x => new CLS_Column(x.Name, x.Type)).ToList(),
            ReadOnly = true
        };

        private const string TypeDesc = "CASE trim(o.type) WHEN 'U' THEN 'USER_TABLE' WHEN 'V' THEN 'VIEW' WHEN 'P' THEN 'SQL_STORED_PROCEDURE' WHEN 'FN' THEN 'SQL_SCALAR_FUNCTION' " +
            "WHEN 'TF' THEN 'SQL_TABLE_VALUED_FUNCTION' WHEN 'IF' THEN 'SQL_INLINE_TABLE_VALUED_FUNCTION' WHEN 'PK' THEN 'PRIMARY_KEY_CONSTRAINT' WHEN 'UQ' THEN 'UNIQUE_CONSTRAINT' END";

        private static ViewColumn[] ObjectColumns(string Extra = null)
        {
            List<ViewColumn> columns = new List<ViewColumn>
            {
                C("name", SysName, "o.name"), C("object_id", CLS_SqlType.Int, "o.object_id"), C("principal_id", CLS_SqlType.Int, "NULL"), C("schema_id", CLS_SqlType.Int, "1"),
                C("parent_object_id", CLS_SqlType.Int, "o.parent_object_id"), C("type", new CLS_SqlType(SqlDbType.Char, 2), "trim(o.type)"), C("type_desc", CLS_SqlType.NVarChar(60), TypeDesc),
                C("create_date", CLS_SqlType.DateTime, "o.create_date"), C("modify_date", CLS_SqlType.DateTime, "o.modify_date"), C("is_ms_shipped", CLS_SqlType.Bit, "0"),
                C("is_published", CLS_SqlType.Bit, "0"), C("is_schema_published", CLS_SqlType.Bit, "0")
            };
            return columns.ToArray();
        }

        /// <summary>
        /// A catalog view of a database (the current one when none is named); null when there is no such view.
        /// </summary>
        private CLS_TableInfo CatalogView(string DatabaseName, string Schema, string Name)
        {
            string alias = SchemaOf(DatabaseName);
            if (alias == null)
            {
                return null;
            }
            string a = CLS_Catalog.Quote(alias);
            string catalog = CLS_Catalog.Literal(DatabaseNameOf(alias));
            string objects = a + ".__tsql_objects";
            string key = (Schema + "." + Name).ToLowerInvariant();
            switch (key)
            {
                case "sys.objects":
                // sys.all_objects gives the same rows as sys.objects here. In SQL Server, it also
                // lists the system objects.
                case "sys.all_objects":
                    return View(Name, "FROM " + objects + " o", ObjectColumns());
                case "sys.tables":
                    return View(Name, "FROM " + objects + " o WHERE o.type = 'U'", ObjectColumns().Concat(new[]
                    {
                        C("lob_data_space_id", CLS_SqlType.Int, "0"), C("max_column_id_used", CLS_SqlType.Int, "(SELECT max(c.column_id) FROM " + a + ".__tsql_columns c WHERE c.object_id = o.object_id)"),
                        C("is_tracked_by_cdc", CLS_SqlType.Bit, "0"), C("temporal_type", TinyInt, "0")
                    }).ToArray());
                case "sys.views":
                    return View(Name, "FROM " + objects + " o WHERE o.type = 'V'", ObjectColumns());
                case "sys.procedures":
                    return View(Name, "FROM " + objects + " o WHERE o.type = 'P'", ObjectColumns());
                case "sys.sql_modules":
                    return View(Name, "FROM " + objects + " o WHERE o.type IN ('P', 'V', 'FN', 'TF', 'IF')",
                        C("object_id", CLS_SqlType.Int, "o.object_id"), C("definition", CLS_SqlType.NVarCharMax, "o.definition"), C("uses_ansi_nulls", CLS_SqlType.Bit, "1"),
                        C("uses_quoted_identifier", CLS_SqlType.Bit, "1"), C("is_schema_bound", CLS_SqlType.Bit, "0"));
                case "sys.columns":
                case "sys.all_columns":
                    // default_object_id and is_computed are always 0 here. SQL Server gives the id
                    // of the column's default constraint and flags computed columns.
                    return View(Name, "FROM " + a + ".__tsql_columns c",
                        C("object_id", CLS_SqlType.Int, "c.object_id"), C("name", SysName, "c.name"), C("column_id", CLS_SqlType.Int, "c.column_id"),
                        C("system_type_id", TinyInt, "c.system_type_id"), C("user_type_id", CLS_SqlType.Int, "CASE WHEN c.type_name = 'sysname' THEN 256 ELSE c.system_type_id END"),
                        C("max_length", SmallInt, "c.max_length"), C("precision", TinyInt, "c.precision"), C("scale", TinyInt, "c.scale"), C("collation_name", SysName, "c.collation_name"),
                        C("is_nullable", CLS_SqlType.Bit, "c.is_nullable"), C("is_ansi_padded", CLS_SqlType.Bit, "1"), C("is_rowguidcol", CLS_SqlType.Bit, "0"),
                        C("is_identity", CLS_SqlType.Bit, "c.is_identity"), C("is_computed", CLS_SqlType.Bit, "0"), C("default_object_id", CLS_SqlType.Int, "0"));
                case "sys.identity_columns":
                    return View(Name, "FROM " + a + ".__tsql_columns c WHERE c.is_identity = 1",
                        C("object_id", CLS_SqlType.Int, "c.object_id"), C("name", SysName, "c.name"), C("column_id", CLS_SqlType.Int, "c.column_id"),
                        C("seed_value", CLS_SqlType.BigInt, "c.seed"), C("increment_value", CLS_SqlType.BigInt, "c.increment"),
                        C("last_value", CLS_SqlType.BigInt, "(SELECT s.seq FROM " + a + ".sqlite_sequence s INNER JOIN " + objects + " t ON t.name = s.name WHERE t.object_id = c.object_id)"));
                case "sys.types":
                    // Only the system types are listed, all with is_user_defined 0. SQL Server
                    // also lists the user-defined types of the database.
                    return View(Name, "FROM (" + string.Join(" UNION ALL ", CLS_TypeInfo.SystemTypes().Select(x => string.Format(CultureInfo.InvariantCulture,
                        "SELECT '{0}' AS name, {1} AS system_type_id, {2} AS user_type_id, {3} AS max_length, {4} AS precision, {5} AS scale", x.Name, x.SystemTypeId,
                        x.Name == "sysname" ? 256 : x.SystemTypeId, x.MaxLength, x.Precision, x.Scale))) + ") t",
                        C("name", SysName, "t.name"), C("system_type_id", TinyInt, "t.system_type_id"), C("user_type_id", CLS_SqlType.Int, "t.user_type_id"), C("schema_id", CLS_SqlType.Int, "4"),
                        C("principal_id", CLS_SqlType.Int, "NULL"), C("max_length", SmallInt, "t.max_length"), C("precision", TinyInt, "t.precision"), C("scale", TinyInt, "t.scale"),
                        C("collation_name", SysName, "CASE WHEN t.name IN ('char', 'varchar', 'text', 'nchar', 'nvarchar', 'ntext', 'sysname') THEN '" + CLS_Catalog.DefaultCollation + "' END"),
                        C("is_nullable", CLS_SqlType.Bit, "1"), C("is_user_defined", CLS_SqlType.Bit, "0"));
                case "sys.schemas":
                    // Only these four schemas exist here. SQL Server also lists user-created
                    // schemas and the fixed database role schemas, such as db_owner.
                    return View(Name, "FROM (SELECT 'dbo' AS name, 1 AS schema_id UNION ALL SELECT 'guest', 2 UNION ALL SELECT 'INFORMATION_SCHEMA', 3 UNION ALL SELECT 'sys', 4) s",
                        C("name", SysName, "s.name"), C("schema_id", CLS_SqlType.Int, "s.schema_id"), C("principal_id", CLS_SqlType.Int, "1"));
                case "sys.indexes":
                    return View(Name, "FROM (SELECT i.object_id, i.name, i.index_id, i.type, i.is_unique, i.is_primary_key, i.is_unique_constraint, i.filter_definition FROM " + a + ".__tsql_indexes i " +
                        "UNION ALL SELECT o.object_id, NULL, 0, 0, 0, 0, 0, NULL FROM " + objects + " o WHERE o.type = 'U' AND NOT EXISTS (SELECT 1 FROM " + a + ".__tsql_indexes x WHERE x.object_id = o.object_id AND x.type = 1)) i",
                        C("object_id", CLS_SqlType.Int, "i.object_id"), C("name", SysName, "i.name"), C("index_id", CLS_SqlType.Int, "i.index_id"), C("type", TinyInt, "i.type"),
                        C("type_desc", CLS_SqlType.NVarChar(60), "CASE i.type WHEN 0 THEN 'HEAP' WHEN 1 THEN 'CLUSTERED' ELSE 'NONCLUSTERED' END"),
                        C("is_unique", CLS_SqlType.Bit, "i.is_unique"), C("data_space_id", CLS_SqlType.Int, "1"), C("ignore_dup_key", CLS_SqlType.Bit, "0"),
                        C("is_primary_key", CLS_SqlType.Bit, "i.is_primary_key"), C("is_unique_constraint", CLS_SqlType.Bit, "i.is_unique_constraint"), C("fill_factor", TinyInt, "0"),
                        C("is_padded", CLS_SqlType.Bit, "0"), C("is_disabled", CLS_SqlType.Bit, "0"), C("is_hypothetical", CLS_SqlType.Bit, "0"), C("allow_row_locks", CLS_SqlType.Bit, "1"),
                        C("allow_page_locks", CLS_SqlType.Bit, "1"), C("has_filter", CLS_SqlType.Bit, "CASE WHEN i.filter_definition IS NULL THEN 0 ELSE 1 END"),
                        C("filter_definition", CLS_SqlType.NVarCharMax, "i.filter_definition"));
                case "sys.index_columns":
                    return View(Name, "FROM " + a + ".__tsql_index_columns c",
                        C("object_id", CLS_SqlType.Int, "c.object_id"), C("index_id", CLS_SqlType.Int, "c.index_id"), C("index_column_id", CLS_SqlType.Int, "c.index_column_id"),
                        C("column_id", CLS_SqlType.Int, "c.column_id"), C("key_ordinal", TinyInt, "c.key_ordinal"), C("partition_ordinal", TinyInt, "0"),
                        C("is_descending_key", CLS_SqlType.Bit, "c.is_descending_key"), C("is_included_column", CLS_SqlType.Bit, "c.is_included_column"));
                case "sys.key_constraints":
                    return View(Name, "FROM " + objects + " o INNER JOIN " + a + ".__tsql_indexes i ON i.constraint_id = o.object_id WHERE o.type IN ('PK', 'UQ')",
                        ObjectColumns().Concat(new[] { C("unique_index_id", CLS_SqlType.Int, "i.index_id"), C("is_system_named", CLS_SqlType.Bit, "0"), C("is_enforced", CLS_SqlType.Bit, "1") }).ToArray());
                case "sys.partitions":
                    return Partitions(alias);
                case "sys.sql_expression_dependencies":
                    return View(Name, "FROM " + a + ".__tsql_dependencies d",
                        C("referencing_id", CLS_SqlType.Int, "d.referencing_id"), C("referencing_minor_id", CLS_SqlType.Int, "0"), C("referencing_class", TinyInt, "1"),
                        C("referencing_class_desc", CLS_SqlType.NVarChar(60), "'OBJECT_OR_COLUMN'"), C("is_schema_bound_reference", CLS_SqlType.Bit, "0"), C("referenced_class", TinyInt, "1"),
                        C("referenced_class_desc", CLS_SqlType.NVarChar(60), "'OBJECT_OR_COLUMN'"), C("referenced_server_name", SysName, "NULL"), C("referenced_database_name", SysName, "NULL"),
                        C("referenced_schema_name", SysName, "NULL"), C("referenced_entity_name", SysName, "d.referenced_name"),
                        C("referenced_id", CLS_SqlType.Int, "(SELECT r.object_id FROM " + objects + " r WHERE r.name = d.referenced_name AND r.type IN ('U', 'V', 'P', 'FN', 'TF', 'IF'))"),
                        C("referenced_minor_id", CLS_SqlType.Int, "0"), C("is_caller_dependent", CLS_SqlType.Bit, "0"), C("is_ambiguous", CLS_SqlType.Bit, "0"));
                case "sys.databases":
                case "dbo.sysdatabases":
                    return Databases(Name);
                case "sys.master_files":
                    return Files(Name, Engine.GetDatabaseNames());
                case "sys.database_files":
                    return Files(Name, new List<string> { DatabaseNameOf(alias) });
                case "sys.dm_db_log_space_usage":
                    return LogSpace(alias);
                case "dbo.sysobjects":
                    return View(Name, "FROM " + objects + " o",
                        C("name", SysName, "o.name"), C("id", CLS_SqlType.Int, "o.object_id"), C("xtype", new CLS_SqlType(SqlDbType.Char, 2), "trim(o.type)"), C("uid", SmallInt, "1"),
                        C("info", SmallInt, "0"), C("status", CLS_SqlType.Int, "0"), C("parent_obj", CLS_SqlType.Int, "o.parent_object_id"), C("crdate", CLS_SqlType.DateTime, "o.create_date"),
                        C("type", new CLS_SqlType(SqlDbType.Char, 2), "trim(o.type)"), C("refdate", CLS_SqlType.DateTime, "o.modify_date"), C("category", CLS_SqlType.Int, "0"));
                case "dbo.syscolumns":
                    return View(Name, "FROM " + a + ".__tsql_columns c",
                        C("name", SysName, "c.name"), C("id", CLS_SqlType.Int, "c.object_id"), C("xtype", TinyInt, "c.system_type_id"), C("length", SmallInt, "c.max_length"),
                        C("colid", SmallInt, "c.column_id"), C("prec", SmallInt, "c.precision"), C("scale", CLS_SqlType.Int, "c.scale"), C("isnullable", CLS_SqlType.Int, "c.is_nullable"));
                case "information_schema.tables":
                    return View(Name, "FROM " + objects + " o WHERE o.type IN ('U', 'V')",
                        C("TABLE_CATALOG", SysName, catalog), C("TABLE_SCHEMA", SysName, "'dbo'"), C("TABLE_NAME", SysName, "o.name"),
                        C("TABLE_TYPE", CLS_SqlType.NVarChar(10), "CASE WHEN o.type = 'U' THEN 'BASE TABLE' ELSE 'VIEW' END"));
                case "information_schema.columns":
                    return View(Name, "FROM " + a + ".__tsql_columns c INNER JOIN " + objects + " o ON o.object_id = c.object_id AND o.type IN ('U', 'V')",
                        C("TABLE_CATALOG", SysName, catalog), C("TABLE_SCHEMA", SysName, "'dbo'"), C("TABLE_NAME", SysName, "o.name"), C("COLUMN_NAME", SysName, "c.name"),
                        C("ORDINAL_POSITION", CLS_SqlType.Int, "c.column_id"), C("COLUMN_DEFAULT", CLS_SqlType.NVarChar(4000), "c.default_definition"),
                        C("IS_NULLABLE", new CLS_SqlType(SqlDbType.VarChar, 3), "CASE WHEN c.is_nullable = 1 THEN 'YES' ELSE 'NO' END"), C("DATA_TYPE", SysName, "c.type_name"),
                        C("CHARACTER_MAXIMUM_LENGTH", CLS_SqlType.Int, "c.char_length"),
                        C("CHARACTER_OCTET_LENGTH", CLS_SqlType.Int, "CASE WHEN c.char_length IS NULL THEN NULL WHEN c.max_length = -1 OR c.char_length >= 1073741823 THEN c.char_length ELSE c.max_length END"),
                        C("NUMERIC_PRECISION", TinyInt, "c.numeric_precision"), C("NUMERIC_PRECISION_RADIX", SmallInt, "CASE WHEN c.numeric_precision IS NULL THEN NULL WHEN c.type_name IN ('float', 'real') THEN 2 ELSE 10 END"),
                        C("NUMERIC_SCALE", CLS_SqlType.Int, "c.numeric_scale"), C("DATETIME_PRECISION", SmallInt, "c.datetime_precision"),
                        C("CHARACTER_SET_NAME", SysName, "CASE WHEN c.collation_name IS NULL THEN NULL WHEN c.type_name IN ('nchar', 'nvarchar', 'ntext', 'xml') THEN 'UNICODE' ELSE 'iso_1' END"),
                        C("COLLATION_NAME", SysName, "c.collation_name"), C("DOMAIN_CATALOG", SysName, "NULL"), C("DOMAIN_SCHEMA", SysName, "NULL"), C("DOMAIN_NAME", SysName, "NULL"));
                case "information_schema.routines":
                    return View(Name, "FROM " + objects + " o LEFT JOIN " + a + ".__tsql_parameters r ON r.object_id = o.object_id AND r.parameter_id = 0 WHERE o.type IN ('P', 'FN', 'TF', 'IF')",
                        C("SPECIFIC_CATALOG", SysName, catalog), C("SPECIFIC_SCHEMA", SysName, "'dbo'"), C("SPECIFIC_NAME", SysName, "o.name"),
                        C("ROUTINE_CATALOG", SysName, catalog), C("ROUTINE_SCHEMA", SysName, "'dbo'"), C("ROUTINE_NAME", SysName, "o.name"),
                        C("ROUTINE_TYPE", CLS_SqlType.NVarChar(20), "CASE WHEN o.type = 'P' THEN 'PROCEDURE' ELSE 'FUNCTION' END"),
                        C("DATA_TYPE", SysName, "CASE WHEN o.type IN ('TF', 'IF') THEN 'TABLE' ELSE r.type_name END"), C("CHARACTER_MAXIMUM_LENGTH", CLS_SqlType.Int, "r.char_length"),
                        C("NUMERIC_PRECISION", TinyInt, "r.numeric_precision"), C("NUMERIC_SCALE", CLS_SqlType.Int, "r.numeric_scale"),
                        C("ROUTINE_BODY", CLS_SqlType.NVarChar(30), "'SQL'"), C("ROUTINE_DEFINITION", CLS_SqlType.NVarChar(4000), "substr(o.definition, 1, 4000)"),
                        C("IS_DETERMINISTIC", CLS_SqlType.NVarChar(10), "'NO'"), C("SQL_DATA_ACCESS", CLS_SqlType.NVarChar(30), "'MODIFIES'"),
                        C("CREATED", CLS_SqlType.DateTime, "o.create_date"), C("LAST_ALTERED", CLS_SqlType.DateTime, "o.modify_date"));
                case "information_schema.parameters":
                    return View(Name, "FROM " + a + ".__tsql_parameters p INNER JOIN " + objects + " o ON o.object_id = p.object_id",
                        C("SPECIFIC_CATALOG", SysName, catalog), C("SPECIFIC_SCHEMA", SysName, "'dbo'"), C("SPECIFIC_NAME", SysName, "o.name"),
                        C("ORDINAL_POSITION", CLS_SqlType.Int, "p.parameter_id"), C("PARAMETER_MODE", CLS_SqlType.NVarChar(10), "CASE WHEN p.parameter_id = 0 THEN 'OUT' WHEN p.is_output = 1 THEN 'INOUT' ELSE 'IN' END"),
                        C("IS_RESULT", CLS_SqlType.NVarChar(10), "CASE WHEN p.parameter_id = 0 THEN 'YES' ELSE 'NO' END"), C("AS_LOCATOR", CLS_SqlType.NVarChar(10), "'NO'"),
                        C("PARAMETER_NAME", SysName, "p.name"), C("DATA_TYPE", SysName, "p.type_name"), C("CHARACTER_MAXIMUM_LENGTH", CLS_SqlType.Int, "p.char_length"),
                        C("CHARACTER_OCTET_LENGTH", CLS_SqlType.Int, "CASE WHEN p.char_length IS NULL THEN NULL WHEN p.max_length = -1 THEN -1 ELSE p.max_length END"),
                        C("NUMERIC_PRECISION", TinyInt, "p.numeric_precision"), C("NUMERIC_PRECISION_RADIX", SmallInt, "CASE WHEN p.numeric_precision IS NULL THEN NULL WHEN p.type_name IN ('float', 'real') THEN 2 ELSE 10 END"),
                        C("NUMERIC_SCALE", CLS_SqlType.Int, "p.numeric_scale"), C("DATETIME_PRECISION", SmallInt, "p.datetime_precision"));
                default:
                    return null;
            }
        }

        /// <summary>
        /// sys.partitions: one partition for each table's heap or index, with the table's rows counted now.
        /// </summary>
        private CLS_TableInfo Partitions(string Alias)
        {
            string a = CLS_Catalog.Quote(Alias);
            List<string> rows = new List<string>();
            using (SqliteCommand command = CLS_Catalog.Command(Connection, string.Format("SELECT o.object_id, o.name, (SELECT group_concat(i.index_id) FROM {0}.__tsql_indexes i WHERE i.object_id = o.object_id) FROM {0}.__tsql_objects o WHERE o.type = 'U'", a)))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    long id = Convert.ToInt64(reader.GetValue(0));
                    string count = "(SELECT count(*) FROM " + a + "." + CLS_Catalog.Quote(Convert.ToString(reader.GetValue(1))) + ")";
                    List<long> indexes = (reader.GetValue(2) as string ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => long.Parse(x, CultureInfo.InvariantCulture)).ToList();
                    if (!indexes.Contains(1))
                    {
                        indexes.Insert(0, 0);
                    }
                    foreach (long index in indexes)
                    {
                        rows.Add(string.Format(CultureInfo.InvariantCulture, "SELECT {0} AS object_id, {1} AS index_id, {2} AS rows", id, index, count));
                    }
                }
            }
            string from = rows.Count == 0 ? "FROM (SELECT 0 AS object_id, 0 AS index_id, 0 AS rows) p WHERE 0" : "FROM (" + string.Join(" UNION ALL ", rows) + ") p";
            return View("partitions", from,
                C("partition_id", CLS_SqlType.BigInt, "p.object_id * 1000 + p.index_id"), C("object_id", CLS_SqlType.Int, "p.object_id"), C("index_id", CLS_SqlType.Int, "p.index_id"),
                C("partition_number", CLS_SqlType.Int, "1"), C("hobt_id", CLS_SqlType.BigInt, "p.object_id * 1000 + p.index_id"), C("rows", CLS_SqlType.BigInt, "p.rows"),
                C("filestream_filegroup_id", SmallInt, "0"), C("data_compression", TinyInt, "0"), C("data_compression_desc", CLS_SqlType.NVarChar(60), "'NONE'"));
        }

        private static string Values(IEnumerable<object[]> Rows, params string[] Names)
        {
            List<string> selects = Rows.Select(row => "SELECT " + string.Join(", ", row.Select((x, i) => SqlLiteral(x) + " AS " + CLS_Catalog.Quote(Names[i])))).ToList();
            return selects.Count == 0
                ? "(SELECT " + string.Join(", ", Names.Select(x => "NULL AS " + CLS_Catalog.Quote(x))) + " WHERE 0)"
                : "(" + string.Join(" UNION ALL ", selects) + ")";
        }

        private static string SqlLiteral(object Value)
        {
            switch (Value)
            {
                case null: return "NULL";
                case DBNull _: return "NULL";
                case string text: return CLS_Catalog.Literal(text);
                case DateTime date: return CLS_Catalog.Literal(CLS_Catalog.Date(date));
                default: return Convert.ToString(Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// sys.databases: the system databases and each database file of the data folder.
        /// </summary>
        private CLS_TableInfo Databases(string Name)
        {
            List<object[]> rows = CLS_Engine.SystemDatabases.Concat(Engine.GetDatabaseNames()).Select(x =>
            {
                Tuple<int, DateTime> info = Engine.GetDatabaseInfo(x);
                return info == null ? null : new object[] { x, info.Item1, info.Item2, RecoveryModelOf(x) };
            }).Where(x => x != null).ToList();
            // compatibility_level is 160 for every database here. SQL Server keeps it per
            // database.
            return View(Name, "FROM " + Values(rows, "name", "database_id", "create_date", "recovery") + " d",
                C("name", SysName, "d.name"), C("database_id", CLS_SqlType.Int, "d.database_id"), C("source_database_id", CLS_SqlType.Int, "NULL"),
                C("owner_sid", CLS_SqlType.VarBinaryMax, "NULL"), C("create_date", CLS_SqlType.DateTime, "d.create_date"), C("compatibility_level", TinyInt, "160"),
                C("collation_name", SysName, "'" + CLS_Catalog.DefaultCollation + "'"), C("user_access", TinyInt, "0"), C("user_access_desc", CLS_SqlType.NVarChar(60), "'MULTI_USER'"),
                C("is_read_only", CLS_SqlType.Bit, "0"), C("state", TinyInt, "0"), C("state_desc", CLS_SqlType.NVarChar(60), "'ONLINE'"),
                C("recovery_model", TinyInt, "CASE d.recovery WHEN 'FULL' THEN 1 WHEN 'BULKLOGGED' THEN 2 ELSE 3 END"),
                C("recovery_model_desc", CLS_SqlType.NVarChar(60), "CASE d.recovery WHEN 'BULKLOGGED' THEN 'BULK_LOGGED' ELSE d.recovery END"),
                C("dbid", SmallInt, "d.database_id"), C("crdate", CLS_SqlType.DateTime, "d.create_date"));
        }

        /// <summary>
        /// sys.master_files, sys.database_files: each database's data file (its SQLite file) and log
        /// (SQLite's write-ahead log), sized in 8 KB pages.
        /// </summary>
        private CLS_TableInfo Files(string Name, List<string> Databases)
        {
            List<object[]> rows = new List<object[]>();
            foreach (string database in Databases)
            {
                Tuple<int, DateTime> info = Engine.GetDatabaseInfo(database);
                string file = Engine.GetDatabaseFile(database);
                if (info == null || file == null)
                {
                    continue;
                }
                rows.Add(new object[] { info.Item1, 1, 0, "ROWS", database, file, Pages(file) });
                rows.Add(new object[] { info.Item1, 2, 1, "LOG", database + "_log", file + "-wal", Pages(file + "-wal") });
            }
            return View(Name, "FROM " + Values(rows, "database_id", "file_id", "type", "type_desc", "name", "physical_name", "size") + " f",
                C("database_id", CLS_SqlType.Int, "f.database_id"), C("file_id", CLS_SqlType.Int, "f.file_id"), C("type", TinyInt, "f.type"), C("type_desc", CLS_SqlType.NVarChar(60), "f.type_desc"),
                C("data_space_id", CLS_SqlType.Int, "CASE WHEN f.type = 0 THEN 1 ELSE 0 END"), C("name", SysName, "f.name"), C("physical_name", CLS_SqlType.NVarChar(260), "f.physical_name"),
                C("state", TinyInt, "0"), C("state_desc", CLS_SqlType.NVarChar(60), "'ONLINE'"), C("size", CLS_SqlType.Int, "f.size"), C("max_size", CLS_SqlType.Int, "-1"),
                C("growth", CLS_SqlType.Int, "8192"), C("is_percent_growth", CLS_SqlType.Bit, "0"));
        }

        private static long Pages(string File) => System.IO.File.Exists(File) ? (new FileInfo(File).Length + 8191) / 8192 : 0;

        private CLS_TableInfo LogSpace(string Alias)
        {
            string database = DatabaseNameOf(Alias);
            string file = Engine.GetDatabaseFile(database) + "-wal";
            long size = File.Exists(file) ? new FileInfo(file).Length : 0;
            int id = Engine.GetDatabaseInfo(database)?.Item1 ?? 0;
            return View("dm_db_log_space_usage", string.Format(CultureInfo.InvariantCulture, "FROM (SELECT {0} AS database_id, {1} AS size) l", id, size),
                C("database_id", CLS_SqlType.Int, "l.database_id"), C("total_log_size_in_bytes", CLS_SqlType.BigInt, "l.size"), C("used_log_space_in_bytes", CLS_SqlType.BigInt, "l.size"),
                C("used_log_space_in_percent", new CLS_SqlType(SqlDbType.Real), "CASE WHEN l.size = 0 THEN 0.0 ELSE 100.0 END"), C("log_space_in_bytes_since_last_backup", CLS_SqlType.BigInt, "l.size"));
        }

        #region Catalog functions

        /// <summary>
        /// tsql_catalog('NAME', args...): Args[0] is the name; the function's arguments follow, as
        /// SQLite holds them; the result is as SQLite keeps it.
        /// </summary>
        internal object CatalogFunction(string Name, object[] Args)
        {
            object Arg(int i) => i < Args.Length ? Args[i] ?? DBNull.Value : DBNull.Value;
            string Text(int i) => Arg(i) is DBNull ? null : Convert.ToString(Arg(i), CultureInfo.InvariantCulture);
            long? Number(int i) => Arg(i) is DBNull ? (long?)null : Convert.ToInt64(CLS_SqlType.BigInt.FromStorage(Arg(i)));
            object Result(object Value) => Value ?? DBNull.Value;
            switch (Name.ToUpperInvariant())
            {
                case "OBJECT_ID":
                    return Result(ObjectIdOf(Text(1), Text(2)));
                case "OBJECT_NAME":
                    return Result(Number(1) is long id ? ObjectById(id, Number(2))?.Item2 : null);
                case "OBJECT_DEFINITION":
                    {
                        long? moduleId = Number(1);
                        Tuple<string, string> module = moduleId > 0 ? ObjectById(moduleId.Value, null) : null;
                        return Result(module == null ? null : FindObject(null, module.Item2)?.Definition);
                    }
                case "OBJECT_SCHEMA_NAME":
                    return Result(Number(1) is long schemaObject && ObjectById(schemaObject, Number(2)) != null ? "dbo" : null);
                case "SCHEMA_NAME":
                    switch (Args.Length > 1 ? Number(1) : 1)
                    {
                        case 1: return "dbo";
                        case 2: return "guest";
                        case 3: return "INFORMATION_SCHEMA";
                        case 4: return "sys";
                        default: return DBNull.Value;
                    }
                case "SCHEMA_ID":
                    switch ((Args.Length > 1 ? Text(1) : "dbo")?.ToLowerInvariant())
                    {
                        case "dbo": return 1L;
                        case "guest": return 2L;
                        case "information_schema": return 3L;
                        case "sys": return 4L;
                        default: return DBNull.Value;
                    }
                case "DB_ID":
                    return Result((long?)Engine.GetDatabaseInfo(Args.Length > 1 ? Text(1) ?? "" : Database)?.Item1);
                case "DB_NAME":
                    return Result(Args.Length > 1 ? Number(1) is long database ? Engine.GetDatabaseName((int)database) : null : Database);
                case "COL_LENGTH":
                    {
                        CLS_ObjectMeta table = Text(1) == null ? null : ResolveTable(CLS_Names.Parse(Text(1)));
                        CLS_ColumnMeta column = Text(2) == null ? null : table?.GetColumn(Text(2));
                        return column == null ? DBNull.Value : (object)(long)CLS_TypeInfo.Of(column.Type, column.TypeName).MaxLength;
                    }
                case "COL_NAME":
                    return Result(Number(1) is long tableId && Number(2) is long columnId ? ObjectMetaById(tableId)?.Columns.FirstOrDefault(x => x.ColumnId == columnId)?.Name : null);
                case "COLUMNPROPERTY":
                    return Result(ColumnProperty(Number(1), Text(2), Text(3)));
                case "OBJECTPROPERTY":
                case "OBJECTPROPERTYEX":
                    return Result(ObjectProperty(Number(1), Text(2)));
                case "TYPE_ID":
                    return Result((long?)CLS_TypeInfo.SystemTypes().FirstOrDefault(x => x.Name.Equals(Text(1) ?? "", StringComparison.OrdinalIgnoreCase))?.SystemTypeId);
                case "TYPE_NAME":
                    return Result(CLS_TypeInfo.SystemTypes().FirstOrDefault(x => x.SystemTypeId == Number(1) && x.Name != "sysname")?.Name ?? (Number(1) == 256 ? "sysname" : null));
                case "IDENT_CURRENT":
                case "IDENT_SEED":
                case "IDENT_INCR":
                    {
                        CLS_ObjectMeta table = Text(1) == null ? null : ResolveTable(CLS_Names.Parse(Text(1)));
                        CLS_ColumnMeta identity = table?.IdentityColumn;
                        if (identity == null)
                        {
                            return DBNull.Value;
                        }
                        if (Name.Equals("IDENT_SEED", StringComparison.OrdinalIgnoreCase))
                        {
                            // IDENT_SEED, IDENT_INCR and IDENT_CURRENT return a double here, where
                            // SQL Server returns a numeric with scale 0.
                            return (double)identity.Seed;
                        }
                        if (Name.Equals("IDENT_INCR", StringComparison.OrdinalIgnoreCase))
                        {
                            return (double)identity.Increment;
                        }
                        object last = CLS_Catalog.Scalar(Connection, string.Format("SELECT seq FROM {0}.sqlite_sequence WHERE name = @p0", CLS_Catalog.Quote(table.Schema)), table.SqliteTable);
                        return last == null || last is DBNull ? (double)identity.Seed : Convert.ToDouble(last, CultureInfo.InvariantCulture);
                    }
                case "SERVERPROPERTY":
                    return Result(ServerProperty(Text(1)));
                case "DATABASEPROPERTYEX":
                    return Result(DatabaseProperty(Text(1), Text(2)));
                default:
                    throw new CLS_SqlError(195, string.Format("'{0}' is not a recognized built-in function name.", Name));
            }
        }

        /// <summary>
        /// OBJECT_ID: the object a name reaches ('t', 'dbo.t', 'db..t', 'tempdb..#t'), of the type
        /// asked for when one is.
        /// </summary>
        private object ObjectIdOf(string Name, string Type)
        {
            if (string.IsNullOrWhiteSpace(Name))
            {
                return null;
            }
            SchemaObjectName name = CLS_Names.Parse(Name);
            string baseName = name.BaseIdentifier.Value;
            string type = Type?.Trim().ToUpperInvariant();
            // A bare '#t' finds the session's temp table here. In SQL Server, OBJECT_ID('#t') run
            // from a user database gives NULL unless the name is written as 'tempdb..#t'.
            if (baseName.StartsWith("#"))
            {
                return TempTables.TryGetValue(baseName, out CLS_ObjectMeta temp) && (type == null || type == "U") ? (object)temp.ObjectId : null;
            }
            string schema = name.SchemaIdentifier?.Value;
            // A schema other than dbo gives null here. SQL Server looks the object up in that
            // schema.
            if (!string.IsNullOrEmpty(schema) && !schema.Equals("dbo", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string alias = SchemaOf(name.DatabaseIdentifier?.Value);
            Tuple<long, string> found = alias == null ? null : CLS_Catalog.FindAny(Connection, alias, baseName);
            return found == null || type != null && found.Item2 != type ? null : (object)found.Item1;
        }

        /// <summary>
        /// An object of the current (or given) database by id: its type and name.
        /// </summary>
        private Tuple<string, string> ObjectById(long Id, long? DatabaseId)
        {
            if (Id < 0)
            {
                CLS_ObjectMeta temp = TempTables.Values.FirstOrDefault(x => x.ObjectId == Id);
                return temp == null ? null : Tuple.Create("U", temp.Name);
            }
            string alias = DatabaseId == null ? SchemaOf(null) : SchemaOf(Engine.GetDatabaseName((int)DatabaseId.Value));
            if (alias == null)
            {
                return null;
            }
            using (SqliteCommand command = CLS_Catalog.Command(Connection, string.Format("SELECT type, name FROM {0}.__tsql_objects WHERE object_id = @p0", CLS_Catalog.Quote(alias)), Id))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                return reader.Read() ? Tuple.Create(Convert.ToString(reader.GetValue(0)).Trim(), Convert.ToString(reader.GetValue(1))) : null;
            }
        }

        private CLS_ObjectMeta ObjectMetaById(long Id)
        {
            if (Id < 0)
            {
                return TempTables.Values.FirstOrDefault(x => x.ObjectId == Id);
            }
            Tuple<string, string> found = ObjectById(Id, null);
            return found == null ? null : FindObject(null, found.Item2);
        }

        private object ColumnProperty(long? Id, string Column, string Property)
        {
            CLS_ColumnMeta column = Id == null || Column == null ? null : ObjectMetaById(Id.Value)?.GetColumn(Column);
            if (column == null)
            {
                return null;
            }
            CLS_TypeInfo info = CLS_TypeInfo.Of(column.Type, column.TypeName);
            switch ((Property ?? "").ToLowerInvariant())
            {
                case "columnid": return (long)column.ColumnId;
                case "allowsnull": return column.Nullable ? 1L : 0L;
                case "isidentity": return column.Identity ? 1L : 0L;
                case "iscomputed": return 0L;
                case "precision": return (long)(info.CharLength is int length ? length : info.Precision);
                case "scale": return info.NumericScale is int scale ? (object)(long)scale : null;
                default: return null;
            }
        }

        private object ObjectProperty(long? Id, string Property)
        {
            Tuple<string, string> found = Id == null ? null : ObjectById(Id.Value, null);
            if (found == null)
            {
                return null;
            }
            string type = found.Item1;
            switch ((Property ?? "").ToLowerInvariant())
            {
                case "isusertable":
                case "istable": return type == "U" ? 1L : 0L;
                case "isview": return type == "V" ? 1L : 0L;
                case "isprocedure": return type == "P" ? 1L : 0L;
                case "isscalarfunction": return type == "FN" ? 1L : 0L;
                case "istablefunction": return type == "TF" || type == "IF" ? 1L : 0L;
                case "isinlinefunction": return type == "IF" ? 1L : 0L;
                case "isprimarykey": return type == "PK" ? 1L : 0L;
                case "isconstraint": return type == "PK" || type == "UQ" ? 1L : 0L;
                case "ismsshipped": return 0L;
                case "tablehasidentity": return type == "U" && ObjectMetaById(Id.Value)?.IdentityColumn != null ? 1L : 0L;
                case "tablehasprimarykey": return type == "U" && ObjectMetaById(Id.Value)?.Indexes.Any(x => x.PrimaryKey) == true ? 1L : 0L;
                default: return null;
            }
        }

        /// <summary>
        /// SERVERPROPERTY: what this server is (the replacement, not an edition with SQL Server
        /// Express's size limit).
        /// </summary>
        private object ServerProperty(string Property)
        {
            switch ((Property ?? "").ToLowerInvariant())
            {
                case "edition": return "SQL Server's replacement on SQLite (64-bit)";
                case "engineedition": return 2L;
                case "productversion": return "16.0.1000.6";
                case "productlevel": return "RTM";
                case "machinename":
                case "servername":
                case "computernamephysicalnetbios": return Environment.MachineName;
                case "instancename": return null;
                case "collation": return CLS_Catalog.DefaultCollation;
                case "isintegratedsecurityonly": return 0L;
                case "processid": return (long)System.Diagnostics.Process.GetCurrentProcess().Id;
                default: return null;
            }
        }

        private object DatabaseProperty(string Name, string Property)
        {
            if (Name == null || Engine.GetDatabaseInfo(Name) == null)
            {
                return null;
            }
            switch ((Property ?? "").ToLowerInvariant())
            {
                case "recovery": return RecoveryModelOf(Name);
                case "status": return "ONLINE";
                case "updateability": return "READ_WRITE";
                case "useraccess": return "MULTI_USER";
                case "collation": return CLS_Catalog.DefaultCollation;
                case "version": return 957L;
                default: return null;
            }
        }

        #endregion

        #region System procedures and functions

        /// <summary>
        /// The system procedures the project calls: sp_executesql, sp_refreshsqlmodule, sp_spaceused of
        /// a table (its pages, as SQLite's dbstat counts them).
        /// </summary>
        private bool TrySystemProcedure(SchemaObjectName Name, List<CLS_Argument> Arguments, out int Status)
        {
            Status = 0;
            string schema = Name.SchemaIdentifier?.Value;
            if (!string.IsNullOrEmpty(schema) && !schema.Equals("sys", StringComparison.OrdinalIgnoreCase) && !schema.Equals("dbo", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            string Text(CLS_Argument Argument) => Argument == null || Argument.Value is DBNull ? null : Convert.ToString(CLS_SqlType.NVarCharMax.FromStorage(Argument.Value), CultureInfo.InvariantCulture);
            CLS_Argument Named(string ParameterName, int Position) =>
                Arguments.FirstOrDefault(x => ParameterName.Equals(x.Name, StringComparison.OrdinalIgnoreCase)) ?? (Position < Arguments.Count && Arguments[Position].Name == null ? Arguments[Position] : null);
            switch (Name.BaseIdentifier.Value.ToLowerInvariant())
            {
                case "sp_executesql":
                    {
                        CLS_Argument statement = Named("@stmt", 0) ?? throw new CLS_SqlError(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
                        CLS_Argument declarations = Named("@params", 1);
                        List<CLS_Argument> values = Arguments.Where(x => x != statement && x != declarations).ToList();
                        RunDynamic(Text(statement) ?? "", values, Text(declarations));
                        return true;
                    }
                case "sp_refreshsqlmodule":
                    {
                        string text = Text(Named("@name", 0)) ?? "";
                        SchemaObjectName module = CLS_Names.Parse(text);
                        CLS_ObjectMeta meta = FindObject(module.DatabaseIdentifier?.Value, module.BaseIdentifier.Value);
                        if (meta == null || meta.Type == "U")
                        {
                            throw new CLS_SqlError(15165, string.Format("Could not find object '{0}' or you do not have permission.", text));
                        }
                        Engine.Parse(meta.Definition);
                        CLS_Catalog.Execute(Connection, string.Format("UPDATE {0}.__tsql_objects SET modify_date = @p1 WHERE object_id = @p0", CLS_Catalog.Quote(meta.Schema)), meta.ObjectId, CLS_Catalog.Date(DateTime.Now));
                        return true;
                    }
                case "sp_spaceused":
                    {
                        string text = Text(Named("@objname", 0));
                        if (text == null)
                        {
                            throw new CLS_SqlError(50000, "SQL Server's replacement takes sp_spaceused of a table only.");
                        }
                        CLS_ObjectMeta meta = ResolveTable(CLS_Names.Parse(text));
                        if (meta == null || meta.Type != "U")
                        {
                            throw new CLS_SqlError(15009, string.Format("The object '{0}' does not exist in database '{1}' or is invalid for this operation.", text, Database));
                        }
                        string q = CLS_Catalog.Quote(meta.Schema);
                        long rows = RowsOf(meta);
                        long data = Convert.ToInt64(CLS_Catalog.Scalar(Connection, string.Format("SELECT ifnull(sum(pgsize), 0) FROM dbstat({0}) WHERE name = @p0", CLS_Catalog.Literal(meta.Schema)), meta.SqliteTable));
                        long indexes = Convert.ToInt64(CLS_Catalog.Scalar(Connection, string.Format("SELECT ifnull(sum(pgsize), 0) FROM dbstat({0}) WHERE name IN (SELECT name FROM {1}.sqlite_master WHERE type = 'index' AND tbl_name = @p0)",
                            CLS_Catalog.Literal(meta.Schema), q), meta.SqliteTable));
                        string Kb(long Bytes) => (Bytes / 1024).ToString(CultureInfo.InvariantCulture) + " KB";
                        Sink.BeginResult(new List<CLS_Column>
                        {
                            new CLS_Column("name", SysName), new CLS_Column("rows", new CLS_SqlType(SqlDbType.Char, 20)), new CLS_Column("reserved", new CLS_SqlType(SqlDbType.VarChar, 18)),
                            new CLS_Column("data", new CLS_SqlType(SqlDbType.VarChar, 18)), new CLS_Column("index_size", new CLS_SqlType(SqlDbType.VarChar, 18)), new CLS_Column("unused", new CLS_SqlType(SqlDbType.VarChar, 18))
                        });
                        // reserved is data plus index_size, and unused is always '0 KB' here. SQL
                        // Server's reserved also counts pages that are allocated but unused.
                        Sink.Row(new object[] { meta.Name, rows.ToString(CultureInfo.InvariantCulture).PadRight(20), Kb(data + indexes), Kb(data), Kb(indexes), "0 KB" });
                        Sink.StatementDone(NoCount ? (long?)null : 1);
                        return true;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// A table function a statement reads: run with its arguments, its rows kept in a temporary
        /// table; null for a built-in the translator takes (STRING_SPLIT...).
        /// </summary>
        private CLS_ObjectMeta RunTableFunction(SchemaObjectFunctionTableReference Reference)
        {
            SchemaObjectName name = Reference.SchemaObject;
            string schema = name.SchemaIdentifier?.Value;
            string baseName = name.BaseIdentifier.Value;
            if ("sys".Equals(schema, StringComparison.OrdinalIgnoreCase) && baseName.Equals("dm_os_volume_stats", StringComparison.OrdinalIgnoreCase))
            {
                return VolumeStats(Reference);
            }
            if (!string.IsNullOrEmpty(schema) && !schema.Equals("dbo", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            CLS_ObjectMeta function = FindObject(name.DatabaseIdentifier?.Value, baseName);
            if (function == null || function.Type != "TF" && function.Type != "IF" || string.IsNullOrEmpty(schema) && (baseName.Equals("STRING_SPLIT", StringComparison.OrdinalIgnoreCase) || baseName.Equals("OPENJSON", StringComparison.OrdinalIgnoreCase)))
            {
                return null;
            }
            List<CLS_Argument> arguments = Reference.Parameters.Select(x =>
            {
                object value = Evaluate(x, out CLS_SqlType type);
                return new CLS_Argument { Value = value, Type = type };
            }).ToList();
            CLS_ParsedScript source = Engine.Parse(function.Definition);
            FunctionStatementBody body = (FunctionStatementBody)source.Script.Batches[0].Statements[0];
            CLS_Frame frame = NewFrame(source, function.Name);
            frame.IsModule = true;
            BindParameters(function.Name, body.Parameters, arguments, frame);
            CLS_ObjectMeta table;
            CLS_Frame saved = Frame;
            if (body.ReturnType is TableValuedFunctionReturnType returns)
            {
                Frame = frame;
                try
                {
                    DeclareTable(returns.DeclareTableVariableBody, returns);
                    CLS_Variable variable = frame.Variables[returns.DeclareTableVariableBody.VariableName.Value];
                    variable.KeepTable = true;
                    table = variable.Table;
                }
                finally
                {
                    Frame = saved;
                }
                RunSilently(() => RunFrame(frame, body.StatementList?.Statements ?? new List<TSqlStatement>()));
            }
            else
            {
                SelectStatement select = ((SelectFunctionReturnType)body.ReturnType).SelectStatement;
                Frame = frame;
                try
                {
                    CLS_SqliteCommand query = CLS_Translator.TranslateQuery(select.QueryExpression, select.WithCtesAndXmlNamespaces, this);
                    table = new CLS_ObjectMeta { ObjectId = NextTempId--, Name = "@" + function.Name, Type = "U", Schema = "temp", SqliteTable = "@" + function.Name + "~" + frame.Id, Database = "tempdb", IsTemp = true };
                    for (int i = 0; i < query.Columns.Count; i++)
                    {
                        table.Columns.Add(new CLS_ColumnMeta { ColumnId = i + 1, Name = query.Columns[i].Name, Type = query.Columns[i].Type });
                    }
                    CreateTable(table);
                    RunNonQuery(new CLS_SqliteCommand { Sql = string.Format("INSERT INTO {0} ({1}) {2}", table.QualifiedName, string.Join(", ", table.Columns.Select(x => CLS_Catalog.Quote(x.Name))), query.Sql), Variables = query.Variables });
                }
                finally
                {
                    Frame = saved;
                    EndFrame(frame);
                }
            }
            table.Name = baseName;
            return table;
        }

        /// <summary>
        /// A function's body runs without reporting to the client.
        /// </summary>
        private void RunSilently(Action Work)
        {
            ICLS_ResultSink saved = Sink;
            Sink = CLS_SilentSink.Instance;
            long rowCount = RowCount;
            try
            {
                Work();
            }
            finally
            {
                Sink = saved;
                RowCount = rowCount;
            }
        }

        /// <summary>
        /// sys.dm_os_volume_stats(database_id, file_id): the disk that holds the database's file.
        /// </summary>
        private CLS_ObjectMeta VolumeStats(SchemaObjectFunctionTableReference Reference)
        {
            object database = Reference.Parameters.Count > 0 ? Evaluate(Reference.Parameters[0], out _) : DBNull.Value;
            object fileId = Reference.Parameters.Count > 1 ? Evaluate(Reference.Parameters[1], out _) : DBNull.Value;
            string name = database is DBNull ? null : Engine.GetDatabaseName(Convert.ToInt32(CLS_SqlType.Int.FromStorage(database)));
            string file = name == null ? null : Engine.GetDatabaseFile(name);
            CLS_ObjectMeta table = new CLS_ObjectMeta { ObjectId = NextTempId--, Name = "dm_os_volume_stats", Type = "U", Schema = "temp", SqliteTable = "@dm_os_volume_stats~" + (++NextFrameId), Database = "tempdb", IsTemp = true };
            string[] names = { "database_id", "file_id", "volume_mount_point", "volume_id", "logical_volume_name", "file_system_type", "total_bytes", "available_bytes" };
            CLS_SqlType[] types = { CLS_SqlType.Int, CLS_SqlType.Int, CLS_SqlType.NVarChar(512), CLS_SqlType.NVarChar(512), CLS_SqlType.NVarChar(512), CLS_SqlType.NVarChar(512), CLS_SqlType.BigInt, CLS_SqlType.BigInt };
            for (int i = 0; i < names.Length; i++)
            {
                table.Columns.Add(new CLS_ColumnMeta { ColumnId = i + 1, Name = names[i], Type = types[i] });
            }
            CreateTable(table);
            if (file != null && !(fileId is DBNull))
            {
                string path = Convert.ToInt32(CLS_SqlType.Int.FromStorage(fileId)) == 2 ? file + "-wal" : file;
                DriveInfo drive = DriveInfo.GetDrives().Where(x => x.IsReady && Path.GetFullPath(path).StartsWith(x.RootDirectory.FullName, StringComparison.Ordinal))
                    .OrderByDescending(x => x.RootDirectory.FullName.Length).FirstOrDefault();
                // When no ready drive holds the file, the table stays empty here. SQL Server gives
                // a row for each valid database and file id.
                if (drive != null)
                {
                    CLS_Catalog.Execute(Connection, string.Format("INSERT INTO {0} VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", table.QualifiedName),
                        Convert.ToInt64(CLS_SqlType.BigInt.FromStorage(database)), Convert.ToInt64(CLS_SqlType.BigInt.FromStorage(fileId)), drive.RootDirectory.FullName, drive.Name,
                        drive.VolumeLabel, drive.DriveFormat, drive.TotalSize, drive.AvailableFreeSpace);
                }
            }
            return table;
        }

        /// <summary>
        /// tsql_udf: a scalar user function run with its arguments (as SQLite holds them); its
        /// RETURN value, as SQLite keeps it.
        /// </summary>
        internal object InvokeFunction(string Key, object[] Args)
        {
            int dot = Key.IndexOf('.');
            CLS_ObjectMeta function = dot < 0 ? null : FindObject(Key.Substring(0, dot), Key.Substring(dot + 1));
            if (function == null || function.Type != "FN")
            {
                throw new CLS_SqlError(4121, string.Format("Cannot find either column \"dbo\" or the user-defined function or aggregate \"{0}\", or the name is ambiguous.", Key));
            }
            CLS_ParsedScript source = Engine.Parse(function.Definition);
            FunctionStatementBody body = (FunctionStatementBody)source.Script.Batches[0].Statements[0];
            CLS_SqlType returns = function.Parameters.First(x => x.Name == "").Type;
            if (Args.Length != body.Parameters.Count)
            {
                throw new CLS_SqlError(313, string.Format("An insufficient number of arguments were supplied for the procedure or function dbo.{0}.", function.Name));
            }
            CLS_Frame frame = NewFrame(source, function.Name);
            frame.IsModule = true;
            frame.ReturnType = returns;
            BindParameters(function.Name, body.Parameters, Args.Select(x => new CLS_Argument { Value = x ?? DBNull.Value }).ToList(), frame);
            RunSilently(() => RunFrame(frame, body.StatementList?.Statements ?? new List<TSqlStatement>()));
            object value = returns.ToStorage(frame.ReturnValue ?? DBNull.Value);
            return value is DBNull ? null : value;
        }

        #endregion
    }
}

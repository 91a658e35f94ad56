// Part of SQL Server's replacement (stubs/SqlServer): what the translation of a statement into
// SQLite asks of the session that runs it: the tables, views, temporary tables, table variables and
// catalog views a name reaches, the variables declared, and the user functions.
using System.Collections.Generic;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer
{
    public interface ICLS_Context
    {
        /// <summary>
        /// The session's current database.
        /// </summary>
        string Database { get; }

        /// <summary>
        /// SET NO_BROWSETABLE ON: a SELECT's columns that read a table name it and their column
        /// there, and the primary key columns it didn't select are added as hidden columns.
        /// </summary>
        bool NoBrowseTable { get; }

        /// <summary>
        /// The table, view, temporary table (#x), catalog view (sys.tables, INFORMATION_SCHEMA.COLUMNS)
        /// or table variable (@t) a name reaches, as written (db.schema.name, schema.name or name);
        /// null when there is none.
        /// </summary>
        CLS_TableInfo GetTable(SchemaObjectName Name);

        /// <summary>
        /// The declared type of a variable or parameter (@name), null when none is declared; the
        /// system variables (@@ROWCOUNT, @@IDENTITY, @@ERROR, @@TRANCOUNT, @@FETCH_STATUS, ...) too.
        /// </summary>
        CLS_SqlType GetVariableType(string Name);

        /// <summary>
        /// A scalar user function (CREATE FUNCTION) by name, null when there is none.
        /// </summary>
        CLS_FunctionInfo GetFunction(SchemaObjectName Name);
    }

    /// <summary>
    /// A table as the SQLite statement names it, with its columns as SQL Server declares them.
    /// </summary>
    public sealed class CLS_TableInfo
    {
        /// <summary>
        /// What the SQLite statement writes for it: a quoted, qualified name ("main"."DBENC1",
        /// "temp"."#t", "db2"."dbMaestra") or, for a catalog view, a parenthesized query.
        /// </summary>
        public string SqliteName { get; set; }
        public string Name { get; set; }
        public List<CLS_Column> Columns { get; set; } = new List<CLS_Column>();
        /// <summary>
        /// A catalog view or a view: it can be read, not written.
        /// </summary>
        public bool ReadOnly { get; set; }
    }

    /// <summary>
    /// A scalar user function: the translation calls it as tsql_udf('Key', arguments...), which the
    /// session runs.
    /// </summary>
    public sealed class CLS_FunctionInfo
    {
        public string Key { get; set; }
        public CLS_SqlType ReturnType { get; set; }
        public List<CLS_SqlType> ParameterTypes { get; set; } = new List<CLS_SqlType>();
    }

    /// <summary>
    /// One SQLite statement the translation made of a T-SQL statement or expression.
    /// </summary>
    public sealed class CLS_SqliteCommand
    {
        public string Sql { get; set; }

        /// <summary>
        /// The variables (@name, as the statement writes them) that the statement binds as SQLite
        /// parameters of the same name; each is bound as its declared type's ToStorage.
        /// </summary>
        public List<string> Variables { get; set; } = new List<string>();

        /// <summary>
        /// The columns of what the statement returns, typed as SQL Server types them; each value
        /// read back goes through its column's Type.FromStorage. Null when it returns nothing.
        /// </summary>
        public List<CLS_Column> Columns { get; set; }

        /// <summary>
        /// SELECT @a = x, @b = y: the variable each column goes into (the last row's values); no
        /// result set goes to the client then.
        /// </summary>
        public List<string> AssignTo { get; set; }

        /// <summary>
        /// SELECT ... INTO name: the table the session creates from Columns and fills with the rows.
        /// </summary>
        public SchemaObjectName IntoTable { get; set; }

        /// <summary>
        /// An INSERT, UPDATE, DELETE or MERGE step: its rows count as affected (@@ROWCOUNT). An
        /// OUTPUT clause makes it return rows too (RETURNING), described by Columns.
        /// </summary>
        public bool IsModification { get; set; }

        /// <summary>
        /// The table an INSERT adds rows to (for SCOPE_IDENTITY and IDENTITY_INSERT); null otherwise.
        /// </summary>
        public CLS_TableInfo InsertTable { get; set; }
    }
}

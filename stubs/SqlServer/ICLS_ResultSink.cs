// Part of SQL Server's replacement (stubs/SqlServer): where a session hands what a request yields,
// in the order SQL Server sends it; the protocol layer turns each call into its TDS tokens.
using System.Collections.Generic;

namespace SqlServer
{
    public interface ICLS_ResultSink
    {
        /// <summary>
        /// A result set begins (COLMETADATA).
        /// </summary>
        void BeginResult(IList<CLS_Column> Columns);

        /// <summary>
        /// A row of the current result set: one CLR value of its column's type, or DBNull, a column.
        /// </summary>
        void Row(object[] Values);

        /// <summary>
        /// A statement that SQL Server reports is done: a SELECT (with its rows) or an INSERT,
        /// UPDATE, DELETE or MERGE (rows affected). RowCount is null under SET NOCOUNT ON.
        /// </summary>
        void StatementDone(long? RowCount);

        /// <summary>
        /// A PRINT, or a RAISERROR of severity 10 or less (INFO).
        /// </summary>
        void Message(string Text);

        /// <summary>
        /// An error that ended the request (ERROR).
        /// </summary>
        void Error(CLS_SqlError Error);

        /// <summary>
        /// USE changed the session's database (ENVCHANGE).
        /// </summary>
        void DatabaseChanged(string OldDatabase, string NewDatabase);
    }
}

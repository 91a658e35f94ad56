// Part of SQL Server's replacement (stubs/SqlServer): what the protocol layer asks of one client
// connection's session (its database, variables, temporary tables and transaction).
using System;
using System.Collections.Generic;

namespace SqlServer
{
    public interface ICLS_Session : IDisposable
    {
        /// <summary>
        /// The session's current database.
        /// </summary>
        string Database { get; }

        /// <summary>
        /// The open transaction's descriptor, 0 when none is open.
        /// </summary>
        long TransactionDescriptor { get; }

        /// <summary>
        /// SET NO_BROWSETABLE ON: each result set goes with its columns' tables and keys (TABNAME,
        /// COLINFO), as SqlDataReader's KeyInfo asks.
        /// </summary>
        bool NoBrowseTable { get; }

        /// <summary>
        /// A SQL batch: every statement's results go to the sink; an error that ends the batch is
        /// handed to Sink.Error and not thrown.
        /// </summary>
        void ExecuteBatch(string Sql, ICLS_ResultSink Sink);

        /// <summary>
        /// sp_executesql: the statement with its declared parameters; output parameters get their
        /// value back in Value.
        /// </summary>
        void ExecuteSql(string Sql, IList<CLS_Parameter> Parameters, ICLS_ResultSink Sink);

        /// <summary>
        /// A stored procedure called by name (CommandType.StoredProcedure); returns its return
        /// status; output parameters get their value back in Value.
        /// </summary>
        int ExecuteProcedure(string Name, IList<CLS_Parameter> Parameters, ICLS_ResultSink Sink);

        /// <summary>
        /// The transaction manager's requests (SqlTransaction); each throws CLS_SqlError when it
        /// can't be done.
        /// </summary>
        void BeginTransaction();
        void CommitTransaction();
        void RollbackTransaction();

        /// <summary>
        /// The columns of a table, as INSERT BULK (SqlBulkCopy) needs them; throws CLS_SqlError 208
        /// when there is no such table.
        /// </summary>
        IList<CLS_Column> GetTableColumns(string Table);

        /// <summary>
        /// The rows of a bulk load (BulkLoad after INSERT BULK), each value of its column's type or
        /// DBNull, into the named columns of the table; returns the rows added.
        /// </summary>
        long BulkInsert(string Table, IList<CLS_Column> Columns, IList<object[]> Rows);

        /// <summary>
        /// The pooled connection is reused (RESETCONNECTION): temporary tables and SET options go,
        /// an open transaction is rolled back, the database is the login's again.
        /// </summary>
        void Reset();
    }
}

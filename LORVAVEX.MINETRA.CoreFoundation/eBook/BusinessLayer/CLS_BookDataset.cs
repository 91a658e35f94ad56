using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    /// <summary>
    /// The documents of a book loaded for editing: HeaderTable holds the header rows that meet the
    /// filter and DetailsTable their detail rows (joined by row_guid / parent_row_guid). Update
    /// writes the added, changed and deleted rows back to the book's tables.
    /// </summary>
    public class CLS_BookDataset
    {
        private readonly SqlDataAdapter HeaderAdapter;
        private readonly SqlDataAdapter DetailsAdapter;

        public string ConnectionString { get; private set; }
        public DataTable HeaderTable { get; private set; }
        public DataTable DetailsTable { get; private set; }

        /// <param name="IdBook">Key of the book (dbconf_bloq.cve_bloq).</param>
        /// <param name="Filter">Condition on the header rows; empty loads them all.</param>
        /// <param name="OrderBy">Order of the header rows; empty keeps the table's.</param>
        /// <param name="IncludeDetails">Also load the detail rows of those headers.</param>
        /// <summary>
        /// The header rows of the active book of that name that meet the filter.
        /// </summary>
        public CLS_BookDataset(string BookName, string Filter)
            : this(new LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Book().GetBookId(BookName), Filter, "", false)
        {
        }

        /// <summary>
        /// The header rows of the active book of that name, in the database of that connection,
        /// that meet the filter.
        /// </summary>
        public CLS_BookDataset(string BookName, string Filter, string OrderBy, string ConnectionString)
            : this(new LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer.CLS_Book { ConnectionString = ConnectionString }.GetBookId(BookName), Filter, OrderBy, false, ConnectionString)
        {
        }

        public CLS_BookDataset(int IdBook, string Filter, string OrderBy, bool IncludeDetails)
            : this(IdBook, Filter, OrderBy, IncludeDetails, null)
        {
        }

        private CLS_BookDataset(int IdBook, string Filter, string OrderBy, bool IncludeDetails, string Connection)
        {
            ConnectionString = Connection;
            if (String.IsNullOrEmpty(ConnectionString) && PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            CLS_BookInfo book = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(IdBook);
            if (book == null || String.IsNullOrEmpty(book.HeaderTableName))
            {
                throw new Exception(String.Format("No existe el libro [{0}].", IdBook));
            }
            string where = String.IsNullOrWhiteSpace(Filter) ? "" : " WHERE " + Filter;
            string order = String.IsNullOrWhiteSpace(OrderBy) ? "" : " ORDER BY " + OrderBy;
            HeaderAdapter = CreateAdapter(String.Format("SELECT * FROM {0}{1}{2}", book.HeaderTableName, where, order));
            HeaderTable = Fill(HeaderAdapter, book.HeaderTableName);
            if (IncludeDetails && !String.IsNullOrEmpty(book.DetailTableName))
            {
                DetailsAdapter = CreateAdapter(String.Format("SELECT * FROM {0} WHERE parent_row_guid IN (SELECT row_guid FROM {1}{2})", book.DetailTableName, book.HeaderTableName, where));
                DetailsTable = Fill(DetailsAdapter, book.DetailTableName);
            }
        }

        /// <summary>
        /// Saves the header rows first, then the details.
        /// </summary>
        public void Update()
        {
            HeaderAdapter.Update(HeaderTable);
            if (DetailsAdapter != null)
            {
                DetailsAdapter.Update(DetailsTable);
            }
        }

        /// <summary>
        /// Inside a module's structure check the adapter works on its transaction (SqlHelper's
        /// CHKConnections), where the books it made are.
        /// </summary>
        private SqlDataAdapter CreateAdapter(string Sql)
        {
            SqlTransaction check = PROCNASA.DataAccess.SqlHelper.CHKConnections?.GetTransaction(ConnectionString);
            SqlDataAdapter adapter = check == null ? new SqlDataAdapter(Sql, ConnectionString) : new SqlDataAdapter(new SqlCommand(Sql, check.Connection, check));
            adapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            new SqlCommandBuilder(adapter);
            return adapter;
        }

        private static DataTable Fill(SqlDataAdapter Adapter, string TableName)
        {
            DataTable table = new DataTable(TableName);
            Adapter.Fill(table);
            return table;
        }
    }
}

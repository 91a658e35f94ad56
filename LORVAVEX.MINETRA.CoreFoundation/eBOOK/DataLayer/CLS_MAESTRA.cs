using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    /// <summary>
    /// dbMaestra of the eBook database: where each book keeps its documents.
    /// </summary>
    public class CLS_MAESTRA
    {
        private string _ConnectionString;
        public string ConnectionString
        {
            get { return _ConnectionString; }
            set { _ConnectionString = value; }
        }

        public CLS_MAESTRA()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The header table (dbMaestra.tab_enc) of the active book of that name; null when there is
        /// no such book.
        /// </summary>
        public string GetHeaderTableName(string BookName)
        {
            CLS_BookInfo book = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(BookName);
            return book == null ? null : book.HeaderTableName;
        }

        /// <summary>
        /// The detail table (dbMaestra.tab_det) of the active book of that name; null when there is
        /// no such book.
        /// </summary>
        public string GetDetailTableName(string BookName)
        {
            CLS_BookInfo book = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(BookName);
            return book == null ? null : book.DetailTableName;
        }

        /// <summary>
        /// Key of the book (dbMaestra.cve_bloq) whose header table is that one; 0 when no book has it.
        /// </summary>
        public int GetBookIdbyTableName(string HeaderTableName)
        {
            DataTable book = SqlHelper.ExecuteDatatableWithParameters("SELECT TOP 1 cve_bloq FROM dbMaestra WHERE tab_enc = @TableName", ConnectionString, new SqlParameter("@TableName", (object)HeaderTableName ?? DBNull.Value));
            return book.Rows.Count == 0 ? 0 : Convert.ToInt32(book.Rows[0]["cve_bloq"]);
        }
    }
}

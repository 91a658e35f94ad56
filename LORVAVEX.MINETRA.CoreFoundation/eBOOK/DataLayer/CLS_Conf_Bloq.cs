using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    /// <summary>
    /// Reads the books configured in dbconf_bloq, each joined to its header table in dbMaestra.
    /// </summary>
    public class CLS_Conf_Bloq
    {
        private const string SelectBook = "select Book.cve_bloq, Book.des_bloq, Book.CVE_DOC, Maestra.tab_enc, Maestra.tab_det from dbconf_bloq Book left outer join dbMaestra Maestra on (Book.cve_bloq = Maestra.cve_bloq) ";

        private string _ConnectionString;
        public string ConnectionString
        {
            get { return _ConnectionString; }
            set { _ConnectionString = value; }
        }

        public CLS_Conf_Bloq()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Returns null when no book has this key.
        /// </summary>
        public CLS_BookInfo GetBook(Int32 IdBook)
        {
            return GetBookInfo(SqlHelper.ExecuteDatatableWithParameters(SelectBook + "where Book.cve_bloq = @IdBook;", ConnectionString, new SqlParameter("@IdBook", IdBook)));
        }

        /// <summary>
        /// Only the active ('A') book of that name; returns null when there is none.
        /// </summary>
        public CLS_BookInfo GetBook(string BookName)
        {
            return GetBookInfo(SqlHelper.ExecuteDatatableWithParameters(SelectBook + "where Book.des_bloq = @BookName and Book.Estatus = 'A';", ConnectionString, new SqlParameter("@BookName", BookName)));
        }

        private static CLS_BookInfo GetBookInfo(DataTable tblBook)
        {
            if (tblBook == null || tblBook.Rows.Count == 0) return null;
            DataRow row = tblBook.Rows[0];
            return new CLS_BookInfo
            {
                Id = Convert.ToInt32(row["cve_bloq"]),
                Name = Convert.ToString(row["des_bloq"]).Trim(),
                HeaderTableName = Convert.ToString(row["tab_enc"]).Trim(),
                DetailTableName = Convert.ToString(row["tab_det"]).Trim(),
                TemplateId = row["CVE_DOC"] == DBNull.Value ? 0 : Convert.ToInt32(row["CVE_DOC"])
            };
        }

        /// <summary>
        /// The book whose template is that one (dbconf_bloq.CVE_DOC); null when there is none.
        /// </summary>
        public CLS_BookInfo GetBookByTemplate(int TemplateId)
        {
            return GetBookInfo(SqlHelper.ExecuteDatatableWithParameters(SelectBook + "where Book.CVE_DOC = @TemplateId and Book.Estatus = 'A';", ConnectionString, new SqlParameter("@TemplateId", TemplateId)));
        }

        /// <summary>
        /// The columns of a book's table that hold its fields (not the ones every book table has):
        /// COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, in their order.
        /// </summary>
        public DataTable GetFieldColumns(string TableName)
        {
            return SqlHelper.ExecuteDatatableWithParameters("SELECT COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @Table " +
                "AND COLUMN_NAME NOT IN ('CVE_ENC', 'CVE_BLOQ', 'NUM_DOC', 'FHA_ALTA', 'FHA_CAMBIO', 'ACTUALIZADO', 'USUARIO', 'ULTIMOUSR', 'idDet', 'CONT_DET', 'CONT_ENC', 'NUMDOCPADRE', 'BLQPADRE') ORDER BY ORDINAL_POSITION",
                ConnectionString, new SqlParameter("@Table", TableName ?? ""));
        }
    }
}

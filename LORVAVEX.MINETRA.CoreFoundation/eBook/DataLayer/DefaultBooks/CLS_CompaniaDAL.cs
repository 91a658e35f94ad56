using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.DefaultBooks
{
    /// <summary>
    /// Reads the company of the project: the first live document of its book, eFact_CompanyInfo
    /// (the book the programs' company configuration opens).
    /// </summary>
    public class CLS_CompaniaDAL
    {
        public const string BookName = "eFact_CompanyInfo";

        public string ConnectionString { get; set; }

        public CLS_CompaniaDAL(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// Null when the book does not exist or holds no document.
        /// </summary>
        public CLS_CompaniaInfo GetEntityObject()
        {
            string TableName = new CLS_MAESTRA { ConnectionString = this.ConnectionString }.GetHeaderTableName(BookName);
            if (String.IsNullOrWhiteSpace(TableName)) return null;
            DataTable dt = SqlHelper.ExecuteDatatable("SELECT TOP 1 * FROM [" + TableName + "] WHERE NUM_DOC > 0 ORDER BY NUM_DOC", this.ConnectionString);
            if (dt.Rows.Count == 0) return null;
            DataRow Row = dt.Rows[0];
            return new CLS_CompaniaInfo
            {
                Id = Convert.ToInt32(Row[CLS_CompaniaInfo.FieldNames.Id]),
                Rfc = GetText(Row, CLS_CompaniaInfo.FieldNames.Rfc),
                RazonSocial = GetText(Row, CLS_CompaniaInfo.FieldNames.RazonSocial),
                NombreComercial = GetText(Row, CLS_CompaniaInfo.FieldNames.NombreComercial)
            };
        }

        private static string GetText(DataRow Row, string Column)
        {
            return Row.Table.Columns.Contains(Column) && Row[Column] != DBNull.Value ? Row[Column].ToString().Trim() : String.Empty;
        }
    }
}

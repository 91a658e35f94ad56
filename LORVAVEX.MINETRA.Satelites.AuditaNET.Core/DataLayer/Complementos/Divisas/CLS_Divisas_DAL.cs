using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Divisas;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.Divisas
{
    /// <summary>
    /// The Divisas book (the foreign-currency extension of each CFDI of gMaestraSAT, linked by
    /// IdgMaestrasat) and the stored CFDI it is read from.
    /// </summary>
    public class CLS_Divisas_DAL
    {
        public const string BookName = "Divisas";
        public const string MaestraBookName = "gMaestraSAT";
        /// <summary>
        /// Rows of one page of GetXML.
        /// </summary>
        public const int PageSize = 8000;

        public string ConnectionString { get; set; }

        public CLS_Divisas_DAL()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        public int Insert(CLS_Divisas_Info Divisas_Info)
        {
            return Functions.InsertinBook(BookName, GetFieldValues(Divisas_Info), null, ConnectionString);
        }

        public int Update(CLS_Divisas_Info Divisas_Info)
        {
            return Functions.UpdateinBook(BookName, GetFieldValues(Divisas_Info), null, Divisas_Info.Id, ConnectionString);
        }

        private static List<CLS_FieldValues> GetFieldValues(CLS_Divisas_Info Divisas_Info)
        {
            return new List<CLS_FieldValues>
            {
                new CLS_FieldValues("IdgMaestrasat", Divisas_Info.IdgMaestrasat.ToString(), ModEnums.FieldType.Int),
                new CLS_FieldValues("UUIDSAT", Divisas_Info.UUIDSAT, ModEnums.FieldType.String),
                new CLS_FieldValues("Version", Divisas_Info.Version, ModEnums.FieldType.String),
                new CLS_FieldValues("TipodeOperacion", Divisas_Info.TipodeOperacion, ModEnums.FieldType.String)
            };
        }

        /// <summary>
        /// Page Page (from 1) of the CFDI of gMaestraSAT stamped on Fecha's day, by document:
        /// NUM_DOC (decimal) and XMLSAT. A page past the last one comes back empty.
        /// </summary>
        public DataTable GetXML(DateTime Fecha, int Page)
        {
            string tabla = GetHeaderTableName(MaestraBookName);
            return SqlHelper.ExecuteDatatableWithParameters(
                string.Format("SELECT NUM_DOC, XMLSAT FROM (SELECT CAST(NUM_DOC AS DECIMAL(18, 0)) AS NUM_DOC, XMLSAT, ROW_NUMBER() OVER (ORDER BY NUM_DOC) AS Renglon FROM {0} WHERE NUM_DOC > 0 AND CAST(FechaTimbradoSAT AS DATE) = @Fecha) Pagina WHERE Renglon > @Salto AND Renglon <= @Salto + @Filas ORDER BY NUM_DOC", tabla),
                ConnectionString, new SqlParameter("@Fecha", Fecha.Date), new SqlParameter("@Salto", (Page - 1) * PageSize), new SqlParameter("@Filas", PageSize));
        }

        /// <summary>
        /// Removes from the book (NUM_DOC negated, as the books mark a deleted document) the
        /// extensions already stored for these CFDI (their NUM_DOC in gMaestraSAT), so that
        /// loading them again does not store them twice. Returns the documents removed.
        /// </summary>
        public int ExistUUID(List<string> IdgMaestrasat)
        {
            if (IdgMaestrasat == null || IdgMaestrasat.Count == 0)
                return 0;
            string tabla = GetHeaderTableName(BookName);
            DataTable result = SqlHelper.ExecuteDatatableWithParameters(
                string.Format("UPDATE {0} SET NUM_DOC = -NUM_DOC, FHA_CAMBIO = GETDATE() WHERE NUM_DOC > 0 AND IdgMaestrasat IN (SELECT CAST(value AS INT) FROM dbo.String_Split(@Ids, ',')); SELECT @@ROWCOUNT AS Removidos;", tabla),
                ConnectionString, new SqlParameter("@Ids", string.Join(",", IdgMaestrasat)));
            return Convert.ToInt32(result.Rows[0]["Removidos"]);
        }

        /// <summary>
        /// Adds every row of the table (columns of the book: IdgMaestrasat, UUIDSAT, Version,
        /// TipodeOperacion, FHA_ALTA, USUARIO) as a document of the book, numbered after the
        /// last one, in one transaction.
        /// </summary>
        public void InsertBulk(DataTable dtDivisas)
        {
            CLS_BookInfo book = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(BookName);
            if (book == null || string.IsNullOrEmpty(book.HeaderTableName))
                throw new Exception(string.Format("No existe el libro {0}.", BookName));

            string[] columns = { "IdgMaestrasat", "UUIDSAT", "Version", "TipodeOperacion", "FHA_ALTA", "USUARIO" };
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    new SqlCommand("CREATE TABLE #Divisas (IdgMaestrasat INT, UUIDSAT NVARCHAR(50), Version NVARCHAR(10), TipodeOperacion NVARCHAR(10), FHA_ALTA DATETIME, USUARIO NVARCHAR(50));", connection, transaction).ExecuteNonQuery();
                    using (SqlBulkCopy bulkCopy = new SqlBulkCopy(connection, SqlBulkCopyOptions.Default, transaction) { DestinationTableName = "#Divisas", BulkCopyTimeout = 1000 })
                    {
                        foreach (string column in columns)
                            bulkCopy.ColumnMappings.Add(column, column);
                        bulkCopy.WriteToServer(dtDivisas);
                    }
                    SqlCommand insert = new SqlCommand(string.Format(
                        "DECLARE @NUM_DOC INT; SELECT @NUM_DOC = ISNULL(MAX(ABS(NUM_DOC)), 0) FROM {0} WITH (UPDLOCK, HOLDLOCK); " +
                        "INSERT INTO {0} (CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, NUMDOCPADRE, BLQPADRE, CONT_ENC, IdgMaestrasat, UUIDSAT, Version, TipodeOperacion) " +
                        "SELECT @CVE_BLOQ, @NUM_DOC + ROW_NUMBER() OVER (ORDER BY IdgMaestrasat), FHA_ALTA, USUARIO, 0, 0, 1, IdgMaestrasat, UUIDSAT, Version, TipodeOperacion FROM #Divisas; " +
                        "DROP TABLE #Divisas;", "[" + book.HeaderTableName.Replace("]", "]]") + "]"), connection, transaction) { CommandTimeout = 1000 };
                    insert.Parameters.AddWithValue("@CVE_BLOQ", book.Id);
                    insert.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
        }

        private string GetHeaderTableName(string Book)
        {
            string tabla = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(Book);
            if (string.IsNullOrEmpty(tabla))
                throw new Exception(string.Format("No existe el libro {0}.", Book));
            return tabla;
        }
    }
}

using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The module's stored procedures that are not a report's: the one that turns rows loaded in
    /// bulk into documents of their book, and the one that generates SAT's viewers' data.
    /// </summary>
    public class CLS_DefaultProceduresBAL
    {
        public const string BulkUploadProcedure = "dbo.Guardata_BulkUpload";
        public const string GenerarVisoresSATProcedure = "dbo.Guardata_GenerarVisoresSAT";

        public string ConnectionString { get; set; }

        public CLS_DefaultProceduresBAL()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Creates (or replaces) the procedure that gives the rows a bulk load left in a book's
        /// header table without a document number (NUM_DOC NULL) the next numbers of the book, its
        /// key and the date and user of the load; it returns how many.
        /// </summary>
        public void VerifyBulkUploadProcedure()
        {
            Replace(BulkUploadProcedure, "CREATE PROCEDURE " + BulkUploadProcedure + " @BookName NVARCHAR(100), @Usuario NVARCHAR(50) AS BEGIN " +
                "DECLARE @Table SYSNAME, @Book INT; " +
                "SELECT TOP 1 @Table = M.tab_enc, @Book = B.cve_bloq FROM dbconf_bloq B INNER JOIN dbMaestra M ON M.cve_bloq = B.cve_bloq WHERE B.des_bloq = @BookName AND B.Estatus = 'A'; " +
                "IF @Table IS NULL BEGIN RAISERROR('No existe el libro %s.', 16, 1, @BookName); RETURN; END " +
                "DECLARE @Sql NVARCHAR(MAX) = N'DECLARE @Last NUMERIC(9,0) = (SELECT ISNULL(MAX(ABS(NUM_DOC)), 0) FROM ' + QUOTENAME(@Table) + N'); " +
                "WITH N AS (SELECT NUM_DOC, CVE_BLOQ, FHA_ALTA, USUARIO, ROW_NUMBER() OVER (ORDER BY CVE_ENC) AS Fila FROM ' + QUOTENAME(@Table) + N' WHERE NUM_DOC IS NULL) " +
                "UPDATE N SET NUM_DOC = @Last + Fila, CVE_BLOQ = @Book, FHA_ALTA = ISNULL(FHA_ALTA, GETDATE()), USUARIO = ISNULL(USUARIO, @Usuario); SELECT @@ROWCOUNT AS Documentos;'; " +
                "EXEC sp_executesql @Sql, N'@Book INT, @Usuario NVARCHAR(50)', @Book = @Book, @Usuario = @Usuario; END");
        }

        /// <summary>
        /// Creates (or replaces) the procedure that generates SAT's viewers' data of a year and
        /// month from the CFDI of the master book: it replaces that period's rows of VisoresSATData
        /// with one row per CFDI, dated now, and returns how many.
        /// </summary>
        public void CreateProceduresVisoresSAT()
        {
            CLS_MAESTRA maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
            string datos = maestra.GetHeaderTableName(CLS_VisoresSATDataBAL.BookName);
            string gMaestra = maestra.GetHeaderTableName(CLS_gMaestraDAL.m_BookName);
            if (string.IsNullOrWhiteSpace(datos) || string.IsNullOrWhiteSpace(gMaestra))
                throw new Exception(string.Format("No existen los libros {0} y {1}.", CLS_VisoresSATDataBAL.BookName, CLS_gMaestraDAL.m_BookName));
            CLS_gMaestraInfo.FieldNames F = new CLS_gMaestraInfo.FieldNames();
            Replace(GenerarVisoresSATProcedure, string.Format("CREATE PROCEDURE " + GenerarVisoresSATProcedure + " @Anio INT, @Mes INT, @Usuario NVARCHAR(50) AS BEGIN " +
                "DECLARE @Book INT = (SELECT TOP 1 cve_bloq FROM dbMaestra WHERE tab_enc = '{0}'); " +
                "DECLARE @Last NUMERIC(9,0) = (SELECT ISNULL(MAX(ABS(NUM_DOC)), 0) FROM [{0}]); " +
                "DELETE FROM [{0}] WHERE Anio = @Anio AND Mes = @Mes; " +
                "INSERT INTO [{0}] (CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, RFC, Anio, Mes, Origen, TipoComprobante, UUID, RFCEmisor, RFCReceptor, FechaEmision, Subtotal, Descuento, Iva, Total, Estatus, FechaActualizacion) " +
                "SELECT @Book, @Last + ROW_NUMBER() OVER (ORDER BY M.NUM_DOC), GETDATE(), @Usuario, CASE WHEN M.{2} = 'Proveedores' THEN M.{4} ELSE M.{3} END, @Anio, @Mes, M.{2}, M.{5}, M.{6}, M.{3}, M.{4}, M.{7}, " +
                "M.{8}, M.{9}, M.{10}, M.{11}, CASE WHEN ISNULL(M.{12}, 0) = 1 THEN 'Cancelado' ELSE 'Vigente' END, GETDATE() " +
                "FROM [{1}] M WHERE M.NUM_DOC > 0 AND YEAR(M.{7}) = @Anio AND MONTH(M.{7}) = @Mes; SELECT @@ROWCOUNT AS Comprobantes; END",
                datos, gMaestra, F.Origen, F.RFCEmisor, F.RFCReceptor, F.TipoComprobante, F.uuid, F.FechaFacturacion, F.Subtotal, F.Descuento, F.Iva, F.Total, F.Cancelado));
        }

        /// <summary>
        /// Runs the procedure that generates SAT's viewers' data of that year and month; returns
        /// the CFDI it wrote.
        /// </summary>
        public int GenerarVisoresSAT(int Anio, int Mes, string Usuario)
        {
            DataTable result = SqlHelper.ExecuteDatatableWithParameters("EXEC " + GenerarVisoresSATProcedure + " @Anio, @Mes, @Usuario", ConnectionString,
                new SqlParameter("@Anio", Anio), new SqlParameter("@Mes", Mes), new SqlParameter("@Usuario", Usuario ?? string.Empty));
            return result.Rows.Count > 0 ? Convert.ToInt32(result.Rows[0][0]) : 0;
        }

        private void Replace(string Procedure, string CreateStatement)
        {
            SqlHelper.ExecuteNonQuery(string.Format("IF OBJECT_ID(N'{0}', N'P') IS NOT NULL DROP PROCEDURE {0};", Procedure), ConnectionString);
            SqlHelper.ExecuteNonQuery(CreateStatement, ConnectionString);
        }
    }
}

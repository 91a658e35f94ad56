using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.DataAccess;

namespace SATDownloaderCore.Classes
{
    /// <summary>
    /// What the downloader reads and writes in the project's eBook database: the FIEL it signs in
    /// with (book Aud_FielTemporal) and the cancellation of the invoices (gMaestraSAT).
    /// </summary>
    public class SQLFunctions
    {
        public const string FielTableName = "Aud_FielTemporal";
        public const string InvoicesTableName = "gMaestraSAT";

        public SQLFunctions(Global GlobalConfig)
        {
            this.GlobalConfig = GlobalConfig;
        }

        public Global GlobalConfig { get; private set; }

        /// <summary>
        /// The latest FIEL of the project (RutaCertificado, RutaKey, RFC, ClavePrivada...); null when
        /// none is configured.
        /// </summary>
        public DataRow GetFiel()
        {
            DataTable table = SqlHelper.ExecuteDatatable(string.Format("SELECT TOP 1 * FROM {0} WHERE NUM_DOC > 0 ORDER BY NUM_DOC DESC", FielTableName), GlobalConfig.EbookConnectionString);
            return table.Rows.Count == 0 ? null : table.Rows[0];
        }

        /// <summary>
        /// Marks the invoice cancelled (CanceladoSAT 1, EstatusSAT 'Cancelado') with its
        /// cancellation date; returns the rows changed (0 when the invoice is not in the database or
        /// already cancelled).
        /// </summary>
        public int SetCancelled(string Uuid, DateTime? CancellationDate)
        {
            return Convert.ToInt32(SqlHelper.ExecuteDatatableWithParameters(
                string.Format("UPDATE {0} SET CanceladoSAT = 1, EstatusSAT = 'Cancelado', FechaCancelacionSAT = ISNULL(@Date, GETDATE()) WHERE UUIDSAT = @Uuid AND NUM_DOC > 0 AND ISNULL(CanceladoSAT, 0) = 0; SELECT @@ROWCOUNT;", InvoicesTableName),
                GlobalConfig.EbookConnectionString,
                new SqlParameter("@Uuid", Uuid),
                new SqlParameter("@Date", (object)CancellationDate ?? DBNull.Value)).Rows[0][0]);
        }
    }
}

using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using System;
using System.Data;
using System.Data.SqlClient;

namespace SATProcessCore.DataLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// Book de bitácora de un documento del centro de descargas (base de la empresa; SPBitacoraOpinionCumplimiento,
    /// SPBitacoraSituacionFiscal): una fila por descarga de un documento programado y sus pasos en el detalle.
    /// </summary>
    public class BitacoraDocumentoDAL
    {
        public string BookName { get; private set; }

        public string ConnectionString { get; set; }

        public BitacoraDocumentoDAL(string connectionString, string bookName)
        {
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
            BookName = bookName;
        }

        /// <summary>
        /// Los pasos registrados de las descargas del documento programado (RFC, fecha, error, paso
        /// e intento), como los de SPBitacoraVisores.
        /// </summary>
        public DataTable GetLogBySchedulingDocumentId(int SchedulingDocumentId)
        {
            try
            {
                var maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                string headerTableName = maestra.GetHeaderTableName(BookName);
                if (string.IsNullOrWhiteSpace(headerTableName))
                    throw new Exception($"No se encontro el book de encabezado {BookName}");

                return SqlHelper.ExecuteDatatableWithParameters(
                    $"SELECT E.NUM_DOC, E.RFC, D.Date, D.ErrorMessage, D.DescriptionStep, D.NumberAttempt FROM {headerTableName} E " +
                    $"INNER JOIN {maestra.GetDetailTableName(BookName)} D ON D.NUM_DOC = E.NUM_DOC WHERE E.IdDocProgramado = @Id",
                    ConnectionString, new SqlParameter("@Id", SchedulingDocumentId.ToString()));
            }
            catch (Exception ex)
            {
                throw new Exception("GetLogBySchedulingDocumentId: " + ex.Message, ex);
            }
        }
    }
}

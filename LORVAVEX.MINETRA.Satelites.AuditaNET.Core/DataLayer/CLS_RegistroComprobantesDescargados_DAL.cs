using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// What a process of the SAT portal (a session) found, downloaded and imported, as the results
    /// screen shows it: the CFDIs of the session (SAT_ProcessCFDISAT) and the figures of the process
    /// (SAT_Process).
    /// </summary>
    public class CLS_RegistroComprobantesDescargados_DAL
    {
        // The columns of a CFDI as the results grid names them; the origin comes from the type
        // of CFDI (0 issued: customers, 1 received: suppliers) unless it is a payroll receipt.
        private const string CFDIColumns = "C.UUID, C.RFCEmisor AS [RFC Emisor], C.RazonSocialEmisor AS [Razón Social Emisor], C.RFCReceptor AS [RFC Receptor], " +
            "C.RazonSocialReceptor AS [Razón Social Receptor], C.FechaEmision AS [Fecha de Emisión], C.FechaCertificacion AS [Fecha de Timbrado], C.Total, " +
            "CASE WHEN C.TipoComprobante LIKE 'N%mina' THEN 'Recibos de Nómina' WHEN C.CFDIType = 0 THEN 'Clientes' ELSE 'Proveedores' END AS Origen, " +
            "C.TipoComprobante AS [Tipo Comprobante], CASE WHEN C.Cancelled = 1 THEN 'Cancelado' ELSE 'Vigente' END AS Estado, " +
            "CASE WHEN C.Downloaded = 1 THEN 1 ELSE 0 END AS Descargado, CASE WHEN C.Imported = 1 THEN 1 ELSE 0 END AS Importado, C.Message AS Resultado";

        public string ConnectionString { get; set; }

        public CLS_RegistroComprobantesDescargados_DAL()
        {
            if (CONFIG != null) ConnectionString = CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The CFDIs the session found, with whether each was downloaded and imported and why not.
        /// </summary>
        public DataTable GetImportedResults(int SessionId)
        {
            return SqlHelper.ExecuteDatatableWithParameters("SELECT " + CFDIColumns + " FROM [" + CLS_SATProcess_DAL.CFDITable + "] C WHERE C.SessionId = @SessionId ORDER BY C.Id",
                ConnectionString, new SqlParameter("@SessionId", SessionId));
        }

        /// <summary>
        /// The figures of the session (one row): the dates searched (FhaIni, FhaFin), when it ran
        /// (FhaIniP, FhaFinP), how many CFDIs it found, found cancelled (issued, received),
        /// downloaded and imported, its comments, what it saved and the imports left to retry.
        /// </summary>
        public DataTable GetReportResults(int SessionId)
        {
            return SqlHelper.ExecuteDatatableWithParameters("SELECT P.FhaIni, P.FhaFin, P.FhaIniP, P.FhaFinP, P.Comments, P.SaveInvoice, P.SaveReceived, " +
                "ISNULL(P.RetryImport, 0) AS RetryImport, ISNULL(P.RetryImportReceived, 0) AS RetryImportReceived, " +
                "(SELECT COUNT(*) FROM [" + CLS_SATProcess_DAL.CFDITable + "] C WHERE C.SessionId = P.Id AND C.CFDIType IS NOT NULL) AS AmountFind, " +
                "(SELECT COUNT(*) FROM [" + CLS_SATProcess_DAL.CFDITable + "] C WHERE C.SessionId = P.Id AND C.CFDIType = 0 AND C.Cancelled = 1) AS CanceledIssued, " +
                "(SELECT COUNT(*) FROM [" + CLS_SATProcess_DAL.CFDITable + "] C WHERE C.SessionId = P.Id AND C.CFDIType = 1 AND C.Cancelled = 1) AS CanceledReceived, " +
                "(SELECT COUNT(*) FROM [" + CLS_SATProcess_DAL.CFDITable + "] C WHERE C.SessionId = P.Id AND C.Downloaded = 1) AS RealDownloads, " +
                "(SELECT COUNT(*) FROM [" + CLS_SATProcess_DAL.CFDITable + "] C WHERE C.SessionId = P.Id AND C.Imported = 1) AS AmountImport " +
                "FROM [" + CLS_SATProcess_DAL.ProcessTable + "] P WHERE P.Id = @SessionId",
                ConnectionString, new SqlParameter("@SessionId", SessionId));
        }

        /// <summary>
        /// The CFDIs issued between the two dates that the searches found cancelled, of one type
        /// (0 issued, 1 received) or of both when CFDIType is null.
        /// </summary>
        public DataTable GetCancelledResults(DateTime InitialDate, DateTime FinalDate, int? CFDIType)
        {
            return SqlHelper.ExecuteDatatableWithParameters("SELECT " + CFDIColumns + " FROM [" + CLS_SATProcess_DAL.CFDITable + "] C " +
                "WHERE C.Cancelled = 1 AND C.FechaEmision >= @Initial AND C.FechaEmision < DATEADD(DAY, 1, @Final) AND (@CFDIType IS NULL OR C.CFDIType = @CFDIType) ORDER BY C.FechaEmision",
                ConnectionString, new SqlParameter("@Initial", InitialDate.Date), new SqlParameter("@Final", FinalDate.Date),
                new SqlParameter("@CFDIType", SqlDbType.Int) { Value = (object)CFDIType ?? DBNull.Value });
        }

        /// <summary>
        /// Removes the CFDIs the session kept for its download and import, once their results were
        /// shown and nothing is left to retry.
        /// </summary>
        public void DisposeTables(int SessionId)
        {
            SqlHelper.ExecuteDatatableWithParameters("DELETE FROM [" + CLS_SATProcess_DAL.CFDITable + "] WHERE SessionId = @SessionId; SELECT @@ROWCOUNT AS Deleted",
                ConnectionString, new SqlParameter("@SessionId", SessionId));
        }
    }
}

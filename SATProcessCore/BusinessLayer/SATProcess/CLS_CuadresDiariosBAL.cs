using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.SATProcess;
using SATProcessCore.EntityObjects.Enums.Historics;
using SATProcessCore.EntityObjects.SATProcess;
using SATProcessCore.Properties;

namespace SATProcessCore.BusinessLayer.SATProcess
{
    /// <summary>
    /// The daily reconciliation of metadata against invoices (book CuadresDiarios): each day's
    /// issued and received counts on both sides and what is missing.
    /// </summary>
    public class CLS_CuadresDiariosBAL
    {
        private readonly CLS_CuadresDiariosDAL CuadresDiariosDAL;

        public string BookName { get { return CLS_CuadresDiariosDAL.BookName; } }

        public string ConnectionString
        {
            get { return CuadresDiariosDAL.ConnectionString; }
            set { CuadresDiariosDAL.ConnectionString = value; }
        }

        public CLS_CuadresDiariosBAL(string connectionString = "")
        {
            CuadresDiariosDAL = new CLS_CuadresDiariosDAL(connectionString);
        }

        /// <summary>
        /// These procedure names must match the ones ImportarCuadresDiarios calls below.
        /// </summary>
        public void CreateStoredProcedure_usp_CuadresDiariosMetadatosVsCFDIs()
        {
            CuadresDiariosDAL.CreateStoredProcedure("usp_CuadresDiariosMetadatosVsCFDIs", Resources.usp_CuadresDiariosMetadatosVsCFDIs);
        }

        public void CreateStoredProcedure_SP_DailySquaringByTypeOfReceipt()
        {
            CuadresDiariosDAL.CreateStoredProcedure("SP_DailySquaringByTypeOfReceipt", Resources.SP_DailySquaringByTypeOfReceipt);
        }

        /// <summary>
        /// Reconciles the days of the range, both invoice types. Empty text when it went well,
        /// the procedure's error otherwise.
        /// </summary>
        public string ImportarCuadresDiariosMetadatosVsCFDIs(DateTime FechaInicio, DateTime FechaFinal, string CompaniaRFC, string ConnectionString, int ProjectId = 0)
        {
            // The parameter hides the property. A non-blank value replaces the instance's
            // connection string and stays for later calls; a blank one keeps the current one.
            this.ConnectionString = string.IsNullOrWhiteSpace(ConnectionString) ? this.ConnectionString : ConnectionString;
            // A null invoice type makes the procedure reconcile both issued and received.
            return CuadresDiariosDAL.ImportarCuadresDiarios("usp_CuadresDiariosMetadatosVsCFDIs", FechaInicio, FechaFinal, CompaniaRFC, null, ProjectId);
        }

        public string ImportarCuadresDiariosMetadatosVsCFDIsPorTipoComprobante(DateTime FechaInicio, DateTime FechaFinal, string CompaniaRFC, eInvoiceType TipoComprobante, int ProjectId = 0)
        {
            // Runs on the instance's current connection; set ConnectionString first to use another
            // one.
            return CuadresDiariosDAL.ImportarCuadresDiarios("SP_DailySquaringByTypeOfReceipt", FechaInicio, FechaFinal, CompaniaRFC, TipoComprobante, ProjectId);
        }

        public List<CLS_CuadresDiariosInfo> GetDailySquaringsByDates(DateTime StartDate, DateTime EndDate)
        {
            return CuadresDiariosDAL.GetDailySquaringsByDates(StartDate, EndDate);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, "1.0.0.0",
                "Fecha|Fecha|FECHA", "EmitidasMeta|Emitidas Metadatos|NUMERO", "RecibidasMeta|Recibidas Metadatos|NUMERO",
                "EmitidasCFDI|Emitidas CFDI|NUMERO", "RecibidasCFDI|Recibidas CFDI|NUMERO",
                "DiferenciaEmitidasMetaVsCFDI|Diferencia Emitidas|NUMERO", "DiferenciaRecibidasMetaVsCFDI|Diferencia Recibidas|NUMERO",
                "Estatus|Estatus|NUMERO", "ValidadoCon|Validado Con|NUMERO", "TipoComprobantesFaltantes|Tipo Comprobantes Faltantes|NUMERO");
        }
    }
}

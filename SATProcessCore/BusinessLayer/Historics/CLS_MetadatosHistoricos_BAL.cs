/*
 * Forwards each call on the historic-metadata book to one data-layer object bound to the
 * connection string given at construction. Through it, callers create the bulk procedure for a
 * project, import downloaded metadata tables, read issued rows, received rows, counts and missing
 * invoices for a date range and company RFC, and copy a resolved month into gMetadatosSAT. Only
 * the import and the monthly copy add logic of their own. GetBookStructure describes the book's
 * fields to the template builder.
 */
using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.Historico;
using SATProcessCore.EntityObjects.Historics;

namespace SATProcessCore.BusinessLayer.Historics
{
    /// <summary>
    /// Los metadatos que el SAT entrega para los meses de un repaso histórico (book
    /// MetadatosHistoricos) y su paso a gMetadatosSAT cuando el mes queda resuelto.
    /// </summary>
    public class CLS_MetadatosHistoricos_BAL
    {
        /// <summary>
        /// Passed with the book name and field list to the template builder in GetBookStructure.
        /// </summary>
        private const string TemplateVersion = "1.0.0";

        private readonly CLS_MetadatosHistoricos_DAL MetadatosHistoricosDAL;

        public CLS_MetadatosHistoricos_BAL(string connectionString)
        {
            MetadatosHistoricosDAL = new CLS_MetadatosHistoricos_DAL(connectionString);
        }

        public void CreateSPToBulkHistoricMetadata(int ProjectID)
        {
            MetadatosHistoricosDAL.CreateSPToBulkHistoricMetadata(ProjectID);
        }

        /// <summary>
        /// Agrega al book los metadatos descargados para una solicitud histórica; una tabla vacía o
        /// nula no hace nada.
        /// </summary>
        public void ImportHistoricMetadata(DataTable Metadata, int ProjectID)
        {
            try
            {
                // Returning here keeps null or row-less tables away from the data layer, so they
                // end quietly instead of raising an error.
                if (Metadata == null || Metadata.Rows.Count == 0) return;
                MetadatosHistoricosDAL.ImportHistoricMetadata(Metadata, ProjectID);
            }
            catch (Exception ex)
            {
                // The wrapper puts the method name in front of the message and keeps the original
                // exception as InnerException, so callers can still reach the underlying error.
                throw new Exception("ImportHistoricMetadata: " + ex.Message, ex);
            }
        }

        public DataTable GetTableEmitidos(DateTime StartDate, DateTime EndDate, string CompanyRfc)
        {
            return MetadatosHistoricosDAL.GetTableEmitidos(StartDate, EndDate, CompanyRfc);
        }

        public DataTable GetTableRecibidos(DateTime StartDate, DateTime EndDate, string CompanyRfc)
        {
            return MetadatosHistoricosDAL.GetTableRecibidos(StartDate, EndDate, CompanyRfc);
        }

        public int GetCount(DateTime StartDate, DateTime EndDate, string CompanyRfc)
        {
            return MetadatosHistoricosDAL.GetCount(StartDate, EndDate, CompanyRfc);
        }

        /// <summary>
        /// Metadatos del periodo que no están en gMaestraSAT (columnas UUID, RFCEmisor, RfcReceptor,
        /// FechaEmision, FechaCertificacionSat, FechaCancelacion, Monto, Estatus, Origen).
        /// </summary>
        public DataTable GetMissingInvoices(DateTime StartDate, DateTime EndDate, string CompanyRfc)
        {
            return MetadatosHistoricosDAL.GetMissingInvoices(StartDate, EndDate, CompanyRfc);
        }

        /// <summary>
        /// Pasa a gMetadatosSAT los metadatos históricos del mes del detalle.
        /// </summary>
        public int BulkHistoricMetadataTogMetadata(CLS_AnalysisDetail_Info AnalysisDetail)
        {
            // Builds the first instant of the detail's month; a MonthNumber outside 1 to 12 makes
            // the DateTime constructor throw ArgumentOutOfRangeException.
            DateTime start = new DateTime(AnalysisDetail.Year, AnalysisDetail.MonthNumber, 1);
            // The end is one second before the next month starts. For example, month 3 runs from 1
            // March 00:00:00 to 31 March 23:59:59, and December rolls over to the next year's
            // January before the second is taken away.
            return MetadatosHistoricosDAL.CopyToMetadata(start, start.AddMonths(1).AddSeconds(-1));
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Each entry is pipe-separated. It gives the field name and label, and some entries
            // add a type such as FECHA, NUMERO or TEXTO, plus one more value on the two name
            // fields.
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_MetadatosHistoricos_DAL.BookName, TemplateVersion,
                CLS_MetadatosHistoricos_Info.FieldNames.UUID + "|UUID",
                CLS_MetadatosHistoricos_Info.FieldNames.RFCEmisor + "|RFC Emisor",
                CLS_MetadatosHistoricos_Info.FieldNames.NombreEmisor + "|Nombre Emisor|TEXTO|300",
                CLS_MetadatosHistoricos_Info.FieldNames.RFCReceptor + "|RFC Receptor",
                CLS_MetadatosHistoricos_Info.FieldNames.NombreReceptor + "|Nombre Receptor|TEXTO|300",
                CLS_MetadatosHistoricos_Info.FieldNames.RFCPAC + "|RFC PAC",
                CLS_MetadatosHistoricos_Info.FieldNames.FechaCertificacionSAT + "|Fecha Certificacion SAT|FECHA",
                CLS_MetadatosHistoricos_Info.FieldNames.FechaEmision + "|Fecha Emision|FECHA",
                CLS_MetadatosHistoricos_Info.FieldNames.Monto + "|Monto|NUMERO",
                CLS_MetadatosHistoricos_Info.FieldNames.EfectoComprobante + "|Efecto Comprobante",
                CLS_MetadatosHistoricos_Info.FieldNames.Estatus + "|Estatus",
                CLS_MetadatosHistoricos_Info.FieldNames.FechaCancelacion + "|Fecha Cancelacion|FECHA");
        }
    }
}

using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.DownloadCenter.DocumentsTypes;
using SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes;

namespace SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// La bitácora de las descargas de un documento del centro de descargas (la opinión de cumplimiento, la constancia
    /// de situación fiscal), cada uno en su book: la empresa, el documento programado, el periodo, cómo se descargó y
    /// cómo terminó, con un detalle por paso.
    /// </summary>
    public class BitacoraDocumentoBAL
    {
        private const string TemplateVersion = "1.0.0";

        private readonly BitacoraDocumentoDAL BitacoraDocumentoDAL;

        /// <summary>
        /// The caller supplies the book name, so one instance serves each document's own book.
        /// </summary>
        public BitacoraDocumentoBAL(string connectionString, string bookName)
        {
            BitacoraDocumentoDAL = new BitacoraDocumentoDAL(connectionString, bookName);
        }

        public DataTable GetLogBySchedulingDocumentId(int SchedulingDocumentId)
        {
            return BitacoraDocumentoDAL.GetLogBySchedulingDocumentId(SchedulingDocumentId);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Every book built here takes its header fields from BitacoraOpinionCumplimientoInfo,
            // whatever document the book belongs to.
            CLS_BookStructure book = CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BitacoraDocumentoDAL.BookName, TemplateVersion,
                BitacoraOpinionCumplimientoInfo.FieldNames.RFC + "|RFC",
                BitacoraOpinionCumplimientoInfo.FieldNames.IdDocProgramado + "|Documento programado",
                BitacoraOpinionCumplimientoInfo.FieldNames.InitialDate + "|Fecha inicial|FECHA",
                BitacoraOpinionCumplimientoInfo.FieldNames.EndDate + "|Fecha final|FECHA",
                BitacoraOpinionCumplimientoInfo.FieldNames.MetodoDescarga + "|Método de descarga|NUMERO",
                BitacoraOpinionCumplimientoInfo.FieldNames.OkExecuted + "|Ejecutado correctamente|SINO",
                BitacoraOpinionCumplimientoInfo.FieldNames.Observation + "|Observación|TEXTO|4000");
            // These are the per-step fields, added to the template after the header that the
            // builder already made.
            foreach (CLS_Template_Fields field in CLS_TemplateFieldsBuilder.GetFields(
                BitacoraOpinionCumplimientoDetalleInfo.FieldNames.Date + "|Fecha|FECHA",
                BitacoraOpinionCumplimientoDetalleInfo.FieldNames.DescriptionStep + "|Paso",
                BitacoraOpinionCumplimientoDetalleInfo.FieldNames.ResultStep + "|Resultado|SINO",
                BitacoraOpinionCumplimientoDetalleInfo.FieldNames.NumberAttempt + "|Intento|NUMERO",
                BitacoraOpinionCumplimientoDetalleInfo.FieldNames.ErrorMessage + "|Error|TEXTO|4000"))
            {
                // 'D' puts each step field in the detail section, apart from the header fields
                // above. This must be set before the Add.
                field.SectionType = 'D';
                book.Template.Fields.Add(field);
            }
            return book;
        }
    }
}

using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.DownloadCenter.DocumentsTypes;
using SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes;

namespace SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// La bitácora de las descargas de las opiniones de cumplimiento del centro de descargas (book SPBitacoraOpinionCumplimiento):
    /// la empresa, el documento programado, el periodo, cómo se descargó y cómo terminó, con un
    /// detalle por paso.
    /// </summary>
    public class BitacoraOpinionCumplimientoBAL
    {
        private const string TemplateVersion = "1.0.0";

        private readonly BitacoraOpinionCumplimientoDAL BitacoraOpinionCumplimientoDAL;

        public BitacoraOpinionCumplimientoBAL(string connectionString)
        {
            BitacoraOpinionCumplimientoDAL = new BitacoraOpinionCumplimientoDAL(connectionString);
        }

        public DataTable GetLogBySchedulingDocumentId(int SchedulingDocumentId)
        {
            return BitacoraOpinionCumplimientoDAL.GetLogBySchedulingDocumentId(SchedulingDocumentId);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            CLS_BookStructure book = CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BitacoraOpinionCumplimientoDAL.BookName, TemplateVersion,
                BitacoraOpinionCumplimientoInfo.FieldNames.RFC + "|RFC",
                BitacoraOpinionCumplimientoInfo.FieldNames.IdDocProgramado + "|Documento programado",
                BitacoraOpinionCumplimientoInfo.FieldNames.InitialDate + "|Fecha inicial|FECHA",
                BitacoraOpinionCumplimientoInfo.FieldNames.EndDate + "|Fecha final|FECHA",
                BitacoraOpinionCumplimientoInfo.FieldNames.MetodoDescarga + "|Método de descarga|NUMERO",
                BitacoraOpinionCumplimientoInfo.FieldNames.OkExecuted + "|Ejecutado correctamente|SINO",
                BitacoraOpinionCumplimientoInfo.FieldNames.Observation + "|Observación|TEXTO|4000");
            foreach (CLS_Template_Fields field in CLS_TemplateFieldsBuilder.GetFields(
                BitacoraOpinionCumplimientoDetalleInfo.FieldNames.Date + "|Fecha|FECHA",
                BitacoraOpinionCumplimientoDetalleInfo.FieldNames.DescriptionStep + "|Paso",
                BitacoraOpinionCumplimientoDetalleInfo.FieldNames.ResultStep + "|Resultado|SINO",
                BitacoraOpinionCumplimientoDetalleInfo.FieldNames.NumberAttempt + "|Intento|NUMERO",
                BitacoraOpinionCumplimientoDetalleInfo.FieldNames.ErrorMessage + "|Error|TEXTO|4000"))
            {
                field.SectionType = 'D';
                book.Template.Fields.Add(field);
            }
            return book;
        }
    }
}

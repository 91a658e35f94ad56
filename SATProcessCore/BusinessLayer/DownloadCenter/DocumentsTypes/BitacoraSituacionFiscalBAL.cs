using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.DownloadCenter.DocumentsTypes;
using SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes;

namespace SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// La bitácora de las descargas de las constancias de situación fiscal del centro de descargas (book SPBitacoraSituacionFiscal):
    /// la empresa, el documento programado, el periodo, cómo se descargó y cómo terminó, con un
    /// detalle por paso.
    /// </summary>
    public class BitacoraSituacionFiscalBAL
    {
        private const string TemplateVersion = "1.0.0";

        private readonly BitacoraSituacionFiscalDAL BitacoraSituacionFiscalDAL;

        public BitacoraSituacionFiscalBAL(string connectionString)
        {
            BitacoraSituacionFiscalDAL = new BitacoraSituacionFiscalDAL(connectionString);
        }

        public DataTable GetLogBySchedulingDocumentId(int SchedulingDocumentId)
        {
            return BitacoraSituacionFiscalDAL.GetLogBySchedulingDocumentId(SchedulingDocumentId);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            CLS_BookStructure book = CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BitacoraSituacionFiscalDAL.BookName, TemplateVersion,
                BitacoraSituacionFiscalInfo.FieldNames.RFC + "|RFC",
                BitacoraSituacionFiscalInfo.FieldNames.IdDocProgramado + "|Documento programado",
                BitacoraSituacionFiscalInfo.FieldNames.InitialDate + "|Fecha inicial|FECHA",
                BitacoraSituacionFiscalInfo.FieldNames.EndDate + "|Fecha final|FECHA",
                BitacoraSituacionFiscalInfo.FieldNames.MetodoDescarga + "|Método de descarga|NUMERO",
                BitacoraSituacionFiscalInfo.FieldNames.OkExecuted + "|Ejecutado correctamente|SINO",
                BitacoraSituacionFiscalInfo.FieldNames.Observation + "|Observación|TEXTO|4000");
            foreach (CLS_Template_Fields field in CLS_TemplateFieldsBuilder.GetFields(
                BitacoraSituacionFiscalDetalleInfo.FieldNames.Date + "|Fecha|FECHA",
                BitacoraSituacionFiscalDetalleInfo.FieldNames.DescriptionStep + "|Paso",
                BitacoraSituacionFiscalDetalleInfo.FieldNames.ResultStep + "|Resultado|SINO",
                BitacoraSituacionFiscalDetalleInfo.FieldNames.NumberAttempt + "|Intento|NUMERO",
                BitacoraSituacionFiscalDetalleInfo.FieldNames.ErrorMessage + "|Error|TEXTO|4000"))
            {
                field.SectionType = 'D';
                book.Template.Fields.Add(field);
            }
            return book;
        }
    }
}

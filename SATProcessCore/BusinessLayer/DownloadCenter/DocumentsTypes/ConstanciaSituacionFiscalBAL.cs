using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// The tax status certificates (constancias de situación fiscal) the download center brings from SAT (book SPConstanciaSituacionFiscal): the company, when it was retrieved and the document.
    /// </summary>
    public class ConstanciaSituacionFiscalBAL
    {
        public const string BookName = "SPConstanciaSituacionFiscal";
        private const string TemplateVersion = "1.0.0";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, TemplateVersion,
                "RFC|RFC",
                "FechaRecuperacion|Fecha de recuperación|FECHA",
                "DocumentoAdjunto|Documento adjunto");
        }
    }
}

using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// The compliance opinions (opiniones de cumplimiento) the download center brings from SAT (book SPOpinionCumplimiento): the company, when it was retrieved and the document.
    /// </summary>
    public class OpinionCumplimientoBAL
    {
        public const string BookName = "SPOpinionCumplimiento";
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

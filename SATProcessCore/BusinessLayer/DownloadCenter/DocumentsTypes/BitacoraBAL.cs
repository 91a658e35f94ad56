using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// The log of the download center's synchronizations (book SPBitacora): when each one ran, whether it finished well, which process and what it noted.
    /// </summary>
    public class BitacoraBAL
    {
        public const string BookName = "SPBitacora";
        private const string TemplateVersion = "1.0.0";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, TemplateVersion,
                "InitialDate|Fecha inicial|FECHA",
                "EndDate|Fecha final|FECHA",
                "OkExecuted|Ejecutado correctamente|SINO",
                "SyncProcess|Proceso|NUMERO",
                "Observation|Observación");
        }
    }
}

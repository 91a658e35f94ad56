using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// The log of the downloads of SAT's invoice viewers (book SPBitacoraVisores): the company, the scheduled document, the period, how it was downloaded and how it went.
    /// </summary>
    public class BitacoraVisoresBAL
    {
        public const string BookName = "SPBitacoraVisores";
        private const string TemplateVersion = "1.0.0";

        public string ConnectionString { get; set; }

        public BitacoraVisoresBAL(string connectionString)
        {
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, TemplateVersion,
                "RFC|RFC",
                "IdDocProgramado|Documento programado",
                "InitialDate|Fecha inicial|FECHA",
                "EndDate|Fecha final|FECHA",
                "MetodoDescarga|Método de descarga|NUMERO",
                "OkExecuted|Ejecutado correctamente|SINO",
                "Observation|Observación");
        }
    }
}

using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// The detail of the log of the scheduled documents (book ScheduledDocumentDetailLog): each period and company a document processed, with its step, attempts, level and message.
    /// </summary>
    public class CLS_ScheduledDocumentDetailLog_BAL
    {
        public const string BookName = "ScheduledDocumentDetailLog";
        private const string TemplateVersion = "1.0.0";

        public string ConnectionString { get; set; }

        public CLS_ScheduledDocumentDetailLog_BAL(string connectionString)
        {
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, TemplateVersion,
                "ScheduledDocumentLogId|Bitácora del documento|NUMERO",
                "InitialDate|Fecha inicial|FECHA",
                "EndDate|Fecha final|FECHA",
                "RFC|RFC",
                "LogType|Tipo|NUMERO",
                "Step|Paso",
                "Attempts|Intentos|NUMERO",
                "Message|Mensaje|TEXTO|4000",
                "Processed|Procesado|SINO",
                "LogLevel|Nivel|NUMERO");
        }
    }
}

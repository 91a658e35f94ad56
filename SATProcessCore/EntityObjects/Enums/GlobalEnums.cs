/*
 * Groups the enums for process result, download method, download type and validation source, most
 * of whose members carry Description text. Members are implicitly numbered from 0 in declaration
 * order, so reordering or inserting a member changes the integer each later one stands for.
 */
using System.ComponentModel;

namespace SATProcessCore.EntityObjects.Enums
{
    public class GlobalEnums
    {
        public enum ProcessResult
        {
            Unknown,
            VerifiedAndDownloaded,
            VerifiedAndSended,
            NoAction,
            Error
        }
        public enum DownloadMethod
        {
            [Description("Web Service")]
            WebService,
            [Description("Web Scraping")]
            WebScraping,
            [Description("Mixto")]
            WebServiceAndWebScraping,
            /// <summary>
            /// Metadatos is an alias of WebService (value 0), so the two compare equal and cannot
            /// be told apart at runtime.
            /// </summary>
            Metadatos = WebService
        }
        public enum DownloadType
        {
            [Description("Rango de fechas")]
            DateRange,
            [Description("Por UUIDs")]
            ByUUIDs,
            [Description("Por RFC")]
            ByRFC,
            [Description("Estatus")]
            InvoiceStatus,
            [Description("Mixto")]
            Mixed,
            /// <summary>
            /// Completa equals DateRange (0) and WebScrapingUUIDEmpatados equals ByUUIDs (1).
            /// </summary>
            Completa = DateRange,
            WebScrapingUUIDEmpatados = ByUUIDs
        }
        /// <summary>
        /// Proviene de
        /// </summary>
        public enum ValidationSource
        {
            [Description("Diario")]
            Daily,
            [Description("Cuadre diario")]
            DailySquare,
            [Description("Volumen de facturación")]
            Average,
            [Description("Metadatos")]
            Metadata,
            [Description("Maestra")]
            Master,
            [Description("Ninguno")]
            None
        }
    }
}

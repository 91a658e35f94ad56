/*
 * A run header that owns its list of detail log entries. The constructor starts that list empty,
 * so callers can add entries right away without a null check.
 */
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using System.Collections.Generic;

namespace SATProcessCore.EntityObjects.DownloadCenter
{
    /// <summary>
    /// Encabezado de ejecución de cada documento programado
    /// </summary>
    public class CLS_ScheduledDocumentLog_Info
    {
        public int Id { get; set; }

        public int ScheduledDocumentId { get; set; }


        public string UserRequestGuid { get; set; }

        public bool Sent { get; set; }

        //(N a 1) Se guardan los Detalles  para cada documento procesado.
        public List<CLS_ScheduledDocumentDetailLog_Info> Details { get; set; }
                
        /// <summary>
        /// Only Details is set here; the ids stay zero, UserRequestGuid stays null and Sent stays
        /// false.
        /// </summary>
        public CLS_ScheduledDocumentLog_Info()
        {
            Details = new List<CLS_ScheduledDocumentDetailLog_Info>();
        }

        /// <summary>
        /// Details has no key, so the keys cover only the header fields.
        /// </summary>
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string ScheduledDocumentId = "ScheduledDocumentId";
            public const string UserRequestGuid = "UserRequestGuid";
            public const string Sent = "Sent";

        }
    }
}

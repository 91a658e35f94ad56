/*
 * A detail log entry for one step, holding its time span, the RFC, log type and level, attempt
 * count, message and a success flag. These entries are gathered in
 * CLS_ScheduledDocumentLog_Info.Details. FieldNames gives a key for every property.
 */
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using System;

namespace SATProcessCore.EntityObjects.DownloadCenter
{
    public class CLS_ScheduledDocumentDetailLog_Info
    {
        public int Id { get; set; }

        /// <summary>
        /// A plain int; neither this class nor CLS_ScheduledDocumentLog_Info keeps it in sync with
        /// the Details list that holds the entry.
        /// </summary>
        public int ScheduledDocumentLogId { get; set; }

        public DateTime InitialDate { get; set; }

        public DateTime EndDate { get; set; }

        public string RFC { get; set; }

        /// <summary>Tipo Visor Servicio</summary>
        public eLogType LogType { get; set; }

        /// <summary>Fase del proceso ej: Autenticacion</summary>
        public string  Step { get; set; }

        /// <summary>Numero de intentos que realizo (espera, recuperacion, etc), para infinidad enviar cifra negativa -1</summary>
        public int Attempts { get; set; }

        public string Message { get; set; }

        /// <summary>Se realizo el paso correctamente? </summary>
        public bool Processed { get; set; }

        public eLogLevel LogLevel { get; set; }
        
        public class FieldNames
        {
            /// <summary>
            /// Id uses uppercase NUM_DOC here, unlike the lowercase num_doc in the scheduling
            /// classes.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string ScheduledDocumentLogId = "ScheduledDocumentLogId";
            public const string InitialDate = "InitialDate";
            public const string EndDate = "EndDate";
            public const string RFC = "RFC";
            public const string LogType = "LogType";
            public const string Step = "Step";
            public const string Attempts = "Attempts";
            public const string Message = "Message";
            public const string Processed = "Processed";
            public const string LogLevel = "LogLevel";
        }
    }
}

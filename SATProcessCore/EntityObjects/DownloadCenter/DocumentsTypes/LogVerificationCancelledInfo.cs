/*
 * A step log entry like LogUUIDsInfo that adds an RFC and a voucher type. FieldNames gives every
 * property a key, with NUM_DOC for Id.
 */
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using System;
using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info;

namespace SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// Clase para manejo de objetos
    /// </summary>
    public class LogVerificationCancelledInfo
    {
        public int Id { get; set; }

        public string RFC { get; set; }

        public string SchedulingDocumentId { get; set; }

        public DateTime ExecutionStartDate { get; set; }

        /// <summary>
        /// Tipo_Comprobante is the nested type reached through the static using of
        /// CLS_SolicitudUsuario_Info.
        /// </summary>
        public Tipo_Comprobante VoucherType { get; set; }

        public string DescriptionStep { get; set; }

        public bool ResultStep { get; set; }

        public String ErrorMessage { get; set; }

        public eLogType LogType { get; set; }

        public eLogLevel LogLevel { get; set; }

        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string RFC = "RFC";
            public const string SchedulingDocumentId = "SchedulingDocumentId";
            public const string ExecutionStartDate = "ExecutionStartDate";
            public const string VoucherType = "VoucherType";
            public const string DescriptionStep = "DescriptionStep";
            public const string ResultStep = "ResultStep";
            public const string ErrorMessage = "ErrorMessage";
            public const string LogType = "LogType";
            public const string LogLevel = "LogLevel";
        }
    }
}

/*
 * A step log entry for a scheduling document, holding the start date, step description, result
 * flag, error message, log type and log level. FieldNames gives every property a key, with NUM_DOC
 * for Id.
 */
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using System;

namespace SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// Clase para manejo de objetos
    /// </summary>
    public class LogUUIDsInfo
    {
        public int Id { get; set; }

        /// <summary>
        /// A string, while CLS_SchedulingDocument_Info.Id is an int, so comparing the two needs a
        /// conversion.
        /// </summary>
        public string SchedulingDocumentId { get; set; }

        public DateTime ExecutionStartDate { get; set; }

        public string DescriptionStep { get; set; }

        public bool ResultStep { get; set; }

        public String ErrorMessage { get; set; }

        public eLogType LogType { get; set; }

        public eLogLevel LogLevel { get; set; }

        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string SchedulingDocumentId = "SchedulingDocumentId";
            public const string ExecutionStartDate = "ExecutionStartDate";
            public const string DescriptionStep = "DescriptionStep";
            public const string ResultStep = "ResultStep";
            public const string ErrorMessage = "ErrorMessage";
            public const string LogType = "LogType";
            public const string LogLevel = "LogLevel";
        }
    }
}

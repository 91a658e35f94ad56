/*
 * A step record like the other detail classes that adds a log type and a log level, both of which
 * have keys in FieldNames.
 */
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using System;

namespace SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// Clase para manejo de objetos
    /// </summary>
    public class BitacoraVisoresDetalleInfo
    {
        public int Id { get; set; }

        public DateTime Date { get; set; }

        public string DescriptionStep { get; set; }

        public bool ResultStep { get; set; }

        public int NumberAttempt { get; set; }

        public String ErrorMessage { get; set; }


        /// <summary>
        /// These are the same two enum types that CLS_ScheduledDocumentDetailLog_Info and
        /// LogUUIDsInfo carry.
        /// </summary>
        public eLogType LogType { get; set; }

        public eLogLevel LogLevel { get; set; }

        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string Date = "Date";
            public const string DescriptionStep = "DescriptionStep";
            public const string ResultStep = "ResultStep";
            public const string NumberAttempt = "NumberAttempt";
            public const string ErrorMessage = "ErrorMessage";
            public const string LogType = "LogType";
            public const string LogLevel = "LogLevel";
        }
    }
}

using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using System;
using SATProcessCore.DataLayer.DownloadCenter.DocumentsTypes;
using SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.Global;

namespace SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// Bitácora de la descarga por UUIDs de un documento programado: un registro por UUID revisado.
    /// </summary>
    public class LogUUIDsBAL
    {
        private readonly LogUUIDsDAL LogDAL;

        /// <summary>
        /// Sin cadena de conexión, la bitácora es la de la base central.
        /// </summary>
        public LogUUIDsBAL(string connectionString = "")
        {
            // A null, empty or whitespace-only string falls back to the system connection string.
            LogDAL = new LogUUIDsDAL(string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString);
        }

        /// <summary>
        /// One row is written per call. The start date is taken when the call runs, not passed in,
        /// and the numeric id is stored as text.
        /// </summary>
        public int PushLog(int schedulingDocumentId, string descriptionStep, bool resultStep, string errorMessage, eLogType logType, eLogLevel logLevel)
        {
            return LogDAL.Insert(new LogUUIDsInfo
            {
                SchedulingDocumentId = schedulingDocumentId.ToString(),
                ExecutionStartDate = Funciones.GetDateTimeNow(),
                DescriptionStep = descriptionStep,
                ResultStep = resultStep,
                ErrorMessage = errorMessage,
                LogType = logType,
                LogLevel = logLevel
            });
        }

        public int DeleteLogs(DateTime SpecificDate, string Status = "2", bool DeleteAll = false)
        {
            return LogDAL.DeleteLogs(SpecificDate, Status, DeleteAll);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // The id field has no type here, unlike the date and the numeric type and level
            // fields.
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, LogUUIDsDAL.BookName, "1.0.0",
                LogUUIDsInfo.FieldNames.SchedulingDocumentId + "|Documento programado",
                LogUUIDsInfo.FieldNames.ExecutionStartDate + "|Inicio|FECHA",
                LogUUIDsInfo.FieldNames.DescriptionStep + "|Paso",
                LogUUIDsInfo.FieldNames.ResultStep + "|Resultado|SINO",
                LogUUIDsInfo.FieldNames.ErrorMessage + "|Error|TEXTO|4000",
                LogUUIDsInfo.FieldNames.LogType + "|Tipo|NUMERO",
                LogUUIDsInfo.FieldNames.LogLevel + "|Nivel|NUMERO");
        }
    }
}

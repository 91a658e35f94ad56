using System;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using SATProcessCore.DataLayer.DownloadCenter.DocumentsTypes;
using SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.Global;
using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info;

namespace SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// Bitácora de la verificación de cancelados de un documento programado: un registro por paso
    /// y RFC.
    /// </summary>
    public class LogVerificationCancelledBAL
    {
        /// <summary>
        /// This version differs from the "1.0.0" the other log books use.
        /// </summary>
        private const string TemplateVersion = "1.0.0.1";
        private readonly LogVerificationCancelledDAL LogDAL;

        public LogVerificationCancelledBAL(string connectionString)
        {
            LogDAL = new LogVerificationCancelledDAL(connectionString);
        }

        /// <summary>
        /// Each row records the voucher type and RFC next to the step. The start date is taken when
        /// the call runs.
        /// </summary>
        public int PushLog(int schedulingDocumentId, string rfc, Tipo_Comprobante voucherType, string descriptionStep, bool resultStep, string errorMessage, eLogType logType, eLogLevel logLevel)
        {
            return LogDAL.Insert(new LogVerificationCancelledInfo
            {
                SchedulingDocumentId = schedulingDocumentId.ToString(),
                RFC = rfc,
                VoucherType = voucherType,
                ExecutionStartDate = Funciones.GetDateTimeNow(),
                DescriptionStep = descriptionStep,
                ResultStep = resultStep,
                ErrorMessage = errorMessage,
                LogType = logType,
                LogLevel = logLevel
            });
        }

        /// <summary>
        /// Only rows that match both the id and the RFC are deleted.
        /// </summary>
        public int DeleteLogBySchedulingDocumentIdAndRfc(int schedulingDocumentId, string rfc)
        {
            return LogDAL.DeleteLogBySchedulingDocumentIdAndRfc(schedulingDocumentId, rfc);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // The one name serves as the book name, its description and its header table. The
            // detail table is the same name with "DET" appended.
            string book = LogVerificationCancelledDAL.BookName;
            CLS_Template_Field_Collection fields = new CLS_Template_Field_Collection();
            // Each row is field name, caption, type and length. FECHA and NUMERO fields carry
            // length "0".
            string[][] definition =
            {
                new[] { LogVerificationCancelledInfo.FieldNames.RFC, "RFC", "TEXTO", "15" },
                new[] { LogVerificationCancelledInfo.FieldNames.SchedulingDocumentId, "Documento programado", "TEXTO", "50" },
                new[] { LogVerificationCancelledInfo.FieldNames.ExecutionStartDate, "Fecha de ejecución", "FECHA", "0" },
                new[] { LogVerificationCancelledInfo.FieldNames.VoucherType, "Tipo de comprobante", "NUMERO", "0" },
                new[] { LogVerificationCancelledInfo.FieldNames.DescriptionStep, "Paso", "TEXTO", "1000" },
                new[] { LogVerificationCancelledInfo.FieldNames.ResultStep, "Resultado", "NUMERO", "0" },
                new[] { LogVerificationCancelledInfo.FieldNames.ErrorMessage, "Error", "TEXTO", "4000" },
                new[] { LogVerificationCancelledInfo.FieldNames.LogType, "Tipo", "NUMERO", "0" },
                new[] { LogVerificationCancelledInfo.FieldNames.LogLevel, "Nivel", "NUMERO", "0" }
            };
            for (int i = 0; i < definition.Length; i++)
            {
                // A length string that is not numeric makes Convert.ToInt32 throw, and the whole
                // book fails.
                int length = Convert.ToInt32(definition[i][3]);
                // Fields stack 21 units apart, so i=0 gives Y=5 and i=2 gives Y=47. TabIndex steps
                // by 4 (0, 4, 8...). Lengths over 100 get width 250, which covers the step (1000)
                // and the error (4000); the rest get 112.
                fields.Add(new CLS_Template_Fields { SectionType = 'E', FieldName = definition[i][0], Description = definition[i][1], FieldType = definition[i][2], Length = length, Coord_X = 5, Coord_Y = 5 + 21 * i, Width = length > 100 ? 250 : 112, TabIndex = 4 * i });
            }
            CLS_BookInfo bookInfo = new CLS_BookInfo { Name = book, Description = book, HeaderTableName = book, DetailTableName = book + "DET", IsForModule = true };
            return new CLS_BookStructure(AssemblyName, bookInfo, book, new CLS_Template { Version = TemplateVersion, Description = book, Fields = fields });
        }
    }
}

using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.Historico;
using SATProcessCore.EntityObjects.Historics;

namespace SATProcessCore.BusinessLayer.Historics
{
    /// <summary>
    /// Las ejecuciones del repaso histórico (book HistoricalExecutionLog, base central).
    /// </summary>
    public class CLS_HistoricalExecutionLog_BAL
    {
        private const string TemplateVersion = "1.0.0";

        private readonly CLS_HistoricalExecutionLog_DAL HistoricalExecutionLogDAL;

        public CLS_HistoricalExecutionLog_BAL(string connectionString = "")
        {
            HistoricalExecutionLogDAL = new CLS_HistoricalExecutionLog_DAL(connectionString);
        }

        /// <summary>
        /// Null cuando la ejecución no existe.
        /// </summary>
        public CLS_HistoricalExecutionLog_Info GetEntityObject(int ID)
        {
            return HistoricalExecutionLogDAL.GetEntityObject(ID);
        }

        /// <summary>
        /// La ejecución más reciente; null si nunca se ha ejecutado el repaso.
        /// </summary>
        public CLS_HistoricalExecutionLog_Info GetLastEntityObject()
        {
            return HistoricalExecutionLogDAL.GetLastEntityObject();
        }

        /// <summary>
        /// ID 0 inserta la ejecución; cualquier otro la actualiza. Devuelve el ID.
        /// </summary>
        public int Save(CLS_HistoricalExecutionLog_Info HistoricalExecutionLog)
        {
            if (HistoricalExecutionLog == null)
                throw new Exception("El objeto HistoricalExecutionLog es nulo");

            return HistoricalExecutionLogDAL.Save(HistoricalExecutionLog);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_HistoricalExecutionLog_DAL.BookName, TemplateVersion,
                CLS_HistoricalExecutionLog_Info.FieldNames.ExecutionDate + "|Fecha de ejecución|FECHA",
                CLS_HistoricalExecutionLog_Info.FieldNames.Status + "|Terminado|SINO",
                CLS_HistoricalExecutionLog_Info.FieldNames.WhoExecuted + "|Ejecutó",
                CLS_HistoricalExecutionLog_Info.FieldNames.SendedEmail + "|Correo enviado|SINO");
        }
    }
}

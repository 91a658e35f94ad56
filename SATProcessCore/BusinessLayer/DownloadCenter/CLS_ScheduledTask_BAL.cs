using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using SATProcessCore.DataLayer.DownloadCenter;
using ServerZeroCore.EntityObjects;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// Tareas programadas de los documentos programados recurrentes (book ScheduledTask), una por
    /// documento, con la clave del documento como Key.
    /// </summary>
    public class CLS_ScheduledTask_BAL
    {
        /// <summary>
        /// This version string is shared by the book structure below.
        /// </summary>
        private const string TemplateVersion = "1.0.0";

        private readonly CLS_ScheduledTask_DAL ScheduledTaskDAL;

        public CLS_ScheduledTask_BAL(string connectionString = "")
        {
            ScheduledTaskDAL = new CLS_ScheduledTask_DAL(connectionString);
        }

        /// <summary>
        /// Tasks are read, deleted logically and deleted by Key, but Save tells insert from update
        /// by Id.
        /// </summary>
        public CLS_ScheduledTask_Info GetEntityObject(string Key)
        {
            return ScheduledTaskDAL.GetEntityObject(Key);
        }

        /// <summary>
        /// Id 0 inserta la tarea; cualquier otro Id la actualiza.
        /// </summary>
        public int Save(CLS_ScheduledTask_Info ScheduledTaskInfo)
        {
            if (ScheduledTaskInfo == null)
                throw new Exception("El objeto ScheduledTaskInfo es nulo");

            return ScheduledTaskInfo.Id == 0 ? ScheduledTaskDAL.Insert(ScheduledTaskInfo) : ScheduledTaskDAL.Update(ScheduledTaskInfo);
        }

        public int LogicallyDelete(string Key)
        {
            return ScheduledTaskDAL.LogicallyDelete(Key);
        }

        public int Delete(string Key)
        {
            return ScheduledTaskDAL.Delete(Key);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Time is typed FECHA like Date. MonitorTime and RetryTime hold minutes, as their
            // labels show. Entries without a type part leave the type to the builder.
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_ScheduledTask_DAL.BookName, TemplateVersion,
                "Key|Clave",
                "TaskKey|Tarea",
                "Date|Fecha|FECHA",
                "Time|Hora|FECHA",
                "Periodicity|Periodicidad|NUMERO",
                "Frequency|Frecuencia|NUMERO",
                "MonitorTime|Minutos|NUMERO",
                "MonthRule|Regla mensual|NUMERO",
                "DaysOfMonth|Días del mes",
                "DaysOfWeek|Días de la semana",
                "Retries|Reintentos|NUMERO",
                "RetryTime|Minutos entre reintentos|NUMERO",
                "Enabled|Activa|SINO");
        }
    }
}

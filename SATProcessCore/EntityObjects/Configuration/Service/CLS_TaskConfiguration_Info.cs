using System;
using SATProcessCore.EntityObjects.Enums;

namespace SATProcessCore.EntityObjects.Configuration.Service
{
    /// <summary>
    /// Horario de una tarea del servicio (TaskSettings.xml): la hora del día en que empieza y
    /// termina su ventana de ejecución y la pausa, en milisegundos, entre una pasada y la siguiente.
    /// </summary>
    public class CLS_TaskConfiguration_Info
    {
        public TaskCode TaskCode { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public int SleepTime { get; set; }

        public CLS_TaskConfiguration_Info()
        {
        }

        public CLS_TaskConfiguration_Info(TaskCode TaskCode, DateTime StartTime, DateTime EndTime, int SleepTime)
        {
            this.TaskCode = TaskCode;
            this.StartTime = StartTime;
            this.EndTime = EndTime;
            this.SleepTime = SleepTime;
        }
    }
}

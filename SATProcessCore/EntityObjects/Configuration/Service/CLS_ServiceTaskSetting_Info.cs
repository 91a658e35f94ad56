using System.Collections.Generic;

namespace SATProcessCore.EntityObjects.Configuration.Service
{
    /// <summary>
    /// El archivo de horarios de las tareas del servicio (TaskSettings.xml).
    /// </summary>
    public class CLS_ServiceTaskSetting_Info
    {
        public List<CLS_TaskConfiguration_Info> TaskSettings { get; set; } = new List<CLS_TaskConfiguration_Info>();
    }
}

/*
 * Plain data holder for one entry, made of settable properties plus a nested class of string
 * constants whose values mostly equal the property names, so code can refer to fields by key. An
 * entry can carry child entries of the same type in Detalles, which forms a tree.
 */
using System;
using System.Collections.Generic;

namespace SATProcessCore.EntityObjects
{
    public class CLS_Bitacora_Info
    {
        /// <summary>
        /// Each constant's value equals its own name and the name of the matching property. Keep
        /// them aligned when renaming a property, since the compiler does not check string keys.
        /// </summary>
        public class FielName
        {
            public const String ScheduledTaskKey = "ScheduledTaskKey";
            public const String TaskKey = "TaskKey";
            public const String GroupName = "GroupName";
            public const String Description = "Description";
            public const String Periodicity = "Periodicity";
            public const String ExecutionDate = "ExecutionDate";
            public const String Status = "Status";
            public const String Success = "Success";
            public const String Message = "Message";
            public const String ExecutionKey = "ExecutionKey";
            public const string AttemptNumber = "AttemptNumber";
            public const string StatusId = "StatusId";
            public const string IdProject = "IdProject";
            public const string ProyectName = "ProyectName";
            public const string IdInterno = "IdInterno";
        }

        #region Propiedades de la clase: public
        public string ScheduledTaskKey { get; set; }
        public string TaskKey { get; set; }
        public string GroupName { get; set; }
        public string Description { get; set; }
        public string Periodicity { get; set; }
        public DateTime ExecutionDate { get; set; }
        public string Status { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }
        public string ExecutionKey { get; set; }
        public int AttemptNumber { get; set; }
        public int StatusId { get; set; }
        public int IdProject { get; set; }
        public string ProyectName { get; set; }
        public string IdInterno { get; set; }
        /// <summary>
        /// Not initialised here, so it stays null until a caller assigns a list.
        /// </summary>
        public List<CLS_Bitacora_Info> Detalles { get; set; }
        #endregion

    }
}

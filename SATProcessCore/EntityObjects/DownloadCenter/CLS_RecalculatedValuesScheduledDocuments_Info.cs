using System;
using static ServerZeroCore.Global.Enumeradores;

namespace SATProcessCore.EntityObjects.DownloadCenter
{
    /// <summary>
    /// Per-document copy of the default run rules, so one scheduled document can change its rules
    /// without touching the defaults it came from.
    /// </summary>
    public class CLS_RecalculatedValuesScheduledDocuments_Info : ICloneable
    {
        /// <summary>Id del documento</summary>
        public int Id { get; set; }

        /// <summary>Hora de ejecutar el documento</summary>
        public DateTime DefaultExecutionTime { get; set; }

        /// <summary>Datos a descargar</summary>
        public string DefaultData { get; set; }

        /// <summary>Con que periocidad se ejecutara el documento</summary>
        public ePeriodicidad DefaultPeriodicity { get; set; }

        /// <summary>Regla de ejecucion mensual</summary>
        public eReglasMensuales DefaultMonthRule { get; set; }

        /// <summary>Valor por default para ejecucion por dias del mes (dias 1 - 31)</summary>        
        public int[] DefaultDaysOfMonth { get; set; }

        /// <summary>Valor por default para ejecucion por dias de la semana</summary>        
        public DayOfWeek[] DefaultDaysOfWeek { get; set; }

        /// <summary>Cada cuantos dias / hrs se hara la ejecucion</summary>
        public int DefaultInterval { get; set; }

        /// <summary>Cuando ejecutar</summary>
        public string DefaultRule { get; set; }

        /// <summary>Unidad de tiempo</summary>
        public string DefaultUnitOfTime { get; set; }

        /// <summary>Tipo de ejecucion mensual: Dia o Fecha</summary>
        public string DefaultDayOrDate { get; set; }

        public string SchedulingKey { get; set; }

        public string DefaultVoucherType { get; set; }

        /// <summary>
        /// Shallow copy: DefaultDaysOfMonth and DefaultDaysOfWeek stay shared with the source, so
        /// changing an element in one array changes both copies.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Column names used to read and write this record; Id maps to num_doc, not to "Id", so a
        /// rename must keep that mapping.
        /// </summary>
        public class FieldName
        {
            public const string Id = "num_doc";
            public const string DefaultExecutionTime = "DefaultExecutionTime";
            public const string DefaultData = "DefaultData";
            public const string DefaultPeriodicity = "DefaultPeriodicity";
            public const string DefaultMonthRule = "DefaultMonthRule";
            public const string DefaultDaysOfMonth = "DefaultDaysOfMonth";
            public const string DefaultDaysOfWeek = "DefaultDaysOfWeek";
            public const string DefaultInterval = "DefaultInterval";
            public const string DefaultRule = "DefaultRule";
            public const string DefaultUnitOfTime = "DefaultUnitOfTime";
            public const string DefaultDayOrDate = "DefaultDayOrDate";
            public const string SchedulingKey = "SchedulingKey";
            public const string DefaultVoucherType = "DefaultVoucherType";
        }
    }
}

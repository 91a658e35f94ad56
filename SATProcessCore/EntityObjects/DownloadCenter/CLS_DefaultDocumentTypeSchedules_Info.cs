/*
 * A mutable record of a document type's name, key and manual, automatic and status flags, plus its
 * default execution settings: time, data, periodicity, monthly rule, days of month and week,
 * interval, and rule, unit and day-or-date strings. Clone returns a shallow copy. The nested
 * FieldName class gives a string key for each of the 19 properties.
 */
using System;
using static ServerZeroCore.Global.Enumeradores;

namespace SATProcessCore.EntityObjects.DownloadCenter
{
    //Clase para manejo de objetos
    public class CLS_DefaultDocumentTypeSchedules_Info : ICloneable
    {
        public int Id { get; set; }

        public String Name { get; set; }

        public String DocumentKey { get; set; }

        public bool Manual { get; set; }

        public bool Automatic { get; set; }

        public bool Status { get; set; }

        //Campos utilizados en la parametrización de ls reglas de ejecución de documentos
        //Estos datos se vuelven a replicar en el documento programado ya que las propiedades estaran cambiando individualmente

        public DateTime DefaultExecutionTime { get; set; }

        public String DefaultData { get; set; }

        public ePeriodicidad DefaultPeriodicity { get; set; }

        public eReglasMensuales DefaultMonthRule { get; set; }

        /// <summary>
        /// Arrays are reference types, so the MemberwiseClone in Clone leaves the clone and the
        /// original sharing this array and DefaultDaysOfWeek. Changing an element through one
        /// object shows in the other, but assigning a new array to one does not.
        /// </summary>
        public int[] DefaultDaysOfMonth { get; set; }

        public DayOfWeek[] DefaultDaysOfWeek { get; set; }

        public int DefaultInterval { get; set; }

        public String DefaultRule { get; set; }

        public String DefaultUnitOfTime { get; set; }

        public String DefaultDayOrDate { get; set; }

        public string SchedulingKey { get; set; }

        public string DefaultVoucherType { get; set; }

        public string ScheduledDocumentTaskVersion { get; set; }

        /// <summary>
        /// Copies every property value into a new instance but does not copy the two arrays.
        /// Strings need no copy because they cannot be changed in place.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Each key repeats its property's name except Id, whose key is num_doc.
        /// </summary>
        public class FieldName
        {
            public const string Id = "num_doc";
            public const string Name = "Name";
            public const string DocumentKey = "DocumentKey";
            public const string Manual = "Manual";
            public const string Automatic = "Automatic";
            public const string Status = "Status";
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
            public const string ScheduledDocumentTaskVersion = "ScheduledDocumentTaskVersion";
        }
    }
}

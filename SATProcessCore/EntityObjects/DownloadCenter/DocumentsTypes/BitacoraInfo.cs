/*
 * A sync-process log entry with a start time, an optional end time, a success flag, the process
 * kind and a free-text observation. FieldNames gives a key for every property, with NUM_DOC for
 * Id.
 */
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using System;

namespace SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// Clase para manejo de objetos
    /// </summary>
    public class BitacoraInfo
    {
        public int Id { get; set; }

        public DateTime InitialDate { get; set; }

        /// <summary>
        /// Unlike InitialDate, this is nullable, so readers must handle null before using the
        /// value.
        /// </summary>
        public DateTime? EndDate { get; set; }

        public bool OkExecuted { get; set; }

        public eSyncProcessType SyncProcess { get; set; }

        public String Observation { get; set; }

        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string InitialDate = "InitialDate";
            public const string EndDate = "EndDate";
            public const string OkExecuted = "OkExecuted";
            public const string SyncProcess = "SyncProcess";
            public const string Observation = "Observation";
        }

    }
}

/*
 * A per-RFC log header with start and optional end times, download method, success flag,
 * observation and its own list of step details. FieldNames has no key for Detalles, so only the
 * header fields are keyed.
 */
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using System;
using System.Collections.Generic;

namespace SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// Clase para manejo de objetos
    /// </summary>
    public class BitacoraOpinionCumplimientoInfo
    {
        public int Id { get; set; }

        public String RFC { get; set; }

        /// <summary>
        /// Held as a string, unlike the int ids used in the scheduling classes, so comparing it
        /// with one needs a conversion.
        /// </summary>
        public string IdDocProgramado { get; set; }

        public DateTime InitialDate { get; set; }

        public DateTime? EndDate { get; set; }


        public DownloadMethodType MetodoDescarga { get; set; }

        public bool OkExecuted { get; set; }

        public String Observation { get; set; }


        /// <summary>
        /// Not initialized, so it stays null until assigned; callers must create the list before
        /// adding details.
        /// </summary>
        public List<BitacoraOpinionCumplimientoDetalleInfo> Detalles { get; set; }

        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string RFC = "RFC";
            public const string IdDocProgramado = "IdDocProgramado";
            public const string InitialDate = "InitialDate";
            public const string EndDate = "EndDate";
            public const string MetodoDescarga = "MetodoDescarga";
            public const string OkExecuted = "OkExecuted";
            public const string Observation = "Observation";
        }
    }
}

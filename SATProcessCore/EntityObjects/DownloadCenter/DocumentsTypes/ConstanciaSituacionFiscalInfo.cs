/*
 * Holds an RFC, a retrieval date and an attached document stored as a string. This is the same
 * shape as OpinionCumplimientoInfo, and FieldNames gives each property a key, with NUM_DOC for Id.
 */
using System;

namespace SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes
{
    /// <summary>
    /// Clase para manejo de objetos
    /// </summary>
    public class ConstanciaSituacionFiscalInfo
    {
        public int Id { get; set; }

        public String RFC { get; set; }

        public DateTime FechaRecuperacion { get; set; }

        public string DocumentoAdjunto { get; set; }

        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string RFC = "RFC";
            public const string FechaRecuperacion = "FechaRecuperacion";
            public const string DocumentoAdjunto = "DocumentoAdjunto";
        }
    }
}

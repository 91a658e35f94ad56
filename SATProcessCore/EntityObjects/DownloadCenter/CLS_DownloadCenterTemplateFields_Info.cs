/*
 * A mutable record of download criteria: a date range, string filters such as voucher type,
 * status, period, request and document type, and the download method as an enum. FieldNames gives
 * a string key for each property except DocumentKey and UUIDs. Id maps to num_doc, and every other
 * key repeats its property name.
 */
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using System;

namespace SATProcessCore.EntityObjects.DownloadCenter
{
    public class CLS_DownloadCenterTemplateFields_Info
    {
        public int Id { get; set; }

        public int IdDocumentoProgramado { get; set; }

        /// <summary>
        /// FechaInicial and FechaFinal are non-nullable, so an unset range reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime FechaInicial { get; set; }

        public DateTime FechaFinal { get; set; }

        public string TipoComprobante { get; set; }

        public string Estatus { get; set; }

        public string NumeroControl { get; set; }

        public string FolioAviso { get; set; }

        public string Ejercicio { get; set; }

        /// <summary>
        /// Month values are strings, not ints, so numeric comparisons or range checks must parse
        /// them first.
        /// </summary>
        public string MesInicio { get; set; }

        public string MesFinal { get; set; }

        public string Motivo { get; set; }

        public string TipoArchivo { get; set; }

        public string ConsultaFactura { get; set; }

        public string Periodicidad { get; set; }

        public string Periodo { get; set; }

        public string TipoSolicitud { get; set; }

        public string MostrarSolicitud { get; set; }

        public string TipoDocumento { get; set; }

        public string TipoComplemento { get; set; }

        public string CriterioDescarga { get; set; }

        /// <summary>
        /// This is the only filter with an enum type; the others are free strings that this class
        /// does not validate.
        /// </summary>
        public eDownloadBy MetodoDescarga { get; set; }


        /// <summary>
        /// Diferenciar entre visores
        /// </summary>
        public string DocumentKey { get; set; }

        /// <summary>
        /// This is one string, and this class neither splits it nor defines a separator.
        /// </summary>
        public string UUIDs { get; set; }

        public class FieldNames
        {
            public const string Id = "num_doc";
            public const string IdDocumentoProgramado = "IdDocumentoProgramado";
            public const string FechaInicial = "FechaInicial";
            public const string FechaFinal = "FechaFinal";
            public const string TipoComprobante = "TipoComprobante";
            public const string Estatus = "Estatus";
            public const string NumeroControl = "NumeroControl";
            public const string FolioAviso = "FolioAviso";
            public const string Ejercicio = "Ejercicio";
            public const string MesInicio = "MesInicio";
            public const string MesFinal = "MesFinal";
            public const string Motivo = "Motivo";
            public const string TipoArchivo = "TipoArchivo";
            public const string ConsultaFactura = "ConsultaFactura";
            public const string Periodicidad = "Periodicidad";
            public const string Periodo = "Periodo";
            public const string TipoSolicitud = "TipoSolicitud";
            public const string MostrarSolicitud = "MostrarSolicitud";
            public const string TipoDocumento = "TipoDocumento";
            public const string TipoComplemento = "TipoComplemento";
            public const string CriterioDescarga = "CriterioDescarga";
            public const string MetodoDescarga = "MetodoDescarga";
        }
    }
}

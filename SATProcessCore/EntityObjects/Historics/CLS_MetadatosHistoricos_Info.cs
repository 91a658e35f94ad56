/*
 * Holds one metadata record for an invoice: UUID, issuer and receiver RFCs and names, RFCPAC,
 * dates, amount, effect and status, with a field-name string for each. Monto, EfectoComprobante
 * and Estatus are kept as strings, so no numeric or enum conversion is done here.
 */
using System;

namespace SATProcessCore.EntityObjects.Historics
{
    public class CLS_MetadatosHistoricos_Info
    {
        public class FieldNames
        {
            public const string ID = "NUM_DOC";
            public const string UUID = "UUID";
            public const string RFCEmisor = "RFCEmisor";
            public const string NombreEmisor = "NombreEmisor";
            public const string RFCReceptor = "RFCReceptor";
            public const string NombreReceptor = "NombreReceptor";
            public const string RFCPAC = "RFCPAC";
            /// <summary>
            /// This constant is FechaCertificacionSAT, while the matching property below is named
            /// FechaCertificacion, so the two names differ.
            /// </summary>
            public const string FechaCertificacionSAT = "FechaCertificacionSAT";
            public const string FechaEmision = "FechaEmision";
            public const string Monto = "Monto";
            public const string EfectoComprobante = "EfectoComprobante";
            public const string Estatus = "Estatus";
            public const string FechaCancelacion = "FechaCancelacion";
        }

        public int ID { get; set; }
        public string UUID { get; set; }
        public string RFCEmisor { get; set; }
        public string NombreEmisor { get; set; }
        public string RFCReceptor { get; set; }
        public string NombreReceptor { get; set; }
        public string RFCPAC { get; set; }
        public DateTime FechaCertificacion { get; set; }
        public DateTime FechaEmision { get; set; }
        public string Monto { get; set; }
        public string EfectoComprobante { get; set; }
        public string Estatus { get; set; }
        /// <summary>
        /// Non-nullable, so it holds DateTime.MinValue unless assigned.
        /// </summary>
        public DateTime FechaCancelacion { get; set; }
    }
}

/*
 * Holds one metadata record keyed by UUID: issuer and receiver RFC and name, RfcPac,
 * certification, issue and cancellation dates, amount, EfectoComprobante and status. FieldNames
 * maps properties to columns, with Id as NUM_DOC.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    #region CLS_MetadatoSAT_Info
    public class CLS_MetadatoSAT_Info
    {

        public int Id { get; set; }

        public string UUID { get; set; }

        public string RFCEmisor { get; set; }

        public string NombreEmisor { get; set; }

        public string RfcReceptor { get; set; }

        public string NombreReceptor { get; set; }

        public string RfcPac { get; set; }

        /// <summary>
        /// Its column constant is FieldNames.FechaCertificacionSat, not a constant with the same
        /// name.
        /// </summary>
        public DateTime FechaCertificacion { get; set; }

        public DateTime FechaEmision { get; set; }

        /// <summary>
        /// Amount kept as text, so any numeric parsing is left to whoever reads it.
        /// </summary>
        public string Monto { get; set; }

        public string EfectoComprobante { get; set; }

        public string Estatus { get; set; }

        public DateTime FechaCancelacion { get; set; }
        #region "Nombre de propiedades"
        public class FieldNames
        {

            public const String Id = "NUM_DOC";

            public const String UUID = "UUID";

            public const String RFCEmisor = "RFCEmisor";

            public const String NombreEmisor = "NombreEmisor";

            public const String RfcReceptor = "RfcReceptor";

            public const String NombreReceptor = "NombreReceptor";

            public const String RfcPac = "RfcPac";

            public const String FechaCertificacionSat = "FechaCertificacionSat";

            public const String FechaEmision = "FechaEmision";

            public const String Monto = "Monto";

            public const String EfectoComprobante = "EfectoComprobante";

            public const String Estatus = "Estatus";

            public const String FechaCancelacion = "FechaCancelacion";

            /// <summary>
            /// A column name with no matching property in this class.
            /// </summary>
            public const String IdSolicitudUsuario = "IdSolicitudUsuario";

        }
        #endregion

    }
    #endregion
}

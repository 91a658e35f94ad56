/*
 * Holds one download record implementing IDescarga: request and package ids, requesting RFC,
 * status code and message, and zip name and path. It also holds Id, EstatusAuditaNET and Xmls,
 * which the copy constructor does not take from the source. FieldNames gives the column name for
 * every property, with Id mapped to NUM_DOC.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    using ConnectorSATCore.EntityObjects.Interfaces;

    #region CLS_DescargaInfo
    public class CLS_DescargaInfo : IDescarga
    {
        public CLS_DescargaInfo()
        {
        }

        /// <summary>
        /// Copies the seven IDescarga values. Id, EstatusAuditaNET and Xmls stay at 0, and a null
        /// descarga throws on the first read.
        /// </summary>
        public CLS_DescargaInfo(IDescarga descarga)
        {
            this.IdSolicitud = descarga.IdSolicitud;
            this.RFCSolicitante = descarga.RFCSolicitante;
            this.IdPaquete = descarga.IdPaquete;
            this.CodEstatus = descarga.CodEstatus;
            this.Mensaje = descarga.Mensaje;
            this.NombreZip = descarga.NombreZip;
            this.RutaZip = descarga.RutaZip;
        }

        #region "Nombre de propiedades"
        public class FieldNames
        {

            public const String Id = "NUM_DOC";

            public const String IdSolicitud = "IdSolicitud";

            public const String RFCSolicitante = "RFCSolicitante";

            public const String IdPaquete = "IdPaquete";

            public const String CodEstatus = "CodEstatus";

            public const String Mensaje = "Mensaje";

            public const String EstatusAuditaNET = "EstatusAuditaNET";

            public const String NombreZip = "NombreZip";

            public const String RutaZip = "RutaZip";

            public const String Xmls = "Xmls";

        }
        #endregion

        public int Id { get; set; }

        public string IdSolicitud { get; set; }

        public string RFCSolicitante { get; set; }

        public string IdPaquete { get; set; }

        public string CodEstatus { get; set; }

        public string Mensaje { get; set; }

        public int EstatusAuditaNET { get; set; }

        public string NombreZip { get; set; }

        public string RutaZip { get; set; }

        public int Xmls { get; set; }

    }
    #endregion
}

/*
 * Carries the result of one verification of a SAT download request: request id, requester RFC,
 * package ids, invoice count, state code and message, plus the packages themselves. The copy
 * constructor turns any IVerificacion into this class, building a CLS_PaqueteInfo from each
 * package, and CodEstatus takes its value from CodigoEstadoSolicitud unless that code is blank or
 * "5000". Status is stored as an int and read or written as SolicitudSAT.Status through
 * EstatusAuditaNET.
 */
using ConnectorSATCore.EntityObjects.Interfaces;
using SATProcessCore.EntityObjects.Enums;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    public class CLS_VerificacionInfo : IVerificacion
    {
        /// <summary>
        /// Backing value for CodEstatus; the getter can overwrite it from CodigoEstadoSolicitud, so
        /// reading the property may change it.
        /// </summary>
        private string CodeStatus;

        public CLS_VerificacionInfo()
        {
        }

        /// <summary>
        /// A null source gives nulls, zeros and a null Paquetes list instead of throwing; Paquetes
        /// also stays null when the source has no list, so callers must test it before iterating.
        /// </summary>
        public CLS_VerificacionInfo(IVerificacion verificacion)
        {
            this.IdSolicitud = verificacion?.IdSolicitud;
            this.RFCSolicitante = verificacion?.RFCSolicitante;
            this.IdsPaquete = verificacion?.IdsPaquete;
            this.NumeroCFDIs = verificacion == null ? 0 : verificacion.NumeroCFDIs;
            this.EstadoSolicitud = verificacion?.EstadoSolicitud;
            this.CodigoEstadoSolicitud = verificacion?.CodigoEstadoSolicitud;
            // Copied after CodigoEstadoSolicitud, but the getter still prefers
            // CodigoEstadoSolicitud, so this value only shows when that code is blank or "5000".
            this.CodEstatus = verificacion?.CodEstatus;
            this.Mensaje = verificacion?.Mensaje;
            this.Status = verificacion == null ? 0 : verificacion.Status;
            if (verificacion?.Paquetes != null)
            {
                this.Paquetes = new List<IPaquete>();
                foreach (var paq in verificacion.Paquetes)
                {
                    this.Paquetes.Add(new CLS_PaqueteInfo(paq));
                }
            }
        }

        #region Propiedades
        public int Id { get; set; }
        public string IdSolicitud { get; set; }
        public string RFCSolicitante { get; set; }
        public string IdsPaquete { get; set; }
        public int NumeroCFDIs { get; set; }
        public string EstadoSolicitud { get; set; }
        public string CodigoEstadoSolicitud { get; set; }
        public string CodEstatus
        {
            get
            {
                // For CodigoEstadoSolicitud "5004" the getter stores and returns "5004"; for
                // "5000" or a blank code it returns whatever was last set or stored, which may be
                // null.
                if (!string.IsNullOrWhiteSpace(CodigoEstadoSolicitud) && !CodigoEstadoSolicitud.Equals("5000"))
                {
                    this.CodeStatus = this.CodigoEstadoSolicitud;
                }
                return this.CodeStatus;
            }
            set
            {
                this.CodeStatus = value;
            }
        }
        public string Mensaje { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// A cast view of Status with no storage of its own; an int with no matching member still
        /// casts and comes back as an unnamed value.
        /// </summary>
        public SolicitudSAT.Status EstatusAuditaNET
        {
            get
            {
                return (SolicitudSAT.Status)this.Status;
            }
            set
            {
                Status = (int)value;
            }
        }
        public string StatusDescription { get; }
        public List<IPaquete> Paquetes { get; set; }
        #endregion
        #region Nombres de los campos
        /// <summary>
        /// Nombres de los campos en la BBDD.
        /// </summary>
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string IdSolicitud = "IdSolicitud";
            public const string RFCSolicitante = "RFCSolicitante";
            public const string IdsPaquete = "IdsPaquete";
            public const string NumeroCFDIs = "NumeroCFDIs";
            public const string EstadoSolicitud = "EstadoSolicitud";
            public const string CodigoEstadoSolicitud = "CodigoEstadoSolicitud";
            public const string CodEstatus = "CodEstatus";
            public const string Mensaje = "Mensaje";
            public const string EstatusAuditaNET = "EstatusAuditaNET";
        }
        #endregion
    }
}

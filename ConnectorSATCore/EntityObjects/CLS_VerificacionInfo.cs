using ConnectorSATCore.EntityObjects.Interfaces;

using System.Collections.Generic;

namespace ConnectorSATCore.EntityObjects
{
    /// <summary>
    /// The answer to a verification as the connector hands it on.
    /// </summary>
    public class CLS_VerificacionInfo : IVerificacion
    {
        /// <summary>
        /// This is a data holder only. Nothing keeps IdsPaquete, NumeroCFDIs and Paquetes
        /// consistent, and Paquetes stays null until set.
        /// </summary>
        public string IdSolicitud { get; set; }
        public string RFCSolicitante { get; set; }
        public string IdsPaquete { get; set; }
        public int NumeroCFDIs { get; set; }
        public string EstadoSolicitud { get; set; }
        public string CodigoEstadoSolicitud { get; set; }
        public string CodEstatus { get; set; }
        public string Mensaje { get; set; }
        public int Status { get; set; }
        public List<IPaquete> Paquetes { get; set; }
    }
}

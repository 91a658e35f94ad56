using System;

namespace ConnectorSATCore.SolicitaDescargaService
{
    /// <summary>
    /// Request for the CFDIs one taxpayer received (SolicitaDescargaRecibidos).
    /// </summary>
    public class SolicitudDescargaMasivaTerceroRecibidos
    {
        /// <summary>
        /// This is a data holder only. No check here ties FechaInicial to FechaFinal, or
        /// RfcReceptor to RfcSolicitante.
        /// </summary>
        public string RfcSolicitante { get; set; }
        public string RfcReceptor { get; set; }
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        public TipoDescargaMasivaTerceros TipoSolicitud { get; set; }
        public string EstadoComprobante { get; set; }
        public string Complemento { get; set; }
        public SignatureType Signature { get; set; }
    }
}

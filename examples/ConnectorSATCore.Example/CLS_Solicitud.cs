using ConnectorSATCore.EntityObjects.Interfaces;

using System;

namespace ConnectorSATCore.Example
{
    /// <summary>
    /// The download request the example sends (and the tests of ConnectorSATCore).
    /// </summary>
    public class CLS_Solicitud : ISolicitud
    {
        public string RFCSolicitante { get; set; }
        public string RFCEmisor { get; set; }
        public string RFCReceptor { get; set; }
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        public string IdSolicitud { get; set; }
        public string CodEstatus { get; set; }
        public string Mensaje { get; set; }
        public int Status { get; set; }
    }
}

using System;

namespace ConnectorSATCore.EntityObjects.Interfaces
{
    /// <summary>
    /// A download request: who asks, the issuer or receiver and the period; the service fills
    /// IdSolicitud, CodEstatus and Mensaje, and the verification Status (EstadoSolicitud).
    /// </summary>
    public interface ISolicitud
    {
        string RFCSolicitante { get; set; }
        string RFCEmisor { get; set; }
        string RFCReceptor { get; set; }
        DateTime FechaInicial { get; set; }
        DateTime FechaFinal { get; set; }
        string IdSolicitud { get; set; }
        string CodEstatus { get; set; }
        string Mensaje { get; set; }
        int Status { get; set; }
    }
}

using System.Collections.Generic;

namespace ConnectorSATCore.EntityObjects.Interfaces
{
    /// <summary>
    /// The answer to a verification: the state of the request, its CFDI count and its packages.
    /// </summary>
    public interface IVerificacion
    {
        string IdSolicitud { get; set; }
        string RFCSolicitante { get; set; }
        string IdsPaquete { get; set; }
        int NumeroCFDIs { get; set; }
        string EstadoSolicitud { get; set; }
        string CodigoEstadoSolicitud { get; set; }
        string CodEstatus { get; set; }
        string Mensaje { get; set; }
        int Status { get; set; }
        List<IPaquete> Paquetes { get; set; }
    }
}

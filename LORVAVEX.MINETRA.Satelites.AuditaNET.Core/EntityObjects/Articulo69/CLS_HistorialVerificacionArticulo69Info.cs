using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69
{
    /// <summary>
    /// A verification of the company's clients and suppliers against the SAT's list of article 69
    /// or 69-B (Articulo "69" or "69B"): how many RFCs it checked and found, and the CFDI and
    /// amounts the company has with the ones found, by origin.
    /// </summary>
    public class CLS_HistorialVerificacionArticulo69Info
    {
        public int Id { get; set; }
        public string Articulo { get; set; }
        public string Accion { get; set; }
        public DateTime FechaVerificacion { get; set; }
        public int TotalVericacion { get; set; }
        public int CantidadEncontrados { get; set; }
        public int CantidadRFCClientes { get; set; }
        public int CantidadRFCProveedores { get; set; }
        public int TotalComprobantes { get; set; }
        public int TotalComprobantesClientes { get; set; }
        public int TotalComprobantesProveedores { get; set; }
        public double MontoTotalFacturas { get; set; }
        public double MontoTotalClientes { get; set; }
        public double MontoTotalProveedores { get; set; }
        public string Message { get; set; }
    }
}

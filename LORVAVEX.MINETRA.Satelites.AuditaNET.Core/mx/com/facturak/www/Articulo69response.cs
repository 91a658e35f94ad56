using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.mx.com.facturak.www
{
    /// <summary>
    /// An RFC as the list of article 69 has it: its situation (Tipo: firm debts, cancelled, not
    /// located...), the person, the dates of the listing, and when the SAT's list and the service's
    /// copy last changed.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/")]
    public class Articulo69response
    {
        public string RFC { get; set; }
        public string RazonSocial { get; set; }
        public string Tipo { get; set; }
        public string Persona { get; set; }
        public string Message { get; set; }
        public DateTime FechaInicial { get; set; }
        public DateTime FechaPublicacion { get; set; }
        public string Fha_Cambio_SAT { get; set; }
        public string Fha_Cambio_Doc { get; set; }
        public bool IsArticulo69 { get; set; }
    }
}

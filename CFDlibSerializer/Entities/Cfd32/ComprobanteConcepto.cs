using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd32
{
    /// <summary>
    /// One cfdi:Concepto. The Conceptos wrapper of Comprobante holds these.
    /// </summary>
    public class ComprobanteConcepto
    {
        [XmlAttribute]
        public decimal cantidad { get; set; }
        [XmlAttribute]
        public string unidad { get; set; }
        [XmlAttribute]
        public string noIdentificacion { get; set; }
        [XmlAttribute]
        public string descripcion { get; set; }
        [XmlAttribute]
        public decimal valorUnitario { get; set; }
        /// <summary>
        /// importe is read as given and is not checked against cantidad times valorUnitario.
        /// </summary>
        [XmlAttribute]
        public decimal importe { get; set; }
    }
}

using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd40
{
    public class ComprobanteConcepto
    {
        [XmlAttribute]
        public string ClaveProdServ { get; set; }
        [XmlAttribute]
        public string NoIdentificacion { get; set; }
        [XmlAttribute]
        public decimal Cantidad { get; set; }
        [XmlAttribute]
        public string ClaveUnidad { get; set; }
        [XmlAttribute]
        public string Unidad { get; set; }
        [XmlAttribute]
        public string Descripcion { get; set; }
        [XmlAttribute]
        public decimal ValorUnitario { get; set; }
        [XmlAttribute]
        public decimal Importe { get; set; }
        [XmlAttribute]
        public decimal Descuento { get; set; }
        /// <summary>
        /// ObjetoImp is text and has no counterpart in the Cfd33 concept.
        /// </summary>
        [XmlAttribute]
        public string ObjetoImp { get; set; }

        /// <summary>
        /// It is null when the concept has no Impuestos element, and it is then not written.
        /// </summary>
        public ComprobanteConceptoImpuestos Impuestos { get; set; }
        [XmlElement("InformacionAduanera")]
        public List<ComprobanteConceptoInformacionAduanera> InformacionAduanera { get; set; }
    }
}

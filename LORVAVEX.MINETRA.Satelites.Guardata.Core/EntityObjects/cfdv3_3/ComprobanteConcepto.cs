using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>
    /// One line of the CFDI (cfdi:Concepto).
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.CfdNamespace)]
    public class ComprobanteConcepto
    {
        [XmlAttribute]
        public string ClaveProdServ { get; set; }
        [XmlAttribute]
        public string NoIdentificacion { get; set; }
        /// <summary>
        /// Parsed as XML decimals with a dot separator; an absent Descuento reads as 0.
        /// </summary>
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
        /// <summary>
        /// In the CFDI 3.3 standard Importe is Cantidad × ValorUnitario, for example 2 × 15.50 =
        /// 31.00. It is read as given and not recomputed.
        /// </summary>
        [XmlAttribute]
        public decimal Importe { get; set; }
        [XmlAttribute]
        public decimal Descuento { get; set; }
    }
}

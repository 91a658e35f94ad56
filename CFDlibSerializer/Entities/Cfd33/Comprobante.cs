using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd33
{
    /// <summary>
    /// Comprobante Fiscal Digital por Internet version 3.3 (cfdi:Comprobante, http://www.sat.gob.mx/cfd/3)
    /// </summary>
    [XmlRoot("Comprobante", Namespace = Comprobante.NamespaceCfdi)]
    public class Comprobante
    {
        /// <summary>
        /// This is the same namespace as 3.2, so a 3.2 document also reads into this type. Its
        /// lower-case attributes then stay at their defaults.
        /// </summary>
        public const string NamespaceCfdi = "http://www.sat.gob.mx/cfd/3";

        [XmlAttribute]
        public string Version { get; set; }
        [XmlAttribute]
        public string Serie { get; set; }
        [XmlAttribute]
        public string Folio { get; set; }
        [XmlAttribute]
        public DateTime Fecha { get; set; }
        [XmlAttribute]
        public string Sello { get; set; }
        [XmlAttribute]
        public string FormaPago { get; set; }
        [XmlAttribute]
        public string NoCertificado { get; set; }
        [XmlAttribute]
        public string Certificado { get; set; }
        [XmlAttribute]
        public string CondicionesDePago { get; set; }
        [XmlAttribute]
        public decimal SubTotal { get; set; }
        /// <summary>
        /// Descuento is written as 0 when unset, because a decimal has no Specified flag.
        /// </summary>
        [XmlAttribute]
        public decimal Descuento { get; set; }
        [XmlAttribute]
        public string Moneda { get; set; }
        /// <summary>
        /// TipoCambio is a decimal here, unlike in the Cfd32 type, so a non-numeric value makes
        /// deserialization fail.
        /// </summary>
        [XmlAttribute]
        public decimal TipoCambio { get; set; }
        [XmlAttribute]
        public decimal Total { get; set; }
        [XmlAttribute]
        public string TipoDeComprobante { get; set; }
        [XmlAttribute]
        public string MetodoPago { get; set; }
        [XmlAttribute]
        public string LugarExpedicion { get; set; }

        public ComprobanteEmisor Emisor { get; set; }
        public ComprobanteReceptor Receptor { get; set; }
        [XmlArrayItem("Concepto")]
        public List<ComprobanteConcepto> Conceptos { get; set; }
        public ComprobanteImpuestos Impuestos { get; set; }
        public ComprobanteComplemento Complemento { get; set; }

        /// <summary>
        /// Lee el comprobante del texto XML
        /// </summary>
        public static Comprobante Deserialize(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                // The root must be Comprobante in NamespaceCfdi. Unknown elements and attributes
                // are skipped.
                return (Comprobante)new XmlSerializer(typeof(Comprobante)).Deserialize(reader);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd32
{
    /// <summary>
    /// Comprobante Fiscal Digital por Internet version 3.2 (cfdi:Comprobante, http://www.sat.gob.mx/cfd/3)
    /// </summary>
    [XmlRoot("Comprobante", Namespace = Comprobante.NamespaceCfdi)]
    public class Comprobante
    {
        /// <summary>
        /// This is the same namespace as the 3.3 type, so the root element alone does not tell the
        /// two versions apart.
        /// </summary>
        public const string NamespaceCfdi = "http://www.sat.gob.mx/cfd/3";

        /// <summary>
        /// Attribute names are the lower-case property names. XML names are case-sensitive, so
        /// renaming a property stops it from reading.
        /// </summary>
        [XmlAttribute]
        public string version { get; set; }
        [XmlAttribute]
        public string serie { get; set; }
        [XmlAttribute]
        public string folio { get; set; }
        /// <summary>
        /// There is no DataType, so fecha is read and written as xs:dateTime.
        /// </summary>
        [XmlAttribute]
        public DateTime fecha { get; set; }
        [XmlAttribute]
        public string formaDePago { get; set; }
        [XmlAttribute]
        public string condicionesDePago { get; set; }
        [XmlAttribute]
        public decimal subTotal { get; set; }
        [XmlAttribute]
        public decimal descuento { get; set; }
        /// <summary>
        /// TipoCambio is kept as text and is never parsed as a number.
        /// </summary>
        [XmlAttribute]
        public string TipoCambio { get; set; }
        [XmlAttribute]
        public string Moneda { get; set; }
        [XmlAttribute]
        public decimal total { get; set; }
        [XmlAttribute]
        public string tipoDeComprobante { get; set; }
        [XmlAttribute]
        public string metodoDePago { get; set; }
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
                // The root must be Comprobante in NamespaceCfdi, or this throws
                // InvalidOperationException. A null xml throws from StringReader.
                return (Comprobante)new XmlSerializer(typeof(Comprobante)).Deserialize(reader);
            }
        }

        /// <summary>
        /// The comprobante of a CFDI 3.2 file.
        /// </summary>
        public static Comprobante LoadFromFile(string FileName)
        {
            // File.ReadAllText decodes by BOM, else as UTF-8, so the encoding named in the XML
            // declaration is not used.
            return Deserialize(File.ReadAllText(FileName));
        }
    }
}

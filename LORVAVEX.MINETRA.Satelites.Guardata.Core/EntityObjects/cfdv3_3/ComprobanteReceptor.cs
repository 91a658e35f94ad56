using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>
    /// The receiver (cfdi:Receptor).
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.CfdNamespace)]
    public class ComprobanteReceptor
    {
        [XmlAttribute]
        public string Rfc { get; set; }
        [XmlAttribute]
        public string Nombre { get; set; }
        /// <summary>
        /// Only present for foreign receivers; otherwise these read as null.
        /// </summary>
        [XmlAttribute]
        public string ResidenciaFiscal { get; set; }
        [XmlAttribute]
        public string NumRegIdTrib { get; set; }
        /// <summary>
        /// A catalog code kept as text.
        /// </summary>
        [XmlAttribute]
        public string UsoCFDI { get; set; }
    }
}

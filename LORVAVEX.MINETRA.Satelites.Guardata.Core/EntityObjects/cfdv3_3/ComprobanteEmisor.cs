using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>
    /// The issuer (cfdi:Emisor).
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.CfdNamespace)]
    public class ComprobanteEmisor
    {
        [XmlAttribute]
        public string Rfc { get; set; }
        [XmlAttribute]
        public string Nombre { get; set; }
        /// <summary>
        /// A catalog code kept as text, so leading zeros are preserved.
        /// </summary>
        [XmlAttribute]
        public string RegimenFiscal { get; set; }
    }
}

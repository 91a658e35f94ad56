using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>
    /// A document-level withholding.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.CfdNamespace)]
    public class ComprobanteImpuestosRetencion
    {
        [XmlAttribute]
        public string Impuesto { get; set; }
        [XmlAttribute]
        public decimal Importe { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>
    /// A cfdi:Complemento node; its complements (stamp, payments, local taxes...) stay as XML elements.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.CfdNamespace)]
    public class ComprobanteComplemento
    {
        [XmlAnyElement]
        public List<XmlElement> Any { get; set; }
    }
}

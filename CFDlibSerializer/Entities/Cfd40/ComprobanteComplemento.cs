using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd40
{
    /// <summary>
    /// Nodo cfdi:Complemento: cada complemento (timbre, pagos, nomina, comercio exterior...) queda como elemento XML
    /// </summary>
    public class ComprobanteComplemento
    {
        [XmlAnyElement]
        public List<XmlElement> Any { get; set; }
    }
}

using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>
    /// One related CFDI, by its UUID.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.CfdNamespace)]
    public class ComprobanteCfdiRelacionadosCfdiRelacionado
    {
        [XmlAttribute]
        public string UUID { get; set; }
    }
}

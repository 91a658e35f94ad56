/*
 * Maps the cfdi:CfdiRelacionados node for XmlSerializer: TipoRelacion is read as an attribute, and
 * each child CfdiRelacionado element becomes one entry of the list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>
    /// The CFDI this one relates to (cfdi:CfdiRelacionados) and the kind of relation.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.CfdNamespace)]
    public class ComprobanteCfdiRelacionados
    {
        public ComprobanteCfdiRelacionados()
        {
            this.CfdiRelacionado = new List<ComprobanteCfdiRelacionadosCfdiRelacionado>();
        }

        /// <summary>
        /// XmlElement on a list makes each CfdiRelacionado a direct child of this node, with no
        /// wrapping array element.
        /// </summary>
        [XmlElement("CfdiRelacionado")]
        public List<ComprobanteCfdiRelacionadosCfdiRelacionado> CfdiRelacionado { get; set; }

        [XmlAttribute]
        public string TipoRelacion { get; set; }
    }
}

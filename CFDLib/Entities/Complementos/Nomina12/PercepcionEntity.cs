using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Una percepcion del recibo (nomina12:Percepcion)
    /// </summary>
    public class PercepcionEntity
    {
        [XmlAttribute]
        public string TipoPercepcion { get; set; }
        [XmlAttribute]
        public string Clave { get; set; }
        [XmlAttribute]
        public string Concepto { get; set; }
        [XmlAttribute]
        public decimal ImporteGravado { get; set; }
        [XmlAttribute]
        public decimal ImporteExento { get; set; }
        [XmlElement("AccionesOTitulos")]
        public AccionesOTitulosEntity AccionesOTitulos { get; set; }
        /// <summary>
        /// HorasExtra elements repeat directly under Percepcion with no wrapper. A null or empty
        /// list writes none.
        /// </summary>
        [XmlElement("HorasExtra")]
        public List<HorasExtraEntity> HorasExtra { get; set; }
    }
}

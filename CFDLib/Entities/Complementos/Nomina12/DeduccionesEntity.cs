using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Deducciones del recibo (nomina12:Deducciones)
    /// </summary>
    public class DeduccionesEntity
    {
        [XmlAttribute]
        public decimal TotalOtrasDeducciones { get; set; }
        [XmlAttribute]
        public decimal TotalImpuestosRetenidos { get; set; }
        /// <summary>
        /// Each Deduccion is a direct child of Deducciones, with no extra wrapper element.
        /// </summary>
        [XmlElement("Deduccion")]
        public List<DeduccionEntity> Deducciones { get; set; }
    }
}

using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Percepciones del recibo (nomina12:Percepciones)
    /// </summary>
    public class PercepcionesEntity
    {
        [XmlAttribute]
        public decimal TotalSueldos { get; set; }
        [XmlAttribute]
        public decimal TotalGravado { get; set; }
        [XmlAttribute]
        public decimal TotalExento { get; set; }
        /// <summary>
        /// Percepcion elements sit directly under Percepciones. JubilacionPensionRetiro and
        /// SeparacionIndemnizacion are null when absent.
        /// </summary>
        [XmlElement("Percepcion")]
        public List<PercepcionEntity> Percepciones { get; set; }
        [XmlElement("JubilacionPensionRetiro")]
        public JubilacionPensionRetiroEntity JubilacionPensionRetiro { get; set; }
        [XmlElement("SeparacionIndemnizacion")]
        public SeparacionIndemnizacionEntity SeparacionIndemnizacion { get; set; }
    }
}

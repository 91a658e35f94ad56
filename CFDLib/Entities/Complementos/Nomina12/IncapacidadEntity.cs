using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Incapacidad del trabajador (nomina12:Incapacidad)
    /// </summary>
    public class IncapacidadEntity
    {
        /// <summary>
        /// A missing DiasIncapacidad reads as 0, and 0 is written when it is unset.
        /// </summary>
        [XmlAttribute]
        public int DiasIncapacidad { get; set; }
        [XmlAttribute]
        public string TipoIncapacidad { get; set; }
        [XmlAttribute]
        public decimal ImporteMonetario { get; set; }
    }
}

using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Horas extra de una percepcion (nomina12:HorasExtra)
    /// </summary>
    public class HorasExtraEntity
    {
        /// <summary>
        /// Int and decimal attributes are always written, and a missing one reads as 0.
        /// </summary>
        [XmlAttribute]
        public int Dias { get; set; }
        [XmlAttribute]
        public string TipoHoras { get; set; }
        [XmlAttribute]
        public int HorasExtra { get; set; }
        [XmlAttribute]
        public decimal ImportePagado { get; set; }
    }
}

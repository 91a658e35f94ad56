using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Separacion o indemnizacion (nomina12:SeparacionIndemnizacion)
    /// </summary>
    public class SeparacionIndemnizacionEntity
    {
        [XmlAttribute]
        public decimal TotalPagado { get; set; }
        /// <summary>
        /// The explicit name keeps the ñ in the attribute even if the property is renamed.
        /// </summary>
        [XmlAttribute("NumAñosServicio")]
        public int NumAñosServicio { get; set; }
        [XmlAttribute]
        public decimal UltimoSueldoMensOrd { get; set; }
        [XmlAttribute]
        public decimal IngresoAcumulable { get; set; }
        [XmlAttribute]
        public decimal IngresoNoAcumulable { get; set; }
    }
}

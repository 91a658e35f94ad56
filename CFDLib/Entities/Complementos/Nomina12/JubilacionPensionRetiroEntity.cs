using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Jubilacion, pension o retiro (nomina12:JubilacionPensionRetiro)
    /// </summary>
    public class JubilacionPensionRetiroEntity
    {
        /// <summary>
        /// All five amounts are written even when they are 0, because decimals here carry no
        /// Specified flag.
        /// </summary>
        [XmlAttribute]
        public decimal TotalUnaExhibicion { get; set; }
        [XmlAttribute]
        public decimal TotalParcialidad { get; set; }
        [XmlAttribute]
        public decimal MontoDiario { get; set; }
        [XmlAttribute]
        public decimal IngresoAcumulable { get; set; }
        [XmlAttribute]
        public decimal IngresoNoAcumulable { get; set; }
    }
}

using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Una deduccion del recibo (nomina12:Deduccion)
    /// </summary>
    public class DeduccionEntity
    {
        [XmlAttribute]
        public string TipoDeduccion { get; set; }
        [XmlAttribute]
        public string Clave { get; set; }
        [XmlAttribute]
        public string Concepto { get; set; }
        /// <summary>
        /// Importe is a decimal and is always written; when unset it appears as 0.
        /// </summary>
        [XmlAttribute]
        public decimal Importe { get; set; }
    }
}

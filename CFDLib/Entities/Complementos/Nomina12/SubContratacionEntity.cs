using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Subcontratacion del trabajador (nomina12:SubContratacion)
    /// </summary>
    public class SubContratacionEntity
    {
        [XmlAttribute]
        public string RfcLabora { get; set; }
        /// <summary>
        /// PorcentajeTiempo is a decimal, so it is always written.
        /// </summary>
        [XmlAttribute]
        public decimal PorcentajeTiempo { get; set; }
    }
}

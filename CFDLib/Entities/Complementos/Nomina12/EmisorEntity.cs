using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Datos del patron (nomina12:Emisor)
    /// </summary>
    public class EmisorEntity
    {
        [XmlAttribute]
        public string Curp { get; set; }
        [XmlAttribute]
        public string RegistroPatronal { get; set; }
        [XmlAttribute]
        public string RfcPatronOrigen { get; set; }
        /// <summary>
        /// Optional child. It is null when EntidadSNCF is absent, and a null one is not written.
        /// </summary>
        [XmlElement("EntidadSNCF")]
        public EntidadSNCFEntity EntidadSNCF { get; set; }
    }
}

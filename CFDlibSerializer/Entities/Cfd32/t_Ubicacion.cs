using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd32
{
    /// <summary>
    /// Domicilio (tipo t_Ubicacion del esquema 3.2)
    /// </summary>
    public class t_Ubicacion
    {
        /// <summary>
        /// Every part of the address is optional text. An absent attribute stays null and is not
        /// written.
        /// </summary>
        [XmlAttribute]
        public string calle { get; set; }
        [XmlAttribute]
        public string noExterior { get; set; }
        [XmlAttribute]
        public string noInterior { get; set; }
        [XmlAttribute]
        public string colonia { get; set; }
        [XmlAttribute]
        public string localidad { get; set; }
        [XmlAttribute]
        public string referencia { get; set; }
        [XmlAttribute]
        public string municipio { get; set; }
        [XmlAttribute]
        public string estado { get; set; }
        [XmlAttribute]
        public string pais { get; set; }
        /// <summary>
        /// codigoPostal is text, so leading zeros are kept.
        /// </summary>
        [XmlAttribute]
        public string codigoPostal { get; set; }
    }
}

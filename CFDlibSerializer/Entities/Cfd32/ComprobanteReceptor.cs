using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd32
{
    public class ComprobanteReceptor
    {
        [XmlAttribute]
        public string rfc { get; set; }
        [XmlAttribute]
        public string nombre { get; set; }
        /// <summary>
        /// Domicilio uses t_Ubicacion, not the t_UbicacionFiscal type of the emisor.
        /// </summary>
        public t_Ubicacion Domicilio { get; set; }
    }
}

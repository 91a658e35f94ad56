using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd33
{
    public class ComprobanteConceptoInformacionAduanera
    {
        /// <summary>
        /// NumeroPedimento is text, so leading zeros and inner spaces are kept.
        /// </summary>
        [XmlAttribute]
        public string NumeroPedimento { get; set; }
    }
}

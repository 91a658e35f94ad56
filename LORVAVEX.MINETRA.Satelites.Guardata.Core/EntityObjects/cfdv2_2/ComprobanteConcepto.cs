using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv2_2
{
    /// <summary>
    /// A concept of a CFD 2.2.
    /// </summary>
    public class ComprobanteConcepto
    {
        [XmlAttribute]
        public decimal cantidad { get; set; }
        [XmlAttribute]
        public string descripcion { get; set; }
        /// <summary>
        /// Read with XML number rules (dot as decimal separator, no thousands separators); an
        /// absent attribute reads as 0.
        /// </summary>
        [XmlAttribute]
        public decimal importe { get; set; }
    }
}

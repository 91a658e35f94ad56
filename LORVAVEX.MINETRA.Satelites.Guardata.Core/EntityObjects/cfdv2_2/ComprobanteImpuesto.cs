using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv2_2
{
    /// <summary>
    /// A tax (Retencion or Traslado) of a CFD 2.2.
    /// </summary>
    public class ComprobanteImpuesto
    {
        [XmlAttribute]
        public string impuesto { get; set; }
        [XmlAttribute]
        public decimal tasa { get; set; }
        [XmlAttribute]
        public decimal importe { get; set; }
    }
}

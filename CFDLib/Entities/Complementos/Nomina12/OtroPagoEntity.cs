using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Otro pago del recibo (nomina12:OtroPago)
    /// </summary>
    public class OtroPagoEntity
    {
        [XmlAttribute]
        public string TipoOtroPago { get; set; }
        [XmlAttribute]
        public string Clave { get; set; }
        [XmlAttribute]
        public string Concepto { get; set; }
        [XmlAttribute]
        public decimal Importe { get; set; }
        /// <summary>
        /// Both children are optional. A null one means the element is absent, and it is not
        /// written.
        /// </summary>
        [XmlElement("SubsidioAlEmpleo")]
        public SubsidioAlEmpleoEntity SubsidioAlEmpleo { get; set; }
        [XmlElement("CompensacionSaldosAFavor")]
        public CompensacionSaldosAFavorEntity CompensacionSaldosAFavor { get; set; }
    }
}

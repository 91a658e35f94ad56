using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Compensacion anual de saldos a favor (nomina12:CompensacionSaldosAFavor)
    /// </summary>
    public class CompensacionSaldosAFavorEntity
    {
        [XmlAttribute]
        public decimal SaldoAFavor { get; set; }
        [XmlAttribute("Año")]
        public int Año { get; set; }
        [XmlAttribute]
        public decimal RemanenteSalFav { get; set; }
    }
}

using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Ingresos por acciones o titulos (nomina12:AccionesOTitulos)
    /// </summary>
    public class AccionesOTitulosEntity
    {
        [XmlAttribute]
        public decimal ValorMercado { get; set; }
        [XmlAttribute]
        public decimal PrecioAlOtorgarse { get; set; }
    }
}

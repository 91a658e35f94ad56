using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Subsidio para el empleo causado (nomina12:SubsidioAlEmpleo)
    /// </summary>
    public class SubsidioAlEmpleoEntity
    {
        [XmlAttribute]
        public decimal SubsidioCausado { get; set; }
    }
}

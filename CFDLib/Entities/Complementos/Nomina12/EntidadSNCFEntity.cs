using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Origen de los recursos de una entidad del Sistema Nacional de Coordinacion Fiscal (nomina12:EntidadSNCF)
    /// </summary>
    public class EntidadSNCFEntity
    {
        [XmlAttribute]
        public string OrigenRecurso { get; set; }
        [XmlAttribute]
        public decimal MontoRecursoPropio { get; set; }
    }
}

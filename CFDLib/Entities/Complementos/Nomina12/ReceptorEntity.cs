using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Datos del trabajador (nomina12:Receptor)
    /// </summary>
    public class ReceptorEntity
    {
        [XmlAttribute]
        public string Curp { get; set; }
        [XmlAttribute]
        public string NumSeguridadSocial { get; set; }
        /// <summary>
        /// This is a non-nullable date, so it is always written; when unset it shows as 0001-01-01.
        /// </summary>
        [XmlAttribute(DataType = "date")]
        public DateTime FechaInicioRelLaboral { get; set; }
        /// <summary>
        /// The explicit name keeps the ü in the attribute even if the property is renamed. The
        /// value is kept as text.
        /// </summary>
        [XmlAttribute("Antigüedad")]
        public string Antigüedad { get; set; }
        [XmlAttribute]
        public string TipoContrato { get; set; }
        [XmlAttribute]
        public string Sindicalizado { get; set; }
        [XmlAttribute]
        public string TipoJornada { get; set; }
        [XmlAttribute]
        public string TipoRegimen { get; set; }
        [XmlAttribute]
        public string NumEmpleado { get; set; }
        [XmlAttribute]
        public string Departamento { get; set; }
        [XmlAttribute]
        public string Puesto { get; set; }
        [XmlAttribute]
        public string RiesgoPuesto { get; set; }
        [XmlAttribute]
        public string PeriodicidadPago { get; set; }
        [XmlAttribute]
        public string Banco { get; set; }
        [XmlAttribute]
        public string CuentaBancaria { get; set; }
        [XmlAttribute]
        public decimal SalarioBaseCotApor { get; set; }
        [XmlAttribute]
        public decimal SalarioDiarioIntegrado { get; set; }
        [XmlAttribute]
        public string ClaveEntFed { get; set; }
        /// <summary>
        /// SubContratacion elements repeat directly under Receptor, with no wrapper.
        /// </summary>
        [XmlElement("SubContratacion")]
        public List<SubContratacionEntity> SubContrataciones { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>
    /// Complemento de nomina 1.2 (nomina12:Nomina) del CFDI
    /// </summary>
    [XmlRoot("Nomina", Namespace = NominaEntity.NamespaceNomina12)]
    public class NominaEntity
    {
        public const string NamespaceNomina12 = "http://www.sat.gob.mx/nomina12";

        /// <summary>
        /// The attributes are unqualified, so they carry no nomina12 prefix. Decimal totals are
        /// always written, 0 included.
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; }
        [XmlAttribute]
        public string TipoNomina { get; set; }
        /// <summary>
        /// DataType date writes only the yyyy-MM-dd part, so any time of day is dropped.
        /// </summary>
        [XmlAttribute(DataType = "date")]
        public DateTime FechaPago { get; set; }
        [XmlAttribute(DataType = "date")]
        public DateTime FechaInicialPago { get; set; }
        [XmlAttribute(DataType = "date")]
        public DateTime FechaFinalPago { get; set; }
        [XmlAttribute]
        public decimal NumDiasPagados { get; set; }
        [XmlAttribute]
        public decimal TotalPercepciones { get; set; }
        [XmlAttribute]
        public decimal TotalDeducciones { get; set; }
        [XmlAttribute]
        public decimal TotalOtrosPagos { get; set; }

        [XmlElement("Emisor")]
        public EmisorEntity Emisor { get; set; }
        [XmlElement("Receptor")]
        public ReceptorEntity Receptor { get; set; }
        [XmlElement("Percepciones")]
        public PercepcionesEntity Percepciones { get; set; }
        [XmlElement("Deducciones")]
        public DeduccionesEntity Deducciones { get; set; }
        /// <summary>
        /// XmlArray wraps the items, so OtrosPagos holds the OtroPago children. A null list omits
        /// the wrapper, while an empty list writes an empty wrapper.
        /// </summary>
        [XmlArray("OtrosPagos"), XmlArrayItem("OtroPago")]
        public List<OtroPagoEntity> OtrosPagos { get; set; }
        [XmlArray("Incapacidades"), XmlArrayItem("Incapacidad")]
        public List<IncapacidadEntity> Incapacidades { get; set; }
    }
}

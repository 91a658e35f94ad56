using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd33
{
    /// <summary>
    /// Catalogo c_TipoFactor del SAT
    /// </summary>
    public enum c_TipoFactor
    {
        [XmlEnum("Tasa")]
        TASA,
        [XmlEnum("Cuota")]
        CUOTA,
        [XmlEnum("Exento")]
        EXENTO
    }
}

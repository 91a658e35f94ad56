using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>
    /// SAT catalogue c_TipoDeComprobante: ingreso, egreso, traslado, nómina, pago.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.sat.gob.mx/sitio_internet/cfd/catalogos")]
    public enum c_TipoDeComprobante
    {
        I,
        E,
        T,
        N,
        P
    }
}

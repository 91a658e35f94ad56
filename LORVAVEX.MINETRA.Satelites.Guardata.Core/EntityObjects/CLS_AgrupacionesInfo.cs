namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// A classification the CFDI are grouped under (book gAgrupaciones).
    /// </summary>
    public class CLS_AgrupacionesInfo
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        /// <summary>
        /// The origin (Clientes, Proveedores, Recibos de Nómina) and the type of CFDI (ingreso,
        /// egreso, traslado, pago) of the CFDI it groups.
        /// </summary>
        public string Origen { get; set; }
        public string TipoComprobante { get; set; }
    }
}

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// A tax withheld (retenido) by a CFDI of the master book (book gRetenciones); Local marks the
    /// local taxes of the local taxes complement.
    /// </summary>
    public class CLS_gRetencionesInfo
    {
        public int Id { get; set; }
        public int IdgMaestra { get; set; }
        public string Impuesto { get; set; }
        public decimal TasaOCuota { get; set; }
        public decimal Importe { get; set; }
        public bool Local { get; set; }
    }
}

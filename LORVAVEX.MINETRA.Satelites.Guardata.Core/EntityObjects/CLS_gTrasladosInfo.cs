namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// A tax transferred (trasladado) by a CFDI of the master book (book gTraslados); Local marks
    /// the local taxes of the local taxes complement.
    /// </summary>
    public class CLS_gTrasladosInfo
    {
        public int Id { get; set; }
        public int IdgMaestra { get; set; }
        public string Impuesto { get; set; }
        public string TipoFactor { get; set; }
        public decimal TasaOCuota { get; set; }
        public decimal Importe { get; set; }
        public bool Local { get; set; }
    }
}

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// One tax of an invoice line; Tipo is "Traslado" or "Retencion".
    /// </summary>
    public class CLS_ImpuestoProducto_Info
    {
        public decimal Base { get; set; }
        public string Impuesto { get; set; }
        public string TipoFactor { get; set; }
        public decimal TasaOCuota { get; set; }
        public decimal Importe { get; set; }
        public string Tipo { get; set; }
    }
}

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>
    /// A transfer of a Pago's taxes.
    /// </summary>
    public class CLS_Traslado
    {
        /// <summary>
        /// The record this one belongs to, once saved (the CFDI, the payment, the taxes...).
        /// </summary>
        public int OperacionId { get; set; }

        public string Impuesto { get; set; }
        public string TipoFactor { get; set; }
        public string TasaOCuota { get; set; }
        public string Importe { get; set; }
    }
}

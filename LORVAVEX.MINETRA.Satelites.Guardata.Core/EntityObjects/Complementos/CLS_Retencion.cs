namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>
    /// A withholding of a Pago's taxes.
    /// </summary>
    public class CLS_Retencion
    {
        /// <summary>
        /// The record this one belongs to, once saved (the CFDI, the payment, the taxes...).
        /// </summary>
        public int OperacionId { get; set; }

        public string Impuesto { get; set; }
        public string Importe { get; set; }
    }
}

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>
    /// A withholding of a Pago's taxes.
    /// </summary>
    public class CLS_Retencion
    {
        public string Impuesto { get; set; }
        public string Importe { get; set; }
    }
}

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// A tax withheld by a CFDI (book Aud_ImpuestosRetenciones); IdComprobante is its document of
    /// gMaestraSAT.
    /// </summary>
    public class CLS_ImpuestosRetencionesInfo
    {
        public int IdComprobante { get; set; }
        public string Impuesto { get; set; }
        public decimal Importe { get; set; }
    }
}

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// A tax transferred by a CFDI (book Aud_ImpuestosTraslados), federal (ISR, IVA, IEPS) or local;
    /// IdComprobante is its document of gMaestraSAT.
    /// </summary>
    public class CLS_ImpuestosTrasladosInfo
    {
        public int IdComprobante { get; set; }
        public string Impuesto { get; set; }
        public string TipoFactor { get; set; }
        public decimal Tasa { get; set; }
        public decimal Importe { get; set; }
    }
}

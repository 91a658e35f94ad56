namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP
{
    /// <summary>
    /// An invoice of a payment reconciled by hand, with its messages after the change.
    /// </summary>
    public class CLS_ConciliacionManualFacturasREP_Info
    {
        public string FacturaUUID { get; set; }
        public string Mensajes { get; set; }
        public string Errores { get; set; }
    }
}

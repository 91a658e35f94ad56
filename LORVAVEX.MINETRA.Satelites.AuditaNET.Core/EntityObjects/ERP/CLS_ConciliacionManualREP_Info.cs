using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP
{
    /// <summary>
    /// A payment whose reconciliation is forced (Accion FORZADO) or whose forcing is removed
    /// (ELIMINADO): the row of the report (Id), the payment and its SAT payment CFDI, the reason
    /// and the messages it had; Detalles are its invoices after the change.
    /// </summary>
    public class CLS_ConciliacionManualREP_Info
    {
        public int Id { get; set; }
        public string UUID { get; set; }
        public string Descripcion { get; set; }
        public string NoDocumentoPago { get; set; }
        public string MensajeAnterior { get; set; }
        public string ErrorAnterior { get; set; }
        public string Accion { get; set; }
        public List<CLS_ConciliacionManualFacturasREP_Info> Detalles { get; set; } = new List<CLS_ConciliacionManualFacturasREP_Info>();
    }
}

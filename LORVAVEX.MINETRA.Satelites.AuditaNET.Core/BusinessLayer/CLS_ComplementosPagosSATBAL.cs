namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// The payments complement of AuditaNET's CFDI (books ComplementosPagos*SAT, read and written by
    /// DataLayer.Complementos.Pagos.CLS_ComplementosPagosSATDAL), as Guardata's business layer
    /// does over its own books.
    /// </summary>
    public class CLS_ComplementosPagosSATBAL : Guardata.Core.BusinessLayer.CLS_ComplementosPagosBAL
    {
        public CLS_ComplementosPagosSATBAL() : base(new DataLayer.Complementos.Pagos.CLS_ComplementosPagosSATDAL())
        {
        }
    }
}

using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.Pagos
{
    /// <summary>
    /// AuditaNET's books of the payments complement: the payments (OperacionIdSAT is the payment
    /// CFDI in gMaestraSAT) and the documents they pay (OperacionIdSAT is the payment).
    /// </summary>
    public class CLS_ComplementosPagosSATDAL : CLS_ComplementosPagosDAL
    {
        public override string BookName2
        {
            get { return "ComplementosPagosPagoSAT"; }
        }

        public override string BookName3
        {
            get { return "ComplementosPagosDoctoRelacionadoSAT"; }
        }

        public override string BookNameMaestra
        {
            get { return "gMaestraSAT"; }
        }
    }
}

using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// The groups of the CFDI of AuditaNET's master book (gMaestraSAT).
    /// </summary>
    public class CLS_GruposComprobantesSAT_BAL : CLS_GruposComprobantesBAL
    {
    }
}

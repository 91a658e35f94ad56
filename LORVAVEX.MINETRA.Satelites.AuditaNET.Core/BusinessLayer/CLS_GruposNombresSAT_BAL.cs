using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// The names of the groups of the CFDI of AuditaNET's master book (gMaestraSAT).
    /// </summary>
    public class CLS_GruposNombresSAT_BAL : CLS_GruposNombresBAL
    {
    }
}

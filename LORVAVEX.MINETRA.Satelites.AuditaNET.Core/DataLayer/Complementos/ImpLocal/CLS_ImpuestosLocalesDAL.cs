using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.ImpLocal
{
    /// <summary>
    /// Data object of AuditaNET's local taxes books (ImpuestoLocalesSAT and its transfers and
    /// withholdings): the connection they work on, the current project's eBook database unless a
    /// caller sets another.
    /// </summary>
    public class CLS_ImpuestosLocalesDAL : CLS_BaseDataObject
    {
    }
}

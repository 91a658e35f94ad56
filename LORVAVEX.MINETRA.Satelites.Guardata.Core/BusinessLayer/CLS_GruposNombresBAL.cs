namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The names of the groups of CFDI of Guardata's master book; the books screens carry it in
    /// their settings (GeneralSettings.GruposNombresBAL), AuditaNET's screens its SAT book's version.
    /// </summary>
    public class CLS_GruposNombresBAL
    {
    }
}

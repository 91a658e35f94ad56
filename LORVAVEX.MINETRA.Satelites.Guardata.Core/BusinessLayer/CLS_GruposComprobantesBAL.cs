namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The groups the CFDI of Guardata's master book are gathered in; the books screens carry it in
    /// their settings (GeneralSettings.GruposBAL), AuditaNET's screens its SAT book's version.
    /// </summary>
    public class CLS_GruposComprobantesBAL
    {
    }
}

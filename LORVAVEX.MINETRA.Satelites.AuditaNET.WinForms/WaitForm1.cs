namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms
{
    /// <summary>
    /// AuditaNET's wait form, the suite's one (LORVAVEX.MINETRA.WinForms.WaitForm1) under the
    /// program's namespace, where its screens name it.
    /// </summary>
    public class WaitForm1 : LORVAVEX.MINETRA.WinForms.WaitForm1
    {
    }
}

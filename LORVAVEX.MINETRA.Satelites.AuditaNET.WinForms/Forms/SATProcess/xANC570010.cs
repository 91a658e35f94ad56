using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess
{
    /// <summary>
    /// Las solicitudes automáticas al SAT (opción ANEB).
    /// </summary>
    public class xANC570010 : eBookGeneralRibbonForm
    {
        public xANC570010()
        {
            Name = "xANC570010";
            Text = "Solicitudes Automáticas";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

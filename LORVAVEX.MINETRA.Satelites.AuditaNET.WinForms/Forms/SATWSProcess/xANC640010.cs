using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// Las solicitudes automáticas de descarga masiva (opción ANEI).
    /// </summary>
    public class xANC640010 : eBookGeneralRibbonForm
    {
        public xANC640010()
        {
            Name = "xANC640010";
            Text = "Solicitudes Automáticas (WS)";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

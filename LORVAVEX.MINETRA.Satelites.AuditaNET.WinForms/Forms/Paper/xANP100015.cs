using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper
{
    /// <summary>
    /// La configuración que llena la tabla gRELACIONAR (opción CANBM).
    /// </summary>
    public class xANP100015 : eBookGeneralRibbonForm
    {
        public xANP100015()
        {
            Name = "xANP100015";
            Text = "Configuración Automática";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

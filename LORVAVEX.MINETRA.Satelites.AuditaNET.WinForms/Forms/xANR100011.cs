using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La gráfica configurada por el usuario (opción ANAG).
    /// </summary>
    public class xANR100011 : eBookGeneralRibbonForm
    {
        public xANR100011()
        {
            Name = "xANR100011";
            Text = "Gráfica";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

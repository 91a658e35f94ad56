using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// Guardata's help (option HELP of Guardata.exe).
    /// </summary>
    public class xGDC220010 : eBookGeneralRibbonForm
    {
        public xGDC220010()
        {
            Name = "xGDC220010";
            Text = "Ayuda";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

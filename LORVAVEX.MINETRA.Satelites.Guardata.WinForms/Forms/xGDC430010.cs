using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The import through a script (option GJK of Guardata.exe).
    /// </summary>
    public class xGDC430010 : eBookGeneralRibbonForm
    {
        public xGDC430010()
        {
            Name = "xGDC430010";
            Text = "Importación por script";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

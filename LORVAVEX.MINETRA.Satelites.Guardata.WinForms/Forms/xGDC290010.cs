using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The payroll TXT file generation (option GBC of Guardata.exe).
    /// </summary>
    public class xGDC290010 : eBookGeneralRibbonForm
    {
        public xGDC290010()
        {
            Name = "xGDC290010";
            Text = "Generación de TXT de nómina";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

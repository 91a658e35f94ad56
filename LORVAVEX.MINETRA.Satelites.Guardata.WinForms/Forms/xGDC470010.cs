using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// Screen of option GKB (option GKB of Guardata.exe).
    /// </summary>
    public class xGDC470010 : eBookGeneralRibbonForm
    {
        public xGDC470010()
        {
            Name = "xGDC470010";
            Text = "xGDC470010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

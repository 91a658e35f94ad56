using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// Screen of option GJP (option GJP of Guardata.exe).
    /// </summary>
    public class xGDC480010 : eBookGeneralRibbonForm
    {
        public xGDC480010()
        {
            Name = "xGDC480010";
            Text = "xGDC480010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

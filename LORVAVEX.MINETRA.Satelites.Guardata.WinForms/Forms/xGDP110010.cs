using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// Screen of option GJT (option GJT of Guardata.exe).
    /// </summary>
    public class xGDP110010 : eBookGeneralRibbonForm
    {
        public xGDP110010()
        {
            Name = "xGDP110010";
            Text = "xGDP110010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

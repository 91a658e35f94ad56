using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms.DIOT
{
    /// <summary>
    /// The DIOT (report of operations with third parties) (option GJV of Guardata.exe).
    /// </summary>
    public class xGDC470010 : eBookGeneralRibbonForm
    {
        public xGDC470010()
        {
            Name = "xGDC470010";
            Text = "DIOT";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

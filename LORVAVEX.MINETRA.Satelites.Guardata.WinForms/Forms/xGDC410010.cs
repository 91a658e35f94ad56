using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The import from the TH view (option IMPORTTH of Guardata.exe).
    /// </summary>
    public class xGDC410010 : eBookGeneralRibbonForm
    {
        public xGDC410010()
        {
            Name = "xGDC410010";
            Text = "Importación desde la vista TH";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The configuration of the import from the TH view (option CONFIGIMPORTTH of Guardata.exe).
    /// </summary>
    public class xGDC400010 : eBookGeneralRibbonForm
    {
        public xGDC400010()
        {
            Name = "xGDC400010";
            Text = "Configuración de importación desde la vista TH";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

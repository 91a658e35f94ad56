using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The print formats of the CFDI (option GAG of Guardata.exe).
    /// </summary>
    public class xGDC130010 : eBookGeneralRibbonForm
    {
        public xGDC130010()
        {
            Name = "xGDC130010";
            Text = "Formatos de Impresión";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

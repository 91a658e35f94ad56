using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The catalog of classifications of the CFDI (option GAE of Guardata.exe).
    /// </summary>
    public class xGDC120010 : eBookGeneralRibbonForm
    {
        public xGDC120010()
        {
            Name = "xGDC120010";
            Text = "Catálogo de Clasificaciones";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms.FenreVik
{
    /// <summary>
    /// The configuration of the FenreVik ERP connection.
    /// </summary>
    public class xGDC370010 : eBookGeneralRibbonForm
    {
        public xGDC370010()
        {
            Name = "xGDC370010";
            Text = "Configuración FenreVik";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

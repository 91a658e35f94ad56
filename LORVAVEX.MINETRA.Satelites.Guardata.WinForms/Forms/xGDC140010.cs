using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The project's general configuration for Guardata (option GAI of Guardata.exe).
    /// </summary>
    public class xGDC140010 : eBookGeneralRibbonForm
    {
        public xGDC140010()
        {
            Name = "xGDC140010";
            Text = "Configuración General";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

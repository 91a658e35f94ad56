using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The imports that failed (option GBM of Guardata.exe).
    /// </summary>
    public class xGDC360010 : eBookGeneralRibbonForm
    {
        public xGDC360010()
        {
            Name = "xGDC360010";
            Text = "Importaciones fallidas";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

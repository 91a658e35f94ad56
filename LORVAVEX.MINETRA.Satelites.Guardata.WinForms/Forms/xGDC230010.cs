using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The groups of CFDI (option GAT of Guardata.exe).
    /// </summary>
    public class xGDC230010 : eBookGeneralRibbonForm
    {
        public xGDC230010()
        {
            Name = "xGDC230010";
            Text = "Grupos Comprobantes";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

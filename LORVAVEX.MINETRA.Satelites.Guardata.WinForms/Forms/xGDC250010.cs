using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The CFDI not yet posted to accounting (option GAU of Guardata.exe).
    /// </summary>
    public class xGDC250010 : eBookGeneralRibbonForm
    {
        public xGDC250010()
        {
            Name = "xGDC250010";
            Text = "Comprobantes no contabilizados";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

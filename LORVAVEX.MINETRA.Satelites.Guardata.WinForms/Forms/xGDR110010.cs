using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The yearly summary chart of the CFDI (option GAK of Guardata.exe).
    /// </summary>
    public class xGDR110010 : eBookGeneralRibbonForm
    {
        public xGDR110010()
        {
            Name = "xGDR110010";
            Text = "Resumen anual";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

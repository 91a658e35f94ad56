using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los comprobantes importados.
    /// </summary>
    public class xANC110010 : eBookGeneralRibbonForm
    {
        public xANC110010()
        {
            Name = "xANC110010";
            Text = "Comprobantes Importados";
            // The name bar shows Name, here xANC110010.
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

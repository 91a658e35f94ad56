using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los comprobantes importados (opción ANRP).
    /// </summary>
    public class xANC110014 : eBookGeneralRibbonForm
    {
        public xANC110014()
        {
            Name = "xANC110014";
            Text = "Comprobantes Importados";
            // The title is the same as xANC110010's. Only Name and the name bar tell the two
            // apart.
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

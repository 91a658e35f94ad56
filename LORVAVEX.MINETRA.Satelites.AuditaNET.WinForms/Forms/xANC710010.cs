using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El visor de facturas de ingreso (opción ANRM).
    /// </summary>
    public class xANC710010 : eBookGeneralRibbonForm
    {
        public xANC710010()
        {
            Name = "xANC710010";
            Text = "Visor de Facturas de Ingreso";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Certificados
{
    /// <summary>
    /// La configuración de la e.firma (opción ANBF).
    /// </summary>
    public class xANCE100010 : eBookGeneralRibbonForm
    {
        public xANCE100010()
        {
            Name = "xANCE100010";
            Text = "Configuración de la e.firma";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

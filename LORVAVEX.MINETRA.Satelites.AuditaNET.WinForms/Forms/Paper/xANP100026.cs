using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper
{
    /// <summary>
    /// La eliminación de registros SAP (opción CANBT).
    /// </summary>
    public class xANP100026 : eBookGeneralRibbonForm
    {
        public xANP100026()
        {
            Name = "xANP100026";
            Text = "Eliminar Registros SAP";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

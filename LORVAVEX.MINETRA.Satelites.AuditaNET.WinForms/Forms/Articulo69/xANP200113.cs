using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    /// <summary>
    /// La configuración del XML concentrado (opción ANCL).
    /// </summary>
    public class xANP200113 : eBookGeneralRibbonForm
    {
        public xANP200113()
        {
            Name = "xANP200113";
            Text = "Configurar XML Concentrado";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}

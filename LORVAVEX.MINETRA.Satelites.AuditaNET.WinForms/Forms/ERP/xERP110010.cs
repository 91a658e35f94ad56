using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    /// <summary>
    /// La configuración de los layouts de pagos del ERP (carpeta de entrada, de correctos y de
    /// errores), que xERP120010, xERP120011 y xANC700010 abren desde su botón de configuración.
    /// </summary>
    public class xERP110010 : eBookGeneralRibbonForm
    {
        public xERP110010()
        {
            Name = "xERP110010";
            Text = "Configuración ERP";
            FormNameBarStaticItem.Caption = Name;
            Load += xERP110010_Load;
        }

        private void xERP110010_Load(object sender, System.EventArgs e)
        {
            CLS_ConfigERPInfo ConfigInfo = new CLS_ConfigERP_BAL().GetEntityObjectTopOne();
            SetProgramMessage(ConfigInfo == null ? "Sin configuración" :
                string.Format("TxtPath: {0}; ExitososPath: {1}; ErroresPath: {2}", ConfigInfo.TxtPath, ConfigInfo.ExitososPath, ConfigInfo.ErroresPath));
        }
    }
}

using System.Windows.Forms;
using LORVAVEX.MINETRA.WinForms.eBook.Controls;

namespace LORVAVEX.MINETRA.WinForms.eBook.Forms
{
    /// <summary>
    /// The catalog of suppliers or clients that the import of XML generated (options ANAK and
    /// ANAM of AuditaNET.exe), followed by the integrator configuration handed to its control.
    /// </summary>
    public class xEBC860010 : eBookGeneralRibbonForm
    {
        public CtrL_SeguimientoEmpresas CtrL_SeguimientoEmpresas1;

        public xEBC860010()
        {
            Name = "xEBC860010";
            Text = "eIntegrador";
            FormNameBarStaticItem.Caption = Name;
            CtrL_SeguimientoEmpresas1 = new CtrL_SeguimientoEmpresas { Name = "CtrL_SeguimientoEmpresas1", Dock = DockStyle.Fill };
            ClientPanel.Controls.Add(CtrL_SeguimientoEmpresas1);
        }
    }
}

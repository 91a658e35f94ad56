// Stands in for DevExpress (DevExpress.XtraEditors.XtraUserControl): a user control.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl
    {
    }
}

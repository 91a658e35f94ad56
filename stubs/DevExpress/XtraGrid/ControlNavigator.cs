// Stands in for DevExpress (GridControl.EmbeddedNavigator): the record navigator of a grid control.
using System.Windows.Forms;

namespace DevExpress.XtraGrid
{
    public class ControlNavigator
    {
        public Padding Margin { get; set; }
        public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();
    }
}

// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GridOptionsScrollAnnotations): marks on the
// scroll bar, which the stand-in does not draw.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsScrollAnnotations
    {
        public DefaultBoolean ShowFocusedRow { get; set; } = DefaultBoolean.Default;
    }
}

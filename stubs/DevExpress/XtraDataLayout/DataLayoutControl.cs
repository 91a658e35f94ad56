// Stands in for DevExpress (DevExpress.XtraDataLayout.DataLayoutControl): a layout control whose
// cells the designer made from a data source's fields; it lays them out as a LayoutControl does.
using DevExpress.XtraLayout;

namespace DevExpress.XtraDataLayout
{
    public class DataLayoutControl : LayoutControl
    {
    }
}

// Stands in for DevExpress (DevExpress.Utils.Layout.TablePanelColumn): a column of a table panel.
namespace DevExpress.Utils.Layout
{
    public class TablePanelColumn : TablePanelEntity
    {
        public TablePanelColumn(TablePanelEntityStyle Style, float Width) : base(Style, Width)
        {
        }
    }
}

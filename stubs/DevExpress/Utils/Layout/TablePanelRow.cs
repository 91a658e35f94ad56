// Stands in for DevExpress (DevExpress.Utils.Layout.TablePanelRow): a row of a table panel.
namespace DevExpress.Utils.Layout
{
    public class TablePanelRow : TablePanelEntity
    {
        public TablePanelRow(TablePanelEntityStyle Style, float Height) : base(Style, Height)
        {
        }
    }
}

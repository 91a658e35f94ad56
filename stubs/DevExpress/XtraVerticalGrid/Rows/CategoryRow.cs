// Stands in for DevExpress (DevExpress.XtraVerticalGrid.Rows.CategoryRow): a heading over the rows under it.
namespace DevExpress.XtraVerticalGrid.Rows
{
    public class CategoryRow : BaseRow
    {
        public CategoryRow()
        {
        }

        public CategoryRow(string Caption)
        {
            Properties.Caption = Caption;
        }
    }
}

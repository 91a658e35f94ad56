// Stands in for DevExpress (DevExpress.XtraVerticalGrid.VGridOptionsView): how a vertical grid shows
// its rows; LevelIndent indents the rows under a category.
namespace DevExpress.XtraVerticalGrid
{
    public class VGridOptionsView
    {
        public bool AutoScaleBands { get; set; }
        public int LevelIndent { get; set; } = 12;
    }
}

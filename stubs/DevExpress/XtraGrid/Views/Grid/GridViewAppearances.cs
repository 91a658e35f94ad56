// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GridViewAppearances): the look of a view's
// parts; HeaderPanel gives the column headers their font and alignment, Row the cells.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridViewAppearances
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
    }
}

// Stands in for DevExpress (DevExpress.Utils.OptionsLayoutGrid): what a grid view's saved layout
// holds besides its columns.
namespace DevExpress.Utils
{
    public class OptionsLayoutGrid
    {
        public bool StoreAppearance { get; set; }
    }
}

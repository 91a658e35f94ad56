// Stands in for DevExpress (DevExpress.XtraPivotGrid.PivotGridField): a field of a pivot grid's data
// source and the area it shows in (AreaIndex orders the fields of an area).
using System.ComponentModel;

namespace DevExpress.XtraPivotGrid
{
    public class PivotGridField : Component
    {
        public string Name { get; set; } = "";
        public string FieldName { get; set; } = "";
        public string Caption { get; set; } = "";
        public PivotArea Area { get; set; } = PivotArea.FilterArea;
        public int AreaIndex { get; set; }
        public int Width { get; set; } = 100;
        public int MinWidth { get; set; }

        /// <summary>
        /// The caption, or the field name when there is none.
        /// </summary>
        internal string GetCaption()
        {
            return string.IsNullOrEmpty(Caption) ? FieldName : Caption;
        }
    }
}

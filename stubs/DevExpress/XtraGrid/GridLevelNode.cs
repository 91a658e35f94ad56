// Stands in for DevExpress (DevExpress.XtraGrid.GridLevelNode): the view (LevelTemplate) that shows
// the rows a master row has under the data relation RelationName.
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class GridLevelNode
    {
        public BaseView LevelTemplate { get; set; }
        public string RelationName { get; set; } = "";
        public List<GridLevelNode> Nodes { get; } = new List<GridLevelNode>();
    }
}

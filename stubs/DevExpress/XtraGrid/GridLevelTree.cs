// Stands in for DevExpress (DevExpress.XtraGrid.GridLevelTree): the detail levels of a grid control.
using System.Collections.Generic;

namespace DevExpress.XtraGrid
{
    public class GridLevelTree
    {
        public List<GridLevelNode> Nodes { get; } = new List<GridLevelNode>();
    }
}

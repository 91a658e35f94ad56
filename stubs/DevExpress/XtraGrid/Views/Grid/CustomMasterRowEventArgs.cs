// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventArgs): the master row
// whose detail rows (under the relation RelationIndex) were opened.
using System;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class CustomMasterRowEventArgs : EventArgs
    {
        public CustomMasterRowEventArgs(int RowHandle, int RelationIndex)
        {
            this.RowHandle = RowHandle;
            this.RelationIndex = RelationIndex;
        }

        public int RowHandle { get; private set; }
        public int RelationIndex { get; private set; }
    }
}

// Stands in for DevExpress (DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs): the row that lost and the row that got the focus.
using System;

namespace DevExpress.XtraGrid.Views.Base
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }

        public FocusedRowChangedEventArgs(int PrevFocusedRowHandle, int FocusedRowHandle)
        {
            this.PrevFocusedRowHandle = PrevFocusedRowHandle;
            this.FocusedRowHandle = FocusedRowHandle;
        }
    }
}

// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs): lets a handler give a
// row its colours (Appearance) before it is drawn.
using System;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int RowHandle, AppearanceObject Appearance)
        {
            this.RowHandle = RowHandle;
            this.Appearance = Appearance;
        }

        public int RowHandle { get; private set; }
        public AppearanceObject Appearance { get; private set; }

        /// <summary>
        /// The row's colours win over those of the selection.
        /// </summary>
        public bool HighPriority { get; set; }
    }
}

using DevExpress.XtraGrid.Views.Grid;

namespace LORVAVEX.MINETRA.WinForms.Common.Classes
{
    /// <summary>
    /// Lets the user mark rows of a grid view (the rows selected, several at once) and hands the
    /// screen the marked rows' objects.
    /// </summary>
    public class GridCheckBoxRowSelector
    {
        private readonly GridView View;

        public GridCheckBoxRowSelector(GridView View)
        {
            this.View = View;
            View.OptionsSelection.MultiSelect = true;
        }

        public int SelectedCount
        {
            get { return View.SelectedRowsCount; }
        }

        /// <summary>
        /// Every row of the view is marked (and there is at least one).
        /// </summary>
        public bool IsSelectedAll
        {
            get { return View.RowCount > 0 && View.SelectedRowsCount == View.RowCount; }
        }

        /// <summary>
        /// The object (list item or DataRowView) of the Index-th marked row.
        /// </summary>
        public object GetSelectedRow(int Index)
        {
            return View.GetRow(View.GetSelectedRows()[Index]);
        }

        public void ClearSelection()
        {
            View.ClearSelection();
        }
    }
}

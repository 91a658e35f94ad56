// Stands in for DevExpress (DevExpress.XtraGrid.Columns.GridColumnCollection): the columns of a view.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly ColumnView View;

        public GridColumnCollection(ColumnView View)
        {
            this.View = View;
        }

        /// <summary>
        /// The column showing the field; null when none does.
        /// </summary>
        public GridColumn this[string FieldName]
        {
            get { return ColumnByFieldName(FieldName); }
        }

        public GridColumn ColumnByFieldName(string FieldName)
        {
            return this.FirstOrDefault(column => string.Equals(column.FieldName, FieldName, StringComparison.OrdinalIgnoreCase));
        }

        public void AddRange(GridColumn[] Columns)
        {
            foreach (GridColumn column in Columns)
            {
                Add(column);
            }
        }

        /// <summary>
        /// Adds a hidden column for the field and returns it.
        /// </summary>
        public GridColumn AddField(string FieldName)
        {
            GridColumn column = new GridColumn { FieldName = FieldName, Caption = FieldName };
            Add(column);
            return column;
        }

        /// <summary>
        /// Adds a shown column for the field.
        /// </summary>
        internal GridColumn AddVisible(string FieldName)
        {
            GridColumn column = new GridColumn { FieldName = FieldName, Caption = FieldName };
            Add(column);
            column.Visible = true;
            return column;
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.View = View;
            base.InsertItem(index, item);
            View.ColumnsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].View = null;
            base.RemoveItem(index);
            View.ColumnsChanged();
        }

        protected override void ClearItems()
        {
            foreach (GridColumn column in this)
            {
                column.View = null;
            }
            base.ClearItems();
            View.ColumnsChanged();
        }
    }
}

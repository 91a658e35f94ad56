// Stands in for DevExpress (DevExpress.XtraGrid.Columns.GridColumn): a column of a grid view, showing
// the field FieldName of each row; hidden until Visible (VisibleIndex -1).
using System.Data;
using System.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        private string _Caption = "";
        private int _VisibleIndex = -1;
        private int _Width = 75;
        private int _GroupIndex = -1;

        public GridColumn()
        {
            Summary = new GridColumnSummaryItemCollection(this);
        }

        public string Name { get; set; } = "";
        public string FieldName { get; set; } = "";
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public GridColumnSummaryItemCollection Summary { get; private set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public FormatInfo GroupFormat { get; } = new FormatInfo();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public OptionsColumnEditForm OptionsEditForm { get; } = new OptionsColumnEditForm();

        /// <summary>
        /// The column's first summary (one that sums nothing until its SummaryType is set).
        /// </summary>
        public GridColumnSummaryItem SummaryItem
        {
            get
            {
                GridColumnSummaryItem item = Summary.OfType<GridColumnSummaryItem>().FirstOrDefault();
                if (item == null)
                {
                    item = new GridColumnSummaryItem(SummaryItemType.None, FieldName, "");
                    Summary.Add(item);
                }
                return item;
            }
        }

        /// <summary>
        /// The column's place among all the view's columns, shown or not.
        /// </summary>
        public int AbsoluteIndex
        {
            get { return View == null ? -1 : View.Columns.IndexOf(this); }
        }

        /// <summary>
        /// The column's place among the grouped columns; -1 for a column the rows are not grouped by.
        /// </summary>
        public int GroupIndex
        {
            get { return _GroupIndex; }
            set { _GroupIndex = value; Changed(); }
        }
        public UnboundColumnType UnboundType { get; set; }

        /// <summary>
        /// The view that holds the column.
        /// </summary>
        public ColumnView View { get; internal set; }

        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; Changed(); }
        }

        /// <summary>
        /// The caption, or the field name when there is none.
        /// </summary>
        internal string GetCaption()
        {
            return string.IsNullOrEmpty(Caption) ? FieldName : Caption;
        }

        public int Width
        {
            get { return _Width; }
            set { _Width = value; Changed(); }
        }

        public int VisibleIndex
        {
            get { return _VisibleIndex; }
            set { _VisibleIndex = value; Changed(); }
        }

        /// <summary>
        /// Showing a hidden column puts it after the columns shown.
        /// </summary>
        public bool Visible
        {
            get { return VisibleIndex >= 0; }
            set
            {
                if (value == Visible)
                {
                    return;
                }
                VisibleIndex = value ? (View == null ? 0 : View.VisibleColumnCount) : -1;
            }
        }

        /// <summary>
        /// The text a cell of the column shows for a value.
        /// </summary>
        public string GetDisplayText(object Value)
        {
            if (DisplayFormat.FormatType != FormatType.None)
            {
                return DisplayFormat.GetDisplayText(Value);
            }
            return ColumnEdit != null ? ColumnEdit.GetDisplayText(Value) : DisplayFormat.GetDisplayText(Value);
        }

        private void Changed()
        {
            View?.ColumnsChanged();
        }
    }
}

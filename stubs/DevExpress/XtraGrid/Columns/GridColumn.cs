// Stands in for DevExpress (DevExpress.XtraGrid.Columns.GridColumn): a column of a grid view, showing
// the field FieldName of each row; hidden until Visible (VisibleIndex -1).
using System.Data;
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

        public string Name { get; set; } = "";
        public string FieldName { get; set; } = "";
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public GridColumnSummaryItemCollection Summary { get; } = new GridColumnSummaryItemCollection();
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

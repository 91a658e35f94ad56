// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GridView): the table view of a grid
// control, with its options, preview text, caption and column summaries.
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : ColumnView
    {
        private const int RowHeight = 22;
        private const int PreviewHeight = 18;

        public GridView()
        {
            OptionsView = new GridOptionsView(OptionsChanged);
            OptionsBehavior = new GridOptionsBehavior(OptionsChanged);
            OptionsSelection = new GridOptionsSelection(OptionsChanged);
            OptionsCustomization = new GridOptionsCustomization(OptionsChanged);
        }

        public GridView(GridControl Control) : this()
        {
            GridControl = Control;
        }

        public GridOptionsView OptionsView { get; private set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsCustomization OptionsCustomization { get; private set; }
        public string PreviewFieldName { get; set; } = "";
        public int DetailHeight { get; set; }

        /// <summary>
        /// Gives each shown column the width of its widest text.
        /// </summary>
        public void BestFitColumns()
        {
            if (Grid == null)
            {
                return;
            }
            Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            Grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            OnUserLayout();
        }

        private void OptionsChanged()
        {
            if (!Initializing && Grid != null)
            {
                ApplyOptions(GridControl);
            }
        }

        protected override void ApplyOptions(GridControl Control)
        {
            DataGridView grid = Control.Grid;
            grid.ReadOnly = !OptionsBehavior.Editable || OptionsBehavior.ReadOnly;
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            grid.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
            grid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            bool preview = OptionsView.ShowPreview && !string.IsNullOrEmpty(PreviewFieldName);
            int height = preview ? RowHeight + PreviewHeight : RowHeight;
            grid.RowTemplate.Height = height;
            foreach (DataGridViewRow row in grid.Rows)
            {
                row.Height = height;
            }
            grid.DefaultCellStyle.Alignment = preview ? DataGridViewContentAlignment.TopLeft : DataGridViewContentAlignment.MiddleLeft;
            Control.SetCaption(OptionsView.ShowViewCaption ? ViewCaption : null);
            Control.SetFooter(OptionsView.ShowFooter ? FooterText() : null);
            grid.Invalidate();
        }

        /// <summary>
        /// The text shown under a row's cells while ShowPreview is on; null when there is none.
        /// </summary>
        internal string GetPreviewText(int RowHandle)
        {
            if (!OptionsView.ShowPreview || string.IsNullOrEmpty(PreviewFieldName))
            {
                return null;
            }
            return Convert.ToString(GetRowCellValue(RowHandle, PreviewFieldName));
        }

        /// <summary>
        /// The summaries of the shown columns, e.g. "Total: $1,250.00", computed over the rows shown.
        /// </summary>
        internal string FooterText()
        {
            return string.Join("    ", Columns.Where(column => column.Visible).OrderBy(column => column.VisibleIndex)
                .SelectMany(column => column.Summary.Select(item => string.Format("{0}: {1}", column.GetCaption(), SummaryText(item)))));
        }

        private string SummaryText(GridSummaryItem Item)
        {
            object[] values = Enumerable.Range(0, RowCount).Select(row => GetRowCellValue(row, Item.FieldName))
                .Where(value => value != null && value != DBNull.Value).ToArray();
            object result;
            switch (Item.SummaryType)
            {
                case DevExpress.Data.SummaryItemType.Count:
                    result = RowCount;
                    break;
                case DevExpress.Data.SummaryItemType.Sum:
                    result = values.Sum(value => ToDecimal(value));
                    break;
                case DevExpress.Data.SummaryItemType.Average:
                    result = values.Length == 0 ? 0m : values.Average(value => ToDecimal(value));
                    break;
                case DevExpress.Data.SummaryItemType.Min:
                    result = values.Length == 0 ? 0m : values.Min(value => ToDecimal(value));
                    break;
                case DevExpress.Data.SummaryItemType.Max:
                    result = values.Length == 0 ? 0m : values.Max(value => ToDecimal(value));
                    break;
                default:
                    return "";
            }
            return string.IsNullOrEmpty(Item.DisplayFormat) ? result.ToString() : string.Format(Item.DisplayFormat, result);
        }

        private static decimal ToDecimal(object Value)
        {
            decimal number;
            return decimal.TryParse(Value.ToString(), out number) ? number : 0m;
        }
    }
}

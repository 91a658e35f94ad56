// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GridView): the table view of a grid
// control, with its options, preview text, caption and column summaries.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : ColumnView
    {
        private const int RowHeight = 22;
        private const int PreviewHeight = 18;

        /// <summary>
        /// The height of the band over a group's first row that shows the group's caption.
        /// </summary>
        internal const int GroupHeaderHeight = 20;

        private readonly Dictionary<int, string> GroupTexts = new Dictionary<int, string>();
        private int _GroupCount;
        private bool GroupsCollapsed;
        private BorderStyles _BorderStyle;

        public event RowStyleEventHandler RowStyle;
        public event RowCellStyleEventHandler RowCellStyle;
        public event RowCellClickEventHandler RowCellClick;
        public event CustomSummaryEventHandler CustomSummaryCalculate;
        public event CustomMasterRowEventHandler MasterRowExpanded;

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
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridViewAppearances AppearancePrint { get; } = new GridViewAppearances();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsScrollAnnotations OptionsScrollAnnotations { get; } = new GridOptionsScrollAnnotations();
        public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();
        public string PaintStyleName { get; set; } = "";
        public string GroupPanelText { get; set; } = "";
        public Rectangle CustomizationFormBounds { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }

        /// <summary>
        /// True for a view showing the detail rows of a master row.
        /// </summary>
        public bool IsDetailView { get; private set; }

        public BorderStyles BorderStyle
        {
            get { return _BorderStyle; }
            set { _BorderStyle = value; OptionsChanged(); }
        }

        /// <summary>
        /// The number of grouped columns. Set by the designer before SortInfo: the first GroupCount
        /// sorted columns are the grouped ones.
        /// </summary>
        public int GroupCount
        {
            get { return Columns.Count(column => column.GroupIndex >= 0); }
            set
            {
                _GroupCount = value;
                ApplyGroupCount();
            }
        }

        /// <summary>
        /// The grouped columns, by GroupIndex.
        /// </summary>
        protected override IEnumerable<GridColumn> LeadingSortColumns
        {
            get { return Columns.Where(column => column.GroupIndex >= 0).OrderBy(column => column.GroupIndex).ToArray(); }
        }

        protected override bool AutoPopulateColumns
        {
            get { return OptionsBehavior.AutoPopulateColumns; }
        }

        protected override void SortChanged()
        {
            ApplyGroupCount();
            base.SortChanged();
        }

        private void ApplyGroupCount()
        {
            for (int i = 0; i < SortInfo.Count && i < _GroupCount; i++)
            {
                if (SortInfo[i].Column != null && SortInfo[i].Column.GroupIndex < 0)
                {
                    SortInfo[i].Column.GroupIndex = i;
                }
            }
        }

        /// <summary>
        /// The stand-in shows a group's rows under a band with its caption; there are no separate
        /// group rows, so every handle is a data row.
        /// </summary>
        public bool IsGroupRow(int RowHandle)
        {
            return false;
        }

        /// <summary>
        /// Shows every row of every group.
        /// </summary>
        public void ExpandAllGroups()
        {
            GroupsCollapsed = false;
            OnDataBound();
        }

        /// <summary>
        /// Shows only the first row of each group, under its caption.
        /// </summary>
        public void CollapseAllGroups()
        {
            GroupsCollapsed = true;
            OnDataBound();
        }

        public void ShowFindPanel()
        {
            if (GridControl != null)
            {
                GridControl.FindPanelVisible = true;
            }
        }

        /// <summary>
        /// Hides the find panel and shows the rows it had filtered out.
        /// </summary>
        public void HideFindPanel()
        {
            if (GridControl != null)
            {
                GridControl.FindPanelVisible = false;
            }
        }

        public bool IsFindPanelVisible
        {
            get { return GridControl != null && GridControl.FindPanelVisible; }
        }

        /// <summary>
        /// Opens the print preview of what the view shows. With no printer installed (the print
        /// preview needs one) it offers to save what the view shows as a PDF document instead.
        /// </summary>
        public void ShowPrintPreview()
        {
            if (GridControl == null)
            {
                return;
            }
            if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count == 0)
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Title = "No hay impresoras: guardar como PDF", Filter = "PDF (*.pdf)|*.pdf", FileName = string.IsNullOrEmpty(ViewCaption) ? "Vista" : string.Concat(ViewCaption.Split(System.IO.Path.GetInvalidFileNameChars())) })
                {
                    if (dialog.ShowDialog(GridControl.FindForm()) == DialogResult.OK)
                    {
                        GridControl.ExportToPdf(dialog.FileName);
                    }
                }
                return;
            }
            using (TablePrintDocument document = new TablePrintDocument(GridControl.ShownTable(TextExportMode.Text)))
            using (PrintPreviewDialog preview = new PrintPreviewDialog { Document = document, Width = 900, Height = 700 })
            {
                preview.ShowDialog(GridControl.FindForm());
            }
        }

        /// <summary>
        /// The view showing a master row's detail rows under the relation of the level RelationIndex;
        /// null when the row has not been expanded.
        /// </summary>
        public BaseView GetDetailView(int RowHandle, int RelationIndex)
        {
            GridView detail = GridControl == null || RelationIndex < 0 || RelationIndex >= GridControl.LevelTree.Nodes.Count ? null : GridControl.LevelTree.Nodes[RelationIndex].LevelTemplate as GridView;
            return detail != null && detail.IsDetailView && detail.MasterRowHandle == RowHandle ? detail : null;
        }

        /// <summary>
        /// The master row whose details this view shows.
        /// </summary>
        private int MasterRowHandle { get; set; } = -1;

        /// <summary>
        /// Opens, in a window of their own, the rows a master row has under the relation of the
        /// level RelationIndex, shown by that level's view; then raises MasterRowExpanded.
        /// </summary>
        public void ExpandMasterRow(int RowHandle, int RelationIndex)
        {
            if (GridControl == null || RelationIndex < 0 || RelationIndex >= GridControl.LevelTree.Nodes.Count)
            {
                return;
            }
            GridLevelNode level = GridControl.LevelTree.Nodes[RelationIndex];
            DataRowView master = GetRow(RowHandle) as DataRowView;
            GridView detail = level.LevelTemplate as GridView;
            if (master == null || detail == null || !master.Row.Table.ChildRelations.Contains(level.RelationName))
            {
                return;
            }
            Form window = new Form { Text = level.RelationName, Width = 800, Height = 400, StartPosition = FormStartPosition.CenterParent };
            GridControl detailControl = new GridControl { Dock = DockStyle.Fill };
            detailControl.MainView = detail;
            detail.IsDetailView = true;
            detail.MasterRowHandle = RowHandle;
            detailControl.DataSource = master.CreateChildView(level.RelationName);
            window.Controls.Add(detailControl);
            window.FormClosed += (sender, e) =>
            {
                detail.IsDetailView = false;
                detail.MasterRowHandle = -1;
            };
            window.Show(GridControl.FindForm());
            MasterRowExpanded?.Invoke(this, new CustomMasterRowEventArgs(RowHandle, RelationIndex));
        }

        /// <summary>
        /// Gives a cell the colours the view's handlers set for its row and for it.
        /// </summary>
        internal void StyleCell(int RowHandle, GridColumn Column, object Value, DataGridViewCellStyle Style)
        {
            if (RowStyle == null && RowCellStyle == null)
            {
                return;
            }
            AppearanceObject appearance = new AppearanceObject();
            RowStyle?.Invoke(this, new RowStyleEventArgs(RowHandle, appearance));
            RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(RowHandle, Column, Value, appearance));
            if (!appearance.BackColor.IsEmpty)
            {
                Style.BackColor = appearance.BackColor;
                Style.SelectionBackColor = ControlPaint.Dark(appearance.BackColor, 0.1f);
            }
            if (!appearance.ForeColor.IsEmpty)
            {
                Style.ForeColor = appearance.ForeColor;
                Style.SelectionForeColor = appearance.ForeColor;
            }
            if (appearance.Font != null)
            {
                Style.Font = appearance.Font;
            }
        }

        internal void OnRowCellClick(DataGridViewCellMouseEventArgs e)
        {
            if (RowCellClick == null || e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            GridColumn column = Grid.Columns[e.ColumnIndex].Tag as GridColumn;
            RowCellClick(this, new RowCellClickEventArgs(e, e.RowIndex, column, column == null ? null : GetRowCellValue(e.RowIndex, column)));
        }

        /// <summary>
        /// The caption of the group a row opens (its grouped columns' values and the group
        /// summaries); null for a row that opens no group.
        /// </summary>
        internal string GetGroupText(int RowHandle)
        {
            string text;
            return GroupTexts.TryGetValue(RowHandle, out text) ? text : null;
        }

        /// <summary>
        /// Called once the rows are bound: marks the first row of each group with its caption, and
        /// hides the other rows of collapsed groups.
        /// </summary>
        internal void OnDataBound()
        {
            GroupTexts.Clear();
            GridColumn[] grouped = LeadingSortColumns.ToArray();
            if (Grid == null || grouped.Length == 0)
            {
                return;
            }
            string lastKey = null;
            int start = 0;
            for (int row = 0; row <= RowCount; row++)
            {
                string key = row == RowCount ? null : string.Join("\u001f", grouped.Select(column => Convert.ToString(GetRowCellValue(row, column))));
                if (row < RowCount && key == lastKey)
                {
                    ShowGroupRow(row, false);
                    continue;
                }
                if (lastKey != null)
                {
                    GroupTexts[start] = GroupCaption(grouped, start, row);
                }
                if (row < RowCount)
                {
                    ShowGroupRow(row, true);
                }
                lastKey = key;
                start = row;
            }
            Grid.Invalidate();
        }

        private string GroupCaption(GridColumn[] Grouped, int First, int End)
        {
            IEnumerable<int> rows = Enumerable.Range(First, End - First);
            string caption = string.Join("  /  ", Grouped.Select(column => string.Format("{0}: {1}", column.GetCaption(), column.GroupFormat.FormatType != FormatType.None ? column.GroupFormat.GetDisplayText(GetRowCellValue(First, column)) : column.GetDisplayText(GetRowCellValue(First, column)))));
            string summaries = string.Join("  ", GroupSummary.Select(item => SummaryText(item, rows)).Where(text => text.Length > 0));
            return string.Format("{0}  ({1} registros){2}", caption, End - First, summaries.Length == 0 ? "" : "  " + summaries);
        }

        private void ShowGroupRow(int Row, bool First)
        {
            DataGridViewRow row = Grid.Rows[Row];
            int height = Grid.RowTemplate.Height + (First ? GroupHeaderHeight : 0);
            row.Height = height;
            row.DefaultCellStyle.Padding = new Padding(0, First ? GroupHeaderHeight : 0, 0, 0);
            try
            {
                row.Visible = First || !GroupsCollapsed;
            }
            catch (InvalidOperationException)
            {
                // The current row cannot be hidden; it stays shown.
            }
        }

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
            grid.AllowUserToAddRows = OptionsBehavior.AllowAddRows == DefaultBoolean.True && !grid.ReadOnly;
            grid.AllowUserToDeleteRows = OptionsBehavior.AllowDeleteRows == DefaultBoolean.True && !grid.ReadOnly;
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
            grid.CellBorderStyle = OptionsView.ShowHorizontalLines == DefaultBoolean.False ? (OptionsView.ShowVerticalLines == DefaultBoolean.False ? DataGridViewCellBorderStyle.None : DataGridViewCellBorderStyle.SingleVertical)
                : OptionsView.ShowVerticalLines == DefaultBoolean.False ? DataGridViewCellBorderStyle.SingleHorizontal : DataGridViewCellBorderStyle.Single;
            grid.BorderStyle = BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            if (Appearance.HeaderPanel.Options.UseFont && Appearance.HeaderPanel.Font != null)
            {
                grid.ColumnHeadersDefaultCellStyle.Font = Appearance.HeaderPanel.Font;
            }
            foreach (DataGridViewColumn column in grid.Columns)
            {
                column.SortMode = OptionsCustomization.AllowSort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
            }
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
            OnDataBound();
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
                .SelectMany(column => column.Summary.Where(item => item.SummaryType != SummaryItemType.None).Select(item => string.Format("{0}: {1}", column.GetCaption(), SummaryText(item)))));
        }

        private string SummaryText(GridSummaryItem Item)
        {
            return SummaryText(Item, Enumerable.Range(0, RowCount));
        }

        private string SummaryText(GridSummaryItem Item, IEnumerable<int> Rows)
        {
            object result = SummaryValue(Item, Rows);
            if (result == null)
            {
                return "";
            }
            return string.IsNullOrEmpty(Item.DisplayFormat) ? result.ToString() : string.Format(Item.DisplayFormat, result);
        }

        /// <summary>
        /// The value of a summary over the rows shown; null for an item that sums nothing (None).
        /// </summary>
        internal object SummaryValue(GridSummaryItem Item)
        {
            return SummaryValue(Item, Enumerable.Range(0, RowCount));
        }

        /// <summary>
        /// The value of a summary over some rows. A Custom summary is what the CustomSummaryCalculate
        /// handler makes of it: Start, then Calculate for each row, then Finalize.
        /// </summary>
        private object SummaryValue(GridSummaryItem Item, IEnumerable<int> Rows)
        {
            int[] rows = Rows.ToArray();
            if (Item.SummaryType == SummaryItemType.Custom)
            {
                bool total = !(Item is GridGroupSummaryItem);
                CustomSummaryEventArgs args = new CustomSummaryEventArgs(Item, CustomSummaryProcess.Start, -1, null) { IsTotalSummary = total };
                CustomSummaryCalculate?.Invoke(this, args);
                foreach (int row in rows)
                {
                    args = new CustomSummaryEventArgs(Item, CustomSummaryProcess.Calculate, row, args.TotalValue) { IsTotalSummary = total };
                    CustomSummaryCalculate?.Invoke(this, args);
                }
                args = new CustomSummaryEventArgs(Item, CustomSummaryProcess.Finalize, -1, args.TotalValue) { IsTotalSummary = total };
                CustomSummaryCalculate?.Invoke(this, args);
                return args.TotalValue;
            }
            object[] values = rows.Select(row => GetRowCellValue(row, Item.FieldName)).Where(value => value != null && value != DBNull.Value).ToArray();
            switch (Item.SummaryType)
            {
                case SummaryItemType.Count:
                    return rows.Length;
                case SummaryItemType.Sum:
                    return values.Sum(value => ToDecimal(value));
                case SummaryItemType.Average:
                    return values.Length == 0 ? 0m : values.Average(value => ToDecimal(value));
                case SummaryItemType.Min:
                    return values.Length == 0 ? 0m : values.Min(value => ToDecimal(value));
                case SummaryItemType.Max:
                    return values.Length == 0 ? 0m : values.Max(value => ToDecimal(value));
                default:
                    return null;
            }
        }

        private static decimal ToDecimal(object Value)
        {
            decimal number;
            return decimal.TryParse(Value.ToString(), out number) ? number : 0m;
        }
    }
}

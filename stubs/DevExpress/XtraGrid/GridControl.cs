// Stands in for DevExpress (DevExpress.XtraGrid.GridControl): shows the rows and columns of its
// DataSource (a DataTable, a list, ...) in a DataGridView, as its MainView lays them out.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize
    {
        /// <summary>
        /// The handle of the automatic filter row.
        /// </summary>
        public const int AutoFilterRowHandle = -999997;

        private readonly Panel FindPanel = new Panel { Dock = DockStyle.Top, Height = 28, Visible = false };
        private readonly TextBox FindBox = new TextBox { Left = 60, Top = 4, Width = 240 };
        private readonly Label CaptionLabel = new Label { Dock = DockStyle.Top, Visible = false, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        private readonly Label FooterLabel = new Label { Dock = DockStyle.Bottom, Visible = false, TextAlign = ContentAlignment.MiddleLeft };
        private BaseView _MainView;
        private object _DataSource;
        private string _DataMember = "";
        private int InitCount;

        public GridControl()
        {
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToOrderColumns = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                BackgroundColor = SystemColors.Window
            };
            Grid.DataError += (sender, e) => e.ThrowException = false;
            Grid.CellFormatting += Grid_CellFormatting;
            Grid.RowPostPaint += Grid_RowPostPaint;
            Grid.CurrentCellChanged += (sender, e) => (MainView as ColumnView)?.OnFocusedRowChanged();
            Grid.ColumnWidthChanged += (sender, e) => UserLayout();
            Grid.ColumnDisplayIndexChanged += (sender, e) => UserLayout();
            Grid.RowsAdded += (sender, e) => RefreshFooter();
            Grid.RowsRemoved += (sender, e) => RefreshFooter();
            Grid.CellValueChanged += (sender, e) => RefreshFooter();
            Grid.SelectionChanged += (sender, e) => (MainView as ColumnView)?.OnSelectionChanged();
            Grid.DataBindingComplete += (sender, e) => (MainView as GridView)?.OnDataBound();
            Grid.CellMouseClick += (sender, e) => (MainView as GridView)?.OnRowCellClick(e);
            Grid.RowHeaderMouseDoubleClick += (sender, e) => (MainView as GridView)?.ExpandMasterRow(e.RowIndex, 0);
            Grid.CellDoubleClick += (sender, e) => MainView?.OnDoubleClick();
            FindBox.TextChanged += (sender, e) =>
            {
                ColumnView view = MainView as ColumnView;
                if (view != null)
                {
                    view.FindFilterText = FindBox.Text;
                }
            };
            FindPanel.Controls.Add(new Label { Text = "Buscar:", Left = 6, Top = 7, AutoSize = true });
            FindPanel.Controls.Add(FindBox);
            Controls.Add(Grid);
            Controls.Add(FindPanel);
            Controls.Add(CaptionLabel);
            Controls.Add(FooterLabel);
            ViewCollection = new GridControlViewCollection();
            RepositoryItems = new RepositoryItemCollection();
            EmbeddedNavigator = new ControlNavigator();
            MainView = new GridView();
        }

        /// <summary>
        /// The grid the rows show in.
        /// </summary>
        internal DataGridView Grid { get; private set; }

        public GridControlViewCollection ViewCollection { get; private set; }
        public RepositoryItemCollection RepositoryItems { get; private set; }
        public ControlNavigator EmbeddedNavigator { get; private set; }
        public object MenuManager { get; set; }
        public GridLevelTree LevelTree { get; } = new GridLevelTree();
        /// <summary>
        /// Setting this shows no navigator in this stub; DevExpress shows the embedded navigator
        /// under the rows when it is on.
        /// </summary>
        public bool UseEmbeddedNavigator { get; set; }

        /// <summary>
        /// Whether the find panel shows over the rows.
        /// </summary>
        internal bool FindPanelVisible
        {
            get { return FindPanel.Visible; }
            set
            {
                FindPanel.Visible = value;
                if (value)
                {
                    FindBox.Focus();
                }
                else
                {
                    FindBox.Text = "";
                }
            }
        }

        public BaseView MainView
        {
            get { return _MainView; }
            set
            {
                _MainView = value;
                if (value != null)
                {
                    if (!ViewCollection.Contains(value))
                    {
                        ViewCollection.Add(value);
                    }
                    value.GridControl = this;
                }
            }
        }

        public BaseView DefaultView
        {
            get { return MainView; }
        }

        public object DataSource
        {
            get { return _DataSource; }
            set
            {
                _DataSource = value;
                RefreshDataSource();
            }
        }

        public string DataMember
        {
            get { return _DataMember; }
            set
            {
                _DataMember = value ?? "";
                RefreshDataSource();
            }
        }

        /// <summary>
        /// Shows the data source again, e.g. after its rows changed.
        /// </summary>
        public void RefreshDataSource()
        {
            if (InitCount == 0)
            {
                MainView?.RefreshData();
            }
        }

        public void BeginInit()
        {
            InitCount++;
        }

        public void EndInit()
        {
            if (InitCount > 0)
            {
                InitCount--;
            }
            RefreshDataSource();
        }

        /// <summary>
        /// Writes what the grid shows (the shown columns with their captions, the rows in the order
        /// shown, the footer's summaries) to an Excel workbook. Numbers, dates and check marks keep
        /// their values; the rest is written as the cells show it.
        /// </summary>
        public void ExportToXlsx(string FilePath)
        {
            ExportToXlsx(FilePath, new XlsxExportOptions(TextExportMode.Value));
        }

        public void ExportToXlsx(string FilePath, XlsxExportOptions Options)
        {
            ShownTable(Options.TextExportMode).SaveWorkbook(FilePath);
        }

        /// <summary>
        /// Both ExportToXls overloads write an xlsx workbook in this stub, unlike DevExpress, which
        /// writes the binary xls format.
        /// </summary>
        public void ExportToXls(string FilePath)
        {
            ExportToXlsx(FilePath);
        }

        public void ExportToXls(string FilePath, XlsExportOptionsEx Options)
        {
            ShownTable(Options.TextExportMode).SaveWorkbook(FilePath);
        }

        /// <summary>
        /// Writes what the grid shows, as its cells show it, to a PDF document.
        /// </summary>
        public void ExportToPdf(string FilePath)
        {
            ShownTable(TextExportMode.Text).SavePdf(FilePath);
        }

        /// <summary>
        /// The shown columns' captions, the shown rows (each cell's value, or its text for Text
        /// mode, or for a value that is no number, date or bool) and the footer's summaries.
        /// </summary>
        internal TableExport ShownTable(TextExportMode Mode)
        {
            DataGridViewColumn[] columns = Grid.Columns.Cast<DataGridViewColumn>().Where(column => column.Visible).OrderBy(column => column.DisplayIndex).ToArray();
            GridView view = MainView as GridView;
            TableExport table = new TableExport(string.IsNullOrEmpty(view?.ViewCaption) ? Name : view.ViewCaption, columns.Select(column => column.HeaderText).ToArray());
            foreach (DataGridViewRow row in Grid.Rows)
            {
                table.Rows.Add(columns.Select(column =>
                {
                    DataGridViewCell cell = row.Cells[column.Index];
                    object value = cell.Value;
                    bool typed = Mode == TextExportMode.Value && value is IConvertible && !(value is string) && !(value is DBNull);
                    return typed ? value : cell.FormattedValue is System.Drawing.Image ? Convert.ToString(value) : cell.FormattedValue;
                }).ToArray());
            }
            if (view != null && view.OptionsView.ShowFooter && view.OptionsPrint.PrintFooter)
            {
                table.Footer = view.FooterText();
            }
            return table;
        }

        internal void SetCaption(string Caption)
        {
            CaptionLabel.Text = Caption ?? "";
            CaptionLabel.Visible = Caption != null;
        }

        internal void SetFooter(string Footer)
        {
            FooterLabel.Text = Footer ?? "";
            FooterLabel.Visible = Footer != null;
        }

        private void RefreshFooter()
        {
            GridView view = MainView as GridView;
            if (view != null && view.OptionsView.ShowFooter)
            {
                SetFooter(view.FooterText());
            }
        }

        private void UserLayout()
        {
            if (Grid.Columns.Count > 0 && Grid.DataSource != null)
            {
                (MainView as ColumnView)?.OnUserLayout();
            }
        }

        /// <summary>
        /// A cell shows its value as the column formats it; a check column takes "True"/"1" text as checked.
        /// </summary>
        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            GridColumn column = Grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (column == null)
            {
                return;
            }
            ColumnView view = MainView as ColumnView;
            if (column.UnboundType != UnboundColumnType.Bound && view != null)
            {
                e.Value = view.GetUnboundValue(column, e.RowIndex);
            }
            (MainView as GridView)?.StyleCell(e.RowIndex, column, e.Value, e.CellStyle);
            if (e.Value == null || e.Value == DBNull.Value)
            {
                return;
            }
            if (Grid.Columns[e.ColumnIndex] is DataGridViewImageColumn)
            {
                e.Value = (column.ColumnEdit as RepositoryItemCheckEdit)?.GetPicture(e.Value);
            }
            else if (Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                string text = e.Value.ToString();
                e.Value = text == "1" || string.Equals(text, bool.TrueString, StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                e.Value = view != null ? view.GetDisplayText(column, e.RowIndex, e.Value) : column.GetDisplayText(e.Value);
            }
            e.FormattingApplied = true;
        }

        private void Grid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            string group = (MainView as GridView)?.GetGroupText(e.RowIndex);
            if (!string.IsNullOrEmpty(group))
            {
                Rectangle band = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, e.RowBounds.Width, GridView.GroupHeaderHeight);
                e.Graphics.FillRectangle(SystemBrushes.Control, band);
                TextRenderer.DrawText(e.Graphics, group, new Font(Grid.Font, FontStyle.Bold), band, SystemColors.ControlText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            string preview = (MainView as GridView)?.GetPreviewText(e.RowIndex);
            if (string.IsNullOrEmpty(preview))
            {
                return;
            }
            Rectangle bounds = new Rectangle(e.RowBounds.Left + Grid.RowHeadersWidth, e.RowBounds.Bottom - 18, e.RowBounds.Width - Grid.RowHeadersWidth, 18);
            TextRenderer.DrawText(e.Graphics, preview, Grid.Font, bounds, SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }
}

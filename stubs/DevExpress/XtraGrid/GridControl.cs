// Stands in for DevExpress (DevExpress.XtraGrid.GridControl): shows the rows and columns of its
// DataSource (a DataTable, a list, ...) in a DataGridView, as its MainView lays them out.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize
    {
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
            Controls.Add(Grid);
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
        /// shown) to an Excel workbook. Numbers, dates and check marks keep their values; the rest
        /// is written as the cells show it.
        /// </summary>
        public void ExportToXlsx(string FilePath)
        {
            DataGridViewColumn[] columns = Grid.Columns.Cast<DataGridViewColumn>().Where(column => column.Visible).OrderBy(column => column.DisplayIndex).ToArray();
            using (XLWorkbook book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.Worksheets.Add(string.IsNullOrEmpty(Name) ? "Datos" : Name.Length > 31 ? Name.Substring(0, 31) : Name);
                for (int c = 0; c < columns.Length; c++)
                {
                    sheet.Cell(1, c + 1).Value = columns[c].HeaderText;
                    sheet.Cell(1, c + 1).Style.Font.Bold = true;
                }
                for (int r = 0; r < Grid.Rows.Count; r++)
                {
                    for (int c = 0; c < columns.Length; c++)
                    {
                        DataGridViewCell cell = Grid.Rows[r].Cells[columns[c].Index];
                        object value = cell.Value;
                        sheet.Cell(r + 2, c + 1).Value = value is IConvertible && !(value is string) && !(value is DBNull) ? value : cell.FormattedValue;
                    }
                }
                sheet.Columns().AdjustToContents();
                book.SaveAs(FilePath);
            }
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
            if (column == null || e.Value == null || e.Value == DBNull.Value)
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
                e.Value = column.GetDisplayText(e.Value);
            }
            e.FormattingApplied = true;
        }

        private void Grid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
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

// Stands in for DevExpress (DevExpress.XtraPivotGrid.PivotGridControl): a cross table of its data
// source. Each distinct combination of the row fields' values makes a row, each of the column
// fields' values a column; the cells sum the data fields over the source rows that share them, with
// grand totals on the right and at the bottom. The table shows in a DataGridView and exports to
// Excel and PDF as shown. The focused cell drills down to the source rows it sums.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPivotGrid
{
    /// <summary>
    /// OptionsDataField, OptionsView and MenuManager are only stored here and change nothing in the
    /// table, unlike DevExpress, which applies its options.
    /// </summary>
    public class PivotGridControl : UserControl, ISupportInitialize
    {
        /// <summary>
        /// Grand totals always carry this fixed caption here, while DevExpress takes it from its
        /// localizer.
        /// </summary>
        private const string TotalCaption = "Total general";
        private readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells };
        private object _DataSource;
        private int InitCount;

        public PivotGridControl()
        {
            Fields = new PivotGridFieldCollection(RefreshData);
            Cells = new PivotGridCells(this);
            Grid.CurrentCellChanged += (sender, e) => FocusedCellChanged?.Invoke(this, EventArgs.Empty);
            Controls.Add(Grid);
        }

        /// <summary>
        /// Raised when another cell is focused.
        /// </summary>
        public event EventHandler FocusedCellChanged;

        public PivotGridCells Cells { get; private set; }

        // For each row of the table, the row fields' values it sums (null for the total row); for
        // each of its cell columns, the column fields' values (total columns are not in it).
        private readonly List<object[]> RowKeys = new List<object[]>();
        private readonly Dictionary<int, object[]> ColumnKeys = new Dictionary<int, object[]>();

        /// <summary>
        /// The source rows summed in a cell of the table (all of them for the totals).
        /// </summary>
        internal PivotDrillDownDataSource DrillDown(int RowIndex, int ColumnIndex)
        {
            PivotGridField[] rowFields = FieldsIn(PivotArea.RowArea);
            PivotGridField[] columnFields = FieldsIn(PivotArea.ColumnArea);
            object[] rowKey = RowIndex >= 0 && RowIndex < RowKeys.Count ? RowKeys[RowIndex] : null;
            object[] columnKey;
            ColumnKeys.TryGetValue(ColumnIndex, out columnKey);
            IEnumerable<Func<string, object>> rows = SourceRows();
            if (rowKey != null)
            {
                rows = rows.Where(row => KeyText(rowFields.Select(field => row(field.FieldName)).ToArray()) == KeyText(rowKey));
            }
            if (columnKey != null)
            {
                rows = rows.Where(row => KeyText(columnFields.Select(field => row(field.FieldName)).ToArray()) == KeyText(columnKey));
            }
            return new PivotDrillDownDataSource(rows.Select(row => new PivotDrillDownDataRow(row)).ToList());
        }

        /// <summary>
        /// The table row and column of the focused cell (-1 when none is).
        /// </summary>
        internal Point FocusedCell
        {
            get { return Grid.CurrentCell == null ? new Point(-1, -1) : new Point(Grid.CurrentCell.ColumnIndex, Grid.CurrentCell.RowIndex); }
        }

        public PivotGridFieldCollection Fields { get; private set; }
        public PivotGridOptionsDataField OptionsDataField { get; } = new PivotGridOptionsDataField();
        public PivotGridOptionsView OptionsView { get; } = new PivotGridOptionsView();
        public object MenuManager { get; set; }

        public object DataSource
        {
            get { return _DataSource; }
            set
            {
                _DataSource = value;
                RefreshData();
            }
        }

        /// <summary>
        /// The cross table as it shows.
        /// </summary>
        public DataTable Table { get; private set; } = new DataTable();

        public void RefreshData()
        {
            if (InitCount > 0)
            {
                return;
            }
            Table = BuildTable();
            Grid.DataSource = Table;
        }

        public void ExportToXlsx(string FilePath)
        {
            ExportToXlsx(FilePath, new XlsxExportOptions(TextExportMode.Value));
        }

        public void ExportToXlsx(string FilePath, XlsxExportOptions Options)
        {
            ShownTable(Options.TextExportMode).SaveWorkbook(FilePath);
        }

        public void ExportToXls(string FilePath)
        {
            ShownTable(TextExportMode.Value).SaveWorkbook(FilePath);
        }

        public void ExportToPdf(string FilePath)
        {
            ShownTable(TextExportMode.Text).SavePdf(FilePath);
        }

        private TableExport ShownTable(TextExportMode Mode)
        {
            TableExport table = new TableExport(Name, Table.Columns.Cast<DataColumn>().Select(column => column.ColumnName).ToArray());
            foreach (DataRow row in Table.Rows)
            {
                table.Rows.Add(row.ItemArray.Select(value => Mode == TextExportMode.Text && value is decimal ? ((decimal)value).ToString("N2") : value).ToArray());
            }
            return table;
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
            RefreshData();
        }

        private PivotGridField[] FieldsIn(PivotArea Area)
        {
            return Fields.Where(field => field.Area == Area).OrderBy(field => field.AreaIndex).ToArray();
        }

        /// <summary>
        /// Builds the cross table of the data source's rows.
        /// </summary>
        private DataTable BuildTable()
        {
            PivotGridField[] rowFields = FieldsIn(PivotArea.RowArea);
            PivotGridField[] columnFields = FieldsIn(PivotArea.ColumnArea);
            PivotGridField[] dataFields = FieldsIn(PivotArea.DataArea);
            List<Func<string, object>> source = SourceRows().ToList();
            DataTable table = new DataTable();
            RowKeys.Clear();
            ColumnKeys.Clear();
            foreach (PivotGridField field in rowFields)
            {
                table.Columns.Add(UniqueName(table, field.GetCaption()), typeof(string));
            }
            List<object[]> columnKeys = source.Select(row => columnFields.Select(field => row(field.FieldName)).ToArray())
                .Distinct(new KeyComparer()).OrderBy(key => key, new KeyComparer()).ToList();
            if (columnFields.Length == 0)
            {
                columnKeys = new List<object[]>();
            }
            Dictionary<string, int> cellColumns = new Dictionary<string, int>();
            foreach (object[] columnKey in columnKeys)
            {
                foreach (PivotGridField data in dataFields)
                {
                    string caption = string.Join(" | ", columnKey.Select(value => Convert.ToString(value))) + (dataFields.Length > 1 ? " - " + data.GetCaption() : "");
                    DataColumn column = table.Columns.Add(UniqueName(table, caption), typeof(decimal));
                    cellColumns[KeyText(columnKey) + "\u001e" + data.FieldName] = column.Ordinal;
                    ColumnKeys[column.Ordinal] = columnKey;
                }
            }
            Dictionary<string, int> totalColumns = new Dictionary<string, int>();
            foreach (PivotGridField data in dataFields)
            {
                DataColumn column = table.Columns.Add(UniqueName(table, dataFields.Length > 1 ? TotalCaption + " - " + data.GetCaption() : TotalCaption), typeof(decimal));
                totalColumns[data.FieldName] = column.Ordinal;
            }
            foreach (IGrouping<string, Func<string, object>> group in source.GroupBy(row => KeyText(rowFields.Select(field => row(field.FieldName)).ToArray()))
                .OrderBy(group => rowFields.Select(field => group.First()(field.FieldName)).ToArray(), new KeyComparer()))
            {
                DataRow tableRow = table.NewRow();
                for (int i = 0; i < rowFields.Length; i++)
                {
                    tableRow[i] = Convert.ToString(group.First()(rowFields[i].FieldName));
                }
                FillCells(tableRow, group, columnFields, dataFields, cellColumns, totalColumns);
                table.Rows.Add(tableRow);
                RowKeys.Add(rowFields.Select(field => group.First()(field.FieldName)).ToArray());
            }
            if (rowFields.Length > 0 && source.Count > 0)
            {
                DataRow totalRow = table.NewRow();
                totalRow[0] = TotalCaption;
                FillCells(totalRow, source, columnFields, dataFields, cellColumns, totalColumns);
                table.Rows.Add(totalRow);
                RowKeys.Add(null);
            }
            return table;
        }

        private static void FillCells(DataRow TableRow, IEnumerable<Func<string, object>> Rows, PivotGridField[] ColumnFields, PivotGridField[] DataFields, Dictionary<string, int> CellColumns, Dictionary<string, int> TotalColumns)
        {
            foreach (PivotGridField data in DataFields)
            {
                foreach (IGrouping<string, Func<string, object>> cell in Rows.GroupBy(row => KeyText(ColumnFields.Select(field => row(field.FieldName)).ToArray())))
                {
                    int ordinal;
                    if (CellColumns.TryGetValue(cell.Key + "\u001e" + data.FieldName, out ordinal))
                    {
                        TableRow[ordinal] = cell.Sum(row => ToDecimal(row(data.FieldName)));
                    }
                }
                TableRow[TotalColumns[data.FieldName]] = Rows.Sum(row => ToDecimal(row(data.FieldName)));
            }
        }

        /// <summary>
        /// The source's rows, each as a reader of its fields by name.
        /// </summary>
        private IEnumerable<Func<string, object>> SourceRows()
        {
            object source = DataSource is DataSet ? ((DataSet)DataSource).Tables.Cast<DataTable>().FirstOrDefault() : DataSource;
            IListSource listSource = source as IListSource;
            IEnumerable list = listSource != null ? listSource.GetList() : source as IEnumerable;
            if (list == null)
            {
                yield break;
            }
            foreach (object item in list)
            {
                DataRowView row = item as DataRowView;
                if (row != null)
                {
                    yield return name => row.Row.Table.Columns.Contains(name) ? row[name] : null;
                }
                else
                {
                    PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(item);
                    yield return name => properties.Find(name, true)?.GetValue(item);
                }
            }
        }

        private static string UniqueName(DataTable Table, string Name)
        {
            string name = string.IsNullOrEmpty(Name) ? "(vacío)" : Name;
            string unique = name;
            for (int i = 2; Table.Columns.Contains(unique); i++)
            {
                unique = name + " " + i;
            }
            return unique;
        }

        private static string KeyText(object[] Key)
        {
            return string.Join("\u001f", Key.Select(value => Convert.ToString(value)));
        }

        private static decimal ToDecimal(object Value)
        {
            decimal number;
            return Value != null && Value != DBNull.Value && decimal.TryParse(Value.ToString(), out number) ? number : 0m;
        }

        /// <summary>
        /// Orders and compares the keys value by value (numbers as numbers, the rest as text).
        /// </summary>
        private class KeyComparer : IComparer<object[]>, IEqualityComparer<object[]>
        {
            public int Compare(object[] x, object[] y)
            {
                for (int i = 0; i < Math.Min(x.Length, y.Length); i++)
                {
                    decimal a, b;
                    int result = decimal.TryParse(Convert.ToString(x[i]), out a) && decimal.TryParse(Convert.ToString(y[i]), out b)
                        ? a.CompareTo(b) : string.Compare(Convert.ToString(x[i]), Convert.ToString(y[i]), StringComparison.CurrentCulture);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                return x.Length.CompareTo(y.Length);
            }

            public bool Equals(object[] x, object[] y)
            {
                return KeyText(x) == KeyText(y);
            }

            public int GetHashCode(object[] obj)
            {
                return KeyText(obj).GetHashCode();
            }
        }
    }
}

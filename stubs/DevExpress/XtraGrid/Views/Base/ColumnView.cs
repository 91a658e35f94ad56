// Stands in for DevExpress (DevExpress.XtraGrid.Views.Base.ColumnView): a view that shows the data
// source's rows in columns. A row handle is the row's position in the view.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class ColumnView : BaseView
    {
        /// <summary>
        /// The handle of no row.
        /// </summary>
        private const int InvalidRowHandle = int.MinValue;

        private int LastFocusedRowHandle = InvalidRowHandle;
        private string _ActiveFilterString = "";
        private bool _ActiveFilterEnabled = true;
        private string _FindFilterText = "";

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event SelectionChangedEventHandler SelectionChanged;
        public event EventHandler ColumnFilterChanged;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;

        protected ColumnView()
        {
            Columns = new GridColumnCollection(this);
            SortInfo = new GridColumnSortInfoCollection(SortChanged);
        }

        public GridColumnCollection Columns { get; private set; }

        /// <summary>
        /// The columns the rows are sorted by, first to last.
        /// </summary>
        public GridColumnSortInfoCollection SortInfo { get; private set; }

        /// <summary>
        /// The data source the view shows.
        /// </summary>
        public object DataSource
        {
            get { return GridControl?.DataSource; }
        }

        /// <summary>
        /// The condition rows must meet to show, e.g. "[Tasa 16] = 'Sí' OR [Total] > 100"; empty
        /// shows every row. Applied to a table's rows as a DataView row filter.
        /// </summary>
        public string ActiveFilterString
        {
            get { return _ActiveFilterString; }
            set
            {
                if (_ActiveFilterString == (value ?? ""))
                {
                    return;
                }
                _ActiveFilterString = value ?? "";
                Refill();
                ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool ActiveFilterEnabled
        {
            get { return _ActiveFilterEnabled; }
            set { _ActiveFilterEnabled = value; Refill(); }
        }

        /// <summary>
        /// The text of the find panel: only rows with a shown cell containing it show.
        /// </summary>
        internal string FindFilterText
        {
            get { return _FindFilterText; }
            set { _FindFilterText = value ?? ""; Refill(); }
        }

        /// <summary>
        /// The column of the focused cell.
        /// </summary>
        public GridColumn FocusedColumn
        {
            get { return Grid?.CurrentCell == null ? null : Grid.Columns[Grid.CurrentCell.ColumnIndex].Tag as GridColumn; }
            set
            {
                DataGridViewColumn gridColumn = Grid?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(column => column.Tag == value);
                if (gridColumn != null && IsValidRowHandle(FocusedRowHandle))
                {
                    Grid.CurrentCell = Grid.Rows[FocusedRowHandle].Cells[gridColumn.Index];
                }
            }
        }

        protected DataGridView Grid
        {
            get { return GridControl != null && GridControl.MainView == this ? GridControl.Grid : null; }
        }

        internal int VisibleColumnCount
        {
            get { return Columns.Count(column => column.Visible); }
        }

        public int RowCount
        {
            get { return Grid == null ? 0 : Grid.Rows.Count; }
        }

        public int FocusedRowHandle
        {
            get { return Grid == null || Grid.CurrentCell == null ? InvalidRowHandle : Grid.CurrentCell.RowIndex; }
            set
            {
                DataGridViewColumn first = Grid?.Columns.Cast<DataGridViewColumn>().Where(column => column.Visible).OrderBy(column => column.DisplayIndex).FirstOrDefault();
                if (IsValidRowHandle(value) && first != null)
                {
                    Grid.CurrentCell = Grid.Rows[value].Cells[first.Index];
                }
            }
        }

        public bool IsValidRowHandle(int RowHandle)
        {
            return RowHandle >= 0 && RowHandle < RowCount;
        }

        /// <summary>
        /// The row's object in the data source (a DataRowView for a table); null for no row.
        /// </summary>
        public object GetRow(int RowHandle)
        {
            return IsValidRowHandle(RowHandle) ? Grid.Rows[RowHandle].DataBoundItem : null;
        }

        public DataRow GetDataRow(int RowHandle)
        {
            DataRowView view = GetRow(RowHandle) as DataRowView;
            return view?.Row;
        }

        public DataRow GetFocusedDataRow()
        {
            return GetDataRow(FocusedRowHandle);
        }

        public object GetRowCellValue(int RowHandle, GridColumn Column)
        {
            return GetRowCellValue(RowHandle, Column.FieldName);
        }

        public object GetRowCellValue(int RowHandle, string FieldName)
        {
            object row = GetRow(RowHandle);
            PropertyDescriptor field = FindField(row, FieldName);
            if (field == null && row != null)
            {
                GridColumn unbound = Columns.ColumnByFieldName(FieldName);
                return unbound != null && unbound.UnboundType != UnboundColumnType.Bound ? GetUnboundValue(unbound, RowHandle) : null;
            }
            return field?.GetValue(row);
        }

        public object GetFocusedRowCellValue(string FieldName)
        {
            return GetRowCellValue(FocusedRowHandle, FieldName);
        }

        public object GetFocusedRowCellValue(GridColumn Column)
        {
            return GetRowCellValue(FocusedRowHandle, Column.FieldName);
        }

        /// <summary>
        /// The value of an unbound column in a row, as the CustomUnboundColumnData handler gives it.
        /// </summary>
        internal object GetUnboundValue(GridColumn Column, int RowHandle)
        {
            object row = GetRow(RowHandle);
            if (row == null)
            {
                return null;
            }
            CustomColumnDataEventArgs args = new CustomColumnDataEventArgs(Column, RowHandle, row, null, true);
            CustomUnboundColumnData?.Invoke(this, args);
            return args.Value;
        }

        /// <summary>
        /// The text a cell shows: the column's format, then the CustomColumnDisplayText handler's say.
        /// </summary>
        internal string GetDisplayText(GridColumn Column, int RowHandle, object Value)
        {
            string text = Column.GetDisplayText(Value);
            if (CustomColumnDisplayText == null)
            {
                return text;
            }
            CustomColumnDisplayTextEventArgs args = new CustomColumnDisplayTextEventArgs(Column, RowHandle, Value, text);
            CustomColumnDisplayText(this, args);
            return args.DisplayText;
        }

        /// <summary>
        /// Ends the edit of the focused cell, keeping the value typed.
        /// </summary>
        public void PostEditor()
        {
            Grid?.EndEdit();
        }

        /// <summary>
        /// The handle of the automatic filter row, which the stand-in does not show.
        /// </summary>
        public bool IsFilterRow(int RowHandle)
        {
            return RowHandle == GridControl.AutoFilterRowHandle;
        }

        public void SetRowCellValue(int RowHandle, GridColumn Column, object Value)
        {
            SetRowCellValue(RowHandle, Column.FieldName, Value);
        }

        public void SetRowCellValue(int RowHandle, string FieldName, object Value)
        {
            object row = GetRow(RowHandle);
            PropertyDescriptor field = FindField(row, FieldName);
            if (field != null)
            {
                field.SetValue(row, Value ?? DBNull.Value);
                Grid.InvalidateRow(RowHandle);
            }
        }

        /// <summary>
        /// The selected rows; the focused row when the view selects one row at a time.
        /// </summary>
        public int[] GetSelectedRows()
        {
            if (Grid == null)
            {
                return new int[0];
            }
            int[] selected = Grid.SelectedRows.Cast<DataGridViewRow>().Select(row => row.Index).OrderBy(index => index).ToArray();
            if (selected.Length == 0 && IsValidRowHandle(FocusedRowHandle))
            {
                return new[] { FocusedRowHandle };
            }
            return selected;
        }

        public int SelectedRowsCount
        {
            get { return GetSelectedRows().Length; }
        }

        public void ClearSelection()
        {
            Grid?.ClearSelection();
        }

        public void SelectAll()
        {
            Grid?.SelectAll();
        }

        public void SelectRow(int RowHandle)
        {
            if (IsValidRowHandle(RowHandle))
            {
                Grid.Rows[RowHandle].Selected = true;
            }
        }

        /// <summary>
        /// Called by the grid control when the selected rows change.
        /// </summary>
        internal void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(CollectionChangeAction.Refresh, InvalidRowHandle));
        }

        /// <summary>
        /// Adds a shown column for each field of the data source, replacing the columns there were.
        /// </summary>
        private void PopulateColumns()
        {
            Columns.Clear();
            object source = GridControl?.DataSource;
            if (source == null)
            {
                return;
            }
            foreach (PropertyDescriptor field in ItemFields(source, GridControl.DataMember))
            {
                Columns.AddVisible(field.Name);
            }
        }

        /// <summary>
        /// Saves which columns show, in what order and how wide, as XML.
        /// </summary>
        public void SaveLayoutToXml(string FileName)
        {
            LayoutDocument().Save(FileName);
        }

        public void SaveLayoutToXml(string FileName, OptionsLayoutGrid Options)
        {
            SaveLayoutToXml(FileName);
        }

        public void SaveLayoutToStream(Stream Stream)
        {
            LayoutDocument().Save(Stream);
        }

        private XDocument LayoutDocument()
        {
            return new XDocument(new XElement("Layout", Columns.Select(column => new XElement("Column",
                new XAttribute("FieldName", column.FieldName),
                new XAttribute("VisibleIndex", column.VisibleIndex),
                new XAttribute("Width", column.Width)))));
        }

        /// <summary>
        /// Gives the columns the order, visibility and widths saved by SaveLayoutToXml; columns the
        /// file does not name stay as they are.
        /// </summary>
        public void RestoreLayoutFromXml(string FileName)
        {
            RestoreLayout(XDocument.Load(FileName));
        }

        public void RestoreLayoutFromXml(string FileName, OptionsLayoutGrid Options)
        {
            RestoreLayoutFromXml(FileName);
        }

        /// <summary>
        /// Restores a layout SaveLayoutToStream wrote, read from the stream's current position.
        /// </summary>
        public void RestoreLayoutFromStream(Stream Stream)
        {
            RestoreLayout(XDocument.Load(Stream));
        }

        private void RestoreLayout(XDocument Layout)
        {
            BeginInit();
            foreach (XElement saved in Layout.Root.Elements("Column"))
            {
                GridColumn column = Columns.ColumnByFieldName((string)saved.Attribute("FieldName"));
                if (column != null)
                {
                    column.VisibleIndex = (int)saved.Attribute("VisibleIndex");
                    column.Width = (int)saved.Attribute("Width");
                }
            }
            EndInit();
        }

        /// <summary>
        /// The fields of the source's rows: the columns of a table (or of the DataMember table of a
        /// data set), the properties of a list's items.
        /// </summary>
        private static PropertyDescriptorCollection ItemFields(object Source, string DataMember)
        {
            DataSet set = Source as DataSet;
            object list = set != null && set.Tables.Contains(DataMember) ? set.Tables[DataMember] : Source;
            IListSource listSource = list as IListSource;
            if (listSource != null)
            {
                list = listSource.GetList();
            }
            ITypedList typed = list as ITypedList;
            if (typed != null)
            {
                return typed.GetItemProperties(null);
            }
            Type itemType = list.GetType().GetInterfaces().Where(type => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(type => type.GetGenericArguments()[0]).FirstOrDefault();
            return itemType == null ? PropertyDescriptorCollection.Empty : TypeDescriptor.GetProperties(itemType);
        }

        private static PropertyDescriptor FindField(object Row, string FieldName)
        {
            return Row == null ? null : TypeDescriptor.GetProperties(Row).Find(FieldName, true);
        }

        /// <summary>
        /// Called when a column changes: shows the columns again.
        /// </summary>
        internal void ColumnsChanged()
        {
            Refill();
        }

        /// <summary>
        /// Puts the shown columns, in VisibleIndex order, on the grid and binds it to the data source
        /// (the columns come from the source's fields when the view has none).
        /// </summary>
        protected override void Fill(GridControl Control)
        {
            DataGridView grid = Control.Grid;
            if (Columns.Count == 0 && Control.DataSource != null && AutoPopulateColumns)
            {
                BeginInit();
                PopulateColumns();
                EndInitCore();
            }
            grid.DataSource = null;
            grid.Columns.Clear();
            grid.AutoGenerateColumns = false;
            foreach (GridColumn column in Columns.Where(column => column.Visible).OrderBy(column => column.VisibleIndex))
            {
                DataGridViewColumn gridColumn = column.ColumnEdit != null ? column.ColumnEdit.CreateGridColumn() : new DataGridViewTextBoxColumn();
                gridColumn.Name = string.IsNullOrEmpty(column.Name) ? column.FieldName : column.Name;
                gridColumn.DataPropertyName = column.FieldName;
                gridColumn.HeaderText = column.GetCaption();
                gridColumn.MinimumWidth = Math.Max(2, column.MinWidth);
                gridColumn.Width = Math.Max(gridColumn.MinimumWidth, column.MaxWidth > 0 ? Math.Min(column.Width, column.MaxWidth) : column.Width);
                gridColumn.ReadOnly = column.OptionsColumn.ReadOnly || !column.OptionsColumn.AllowEdit;
                gridColumn.Tag = column;
                grid.Columns.Add(gridColumn);
            }
            DataView rows = FilteredRows(Control);
            if (rows != null)
            {
                grid.DataSource = rows;
            }
            else
            {
                grid.DataSource = Control.DataSource;
                grid.DataMember = Control.DataMember ?? "";
            }
            LastFocusedRowHandle = FocusedRowHandle;
            ApplyOptions(Control);
        }

        /// <summary>
        /// Whether a view with no columns gets one for each field of its data source.
        /// </summary>
        protected virtual bool AutoPopulateColumns
        {
            get { return true; }
        }

        /// <summary>
        /// The columns the rows are ordered by before SortInfo (a grid view's grouped columns).
        /// </summary>
        protected virtual IEnumerable<GridColumn> LeadingSortColumns
        {
            get { return Enumerable.Empty<GridColumn>(); }
        }

        /// <summary>
        /// A table's rows as the view shows them: filtered by ActiveFilterString and the find panel,
        /// ordered by the grouped and sorted columns. Null for a source that is not a table, which
        /// shows as it is.
        /// </summary>
        private DataView FilteredRows(GridControl Control)
        {
            DataSet set = Control.DataSource as DataSet;
            DataTable table = set != null && set.Tables.Contains(Control.DataMember ?? "") ? set.Tables[Control.DataMember]
                : Control.DataSource as DataTable ?? (Control.DataSource as DataView)?.Table;
            if (table == null)
            {
                return null;
            }
            List<string> conditions = new List<string>();
            if (ActiveFilterEnabled && !string.IsNullOrWhiteSpace(ActiveFilterString))
            {
                conditions.Add("(" + ActiveFilterString + ")");
            }
            if (!string.IsNullOrWhiteSpace(FindFilterText))
            {
                string text = FindFilterText.Trim().Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("*", "[*]");
                IEnumerable<string> fields = Columns.Where(column => column.Visible && table.Columns.Contains(column.FieldName))
                    .Select(column => string.Format("CONVERT([{0}], 'System.String') LIKE '%{1}%'", column.FieldName.Replace("]", "\\]"), text));
                conditions.Add("(" + string.Join(" OR ", fields.DefaultIfEmpty("FALSE")) + ")");
            }
            DataView rows = new DataView(table);
            try
            {
                rows.RowFilter = string.Join(" AND ", conditions);
            }
            catch (Exception ex) when (ex is EvaluateException || ex is SyntaxErrorException)
            {
                throw new ArgumentException(string.Format("El filtro «{0}» no es válido: {1}", ActiveFilterString, ex.Message), ex);
            }
            IEnumerable<string> order = LeadingSortColumns.Select(column => new GridColumnSortInfo(column, ColumnSortOrder.Ascending))
                .Concat(SortInfo.Where(sort => !LeadingSortColumns.Contains(sort.Column)))
                .Where(sort => sort.Column != null && table.Columns.Contains(sort.Column.FieldName))
                .Select(sort => string.Format("[{0}]{1}", sort.Column.FieldName, sort.SortOrder == ColumnSortOrder.Descending ? " DESC" : ""));
            rows.Sort = string.Join(", ", order);
            return rows;
        }

        /// <summary>
        /// Called when SortInfo changes: shows the rows in the new order.
        /// </summary>
        protected virtual void SortChanged()
        {
            Refill();
        }

        /// <summary>
        /// Puts the view's options in use on the grid control.
        /// </summary>
        protected abstract void ApplyOptions(GridControl Control);

        /// <summary>
        /// Called by the grid control when the current row changes.
        /// </summary>
        internal void OnFocusedRowChanged()
        {
            int focused = FocusedRowHandle;
            if (focused == LastFocusedRowHandle)
            {
                return;
            }
            int previous = LastFocusedRowHandle;
            LastFocusedRowHandle = focused;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, focused));
        }

        /// <summary>
        /// Called by the grid control when the user moved or resized a column: the columns take
        /// the widths and order shown.
        /// </summary>
        internal void OnUserLayout()
        {
            BeginInit();
            foreach (DataGridViewColumn gridColumn in Grid.Columns)
            {
                GridColumn column = gridColumn.Tag as GridColumn;
                if (column != null)
                {
                    column.Width = gridColumn.Width;
                    column.VisibleIndex = gridColumn.DisplayIndex;
                }
            }
            EndInitCore();
            OnLayout();
        }
    }
}

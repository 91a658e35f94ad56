// Stands in for DevExpress (DevExpress.XtraGrid.Views.Base.ColumnView): a view that shows the data
// source's rows in columns. A row handle is the row's position in the view.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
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

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        protected ColumnView()
        {
            Columns = new GridColumnCollection(this);
        }

        public GridColumnCollection Columns { get; private set; }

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
            return field?.GetValue(row);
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
            new XDocument(new XElement("Layout", Columns.Select(column => new XElement("Column",
                new XAttribute("FieldName", column.FieldName),
                new XAttribute("VisibleIndex", column.VisibleIndex),
                new XAttribute("Width", column.Width))))).Save(FileName);
        }

        /// <summary>
        /// Gives the columns the order, visibility and widths saved by SaveLayoutToXml; columns the
        /// file does not name stay as they are.
        /// </summary>
        public void RestoreLayoutFromXml(string FileName)
        {
            BeginInit();
            foreach (XElement saved in XDocument.Load(FileName).Root.Elements("Column"))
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
            if (Columns.Count == 0 && Control.DataSource != null)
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
            grid.DataSource = Control.DataSource;
            grid.DataMember = Control.DataMember ?? "";
            LastFocusedRowHandle = FocusedRowHandle;
            ApplyOptions(Control);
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

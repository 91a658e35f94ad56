// Stands in for SpreadsheetGear (the cells behind IRange), on a ClosedXML range.
using System;
using System.Data;
using ClosedXML.Excel;
using SpreadsheetGear.Data;

namespace SpreadsheetGear
{
    internal class Range : IRange
    {
        private readonly IXLWorksheet Sheet;
        private readonly IXLRange Cells;

        public Range(IXLWorksheet Sheet, IXLRange Cells)
        {
            this.Sheet = Sheet;
            this.Cells = Cells;
        }

        public IRange this[string Address]
        {
            get { return new Range(Sheet, Sheet.Range(Address)); }
        }

        public IRange Columns
        {
            get { return this; }
        }

        public void AutoFit()
        {
            Sheet.Columns(Cells.FirstColumn().ColumnNumber(), Cells.LastColumn().ColumnNumber()).AdjustToContents();
        }

        public void CopyFromDataTable(DataTable Table, SetDataFlags Flags)
        {
            int row = Cells.FirstRow().RowNumber();
            int column = Cells.FirstColumn().ColumnNumber();
            // Only NoColumnHeaders is read. Other SetDataFlags, such as AllText, are ignored here,
            // unlike in SpreadsheetGear.
            if ((Flags & SetDataFlags.NoColumnHeaders) == 0)
            {
                for (int c = 0; c < Table.Columns.Count; c++)
                {
                    Sheet.Cell(row, column + c).SetValue(Table.Columns[c].ColumnName);
                }
                row++;
            }
            foreach (DataRow data in Table.Rows)
            {
                for (int c = 0; c < Table.Columns.Count; c++)
                {
                    object value = data[c];
                    IXLCell cell = Sheet.Cell(row, column + c);
                    if (value != DBNull.Value && value != null)
                    {
                        cell.Value = XLCellValue.FromObject(value);
                    }
                }
                row++;
            }
        }
    }
}

// Stands for DevExpress.Spreadsheet.Worksheet: one sheet; rows and columns are counted from 0.
using System;
using System.Data;
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet
{
    public class Worksheet
    {
        internal readonly IXLWorksheet Sheet;

        internal Worksheet(IXLWorksheet Sheet)
        {
            this.Sheet = Sheet;
        }

        public string Name
        {
            get { return Sheet.Name; }
            set { Sheet.Name = value; }
        }

        public CellCollection Cells
        {
            get { return new CellCollection(Sheet); }
        }

        public TableCollection Tables
        {
            get { return new TableCollection(Sheet); }
        }

        /// <summary>
        /// Writes the table's rows from the given cell on, column names first when addHeader is set; numbers,
        /// dates and booleans keep their type, null values leave the cell empty.
        /// </summary>
        public void Import(DataTable source, bool addHeader, int firstRowIndex, int firstColumnIndex)
        {
            int row = firstRowIndex + 1;
            if (addHeader)
            {
                for (int c = 0; c < source.Columns.Count; c++)
                {
                    Sheet.Cell(row, firstColumnIndex + 1 + c).SetValue(source.Columns[c].ColumnName);
                }
                row++;
            }
            foreach (DataRow dataRow in source.Rows)
            {
                for (int c = 0; c < source.Columns.Count; c++)
                {
                    Sheet.Cell(row, firstColumnIndex + 1 + c).Value = ToCellValue(dataRow[c]);
                }
                row++;
            }
        }

        private static XLCellValue ToCellValue(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return Blank.Value;
                case bool b:
                    return b;
                case DateTime d:
                    return d;
                case TimeSpan t:
                    return t;
                case string s:
                    return s;
                case byte _: case sbyte _: case short _: case ushort _: case int _: case uint _:
                case long _: case ulong _: case float _: case double _: case decimal _:
                    return Convert.ToDouble(value);
                default:
                    return Convert.ToString(value);
            }
        }

        /// <summary>
        /// The range from the first to the last used cell.
        /// </summary>
        public CellRange GetUsedRange()
        {
            IXLRange used = Sheet.RangeUsed();
            return used == null ? new CellRange(Sheet.Range(1, 1, 1, 1)) : new CellRange(used);
        }
    }
}

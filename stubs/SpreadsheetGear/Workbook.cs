// Stands in for SpreadsheetGear (the workbook behind IWorkbook), on a ClosedXML workbook.
using System;
using System.Data;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using SpreadsheetGear.Data;

namespace SpreadsheetGear
{
    internal class Workbook : IWorkbook
    {
        private XLWorkbook Book;

        public Workbook(XLWorkbook Book)
        {
            this.Book = Book;
            Worksheets = new Worksheets(Book);
        }

        public IWorksheets Worksheets { get; private set; }

        /// <summary>
        /// Writes the workbook (through a stream, so a ".xls" name takes the workbook too).
        /// </summary>
        public void SaveAs(string FileName, FileFormat FileFormat)
        {
            using (MemoryStream content = new MemoryStream())
            {
                // FileFormat is ignored, so the bytes are always ClosedXML's .xlsx package.
                // SpreadsheetGear writes the format it is given, such as the binary .xls of
                // Excel8.
                Book.SaveAs(content);
                File.WriteAllBytes(FileName, content.ToArray());
            }
        }

        public void Close()
        {
            Book?.Dispose();
            Book = null;
        }

        public DataSet GetDataSet(GetDataFlags Flags)
        {
            bool headers = (Flags & GetDataFlags.NoColumnHeaders) == 0;
            bool formatted = (Flags & GetDataFlags.FormattedText) != 0;
            DataSet set = new DataSet();
            foreach (IXLWorksheet sheet in Book.Worksheets)
            {
                DataTable table = set.Tables.Add(sheet.Name);
                IXLRange used = sheet.RangeUsed();
                if (used == null)
                {
                    continue;
                }
                int columns = used.ColumnCount();
                IXLRangeRow[] rows = used.Rows().ToArray();
                for (int c = 1; c <= columns; c++)
                {
                    string name = headers ? rows[0].Cell(c).GetFormattedString() : "";
                    name = string.IsNullOrWhiteSpace(name) ? "Column" + c : name;
                    while (table.Columns.Contains(name))
                    {
                        name += "_";
                    }
                    table.Columns.Add(name, formatted ? typeof(string) : typeof(object));
                }
                foreach (IXLRangeRow row in rows.Skip(headers ? 1 : 0))
                {
                    table.Rows.Add(Enumerable.Range(1, columns).Select(c => formatted ? (object)row.Cell(c).GetFormattedString() : CellValue(row.Cell(c))).ToArray());
                }
            }
            return set;
        }

        /// <summary>
        /// The cell's value as its type: a number, date, bool or text; DBNull for an empty cell.
        /// </summary>
        private static object CellValue(IXLCell Cell)
        {
            XLCellValue value = Cell.Value;
            switch (value.Type)
            {
                case XLDataType.Blank:
                    return DBNull.Value;
                case XLDataType.Boolean:
                    return value.GetBoolean();
                case XLDataType.Number:
                    return value.GetNumber();
                case XLDataType.DateTime:
                    return value.GetDateTime();
                case XLDataType.TimeSpan:
                    return value.GetTimeSpan();
                default:
                    return Cell.GetFormattedString();
            }
        }
    }
}

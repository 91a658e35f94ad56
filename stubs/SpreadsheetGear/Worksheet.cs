// Stands in for SpreadsheetGear (the sheet behind IWorksheet), on a ClosedXML sheet.
using ClosedXML.Excel;

namespace SpreadsheetGear
{
    internal class Worksheet : IWorksheet
    {
        private readonly IXLWorksheet Sheet;

        public Worksheet(IXLWorksheet Sheet)
        {
            this.Sheet = Sheet;
        }

        /// <summary>
        /// The sheet's name (at most 31 characters, as a workbook allows).
        /// </summary>
        public string Name
        {
            get { return Sheet.Name; }
            set { Sheet.Name = value.Length > 31 ? value.Substring(0, 31) : value; }
        }

        public IRange Cells
        {
            get { return new Range(Sheet, Sheet.Range(1, 1, 1, 1)); }
        }

        /// <summary>
        /// The cells from A1 to the last one written.
        /// </summary>
        public IRange UsedRange
        {
            get
            {
                IXLCell last = Sheet.LastCellUsed();
                return new Range(Sheet, last == null ? Sheet.Range(1, 1, 1, 1) : Sheet.Range(1, 1, last.Address.RowNumber, last.Address.ColumnNumber));
            }
        }
    }
}

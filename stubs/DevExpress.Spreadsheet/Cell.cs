// Stands for DevExpress.Spreadsheet.Cell: one cell and its value.
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet
{
    /// <summary>
    /// Wraps a ClosedXML cell, whose value Value reads and writes.
    /// </summary>
    public class Cell
    {
        private readonly IXLCell XLCell;

        internal Cell(IXLCell XLCell)
        {
            this.XLCell = XLCell;
        }

        public CellValue Value
        {
            get { return new CellValue(XLCell.Value); }
            set { XLCell.Value = value.Value; }
        }
    }
}

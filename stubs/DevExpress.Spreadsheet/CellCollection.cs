// Stands for DevExpress.Spreadsheet.CellCollection: the cells of a sheet by row and column (from 0).
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet
{
    public class CellCollection
    {
        private readonly IXLWorksheet Sheet;

        internal CellCollection(IXLWorksheet Sheet)
        {
            this.Sheet = Sheet;
        }

        public Cell this[int rowIndex, int columnIndex]
        {
            get { return new Cell(Sheet.Cell(rowIndex + 1, columnIndex + 1)); }
        }
    }
}

// Stands for DevExpress.Spreadsheet.TableCollection: the tables (formatted lists) of a sheet.
using System.Linq;
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet
{
    public class TableCollection
    {
        private readonly IXLWorksheet Sheet;

        internal TableCollection(IXLWorksheet Sheet)
        {
            this.Sheet = Sheet;
        }

        /// <summary>
        /// Makes a table of the range; with hasHeaders its first row holds the column names.
        /// </summary>
        public Table Add(CellRange range, bool hasHeaders)
        {
            IXLTable table = range.Range.CreateTable();
            table.ShowHeaderRow = hasHeaders;
            return new Table(table);
        }

        public Table this[int index]
        {
            get { return new Table(Sheet.Tables.ElementAt(index)); }
        }
    }
}

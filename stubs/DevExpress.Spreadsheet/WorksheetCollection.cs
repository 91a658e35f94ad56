// Stands for DevExpress.Spreadsheet.WorksheetCollection: the sheets of a workbook, by position or name.
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet
{
    public class WorksheetCollection
    {
        private readonly XLWorkbook Document;

        internal WorksheetCollection(XLWorkbook Document)
        {
            this.Document = Document;
        }

        public int Count
        {
            get { return Document.Worksheets.Count; }
        }

        public Worksheet this[int index]
        {
            get { return new Worksheet(Document.Worksheet(index + 1)); }
        }

        public Worksheet this[string name]
        {
            get { return new Worksheet(Document.Worksheet(name)); }
        }
    }
}

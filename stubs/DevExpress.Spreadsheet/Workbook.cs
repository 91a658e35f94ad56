// Stands for DevExpress.Spreadsheet.Workbook: a spreadsheet document in memory, kept in a ClosedXML
// workbook. A new workbook holds one empty sheet, "Sheet1".
using System;
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet
{
    public class Workbook : IDisposable
    {
        private readonly XLWorkbook Document = new XLWorkbook();

        public WorksheetCollection Worksheets { get; }

        public Workbook()
        {
            Document.Worksheets.Add("Sheet1");
            Worksheets = new WorksheetCollection(Document);
        }

        public void SaveDocument(string fileName, DocumentFormat format)
        {
            Document.SaveAs(fileName);
        }

        public void Dispose()
        {
            Document.Dispose();
        }
    }
}

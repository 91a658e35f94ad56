// Stands in for SpreadsheetGear (SpreadsheetGear.Factory): opens workbooks.
using System.IO;
using ClosedXML.Excel;

namespace SpreadsheetGear
{
    public static class Factory
    {
        /// <summary>
        /// A new workbook with one sheet.
        /// </summary>
        public static IWorkbook GetWorkbook()
        {
            XLWorkbook book = new XLWorkbook();
            book.Worksheets.Add("Sheet1");
            return new Workbook(book);
        }

        /// <summary>
        /// The workbook in the file: an Office Open XML workbook, whatever its extension (an ".xls"
        /// this stand-in saved is one); an Excel 97 binary workbook cannot be read.
        /// </summary>
        public static IWorkbook GetWorkbook(string FileName)
        {
            return new Workbook(new XLWorkbook(new MemoryStream(File.ReadAllBytes(FileName))));
        }
    }
}

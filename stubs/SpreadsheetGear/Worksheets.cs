// Stands in for SpreadsheetGear (the sheets behind IWorksheets), on a ClosedXML workbook.
using ClosedXML.Excel;

namespace SpreadsheetGear
{
    internal class Worksheets : IWorksheets
    {
        private readonly XLWorkbook Book;

        public Worksheets(XLWorkbook Book)
        {
            this.Book = Book;
        }

        public IWorksheet this[int Index]
        {
            get { return new Worksheet(Book.Worksheet(Index + 1)); }
        }

        public int Count
        {
            get { return Book.Worksheets.Count; }
        }

        public IWorksheet Add()
        {
            int number = Count + 1;
            while (Book.Worksheets.Contains("Sheet" + number))
            {
                number++;
            }
            return new Worksheet(Book.Worksheets.Add("Sheet" + number));
        }
    }
}

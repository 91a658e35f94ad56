// Stands for DevExpress.Spreadsheet.SpreadsheetFont: the font part of a format.
namespace DevExpress.Spreadsheet
{
    public class SpreadsheetFont
    {
        public string Name { get; set; }
        public double Size { get; set; }
    }
}

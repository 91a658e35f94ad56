// Stands for DevExpress.Spreadsheet.Formatting: the format of a range while it is being changed.
namespace DevExpress.Spreadsheet
{
    public class Formatting
    {
        public SpreadsheetFont Font { get; }

        internal Formatting(string fontName, double fontSize)
        {
            Font = new SpreadsheetFont { Name = fontName, Size = fontSize };
        }
    }
}

// Stands in for SpreadsheetGear (SpreadsheetGear.Data.GetDataFlags): how a sheet is read into a
// table; FormattedText reads each cell's text as shown.
namespace SpreadsheetGear.Data
{
    public enum GetDataFlags
    {
        None = 0,
        NoColumnHeaders = 1,
        FormattedText = 2
    }
}

// Stands in for SpreadsheetGear (SpreadsheetGear.Data.SetDataFlags): how table values are put in
// cells; NoStringConversion keeps text as text (the stand-in never turns text into numbers).
namespace SpreadsheetGear.Data
{
    public enum SetDataFlags
    {
        None = 0,
        NoColumnHeaders = 1,
        NoStringConversion = 2
    }
}

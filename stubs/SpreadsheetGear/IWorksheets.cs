// Stands in for SpreadsheetGear (SpreadsheetGear.IWorksheets): the sheets of a workbook.
namespace SpreadsheetGear
{
    public interface IWorksheets
    {
        IWorksheet this[int Index] { get; }
        int Count { get; }

        /// <summary>
        /// Adds a sheet after the others and returns it.
        /// </summary>
        IWorksheet Add();
    }
}

// Stands in for SpreadsheetGear (SpreadsheetGear.IRange): a range of cells of a sheet.
using System.Data;
using SpreadsheetGear.Data;

namespace SpreadsheetGear
{
    public interface IRange
    {
        /// <summary>
        /// The cells at an address ("A1", "B2:D5").
        /// </summary>
        IRange this[string Address] { get; }

        IRange Columns { get; }

        /// <summary>
        /// Widens the range's columns to their contents.
        /// </summary>
        void AutoFit();

        /// <summary>
        /// Writes the table from the range's first cell on: the column names on the first row
        /// (unless NoColumnHeaders), the rows under them.
        /// </summary>
        void CopyFromDataTable(DataTable Table, SetDataFlags Flags);
    }
}

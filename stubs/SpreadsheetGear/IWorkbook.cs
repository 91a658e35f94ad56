// Stands in for SpreadsheetGear (SpreadsheetGear.IWorkbook): a workbook.
using System.Data;
using SpreadsheetGear.Data;

namespace SpreadsheetGear
{
    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }
        void SaveAs(string FileName, FileFormat FileFormat);
        void Close();

        /// <summary>
        /// The sheets as tables (a table a sheet, named after it): the first row gives the column
        /// names, the rows under it the rows.
        /// </summary>
        DataSet GetDataSet(GetDataFlags Flags);
    }
}

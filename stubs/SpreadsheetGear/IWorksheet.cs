// Stands in for SpreadsheetGear (SpreadsheetGear.IWorksheet): a sheet of a workbook.
namespace SpreadsheetGear
{
    public interface IWorksheet
    {
        string Name { get; set; }
        IRange Cells { get; }
        IRange UsedRange { get; }
    }
}

// Stands for DevExpress.Spreadsheet.DocumentFormat: the file formats a workbook is saved in.
namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat
    {
        Xlsx
    }
}

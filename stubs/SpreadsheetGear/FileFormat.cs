// Stands in for SpreadsheetGear (SpreadsheetGear.FileFormat): the format a workbook is saved in.
// The stand-in writes an Office Open XML workbook for each (an Excel8 ".xls" name included), which
// Excel and LibreOffice open by content.
namespace SpreadsheetGear
{
    public enum FileFormat
    {
        Excel8,
        OpenXMLWorkbook
    }
}

using System;
using System.Data;
using System.Linq;
using ClosedXML.Excel;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// Reads Excel workbooks (xlsx) into tables.
    /// </summary>
    public class CLS_Excel
    {
        /// <summary>
        /// One table per sheet, named after it: the first used row gives the column names, the
        /// rows under it the data (as text).
        /// </summary>
        public static DataSet GetExcelDataXLSX(string FileName)
        {
            DataSet data = new DataSet();
            using (XLWorkbook workbook = new XLWorkbook(FileName))
            {
                foreach (IXLWorksheet sheet in workbook.Worksheets)
                {
                    DataTable table = new DataTable(sheet.Name);
                    IXLRange range = sheet.RangeUsed();
                    if (range != null)
                    {
                        foreach (IXLCell cell in range.FirstRow().Cells())
                        {
                            string name = cell.GetString().Trim();
                            if (name.Length == 0 || table.Columns.Contains(name))
                            {
                                name = string.Format("Column{0}", table.Columns.Count + 1);
                            }
                            table.Columns.Add(name, typeof(string));
                        }
                        foreach (IXLRangeRow row in range.Rows().Skip(1))
                        {
                            DataRow dataRow = table.NewRow();
                            for (int i = 0; i < table.Columns.Count; i++)
                            {
                                dataRow[i] = row.Cell(i + 1).GetString();
                            }
                            table.Rows.Add(dataRow);
                        }
                    }
                    data.Tables.Add(table);
                }
            }
            return data;
        }
    }
}

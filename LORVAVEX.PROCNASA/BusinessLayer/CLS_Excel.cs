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

        /// <summary>
        /// Saves the table as an Excel workbook: one sheet named after the table, the columns'
        /// captions as headers, a row per data row. The workbook is written as xlsx, so Path comes
        /// back with that extension when it had another.
        /// </summary>
        public static void saveExcelFile(DataTable Table, ref string Path)
        {
            Path = System.IO.Path.ChangeExtension(Path, ".xlsx");
            using (XLWorkbook workbook = new XLWorkbook())
            {
                IXLWorksheet sheet = workbook.Worksheets.Add(string.IsNullOrWhiteSpace(Table.TableName) ? "Hoja1" : Table.TableName);
                for (int i = 0; i < Table.Columns.Count; i++)
                {
                    sheet.Cell(1, i + 1).Value = Table.Columns[i].Caption;
                }
                if (Table.Rows.Count > 0)
                {
                    sheet.Cell(2, 1).InsertData(Table);
                }
                workbook.SaveAs(Path);
            }
        }

        /// <summary>
        /// Saves the table as a workbook at that very path (its name is kept as given).
        /// </summary>
        public static void Save2ExcelFile(DataTable Table, string FileName)
        {
            DataSet data = new DataSet();
            data.Tables.Add(Table.Copy());
            Save(data, FileName);
        }

        /// <summary>
        /// Saves the tables, one sheet each, as the workbook Name.xls in that folder.
        /// </summary>
        public static void Save2ExcelFile(DataSet Data, string Directory, string Name)
        {
            Save(Data, System.IO.Path.Combine(Directory, Name + ".xls"));
        }

        /// <summary>
        /// Opens the workbook with the program the system has for it; where there is none, tells
        /// the user where the workbook is.
        /// </summary>
        public static void OpenExcelFile(string FileName)
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(FileName) { UseShellExecute = true });
            }
            catch (System.ComponentModel.Win32Exception)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("El archivo se guardó en {0}", FileName), "Excel", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        private static void Save(DataSet Data, string FileName)
        {
            using (XLWorkbook workbook = new XLWorkbook())
            {
                foreach (DataTable table in Data.Tables)
                {
                    string name = string.IsNullOrWhiteSpace(table.TableName) || table.TableName.StartsWith("Table") ? string.Format("Hoja{0}", workbook.Worksheets.Count + 1) : table.TableName;
                    workbook.Worksheets.Add(table, name.Length > 31 ? name.Substring(0, 31) : name);
                }
                using (System.IO.FileStream stream = System.IO.File.Create(FileName))
                {
                    workbook.SaveAs(stream);
                }
            }
        }
    }
}

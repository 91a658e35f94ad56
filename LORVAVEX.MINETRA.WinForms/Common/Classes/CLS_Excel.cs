using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraGrid;

namespace LORVAVEX.MINETRA.WinForms.Common.Classes
{
    /// <summary>
    /// Excel exports of the screens' grids.
    /// </summary>
    public class CLS_Excel
    {
        /// <summary>
        /// Writes what the grid shows to a workbook in the temporary folder, named after the grid
        /// and the time, and opens it.
        /// </summary>
        public static string ExportAndOpenExcelFile(GridControl Grid)
        {
            string fileName = Path.Combine(Path.GetTempPath(), string.Format("{0}_{1:yyyyMMddHHmmss}.xlsx", Grid.Name, DateTime.Now));
            Grid.ExportToXlsx(fileName);
            OpenExcelFile(fileName);
            return fileName;
        }

        /// <summary>
        /// Writes what the grid shows to that workbook.
        /// </summary>
        public static void ExportDx2ExcelFile(GridControl Grid, string FileName)
        {
            Grid.ExportToXlsx(FileName);
        }

        /// <summary>
        /// Asks where to save a workbook (xlsx); the chosen path, or empty when the user cancels.
        /// </summary>
        public static string AskForExcelFileNameToSave2()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Excel (*.xlsx)|*.xlsx", DefaultExt = "xlsx", AddExtension = true })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : string.Empty;
            }
        }

        /// <summary>
        /// Opens the workbook with the program the system has for it; where there is none, tells
        /// the user where the workbook is.
        /// </summary>
        public static void OpenExcelFile(string FileName)
        {
            LORVAVEX.PROCNASA.BusinessLayer.CLS_Excel.OpenExcelFile(FileName);
        }
    }
}

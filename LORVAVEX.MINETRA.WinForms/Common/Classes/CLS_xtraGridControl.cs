using System;
using System.IO;
using DevExpress.XtraGrid.Views.Grid;

namespace LORVAVEX.MINETRA.WinForms.Common.Classes
{
    /// <summary>
    /// Keeps the column layout a user gives a screen's grid, by layout name, in
    /// Temp\v{name}.xml under the working directory.
    /// </summary>
    public class CLS_xtraGridControl
    {
        /// <summary>
        /// The layout name of a screen's grid for one of its cases, e.g. ("xANC110012", "1_Clientes")
        /// gives "xANC110012_1_Clientes".
        /// </summary>
        public static string GetLayoutName(string FormName, string Key)
        {
            return string.Format("{0}_{1}", FormName, Key);
        }

        public static string GetPathFileLayout(string LayoutName)
        {
            return Path.Combine(Environment.CurrentDirectory, "Temp", string.Format("v{0}.xml", LayoutName));
        }

        public void SaveDevexpressLayout(string LayoutName, GridView View)
        {
            string fileName = GetPathFileLayout(LayoutName);
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            View.SaveLayoutToXml(fileName);
        }

        /// <summary>
        /// Gives the grid the saved layout; a grid with none saved keeps the designer's.
        /// </summary>
        public void RestoreDevexpressLayout(string LayoutName, GridView View)
        {
            string fileName = GetPathFileLayout(LayoutName);
            if (File.Exists(fileName))
            {
                View.RestoreLayoutFromXml(fileName);
            }
        }
    }
}

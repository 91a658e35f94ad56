using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP;
using LORVAVEX.PROCNASA.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP
{
    /// <summary>
    /// Loads the ERP's supplier master (vendor master) into the book ProveedoresERP.
    /// </summary>
    public class CLS_SupplierERP_BAL
    {
        private readonly CLS_SupplierERP_DAL SupplierERPDAL = new CLS_SupplierERP_DAL();

        public void Truncate()
        {
            SupplierERPDAL.Truncate();
        }

        /// <summary>
        /// Imports the suppliers of the file: an Excel workbook (xlsx, its first sheet) or a text
        /// file whose fields are separated by '|', tabs, ';' or ','. The first row names the
        /// columns (ClaveProveedor, RFCProveedor, RazonSocialProveedor); when it names none of
        /// them, the rows hold those three in that order. Returns the suppliers imported.
        /// </summary>
        public int ImportSupplierERP(string FileName)
        {
            if (!File.Exists(FileName))
                throw new FileNotFoundException(string.Format("No existe el archivo {0}.", FileName));
            List<string[]> rows = Path.GetExtension(FileName).Equals(".xlsx", StringComparison.OrdinalIgnoreCase)
                ? ReadExcel(FileName)
                : ReadText(FileName);
            if (rows.Count == 0)
                return 0;

            string[] header = rows[0].Select(x => x.Trim()).ToArray();
            int[] index = CLS_SupplierERP_DAL.Columns.Select(c => Array.FindIndex(header, h => h.Equals(c, StringComparison.OrdinalIgnoreCase))).ToArray();
            bool hasHeader = index.Any(i => i >= 0);
            if (!hasHeader)
                index = new[] { 0, 1, 2 };
            IEnumerable<string[]> suppliers = rows.Skip(hasHeader ? 1 : 0)
                .Where(row => row.Any(x => !string.IsNullOrWhiteSpace(x)))
                .Select(row => index.Select(i => i >= 0 && i < row.Length ? row[i].Trim() : string.Empty).ToArray());
            return SupplierERPDAL.Insert(suppliers.ToList());
        }

        private static List<string[]> ReadExcel(string FileName)
        {
            DataTable sheet = CLS_Excel.GetExcelDataXLSX(FileName).Tables[0];
            List<string[]> rows = new List<string[]> { sheet.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray() };
            rows.AddRange(sheet.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(Convert.ToString).ToArray()));
            return rows;
        }

        private static List<string[]> ReadText(string FileName)
        {
            string[] lines = File.ReadAllLines(FileName);
            string first = lines.FirstOrDefault(l => l.Trim().Length > 0) ?? string.Empty;
            char separator = new[] { '|', '\t', ';', ',' }.FirstOrDefault(c => first.IndexOf(c) >= 0);
            if (separator == default(char))
                separator = '|';
            return lines.Where(l => l.Trim().Length > 0).Select(l => l.Split(separator)).ToList();
        }
    }
}

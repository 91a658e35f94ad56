using System;
using System.Data;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos;
using LORVAVEX.MINETRA.WinForms.Common.Classes;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms
{
    /// <summary>
    /// The payments of the CFDI (payments complement) exported flat to Excel: one row per
    /// document paid.
    /// </summary>
    public class CLS_InvoicesPagos
    {
        /// <summary>
        /// Writes the payments of Guardata's CFDI of that issuer registered on FechaAlta to a
        /// workbook in the temporary folder and opens it; returns its path.
        /// </summary>
        public string ExportToExcelLinealGuardata(DateTime FechaAlta, string RFCEmisor)
        {
            DataTable pagos = new CLS_RecepcionPagosBAL().GetPagosLineal(FechaAlta, RFCEmisor);
            pagos.TableName = "Pagos";
            string fileName = Path.Combine(Path.GetTempPath(), string.Format("PagosLineal_{0}_{1:yyyyMMdd}.xlsx", RFCEmisor, FechaAlta));
            using (XLWorkbook workbook = new XLWorkbook())
            {
                workbook.Worksheets.Add(pagos);
                workbook.SaveAs(fileName);
            }
            CLS_Excel.OpenExcelFile(fileName);
            return fileName;
        }

        /// <summary>
        /// AuditaNET's export: the payments of its CFDI registered on FechaAlta, of that series (all
        /// when empty), to a file in the temporary folder that is then opened; returns its path.
        /// EsAmpliada "S" keeps every column (the related documents too), any other value only the
        /// payment's; Formato "CSV" writes text separated by commas, any other a workbook.
        /// </summary>
        public string ExportToExcelLineal(DateTime FechaAlta, string Serie, string EsAmpliada, string Formato)
        {
            DataTable pagos = new CLS_RecepcionPagosBAL().GetPagosLinealSAT(FechaAlta, Serie);
            pagos.TableName = "Pagos";
            if (!string.Equals(EsAmpliada, "S", StringComparison.OrdinalIgnoreCase))
            {
                pagos = pagos.DefaultView.ToTable("Pagos", true, "IdgMaestra", "UUID", "Serie", "Folio", "FechaFacturacion", "RFCEmisor", "RazonSocialEmisor",
                    "RFCReceptor", "RazonSocialReceptor", "FechaPago", "FormaDePagoP", "MonedaP", "Monto", "NumOperacion");
            }
            bool csv = string.Equals((Formato ?? "").Trim(), "CSV", StringComparison.OrdinalIgnoreCase);
            string fileName = Path.Combine(Path.GetTempPath(), string.Format("PagosLinealSAT_{0}_{1:yyyyMMdd}.{2}", string.IsNullOrEmpty(Serie) ? "Todas" : Serie, FechaAlta, csv ? "csv" : "xlsx"));
            if (csv)
            {
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    writer.WriteLine(string.Join(",", pagos.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                    foreach (DataRow row in pagos.Rows)
                    {
                        writer.WriteLine(string.Join(",", row.ItemArray.Select(v => "\"" + Convert.ToString(v).Replace("\"", "\"\"") + "\"")));
                    }
                }
            }
            else
            {
                using (XLWorkbook workbook = new XLWorkbook())
                {
                    workbook.Worksheets.Add(pagos);
                    workbook.SaveAs(fileName);
                }
            }
            CLS_Excel.OpenExcelFile(fileName);
            return fileName;
        }
    }
}

using System;
using System.Data;
using System.IO;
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
    }
}

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La exportación a Excel (opción ANEXPORTEXCEL): los comprobantes de gMaestraSAT del periodo
    /// escogido (al abrirse, el mes en curso), de todos los orígenes y tipos (GetDataExportExcel);
    /// Exportar a Excel los guarda en el archivo que se escoja.
    /// </summary>
    public class xANP300110 : eBookGeneralRibbonForm
    {
        private readonly DateEdit FechaInicialDateEdit = new DateEdit { Name = "FechaInicialDateEdit", Dock = DockStyle.Top, DateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1) };
        /// <summary>
        /// The default end is today at 23:59:59 so all of today is included. Both dates are passed
        /// to the query with their time as it stands.
        /// </summary>
        private readonly DateEdit FechaFinalDateEdit = new DateEdit { Name = "FechaFinalDateEdit", Dock = DockStyle.Top, DateTime = DateTime.Today.AddDays(1).AddSeconds(-1) };
        private readonly GridControl ComprobantesGridControl = new GridControl { Name = "ComprobantesGridControl", Dock = DockStyle.Fill };
        private readonly BarButtonItem BuscarBarButtonItem = new BarButtonItem { Name = "BuscarBarButtonItem", Caption = "Buscar" };
        private readonly BarButtonItem ExportarBarButtonItem = new BarButtonItem { Name = "ExportarBarButtonItem", Caption = "Exportar a Excel" };

        public xANP300110()
        {
            Name = "xANP300110";
            Text = "Exportar a Excel";
            FormNameBarStaticItem.Caption = Name;
            AddRibbonButtons("A. Operación", "Procesos", BuscarBarButtonItem, ExportarBarButtonItem);
            BuscarBarButtonItem.ItemClick += (sender, e) => Buscar();
            ExportarBarButtonItem.ItemClick += ExportarBarButtonItem_ItemClick;
            ClientPanel.Controls.Add(ComprobantesGridControl);
            // The last control docked to the top sits highest, so the initial date appears above
            // the final date. The grid goes in first so it fills what remains.
            ClientPanel.Controls.Add(FechaFinalDateEdit);
            ClientPanel.Controls.Add(FechaInicialDateEdit);
            Load += (sender, e) => Buscar();
        }

        private void Buscar()
        {
            try
            {
                // These lists fix every origin and type, so the dates are the only filter.
                ComprobantesGridControl.DataSource = new CLS_gMaestraSAT_DAL().GetDataExportExcel(FechaInicialDateEdit.DateTime, FechaFinalDateEdit.DateTime,
                    new List<string> { "Clientes", "Proveedores", "Recibos de Nómina" }, new List<string> { "ingreso", "egreso", "pago", "traslado" });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ExportarBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                using (SaveFileDialog saveFileDialog1 = new SaveFileDialog { Filter = "Excel (*.xlsx)|*.xlsx", FileName = "Comprobantes.xlsx" })
                {
                    // Cancelling writes nothing and shows no message.
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        // This exports what the grid already holds and runs no new query. After a
                        // failed search, that is the earlier result or an empty grid.
                        ComprobantesGridControl.ExportToXlsx(saveFileDialog1.FileName);
                        MessageBox.Show("Archivo exportado correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed write is shown with the same information icon as a successful one.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}

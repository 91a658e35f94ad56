/*
 * Holds the import form's Espirit connection checks, which hand the connection string to a new
 * business-layer object, and saves the import grid's layout whenever that layout changes.
 */
using System;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common.Classes;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    public partial class EspiritImportForm : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Each call builds a fresh CLS_ExportarEspirit_BAL, so no state is kept between checks,
        /// and its answer is returned unchanged.
        /// </summary>
        bool VerificaConexionEspirit(string StringConexionEspirit)
        {
            string Connection = StringConexionEspirit;
            return (new CLS_ExportarEspirit_BAL()).VerificaConexionEspirit(Connection);
        }
        bool CompruebaBaseVaciaEspirit(string StringConexionEspirit)
        {
            string Connection = StringConexionEspirit;
            var Devolver = (new CLS_ExportarEspirit_BAL()).CompruebaBaseVaciaEspirit(Connection);
            return Devolver;
        }
        private void TrabajadoresEspiritbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }
        /// <summary>
        /// The layout is saved under the name GetNameLayout gives for the current
        /// OrigenSeleccionado.
        /// </summary>
        private void ImportGrid1View_Layout(object sender, EventArgs e)
        {

            try
            {
                new CLS_xtraGridControl().SaveDevexpressLayout(GetNameLayout(OrigenSeleccionado), this.ImportGrid1View);

            }
            catch (Exception oEx)
            {
                // A failed save only shows its message and does not leave the layout event.
                MessageBox.Show(oEx.Message);
            }
        }
    }
}

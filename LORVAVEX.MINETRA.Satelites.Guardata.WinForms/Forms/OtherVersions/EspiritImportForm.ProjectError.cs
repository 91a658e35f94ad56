/*
 * Delegates the Espirit connection test and empty-database check to a new business-layer object on
 * each call, and saves the import grid's layout when the grid raises its Layout event.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common.Classes;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
	public partial class EspiritImportForm : eBookGeneralRibbonForm
	{
		private bool VerificaConexionEspirit(string StringConexionEspirit)
		{
			return new CLS_ExportarEspirit_BAL().VerificaConexionEspirit(StringConexionEspirit);
		}

		private bool CompruebaBaseVaciaEspirit(string StringConexionEspirit)
		{
			return new CLS_ExportarEspirit_BAL().CompruebaBaseVaciaEspirit(StringConexionEspirit);
		}

		private void TrabajadoresEspiritbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		}

		private void ImportGrid1View_Layout(object sender, EventArgs e)
		{
			try
			{
				// The layout is stored under the name GetNameLayout returns for
				// OrigenSeleccionado.
				new CLS_xtraGridControl().SaveDevexpressLayout(GetNameLayout(OrigenSeleccionado), ImportGrid1View);
			}
			catch (Exception projectError)
			{
				// A failed save is recorded as the Visual Basic project error, shown to the user,
				// then cleared, so the exception does not leave the event handler.
				ProjectData.SetProjectError(projectError);
				Exception ex = projectError;
				System.Windows.Forms.MessageBox.Show(ex.Message);
				ProjectData.ClearProjectError();
			}
		}
	}
}

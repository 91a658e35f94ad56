using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// The configuration of the servers whose databases hold CFDI XML (option GBK of Guardata.exe):
    /// the server configurations of ExternalTable.xml beside the program, which the import from a
    /// database (GBL) reads by its ServerConfigId. Guardar writes them to the file.
    /// </summary>
    public class xGDC320110 : eBookGeneralRibbonForm
    {
        internal GridControl ServidoresGridControl;
        internal BarButtonItem SaveBarButtonItem;
        private CLS_ExternalTable_Info ExternalTable;

        public xGDC320110()
        {
            Name = "xGDC320110";
            Text = "Configuración de servidores de xml";
            FormNameBarStaticItem.Caption = Name;
            ServidoresGridControl = new GridControl { Name = "ServidoresGridControl", Dock = DockStyle.Fill };
            GridView view = new GridView(ServidoresGridControl);
            view.OptionsBehavior.AllowAddRows = DefaultBoolean.True;
            ServidoresGridControl.MainView = view;
            ClientPanel.Controls.Add(ServidoresGridControl);
            SaveBarButtonItem = new BarButtonItem { Name = "SaveBarButtonItem", Caption = "Guardar" };
            SaveBarButtonItem.ItemClick += SaveBarButtonItem_ItemClick;
            AddRibbonButtons("Opciones", "Configuración", SaveBarButtonItem);
            Load += xGDC320110_Load;
        }

        private void xGDC320110_Load(object sender, EventArgs e)
        {
            try
            {
                // ExternalTable is the object Guardar writes back, so the grid must edit this very
                // instance.
                ExternalTable = new CLS_ExternalTable_Info().LoadOrSaveFromFile(CLS_ExternalTable_Info.DefaultPath);
                // The BindingList wraps ExternalTable.ServerConfig rather than copying it, so
                // edits in the grid go straight into what SaveToFile writes.
                ServidoresGridControl.DataSource = new BindingList<CLS_ExternalTable_InfoServerConfig>(ExternalTable.ServerConfig);
            }
            catch (Exception ex)
            {
                // If loading fails, ExternalTable stays null and the grid empty; Guardar then ends
                // in its own message.
                MessageBox.Show(string.Format("xGDC320110_Load: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void SaveBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The file is written to the same DefaultPath it was read from, overwriting it
                // with the grid's current rows.
                ExternalTable.SaveToFile(CLS_ExternalTable_Info.DefaultPath);
                // Only FileName is shown, not the full DefaultPath.
                SetProgramMessage(string.Format("Guardado en {0}", CLS_ExternalTable_Info.FileName));
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Guardar: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}

using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.WinForms;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los clientes, proveedores o trabajadores nuevos que trajeron los comprobantes descargados
    /// del portal del SAT (las filas de su libro que se le entregan): los muestra y los guarda en
    /// el libro con Guardar; con el alta automática los guarda al abrirse y se cierra.
    /// </summary>
    public class xANC180010 : eBookGeneralRibbonForm
    {
        private readonly GridControl NewRowsGridControl = new GridControl { Name = "NewRowsGridControl", Dock = DockStyle.Fill };
        private readonly BarButtonItem SaveBarButtonItem = new BarButtonItem { Name = "SaveBarButtonItem", Caption = "Guardar" };
        private DataTable Source;
        private readonly bool AutoSave;

        public xANC180010()
        {
            Name = "xANC180010";
            Text = "Nuevos registros";
            FormNameBarStaticItem.Caption = Name;
            RibbonPageGroup ProcessGroup = new RibbonPageGroup { Name = "ProcesosPageGroup", Text = "Procesos" };
            ProcessGroup.ItemLinks.Add(SaveBarButtonItem);
            RibbonPage OperationPage = new RibbonPage { Name = "OperacionRibbonPage", Text = "A. Operación" };
            OperationPage.Groups.Add(ProcessGroup);
            RibbonControl.Items.Add(SaveBarButtonItem);
            RibbonControl.Pages.Add(OperationPage);
            SaveBarButtonItem.ItemClick += SaveBarButtonItem_ItemClick;
            ClientPanel.Controls.Add(NewRowsGridControl);
            Shown += xANC180010_Shown;
        }

        /// <summary>
        /// Opens with the rows to add; with AutoSave they are saved as soon as it shows.
        /// </summary>
        public xANC180010(DataTable Source, bool AutoSave) : this()
        {
            setDataSource(Source);
            this.AutoSave = AutoSave;
        }

        public void setDataSource(DataTable Source)
        {
            this.Source = Source;
            NewRowsGridControl.DataSource = Source;
        }

        private void xANC180010_Shown(object sender, EventArgs e)
        {
            if (AutoSave)
            {
                Save();
            }
        }

        private void SaveBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Adds the rows to the table of the book they came from (the table's name) and closes.
        /// </summary>
        private void Save()
        {
            if (Source == null || Source.Rows.Count == 0)
            {
                Close();
                return;
            }
            SqlConnection Connection = new SqlConnection(CONFIG.SystemConnectionString);
            try
            {
                Connection.Open();
                DataTable Rows = Source.GetChanges(DataRowState.Added) ?? Source;
                string Message = CLS_SATProcess_DAL.InsertTable(Rows, Source.TableName, ref Connection);
                if (!string.IsNullOrEmpty(Message))
                {
                    throw new Exception(Message);
                }
                Source.AcceptChanges();
                SetProgramMessage(string.Format("Se guardaron {0} registros.", Rows.Rows.Count));
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("No se pudieron guardar los registros: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                Connection.Dispose();
            }
        }
    }
}

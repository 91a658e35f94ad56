using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias
{
    /// <summary>
    /// La utilería de índices (opción ANDR) del libro maestro del satélite que se indica
    /// (gMaestraSAT de AuditaNET, gMaestra de Guardata): muestra la consulta de cada índice y lo
    /// crea con su botón.
    /// </summary>
    public class xANU200010 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Only AuditaNET selects the SAT master book. Any other value gets the base
        /// CLS_gMaestraBAL.
        /// </summary>
        public enum SatelliteType
        {
            Guardata, AuditaNET
        }

        private readonly GridControl IndicesGridControl = new GridControl { Name = "IndicesGridControl", Dock = DockStyle.Fill };
        private readonly BarButtonItem AnioMesOrigenBarButtonItem = new BarButtonItem { Name = "AnioMesOrigenBarButtonItem", Caption = "Año, Mes y Origen" };
        private readonly BarButtonItem ResumenAnualBarButtonItem = new BarButtonItem { Name = "ResumenAnualBarButtonItem", Caption = "Resumen Anual" };
        private readonly BarButtonItem ComprobantesImportadosBarButtonItem = new BarButtonItem { Name = "ComprobantesImportadosBarButtonItem", Caption = "Comprobantes Importados" };
        private readonly BarButtonItem ComprobantesConPagoBarButtonItem = new BarButtonItem { Name = "ComprobantesConPagoBarButtonItem", Caption = "Comprobantes con Pago" };

        public xANU200010()
        {
            Name = "xANU200010";
            Text = "Utilería de Índices";
            FormNameBarStaticItem.Caption = Name;
            AddRibbonButtons("A. Operación", "Crear índice", AnioMesOrigenBarButtonItem, ResumenAnualBarButtonItem, ComprobantesImportadosBarButtonItem, ComprobantesConPagoBarButtonItem);
            ClientPanel.Controls.Add(IndicesGridControl);
            // The caption labels both the grid row and the "creado" message. Renaming a button
            // renames both.
            AnioMesOrigenBarButtonItem.ItemClick += (sender, e) => CrearIndice(AnioMesOrigenBarButtonItem.Caption, Maestra => Maestra.CreateAnioMesOrigenIndex());
            ResumenAnualBarButtonItem.ItemClick += (sender, e) => CrearIndice(ResumenAnualBarButtonItem.Caption, Maestra => Maestra.CreateResumenAnualIndex());
            ComprobantesImportadosBarButtonItem.ItemClick += (sender, e) => CrearIndice(ComprobantesImportadosBarButtonItem.Caption, Maestra => Maestra.CreateComprobantesImportadosIndex());
            ComprobantesConPagoBarButtonItem.ItemClick += (sender, e) => CrearIndice(ComprobantesConPagoBarButtonItem.Caption, Maestra => Maestra.CreateComprobantesConPagoIndex());
            Load += xANU200010_Load;
        }

        /// <summary>
        /// Load reads this value, so set it before the form is shown. If it is never set, it stays
        /// Guardata, the enum's first member.
        /// </summary>
        public SatelliteType CurrentSatellite { get; set; }

        /// <summary>
        /// The master book's business object of the current satellite.
        /// </summary>
        private CLS_gMaestraBAL Maestra()
        {
            // A new business object is built on every call. Nothing is shared between Load and the
            // create buttons.
            return CurrentSatellite == SatelliteType.AuditaNET ? new CLS_gMaestraSAT_BAL() : new CLS_gMaestraBAL();
        }

        private void xANU200010_Load(object sender, EventArgs e)
        {
            try
            {
                SetProgramMessage(string.Format("CurrentSatellite: {0}", CurrentSatellite));
                CLS_gMaestraBAL MaestraBAL = Maestra();
                // The columns are untyped, so both hold strings. The rows follow the order of the
                // ribbon buttons.
                DataTable Indices = new DataTable();
                Indices.Columns.Add("Indice");
                Indices.Columns.Add("Consulta");
                Indices.Rows.Add(AnioMesOrigenBarButtonItem.Caption, MaestraBAL.BuidQueryAnioMesOrigenIndex());
                Indices.Rows.Add(ResumenAnualBarButtonItem.Caption, MaestraBAL.BuildQueryResumenAnualIndex());
                Indices.Rows.Add(ComprobantesImportadosBarButtonItem.Caption, MaestraBAL.BuildQueryComprobantesImportadosIndex());
                Indices.Rows.Add(ComprobantesConPagoBarButtonItem.Caption, MaestraBAL.BuildQueryComprobantesConPagoIndex());
                IndicesGridControl.DataSource = Indices;
            }
            catch (Exception ex)
            {
                // If any query fails to build, the grid gets no data source and only this message
                // is shown.
                MessageBox.Show(string.Format("xANU200010_Load: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// The success message is shown whenever Crear returns without throwing. Its bool result is
        /// not checked.
        /// </summary>
        private void CrearIndice(string Indice, Func<CLS_gMaestraBAL, bool> Crear)
        {
            try
            {
                // The call runs on the UI thread, so the form is blocked until Crear returns. The
                // finally block restores the cursor even if Crear fails.
                Cursor = Cursors.WaitCursor;
                Crear(Maestra());
                MessageBox.Show(string.Format("Índice {0} creado.", Indice), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("CrearIndice: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}

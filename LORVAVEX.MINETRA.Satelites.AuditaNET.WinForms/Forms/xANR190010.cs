using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los comprobantes del SAT (opción ANFH), facturas o complementos de pago
    /// (ObtenerComprobatesSAT): los del periodo, origen, tipo de fecha, UUIDs y RFCs escogidos (al
    /// abrirse, los del mes en curso, de clientes, por fecha de facturación); una tabla por cada
    /// una de las que regresa (los comprobantes y su detalle).
    /// </summary>
    public class xANR190010 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// The value sets the title and picks the "FACTURAS" or "COMPLEMENTOSDEPAGO" text sent to
        /// ObtenerComprobatesSAT.
        /// </summary>
        public enum TypeCFDI
        {
            Facturas, ComplementosDePago
        }

        private readonly DateEdit FechaInicialDateEdit = new DateEdit { Name = "FechaInicialDateEdit", Dock = DockStyle.Top, DateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1) };
        private readonly DateEdit FechaFinalDateEdit = new DateEdit { Name = "FechaFinalDateEdit", Dock = DockStyle.Top, DateTime = DateTime.Today };
        private readonly ComboBoxEdit OrigenComboBoxEdit = new ComboBoxEdit { Name = "OrigenComboBoxEdit", Dock = DockStyle.Top };
        private readonly ComboBoxEdit TipoFechaComboBoxEdit = new ComboBoxEdit { Name = "TipoFechaComboBoxEdit", Dock = DockStyle.Top };
        private readonly TextEdit UUIDsTextEdit = new TextEdit { Name = "UUIDsTextEdit", Dock = DockStyle.Top };
        private readonly TextEdit RFCsTextEdit = new TextEdit { Name = "RFCsTextEdit", Dock = DockStyle.Top };
        private readonly TableLayoutPanel TablasPanel = new TableLayoutPanel { Name = "TablasPanel", Dock = DockStyle.Fill, ColumnCount = 1 };
        private readonly BarButtonItem BuscarBarButtonItem = new BarButtonItem { Name = "BuscarBarButtonItem", Caption = "Buscar" };

        public xANR190010()
        {
            Name = "xANR190010";
            Text = "Comprobantes SAT";
            FormNameBarStaticItem.Caption = Name;
            OrigenComboBoxEdit.Properties.Items.AddRange(new object[] { "Clientes", "Proveedores", "Recibos de Nómina" });
            // An item is preselected because Load searches at once, and the combo's text is what
            // gets sent.
            OrigenComboBoxEdit.SelectedIndex = 0;
            TipoFechaComboBoxEdit.Properties.Items.AddRange(new object[] { "Fecha de Facturación", "Fecha de Timbrado" });
            TipoFechaComboBoxEdit.SelectedIndex = 0;
            AddRibbonButtons("A. Operación", "Procesos", BuscarBarButtonItem);
            BuscarBarButtonItem.ItemClick += (sender, e) => Buscar();
            ClientPanel.Controls.Add(TablasPanel);
            // Controls docked to the top stack in reverse of this order, so the initial date ends
            // up on top and RFCs at the bottom. TablasPanel was added first, so it fills the rest.
            foreach (Control Filtro in new Control[] { RFCsTextEdit, UUIDsTextEdit, TipoFechaComboBoxEdit, OrigenComboBoxEdit, FechaFinalDateEdit, FechaInicialDateEdit })
                ClientPanel.Controls.Add(Filtro);
            Load += (sender, e) => Buscar();
        }

        /// <summary>
        /// This must be set before the form loads, because Load searches. Left unset, it is
        /// Facturas.
        /// </summary>
        public TypeCFDI TypeData { get; set; }

        /// <summary>
        /// Here it only goes into the program message and is not passed to the query.
        /// </summary>
        public bool Multiempresa { get; set; }

        private void Buscar()
        {
            try
            {
                Text = TypeData == TypeCFDI.Facturas ? "Comprobantes SAT: Facturas" : "Comprobantes SAT: Complementos de Pago";
                SetProgramMessage(string.Format("TypeData: {0}; Multiempresa: {1}", TypeData, Multiempresa));
                // The item captions themselves are sent as the origin and date type, so renaming
                // an item changes the query. UUIDs and RFCs go as typed.
                DataSet Comprobantes = new CLS_gMaestraSAT_BAL().ObtenerComprobatesSAT(FechaInicialDateEdit.DateTime, FechaFinalDateEdit.DateTime, OrigenComboBoxEdit.Text,
                    TipoFechaComboBoxEdit.Text, UUIDsTextEdit.Text, RFCsTextEdit.Text, TypeData == TypeCFDI.Facturas ? "FACTURAS" : "COMPLEMENTOSDEPAGO");
                // The old grids are removed only after the query returns, so a failed search
                // leaves the previous results shown.
                TablasPanel.Controls.Clear();
                // Each returned table gets its own grid in the single column. An empty DataSet
                // leaves the panel blank.
                foreach (DataTable Tabla in Comprobantes.Tables)
                    TablasPanel.Controls.Add(new GridControl { Name = Tabla.TableName + "GridControl", Dock = DockStyle.Fill, DataSource = Tabla });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}

using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los comprobantes importados con sus pagos, del satélite que se indica. Con SourceType
    /// (Clientes, Proveedores o Recibos de Nómina) escoge los RFC de ese catálogo por los que
    /// buscar en el portal del SAT: marca los de CurrentRFCs y, al cerrarse, deja ahí los marcados
    /// separados por comas.
    /// </summary>
    public class xANC250010 : eBookGeneralRibbonForm
    {
        public enum SatelliteType
        {
            Guardata, AuditaNET
        }

        public xANC250010()
        {
            Name = "xANC250010";
            Text = "Comprobantes con Pagos";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC250010_Load;
            FormClosing += xANC250010_FormClosing;
        }

        public SatelliteType CurrentSatellite { get; set; }

        /// <summary>
        /// The catalog the RFCs are picked from: Clientes, Proveedores or Recibos de Nómina.
        /// </summary>
        public string SourceType { get; set; }

        /// <summary>
        /// The RFCs picked, separated by commas.
        /// </summary>
        public string CurrentRFCs { get; set; }

        private DataTable RFCTable;

        private void xANC250010_Load(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(SourceType))
            {
                SetProgramMessage(string.Format("CurrentSatellite: {0}", CurrentSatellite));
                return;
            }
            Text = string.Format("RFC de {0}", SourceType);
            try
            {
                string Book = SourceType == "Proveedores" ? "eSupplier" : SourceType == "Recibos de Nómina" ? "eEmployee" : "eClient";
                CLS_AdditionalComponentsDAL Catalogs = new CLS_AdditionalComponentsDAL { ConnectionString = CONFIG.SystemConnectionString };
                DataTable Rows = SqlHelper.ExecuteDatatable(Catalogs.GetSelectStatement(Book), CONFIG.SystemConnectionString);
                string[] Picked = (CurrentRFCs ?? string.Empty).Split(',').Select(r => r.Trim().ToUpper()).Where(r => r.Length > 0).ToArray();
                RFCTable = new DataTable("RFCs");
                RFCTable.Columns.Add("Seleccionado", typeof(bool));
                RFCTable.Columns.Add("RFC", typeof(string));
                RFCTable.Columns.Add("Nombre", typeof(string));
                foreach (DataRow Row in Rows.Rows)
                {
                    string Rfc = Row["RFC"].ToString().Trim().ToUpper();
                    if (Rfc.Length > 0 && RFCTable.Select(string.Format("RFC = '{0}'", Rfc.Replace("'", "''"))).Length == 0)
                    {
                        RFCTable.Rows.Add(Picked.Contains(Rfc), Rfc, Rows.Columns.Contains("Nombre") ? Row["Nombre"].ToString() : string.Empty);
                    }
                }
                ClientPanel.Controls.Add(new GridControl { Name = "RFCGridControl", Dock = DockStyle.Fill, DataSource = RFCTable });
            }
            catch (Exception ex)
            {
                RFCTable = null;
                SetProgramMessage(string.Format("No se pudo leer el catálogo de {0}: {1}", SourceType, ex.Message));
            }
        }

        private void xANC250010_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (RFCTable != null)
            {
                CurrentRFCs = string.Join(",", RFCTable.AsEnumerable().Where(r => r.Field<bool?>("Seleccionado") == true).Select(r => r.Field<string>("RFC")));
            }
        }
    }
}

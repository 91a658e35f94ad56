using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms.FenreVik
{
    /// <summary>
    /// The import from the FenreVik ERP connections; m_MultiEmpresa tells whether it imports for
    /// several companies (option GJB, GIWV of Guardata.exe). Each row of the grid is a connection
    /// (the Oracle server and function of FenreVik, the dates, the origin, the load table and the
    /// company's RFC); Importar imports each one into gMaestra (ImportarFenreVikGuardata) and writes
    /// its result in the row.
    /// </summary>
    public class xGDC390010 : eBookGeneralRibbonForm
    {
        internal GridControl ConexionesGridControl;
        internal BarButtonItem ImportBarButtonItem;
        private readonly DataTable Conexiones = new DataTable("Conexiones");

        public xGDC390010()
        {
            Name = "xGDC390010";
            Text = "Importación FenreVik";
            FormNameBarStaticItem.Caption = Name;
            // The import handler casts every cell with (int) or (string), so these types and
            // defaults matter: a new row starts with 0 or "" instead of DBNull.
            foreach (string column in new[] { "FechaInicial", "FechaFinal", "Servidor", "Protocolo", "Puerto", "ServiceName", "BaseDatos", "Usuario", "Password", "Origen",
                "PaqueteOracle", "FuncionProveedores", "Procedimiento", "Licencia", "IdProyecto", "ConexionString", "TablaActiva", "RFCEmpresa", "Resultado" })
            {
                // FechaInicial, FechaFinal and IdProyecto are the only int columns; the dates are
                // kept as ints, not DateTime.
                bool number = column.StartsWith("Fecha") || column == "IdProyecto";
                Conexiones.Columns.Add(column, number ? typeof(int) : typeof(string)).DefaultValue = number ? (object)0 : "";
            }
            // One blank row so the grid opens with a connection to fill in; AllowAddRows lets the
            // user add more.
            Conexiones.Rows.Add(Conexiones.NewRow());
            ConexionesGridControl = new GridControl { Name = "ConexionesGridControl", Dock = DockStyle.Fill };
            GridView view = new GridView(ConexionesGridControl);
            view.OptionsBehavior.AllowAddRows = DefaultBoolean.True;
            ConexionesGridControl.MainView = view;
            ConexionesGridControl.DataSource = Conexiones;
            ClientPanel.Controls.Add(ConexionesGridControl);
            ImportBarButtonItem = new BarButtonItem { Name = "ImportBarButtonItem", Caption = "Importar" };
            ImportBarButtonItem.ItemClick += ImportBarButtonItem_ItemClick;
            AddRibbonButtons("Opciones", "Importación", ImportBarButtonItem);
            Load += xGDC390010_Load;
        }

        /// <summary>
        /// 1 when it imports for several companies.
        /// </summary>
        public int m_MultiEmpresa;

        private void xGDC390010_Load(object sender, EventArgs e)
        {
            SetProgramMessage(m_MultiEmpresa == 1 ? "Multiempresa" : "");
        }

        private void ImportBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // An exception stops the whole loop; earlier rows keep the Resultado already written,
            // later rows are left as they were.
            try
            {
                // Rows are imported in grid order, one ImportarFenreVikGuardata call per row.
                foreach (DataRow row in Conexiones.Rows)
                {
                    // The same m_MultiEmpresa goes to every row; it is not a column of the grid.
                    string result = new CLS_gMaestraDAL().ImportarFenreVikGuardata((int)row["FechaInicial"], (int)row["FechaFinal"], (string)row["Servidor"], (string)row["Protocolo"],
                        (string)row["Puerto"], (string)row["ServiceName"], (string)row["BaseDatos"], (string)row["Usuario"], (string)row["Password"], (string)row["Origen"],
                        (string)row["PaqueteOracle"], (string)row["FuncionProveedores"], (string)row["Procedimiento"], m_MultiEmpresa, (string)row["Licencia"],
                        (int)row["IdProyecto"], (string)row["ConexionString"], (string)row["TablaActiva"], (string)row["RFCEmpresa"]);
                    // A null or empty result counts as success; any other text is shown as the
                    // row's result.
                    row["Resultado"] = string.IsNullOrEmpty(result) ? "Importación terminada" : result;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Importar: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}

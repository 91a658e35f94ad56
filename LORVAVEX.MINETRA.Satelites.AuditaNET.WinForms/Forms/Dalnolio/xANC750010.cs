/*
 * Builds a project status report: a master grid with one summary row per project plus pivot grids
 * for each module. A background thread started by the form load or the reload button runs
 * LoadProjects. With tipoconsulta "I", each loader reads the active projects from
 * EmpresasProyectosConfig.xml, queries each project database, merges the rows and, when a
 * consolidated store exists, bulk-inserts them there. Otherwise the loaders read the consolidated
 * tables. Results and progress go out as StepCustom messages through CallBack.FireEvent to
 * CallBack_GralCallBack, which binds grids, drives the loading splash and closes the form for
 * automatic runs.
 */
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPivotGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Dalnolio
{
    public partial class xANC750010 : eBookGeneralRibbonForm
    {
        public bool valorChange = false;
        /// <summary>
        /// Created in the Load handler, so every method that calls FireEvent depends on the form
        /// having loaded first.
        /// </summary>
        private CLS_BackgroundCallBack CallBack;
        /// <summary>
        /// Created with this form as its owner in the Load handler. It is shown and hidden only
        /// from CallBack_GralCallBack, in response to the loading, CargaEmpresa, CargaModulo,
        /// FINISHED and ERROR steps.
        /// </summary>
        private CTRL_LoadingSplash LoadingSplash;
        public xANC750010()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the caption, builds the callback plumbing, and then starts the full load on a
        /// separate thread. The handler is subscribed before RunMethod so that no step fired by the
        /// worker is lost.
        /// </summary>
        private void xANC750010_Load(object sender, EventArgs e)
        {
            Text = "Reporte Estatus de Proyectos";
            this.FormNameBarStaticItem.Caption = "xANC750010";

            // Se inicializa el objeto CallBack
            CallBack = new CLS_BackgroundCallBack();
            // Se inicializa el objeto LoadingSplash con los parametros requeridos
            LoadingSplash = new CTRL_LoadingSplash(this);
            // Se suscribe el metodo que se ejecutara cuando se llame el metodo FireEvent
            CallBack.GralCallBack += new EventHandler<CLS_BackgroundResponse>(CallBack_GralCallBack);
            // LoadProjects runs off the UI thread. Every result reaches the controls only as a
            // FireEvent message handled in CallBack_GralCallBack, never by direct control access
            // from the loaders.
            CallBack.RunMethod(new Thread(() =>
                                           {
                                               LoadProjects();
                                           }
                                        )
                                        );

        }

        /// <summary>
        /// Exports the master grid and each pivot grid to fixed file names in a Temp folder under
        /// the application start-up path. The bEnableEvents flag stops a second click from starting
        /// another export while one is running. The finally block always restores the flag and the
        /// cursor.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {

            try
            {
                if (bEnableEvents)
                {
                    bEnableEvents = false;
                    Cursor = Cursors.WaitCursor;
                    // The trailing backslash lets the file names below be appended directly, e.g.
                    // "<startup>\Temp\EstatusProyectos.xlsx".
                    var RutaTemporal = string.Format(@"{0}\Temp\", Application.StartupPath);

                    if(ProyectosGridControl != null)
                    {
                        // The master grid goes through the GridControl overload, so its detail
                        // rows from RelacionProyecto are expanded into the sheet by the print
                        // options set there.
                        ExportToExceltoPdf(RutaTemporal + "EstatusProyectos.xlsx", this.ProyectosGridView, this.ProyectosGridControl, false);
                    }
                    if (AuditanetGC != null)
                    {
                        // Each pivot export also receives ProyectosGridView. The grid-view
                        // settings inside ExportToExcelPivot therefore apply to the master view,
                        // and the pivot output is governed only by the xlsx options.
                        ExportToExcelPivot(RutaTemporal + "AuditaNETEstatus.xlsx", this.ProyectosGridView, this.AuditanetGC, false);
                    }
                    if (GuardataGC != null)
                    {
                        ExportToExcelPivot(RutaTemporal + "GuardataEstatus.xlsx", this.ProyectosGridView, this.GuardataGC, false);
                    }
                    if (ProveedoresGC != null)
                    {
                        ExportToExcelPivot(RutaTemporal + "PagosProveedoresEstatus.xlsx", this.ProyectosGridView, this.ProveedoresGC, false);
                    }
                    if (ClientesGC != null)
                    {
                        ExportToExcelPivot(RutaTemporal + "PagosClientesEstatus.xlsx", this.ProyectosGridView, this.ClientesGC, false);
                    }
                    if (CancelanetGC != null)
                    {
                        ExportToExcelPivot(RutaTemporal + "CancelaNETEstatus.xlsx", this.ProyectosGridView, this.CancelanetGC, false);
                    }
                    if (ContanetGC != null)
                    {
                        ExportToExcelPivot(RutaTemporal + "ContaNETEstatus.xlsx", this.ProyectosGridView, this.ContanetGC, false);
                    }
                    if (ValidanetGC != null)
                    {
                        ExportToExcelPivot(RutaTemporal + "ValidaNETEstatus.xlsx", this.ProyectosGridView, this.ValidanetGC, false);
                    }
                    if (InvertGC != null)
                    {
                        ExportToExcelPivot(RutaTemporal + "InvertEstatus.xlsx", this.ProyectosGridView, this.InvertGC, false);
                    }
                    // Reached only after all nine exports return. If any export throws, the catch
                    // below reports it and the files after it are not written.
                    MessageBox.Show("Exportación Terminada", "Exportación", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ExportarbarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                bEnableEvents = true;
                Cursor = Cursors.Default;
            }

        }

        /// <summary>
        /// Colours the cells of the master grid from the status value in each tracked column. For
        /// each of the eleven columns it reads that column's value for the row being drawn and, if
        /// the value is a real date, asks RevisionEstado for a level. The colour is applied only
        /// when the column being drawn is the one just checked. Medium gives a yellow background.
        /// High gives a red background with white text. Any other result leaves the default look.
        /// </summary>
        private void ProyectosGridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            try
            {
                string[] columnas = { "CORREO", "FIELVigencia", "CSDVigencia", "AUDITANET", "GUARDATA", "ARTICULO69", "ARTICULO69B", "CANCELANET", "CONTANET",
                    "PagosErpProveedor", "PagosErpCliente"};
                string valor = "";
                string color = "Low";
                foreach (string columna in columnas)
                {
                    // Convert.ToString turns a DBNull or missing cell into an empty string, which
                    // the filter below then skips.
                    valor = Convert.ToString(ProyectosGridView.GetRowCellValue(e.RowHandle, columna));
                    // Values that are placeholders rather than dates are filtered out here,
                    // because RevisionEstado converts the value to a DateTime. The first
                    // comparison is made untrimmed and the others trimmed, so " MODULO SIN USO"
                    // with padding would still be passed on.
                    if (valor != "MODULO SIN USO" && valor.Trim() != "" && valor.Trim() != "SIN SELLO DIGITAL" && valor.Trim()!="CONFIGURADO")
                    {
                        // RevisionEstado returns an empty string when no threshold matches and
                        // null when parsing fails. Both fall to the default branch, just like
                        // "Low".
                        color = RevisionEstado(columna, valor);
                        switch (color)
                        {
                            case "Low":
                                break;
                            case "Medium":
                                // The event fires once per cell. Comparing FieldName keeps the
                                // colour worked out for one column from spilling onto the other
                                // cells of the same row.
                                if (e.Column.FieldName == columna)
                                {
                                    e.Appearance.BackColor = Color.Yellow;
                                }
                                break;
                            case "High":
                                if (e.Column.FieldName == columna)
                                {
                                    e.Appearance.BackColor = Color.Red;
                                    e.Appearance.ForeColor = Color.White;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(string.Format("ProyectosGridView_RowCellStyle: {0}", Ex.Message));
            }
        }

        /// <summary>
        /// Selects the data source: "I" queries every project database and refreshes the
        /// consolidated store, and "S" reads only the consolidated store. The module loaders treat
        /// any value other than "I", including null, as a consolidated read.
        /// LoadInfoGeneralProjects does nothing unless the value is "I" or "S".
        /// </summary>
        public string tipoconsulta { get; set; }

        /// <summary>
        /// When true together with tipoconsulta "I", the FINISHAUTO step closes the form once
        /// LoadProjects has run every loader.
        /// </summary>
        public bool isAuto { get; set; }

        /// <summary>
        /// Holds the general summary of all projects, merged row by row in LoadInfoGeneralProjects.
        /// It is added to a DataSet there, and a DataTable can belong to only one DataSet. For that
        /// reason the reload button replaces it with a new instance before each run.
        /// </summary>
        private DataTable Estatus = new DataTable("Estatus");
        /// <summary>
        /// Written by the worker thread just before each CargaEmpresa step and read by the callback
        /// to show which project is being processed. Module loaders never update it, so their
        /// splash text shows the last project name from the general load.
        /// </summary>
        string empresa = string.Empty;

        /// <summary>
        /// Runs the general summary first and then each module loader in turn on the calling
        /// thread. Each loader catches its own exceptions and reports them as ERROR, so a failure
        /// in one does not stop the next. FINISHAUTO is fired only after all of them, so an
        /// automatic run closes the form only once the last loader has returned.
        /// </summary>
        public void LoadProjects()
        {
            LoadInfoGeneralProjects();
            LoadInfoAuditaNET();
            LoadInfoGuardata();
            LoadInfoProveedores();
            LoadInfoClientes();
            LoadInfoCancelanet();
            LoadInfoContanet();

            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHAUTO"});
        }

        public void LoadInfoModulos()
        {
            
        }

        /// <summary>
        /// Builds the master data set. In "I" mode it reads the project list from the XML config
        /// and, for each row of the Sucursal table whose Active value is 1, calls Resumen with that
        /// row's EbookDatabase and EstuderDatabase. A non-empty result adds one DatosProyectos row
        /// with the warnings from VerificarErroresResumen and is merged into Estatus. In "S" mode
        /// both tables come from the consolidated store. Either way the two tables are related and
        /// posted as SHOWPROYECTOS.
        /// </summary>
        public void LoadInfoGeneralProjects()
        {
            DataTable AuditaNETSQL = new DataTable();
            DataTable GuardataSQL = new DataTable();
            DataTable ProveedoresSQL = new DataTable();
            DataSet dsComprobantes;

            string fileName = "";
            try
            {
                if (tipoconsulta == "I")
                {

                    // The file is located from the process's current directory rather than the
                    // executable's folder, so a shortcut with a different working directory would
                    // read another file or fail in ReadXml.
                    fileName = string.Format(@"{0}\EmpresasProyectosConfig.xml", Environment.CurrentDirectory);
                    dsComprobantes = new DataSet();
                    dsComprobantes.ReadXml(fileName);
                    DataSet dsConciliacion = new DataSet();
                    // Columns are positional: the row fill below writes NOMBREBD, CveProyecto,
                    // Proyecto and Mensajes by index 0 to 3, so the Add order here must match.
                    DataTable dt = dsConciliacion.Tables.Add("DatosProyectos");
                    dt.Columns.Add("NOMBREBD");
                    dt.Columns.Add("CveProyecto");
                    dt.Columns.Add("Proyecto");
                    dt.Columns.Add("Mensajes");

                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING" });
                    if (dsComprobantes != null && dsComprobantes.Tables.Count > 0 && dsComprobantes.Tables.Contains("Sucursal"))
                    {
                        DataTable dtTemporal = new DataTable();
                        foreach (DataRow dr in dsComprobantes.Tables["Sucursal"].Rows)
                        {
                            // Active must parse as a 16-bit integer. A blank or non-numeric value
                            // throws, and the catch turns that into one ERROR step that ends the
                            // whole general load, not just this project.
                            if (Convert.ToInt16(dr["Active"].ToString()) == 1)
                            {
                                empresa = dr["Proyecto"].ToString();
                                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CargaEmpresa"});
                                dtTemporal = new CLS_EstatusProyectos_BAL().Resumen(dr["EbookDatabase"].ToString(), dr["EstuderDatabase"].ToString());
                                
                                // Projects whose summary comes back empty get neither a detail row
                                // nor any Estatus rows, so they are absent from the master grid.
                                if (dtTemporal.Rows.Count >= 1)
                                {
                                    List<string> mensajes = new List<string>();
                                    mensajes = VerificarErroresResumen(dtTemporal);
                                    DataRow dts = dt.NewRow();
                                    dts[0] = dr["EbookDatabase"];
                                    dts[1] = dr["CveProyecto"];
                                    dts[2] = dr["Proyecto"];
                                    // VerificarErroresResumen always returns a list with exactly
                                    // one string, so index 0 is the full warning text for the
                                    // project, possibly empty.
                                    dts[3] = mensajes[0].ToString();
                                    dt.Rows.Add(dts);
                                    // Merge adds the incoming columns that Estatus lacks, so the
                                    // first project defines the schema and later projects may
                                    // widen it.
                                    Estatus.Merge(dtTemporal);
                                }
                            }
                        }
                        // Fixes the column order of Estatus before it is copied for the bulk
                        // insert and bound to the grid, so both see the same layout.
                        OrderTablesResumen();
                        // The consolidated store is written only when existConsolidado reports
                        // one. Copies are passed so the bulk insert works on tables that are not
                        // members of any DataSet.
                        if (consolidado())
                        {
                            CLS_EstatusProyectos_BAL procesoBal = new CLS_EstatusProyectos_BAL();
                            DataTable dt2 = this.Estatus.Copy();
                            DataTable dt3 = dsConciliacion.Tables["DatosProyectos"].Copy();
                            procesoBal.insertBulk(dt2, "ESTATUSPROYECTOSGENERAL");
                            procesoBal.insertBulk(dt3, "PROYECTOSDETALLES");
                        }
                        dsConciliacion.Tables.Add(Estatus);
                        // By default a DataRelation also creates a unique constraint on Estatus.BD
                        // and a foreign key on DatosProyectos.NOMBREBD. BD values must therefore
                        // be unique and each NOMBREBD must match a BD, otherwise Add throws and
                        // the catch reports ERROR.
                        dsConciliacion.Relations.Add("RelacionProyecto", dsConciliacion.Tables["Estatus"].Columns["BD"], dsConciliacion.Tables["DatosProyectos"].Columns["NOMBREBD"]);
                        CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWPROYECTOS", Obj = dsConciliacion });
                        CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
                    }
                }
                else if(tipoconsulta == "S")
                {
                    // Without a consolidated store nothing is loaded or shown in this mode, and no
                    // FINISHED step is fired from here.
                    if (consolidado())
                    {
                        CLS_EstatusProyectos_BAL procesoBal = new CLS_EstatusProyectos_BAL();
                        DataSet dsConciliacion = new DataSet();
                        // Replaces the Estatus field with the table read back, so later code and
                        // exports work with the consolidated copy rather than the merged one.
                        Estatus = procesoBal.ResumenConsolidado("ESTATUSPROYECTOSGENERAL");
                        dsConciliacion.Tables.Add(Estatus);
                        // Renaming by position is needed because the relation and the callback
                        // look the tables up by the names "Estatus" and "DatosProyectos".
                        dsConciliacion.Tables[0].TableName = "Estatus";
                        DataTable dt = procesoBal.ResumenConsolidado("PROYECTOSDETALLES");
                        dsConciliacion.Tables.Add(dt);
                        dsConciliacion.Tables[1].TableName = "DatosProyectos";
                        dsConciliacion.Relations.Add("RelacionProyecto", dsConciliacion.Tables["Estatus"].Columns["BD"], dsConciliacion.Tables["DatosProyectos"].Columns["NOMBREBD"]);
                        CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWPROYECTOS", Obj = dsConciliacion });
                        CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
                    }
                }
            }
            catch (Exception ex)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = ex.Message });
            }
        }
        /// <summary>
        /// Creates a new business object and queries on each call, so every loader checks it
        /// independently. In "I" mode each loader checks it once.
        /// </summary>
        public bool consolidado()
        {
            return new CLS_EstatusProyectos_BAL().existConsolidado();
        }
        /// <summary>
        /// Summarises the AuditaNET module for all active projects. In "I" mode, rows from
        /// ResumenAud for each project database are merged into one table, which is copied into
        /// AUDITANETESTATUS when a consolidated store exists. In any other mode the table is read
        /// back from AUDITANETESTATUS. The result goes to the pivot grid through VerifyData under
        /// the key "auditanet".
        /// </summary>
        public void LoadInfoAuditaNET()
        {
            CLS_EstatusProyectos_BAL procesoBal = new CLS_EstatusProyectos_BAL();
            DataTable AuditaNETSQL = new DataTable();
            DataTable GuardataSQL = new DataTable();
            DataTable ProveedoresSQL = new DataTable();
            DataSet dsComprobantes;
            string fileName = "";
            DataTable auditanetotal = new DataTable();
            try
            {
                if (tipoconsulta == "I")
                {
                    fileName = string.Format(@"{0}\EmpresasProyectosConfig.xml", Environment.CurrentDirectory);
                    dsComprobantes = new DataSet();
                    dsComprobantes.ReadXml(fileName);
                    // Disables events and shows the wait cursor and splash on the UI side. The
                    // FINISHED step fired after VerifyData undoes this.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING" });
                    if (dsComprobantes != null && dsComprobantes.Tables.Count > 0 && dsComprobantes.Tables.Contains("Sucursal"))
                    {
                        DataTable dtTemporal = new DataTable();
                        foreach (DataRow dr in dsComprobantes.Tables["Sucursal"].Rows)
                        {
                            if (Convert.ToInt16(dr["Active"].ToString()) == 1)
                            {
                                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CargaModulo", MssgGral = "AuditaNET" });
                                dtTemporal = procesoBal.ResumenAud(dr["EbookDatabase"].ToString());
                                // Merging into a table that starts with no columns takes the
                                // schema from the first project's result, so the pivot fields'
                                // FieldName values must match the columns returned by ResumenAud.
                                auditanetotal.Merge(dtTemporal);
                            }
                        }
                        if (consolidado())
                        {
                            DataTable dt = auditanetotal.Copy();
                            procesoBal.insertBulk(dt, "AUDITANETESTATUS");
                        }
                    }
                }
                else
                {
                    auditanetotal = procesoBal.ResumenConsolidado("AUDITANETESTATUS");
                }
                // Runs in both modes. An empty result posts nothing, so the pivot grid keeps
                // whatever data it showed before.
                VerifyData(auditanetotal, "auditanet");
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
            }
            catch (Exception ex)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("MostrarFormulario: {0}", ex.Message) });
            }
        }
        /// <summary>
        /// Same flow as LoadInfoAuditaNET for Guardata: it merges ResumenGuardata per active
        /// project, stores the result in GUARDATAESTATUS in "I" mode or reads it from there
        /// otherwise, and binds it under the key "guardata".
        /// </summary>
        public void LoadInfoGuardata()
        {
            DataTable AuditaNETSQL = new DataTable();
            DataTable GuardataSQL = new DataTable();
            DataTable ProveedoresSQL = new DataTable();
            DataSet dsComprobantes;

            string fileName = "";
            DataTable guardatatotal = new DataTable();
            CLS_EstatusProyectos_BAL procesoBal = new CLS_EstatusProyectos_BAL();
            try
            {
                if (tipoconsulta == "I")
                {
                    fileName = string.Format(@"{0}\EmpresasProyectosConfig.xml", Environment.CurrentDirectory);
                    dsComprobantes = new DataSet();
                    dsComprobantes.ReadXml(fileName);

                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING" });
                    if (dsComprobantes != null && dsComprobantes.Tables.Count > 0 && dsComprobantes.Tables.Contains("Sucursal"))
                    {
                        DataTable dtTemporal = new DataTable();
                        foreach (DataRow dr in dsComprobantes.Tables["Sucursal"].Rows)
                        {
                            if (Convert.ToInt16(dr["Active"].ToString()) == 1)
                            {
                                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CargaModulo", MssgGral = "Guardata" });
                                // The pivot fields bound to this data expect ORIGEN and
                                // TIPOCOMPROBANTE, while the AuditaNET pivot expects ORIGENSAT and
                                // TIPOCOMPROBANTESAT, so each summary's column names must match
                                // its own grid.
                                dtTemporal = procesoBal.ResumenGuardata(dr["EbookDatabase"].ToString());
                                guardatatotal.Merge(dtTemporal);
                            }
                        }
                        if (consolidado())
                        {
                            DataTable dt = guardatatotal.Copy();
                            procesoBal.insertBulk(dt, "GUARDATAESTATUS");
                        }
                    }
                }
                else
                {
                    guardatatotal = procesoBal.ResumenConsolidado("GUARDATAESTATUS");
                }
                VerifyData(guardatatotal, "guardata");
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });

            }
            catch (Exception ex)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("MostrarFormulario: {0}", ex.Message) });
            }
        }

        /// <summary>
        /// Same flow for supplier payments: it merges ResumenProveedores per active project, uses
        /// PAGOSPROVEEDORESESTATUS as the consolidated table, and binds under the key "erpprov" to
        /// the grid grouped by RFCEMPRESA, MES and SEMAFORO.
        /// </summary>
        public void LoadInfoProveedores()
        {
            DataTable AuditaNETSQL = new DataTable();
            DataTable GuardataSQL = new DataTable();
            DataTable ProveedoresSQL = new DataTable();
            DataSet dsComprobantes;

            string fileName = "";
            DataTable erpprov = new DataTable();
            CLS_EstatusProyectos_BAL procesoBal = new CLS_EstatusProyectos_BAL();
            try
            {
                if (tipoconsulta == "I")
                {
                    fileName = string.Format(@"{0}\EmpresasProyectosConfig.xml", Environment.CurrentDirectory);
                    dsComprobantes = new DataSet();
                    dsComprobantes.ReadXml(fileName);

                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING" });
                    if (dsComprobantes != null && dsComprobantes.Tables.Count > 0 && dsComprobantes.Tables.Contains("Sucursal"))
                    {
                        DataTable dtTemporal = new DataTable();
                        foreach (DataRow dr in dsComprobantes.Tables["Sucursal"].Rows)
                        {
                            if (Convert.ToInt16(dr["Active"].ToString()) == 1)
                            {
                                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CargaModulo", MssgGral = "ERP Proveedores" });
                                dtTemporal = procesoBal.ResumenProveedores(dr["EbookDatabase"].ToString());
                                erpprov.Merge(dtTemporal);
                            }
                        }
                        if (consolidado())
                        {
                            DataTable dt = erpprov.Copy();
                            procesoBal.insertBulk(dt, "PAGOSPROVEEDORESESTATUS");
                        }
                    }
                }
                else
                {
                    erpprov = procesoBal.ResumenConsolidado("PAGOSPROVEEDORESESTATUS");
                }
                VerifyData(erpprov, "erpprov");
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
            }
            catch (Exception ex)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("MostrarFormulario: {0}", ex.Message) });
            }
        }

        /// <summary>
        /// Same flow for customer payments: it merges ResumenClientes per active project, uses
        /// PAGOSCLIENTESESTATUS as the consolidated table, and binds under the key "erpcli".
        /// </summary>
        public void LoadInfoClientes()
        {
            DataTable AuditaNETSQL = new DataTable();
            DataTable GuardataSQL = new DataTable();
            DataTable ProveedoresSQL = new DataTable();
            DataSet dsComprobantes;

            string fileName = "";
            DataTable erpcli = new DataTable();
            CLS_EstatusProyectos_BAL procesoBal = new CLS_EstatusProyectos_BAL();
            try
            {
                if (tipoconsulta == "I")
                {
                    fileName = string.Format(@"{0}\EmpresasProyectosConfig.xml", Environment.CurrentDirectory);
                    dsComprobantes = new DataSet();
                    dsComprobantes.ReadXml(fileName);

                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING" });
                    if (dsComprobantes != null && dsComprobantes.Tables.Count > 0 && dsComprobantes.Tables.Contains("Sucursal"))
                    {
                        DataTable dtTemporal = new DataTable();
                        foreach (DataRow dr in dsComprobantes.Tables["Sucursal"].Rows)
                        {
                            if (Convert.ToInt16(dr["Active"].ToString()) == 1)
                            {
                                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CargaModulo", MssgGral = "ERP Clientes" });
                                dtTemporal = procesoBal.ResumenClientes(dr["EbookDatabase"].ToString());
                                erpcli.Merge(dtTemporal);
                            }
                        }
                        if (consolidado())
                        {
                            DataTable dt = erpcli.Copy();
                            procesoBal.insertBulk(dt, "PAGOSCLIENTESESTATUS");
                        }
                    }
                }
                else
                {
                    erpcli = procesoBal.ResumenConsolidado("PAGOSCLIENTESESTATUS");
                }
                VerifyData(erpcli, "erpcli");
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
            }
            catch (Exception ex)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("MostrarFormulario: {0}", ex.Message) });
            }
        }
        /// <summary>
        /// Same flow for CancelaNET: it merges ResumenCanc per active project, uses
        /// CANCELANETESTATUS as the consolidated table, and binds under the key "cancelanet". That
        /// pivot groups by RFCReceptor and ESTATUS.
        /// </summary>
        public void LoadInfoCancelanet()
        {
            DataTable AuditaNETSQL = new DataTable();
            DataTable GuardataSQL = new DataTable();
            DataTable ProveedoresSQL = new DataTable();
            DataSet dsComprobantes;

            string fileName = "";
            DataTable cancelanettotal = new DataTable();

            CLS_EstatusProyectos_BAL procesoBal = new CLS_EstatusProyectos_BAL();
            try
            {
                if (tipoconsulta == "I")
                {
                    fileName = string.Format(@"{0}\EmpresasProyectosConfig.xml", Environment.CurrentDirectory);
                    dsComprobantes = new DataSet();
                    dsComprobantes.ReadXml(fileName);

                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING" });
                    if (dsComprobantes != null && dsComprobantes.Tables.Count > 0 && dsComprobantes.Tables.Contains("Sucursal"))
                    {
                        DataTable dtTemporal = new DataTable();
                        foreach (DataRow dr in dsComprobantes.Tables["Sucursal"].Rows)
                        {
                            if (Convert.ToInt16(dr["Active"].ToString()) == 1)
                            {
                                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CargaModulo", MssgGral = "Cancelanet" });
                                dtTemporal = procesoBal.ResumenCanc(dr["EbookDatabase"].ToString());
                                cancelanettotal.Merge(dtTemporal);
                            }
                        }
                        if (consolidado())
                        {
                            DataTable dt = cancelanettotal.Copy();
                            procesoBal.insertBulk(dt, "CANCELANETESTATUS");
                        }
                    }
                }
                else
                {
                    cancelanettotal = procesoBal.ResumenConsolidado("CANCELANETESTATUS");
                }
                VerifyData(cancelanettotal, "cancelanet");
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
            }
            catch (Exception ex)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("MostrarFormulario: {0}", ex.Message) });
            }
        }

        /// <summary>
        /// Same flow for ContaNET: it merges ResumenPolizas per active project, uses
        /// CONTANETESTATUS as the consolidated table, and binds under the key "contanet". That
        /// pivot groups by RFCContribuyente.
        /// </summary>
        public void LoadInfoContanet()
        {
            DataTable AuditaNETSQL = new DataTable();
            DataTable GuardataSQL = new DataTable();
            DataTable ProveedoresSQL = new DataTable();
            DataSet dsComprobantes;

            string fileName = "";
            DataTable contanettotal = new DataTable();
            CLS_EstatusProyectos_BAL procesoBal = new CLS_EstatusProyectos_BAL();
            try
            {
                if (tipoconsulta == "I")
                {
                    fileName = string.Format(@"{0}\EmpresasProyectosConfig.xml", Environment.CurrentDirectory);
                    dsComprobantes = new DataSet();
                    dsComprobantes.ReadXml(fileName);

                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING" });
                    if (dsComprobantes != null && dsComprobantes.Tables.Count > 0 && dsComprobantes.Tables.Contains("Sucursal"))
                    {
                        DataTable dtTemporal = new DataTable();
                        foreach (DataRow dr in dsComprobantes.Tables["Sucursal"].Rows)
                        {
                            if (Convert.ToInt16(dr["Active"].ToString()) == 1)
                            {
                                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CargaModulo", MssgGral = "Contanet" });
                                dtTemporal = procesoBal.ResumenPolizas(dr["EbookDatabase"].ToString());
                                contanettotal.Merge(dtTemporal);
                            }
                        }
                        if (consolidado())
                        {
                            DataTable dt = contanettotal.Copy();
                            procesoBal.insertBulk(dt, "CONTANETESTATUS");
                        }
                    }
                }
                else
                {
                    contanettotal = procesoBal.ResumenConsolidado("CONTANETESTATUS");
                }
                VerifyData(contanettotal, "contanet");
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
            }
            catch (Exception ex)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("MostrarFormulario: {0}", ex.Message) });
            }
        }

        /// <summary>
        /// Reads the project list and merges ResumenAud for each active project into
        /// validanettotal, always querying the project databases and never the consolidated store.
        /// It then calls VerifyData with the AuditaNETSQL table under the key "validanet" and fires
        /// FINISHED.
        /// </summary>
        public void LoadInfoValidanet()
        {
            DataSet dsComprobantes;
            DataTable AuditaNETSQL = new DataTable();
            DataTable GuardataSQL = new DataTable();
            DataTable ProveedoresSQL = new DataTable();
            string fileName = string.Empty;
            try
            {
                fileName = string.Format(@"{0}\EmpresasProyectosConfig.xml", Environment.CurrentDirectory);
                dsComprobantes = new DataSet();
                dsComprobantes.ReadXml(fileName);
                DataTable validanettotal = new DataTable();
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING" });
                if (dsComprobantes != null && dsComprobantes.Tables.Count > 0 && dsComprobantes.Tables.Contains("Sucursal"))
                {
                    DataTable dtTemporal = new DataTable();
                    foreach (DataRow dr in dsComprobantes.Tables["Sucursal"].Rows)
                    {
                        if (Convert.ToInt16(dr["Active"].ToString()) == 1)
                        {
                            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CargaModulo", MssgGral = "ValidaNET" });
                            dtTemporal = new CLS_EstatusProyectos_BAL().ResumenAud(dr["EbookDatabase"].ToString());
                            validanettotal.Merge(dtTemporal);
                        }
                    }
                    // AuditaNETSQL is created empty at the top of the method, so VerifyData's row
                    // check posts nothing here.
                    VerifyData(AuditaNETSQL, "validanet");
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
                }
            }
            catch (Exception ex)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("MostrarFormulario: {0}", ex.Message) });
            }
        }

        /// <summary>
        /// Follows the same steps as LoadInfoValidanet, merging ResumenAud rows into dtTotalInvert,
        /// and calls VerifyData with AuditaNETSQL under the key "invert".
        /// </summary>
        public void LoadInfoInvert()
        {
            DataSet dsComprobantes;
            DataTable AuditaNETSQL = new DataTable();
            DataTable GuardataSQL = new DataTable();
            DataTable ProveedoresSQL = new DataTable();
            string fileName = string.Empty;
            try
            {
                fileName = string.Format(@"{0}\EmpresasProyectosConfig.xml", Environment.CurrentDirectory);
                dsComprobantes = new DataSet();
                dsComprobantes.ReadXml(fileName);
                DataTable dtTotalInvert = new DataTable();
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWLOADING" });
                if (dsComprobantes != null && dsComprobantes.Tables.Count > 0 && dsComprobantes.Tables.Contains("Sucursal"))
                {
                    DataTable dtTemporal = new DataTable();
                    foreach (DataRow dr in dsComprobantes.Tables["Sucursal"].Rows)
                    {
                        if (Convert.ToInt16(dr["Active"].ToString()) == 1)
                        {
                            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CargaModulo", MssgGral = "Invert XML" });
                            dtTemporal = new CLS_EstatusProyectos_BAL().ResumenAud(dr["EbookDatabase"].ToString());
                            dtTotalInvert.Merge(dtTemporal);
                        }
                    }
                    VerifyData(AuditaNETSQL, "invert");
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
                }
            }
            catch (Exception ex)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("MostrarFormulario: {0}", ex.Message) });
            }
        }

        /// <summary>
        /// Maps a master-grid value to a colour level for ProyectosGridView_RowCellStyle. CORREO
        /// equal to "SIN CONFIGURAR" is Medium. FIELVigencia and CSDVigencia are expiry dates
        /// counted forward from today. Every other column is a last-activity date counted back from
        /// today. If the value cannot be converted to a date, the exception is shown in a message
        /// box and null is returned.
        /// </summary>
        private string RevisionEstado(string modulo, string fecha)
        {
            try
            {
                string Estado = string.Empty;

                // DateTime.Today has no time part, so a stored value with a time gives fractional
                // day counts; the strict comparisons below then apply to those fractions.
                DateTime fecha_hoy = DateTime.Today;

                // Any other CORREO value, such as a date, falls through to the else branch and is
                // parsed as a last-activity date.
                if (modulo == "CORREO" && fecha == "SIN CONFIGURAR")
                {
                    Estado = "Medium";
                }
                else if (modulo == "FIELVigencia" || modulo == "CSDVigencia")
                {
                    DateTime fecha_revision = Convert.ToDateTime(fecha);
                    // Expiry window: 100 days ahead gives Medium and 30 days ahead gives High.
                    // Past dates give negative counts, which are below 90 and so also High. A
                    // value exactly 90 or 120 days away meets neither strict comparison and
                    // returns an empty string.
                    if ((fecha_revision - fecha_hoy).TotalDays < 120 && (fecha_revision - fecha_hoy).TotalDays > 90)
                    {
                        Estado = "Medium";
                    }
                    else if ((fecha_revision - fecha_hoy).TotalDays < 90)
                    {
                        Estado = "High";
                    }
                }
                else
                {
                    DateTime ultimadescarga = Convert.ToDateTime(fecha);
                    // Staleness window: a date 3 days ago gives 3, which is Medium; 7 days ago
                    // gives High; today or yesterday gives an empty string and no colour.
                    if ((fecha_hoy - ultimadescarga).TotalDays >= 2 && (fecha_hoy - ultimadescarga).TotalDays < 5)
                    {
                        Estado = "Medium";
                    }
                    else if ((fecha_hoy - ultimadescarga).TotalDays >= 5)
                    {
                        Estado = "High";
                    }
                }

                return Estado;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("RevisionEstado: {0} - Modulo:{1}", ex.Message, modulo));
            }

            return null;
        }

        /// <summary>
        /// CLEAR unbinds the master grid before the reload, so the old rows disappear before the
        /// new data set is bound. The pivot grids are not cleared and are replaced only when a
        /// module returns rows.
        /// </summary>
        public void ClearAndLoad()
        {
            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CLEAR"});
            LoadProjects();
        }

        /// <summary>
        /// Packs the table and its module key as a two-item list in the order ShowModulos expects:
        /// index 0 is the table and index 1 is the key. Null or empty tables are dropped silently.
        /// </summary>
        public void VerifyData(DataTable dt, string Modulo)
        {
            if (dt != null && dt.Rows.Count > 0)
            {
                var pars = new List<object>();
                pars.Add(dt);
                pars.Add(Modulo);
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWMODULOS", ObjList = pars});
            }
        }

        /// <summary>
        /// Binds the master grid to the parent table of RelacionProyecto, which is Estatus. The
        /// grid then offers the DatosProyectos rows as each project's detail. FINISHED is fired in
        /// all cases, so the splash closes even when binding fails.
        /// </summary>
        private void ShowConciliacion(DataSet ds)
        {
            try
            {   
                ProyectosGridControl.DataSource = ds.Relations["RelacionProyecto"].ParentTable;
            }
            catch (Exception ex)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("MostrarFormulario: {0}", ex.Message) });
            }
            finally
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
            }
        }
        /// <summary>
        /// Routes a module table to its pivot grid by key. The keys must match those passed to
        /// VerifyData by the loaders. An unknown key binds nothing but still fires FINISHED.
        /// </summary>
        private void ShowModulos(DataTable dt, string modulo)
        {
            try
            {
                switch (modulo)
                {
                    case "auditanet":
                        AuditanetGC.DataSource = dt;
                        break;
                    case "guardata":
                        GuardataGC.DataSource = dt;
                        break;
                    case "erpprov":
                        ProveedoresGC.DataSource = dt;
                        break;
                    case "erpcli":
                        ClientesGC.DataSource = dt;
                        break;
                    case "contanet":
                        ContanetGC.DataSource = dt;
                        break;
                    case "cancelanet":
                        CancelanetGC.DataSource = dt;
                        break;
                    case "invert":
                        InvertGC.DataSource = dt;
                        break;
                    case "validanet":
                        ValidanetGC.DataSource = dt;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("MostrarFormulario: {0}", ex.Message) });
            }
            finally
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });
            }
        }


        /// <summary>
        /// Moves the known summary columns to fixed positions 0 to 13, in ascending order, so each
        /// SetOrdinal leaves the columns already placed untouched. A missing column is skipped but
        /// the later ones keep their fixed index. For example, without CORREO, FIELVigencia still
        /// goes to position 4. Columns not listed end up after these.
        /// </summary>
        public void OrderTablesResumen()
        {
            try
            {
                if (Estatus.Columns.Contains("BD"))
                {
                    Estatus.Columns["BD"].SetOrdinal(0);
                }
                if (Estatus.Columns.Contains("RFC"))
                {
                    Estatus.Columns["RFC"].SetOrdinal(1);
                }
                if (Estatus.Columns.Contains("RAZONSOCIAL"))
                {
                    Estatus.Columns["RAZONSOCIAL"].SetOrdinal(2);
                }
                if (Estatus.Columns.Contains("CORREO"))
                {
                    Estatus.Columns["CORREO"].SetOrdinal(3);
                }
                if (Estatus.Columns.Contains("FIELVigencia"))
                {
                    Estatus.Columns["FIELVigencia"].SetOrdinal(4);
                }
                if (Estatus.Columns.Contains("CSDVigencia"))
                {
                    Estatus.Columns["CSDVigencia"].SetOrdinal(5);
                }
                if (Estatus.Columns.Contains("AUDITANET"))
                {
                    Estatus.Columns["AUDITANET"].SetOrdinal(6);
                }
                if (Estatus.Columns.Contains("GUARDATA"))
                {
                    Estatus.Columns["GUARDATA"].SetOrdinal(7);
                }
                if (Estatus.Columns.Contains("ARTICULO69"))
                {
                    Estatus.Columns["ARTICULO69"].SetOrdinal(8);
                }
                if (Estatus.Columns.Contains("ARTICULO69B"))
                {
                    Estatus.Columns["ARTICULO69B"].SetOrdinal(9);
                }
                if (Estatus.Columns.Contains("CANCELANET"))
                {
                    Estatus.Columns["CANCELANET"].SetOrdinal(10);
                }
                if (Estatus.Columns.Contains("CONTANET"))
                {
                    Estatus.Columns["CONTANET"].SetOrdinal(11);
                }
                if (Estatus.Columns.Contains("PagosErpProveedor"))
                {
                    Estatus.Columns["PagosErpProveedor"].SetOrdinal(12);
                }
                if (Estatus.Columns.Contains("PagosErpCliente"))
                {
                    Estatus.Columns["PagosErpCliente"].SetOrdinal(13);
                }

            }
            catch (Exception Ex)
            {
                // The original message is wrapped with the method name and rethrown, so
                // LoadInfoGeneralProjects reports it through its ERROR step.
                throw new Exception(string.Format("OrderTablesResumen: {0}", Ex.Message));
            }
        }


        /// <summary>
        /// Builds the warning text shown in the Mensajes detail column for one project. The checks
        /// over all rows of the summary build up one string, err, which is returned as the single
        /// element of the list. The caller reads only element 0. RFC, RAZONSOCIAL, FIELVigencia,
        /// CSDVigencia, AUDITANET, GUARDATA, PagosErpProveedor and PagosErpCliente are indexed
        /// directly, so a summary without one of them throws and the exception is rethrown with the
        /// method name.
        /// </summary>
        public List<string> VerificarErroresResumen(DataTable dt)
        {
            try
            {
                string err = string.Empty;
                // These locals are overwritten before each use and keep only the date parsed last.
                DateTime FIELVigencia = new DateTime(), CSDVigencia = new DateTime(), fecha_revision = new DateTime();
                DateTime fecha_hoy = DateTime.Today;
                List<string> Mensajes = new List<string>();

                foreach (DataRow rRow in dt.Rows)
                {
                    if(rRow["RFC"].ToString() == "")
                    {
                        err = " No esta definido el RFC en la configuracion; ";
                    }

                    if (rRow["RAZONSOCIAL"].ToString() == "")
                    {
                        err += " No esta definido la Razon Social en la configuracion; ";
                    }


                    if (rRow["FIELVigencia"].ToString() != "" && rRow["FIELVigencia"].ToString() != "SIN FIEL")
                    {
                        FIELVigencia = Convert.ToDateTime(rRow["FIELVigencia"].ToString());
                        // Expiry bands for the FIEL: 100 days left gives the 120-day message, 45
                        // days the 90-day message, and a negative count the expired message.
                        // Exactly 0, 90 or 120 days produces no message.
                        if ((FIELVigencia - fecha_hoy).TotalDays < 120 && (FIELVigencia - fecha_hoy).TotalDays > 90)
                        {
                            err += " Se aproxima la fecha de expiracion de la FIEL (Menor a 120 días); ";
                        }
                        else if ((FIELVigencia - fecha_hoy).TotalDays < 90 && (FIELVigencia - fecha_hoy).TotalDays > 0)
                        {
                            err += " Se aproxima la fecha de expiracion de la FIEL (Menor a 90 días); ";
                        }
                        else if ((FIELVigencia - fecha_hoy).TotalDays < 0)
                        {
                            err += " FIEL Expirada ";
                        }
                    }

                    if (rRow["CSDVigencia"].ToString() != "" && rRow["CSDVigencia"].ToString() != "SIN SELLO DIGITAL")
                    {
                        CSDVigencia = Convert.ToDateTime(rRow["CSDVigencia"].ToString());
                        // The CSD uses the same bands as the FIEL. Here the placeholder skipped is
                        // "SIN SELLO DIGITAL", which matches the placeholder RowCellStyle filters
                        // for this column.
                        if ((CSDVigencia - fecha_hoy).TotalDays < 120 && (CSDVigencia - fecha_hoy).TotalDays > 90)
                        {
                            err += " Se aproxima la fecha de expiracion del CSD (Menor a 120 días); ";
                        }
                        else if ((CSDVigencia - fecha_hoy).TotalDays < 90 && (CSDVigencia - fecha_hoy).TotalDays > 0)
                        {
                            err += " Se aproxima la fecha de expiracion del CSD (Menor a 90 días); ";
                        }
                        else if ((CSDVigencia - fecha_hoy).TotalDays < 0)
                        {
                            err += " CSD Expirado ";
                        }
                    }


                    if (rRow["AUDITANET"].ToString() != "" && rRow["AUDITANET"].ToString() != "MODULO SIN USO")
                    {
                        fecha_revision = Convert.ToDateTime(rRow["AUDITANET"].ToString());
                        // Same 2-to-5-day staleness bands as RevisionEstado: 3 days since the last
                        // download adds the first message and 6 days adds the second.
                        if ((fecha_hoy - fecha_revision).TotalDays >= 2 && (fecha_hoy - fecha_revision).TotalDays < 5)
                        {
                            err += " Hay comprobantes sin descargar entre 2 a 4 dias; ";
                        }
                        else if ((fecha_hoy - fecha_revision).TotalDays >= 5)
                        {
                            err += " Hay comprobantes sin descargar mas de 5 dias; ";
                        }
                    }
                    if (rRow["GUARDATA"].ToString() != "" && rRow["GUARDATA"].ToString() != "MODULO SIN USO")
                    {
                        fecha_revision = Convert.ToDateTime(rRow["GUARDATA"].ToString());
                        // Guardata uses a longer threshold than the colouring. For example, 4 days
                        // colours the cell red but adds no message, while 10 or more days adds
                        // one.
                        if ((fecha_hoy - fecha_revision).TotalDays >= 10)
                        {
                            err += " La boveda Fiscal no esta al 100% hace mas de 10 días (Falta Guardata); ";
                        }
                    }
                    if (rRow["PagosErpProveedor"].ToString() != "" && rRow["PagosErpProveedor"].ToString() != "MODULO SIN USO")
                    {
                        fecha_revision = Convert.ToDateTime(rRow["PagosErpProveedor"].ToString());
                        if ((fecha_hoy - fecha_revision).TotalDays >= 5)
                        {
                            err += " No se ha subido informacion del layout desde hace mas de 5 días (Proveedores); ";
                        }
                    }
                    if (rRow["PagosErpCliente"].ToString() != "" && rRow["PagosErpCliente"].ToString() != "MODULO SIN USO")
                    {
                        fecha_revision = Convert.ToDateTime(rRow["PagosErpCliente"].ToString());
                        if ((fecha_hoy - fecha_revision).TotalDays >= 5)
                        {
                            err += " No se ha subido informacion del layout desde hace mas de 5 días (Clientes); ";
                        }
                    }

                    // CANCELANET and CONTANET are optional in the summary. Checking the column
                    // first avoids the exception a missing column would raise when indexed.
                    if (dt.Columns.Contains("CANCELANET") && rRow["CANCELANET"].ToString() != "" && rRow["CANCELANET"].ToString() != "MODULO SIN USO")
                    {
                        fecha_revision = Convert.ToDateTime(rRow["CANCELANET"].ToString());
                        if ((fecha_hoy - fecha_revision).TotalDays >= 5)
                        {
                            err += " No se ha recibido solicitudes desde hace mas de 5 dias; ";
                        }
                    }

                    // Only this check trims before comparing with empty, so a whitespace-only
                    // CONTANET value is skipped rather than passed to Convert.ToDateTime.
                    if (dt.Columns.Contains("CONTANET") && rRow["CONTANET"].ToString().Trim() != "" && rRow["CONTANET"].ToString() != "MODULO SIN USO")
                    {
                        fecha_revision = Convert.ToDateTime(rRow["CONTANET"].ToString());
                        if ((fecha_hoy - fecha_revision).TotalDays >= 5)
                        {
                            err += " No se ha subido informacion del layout desde hace mas de 5 días (Polizas); ";
                        }
                    }
                }
                Mensajes.Add(err);
                return Mensajes;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VerificarErroresResumen: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Prepares the grid view for export, expanding all groups and master-detail rows and
        /// fitting column widths, and then writes the file in the format chosen by its extension.
        /// The match is case-sensitive and covers only ".xls", ".xlsx" and ".pdf". Any other
        /// extension, including ".XLSX", returns without writing anything. The AutoSize argument
        /// sets only the print option AutoWidth.
        /// </summary>
        private void ExportToExceltoPdf(String FileName, GridView DataView, DevExpress.XtraGrid.GridControl GridC, Boolean AutoSize)
        {
            var Extension = new FileInfo(FileName).Extension;
            DataView.OptionsPrint.PrintFooter = false;
            DataView.OptionsPrint.UsePrintStyles = true;
            DataView.OptionsPrint.PrintDetails = true;
            DataView.OptionsPrint.PrintPreview = true;
            DataView.OptionsPrint.AutoWidth = AutoSize;
            DataView.OptionsPrint.ExpandAllDetails = true;
            DataView.OptionsPrint.ExpandAllGroups = true;
            DataView.OptionsBehavior.AutoPopulateColumns = true;
            DataView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            DataView.BestFitColumns();
            // The TextExportMode passed to the constructor is overridden two lines below, so cells
            // are written as values rather than as their display text. SingleFile puts the whole
            // export in one file.
            var XlsxOpt = new DevExpress.XtraPrinting.XlsxExportOptions(DevExpress.XtraPrinting.TextExportMode.Text);
            XlsxOpt.ExportMode = DevExpress.XtraPrinting.XlsxExportMode.SingleFile;
            XlsxOpt.TextExportMode = DevExpress.XtraPrinting.TextExportMode.Value;
            switch (Extension)
            {
                case ".xls":
                    GridC.ExportToXls(FileName);
                    break;
                case ".xlsx": GridC.ExportToXlsx(FileName, XlsxOpt);
                    break;
                case ".pdf":
                    GridC.ExportToPdf(FileName);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes a pivot grid in the format chosen by the extension, with the same case-sensitive
        /// three-way match as ExportToExceltoPdf. The GridView settings at the top change only the
        /// view passed in, which every caller gives as ProyectosGridView. They do not affect the
        /// pivot output.
        /// </summary>
        private void ExportToExcelPivot(String FileName, GridView DataView, PivotGridControl GridC, Boolean AutoSize)
        {
            var Extension = new FileInfo(FileName).Extension;
            DataView.OptionsPrint.PrintFooter = false;
            DataView.OptionsPrint.UsePrintStyles = true;
            DataView.OptionsPrint.PrintDetails = true;
            DataView.OptionsPrint.PrintPreview = true;
            DataView.OptionsPrint.AutoWidth = AutoSize;
            DataView.OptionsPrint.ExpandAllDetails = true;
            DataView.OptionsPrint.ExpandAllGroups = true;
            DataView.OptionsBehavior.AutoPopulateColumns = true;
            DataView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            DataView.BestFitColumns();
            var XlsxOpt = new DevExpress.XtraPrinting.XlsxExportOptions(DevExpress.XtraPrinting.TextExportMode.Text);
            XlsxOpt.ExportMode = DevExpress.XtraPrinting.XlsxExportMode.SingleFile;
            XlsxOpt.TextExportMode = DevExpress.XtraPrinting.TextExportMode.Value;
            switch (Extension)
            {
                case ".xls":
                    GridC.ExportToXls(FileName);
                    break;
                case ".xlsx":
                    GridC.ExportToXlsx(FileName, XlsxOpt);
                    break;
                case ".pdf":
                    GridC.ExportToPdf(FileName);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles MasterRowExpanded on the master grid. It hides the key and name columns of the
        /// DatosProyectos detail view, so only the remaining detail columns, such as Mensajes, are
        /// shown. Casting with as leaves view null if the detail is not a GridView.
        /// </summary>
        private void Export1(object sender, CustomMasterRowEventArgs e)
        {
            GridView view = ProyectosGridView.GetDetailView(e.RowHandle, e.RelationIndex) as GridView;
            view.Columns["NOMBREBD"].Visible = false;
            view.Columns["CveProyecto"].Visible = false;
            view.Columns["Proyecto"].Visible = false;
            // Columns["ID"] gives no column when the detail has none, so Contains is false and the
            // hide is skipped.
            if (view.Columns.Contains(view.Columns["ID"]))
            {
                view.Columns["ID"].Visible = false;
            }

        }

        /// <summary>
        /// Called after each SHOWPROYECTOS binding, once the grid has created its columns from
        /// Estatus. It hides the database key columns and fits the widths. BD, BDNAME and BDNAME1
        /// are expected to exist in the bound table. It then subscribes Export1 so that detail
        /// views opened later get their columns hidden.
        /// </summary>
        public void UpdateDataset()
        {
            this.ProyectosGridView.Columns["BD"].Visible = false;
            this.ProyectosGridView.Columns["BDNAME"].Visible = false;
            this.ProyectosGridView.Columns["BDNAME1"].Visible = false;
            this.ProyectosGridView.BestFitColumns();
            this.ProyectosGridView.MasterRowExpanded += new DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventHandler(Export1);
        }

        #region "CallBacks"
        /// <summary>
        /// Receives every StepCustom message fired by the loaders and the display methods, and acts
        /// on the form according to the step. SHOWLOADING and FINISHED bracket each unit of work by
        /// switching bEnableEvents, the cursor and the splash. ERROR undoes the same state before
        /// showing the message. Any exception raised while handling a step is caught here and shown
        /// in a message box.
        /// </summary>
        private void CallBack_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    case "ERROR":
                        bEnableEvents = true;
                        Cursor = Cursors.Default;
                        LoadingSplash.Hide();
                        MessageBox.Show(e.Response.MssgError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    case "SHOWSPLASH":
                        LoadingSplash.SetCaption(e.Response.MssgGral);
                        LoadingSplash.SetDescription(e.Response.MssgDet);
                        break;
                    case "SHOWPROYECTOS":
                        // Obj carries the DataSet built in LoadInfoGeneralProjects.
                        // ShowConciliacion has to bind it before UpdateDataset can reach the
                        // grid's columns.
                        DataSet ds = (DataSet)e.Response.Obj;
                        ShowConciliacion(ds);
                        UpdateDataset();
                        break;
                    case "SHOWMODULOS":
                        // ObjList is the two-item list built in VerifyData: the table at index 0
                        // and the module key at index 1.
                        DataTable dt = (DataTable)((List<object>)e.Response.ObjList)[0];
                        string modulo = (string)((List<object>)e.Response.ObjList)[1];
                        ShowModulos(dt, modulo);
                        break;
                    case "CargaEmpresa":
                        // The project name comes from the empresa field, which the worker thread
                        // sets immediately before firing this step.
                        LoadingSplash.Show("Busqueda Informacion de Proyecto", string.Format("Procesando {0}", empresa));
                        break;
                    case "CargaModulo":
                        LoadingSplash.Show(string.Format("Busqueda Datos de: {0} ", e.Response.MssgGral), string.Format("Procesando {0}", empresa));
                        break;
                    case "SHOWLOADING":
                        bEnableEvents = false;
                        Cursor = Cursors.WaitCursor;
                        LoadingSplash.Show("Espere un momento", "Procesando...");
                        break;
                    case "CLEAR":
                        ProyectosGridControl.DataSource = null;
                        break;
                    case "FINISHED":
                        LoadingSplash.Hide();
                        bEnableEvents = true;
                        Cursor = Cursors.Default;
                        break;
                    case "FINISHAUTO":
                        // Automatic runs close the form after a database query run. This requires
                        // both isAuto and tipoconsulta "I" to have been set before the form
                        // loaded.
                        if (isAuto && tipoconsulta == "I")
                        {
                            this.Close();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        /// <summary>
        /// Forces a full refresh from the project databases whatever tipoconsulta was before. The
        /// property stays "I" afterwards, so a later FINISHAUTO with isAuto set closes the form.
        /// </summary>
        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            tipoconsulta = "I";
            // A new Estatus is needed because the previous table is still a member of the earlier
            // DataSet. Adding it to the new one would throw, and merging into it would mix the old
            // rows with the new ones.
            Estatus = new DataTable("Estatus");
            CallBack.RunMethod(new Thread(() =>
            {
                ClearAndLoad();
            }
                                        )
                                        );
        }
    }
}

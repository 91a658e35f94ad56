/*
 * Imports payment records from an external SQL Server table into the ERP payments store and then
 * reconciles them, started either by the Importar ribbon button or automatically on load when
 * IsAutomatic is set. The click handler loads the connection and column-mapping settings and
 * builds a filter for rows whose processed flag is null or zero. It then hands RunImport to a
 * background thread through CLS_BackgroundCallBack. RunImport reads the external table in batches
 * per origin, C then P, passes each batch through CLS_PagosERP and ImportData, and then sends the
 * batch ids to UpdatePagosExterno. Progress, errors and completion come back as CallBack events
 * with a StepCustom code, which CallBack_GralCallBack turns into splash, message and bEnableEvents
 * changes.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Forms;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraLayout;
    using DevExpress.XtraBars;
    using LORVAVEX.PROCNASA.BackgroundTask;
    using LORVAVEX.PROCNASA.Controls;
    using LORVAVEX.PROCNASA.DataAccess;
    using static LORVAVEX.PROCNASA.GLOBAL;
    using DevExpress.XtraBars.Ribbon;
    using DevExpress.Utils;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
    using CrystalDecisions.CrystalReports.Engine;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP;
    using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

    public partial class xANC700010 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Only builds the designer controls; the callback, splash and business objects are created
        /// later in the Load handler, so none of them exist before the form loads.
        /// </summary>
        public xANC700010()
        {
            InitializeComponent();
        }

        /// <summary>
        /// <para>Booleano que indica si la importacion es generada por un proceso automatico</para>
        ///  <para>Propiedad: [IsAutomatic]</para>
        /// </summary>
        public bool IsAutomatic;
        /// <summary>
        /// <para>Booleano que indica si se guarda log de errores en las alarmas</para>
        /// <para>Propiedad: [SaveLog]</para>
        /// </summary>
        public bool SaveLog;

        /// <summary>
        /// Read only by ImportarDatos, after reconciliation in interactive runs, where true also
        /// writes the TXT of payments not issued. In automatic runs that block is skipped, so the
        /// flag has no effect there.
        /// </summary>
        public bool SavePaymentsNotIssued { get; set; }
        /// <summary>
        /// <para>Booleano que indica si la importacion es multiempresa</para>
        /// <para>Propiedad: [Multiempresa]</para>
        /// </summary>
        public bool Multiempresa;


        private List<List<string>> listaDt;

        /// <summary>
        /// Holds the latest batch read from the external table in RunImport; it is replaced on each
        /// pass of the batch loop, and its first column supplies the ids sent afterwards.
        /// </summary>
        private DataTable td;

        /// <summary>
        /// Source table for the grid, rebuilt empty by CargarEstructuraTabla on every Importar
        /// click and filled only through REFRESHSOURCE events; its columns must cover every column
        /// sent in those events.
        /// </summary>
        private DataTable tbpagos;

        CLS_ConfigERP_BAL ConfigBAL;

        /// <summary>
        /// Loaded afresh on every Importar click and handed to LoadPagosERP; GenerateReportNoCRP
        /// also reuses it when it has to create LoadPagosERP itself.
        /// </summary>
        CLS_ConfigERPInfo ConfigInfo;

        CLS_CompaniaBAL CompanyBAL;

        /// <summary>
        /// Company whose RFC decides the P or C type and, outside multi-company mode, restricts the
        /// external query; it is loaded on the Importar click, so methods that read its Rfc need
        /// that click to have run first.
        /// </summary>
        CLS_CompaniaInfo CompanyInfo;
        /// <summary>
        /// Shared event channel: the Load handler subscribes CallBack_GralCallBack to it, and the
        /// same instance is given to PagosERPBAL, LoadPagosERP and the reconciliation objects, so
        /// they all report through one handler.
        /// </summary>
        CLS_BackgroundCallBack CallBack;

        CTRL_LoadingSplash LoadingSplash;


        /// <summary>
        /// Built from the saved server settings on each Importar click; RunImport receives it as a
        /// parameter, but its queries read this field.
        /// </summary>
        private string ExternalConnectionString;

        /// <summary>
        /// Created on the Importar click and reused across all batches; CreateRowSQL fills its
        /// dtLayoutPagos and dtEmpresas, which ImportData and the import methods read.
        /// </summary>
        CLS_PagosERP LoadPagosERP;

        CLS_PagosERP_BAL PagosERPBAL;
      
        /// <summary>
        /// <para>Propiedad [tipo]: </para>
        ///  <para>Tipo de comprobante [C=Cobranza;P=Pago]</para>
        /// </summary>
        public string tipo { get; set; }
      
        /// <summary>
        /// <para>Propiedad [SaveResult]: </para>
        ///  <para>Booleano que indica el resultado del guardado</para>
        /// </summary>
        public bool SaveResult { get; set; }

        /// <summary>
        /// Wires up the shared callback, splash and PagosERPBAL, then in automatic mode starts the
        /// import at once; the callback must be subscribed before that click so the import's events
        /// are handled.
        /// </summary>
        private void xANC700010_Load(object sender, EventArgs e)
        {
            try
            {
                this.FormNameBarStaticItem.Caption = Name;
                if (Multiempresa)
                {
                    // In multi-company mode the Reportes group is hidden, so the payment log forms
                    // cannot be opened from this ribbon.
                    ReporteRibbonPageGroup.Visible = false;
                }
                CallBack = new CLS_BackgroundCallBack();
                CallBack.GralCallBack += CallBack_GralCallBack;
                LoadingSplash = new CTRL_LoadingSplash(this, CTRL_LoadingSplash.eLoadingType.ProcessForm);
                PagosERPBAL = new CLS_PagosERP_BAL();
                PagosERPBAL.CallBack = CallBack;
                if (IsAutomatic)
                {
                    // PerformClick raises the Importar ItemClick handler, so automatic runs follow
                    // the same path as a manual click, including the bEnableEvents check.
                    SaveBarButtonItem.PerformClick();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
       
        /// <summary>
        /// Gathers the saved column mapping, ERP configuration, company data and server settings.
        /// It stops with FINISHED when the server settings or the column mapping is missing, and
        /// otherwise starts RunImport on a background thread through CallBack.
        /// </summary>
        private void SaveBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // bEnableEvents is read before BEGIN is fired because the BEGIN case in
                // CallBack_GralCallBack sets it to false; canRun records whether another operation
                // was already running when the button was pressed.
                bool canRun = bEnableEvents;
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "BEGIN" });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Por favor espere..." });
                CLS_ExternalTable_Info info = new CLS_ExternalTable_Info();
                CLS_ExternalTable_InfoServerConfig ServerInfo = new CLS_ExternalTable_InfoServerConfig();
                xANC690010 ConfigFormSQL = new xANC690010();
                List<CLS_ExternalTable_InfoBindingFieldsField> lstFieldsConfig = new List<CLS_ExternalTable_InfoBindingFieldsField>();
                lstFieldsConfig = ConfigFormSQL.LoadFieldsConfig();

                ConfigBAL = new CLS_ConfigERP_BAL();
                ConfigInfo = ConfigBAL.GetEntityObjectTopOne();
                CompanyBAL = new CLS_CompaniaBAL();
                CompanyInfo = CompanyBAL.GetCompaniaInfo();
                LoadPagosERP = new CLS_PagosERP();
                LoadPagosERP.EsMultiempresa = Multiempresa;
                LoadPagosERP.ConfigInfo = ConfigInfo;
                LoadPagosERP.CompanyInfo = CompanyInfo;
                LoadPagosERP.CallBack = CallBack;
                // Gives the grid an empty table with the expected columns before any REFRESHSOURCE
                // event can append rows to it.
                CargarEstructuraTabla();
                ServerInfo = ConfigFormSQL.LoadConfig();
                // Messages are suppressed in automatic mode; a missing setting still ends the run
                // below, where FINISHED with an empty message only hides the splash.
                if (ServerInfo == null && !IsAutomatic)
                {
                    MessageBox.Show("No se encontró la configuración de conexión", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                if (lstFieldsConfig == null && !IsAutomatic)
                {
                    MessageBox.Show("No se encontró la configuración de las columnas", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                if (ServerInfo == null || lstFieldsConfig == null)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED", MssgGral = "" });
                    return;
                }
                ExternalConnectionString = SqlHelper.BuildSQLConnectionString(ServerInfo.Server, ServerInfo.UserName, ServerInfo.Password, ServerInfo.DataBaseName);
                // The Procesado mapping names the external column that flags imported rows; the
                // filter keeps only rows where it is null or 0, e.g. a mapping to column Flag
                // gives ISNULL(Flag, 0) = 0.
                var field = lstFieldsConfig.Find(x => x.FieldName == "Procesado");
                string Filter = string.Format("ISNULL({0}, 0) = 0", field.BindingFieldName);

                // The import runs off the UI thread, and the form learns of its progress and its
                // end only through callback events.
                if (canRun)
                {
                    CallBack.RunMethod(new System.Threading.Thread(() =>
                    {
                        RunImport(ServerInfo.TableName, Filter, ExternalConnectionString);
                    }));
                }
            }
            catch (Exception e2)
            {
                throw;
            }
        }

        /// <summary>
        /// Imports every pending row of the external table in batches, first for origin C and then
        /// for P, and reports the total imported in a final message when not automatic.
        /// </summary>
        private void RunImport(string tableName, string filter, string Conection)
        {
            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "BEGIN" });
            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Por favor espere..." });
            CLS_gMaestraSAT_BAL gmaestrasat_BAl = new CLS_gMaestraSAT_BAL();
            int aux = 0;
           // Order of origins: C rows are imported before P rows; the origin letter is added to
           // every query and passed on to ImportData.
           List<string> OrigenList = new List<string>{ "C", "P" };
            string ids = null;
            foreach (string n in OrigenList)
            {
                bool isTrue = true;
                // Repeats while the count query finds rows. It ends only once UpdatePagosExterno
                // has taken the imported ids out of the filter, or when the count query fails,
                // since a failure leaves count at 0.
                while (isTrue)
                {
                    if (Multiempresa != true)
                        filter += string.Format(" And RFCEmisor = '{0}'", (CompanyInfo.Rfc ?? string.Empty).Replace("'", "''"));
                    int count = 0;
                    try
                    {
                        count = gmaestrasat_BAl.GetTotalCFDIExternalBD(tableName, filter + " and OrigenComprobante = '" + n + "'", ExternalConnectionString);
                    }catch(Exception e)
                    {
                        MessageBox.Show("Error en la base de datos  ");
                    }
                   

                    if (count > 0)
                    {
                        // Rows come back ordered by Id, and the value in each row's first column
                        // is collected into a comma list, e.g. 5, 7 and 9 give "5,7,9".
                        td = gmaestrasat_BAl.GetImportPagosSQL(tableName, filter + " and OrigenComprobante = '" + n + "' order by Id asc", ExternalConnectionString);
                        foreach (DataRow dr in td.Rows)
                        {
                            if (string.IsNullOrEmpty(ids))
                            {
                                ids = string.Format("{0}", dr[0]);
                            }
                            else
                            {
                                ids += string.Format(",{0}", dr[0]);
                            }
                        }

                        // CreateRowSQL loads the batch into LoadPagosERP and ImportData imports
                        // it; only then are the collected ids passed to UpdatePagosExterno. ids is
                        // then reset so the next batch starts its own list.
                        LoadPagosERP.CreateRowSQL(td);
                        ImportData(n);
                        gmaestrasat_BAl.UpdatePagosExterno(tableName, ids, ExternalConnectionString);
                        ids = null;

                        // aux adds the count query result, so the final total is the sum of the
                        // counts seen for each batch.
                        aux = aux + count;

                    }
                    else
                    {

                        isTrue = false;

                    }
                }
            }
            // This FINISHED carries an empty message, so the handler only hides the splash and
            // re-enables events; the summary is shown separately below.
            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED", MssgGral = "" });
            if (!IsAutomatic)
                MessageBox.Show($"Proceso finalizado {Environment.NewLine}Importados: {aux.ToString()}", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }
       
        /// <summary>
        /// The multi-company path needs Multiempresa and at least one row in dtEmpresas; otherwise
        /// the single-company import runs. Any exception becomes an ERROR event instead of reaching
        /// RunImport.
        /// </summary>
        private void ImportData(string tipo = "")
        {
            try
            {
                // When CreateRowSQL left no layout table, a FINISHED event with a message closes
                // the splash instead of importing.
                if (LoadPagosERP.dtLayoutPagos != null)
                {

                
                    if (LoadPagosERP.dtEmpresas != null && LoadPagosERP.dtEmpresas.Rows.Count > 0 && Multiempresa == true)
                    {
                        ImportarDatosMultiempresa(tipo);
                    }
                    else
                        ImportarDatos();

                }
                else
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED", MssgGral = "Tabla sin registros favor de cargar primero los datos" });
            }
            catch (Exception e)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = $"ImportData: {e.Message}" });
            }
        }

        /// <summary>
        /// Imports the layout rows whose RFCEmisor equals the company RFC and sets the form's tipo.
        /// In interactive runs it then reconciles payments and may write the not-issued TXT.
        /// </summary>
        private void ImportarDatos()
        {
            try
            {
                string RFC = CompanyInfo.Rfc;
                string filtro = string.Format("RFCEMISOR = '{0}'", RFC);
                var columns = LoadPagosERP.dtLayoutPagos.Select(filtro);
                if (columns.Length > 0)
                {
                    // tipo comes from the first row of the whole layout table, compared trimmed
                    // and case-insensitively with the company RFC: " abc " against "ABC" gives P,
                    // and any other RFC gives C. This writes the form property, not a parameter.
                    if (CompanyInfo.Rfc.ToUpper().Trim() == LoadPagosERP.dtLayoutPagos.Rows[0]["RFCEmisor"].ToString().Trim().ToUpper())
                        tipo = "P";
                    else
                        tipo = "C";
                    PagosERPBAL.ImportBulkERPOfSQL(columns.CopyToDataTable(), tipo);
                    if (!IsAutomatic)
                    {
                        CLS_PagoConciliado_BAL pagosConciliado_BAL = new CLS_PagoConciliado_BAL();
                        pagosConciliado_BAL.CallBack = CallBack;
                        pagosConciliado_BAL.ConciliarPagos("", "", tipo, "", "0", false);
                        if (SavePaymentsNotIssued)
                        {
                            GenerateReportNoCRP();
                        }
                        
                    }
                }
            }
            catch (Exception e)
            {
                // Wrapping keeps only the message, which ImportData then sends as an ERROR event
                // prefixed with both method names.
                throw new Exception($"ImportarDatos: {e.Message}");
            }
        }

        /// <summary>
        /// Opens the payment log form modally for the given type; any exception from it is
        /// discarded.
        /// </summary>
        private void generateReport(string tipo)
        {
            try
            {
                xERP130010 logTimbrado = new xERP130010();
                logTimbrado.isAuto = false;
                logTimbrado.Tipo = tipo;
                logTimbrado.ShowDialog();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Queries the payments not issued for the current type and writes them to a TXT file
        /// through LoadPagosERP, wrapping the work in its own BEGIN, splash and FINISHED events.
        /// </summary>
        private void GenerateReportNoCRP()
        {
            try
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "BEGIN" });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Por favor espere...", MssgDet = "Obteniendo pagos no emitidos" });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "PROGRAMMESSAGE", MssgGral = "Obteniendo Pagos No Emitidos" });
                                                
                CLS_PagosERP_BAL pagosToBAL = new CLS_PagosERP_BAL();

                // Without a loaded LoadPagosERP the type defaults to P; otherwise it uses the same
                // RFC comparison as ImportarDatos, which needs at least one row in dtLayoutPagos.
                if (LoadPagosERP == null)
                {
                    tipo = "P";
                }
                else
                {
                    if (CompanyInfo.Rfc.ToUpper().Trim() == LoadPagosERP.dtLayoutPagos.Rows[0]["RFCEmisor"].ToString().Trim().ToUpper())
                    tipo = "P";
                    else
                    tipo = "C";
                }

                CLS_PagoConciliado_BAL pagosConciliado_BAL = new CLS_PagoConciliado_BAL();
                var dtNoCRP = pagosConciliado_BAL.GetReportPagosERPNoEmitidos("", "", tipo);
                // When no import has run yet, LoadPagosERP is created here with the same settings
                // as on the Importar click, because that object writes the TXT.
                if (LoadPagosERP == null)
                {
                    LoadPagosERP = new CLS_PagosERP();
                    LoadPagosERP.EsMultiempresa = Multiempresa;
                    LoadPagosERP.ConfigInfo = ConfigInfo;
                    LoadPagosERP.CompanyInfo = CompanyInfo;
                    LoadPagosERP.CallBack = CallBack;
                }
                LoadPagosERP.CreateTXTPagosERPNoEmitidos(dtNoCRP);
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED", MssgGral = "Generado correctamente" });
            }
            catch (Exception e)
            {
                // Interactive runs report the failure through an ERROR event; automatic runs
                // rethrow so the caller sees it.
                if (!IsAutomatic)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = $"GenerateReportNoCRP: {e.Message}" });
                }
                else
                {
                    throw new Exception($"GenerateReportNoCRP: {e.Message}");
                }
            }
            
        }

        /// <summary>
        /// Imports the layout rows of each company listed in dtEmpresas under that company's
        /// project, for the origin type given by the caller, and reconciles after each company's
        /// import.
        /// </summary>
        private void ImportarDatosMultiempresa(string tipo)
        {
            // The active project code is saved so the finally block can switch back to it after
            // the loop has switched projects per company, including when an import fails.
            string pActive = CONFIG.ProjectCode;
            try
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "BEGIN" });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Por favor espere..." });

                int totalMultiempresa = 0;

                foreach (DataRow empresa in LoadPagosERP.dtEmpresas.Rows)
                {
                    // Rows with a null or empty RFC are skipped and do not change the active
                    // project.
                    if (empresa["RFC"] != DBNull.Value && !string.IsNullOrEmpty(empresa["RFC"].ToString()))
                    {

                        LoadPagosERP.VerifySelectProject(empresa["Proyecto"].ToString());
                        CLS_PagosERP_BAL pagosToBAL = new CLS_PagosERP_BAL();
                        pagosToBAL.CallBack = PagosERPBAL.CallBack;

                        // Rows are selected by both RFC and origin, e.g. RFC X with tipo C gives
                        // RFCEMISOR = 'X' AND OrigenComprobante = 'C'.
                        string Filtro = string.Format("RFCEMISOR = '{0}' AND OrigenComprobante = '{1}'", empresa["RFC"], tipo);
                        DataRow[] columns = LoadPagosERP.dtLayoutPagos.Select(Filtro);
                        if (columns != null && columns.Length > 0)
                        {
                            var ids = pagosToBAL.ImportBulkERPOfSQL(columns.CopyToDataTable(), tipo);
                        
                            totalMultiempresa += ids;
                           
                                // Reconciliation runs after each company's import, while that
                                // company's project is still selected.
                                CLS_PagoConciliado_BAL pagosConciliado_BAL = new CLS_PagoConciliado_BAL();
                                pagosConciliado_BAL.CallBack = CallBack;

                            try
                            {
                                pagosConciliado_BAL.ConciliarPagos("", "", tipo, "", "0", false);
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception($"ImportarDatosMultiempresa: {e.Message}");
            }
            finally
            {
                LoadPagosERP.VerifySelectProject(pActive);
            }
        }

        /// <summary>
        /// Handles every StepCustom code sent through CallBack: BEGIN disables events and shows the
        /// splash, while ERROR, FINISHED and FINISHEDALL re-enable events and hide it. Codes not
        /// listed are ignored.
        /// </summary>
        void CallBack_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    case "BEGIN":
                        bEnableEvents = false;
                        this.LoadingSplash.Show();
                        break;
                    case "SHOWSPLASH":
                        LoadingSplash.SetCaption(e.Response.MssgGral);
                        LoadingSplash.SetDescription(e.Response.MssgDet);
                        break;
                    // Appends the sent rows to tbpagos and rebinds the grid, so rows accumulate
                    // across events until the next Importar click rebuilds the table.
                    case "REFRESHSOURCE":
                        agregarFilas(e.Response.TableValue);
                        LayoutGridControl.DataSource = tbpagos;
                        LayoutGridControl.Refresh();
                        break;
                    case "ERROR":
                        bEnableEvents = true;
                        this.LoadingSplash.Hide();
                        // In automatic mode an error closes the form instead of showing a message.
                        if (!IsAutomatic)
                        MessageBox.Show($"El proceso termino con errores: {e.Response.MssgError}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        else
                        Close();
                        break;
                    case "FINISHED":
                        bEnableEvents = true;
                        this.LoadingSplash.Hide();
                        // FINISHED does not close the form in automatic mode; only ERROR and
                        // FINISHEDALL do, and empty messages are never shown.
                        if (!IsAutomatic)
                        {
                            if (!string.IsNullOrEmpty(e.Response.MssgGral))
                                MessageBox.Show(e.Response.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                        break;
                    case "FINISHEDALL":
                        bEnableEvents = true;
                        this.LoadingSplash.Hide();
                        if (!IsAutomatic)
                        {
                            if (!string.IsNullOrEmpty(e.Response.MssgGral))
                                MessageBox.Show(e.Response.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                            Close();

                        break;
                    case "PROGRAMMESSAGE":
                        SetProgramMessage(e.Response.MssgGral);
                        break;
                }
            }
            catch (Exception e2)
            {
                // Failures inside the handler are shown rather than rethrown to the code that
                // fired the event.
                MessageBox.Show($"CallBack_GralCallBack: {e2.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }

        /// <summary>
        /// Copies each incoming row into a new tbpagos row, column by column. Every column of
        /// tableValue must exist in tbpagos or the indexer throws, and tbpagos columns missing from
        /// tableValue stay DBNull.
        /// </summary>
        private void agregarFilas(DataTable tableValue)
        {
            foreach (DataRow dr in tableValue.Rows)
            {
                DataRow fItem = tbpagos.NewRow();
                foreach (DataColumn column in tableValue.Columns)
                {
                    string columnName = column.ColumnName.ToString();
                    fItem[columnName] = dr[columnName];
                }
                tbpagos.Rows.Add(fItem);
            }
        }

        /// <summary>
        /// Builds the grid table with columns named as the grid FieldNames: No and NUM_DOC are int,
        /// amounts and exchange rates are double, HasError is bool and the rest are strings, so
        /// incoming values must convert to those types.
        /// </summary>
        private void CargarEstructuraTabla()
        {
            tbpagos = new DataTable();            
            tbpagos.Columns.Add("No", typeof(int));
            tbpagos.Columns.Add("Version");
            tbpagos.Columns.Add("RFCEmisor");
            tbpagos.Columns.Add("OrigenComprobante");
            tbpagos.Columns.Add("TipoComprobante");
            tbpagos.Columns.Add("NoDocumentoPago");
            tbpagos.Columns.Add("SeriePago");
            tbpagos.Columns.Add("FolioPago");
            tbpagos.Columns.Add("UUIDPago");
            tbpagos.Columns.Add("ClaveProveedor");
            tbpagos.Columns.Add("RFCProveedor");
            tbpagos.Columns.Add("RazonSocialProveedor");
            tbpagos.Columns.Add("FechaPago");
            tbpagos.Columns.Add("FormaPago");
            tbpagos.Columns.Add("Moneda");
            tbpagos.Columns.Add("TipoCambio", typeof(double));
            tbpagos.Columns.Add("MontoPago", typeof(double));
            tbpagos.Columns.Add("FechaRegistro");
            tbpagos.Columns.Add("SerieFactura");
            tbpagos.Columns.Add("FolioFactura");
            tbpagos.Columns.Add("UUIDFactura");
            tbpagos.Columns.Add("FechaFacturacion");
            tbpagos.Columns.Add("MonedaDR");
            tbpagos.Columns.Add("TipoCambioDR", typeof(double));
            tbpagos.Columns.Add("Parcialidad");
            tbpagos.Columns.Add("ImporteFactura", typeof(double));
            tbpagos.Columns.Add("ImportePagado", typeof(double));
            tbpagos.Columns.Add("SaldoFactura", typeof(double));
            tbpagos.Columns.Add("Departamento");
            tbpagos.Columns.Add("ReferenciaERP");
            tbpagos.Columns.Add("NombreArchivoOrigen");
            tbpagos.Columns.Add("HasError", typeof(Boolean));
            tbpagos.Columns.Add("Observaciones");
            tbpagos.Columns.Add("NUM_DOC", typeof(int));
            tbpagos.Columns.Add("MetodoPago");
            tbpagos.Columns.Add("Comentarios");
        }

        /// <summary>
        /// Proveedores report button: opens the payment log for type P.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            generateReport("P");
        }

        /// <summary>
        /// Clientes report button: opens the payment log for type C.
        /// </summary>
        private void ClientesBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            generateReport("C");
        }

        /// <summary>
        /// Opens the ERP configuration form modally and is ignored while another operation holds
        /// bEnableEvents false; the finally block re-enables events even when the form throws.
        /// </summary>
        private void ConfigBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;
            try
            {
                bEnableEvents = false;
                xERP110010 ConfigForm = new xERP110010();
                ConfigForm.ShowDialog();
            }
            catch (Exception e2)
            {

                MessageBox.Show($"SettingbarButtonItem_ItemClick: {e2.Message}", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                bEnableEvents = true;
            }
        }
    }

}

/*
 * Drives a two-stage monthly report search on a ribbon form. A search click checks the year and
 * month, then runs SearchMonthlySummary on a worker thread through callback. Callback_GralCallBack
 * then loads the returned DataTable into the grouping pivot and drops the per-origin caches. A
 * focused-row change in that pivot runs SearchData through callback2, which gathers current
 * documents, cancelled documents and, optionally, taxes for each origin. The worker methods report
 * back through FireEvent with a StepCustom of FINISHED or ERROR, and SearchData also sends
 * MESSAGE. The bEnableEvents field is a gate: the form handlers check it, clear it while work runs
 * and set it back when that work or its error path ends.
 */
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraLayout;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraVerticalGrid;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CLS_BitacoraInfo = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC110112 : eBookGeneralRibbonForm
    {
        #region Events - Form
        /// <summary>
        /// Runs behind the bEnableEvents gate, so handlers that check it do nothing during setup.
        /// The finally block reopens the gate even when setup throws.
        /// </summary>
        private void xANC110112_Load(object sender, EventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {
                    this.BitacoraBAL = new CLS_Bitacora();
                    this.m_GeneralConfigBAL = new CLS_ClientConfiguration();
                    // m_objConfig must be loaded before the MonitoreoUSR check below. SearchData
                    // reads it later to decide whether each search is logged.
                    this.m_objConfig = this.m_GeneralConfigBAL.GetConfig();
                    this.NameForm = string.Concat(this.Text, " (", this.Name, ")");
                    this.NombreReporte = this.Text;
                    // With user monitoring on, an Entry record naming the report is written each
                    // time the form loads.
                    if (m_objConfig.MonitoreoUSR)
                    {
                        this.BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Entry, string.Concat("Ingresó a ", this.NombreReporte), this.NameForm, CLS_OptionTypeInfo.eMinetraElement.Report, "Carga de reporte", this.NombreReporte);
                    }

                    this.ExportarEspiritbarButtonItem.Visibility = BarItemVisibility.Never;
                    TrabajadoresEspiritbarButtonItem.Visibility = BarItemVisibility.Never;

                    // The SINF selection button is made visible only when SesionId is positive;
                    // otherwise it keeps the visibility it already had.
                    if (SesionId > 0) this.SelectSINFBarButtonItem.Visibility = BarItemVisibility.Always;

                    this.SetProgramMessage("Cargando información");
                    this.TempGridCheckMarkSelection = new GridCheckBoxRowSelector(ImportGrid1View);
                    this.FormNameBarStaticItem.Caption = this.Name;
                    this.loadActualDate();
                    this.LoadUserPermissions();

                    //Recupear y guardar el Layout de los grids
                    try
                    {
                        // A layout is created for an origin only when its file does not exist yet,
                        // so layouts already on disk are left as they are. Clientes and
                        // Proveedores are saved from the grid's current state before the payroll
                        // layout is applied to the same view. Any failure in this block is
                        // swallowed, and the load continues.
                        CLS_xtraGridControl classGrid = new CLS_xtraGridControl();
                        if (!System.IO.File.Exists(string.Format("{0}", GetPathFileLayout("Clientes")))) classGrid.SaveDevexpressLayout(GetNameLayout("Clientes"), ImportGrid1View);

                        if (!System.IO.File.Exists(string.Format("{0}", GetPathFileLayout("Proveedores")))) classGrid.SaveDevexpressLayout(GetNameLayout("Proveedores"), ImportGrid1View);

                        if (!System.IO.File.Exists(string.Format("{0}", GetPathFileLayout("Recibos de Nómina"))))
                        {
                            // The payroll layout is read from the embedded Recibo resource as
                            // UTF-8 text and applied to the view. It is then saved under the
                            // Recibos de Nómina name.
                            System.IO.MemoryStream layoutStream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(Properties.Resources.Recibo));
                            layoutStream.Seek(0, System.IO.SeekOrigin.Begin);
                            ImportGrid1View.RestoreLayoutFromStream(layoutStream);
                            classGrid.SaveDevexpressLayout(GetNameLayout("Recibos de Nómina"), ImportGrid1View);
                        }

                        // Whatever layout was applied last, the grid always starts with the
                        // Clientes layout.
                        classGrid.RestoreDevexpressLayout(GetNameLayout("Clientes"), ImportGrid1View);
                        this.ImportGrid1View.BestFitColumns();
                    }
                    catch { }


                    this.LoadSettingsSatellite();

                    // There are two separate callbacks: callback carries the monthly summary and
                    // callback2 the document search. Each one's thread can therefore be checked
                    // for activity on its own.
                    callback = new CLS_BackgroundCallBack();
                    callback.GralCallBack += Callback_GralCallBack;
                    callback2 = new CLS_BackgroundCallBack();
                    callback2.GralCallBack += Callback_GralCallBack2;

                    LoadingSplash = new CTRL_LoadingSplash(this);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    this.SetProgramMessage("");
                }
            }//NO Enabled
        }

        /// <summary>
        /// Inside the gate this handler only shows a wait cursor and then restores it; it never
        /// cancels the close.
        /// </summary>
        private void xANC110112_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                    this.SetProgramMessage("");
                }
            }//NO Enabled
        }

        private void SearchSimpleButton_Click(object sender, EventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {
                    // A new summary search starts only when no earlier summary thread is still
                    // alive.
                    if ((callback.ThreadToRun == null) || (callback.ThreadToRun != null && !callback.ThreadToRun.IsAlive))
                    {
                        // Years before 2011 are rejected. The gate is reopened by hand because the
                        // early return skips the rest of the handler.
                        if (Convert.ToInt32(AnioSpinEdit.EditValue) < 2011)
                        {
                            MessageBox.Show("Debe establecer un año superior al 2010.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            bEnableEvents = true;
                            return;
                        }

                        // A month whose text is empty is rejected in the same way.
                        if (string.IsNullOrEmpty(MonthComboBoxEdit.SelectedItem.ToString()))
                        {
                            MessageBox.Show("Debe establecer un mes.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            bEnableEvents = true;
                            return;
                        }

                        // From here on, a successful click leaves the gate closed. The ERROR
                        // branch of Callback_GralCallBack is what sets bEnableEvents back to true.
                        this.LoadingSplash.Show("Espere un momento", "Cargando resumen mensual...");

                        //Construye los filtros
                        MesSeleccionado = MonthComboBoxEdit.SelectedItem.ToString();
                        this.AnioSeleccionado = Convert.ToInt32(this.AnioSpinEdit.EditValue);
                        // Mes is the 1-based position of the chosen item in the combo list; for
                        // example, the third entry gives 3. The year and month name are also kept
                        // in fields for later SearchData runs.
                        int Anio = AnioSeleccionado, Mes = MonthComboBoxEdit.Properties.Items.IndexOf(MesSeleccionado) + 1;
                        string Origen = OrigenlabelControl.Text;

                        // The pivot stays disabled while the summary loads. The ERROR branch of
                        // the callback re-enables it.
                        this.ctrL_GeneralAgrupacion1.pivot.Enabled = false;
                        this.SetProgramMessage("Cargando resumen mensual...");
                        // The filters are captured in locals, so the worker thread uses the values
                        // from the moment of the click. The summary query always goes through a
                        // new CLS_gMaestraSAT_BAL.
                        callback.RunMethod(new System.Threading.Thread(() => { this.SearchMonthlySummary(CurrentSettings.m_gMaestraBAL, Anio, Mes, Origen); }));
                    }
                }
                catch (Exception ex)
                {
                    bEnableEvents = true;
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }//NO Enabled
        }

        /// <summary>
        /// Starts the document search for the grouping ids now selected in the pivot. This happens
        /// only when no earlier callback2 thread is alive.
        /// </summary>
        private void ctrL_GeneralAgrupacion1_FocuserRowChanged(object sender, EventArgs e)
        {
            try
            {
                if ((callback2.ThreadToRun == null) || (callback2.ThreadToRun != null && !callback2.ThreadToRun.IsAlive))
                {
                    bEnableEvents = false;
                    this.ctrL_GeneralAgrupacion1.pivot.Enabled = false;

                    this.LoadingSplash.Show("Espere un momento", "Cargando comprobantes del mes y año seleccionado...");

                    string origenes = OrigenlabelControl.Text;
                    var AgrupacionIdList = ctrL_GeneralAgrupacion1.AgrupacionIdList;
                   

                    // Form state is copied to locals before the thread starts, so SearchData keeps
                    // the same list references even if a later summary load replaces those fields.
                    // The year and month come from the last summary search, not from the current
                    // controls.
                    int Anio = AnioSeleccionado;
                    string Mes = MesSeleccionado;
                    var CurrentSettings_ = CurrentSettings;
                    var CurrentSatellite_ = CurrentSatellite; 
                    var OrigenesConsultados_ = OrigenesConsultados;
                    var AgrupacionesList_ = AgrupacionesList;

                    this.SetProgramMessage("Cargando comprobantes del mes y año seleccionado...");
                    callback2.RunMethod(new System.Threading.Thread(() => { this.SearchData(origenes, AgrupacionIdList, AgrupacionesList_, OrigenesConsultados_, CurrentSettings_, Anio, Mes, CurrentSatellite_); }));
                }
            }
            catch (Exception ex)
            {
                bEnableEvents = true;
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Worker-thread body for the summary search. Its result or error goes back through
        /// callback.FireEvent, and error text is prefixed with the method name.
        /// </summary>
        private void SearchMonthlySummary(CLS_gMaestraBAL gMaestraBAL, int Anio, int Mes, string Origen)
        {
            try
            {
                CLS_gMaestraSAT_BAL gMaestraBALs = new CLS_gMaestraSAT_BAL();
                DataTable dtDatos = gMaestraBALs.GetResumenMensual_BCI(Anio, Mes, Origen);

                callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED", Obj = dtDatos });
            }
            catch (Exception ex) { callback.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("SearchMonthlySummary: {0}", ex.Message) }); }
        }

        /// <summary>
        /// Runs on a worker thread for callback2. It narrows the origin text to origins that own at
        /// least one selected grouping. It queries each of them that OrigenesConsultados lists with
        /// Consultado false, and splits the documents into current and cancelled. All results are
        /// reported in one FINISHED dictionary.
        /// </summary>
        private void SearchData(string origenes, List<int> AgrupacionIdList, List<CLS_AgrupacionesInfo> AgrupacionesList, List<OrigenStruct> OrigenesConsultados, GeneralSettings CurrentSettings, int Anio, string Mes, SatelliteType CurrentSatellite)
        {
            try
            {
                // C, P and N record whether any selected grouping id belongs to Clientes,
                // Proveedores or Recibos de Nómina.
                bool C = false, P = false, N = false;

                foreach (var Agrupacion in AgrupacionIdList)
                {
                    if (AgrupacionesList.Exists(x => x.Origen == "Clientes" && x.Id == Agrupacion)) C = true;
                    if (AgrupacionesList.Exists(x => x.Origen == "Proveedores" && x.Id == Agrupacion)) P = true;
                    if (AgrupacionesList.Exists(x => x.Origen == "Recibos de Nómina" && x.Id == Agrupacion)) N = true;
                }

                if (AgrupacionIdList.Count > 1)
                    TIPOCOMPROBANTE = String.Join(", ", AgrupacionIdList.SelectMany(agrupacionId => AgrupacionesList.Where(x => x.Id == agrupacionId).Select(x => x.TipoComprobante)).Distinct());

                else if (AgrupacionIdList.Count == 1)
                    TIPOCOMPROBANTE = AgrupacionesList.Where(x => x.Id == AgrupacionIdList.First()).Select(x => x.TipoComprobante).FirstOrDefault();



                // Origins with no selected grouping are removed from the comma-separated origenes
                // text. When that leaves it empty, no query or log entry is made, but FINISHED is
                // still sent with empty results.
                if (!C) origenes = RemoveOrigen(origenes, "Clientes"); else AddOrigen("Clientes");
                if (!P) origenes = RemoveOrigen(origenes, "Proveedores"); else AddOrigen("Proveedores");
                if (!N) origenes = RemoveOrigen(origenes, "Recibos de Nómina"); else AddOrigen("Recibos de Nómina");

                var _tempList = new List<CLS_gMaestraInfo>(); var _tempListCancelados = new List<CLS_gMaestraInfo>();
                System.Data.DataTable dtImpuestos_, dtImpuestos__;
                dtImpuestos_ = new System.Data.DataTable(); dtImpuestos__ = new System.Data.DataTable();

                if (!string.IsNullOrEmpty(origenes))
                {
                    this.callback2.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MESSAGE", StrValue = "Obtener información del mes y año seleccionados..." });
                    // Single quotes are stripped from each item only for matching against
                    // OrigenesConsultados and for UpdateOrigen. The item with its quotes is what
                    // the data queries receive.
                    string[] origenesLista = origenes.Split(',');
                    foreach (string item in origenesLista)
                    {
                        if (OrigenesConsultados.Exists(x => x.Nombre == item.Replace("'", string.Empty) && x.Consultado == false))
                        {
                            this.UpdateOrigen(item.Replace("'", string.Empty));
                            // The general configuration is read again for each origin queried. Its
                            // EstadoDeCuentaCombustible flag chooses which of the two
                            // month-and-year queries runs.
                            generalConfig = generalConfigBAL.GetGeneralConfigInfo();

                            List<CLS_gMaestraInfo> _MaestraList;
                            if (generalConfig.EstadoDeCuentaCombustible)
                                _MaestraList = CurrentSettings.m_gMaestraBAL.GetEntityObjectsbyMesAño2(Mes, Anio, false, CurrentSettings.FieldsMaestra, item);
                            else
                                _MaestraList = CurrentSettings.m_gMaestraBAL.GetEntityObjectsbyMesAño(Mes, Anio, false, CurrentSettings.FieldsMaestra, item);

                            // Payroll rows are collapsed before the split, so the amounts of
                            // derived uuids are already folded into their base documents.
                            _MaestraList = UnionUUIDGenericos(_MaestraList);

                            // Rows are split on Cancelado, and both lists accumulate across every
                            // origin queried in this run.
                            _tempList.AddRange(_MaestraList.FindAll(x => x.Cancelado == false));
                            _tempListCancelados.AddRange(_MaestraList.FindAll(x => x.Cancelado == true));

                            // Taxes load only when ShowTaxes is on. ShowTaxesSum takes precedence
                            // over ShowTaxesDetail; with neither set, only local taxes are read.
                            // The AuditaNET satellite uses one set of queries, and any other
                            // satellite uses the 3_3 variants.
                            if (CurrentSettings.ShowTaxes)
                            {
                                this.callback2.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MESSAGE", StrValue = "Cargando Impuestos..." });
                                DataTable dtImpuestos = new DataTable(), dtImpuestosLocales = new DataTable() ;

                                if (CurrentSettings.ShowTaxesSum)
                                {
                                    dtImpuestos = (CurrentSatellite == SatelliteType.AuditaNET ) ? CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosbyMesAñoSum(Mes, Anio, item) : CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosbyMesAñoSum3_3(Mes, Anio, item);
                                }
                                else if (CurrentSettings.ShowTaxesDetail)
                                {
                                    dtImpuestos = (CurrentSatellite == SatelliteType.AuditaNET) ? CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosbyMesAño(Mes, Anio, item) : CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosbyMesAño3_3(Mes, Anio, item);
                                }
                                dtImpuestosLocales = (CurrentSatellite == SatelliteType.AuditaNET) ? CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosLocalesbyMesAño(Mes, Anio, item) : CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosLocalesbyMesAño3_3(Mes, Anio, item);


                                if (dtImpuestos != null && dtImpuestos.Rows.Count > 0)
                                {
                                    // dtImpuestos_ collects the distinct IMP names, and
                                    // dtImpuestos__ collects the full tax rows. Merge appends each
                                    // origin's rows to both, for federal and local taxes alike.
                                    var dtImpuestosTemp = dtImpuestos.DefaultView.ToTable(true, new string[] { "IMP" });

                                    if (dtImpuestosTemp != null)
                                        dtImpuestos_.Merge(dtImpuestosTemp);

                                    dtImpuestos__.Merge(dtImpuestos);
                                }

                                if (dtImpuestosLocales != null && dtImpuestosLocales.Rows.Count > 0)
                                {
                                    var dtImpuestosLocalesTemp = dtImpuestosLocales.DefaultView.ToTable(true, new string[] { "IMP" });

                                    if (dtImpuestosLocalesTemp != null)
                                        dtImpuestos_.Merge(dtImpuestosLocalesTemp);

                                    dtImpuestos__.Merge(dtImpuestosLocales);
                                }
                            }
                        }
                    }

                    //Monitoreo de Usuarios
                    if (this.m_objConfig.MonitoreoUSR)
                    {
                        // The log entry takes year and month from the form controls and the
                        // narrowed origin text. It is written once per run, after all origins are
                        // processed.
                        resultado = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", this.AnioSpinEdit.EditValue, this.MonthComboBoxEdit.Text, origenes, TIPOCOMPROBANTE);
                        this.BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Search, string.Concat("Se busca en ", this.NombreReporte, " ", resultado), this.NameForm, CLS_OptionTypeInfo.eMinetraElement.Report, "Buscando Información de reporte", this.NombreReporte);
                    }
                }

          

                // All four entries are added on every successful run, even when empty, so the
                // receiver always finds the same keys.
                var dicResults = new Dictionary<string, object>();
                dicResults.Add("VIGENTES_LIST", _tempList);
                dicResults.Add("CANCELADOS_LIST", _tempListCancelados);

                dicResults.Add("NOMBRES_IMPUESTOS", dtImpuestos_);
                dicResults.Add("FACTURAS_IMPUESTOS", dtImpuestos__);

                callback2.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED", Obj = dicResults });
            }
            catch (Exception ex) { callback2.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("SearchData: {0}", ex.Message) }); }
        }

        /// <summary>
        /// Payroll rows whose uuid is longer than 36 characters are grouped by the text from index
        /// 37 onward. Each such suffix names a base document. Payroll rows with a uuid of 36
        /// characters or fewer are not grouped.
        /// </summary>
        private List<CLS_gMaestraInfo> UnionUUIDGenericos(List<CLS_gMaestraInfo> _MaestraList)
        {
            // Only payroll rows feed the sums, keyed by the uuid text after its first 37
            // characters. For example, two payroll rows sharing suffix S with Total 100 and 50
            // give S a Total of 150.
            var nominaFacturas = _MaestraList.Where(x => x.Origen == "Recibos de Nómina" && x.uuid.Length > 36)
                .GroupBy(x => x.uuid.Substring(37))
                .Select(g => new { uuid = g.Key, Total = g.Sum(x => x.Total), Subtotal = g.Sum(x => x.Subtotal), Iva = g.Sum(x => x.Iva), Descuento = g.Sum(x => x.Descuento) })
                .ToList();

            // This removes every row whose uuid is longer than 36 characters, of any origin, after
            // the payroll amounts were captured above.
            _MaestraList.RemoveAll(x => x.uuid.Length > 36);

            foreach (var item in _MaestraList.ToList())
            {
                // A remaining row whose uuid equals a group key has Total, Subtotal, Iva and
                // Descuento replaced by the group sums, not added to its own amounts. Rows without
                // a match keep their values.
                var item_ = nominaFacturas.FirstOrDefault(x => x.uuid == item.uuid);
                if (item_ != null) { item.Total = item_.Total; item.Subtotal = item_.Subtotal; item.Iva = item_.Iva; item.Descuento = item_.Descuento; }
            }

            return _MaestraList;
        }
        #endregion

        #region Events - Callback
        /// <summary>
        /// Receives the reports that SearchMonthlySummary sends through callback.
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    // ERROR returns the form to idle: it hides the splash, re-enables the pivot,
                    // clears the status text and reopens the gate, then shows the message.
                    case "ERROR":
                        this.LoadingSplash.Hide();
                        this.ctrL_GeneralAgrupacion1.pivot.Enabled = true;
                        this.SetProgramMessage("");
                        bEnableEvents = true;
                        MessageBox.Show(string.Format("El proceso terminó con error: {0}", e.Response.MssgError), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    case "MESSAGE":
                        this.SetProgramMessage(e.Response.StrValue);
                        break;
                    // FINISHED replaces the cached document lists, tax tables and
                    // OrigenesConsultados with new empty ones, dropping the results of the
                    // previous month.
                    case "FINISHED":
                        m_gMaestraCancList = new List<CLS_gMaestraInfo>();
                        m_gMaestraVigeList = new List<CLS_gMaestraInfo>();
                        OrigenesConsultados = new List<OrigenStruct>();
                        dtNombresImpuestos = new DataTable();
                        dtFacturasImpuestos = new DataTable();

                        //Control Agrupacion
                        this.ctrL_GeneralAgrupacion1.m_anio = Convert.ToInt32(this.AnioSpinEdit.EditValue);
                        // The grouping control gets its year and month from the form controls when
                        // the search completes, not from the values captured when it began.
                        this.ctrL_GeneralAgrupacion1.m_Mes = this.MonthComboBoxEdit.SelectedItem.ToString();

                        // The summary DataTable is loaded into the pivot first, and
                        // FocusedCellChanged is called on the control only after that load.
                        this.ctrL_GeneralAgrupacion1.LoadPivotGridData(e.Response.Obj as DataTable);
                        this.ctrL_GeneralAgrupacion1.FocusedCellChanged();

                        break;
                }
            }
            catch (Exception ex) { MessageBox.Show(string.Format("Callback_GralCallBack: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information); }
        }
        #endregion
    }
}

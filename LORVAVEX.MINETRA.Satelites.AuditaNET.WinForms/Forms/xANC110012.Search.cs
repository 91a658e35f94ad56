/*
 * Lets the user choose a year and month, loads a monthly summary into a pivot grid on a background
 * thread, and, when the focused pivot row changes, loads the current and cancelled records plus
 * tax tables for the selected groupings on a second background thread. Each worker reports through
 * its own callback object with a StepCustom of MESSAGE, ERROR or FINISHED. The summary result
 * travels as a DataTable, and the detail result travels as a dictionary keyed by fixed strings.
 * The bEnableEvents flag is cleared while a guarded handler or a search is running, so re-entrant
 * events are dropped. Each worker starts only when its previous thread is absent or no longer
 * alive. Load must run first because it creates both callbacks and the splash that the search
 * handlers use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls;
using System.IO;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using CLS_BitacoraInfo = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.PROCNASA.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using System.Text;
using LORVAVEX.MINETRA.WinForms.Common.Classes;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    #region Public Class
    public partial class xANC110012 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        #region "Control Events"
        /// <summary>
        /// Clears bEnableEvents for the whole setup, so guarded handlers such as the search button
        /// ignore events raised while controls are being prepared.
        /// </summary>
        private void xANC110012_Load(object sender, EventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {
                    BitacoraBAL = new CLS_Bitacora();
                    m_GeneralConfigBAL = new CLS_ClientConfiguration();
                    m_objConfig = m_GeneralConfigBAL.GetConfig();
                    NameForm = this.Text + " (" + this.Name + ")";
                    NombreReporte = this.Text;
                    // A log entry for opening the form is written only when user monitoring is
                    // enabled in the client configuration.
                    if (m_objConfig.MonitoreoUSR)
                    {
                        BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.ENTRÓ_A, string.Format("Ingresó a {0}", NombreReporte), NameForm, CLS_OptionTypeInfo.eMinetraElement.Forma, "Carga de reporte", NombreReporte);
                    }
                    ExportarEspiritbarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    TrabajadoresEspiritbarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    // The SINF selection button is made visible only for a positive SesionId;
                    // otherwise it keeps its designer visibility.
                    if (SesionId > 0)
                    {
                        SelectSINFBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    }
                    SetProgramMessage("Cargando información");
                    TempGridCheckMarkSelection = new GridCheckBoxRowSelector(ImportGrid1View);
                    FormNameBarStaticItem.Caption = this.Name;
                    loadActualDate();
                    LoadUserPermissions();
                    // Layouts
                    try
                    {
                        // Any failure in this layout block is swallowed, so the form still
                        // finishes loading with whatever layout the grid has.
                        LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_xtraGridControl devutils = new LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_xtraGridControl();
                        // A layout file is written only for an origin that has none yet. Clientes
                        // and Proveedores are seeded from the grid's current layout before the
                        // Recibo resource is applied; moving the Recibos block above them would
                        // seed both with the Recibo layout instead.
                        if (!File.Exists(string.Format(@"{0}", GetPathFileLayout("Clientes"))))
                        {
                            devutils.SaveDevexpressLayout(GetNameLayout("Clientes"), ImportGrid1View);
                        }
                        if (!File.Exists(string.Format(@"{0}", GetPathFileLayout("Proveedores"))))
                        {
                            devutils.SaveDevexpressLayout(GetNameLayout("Proveedores"), ImportGrid1View);
                        }
                        if (!File.Exists(string.Format(@"{0}", GetPathFileLayout("Recibos de Nómina"))))
                        {
                            // The embedded Recibo layout text is encoded as UTF-8 and loaded into
                            // the grid, so the saved Recibos layout is that resource rather than
                            // the designer layout.
                            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(Properties.Resources.Recibo));
                            stream.Seek(0, SeekOrigin.Begin);
                            ImportGrid1View.RestoreLayoutFromStream(stream);
                            devutils.SaveDevexpressLayout(GetNameLayout("Recibos de Nómina"), ImportGrid1View);
                        }
                        // The Clientes layout is restored last, so it is the view shown when the
                        // form opens, whichever layouts were just created.
                        devutils.RestoreDevexpressLayout(GetNameLayout("Clientes"), ImportGrid1View);
                        ImportGrid1View.BestFitColumns();
                    }
                    catch { }
                    LoadSettingsSatellite();
                    // The callbacks and the splash are created only here. The search handlers
                    // dereference them, so they stay null if an exception stops Load before this
                    // point.
                    callback = new PROCNASA.BackgroundTask.CLS_BackgroundCallBack();
                    callback.GralCallBack += Callback_GralCallBack;
                    callback2 = new PROCNASA.BackgroundTask.CLS_BackgroundCallBack();
                    callback2.GralCallBack += Callback_GralCallBack2;
                    LoadingSplash = new CTRL_LoadingSplash(this);
                }
                catch (Exception ex)
                {
                    // An exception is shown with its stack trace, and Load continues to the
                    // finally block, which restores the flag.
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    SetProgramMessage("");
                }
            }
        }

        /// <summary>
        /// Only switches to the wait cursor and back; e.Cancel is never set, so closing always
        /// proceeds.
        /// </summary>
        private void xANC110012_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {

                    Cursor = Cursors.WaitCursor;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    Cursor = Cursors.Default;
                    SetProgramMessage("");
                }
            }
        }

        private void SearchSimpleButton_Click(object sender, EventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {
                    // A new summary search starts only when there is no earlier summary thread or
                    // that thread has ended.
                    if (callback.ThreadToRun is null || !callback.ThreadToRun.IsAlive)
                    {
                        // Years below 2011 are rejected. Each early return restores bEnableEvents
                        // itself because this handler has no finally block.
                        if (Convert.ToInt32(AnioSpinEdit.EditValue) < 2011)
                        {
                            MessageBox.Show("Debe establecer un año superior al 2010.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            bEnableEvents = true;
                            return;
                        }
                        // A null SelectedItem makes ToString throw here, and the catch below then
                        // restores bEnableEvents and shows the error.
                        if (string.IsNullOrEmpty(MonthComboBoxEdit.SelectedItem.ToString()))
                        {
                            MessageBox.Show("Debe establecer un mes.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            bEnableEvents = true;
                            return;
                        }
                        LoadingSplash.Show("Espere un momento", "Cargando resumen mensual...");
                        // The chosen month text and year are kept in fields because the
                        // row-changed handler later reads them for the detail search.
                        MesSeleccionado = MonthComboBoxEdit.SelectedItem.ToString() ?? string.Empty;
                        AnioSeleccionado = Convert.ToInt32(AnioSpinEdit.EditValue);
                        int Anio = AnioSeleccionado;
                        // The month number is the item's position plus one, so the third item
                        // gives 3. Text not in the list gives IndexOf −1, which becomes 0.
                        int Mes = MonthComboBoxEdit.Properties.Items.IndexOf(MesSeleccionado) + 1;
                        string Origen = OrigenlabelControl.Text;
                        ctrL_GeneralAgrupacion1.pivot.Enabled = false;
                        SetProgramMessage("Cargando resumen mensual...");
                        // Year, month and origin are copied into locals first, so the worker never
                        // reads the editors from another thread. On success bEnableEvents stays
                        // false; only the ERROR case of the callback sets it back.
                        callback.RunMethod(new Thread(() => SearchMonthlySummary(CurrentSettings.m_gMaestraBAL, Anio, Mes, Origen)));
                    }

                }
                catch (Exception ex)
                {
                    bEnableEvents = true;
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
        }

        /// <summary>
        /// This handler does not check bEnableEvents. A row change is ignored only while the
        /// previous detail thread is still alive; it is not queued.
        /// </summary>
        private void ctrL_GeneralAgrupacion1_FocuserRowChanged(object sender, EventArgs e)
        {
            try
            {
                if (callback2.ThreadToRun is null || !callback2.ThreadToRun.IsAlive)
                {
                    bEnableEvents = false;
                    ctrL_GeneralAgrupacion1.pivot.Enabled = false;
                    LoadingSplash.Show("Espere un momento", "Cargando comprobantes del mes y año seleccionado...");
                    string origenes = OrigenlabelControl.Text;
                    // The field values are copied into locals before the thread starts. The lists
                    // are reference types, so the worker shares the same list objects; only the
                    // variables are frozen.
                    List<int> AgrupacionIdList = ctrL_GeneralAgrupacion1.AgrupacionIdList;
                    int Anio = AnioSeleccionado;
                    string Mes = MesSeleccionado;
                    GeneralSettings CurrentSettings_ = CurrentSettings;
                    SatelliteType CurrentSatellite_ = CurrentSatellite;
                    List<OrigenStruct> OrigenesConsultados_ = OrigenesConsultados;
                    List<CLS_AgrupacionesInfo> AgrupacionesList_ = AgrupacionesList;
                    SetProgramMessage("Cargando comprobantes del mes y año seleccionado...");
                    callback2.RunMethod(new Thread(() => SearchData(origenes, AgrupacionIdList, AgrupacionesList_, OrigenesConsultados_, CurrentSettings_, Anio, Mes, CurrentSatellite_)));
                }
            }
            catch (Exception ex)
            {
                bEnableEvents = true;
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Runs on the summary worker thread. Its only output is the FINISHED or ERROR event fired
        /// through callback.
        /// </summary>
        private void SearchMonthlySummary(CLS_gMaestraBAL gMaestraBAL, int Anio, int Mes, string Origen)
        {
            try
            {
                DataTable Result = gMaestraBAL.GetResumenMensual(Anio, Mes, Origen);
                // FINISHED carries the summary DataTable in Obj, which the handler casts back with
                // as.
                callback.FireEvent(new PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo { StepCustom = "FINISHED", Obj = Result });
            }
            catch (Exception ex)
            {
                // The message is prefixed with the method name so the handler's dialog shows which
                // worker failed.
                callback.FireEvent(new PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("SearchMonthlySummary: {0}", ex.Message) });
            }
        }
        /// <summary>
        /// Runs on the detail worker thread and works only on its parameters, apart from the flags,
        /// configuration and log fields it reads or writes.
        /// </summary>
        private void SearchData(string origenes, List<int> AgrupacionIdList, List<CLS_AgrupacionesInfo> AgrupacionesList,
List<OrigenStruct> OrigenesConsultados, GeneralSettings CurrentSettings, int Anio, string Mes, SatelliteType CurrentSatellite)
        {
            try
            {
                bool consultarCliente = false;
                bool consultarProveedor = false;
                bool consultarrecibosdenomina = false;

                // An origin is queried when at least one selected grouping id has an entry with
                // that origin in AgrupacionesList. For example, ids [5], where grouping 5 belongs
                // to Proveedores, set only consultarProveedor.
                foreach (int Agrupacion in AgrupacionIdList) {
                    if (AgrupacionesList.Exists(x => x.Origen == "Clientes" && x.Id == Agrupacion))
                    {
                        consultarCliente = true;
                    }
                    if (AgrupacionesList.Exists(x => x.Origen == "Proveedores" && x.Id == Agrupacion))
                    {
                        consultarProveedor = true;
                    }
                    if (AgrupacionesList.Exists(x => x.Origen == "Recibos de Nómina" && x.Id == Agrupacion))
                    {
                        consultarrecibosdenomina = true;
                    }
                }

                // With several ids, TIPOCOMPROBANTE joins the distinct types of all matching
                // groupings; types A, B, A give "A, B". With one id it takes the first match, or
                // null if the id is absent. With no ids it keeps its previous value, which then
                // appears in the log text.
                if (AgrupacionIdList.Count > 1)
                {
                    TIPOCOMPROBANTE = string.Join(", ", AgrupacionIdList.SelectMany(agrupacionId => 
                        AgrupacionesList.Where(x => x.Id == agrupacionId)
                            .Select(x => x.TipoComprobante)
                    ).Distinct());

                }
                else if (AgrupacionIdList.Count == 1)
                {
                    TIPOCOMPROBANTE = AgrupacionesList
                        .Where(x => x.Id == AgrupacionIdList.First())
                        .Select(x => x.TipoComprobante)
                        .FirstOrDefault();
                }
                // Origins that no selected grouping hits are removed from the local origenes
                // string through RemoveOrigen; hit origins are passed to AddOrigen. The label text
                // itself is not changed here.
                if (!consultarCliente)
                {
                    origenes = RemoveOrigen(origenes, "Clientes");
                }
                else
                {
                    AddOrigen("Clientes");
                }
                if (!consultarProveedor)
                {
                    origenes = RemoveOrigen(origenes, "Proveedores");
                }
                else
                {
                    AddOrigen("Proveedores");
                }
                if (!consultarrecibosdenomina)
                {
                    origenes = RemoveOrigen(origenes, "Recibos de Nómina");
                }
                else
                {
                    AddOrigen("Recibos de Nómina");
                }
                // These accumulators stay empty when origenes is empty, and FINISHED is still
                // fired with them.
                List<CLS_gMaestraInfo> vigentesList = new List<CLS_gMaestraInfo>();
                List<CLS_gMaestraInfo> canceladosList = new List<CLS_gMaestraInfo>();
                DataTable nombresImpuestos = new DataTable();
                DataTable facturasImpuestos = new DataTable();
                if (!string.IsNullOrEmpty(origenes))
                {
                    callback2.FireEvent(new PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo { StepCustom = "MESSAGE", StrValue = "Obtener información del mes y año seleccionados..." });
                    // Only single quotes are stripped, and only for the lookup and for
                    // UpdateOrigen. The business-layer calls receive each piece with its quotes
                    // intact.
                    string[] origenesSplit = origenes.Split(',');
                    foreach (string os in origenesSplit)
                    {
                        // An origin is queried only when OrigenesConsultados has an entry with
                        // that exact name that is not yet marked Consultado. UpdateOrigen is
                        // called before the queries.
                        if (OrigenesConsultados.Exists(x => x.Nombre == os.Replace("'", string.Empty) && !x.Consultado))
                        {
                            UpdateOrigen(os.Replace("'", string.Empty));


                            // The general configuration is reread for every queried origin. Its
                            // EstadoDeCuentaCombustible flag selects the "2" variant of the month
                            // query.
                            generalConfig = generalConfigBAL.GetGeneralConfigInfo();
                            List<CLS_gMaestraInfo> listTemp = new List<CLS_gMaestraInfo>();

                            if (generalConfig.EstadoDeCuentaCombustible)
                            {
                                listTemp = CurrentSettings.m_gMaestraBAL.GetEntityObjectsbyMesAño2(Mes, Anio, false, CurrentSettings.FieldsMaestra, os);
                            }
                            else
                            {
                                listTemp = CurrentSettings.m_gMaestraBAL.GetEntityObjectsbyMesAño(Mes, Anio, false, CurrentSettings.FieldsMaestra, os);
                            }

                            // Each origin's records are split on Cancelado, and the results of all
                            // origins are appended into the two shared lists.
                            vigentesList.AddRange(listTemp.FindAll(x => !x.Cancelado));
                            canceladosList.AddRange(listTemp.FindAll(x => x.Cancelado));
                            if (CurrentSettings.ShowTaxes)
                            {
                                callback2.FireEvent(new PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo { StepCustom = "MESSAGE", StrValue = "Cargando Impuestos..." });
                                DataTable impuestos = new DataTable();
                                DataTable impuestosLocales = new DataTable();
                                // ShowTaxesSum takes precedence over ShowTaxesDetail. If neither
                                // is set, impuestos stays an empty table and is skipped below. The
                                // AuditaNET satellite uses the plain queries; any other satellite
                                // uses the 3_3 variants.
                                if (CurrentSettings.ShowTaxesSum)
                                {
                                    impuestos = CurrentSatellite == SatelliteType.AuditaNET ?
                                        CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosbyMesAñoSum(Mes, Anio, os) : CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosbyMesAñoSum3_3(Mes, Anio, os);

                                }
                                else if (CurrentSettings.ShowTaxesDetail)
                                {
                                    impuestos = CurrentSatellite == SatelliteType.AuditaNET ?
                                        CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosbyMesAño(Mes, Anio, os) : CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosbyMesAño3_3(Mes, Anio, os);
                                }
                                // Local taxes are fetched whenever ShowTaxes is on, regardless of
                                // the sum or detail choice.
                                impuestosLocales = CurrentSatellite == SatelliteType.AuditaNET ?
                                    CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosLocalesbyMesAño(Mes, Anio, os) : CurrentSettings.m_gMaestraBAL.GetFacturasAndImpuestosLocalesbyMesAño3_3(Mes, Anio, os);
                                if (impuestos != null)
                                {
                                    if (impuestos.Rows.Count > 0)
                                    {
                                        // Distinct IMP values are taken from this table only.
                                        // Merge on tables without a primary key appends rows, so a
                                        // tax name found in several origins, or in both tax
                                        // tables, appears more than once in nombresImpuestos.
                                        DataTable names = impuestos.DefaultView.ToTable(true, "IMP");
                                        if (names != null)
                                        {
                                            nombresImpuestos.Merge(names);
                                        }
                                        facturasImpuestos.Merge(impuestos);
                                    }
                                }
                                if (impuestosLocales != null)
                                {
                                    if (impuestosLocales.Rows.Count > 0)
                                    {
                                        DataTable names = impuestosLocales.DefaultView.ToTable(true, "IMP");
                                        if (names != null)
                                        {
                                            nombresImpuestos.Merge(names);
                                        }
                                        facturasImpuestos.Merge(impuestosLocales);
                                    }
                                }

                            }
                        }

                    }
                    // The search is logged only when origenes is non-empty and user monitoring is
                    // on. The resultado field keeps the filter text.
                    if (m_objConfig.MonitoreoUSR)
                    {
                        resultado = $"con los siguientes filtros: Año = {Anio} Mes = {Mes} Origen = {origenes} Tipo comprobante = {TIPOCOMPROBANTE}";
                        BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.BUSCÓ, $"Se busca en {NombreReporte} {resultado}", NameForm, CLS_OptionTypeInfo.eMinetraElement.Forma, "Buscando Información de reporte", NombreReporte);
                    }

                }

                // The consumer of FINISHED can read the results only by these exact keys, so
                // renaming a key breaks that hand-off.
                var Results = new Dictionary<string, object>();
                Results.Add("VIGENTES_LIST", vigentesList);
                Results.Add("CANCELADOS_LIST", canceladosList);
                Results.Add("NOMBRES_IMPUESTOS", nombresImpuestos);
                Results.Add("FACTURAS_IMPUESTOS", facturasImpuestos);
                callback2.FireEvent(new PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo { StepCustom = "FINISHED", Obj = Results });

            }
            catch (Exception ex)
            {
                // Any failure, including one from the log call, ends the whole search with ERROR;
                // no partial results are sent.
                callback2.FireEvent(new PROCNASA.BackgroundTask.CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("SearchData: {0}", ex.Message) });

            }
        }

        /// <summary>
        /// Handles events from the monthly summary worker. The FINISHED case shows no code that
        /// clears the splash or sets bEnableEvents back; the ERROR case hides the splash and sets
        /// bEnableEvents back.
        /// </summary>
        private void Callback_GralCallBack(object sender, PROCNASA.BackgroundTask.CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    case "ERROR":
                        LoadingSplash.Hide();
                        MessageBox.Show(string.Format("El proceso terminó con error: {0}", e.Response.MssgError), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        ctrL_GeneralAgrupacion1.pivot.Enabled = true;
                        bEnableEvents = true;
                        break;
                    case "MESSAGE":
                        SetProgramMessage(e.Response.StrValue);
                        break;
                    case "FINISHED":
                        // The per-month lists, the consulted origins and the tax tables are
                        // replaced with empty ones before the new summary is loaded into the
                        // pivot.
                        m_gMaestraCancList = new List<CLS_gMaestraInfo>();
                        m_gMaestraVigeList = new List<CLS_gMaestraInfo>();
                        OrigenesConsultados = new List<OrigenStruct>();
                        dtNombresImpuestos = new DataTable();
                        dtFacturasImpuestos = new DataTable();
                        // Year and month are read from the editors when the callback runs, not
                        // from AnioSeleccionado and MesSeleccionado. They differ if the user edits
                        // the editors while the worker is running.
                        ctrL_GeneralAgrupacion1.m_anio = Convert.ToInt32(AnioSpinEdit.EditValue);
                        ctrL_GeneralAgrupacion1.m_Mes = MonthComboBoxEdit.SelectedItem.ToString() ?? string.Empty;
                        // The as cast yields null when Obj is not a DataTable, and that null is
                        // passed to the control unchanged.
                        ctrL_GeneralAgrupacion1.LoadPivotGridData(e.Response.Obj as DataTable);
                        // Called only after LoadPivotGridData, so it works on the newly loaded
                        // pivot data.
                        ctrL_GeneralAgrupacion1.FocusedCellChanged();
                        break;
                }
            }
            catch (Exception ex)
            {
                // An exception in the handler is shown, but it does not restore bEnableEvents or
                // the pivot's Enabled state.
                MessageBox.Show(string.Format("Callback_GralCallBack: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #endregion
        #region "Minetra Events"
        #endregion
        #region "Control Methods"
        #endregion
        #region "Minetra Methods"
        #endregion
        #region "Satellite Methods"
        #endregion
        #region Exportable Items
        #endregion

    }
    #endregion

}

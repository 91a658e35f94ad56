/*
 * Handles the ribbon commands and a background-task callback for a grid of CLS_gMaestraInfo
 * invoice records. The callback reacts to ERROR, MESSAGE and FINISHED steps. On FINISHED it adds
 * tax columns, builds the record list from the current and cancelled lists under the status
 * filter, converts amounts once, orders the records by grouping and binds them. Most button
 * handlers use bEnableEvents as a reentrancy guard: they clear it on entry and set it back in
 * finally. They act on the rows checked in TempGridCheckMarkSelection, then open a dialog, call
 * the business layer or rerun the search. When MonitoreoUSR is set they also write to the
 * bitacora.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPrinting;
using Microsoft.Web.WebView2.Core;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using CLS_BitacoraInfo = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Net.Security;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using DevExpress.XtraBars;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC110012 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        #region Eventos

        /// <summary>
        /// Receives progress reports from a background task, and StepCustom chooses the branch. An
        /// exception thrown anywhere inside, including the one rethrown from the FINISHED block,
        /// reaches the outer catch. That catch clears the status text, hides the splash, shows the
        /// message and re-enables events. The outer finally always restores the default cursor.
        /// </summary>
        void Callback_GralCallBack2(object sender, PROCNASA.BackgroundTask.CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    // Ends the run on failure: clears the status, hides the splash, shows
                    // MssgError and sets bEnableEvents back to true so the ribbon handlers work
                    // again.
                    case "ERROR":
                        SetProgramMessage(string.Empty);
                        LoadingSplash.Hide();
                        MessageBox.Show(string.Format("El proceso terminó con error: {0}", e.Response.MssgError), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        bEnableEvents = true;
                        break;

                    // Only forwards the progress text to the status bar. bEnableEvents and the
                    // splash are left as they are because the run is still in progress.
                    case "MESSAGE":
                        SetProgramMessage(e.Response.StrValue);
                        break;

                    case "FINISHED":
                        try
                        {
                            // The binding is cleared first, so the grid stays empty if the
                            // condition further down finds no records or no selected groupings.
                            this.ImportGrid2Control1.DataSource = null;

                            // With no grouping selected the workers button starts disabled. Inside
                            // the record loop below it is set again for each record.
                            if (ctrL_GeneralAgrupacion1.AgrupacionIdList.Count == 0)
                                this.TrabajadoresEspiritbarButtonItem.Enabled = false;

                            // Obj is expected to be a dictionary with the keys NOMBRES_IMPUESTOS,
                            // FACTURAS_IMPUESTOS, VIGENTES_LIST and CANCELADOS_LIST. A missing key
                            // throws KeyNotFoundException. If Obj is not such a dictionary, states
                            // is null and the indexer throws. Either way the outer catch reports
                            // the error.
                            var states = e.Response.Obj as Dictionary<string, object>;

                            // Merge adds the incoming rows into the form-level tables instead of
                            // replacing them. A null table produced by the as cast makes Merge
                            // throw.
                            dtNombresImpuestos.Merge(states["NOMBRES_IMPUESTOS"] as DataTable);
                            dtFacturasImpuestos.Merge(states["FACTURAS_IMPUESTOS"] as DataTable);

                            // Each row of the tax-name table becomes one grid column, and the IMP
                            // value is used as field name, name and caption.
                            if (dtNombresImpuestos != null && dtNombresImpuestos.Rows.Count > 0)
                            {
                                foreach (DataRow row in dtNombresImpuestos.Rows)
                                {
                                    string RetencionTraslado = row["IMP"].ToString();
                                    int RetencionTrasladoIndex = 0;
                                    // Searches the existing columns from the end for one with the
                                    // same field name. A column left by an earlier run is then
                                    // removed before the new one is added.
                                    foreach (GridColumn col in ImportGrid1View.Columns.Reverse())
                                    {
                                        if (RetencionTraslado == col.FieldName)
                                        {
                                            RetencionTrasladoIndex = col.AbsoluteIndex;
                                            break;
                                        }
                                    }
                                    if (RetencionTrasladoIndex != 0)
                                        ImportGrid1View.Columns.RemoveAt(RetencionTrasladoIndex);
                                    // The new column is unbound and decimal, so its cell values
                                    // come from ImportGrid1View_CustomUnboundColumnData. It is
                                    // shown as currency with two decimals ("c2"), and its footer
                                    // sums the column.
                                    var columna = ImportGrid1View.Columns.AddField(RetencionTraslado);
                                    columna.Name = RetencionTraslado;
                                    columna.Caption = RetencionTraslado;
                                    columna.Visible = true;
                                    columna.FieldName = RetencionTraslado;
                                    columna.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                                    columna.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                    columna.DisplayFormat.FormatString = "c2";
                                    columna.SummaryItem.FieldName = columna.FieldName;
                                    columna.SummaryItem.DisplayFormat = "{0:C}";
                                    columna.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                                    ImportGrid1View.CustomUnboundColumnData += ImportGrid1View_CustomUnboundColumnData;

                                    // columnasNuevas collects the field names of every tax column
                                    // added here.
                                    columnasNuevas.Add(columna.FieldName);
                                }
                            }

                            // The incoming lists are appended to the form-level accumulators. Null
                            // or empty lists are skipped.
                            var vigeList = states["VIGENTES_LIST"] as List<CLS_gMaestraInfo>;
                            var cancList = states["CANCELADOS_LIST"] as List<CLS_gMaestraInfo>;
                            if ((vigeList != null) && (vigeList.Count > 0))
                                m_gMaestraVigeList.AddRange(vigeList);
                            if ((cancList != null) && (cancList.Count > 0))
                                m_gMaestraCancList.AddRange(cancList);

                            // m_gMaestraList is rebuilt on every FINISHED from both accumulators,
                            // so only the status filter decides which accumulated records are
                            // shown.
                            m_gMaestraList = new List<CLS_gMaestraInfo>();

                            if (m_gMaestraVigeList != null && m_gMaestraVigeList.Count > 0)
                            {
                                // An empty EstatusList means no status filter. Otherwise current
                                // records are used only when "Vigente" is chosen. FindAll keeps
                                // only records with ID greater than zero and returns a new list,
                                // so the AddRange below leaves m_gMaestraVigeList unchanged.
                                if (ctrL_GeneralAgrupacion1.EstatusList.Count == 0 || ctrL_GeneralAgrupacion1.EstatusList.Contains("Vigente"))
                                {
                                    m_gMaestraList = m_gMaestraVigeList.FindAll(x => x.ID > 0);
                                }

                            }
                            if (m_gMaestraCancList != null && m_gMaestraCancList.Count > 0)
                            {
                                // Cancelled records are added under the same rule with
                                // "Cancelado". For example, EstatusList = {"Cancelado"} skips the
                                // current records, so the list holds only cancelled ones.
                                if (ctrL_GeneralAgrupacion1.EstatusList.Count == 0 || ctrL_GeneralAgrupacion1.EstatusList.Contains("Cancelado"))
                                    m_gMaestraList.AddRange(m_gMaestraCancList);
                            }

                            // Sorts by ID ascending. Because FindAll keeps list order, records
                            // inside each grouping below also come out in ID order.
                            m_gMaestraList.Sort(delegate (CLS_gMaestraInfo x, CLS_gMaestraInfo y) { return (x.ID.CompareTo(y.ID)); });

                            // Records are bound only when at least one record exists and at least
                            // one grouping is selected. Otherwise the grid keeps the null
                            // DataSource set above.
                            if (m_gMaestraList != null && m_gMaestraList.Count > 0 && ctrL_GeneralAgrupacion1.AgrupacionIdList != null && ctrL_GeneralAgrupacion1.AgrupacionIdList.Count > 0)
                            {
                                Cursor = Cursors.WaitCursor;
                                string origenCrono = string.Empty;

                                // Clears the checkmarks before the new list is bound, so earlier
                                // checks do not carry over to different rows.
                                TempGridCheckMarkSelection.ClearSelection();

                                List<CLS_gMaestraInfo> endList = new List<CLS_gMaestraInfo>();

                                ctrL_GeneralAgrupacion1.AgrupacionIdList.Reverse();

                                foreach (int Agrupacion in ctrL_GeneralAgrupacion1.AgrupacionIdList)
                                {
                                    // Output is built grouping by grouping. A record whose
                                    // AgrupacionId is not in the list is left out, and the list's
                                    // order decides the order of the groups in endList.
                                    var tempgMaestraList = m_gMaestraList.FindAll(x => x.AgrupacionId == Agrupacion);
                                    if (tempgMaestraList != null && tempgMaestraList.Count > 0)
                                    {
                                        foreach (CLS_gMaestraInfo maestraInfo in tempgMaestraList)
                                        {
                                            // Because this runs for every record, the button ends
                                            // up enabled only if the last record processed is a
                                            // payroll receipt of type "egreso". Origen is trimmed,
                                            // but TipoComprobante is compared exactly and
                                            // case-sensitively.
                                            if (maestraInfo.Origen.Trim() == "Recibos de Nómina" && string.Equals(maestraInfo.TipoComprobante, "egreso"))
                                            {
                                                TrabajadoresEspiritbarButtonItem.Enabled = true;
                                            }
                                            else
                                            {
                                                TrabajadoresEspiritbarButtonItem.Enabled = false;
                                            }

                                            // SeConvirtioMXN marks a record whose Total, Subtotal,
                                            // Iva and Descuento have already gone through
                                            // ToCurrency. The accumulators keep the same objects
                                            // across runs, and this flag stops a second
                                            // conversion.
                                            if (!maestraInfo.SeConvirtioMXN)
                                            {
                                                maestraInfo.Total = ToCurrency(maestraInfo.Total, maestraInfo);
                                                maestraInfo.Subtotal = ToCurrency(maestraInfo.Subtotal, maestraInfo);
                                                maestraInfo.Iva = ToCurrency(maestraInfo.Iva, maestraInfo);
                                                maestraInfo.Descuento = ToCurrency(maestraInfo.Descuento, maestraInfo);
                                                maestraInfo.SeConvirtioMXN = true;
                                            }

                                            endList.Add(maestraInfo);

                                            // After the loop origenCrono holds the Origen of the
                                            // last record added, and that value chooses the layout
                                            // passed to verifyGridLayout.
                                            origenCrono = maestraInfo.Origen;
                                            var tempTipoComp = maestraInfo.TipoComprobante.Trim().ToUpper();
                                        }
                                    }
                                }


                                // No comentar esta linea de código
                                if (!string.IsNullOrEmpty(origenCrono))
                                    verifyGridLayout(origenCrono);

                                // Binding happens after verifyGridLayout has adjusted the layout,
                                // so the rows display under the layout of that last origin.
                                this.ImportGrid2Control1.DataSource = endList;

                                this.ImportGrid1View.ExpandAllGroups();
                            }
                            // Runs whether or not records were bound. With ImportEspirit on, only
                            // the workers button is made visible. With it off, both the export and
                            // the workers buttons are hidden.
                            if (CurrentSettings.ImportEspirit)
                            {
                                TrabajadoresEspiritbarButtonItem.Visibility = BarItemVisibility.Always;
                            }
                            else
                            {
                                ExportarEspiritbarButtonItem.Visibility = BarItemVisibility.Never;
                                TrabajadoresEspiritbarButtonItem.Visibility = BarItemVisibility.Never;
                            }
                        }
                        catch(Exception ex)
                        {

                            throw ex;
                        }
                        finally
                        {
                            // Runs whether the block succeeded or threw: it re-enables handlers,
                            // clears the status, re-enables the grouping control's pivot and hides
                            // the splash. Any exception then continues to the outer catch.
                            bEnableEvents = true;
                            SetProgramMessage(string.Empty);
                            ctrL_GeneralAgrupacion1.pivot.Enabled = true;
                            LoadingSplash.Hide();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                SetProgramMessage(string.Empty);
                LoadingSplash.Hide();
                MessageBox.Show(string.Format("Callback_GralCallBack2: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                bEnableEvents = true;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the grouping dialog xANC140010 for the checked rows. The guard flag goes from true
        /// to false, so further clicks are ignored until the finally block sets it back.
        /// </summary>
        private void AgrupacionBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = !bEnableEvents;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    if (TempGridCheckMarkSelection != null)
                    {
                        if (TempGridCheckMarkSelection.SelectedCount > 0)
                        {

                            List<CLS_gMaestraInfo> gMaestraList = new List<CLS_gMaestraInfo>();
                            // GetSelectedRow results go through an as cast. Any row that is not a
                            // CLS_gMaestraInfo adds a null entry, so Count equals the number of
                            // checked rows.
                            for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                                gMaestraList.Add(TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo);
                            if (gMaestraList.Count > 0)
                            {
                                using (var gForm = new Forms.xANC140010())
                                {
                                    if (m_objConfig.MonitoreoUSR)
                                    {
                                        BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.USUARIO_INFORMATION, $"Se intenta cambiar agrupación en {NombreReporte} {resultado}", NameForm, CLS_OptionTypeInfo.eMinetraElement.MINETRA_FORM, "Agrupar", NombreReporte);
                                    }
                                    gForm.gMaestraInfoList = gMaestraList;
                                    gForm.CurrentSettings = this.CurrentSettings;
                                    // The dialog receives the records and the settings and blocks
                                    // until it is closed, and using disposes it afterwards. The
                                    // checkmarks are then cleared, but the data is not reloaded
                                    // here.
                                    gForm.ShowDialog();

                                }
                               
                                TempGridCheckMarkSelection.ClearSelection();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Moves the checked records to another fiscal year through xANC150010. The confirmation
        /// appears only when something is checked, because the &amp;&amp; stops at the
        /// SelectedCount test.
        /// </summary>
        private void CambiarañoBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = !bEnableEvents;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    if (TempGridCheckMarkSelection != null)
                    {
                        if (TempGridCheckMarkSelection.SelectedCount > 0 && MessageBox.Show("Confirma que desea mover los registros seleccionados a otro ejercicio?", "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {

                            List<CLS_gMaestraInfo> gMaestraList = new List<CLS_gMaestraInfo>();
                            for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                                gMaestraList.Add(TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo);

                            // The log entry is written before the dialog opens, so it records the
                            // attempt even if the dialog is cancelled.
                            if (m_objConfig.MonitoreoUSR)
                            {
                                BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.USUARIO_INFORMATION, $"Se intenta cambiar  a otro ejercicio los registros en {NombreReporte} {resultado}", NameForm, CLS_OptionTypeInfo.eMinetraElement.MINETRA_FORM, "Cambiar mes o año", NombreReporte);
                            }
                            if (gMaestraList.Count > 0)
                            {
                                using (var gForm = new Forms.xANC150010())
                                {
                                    gForm.gMaestraInfoList = gMaestraList;
                                    gForm.gMaestraBal = CurrentSettings.m_gMaestraBAL;
                                    gForm.CurrentSatellite = this.CurrentSatellite;
                                    gForm.ShowDialog();
                                }
                                // reloadData runs after the dialog closes, whatever the dialog's
                                // result.
                                this.reloadData();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Switches the preview rows of ImportGrid1View on or off. This handler does not check
        /// bEnableEvents.
        /// </summary>
        private void ShowInfobarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.ImportGrid1View.OptionsView.ShowPreview)
                this.ImportGrid1View.OptionsView.ShowPreview = false;
            else
                this.ImportGrid1View.OptionsView.ShowPreview = true;
        }

        /// <summary>
        /// Cancels the checked documents one by one. The condition excludes IsSelectedAll, so when
        /// every row is checked nothing happens and no prompt appears.
        /// </summary>
        private void CancelarbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = !bEnableEvents;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0 && !TempGridCheckMarkSelection.IsSelectedAll && MessageBox.Show("Confirma que desea cancelar los documentos seleccionados?", "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                        {
                            CLS_gMaestraInfo maestraInfo = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
                            if (maestraInfo != null)
                            {

                                // The flags are set on the in-memory object before
                                // CancelOnSatellite saves it. If the call returns false, the
                                // object still shows as cancelled until the search reruns.
                                maestraInfo.Cancelado = true;
                                maestraInfo.Informacion = "Cancelado";
                                maestraInfo.FechaCambioEstatus = DateTime.Now;
                                bool isProcessOk = CurrentSettings.m_gMaestraBAL.CancelOnSatellite(maestraInfo, CurrentSettings.FieldsMaestra);
                                if (isProcessOk)
                                {
                                    if (CurrentSatellite == SatelliteType.AuditaNET)
                                    {
                                        // The logged file name is Serie followed by Folio and
                                        // ".xml". For example, Serie "A" and Folio 15 give
                                        // "A15.xml".
                                        Guardata.Core.BusinessLayer.CLS_BitacoraBAL.PushBitacora("Canceladas", string.Format("{0}{1}.xml", maestraInfo.Serie, maestraInfo.Folio), "", 0, "Cancelada OK", maestraInfo.Origen, "");
                                    }
                                    else
                                    {
                                        Guardata.Core.BusinessLayer.CLS_BitacoraBAL.PushBitacora("Canceladas", string.Format("{0}{1}.xml", maestraInfo.Serie, maestraInfo.Folio), "", 0, "Cancelada OK", maestraInfo.Origen, "");

                                    }
                                    // The user-monitoring entry is written per document, and only
                                    // after a successful cancel.
                                    if (m_objConfig.MonitoreoUSR) {

                                        BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.USUARIO_INFORMATION, $"Se intenta cancelar {maestraInfo.Serie}{maestraInfo.Folio}.xml", NameForm, CLS_OptionTypeInfo.eMinetraElement.MINETRA_FORM, "Cancelar", NombreReporte);
                                    }
                                }
                            }
                        }
                        // PerformClick runs the search button's handler synchronously. The flag is
                        // true only for that call and false again afterwards, and the finally
                        // block sets it back to true.
                        bEnableEvents = true;
                        SearchSimpleButton.PerformClick();
                        bEnableEvents = false;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Infromación", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }


        }

        /// <summary>
        /// Subscribed to the DataSet's relation collection, so it runs as ReadXml infers each
        /// relation. It appends the counter to the child table and relation names so each gets a
        /// distinct suffix. For example, the first child table "T" becomes "T0" and the next
        /// relation's child gets "1".
        /// </summary>
        private void Relations_CollectionChanged(object sender, System.EventArgs e)
        {
            DataRelation dr = (DataRelation)((System.ComponentModel.CollectionChangeEventArgs)e).Element;
            dr.ChildTable.TableName += DataSetCounter.ToString();
            dr.RelationName += DataSetCounter.ToString();
            DataSetCounter++;
        }

        /// <summary>
        /// Checks each checked invoice's status with SAT and updates the local cancelled flag where
        /// the two disagree. With no selection it throws into its own catch, which shows the
        /// message. The finally block always clears the selection and reruns the search.
        /// </summary>
        private void ValidarVsSATBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The counters track records SAT reports as cancelled, records already cancelled
                // locally, and SAT answers that are neither VIGENTE nor CANCELADO.
                int counterCanceladas = 0;
                int counterCanceladasSistema = 0;
                int counterNoEncontrados = 0;

                if(TempGridCheckMarkSelection.SelectedCount == 0)
                {
                    throw new Exception("No se ha seleccionado ningún comprobante para validar.");
                }

                Guardata.Core.BusinessLayer.CLS_ComprobanteBAL s = new Guardata.Core.BusinessLayer.CLS_ComprobanteBAL();
                for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                {
                    // The wait form is opened once and its text is updated for each record.
                    // DoEvents pumps window messages so the form repaints during this synchronous
                    // loop, which also lets other queued UI events run.
                    if (!splashScreenManager1.IsSplashFormVisible)
                        splashScreenManager1.ShowWaitForm();
                    splashScreenManager1.SetWaitFormDescription(string.Format("Validando {0} de {1}", (i + 1).ToString(), TempGridCheckMarkSelection.SelectedCount.ToString()));
                    Application.DoEvents();

                    CLS_gMaestraInfo maestraInfo = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
                    if (maestraInfo != null)
                    {
                        // Counts records that were already cancelled locally before asking SAT.
                        if (maestraInfo.Cancelado)
                        {
                            counterCanceladasSistema++;
                        }

                        // The XML is fetched by ID. An empty or null XML takes the else branch: no
                        // SAT call is made, and the record is not added to counterNoEncontrados.
                        maestraInfo.XML = CurrentSettings.m_gMaestraBAL.GetXML(maestraInfo.ID);
                        bool EstatusCancelado = true;
                        double total = Math.Abs(maestraInfo.Total);
                        //Quitar el identificador de abonos
                        string uuid = maestraInfo.uuid;
                        if (!string.IsNullOrEmpty(maestraInfo.XML))
                        {

                            /*
                             Verificar si existe el nodo conceptos
                             */
                            XmlDocument docXml = new XmlDocument();
                            var dataSet = new DataSet();
                            docXml.LoadXml(maestraInfo.XML);
                            XmlNodeReader r;
                            XmlNode rootNode = docXml.DocumentElement;
                            //Removemos el conceptos porque genera errores al leer el xml con readxml
                            foreach(XmlNode childNode in rootNode.ChildNodes) { 
                                if(childNode.Name.ToString().Contains("cfdi:Conceptos") && childNode.HasChildNodes)
                                {
                                    rootNode.RemoveChild(childNode);
                                    break;
                                }
                            }
                            Guardata.Core.BusinessLayer.CLS_IoXMLBAL helper = new Guardata.Core.BusinessLayer.CLS_IoXMLBAL();
                            //Verificar si existe complementos, si existe no queremos que el readxml intente leerlo
                            var addendaNode = helper.GetAddendaNode(docXml.InnerXml);
                            if (addendaNode != null)
                            {
                                //Se puede hacer el proceso pues existe addenda en el xml
                                var parentNode = addendaNode.ParentNode;
                                var ownerDoc = parentNode.OwnerDocument;
                                parentNode.RemoveChild(addendaNode);
                                var w = new XmlTextWriter(new StringWriter());
                                // write the document to the XmlTextWriter
                                ownerDoc.WriteTo(w);
                                r = new XmlNodeReader(parentNode);
                               
                            }
                            else
                            {
                                //no hacer nada (seleccionar todo el nodo del xml)
                                r = new XmlNodeReader(docXml);
                            }

                            // The counter is reset so suffixes start at 0 for every document. The
                            // handler is attached to this new DataSet before ReadXml so that
                            // relations created while reading are renamed.
                            DataSetCounter = 0;
                            dataSet.Relations.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(Relations_CollectionChanged);
                            dataSet.ReadXml(r);
                            // The amount sent to SAT is the "total" value in the first row of the
                            // first table, parsed with the current culture. A missing column or an
                            // unparsable value throws to the outer catch, which stops the loop, so
                            // the remaining records are not validated.
                            var total2 = Convert.ToDouble(dataSet.Tables[0].Rows[0]["total"].ToString());
                            // A UUID is 36 characters. Longer values have a trailing dash plus one
                            // to five digits removed. For example, a 36-character UUID followed by
                            // "-3" (38 characters) is sent as the plain 36-character UUID.
                            uuid = maestraInfo.uuid.Length > 36 ? System.Text.RegularExpressions.Regex.Replace(maestraInfo.uuid, "-[0-9]{1,5}$", "") : maestraInfo.uuid;
                            if (m_objConfig.MonitoreoUSR)
                            {
                                string filtros = $"con los siguientes filtros: Año = {AnioSpinEdit.EditValue} Mes = {MonthComboBoxEdit.Text} Origen = {maestraInfo.Origen} Tipo comprobante = {maestraInfo.TipoComprobante}";
                                BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.USUARIO_INFORMATION, $"Se valida contra sat el uuid: {uuid} {filtros}", NameForm, CLS_OptionTypeInfo.eMinetraElement.MINETRA_FORM, "`Validar VS SAT", NombreReporte);
                            }
                            // EstatusAnteSAT receives the issuer and receiver RFCs, the parsed
                            // total and the cleaned UUID, and returns a status string that is
                            // tested below.
                            var validacion = s.EstatusAnteSAT(maestraInfo.RFCEmisor, maestraInfo.RFCReceptor, total2, uuid);

                            // Any answer other than VIGENTE or CANCELADO is counted as not found
                            // and causes no update.
                            if (validacion != "VIGENTE" && validacion != "CANCELADO")
                            {
                                counterNoEncontrados++;
                            }

                            if (validacion == "VIGENTE" || validacion == "CANCELADO")
                            {
                                // EstatusCancelado is true when SAT answers VIGENTE and false when
                                // it answers CANCELADO.
                                EstatusCancelado = (validacion == "VIGENTE");

                                if (!EstatusCancelado)
                                {
                                    counterCanceladas++;
                                }

                                // Equality here means the local flag disagrees with SAT. For
                                // example, SAT CANCELADO gives EstatusCancelado false. A record
                                // with Cancelado false then matches and becomes Cancelado true
                                // with Informacion "Cancelado".
                                if (maestraInfo.Cancelado == EstatusCancelado)
                                {
                                    maestraInfo.Cancelado = !EstatusCancelado;
                                    maestraInfo.Informacion = (EstatusCancelado) ? "Documento Válido" : "Cancelado";
                                    var procesoOK = CurrentSettings.m_gMaestraBAL.CancelOnSatellite(maestraInfo, CurrentSettings.FieldsMaestra);
                                    if (procesoOK)
                                    {
                                        splashScreenManager1.SetWaitFormDescription(string.Format("Guardando Estatus de Factura {0} de {1}", (i + 1).ToString(), TempGridCheckMarkSelection.SelectedCount.ToString()));
                                        Application.DoEvents();
                                    }
                                }
                            }
                        }
                        else
                        {
                            splashScreenManager1.SetWaitFormDescription(string.Format("No se encontró Factura {0} de {1}", (i + 1).ToString(), TempGridCheckMarkSelection.SelectedCount.ToString()));
                            Application.DoEvents();
                        }
                    }
                }

                if (splashScreenManager1.IsSplashFormVisible)
                    splashScreenManager1.CloseWaitForm();

                // Builds the summary from the three counters and shows it after every record has
                // been processed.
                string mensajeVisual = string.Format("El proceso de validación ha finalizado, se encontraron: {0}", Environment.NewLine);
                mensajeVisual = string.Format("{0}{1} comprobantes cancelados en SAT.{2}", mensajeVisual, counterCanceladas, Environment.NewLine);
                mensajeVisual = string.Format("{0}{1} comprobantes cancelados en el Sistema.{2}", mensajeVisual, counterCanceladasSistema, Environment.NewLine);
                mensajeVisual = string.Format("{0}{1} comprobantes NO encontrados en el SAT.{2}{2}", mensajeVisual, counterNoEncontrados, Environment.NewLine);

                mensajeVisual = string.Format("{0}Los comprobantes han sido actualizados en base a la información del SAT, de la siguiente manera: {1}", mensajeVisual, Environment.NewLine);
                mensajeVisual = string.Format("{0}{1} comprobantes cancelados en SAT.{2}", mensajeVisual, counterCanceladas, Environment.NewLine);
                mensajeVisual = string.Format("{0}{1} comprobantes cancelados en el Sistema.{2}", mensajeVisual, counterCanceladas, Environment.NewLine);
                MessageBox.Show(mensajeVisual, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Informacion ", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Runs after success or error: clears the checkmarks and status, restores the flag
                // and cursor, closes the wait form if it is still open, and refreshes the grid
                // through the search button.
                TempGridCheckMarkSelection.ClearSelection();
                SetProgramMessage(string.Empty);
                bEnableEvents = true;
                this.Cursor = Cursors.Default;
                if (splashScreenManager1.IsSplashFormVisible)
                    splashScreenManager1.CloseWaitForm();
                SearchbarButtonItem.PerformClick();
            }
        }

        #endregion

        /// <summary>
        /// Sends the IDs of the checked records, as strings, to DesmarcarPoliza. If that call
        /// throws, the log entry and the clearing of the selection are skipped, and the message
        /// names this handler.
        /// </summary>
        private void DesmarcarPolizaBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    if ((TempGridCheckMarkSelection != null) && (TempGridCheckMarkSelection.SelectedCount > 0))
                    {

                        List<String> idList = new List<string>();
                        for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                        {
                            CLS_gMaestraInfo maestraInfo = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
                            if (maestraInfo != null)
                                idList.Add(maestraInfo.ID.ToString());
                        }
                        this.CurrentSettings.m_gMaestraBAL.DesmarcarPoliza(idList);

                        if (m_objConfig.MonitoreoUSR)
                        {
                            BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.USUARIO_INFORMATION, "Se intenta desmarcar polizas", NameForm, CLS_OptionTypeInfo.eMinetraElement.MINETRA_FORM, "Desmarcar Poliza", NombreReporte);
                        }
                        TempGridCheckMarkSelection.ClearSelection();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"DesmarcarPolizaBarButtonItem_ItemClick: {ex.Message}");
                }
                finally
                {

                    SetProgramMessage("");
                    this.Cursor = Cursors.Default;
                    bEnableEvents = true;
                }
            }
        }

        /// <summary>
        /// Opens the groups form xANC290010 modally with the current satellite and settings. The
        /// guard flag blocks repeated clicks while the form is open.
        /// </summary>
        private void VerGruposBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {
                    if (m_objConfig.MonitoreoUSR)
                    {
                        BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.USUARIO_INFORMATION, "Se visualiza los grupos", NameForm, CLS_OptionTypeInfo.eMinetraElement.MINETRA_FORM, "`Ver grupos", NombreReporte);
                    }
                    var form=  new Forms.Grupos.xANC290010 { CurrentSatellite = CurrentSatellite, CurrentSettings = CurrentSettings };
                    form.ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"VerGruposBarButtonItem_ItemClick: {ex.Message}", "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                finally
                {
                    bEnableEvents = true;
                }
            }

        }
    }
}

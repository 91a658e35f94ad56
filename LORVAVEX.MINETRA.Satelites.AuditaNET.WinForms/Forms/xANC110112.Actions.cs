/*
 * Handles the completion callback of a background load and the ribbon actions that work on the
 * loaded documents. The callback takes progress steps from the worker. On "FINISHED" it merges the
 * tax tables, adds one summed currency column per tax name, and adds the current and cancelled
 * lists to what is already held. It then filters the combined list by status and group and
 * converts amounts once before binding it to the grid. Most ribbon handlers act on the rows
 * checked in TempGridCheckMarkSelection, open a dialog or call the business layer, then clear the
 * selection or run a search. bEnableEvents blocks re-entry: it is cleared on entry and set back in
 * finally. When MonitoreoUSR is set, each action also writes an audit entry.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPrinting;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using CLS_BitacoraInfo = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC110112 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Receives each progress report of the background load. The step name in StepCustom picks
        /// the branch, and steps other than ERROR, MESSAGE and FINISHED are ignored. The outer
        /// catch and finally apply to every step, so the cursor is reset to the default even after
        /// a plain MESSAGE report.
        /// </summary>
        private void Callback_GralCallBack2(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    // The worker failed: clear the status text, hide the splash and report
                    // MssgError. bEnableEvents is set back here because the FINISHED finally block
                    // does not run on this path.
                    case "ERROR":
                        this.SetProgramMessage(string.Empty);
                        this.LoadingSplash.Hide();
                        MessageBox.Show(string.Format("El proceso terminó con error: {0}", e.Response.MssgError), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.bEnableEvents = true;
                        break;
                    // Progress text only; the splash stays up and bEnableEvents stays false until
                    // ERROR or FINISHED arrives.
                    case "MESSAGE":
                        this.SetProgramMessage(e.Response.StrValue);
                        break;
                    case "FINISHED":
                        try
                        {
                            // Unbinds the grid first, so it stays empty if the grouping or status
                            // filters below leave nothing to show.
                            this.ImportGrid2Control1.DataSource = null;
                            if (this.ctrL_GeneralAgrupacion1.AgrupacionIdList.Count == 0)
                            {
                                this.TrabajadoresEspiritbarButtonItem.Enabled = false;
                            }


                            // The worker's result is a string-keyed dictionary. The indexer throws
                            // KeyNotFoundException for a missing key, which goes to the outer
                            // catch and shows a message.
                            Dictionary<string, object> dictionary = e.Response.Obj as Dictionary<string, object>;

                            // Merge adds the incoming rows to the tables already held by the form,
                            // so tax names and tax amounts build up across loads instead of being
                            // replaced.
                            dtNombresImpuestos.Merge(dictionary["NOMBRES_IMPUESTOS"] as DataTable);
                            dtFacturasImpuestos.Merge(dictionary["FACTURAS_IMPUESTOS"] as DataTable);

                            if (dtNombresImpuestos != null && dtNombresImpuestos.Rows.Count > 0)
                            {
                                // Each row of dtNombresImpuestos gives one tax name in its "IMP"
                                // column, and that name becomes a grid column with the same field
                                // name, caption and name.
                                foreach (var item in dtNombresImpuestos.Rows)
                                {
                                    GridColumn newCol;

                                    string fieldName = ((DataRow)item)["IMP"].ToString();

                                    int existingColIndex = 0;

                                    // Looks for an existing column with the same field name,
                                    // scanning from the end so the last match wins. An existing
                                    // column is dropped and re-created so that repeated loads do
                                    // not leave two columns for one tax.
                                    foreach (GridColumn column in this.ImportGrid1View.Columns.Reverse())
                                    {
                                        if (fieldName == column.FieldName)
                                        {
                                            existingColIndex = column.AbsoluteIndex;
                                            break;
                                        }
                                    }

                                    // Zero means "not found", so a matching column at absolute
                                    // index 0 is left in place and a second column is added next
                                    // to it.
                                    if (existingColIndex != 0)
                                    {
                                        this.ImportGrid1View.Columns.RemoveAt(existingColIndex);
                                    }

                                    newCol = this.ImportGrid1View.Columns.AddField(fieldName);
                                    newCol.Name = fieldName;
                                    newCol.Caption = fieldName;
                                    newCol.Visible = true;
                                    newCol.FieldName = fieldName;
                                    // The column is unbound and decimal. Its values come from
                                    // ImportGrid1View_CustomUnboundColumnData, and it shows
                                    // currency with two decimals and a currency-formatted sum in
                                    // the footer.
                                    newCol.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                                    newCol.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                                    newCol.DisplayFormat.FormatString = "c2";
                                    newCol.SummaryItem.FieldName = newCol.FieldName;
                                    newCol.SummaryItem.DisplayFormat = "{0:C}";
                                    newCol.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                                    // The unbound-data handler is subscribed once for each tax
                                    // name on every completed load, on top of any earlier
                                    // subscriptions.
                                    this.ImportGrid1View.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.ImportGrid1View_CustomUnboundColumnData);
                                    // Records the field name in columnasNuevas, so other code can
                                    // tell these generated columns apart from the designed ones.
                                    columnasNuevas.Add(newCol.FieldName);

                                }
                            }

                            // The current (VIGENTES_LIST) and cancelled (CANCELADOS_LIST)
                            // documents come as separate lists. A wrong type gives null through
                            // the as cast and is skipped below.
                            var lsmaestrainfo = dictionary["VIGENTES_LIST"] as List<CLS_gMaestraInfo>;
                            var lscanceinfo = dictionary["CANCELADOS_LIST"] as List<CLS_gMaestraInfo>;


                            if (lsmaestrainfo != null && lsmaestrainfo.Count > 0)
                            {
                                // Appends to the form's lists rather than replacing them, so
                                // documents from earlier loads stay in the lists.
                                this.m_gMaestraVigeList.AddRange(lsmaestrainfo);
                            }

                            
                            if (lscanceinfo != null && lscanceinfo.Count > 0)
                            {
                                this.m_gMaestraCancList.AddRange(lscanceinfo);
                            }


                            // Rebuilds the displayed list on each completion. An empty EstatusList
                            // means no status filter, so both current and cancelled documents are
                            // included. Otherwise only the statuses named in it ("Vigente",
                            // "Cancelado") are included.
                            this.m_gMaestraList = new List<CLS_gMaestraInfo>();
                            if (this.m_gMaestraVigeList != null && this.m_gMaestraVigeList.Count > 0 && (this.ctrL_GeneralAgrupacion1.EstatusList.Count == 0 || this.ctrL_GeneralAgrupacion1.EstatusList.Contains("Vigente")))
                            {
                                // FindAll returns a new list with only the current documents whose
                                // ID is positive. Cancelled documents are appended below without
                                // that ID check.
                                this.m_gMaestraList = this.m_gMaestraVigeList.FindAll((CLS_gMaestraInfo x) => x.ID > 0);
                            }

                            
                            if (this.m_gMaestraCancList != null && this.m_gMaestraCancList.Count > 0 && (this.ctrL_GeneralAgrupacion1.EstatusList.Count == 0 || this.ctrL_GeneralAgrupacion1.EstatusList.Contains("Cancelado")))
                            {
                                this.m_gMaestraList.AddRange(this.m_gMaestraCancList);
                            }


                            // Sorting by ID ascending mixes the current and cancelled rows into
                            // one ID order before they are split by group.
                            this.m_gMaestraList.Sort((CLS_gMaestraInfo x, CLS_gMaestraInfo y) => x.ID.CompareTo(y.ID));
                            
                            // The grid is only filled when at least one grouping id is chosen.
                            // With no grouping the grid stays unbound from the earlier step.
                            if (this.m_gMaestraList != null && this.m_gMaestraList.Count > 0 && this.ctrL_GeneralAgrupacion1.AgrupacionIdList != null && this.ctrL_GeneralAgrupacion1.AgrupacionIdList.Count > 0)
                            {
                                this.Cursor = Cursors.WaitCursor;
                                string origen = string.Empty;
                                string tipo = string.Empty;

                                this.TempGridCheckMarkSelection.ClearSelection();
                                List<CLS_gMaestraInfo> comprobantesList = new List<CLS_gMaestraInfo>();

                                this.ctrL_GeneralAgrupacion1.AgrupacionIdList.Reverse();



                                // Rows are added group by group in the order of AgrupacionIdList,
                                // and rows keep their ID order inside each group. A row whose
                                // AgrupacionId is not in the list is left out, and a grouping id
                                // listed twice adds its rows twice.
                                foreach (int Agrupacion in this.ctrL_GeneralAgrupacion1.AgrupacionIdList)
                                {
                                    List<CLS_gMaestraInfo> agrupacionList = this.m_gMaestraList.FindAll((CLS_gMaestraInfo x) => x.AgrupacionId == Agrupacion);

                                    if (agrupacionList != null && agrupacionList.Count > 0)
                                    {
                                        foreach (CLS_gMaestraInfo newRow in agrupacionList)
                                        {

                                            // The button is set by every row, so it ends up
                                            // enabled only if the last row visited is a "Recibos
                                            // de Nómina" document of type "egreso". The comparison
                                            // is exact and case-sensitive.
                                            if (newRow.Origen.Trim() == "Recibos de Nómina" && string.Equals(newRow.TipoComprobante, "egreso"))
                                            {
                                                this.TrabajadoresEspiritbarButtonItem.Enabled = true;
                                            }
                                            else
                                            {
                                                this.TrabajadoresEspiritbarButtonItem.Enabled = false;
                                            }

                                            // SeConvirtioMXN marks a row whose amounts have
                                            // already been passed through ToCurrency. The rows are
                                            // the same objects kept in the held lists, so without
                                            // this flag each reload would convert the same amounts
                                            // again.
                                            if (!newRow.SeConvirtioMXN)
                                            {
                                                newRow.Total = ToCurrency(newRow.Total, newRow);
                                                newRow.Subtotal = ToCurrency(newRow.Subtotal, newRow);
                                                newRow.Iva = ToCurrency(newRow.Iva, newRow);
                                                newRow.Descuento = ToCurrency(newRow.Descuento, newRow);
                                                newRow.SeConvirtioMXN = true;
                                            }

                                            comprobantesList.Add(newRow);

                                            // Only the last row's values survive the loop, so the
                                            // layout check below uses the Origen of the last
                                            // document added.
                                            origen = newRow.Origen;
                                            tipo = newRow.TipoComprobante.Trim().ToUpper();
                                        }
                                    }


                                }

                                if (!string.IsNullOrEmpty(origen))
                                {
                                    // Adjusts the grid layout for the source type of the documents
                                    // shown. It is skipped when no row was added or the last
                                    // Origen is empty.
                                    verifyGridLayout(origen);
                                }

                                this.ImportGrid2Control1.DataSource = comprobantesList;
                                this.ImportGrid1View.ExpandAllGroups();
                            }

                            // The ImportEspirit setting controls whether the workers button can be
                            // seen. When it is off, both related ribbon buttons are hidden,
                            // whatever enabled state was set above.
                            if (this.CurrentSettings.ImportEspirit)
                            {
                                this.TrabajadoresEspiritbarButtonItem.Visibility = BarItemVisibility.Always;
                            }
                            else
                            {
                                this.ExportarEspiritbarButtonItem.Visibility = BarItemVisibility.Never;
                                this.TrabajadoresEspiritbarButtonItem.Visibility = BarItemVisibility.Never;
                            }


                        }
                        catch (Exception ex2)
                        {
                            // Sends any failure on to the outer catch, which shows it in a message
                            // box. The finally block below runs first.
                            throw ex2;
                        }
                        finally
                        {
                            // Runs whether or not the load worked: it re-enables the handlers,
                            // clears the status text, unlocks the pivot control of the grouping
                            // control and hides the splash.
                            this.bEnableEvents = true;
                            this.SetProgramMessage(string.Empty);
                            this.ctrL_GeneralAgrupacion1.pivot.Enabled = true;
                            this.LoadingSplash.Hide();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                this.SetProgramMessage(string.Empty);
                this.LoadingSplash.Hide();
                MessageBox.Show(string.Format("Callback_GralCallBack2: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.bEnableEvents = true;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the regroup dialog for the checked rows. The rows are handed over as the same
        /// objects the grid shows, and the selection is cleared once the dialog closes. Nothing is
        /// reloaded here.
        /// </summary>
        private void AgrupacionBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                // Blocks re-entry while the dialog is open. The finally block sets the flag back
                // even if building the list or the dialog throws.
                this.bEnableEvents = !this.bEnableEvents;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    if (this.TempGridCheckMarkSelection != null && this.TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        var newCfdiList = new List<CLS_gMaestraInfo>();

                        for (int i = 0; i < this.TempGridCheckMarkSelection.SelectedCount; i++)
                        {
                            // Rows that are not CLS_gMaestraInfo are added as null, so the count
                            // check below only guards against an empty selection.
                            newCfdiList.Add(this.TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo);
                        }

                        if (newCfdiList.Count > 0)
                        {
                            using (xANC140010 frmxANC14 = new xANC140010())
                            {

                                // The audit entry is written each time the dialog is opened,
                                // before the user confirms anything in it.
                                if (m_objConfig.MonitoreoUSR == true)
                                {
                                    BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.EXECUTION, "Se intenta cambiar agrupación en " + NombreReporte + " " + resultado, NameForm, CLS_OptionTypeInfo.eMinetraElement.Option, "Agrupar", NombreReporte);
                                }

                                frmxANC14.gMaestraInfoList = newCfdiList;
                                frmxANC14.CurrentSettings_BCI = this.CurrentSettings;
                                frmxANC14.ShowDialog();
                            }

                            this.TempGridCheckMarkSelection.ClearSelection();
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }


        /// <summary>
        /// Moves the checked rows to another fiscal period after the user confirms. The dialog gets
        /// the rows, the business layer object and the satellite type, and the data is reloaded
        /// afterwards so moved rows leave the current view.
        /// </summary>
        private void CambiarañoBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = !this.bEnableEvents;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    // The confirmation box is only shown when rows are checked, because && stops
                    // at the first false condition. Answering No skips the rest of the method.
                    if (this.TempGridCheckMarkSelection != null && this.TempGridCheckMarkSelection.SelectedCount > 0 && MessageBox.Show("Confirma que desea mover los registros seleccionados a otro ejercicio?", "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                    {
                        var newCfdiList = new List<CLS_gMaestraInfo>();

                        for (int i = 0; i < this.TempGridCheckMarkSelection.SelectedCount; i++)
                        {
                            newCfdiList.Add(this.TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo);
                        }

                        // The audit entry is written before the dialog runs, so it records the
                        // attempt and not the result.
                        if (m_objConfig.MonitoreoUSR == true)
                        {
                            BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.EXECUTION, "Se intenta cambiar  a otro ejercicio los registros en " + NombreReporte + " " + resultado, NameForm, CLS_OptionTypeInfo.eMinetraElement.Option, "Cambiar mes o año", NombreReporte);
                        }

                        if (newCfdiList.Count > 0)
                        {
                            using (xANC150010 frmxANC15 = new xANC150010())
                            {
                                frmxANC15.gMaestraInfoList = newCfdiList;
                                frmxANC15.gMaestraBal = this.CurrentSettings.m_gMaestraBAL;
                                frmxANC15.CurrentSatellite_BCI = this.CurrentSatellite;
                                frmxANC15.ShowDialog();
                            }

                            // Reloads after the dialog closes, however the dialog was closed, so
                            // the grid matches whatever the dialog saved.
                            this.reloadData();
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }
        
        /// <summary>
        /// Toggles the grid's preview rows, which show extra per-row information below each row.
        /// </summary>
        private void ShowInfobarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.ImportGrid1View.OptionsView.ShowPreview)
            {
                this.ImportGrid1View.OptionsView.ShowPreview = false;
            }
            else
            {
                this.ImportGrid1View.OptionsView.ShowPreview = true;
            }
        }

        /// <summary>
        /// Cancels the checked documents one by one after confirmation, then runs the search again
        /// to refresh the grid.
        /// </summary>
        private void CancelarbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = !this.bEnableEvents;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    // Does nothing when every row is checked (IsSelectedAll), so a bulk cancel of
                    // the whole grid is not offered through this button.
                    if (this.TempGridCheckMarkSelection != null && this.TempGridCheckMarkSelection.SelectedCount > 0 && !this.TempGridCheckMarkSelection.IsSelectedAll)
                    {
                        if (MessageBox.Show("Confirma que desea cancelar los documentos seleccionados?", "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                        {
                            for (int i = 0; i < this.TempGridCheckMarkSelection.SelectedCount; i++)
                            {
                                CLS_gMaestraInfo item = this.TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
                                if (item != null)
                                {
                                    // The in-memory row is marked cancelled before
                                    // CancelOnSatellite is called. If that call returns false, the
                                    // row keeps these values but gets no log entry.
                                    item.Cancelado = true;
                                    item.Informacion = "Cancelado";
                                    item.FechaCambioEstatus = DateTime.Now;
                                    if (this.CurrentSettings.m_gMaestraBAL.CancelOnSatellite(item, this.CurrentSettings.FieldsMaestra))
                                    {
                                        if (this.CurrentSatellite == xANC110112.SatelliteType.AuditaNET)
                                        {
                                            // A successful cancel logs the file name built from
                                            // Serie and Folio. For example, Serie "A" and Folio
                                            // "15" give "A15.xml".
                                            CLS_BitacoraBAL.PushBitacora("Canceladas", string.Format("{0}{1}.xml", item.Serie, item.Folio), "", 0, "Cancelada OK", item.Origen, "");
                                        }
                                        else
                                        {
                                            CLS_BitacoraBAL.PushBitacora("Canceladas", string.Format("{0}{1}.xml", item.Serie, item.Folio), "", 0, "Cancelada OK", item.Origen, "");
                                        }

                                        if (m_objConfig.MonitoreoUSR == true)
                                        {
                                            string mensaje = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", AnioSpinEdit.EditValue, MonthComboBoxEdit.Text, item.Origen, item.TipoComprobante);
                                            BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.EXECUTION, "Se intenta cancelar " + string.Format("{0}{1}.xml", item.Serie, item.Folio), NameForm, CLS_OptionTypeInfo.eMinetraElement.Option, "Cancelar", NombreReporte);
                                        }

                                    }
                                }
                            }
                            // Sets the flag to true for a moment so that PerformClick can run the
                            // search, in case that handler checks bEnableEvents like the ones
                            // here. The flag is then set back to false until the finally block.
                            this.bEnableEvents = true;
                            this.SearchSimpleButton.PerformClick();
                            this.bEnableEvents = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Infromación", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Gives unique names to the tables and relations that DataSet.ReadXml creates. XML with
        /// repeated element names under different parents would otherwise produce clashing names.
        /// DataSetCounter is appended and then increased. For example, with the counter at 0 a
        /// child table "Concepto" becomes "Concepto0" and the next relation gets suffix 1. The
        /// counter is reset before each read.
        /// </summary>
        private void Relations_CollectionChanged(object sender, EventArgs e)
        {
            // Assumes the event argument is a CollectionChangeEventArgs whose Element is a
            // DataRelation. Otherwise the cast throws or relation is null and the next line
            // throws.
            DataRelation relation = ((System.ComponentModel.CollectionChangeEventArgs)e).Element as DataRelation;
            relation.ChildTable.TableName = relation.ChildTable.TableName + DataSetCounter.ToString();
            relation.RelationName = relation.RelationName + DataSetCounter.ToString();
            DataSetCounter++;
        }

        /// <summary>
        /// Checks each checked document against the status returned by EstatusAnteSAT and stores
        /// any change. It counts documents already cancelled in the system, those cancelled
        /// according to the service, and those the service did not recognise. The grid is refreshed
        /// by a search at the end.
        /// </summary>
        private void ValidarVsSATBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                int cancelados = 0;
                int nocancelados = 0;
                int noencontrados = 0;
                // An empty selection throws at once. The catch shows the text, and the finally
                // block still runs the search.
                if (TempGridCheckMarkSelection.SelectedCount == 0)
                {
                    throw new Exception("No se ha seleccionado ningún comprobante para validar.");
                }
                CLS_ComprobanteBAL oCLS_ComprobanteBAL = new CLS_ComprobanteBAL();
                for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                {
                    // Shows the wait form on the first pass and updates its text with "i of n".
                    // DoEvents lets the UI redraw during this long synchronous loop.
                    if (!splashScreenManager1.IsSplashFormVisible)
                    {
                        splashScreenManager1.ShowWaitForm();
                    }
                    splashScreenManager1.SetWaitFormDescription(string.Format("Validando {0} de {1}", (i + 1).ToString(), TempGridCheckMarkSelection.SelectedCount.ToString()));
                    Application.DoEvents();

                    CLS_gMaestraInfo gMaestraInfo = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
                    if (gMaestraInfo != null)
                    {
                        // Counts documents already marked cancelled in the system, before the
                        // service is asked.
                        if (gMaestraInfo.Cancelado) nocancelados++;
                        // Loads the stored XML by ID. A row with no XML only gets a "not found"
                        // message in the splash and is not counted.
                        gMaestraInfo.XML = CurrentSettings.m_gMaestraBAL.GetXML(gMaestraInfo.ID);
                        if (!(string.IsNullOrEmpty(gMaestraInfo.XML)))
                        {
                            #region Obtengo la factura timbrada
                            XmlDocument doc = new XmlDocument();
                            DataSet ds = new DataSet();
                            doc.LoadXml(gMaestraInfo.XML);
                            XmlReader reader;
                            //Elimino AddendaNode
                            var CLS_IoXMLBAL = new CLS_IoXMLBAL();
                            // When an addenda node is present it is removed from its parent, and
                            // reading starts at that parent node rather than the whole document.
                            // Otherwise the whole document is read.
                            var AddendaNode = CLS_IoXMLBAL.GetAddendaNode(doc.InnerXml);
                            if (AddendaNode != null)
                            {

                                var parentNode = AddendaNode.ParentNode;
                                var parentDoc = parentNode.OwnerDocument;
                                parentNode.RemoveChild(AddendaNode);
                                XmlTextWriter writer = new XmlTextWriter(new StringWriter());
                                parentDoc.WriteTo(writer);
                                reader = new XmlNodeReader(parentNode);
                            }
                            else
                            {
                                reader = new XmlNodeReader(doc);
                            }
                            // Resets the suffix counter so table and relation names in this
                            // DataSet start again from 0.
                            DataSetCounter = 0;
                            ds.Relations.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(this.Relations_CollectionChanged);
                            ds.ReadXml(reader);
                            #endregion
                            double monto = Math.Abs(gMaestraInfo.Total);
                            string uuid = gMaestraInfo.uuid;
                            // The amount sent for the check is taken from the XML, not the stored
                            // Total. It is the "total" column of the first row of the first table
                            // that ReadXml built. A missing column or empty table throws and ends
                            // the whole run.
                            monto = Convert.ToDouble(ds.Tables[0].Rows[0]["total"].ToString());
                            // A stored UUID longer than the standard 36 characters has a trailing
                            // hyphen and one to five digits removed. For example, a 36-character
                            // UUID with "-2" appended (38 characters) is cut back to 36.
                            uuid = gMaestraInfo.uuid.Length > 36 ? Regex.Replace(gMaestraInfo.uuid, @"-[0-9]{1,5}$", "") : gMaestraInfo.uuid;
                            if (m_objConfig.MonitoreoUSR == true)
                            {
                                string mensaje = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", AnioSpinEdit.EditValue, MonthComboBoxEdit.Text, gMaestraInfo.Origen, gMaestraInfo.TipoComprobante);
                                BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.EXECUTION, "Se valida contra sat el uuid: " + uuid + " " + mensaje, NameForm, CLS_OptionTypeInfo.eMinetraElement.Option, "`Validar VS SAT", NombreReporte);
                            }
                            // The check uses the issuer RFC, the receiver RFC, the amount from the
                            // XML and the trimmed UUID, and returns a status string. Any value
                            // other than "VIGENTE" or "CANCELADO" counts as not found and changes
                            // nothing.
                            string cfdiValido = oCLS_ComprobanteBAL.EstatusAnteSAT(gMaestraInfo.RFCEmisor, gMaestraInfo.RFCReceptor, monto, uuid);
                            if (!new string[]
                            {
                                "VIGENTE",
                                "CANCELADO"
                            }.Contains(cfdiValido))
                            {
                                noencontrados++;
                            }
                            if (new string[]
                            {
                                "VIGENTE",
                                "CANCELADO"
                            }.Contains(cfdiValido))
                            {
                                bool esVigente = cfdiValido == "VIGENTE";
                                if (!esVigente)
                                {
                                    cancelados++;
                                }
                                // A row is only updated when the stored flag disagrees with the
                                // service. Stored Cancelado=false with "CANCELADO" gives
                                // esVigente=false, which equals the flag, so the row becomes
                                // cancelled. Stored true with "VIGENTE" gives esVigente=true,
                                // which also equals the flag, so the row is restored to valid.
                                if (gMaestraInfo.Cancelado == esVigente)
                                {
                                    gMaestraInfo.Cancelado = !esVigente;
                                    gMaestraInfo.Informacion = (esVigente ? "Documento Válido" : "Cancelado");
                                    // Saves the new status through the same CancelOnSatellite call
                                    // that the cancel button uses. Only a successful save changes
                                    // the splash text.
                                    if (this.CurrentSettings.m_gMaestraBAL.CancelOnSatellite(gMaestraInfo, this.CurrentSettings.FieldsMaestra))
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
                {
                    splashScreenManager1.CloseWaitForm();
                }
                // Builds the summary from the counters collected in the loop and shows it after
                // the wait form is closed.
                string sMessage = $"El proceso de validación ha finalizado, se encontraron: {Environment.NewLine}";
                sMessage += $"{cancelados} comprobantes cancelados en SAT.{Environment.NewLine}";
                sMessage += $"{nocancelados} comprobantes cancelados en el Sistema.{Environment.NewLine}";
                sMessage += $"{noencontrados} comprobantes NO encontrados en el SAT.{Environment.NewLine}{Environment.NewLine}";
                sMessage += $"Los comprobantes han sido actualizados en base a la información del SAT, de la siguiente manera: {Environment.NewLine}";
                sMessage += $"{cancelados} comprobantes cancelados en SAT.{Environment.NewLine}";
                sMessage += $"{cancelados} comprobantes cancelados en el Sistema.{Environment.NewLine}";
                MessageBox.Show(sMessage, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "Informacion ", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                // Always clears the selection, resets the status, cursor and flag, closes the wait
                // form and runs a search. This way the grid shows any saved status changes even
                // after an error part-way through.
                this.TempGridCheckMarkSelection.ClearSelection();
                SetProgramMessage(string.Empty);
                bEnableEvents = true;
                Cursor = Cursors.Default;
                if (splashScreenManager1.IsSplashFormVisible)
                {
                    splashScreenManager1.CloseWaitForm();
                }
                this.SearchbarButtonItem.PerformClick();
            }
        }
        /// <summary>
        /// Sends the IDs of the checked rows to DesmarcarPoliza in a single call, as strings. Rows
        /// that are not CLS_gMaestraInfo are skipped. The selection is then cleared without
        /// reloading the grid.
        /// </summary>
        private void DesmarcarPolizaBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    if (this.TempGridCheckMarkSelection != null && this.TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        List<string> lskeys = new List<string>();

                        for (int i = 0; i < this.TempGridCheckMarkSelection.SelectedCount; i++)
                        {
                            CLS_gMaestraInfo tmpgMaestraInfo = this.TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
                            if (tmpgMaestraInfo != null)
                            {
                                lskeys.Add(tmpgMaestraInfo.ID.ToString());
                            }
                        }

                        // Called even if every checked row was skipped, in which case the key list
                        // is empty.
                        this.CurrentSettings.m_gMaestraBAL.DesmarcarPoliza(lskeys);

                        if (m_objConfig.MonitoreoUSR == true)
                        {
                            BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.EXECUTION, "Se intenta desmarcar polizas", NameForm, CLS_OptionTypeInfo.eMinetraElement.Option, "Desmarcar Poliza", NombreReporte);

                        }


                        this.TempGridCheckMarkSelection.ClearSelection();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("DesmarcarPolizaBarButtonItem_ItemClick: {0}", ex.Message));
                }
                finally
                {
                    this.SetProgramMessage("");
                    this.Cursor = Cursors.Default;
                    this.bEnableEvents = true;
                }
            }
        }


        /// <summary>
        /// Opens the groups dialog as a modal window and passes it the current satellite type and
        /// settings. The re-entry flag stays down until the dialog closes.
        /// </summary>
        private void VerGruposBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {

            if (this.bEnableEvents)
            {

                this.bEnableEvents = false;
                try
                {

                    if (m_objConfig.MonitoreoUSR == true)
                    {
                        BitacoraBAL.PushBitacora(PROCNASA.GLOBAL.gUsuario, CLS_BitacoraInfo.eType.EXECUTION, "Se visualiza los grupos", NameForm, CLS_OptionTypeInfo.eMinetraElement.Option, "`Ver grupos", NombreReporte);

                    }

                    var frmGrupos = new xANC290010() { CurrentSatellite_BCI = this.CurrentSatellite, CurrentSettings_BCI = this.CurrentSettings };
                    frmGrupos.ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("VerGruposBarButtonItem_ItemClick: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                finally
                {
                    this.bEnableEvents = true;
                }
            }
        }
    }

}

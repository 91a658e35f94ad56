/*
 * Ribbon-button handlers act on the invoice records (CLS_gMaestraInfo) that the user has
 * check-marked in the document grid through TempGridCheckMarkSelection. They cancel records, check
 * their status with the SAT, open the stored XML, PDF or cancellation acknowledgment, print a
 * report, unmark policies, hand one record back through session variables, or open an audit
 * window. Most handlers share the same pattern. They return at once while bEnableEvents is false,
 * set it false while they run, and set it back to true in finally. Many of them clear the grid's
 * check-mark selection when they finish, so each action starts from a fresh selection.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using System;
using System.Diagnostics;
using System.Resources;
using System.Data;
using System.Collections;
using System.Xml;
using System.IO;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.Guardata.Core;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms;
using System.ComponentModel.Design;
using DevExpress.XtraEditors.Repository;
using System.Security.Permissions;
using System.Security.Cryptography;
using LORVAVEX.MINETRA.CoreFoundation.eBook;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using DevExpress.XtraGrid;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms
{
    public partial class GuardataDocumentsForm : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Cancels the check-marked records one by one. Only records that CancelOnSatellite reports
        /// as updated get an entry in the "Canceladas" log.
        /// </summary>
        private void CancelBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The flag blocks a second click while this handler is still running. Turning it off
            // here is the same as setting it to false, because it is known to be true at this
            // point.
            if (!bEnableEvents)
                return;

            // Inhabilitar eventos
            bEnableEvents = !bEnableEvents;
            Cursor = Cursors.WaitCursor;

            // Any exception, including one raised partway through the loop, is shown to the user.
            // Records that were processed before the failure keep their changes.
            try
            {
                // All three conditions must hold before any record is touched: at least one row is
                // marked, the selection is not "select all", and the user answers Yes. If any one
                // fails, nothing is cancelled and no dialog result is used.
                if (TempGridCheckMarkSelection != null)
                {
                    if (TempGridCheckMarkSelection.SelectedCount > 0 && !TempGridCheckMarkSelection.IsSelectedAll && MessageBox.Show("Confirma que desea cancelar los documentos seleccionados?", "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        // actualizar estatus ("Cancelado") y fecha de cambio de estatus
                        // guardar en log

                        for (int i = 0, loopTo = TempGridCheckMarkSelection.SelectedCount - 1; i <= loopTo; i++)
                        {
                            // A row that is not a CLS_gMaestraInfo comes back as null from the
                            // "as" cast and is skipped.
                            CLS_gMaestraInfo item = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
                            if (item != null)
                            {
                                // These status fields are changed in memory before the satellite
                                // update. They therefore keep the cancelled values even when
                                // CancelOnSatellite returns false.
                                item.Cancelado = true;
                                item.Informacion = "Cancelado";
                                item.FechaCambioEstatus = DateTime.Now;

                                // The log entry's file name is Serie followed by Folio plus
                                // ".xml". For example, Serie "A" and Folio "15" give "A15.xml".
                                if (CurrentSettings.m_gMaestraBAL.CancelOnSatellite(item, CurrentSettings.FieldsMaestra))
                                {
                                    // Writes the success entry only. A false return from
                                    // CancelOnSatellite leaves no log line.
                                    CLS_BitacoraBAL.PushBitacora("Canceladas", string.Format("{0}{1}.xml", item.Serie, item.Folio), "", 0, "Cancelada OK", item.Origen, "");

                                }
                            }
                        }

                        // Habilitar eventos
                        bEnableEvents = true;

                        // Actualizar el GRID
                        SearchSimpleButton.PerformClick();

                        // Inhabilitar eventos
                        bEnableEvents = false;
                    }


                }
            }
            catch (Exception ex)
            {
                // Shows the message and the stack trace in one information box. The finally block
                // then restores the flag and the cursor.
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Infromación", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Habilitar eventos
                bEnableEvents = true;
                // Runs on every exit path, so the form never stays locked after an error.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Turns the grid's preview rows on or off each time it is clicked. It does not check
        /// bEnableEvents.
        /// </summary>
        private void ShowInformationBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Each click reverses the current ShowPreview value.
            if (ImportGrid1View.OptionsView.ShowPreview)
                ImportGrid1View.OptionsView.ShowPreview = false;
            else
                ImportGrid1View.OptionsView.ShowPreview = true;
        }

        /// <summary>
        /// Opens the audit window only when exactly one grouping is selected. With no list, an
        /// empty list, or two or more groupings, the click does nothing besides the cursor and
        /// message reset.
        /// </summary>
        private void ReportsBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;

            // Inhabilitar eventos
            bEnableEvents = false;

            // Exceptions from the grouping lookup or from the dialog are shown with their stack
            // trace, and the flag is restored afterwards.
            try
            {
                Cursor = Cursors.WaitCursor;
                // "is object" here works as a non-null check on the grouping list.
                if (FormCtrL_GeneralAgrupaciones.AgrupacionIdList is object && FormCtrL_GeneralAgrupaciones.AgrupacionIdList.Count == 1)
                {
                    // The single selected grouping id is resolved to a full grouping, which
                    // supplies the id and name passed to the audit window.
                    CLS_AgrupacionesInfo frameAgrupaciones = CurrentSettings.AgrupacionesBAL.GetEntityObjects(FormCtrL_GeneralAgrupaciones.AgrupacionIdList[0]);
                    using (var frmAuditoria = new xGDC200010())
                    {
                        frmAuditoria.AgrupacionId = frameAgrupaciones.Id;
                        frmAuditoria.GroupName = frameAgrupaciones.Nombre;
                        frmAuditoria.ShowConfigurationButtons = false;
                        // The year comes from the spin editor's value, converted to an int.
                        frmAuditoria.Anio = Convert.ToInt32(AnioSpinEdit.EditValue);
                        // The combo index is zero-based, so the first month (index 0) becomes Mes
                        // 1.
                        frmAuditoria.Mes = MonthComboBoxEdit.SelectedIndex + 1;
                        // Runs modally with this form as owner. The lines below run only after the
                        // audit window closes.
                        frmAuditoria.ShowDialog(this);
                        // The selection is cleared and the date data reloaded, so the grid
                        // reflects any changes made in the audit window.
                        TempGridCheckMarkSelection.ClearSelection();
                        LoadActualDate();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + ex.StackTrace, "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Clears the status message even when the handler exits early or fails.
                SetProgramMessage("");
                Cursor = Cursors.Default;
                // Habilitar eventos
                bEnableEvents = true;
            }
        }

        /// <summary>
        /// Hands exactly one marked record back to a calling session by writing its identifying
        /// fields as session variables, then closes this form.
        /// </summary>
        private void SelectSINFBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;

            // Inhabilitar eventos
            bEnableEvents = !bEnableEvents;
            // The cursor is set outside the try block, but finally still resets it on every path
            // after this point.
            Cursor = Cursors.WaitCursor;

            try
            {
                if (TempGridCheckMarkSelection != null)
                {
                    // With no marked rows the handler does nothing. With more than one, it warns
                    // the user and leaves through the return.
                    if (TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        if (TempGridCheckMarkSelection.SelectedCount > 1)
                        {
                            MessageBox.Show("Solo se puede seleccionar un XML, favor de verificar.", "", MessageBoxButtons.OK, MessageBoxIcon.Information );
                            // Returning from inside try still runs finally, which restores the
                            // flag and the cursor.
                            return;
                        }

                        // The session variables are written only when a positive session id
                        // exists. Otherwise the grid is simply refreshed.
                        if (SesionId > 0)
                        {
                            CLS_gMaestraInfo itemSelected = TempGridCheckMarkSelection.GetSelectedRow(0) as CLS_gMaestraInfo;
                            if (itemSelected != null)
                            {
                                // The session store is keyed by the session id as text and uses
                                // the SINF connection string, not the system one.
                                CLS_SESS_VARS SessVar = new CLS_SESS_VARS(SesionId.ToString()) { ConnectionString = StringConexionSINF };
                                // Four values are stored: record ID, issuer RFC, UUID and total.
                                // The numbers are stored as text through ToString.
                                SessVar.putVar("ID_FIELD", itemSelected.ID.ToString());
                                SessVar.putVar("RFCEmisor_FIELD", itemSelected.RFCEmisor);
                                SessVar.putVar("UUID_FIELD", itemSelected.uuid);
                                SessVar.putVar("TOTAL_FIELD", itemSelected.Total.ToString());
                                // Closes the form right after the variables are written.
                                this.Close();
                            }
                        }

                        // Habilitar eventos
                        bEnableEvents = true;

                        // Actualizar el GRID
                        SearchSimpleButton.PerformClick();

                        // Inhabilitar eventos
                        bEnableEvents = false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Habilitar eventos
                bEnableEvents = true;
                Cursor = Cursors.Default;
            }
        }

        private void ExportEspiritBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void EmployeesEspiritBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Collects the IDs of the marked records and passes them to DesmarcarPoliza in a single
        /// call.
        /// </summary>
        private void UnmarkPolicyBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;

            // Inhabilitar eventos
            bEnableEvents = false;

            // Errors are shown with the handler's label before the message, and no stack trace is
            // included.
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (TempGridCheckMarkSelection != null)
                {
                    if (TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        // IDs are gathered as strings. Rows that fail the CLS_gMaestraInfo cast
                        // are left out, so the list can be shorter than SelectedCount.
                        List<string> lst = new List<string>();
                        for (int i = 0, loopTo = TempGridCheckMarkSelection.SelectedCount - 1; i <= loopTo; i++)
                        {
                            CLS_gMaestraInfo item = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
                            if (item != null)
                            {
                                lst.Add(item.ID.ToString());
                            }
                        }

                        // The selection is cleared only after a successful call, so the same rows
                        // stay marked if DesmarcarPoliza throws.
                        CurrentSettings.m_gMaestraBAL.DesmarcarPoliza(lst);
                        TempGridCheckMarkSelection.ClearSelection();
                    }
                }
            }
            catch (Exception ex)
            {
                // The message starts with the label "DesmarcarPolizaBarButtonItem_ItemClick",
                // followed by the exception text.
                MessageBox.Show(string.Format("DesmarcarPolizaBarButtonItem_ItemClick: {0}", ex.Message));
            }
            finally
            {
                SetProgramMessage("");
                Cursor = Cursors.Default;
                // Habilitar eventos
                bEnableEvents = true;
            }
        }

        /// <summary>
        /// Checks each marked record's status with the SAT and brings the system's Cancelado flag
        /// into line with it. It then reports counts and refreshes the search. Unlike the other
        /// handlers, it does not check bEnableEvents before starting.
        /// </summary>
        private void ValidateVersusSATBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The counters hold, in order: records found cancelled at the SAT, records already
            // marked cancelled in the system, and records whose SAT answer was neither VIGENTE nor
            // CANCELADO.
            try
            {
                int cntCancelados = 0;
                int cntYaCancelado = 0;
                int cntNoEncontrados = 0;
                var SATresult = string.Empty;
                // An empty selection is turned into an exception, so the message reaches the user
                // through the catch block below.
                if (TempGridCheckMarkSelection.SelectedCount == 0)
                {
                    throw new Exception("No se ha seleccionado ningún comprobante para validar.");
                }

                // One CLS_ComprobanteBAL instance is reused for every SAT query in the loop.
                CLS_ComprobanteBAL cERP = new CLS_ComprobanteBAL();
                for (int i = 0, loopTo = TempGridCheckMarkSelection.SelectedCount - 1; i <= loopTo; i++)
                {
                    //TEMPORAL - PANTALLA DE ESPERA
                    if (!SplashScreenManager1.IsSplashFormVisible)
                    {
                        // The wait form is opened on the first pass and reused on later passes.
                        SplashScreenManager1.ShowWaitForm();
                    }

                    // Progress is shown as, for example, "Validando 3 de 10" while the third of
                    // ten marked records is being checked.
                    SplashScreenManager1.SetWaitFormDescription(string.Format("Validando {0} de {1}", (i + 1).ToString(), TempGridCheckMarkSelection.SelectedCount.ToString()));
                    // Processes pending window messages so the wait form can repaint during this
                    // long synchronous loop.
                    Application.DoEvents();

                    // FIN - PANTALLA DE ESPERA

                    CLS_gMaestraInfo Comprobante = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
                    // A row that fails the cast is not counted in any total. Only its "No se
                    // encontró" progress text is shown.
                    if (Comprobante != null)
                    {
                        // This count uses the flag as it stood before validation. It therefore
                        // reflects the system's status before any correction below.
                        if (Comprobante.Cancelado == true)
                        {
                            cntYaCancelado += 1;
                        }

                        // The XML is loaded from storage for each record. A record with a null or
                        // empty XML is skipped without a SAT query and without being counted.
                        Comprobante.XML = CurrentSettings.m_gMaestraBAL.GetXML(Comprobante.ID);
                        if (!string.IsNullOrEmpty(Comprobante.XML))
                        {
                            bool boolResultado = true;
                            var docxml = new XmlDocument();
                            var objDs = new DataSet();
                            // A malformed XML makes LoadXml throw. That ends the whole loop, and
                            // later records go unvalidated.
                            docxml.LoadXml(Comprobante.XML);
                            XmlReader objStreamReader;
                            // When an addenda node is found, it is removed from the document, and
                            // reading starts at its former parent instead of the whole document.
                            XmlNode addendaNode = new CLS_IoXMLBAL().GetAddendaNode(docxml.InnerXml);
                            if (addendaNode != null)
                            {
                                XmlNode parentAdendaNode = addendaNode.ParentNode;
                                XmlDocument OwnerDocument = parentAdendaNode.OwnerDocument;
                                parentAdendaNode.RemoveChild(addendaNode);
                                var stringWriter = new StringWriter();
                                var xmlWriter = new XmlTextWriter(stringWriter);
                                OwnerDocument.WriteTo(xmlWriter);
                                // The dataset is read from the parent node, not from the whole
                                // document.
                                objStreamReader = new XmlNodeReader(parentAdendaNode);
                            }
                            else
                            {
                                // Without an addenda, the whole document is read.
                                objStreamReader = new XmlNodeReader(docxml);
                            }

                            // The counter is reset and the relations handler attached before
                            // ReadXml, so the handler sees the relations created while this
                            // record's XML is read.
                            DataSetCounter = 0;
                            objDs.Relations.CollectionChanged += Relations_CollectionChanged;
                            objDs.ReadXml(objStreamReader);
                            // The total is taken from the "total" column of the first row of the
                            // first table that ReadXml builds.
                            double dblTotalComprobante = Convert.ToDouble(objDs.Tables[0].Rows[0]["total"].ToString());
                            // A UUID longer than the standard 36 characters has a trailing dash
                            // and one to five digits removed. For example, a UUID ending in "-2"
                            // is searched without that suffix.
                            string uuidToSearch = Comprobante.uuid.Length > 36 ? Regex.Replace(Comprobante.uuid, "-[0-9]{1,5}$", "") : Comprobante.uuid;
                            // The SAT is asked for the status, using the issuer and receiver RFCs,
                            // the total and the UUID.
                            SATresult = cERP.EstatusAnteSAT(Comprobante.RFCEmisor, Comprobante.RFCReceptor, dblTotalComprobante, uuidToSearch);
                            // The comparison is case-sensitive. Any answer other than exactly
                            // "VIGENTE" or "CANCELADO", such as an error text, counts as not found
                            // and leaves the record unchanged.
                            if (string.Compare(SATresult, "VIGENTE", false) != 0 && string.Compare(SATresult, "CANCELADO", false) != 0)
                            {
                                cntNoEncontrados += 1;
                            }

                            // For a recognised answer, the record is updated only when the system
                            // flag and the SAT disagree. For example, SAT "CANCELADO" gives
                            // boolResultado false. A record with Cancelado false then has !false
                            // equal to true, which differs from false, so it becomes Cancelado
                            // true with Informacion "Cancelado".
                            if (string.Compare(SATresult, "VIGENTE", false) == 0 || string.Compare(SATresult, "CANCELADO", false) == 0)
                            {
                                // Preguntar si esta Vigente en el SAT
                                boolResultado = string.Compare(SATresult, "VIGENTE", false) == 0;

                                // Si no está vigente incremente los comprobantes cancelados en SAT
                                if (boolResultado == false)
                                    cntCancelados += 1;

                                // Si está vigente y en el sistema esta marcado Cancelado, entonces se debe de actualizar el sistema al estatus correcto
                                // Si no está vigente y en el sistema está desmarcado Cancelado, entonces se debe de actualizar el sistema al estatus correcto
                                if (!Comprobante.Cancelado != boolResultado)
                                {
                                    // Guardar Valor
                                    Comprobante.Cancelado = !boolResultado;
                                    // The information text follows the SAT result: "Documento
                                    // Válido" when vigente, "Cancelado" otherwise.
                                    Comprobante.Informacion = boolResultado == true ? "Documento Válido" : "Cancelado";

                                    // Actualizar Backlog todo lo relacionado con Cancelado false
                                    if (CurrentSettings.m_gMaestraBAL.CancelOnSatellite(Comprobante, CurrentSettings.FieldsMaestra))
                                    {
                                        // Información durante el proceso
                                        SplashScreenManager1.SetWaitFormDescription(string.Format("Guardando Estatus de Factura {0} de {1}", (i + 1).ToString(), TempGridCheckMarkSelection.SelectedCount.ToString()));
                                        // The "Guardando" progress text is shown only when the
                                        // satellite update reports success.
                                        Application.DoEvents();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Información durante el proceso
                        SplashScreenManager1.SetWaitFormDescription(string.Format("No se encontró Factura {0} de {1}", (i + 1).ToString(), TempGridCheckMarkSelection.SelectedCount.ToString()));
                        // Keeps the wait form responsive after the not-found progress text is
                        // shown.
                        Application.DoEvents();
                    }
                }                
                
                // Limpian la pantalla de espera
                if (SplashScreenManager1.IsSplashFormVisible)
                {
                    // The wait form is closed before the summary box appears, so it does not sit
                    // on top of the dialog.
                    SplashScreenManager1.CloseWaitForm();
                }

                // Builds the summary line by line. Each Format call appends one sentence and a
                // line break to the text built so far.
                var Msg = string.Format("El proceso de validación ha finalizado, se encontraron: {0}", Environment.NewLine);
                {
                    Msg = string.Format("{0}{1} comprobantes cancelados en SAT.{2}", Msg, cntCancelados, Environment.NewLine);
                    Msg = string.Format("{0}{1} comprobantes cancelados en el Sistema.{2}", Msg, cntYaCancelado, Environment.NewLine);
                    // The {2}{2} adds a blank line between the counts block and the update
                    // explanation.
                    Msg = string.Format("{0}{1} comprobantes NO encontrados en el SAT.{2}{2}", Msg, cntNoEncontrados, Environment.NewLine);
                    Msg = string.Format("{0}Los comprobantes han sido actualizados en base a la información del SAT, de la siguiente manera: {1}", Msg, Environment.NewLine);
                    Msg = string.Format("{0}{1} comprobantes cancelados en SAT.{2}", Msg, cntCancelados, Environment.NewLine);
                    Msg = string.Format("{0}{1} comprobantes cancelados en el Sistema.{2}", Msg, cntCancelados, Environment.NewLine);
                }

                var argMsg = Msg;
                // The summary is shown only when the loop completes. An exception skips it and
                // shows only the error message.
                MessageBox.Show(argMsg, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Only the message is shown here, without a stack trace.
                MessageBox.Show(ex.Message, "Informacion ", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Clearing the temp grid check mark selection.
                TempGridCheckMarkSelection.ClearSelection();
                // Unlike the handlers that return early, this cleanup always runs. It sets the
                // flag to true, closes any wait form still open after an error, and re-runs the
                // search through SearchBarButtonItem.
                SetProgramMessage(string.Empty);
                bEnableEvents = true;
                Cursor = Cursors.Default;
                // Limpian la pantalla de espera
                if (SplashScreenManager1.IsSplashFormVisible)
                {
                    SplashScreenManager1.CloseWaitForm();
                }

                // The grid is reloaded whether validation succeeded or failed, so any statuses
                // that were corrected become visible.
                SearchBarButtonItem.PerformClick();
            }
        }

        /// <summary>
        /// Shows the stored XML of exactly one marked record in the viewer form. The XML is looked
        /// up by the record's UUID.
        /// </summary>
        private void ViewXMLBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;

            bEnableEvents = false;
            Cursor = Cursors.WaitCursor;

            try
            {
                // Zero marks, several marks, or a missing selection object all lead to the "Solo
                // debe seleccionar un xml" exception.
                if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount == 1)
                {
                    using (var Form_xGDV100010 = new xGDV100010())
                    {
                        CLS_gMaestraInfo gMaestraInfo = TempGridCheckMarkSelection.GetSelectedRow(0) as CLS_gMaestraInfo;
                        // The XML is fetched by UUID through GetGenericXML and written into the
                        // record object before the viewer receives it.
                        gMaestraInfo.XML = CurrentSettings.m_gMaestraBAL.GetGenericXML(gMaestraInfo.uuid);
                        // The Trim and compare also reject XML made only of whitespace, not just
                        // null or empty text.
                        if (string.IsNullOrEmpty(gMaestraInfo.XML) || string.Compare(gMaestraInfo.XML.Trim(), string.Empty, true) == 0)
                        {
                            throw new Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verifique el UUID seleccionado en el portal de contribuyente del SAT.");
                        }
                        
                        Form_xGDV100010.gMaestraInfo = gMaestraInfo;
                        // The viewer is modal, and the using block disposes it after it closes.
                        Form_xGDV100010.ShowDialog();
                    }
                }
                else
                {
                    throw new Exception("Solo debe seleccionar un xml para poder visualizarlo.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Habilitar eventos
                bEnableEvents = true;
                Cursor = Cursors.Default;
                // The selection is cleared even when the viewer was never shown because of an
                // error.
                TempGridCheckMarkSelection.ClearSelection();
            }
        }

        /// <summary>
        /// If the marked record has a stored PDF, it is written to a temporary file and opened. If
        /// not, the user is offered the chance to attach one.
        /// </summary>
        private void ViewPDFBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;

            bEnableEvents = false;
            Cursor = Cursors.WaitCursor;

            try
            {
                // Each failed precondition throws with its own message. The order is: no selection
                // object, nothing marked, more than one marked, failed cast.
                if (TempGridCheckMarkSelection == null)
                    throw new Exception("Debe seleccionar al menos un comprobante");

                if (TempGridCheckMarkSelection.SelectedCount == 0)
                    throw new Exception("Debe seleccionar al menos un comprobante");

                if (TempGridCheckMarkSelection.SelectedCount != 1)
                    throw new Exception("Solamente se puede seleccionar un comprobante");

                CLS_gMaestraInfo GMaestraItem = TempGridCheckMarkSelection.GetSelectedRow(0) as CLS_gMaestraInfo;

                if (GMaestraItem == null)
                    throw new Exception("El comprobante no existe");

                // An IdPDF of zero or less means no PDF is attached. That leads to the offer to
                // add one.
                if (GMaestraItem.IdPDF > 0)
                {
                    var FileAttachInfo = new CLS_FileAttachInfo();
                    // The attachment is looked up by IdPDF. A null result stops processing with an
                    // error.
                    FileAttachInfo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_FileAttach().GetFileAttach(GMaestraItem.IdPDF, true);

                    if (FileAttachInfo == null)
                        throw new Exception("No se puede obtener el archivo adjunto");

                    // The temporary folder is a "Temp" folder under the process's current
                    // directory, created if it is missing.
                    string tmpFolder = Path.Combine(Environment.CurrentDirectory, "Temp");

                    if (!Directory.Exists(tmpFolder))
                        Directory.CreateDirectory(tmpFolder);

                    // The stored file name is used as is inside the temporary folder, so an
                    // existing file with that name is overwritten.
                    string newFilePath = Path.Combine(tmpFolder, FileAttachInfo.FileName);
                    PROCNASA.BusinessLayer.CLS_FileAccess.WriteFile(newFilePath, FileAttachInfo.FileData);

                    using (var process = new Process())
                    {
                        process.StartInfo.FileName = newFilePath;
                        // The file is started by its path, so whatever the system runs for that
                        // file opens it.
                        process.Start();

                        try
                        {
                            // Blocks until the started process exits. Any exception from waiting
                            // is ignored so that cleanup can continue.
                            process.WaitForExit();
                        }
                        catch (Exception)
                        {

                        }

                        // Pauses three seconds before the delete below is attempted.
                        System.Threading.Thread.Sleep(3000);

                    }

                    try
                    {
                        // Failure to delete is ignored, which can leave the temporary copy on
                        // disk.
                        File.Delete(newFilePath);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {

                    // Reached when no PDF is attached. Answering No ends the handler without
                    // changes.
                    var ResultMensaje = MessageBox.Show("Este documento no tiene un PDF adjunto, ¿desea agregar uno?", "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                    if (ResultMensaje == DialogResult.Yes)
                    {

                        System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                        // The file dialog lists only files with the .pdf extension.
                        dialog.Filter = "Pdf files (*.pdf)|*.pdf";
                        dialog.RestoreDirectory = true;

                        if (dialog.ShowDialog() == DialogResult.OK)
                        {
                            var FileAttachInfo = new CLS_FileAttachInfo();
                            // This attachment service uses the system connection string set on the
                            // next line. The download path above creates its own instance without
                            // setting one.
                            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_FileAttach BALFileAttach = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_FileAttach();
                            BALFileAttach.ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
                            FileAttachInfo.AttachDate = DateTime.Today;
                            // The attachment is linked to the record through IdSec and tagged with
                            // ProgramSec "GuardataPDF".
                            FileAttachInfo.IdSec = GMaestraItem.ID;
                            FileAttachInfo.ProgramSec = "GuardataPDF";
                            // The stored name is Serie, then Folio, then ".pdf". For example,
                            // Serie "B" and Folio "7" give "B7.pdf".
                            FileAttachInfo.FileName = GMaestraItem.Serie + GMaestraItem.Folio + ".pdf";
                            // The whole chosen file is read into memory and stored as the
                            // attachment data.
                            FileAttachInfo.FileData = System.IO.File.ReadAllBytes(dialog.FileName);
                            FileAttachInfo.ContentType = "PDF";

                            // Save returns the new attachment id. It is copied into IdPDF so later
                            // clicks find the PDF.
                            int GuardataPDFId = BALFileAttach.Save(FileAttachInfo);
                            GMaestraItem.IdPDF = GuardataPDFId;

                            // The record is saved with null for both the string and the
                            // transaction arguments, so that the new IdPDF is stored.
                            CurrentSettings.m_gMaestraBAL.Save(GMaestraItem, (string)null, (PROCNASA.DataAccess.CLS_SqlCommandWithTransaction)null);

                        }

                    }

                }
            }
            catch (Exception ex)
            {
                // Precondition failures also arrive here, so their messages are shown together
                // with a stack trace.
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Clearing the temp grid check mark selection.
                TempGridCheckMarkSelection?.ClearSelection();

                // Habilitar eventos
                bEnableEvents = true;
                // The null-conditional call above allows for a missing selection object, which the
                // checks at the top also handle.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Prints all marked records through one report. The report is chosen from the first marked
        /// record's origin, and a QR code is built for each record before printing.
        /// </summary>
        private void ViewPrintFormatBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;

            // Inhabilitar eventos
            bEnableEvents = false;
            Cursor = Cursors.WaitCursor;

            // An exception shows the error and skips the QR cleanup and the selection reset
            // further down.
            try
            {
                if (TempGridCheckMarkSelection != null)
                {
                    // The first marked row decides which report is used. Every marked row is
                    // printed with that report.
                    if (TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        CLS_gMaestraInfo itemSelected = TempGridCheckMarkSelection.GetSelectedRow(0) as CLS_gMaestraInfo;

                        // Crear el reporte
                        var BAL_ReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
                        
                        // Verificar si es recibo de nómina o comprobante
                        if (string.Equals(itemSelected.Origen.Trim(), "Recibos de Nómina".Trim()) == true)
                        {
                            // The receipts report is chosen only when Origen, trimmed, exactly
                            // matches "Recibos de Nómina". Any other origin uses the invoice
                            // report.
                            this.ReportInfo = BAL_ReportBAL.GetReport(CurrentSettings.ReportNamegRecibos);
                        }
                        else
                        {
                            this.ReportInfo = BAL_ReportBAL.GetReport(CurrentSettings.ReportNamegComprobante);
                        }

                        // Stops with an error when the chosen report name cannot be found.
                        if (this.ReportInfo is null)
                        {
                            throw new Exception("No se ha encontrado el reporte.");
                        }

                        // Parámetros del reporte
                        var TmpParameters = new ArrayList();

                        // Enviar el parámetros para imprimir
                        string Ids = string.Empty;
                        {
                            // The same TmpIdSec value is passed to both BuildAndInsertQRCode and
                            // DeleteQRCode, which ties the QR codes created here to the delete
                            // after printing.
                            CLS_QRCodeBAL QrCodeBAL = new CLS_QRCodeBAL();
                            int TmpIdSec = 98;
                            for (int i = 0, loopTo = TempGridCheckMarkSelection.SelectedCount - 1; i <= loopTo; i++)
                            {
                                itemSelected = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
                                // The IDs are joined with commas. For example, marked IDs 5, 9 and
                                // 12 give "5,9,12".
                                if (string.IsNullOrEmpty(Ids))
                                {
                                    Ids = itemSelected.ID.ToString();
                                }
                                else
                                {
                                    Ids = string.Format("{0},{1}", Ids, itemSelected.ID);
                                }

                                // A QR code is built only when a comprobante entity exists for the
                                // ID. Records without one are still included in the Ids list.
                                var TempComprobanteInfo = CurrentSettings.ComprobanteBAL.GetEntityObject(itemSelected.ID);
                                if (TempComprobanteInfo != null)
                                {
                                    QrCodeBAL.BuildAndInsertQRCode(TmpIdSec, itemSelected.ID, itemSelected.Total, itemSelected.TipoDeCambio, itemSelected.VersionCFDI, TempComprobanteInfo.SelloCFD, itemSelected.RFCEmisor, itemSelected.RFCReceptor, itemSelected.uuid, 2);
                                }
                            }

                            // The comma-separated ID list is the only report parameter.
                            TmpParameters.Add(Ids);
                            string connString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
                            // The non-short-circuit & evaluates both checks. The connection string
                            // is blanked only when both the user name and the password are empty.
                            if (string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.Username) & string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.Password))
                            {
                                connString = "";
                            }


                            // The report runs with the report's id, the parameter list and 0 as
                            // the third argument.
                            new LORVAVEX.MINETRA.WinForms.eBook.CLS_Report() { connectionString = connString }.PerformReport( ReportInfo.Id, TmpParameters, 0 );
                            // The QR codes for the printed IDs are deleted once the report call
                            // returns.
                            QrCodeBAL.DeleteQRCode(TmpIdSec, Ids);
                            // Clearing the temp grid check mark selection.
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
                // Habilitar eventos
                bEnableEvents = true;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the cancellation acknowledgment of exactly one marked record, using the same
        /// viewer form as the XML view.
        /// </summary>
        private void ViewAcknowledgmentXMLBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;

            // Inhabilitar eventos
            bEnableEvents = false;
            Cursor = Cursors.WaitCursor;

            try
            {
                // Any selection other than exactly one row leads to the "Solo debe seleccionar un
                // xml" exception.
                if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount == 1)
                {
                    using (var Form_xGDV100010 = new xGDV100010())
                    {
                        CLS_gMaestraInfo gMaestraInfo = TempGridCheckMarkSelection.GetSelectedRow(0) as CLS_gMaestraInfo;

                        // A record not flagged as cancelled is rejected before its acknowledgment
                        // is looked at.
                        if (gMaestraInfo.Cancelado == false)
                        {
                            throw new Exception("Este comprobante no está cancelado");
                        }


                        string AcuseCancelado = gMaestraInfo.AcuseCancelado;

                        // A cancelled record with a null or empty acknowledgment is also rejected.
                        if (string.IsNullOrEmpty(AcuseCancelado))
                        {
                            throw new Exception("Este comprobante no tiene Acuse de Cancelación");
                        }

                        // The acknowledgment text replaces the record's XML in memory, so the
                        // viewer shows the acknowledgment instead of the invoice.
                        gMaestraInfo.XML = AcuseCancelado;
                        Form_xGDV100010.gMaestraInfo = gMaestraInfo;
                        Form_xGDV100010.ShowDialog();
                    }
                }
                else
                {
                    throw new Exception("Solo debe seleccionar un xml para poder visualizarlo.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // Habilitar eventos
                bEnableEvents = true;
                Cursor = Cursors.Default;
                // The selection is cleared on every path, including the rejections above.
                TempGridCheckMarkSelection.ClearSelection();
            }
        }
    }
}

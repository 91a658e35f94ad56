using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// The handlers the screen's designer wires that neither half of the screen holds, as the
    /// other version of the screen (xANC260110) has them: its load (the satellite's books and
    /// reports), the search of the month, the progress of the search, and the XML, print-format
    /// and download actions on the rows selected.
    /// </summary>
    public partial class xANC260011
    {
        private BarStaticItem VersionBarStaticItem;

        private void ImportGrid1View_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            // Currency pattern 14 shows negatives in parentheses with a space, as "($ n)".
            var nfi = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.CreateSpecificCulture("en-US").NumberFormat.Clone();
            nfi.CurrencyNegativePattern = 14;
            // Only the Total, Subtotal and Iva columns get this format; every other column keeps
            // the grid's own text. With "c2", -1234.5 shows as "($ 1,234.50)" and 1234.5 as
            // "$1,234.50".
            if (e.Column.FieldName == "Total" || e.Column.FieldName == "Subtotal" || e.Column.FieldName == "Iva")
                e.DisplayText = string.Format(nfi, "{0:c2}", e.Value);
        }

        /// <summary>
        /// The layout is saved per form name, satellite and user initials; Load restores it.
        /// </summary>
        private void xANC110010_FormClosing(object sender, FormClosingEventArgs e)
        {
            // bEnableEvents keeps handlers from running inside each other; each handler that sets
            // it false restores it in finally.
            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {
                    Cursor = Cursors.WaitCursor;
                    SetProgramMessage("Guardando el layout del grid principal...");
                    // The key is the form name, the satellite's number and the user's initials, so
                    // each user keeps one layout per satellite; Load must build the same key.
                    new CLS_xtraGridControl().SaveDevexpressLayout(Name + (int)CurrentSatellite + LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales, ImportGrid1View);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    Cursor = Cursors.Default;
                    SetProgramMessage("");
                }
            }
        }

        private void xANC110010_Load(object sender, EventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {
                    // Cancelled records start hidden; the search copies this flag at the click.
                    m_IsCancelledVisible = false;
                    SetProgramMessage("Cargando información");
                    // The selector must exist before the row actions run; they check it for null.
                    TempGridCheckMarkSelection = new GridCheckBoxRowSelector(ImportGrid1View);
                    FormNameBarStaticItem.Caption = Name;
                    loadActualDate();
                    ActDesButton();
                    new CLS_xtraGridControl().RestoreDevexpressLayout(Name + (int)CurrentSatellite + LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales, ImportGrid1View);
                    LoadUserPermissions();
                    // The search runs on another thread and reports its steps through the callback.
                    CallBack = new CLS_BackgroundCallBack();
                    // The handler must be attached before any search starts, since LoadCFDIs
                    // drives the screen only through these steps.
                    CallBack.GralCallBack += EventCallBackGral;
                    LoadingSplash = new CTRL_LoadingSplash(this);

                    // Each branch fills the same fields, so the search and row actions work on
                    // either satellite without checking it again.
                    if (CurrentSatellite == SatelliteType.Guardata)
                    {
                        Text = "Comprobantes con Pagos";
                        FieldsComprobante = new CLS_gComprobanteInfo.FieldNames();
                        FieldsMaestra = new CLS_gMaestraInfo.FieldNames();
                        FieldsPago = new CLS_Pago.FieldNames();
                        FieldsDocto = new CLS_DoctoRelacionado.FieldNames();
                        m_gMaestraBAL = new CLS_gMaestraBAL();
                        PagosBAL = new CLS_ComplementosPagosBAL();
                        OutputNameFormat = new CLS_GeneralConfigBAL().GetGeneralConfig().ExportNameFormat;
                        ReportNameComprobante = "GetComprobantes";
                        ReportNameRecibo = "GetRecibos";
                        ReportNameGenericPayments = "Guardata_GetGenericPayments";
                    }
                    if (CurrentSatellite == SatelliteType.AuditaNET)
                    {
                        Text = "Comprobantes con Pagos [SAT]";
                        // The SAT field-name types are assigned to fields typed as the Guardata
                        // ones, so they must stay assignable to them.
                        FieldsComprobante = new CLS_gComprobanteSATFieldNames();
                        FieldsMaestra = new CLS_gMaestraSATFieldNames();
                        FieldsPago = new CLS_PagoSATFieldsName();
                        FieldsDocto = new CLS_DoctoRelacionadoSATFieldsName();
                        m_gMaestraBAL = new CLS_gMaestraSAT_BAL();
                        PagosBAL = new CLS_ComplementosPagosSATBAL();
                        OutputNameFormat = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo().FormatOutputName;
                        ReportNameComprobante = "GetComprobantesSAT";
                        ReportNameRecibo = "GetRecibosSAT";
                        ReportNameGenericPayments = "AuditaNET_GetGenericPayments";
                    }
                    // This runs after the branches because it needs the report name one of them
                    // set.
                    ReportInfo = ReportBal.GetReport(ReportNameGenericPayments);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    SetProgramMessage("");
                }
            }
        }

        private void xANC110010_Activated(object sender, EventArgs e)
        {
            bStart = false;
        }

        private void SearchSimpleButton_Click(object sender, EventArgs e)
        {
            // Events stay enabled here; LoadCFDIs turns them off and on through WAITGRID and
            // NOWAITGRID.
            if (bEnableEvents)
            {
                try
                {
                    // The year must be 2011 or later; 2010 is rejected.
                    if (Convert.ToInt32(AnioSpinEdit.EditValue) < 2011)
                        throw new Exception("Debe establecer un año superior al 2010");
                    if (MonthComboBoxEdit.SelectedItem == null || string.IsNullOrEmpty(MonthComboBoxEdit.SelectedItem.ToString()))
                        throw new Exception("Debe establecer un mes");

                    // The previous results are cleared before the worker starts.
                    ImportGrid2Control1.DataSource = null;
                    ImportGrid2Control1.RefreshDataSource();

                    // The values are copied so the worker thread gets them as they are at the click.
                    int _anio = Convert.ToInt32(AnioSpinEdit.EditValue);
                    string _mes = MonthComboBoxEdit.SelectedItem.ToString();
                    // This takes the combo items to be in calendar order: index 0 gives month 1,
                    // index 11 gives month 12.
                    int _mesNumero = MonthComboBoxEdit.SelectedIndex + 1;
                    string _origen = OrigenlabelControl.Text;
                    bool _showCancelled = m_IsCancelledVisible;
                    CLS_gMaestraInfo.FieldNames _FieldsMaestra = FieldsMaestra;
                    CLS_Pago.FieldNames _FieldsPago = FieldsPago;
                    CLS_DoctoRelacionado.FieldNames _FieldsDocto = FieldsDocto;
                    CLS_gComprobanteInfo.FieldNames _FieldsComprobante = FieldsComprobante;
                    CLS_ReportInfo _ReportInfo = ReportInfo;
                    CLS_ReportBAL _ReportBAL = ReportBal;
                    CLS_gMaestraBAL _m_gMaestraBAL = m_gMaestraBAL;
                    CLS_ComplementosPagosBAL _PagosBAL = PagosBAL;
                    string _ReportNameGenericPayments = ReportNameGenericPayments;

                    // The worker reads only the copies above, never the form's fields or controls.
                    CallBack.RunMethod(new Thread(() =>
                    {
                        LoadCFDIs(_anio, _mes, _mesNumero, _origen, _showCancelled, _FieldsMaestra, _FieldsPago, _FieldsDocto, _FieldsComprobante, _ReportInfo, _ReportBAL, _m_gMaestraBAL, _PagosBAL, _ReportNameGenericPayments);
                    }));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// The steps LoadCFDIs sends; WAITGRID and NOWAITGRID hold the events while it runs.
        /// </summary>
        private void EventCallBackGral(object sender, CLS_BackgroundResponse e)
        {
            // A callback with no response is ignored.
            if (e.Response == null)
                return;
            // These step names must match the strings LoadCFDIs sends; any other step is ignored.
            switch (e.Response.StepCustom)
            {
                case "LOADGRID":
                    ImportGrid2Control1.DataSource = e.Response.TableValue;
                    break;
                case "WAITGRID":
                    bEnableEvents = false;
                    break;
                case "NOWAITGRID":
                    bEnableEvents = true;
                    break;
                case "CLEARSELECTION":
                    TempGridCheckMarkSelection.ClearSelection();
                    break;
                case "PROGRAMMESSAGE":
                    SetProgramMessage(e.Response.MssgGral);
                    break;
                case "SHOWMSSG":
                    SetProgramMessage(e.Response.MssgGral);
                    MessageBox.Show(e.Response.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case "SHOWSPLASH":
                    LoadingSplash.Show(e.Response.MssgGral, e.Response.MssgDet);
                    break;
                case "HIDESPLASH":
                    LoadingSplash.Hide();
                    break;
            }
        }

        /// <summary>
        /// Shows the XML of the one row selected.
        /// </summary>
        private void VerXMLbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                Cursor = Cursors.WaitCursor;
                try
                {
                    // Exactly one row must be checked, and the select-all state is rejected even
                    // when it covers one row.
                    if (TempGridCheckMarkSelection == null || TempGridCheckMarkSelection.SelectedCount != 1 || TempGridCheckMarkSelection.IsSelectedAll)
                        throw new Exception("Solo debe seleccionar un xml para poder visualizarlo.");
                    using (xANV100010 frm = new xANV100010())
                    {
                        CLS_gMaestraInfo gMaestraSelecionada = GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(0));
                        // The XML is fetched by ID when it is needed, since the grid row does not
                        // carry it.
                        gMaestraSelecionada.XML = m_gMaestraBAL.GetXML(gMaestraSelecionada.ID);
                        if (string.IsNullOrWhiteSpace(gMaestraSelecionada.XML))
                            throw new Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verique el UUID seleccionado en el portal de contribuyente del SAT.");
                        frm.gMaestraInfo = gMaestraSelecionada;
                        frm.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    Cursor = Cursors.Default;
                    // The selection is cleared whether the XML was shown or not.
                    if (TempGridCheckMarkSelection != null)
                        TempGridCheckMarkSelection.ClearSelection();
                }
            }
        }

        /// <summary>
        /// The print format of the rows selected, by the report of the first one's origin.
        /// </summary>
        private void VerPrintFormatBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                Cursor = Cursors.WaitCursor;
                try
                {
                    // With nothing checked this does nothing and shows no message.
                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        CLS_gMaestraInfo gMaestraSelecionada = GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(0));
                        // The first checked row's origin picks the report for every row printed.
                        // The origin is trimmed and compared case-sensitively.
                        CLS_ReportInfo reportInfo = new CLS_ReportBAL().GetReport(string.Equals(gMaestraSelecionada.Origen.Trim(), "Recibos de Nómina") ? ReportNameRecibo : ReportNameComprobante);
                        if (reportInfo == null)
                            throw new Exception("No se ha encontrado el reporte.");
                        string IdsSelected = string.Empty;
                        for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                        {
                            gMaestraSelecionada = GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(i));
                            // The IDs are joined with commas: rows 12, 15 and 20 give "12,15,20".
                            IdsSelected = string.IsNullOrEmpty(IdsSelected) ? gMaestraSelecionada.ID.ToString() : string.Format("{0},{1}", IdsSelected, gMaestraSelecionada.ID);
                        }
                        // All IDs go to the report as one string parameter.
                        new CLS_Report { connectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString }.PerformReport(reportInfo.Id, new ArrayList { IdsSelected }, 0);
                        TempGridCheckMarkSelection.ClearSelection();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Writes the XML of the rows selected to a folder, each named by the output name format.
        /// </summary>
        private void DownloadXMLbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                Cursor = Cursors.WaitCursor;
                string UUIDsInvalidos = "";
                try
                {
                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        string selectedPath = "";
                        // The dialog is used only to pick a folder; the file name typed is
                        // dropped. Cancelling leaves the path empty, so nothing is written and no
                        // message is shown.
                        using (SaveFileDialog saveFileDialog1 = new SaveFileDialog { FileName = "Save Here" })
                        {
                            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                                selectedPath = Path.GetDirectoryName(saveFileDialog1.FileName);
                        }
                        if (!string.IsNullOrEmpty(selectedPath))
                        {
                            for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                            {
                                CLS_gMaestraInfo gMaestraSelecionada = GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(i));
                                // Each row has its own try, so one failure does not stop the other
                                // files.
                                try
                                {
                                    gMaestraSelecionada.XML = m_gMaestraBAL.GetXML(gMaestraSelecionada.ID);
                                    // The XML is trimmed and whitespace between tags is removed:
                                    // "<a>\n  <b>" becomes "<a><b>". An XML of null throws at Trim
                                    // and lands in the row's catch.
                                    File.WriteAllText(Path.Combine(selectedPath, string.Format("{0}.xml", m_gMaestraBAL.GetMaestraOutputFileName(gMaestraSelecionada, OutputNameFormat))),
                                        Regex.Replace(gMaestraSelecionada.XML.Trim(), @">\s+<", "><"));
                                    // The log names the file by Serie and Folio, not by the output
                                    // name format.
                                    CLS_Bitacora_BAL.pushBitacoraSAT("Descargas de XML", string.Format("{0}-{1}.xml", gMaestraSelecionada.Serie, gMaestraSelecionada.Folio), "", 0, "Descarga OK", gMaestraSelecionada.Origen, "");
                                }
                                catch (Exception x)
                                {
                                    // Each failure replaces the message, so only the last failing
                                    // row is reported.
                                    UUIDsInvalidos = string.Format("La factura con UUID [{0}] no contiene XML. Algunas veces el SAT no devuelve el XML de las facturas. Favor de revisar en el portal de contribuyente del SAT. {1}", gMaestraSelecionada.uuid, x.Message);
                                }
                            }
                            // A failure turns into one message after the other files are written,
                            // and the success message is not shown.
                            if (!string.IsNullOrEmpty(UUIDsInvalidos))
                                throw new Exception(UUIDsInvalidos);
                            MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    bEnableEvents = true;
                    Cursor = Cursors.Default;
                }
            }
        }
    }
}

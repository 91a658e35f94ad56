/*
 * Drives one part of a ribbon form that lists documents from the SAT: background-task callbacks
 * turn the vigentes and cancelados tables into summary rows and a merged detail grid, and three
 * ribbon handlers act on the rows the user checks. The bEnableEvents flag is shared state: the
 * three handlers set it false on entry and true in their finally blocks, and the second callback
 * sets it true again on error or completion, so clicks made while work is running are ignored.
 * UIControl switches the filter checks and action buttons off and on around a load. The UUID field
 * is written by the view and download handlers and read back when the print format is logged.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.PROCNASA.BackgroundTask;
using static LORVAVEX.PROCNASA.GLOBAL;

using Oracle.ManagedDataAccess.Client;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC790010 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Routes a background-task response by its StepCustom tag. "ERROR" shows MssgError in a
        /// dialog, "MESSAGE" pushes StrValue to the status line, and "FINISHED" or any other tag
        /// does nothing. Unlike Callback_GralCallBack2, it never hides the splash, never touches
        /// bEnableEvents and never rebinds grids.
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    case "ERROR":
                        MessageBox.Show((string.Format("El proceso terminó con error: {0}", e.Response.MssgError)), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        break;
                    case "MESSAGE":
                        SetProgramMessage(e.Response.StrValue);
                        break;
                    case "FINISHED":
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading the response, such as a null Response, ends here, and
                // the message is prefixed with this handler's name so it can be told apart from
                // the second callback's messages.
                MessageBox.Show(string.Format("Callback_GralCallBack: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Completion handler for the grid load. MESSAGE only updates the status line. ERROR clears
        /// the status line, hides the loading splash, shows the error and sets bEnableEvents back
        /// to true. FINISHED builds one vigentes and one cancelados summary row, merges the visible
        /// tables into the detail grid and binds both grids; its finally block then re-enables the
        /// UI.
        /// </summary>
        private void Callback_GralCallBack2(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    case "ERROR":
                        SetProgramMessage(string.Empty);
                        this.LoadingSplash.Hide();
                        MessageBox.Show((string.Format("El proceso terminó con error: {0}", e.Response.MssgError)), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.bEnableEvents = true;
                        break;
                    case "MESSAGE":
                        SetProgramMessage(e.Response.StrValue);
                        break;
                    case "FINISHED":
                        try
                        {
                            DataTable tmpGridData = new DataTable();
                            CLS_Summary_Info tmpSammaryItem = new CLS_Summary_Info();
                            // The query is deferred, so every Sum and Count below runs the filter
                            // over MaestraVigentes again. A CanceladoSat that is DBNull makes
                            // Convert.ToInt32 throw, and that error reaches the outer catch after
                            // the inner finally has restored the UI.
                            EnumerableRowCollection<DataRow> vigentes = from r in this.MaestraVigentes.AsEnumerable()
                                                                        where Convert.ToInt32(r["CanceladoSat"]) == 0
                                                                        select r;
                            // count is the full row count of MaestraVigentes, while the sums below
                            // cover only the rows whose CanceladoSat is 0.
                            int count = this.MaestraVigentes.Rows.Count;
                            // A summary row takes one of three shapes. A shown filter with rows
                            // gets the plural label and real totals. A shown filter with no rows
                            // gets the singular label and zeros. A hidden filter gets the singular
                            // label with null count and amounts. When TipoComprobante is "pago",
                            // the amount properties are never assigned and keep whatever a new
                            // CLS_Summary_Info holds.
                            if (this.MostrarVigentes)
                            {
                                if (count > 0)
                                {
                                    tmpSammaryItem.Estatus = "Vigentes";
                                    tmpSammaryItem.Contador = count;
                                    if (this.TipoComprobante != "pago")
                                    {
                                        // A DBNull amount counts as zero. Math.Round on a decimal
                                        // with two places rounds a midpoint to the even digit, so
                                        // a sum of 1.005 becomes 1.00 while 1.015 becomes 1.02.
                                        decimal tmp = vigentes.Sum(r => r["SubtotalSAT_MXN"] != DBNull.Value ? Convert.ToDecimal(r["SubtotalSAT_MXN"]) : 0);
                                        tmpSammaryItem.Subtotal_mx = Math.Round(tmp, 2);
                                        int tmpcont = vigentes.Count();
                                        decimal tmp2 = vigentes.Sum(r => r["IVA 0%"] != DBNull.Value ? Convert.ToDecimal(r["IVA 0%"]) : 0);
                                        tmpSammaryItem.IVA0 = Math.Round(tmp2, 2);
                                        decimal tmp3 = vigentes.Sum(r => r["IVA 8%"] != DBNull.Value ? Convert.ToDecimal(r["IVA 8%"]) : 0);
                                        tmpSammaryItem.IVA8 = Math.Round(tmp3, 2);
                                        decimal tmp4 = vigentes.Sum(r => r["IVA 16%"] != DBNull.Value ? Convert.ToDecimal(r["IVA 16%"]) : 0);
                                        tmpSammaryItem.IVA16 = Math.Round(tmp4, 2);
                                        decimal tmp5 = vigentes.Sum(r => r["TotalSAT_MXN"] != DBNull.Value ? Convert.ToDecimal(r["TotalSAT_MXN"]) : 0);
                                        tmpSammaryItem.Total_mx = Math.Round(tmp5, 2);
                                    }
                                }
                                else
                                {
                                    tmpSammaryItem.Estatus = "Vigente";
                                    tmpSammaryItem.Contador = 0;
                                    if (this.TipoComprobante != "pago")
                                    {
                                        tmpSammaryItem.Subtotal_mx = 0;
                                        tmpSammaryItem.IVA0 = 0;
                                        tmpSammaryItem.IVA8 = 0;
                                        tmpSammaryItem.IVA16 = 0;
                                        tmpSammaryItem.Total_mx = 0;
                                    }
                                }
                            }
                            else
                            {
                                tmpSammaryItem.Estatus = "Vigente";
                                // Here the count is null rather than 0, which is the only thing
                                // that separates a hidden vigentes filter from a shown but empty
                                // one.
                                tmpSammaryItem.Contador = null;
                                if (this.TipoComprobante != "pago")
                                {
                                    tmpSammaryItem.Subtotal_mx = null;
                                    tmpSammaryItem.IVA0 = null;
                                    tmpSammaryItem.IVA8 = null;
                                    tmpSammaryItem.IVA16 = null;
                                    tmpSammaryItem.Total_mx = null;
                                }
                            }
                            // The vigentes row is appended before the cancelados row, and the
                            // trimming below depends on that pair order.
                            this.Summary.Add(tmpSammaryItem);
                            tmpSammaryItem = new CLS_Summary_Info();
                            // The cancelled rows follow the same pattern, but they come from
                            // MaestraCancelados and are kept only when CanceladoSat is 1. Their
                            // count also comes from the filtered query, so a row with any other
                            // value is neither counted nor summed.
                            var cancelados = (from r in this.MaestraCancelados.AsEnumerable()
                                              where Convert.ToInt32(r["CanceladoSat"]) == 1
                                              select r);
                            if (this.MostrarCancelados)
                            {
                                if (cancelados.Count() > 0)
                                {
                                    tmpSammaryItem.Estatus = "Cancelados";
                                    tmpSammaryItem.Contador = cancelados.Count();
                                    if (this.TipoComprobante != "pago")
                                    {
                                        decimal tmp = cancelados.Sum(r => r["SubtotalSAT_MXN"] != DBNull.Value ? Convert.ToDecimal(r["SubtotalSAT_MXN"]) : 0);
                                        tmpSammaryItem.Subtotal_mx = Math.Round(tmp, 2);
                                        decimal tmp2 = cancelados.Sum(r => r["IVA 0%"] != DBNull.Value ? Convert.ToDecimal(r["IVA 0%"]) : 0);
                                        tmpSammaryItem.IVA0 = Math.Round(tmp2, 2);
                                        decimal tmp3 = cancelados.Sum(r => r["IVA 8%"] != DBNull.Value ? Convert.ToDecimal(r["IVA 8%"]) : 0);
                                        tmpSammaryItem.IVA8 = Math.Round(tmp3, 2);
                                        decimal tmp4 = cancelados.Sum(r => r["IVA 16%"] != DBNull.Value ? Convert.ToDecimal(r["IVA 16%"]) : 0);
                                        tmpSammaryItem.IVA16 = Math.Round(tmp4, 2);
                                        decimal tmp5 = cancelados.Sum(r => r["TotalSAT_MXN"] != DBNull.Value ? Convert.ToDecimal(r["TotalSAT_MXN"]) : 0);
                                        tmpSammaryItem.Total_mx = Math.Round(tmp5, 2);
                                    }
                                }
                                else
                                {
                                    tmpSammaryItem.Estatus = "Cancelado";
                                    tmpSammaryItem.Contador = 0;
                                    if (this.TipoComprobante != "pago")
                                    {
                                        tmpSammaryItem.Subtotal_mx = 0;
                                        tmpSammaryItem.IVA0 = 0;
                                        tmpSammaryItem.IVA8 = 0;
                                        tmpSammaryItem.IVA16 = 0;
                                        tmpSammaryItem.Total_mx = 0;
                                    }
                                }
                            }
                            else
                            {
                                tmpSammaryItem.Estatus = "Cancelado";
                                tmpSammaryItem.Contador = null;
                                if (this.TipoComprobante != "pago")
                                {
                                    tmpSammaryItem.Subtotal_mx = null;
                                    tmpSammaryItem.IVA0 = null;
                                    tmpSammaryItem.IVA8 = null;
                                    tmpSammaryItem.IVA16 = null;
                                    tmpSammaryItem.Total_mx = null;
                                }
                            }
                            this.Summary.Add(tmpSammaryItem);
                            // Merging into the empty table copies the first source's schema and
                            // rows. The second merge appends its rows and, under the default
                            // MissingSchemaAction.Add, adds any columns only it has. When both
                            // tables have a matching primary key, rows with equal keys are
                            // combined instead of added twice.
                            if (this.MostrarVigentes)
                                tmpGridData.Merge(this.MaestraVigentes);
                            if (this.MostrarCancelados)
                                tmpGridData.Merge(this.MaestraCancelados);
                            HideUserRFC();
                            // Estado is derived text. A CanceladoSat whose text is "1" gives
                            // "Cancelado"; anything else, including "0" or the empty text of
                            // DBNull, gives "Vigente". Example: values 0, 1, 0 become Vigente,
                            // Cancelado, Vigente.
                            if (!tmpGridData.Columns.Contains("Estado"))
                            {
                                tmpGridData.Columns.Add("Estado", typeof(string));
                            }
                            foreach (DataRow row in tmpGridData.Rows)
                            {
                                row["Estado"] = row["CanceladoSat"].ToString() == "1" ? "Cancelado" : "Vigente";
                            }


                            // Summary gets two rows appended on every completed load, vigentes
                            // then cancelados. When more than three rows exist, the entries at
                            // index 1 and then 0 are removed, highest index first so the second
                            // removal still hits the intended row. Example: five entries before
                            // trimming leave indices 2, 3 and 4 after both removals.
                            if (this.Summary.Count > 3)
                            {
                                this.Summary.RemoveAt(1);
                                this.Summary.RemoveAt(0);
                            }

                            UpdateMainGridCaption();

                            // The summary grid is bound to the trimmed Summary list. Auto width is
                            // turned off first so the widths from BestFitColumns are kept instead
                            // of being stretched to the view.
                            this.Summary_gridControl.DataSource = this.Summary;
                            this.Summary_gridView.OptionsView.ColumnAutoWidth = false;
                            this.Summary_gridView.BestFitColumns();
                            // The detail grid gets the merged table, and ImportGrid1View is
                            // switched to multi-row selection with a checkbox per row.
                            this.ImportGrid2Control1.DataSource = tmpGridData;
                            this.ImportGrid1View.OptionsSelection.MultiSelect = true;
                            this.ImportGrid1View.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;

                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            // This runs on success and on failure, and before the outer catch
                            // shows any error, so the filters and buttons are usable again by the
                            // time the message box appears.
                            this.bEnableEvents = true;
                            UIControl(true);
                            SetProgramMessage(string.Empty);
                            this.LoadingSplash.Hide();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                SetProgramMessage(string.Empty);
                this.LoadingSplash.Hide();
                MessageBox.Show(string.Format("Callback_GralCallBack2: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.bEnableEvents = true;
            }
            finally
            {
                // This applies to every step tag, MESSAGE included, so each progress update also
                // resets the cursor to the default.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Maps InitialStatus onto the two filter checks: 0 checks only Vigente, 1 checks only
        /// Cancelado, 2 checks both, and any other value checks neither. The EditValueChanged
        /// handlers are attached only after the values are set, so setting the initial values does
        /// not fire them.
        /// </summary>
        private void InitialProcess()
        {
            Cancelado_checkEdit.EditValue = (InitialStatus == 2 || InitialStatus == 1);
            Vigente_checkEdit.EditValue = ((InitialStatus == 2 || InitialStatus == 0));
            this.MostrarVigentes = Convert.ToBoolean(Vigente_checkEdit.EditValue);
            this.MostrarCancelados = Convert.ToBoolean(Cancelado_checkEdit.EditValue);

            // ProcesarCambioDeFila receives VigentesConsultado and CanceladoConsultado as they
            // stood before this call; they are set to the current check states only afterwards.
            ProcesarCambioDeFila(MostrarVigentes, MostrarCancelados, VigentesConsultado, CanceladoConsultado);
            
            Cancelado_checkEdit.Properties.EditValueChanged += Cancelado_checkEdit_EditValueChanged;
            Vigente_checkEdit.Properties.EditValueChanged += Vigente_checkEdit_EditValueChanged;
            VigentesConsultado = Convert.ToBoolean(Vigente_checkEdit.EditValue);
            CanceladoConsultado = Convert.ToBoolean(Cancelado_checkEdit.EditValue);
        }

        /// <summary>
        /// Switches the two filter checks and five ribbon buttons together; the FINISHED branch of
        /// the load callback calls it with true.
        /// </summary>
        private void UIControl(bool enabled)
        {
            this.Vigente_checkEdit.Enabled = enabled;
            this.Cancelado_checkEdit.Enabled = enabled;
            this.VerXMLbarButtonItem.Enabled = enabled;
            this.VerPrintFortmatBarButtonItem.Enabled = enabled;
            this.barButtonItemDescargarXML.Enabled = enabled;
            this.barButtonItemDescargarPDF.Enabled = enabled;
            this.Exportarexcel_barButtonItem.Enabled = enabled;
        }

        /// <summary>
        /// Shows the XML of exactly one checked row in a modal viewer. Any other selection count, a
        /// missing UUID or empty XML raises an exception, which the catch shows with its stack
        /// trace. The finally re-enables events and clears the checked rows in every case.
        /// </summary>
        private void VerXMLbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // bEnableEvents guards against re-entry: a click made while it is false is ignored
            // with no message.
            if (bEnableEvents)
            {
                bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount == 1)
                    {
                        using (xANV100010 frmView = new xANV100010())
                        {
                            DataRowView drvseleccionada = TempGridCheckMarkSelection.GetSelectedRow(0) as DataRowView;
                            if (drvseleccionada == null)
                                throw new Exception("Error al obtener los datos de la fila seleccionada.");
                            DataRow drSelected = drvseleccionada.Row;
                            // The row's UUID is stored in the form field, so it stays set after
                            // the viewer closes, and the print-format handler later writes it to
                            // the log.
                            this.UUID = drSelected["uuidSAT"]?.ToString();
                            string serieSat = drSelected["SerieSAT"]?.ToString();
                            string folioSat = drSelected["FolioSAT"]?.ToString();
                            // Convert.ToInt32 throws on a DBNull Num_doc, which ends the handler
                            // through the catch before the viewer opens.
                            int numDoc = Convert.ToInt32(drSelected["Num_doc"]);

                            // Only a null or empty UUID is rejected. The trim below applies only
                            // beyond 36 characters, the length of a hyphenated UUID; for example,
                            // a 38-character value ending in "-2" is cut back to 36.
                            if (string.IsNullOrEmpty(this.UUID))
                            {
                                throw new Exception("No se encontró el UUID en la fila seleccionada.");
                            }

                            // El UUID puede traer un sufijo numérico como "-2".
                            // El patrón "-[0-9]{1,5}$" busca un guion seguido de hasta 5 dígitos al final del string y los elimina.
                            if (!string.IsNullOrEmpty(this.UUID) && this.UUID.Length > 36)
                            {
                                // Si el UUID tiene más de 36 caracteres, elimina el sufijo (ej: "-2")
                                this.UUID = Regex.Replace(this.UUID, @"-[0-9]{1,5}$", "");
                            }

                            // Obtiene el ID del registro maestro SAT basado en el UUID proporcionado
                            int mIdSat = CurrentSettings.m_gMaestraBAL.GetEntityObjectByUUID(this.UUID, CONFIG.CONN_STRING_BOOK);

                            // Obtiene los datos XML de la factura usando el UUID
                            // Si no se encuentra el XML, lanza una excepción
                            string xmlData = gMaestraSAT_BAL.GetGenericXML(this.UUID);
                            // Text that is only whitespace counts as missing XML, just like null
                            // or empty text.
                            if (string.IsNullOrWhiteSpace(xmlData))
                            {
                                throw new Exception(
                                    "El registro seleccionado no contiene el XML. " +
                                    "Algunas ocasiones el SAT no regresa el XML. " +
                                    "Verifique el UUID en el portal del contribuyente del SAT."
                                );
                            }

                            // Registra el acceso al XML en la bitácora si está habilitado el monitoreo de usuarios
                            if (m_objConfig.MonitoreoUSR)
                            {
                                // The filter text mixes the form-level Anio and Mes with the row's
                                // own OrigenSAT and TipoComprobanteSAT, while the other handlers
                                // log the form's Origen and TipoComprobante.
                                string filtrosBusqueda = $"con los siguientes filtros: Año = {this.Anio} Mes = {this.Mes} Origen = {drSelected["OrigenSAT"]} Tipo comprobante = {drSelected["TipoComprobanteSAT"]}";

                                BitacoraBAL.PushBitacora(
                                    gUsuario,
                                    LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo.eType.Visualizacion,
                                    $"Se visualiza el XML con uuid {this.UUID} encontrado {filtrosBusqueda}",
                                    this.NameForm,
                                    LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionTypeInfo.eMinetraElement.Reporte,
                                    "Ver XML",
                                    NombreReporte
                                );
                            }

                            // Prepara los datos para mostrar en el formulario de visualización
                            frmView.gMaestraInfo = new CLS_gMaestraInfo
                            {
                                Serie = serieSat,
                                Folio = folioSat,
                                ID = numDoc,
                                XML = xmlData // Contenido del XML
                            };

                            // Muestra el formulario modal con los datos
                            frmView.ShowDialog();
                        }
                    }
                    else
                        throw new Exception("Solo debe seleccionar un xml para poder visualizarlo.");
                }
                catch (Exception ex)
                {
                    // Every error is shown with an information icon and its stack trace appended,
                    // including the validation messages thrown above.
                    MessageBox.Show(ex.Message + System.Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                    // The checked rows are cleared even after a successful view, so each view
                    // starts from an empty selection.
                    TempGridCheckMarkSelection.ClearSelection();
                }
            }
        }

        /// <summary>
        /// Prints one report for all selected rows. For each row it registers a QR code keyed by
        /// Num_doc and adds that Num_doc to a comma list, which becomes the report's only
        /// parameter. It then runs the report, logs the action and deletes those QR codes using the
        /// same list. Without a selection it only shows a notice.
        /// </summary>
        private void VerPrintFortmatBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    if (ImportGrid1View.SelectedRowsCount > 0)
                    {
                        if (!(TempGridCheckMarkSelection.GetSelectedRow(0) is DataRowView))
                        {
                            throw new Exception("No se pudo obtener la fila seleccionada.");
                        }


                        // string.Equals is an ordinal, case-sensitive match, so only an Origen of
                        // exactly "Recibos de Nómina" selects ReportNamegRecibos; every other
                        // value uses ReportNamegComprobante.
                        if (string.Equals(this.Origen, "Recibos de Nómina".Trim()))
                        {
                            ReportInfo = new CLS_ReportBAL().GetReport(CurrentSettings.ReportNamegRecibos);
                        }
                        else
                        {
                            ReportInfo = new CLS_ReportBAL().GetReport(CurrentSettings.ReportNamegComprobante);
                        }

                        if (ReportInfo == null)
                        {
                            throw new Exception("No se ha encontrado el reporte.");
                        }

                        ArrayList parameterList = new ArrayList();
                        string parameterValue = String.Empty;

                        // ............: Códigos QR :
                        CLS_QRCodeBAL QRCodeBAL = new CLS_QRCodeBAL();
                        CLS_gComprobanteInfo obj;

                        // The QR localization is BOTA when the current satellite is AuditaNET and
                        // AUDITANET otherwise. The same value is used both to build and to delete
                        // the codes, so the two calls stay paired.
                        int oQRLocalizacion = CurrentSatellite == SatelliteType.AuditaNET ? (int)LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gQRCodeInfo.eQRLocalization.BOTA : (int)LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gQRCodeInfo.eQRLocalization.AUDITANET;

                        for (int i = 0; i < ImportGrid1View.SelectedRowsCount; i++)
                        {
                            int rowHandle = ImportGrid1View.GetSelectedRows()[i];
                            // A handle whose row is not a DataRowView is skipped and adds nothing
                            // to the parameter list.
                            if (ImportGrid1View.GetRow(rowHandle) is DataRowView drvseleccionada)
                            {
                                DataRow drSelected = drvseleccionada.Row;


                                #region Variables
                                // Each column is read only if the table has it. The fallbacks are
                                // empty text for strings, 0 for Num_doc and the total, and 1.0 for
                                // the exchange rate.
                                string uuidSAT = drSelected.Table.Columns.Contains("uuidSAT") ? drSelected["uuidSAT"]?.ToString() ?? "" : "";

                                if (drSelected.Table.Columns.Contains("TipoComprobanteSAT"))
                                {
                                    string tipoComprobanteSAT = drSelected["TipoComprobanteSAT"]?.ToString();
                                }


                                int Num_doc = drSelected.Table.Columns.Contains("Num_doc") && drSelected["Num_doc"] != DBNull.Value
                                    ? Convert.ToInt32(drSelected["Num_doc"])
                                    : 0;

                                double qrTotal = drSelected.Table.Columns.Contains("TotalSAT") && drSelected["TotalSAT"] != DBNull.Value
                                    ? Convert.ToDouble(drSelected["TotalSAT"])
                                    : 0.0;

                                double tipoCambio = drSelected.Table.Columns.Contains("TipoCambioSAT") && drSelected["TipoCambioSAT"] != DBNull.Value
                                    ? Convert.ToDouble(drSelected["TipoCambioSAT"])
                                    : 1.0;

                                string versionSAT = drSelected.Table.Columns.Contains("VersionSAT") ? drSelected["VersionSAT"]?.ToString() ?? "" : "";

                                if (drSelected.Table.Columns.Contains("SelloSAT"))
                                {
                                    string selloSAT = drSelected["SelloSAT"]?.ToString();
                                }

                                string emisorRFC = drSelected.Table.Columns.Contains("RFCEmisorSAT") ? drSelected["RFCEmisorSAT"]?.ToString() ?? "" : "";
                                string receptorRFC = drSelected.Table.Columns.Contains("RFCReceptorSAT") ? drSelected["RFCReceptorSAT"]?.ToString() ?? "" : "";
                                #endregion

                                // -Separador
                                if (String.IsNullOrEmpty(parameterValue))
                                    parameterValue = Num_doc.ToString();
                                else
                                    parameterValue = String.Format("{0},{1}", parameterValue, Num_doc);

                                // By this point parameterValue holds every Num_doc so far,
                                // separated by commas: rows 101 and 205 give "101,205", and a row
                                // without Num_doc adds 0. A QR code is built only when a
                                // comprobante entity exists for that Num_doc, because its SelloCFD
                                // is one of the inputs; rows without one still appear in the list.
                                obj = CurrentSettings.ComprobanteBAL.GetEntityObject(Num_doc);
                                if (obj != null) QRCodeBAL.BuildAndInsertQRCode(oQRLocalizacion
                                    , Num_doc
                                    , qrTotal
                                    , tipoCambio
                                    , versionSAT
                                    , obj.SelloCFD
                                    , emisorRFC
                                    , receptorRFC
                                    , uuidSAT
                                    , 2);
                            }
                        }

                        // The report receives a single parameter, the whole comma list, rather
                        // than one entry per document.
                        parameterList.Add(parameterValue);

                        string usuarioMinetra = CONFIG.Username;
                        string usuarioClave = CONFIG.Password;
                        string servidorBaseDatosCnxString = CONFIG.SystemConnectionString;

                        // Si los parámetros "usuarioMinetra" y "usuarioClave" están vacíos, se asume que el usuario ha iniciado sesión en MinetraAD.
                        if (string.IsNullOrEmpty(usuarioMinetra) && string.IsNullOrEmpty(usuarioClave))
                        {
                            servidorBaseDatosCnxString = "";
                        }

                        // Crear una instancia de la clase CLS_Report y realizar el reporte
                        CLS_Report objFiscal = new CLS_Report
                        {
                            connectionString = servidorBaseDatosCnxString
                        };

                        // PerformReport receives the report id, the one-item list and 0.
                        objFiscal.PerformReport(ReportInfo.Id, parameterList, 0);

                        if (m_objConfig.MonitoreoUSR)
                        {
                            string filtrosBusqueda = $"con los siguientes filtros: Año = {this.Anio} Mes = {this.Mes} Origen = {this.Origen} Tipo comprobante = {this.TipoComprobante}";

                            // UUID here is the form field, which this handler never assigns. It
                            // holds whatever the view or download handler stored last, or its
                            // initial value.
                            BitacoraBAL.PushBitacora(gUsuario, LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo.eType.Visualizacion, "Se visualiza el formato con uuid " + UUID + " encontrado " + filtrosBusqueda, NameForm,
                                                     LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionTypeInfo.eMinetraElement.Reporte,
                                                     "Ver Formato", NombreReporte);
                        }

                        // The QR codes inserted in the loop are removed after the report has run,
                        // using the same localization and comma list.
                        QRCodeBAL.DeleteQRCode(oQRLocalizacion, parameterValue);
                        TempGridCheckMarkSelection.ClearSelection();

                    }
                    else
                    {
                        MessageBox.Show("Debe seleccionar al menos una fila para visualizar el formato.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Writes the XML of every checked row into a folder the user picks, one file per UUID. A
        /// failure on one row is caught inside the loop, so the remaining rows are still written.
        /// After the loop, any recorded error is thrown and shown; otherwise a success message
        /// appears. The finally clears the checks, closes the wait form and restores events.
        /// </summary>
        private void barButtonItemDescargarXML_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    string errorLog = "";
                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        // Mostrar un indicador de "Descargando" mientras se descargan los archivos
                        // Mostrar el SplashScreenManager mientras se cargan los datos
                        if (!this.splashScreenManager1.IsSplashFormVisible)
                        {
                            // The wait form opens before the folder dialog and stays up while the
                            // dialog is shown.
                            this.splashScreenManager1.ShowWaitForm();
                        }

                        this.splashScreenManager1.SetWaitFormDescription("Iniciando la exportacion...");


                        string importPath = "";
                        FolderBrowserDialog fbd = new FolderBrowserDialog();
                        // Solo aplica para una licencia específica
                        if (CONFIG.LicenseSerial == "XXXX-XXXX-XXX0-0000")
                            fbd.RootFolder = Environment.SpecialFolder.UserProfile;

                        // The dialog result is ignored. Cancelling leaves SelectedPath empty, so
                        // nothing is written and no message appears.
                        fbd.ShowDialog();
                        importPath = fbd.SelectedPath;
                        if (!string.IsNullOrEmpty(importPath))
                        {
                            // SelectedCount is read again on each pass and is also the total shown
                            // in the "n de m" caption.
                            for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                            {

                                DataRowView drvseleccionada = TempGridCheckMarkSelection.GetSelectedRow(i) as DataRowView;
                                if (drvseleccionada == null)
                                    throw new Exception("Error al obtener los datos de la fila seleccionada.");
                                DataRow drSelected = drvseleccionada.Row;


                                // Each pass overwrites the form's UUID field, so after the loop it
                                // holds the last row's value.
                                this.UUID = drSelected["UUIDSAT"]?.ToString();
                                string serieSat = drSelected["SerieSAT"]?.ToString();
                                string folioSat = drSelected["FolioSAT"]?.ToString();
                                int numDoc = Convert.ToInt32(drSelected["Num_doc"]);

                                if (drSelected != null)
                                {
                                    try
                                    {
                                        // Actualizar el contador y la descripción del SplashScreenManager

                                        this.splashScreenManager1.SetWaitFormCaption(string.Format("Exportando [{0} de {1}]", i + 1, this.TempGridCheckMarkSelection.SelectedCount));
                                        this.splashScreenManager1.SetWaitFormDescription(string.Format("Exportando [{0}] ...", this.UUID));

                                        // When GetGenericXML returns null, Regex.Replace throws on
                                        // it and the row falls to the inner catch. The replacement
                                        // below removes only whitespace that sits between tags:
                                        // "<a>\r\n  <b/>" becomes "<a><b/>", and whitespace inside
                                        // text content is kept.
                                        string xmlData = CurrentSettings.m_gMaestraBAL.GetGenericXML(this.UUID);

                                        // Eliminar espacios entre etiquetas usando expresiones regulares
                                        xmlData = Regex.Replace(xmlData, @">\s+<", "><");

                                        // This StreamWriter constructor writes UTF-8 without a
                                        // byte-order mark and replaces any existing file, so two
                                        // rows with the same UUID end up in one file holding the
                                        // later XML.
                                        using (StreamWriter sw = new StreamWriter(System.IO.Path.Combine(importPath, string.Format("{0}.xml", this.UUID))))
                                        {
                                            sw.Write(xmlData);
                                            sw.Close();
                                        }

                                        if (m_objConfig.MonitoreoUSR)
                                        {
                                            string filtrosBusqueda = $"con los siguientes filtros: Año = {Anio} Mes = {Mes} Origen = {this.Origen} Tipo comprobante = {this.TipoComprobante}";

                                            BitacoraBAL.PushBitacora(gUsuario, LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo.eType.Visualizacion, "Se descarga el archivo XML con uuid " + UUID + " en " + NombreReporte + " " + filtrosBusqueda, this.NameForm,
                                                                 LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionTypeInfo.eMinetraElement.Reporte,
                                                                 "Descargar XML", NombreReporte);
                                        }

                                        // The SAT log entry goes under "Descargas de XML" and
                                        // names the file as serie-folio, for example "A-123.xml",
                                        // while the file on disk is named by UUID.
                                        Satelites.AuditaNET.Core.BusinessLayer.CLS_Bitacora_BAL.pushBitacoraSAT(
                                               "Descargas de XML", $"{serieSat}-{folioSat}.xml", 
                                               "",
                                               0, "Descarga OK",
                                               Origen,
                                               "");
                                    }
                                    catch (Exception ex)
                                    {
                                        // errorLog is replaced rather than appended, so only the
                                        // last failing row's message is thrown after the loop.
                                        errorLog = string.Format("La factura con UUID [{0}] no contiene XML. Algunas veces el SAT no devuelve el XML de las facturas. Favor de revisar en el portal de contribuyente del SAT. {1} {2}", this.UUID, ex.Message, ex.StackTrace);
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(errorLog))
                                throw new Exception(errorLog);
                            else
                            {
                                // Cerrar el SplashScreenManager
                                if (this.splashScreenManager1.IsSplashFormVisible)
                                {
                                    this.splashScreenManager1.CloseWaitForm();
                                }
                                MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    // This runs even after a cancelled dialog or a shown error, so the wait form
                    // opened at the start is closed here whenever it is still visible.
                    TempGridCheckMarkSelection.ClearSelection();
                    // Cerrar el SplashScreenManager
                    if (this.splashScreenManager1.IsSplashFormVisible)
                    {
                        this.splashScreenManager1.CloseWaitForm();
                    }

                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

    }
}

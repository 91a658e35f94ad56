using DevExpress.Data;
using DevExpress.Export;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using static LORVAVEX.PROCNASA.GLOBAL;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Resources;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.mx.com.facturak.www;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    public partial class xANP200111 : DevExpress.XtraEditors.XtraForm
    {
        #region Metodos Nuevos


        /// <summary>
        /// Checks each pasted ID against the web service one at a time and rebuilds the individual
        /// results table. Matches get a full row with dates, status and origin. IDs that don't
        /// match get a short row marked with mensajeResultOK and are deleted from the internal
        /// list. It runs on a worker thread (hilo1), so UI updates go through Invoke, and any
        /// exception is written to a log file and, in a manual run, shown.
        /// </summary>
        private void ValidateIndividualArticulo69()
        {
            string Contrasena;
            DataTable dtTemp;
            DataRow row;
            String[] Lista;
            Int32 CantidadRFCs = 0;
            DataTable dtArticulo69B;
            CLS_Articulo69BAL Articulo69bal;
            string RFCs = string.Empty;
            string tipo = "OK";
            gridControl2.Invoke(new Action(() => { gridControl2.DataSource = null; }));
            int LastLocation = 0;
            FacturakService oWebService;
            Articulo69response oEmpleado;

            try
            {
                Articulo69bal = new CLS_Articulo69BAL();
                // Splits only on "\r\n", so a list pasted with bare "\n" line endings arrives as
                // one entry holding every ID. Blank lines come through as empty strings and are
                // dropped inside the loop.
                Lista = ((string)textBoxListaEFC.Invoke(new Func<string>(() => textBoxListaEFC.Text))).Split(new string[] { "\r\n" }, StringSplitOptions.None);
                oWebService = new FacturakService();

                dtArticulo69B = (DataTable)gridControl2.Invoke(new Func<object>(() => gridControl2.DataSource));
                // Clone copies only the column schema of dtBOLETINADOS, so every run starts with
                // an empty table. The Clear on the next lines therefore has nothing to remove.
                dtBOLETINADOSIndividual = dtBOLETINADOS.Clone();
                if (dtArticulo69B != null)
                    dtArticulo69B.Clear();
                if (dtBOLETINADOSIndividual != null)
                    dtBOLETINADOSIndividual.Clear();
                if (Lista != null && Lista.Length > 0)
                {
                    // Starts at the raw line count and loses one for each blank line. For
                    // "A\r\nB\r\n" the split gives three entries and the total ends at 2.
                    Total_A_Verificar = Lista.Length;
                    int CounterRFCs = 0;
                    foreach (string S in Lista)
                    {
                        if (String.IsNullOrEmpty(S))
                        {
                            Total_A_Verificar -= 1;
                            continue;
                        }
                        CounterRFCs += 1;
                        // Total_Encontrado follows the count of processed non-blank IDs, not the
                        // number of matches. Matches are counted separately in CantidadRFCs.
                        Total_Encontrado = CounterRFCs;
                        Contrasena = S;
                        RFC_Activo = S;
                        oEmpleado = oWebService.ValidateArticulo69Ex(Contrasena);
                        // LastLocation records the last step reached before a failure. The catch
                        // block writes it to the log as "Aux" so a web service error can be told
                        // apart from a bad date or a failed row fill.
                        LastLocation = 1;
                        if (oEmpleado != null && oEmpleado.IsArticulo69)
                        {
                            CantidadRFCs += 1;
                            var IDFACTURA = Articulo69bal.ValidarRFC(oEmpleado.RFC, oEmpleado.Tipo, Convert.ToDateTime(ValidarFecha(oEmpleado.FechaInicial.ToString())));
                            dtTemp = Articulo69bal.ValidarEstatusRFC(oEmpleado.RFC, comboBoxEditorigenindividual.SelectedIndex);
                            // Adds to the results table any columns from the status lookup it does
                            // not have yet. The returned names are used later to copy those values
                            // into the row.
                            var FieldrendimientoNames = CreateNewColumnsInTable(dtTemp, dtBOLETINADOSIndividual, true);
                            LastLocation = 2;
                            row = dtBOLETINADOSIndividual.NewRow();
                            row["Marcar"] = false;
                            row["ID"] = IDFACTURA;
                            row["RFC"] = oEmpleado.RFC;
                            row["RazonSocial"] = oEmpleado.RazonSocial;
                            row["Tipo"] = oEmpleado.Tipo;
                            row["Message"] = oEmpleado.Message;
                            row["Persona"] = oEmpleado.Persona;
                            // Dates with a year of 2000 or earlier are left as DBNull, which keeps
                            // placeholder dates out of the grid. The same cutoff applies to the
                            // other three dates below.
                            if (Convert.ToDateTime(ValidarFecha(oEmpleado.FechaInicial.ToString())).Year > 2000)
                                row["FechaInicial"] = Convert.ToDateTime(ValidarFecha(oEmpleado.FechaInicial.ToString())).ToString("yyyy-MM-dd H:mm:ss");
                            LastLocation = 3;
                            if (Convert.ToDateTime(ValidarFecha(oEmpleado.FechaPublicacion.ToString())).Year > 2000)
                                row["FechaPublicacion"] = Convert.ToDateTime(ValidarFecha(oEmpleado.FechaPublicacion.ToString())).ToString("yyyy-MM-dd H:mm:ss");
                            LastLocation = 4;
                            if (!String.IsNullOrEmpty(oEmpleado.Fha_Cambio_SAT))
                            {
                                String nfTemp = ValidarFecha(oEmpleado.Fha_Cambio_SAT.ToString());
                                if (ValidarFecha2(nfTemp).Year > 2000)
                                    row["FechaListaSAT"] = ValidarFecha2(nfTemp).ToString("yyyy-MM-dd H:mm:ss");
                            }
                            LastLocation = 5;
                            if (!String.IsNullOrEmpty(oEmpleado.Fha_Cambio_Doc))
                            {
                                String nfTemp2 = ValidarFecha(oEmpleado.Fha_Cambio_Doc.ToString());
                                if (ValidarFecha2(nfTemp2).Year > 2000)
                                    row["FechaActualizacionLista"] = ValidarFecha2(nfTemp2).ToString("yyyy-MM-dd H:mm:ss");
                            }

                            LastLocation = 6;
                            row["IsArticulo69"] = oEmpleado.IsArticulo69;
                            row["EstatusInvestigacion"] = dtTemp != null && dtTemp.Rows.Count > 0 ? dtTemp.Rows[0]["EstatusInvestigacion"].ToString() : "";
                            // Origin comes from the raw pasted text S, not from the RFC returned
                            // by the service.
                            row["Origen"] = Articulo69bal.ValidarOrigenRFC(S);
                            LastLocation = 7;
                            // Builds a quoted, comma-separated list of the matched IDs only, for
                            // example 'A','B'. GuardarBitacoraVerificacion drops it straight into
                            // DataTable "RFC in (...)" filters, so an ID containing a single quote
                            // would break that expression.
                            if (String.IsNullOrEmpty(RFCs))
                                RFCs = "'" + S + "'";
                            else
                                RFCs = RFCs + ",'" + S + "'";
                            if (dtTemp != null && dtTemp.Rows.Count > 0)
                            {
                                RowSetValuesFromRow(dtTemp.Rows[0], row, FieldrendimientoNames);
                            }
                            dtBOLETINADOSIndividual.Rows.Add(row);
                            LastLocation = 8;
                        }
                        else
                        {
                            row = dtBOLETINADOSIndividual.NewRow();
                            row["Marcar"] = false;
                            row["RFC"] = S;
                            row["Tipo"] = mensajeResultOK;
                            dtBOLETINADOSIndividual.Rows.Add(row);
                            //Quitar de la lista de internos;
                            Articulo69bal.DeleteByRFC(S);
                            if (String.IsNullOrEmpty(LRFC_TMP))
                                LRFC_TMP = S;
                            else
                                LRFC_TMP = LRFC_TMP + "," + S;
                        }
                        // Cancellation is checked only after an ID has been fully handled, so the
                        // current web service call always completes first.
                        if (CancelarVerificacion)
                        {
                            tipo = "Cancelado";
                            break;
                        }
                    }

                    LastLocation = 9;
                    if (dtBOLETINADOSIndividual != null)
                    {
                        // Related invoices are fetched only when at least one row was produced.
                        // Otherwise dtFACTURAS keeps its earlier contents, which the table and
                        // relation code below then reuse.
                        if (dtBOLETINADOSIndividual.Rows.Count > 0)
                            dtFACTURAS = Articulo69bal.GetRelatedInvoicesCallBack(CurrentArticle == ArticleType.Articulo69 ? 0 : 1, comboBoxEditorigenindividual.SelectedIndex, false);
                    }
                    if (ValidarDatatable)
                    {
                        // The relation has to be removed before its tables, because DataSet will
                        // not remove a table that still takes part in a relation.
                        if (dsVALIDATIONS.Relations.Contains("Facturas"))
                            dsVALIDATIONS.Relations.Remove("Facturas");
                        if (dsVALIDATIONS.Tables.Contains("RFCExternos"))
                            dsVALIDATIONS.Tables.Remove("RFCExternos");
                        if (dsVALIDATIONS.Tables.Contains("Facturas"))
                            dsVALIDATIONS.Tables.Remove("Facturas");
                        if (dsVALIDATIONS.Tables.Contains("RFCInternos"))
                            dsVALIDATIONS.Tables.Remove("RFCInternos");
                        // On repeat runs the results table is re-added under "RFCExternos" and the
                        // invoices under "Facturas", replacing the tables from the previous run.
                        dtBOLETINADOSIndividual.TableName = "RFCExternos";
                        dsVALIDATIONS.Tables.Add(dtBOLETINADOSIndividual);
                        dtFACTURAS.TableName = "Facturas";
                        dsVALIDATIONS.Tables.Add(dtFACTURAS);
                    }
                    else
                    {
                        // The first run adds the invoice table as "Facturas1". Later runs remove
                        // and re-add it only by the name "Facturas".
                        dtBOLETINADOSIndividual.TableName = "RFCExternos";
                        dsVALIDATIONS.Tables.Add(dtBOLETINADOSIndividual);
                        dtFACTURAS.TableName = "Facturas1";
                        dsVALIDATIONS.Tables.Add(dtFACTURAS);
                        ValidarDatatable = true;
                    }
                    if (VerRelacion == VerRelacionType.Yes)
                    {
                        // The relation is created with constraints off (false), so invoices whose
                        // RFC has no matching result row are still allowed.
                        DataRelation rel = new DataRelation("Facturas",
                        dtBOLETINADOSIndividual.Columns["RFC"],
                        dtFACTURAS.Columns["RFC"], false);
                        dsVALIDATIONS.Relations.Add(rel);
                    }
                    // The history record stores the processed count, the match count and the match
                    // list. The tipo value tells a finished run ("OK") from a cancelled one
                    // ("Cancelado").
                    GuardarBitacoraVerificacion(CounterRFCs, CantidadRFCs, RFCs, tipo, "Verificacion");
                    this.labelControlDateVerification.Invoke(new Action(() =>
                    {
                        this.labelControlDateVerification.Text = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt");
                    }));
                    this.bbtnConsultar.Enabled = true;
                    VerificacionFinalizada = true;

                    if (CancelarVerificacion)
                    {
                        try
                        {
                            // Aborting hilo1 while this method is running on it throws
                            // ThreadAbortException in this thread. That is why the cancellation
                            // message is shown from the catch. The exception is raised again when
                            // the catch ends, and the outer catch then logs it.
                            hilo1.Abort();
                        }
                        catch (ThreadAbortException)
                        {
                            MessageBox.Show("La verificación a sido cancelado", "Cancelar", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.Invoke(new Action(() =>
                {
                    this.bbtnConsultar.Enabled = true;
                    if (!(ex is ThreadAbortException) && AutoVerify == AutoStart.No)
                        MessageBox.Show("Ocurrió un error durante la verificación: " + ex.Message, "Verificación", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }));
                VerificacionFinalizada = true;
                CLS_CompaniaBAL CompaniaBAL = new CLS_CompaniaBAL();
                CLS_CompaniaInfo gEmpresa = CompaniaBAL.GetCompaniaInfo();
                // The log parameters repeat the full pasted list, including blank entries. The
                // Substring call removes only the leading comma.
                string[] ListaRFCs = textBoxListaEFC.Text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                string Parametros = "";
                foreach (string RFC in ListaRFCs)
                    Parametros = Parametros + "," + RFC;
                Parametros = Parametros.Substring(1, Parametros.Length - 1);
                StringBuilder LogLRFC_ERROR = new StringBuilder();
                LogLRFC_ERROR.AppendLine(string.Format("RFCEmpresa: {0}  FechayHora: {1}  Usuario: {2}  Excepcion: {3}   Metodo: WS,{4}   Parametros: RFCs|{5} Aux:{6}", gEmpresa.Rfc.ToString(), DateTime.Now.Date, SystemInformation.UserName, ex.Message.ToString(), ex.TargetSite.Name.ToString(), Parametros, LastLocation));
                try
                {
                    // The log file name is built from the user's initials, the date and time to
                    // the second, for example Logws_AB_202435_091502.txt. Month and day are not
                    // zero-padded, so different dates can produce the same name.
                    string NombreLog = String.Format("Logws_{0}_{1}{2}{3}_{4}{5}{6}.txt", LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales, DateTime.Now.Date.Year, DateTime.Now.Date.Month, DateTime.Now.Date.Day, DateTime.Now.Hour.ToString("D2"), DateTime.Now.Minute.ToString("D2"), DateTime.Now.Second.ToString("D2"));
                    CLS_FileAccess.WriteTextFile(NombreLog, LogLRFC_ERROR.ToString());
                }
                catch { }
            }
        }

        /// <summary>
        /// The combo boxes are filled through a callback, so the controls are changed on the UI
        /// thread and not on the loading thread.
        /// </summary>
        private void CargarComboFiltros()
        {
            CallBack.FireEvent(new CLS_BackgroundResponseInfo
            {
                StepCustom = "CARGARCOMBOFILTROS"
            });
        }

        /// <summary>
        /// Exports the master grid with its detail view expanded. Only ".xlsx" goes to the XLSX
        /// exporter; any other extension, including ".XLSX" in upper case, is exported as XLS. When
        /// OpenFile is true, the file is opened with its associated program.
        /// </summary>
        private void ExportToExcel(string FileName, GridView DataView, GridView DataViewDetail, GridControl GridC, bool AutoSize, bool OpenFile = true)
        {
            try
            {
                DataView.OptionsPrint.PrintFooter = false;
                DataView.OptionsPrint.UsePrintStyles = false;
                DataView.OptionsPrint.AutoWidth = AutoSize;
                DataView.OptionsPrint.ExpandAllDetails = true;
                DataView.OptionsPrint.ExpandAllGroups = true;
                DataView.OptionsBehavior.AutoPopulateColumns = true;
                DataView.BorderStyle = BorderStyles.Flat;

                DataViewDetail.OptionsPrint.PrintFooter = false;
                DataViewDetail.OptionsPrint.UsePrintStyles = false;
                DataViewDetail.OptionsPrint.AutoWidth = AutoSize;
                DataViewDetail.OptionsPrint.ExpandAllDetails = true;
                DataViewDetail.OptionsPrint.ExpandAllGroups = true;
                DataViewDetail.OptionsBehavior.AutoPopulateColumns = true;
                DataViewDetail.BorderStyle = BorderStyles.Flat;

                var xlsxOptions = new XlsxExportOptionsEx(TextExportMode.Text);
                xlsxOptions.ExportType = DevExpress.Export.ExportType.WYSIWYG;
                xlsxOptions.ExportMode = XlsxExportMode.SingleFile;
                xlsxOptions.SuppressMaxRowsWarning = true;

                if (new FileInfo(FileName).Extension == ".xlsx")
                    GridC.ExportToXlsx(FileName, xlsxOptions);
                else
                    GridC.ExportToXls(FileName, new XlsExportOptionsEx() { ExportType = DevExpress.Export.ExportType.WYSIWYG });

                if (OpenFile)
                {
                    Process.Start(FileName);
                    MessageBox.Show("Exportación Terminada", "Exportación", MessageBoxButtons.OK);
                }
            }
            catch (System.Exception ex)
            {
                // The exception is wrapped with the method name. Only the message is kept, and the
                // original stack trace is lost.
                throw new System.Exception(string.Format("ExportToExcel: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Single-view export. It writes only when the extension is exactly ".xlsx"; any other name
        /// returns without writing and without an error.
        /// </summary>
        private void ExportToExcel(string FileName, GridView DataView, GridControl GridC, bool AutoSize)
        {
            try
            {
                string Extension = new FileInfo(FileName).Extension;
                DataView.OptionsPrint.PrintFooter = false;
                DataView.OptionsPrint.UsePrintStyles = false;
                DataView.OptionsPrint.AutoWidth = AutoSize;
                DataView.OptionsPrint.ExpandAllDetails = true;
                DataView.OptionsPrint.ExpandAllGroups = true;
                DataView.OptionsBehavior.AutoPopulateColumns = true;
                DataView.BorderStyle = BorderStyles.Flat;

                var xlsxOptions = new XlsxExportOptions(TextExportMode.Text);
                xlsxOptions.ExportMode = DevExpress.XtraPrinting.XlsxExportMode.SingleFile;
                if (Extension == ".xlsx")
                {
                    GridC.ExportToXlsx(FileName, xlsxOptions);
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(string.Format("ExportToExcel: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Stores one history entry with supplier and customer totals calculated from
        /// dtRFCsInternos and dtFACTURAS. Any failure is shown in a message box and is not passed
        /// back to the caller.
        /// </summary>
        private void GuardarBitacoraVerificacion(int TotalVericacion, int CantidadEncontrados, string RFCs, string mensaje, string Acccion)
        {
            try
            {
                CLS_HistorialVerificacionArticulo69Info oHistorialInfo = new CLS_HistorialVerificacionArticulo69Info();
                // Formatting and then parsing again drops the fractional seconds from the stored
                // time. The parse uses the current culture.
                var FechaFormateada = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                oHistorialInfo.FechaVerificacion = Convert.ToDateTime(FechaFormateada);
                oHistorialInfo.CantidadEncontrados = CantidadEncontrados;
                oHistorialInfo.TotalVericacion = TotalVericacion;
                oHistorialInfo.Message = mensaje;
                oHistorialInfo.Accion = Acccion;
                if (String.IsNullOrEmpty(RFCs))
                    RFCs = "''";
                if (CurrentArticle == ArticleType.Articulo69) oHistorialInfo.Articulo = "69"; else oHistorialInfo.Articulo = "69B";
                // The filter is on Origen, so IDs whose origin is something other than
                // 'Proveedores' or 'Clientes' count only toward the overall invoice totals.
                var Temp = dtRFCsInternos.Compute("count(RFC)", String.Format("Origen = 'Proveedores' and RFC in ({0})", RFCs));
                if (Temp != null && Temp != DBNull.Value)
                    oHistorialInfo.CantidadRFCProveedores = Convert.ToInt32(Temp);
                else
                    oHistorialInfo.CantidadRFCProveedores = 0;
                var Temp2 = dtRFCsInternos.Compute("count(RFC)", String.Format("Origen = 'Clientes' and RFC in ({0})", RFCs));
                if (Temp2 != null && Temp2 != DBNull.Value)
                    oHistorialInfo.CantidadRFCClientes = Convert.ToInt32(Temp2);
                else
                    oHistorialInfo.CantidadRFCClientes = 0;
                var Temp3 = dtFACTURAS.Compute("count(UUIDSAT)", String.Format("Origen = 'Proveedores' and RFC in ({0})", RFCs));
                if (Temp3 != null && Temp3 != DBNull.Value)
                    oHistorialInfo.TotalComprobantesProveedores = Convert.ToInt32(Temp3);
                else
                    oHistorialInfo.TotalComprobantesProveedores = 0;
                var Temp4 = dtFACTURAS.Compute("sum(TotalSAT)", String.Format("Origen = 'Proveedores' and RFC in ({0})", RFCs));
                if (Temp4 != null && Temp4 != DBNull.Value)
                    oHistorialInfo.MontoTotalProveedores = Convert.ToDouble(Temp4);
                else
                    oHistorialInfo.MontoTotalProveedores = 0;
                var Temp5 = dtFACTURAS.Compute("count(UUIDSAT)", String.Format("Origen = 'Clientes' and RFC in ({0})", RFCs));
                if (Temp5 != null && Temp5 != DBNull.Value)
                    oHistorialInfo.TotalComprobantesClientes = Convert.ToInt32(Temp5);
                else
                    oHistorialInfo.TotalComprobantesClientes = 0;
                var Temp6 = dtFACTURAS.Compute("sum(TotalSAT)", String.Format("Origen = 'Clientes' and RFC in ({0})", RFCs));
                if (Temp6 != null && Temp6 != DBNull.Value)
                    oHistorialInfo.MontoTotalClientes = Convert.ToDouble(Temp6);
                else
                    oHistorialInfo.MontoTotalClientes = 0;
                var Temp7 = dtFACTURAS.Compute("count(UUIDSAT)", String.Format("RFC in ({0})", RFCs));
                if (Temp7 != null && Temp7 != DBNull.Value)
                    oHistorialInfo.TotalComprobantes = Convert.ToInt32(Temp7);
                else
                    oHistorialInfo.TotalComprobantes = 0;
                var Temp8 = dtFACTURAS.Compute("sum(TotalSAT)", String.Format("RFC in ({0})", RFCs));
                if (Temp8 != null && Temp8 != DBNull.Value)
                    oHistorialInfo.MontoTotalFacturas = Convert.ToDouble(Temp8);
                else
                    oHistorialInfo.MontoTotalFacturas = 0;
                CLS_HistorialVerificacionArticulo69BAL HistorialVerArt69BAL = new CLS_HistorialVerificacionArticulo69BAL();
                HistorialVerArt69BAL.Save(oHistorialInfo);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("GuardarBitacoraVerificacion: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the latest history entry for the current article and sends its date to the label
        /// through the callback. If there is no history, nothing is sent and the label keeps its
        /// text.
        /// </summary>
        private void getDateVerification()
        {
            CLS_HistorialVerificacionArticulo69Info historialInfo = new CLS_HistorialVerificacionArticulo69Info();
            CLS_HistorialVerificacionArticulo69BAL oHistorialVerArt69BAL = new CLS_HistorialVerificacionArticulo69BAL();
            string Articulo = string.Empty;
            if (CurrentArticle == ArticleType.Articulo69)
                Articulo = "69";
            else
                Articulo = "69B";
            historialInfo = oHistorialVerArt69BAL.GetLasHistorial(Articulo);
            if (historialInfo != null)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "CONTROLDATEVERIFICATION",
                    StrValue = historialInfo.FechaVerificacion.ToString()
                });
            }
        }

        /// <summary>
        /// Loading sequence run off the UI thread, with every control change sent as a callback
        /// step. With AutoStart.Yes, empty structures are created and passed to the form's fields
        /// instead of the ones supplied. The finally block always hides the loading indicator and
        /// starts the query when AutoStart is Yes, even if loading failed.
        /// </summary>
        private void LoadFormOnThread(bool _ValidarDatatable, AutoStart _AutoVerify, DataTable _dtRFCsInternos, DataSet _dsVALIDATIONS, DataTable _dtBOLETINADOS, DataTable _dtFACTURAS, DataTable _dtEstatus)
        {
            try
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "SHOWLOADING"
                });

                if (_AutoVerify == AutoStart.No)
                    InitDataCallBack(_ValidarDatatable, _dtRFCsInternos, _dsVALIDATIONS, _dtBOLETINADOS, _dtFACTURAS);
                else
                {
                    var oArticulo69 = new CLS_Articulo69BAL();
                    var oArticulo69B = new CLS_Articulo69B_BAL();
                    _dsVALIDATIONS = new DataSet("ARTICULO69");
                    _dtBOLETINADOS = CurrentArticle == ArticleType.Articulo69 ? oArticulo69.CreateDefaultResultTableStructureArticulo69() : oArticulo69B.CreateDefaultResultTableStructureArticulo69B();
                    // The invoice table structure always comes from the 69B business class,
                    // whichever article is selected.
                    _dtFACTURAS = oArticulo69B.CreateDefaulFacturas();
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "LOCALTOGLOBAL1",
                        Obj = _dsVALIDATIONS
                    });
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "LOCALTOGLOBAL2",
                        Obj = _dtBOLETINADOS,
                        TableValue = _dtFACTURAS,
                        BoolValue = false
                    });
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "LOADONGRID"
                    });
                }
                getDateVerification();
                CargarCamposArticulo69AND69B();
                CargarComboFiltros();
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "GENERAL"
                });
                // The parameter is replaced with a fresh status list, so the value passed in is
                // never used.
                _dtEstatus = new CLS_EstatusInvestigacionBAL().ListaEstatusInvestigacion();
                dtEstatus = _dtEstatus;
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "INICIARESTATUS",
                    Obj = _dtEstatus
                });

                // One status button is created for each status row. Each button carries that row's
                // num_doc as an int, and a null value there would make Convert throw.
                foreach (DataRow dr in _dtEstatus.Rows)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "BUTTONTEMP",
                        Obj = this.bar1.Manager,
                        StrValue = dr["Estatus"].ToString(),
                        IntValue = Convert.ToInt32(dr["num_doc"])
                    });
                }
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "SETCOMBOORIGEN"
                });
                // These items are set directly on this thread rather than through a callback. The
                // XML and PDF items are shown only when the relation view is on, and the
                // related-invoices button only when it is off.
                this.barLargeButtonItemVerXML.Visibility = VerRelacion == VerRelacionType.Yes ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
                this.barLargeButtonItemDescargarXML.Visibility = VerRelacion == VerRelacionType.Yes ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
                this.barLargeButtonItemVerPDF.Visibility = VerRelacion == VerRelacionType.Yes ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
                this.barLargeButtonItemDescargarPDF.Visibility = VerRelacion == VerRelacionType.Yes ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
                this.FacturasRelacionadasbarLargeButtonItem.Visibility = VerRelacion == VerRelacionType.Yes ? DevExpress.XtraBars.BarItemVisibility.Never : DevExpress.XtraBars.BarItemVisibility.Always;
            }
            catch (System.Exception ex)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "ERROR",
                    StrValue = ex.Message
                });
            }
            finally
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "HIDELOADING"
                });
                if (_AutoVerify == AutoStart.Yes)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "BTNCONSULTAR"
                    });
                }
            }
        }

        #endregion
    }
}

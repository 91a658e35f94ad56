/*
 * Shows the outcome of an SAT download and import session: a grid of vouchers, plus a vertical
 * grid of process dates, counts and estimated vouchers per day, hour and minute. One of three
 * methods fills it. ShowImportedResults masks restricted fields, builds the summary, saves a
 * result record and emails it. ShowResults builds a cancelled-voucher summary from a '*'-separated
 * string. ShowImportedResultsFromBook rebuilds a stored summary by folio. IdSession, CancelledCFDI
 * and AllowRetry, set by those methods, decide at closing whether the session's tables are
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using CLS_Excel = LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_Excel;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANR120011 : eBookGeneralRibbonForm
    {

        #region " *** Miembros Públicos *** "
        /// <summary>
        /// Session whose rows are shown; set only by ShowImportedResults, then used for the result
        /// record and for DisposeTables on closing.
        /// </summary>
        public int IdSession;
        /// <summary>
        /// Set by ShowResults; when true, closing skips DisposeTables entirely.
        /// </summary>
        bool CancelledCFDI = false;
        /// <summary>
        /// Becomes true when a session with comments still has pending import retries; nothing here
        /// resets it, and while true closing keeps the session's tables.
        /// </summary>
        public bool AllowRetry;
        #endregion

        #region Constructores, Destructores

        public xANR120011()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Masks receiver RFC, receiver name and total on payroll rows when permission index 2 is
        /// false or permissions cannot be read; rows of other origins keep their values.
        /// </summary>
        private void PermicibosNomina(DataTable dtComprobantes)
        {
            try {
                CLS_PermissionBAL _bssPermit = new CLS_PermissionBAL();
                LORVAVEX.PROCNASA.Classes.CLS_PERMISOS userPermit = _bssPermit.GetUserPermissionsOverAuditaNet();
                // A null permission object is treated the same as a missing right.
                if (userPermit == null || !userPermit[2])
                {
                    // DataTable.Select matches the Origen text as written here, accent included;
                    // each masked row shows asterisks and a total of 0.
                    DataRow[] _rows = dtComprobantes.Select("Origen = 'Recibos de Nómina'");
                    if (_rows != null && _rows.Length > 0)
                    {
                        foreach (DataRow _row in _rows)
                        {
                            _row[RazonSocialReceptorgridColumn.FieldName] = "**********";
                            _row[RFCReceptorgridColumn.FieldName] = "**********";
                            _row[TotalgridColumn.FieldName] = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is carried into the new exception, prefixed with the method
                // name so the caller can tell where it failed.
                throw new Exception(string.Format("PermicibosNomina: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Masks, per row, the counterpart data the user has no right to see: index 0 covers
        /// Clientes, 1 Proveedores and 2 payroll. When permissions are null all three flags stay
        /// false, so every row of those three origins is masked.
        /// </summary>
        private void Permisivos(DataTable dtComprobantes)
        {
            try {
                CLS_PermissionBAL _bssPermit = new CLS_PermissionBAL();
                LORVAVEX.PROCNASA.Classes.CLS_PERMISOS userPermit = _bssPermit.GetUserPermissionsOverAuditaNet();
                bool _vClientPermission = false,
                    _vSupplierPermission = false,
                    _vNominaPermission = false;
                if (userPermit != null)
                {
                    _vClientPermission = userPermit[0];
                    _vSupplierPermission = userPermit[1];
                    _vNominaPermission = userPermit[2];
                    // With all three rights granted no row needs masking, so the loop is skipped.
                    if (_vClientPermission && _vSupplierPermission && _vNominaPermission)
                        return;
                }
                foreach (DataRow _row in dtComprobantes.Rows)
                {
                    // Trim and ToUpper let stored values differ in padding or case; origins
                    // outside the three cases are left untouched.
                    switch (_row[OrigengridColumn.FieldName].ToString().Trim().ToUpper())
                    {
                        case "CLIENTES":
                            if (_vClientPermission)
                                break;
                            // For client vouchers the receiver is the hidden party, so receiver
                            // fields and the total are blanked.
                            _row[RFCReceptorgridColumn.FieldName] = "**********";
                            _row[RazonSocialReceptorgridColumn.FieldName] = "**********";
                            _row[TotalgridColumn.FieldName] = 0;
                            break;
                        case "PROVEEDORES":
                            if (_vSupplierPermission)
                                break;
                            // Supplier vouchers hide the issuer instead, since that is the
                            // counterpart for this origin.
                            _row[RFCEmisorgridColumn.FieldName] = "**********";
                            _row[RazonSocialEmisorgridColumn.FieldName] = "**********";
                            _row[TotalgridColumn.FieldName] = 0;
                            break;
                        case "RECIBOS DE NÓMINA":
                            if (!_vNominaPermission)
                            {
                                // Payroll rows hide the receiver side, the same fields as client
                                // rows.
                                _row[RFCReceptorgridColumn.FieldName] = "**********";
                                _row[RazonSocialReceptorgridColumn.FieldName] = "**********";
                                _row[TotalgridColumn.FieldName] = 0;
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Same message-only wrapping as in PermicibosNomina.
                throw new Exception(string.Format("Permisivos: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Carga la interfaz gráfica
        /// </summary>
        public void ShowImportedResults(int SessionId)
        {
            // Stored before anything else because the result record and FormClosing both read it.
            IdSession = SessionId;
            var _downloads = new CLS_RegistroComprobantesDescargados_DAL();
            DataTable _dtResulado = _downloads.GetImportedResults(SessionId);
            // Masking runs before binding, so the grid, its Excel export and its print preview all
            // show the masked values.
            Permisivos(_dtResulado);
            this.ResultgridControl.DataSource = _dtResulado;
            // Sizing happens after binding so widths fit the loaded text.
            this.ResultgridView.BestFitColumns();

            DataTable _dtReporteResultados = new DataTable();
            _dtReporteResultados = _downloads.GetReportResults(SessionId);


            // With no report row, the summary, record and email are all skipped and only the grid
            // is filled.
            if (_dtReporteResultados != null && _dtReporteResultados.Rows.Count > 0)
            {
                DateTime _fechaInicialProceso = Convert.ToDateTime(_dtReporteResultados.Rows[0]["FhaIniP"]);
                DateTime _fechaFinalProceso = Convert.ToDateTime(_dtReporteResultados.Rows[0]["FhaFinP"]);
                // Process duration is processing time from FhaIniP to FhaFinP; the search range
                // from FhaIni to FhaFin is used separately for the rate divisors.
                TimeSpan _duracionProceso = _fechaFinalProceso.Subtract(_fechaInicialProceso);

                DateTime _fechaInicialBusqueda = Convert.ToDateTime(_dtReporteResultados.Rows[0]["FhaIni"]);
                DateTime _fechaFinalBusqueda = Convert.ToDateTime(_dtReporteResultados.Rows[0]["FhaFin"]);
                TimeSpan _duracionBusquedad = _fechaFinalBusqueda.Subtract(_fechaInicialBusqueda);

                decimal comprobantes = Convert.ToDecimal(_dtReporteResultados.Rows[0]["AmountFind"]);

                // Each span is rounded to a whole number through the "0" format and floored at 1,
                // so an empty or reversed range divides by 1. A 30-day range gives Divisor 30,
                // DivisorH 720 and DivisorM 43200.
                decimal Divisor = Math.Max(1m, Convert.ToDecimal(_duracionBusquedad.TotalDays.ToString("0")));
                decimal DivisorH = Math.Max(1m, Convert.ToDecimal(_duracionBusquedad.TotalHours.ToString("0")));
                decimal DivisorM = Math.Max(1m, Convert.ToDecimal(_duracionBusquedad.TotalMinutes.ToString("0")));

                CategoryRow criteriaRow = new CategoryRow("Datos de Proceso");
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Fecha inicial", Convert.ToDateTime(_dtReporteResultados.Rows[0]["FhaIni"]).ToString("yyyy-MM-dd")));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Fecha final", Convert.ToDateTime(_dtReporteResultados.Rows[0]["FhaFin"]).ToString("yyyy-MM-dd")));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Comienza en", Convert.ToDateTime(_dtReporteResultados.Rows[0]["FhaIniP"]).ToString("yyyy-MM-dd H:mm:ss")));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Termina en", Convert.ToDateTime(_dtReporteResultados.Rows[0]["FhaFinP"]).ToString("yyyy-MM-dd H:mm:ss")));
                // Hours are padded to two digits; once the span reaches a day, days are folded
                // into hours, so 1 day 3 h 5 m 9 s reads "27:05:09".
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Duración", string.Format("{0}:{1}:{2}",
                    (_duracionProceso.Days <= 0 ? _duracionProceso.Hours.ToString("0#") : ((_duracionProceso.Days * 24) + (_duracionProceso.Hours > 0 ? _duracionProceso.Hours : 0)).ToString("0#")),
                    _duracionProceso.Minutes.ToString("0#"),
                    _duracionProceso.Seconds.ToString("0#"))));
                this.ResultVGridControl.Rows.Add(criteriaRow);

                // Counts are shown as the raw text of their columns, without conversion.
                criteriaRow = new CategoryRow("Resultados");
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Encontrados", _dtReporteResultados.Rows[0]["AmountFind"].ToString()));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Canc. Emitidos", _dtReporteResultados.Rows[0]["CanceledIssued"].ToString()));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Canc. Recibidos", _dtReporteResultados.Rows[0]["CanceledReceived"].ToString()));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Descargados", _dtReporteResultados.Rows[0]["RealDownloads"].ToString()));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Importados", _dtReporteResultados.Rows[0]["AmountImport"].ToString()));
                this.ResultVGridControl.Rows.Add(criteriaRow);

                criteriaRow = new CategoryRow("Estadísticos estimados");
                // CalculaCxT is only called with a positive count; a zero count gets fixed text
                // instead.
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Aprox. ", comprobantes > 0 ? this.CalculaCxT(comprobantes, Divisor, "D") : "0 Comprobantes cada 1 día"));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Aprox. ", comprobantes > 0 ? this.CalculaCxT(comprobantes, DivisorH, "H") : "0 Comprobantes cada 1 hora"));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Aprox. ", comprobantes > 0 ? this.CalculaCxT(comprobantes, DivisorM, "M") : "0 Comprobantes cada 1 minuto"));
                this.ResultVGridControl.Rows.Add(criteriaRow);

                // The retry check and message category appear only when Comments is non-empty, so
                // a session without comments never sets AllowRetry.
                if (!string.IsNullOrEmpty(_dtReporteResultados.Rows[0]["Comments"].ToString()))
                {
                    // Equals(true) holds only for a boxed bool true; DBNull or a numeric 1 yields
                    // false.
                    bool _saveInvoice = _dtReporteResultados.Rows[0]["SaveInvoice"].Equals(true);
                    bool _saveReceived = _dtReporteResultados.Rows[0]["SaveReceived"].Equals(true);
                    int _retryImport = Convert.ToInt32(_dtReporteResultados.Rows[0]["RetryImport"]);
                    int _retryReceived = Convert.ToInt32(_dtReporteResultados.Rows[0]["RetryImportReceived"]);
                    // A positive retry count on either the issued or the received side, with its
                    // save flag set, enables retry.
                    if (_saveInvoice && _retryImport > 0)
                        this.AllowRetry = true;
                    if (_saveReceived && _retryReceived > 0)
                        this.AllowRetry = true;
                    string _retryMsg = this.AllowRetry ? " (Puede reintentar la importación desde la Bitácora de Descargas)" : string.Empty;
                    criteriaRow = new CategoryRow("Mensaje Adicional");
                    criteriaRow.ChildRows.Add(CreateRowToVGrid("Mensaje", string.Format("{0}{1}",_dtReporteResultados.Rows[0]["Comments"].ToString()
                        , _retryMsg)));

                    this.ResultVGridControl.Rows.Add(criteriaRow);
                }

                // Saving and emailing share one try block whose exceptions are discarded, so the
                // summary already built stays on screen whatever happens here.
                try
                {
                    CLS_ResultSATProcess_BAL _bss = new CLS_ResultSATProcess_BAL();
                    CLS_ResultSATProcess_Info _info = _bss.GetEntityObjectBySessionId(this.IdSession);
                    // Reuses the record already stored for this session if there is one, else
                    // starts a new one, and fills it from the report row.
                    if (_info == null) _info = new CLS_ResultSATProcess_Info();

                    _info.ProcessUser = _dtReporteResultados.Rows[0]["ProcessUser"].ToString();
                    _info.InitialDate = Convert.ToDateTime(_dtReporteResultados.Rows[0]["FhaIni"]);
                    _info.FinalDate = Convert.ToDateTime(_dtReporteResultados.Rows[0]["FhaFin"]);
                    _info.SaveInvoice = _dtReporteResultados.Rows[0]["SaveInvoice"].Equals(true);
                    _info.SaveReceived = _dtReporteResultados.Rows[0]["SaveReceived"].Equals(true);
                    _info.Complement = _dtReporteResultados.Rows[0]["Complement"].ToString();
                    _info.StartOn = Convert.ToDateTime(_dtReporteResultados.Rows[0]["FhaIniP"]);
                    _info.EndOn = Convert.ToDateTime(_dtReporteResultados.Rows[0]["FhaFinP"]);
                    _info.SearchFinished = _dtReporteResultados.Rows[0]["SearchFinished"].Equals(true);
                    _info.DownloadFinished = _dtReporteResultados.Rows[0]["DownloadFinished"].Equals(true);
                    _info.ImportFinished = _dtReporteResultados.Rows[0]["ImportFinished"].Equals(true);
                    _info.AmountFind = Convert.ToInt32(_dtReporteResultados.Rows[0]["AmountFind"]);
                    _info.AmountDownload = Convert.ToInt32(_dtReporteResultados.Rows[0]["RealDownloads"]);
                    _info.AmountImport = Convert.ToInt32(_dtReporteResultados.Rows[0]["AmountImport"]);
                    _info.Overwrite = _dtReporteResultados.Rows[0]["Overwrite"].Equals(true);
                    _info.ImportClients = _dtReporteResultados.Rows[0]["ImportClients"].Equals(true);
                    _info.ImportSuppliers = _dtReporteResultados.Rows[0]["ImportSuppliers"].Equals(true);
                    _info.ImportProducts = _dtReporteResultados.Rows[0]["ImportProducts"].Equals(true);
                    _info.ImportEmployes = _dtReporteResultados.Rows[0]["ImportEmployes"].Equals(true);
                    _info.ImportSuplierProduct = _dtReporteResultados.Rows[0]["ImportSuplierProduct"].Equals(true);
                    _info.ImportEmployesProduct = _dtReporteResultados.Rows[0]["ImportEmployesProduct"].Equals(true);
                    // Cookie is stored as an empty string whatever the record held before.
                    _info.Cookie = "";
                    _info.Comments = _dtReporteResultados.Rows[0]["Comments"].ToString();
                    _info.ImportFinished2 = _dtReporteResultados.Rows[0]["ImportFinished2"].Equals(true);
                    _info.CancIssued = Convert.ToInt32(_dtReporteResultados.Rows[0]["CanceledIssued"]);
                    _info.CancReceived = Convert.ToInt32(_dtReporteResultados.Rows[0]["CanceledReceived"]);
                    // Uses the same hours-folding format as the on-screen Duración row, so the
                    // record and the email match the grid.
                    _info.Duracion = string.Format("{0}:{1}:{2}",
                    (_duracionProceso.Days <= 0 ? _duracionProceso.Hours.ToString("0#") : ((_duracionProceso.Days * 24) + (_duracionProceso.Hours > 0 ? _duracionProceso.Hours : 0)).ToString("0#")),
                    _duracionProceso.Minutes.ToString("0#"),
                    _duracionProceso.Seconds.ToString("0#"));
                    _info.AproxD = comprobantes > 0 ? this.CalculaCxT(comprobantes, Divisor, "D") : "0 Comprobantes cada 1 día";
                    _info.AproxH = comprobantes > 0 ? this.CalculaCxT(comprobantes, DivisorH, "H") : "0 Comprobantes cada 1 hora";
                    _info.AproxM = comprobantes > 0 ? this.CalculaCxT(comprobantes, DivisorM, "M") : "0 Comprobantes cada 1 minuto";
                    _info.KeepFiles = _dtReporteResultados.Rows[0]["KeepFiles"].Equals(true);
                    _info.RetryImport = Convert.ToInt32(_dtReporteResultados.Rows[0]["RetryImport"]);
                    _info.RetryImportReceived = Convert.ToInt32(_dtReporteResultados.Rows[0]["RetryImportReceived"]);
                    _info.SessionId = this.IdSession;
                    // The int returned by Save becomes the folio in the email subject and in the
                    // @FOLIO token.
                    int _folioMail = _bss.Save(_info);

                    //Enviamos el resultado del proceso por email
                    CLS_EstuderConfigurationInfo _lEntityConfig = new CLS_EstuderConfigurationInfo();
                    LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration _bssConfig = new LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration();
                    _lEntityConfig = _bssConfig.GetConfig();
                    // Email is sent only when an SMTP login is configured and differs from the
                    // literal it is compared with here.
                    if (_lEntityConfig.SmtpLogin != "reportes@mailer.example" && !string.IsNullOrEmpty(_lEntityConfig.SmtpLogin))
                    {
                        var _bssCompConfig = new CLS_CompaniaBAL();
                        CLS_CompaniaInfo _lEntity = new CLS_CompaniaInfo();
                        _lEntity = _bssCompConfig.GetCompaniaInfo();
                        CLS_EmailTemplate _bssTemp = new CLS_EmailTemplate();
                        CLS_EmailTemplateInfo _template = new CLS_EmailTemplateInfo();
                        _template.Subject = string.Format("Informe de descarga de AuditaNET [ Folio: {0} ]", _folioMail.ToString());
                        string _ReplaceBody = string.Empty;
                        // The body template comes from the business layer; each @ token below is
                        // replaced with a value from the company record or the saved result.
                        _ReplaceBody = _bss.GetEmailBodyResult01();
                        LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration _TempConfig = new LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration();

                        CLS_EstuderConfigurationInfo _lEntityTemp = new CLS_EstuderConfigurationInfo();
                        // This second configuration read supplies server, port, login, password
                        // and SSL for sending; the first one decided whether to send and to whom.
                        _lEntityTemp = _TempConfig.GetConfig();

                        _ReplaceBody = _ReplaceBody.Replace("@EMPRESA", _lEntity.RazonSocial.ToString()).Replace("@RFC", _lEntity.Rfc.ToString())
                            .Replace("@USER", _info.ProcessUser.ToString()).Replace("@FHAINI", _info.InitialDate.ToString("yyyy-MM-dd"))
                            .Replace("@FHAFIN", _info.FinalDate.ToString("yyyy-MM-dd")).Replace("@INIPROCESS", _info.StartOn.ToString())
                            .Replace("@FINPROCESS", _info.EndOn.ToString()).Replace("@DURACION", _info.Duracion.ToString())
                            .Replace("@FINDED", _info.AmountFind.ToString()).Replace("@CANC_ISSUED", _info.CancIssued.ToString()).Replace("@CANC_RECEIVED", _info.CancReceived.ToString())
                            .Replace("@DOWNLOADED", _info.AmountDownload.ToString()).Replace("@IMPORTED", _info.AmountImport.ToString())
                            .Replace("@DAY", _info.AproxD.ToString()).Replace("@HOUR", _info.AproxH.ToString()).Replace("@MINUTE", _info.AproxM.ToString())
                            .Replace("@COMMENTS", _info.Comments).Replace("@FOLIO", _folioMail.ToString());
                        _template.Body = _ReplaceBody;
                        List<string> _listMessageTo = new List<string>();
                        if (!string.IsNullOrEmpty(_lEntityConfig.AdministratorEmail.ToString()))
                        {
                            // AdministratorEmail may hold several addresses separated by ';'; each
                            // piece is added as is, without trimming, so a trailing ';' adds an
                            // empty entry.
                            foreach (string _to in _lEntityConfig.AdministratorEmail.ToString().Split(new char[] { ';' }))
                            {
                                _listMessageTo.Add(_to);
                            }
                        }
                        else
                        {
                            // Without an administrator address the report goes to the SMTP login
                            // itself.
                            _listMessageTo.Add(_lEntityConfig.SmtpLogin.ToString());
                        }

                        // Sender and login are both the configured SMTP login.
                        CLS_Email.SendEmailMessage(_lEntityTemp.SmtpServer, _lEntityTemp.SmtpPort, _lEntityTemp.SmtpLogin,
                            _lEntityTemp.SmtpPass, _lEntityTemp.SmtpLogin,
                            _template.Subject, _listMessageTo, _template.Subject, _template.Body, false, true, null, _lEntityTemp.SmtpSSL);
                    }
                }
                catch (Exception) { }

            }
        }

        /// <summary>
        /// Shows cancelled-voucher results. pStadistics needs at least seven '*'-separated fields:
        /// initial date, final date, start, end, and the found, issued and received cancellation
        /// counts; fewer fields raise an exception that is rethrown as "ShowResults: ...".
        /// </summary>
        public void ShowResults(string pStadistics)
        {
            try
            {

                // Marks the form so that closing leaves the session tables alone.
                this.CancelledCFDI = true;

                // The download, import and result columns are hidden in this view, which shows
                // only cancelled vouchers.
                EstadogridColumn.Visible = false;
                DescargadogridColumn.Visible = false;
                ImportadogridColumn.Visible = false;
                ResultadogridColumn.Visible = false;

                // Underscores become spaces before splitting, so a date and time joined with '_'
                // still parses with Convert.ToDateTime.
                string[] _datosEstadisticos = pStadistics.Replace("_", " ").Split(new char[] { '*' });

                CategoryRow criteriaRow = new CategoryRow("Datos de Proceso");
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Fecha inicial", _datosEstadisticos[0]));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Fecha final", _datosEstadisticos[1]));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Comienza en", _datosEstadisticos[2]));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Termina en", _datosEstadisticos[3]));
                // Duration is end minus start, formatted as hh:mm:ss.
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Duración", Convert.ToDateTime(_datosEstadisticos[3]).Subtract(Convert.ToDateTime(_datosEstadisticos[2])).ToString(@"hh\:mm\:ss")));
                this.ResultVGridControl.Rows.Add(criteriaRow);

                criteriaRow = new CategoryRow("Resultados");
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Canc. Encontrados", _datosEstadisticos[4]));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Canc. Emitidos", _datosEstadisticos[5]));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Canc. Recibidos", _datosEstadisticos[6]));
                this.ResultVGridControl.Rows.Add(criteriaRow);

                var _downloads = new CLS_RegistroComprobantesDescargados_DAL();
                // The grid is filled for the date range in fields 0 and 1; the third argument is
                // passed as null.
                this.ResultgridControl.DataSource = _downloads.GetCancelledResults(Convert.ToDateTime(_datosEstadisticos[0]), Convert.ToDateTime(_datosEstadisticos[1]), null);
                this.ResultgridView.BestFitColumns();


            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ShowResults: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Builds one caption and value row for the vertical grid; the value is shown as given.
        /// </summary>
        private EditorRow CreateRowToVGrid(string caption, object value)
        {
            EditorRow cRow = new EditorRow();
            cRow.Properties.Caption = caption;
            cRow.Properties.Value = value;
            return cRow;
        }

        /// <summary>
        /// Turns a voucher count and a time divisor into readable text. Tipo "D", "H" or "M" picks
        /// the unit. A rate of one or more is shown as a whole number per unit; a lower rate is
        /// inverted into one voucher every N units.
        /// </summary>
        public string CalculaCxT(decimal comprobantes, decimal Divisor, string Tipo)
        {
            decimal _resultado = 0;
            decimal _valorTotal = 0;
            string accion = string.Empty;
            switch (Tipo)
            {
                case "D":
                    _resultado = Convert.ToDecimal(comprobantes / Divisor);
                    break;
                case "H":
                    // For H and M the quotient makes a round trip through a string with up to 16
                    // or 32 optional decimals and is parsed back in the same culture.
                    _resultado = Convert.ToDecimal((comprobantes / Divisor).ToString("#.################"));
                    break;
                case "M":
                    _resultado = Convert.ToDecimal((comprobantes / Divisor).ToString("#.################################"));
                    break;
            }

            // For example, 300 vouchers over a Divisor of 30 gives 10, shown as "10 Comprobantes
            // cada 1 día"; the "###"-style formats round to a whole number.
            if (Convert.ToDouble(_resultado) >= 1)
            {
                accion = string.Format("{0}", (string.Equals(Tipo, "D") ? string.Format("{0} Comprobantes cada 1 día", _resultado.ToString("###"))
                    : string.Equals(Tipo, "H") ? string.Format("{0} Comprobantes cada 1 hora", _resultado.ToString("####"))
                    : string.Equals(Tipo, "M") ? string.Format("{0} Comprobantes cada 1 minuto", _resultado.ToString("######")) : ""));
            }
            else
            {
                int Equivalencia = 0;
                // Adds the rate until the sum reaches 1, counting the steps to get units per
                // voucher: 5 vouchers over 20 days gives 0.25, four steps, "1 Comprobante cada 4
                // días". This relies on a positive rate, which callers ensure by passing only
                // positive counts.
                while (Convert.ToDouble(_valorTotal) < 1)
                {
                    _valorTotal += _resultado;
                    Equivalencia++;
                }

                accion = string.Format("1 Comprobante cada {0} ", (string.Equals(Tipo, "D") ? string.Format("{0} días", Equivalencia)
                    : string.Equals(Tipo, "H") ? string.Format("{0} horas", Equivalencia)
                    : string.Equals(Tipo, "M") ? string.Format("{0} minutos", Equivalencia) : ""));
            }


            return accion;
        }

        /// <summary>
        /// Shows a stored summary by folio: the ribbon group and the grid are hidden, and the
        /// window opens normal and centered. No masking, saving or email takes place, and IdSession
        /// is not set.
        /// </summary>
        public void ShowImportedResultsFromBook(int folio)
        {
            this.ribbonPageGroup1.Visible = false;
            this.ResultgridControl.Visible = false;

            this.WindowState = FormWindowState.Normal;
            this.StartPosition = FormStartPosition.CenterScreen;

            CLS_ResultSATProcess_Info _dtReporteResultados = new CLS_ResultSATProcess_Info();
            var _bssSatProcess = new CLS_ResultSATProcess_BAL();
            _dtReporteResultados = _bssSatProcess.GetEntityObject(folio);

            // A record with Id 0 or less counts as not found and leaves the vertical grid empty.
            if (_dtReporteResultados != null && _dtReporteResultados.Id > 0)
            {
                DateTime _fechaInicialProceso = _dtReporteResultados.StartOn;
                DateTime _fechaFinalProceso = _dtReporteResultados.EndOn;
                TimeSpan _duracionProceso = _fechaFinalProceso.Subtract(_fechaInicialProceso);

                DateTime _fechaInicialBusqueda = _dtReporteResultados.InitialDate;
                DateTime _fechaFinalBusqueda = _dtReporteResultados.FinalDate;
                TimeSpan _duracionBusquedad = _fechaFinalBusqueda.Subtract(_fechaInicialBusqueda);

                // Rates use AmountFind, the number of vouchers found, just as the live view does.
                decimal comprobantes = (decimal)_dtReporteResultados.AmountFind;

                // Same rounding and floor of 1 as in ShowImportedResults, so a stored record
                // yields the rates it showed when it was live.
                decimal Divisor = Math.Max(1m, Convert.ToDecimal(_duracionBusquedad.TotalDays.ToString("0")));
                decimal DivisorH = Math.Max(1m, Convert.ToDecimal(_duracionBusquedad.TotalHours.ToString("0")));
                decimal DivisorM = Math.Max(1m, Convert.ToDecimal(_duracionBusquedad.TotalMinutes.ToString("0")));

                CategoryRow criteriaRow = new CategoryRow("Datos de Proceso");
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Fecha inicial", _dtReporteResultados.InitialDate.ToString("yyyy-MM-dd")));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Fecha final", _dtReporteResultados.FinalDate.ToString("yyyy-MM-dd")));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Comienza en", _dtReporteResultados.StartOn.ToString("yyyy-MM-dd H:mm:ss")));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Termina en", _dtReporteResultados.EndOn.ToString("yyyy-MM-dd H:mm:ss")));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Duración", string.Format("{0}:{1}:{2}",
                    (_duracionProceso.Days <= 0 ? _duracionProceso.Hours.ToString("0#") : ((_duracionProceso.Days * 24) + (_duracionProceso.Hours > 0 ? _duracionProceso.Hours : 0)).ToString("0#")),
                    _duracionProceso.Minutes.ToString("0#"),
                    _duracionProceso.Seconds.ToString("0#"))));
                this.ResultVGridControl.Rows.Add(criteriaRow);

                criteriaRow = new CategoryRow("Resultados");
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Encontrados", _dtReporteResultados.AmountFind.ToString()));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Canc. Emitidos", _dtReporteResultados.CancIssued.ToString()));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Canc. Recibidos", _dtReporteResultados.CancReceived.ToString()));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Descargados", _dtReporteResultados.AmountDownload.ToString()));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Importados", _dtReporteResultados.AmountImport.ToString()));
                this.ResultVGridControl.Rows.Add(criteriaRow);

                criteriaRow = new CategoryRow("Estadísticos estimados");
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Aprox. ", comprobantes > 0 ? this.CalculaCxT(comprobantes, Divisor, "D") : "0 Comprobantes cada 1 día"));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Aprox. ", comprobantes > 0 ? this.CalculaCxT(comprobantes, DivisorH, "H") : "0 Comprobantes cada 1 hora"));
                criteriaRow.ChildRows.Add(CreateRowToVGrid("Aprox. ", comprobantes > 0 ? this.CalculaCxT(comprobantes, DivisorM, "M") : "0 Comprobantes cada 1 minuto"));
                this.ResultVGridControl.Rows.Add(criteriaRow);

                // Same retry rule as the live view, read from the stored fields.
                if (!string.IsNullOrEmpty(_dtReporteResultados.Comments))
                {
                    bool _saveInvoice = _dtReporteResultados.SaveInvoice;
                    bool _saveReceived = _dtReporteResultados.SaveReceived;
                    int _retryImport = _dtReporteResultados.RetryImport;
                    int _retryReceived = _dtReporteResultados.RetryImportReceived;
                    if (_saveInvoice && _retryImport > 0)
                        this.AllowRetry = true;
                    if (_saveReceived && _retryReceived > 0)
                        this.AllowRetry = true;
                    string _retryMsg = this.AllowRetry ? " (Puede reintentar la importación desde la Bitácora de Descargas)" : string.Empty;
                    criteriaRow = new CategoryRow("Mensaje Adicional");
                    criteriaRow.ChildRows.Add(CreateRowToVGrid("Mensaje", string.Format("{0}{1}", _dtReporteResultados.Comments
                        , _retryMsg)));

                    this.ResultVGridControl.Rows.Add(criteriaRow);
                }
            }
        }

        /// <summary>
        /// bEnableEvents makes this run only once; it puts the form's Name in the status bar item.
        /// </summary>
        private void xANR120011_Load(object sender, System.EventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                this.FormNameBarStaticItem.Caption = Name;
            }
        }

        /// <summary>
        /// Each click toggles the grid's find panel.
        /// </summary>
        private void BuscarbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ResultgridView.IsFindPanelVisible)
            {
                ResultgridView.HideFindPanel();
            }
            else
            {
                ResultgridView.ShowFindPanel();
            }
        }

        /// <summary>
        /// Exports the grid as displayed, with masking already applied, and opens the file.
        /// </summary>
        private void ExportarbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            CLS_Excel.ExportAndOpenExcelFile(ResultgridControl);
        }

        private void VistaPreviabarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ResultgridView.ShowPrintPreview();
        }

        /// <summary>
        /// Paints rows whose Estado equals "Cancelado", ignoring case, in tomato red.
        /// </summary>
        private void ResultgridView_RowStyle(object sender, RowStyleEventArgs e)
        {
            // Negative handles belong to group rows and other non-data rows, so they are not
            // styled.
            if (e.RowHandle >= 0)
            {
                string category = ResultgridView.GetRowCellValue(e.RowHandle, ResultgridView.Columns["Estado"]).ToString();
                if (string.Compare(category, "Cancelado", true) == 0)
                {
                    e.Appearance.BackColor = Color.Tomato;
                }
            }
        }

        /// <summary>
        /// The session tables are disposed on close unless the form showed cancelled vouchers or a
        /// retry is allowed; in that case they are kept for the retry the message offers.
        /// </summary>
        private void xANR120011_FormClosing(object sender, FormClosingEventArgs e)
        {

            if (!this.CancelledCFDI)
            {
                var _downloads = new CLS_RegistroComprobantesDescargados_DAL();
                if (!AllowRetry)
                {
                    _downloads.DisposeTables(this.IdSession);
                }               
            }
        }
    }
}

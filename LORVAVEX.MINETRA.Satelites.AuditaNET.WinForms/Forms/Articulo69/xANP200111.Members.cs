using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.CoreFoundation.Common.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    /// <summary>
    /// The state the form's other pieces share, its start (the loading thread and the
    /// steps it reports), the run of a check on hilo1 and the helpers they call.
    /// </summary>
    public partial class xANP200111
    {
        /// <summary>
        /// What the individual check shows in Tipo for an RFC that is in no list.
        /// </summary>
        private const string mensajeResultOK = "Sin incidencias";

        private CLS_BackgroundCallBack CallBack;
        private DataSet dsVALIDATIONS;
        private DataTable dtBOLETINADOS;
        private DataTable dtBOLETINADOSIndividual;
        private DataTable dtRFCsInternos;
        private DataTable dtFACTURAS;
        private DataTable dtEstatus;
        private bool ValidarDatatable;
        private bool CancelarVerificacion;
        private bool VerificacionFinalizada;
        private int Total_A_Verificar;
        private int Total_Encontrado;
        private string Lista_RFCs = string.Empty;
        private string LRFC_TMP = string.Empty;
        private string RFC_Activo = string.Empty;
        private string MensajeVerificacion = string.Empty;
        private Thread hilo1;

        /// <summary>
        /// Whether an automatic run mails its result (CLS_Execute, option ANCJ).
        /// </summary>
        public bool SendMail { get; set; }

        public xANP200111()
        {
            InitializeComponent();
        }

        private void xANP200111_Load(object sender, EventArgs e)
        {
            CallBack = new CLS_BackgroundCallBack();
            CallBack.GralCallBack += CallBack_GralCallBack;
            // The arguments are copies of the fields as they are now. Assignments to them on the
            // thread never reach the fields; the results come back only through the LOCALTOGLOBAL
            // steps.
            CallBack.RunMethod(new Thread(() => LoadFormOnThread(ValidarDatatable, AutoVerify, dtRFCsInternos, dsVALIDATIONS, dtBOLETINADOS, dtFACTURAS, dtEstatus)));
        }

        /// <summary>
        /// The steps the loading and the checks report, run on the form's thread.
        /// </summary>
        private void CallBack_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            CLS_BackgroundResponseInfo Response = e.Response;
            // A step with no case here is ignored.
            switch (Response.StepCustom)
            {
                case "SHOWLOADING":
                    if (!splashScreenManager1.IsSplashFormVisible)
                        splashScreenManager1.ShowWaitForm();
                    break;
                case "HIDELOADING":
                    if (splashScreenManager1.IsSplashFormVisible)
                        splashScreenManager1.CloseWaitForm();
                    break;
                case "LOCALTOGLOBAL1":
                    dsVALIDATIONS = (DataSet)Response.Obj;
                    break;
                case "LOCALTOGLOBAL2":
                    dtBOLETINADOS = (DataTable)Response.Obj;
                    dtFACTURAS = Response.TableValue;
                    ValidarDatatable = Response.BoolValue;
                    break;
                case "LOCALTOGLOBAL3":
                    dtRFCsInternos = Response.TableValue;
                    break;
                case "LOADONGRID":
                    // Without an RFCInternos table the general grid is left empty.
                    gridControl1.DataSource = dsVALIDATIONS.Tables.Contains("RFCInternos") ? dsVALIDATIONS.Tables["RFCInternos"] : null;
                    // Clone copies only the columns, so the individual grid starts with the right
                    // structure and no rows.
                    gridControl2.DataSource = dtBOLETINADOS.Clone();
                    break;
                case "CONTROLDATEVERIFICATION":
                    labelControlDateVerification.Text = Response.StrValue;
                    break;
                case "CARGACAMPOSARTICULO69AND69B":
                    // Each field is put at the same position in both result views.
                    ShowField(gridViewBoletinados, Response.StrValue, Response.IntValue);
                    ShowField(RFCSgridView, Response.StrValue, Response.IntValue);
                    break;
                case "CARGARCOMBOFILTROS":
                    // SETCOMBOORIGEN selects index (int)Origin from this list, so this order is
                    // what Origin's numbers mean in the combo.
                    foreach (string Origen in new[] { "Todos", "Proveedores", "Clientes" })
                    {
                        comboBoxEditOrigen.Properties.Items.Add(Origen);
                        comboBoxEditorigenindividual.Properties.Items.Add(Origen);
                    }
                    break;
                case "GENERAL":
                    barStaticItemProyecto.Caption = CONFIG != null ? CONFIG.ProjectName : string.Empty;
                    xtraTabControl1.SelectedTabPageIndex = 0;
                    // This relies on CARGARCOMBOFILTROS having filled the combo beforehand.
                    comboBoxEditorigenindividual.SelectedIndex = 0;
                    break;
                case "INICIARESTATUS":
                    dtEstatus = (DataTable)Response.Obj;
                    break;
                case "BUTTONTEMP":
                    // Obj must be the BarManager the new item belongs to.
                    BarButtonItem ButtonTEMP = new BarButtonItem((BarManager)Response.Obj, Response.StrValue);
                    ButtonTEMP.Id = Response.IntValue;
                    ButtonTEMP.ItemClick += ButtonTEMP_ItemClick;
                    EstInvestbarSubItem.AddItem(ButtonTEMP);
                    break;
                case "SETCOMBOORIGEN":
                    comboBoxEditOrigen.SelectedIndex = (int)Origin;
                    break;
                case "ERROR":
                    // An automatic run logs the error instead, so it is not held up by a modal
                    // box.
                    if (AutoVerify == AutoStart.No)
                        MessageBox.Show(Response.StrValue, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        SaveLog("ERROR", Response.StrValue);
                    break;
                case "BTNCONSULTAR":
                    bbtnConsultar.PerformClick();
                    break;
            }
        }

        /// <summary>
        /// Shows the field in the view at that position, adding its column when the view lacks it.
        /// </summary>
        private static void ShowField(GridView View, string Field, int Position)
        {
            GridColumn Column = View.Columns[Field] ?? View.Columns.AddField(Field);
            Column.Visible = true;
            Column.VisibleIndex = Position;
        }

        /// <summary>
        /// Reads the article's list of RFCs and hands the form its data set, the empty structures
        /// of the results and invoices, and the list, then has the grids bound.
        /// </summary>
        private void InitDataCallBack(bool _ValidarDatatable, DataTable _dtRFCsInternos, DataSet _dsVALIDATIONS, DataTable _dtBOLETINADOS, DataTable _dtFACTURAS)
        {
            var oArticulo69 = new CLS_Articulo69BAL();
            var oArticulo69B = new CLS_Articulo69B_BAL();
            _dsVALIDATIONS = new DataSet("ARTICULO69");
            _dtRFCsInternos = CurrentArticle == ArticleType.Articulo69 ? oArticulo69.GetListaRFC() : oArticulo69B.GetListaRFC();
            _dtRFCsInternos.TableName = "RFCInternos";
            _dsVALIDATIONS.Tables.Add(_dtRFCsInternos);
            _dtBOLETINADOS = CurrentArticle == ArticleType.Articulo69 ? oArticulo69.CreateDefaultResultTableStructureArticulo69() : oArticulo69B.CreateDefaultResultTableStructureArticulo69B();
            _dtFACTURAS = oArticulo69B.CreateDefaulFacturas();
            // The data set already holds RFCInternos, so the next check replaces it.
            _ValidarDatatable = true;
            // LOADONGRID goes last because it reads dsVALIDATIONS and dtBOLETINADOS, which the
            // first two steps set.
            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOCALTOGLOBAL1", Obj = _dsVALIDATIONS });
            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOCALTOGLOBAL2", Obj = _dtBOLETINADOS, TableValue = _dtFACTURAS, BoolValue = _ValidarDatatable });
            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOCALTOGLOBAL3", TableValue = _dtRFCsInternos });
            CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "LOADONGRID" });
        }

        /// <summary>
        /// Reloads the list on the form's thread (after a change of status).
        /// </summary>
        private void InitData()
        {
            InitDataCallBack(ValidarDatatable, dtRFCsInternos, dsVALIDATIONS, dtBOLETINADOS, dtFACTURAS);
        }

        /// <summary>
        /// Starts the check of the selected tab and article on hilo1; timer1 shows its progress
        /// and its result.
        /// </summary>
        private void bbtnConsultar_ItemClick(object sender, ItemClickEventArgs e)
        {
            barLargeButtonItemCancelar.Enabled = true;
            bbtnConsultar.Enabled = false;
            gridControl1.DataSource = null;
            gridControl2.DataSource = null;
            if (!splashScreenManager1.IsSplashFormVisible)
                splashScreenManager1.ShowWaitForm();
            splashScreenManager1.SetWaitFormCaption("Por favor espere...");
            bool General = xtraTabControl1.SelectedTabPage == xtraTabPage1;
            // An empty list stops here, before any thread starts, and restores the buttons.
            if (!General && string.IsNullOrEmpty(textBoxListaEFC.Text))
            {
                splashScreenManager1.CloseWaitForm();
                bbtnConsultar.Enabled = true;
                barLargeButtonItemCancelar.Enabled = false;
                MessageBox.Show("No hay RFCs en la lista de Buscar RFCs", " Consultar", MessageBoxButtons.OK);
                return;
            }
            // timer1 checks VerificacionFinalizada once a second, as set in the designer.
            timer1.Start();
            hilo1 = new Thread(() =>
            {
                if (General)
                {
                    if (CurrentArticle == ArticleType.Articulo69)
                        ValidateGeneralArticulo69ByList();
                    else
                        ValidateGeneralArticulo69BByList();
                }
                else
                {
                    if (CurrentArticle == ArticleType.Articulo69)
                        ValidateIndividualArticulo69();
                    else
                        ValidateIndividualArticulo69B();
                }
                // A check that stops on an error still ends the wait.
                VerificacionFinalizada = true;
            });
            // As a background thread, a running check does not keep the process alive once the
            // form closes.
            hilo1.IsBackground = true;
            hilo1.Start();
        }

        /// <summary>
        /// The general check of article 69 by blocks of 1000 RFCs, as 69-B's
        /// (ValidateGeneralArticulo69BByList) with VerificaRFC69.
        /// </summary>
        private void ValidateGeneralArticulo69ByList()
        {
            int verificados = 0;
            int encontrados = 0;
            MensajeVerificacion = "OK";
            Lista_RFCs = string.Empty;
            try
            {
                CLS_Articulo69BAL articuloBal = new CLS_Articulo69BAL();
                DataTable dtOrigen = comboBoxEditOrigen.EditValue.ToString() != "Todos" ? articuloBal.GetSuppliersOrClient(comboBoxEditOrigen.EditValue.ToString()) : articuloBal.GetSuppliersAndClient();
                dtBOLETINADOS.Clear();
                if (dtOrigen.Rows.Count > 0)
                {
                    articuloBal.DeleteRFC();
                    Total_A_Verificar = dtOrigen.Rows.Count;
                    // RFCs are sent in blocks of up to 1000 joined by commas. 2500 rows make
                    // blocks of 1000, 1000 and 500.
                    List<string> bloque = new List<string>();
                    foreach (DataRow registro in dtOrigen.Rows)
                    {
                        verificados++;
                        // timer1 shows this count as "Procesando N de M".
                        Total_Encontrado = verificados;
                        bloque.Add(registro["RFC"].ToString());
                        if (bloque.Count == 1000 || verificados == dtOrigen.Rows.Count)
                        {
                            encontrados += VerificaRFC69(string.Join(",", bloque), dtOrigen);
                            bloque.Clear();
                        }
                        // Cancel is checked after each row. RFCs gathered into an unsent block are
                        // left unchecked.
                        if (CancelarVerificacion)
                            break;
                    }
                }
                if (dtBOLETINADOS.Rows.Count > 0 && VerRelacion == VerRelacionType.Yes)
                    dtFACTURAS = articuloBal.GetRelatedInvoicesCallBack(0, comboBoxEditOrigen.SelectedIndex, false);
                dtRFCsInternos = articuloBal.GetListaRFC2(JustNew != TypeMail.No);
                FindExtraColumns(dtRFCsInternos);
                // The relation is removed before its tables, because DataSet refuses to remove a
                // table that a relation still uses.
                if (dsVALIDATIONS.Relations.Contains("Facturas"))
                    dsVALIDATIONS.Relations.Remove("Facturas");
                foreach (string Tabla in new[] { "RFCInternos", "Facturas" })
                    if (dsVALIDATIONS.Tables.Contains(Tabla))
                        dsVALIDATIONS.Tables.Remove(Tabla);
                dtRFCsInternos.TableName = "RFCInternos";
                dsVALIDATIONS.Tables.Add(dtRFCsInternos);
                dtFACTURAS.TableName = "Facturas";
                dsVALIDATIONS.Tables.Add(dtFACTURAS);
                ValidarDatatable = true;
                if (VerRelacion == VerRelacionType.Yes)
                    dsVALIDATIONS.Relations.Add(new DataRelation("Facturas", dtRFCsInternos.Columns["RFC"], dtFACTURAS.Columns["RFC"], false));
                GuardarBitacoraVerificacion(verificados, encontrados, Lista_RFCs, MensajeVerificacion, "Verificacion");
                // This runs on hilo1, so the label is set through its own thread.
                labelControlDateVerification.Invoke(new Action(() => labelControlDateVerification.Text = DateTime.Now.ToString("dd/MM/yyyy hh:mm:ss tt")));
                // The log above has already received "OK". This text is what timer1 shows
                // afterwards. After an error the text stays "OK" and no box appears.
                MensajeVerificacion = string.Format("RFC verificados: {0}{1}Encontrados: {2}", dtOrigen.Rows.Count, Environment.NewLine, dtRFCsInternos.Rows.Count);
            }
            catch (Exception ex)
            {
                if (AutoVerify == AutoStart.No)
                {
                    MessageBox.Show("bbtnConsultar_ItemClick: " + ex.Message);
                }
                else
                {
                    SaveLog("ERROR", ex.Message);
                    SendMailError("Ocurrio un error durante la verificación: " + (CONFIG != null ? CONFIG.ProjectName : string.Empty), ex.Message);
                    // Marking the run as cancelled keeps timer1 from mailing the result.
                    CancelarVerificacion = true;
                }
            }
            VerificacionFinalizada = true;
        }

        /// <summary>
        /// Shows the progress of the check and, once it ends, its result in the grid of its tab;
        /// an automatic run mails the result when asked and closes the form.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The progress is refreshed on every tick, including the one where the check ends.
            splashScreenManager1.SetWaitFormDescription(string.Format("Procesando {0} de {1}", Total_Encontrado, Total_A_Verificar));
            if (!VerificacionFinalizada)
                return;
            timer1.Stop();
            if (splashScreenManager1.IsSplashFormVisible)
                splashScreenManager1.CloseWaitForm();
            bbtnConsultar.Enabled = true;
            barLargeButtonItemCancelar.Enabled = false;
            if (dsVALIDATIONS != null)
            {
                gridControl1.DataSource = dsVALIDATIONS.Tables["RFCInternos"];
                // A missing table name gives null, which leaves that grid empty.
                gridControl2.DataSource = dsVALIDATIONS.Tables["RFCExternos"];
            }
            // The flag is read before the reset below, because the mailing decision depends on it.
            bool Cancelada = CancelarVerificacion;
            Total_Encontrado = 0;
            Total_A_Verificar = 0;
            VerificacionFinalizada = false;
            CancelarVerificacion = false;
            if (AutoVerify == AutoStart.Yes)
            {
                if (SendMail && !Cancelada)
                {
                    try
                    {
                        CLS_ArticuloListaBAL Lista = CurrentArticle == ArticleType.Articulo69 ? (CLS_ArticuloListaBAL)new CLS_Articulo69BAL() : new CLS_Articulo69B_BAL();
                        // The first argument is "0" when relations are shown and "1" otherwise.
                        // The third is "1" for either JustNew choice.
                        Lista.SendEmailResult(VerRelacion == VerRelacionType.Yes ? "0" : "1", ((int)Origin).ToString(), JustNew == TypeMail.JustNew || JustNew == TypeMail.OnlyNewAndWithoutIncident ? "1" : "0");
                    }
                    catch (Exception ex)
                    {
                        SaveLog("ERROR", ex.Message);
                    }
                }
                // An automatic run closes even after a cancel or a failed mail.
                Close();
            }
            else if (!string.IsNullOrEmpty(MensajeVerificacion) && MensajeVerificacion != "OK")
            {
                MessageBox.Show(MensajeVerificacion, "Verificación", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void barLargeButtonItemCancelar_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (MessageBox.Show("¿Desea Cancelar la Verificacion", "Cancelar", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // This only sets the flag. The check stops at its next row.
                CancelarVerificacion = true;
                barLargeButtonItemCancelar.Enabled = false;
            }
        }

        private void bbtnExportar_ItemClick(object sender, ItemClickEventArgs e)
        {
            bool General = xtraTabControl1.SelectedTabPage == xtraTabPage1;
            // The tab in front chooses which grid and detail view are exported.
            GridView Vista = General ? gridViewBoletinados : RFCSgridView;
            if (Vista.RowCount == 0)
            {
                MessageBox.Show("El GridControl esta Vacio.", "Exportar a Excel", MessageBoxButtons.OK);
                return;
            }
            using (SaveFileDialog saveFileDialog = new SaveFileDialog { Filter = "Excel (2010) (.xlsx)|*.xlsx" })
            {
                if (saveFileDialog.ShowDialog() != DialogResult.Cancel)
                {
                    try
                    {
                        ExportToExcel(saveFileDialog.FileName, Vista, General ? gridViewFacturas : FacturasgridView, General ? gridControl1 : gridControl2, false);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Exportar a Excel", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void bbtnSalir_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Gives the marked RFCs the status of the clicked item.
        /// </summary>
        private void ButtonTEMP_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActualizarEstatus(e.Item.Caption);
        }

        /// <summary>
        /// The text of a date the service or DateTime.ToString gives, with the Spanish marks of the
        /// time of day ("a. m.", "p. m.") as Convert.ToDateTime reads them.
        /// </summary>
        private static string ValidarFecha(string Fecha)
        {
            // "a. m." is replaced before "a.m.", so "10:15:00 p. m." becomes "10:15:00 PM". Null
            // gives an empty string.
            return (Fecha ?? string.Empty).Replace("a. m.", "AM").Replace("p. m.", "PM").Replace("a.m.", "AM").Replace("p.m.", "PM").Trim();
        }

        /// <summary>
        /// The date of the text; DateTime.MinValue when it is none, so a check of its year leaves it
        /// out.
        /// </summary>
        private static DateTime ValidarFecha2(string Fecha)
        {
            DateTime Resultado;
            string Texto = ValidarFecha(Fecha);
            // The current culture is tried first, then the invariant one.
            if (DateTime.TryParse(Texto, CultureInfo.CurrentCulture, DateTimeStyles.None, out Resultado) || DateTime.TryParse(Texto, CultureInfo.InvariantCulture, DateTimeStyles.None, out Resultado))
                return Resultado;
            return DateTime.MinValue;
        }

        /// <summary>
        /// Adds to the table the columns of the source it lacks; returns the names of the source's
        /// columns to copy into its rows: the added ones, or with Todas every one but the ones the
        /// check fills itself.
        /// </summary>
        private static List<string> CreateNewColumnsInTable(DataTable Origen, DataTable Destino, bool Todas)
        {
            List<string> Nombres = new List<string>();
            if (Origen == null)
                return Nombres;
            foreach (DataColumn Columna in Origen.Columns)
            {
                bool Nueva = !Destino.Columns.Contains(Columna.ColumnName);
                if (Nueva)
                    Destino.Columns.Add(Columna.ColumnName, Columna.DataType);
                // Todas never returns ID, RFC or Marcar. For example, with source columns ID, RFC
                // and Nombre and a destination that already has Nombre, the result is [] without
                // Todas and [Nombre] with it.
                if (Nueva || (Todas && Columna.ColumnName != "ID" && Columna.ColumnName != "RFC" && Columna.ColumnName != "Marcar"))
                    Nombres.Add(Columna.ColumnName);
            }
            return Nombres;
        }

        private static void RowSetValuesFromRow(DataRow Origen, DataRow Destino, List<string> Nombres)
        {
            foreach (string Nombre in Nombres)
                Destino[Nombre] = Origen[Nombre];
        }

        /// <summary>
        /// Shows in the views the columns of the list that the fields of the article do not name
        /// (the ones the company added to its book).
        /// </summary>
        private void FindExtraColumns(DataTable Lista)
        {
            // FHA_ALTA is never shown. Each extra column goes after the columns the view has when
            // it is reported.
            List<string> Extra = Lista.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(c => gridViewBoletinados.Columns[c] == null && c != "FHA_ALTA").ToList();
            foreach (string Campo in Extra)
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "CARGACAMPOSARTICULO69AND69B", StrValue = Campo, IntValue = gridViewBoletinados.Columns.Count });
        }

        private static void SaveLog(string Tipo, string Mensaje)
        {
            CLS_EventLog.AppendToLogFile(string.Format("xANP200111 {0}: {1}", Tipo, Mensaje));
        }

        /// <summary>
        /// Mails the error of an automatic run to the administrators of the client's configuration.
        /// </summary>
        private static void SendMailError(string Asunto, string Mensaje)
        {
            // Failures are only logged, so the caller's catch never sees them.
            try
            {
                var Config = new CLS_ClientConfiguration().GetConfig();
                // Splits on ';', trims, and drops empty parts: "A; ;B" gives [A, B].
                List<string> Para = (Config.AdministratorEmail ?? string.Empty).Split(';').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
                var Resultado = new CLS_SendGridManager_BAL(Config.SmtpLogin).SendMail("AuditaNET", Para, Asunto, Mensaje, false, false, new List<string>());
                if (!Resultado.Sended)
                    SaveLog("ERROR", Resultado.Message);
            }
            catch (Exception ex)
            {
                SaveLog("ERROR", ex.Message);
            }
        }

        /// <summary>
        /// Asks for a text; OK with the text typed in Valor, Cancel leaves it.
        /// </summary>
        private static DialogResult InputBox(string Titulo, string Mensaje, ref string Valor)
        {
            object Respuesta = DevExpress.XtraEditors.XtraInputBox.Show(new DevExpress.XtraEditors.XtraInputBoxArgs { Caption = Titulo, Prompt = Mensaje, DefaultResponse = Valor });
            // XtraInputBox gives null on cancel. Valor then keeps what the caller passed in.
            if (Respuesta == null)
                return DialogResult.Cancel;
            Valor = Respuesta.ToString();
            return DialogResult.OK;
        }
    }
}

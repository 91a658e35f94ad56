/*
 * A Windows Forms screen that checks RFCs against the Article 69 or Article 69-B lists. The check
 * runs either over the general list or over RFCs typed into a text box. Load reads CurrentArticle,
 * AutoVerify and Origin, so callers must set them before the form is shown. Load also offers to
 * refresh the black lists, fills the combos and date editors, and builds the investigation-status
 * submenu from dtEstatus. Consultar runs the chosen validation on a worker thread while a wait
 * form and timer1 stay active. Buscar loads the internal RFC table into dsVALIDATIONS and binds it
 * to gridControl1, Exportar writes the active tab's grids to Excel, and each status item maps its
 * caption back to a dtEstatus row.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;

using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;


using static LORVAVEX.PROCNASA.GLOBAL;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTab;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    public partial class xANP201111 : XtraForm
    {
        /// <summary>
        /// Chooses the article branch in Load, Consultar and Buscar; any value other than
        /// Articulo69 takes the 69-B path.
        /// </summary>
        public ArticleType CurrentArticle { get; set; }
        /// <summary>
        /// Read only in Load: No delegates setup to InitData, while Yes builds the result
        /// structures directly and then clicks Consultar.
        /// </summary>
        public AutoStart AutoVerify { get; set; }
        /// <summary>
        /// Cast to an int at the end of Load and used as the position in comboBoxEditOrigen, so its
        /// numeric values must follow the combo's item order.
        /// </summary>
        public OriginType Origin { get; set; }

        /// <summary>
        /// Reassigned for every status row in Load, so afterwards it refers only to the last
        /// submenu item created.
        /// </summary>
        private BarButtonItem ButtonTEMP = new BarButtonItem();
        private Core.BusinessLayer.CLS_gMaestraSAT_BAL m_gMaestraSATBAL = new Core.BusinessLayer.CLS_gMaestraSAT_BAL();
        private Guardata.Core.BusinessLayer.CLS_gMaestraBAL m_gMaestraBAL = new Guardata.Core.BusinessLayer.CLS_gMaestraBAL();

        /// <summary>
        /// Named "ARTICULO69" and created in Load's auto-start branch; Buscar dereferences it
        /// without a null check, so it must exist before a search.
        /// </summary>
        private DataSet dsVALIDATIONS;
        private DataTable dtBOLETINADOS;
        private DataTable dtBOLETINADOSIndividual;
        private bool ValidarDatatable;
        private DataTable dtRFCsInternos;
        /// <summary>
        /// Filled in Load from the investigation-status list and read again by ButtonTEMP_ItemClick
        /// to match a clicked caption to its status row.
        /// </summary>
        private DataTable dtEstatus;
        private int IDSeleccionada;
        private int IDSeleccionadaIndividual;
        private int ProveedoresSeleccionados;
        private int ProveedoresSeleccionadosIndividual;
        private string OutputNameFormat = string.Empty;
        private string RFCProveedor = string.Empty;
        private string RFCProveedorIndividual = string.Empty;
        private string RFC_Activo = string.Empty;
        private bool CancelarVerificacion;
        private CLS_CompaniaInfo CompanyInfo;
        /// <summary>
        /// Delegate rebuilt on each Consultar click; it captures the tab choice and RFC text read
        /// on the UI thread.
        /// </summary>
        private ThreadStart EjecurarVerificacion;
        /// <summary>
        /// Holds the worker thread of the latest Consultar click; each new click overwrites the
        /// reference.
        /// </summary>
        private Thread hilo1;
        private int Total_A_Verificar;
        private int Total_Encontrado;
        private bool VerificacionFinalizada;

        private System.ComponentModel.IContainer components;
        internal DevExpress.Utils.ImageCollection LargeImage;
        private XtraTabControl xtraTabControl1;
        private XtraTabPage xtraTabPage1;
        private XtraTabPage xtraTabPage2;
        private GridControl gridControl1;
        private GridView gridViewFacturas;
        private GridColumn gridColumnMarcar;
        private RepositoryItemCheckEdit repositoryItemCheckEdit4;
        private GridColumn IDgridColumn;
        private GridColumn SeriegridColumn;
        private GridColumn FoliogridColumn;
        private GridColumn FechaFacturaciongridColumn;
        private GridColumn FechaTimbradogridColumn;
        private GridColumn RFCEmisorgridColumn;
        private GridColumn RazonSocialEmisorgridColumn;
        private GridColumn UUIDgridColumn;
        private GridColumn DescuentogridColumn;
        private GridColumn TotalgridColumn;
        private GridColumn MonedagridColumn;
        private GridColumn VersiongridColumn;
        private GridColumn FormaDePagogridColumn;
        private GridColumn MetodoDePagogridColumn;
        private GridView gridViewBoletinados;
        private GridColumn gridColumnID;
        private GridColumn gridColumnRFC;
        private GridColumn gridColumnRazonSocial;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private GridColumn TipogridColumn;
        private GridColumn gridColumnMessage;
        private GridColumn gridColumnPersona;
        private GridColumn gridColumnInfoSATpresunto;
        private GridColumn gridColumnInfoDOFpresunto;
        private GridColumn gridColumnInfoDesvirtuaron;
        private GridColumn gridColumnInfoDefinitivo;
        private GridColumn gridColumnFechaSATpresunto;
        private GridColumn gridColumnFechaDOFpresunto;
        private GridColumn gridColumnFechaSATdesvirtuaron;
        private GridColumn gridColumnFechaDOFdesvirtuaron;
        private GridColumn gridColumnFechaSATdefinitivo;
        private GridColumn gridColumnFechaDOFdefinitivo;
        private GridColumn gridColumnFechaInicial;
        private GridColumn gridColumnFechaPublicacion;
        private GridColumn EstatusInvestigaciongridColumn;
        private RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private PanelControl panelFiltro;
        private ComboBoxEdit TipoFiltrocomboBoxEdit;
        private SimpleButton btnBuscar;
        private DateEdit dateEdit2;
        private DateEdit dateEdit1;
        private Bar bar7;
        private Bar bar5;
        private Bar bar6;
        private PanelControl panelControl1;
        private TextBox textBoxListaEFC;
        private SimpleButton btnLimpiar;
        private LabelControl labelControl1;
        private GridControl gridControl2;
        private GridView FacturasgridView;
        private GridColumn gridColumnID2;
        private GridColumn gridColumnSerieSAT1;
        private GridColumn gridColumnFolioSAT1;
        private GridColumn gridColumnFechaFacturacionSAT2;
        private GridColumn gridColumnFechaTimbradoSAT2;
        private GridColumn gridColumnRFC2;
        private GridColumn gridColumnRazonSocialEmisorSAT2;
        private GridColumn gridColumnUUIDSAT2;
        private GridColumn gridColumnDescuentoSAT2;
        private GridColumn gridColumnTotalSAT2;
        private GridColumn gridColumnMonedaSAT2;
        private GridColumn gridColumnVersionSAT2;
        private GridColumn FormaDePagoSAT2;
        private GridColumn gridColumnMetodoDePagoSAT2;
        private GridView RFCSgridView;
        private GridColumn gridColumn1;
        private GridColumn gridColumn2;
        private GridColumn gridColumn3;
        private GridColumn gridColumn4;
        private RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private GridColumn gridColumnTipo;
        private GridColumn gridColumnMessage2;
        private GridColumn gridColumnPersona2;
        private GridColumn gridColumn5;
        private GridColumn gridColumn6;
        private GridColumn gridColumn7;
        private GridColumn gridColumn8;
        private GridColumn gridColumn9;
        private GridColumn gridColumn10;
        private GridColumn gridColumn11;
        private GridColumn gridColumn12;
        private GridColumn gridColumn13;
        private GridColumn gridColumn14;
        private GridColumn gridColumnFechaPublicacion2;
        private GridColumn gridColumnFechaInicial2;
        private GridColumn gridColumnEstatusInvestigacion2;
        private GridView gridView1;
        private SplashScreenManager splashScreenManager1;
        private Bar bar9;
        private BarManager barManager1;
        private Bar bar1;
        private BarLargeButtonItem bbtnConsultar;
        private BarLargeButtonItem bbtnExportar;
        private BarLargeButtonItem bbEnviarMail;
        private BarLargeButtonItem barLargeButtonItemVerXML;
        private BarLargeButtonItem barLargeButtonItemDescargarXML;
        private BarLargeButtonItem barLargeButtonItemVerPDF;
        private BarLargeButtonItem barLargeButtonItemDescargarPDF;
        private BarSubItem EstInvestbarSubItem;
        private BarLargeButtonItem bbtnSalir;
        private Bar bar3;
        private BarStaticItem barStaticItem1;
        private BarStaticItem ProgramMessageBarStaticItem;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarSubItem barSubItem1;
        private BarButtonItem barButtonItem1;
        private BarButtonItem barButtonItem2;
        private GridColumn gridColumnOrigen;
        private GridColumn gridColumnOrigen1;
        private GridColumn gridColumnMarcar1;
        private RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit1;
        private ComboBoxEdit comboBoxEditOrigen;
        private LayoutControl layoutControl1;
        private PanelControl panelControl2;
        private ComboBoxEdit comboBoxEditorigenindividual;
        private ComboBoxEdit comboBoxEditTipoIndividual;
        private SimpleButton simpleButton1;
        private DateEdit dateEditFHAFINAL;
        private DateEdit dateEditFHAINI;
        private LayoutControlGroup layoutControlGroup1;
        private LayoutControlItem layoutControlItem1;
        private LayoutControlItem layoutControlItem2;
        private GridColumn MarcarPrincipal;
        private RepositoryItemCheckEdit repositoryItemCheckEditMarcarPrincipal;
        private GridColumn gridColumnMarcarIndv;
        private RepositoryItemCheckEdit repositoryItemCheckEditMarcarIndividual;
        private GridColumn gridColumnMarcarIndividual;
        private RepositoryItemCheckEdit repositoryItemCheckEditMarcarFactura;
        private BarButtonItem barButtonItem3;
        private BarLargeButtonItem barLargeButtonItemCancelar;
        private System.Windows.Forms.Timer timer1;
        private BarStaticItem barStaticItemProyecto;
        private LabelControl labelControlDateVerification;
        private LabelControl labelControlTextVerification;
        private GridColumn TypeOrigingridColumn;
        private GridColumn IsAuditaNetgridColumn;
        private RepositoryItemCheckEdit repositoryItemCheckEdit5;
        private GridColumn IsGuardatagridColumn;
        private RepositoryItemCheckEdit repositoryItemCheckEdit6;
        private NotifyIcon VerificationNotifyIcon;
        private GridColumn gridColumnIsAuditaNet;
        private RepositoryItemCheckEdit repositoryItemCheckEdit7;
        private GridColumn gridColumnIsGuardata;
        private RepositoryItemCheckEdit repositoryItemCheckEdit8;
        private BarButtonItem DigitalizacionbarButtonItem;
        private GridColumn AdjuntosgridColumn;
        private BarLargeButtonItem DigitalizacionbarLargeButtonItem;
        private RepositoryItemCheckEdit repositoryItemCheckEdit_Adjuntos;
        private GridColumn gridColumn1_Adjuntos;
        private RepositoryItemCheckEdit repositoryItemCheckEdit_Adjuntos_ind;
        private BarLargeButtonItem VisualizarbarLargeButton;
        private BarButtonItem barButtonItem4;
        private BarLargeButtonItem barLargeButtonItem1;

        /// <summary>
        /// InitializeComponent creates every control field declared above; none of them is usable
        /// until it returns.
        /// </summary>
        public xANP201111()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here: the combos get their items before their indexes are set, and the
        /// Origin index and the auto-start click come last, once everything they rely on is ready.
        /// </summary>
        private void xANP201111_Load(object sender, EventArgs e)
        {
            /// Inicialización
            barLargeButtonItemCancelar.Enabled = false;
            barStaticItemProyecto.Caption = CONFIG.ProjectName;
            // These two editors are hidden, yet Buscar still reads them for a filtered search, so
            // unless something else changes them both bounds stay at the DateTime.Now set below.
            dateEdit1.Visible = false;
            dateEdit2.Visible = false;

            if (AutoVerify == AutoStart.No)
            {
                InitData();
            }
            else
            {
                // Both business objects are created because the result table structure depends on
                // CurrentArticle.
                var BAL_Art69 = new CLS_Articulo69BAL();
                var BAL_Art69B = new CLS_Articulo69B_BAL();

                dsVALIDATIONS = new DataSet("ARTICULO69");
                // Article 69 gets its own result table layout; every other article type gets the
                // 69-B layout.
                dtBOLETINADOS = CurrentArticle == ArticleType.Articulo69 ? BAL_Art69.CreateDefaultResultTableStructureArticulo69() : BAL_Art69B.CreateDefaultResultTableStructureArticulo69B();
                dtBOLETINADOS = CurrentArticle == ArticleType.Articulo69 ? BAL_Art69.CreateDefaultResultTableStructureArticulo69() : BAL_Art69B.CreateDefaultResultTableStructureArticulo69B();
            }

            /// Obteniendo Fecha de la Verificación
            getDateVerification();

            /// Verificamos que las listas negras esten actualizadas
            var Articulo69BAL = new Core.BusinessLayer.Articulo69.CLS_Articulo69BAL();
            var Articulo69BBAL = new Core.BusinessLayer.Articulo69.CLS_Articulo69B_BAL();

            // With || the prompt appears when either list was not verified today; answering No
            // skips the update and loading carries on with the current lists.
            if (!Articulo69BAL.isVerifiedToday() || !Articulo69BBAL.isVerifiedToday())
                if (MessageBox.Show("Las listas negras no se han actualizado el dia de hoy. ¿Desea correr el proceso?",
                    "Informacion",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                    ExecUpdateBlackLists();

            /// Carga los campos de Artículo 69 y 69B
            CargarCamposArticulo69AND69B();

            /// Carga el combo para Filtro
            CargarComboFiltros();

            /// Selecciona la Pestaña 1
            xtraTabControl1.SelectedTabPageIndex = 0;

            /// Selecciona elementos iniciales en los combos
            TipoFiltrocomboBoxEdit.SelectedIndex = 0;
            // This default is replaced at the end of Load by the index taken from Origin.
            comboBoxEditOrigen.SelectedIndex = 0;
            dateEdit1.EditValue = DateTime.Now;
            dateEdit2.EditValue = DateTime.Now;
            dateEditFHAINI.EditValue = DateTime.Now;
            dateEditFHAFINAL.EditValue = DateTime.Now;

            // COMBO REPOSITORY INDIVIDUAL
            comboBoxEditorigenindividual.SelectedIndex = 0;

            // COMBO REPOSITORY INDIVIDUAL
            comboBoxEditTipoIndividual.SelectedIndex = 0;

            /// Establece el formato de las fechas
            dateEditFHAFINAL.Properties.DisplayFormat.FormatString = "yyyy-MM-dd";
            // Every date editor shows, edits and masks its value as yyyy-MM-dd, the same text form
            // Buscar sends when it turns dateEdit1 and dateEdit2 into strings.
            dateEditFHAFINAL.Properties.DisplayFormat.FormatString = "yyyy-MM-dd";
            dateEditFHAFINAL.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dateEditFHAFINAL.Properties.EditFormat.FormatString = "yyyy-MM-dd";
            dateEditFHAFINAL.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dateEditFHAFINAL.Properties.Mask.EditMask = "yyyy-MM-dd";
            dateEditFHAINI.Properties.DisplayFormat.FormatString = "yyyy-MM-dd";
            dateEditFHAINI.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dateEditFHAINI.Properties.EditFormat.FormatString = "yyyy-MM-dd";
            dateEditFHAINI.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dateEditFHAINI.Properties.Mask.EditMask = "yyyy-MM-dd";
            dateEdit1.Properties.DisplayFormat.FormatString = "yyyy-MM-dd";
            dateEdit1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dateEdit1.Properties.EditFormat.FormatString = "yyyy-MM-dd";
            dateEdit1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dateEdit1.Properties.Mask.EditMask = "yyyy-MM-dd";
            dateEdit2.Properties.DisplayFormat.FormatString = "yyyy-MM-dd";
            dateEdit2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dateEdit2.Properties.EditFormat.FormatString = "yyyy-MM-dd";
            dateEdit2.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dateEdit2.Properties.Mask.EditMask = "yyyy-MM-dd";

            /// Agregar los Items de la barra de Estatus
            var BAL = new CLS_EstatusInvestigacionBAL();
            dtEstatus = BAL.ListaEstatusInvestigacion();

            foreach (DataRow row in dtEstatus.Rows)
            {
                // Convert.ToInt32 throws on a DBNull num_doc, so every status row needs a numeric
                // value in that column for Load to finish.
                ButtonTEMP = new BarButtonItem(bar1.Manager, row["Estatus"].ToString());
                ButtonTEMP.Id = Convert.ToInt32(row["num_doc"]);
                ButtonTEMP.ItemClick += ButtonTEMP_ItemClick;
                EstInvestbarSubItem.AddItem(ButtonTEMP);
            }

            // Runs after CargarComboFiltros and the date setup, so this Origin-based selection is
            // the one the user sees; for example, an Origin with value 1 selects the second item.
            comboBoxEditOrigen.SelectedIndex = (int)Origin;

            // Lets pending paint and layout messages run so the form is drawn before a possible
            // auto-start shows the wait form.
            Application.DoEvents();

            // Load has already selected the first tab, so an automatic click always takes the
            // general-list branch of Consultar.
            if (AutoVerify == AutoStart.Yes)
            {
                // PerformClick raises the same ItemClick event as a mouse click, so
                // auto-verification follows exactly the path of a manual Consultar.
                bbtnConsultar.PerformClick();
            }
        }

        private void bbtnSalir_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Returns right after starting the worker thread; the validation methods run on that
        /// thread while the buttons stay switched as set here.
        /// </summary>
        private void bbtnConsultar_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Consultar is disabled and Cancel enabled so that a second verification thread is not
            // started while one is running.
            barLargeButtonItemCancelar.Enabled = true;
            bbtnConsultar.Enabled = false;
            // Both grids are unbound first so neither shows stale results while the new run fills
            // its tables.
            gridControl1.DataSource = null;
            gridControl2.DataSource = null;

            // Guarded so a repeated call does not try to open a wait form that is already showing.
            if (!splashScreenManager1.IsSplashFormVisible)
                splashScreenManager1.ShowWaitForm();

            splashScreenManager1.SetWaitFormCaption("Por favor espere...");

            // Pumps messages once so the wait form and its caption are drawn before work begins.
            Application.DoEvents();

            try
            {
                /// Inicializamos la barra de progreso
                timer1.Enabled = true;
                timer1.Start();

                // Control state is read here on the UI thread and captured by the lambda, because
                // Windows Forms controls must not be read from the worker thread.
                bool esPestanaGeneral = xtraTabControl1.SelectedTabPage == xtraTabPage1;
                string listaRFCs = textBoxListaEFC.Text;

                /// Generamos el Thread
                EjecurarVerificacion = new ThreadStart(
                    () => {
                        // Decides the branch: the first tab checks the general list, any other tab
                        // checks the typed RFCs for the current article.
                        if (esPestanaGeneral)
                        {
                            /// Ejecutamos todo el proceso para verificar que no existan RFCs inválidos
                            if (CurrentArticle == ArticleType.Articulo69)
                                ValidateGeneralArticulo69();
                            else
                                ValidateGeneralArticulo69B();
                        }
                        else
                        {
                            // An empty RFC list on the individual tab runs no validation at all;
                            // the worker thread only shows this notice and ends.
                            if (!string.IsNullOrEmpty(listaRFCs))
                            {
                                /// Ejecutamos el proceso de los RFCs especificados.
                                if (CurrentArticle == ArticleType.Articulo69)
                                    ValidateIndividualArticulo69();
                                else
                                    ValidateIndividualArticulo69B();
                            }
                            else
                            {
                                MessageBox.Show("No hay RFCs en la lista de Buscar RFCs", " Consultar", MessageBoxButtons.OK);
                            }
                        }
                    });

                /// Iniciamos el Thread
                hilo1 = new System.Threading.Thread(EjecurarVerificacion);
                // Start returns at once, and because IsBackground is left false the thread keeps
                // the process alive until its validation finishes.
                hilo1.Start();
            }
            catch (ThreadAbortException abortException)
            {
                MessageBox.Show(String.Format("bbtnConsultar_ItemClick: {0}", abortException.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Loads the internal RFC list for the current article, stores it in dsVALIDATIONS as
        /// "RFCInternos", binds it to gridControl1, and clears gridControl2 so it does not show
        /// results for an older list.
        /// </summary>
        private void btnBuscar_Click(object sender, EventArgs e)
        {
            // Both business objects are created, and CurrentArticle picks which one supplies the
            // RFC list.
            var BAL_Art69 = new Core.BusinessLayer.Articulo69.CLS_Articulo69BAL();
            var BAL_Art69B = new Core.BusinessLayer.Articulo69.CLS_Articulo69B_BAL();

            /// Limpiamos el segundo grid
            gridControl2.DataSource = null;

            /// Llenamos la grid principal a partir de los filtros
            if (TipoFiltrocomboBoxEdit.SelectedIndex == 0 && comboBoxEditOrigen.SelectedIndex == 0)
                dtRFCsInternos = (CurrentArticle == ArticleType.Articulo69) ? BAL_Art69.GetListaRFC() : BAL_Art69B.GetListaRFC();
            else
                dtRFCsInternos = (CurrentArticle == ArticleType.Articulo69) ?
                    BAL_Art69.GetListaRFC(Convert.ToDateTime(dateEdit1.EditValue).ToString("yyyy-MM-dd"),
                        Convert.ToDateTime(dateEdit2.EditValue).ToString("yyyy-MM-dd"),
                        TipoFiltrocomboBoxEdit.Text, comboBoxEditOrigen.Text) :
                    BAL_Art69B.GetListaRFC(Convert.ToDateTime(dateEdit1.EditValue).ToString("yyyy-MM-dd"),
                        Convert.ToDateTime(dateEdit2.EditValue).ToString("yyyy-MM-dd"),
                        TipoFiltrocomboBoxEdit.Text, comboBoxEditOrigen.Text);

            // DataSet refuses two tables with the same name, so any previous RFCInternos table is
            // removed before the new one is added.
            if (dsVALIDATIONS.Tables.Contains("RFCInternos"))
                dsVALIDATIONS.Tables.Remove("RFCInternos");

            dtRFCsInternos.TableName = "RFCInternos";
            dsVALIDATIONS.Tables.Add(dtRFCsInternos);

            // Marks that an RFC table has been loaded at least once; it is never reset here.
            if (!ValidarDatatable)
                ValidarDatatable = true;

            // Binds through the DataSet by name, so the grid gets the table just added.
            gridControl1.DataSource = dsVALIDATIONS.Tables["RFCInternos"];

            gridControl1.RefreshDataSource();

            /// Obteniendo Fecha de la Verificación
            getDateVerification();
        }

        /// <summary>
        /// Writes the active tab's results to an Excel file, refusing when the tab's main view has
        /// no rows.
        /// </summary>
        private void bbtnExportar_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                /// Verificamos que las grid no esten vacios
                if (xtraTabControl1.SelectedTabPage == xtraTabPage1)
                {
                    // Only the main view of each tab is checked; an export proceeds when it has
                    // rows even if the detail view is empty.
                    if (gridViewBoletinados.RowCount == 0)
                    {
                        MessageBox.Show("El GridControl esta Vacio.", "Exportar a Excel", MessageBoxButtons.OK);
                        return;
                    }
                }
                else
                {
                    if (RFCSgridView.RowCount == 0)
                    {
                        MessageBox.Show("El GridControl esta Vacio.", "Exportar a Excel", MessageBoxButtons.OK);
                        return;
                    }
                }

                using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
                {
                    saveFileDialog.Filter = "Excel (2010) (.xls)|*.xls";

                    // Any result other than Cancel is treated as a confirmed file name.
                    if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                    {
                        /// Exportamos al excel
                        if (xtraTabControl1.SelectedTabPage == xtraTabPage1)
                            ExportToExcel(saveFileDialog.FileName, gridViewBoletinados, gridViewFacturas, gridControl1, false, true);
                        else
                            ExportToExcel(saveFileDialog.FileName, RFCSgridView, FacturasgridView, gridControl2, false, true);
                    }
                }
            }
            catch
            {
                MessageBox.Show("Error al Guardar archivo de excel.", "Exportar a Excel", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Shared by every status submenu item built in Load; the clicked item's caption selects
        /// the status to apply.
        /// </summary>
        private void ButtonTEMP_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var BAL = new CLS_EstatusInvestigacionBAL();

            // Matching is by caption rather than Id, so two rows with the same Estatus text call
            // ActualizarEstatus once per matching row.
            foreach (DataRow row in dtEstatus.Rows)
            {
                if (e.Item.Caption == row["Estatus"].ToString())
                    ActualizarEstatus(row["Estatus"].ToString());
            }
        }
    }
}

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Declaracion;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Declaracion;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.VisoresSAT;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.IVA
{
    public partial class xANR170010 : eBookGeneralRibbonForm
    {
        /// <summary>Define el CallBack con el que se puede ejecutar hilos secundarios</summary>
        protected CLS_BackgroundCallBack callback;
        /// <summary>Propiedad que define el año del ejercicio fiscal visible(en caso de que la forma sea llamada desde código)</summary>
        public int Year { get; set; }
        /// <summary>Propiedad que define el mes del ejercicio fiscal visible(en caso de que la forma sea llamada desde código)</summary>
        public int Month { get; set; }
        /// <summary>Clase para manejar la capa de negocios del IVA</summary>
        protected CLS_IVA_BAL IVA_BAL;
        private int countUniqueID = 0;
        private int countAcreditableIngreso = 0;
        private int countAcreditablePago = 0;
        private int countAcargoIngreso = 0;
        private int countAcargoPago = 0;
        /// <summary>Cadena del año mínimo del ejercicio fiscal, donde comenzar a listar los años del ejercicio fiscal a visualizar</summary>
        private int YEAR_MIN = 2024;
        /// <summary>
        /// Campo por el que se debe contar los registros despues de mostrarlos en el grid, principalmente es ID_MAESTRA o UUID
        /// </summary>
        private string fieldNameCounter = "ID_MAESTRA";
        private CTRL_LoadingSplash splash;
        private bool isExternalCall = false;

        /// <summary>
        /// Constructor de la pantalla para el cálculo y visualización del IVA
        /// </summary>
        public xANR170010()
        {
            InitializeComponent();

            try
            {
                splash = new CTRL_LoadingSplash(this, CTRL_LoadingSplash.eLoadingType.ProcessingData, HorzAlignment.Default);

                callback = new CLS_BackgroundCallBack();
                callback.GralCallBack += Callback_GralCallBack;
                IVA_BAL = new CLS_IVA_BAL();

                FormNameBarStaticItem.Caption = Name;
                ExportPDFBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// Recupera informacion de la empresa, nombre para poder filtrar, cuenta de correo, etc.
        /// </summary>
        /// <returns>Una clase con la informacion de la empresa</returns>
        /// <exception cref="Exception">En caso de que no hayan registros de la empresa o exista un error al realizar la busqueda</exception>
        public CLS_CompaniaInfo GetCompanyInfo()
        {
            try
            {
                CLS_CompaniaInfo info = new CLS_CompaniaBAL().GetCompaniaInfo();

                if (info == null)
                {
                    throw new Exception("No existe información de la empresa, por favor configure...");
                }

                return info;
            }
            catch (Exception ex)
            {
                throw new Exception("GetCompanyInfo: " + ex.Message);
            }
        }

        /// <summary>Recupera la última fecha de la última actualización</summary>
        public DateTime LastUpdateOfVisores()
        {
            try
            {
                return new CLS_VisoresSATBAL().GetVarEnvLastUpdate();
            }
            catch (Exception ex)
            {
                throw new Exception("LastUpdateOfVisores: " + ex.Message);
            }
        }

        /// <summary>
        /// Cargar la informacion que se obtiene de la consulta después de almacenar en la base de datos en el grid CFDIGridControl
        /// </summary>
        public Task LoadCFDIToGrid()
        {
            try
            {
                return Task.Run(() =>
                {
                    int year = int.Parse(YearsComboBoxEdit.Text);
                    int month = MonthsComboBoxEdit.Properties.Items.IndexOf(MonthsComboBoxEdit.Text);
                    DataTable dtCFDI = null;

                    //Consulta los IVA que se han Calculado y están almacenados
                    if (month > 0)
                    {
                        dtCFDI = IVA_BAL.GetStoredDetailPerCFDI(new DateTime(year, month, 1), new DateTime(year, month, DateTime.DaysInMonth(year, month)));
                    }

                    if (month == 0)
                    {
                        dtCFDI = IVA_BAL.GetStoredDetailPerCFDI(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
                    }

                    //En caso de que la tabla no tenga este campo volvemos a definir otra variable donde basar el Select.Count para que no marque error
                    if (!dtCFDI.Columns.Contains(fieldNameCounter))
                    {
                        fieldNameCounter = "UUID";
                    }

                    if (dtCFDI.Columns.Contains(fieldNameCounter))
                    {
                        countUniqueID = dtCFDI.AsEnumerable().Select(r => r[fieldNameCounter]).Distinct().Count();
                    }

                    if (dtCFDI.Columns.Contains(fieldNameCounter) && dtCFDI.Columns.Contains("CFDI_ORIGEN") && dtCFDI.Columns.Contains("CFDI_TIPO"))
                    {
                        //Cuenta los Registros Acreditables de Ingreso
                        countAcreditableIngreso = dtCFDI.AsEnumerable().Where(r => r.Field<string>("CFDI_ORIGEN").ToLower() == "proveedores" && r.Field<string>("CFDI_TIPO").ToLower() == "ingreso").Select(r => r[fieldNameCounter]).Distinct().Count();
                        //Cuenta los Registros Acreditables de Pago
                        countAcreditablePago = dtCFDI.AsEnumerable().Where(r => r.Field<string>("CFDI_ORIGEN").ToLower() == "proveedores" && r.Field<string>("CFDI_TIPO").ToLower() == "pago").Select(r => r[fieldNameCounter]).Distinct().Count();

                        //Cuenta los Registros A Cargo de Ingreso
                        countAcargoIngreso = dtCFDI.AsEnumerable().Where(r => r.Field<string>("CFDI_ORIGEN").ToLower() == "clientes" && r.Field<string>("CFDI_TIPO").ToLower() == "ingreso").Select(r => r[fieldNameCounter]).Distinct().Count();
                        //Cuenta los Registros A Cargo de Pago
                        countAcargoPago = dtCFDI.AsEnumerable().Where(r => r.Field<string>("CFDI_ORIGEN").ToLower() == "clientes" && r.Field<string>("CFDI_TIPO").ToLower() == "pago").Select(r => r[fieldNameCounter]).Distinct().Count();
                    }

                    CFDIGridControl.Invoke(new Action(() =>
                    {
                        //Contruye la estructura del Gridview de manera dinamica
                        BuildGridStructure(IVA_BAL.GetStructureDetailPerCFDI());
                        //Asigna la Tabla al Gridview
                        CFDIGridControl.DataSource = dtCFDI;
                    }));
                }
                );
            }
            catch (Exception ex)
            {
                throw new Exception("LoadCFDIToGrid: " + ex.Message);
            }
        }

        /// <summary>
        /// Cargar los montos totales como IVA a cargo, IVA acreditable y IVA retenido
        /// </summary>
        public Task LoadGlobalSummary()
        {
            try
            {
                return Task.Run(() =>
                {
                    int year = int.Parse(YearsComboBoxEdit.Text);
                    int month = MonthsComboBoxEdit.Properties.Items.IndexOf(MonthsComboBoxEdit.Text);
                    DataTable dtCFDI = null;

                    //Consulta los IVA que se han Calculado y están almacenados
                    if (month > 0)
                    {
                        dtCFDI = IVA_BAL.GetStoredDetailPerCFDI(new DateTime(year, month, 1), new DateTime(year, month, DateTime.DaysInMonth(year, month)));
                    }

                    if (month == 0)
                    {
                        dtCFDI = IVA_BAL.GetStoredDetailPerCFDI(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
                    }

                    //Calcula la suma de IVA a cargo sumando IVA al 16% y IVA al 8%
                    decimal sumTotalAcargo = dtCFDI.AsEnumerable().Where(x => x["CFDI_ASPECTO"].ToString().ToLower() == "a cargo" && !x.IsNull("IVA_IMPUESTO_16")).Sum(x => Convert.ToDecimal(x["IVA_IMPUESTO_16"]));
                    sumTotalAcargo += dtCFDI.AsEnumerable().Where(x => x["CFDI_ASPECTO"].ToString().ToLower() == "a cargo" && !x.IsNull("IVA_IMPUESTO_8")).Sum(x => Convert.ToDecimal(x["IVA_IMPUESTO_8"]));

                    //Calcula la suma de IVA Acreditable sumando IVA al 16% y IVA al 8%
                    decimal sumTotalAcreditable = dtCFDI.AsEnumerable().Where(x => x["CFDI_ASPECTO"].ToString().ToLower() == "acreditable" && !x.IsNull("IVA_IMPUESTO_16")).Sum(x => Convert.ToDecimal(x["IVA_IMPUESTO_16"]));
                    sumTotalAcreditable += dtCFDI.AsEnumerable().Where(x => x["CFDI_ASPECTO"].ToString().ToLower() == "acreditable" && !x.IsNull("IVA_IMPUESTO_8")).Sum(x => Convert.ToDecimal(x["IVA_IMPUESTO_8"]));

                    //Calcula la suma de IVA Retenido
                    decimal sumTotalRetenido = dtCFDI.AsEnumerable().Where(x => x["CFDI_ASPECTO"].ToString().ToLower() == "a cargo" && !x.IsNull("IVA_RETENIDO")).Sum(x => Convert.ToDecimal(x["IVA_RETENIDO"]));

                    SumAcargoLabelControl.Invoke(new Action(() =>
                    {
                        SumAcargoLabelControl.Text = string.Format("{0:C}", sumTotalAcargo);
                    }));

                    SumAcreditableLabelControl.Invoke(new Action(() =>
                    {
                        SumAcreditableLabelControl.Text = string.Format("{0:C}", sumTotalAcreditable);
                    }));

                    SumRetenidoLabelControl.Invoke(new Action(() =>
                    {
                        SumRetenidoLabelControl.Text = string.Format("{0:C}", sumTotalRetenido);
                    }));
                }
                );
            }
            catch (Exception ex)
            {
                throw new Exception("LoadGlobalSummary: " + ex.Message);
            }
        }

        /// <summary>
        /// Inicia el proceso de cálculo y almacenado del IVA
        /// </summary>
        private Task RunCalc()
        {
            try
            {
                return Task.Run(() =>
                {
                    int year = int.Parse(YearsComboBoxEdit.Text);
                    SetProgramMessage("");

                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADING", MssgDet = "Calculando y almacenando IVA ...", MssgGral = "Por favor espere..." });

                    IVA_BAL.TimeoutQuery = 9999;

                    int isOK = IVA_BAL.StartProcessIVA(new DateTime(year, 1, 1), new DateTime(year, 12, 31));

                    if (isOK <= 0)
                    {
                        SetProgramMessage("No se ha podido realizar el cálculo...");
                    }


                    if (isOK >= 1)
                    {
                        SetProgramMessage("Cálculo finalizado...");
                    }

                    callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "DONE" });
                });



            }
            catch (Exception ex)
            {
                throw new Exception("RunCalc: " + ex.Message);
            }
        }

        /// <summary>
        /// Convertir la estructura de la tabla DBGTS_DET_IVA_DESGLOSE que almacena IVA a la estructura que necesita el Gridview
        /// </summary>
        /// <param name="dtStructure">Estructura que contiene las columnas que se deben mostrar en el gridview</param>
        public void BuildGridStructure(DataTable dtStructure)
        {
            try
            {
                if (dtStructure == null)
                {
                    throw new Exception("Estructura a generar nula...");
                }

                if (dtStructure.Rows.Count == 0)
                {
                    throw new Exception("No hay registros de la estructura a generar...");
                }

                GridColumn column = null;
                GridColumnSummaryItem columnSummary = null;
                GridGroupSummaryItem groupSummary = null;

                foreach (DataRow drStructure in dtStructure.Rows)
                {
                    if (CFDIGridView.Columns.ColumnByFieldName(drStructure["FIELD_NAME"].ToString()) == null)
                    {
                        column = new GridColumn()
                        {
                            FieldName = drStructure["FIELD_NAME"].ToString(),
                            Caption = drStructure["DISPLAY_NAME"].ToString(),
                            Visible = bool.Parse(drStructure["VISIBLE"].ToString())
                        };

                        if (!string.IsNullOrEmpty(drStructure["_INDEX"].ToString()) && column.Visible)
                        {
                            column.VisibleIndex = int.Parse(drStructure["_INDEX"].ToString());
                        }

                        column.OptionsColumn.AllowEdit = false;
                        column.OptionsColumn.ShowInExpressionEditor = false;

                        columnSummary = new GridColumnSummaryItem();

                        if (!string.IsNullOrEmpty(drStructure["SUMMARY_FIELD_NAME"].ToString()))
                        {
                            columnSummary.FieldName = drStructure["SUMMARY_FIELD_NAME"].ToString();
                        }

                        if (!string.IsNullOrEmpty(drStructure["SUMMARY_FORMAT_STRING"].ToString()))
                        {
                            columnSummary.DisplayFormat = drStructure["SUMMARY_FORMAT_STRING"].ToString();
                        }

                        if (!string.IsNullOrEmpty(drStructure["SUMMARY_TYPE"].ToString()))
                        {
                            columnSummary.SummaryType = (SummaryItemType)Enum.Parse(typeof(SummaryItemType), drStructure["SUMMARY_TYPE"].ToString(), true);
                        }

                        if (!string.IsNullOrEmpty(drStructure["FIELD_TYPE"].ToString()))
                        {
                            column.DisplayFormat.FormatType = (FormatType)Enum.Parse(typeof(FormatType), drStructure["FIELD_TYPE"].ToString(), true);
                        }

                        if (!string.IsNullOrEmpty(drStructure["FORMAT_STRING"].ToString()))
                        {
                            column.DisplayFormat.FormatString = drStructure["FORMAT_STRING"].ToString();
                        }

                        //Agregar Summary a la columna
                        column.Summary.Add(columnSummary);

                        CFDIGridView.Columns.Add(column);

                        if (!string.IsNullOrEmpty(drStructure["GROUP_INDEX"].ToString()))
                        {
                            CFDIGridView.Columns[column.FieldName].GroupIndex = int.Parse(drStructure["GROUP_INDEX"].ToString());
                        }

                        if (!string.IsNullOrEmpty(drStructure["GROUP_ALLOW_SUMMARY"].ToString()) && bool.Parse(drStructure["GROUP_ALLOW_SUMMARY"].ToString()))
                        {
                            groupSummary = new GridGroupSummaryItem();
                            groupSummary.FieldName = column.FieldName;
                            groupSummary.SummaryType = columnSummary.SummaryType;
                            groupSummary.DisplayFormat = columnSummary.DisplayFormat;
                            groupSummary.ShowInGroupColumnFooter = column;

                            CFDIGridView.GroupSummary.Add(groupSummary);
                        }
                    }
                }

                CFDIGridView.OptionsBehavior.AlignGroupSummaryInGroupRow = DefaultBoolean.True;
            }
            catch (Exception ex)
            {
                throw new Exception("BuildGridStructure: " + ex.Message);
            }
        }

        /// <summary>
        /// Ejecuta una opción en específico en el SAT Executable para abrir alguna opción grafica/visual
        /// </summary>
        /// <param name="option">Opción en especifico definida anteriormente</param>
        /// <param name="path">Ruta donde se encuentra el SAT Executable <see cref="Environment.CurrentDirectory" /> por default</param>
        /// <exception cref="Exception"></exception>
        private void ExecuteOption(string option, string path = "")
        {
            if (bEnableEvents == false) { return; }

            bEnableEvents = false;
            this.Cursor = Cursors.WaitCursor;

            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    path = Environment.CurrentDirectory + "\\";
                }

                option = GLOBAL.gUsuario.Login + " \"\" " + option;

                new CLS_Execute().ExecuteOption(null, option, path);
            }
            catch (Exception ex)
            {
                throw new Exception("ExecuteOption: " + ex.Message);
            }
            finally
            {
                SetProgramMessage("");
                bEnableEvents = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Obtener una lista con los resultados del campo seleccionado en el gridview
        /// </summary>
        /// <param name="columnName">Nombre del campo a obtener (que previamente tiene que estar visible en el gridview)</param>
        /// <exception cref="Exception">En caso de que no hayan registros seleccionados o exista un error al obtener el campo</exception>
        public List<string> GetListOfColumn(string columnName)
        {
            try
            {
                int[] selectedRows = CFDIGridView.GetSelectedRows();

                if (selectedRows == null || selectedRows.Length == 0)
                {
                    throw new Exception("Marca uno o más comprobantes para iniciar el proceso de exportación...");
                }

                List<string> ListOfColumn = new List<string>();

                foreach (int row in selectedRows)
                {
                    ListOfColumn.Add(CFDIGridView.GetDataRow(row)[columnName].ToString());
                }

                return ListOfColumn.Distinct().ToList();
            }
            catch (Exception ex)
            {
                throw new Exception("GetListOfColumn: " + ex.Message);
            }
        }

        /// <summary>
        /// Bloquear los controles de la forma
        /// </summary>
        public void LockControlsForm()
        {
            try
            {
                YearsComboBoxEdit.Enabled = false;
                MonthsComboBoxEdit.Enabled = false;
                CalculateSimpleButton.Enabled = false;
                ExportXMLBarButtonItem.Enabled = false;
                ExportPDFBarButtonItem.Enabled = false;
                OpenPDFBarButtonItem.Enabled = false;
                OpenXMLBarButtonItem.Enabled = false;
                RunCalcBarButtonItem.Enabled = false;
                SyncPortalBarButtonItem.Enabled = false;
            }
            catch (Exception ex)
            {
                throw new Exception("LockControlsForm: " + ex.Message);
            }
        }

        /// <summary>
        /// Desbloquear los controles de la forma
        /// </summary>
        public void UnlockControlsForm()
        {
            try
            {
                if (isExternalCall == false)
                {
                    YearsComboBoxEdit.Enabled = true;
                    MonthsComboBoxEdit.Enabled = true;
                }

                CalculateSimpleButton.Enabled = true;
                ExportXMLBarButtonItem.Enabled = true;
                ExportPDFBarButtonItem.Enabled = true;
                OpenPDFBarButtonItem.Enabled = true;
                OpenXMLBarButtonItem.Enabled = true;
                RunCalcBarButtonItem.Enabled = true;
                SyncPortalBarButtonItem.Enabled = true;
            }
            catch (Exception ex)
            {
                throw new Exception("UnlockControlsForm: " + ex.Message);
            }
        }

        /// <summary>
        /// Manejar el callback que se manda por medio de la clase CLS_BackgroundCallBack, el cual se encarga de Habilitar/Deshabilitar los controles si se desocupo o esta ocupado el formulario, 
        /// Tambien puede desplegar la pantalla de splash
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    case "MSG_OK":

                        MessageBox.Show(e.Response.MssgDet, e.Response.MssgGral, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;

                    case "MSG_ERR":

                        UnlockControlsForm();
                        bEnableEvents = true;
                        splash?.Hide();

                        if (!string.IsNullOrWhiteSpace(e.Response.MssgError)) { SetProgramMessage(e.Response.MssgError); }
                        MessageBox.Show(e.Response.MssgDet, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;

                    case "LOADING":

                        LockControlsForm();
                        bEnableEvents = false;
                        splash.SetCaption(e.Response.MssgGral);
                        splash.SetDescription(e.Response.MssgDet);
                        splash.Show();
                        break;

                    case "DONE":

                        UnlockControlsForm();
                        bEnableEvents = true;
                        splash.Hide();
                        break;
                }
            }
            catch (Exception ex)
            {
                UnlockControlsForm();
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void xANR170010_Load(object sender, EventArgs e)
        {
        }

        private void xANR170010_Shown(object sender, EventArgs e)
        {
            try
            {
                YearsComboBoxEdit.Properties.Items.AddRange(Enumerable.Range(YEAR_MIN, Math.Max(5, DateTime.Now.Year - YEAR_MIN + 1)).ToArray());

                CLS_MesesBAL mesesBAL = new CLS_MesesBAL();
                MonthsComboBoxEdit.Properties.Items.Add("Todos");
                MonthsComboBoxEdit.Properties.Items.AddRange(mesesBAL.GetSimpleHelpTable().Rows.OfType<DataRow>().OrderBy(m => m["NumeroMes"]).Select(m => m["NombreMes"].ToString()).ToArray());

                //Si la forma es llamada con año por default buscar el primer item
                if (this.Year == 0)
                {
                    YearsComboBoxEdit.SelectedIndex = DateTime.Now.Year - YEAR_MIN;
                }

                //Si la forma es llamada con mes por default buscar el primer item
                if (this.Month == 0)
                {
                    MonthsComboBoxEdit.SelectedIndex = DateTime.Now.Month;
                }

                //Si la forma es llamada con año, buscarlo en la lista y en consecuencia seleccionarlo
                if (this.Year > 0)
                {
                    YearsComboBoxEdit.EditValue = this.Year;
                }

                //Si la forma es llamada con mes, buscarlo en la lista y en consecuencia seleccionarlo
                if (this.Month > 0)
                {
                    MonthsComboBoxEdit.SelectedIndex = (this.Month);
                }

                CompanyNameComboBoxEdit.Text = GetCompanyInfo().RazonSocial;;
                GenerateAtDateEdit.DateTime = LastUpdateOfVisores();
                LastUpdateLabelControl.Text = LastUpdateOfVisores().ToString("dd/MM/yyyy");

                if (this.Year > 0 && this.Month > 0)
                {
                    isExternalCall = true;

                    CalculateSimpleButton.PerformClick();
                }


                if (isExternalCall)
                {
                    YearsComboBoxEdit.Enabled = false;
                    MonthsComboBoxEdit.Enabled = false;
                    CalculateSimpleButton.Enabled = false;
                    CalculateSimpleButton.Visible = false;

                    RunCalcBarButtonItem.Enabled = false;
                    RunCalcBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                }
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Mostrar xANR170010 ", MssgDet = ex.Message });
            }
        }

        /// <summary>
        /// Realiza la consulta en la base de datos donde se almacenan CFDI, con filtros de mes y año obtenido de los combobox Edit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void CalculateSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                SetProgramMessage("");
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADING", MssgDet = $"Consultando IVA del año {int.Parse(YearsComboBoxEdit.Text)} y mes {MonthsComboBoxEdit.Text} ...", MssgGral = "Por favor espere..." });

                await LoadCFDIToGrid();
                await LoadGlobalSummary();

                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "DONE" });
                SetProgramMessage($"Se ha consultado el IVA del año {int.Parse(YearsComboBoxEdit.Text)} y mes {MonthsComboBoxEdit.Text} ...");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Calcular", MssgDet = ex.Message });
            }
        }

        private void SyncPortalBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                //Mostrar el Administrador de Visores SAT
                new xANC130010() { EjercicioMinYear = int.Parse(YearsComboBoxEdit.Text) }.ShowDialog();
                //Despeus de cerrar la forma actualizar los controles de última actualización
                GenerateAtDateEdit.DateTime = LastUpdateOfVisores();
                LastUpdateLabelControl.Text = LastUpdateOfVisores().ToString("dd/MM/yyyy");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Sincronizar", MssgDet = ex.Message });
            }
        }

        private async void RunCalcBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                //Iniciar proceso de cálculo y después consultar los datos
                await RunCalc();
                await LoadCFDIToGrid();
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgDet = ex.Message });
            }
        }

        private void CFDIGridView_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
        {
            try
            {
                //Obtener el Resumen de Los campos previamente contados
                if (e.SummaryProcess == CustomSummaryProcess.Finalize)
                {
                    e.TotalValue = $"Total: {countUniqueID} ..." + Environment.NewLine +
                        $"Acreditable Pago: {countAcreditablePago}" + Environment.NewLine +
                        $"Acreditable Ingreso: {countAcreditableIngreso}" + Environment.NewLine +
                        $"Cargo Pago: {countAcargoPago}" + Environment.NewLine +
                        $"Cargo Ingreso: {countAcargoIngreso}";

                }
            }
            catch (Exception)
            {
                UnlockControlsForm();
            }
        }

        private void OpenXMLBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                DataRow row = CFDIGridView.GetDataRow(CFDIGridView.FocusedRowHandle);

                if (row == null)
                {
                    throw new Exception("Selecciona un comprobante...");
                }
                else
                {
                    if (!row.Table.Columns.Contains("UUID")) { return; }
                    ExecuteOption($"VERXML {row["UUID"]}");
                }
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Abrir XML", MssgDet = ex.Message });
            }
        }

        private void OpenPDFBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                DataRow row = CFDIGridView.GetDataRow(CFDIGridView.FocusedRowHandle);

                if (row == null)
                {
                    throw new Exception("Selecciona un comprobante...");
                }
                else
                {
                    if (!row.Table.Columns.Contains("UUID")) { return; }
                    ExecuteOption($"VERPDF {row["UUID"]}");
                }
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Abrir PDF", MssgDet = ex.Message });
            }
        }

        private async void ExportXMLBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                fbd.ShowDialog();

                if (String.IsNullOrEmpty(fbd.SelectedPath))
                {
                    throw new Exception("Selecciona una ubicación valida");
                }

                SetProgramMessage("");

                var dal = new CLS_IVA_DAL() { Callback = this.callback };
                await dal.ExportXML(GetListOfColumn("UUID"), fbd.SelectedPath, CLS_IVA_DAL.ColumnBy.UUIDSAT);

                SetProgramMessage("Se ha exportado los XML's");
            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Exportar XML", MssgDet = ex.Message });
            }
        }

        private void ExportPDFBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                fbd.ShowDialog();

                if (String.IsNullOrEmpty(fbd.SelectedPath))
                {
                    throw new Exception("Selecciona una ubicación valida");
                }

            }
            catch (Exception ex)
            {
                callback.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "MSG_ERR", MssgError = "Error al Exportar PDF", MssgDet = ex.Message });
            }
        }

        private void ExportarExcelButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Excel|*.xlsx";

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                CFDIGridControl.ExportToXlsx(saveFileDialog.FileName);
            }
        }
    }
}

/*
 * Routes the option key from the suite's command line to the form, report, import or export that
 * serves it, once the base class has loaded the configuration and signed the user in. Each case
 * reads its extra arguments from ParameterList, and several first replace the connection strings
 * in GLOBAL.CONFIG so later forms work on another project or database. Some cases start the
 * companion executable in the startup folder with the user's login and an empty password, which it
 * takes from the environment variable set at sign-in, and wait for it. CHKAUTO reports progress
 * over a named pipe and then ends the process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Complementos;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Importacion;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CatalogoSAT;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms.DIOT;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms.FenreVik;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms.Utilerias;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.ActualizarComprobantes;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.MINETRA.WinForms.eBook.Forms;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.DataAccess;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.IO.Pipes;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Classes
{
	/// <summary>
	/// Option menu of this program; both constructors record the product name and version in
	/// GLOBAL, and Start from the base class then calls Options with the key taken from the command
	/// line.
	/// </summary>
	public class CLS_Execute : CLS_BaseWinFormsExecute
	{
		private Form _parentForm;

		public bool ExistParam;

		/// <summary>
		/// Pipe opened by ChkAuto; SendMessage writes to it, so SendMessage works only after
		/// ChkAuto has connected.
		/// </summary>
		private NamedPipeClientStream namedPipeClientStream;

		/// <summary>
		/// Pipe name that ChkAuto connects to, written there as the same literal.
		/// </summary>
		private const string Server = "ConnectionServer";

		/// <summary>
		/// Fixed system key that LoadConfig stores in CLAVE_SISTEMA and the base class uses in its
		/// messages, whatever product name the constructors put in GLOBAL.
		/// </summary>
		protected override string SystemCode
		{
			get
			{
				return "Guardata";
			}
		}

		public Form ParentForm
		{
			get
			{
				return this._parentForm;
			}
			set
			{
				this._parentForm = value;
			}
		}

		/// <summary>
		/// Records a fixed product name and the assembly version in GLOBAL; any failure is recorded
		/// in ProjectData and cleared, so construction itself does not throw.
		/// </summary>
		public CLS_Execute()
		{
			this.ExistParam = false;
			try
			{
				GLOBAL.SateliteProductName = "Guardata";
				GLOBAL.SateliteProductVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				ProjectData.ClearProjectError();
			}
		}

		public CLS_Execute(string option_key)
		{
			this.ExistParam = false;
			try
			{
				string str = Assembly.GetExecutingAssembly().GetName().Version.ToString();
				GLOBAL.SateliteProductName =  Assembly.GetExecutingAssembly().GetName().Name.Replace(str, "").Replace(".v", "");
				GLOBAL.SateliteProductVersion = str;
				this.OptionKey = option_key;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

        /// <summary>
        /// Dispatches one option key; every case returns after its handler, an unknown key shows a
        /// message instead of throwing as the base class does, and any exception is rethrown with
        /// an "Options:" prefix and the original as inner exception.
        /// </summary>
        public override void Options(string option_key)
        {
            try
            {
                // Keys compare after trimming and upper-casing with the current culture, so " gab
                // " selects GAB.
                string str = option_key.Trim().ToUpper();
                switch (str)
                {
                    case "GAA":
                    case "CHK":
                        this.ExecuteGuardataCHK();
                        return;
                    case "CHKAUTO":
                        this.ChkAuto();
                        return;
                    case "GAB":
                        {
                            // GAB: the token AUTO, matched exactly and case-sensitively anywhere
                            // in the list, turns on automatic mode and is removed from
                            // ParameterList, so the remaining positions are branch then project.
                            // ["S01","AUTO","3"] becomes automatic, branch S01, project 3; three
                            // or more remaining parameters open nothing.
                            int autoIndex = this.ParameterList.FindIndex((string x) => Operators.CompareString(x, "AUTO", false) == 0);
                            bool isAutomatic = false;
                            if (autoIndex >= 0)
                            {
                                isAutomatic = true;
                                this.ParameterList.RemoveAt(autoIndex);
                            }
                            if (this.ParameterList.Count == 0)
                            {
                                this.GeneralImport();
                                return;
                            }
                            if (this.ParameterList.Count == 1)
                            {
                                this.GeneralImport(this.ParameterList[0], isAutomatic);
                                return;
                            }
                            if (this.ParameterList.Count == 2)
                            {
                                // The project is switched first so the import form reads that
                                // project's connection strings; a non-numeric project id makes
                                // ToInteger throw into the outer catch.
                                this.VerifySelectedProject(Conversions.ToInteger(this.ParameterList[1]));
                                this.GeneralImport(this.ParameterList[0], isAutomatic);
                            }
                            return;
                        }
                    case "GIM":
                        // GIM: the optional automatic flag and number of past days are read from
                        // ParameterList inside the handler.
                        this.GeneralImportMultiEmpresa();
                        return;
                    case "GAC":
                        this.PerformCompanyConfig();
                        return;
                    case "GAD":
                        this.PerformComprobantesImportados();
                        return;
                    case "GAE":
                        this.PerformCatalagodeClasificaciones();
                        return;
                    case "GAG":
                        this.PerformFormatosDeImpresion();
                        return;
                    case "GAI":
                        this.PerformGeneralConfig();
                        return;
                    case "GAJ":
                        this.PerformBitacoraSubset();
                        return;
                    case "GAK":
                        this.PerformChartForm();
                        return;
                    case "GAL":
                        this.PerformeClientSubset();
                        return;
                    case "GAM":
                        this.PerformeSupplierSubset();
                        return;
                    case "GAN":
                        this.PerformeProductSubset();
                        return;
                    case "GAO":
                        this.PerformeProductSupplierSubset();
                        return;
                    case "GAP":
                        this.PerformeTrabajadorSubset();
                        return;
                    case "GAQ":
                        this.PerformeTrabajadorProductSubset();
                        return;
                    case "GAR":
                        this.FillMissingInformation();
                        return;
                    case "HELP":
                        this.PerformHELP();
                        return;
                    case "GAS":
                        this.FillgMaestraWithRecibo();
                        return;
                    case "GAT":
                        this.PerformGroupComprobantes();
                        return;
                    case "GAU":
                        this.PerformNoContabilizadas();
                        return;
                    case "XANC220010":
                        // Opens the restrictions menu in the companion executable, not in this
                        // program.
                        this.PerformMenuRestricciones();
                        return;
                    case "GAV":
                        this.PerformLayoutImportTXT();
                        return;
                    case "GAV2":
                        // GAV2 always opens the second text layout form, bypassing the LayoutToUse
                        // choice that GAV applies.
                        if (this.ParameterList.Count == 0)
                        {
                            this.LayoutImportTXT2("");
                            return;
                        }
                        this.LayoutImportTXT2(this.ParameterList[0]);
                        return;
                    case "IMPORTTH":
                        this.ImportFromViewTH();
                        return;
                    case "CONFIGIMPORTTH":
                        this.ConfigImportFromViewTH();
                        return;
                    case "GAW":
                        {
                            // GAW: the companion executable is started hidden with the login, an
                            // empty quoted password so it reads the password from the inherited
                            // environment, option ANFD and parameter 0; WaitForExit blocks this
                            // program until it closes.
                            string auditaPath = Path.Combine(Application.StartupPath, "AuditaNET.exe");
                            if (File.Exists(auditaPath))
                            {
                                Process process = new Process();
                                process.StartInfo.FileName = auditaPath;
                                process.StartInfo.Arguments = GLOBAL.gUsuario.Login + " \"\" ANFD 0";
                                process.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
                                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                                process.Start();
                                process.WaitForExit();
                                return;
                            }
                            MessageBox.Show("No se encontró el archivo Auditanet.exe", "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                    case "GAX":
                        {
                            // Permission flags are read by index; going by the messages, index 4
                            // covers payroll, 3 suppliers and 2 clients. With no permissions
                            // object the option ends without any message.
                            CLS_PERMISOS permisos = new CLS_PermissionBAL().GetUserPermissionsOverGuardata();
                            if (permisos != null)
                            {
                                if (permisos[4])
                                {
                                    this.PerformReport("Guardata_RecibosDuplicados");
                                    return;
                                }
                                MessageBox.Show("No posee permisos para Nóminas", "Reportes", MessageBoxButtons.OK);
                            }
                            return;
                        }
                    case "GAY":
                        {
                            CLS_PERMISOS permisos = new CLS_PermissionBAL().GetUserPermissionsOverGuardata();
                            if (permisos != null)
                            {
                                if (permisos[4])
                                {
                                    this.PerformReport("Guardata_NomiExcel");
                                    return;
                                }
                                MessageBox.Show("No posee permisos para Nóminas", "Reportes", MessageBoxButtons.OK);
                            }
                            return;
                        }
                    case "GAZ":
                        // GAZ looks up parameters under the option key itself, which Start set
                        // from the command line.
                        this.PerformParamGuardata(this.OptionKey);
                        return;
                    case "GBA":
                        {
                            CLS_PERMISOS permisos = new CLS_PermissionBAL().GetUserPermissionsOverGuardata();
                            if (permisos != null)
                            {
                                if (permisos[3])
                                {
                                    this.PerformePagosProveedoresSubset();
                                    return;
                                }
                                MessageBox.Show("No posee permisos para Proveedores", "Reportes", MessageBoxButtons.OK);
                            }
                            return;
                        }
                    case "GBB":
                        {
                            CLS_PERMISOS permisos = new CLS_PermissionBAL().GetUserPermissionsOverGuardata();
                            if (permisos != null)
                            {
                                if (permisos[2])
                                {
                                    this.PerformePagosClientesSubset();
                                    return;
                                }
                                MessageBox.Show("No posee permisos para Clientes", "Reportes", MessageBoxButtons.OK);
                            }
                            return;
                        }
                    case "SINF_GUARDATA":
                        // SINF_GUARDATA needs exactly a numeric session id and a connection
                        // string; any other count only shows a message.
                        if (this.ParameterList.Count == 2)
                        {
                            int sessionId = Conversions.ToInteger(this.ParameterList[0]);
                            string stringConexionSINF = this.ParameterList[1];
                            this.PerformFormGuardataSINF(sessionId, stringConexionSINF);
                            return;
                        }
                        MessageBox.Show("GUARDATA.EXE: Opción [SINF_GUARDATA], no recibí parámetros completos.");
                        return;
                    case "SINF_VISOR":
                        {
                            string text;
                            string sConnStr;
                            if (this.ParameterList.Count == 2)
                            {
                                text = this.ParameterList[0];
                                sConnStr = this.ParameterList[1];
                                // The second parameter replaces both the book and the system
                                // connection strings for the rest of the process before any record
                                // is read.
                                GLOBAL.CONFIG.CONN_STRING_BOOK = sConnStr;
                                GLOBAL.CONFIG.SystemConnectionString = sConnStr;
                                this.PerformFormGuardataSINFVisor(text);
                                return;
                            }
                            MessageBox.Show("GUARDATA.EXE: Opción [SINF_VISOR], no recibí parámetros completos.");
                            return;
                        }
                    case "SINF_VISORRPT":
                        {
                            string idGuardataFiles4;
                            string sConnStr;
                            if (this.ParameterList.Count == 2)
                            {
                                idGuardataFiles4 = this.ParameterList[0];
                                sConnStr = this.ParameterList[1];
                                GLOBAL.CONFIG.CONN_STRING_BOOK = sConnStr;
                                GLOBAL.CONFIG.SystemConnectionString = sConnStr;
                                this.PerformFormGuardataSINFVisorRPT(idGuardataFiles4);
                                return;
                            }
                            MessageBox.Show("GUARDATA.EXE: Opción [SINF_VISORRPT], no recibí parámetros completos.");
                            return;
                        }
                    case "SINF_GRUPOS":
                        {
                            int num2;
                            string text2;
                            if (this.ParameterList.Count != 1)
                            {
                                MessageBox.Show("GUARDATA.EXE: Opción [SINF_GRUPOS], no recibí parámetros completos.");
                                return;
                            }
                            num2 = Conversions.ToInteger(this.ParameterList[0]);
                            // SINF_GRUPOS resolves the book (EBOOK) and password (PASS) connection
                            // strings for the given number and installs both in GLOBAL.CONFIG, so
                            // the import form opens against that database without a session id.
                            CLS_ContabilidadElectronicaSINFbal sinfBal = new CLS_ContabilidadElectronicaSINFbal();
                            text2 = sinfBal.GetStringConexionGuardata(num2, "EBOOK");
                            string connectionString = sinfBal.GetStringConexionGuardata(num2, "PASS");
                            GLOBAL.CONFIG.CONN_STRING_BOOK = text2;
                            GLOBAL.CONFIG.SystemConnectionString = text2;
                            GLOBAL.CONFIG.PassConnectionString = connectionString;
                            GLOBAL.CONFIG.CONN_STRING_PASS = connectionString;
                            this.PerformFormGuardataSINFgrupos();
                            return;
                        }
                    case "VERPAGO":
                        // The viewing and export options below do nothing when their parameters
                        // are missing.
                        if (this.ParameterList.Count > 0)
                        {
                            this.PerformVerPDFPago(this.ParameterList[0]);
                        }
                        return;
                    case "VERXMLPAGOS":
                        if (this.ParameterList.Count > 0)
                        {
                            this.PerformVerXMLPago(this.ParameterList[0]);
                        }
                        return;
                    case "EXPORTARXMLPAGOS":
                        if (this.ParameterList.Count > 0)
                        {
                            // The plain variant receives the UUID list directly; the _SID variant
                            // passes a session id from which PeformDescargarXML reads the list.
                            this.PeformDescargarXML(this.ParameterList[0], "");
                        }
                        return;
                    case "EXPORTARXMLPAGOS_SID":
                        if (this.ParameterList.Count > 0)
                        {
                            this.PeformDescargarXML("", this.ParameterList[0]);
                        }
                        return;
                    case "EXPORTARPDFPAGOS":
                        if (this.ParameterList.Count > 0)
                        {
                            this.PeformDescargarPDF(this.ParameterList[0]);
                        }
                        return;
                    case "VERFACTURA":
                        // VERFACTURA needs the UUID and a numeric satellite; with fewer parameters
                        // it is ignored.
                        if (this.ParameterList.Count > 1)
                        {
                            this.PerformVerPDFfactura(this.ParameterList[0], Conversions.ToInteger(this.ParameterList[1]));
                        }
                        return;
                    case "EXPORTARXML":
                        if (this.ParameterList.Count > 0)
                        {
                            this.performExportarXML(this.ParameterList[0]);
                        }
                        return;
                    case "EXPORTARPDF":
                        if (this.ParameterList.Count > 0)
                        {
                            this.performExportarPDF(this.ParameterList[0]);
                        }
                        return;
                    case "GBC":
                        this.PerformeGenerarTXTNomina();
                        return;
                    case "GBD":
                        if (this.ParameterList.Count == 0)
                        {
                            this.GeneralImportBULK("");
                            return;
                        }
                        this.GeneralImportBULK(this.ParameterList[0]);
                        return;
                    case "GBE":
                        // GBE reads the first parameter without a count check; with none, the
                        // index exception is rethrown by the outer catch.
                        this.PerformReporteComprobantes(this.ParameterList[0]);
                        return;
                    case "GBG":
                        this.PerformReport("GetVentasAnual_Guardata");
                        return;
                    case "GBH":
                        this.PerformReport("GetComprasAnual_Guardata");
                        return;
                    // GIWS is accepted and does nothing.
                    case "GIWS":
                        return;
                    case "GBI":
                        this.PerformServerConfig();
                        return;
                    case "GBJ":
                        this.PerformBDtoBDImport();
                        return;
                    case "GBK":
                        this.PerformServerConfigXml();
                        return;
                    case "GBL":
                        this.PerformImportFromBdXml();
                        return;
                    case "GBM":
                        this.PerformImportFail();
                        return;
                    case "GCM":
                        this.PerformConfigMultiEmpresa();
                        return;
                    case "GIWT":
                        this.PerformImportVirtual();
                        return;
                    case "GIWU":
                        this.PerformCatalogoImportVirtual();
                        return;
                    case "GIWV":
                        // GIWV needs a numeric first parameter, the multi-company value handed to
                        // the import form.
                        this.PerforImport_FenreVik(Conversions.ToInteger(this.ParameterList[0]));
                        return;
                    case "GJ":
                        this.PerformReport("GetVentasCliente80-20_Guardata");
                        return;
                    case "GJA":
                        this.PerformReport("GetComprasProveedor80-20_Guardata");
                        return;
                    case "GJB":
                        this.PerformListaConexionesFenreVik();
                        return;
                    case "GJC":
                        this.PerformReport("GetComprasProducto80-20_Guardata");
                        return;
                    case "GJD":
                        this.PerformReport("IngresoVsEgresoAnual_Guardata");
                        return;
                    case "GJE":
                        this.PerformReport("GetVentasProducto80-20_Guardata");
                        return;
                    case "GJF":
                        this.PerformReport("GetProductosAnual2_Guardata");
                        return;
                    case "GJG":
                        this.performCube("ResumenAnualClientSupplier_Guardata");
                        return;
                    case "EXPORTLINEAL":
                        {
                            // EXPORTLINEAL takes the date from the first parameter and the issuer
                            // RFC from the last, so with a single parameter the same text serves
                            // as both; with an empty list Last throws.
                            string fechaAlta = "";
                            string rfcEmisor = "";
                            if (this.ParameterList != null)
                            {
                                if (this.ParameterList.Count > 0)
                                {
                                    fechaAlta = this.ParameterList[0];
                                }
                                rfcEmisor = this.ParameterList.Last<string>();
                                this.ExportLineal(fechaAlta, rfcEmisor);
                                return;
                            }
                            Interaction.MsgBox("No ha seleccionado ningún documento", MsgBoxStyle.OkOnly, null);
                            return;
                        }
                    case "GJH":
                        this.performDashBoardEmpresaVsSATAnual();
                        return;
                    case "GJI":
                        {
                            // GJI opens user maintenance only for group ids 2 to 5 together with
                            // puesto 3 to 5: group 3 and puesto 4 opens it, group 1 or puesto 2
                            // shows the refusal. The form is built and given the group before the
                            // check either way.
                            CLS_USUARIO usuario = GLOBAL.gUsuario;
                            xGDC420010 usuariosForm = new xGDC420010();
                            usuariosForm.IdGrupo = usuario.GroupId;
                            if (usuario.GroupId >= 2 && usuario.GroupId <= 5 && usuario.Puesto >= 3 && usuario.Puesto <= 5)
                            {
                                usuariosForm.ShowDialog();
                                return;
                            }
                            MessageBox.Show("El Usuario no posee permisos para agregar usuarios", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    case "GJK":
                        this.PerformImportScript();
                        return;
                    case "GJL":
                        new xGDC460010().ShowDialog();
                        return;
                    case "GJM":
                        {
                            // GJM: any parameter may carry a [ProjectId=n] token that switches
                            // project; a first parameter of exactly "1" makes the form automatic.
                            xGDC450010 xGDC = new xGDC450010();
                            if (this.ParameterList != null && this.ParameterList.Count > 0)
                            {
                                this.VerifySelectedProject(this.ParameterList);
                                if (Operators.CompareString(this.ParameterList[0], "1", false) == 0)
                                {
                                    xGDC.IsAutomatic = true;
                                }
                            }
                            xGDC.ShowDialog();
                            return;
                        }
                    case "GJP":
                        new xGDC480010().ShowDialog();
                        return;
                    case "GJS":
                        new xGDU100010().ShowDialog();
                        return;
                    case "GJR":
                        new xGDP100010().ShowDialog();
                        return;
                    case "GJR2":
                        new xGDP100011().ShowDialog();
                        return;
                    case "GJT":
                        new xGDP110010().ShowDialog();
                        return;
                    case "GJV":
                        new Forms.DIOT.xGDC470010().ShowDialog();
                        return;
                    case "GJW":
                        this.LayoutImportTXTBrinoTix("");
                        return;
                    case "COMP_IMP_MISATIX":
                        this.PerformComprobantesImportados_Misatix();
                        return;
                    case "GJZ":
                        {
                            xGDC450011 xGDC = new xGDC450011();
                            if (this.ParameterList != null && this.ParameterList.Count > 0)
                            {
                                this.VerifySelectedProject(this.ParameterList);
                                if (Operators.CompareString(this.ParameterList[0], "1", false) == 0)
                                {
                                    xGDC.IsAutomatic = true;
                                }
                            }
                            // GJZ: a second parameter of "1" turns on multi-company; the project
                            // check repeats with the same list and so selects the same project.
                            if (this.ParameterList != null && this.ParameterList.Count > 1)
                            {
                                this.VerifySelectedProject(this.ParameterList);
                                if (Operators.CompareString(this.ParameterList[1], "1", false) == 0)
                                {
                                    xGDC.Multiempresa = true;
                                }
                            }
                            xGDC.ShowDialog();
                            return;
                        }
                    case "GKA":
                        new xGDC460011().ShowDialog();
                        return;
                    case "GKB":
                        new Forms.xGDC470010().ShowDialog();
                        return;
                    case "GKC":
                        this.ImportarArchivoCSV();
                        return;
                    case "GKD":
                        this.ImportarCatalogosCodigoPostal();
                        return;
                    case "GKE":
                        // GKE hands over the whole parameter list: report name, then optional
                        // start and end dates.
                        this.PerformRectificateCFDIbyXML(this.ParameterList);
                        return;
                    default:
                        // Unknown keys show the trimmed, upper-cased key; nothing is thrown.
                        MessageBox.Show(string.Format("No existe la opción {0} en Guardata.", option_key.Trim().ToUpper()), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                throw new Exception(string.Format("Options: {0}", ex.Message), ex);
            }
        }

		/// <summary>
		/// Runs the table structure check without dialogs for a caller listening on the pipe:
		/// progress goes out as [PROGRESS]n and a failure as [ERROR]:message. Connect without a
		/// timeout waits until the server is available, and the finally block ends the whole
		/// process with exit code 0 whether the check succeeded or failed, so Options and Start do
		/// not return from this key.
		/// </summary>
		private void ChkAuto()
		{
			try
			{
				this.namedPipeClientStream = new NamedPipeClientStream("ConnectionServer");
				CLS_Guardata clsGuardata = new CLS_Guardata();
				this.namedPipeClientStream.Connect();
				// The handler is attached after Connect so every progress message finds the pipe
				// open.
				clsGuardata.ProgressPercent += new CLS_AssemblyStructure.ProgressPercentEventHandler(this.SendProgressPercent);
				clsGuardata.ExecuteAssemblyBookStructure();
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				this.SendMessage(string.Format("[ERROR]:{0}", exception.Message));
				ProjectData.ClearProjectError();
			}
			finally
			{
				Environment.Exit(0);
			}
		}

		/// <summary>
		/// Sends the percent as text, e.g. 45 becomes [PROGRESS]45; no separator or line end is
		/// added between messages.
		/// </summary>
		private void SendProgressPercent(int porcentaje)
		{
			this.SendMessage("[PROGRESS]" + porcentaje.ToString());
		}

		private void SendMessage(string Message)
		{
			// ASCII turns every non-ASCII character, such as accented letters in error messages,
			// into '?'.
			byte[] bytes = Encoding.ASCII.GetBytes(Message);
			this.namedPipeClientStream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Exports the payments registered on the date in FechaAlta for the issuer RFCEMISOR to a
		/// workbook. An empty date does nothing; with a comma-separated list only the text before
		/// the first comma counts.
		/// </summary>
		public void ExportLineal(string FechaAlta, string RFCEMISOR)
		{
			if (!string.IsNullOrEmpty(FechaAlta))
			{
				DateTime dateTime;
				string currentDateFormatsCustom = CLS_DateTime.GetCurrentDateFormatsCustom();
				if (FechaAlta.Contains(","))
				{
					string[] array = FechaAlta.Split(new char[]
					{
						','
					});
					// When the current custom date format is not dd/MM/yyyy the text is parsed,
					// rewritten in that format and parsed again; otherwise it is parsed once.
					// Parsing follows the current culture, and text that does not parse makes
					// ToDate throw.
					dateTime = ((Operators.CompareString(currentDateFormatsCustom, "dd/MM/yyyy", false) != 0) ? Conversions.ToDate(Conversions.ToDate(array[0]).ToString(currentDateFormatsCustom)) : Conversions.ToDate(array[0]));
				}
				else
				{
					dateTime = ((Operators.CompareString(currentDateFormatsCustom, "dd/MM/yyyy", false) != 0) ? Conversions.ToDate(Conversions.ToDate(FechaAlta).ToString(currentDateFormatsCustom)) : Conversions.ToDate(FechaAlta));
				}
				string rfcemisor = RFCEMISOR;
                CLS_InvoicesPagos clsInvoicesPagos = new CLS_InvoicesPagos();
                clsInvoicesPagos.ExportToExcelLinealGuardata(dateTime, rfcemisor);
            }
		}

		private void PerformMenuRestricciones()
		{
			// Starts the companion executable hidden with the login, an empty quoted password and
			// option xANC220010; Shell waits with no timeout, so this program stays blocked until
			// that one ends.
			string commandLine = Path.Combine(Application.StartupPath, "AuditaNET.exe") + " " + GLOBAL.gUsuario.Login + " \"\" xANC220010 ";
			Interaction.Shell(commandLine, AppWinStyle.Hide, true, -1);
		}

		private void PerformGeneralConfig()
		{
			this.PerformForm(new xGDC140010());
		}

		/// <summary>
		/// Asks for confirmation, shows a progress form fed from the checker's ProgressTable and
		/// runs the structure check; the completion message appears only when the check returns
		/// more than zero. The progress form is disposed in every outcome, and an error is rethrown
		/// as a new exception carrying only its message.
		/// </summary>
		private bool ExecuteGuardataCHK()
		{
			bool result = false;
			xFrmProgress xFrmProgress = null;
			try
			{
				if (MessageBox.Show("Con este proceso verificará la estructura de las tablas que usa el Módulo de Guardata. El proceso puede tardar un par de minutos. ¿Confirma que desea ejecutar el proceso de verificación de tablas?", "Pregunta", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					CLS_Guardata clsGuardata = new CLS_Guardata();
					xFrmProgress = new xFrmProgress(clsGuardata.ProgressTable);
					xFrmProgress.Show();
					if (clsGuardata.ExecuteAssemblyBookStructure() > 0)
					{
						MessageBox.Show("Proceso terminado.", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				throw new Exception(exception.Message);
			}
			finally
			{
				if (xFrmProgress != null)
				{
					xFrmProgress.Dispose();
				}
			}
			return result;
		}

		/// <summary>
		/// The GeneralImport overloads all end in the two-argument one, with an empty branch and
		/// manual mode as defaults.
		/// </summary>
		private void GeneralImport()
		{
			this.GeneralImport("");
		}

		private void GeneralImport(string Sucursal)
		{
			this.GeneralImport(Sucursal, false);
		}

		private void GeneralImport(bool IsAutomatic)
		{
			this.GeneralImport("", IsAutomatic);
		}

		/// <summary>
		/// An empty branch leaves the form's own SucursalParam default in place.
		/// </summary>
		private void GeneralImport(string Sucursal, bool IsAutomatic)
		{
			DownloadConfigForm xGDC = new DownloadConfigForm();
			xGDC.IsAutomatic = IsAutomatic;
			if (Operators.CompareString(Sucursal, "", false) != 0)
			{
				xGDC.SucursalParam = Sucursal;
			}
			this.PerformForm(xGDC);
		}

		/// <summary>
		/// The first parameter is the automatic flag, converted with VB rules so True or False text
		/// is accepted; the second is the number of past days; both are optional.
		/// </summary>
		private void GeneralImportMultiEmpresa()
		{
			ComprobanteImportForm2 xGDC = new ComprobanteImportForm2();
			if (this.ParameterList.Count > 0)
			{
				xGDC.IsAutomatic = Conversions.ToBoolean(this.ParameterList[0]);
			}
			if (this.ParameterList.Count > 1)
			{
				xGDC.PastDays = Conversions.ToInteger(this.ParameterList[1]);
			}
			this.PerformForm(xGDC);
		}

		/// <summary>
		/// Chooses the text-layout import by LayoutToUse from the general configuration, 0 when
		/// none is stored: 1 opens the second layout, 2 chooses between two variants by a marker
		/// file, and any other value falls through to the first layout. The first parameter, when
		/// present, is the branch.
		/// </summary>
		private void PerformLayoutImportTXT()
		{
			CLS_GeneralConfigInfo generalConfig = new CLS_GeneralConfigBAL().GetGeneralConfig();
			int num = 0;
			if (generalConfig != null)
			{
				num = generalConfig.LayoutToUse;
			}
			switch (num)
			{
			case 1:
				if (this.ParameterList.Count == 0)
				{
					this.LayoutImportTXT2("");
					return;
				}
				this.LayoutImportTXT2(this.ParameterList[0]);
				return;
			case 2:
			{
				// The marker file lives under the current directory and is written only when
				// missing: the fixed serial fragment if the license serial contains it, otherwise
				// empty text. Later runs read the existing file, so its content, not the current
				// license, decides: non-blank text opens the Vigia form, empty or blank text the
				// other one.
				string path = Path.Combine(Environment.CurrentDirectory, "GuardataTMP", "ExtraValidation");
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
				string text = Path.Combine(path, "xGDC110215.txt");
				string value = "GRUP-OVIG-IA00-0000";
				string text2 = GLOBAL.CONFIG.LicenseSerial.Contains(value) ? value : string.Empty;
				if (!File.Exists(text))
				{
					File.WriteAllText(text, text2);
				}
				string text3 = File.ReadAllText(text);
				if (this.ParameterList.Count == 0)
				{
					if (File.Exists(text) && !string.IsNullOrWhiteSpace(text3))
					{
						this.LayoutImportTXTBrinoTixVigia("");
						return;
					}
					this.LayoutImportTXTBrinoTix("");
					return;
				}
				else
				{
					if (File.Exists(text) && !string.IsNullOrWhiteSpace(text3))
					{
						this.LayoutImportTXTBrinoTixVigia(this.ParameterList[0]);
						return;
					}
					this.LayoutImportTXTBrinoTix(this.ParameterList[0]);
					return;
				}
			}
			}
			// Reached only for LayoutToUse values other than 1 and 2, because both of those cases
			// return on every path.
			if (this.ParameterList.Count == 0)
			{
				this.LayoutImportTXT("");
				return;
			}
			this.LayoutImportTXT(this.ParameterList[0]);
		}

		/// <summary>
		/// The layout launchers differ only in the form they open; an empty branch keeps the form's
		/// default.
		/// </summary>
		private void LayoutImportTXT(string Sucursal = "")
		{
			xGDC110013 xGDC = new xGDC110013();
			if (Operators.CompareString(Sucursal, "", false) != 0)
			{
				xGDC.SucursalParam = Sucursal;
			}
			this.PerformForm(xGDC);
		}

		/// <summary>
		/// Same pattern for the UUID cancellation layout form.
		/// </summary>
		private void LayoutImportTXTCancelacionUUID(string Sucursal = "")
		{
			xGDC110016 xGDC = new xGDC110016();
			if (Operators.CompareString(Sucursal, "", false) != 0)
			{
				xGDC.SucursalParam = Sucursal;
			}
			this.PerformForm(xGDC);
		}

		private void LayoutImportTXTBrinoTix(string Sucursal = "")
		{
			xGDC110015 xGDC = new xGDC110015();
			if (Operators.CompareString(Sucursal, "", false) != 0)
			{
				xGDC.SucursalParam = Sucursal;
			}
			this.PerformForm(xGDC);
		}

		private void LayoutImportTXTBrinoTixVigia(string Sucursal = "")
		{
			xGDC110215 xGDC = new xGDC110215();
			if (Operators.CompareString(Sucursal, "", false) != 0)
			{
				xGDC.SucursalParam = Sucursal;
			}
			this.PerformForm(xGDC);
		}

		private void LayoutImportTXT2(string Sucursal = "")
		{
			xGDC110113 xGDC = new xGDC110113();
			// Unlike the other launchers, whitespace-only text also counts as no branch here.
			if (!string.IsNullOrWhiteSpace(Sucursal))
			{
				xGDC.SucursalParam = Sucursal;
			}
			this.PerformForm(xGDC);
		}

		private void ConfigImportFromViewTH()
		{
			xGDC400010 xGDC = new xGDC400010();
			this.PerformForm(xGDC);
		}

		private void ImportFromViewTH()
		{
			xGDC410010 xGDC = new xGDC410010();
			this.PerformForm(xGDC);
		}

		/// <summary>
		/// Shows the form modally and disposes it on return, so callers pass a new form each time
		/// and must not use it afterwards.
		/// </summary>
		private void PerformForm(Form frm)
		{
			using (frm)
			{
				frm.ShowDialog();
			}
		}

		/// <summary>
		/// Opens the company info book's document editor on folio ActualFolio - 1, e.g. document 7
		/// when ActualFolio is 8; the first CLS_BookInfo is replaced by the lookup at once.
		/// </summary>
		private void PerformCompanyConfig()
		{
			CLS_BookInfo clsBookInfo = new CLS_BookInfo();
			clsBookInfo = new CLS_Book().GetBook("eFact_CompanyInfo");
			using (xEBC110014 xEBC = new xEBC110014())
			{
				xEBC.BookId = clsBookInfo.Id;
				xEBC.DocumentNumber = clsBookInfo.ActualFolio - 1;
				xEBC.ShowDialog();
			}
		}

		/// <summary>
		/// Gets or creates the log subset, loads its process list only when it has none, and opens
		/// the subset editor with layout editing allowed; the subset handlers below follow the same
		/// three steps for other books.
		/// </summary>
		private void PerformBitacoraSubset()
		{
			CLS_SubsetInfo subsetInfo = new CLS_BitacoraBAL().GetOrCreateBitacoraSubset(0);
			CLS_SubSet clsSubSet = new CLS_SubSet();
			if (subsetInfo.Processes == null)
			{
				subsetInfo.Processes = clsSubSet.GetSubsetProcessList(subsetInfo.Id);
			}
			new xEBC560013(subsetInfo)
			{
				AllowEditLayout = true
			}.ShowDialog();
		}

		/// <summary>
		/// Same steps for the client subset.
		/// </summary>
		private void PerformeClientSubset()
		{
			CLS_SubsetInfo subsetInfo = new CLS_AdditionalComponentsBAL.eClient().GetOrCreateDefaultSubset();
			CLS_SubSet clsSubSet = new CLS_SubSet();
			if (subsetInfo.Processes == null)
			{
				subsetInfo.Processes = clsSubSet.GetSubsetProcessList(subsetInfo.Id);
			}
			new xEBC560013(subsetInfo)
			{
				AllowEditLayout = true
			}.ShowDialog();
		}

		/// <summary>
		/// Same steps for the supplier subset.
		/// </summary>
		private void PerformeSupplierSubset()
		{
			CLS_SubsetInfo subsetInfo = new CLS_AdditionalComponentsBAL.eSupplier().GetOrCreateDefaultSubset();
			CLS_SubSet clsSubSet = new CLS_SubSet();
			if (subsetInfo.Processes == null)
			{
				subsetInfo.Processes = clsSubSet.GetSubsetProcessList(subsetInfo.Id);
			}
			new xEBC560013(subsetInfo)
			{
				AllowEditLayout = true
			}.ShowDialog();
		}

		/// <summary>
		/// Same steps for the product subset.
		/// </summary>
		private void PerformeProductSubset()
		{
			CLS_SubsetInfo subsetInfo = new CLS_AdditionalComponentsBAL.eProduct().GetOrCreateDefaultSubset();
			CLS_SubSet clsSubSet = new CLS_SubSet();
			if (subsetInfo.Processes == null)
			{
				subsetInfo.Processes = clsSubSet.GetSubsetProcessList(subsetInfo.Id);
			}
			new xEBC560013(subsetInfo)
			{
				AllowEditLayout = true
			}.ShowDialog();
		}

		/// <summary>
		/// Same steps for the product-supplier subset.
		/// </summary>
		private void PerformeProductSupplierSubset()
		{
			CLS_SubsetInfo subsetInfo = new CLS_AdditionalComponentsBAL.eProductSupplier().GetOrCreateDefaultSubset();
			CLS_SubSet clsSubSet = new CLS_SubSet();
			if (subsetInfo.Processes == null)
			{
				subsetInfo.Processes = clsSubSet.GetSubsetProcessList(subsetInfo.Id);
			}
			new xEBC560013(subsetInfo)
			{
				AllowEditLayout = true
			}.ShowDialog();
		}

		/// <summary>
		/// Same steps for the worker subset.
		/// </summary>
		private void PerformeTrabajadorSubset()
		{
			CLS_SubsetInfo subsetInfo = new CLS_AdditionalComponentsBAL.eTrabajador().GetOrCreateDefaultSubset();
			CLS_SubSet clsSubSet = new CLS_SubSet();
			if (subsetInfo.Processes == null)
			{
				subsetInfo.Processes = clsSubSet.GetSubsetProcessList(subsetInfo.Id);
			}
			new xEBC560013(subsetInfo)
			{
				AllowEditLayout = true
			}.ShowDialog();
		}

		/// <summary>
		/// Same steps for the worker-product subset.
		/// </summary>
		private void PerformeTrabajadorProductSubset()
		{
			CLS_SubsetInfo subsetInfo = new CLS_AdditionalComponentsBAL.eProductTrabajador().GetOrCreateDefaultSubset();
			CLS_SubSet clsSubSet = new CLS_SubSet();
			if (subsetInfo.Processes == null)
			{
				subsetInfo.Processes = clsSubSet.GetSubsetProcessList(subsetInfo.Id);
			}
			new xEBC560013(subsetInfo)
			{
				AllowEditLayout = true
			}.ShowDialog();
		}

		private void PerformFormatosDeImpresion()
		{
			using (xGDC130010 xGDC = new xGDC130010())
			{
				xGDC.ShowDialog();
			}
		}

		/// <summary>
		/// The bare throw keeps the original stack for the wrapping done in Options.
		/// </summary>
		private void PerformComprobantesImportados()
		{
			try
			{
				new GuardataDocumentsForm().ShowDialog();
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				throw;
			}
		}

		/// <summary>
		/// Starts the companion executable hidden with option COMP_IMP_MISATIX and waits; unlike
		/// GAW it does not check that the file exists, so a missing file makes Start throw into the
		/// handler in Options.
		/// </summary>
		private void PerformComprobantesImportados_Misatix()
		{
			Process process = new Process();
			process.StartInfo.FileName = Path.Combine(Application.StartupPath, "AuditaNET.exe");
			process.StartInfo.Arguments = GLOBAL.gUsuario.Login + " \"\" COMP_IMP_MISATIX 0";
			process.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
			process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			process.Start();
			process.WaitForExit();
		}

		private void PerformCatalagodeClasificaciones()
		{
			this.PerformForm(new xGDC120010());
		}

		private void PerformImportXML()
		{
		}

		private void PerformConf_FenreVik()
		{
			xGDC370010 xGDC = new xGDC370010();
			xGDC.ShowDialog();
		}

		/// <summary>
		/// The multi-company value goes into the form field before the dialog opens; GJB opens the
		/// same form with its default value.
		/// </summary>
		private void PerforImport_FenreVik(int MultiEmpresa)
		{
			new xGDC390010
			{
				m_MultiEmpresa = MultiEmpresa
			}.ShowDialog();
		}

		private void PerformListaConexionesFenreVik()
		{
			xGDC390010 xGDC = new xGDC390010();
			xGDC.ShowDialog();
		}

		private void PerformFormGuardataSINF(int SessionId, string stringConexionSINF)
		{
			try
			{
				new EspiritImportForm
				{
					SessionId = SessionId,
					stringConexionSINF = stringConexionSINF
				}.ShowDialog();
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				throw exception;
			}
		}

		/// <summary>
		/// Loads every id of a pipe-separated list and shows them in the viewer: "12||15|" gives
		/// records 12 and 15, since blank entries are skipped; a non-numeric entry makes ToInteger
		/// throw, which is rethrown.
		/// </summary>
		private void PerformFormGuardataSINFVisor(string IdGuardataFiles)
		{
			List<CLS_gMaestraInfo> list = new List<CLS_gMaestraInfo>();
			CLS_gMaestraBAL cLS_gMaestraBAL = new CLS_gMaestraBAL();
			try
			{
				Array array = IdGuardataFiles.Split(new char[]
				{
					'|'
				});
				int num = array.Length - 1;
				int num2 = 0;
				while (num2 <= num)
				{
					// The split result is held as Array, hence the late-bound indexing; each
					// element is a string.
					if (Operators.CompareString(NewLateBinding.LateIndexGet(array, new object[]
					{
						num2
					}, null).ToString().Trim(), "", false) != 0)
					{
						int iD = Conversions.ToInteger(NewLateBinding.LateIndexGet(array, new object[]
						{
							num2
						}, null));
						CLS_gMaestraInfo entityObjects = cLS_gMaestraBAL.GetEntityObjects(iD);
						list.Add(entityObjects);
					}
					num2++;
				}
				new xGDR100010(list).ShowDialog();
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				throw exception;
			}
		}

		/// <summary>
		/// Prints the pipe-separated records as one report: the first entry, which must be numeric,
		/// picks the print format attached to its grouping and the report, GetRecibos for payroll
		/// origin and GetComprobantes otherwise. Every non-blank entry then joins a comma list
		/// passed as the single report argument, so "12|15" prints with "12,15".
		/// </summary>
		private void PerformFormGuardataSINFVisorRPT(string IdGuardataFiles)
		{
			try
			{
				Array array = IdGuardataFiles.Split(new char[]
				{
					'|'
				});
				if (array != null && array.Length > 0)
				{
					int iD = Conversions.ToInteger(NewLateBinding.LateIndexGet(array, new object[]
					{
						0
					}, null));
					CLS_gMaestraBAL cLS_gMaestraBAL = new CLS_gMaestraBAL();
					int id = iD;
					CLS_gMaestraInfo entityObjects = cLS_gMaestraBAL.GetEntityObjects(id);
					CLS_FileAttachInfo fileAttach = new CLS_FileAttach().GetFileAttach("GuardataRPT", entityObjects.AgrupacionId, false);
					CLS_ReportInfo reportInfo;
					if (string.Compare(entityObjects.Origen, "Recibos de Nómina") == 0)
					{
						reportInfo = new CLS_ReportBAL().GetReport("GetRecibos");
					}
					else
					{
						reportInfo = new CLS_ReportBAL().GetReport("GetComprobantes");
					}
					ArrayList arrayList = new ArrayList();
					string text = string.Empty;
					int num = array.Length - 1;
					int num2 = 0;
					while (num2 <= num)
					{
						if (Operators.CompareString(NewLateBinding.LateIndexGet(array, new object[]
						{
							num2
						}, null).ToString().Trim(), "", false) != 0)
						{
							int iD2 = Conversions.ToInteger(NewLateBinding.LateIndexGet(array, new object[]
							{
								num2
							}, null));
							CLS_gMaestraInfo entityObjects2 = cLS_gMaestraBAL.GetEntityObjects(iD2);
							if (string.IsNullOrEmpty(text))
							{
								// The list uses the ids of the loaded records, not the raw text.
								text = entityObjects2.ID.ToString();
							}
							else
							{
								text = string.Format("{0},{1}", text, entityObjects2.ID.ToString());
							}
						}
						num2++;
					}
					arrayList.Add(text);
					CLS_Report cLS_Report = new CLS_Report();
					// Uses the system connection string that SINF_VISORRPT installed just before.
					cLS_Report.connectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
					// With an attached format the four-argument overload prints with it; otherwise
					// the three-argument call runs without one.
					if (fileAttach != null && fileAttach.Id > 0)
					{
						cLS_Report.PerformReport(reportInfo.Id, arrayList, 0, fileAttach.Id);
					}
					else
					{
						cLS_Report.PerformReport(reportInfo.Id, arrayList, 0);
					}
				}
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				throw exception;
			}
		}

		private void PerformFormGuardataSINFgrupos()
		{
			try
			{
				// Opens the import form with no session data; SINF_GRUPOS has already switched the
				// connection strings.
				new EspiritImportForm().ShowDialog();
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				throw exception;
			}
		}

		private void PerformChartForm()
		{
			this.PerformForm(new xGDR110010());
		}

		private void FillMissingInformation()
		{
			// Runs only after confirmation; the filling itself is done by
			// CLS_AdditionalComponentsBAL.
			if (MessageBox.Show("Este proceso llena los books de clientes, proveedores, productos, recibos con la informacion de la tabla gMaestra. Esto puede tardar uno par de minutos de acuerdo al tamaño de la base de datos.  ", "Informacion", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
			{
				new CLS_AdditionalComponentsBAL().FillMissingInformation();
			}
		}

		private void PerformHELP()
		{
			using (xGDC220010 xGDC = new xGDC220010())
			{
				xGDC.ShowDialog();
			}
		}

		/// <summary>
		/// Refreshes each payroll record from its stored XML: the value DownloadXml returns is read
		/// into a DataSet and, when a Nomina table with a Version column and a row exists, Version
		/// 1.2 selects the 1.2 filler and any other version the older one. Every record is saved
		/// again, including those whose XML had no payroll data, and the first failure stops the
		/// loop and is rethrown with its message only.
		/// </summary>
		private void FillgMaestraWithRecibo()
		{
			try
			{
				CLS_gMaestraBAL cLS_gMaestraBAL = new CLS_gMaestraBAL();
				List<CLS_gMaestraInfo> entityObjects = cLS_gMaestraBAL.GetEntityObjects("Recibos de Nómina");
				if (entityObjects != null && entityObjects.Count > 0)
				{
					using (List<CLS_gMaestraInfo>.Enumerator enumerator = entityObjects.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							CLS_gMaestraInfo current = enumerator.Current;
							CLS_ReciboBAL cLS_ReciboBAL = new CLS_ReciboBAL();
							string xmlDecoded = cLS_gMaestraBAL.DownloadXml(current.XML);

							System.Data.DataSet rhXML = new System.Data.DataSet();
							rhXML.ReadXml(xmlDecoded);
							if (rhXML != null && rhXML.Tables.Contains("Nomina") && rhXML.Tables["Nomina"].Rows.Count > 0 && rhXML.Tables["Nomina"].Columns.Contains("Version"))
							{
								if (Operators.CompareString(rhXML.Tables["Nomina"].Rows[0]["Version"].ToString(), "1.2", false) == 0)
								{
									cLS_ReciboBAL.FillgMaestraObjectWithRecibo12(ref current, xmlDecoded);
								}
								else
								{
									cLS_ReciboBAL.FillgMaestraObjectWithRecibo(ref current, xmlDecoded);
								}
							}
							cLS_gMaestraBAL.Save(current, null, null);
						}
					}
				}
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				throw new Exception(exception.Message);
			}
		}

		private void PerformGroupComprobantes()
		{
			this.PerformForm(new xGDC230010());
		}

		private void PerformNoContabilizadas()
		{
			this.PerformForm(new xGDC250010());
		}

		/// <summary>
		/// Checks the payroll permission of the chosen satellite, index 4 of this program's
		/// permissions for 0 and index 2 of the companion's for 1; any other value is refused. The
		/// number is then cast directly to the form's satellite enum.
		/// </summary>
		private void PerformRecibosNomina(int Satellite)
		{
			try
			{
				CLS_PermissionBAL cLS_PermissionBAL = new CLS_PermissionBAL();
				CLS_PERMISOS cLS_PERMISOS = null;
				bool flag = false;
				int num = Satellite;
				if (num != 0)
				{
					if (num == 1)
					{
						cLS_PERMISOS = cLS_PermissionBAL.GetUserPermissionsOverAuditaNet();
						flag = (cLS_PERMISOS != null && cLS_PERMISOS[2]);
					}
				}
				else
				{
					cLS_PERMISOS = cLS_PermissionBAL.GetUserPermissionsOverGuardata();
					flag = (cLS_PERMISOS != null && cLS_PERMISOS[4]);
				}
				if (!flag)
				{
					throw new Exception("No tiene permisos para poder ver esta opción. Permiso Recibos de nómina del usuario.");
				}
				using (xGDC260010 xGDC = new xGDC260010())
				{
					xGDC.Satellite = (xGDC260010.SatelliteId)Satellite;
					xGDC.ShowDialog();
				}
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				throw new Exception(string.Format("PerformRecibosNomina: {0}", exception.Message));
			}
		}

		/// <summary>
		/// Looks a report up by name and runs it with no arguments; any failure is rethrown with a
		/// PerformReport prefix.
		/// </summary>
		public void PerformReport(string reportName)
		{
			try
			{
				CLS_ReportBAL cLS_ReportBAL = new CLS_ReportBAL();
				CLS_ReportInfo cLS_ReportInfo = new CLS_ReportInfo();
				cLS_ReportInfo = cLS_ReportBAL.GetReport(reportName);
				new CLS_Report().PerformReport(cLS_ReportInfo.Id, null, 0);
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				throw new Exception(string.Format("PerformReport: {0}", exception.Message));
			}
		}

		/// <summary>
		/// Fills the parameter form with the table for this key; the existence flag is not read
		/// here, and any error is swallowed, so a failure simply shows no form.
		/// </summary>
		public void PerformParamGuardata(string Param)
		{
			try
			{
				using (xGDC280010 xGDC = new xGDC280010())
				{
					string param = Param;
					bool exist = false;
					DataTable parametrosGuardata = CLS_Execute.GetParametrosGuardata(param, ref exist);
					xGDC.SetDataSource(parametrosGuardata);
					xGDC.ShowDialog();
				}
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Writes the embedded ParametrosGuardata text to ParametrosGuardata.xml in the current
		/// directory on every call, then reads its first table. Exist becomes true when a row's
		/// trimmed Parameter equals Param exactly, case and spaces of Param included, and its
		/// Description is not blank: Param GAZ matches a row " GAZ " with text in Description.
		/// Every exception, including the no-records one, is swallowed and the table returned,
		/// empty when nothing was read.
		/// </summary>
		public static DataTable GetParametrosGuardata(string Param, ref bool Exist)
		{
			IEnumerator enumerator = default(IEnumerator);
			DataTable dataTable = new DataTable();
			DataSet dataSet;
			Exist = false;
			string text = string.Empty;
			try
			{
				text = string.Format("{0}\\ParametrosGuardata.xml", Environment.CurrentDirectory);
				if (!File.Exists(text))
				{
					StreamWriter streamWriter = new StreamWriter(text);
					streamWriter.Write(LORVAVEX.MINETRA.Satelites.Guardata.WinForms.My.Resources.Resources.ParametrosGuardata);
					streamWriter.Close();
				}
				else
				{
					// Both branches write the same resource, so edits to the file on disk do not
					// survive a call.
					File.Delete(text);
					StreamWriter streamWriter2 = new StreamWriter(text);
					streamWriter2.Write(LORVAVEX.MINETRA.Satelites.Guardata.WinForms.My.Resources.Resources.ParametrosGuardata);
					streamWriter2.Close();
				}
				dataSet = new DataSet();
				dataSet.ReadXml(text);
				if (dataSet != null && dataSet.Tables.Count > 0)
				{
					dataTable = dataSet.Tables[0];
					try
					{
						enumerator = dataTable.Rows.GetEnumerator();
						while (enumerator.MoveNext())
						{
							DataRow dataRow = (DataRow)enumerator.Current;
							if (Param.Equals(dataRow["Parameter"].ToString().Trim()) && !string.IsNullOrEmpty(dataRow["Description"].ToString().Trim()))
							{
								Exist = true;
								break;
							}
						}
					}
					finally
					{
						if (enumerator is IDisposable)
						{
							(enumerator as IDisposable).Dispose();
						}
					}
				}
				else
				{
					throw new Exception("El archivo ParametrosGuardata.xml no tiene registros.");
				}
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				ProjectData.ClearProjectError();
			}
			return dataTable;
		}

		/// <summary>
		/// Shows the XML of one payment: the id is turned into its UUID and that UUID's generic XML
		/// is put into a blank record for the viewer; a comma means several were selected and only
		/// a message is shown.
		/// </summary>
		private void PerformVerXMLPago(string ID)
		{
			if (!ID.Contains(","))
			{
				using (xGDV100010 xGDV = new xGDV100010())
				{
					CLS_gMaestraInfo cLS_gMaestraInfo = new CLS_gMaestraInfo();
					CLS_gMaestraBAL cLS_gMaestraBAL = new CLS_gMaestraBAL();
					string uuidLByID = cLS_gMaestraBAL.GetUUIDLByID(ID);
					cLS_gMaestraInfo.XML = cLS_gMaestraBAL.GetGenericXML(uuidLByID);
					xGDV.gMaestraInfo = cLS_gMaestraInfo;
					xGDV.ShowDialog();
				}
			}
			else
			{
				MessageBox.Show("Solo debe seleccionar un xml para poder visualizarlo.", "VerXML", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Prints one or more comma-separated UUIDs as a single report: the first UUID decides the
		/// report, GetRecibos for payroll and GetComprobantes otherwise, and the attached print
		/// format; the ids of all of them join a comma list, so UUIDs of records 7 and 9 print with
		/// "7,9". Errors are shown with their stack trace and not rethrown.
		/// </summary>
		private void PerformVerPDFPago(string UUID)
		{
			try
			{
				string[] array;
				if (UUID.Contains(","))
				{
					string[] array2 = UUID.Split(new char[]
					{
						','
					});
					// Copies the split result element by element; the copy has the same length and
					// content.
					array = new string[array2.Length - 1 + 1];
					int num = array2.Length - 1;
					for (int i = 0; i <= num; i++)
					{
						array[i] = array2[i];
					}
				}
				else
				{
					array = new string[]
					{
						UUID
					};
				}
				CLS_gMaestraBAL cLS_gMaestraBAL = new CLS_gMaestraBAL();
				CLS_gMaestraInfo entityObjectsByUUID = cLS_gMaestraBAL.GetEntityObjectsByUUID(array[0]);
				CLS_FileAttachInfo fileAttach = new CLS_FileAttach().GetFileAttach("GuardataRPT", entityObjectsByUUID.AgrupacionId, false);
				CLS_ReportInfo reportInfo;
				if (string.Compare(entityObjectsByUUID.Origen, "Recibos de Nómina") == 0)
				{
					reportInfo = new CLS_ReportBAL().GetReport("GetRecibos");
				}
				else
				{
					reportInfo = new CLS_ReportBAL().GetReport("GetComprobantes");
				}
				ArrayList arrayList = new ArrayList();
				string text = string.Empty;
				int num2 = array.Length - 1;
				for (int j = 0; j <= num2; j++)
				{
					CLS_gMaestraInfo entityObjectsByUUID2 = cLS_gMaestraBAL.GetEntityObjectsByUUID(array[j]);
					if (string.IsNullOrEmpty(text))
					{
						text = entityObjectsByUUID2.ID.ToString();
					}
					else
					{
						text = string.Format("{0},{1}", text, entityObjectsByUUID2.ID.ToString());
					}
				}
				arrayList.Add(text);
				CLS_Report cLS_Report = new CLS_Report();
				if (fileAttach != null && fileAttach.Id > 0)
				{
					cLS_Report.PerformReport(reportInfo.Id, arrayList, 0, fileAttach.Id);
				}
				else
				{
					cLS_Report.PerformReport(reportInfo.Id, arrayList, 0);
				}
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				MessageBox.Show(exception.Message + "\r\n" + exception.StackTrace, "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Saves the XML of each selected UUID into a folder the user picks. With a session id the
		/// UUID list is read from session variable EXE.&amp;UUID instead of the parameter; file
		/// names come from the ExportNameFormat of the general configuration plus .xml. Errors are
		/// shown with their stack trace and swallowed.
		/// </summary>
		public void PeformDescargarXML(string UUID, string SessionID)
		{
			try
			{
				if (MessageBox.Show("¿Desea exportar los XMLs seleccionados?.", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					string text = string.Empty;
					if (Operators.CompareString(SessionID, "", false) != 0)
					{
						CLS_SESS_VARS cLS_SESS_VARS = new CLS_SESS_VARS(SessionID);
						string text2 = "EXE.&UUID";
						bool flag = true;
						UUID = cLS_SESS_VARS.getVar(text2, ref flag);
					}
					text = new CLS_GeneralConfigBAL().GetGeneralConfig().ExportNameFormat;
					string directory = string.Empty;
					SaveFileDialog saveFileDialog = new SaveFileDialog();
					// The save dialog is used only to pick a folder; the name typed there is
					// discarded.
					saveFileDialog.FileName = "Save Here";
					if (saveFileDialog.ShowDialog() == DialogResult.OK)
					{
						directory = Path.GetDirectoryName(saveFileDialog.FileName);
						string[] array;
						if (UUID.Contains(","))
						{
							string[] array2 = UUID.Split(new char[]
							{
								','
							});
							array = new string[array2.Length - 1 + 1];
							int num = array2.Length - 1;
							for (int i = 0; i <= num; i++)
							{
								array[i] = array2[i];
							}
						}
						else
						{
							array = new string[]
							{
								UUID
							};
						}
						new CLS_ReportBAL();
						new CLS_RecepcionPagosBAL();
						int num2 = array.Length - 1;
						for (int j = 0; j <= num2; j++)
						{
							CLS_gMaestraBAL cLS_gMaestraBAL = new CLS_gMaestraBAL();
							string uUID = array[j];
							CLS_gMaestraInfo entityObjectsByUUID = cLS_gMaestraBAL.GetEntityObjectsByUUID(uUID);
							// UUIDs without a record are skipped and the success message still
							// appears.
							if (entityObjectsByUUID != null)
							{
								entityObjectsByUUID.XML = cLS_gMaestraBAL.GetGenericXML(entityObjectsByUUID.uuid);
								XmlDocument xmlDocument = new XmlDocument();
								// The XML is parsed before saving, so text that is not well-formed
								// throws and stops the remaining exports; two records whose
								// formatted names coincide overwrite each other.
								xmlDocument.LoadXml(entityObjectsByUUID.XML.Trim());
								string sFilename = string.Format("{0}.xml", cLS_gMaestraBAL.GetMaestraOutputFileName(entityObjectsByUUID, text));
								xmlDocument.Save(Path.Combine(directory, sFilename));
							}
						}
						MessageBox.Show("Archivo(s) xml guardado(s) correctamente en: " + directory, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
					{
						MessageBox.Show("Descarga de XML cancelado", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				MessageBox.Show(string.Concat(new string[]
				{
					exception.Message,
					"\r\n",
					exception.StackTrace
				}), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				ProjectData.ClearProjectError();
			}
		}

		private void PeformDescargarPDF(string UUID)
		{
			try
			{
				if (MessageBox.Show("¿Desea exportar los PDFs seleccionados?.", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					string directory = string.Empty;
					SaveFileDialog saveFileDialog = new SaveFileDialog();
					string exportNameFormat = string.Empty;
					exportNameFormat = new CLS_GeneralConfigBAL().GetGeneralConfig().ExportNameFormat;
					saveFileDialog.FileName = "Save Here";
					if (saveFileDialog.ShowDialog() == DialogResult.OK)
					{
						directory = Path.GetDirectoryName(saveFileDialog.FileName);
						string[] array;
						if (UUID.Contains(","))
						{
							string[] array2 = UUID.Split(new char[]
							{
								','
							});
							array = new string[array2.Length - 1 + 1];
							int num = array2.Length - 1;
							for (int i = 0; i <= num; i++)
							{
								array[i] = array2[i];
							}
						}
						else
						{
							array = new string[]
							{
								UUID
							};
						}
						int num2 = array.Length - 1;
						for (int j = 0; j <= num2; j++)
						{
							CLS_gMaestraBAL cLS_gMaestraBAL = new CLS_gMaestraBAL();
							CLS_gMaestraInfo entityObjectsByUUID = cLS_gMaestraBAL.GetEntityObjectsByUUID(array[j]);
							CLS_ReportBAL cLS_ReportBAL = new CLS_ReportBAL();
							CLS_ReportInfo reportInfo;
							if (string.Compare(entityObjectsByUUID.Origen, "Recibos de Nómina") == 0)
							{
								reportInfo = cLS_ReportBAL.GetReport("GetRecibos");
							}
							else
							{
								reportInfo = cLS_ReportBAL.GetReport("GetComprobantes");
							}
							CLS_gMaestraInfo entityObjectsByUUID2 = cLS_gMaestraBAL.GetEntityObjectsByUUID(array[j]);

							string nombreArchivo = string.Format("{0}.PDF", cLS_gMaestraBAL.GetMaestraOutputFileName(entityObjectsByUUID, exportNameFormat));

							string file = Path.Combine(directory, nombreArchivo);
							// Records whose report is not found get no file, while the final
							// message still reports success.
							if (reportInfo != null && reportInfo.Id > 0)
							{
								string rPTFilePath = cLS_ReportBAL.GetRPTFilePath(Path.Combine(Environment.CurrentDirectory, "RPT"), reportInfo.Id);
								Hashtable hashtable = new Hashtable();
								hashtable.Add("@gMaestraIds", entityObjectsByUUID.ID.ToString());
								ReportDocument reportDocument = CLS_Report.LoadRPT(rPTFilePath, hashtable, LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString);

								// The report document is closed and disposed even when the export
								// fails.
								try
								{
									reportDocument.ExportToDisk(ExportFormatType.PortableDocFormat, file);
								}
								finally
								{
									reportDocument.Close();
									reportDocument.Dispose();
								}
							}
						}
						MessageBox.Show("Archivo(s) PDF guardado(s) correctamente en: " + directory, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					else
					{
						MessageBox.Show("Descargar PDF Cancelado", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				MessageBox.Show(string.Concat(new string[]
				{
					exception.Message,
					"\r\n",
					exception.StackTrace
				}), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				ProjectData.ClearProjectError();
			}
		}

		private void PerformePagosProveedoresSubset()
		{
			CLS_SubsetInfo subsetInfo = new CLS_RecepcionPagosBAL().GetOrCreateSubsetGenericPagosProveedoresClientes(0, "Proveedores");
			CLS_SubSet clsSubSet = new CLS_SubSet();
			if (subsetInfo.Processes == null)
			{
				subsetInfo.Processes = clsSubSet.GetSubsetProcessList(subsetInfo.Id);
			}
			new xEBC560013(subsetInfo)
			{
				AllowEditLayout = true
			}.ShowDialog();
		}

		private void PerformePagosClientesSubset()
		{
			CLS_SubsetInfo subsetInfo = new CLS_RecepcionPagosBAL().GetOrCreateSubsetGenericPagosProveedoresClientes(0, "Clientes");
			CLS_SubSet clsSubSet = new CLS_SubSet();
			if (subsetInfo.Processes == null)
			{
				subsetInfo.Processes = clsSubSet.GetSubsetProcessList(subsetInfo.Id);
			}
			new xEBC560013(subsetInfo)
			{
				AllowEditLayout = true
			}.ShowDialog();
		}

		private void PerformeGenerarTXTNomina()
		{
			xGDC290010 xGDC = new xGDC290010();
			this.PerformForm(xGDC);
		}

		private void GeneralImportBULK(string Sucursal = "")
		{
			CfdiComplementForm xGDC = new CfdiComplementForm();
			if (Operators.CompareString(Sucursal, "", false) != 0)
			{
				xGDC.SucursalParam = Sucursal;
			}
			this.PerformForm(xGDC);
		}

		/// <summary>
		/// "0" and "1" pick the two satellite types; any other non-empty text opens the form with
		/// its default type, and empty text only shows a message.
		/// </summary>
		private void PerformReporteComprobantes(string Satellite)
		{
			if (!string.IsNullOrEmpty(Satellite))
			{
				xGDC300010 xGDC = new xGDC300010();
				if (Operators.CompareString(Satellite, "0", false) == 0)
				{
					xGDC.CurrentSatellite = xGDC300010.SatelliteType.Guardata;
				}
				if (Operators.CompareString(Satellite, "1", false) == 0)
				{
					xGDC.CurrentSatellite = xGDC300010.SatelliteType.AuditaNET;
				}
				this.PerformForm(xGDC);
				return;
			}
			MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Switches to project IdProject from Projects.sys: GLOBAL.CONFIG is replaced by the
		/// project's connection strings, the CONN_STRING copies and CLAVE_SISTEMA are refreshed,
		/// then the connection is tested. A project that is not found leaves the configuration
		/// unchanged; one that does not connect only shows a message and stays selected. Ids of 0
		/// or less do nothing.
		/// </summary>
		private void VerifySelectedProject(int IdProject)
		{
			if (IdProject > 0 && !string.IsNullOrEmpty(Conversions.ToString(IdProject)))
			{
				CLS_Project cLS_Project = new CLS_Project();
				CLS_ProjectInfo projectFromSys = cLS_Project.GetProjectFromSys(IdProject);
				if (projectFromSys == null)
				{
					MessageBox.Show(string.Format("No fue posible encontrar al proyecto [{0}] especificado en el Projects.sys", IdProject));
					return;
				}
				GLOBAL.CONFIG = cLS_Project.GetConnectionStringsObject(projectFromSys);
				GLOBAL.CONFIG.CONN_STRING_SIST = GLOBAL.CONFIG.EstuderConnectionString;
				GLOBAL.CONFIG.CONN_STRING_PASS = GLOBAL.CONFIG.PassConnectionString;
				GLOBAL.CONFIG.CONN_STRING_BOOK = GLOBAL.CONFIG.SystemConnectionString;
				GLOBAL.CONFIG.CLAVE_SISTEMA = LORVAVEX.MINETRA.Satelites.Guardata.WinForms.My.Resources.Resources.SystemName;
				if (!SqlHelper.VerifyDatabaseConnection(GLOBAL.CONFIG.SystemConnectionString))
				{
					MessageBox.Show(string.Format("No fue posible contectarse al proyecto especificado: {0}", IdProject));
					return;
				}
			}
		}

		/// <summary>
		/// Same switch, with the id taken from the first parameter containing [ProjectId=: the
		/// first run of digits in it, so "[ProjectId=12]" selects 12. Without such a parameter, or
		/// with 0, nothing changes.
		/// </summary>
		private void VerifySelectedProject(List<string> paramList)
		{
			if (paramList != null && paramList.Count > 0)
			{
				string text = paramList.Find((string x) => x.Contains("[ProjectId="));
				string value = string.Empty;
				if (!string.IsNullOrEmpty(text))
				{
					value = Regex.Match(text, "\\d+").Value;
				}
				if (!string.IsNullOrEmpty(value) && Versioned.IsNumeric(value) && Convert.ToInt32(value) > 0)
				{
					CLS_Project cLS_Project = new CLS_Project();
					CLS_ProjectInfo projectFromSys = cLS_Project.GetProjectFromSys(Conversions.ToInteger(value));
					if (projectFromSys == null)
					{
						MessageBox.Show(string.Format("No fue posible encontrar al proyecto [{0}] especificado en el Projects.sys", value));
						return;
					}
					GLOBAL.CONFIG = cLS_Project.GetConnectionStringsObject(projectFromSys);
					GLOBAL.CONFIG.CONN_STRING_SIST = GLOBAL.CONFIG.EstuderConnectionString;
					GLOBAL.CONFIG.CONN_STRING_PASS = GLOBAL.CONFIG.PassConnectionString;
					GLOBAL.CONFIG.CONN_STRING_BOOK = GLOBAL.CONFIG.SystemConnectionString;
					GLOBAL.CONFIG.CLAVE_SISTEMA = LORVAVEX.MINETRA.Satelites.Guardata.WinForms.My.Resources.Resources.SystemName;
					if (!SqlHelper.VerifyDatabaseConnection(GLOBAL.CONFIG.SystemConnectionString))
					{
						MessageBox.Show(string.Format("No fue posible contectarse al proyecto especificado: {0}", value));
					}
				}
			}
		}

		/// <summary>
		/// This and the configuration and import handlers below show their own errors instead of
		/// rethrowing, so the wrapping in Options does not see them.
		/// </summary>
		private void PerformServerConfig()
		{
			try
			{
				new xGDC320010().ShowDialog();
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				MessageBox.Show(string.Format(string.Format("PerformServerConfig: {0}", new object[]
				{
					exception.Message
				}), new object[0]), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ProjectData.ClearProjectError();
			}
		}

		private void PerformBDtoBDImport()
		{
			try
			{
				if (this.ParameterList != null && this.ParameterList.Count > 0)
				{
					bool isAutomatic = false;
					if (this.ParameterList != null)
					{
						// Only 1 means automatic; any other number opens the normal form, and
						// non-numeric text throws into the catch below.
						isAutomatic = (Conversions.ToInteger(this.ParameterList[0]) == 1);
					}
					new xGDC110112
					{
						IsAutomatic = isAutomatic
					}.ShowDialog();
				}
				else
				{
					MessageBox.Show("No se recibió el parámetro correcto: 0-Normal, 1-Automático", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				MessageBox.Show(string.Format(string.Format("PerformBDtoBDImport: {0}", new object[]
				{
					exception.Message
				}), new object[0]), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ProjectData.ClearProjectError();
			}
		}

		private void PerformServerConfigXml()
		{
			try
			{
				new xGDC320110().ShowDialog();
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				MessageBox.Show(string.Format(string.Format("PerformServerConfigXml: {0}", new object[]
				{
					exception.Message
				}), new object[0]), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ProjectData.ClearProjectError();
			}
		}

		private void PerformImportFromBdXml()
		{
			try
			{
				// Needs two parameters: a number where anything but 0 means automatic, then the
				// server configuration id.
				if (this.ParameterList != null && this.ParameterList.Count > 1)
				{
					new DownloadConfigForm
					{
						GetXmlFromBD = true,
						IsAutomatic = (Conversions.ToInteger(this.ParameterList[0]) != 0),
						ServerConfigId = Conversions.ToInteger(this.ParameterList[1])
					}.ShowDialog();
				}
				else
				{
					MessageBox.Show("No se recibieron los parámetro correcto: <0-Normal, 1-Automático> <ServerConfigId>", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				MessageBox.Show(string.Format(string.Format("PerformBDtoBDImport: {0}", new object[]
				{
					exception.Message
				}), new object[0]), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ProjectData.ClearProjectError();
			}
		}

		private void PerformImportFail()
		{
			try
			{
				new xGDC360010().ShowDialog();
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				MessageBox.Show(string.Format(string.Format("PerformImportFail: {0}", new object[]
				{
					exception.Message
				}), new object[0]), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ProjectData.ClearProjectError();
			}
		}

		private void PerformImportVirtual()
		{
			// Opens the virtual import form with configuration id 0.
			new xGDC340010
			{
				IdConf = 0
			}.ShowDialog();
		}

		private void PerformCatalogoImportVirtual()
		{
			xGDC350010 xGDC = new xGDC350010();
			xGDC.ShowDialog();
		}

		/// <summary>
		/// Opens the OLAP cube named CuboName: of the cubes found by that name, the first with a
		/// positive Id is used; if none has one, the search object's own Id is passed. An empty
		/// result opens nothing.
		/// </summary>
		public void performCube(string CuboName)
		{
			LORVAVEX.MINETRA.WinForms.eBook.CLS_OLAPCube cLS_OLAPCube = new LORVAVEX.MINETRA.WinForms.eBook.CLS_OLAPCube();
			CLS_OLAPCubeInfo cLS_OLAPCubeInfo = new CLS_OLAPCubeInfo();
			cLS_OLAPCubeInfo.Name = CuboName;
			LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_OLAPCube cLS_OLAPCube2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_OLAPCube();
			List<CLS_OLAPCubeInfo> list = new List<CLS_OLAPCubeInfo>();
			list = cLS_OLAPCube2.FindBy(cLS_OLAPCubeInfo);
			if (list != null && list.Count > 0)
			{
				using (List<CLS_OLAPCubeInfo>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						CLS_OLAPCubeInfo current = enumerator.Current;
						if (current.Id > 0)
						{
							cLS_OLAPCubeInfo = current;
							break;
						}
					}
				}
				cLS_OLAPCube.OlapCubeId = cLS_OLAPCubeInfo.Id;
				cLS_OLAPCube.PerformOlapCube();
			}
		}

		/// <summary>
		/// Builds the list of document types the user may see from permission indices 2, 3 and 4,
		/// e.g. "Clientes,Recibos de Nómina" for 2 and 4, and refuses when it is empty. The year
		/// comes from a year-only date editor; cancelling returns null and nothing runs. The
		/// dashboard receives year, type list and the user's initials, in that order.
		/// </summary>
		public void performDashBoardEmpresaVsSATAnual()
		{
			string text = string.Empty;
			CLS_PERMISOS cLS_PERMISOS = new CLS_PermissionBAL().GetUserPermissionsOverGuardata();
			if (cLS_PERMISOS != null)
			{
				if (cLS_PERMISOS[2])
				{
					text += ((!string.IsNullOrEmpty(text)) ? ",Clientes" : "Clientes");
				}
				if (cLS_PERMISOS[3])
				{
					text += ((!string.IsNullOrEmpty(text)) ? ",Proveedores" : "Proveedores");
				}
				if (cLS_PERMISOS[4])
				{
					text += ((!string.IsNullOrEmpty(text)) ? ",Recibos de Nómina" : "Recibos de Nómina");
				}
			}
			if (string.IsNullOrEmpty(text))
			{
				MessageBox.Show("No tiene permisos para ver algún tipo de comprobante.", "Inforamción", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			XtraInputBoxArgs xtraInputBoxArgs = new XtraInputBoxArgs();
			xtraInputBoxArgs.Caption = "Parámetros";
			xtraInputBoxArgs.Prompt = "Seleccione el año a mostrar";
			DateEdit dateEdit = new DateEdit();
			dateEdit.Properties.Mask.EditMask = "yyyy";
			dateEdit.Properties.VistaCalendarViewStyle = VistaCalendarViewStyle.YearsGroupView;
			xtraInputBoxArgs.Editor = dateEdit;
			object obj = RuntimeHelpers.GetObjectValue(XtraInputBox.Show(xtraInputBoxArgs));
			ArrayList arrayList = new ArrayList();
			if (obj != null)
			{
				int year = Convert.ToDateTime(RuntimeHelpers.GetObjectValue(obj)).Year;
				arrayList.Add(year.ToString());
				arrayList.Add(text);
				arrayList.Add(GLOBAL.gUsuario.Iniciales);
				CLS_DashboardBAL cLS_DashboardBAL = new CLS_DashboardBAL();
				int id = cLS_DashboardBAL.GetId("eDash_EmpresaVsSATAnual");
				new CLS_DashboardReal().PerformDashboard(id, arrayList);
			}
		}

		/// <summary>
		/// Shows an invoice PDF through the companion executable, started hidden by bare file name
		/// with the login, an empty quoted password, option VERFACTURA, the quoted UUID and the
		/// satellite number; the call waits for it to exit.
		/// </summary>
		private void PerformVerPDFfactura(string UUID, int satellite)
		{
			Process process = new Process();
			process.StartInfo.FileName = "AuditaNET.exe";
			process.StartInfo.Arguments = string.Format("{0} {1} VERFACTURA {2} {3}", new object[]
			{
				LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login,
				"\"\"",
				CLS_Execute.QuoteArgument(UUID),
				satellite
			});
			process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			process.Start();
			process.WaitForExit();
		}

		private void PerformImportScript()
		{
			try
			{
				using (xGDC430010 xGDC = new xGDC430010())
				{
					xGDC.ShowDialog();
				}
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				MessageBox.Show(string.Format(string.Format("PerformImportScript: {0}", new object[]
				{
					exception.Message
				}), new object[0]), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ProjectData.ClearProjectError();
			}
		}

		private void PerformConfigMultiEmpresa()
		{
			try
			{
				new xGDC320210().ShowDialog();
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				MessageBox.Show(string.Format(string.Format("PerformServerConfigXml: {0}", new object[]
				{
					exception.Message
				}), new object[0]), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Same launch for the XML export, with the UUID list quoted as one argument so commas and
		/// spaces stay together.
		/// </summary>
		private void performExportarXML(string UUID)
		{
			Process process = new Process();
			process.StartInfo.FileName = "AuditaNET.exe";
			process.StartInfo.Arguments = string.Format("{0} \"\" EXPORTARXMLPAGOS {1}", GLOBAL.gUsuario.Login, CLS_Execute.QuoteArgument(UUID));
			process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			process.Start();
			process.WaitForExit();
		}

		/// <summary>
		/// Same launch for the PDF export.
		/// </summary>
		private void performExportarPDF(string UUID)
		{
			Process process = new Process();
			process.StartInfo.FileName = "AuditaNET.exe";
			process.StartInfo.Arguments = string.Format("{0} \"\" EXPORTARPDFPAGOS {1}", GLOBAL.gUsuario.Login, CLS_Execute.QuoteArgument(UUID));
			process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			process.Start();
			process.WaitForExit();
		}

		/// <summary>
		/// Wraps a value in double quotes so a Windows command line yields it back as one argument:
		/// backslashes are doubled only when a quote follows, and each quote is escaped. a"b
		/// becomes "a\"b", C:\x\ becomes "C:\x\\", and null or empty becomes "".
		/// </summary>
		private static string QuoteArgument(string value)
		{
			StringBuilder sb = new StringBuilder("\"");
			int backslashes = 0;
			foreach (char c in value ?? string.Empty)
			{
				if (c == '\\')
				{
					// Backslashes are counted, not written, until the next character shows whether
					// they precede a quote.
					backslashes++;
					continue;
				}
				if (c == '"')
				{
					// Before a quote, n backslashes become 2n + 1: the doubled ones stay literal
					// and the last escapes the quote.
					sb.Append('\\', backslashes * 2 + 1);
				}
				else
				{
					sb.Append('\\', backslashes);
				}
				sb.Append(c);
				backslashes = 0;
			}
			// Trailing backslashes are doubled so they do not escape the closing quote.
			sb.Append('\\', backslashes * 2);
			sb.Append('"');
			return sb.ToString();
		}

		private void ImportarArchivoCSV()
		{
            // Imports through the CSV field importer built with an empty argument; the success
            // message appears only when no exception occurred.
            CLS_FieldsImport_BAL csv_impor = new CLS_FieldsImport_BAL("");
            try
            {
                csv_impor.ImportarCSV();
                MessageBox.Show("Proceso Finalizado Correctamente", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                MessageBox.Show(string.Format("ImportarArchivoCSV: {0}", new object[]
                {
                    exception.Message
                }), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                ProjectData.ClearProjectError();
            }
		}

		/// <summary>
		/// After confirmation, unzips the postal catalog and fills the postal code, municipality,
		/// locality and state books in that order; each step returns success or failure and gets an
		/// OK or ERR line, and a failure does not stop the next. An exception, from the unzip too,
		/// skips the remaining steps and shows its message.
		/// </summary>
		private void ImportarCatalogosCodigoPostal()
		{
			try
			{
				if (MessageBox.Show("Este proceso llena los books de Codigos Postales, Estados, Localidades & Municipios. Esto puede tardar un par de minutos...", "Informacion", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
				{
					string text = string.Empty;
					CLS_CodigoPostalBAL cLS_CodigoPostalBAL = new CLS_CodigoPostalBAL();
					cLS_CodigoPostalBAL.UnzipCatalogo();
					if (cLS_CodigoPostalBAL.FillBookWithBulk())
					{
						text += "Codigos Postales (OK)";
					}
					else
					{
						text += "Codigos Postales (ERR)";
					}
					text += Environment.NewLine;
					if (new CLS_MunicipioBAL().FillBookWithBulk())
					{
						text += "Municipios (OK)";
					}
					else
					{
						text += "Municipios (ERR)";
					}
					text += Environment.NewLine;
					if (new CLS_LocalidadBAL().FillBookWithBulk())
					{
						text += "Localidades (OK)";
					}
					else
					{
						text += "Localidades (ERR)";
					}
					text += Environment.NewLine;
					if (new CLS_EstadoBAL().FillBookWithBulk())
					{
						text += "Estados (OK)";
					}
					else
					{
						text += "Estados (ERR)";
					}
					text += Environment.NewLine;
					MessageBox.Show(string.Format("Proceso Finalizado: {0}{1}", Environment.NewLine, text), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				MessageBox.Show(string.Format("ImportarCatalogosCodigoPostal: {0}", new object[]
				{
					exception.Message
				}), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ProjectData.ClearProjectError();
			}
		}

        private void PerformRectificateCFDIbyXML(List<string> _params)
        {
            try
            {
                // Only No cancels, and it returns before any parameter is checked.
                if (MessageBox.Show("¿Confirmar que desea ejecutar el proceso para re-verificar los XM?L", "Pregunta", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                if (_params.Count == 0)
                {
                    throw new Exception("Cantidad de parametros incorrecto.");
                }

                string _reportName = _params[0].Trim();
                DateTime _dateStart = DateTime.MinValue;
                DateTime _dateEnd = DateTime.MinValue;
                bool _dateStart_ok = (_params.Count >= 2 && DateTime.TryParse(_params[1].Trim(), out _dateStart));
                bool _dateEnd_ok = (_params.Count >= 3 && DateTime.TryParse(_params[2].Trim(), out _dateEnd));

                if (string.IsNullOrEmpty(_reportName))
                {
                    throw new Exception("El parámetro ReportName no puede ser nulo.");
                }

                CLS_ReportBAL _crBAL = new CLS_ReportBAL();
                // Report ids are cast to short; 0 means the report name was not found.
                short _idReport = (short)_crBAL.GetId(_reportName);
                if (_idReport == 0)
                {
                    throw new Exception("El reporte no existe, ejecuta el CHK.");
                }

                // Relative path, resolved against the current directory; it is created when
                // missing, and files already in it are overwritten later.
                string _exportDirectory = string.Format("Temp{0}{1}", Path.DirectorySeparatorChar, _reportName);
                if (!Directory.Exists(_exportDirectory))
                {
                    Directory.CreateDirectory(_exportDirectory);
                }

                Hashtable _rqParams = null;
                List<CLS_ReportQuestionInfo> _rqs = _crBAL.GetReportVariables(_idReport);
                if (!_rqs.Any((CLS_ReportQuestionInfo q) => { return q.FilterName == "@FECHA_INICIAL" && q.FieldType == "FECHA"; } ))
                {
                    throw new Exception("Haz especificado un reporte sin el parámetro '@FECHA_INICIAL' de tipo fecha");
                }
                if (!_rqs.Any((CLS_ReportQuestionInfo q) => { return q.FilterName == "@FECHA_FINAL" && q.FieldType == "FECHA"; }))
                {
                    throw new Exception("Haz especificado un reporte sin el parámetro '@FECHA_FINAL' de tipo fecha");
                }

                // Unless both dates parse, the report's own question dialog is shown and its
                // answers become the procedure parameters; with only a start date given, the
                // dialog still asks for both. Answers that fail to parse leave the dates at
                // DateTime.MinValue, which the summary then shows.
                if (!_dateStart_ok || !_dateEnd_ok)
                {
                    xEBR230013 _crDialog = new xEBR230013();
                    _crDialog.ReportQuestions = _rqs;
                    _crDialog.ShowDialog();
                    _rqParams = _crDialog.GetAnswers();
                    DateTime.TryParse(_rqParams["@FECHA_INICIAL"].ToString(), out _dateStart);
                    DateTime.TryParse(_rqParams["@FECHA_FINAL"].ToString(), out _dateEnd);
                }
                // With both dates from the command line, only these two parameters are sent.
                if (_dateStart_ok && _dateEnd_ok)
                {
                    _rqParams = new Hashtable()
                    {
                        { "@FECHA_INICIAL", _dateStart},
                        { "@FECHA_FINAL", _dateEnd}
                    };
                }

                // Shows the wait form with a new form that is never shown as its parent; every
                // exit after this point must dispose SplashScreenManager.Default, which the catch
                // also does.
                SplashScreenManager.ShowForm(new Form(), typeof(LORVAVEX.MINETRA.WinForms.WaitForm1), true, true, false);
                SplashScreenManager.Default.SetWaitFormCaption("CONSULTANDO");
                SplashScreenManager.Default.SetWaitFormDescription(string.Format("Buscando CFDI mediante {0}...", _reportName));
                DataTable _table = SqlHelper.GetTableFromStoredProcedure(string.Format("USP_RPT_{0}", _reportName), _rqParams, LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString);

                // An empty result closes the wait form before throwing; the missing-UUID case
                // relies on the catch to close it.
                if (_table.Rows.Count == 0)
                {
                    SplashScreenManager.Default.Dispose();
                    throw new Exception("No hay registros a procesar.");
                }
                if (!_table.Columns.Contains("UUID"))
                {
                    throw new Exception("Haz especificado un reporte sin la columna 'UUID', revisa el reporte");
                }

                string _directorypath = string.Format("{0}{1}{2}", Directory.GetCurrentDirectory(), Path.DirectorySeparatorChar, _exportDirectory);

                // The drive is the first whose root name starts the absolute export path, so free
                // space is checked on the drive that receives the files.
                DriveInfo _drive = DriveInfo.GetDrives()
                    .Where(di => { return _directorypath.StartsWith(di.Name); })
                    .ToArray()
                    .FirstOrDefault();

                long _sizeTotal = 0L;
                long _countFiles = 0L;
                string _fileContent = null;
                string _msgErrXml = null;

                SplashScreenManager.Default.SetWaitFormCaption("EXPORTANDO");
                SplashScreenManager.Default.SetWaitFormDescription(string.Format("Exportando a {0}", _exportDirectory));
                // The export runs on a pool thread while Wait blocks the calling thread until
                // every row is processed or the space check stops the loop.
                Task _tskWork = Task.Run(() =>
                {
                    foreach (DataRow _row in _table.Rows)
                    {
                        CLS_gMaestraBAL _gMbal = new CLS_gMaestraBAL();
                        _fileContent = _gMbal.GetGenericXML(_row["UUID"].ToString());
                        // Whitespace between tags is removed before measuring and writing, so
                        // files are smaller than the stored XML.
                        _fileContent = Regex.Replace(_fileContent, @">\s+<", "><", RegexOptions.None);
                        // The running total of UTF-8 bytes is compared with the drive's current
                        // free space before each write, so the file that would reach it is not
                        // written: with 100 MB free and files of 60 MB, the first is written and
                        // the second stops the loop with a message.
                        _sizeTotal += Encoding.UTF8.GetByteCount(_fileContent);
                        if (_sizeTotal >= _drive.AvailableFreeSpace)
                        {
                            _msgErrXml = string.Format("No hay espacio en disco ({0})", _drive.Name);
                            break;
                        }

                        // Each file is named after its UUID and an existing one is replaced;
                        // StreamWriter writes UTF-8 without a byte order mark, matching the bytes
                        // counted.
                        using (StreamWriter _srWriter = new StreamWriter(Path.Combine(_exportDirectory, string.Format("{0}.xml", _row["UUID"].ToString()))))
                        {
                            _srWriter.Write(_fileContent);
                            _srWriter.Close();
                        }
                        _countFiles++;

                        // Progress shows count, total and the current UUID, updated from the
                        // worker thread.
                        SplashScreenManager.Default.SetWaitFormDescription(string.Format("{0}/{1}: {2}", _countFiles, _table.Rows.Count, _row["UUID"].ToString()));
                    }
                });
                _tskWork.Wait();
                SplashScreenManager.Default.Dispose();

                // The summary converts bytes to MB with two decimals, e.g. 3,145,728 bytes shows
                // 3.00, and lists the stop message, empty quotes when every row was written.
                MessageBox.Show(
                    string.Format("- Tamaño: {0} MB", ((float)_sizeTotal / 1024f / 1024f).ToString("n2")) +
                    string.Format("{0}- XML: {1}/{2} archivos", Environment.NewLine, _countFiles, _table.Rows.Count) +
                    string.Format("{0}- Rango: De {1} hasta {2}", Environment.NewLine, _dateStart.ToString("dd/MM/yyyy"), _dateEnd.ToString("dd/MM/yyyy")) +
                    string.Format("{0}- Reporte: '{1}'", Environment.NewLine, _reportName) +
                    string.Format("{0}- Mensajes: '{1}'", Environment.NewLine, _msgErrXml),
                    "Exportación de XML",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk
                );

                ProcessStartInfo _psInfo = new ProcessStartInfo()
                {
                    FileName = _directorypath,
                    UseShellExecute = true,
                    Verb = "open"
                };
                // Opens the export folder through the shell without waiting.
                Process.Start(_psInfo);

                // The import form is set to overwrite and to import automatically from the export
                // folder; Refresh runs after the dialog has closed.
                DownloadConfigForm _gdc110012 = new DownloadConfigForm();
                _gdc110012.OverWriteCheckEdit.Checked = true;
                _gdc110012.IsAutoImport = true;
                _gdc110012.Directorypath = _directorypath;
                _gdc110012.ShowDialog();
                _gdc110012.Refresh();
            }
            catch (Exception _ex)
            {
                // The null-conditional call covers errors raised before the wait form was shown.
                SplashScreenManager.Default?.Dispose();
                throw new Exception(string.Format("PerformRectificateCFDIbyXML: {0}", _ex.Message), _ex);
            }
        }
    }
}

/*
 * Runs the AuditaNET verification operations and opens its parameterised forms. Project and
 * connection settings go into the shared CONFIG object, and some screens also use the static
 * CLS_SATProcess settings. ChkAuto is the headless path: it connects the static pipe client first,
 * because ProgressPercent and SendMessage write progress and errors to that pipe while the book
 * structure is checked. Other methods read their options by position from string lists and pass
 * them to a form. performForm then shows that form modally, or modelessly when it has an MDI
 * parent. Two pairs of helpers drive splash screens: one pair shows wait-form caption and
 * description, and the other shows, describes or hides a loading control.
 */
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Controls;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CLS_ProjectInfo = LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : CLS_BaseWinFormsExecute
    {

        #region Properties

        /// <summary>
        /// Loading control that CallBack_GralCallBack and SetMessageToSplash1 show, describe or
        /// hide according to a step keyword.
        /// </summary>
        CTRL_LoadingSplash LoadingSplash;

        /// <summary>
        /// Created lazily by SetMessageToSplash, and disposed and set to null by CloseSplash, so
        /// the next show after a close builds a new manager.
        /// </summary>
        SplashScreenManager splash;
        /// <summary>
        /// Static and shared by every SendMessage call, so it has to be created and connected
        /// before any progress or error text is written.
        /// </summary>
        static NamedPipeClientStream ClientStream;
        /// <summary>
        /// Pipe name given to NamedPipeClientStream; with only a name the client connects to a pipe
        /// on the local machine.
        /// </summary>
        public const string Server = "ConnectionServer";


        /// <summary>
        /// Connects to the pipe and subscribes ProgressPercent so that each progress step is
        /// forwarded as text. It then runs the book structure check and rewrites the parameters
        /// file. An exception is reported over the pipe as "[ERROR]:" followed by its message.
        /// </summary>
        public void ChkAuto()
        {
            try
            {
                ClientStream = new NamedPipeClientStream(Server);
                ChkAuditaNET _CLS_ChkAuditaNET_BAL = new ChkAuditaNET();

                // Connect with no timeout blocks until a server on the pipe accepts, and it runs
                // before the handler is attached so progress writes find a connected stream.
                ClientStream.Connect();
                _CLS_ChkAuditaNET_BAL.ProgressPercent += ProgressPercent;
                _CLS_ChkAuditaNET_BAL.ExecuteAssemblyBookStructure();

                //Crear ParametrosAuditaNET.xml de forma Manual.
                this.CreateXMLParameters();
            }
            catch (Exception err)
            {
                SendMessage(string.Format("[ERROR]:{0}", err.Message));
            }
            finally
            {
                // Runs after success and after failure alike, so the process always ends here with
                // exit code 0 and the caller never gets control back.
                Environment.Exit(0);
            }
        }
        /// <summary>
        /// Leaves ParametrosAuditaNET.xml holding the embedded resource text, deleting any existing
        /// copy first. Any exception is swallowed, so a failed write leaves the old file, or no
        /// file, without any message.
        /// </summary>
        void CreateXMLParameters()
        {
            try
            {
                // Built from the process working directory, not the executable's folder, so the
                // file lands wherever the process was started from.
                string strFilePath = string.Format("{0}\\ParametrosAuditaNET.xml", Environment.CurrentDirectory);
                if (!File.Exists(strFilePath))
                {
                    StreamWriter _StreamWriter = new StreamWriter(strFilePath);
                    _StreamWriter.Write(Resources.ParametrosAuditaNET);
                    _StreamWriter.Close();
                }
                else
                {
                    File.Delete(strFilePath);
                    StreamWriter _StreamWriter = new StreamWriter(strFilePath);
                    _StreamWriter.Write(Resources.ParametrosAuditaNET);
                    _StreamWriter.Close();
                }
            }
            catch { }
        }
        /// <summary>
        /// Event handler that turns a percentage into a tagged pipe message, for example 45 becomes
        /// "[PROGRESS]45".
        /// </summary>
        void ProgressPercent(int Percent)
        {
            SendMessage("[PROGRESS]" + Percent.ToString());
        }
        /// <summary>
        /// Writes the raw ASCII bytes with no delimiter or length prefix, so consecutive messages
        /// reach the server as one continuous byte stream separated only by their tags. Characters
        /// outside ASCII, such as accented letters, are encoded as '?'.
        /// </summary>
        void SendMessage(string Message)
        {
            //define the stream to write on pipe
            byte[] buffer = Encoding.ASCII.GetBytes(Message);
            ClientStream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Chooses which satellite the imported receipts form works for. A null or empty list, or a
        /// first value of "1", selects AuditaNET, while "0" selects Guardata. Any other first value
        /// leaves the form's own default. Errors are shown in a message box.
        /// </summary>
        void performComprobantesImportados_misatix(List<string> ParameterList)
        {
            try
            {
                xANC110010_MISATIX _xANC110010_MISATIX = new xANC110010_MISATIX();
                if (ParameterList == null) _xANC110010_MISATIX.CurrentSatellite_MISATIX = xANC110010_MISATIX.SatelliteType.AuditaNET;
                else if (ParameterList.Count == 0) _xANC110010_MISATIX.CurrentSatellite_MISATIX = xANC110010_MISATIX.SatelliteType.AuditaNET;
                else if (ParameterList[0] == "1") _xANC110010_MISATIX.CurrentSatellite_MISATIX = xANC110010_MISATIX.SatelliteType.AuditaNET;
                else if (ParameterList[0] == "0") _xANC110010_MISATIX.CurrentSatellite_MISATIX = xANC110010_MISATIX.SatelliteType.Guardata;

                this.performForm(_xANC110010_MISATIX);
            }
            catch (Exception err)
            {
                MessageBox.Show(string.Format("performComprobantesImportados_Generico:{0}", err.Message));
            }
        }
        /// <summary>
        /// Opens the blacklist form modally with its automatic update and verify options turned on,
        /// in a small fixed-size window with no control box. This call blocks until the form
        /// closes.
        /// </summary>
        void perfomDescargarListasNegras()
        {
            xANP200211 frmxANP200211 = new xANP200211();
            frmxANP200211.ActualizarListasNegrasAutomatico = true;
            frmxANP200211.AutoVerify = xANP200211.AutoStart.Yes;
            frmxANP200211.WindowState = FormWindowState.Normal;
            frmxANP200211.Size = new System.Drawing.Size(290, 130);
            frmxANP200211.ControlBox = false;
            frmxANP200211.ShowDialog();
        }

        /// <summary>
        /// Matches the response step without regard to case or surrounding spaces.
        /// "MENSAJEALSPLASH" updates the loading text, and "TERMINOPROCESO" hides the loading
        /// control and then shows the message. Every other step is ignored.
        /// </summary>
        void CallBack_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            switch (e.Response.StepCustom.Trim().ToUpper())
            {
                case "MENSAJEALSPLASH":
                    LoadingSplash.SetDescription(e.Response.MssgGral);
                    break;

                case "TERMINOPROCESO":
                    LoadingSplash.Hide();
                    MessageBox.Show(e.Response.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Reuses one wait form. It is created on the first call, and shown only when not already
        /// visible, so repeated calls just replace the caption and description.
        /// </summary>
        void SetMessageToSplash(string Caption, string Description)
        {
            if (splash == null)
            {
                splash = new SplashScreenManager(typeof(LORVAVEX.MINETRA.WinForms.WaitForm1), DevExpress.XtraSplashScreen.SplashFormStartPosition.CenterScreen);
            }
            if (!splash.IsSplashFormVisible)
            {
                splash.ShowWaitForm();
            }
            splash.SetWaitFormCaption(Caption);
            splash.SetWaitFormDescription(Description);
        }
        /// <summary>
        /// Does nothing when no splash exists; otherwise it closes a visible wait form, disposes
        /// the manager and clears the field so that it can be rebuilt later.
        /// </summary>
        void CloseSplash()
        {
            if (splash != null)
            {
                if (splash.IsSplashFormVisible)
                {
                    splash.CloseWaitForm();
                }
                splash.Dispose();
                splash = null;
            }
        }
        /// <summary>
        /// Same keyword dispatch as CallBack_GralCallBack, taking the step and text directly
        /// instead of from a background response, with an extra "SHOWLOADING" step that makes the
        /// loading control visible.
        /// </summary>
        void SetMessageToSplash1(string STEP, string Desc)
        {
            switch (STEP.Trim().ToUpper())
            {
                case "SHOWLOADING":
                    LoadingSplash.Show();
                    break;

                case "MENSAJEALSPLASH":
                    LoadingSplash.SetDescription(Desc);
                    break;

                case "TERMINOPROCESO":
                    LoadingSplash.Hide();
                    MessageBox.Show(Desc, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Expects at least four entries: dates at 0, series at 1, an extended flag at 2 and a
        /// format at 3. When the flag is "S" in any case, the dates come from the last entry
        /// instead of entry 0. An empty date string exports nothing.
        /// </summary>
        void ExportLineal(List<string> parametros)
        {
            DateTime fhaFinal;
            string fechas = "";
            string Serie = parametros[1];
            string esAmpliada = parametros[2];
            string Formato = parametros[3];
            if (esAmpliada.ToUpper() == "S")
            {
                fechas = parametros.Last();
            }
            else
            {
                fechas = parametros[0];
            }

            // When the current custom format differs from "dd/MM/yyyy", the text is parsed and
            // reformatted in that format before converting, otherwise it is converted directly.
            string strDateFormat = CLS_DateTime.GetCurrentDateFormatsCustom();

            if (!String.IsNullOrEmpty(fechas))
            {
                if (fechas.Contains(","))
                {
                    // Only the first date of a comma-separated list is used, for example "a,b"
                    // gives the final date from "a".
                    string[] lstFechas;

                    lstFechas = fechas.Split(',');
                    if (strDateFormat != "dd/MM/yyyy")
                    {
                        fhaFinal = Convert.ToDateTime(DateTime.Parse(lstFechas[0].ToString()).ToString(strDateFormat));
                    }
                    else
                    {
                        fhaFinal = Convert.ToDateTime(lstFechas[0]);
                    }
                }
                else
                {
                    if (strDateFormat != "dd/MM/yyyy")
                    {
                        fhaFinal = Convert.ToDateTime(DateTime.Parse(fechas).ToString(strDateFormat));
                    }
                    else
                    {
                        fhaFinal = Convert.ToDateTime(fechas);
                    }
                }
                CLS_InvoicesPagos invoicesPagos = new CLS_InvoicesPagos();
                invoicesPagos.ExportToExcelLineal(fhaFinal, Serie, esAmpliada, Formato);
            }
        }
        /// <summary>
        /// An MDI child is shown without blocking and the method returns at once; any other form
        /// blocks in ShowDialog until the user closes it.
        /// </summary>
        void performForm(Form frm)
        {
            if (frm.MdiParent != null)
            {
                frm.Show();
                return;
            }
            frm.ShowDialog();
        }
        /// <summary>
        /// Looks for the first entry containing "[ProjectId=" and reads the project id from it. The
        /// project is taken from Projects.sys, or from the license web service when it is not
        /// there. Its settings are then copied into CONFIG and three connection strings are built.
        /// The process ends if the project cannot be found or its system database cannot be
        /// reached.
        /// </summary>
        void VerifySelectProject(List<string> paramList)
        {
            if (paramList != null)
                if (paramList.Count > 0)
                {
                    //Buscar variable Id de Proyecto.
                    string IdProject = paramList.Find(x => x.Contains("[ProjectId="));
                    if (!string.IsNullOrEmpty(IdProject))
                    {
                        // Takes the first run of digits, so "[ProjectId=12]" gives "12". With no
                        // digits the value is empty and Convert.ToInt32 throws FormatException.
                        string Id = Regex.Match(IdProject, @"\d+").Value;
                        CLS_ProjectInfo projectInfo = new CLS_Project().GetProjectFromSys(Convert.ToInt32(Id));

                        //Se remueve el parámetro ya que el servidor de Licencias no acepta este parámetro.
                        ParameterList.Remove(IdProject);
                        if (projectInfo == null)
                        {
                            using (Service service = new Service())
                            {
                                // The SOAP authentication header is filled before GetProject is
                                // called; each credential passes through AES256_Decrypt and then
                                // Encrypt.
                                service.AuthSoapHdValue = new AuthSoapHd();
                                service.AuthSoapHdValue.UserName = CLS_Encryption.Encrypt(CLS_Encryption.AES256_Decrypt("LICENSE_SERVICE_USER_PLACEHOLDER"));
                                service.AuthSoapHdValue.Password = CLS_Encryption.Encrypt(CLS_Encryption.AES256_Decrypt("LICENSE_SERVICE_PASSWORD_PLACEHOLDER"));
                                CoreFoundation.MinetraLicenseService.CLS_ProjectInfo projectInfoService = service.GetProject(Convert.ToInt32(Id));

                                if (projectInfoService == null)
                                {
                                    MessageBox.Show(string.Format("No fue posible encontrar al proyecto [{0}] especificado en el Projects.sys", Id));
                                    Environment.Exit(0);
                                }
                                else
                                {
                                    // Rebuilds the local project record from the service result,
                                    // with IdSerial set to 0 and LicenseSerial to empty, so
                                    // CONFIG.LicenseCode ends up as "0" on this path.
                                    projectInfo = new CLS_ProjectInfo();
                                    projectInfo.EstuderDatabase = projectInfoService.EstuderDatabsase;
                                    projectInfo.PasswordDatabase = projectInfoService.PasswordDatabase;
                                    projectInfo.EbookDatabase = projectInfoService.EbookDatabase;
                                    projectInfo.PasswordPassword = projectInfoService.PasswordPassword;
                                    projectInfo.ConfigurationName = projectInfoService.ConfigurationName;
                                    projectInfo.PasswordServer = projectInfoService.PasswordServer;
                                    projectInfo.PasswordUser = projectInfoService.PasswordUser;
                                    projectInfo.IdSerial = 0;
                                    projectInfo.Id = projectInfoService.Id;
                                    projectInfo.LicenseObjectId = projectInfoService.LicenseObjectId;
                                    projectInfo.LicenseSerial = string.Empty;
                                }
                            }
                        }

                        // Server, user and password all come from the Password* fields of the
                        // project, so all three databases share one server and login in this
                        // method.
                        CONFIG.DbEstuder = projectInfo.EstuderDatabase;
                        CONFIG.DbPass = projectInfo.PasswordDatabase;
                        CONFIG.DbSystem = projectInfo.EbookDatabase;
                        CONFIG.Password = projectInfo.PasswordPassword;
                        CONFIG.ProjectName = projectInfo.ConfigurationName;
                        CONFIG.Server = projectInfo.PasswordServer;
                        CONFIG.Username = projectInfo.PasswordUser;
                        CONFIG.LicenseCode = projectInfo.IdSerial.ToString();
                        CONFIG.ProjectCode = projectInfo.Id.ToString();
                        CONFIG.LicenseObjectId = projectInfo.LicenseObjectId;
                        CONFIG.LicenseSerial = projectInfo.LicenseSerial;

                        // A non-empty user gives SQL logins, for example server "S", user "u",
                        // password "p" and system database "B" give
                        // "server=S;uid=u;pwd=p;database=B". An empty user switches all three
                        // strings to integrated Windows security.
                        if (!string.IsNullOrEmpty(CONFIG.Username))
                        {
                            CONFIG.SystemConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}",
                                                                                CONFIG.Server.ToString().Trim(),
                                                                                CONFIG.Username.ToString().Trim(),
                                                                                CONFIG.Password.ToString().Trim(),
                                                                                CONFIG.DbSystem.ToString().Trim());

                            CONFIG.PassConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}",
                                                                                CONFIG.Server.ToString().Trim(),
                                                                                CONFIG.Username.ToString().Trim(),
                                                                                CONFIG.Password.ToString().Trim(),
                                                                                CONFIG.DbPass.ToString().Trim());

                            CONFIG.EstuderConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}",
                                                                                CONFIG.Server.ToString().Trim(),
                                                                                CONFIG.Username.ToString().Trim(),
                                                                                CONFIG.Password.ToString().Trim(),
                                                                                CONFIG.DbEstuder.ToString().Trim());
                        }
                        else
                        {
                            CONFIG.SystemConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}",
                                                                    CONFIG.DbSystem.ToString().Trim(),
                                                                    CONFIG.Server.ToString().Trim());

                            CONFIG.PassConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}",
                                                                                CONFIG.DbPass.ToString().Trim(),
                                                                                CONFIG.Server.ToString().Trim());

                            CONFIG.EstuderConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}",
                                                                                CONFIG.DbEstuder.ToString().Trim(),
                                                                                CONFIG.Server.ToString().Trim());
                        }

                        // CONN_STRING_SIST receives the Estuder string and CONN_STRING_BOOK
                        // receives the system string, which is built from the eBook database.
                        CONFIG.CONN_STRING_SIST = CONFIG.EstuderConnectionString;
                        CONFIG.CONN_STRING_PASS = CONFIG.PassConnectionString;
                        CONFIG.CONN_STRING_BOOK = CONFIG.SystemConnectionString;
                        CONFIG.CLAVE_SISTEMA = Resources.ProgramName;

                        // Only the system connection is tested, and only once; on failure the
                        // process ends.
                        if (!SqlHelper.VerifyDatabaseConnection(CONFIG.SystemConnectionString))
                        {
                            MessageBox.Show(string.Format("No fue posible contectarse al proyecto especificado: {0}", Id));
                            Environment.Exit(0);
                        }
                    }
                }
        }
        /// <summary>
        /// Same project-id lookup as VerifySelectProject, but it falls back to
        /// CLS_LicenseServiceProxy and builds each connection string from that database's own
        /// server, user and password. CONFIG changes only when a project with Id above 0 is found.
        /// Any exception is only written to the console.
        /// </summary>
        void ChangeConfig99Connection(List<string> paramList)
        {
            try
            {
                if (paramList != null)
                    if (paramList.Count > 0)
                    {
                        //Buscar variable Id de Proyecto.
                        string IdProject = paramList.Find(x => x.Contains("[ProjectId="));
                        if (!string.IsNullOrEmpty(IdProject))
                        {
                            string Id = Regex.Match(IdProject, @"\d+").Value;
                            CLS_ProjectInfo projectInfo = new CLS_Project().GetProjectFromSys(Convert.ToInt32(Id));
                            CLS_LicenseServiceProxy licenseServiceProxy = new CLS_LicenseServiceProxy();
                            licenseServiceProxy.LicenseServiceActive();

                            if (projectInfo == null)
                            {
                                projectInfo = licenseServiceProxy.GetProject(Convert.ToInt32(Id));   
                            }

                            // When no project is found, CONFIG keeps its previous connection
                            // strings, and the check below tests those instead.
                            if (projectInfo != null && projectInfo.Id > 0)
                            {
                                CONFIG.ProjectName = projectInfo.ConfigurationName;
                                CONFIG.LicenseSerial = projectInfo.LicenseSerial;
                                CONFIG.LicenseObjectId = projectInfo.LicenseObjectId;
                                CONFIG.ProjectCode = projectInfo.Id.ToString();

                                CONFIG.SystemConnectionString = SqlHelper.BuildSQLConnectionString (projectInfo.EbookServer,
                                                                                                    projectInfo.EbookUser,
                                                                                                    projectInfo.EbookPassword,
                                                                                                    projectInfo.EbookDatabase);
                                CONFIG.EstuderConnectionString = SqlHelper.BuildSQLConnectionString(projectInfo.EstuderServer,
                                                                                                    projectInfo.EstuderUser,
                                                                                                    projectInfo.EstuderPassword,
                                                                                                    projectInfo.EstuderDatabase);
                                CONFIG.PassConnectionString = SqlHelper.BuildSQLConnectionString(projectInfo.PasswordServer,
                                                                                                    projectInfo.PasswordUser,
                                                                                                    projectInfo.PasswordPassword,
                                                                                                    projectInfo.PasswordDatabase);

                                CONFIG.CONN_STRING_SIST = CONFIG.EstuderConnectionString;
                                CONFIG.CONN_STRING_PASS = CONFIG.PassConnectionString;
                                CONFIG.CONN_STRING_BOOK = CONFIG.SystemConnectionString;
                            }

                            // Tries the system connection up to three times with a two-second
                            // pause after each failure. Three failures leave count at 3 after
                            // about six seconds and end the process, while success on the second
                            // try leaves count at 1 and continues.
                            int count = 0;
                            while (count < 3 && !SqlHelper.VerifyDatabaseConnection(CONFIG.SystemConnectionString))
                            {
                                Thread.Sleep(2000);
                                count++;
                            }

                            if (count >= 3)
                            {
                                MessageBox.Show(string.Format("No fue posible contectarse al proyecto especificado: {0}", Id));
                                System.Environment.Exit(0);
                            }
                        }
                    }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// With no parameters it asks for confirmation before checking the table structure. Any
        /// parameter containing "AUTOSTART" runs the check without asking. Other parameter lists do
        /// nothing. The progress form is shown modelessly around the synchronous
        /// ExecuteAssemblyBookStructure call.
        /// </summary>
        public void PerformBookVerification(List<string> ParameterList)
        {
            bool IsVisible = true;
            try
            {
                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ChkAuditaNET _CLS_ChkAuditaNET_BAL = new ChkAuditaNET();
                if (ParameterList == null || ParameterList.Count <= 0)
                {
                    if (MessageBox.Show("¿Confirma que desea ejecutar el proceso de verificación de tablas?", "Pregunta", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        using (xFrmProgress _CLS_ProgressTable = new xFrmProgress(_CLS_ChkAuditaNET_BAL.ProgressTable))
                        {
                            _CLS_ProgressTable.Show();
                            _CLS_ChkAuditaNET_BAL.ExecuteAssemblyBookStructure();
                            _CLS_ProgressTable.Close();
                        }
                        MessageBox.Show("Proceso de verificación de tablas terminado correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if (ParameterList.FindAll(x => x.Contains("AUTOSTART")).Count > 0)
                {
                    using (xFrmProgress _CLS_ProgressTable = new xFrmProgress(_CLS_ChkAuditaNET_BAL.ProgressTable))
                    {
                        _CLS_ProgressTable.Show();
                        _CLS_ChkAuditaNET_BAL.ExecuteAssemblyBookStructure();
                        _CLS_ProgressTable.Close();
                    }
                    MessageBox.Show("Proceso de verificación de tablas terminado correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                if (IsVisible)
                    MessageBox.Show(string.Format("PerformBookVerification: {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    Console.WriteLine(string.Format("PerformBookVerification: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Needs a saved configuration with Id above 0 and a backup directory, otherwise it only
        /// warns. After confirmation it backs up the project described by CONFIG, and it shows the
        /// server directory only when BackupProject returns true.
        /// </summary>
        public void PerformBackUpDatabase()
        {
            CLS_ClientConfiguration _CLS_ClientConfiguration_BAL = new CLS_ClientConfiguration();
            CLS_EstuderConfigurationInfo _Estuder_ConfigurationInfo = _CLS_ClientConfiguration_BAL.GetConfig();

            if (_Estuder_ConfigurationInfo.Id > 0 && !string.IsNullOrEmpty(_Estuder_ConfigurationInfo.BackupDirectory))
            {
                CLS_Project _CLS_Project = new CLS_Project();

                if (MessageBox.Show("¿Confirma que desea ejecutar el proceso de respaldo de la base de datos?", "Pregunta", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (_CLS_Project.BackupProject(CONFIG))
                    {
                        MessageBox.Show(string.Format("Respaldo generado correctamente.\n\nEl respaldo puede recuperarlo en los archivos que se encuentran en el servidor en el directorio [{0}]", _Estuder_ConfigurationInfo.BackupDirectory), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            else
            {
                MessageBox.Show("No ha completado la configuracion general del sistema. Presione la tecla F5 para configurar las opciones de respaldo.", "Importante", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Requires company information. Application.Exit only asks the message loops to close and
        /// then returns, so the explicit return keeps the form from opening.
        /// </summary>
        void performBrwoser()
        {
            if (new CLS_CompaniaBAL().GetCompaniaInfo() == null)
            {
                MessageBox.Show("Primero debe establecer la configuración de la empresa.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Application.Exit();
                return;
            }
            this.performForm(new xANC100010());
        }
        /// <summary>
        /// Same company check as performBrwoser, then opens xANC200012 through performForm.
        /// </summary>
        void perform500Plus()
        {
            if (new CLS_CompaniaBAL().GetCompaniaInfo() == null)
            {
                MessageBox.Show("Primero debe establecer la configuración de la empresa.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Application.Exit();
                return;
            }
            this.performForm(new xANC200012());
        }
        /// <summary>
        /// Each argument is optional, and a null or empty value leaves the form's default. For
        /// flags, "1" means true and any other non-empty value means false. When no password is
        /// passed, the stored SAT password is used. Any non-empty password also sets
        /// EsDirectoParam.
        /// </summary>
        void perform500PlusFechas(string fhaInicial = null,
                                    string fhaFinal = null,
                                    string emitidos = null,
                                    string recibidos = null,
                                    string pass = null,
                                    string esAuto = null,
                                    string dias = null)
        {
            if (new CLS_CompaniaBAL().GetCompaniaInfo() == null)
            {
                MessageBox.Show("Primero debe establecer la configuración de la empresa.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Application.Exit();
                return;
            }

            if (string.IsNullOrEmpty(pass))
            {
                CLS_GeneralConfig_BAL _CLS_GeneralConfig_BAL = new CLS_GeneralConfig_BAL();
                pass = _CLS_GeneralConfig_BAL.GetGeneralConfigInfo().ContrasenaSAT;
            }

            xANC210013 form = new xANC210013();
            if (!string.IsNullOrEmpty(fhaInicial))
            {
                // Dates are converted with the current culture, so their text has to match the
                // machine's date format.
                form.FechaInicialParam = Convert.ToDateTime(fhaInicial);
            }
            if (!string.IsNullOrEmpty(fhaFinal))
            {
                form.FechaFinalParam = Convert.ToDateTime(fhaFinal);
            }
            if (!string.IsNullOrEmpty(emitidos))
            {
                if (emitidos == "1") form.EmitidosParam = true;
                else form.EmitidosParam = false;
            }
            if (!string.IsNullOrEmpty(recibidos))
            {
                if (recibidos == "1") form.RecibidosParam = true;
                else form.RecibidosParam = false;
            }
            if (!string.IsNullOrEmpty(pass))
            {
                form.PassParam = pass;
                form.EsDirectoParam = true;
            }
            if (!string.IsNullOrEmpty(esAuto))
            {
                if (esAuto == "1") form.EsAutoParam = true;
                else form.EsAutoParam = false;
            }
            if (!string.IsNullOrEmpty(dias))
            {
                form.DiasAntesParam = Convert.ToInt32(dias);
            }
            this.performForm(form);
        }
        /// <summary>
        /// With no parameters it opens the form interactively with messages on. Otherwise it needs
        /// at least five entries: start date, end date, save issued "1", save received "1", and a
        /// day count, plus an optional sixth single-day flag. These fill the static CLS_SATProcess
        /// settings and switch the form to automatic mode.
        /// </summary>
        void performAnalysisMetadataWS(List<string> ParameterList)
        {
            xANC610010 _xANC610010 = new xANC610010();
            _xANC610010.showMessages = true;
            if (ParameterList != null)
                if (ParameterList.Count > 0)
                {
                    if (ParameterList.Count < 5)
                    {
                        MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();
                    DateTime _InitialDate = Convert.ToDateTime(ParameterList[0]);
                    DateTime _FinalDate = Convert.ToDateTime(ParameterList[1]);

                    CLS_SATProcess.CurrentSettings.InitialDate = _InitialDate;
                    CLS_SATProcess.CurrentSettings.FinalDate = _FinalDate;
                    CLS_SATProcess.CurrentSettings.SaveInvoice = (ParameterList[2]) == "1" ? true : false;
                    CLS_SATProcess.CurrentSettings.SaveReceived = (ParameterList[3] == "1" ? true : false);

                    // A day count above 0 replaces both dates. For example "3" gives a final date
                    // of yesterday and an initial date three days before today; a sixth entry of
                    // "1" then sets the final date equal to the initial date, so the range covers
                    // only that one day.
                    if (Convert.ToInt32(ParameterList[4]) > 0)
                    {
                        //Tomar en cuenta los días de atraso.
                        CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today.AddDays(-1);
                        CLS_SATProcess.CurrentSettings.InitialDate = DateTime.Today.AddDays(Convert.ToInt32(ParameterList[4]) * -1);
                    }

                    if (ParameterList.Count >= 6 && ParameterList[5] == "1")
                    {
                        CLS_SATProcess.CurrentSettings.FinalDate = CLS_SATProcess.CurrentSettings.InitialDate;
                    }

                    _xANC610010.IsAuto = true;
                    _xANC610010.showMessages = false;
                    CLS_SATProcess.IsAutoImport = true;
                }
            this.performForm(_xANC610010);
        }
        /// <summary>
        /// With parameters it needs at least four entries: start year, start month, end year, end
        /// month. Each date is the first day of its month. A non-numeric entry throws
        /// FormatException, and a month outside 1 to 12 throws ArgumentOutOfRangeException, neither
        /// caught here. A fifth entry other than "0" sets IsToDate.
        /// </summary>
        void performMetadatosvsDescargadosMultiempresa(List<string> ParameterList)
        {
            xANC990010 frmxANC990010 = new xANC990010();
            if (ParameterList != null)
                if (ParameterList.Count > 0)
                {
                    if (ParameterList.Count < 4)
                    {
                        MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();
                    DateTime _InitialDate = new DateTime(int.Parse(ParameterList[0]), int.Parse(ParameterList[1]), 1);
                    DateTime _FinalDate = new DateTime(int.Parse(ParameterList[2]), int.Parse(ParameterList[3]), 1);

                    CLS_SATProcess.CurrentSettings.InitialDate = _InitialDate;
                    CLS_SATProcess.CurrentSettings.FinalDate = _FinalDate;

                    if (ParameterList.Count > 4 && ParameterList[4].ToString() != "0")
                    {
                        frmxANC990010.IsToDate = true;
                    }
                    frmxANC990010.IsAuto = true;
                }
            this.performForm(frmxANC990010);
        }
        /// <summary>
        /// Opens the generic imported receipts form through performForm, with no satellite
        /// selection.
        /// </summary>
        void performComprobantesImportados()
        {
            this.performForm(new xANC110010());
        }
        #endregion
    }
}

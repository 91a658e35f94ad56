/*
 * Runs the actions this partial class can start from outside, usually selected by command-line
 * parameters: opening forms, verifying book tables, backing up the database and pointing the
 * global connection settings at a project. Most form launchers go through performForm, which shows
 * a form modally unless it has an MDI parent. VerifySelectProject and ChangeConfig99Connection
 * find a "[ProjectId=" parameter, load that project from the local projects file or the license
 * service, and write its servers, databases and credentials into the shared static
 * PROCNASA.GLOBAL.CONFIG. Both exit the process if the system database can't be reached, so they
 * belong before any action that uses those connections. ChkAuto runs without a user: it reports
 * progress and errors as ASCII text over a named pipe through SendMessage, rewrites the parameters
 * XML file and then always ends the process.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Catalogs;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;

using System.ServiceModel;
using CFDLib.v4_0_4_0;
using DevExpress.XtraSplashScreen;
using System.ComponentModel;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.Controls;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : Guardata.WinForms.CLS_BaseWinFormsExecute
    {
        /// <summary>
        /// Driven by the step-name handlers below, which call it without a null check, so it must
        /// be assigned before either handler runs.
        /// </summary>
        CTRL_LoadingSplash LoadingSplash;
        /// <summary>
        /// DevExpress wait-form manager created on first use by SetMessageToSplash and disposed by
        /// CloseSplash; null means no wait form exists.
        /// </summary>
        SplashScreenManager splash;

        /// <summary>
        /// Static pipe shared by ChkAuto and SendMessage; SendMessage writes to it directly, so it
        /// only works after ChkAuto has created and connected it.
        /// </summary>
        static System.IO.Pipes.NamedPipeClientStream ClientStream;
        /// <summary>
        /// Pipe name; the single-argument NamedPipeClientStream constructor connects to this pipe
        /// on the local machine.
        /// </summary>
        public const string Server = "ConnectionServer";

        /// <summary>
        /// Connects to the local pipe, forwards each progress event as a "[PROGRESS]n" message,
        /// runs the book structure assembly and then rewrites the parameters XML. An exception is
        /// sent as "[ERROR]:message". The finally block exits with code 0 after success and after
        /// failure alike, so the pipe listener, not the exit code, learns the outcome.
        /// </summary>
        public void ChkAuto()
        {
            try
            {
                ClientStream = new System.IO.Pipes.NamedPipeClientStream(Server);
                Core.BusinessLayer.ChkAuditaNET ChkAuditaNET = new Core.BusinessLayer.ChkAuditaNET();

                // Connect with no timeout blocks until a server opens the pipe; the progress
                // handler is attached after this, so progress is only written to a connected
                // stream.
                ClientStream.Connect();
                ChkAuditaNET.ProgressPercent += new CoreFoundation.eBook.BusinessLayer.CLS_AssemblyStructure.ProgressPercentEventHandler(ProgressPercent);
                ChkAuditaNET.ExecuteAssemblyBookStructure();
                // Reached only when the structure assembly returned without throwing.
                CreateXMLParameters();
            }
            catch (Exception ex)
            {
                // The "[ERROR]:" prefix lets the listener tell error text from "[PROGRESS]" lines
                // on the same stream.
                SendMessage(String.Format("[ERROR]:{0}", ex.Message));
            }
            finally
            {
                System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// Writes the embedded ParametrosAuditaNET resource text to ParametrosAuditaNET.xml,
        /// deleting an existing file first so the result always matches the resource. Any I/O
        /// failure is swallowed, which can leave the file absent after a delete.
        /// </summary>
        void CreateXMLParameters()
        {
            try
            {
                // Based on Environment.CurrentDirectory, the process working directory, which can
                // differ from the executable's folder.
                var sPath = String.Format("{0}\\ParametrosAuditaNET.xml", System.Environment.CurrentDirectory);
                if (!System.IO.File.Exists(sPath))
                {
                    StreamWriter SW = new StreamWriter(sPath);

                    SW.Write(LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.ParametrosAuditaNET);
                    // Close flushes the writer; StreamWriter's default encoding is UTF-8 without a
                    // byte-order mark.
                    SW.Close();
                }
                else
                {
                    System.IO.File.Delete(sPath);
                    StreamWriter SW = new StreamWriter(sPath);

                    SW.Write(LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.ParametrosAuditaNET);
                    SW.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Progress handler for ChkAuditaNET; a 40 percent step is sent as "[PROGRESS]40", with no
        /// separator after the tag.
        /// </summary>
        private void ProgressPercent(int Percent)
        {
            SendMessage("[PROGRESS]" + Percent.ToString());
        }

        /// <summary>
        /// ASCII encoding turns every non-ASCII character, such as accented letters in an exception
        /// message, into '?'. No delimiter or length prefix is added, so consecutive messages reach
        /// the reader as one continuous byte stream.
        /// </summary>
        private void SendMessage(string Message)
        {
            var bytes = System.Text.Encoding.ASCII.GetBytes(Message);
            ClientStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Chooses the downloader's satellite type from the first parameter: a null or empty list,
        /// or "1", selects AuditaNET; "0" selects Guardata; any other value leaves the form's own
        /// default.
        /// </summary>
        private void performComprobantesImportados_misatix(List<String> ParameterList)
        {
            try
            {
                Forms.xANC110010_MISATIX frmSATDownloader = new Forms.xANC110010_MISATIX();
                
                if (ParameterList == null)
                    frmSATDownloader.CurrentSatellite_MISATIX = Forms.xANC110010_MISATIX.SatelliteType.AuditaNET;
                else if (ParameterList.Count == 0)
                    frmSATDownloader.CurrentSatellite_MISATIX = Forms.xANC110010_MISATIX.SatelliteType.AuditaNET;
                else if (ParameterList[0] == "1")
                    frmSATDownloader.CurrentSatellite_MISATIX = Forms.xANC110010_MISATIX.SatelliteType.AuditaNET;
                else if (ParameterList[0] == "0")
                    frmSATDownloader.CurrentSatellite_MISATIX = Forms.xANC110010_MISATIX.SatelliteType.Guardata;

                performForm(frmSATDownloader);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(String.Format("performComprobantesImportados_Generico:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Opens xANP200211 modally as a small 290x130 window with ActualizarListasNegrasAutomatico
        /// on and AutoVerify set to Yes. Without a control box the user has no title-bar close
        /// button, and ShowDialog blocks until the form closes.
        /// </summary>
        private void perfomDescargarListasNegras()
        {
            Forms.Articulo69.xANP200211 frm = new Forms.Articulo69.xANP200211()
            {
                ActualizarListasNegrasAutomatico = true,
                AutoVerify = Forms.Articulo69.xANP200211.AutoStart.Yes,
                WindowState = FormWindowState.Normal,
                Size = new System.Drawing.Size(290, 130),
                ControlBox = false
            };

            frm.ShowDialog();
        }

        /// <summary>
        /// Background-task callback that dispatches on StepCustom, trimmed and upper-cased, so "
        /// terminoProceso " also matches. "MENSAJEALSPLASH" puts MssgGral on the splash;
        /// "TERMINOPROCESO" hides the splash and then shows MssgGral in an information box; other
        /// steps are ignored.
        /// </summary>
        private void CallBack_GralCallBack(object sender, PROCNASA.BackgroundTask.CLS_BackgroundResponse e)
        {
            // StepCustom must not be null, or Trim throws before any dispatch.
            String Step = e.Response.StepCustom.Trim().ToUpper();

            switch (Step)
            {

                case "MENSAJEALSPLASH":
                    this.LoadingSplash.SetDescription(e.Response.MssgGral);
                    break;

                case "TERMINOPROCESO":
                    this.LoadingSplash.Hide();

                    MessageBox.Show(e.Response.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;

                default: break;
            }
        }

        /// <summary>
        /// The first call builds the wait form, centered on the parent with the parent left
        /// unlocked. It is shown only when not already visible, so repeated calls just replace
        /// caption and description. Pair with CloseSplash, which disposes the manager and resets it
        /// to null, so the next call builds a new one.
        /// </summary>
        private void SetMessageToSplash(string Caption, string Description)
        {
            if (splash == null)
            {
                splash = new SplashScreenManager(
                typeof(MINETRA.WinForms.WaitForm1),
                DevExpress.XtraSplashScreen.SplashFormStartPosition.CenterParent,
                new System.Drawing.Point(100, 100),
                new SplashFormProperties(),
                ParentFormState.Unlocked);
            }

            if (!splash.IsSplashFormVisible)
            {
                splash.ShowWaitForm();
            }

            splash.SetWaitFormCaption(Caption);
            splash.SetWaitFormDescription(Description);
        }

        /// <summary>
        /// Does nothing when no manager exists. The form is closed only when visible, then the
        /// manager is disposed; clearing the field is what lets SetMessageToSplash create a fresh
        /// one.
        /// </summary>
        private void CloseSplash()
        {
            if (splash != null)
            {
                if (splash.IsSplashFormVisible)
                    splash.CloseWaitForm();

                splash.Dispose();
                splash = null;
            }
        }

        /// <summary>
        /// Same step dispatch as CallBack_GralCallBack but driven by plain strings, with an extra
        /// "SHOWLOADING" step that shows LoadingSplash. STEP must not be null; unknown steps do
        /// nothing.
        /// </summary>
        private void SetMessageToSplash1(String STEP, String Desc)
        {
            String Step = STEP.Trim().ToUpper();

            switch (Step)
            {
                case "SHOWLOADING":
                    this.LoadingSplash.Show();
                    break;

                case "MENSAJEALSPLASH":
                    this.LoadingSplash.SetDescription(Desc);
                    break;

                case "TERMINOPROCESO":
                    this.LoadingSplash.Hide();
                    MessageBox.Show(Desc, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;

                default: break;
            }
        }

        /// <summary>
        /// Expects at least four parameters: [0] the date, [1] vCodigoProveedor, [2]
        /// vEmisoraTemporal, [3] vCentroBeneficio. When [2] is "S" in any case, the date comes from
        /// the last element instead of [0]. When the chosen date string is empty, nothing is
        /// exported.
        /// </summary>
        private void ExportLineal(List<String> parametros)
        {
            DateTime newDate;
            String vFecha = "";

            // Fewer than four parameters makes this indexing throw ArgumentOutOfRangeException;
            // nothing here catches it.
            String vCodigoProveedor = parametros[1];
            String vEmisoraTemporal = parametros[2];
            String vCentroBeneficio = parametros[3];

            // For example, with five parameters and [2] = "s", vFecha is the fifth element and [0]
            // is ignored.
            if (vEmisoraTemporal.ToUpper() == "S")
            {
                vFecha = parametros.Last();
            }
            else
            {
                vFecha = parametros[0];
            }


            string vFormatoActualFecha = "";
            // If the custom current format is exactly "dd/MM/yyyy", the string is converted
            // directly. Otherwise it is parsed, reformatted into this format and converted again.
            // Parse and Convert.ToDateTime both use the current culture.
            vFormatoActualFecha = PROCNASA.BusinessLayer.CLS_DateTime.GetCurrentDateFormatsCustom();


            if (!string.IsNullOrEmpty(vFecha))
            {
                if (vFecha.Contains(","))
                {
                    // Only the first comma-separated field is used: "x,y" converts just "x".
                    String[] parameter = vFecha.Split(',');

                    if (vFormatoActualFecha != "dd/MM/yyyy")
                    {
                        // A string that doesn't parse throws FormatException out of this method.
                        string str = DateTime.Parse(parameter[0].ToString()).ToString(vFormatoActualFecha);

                        newDate = Convert.ToDateTime(str);
                    }
                    else
                    {
                        newDate = Convert.ToDateTime(parameter[0]);
                    }
                }
                else
                {
                    if (vFormatoActualFecha != "dd/MM/yyyy")
                    {
                        string str = DateTime.Parse(vFecha).ToString(vFormatoActualFecha);

                        newDate = Convert.ToDateTime(str);
                    }
                    else
                    {
                        newDate = Convert.ToDateTime(vFecha);
                    }
                }

                // The converted date goes to the export together with the three other parameters,
                // passed through unchanged.
                var clsLocalInvoicesPagos = new CLS_InvoicesPagos();

                clsLocalInvoicesPagos.ExportToExcelLineal(newDate, vCodigoProveedor, vEmisoraTemporal, vCentroBeneficio);


            }
        }

        /// <summary>
        /// A form without an MDI parent is shown modally and this call blocks until it closes. A
        /// form with one is shown modeless inside the parent and the call returns at once.
        /// </summary>
        private void performForm(Form frm)
        {
            if (frm.MdiParent == null)
            {
                frm.ShowDialog();
            }
            else
            {
                frm.Show();
            }
        }

        /// <summary>
        /// Takes the first entry containing "[ProjectId=", reads the first run of digits in it as
        /// the project id, and loads that project from the local projects file, asking the license
        /// SOAP service when it isn't there. It copies the project's databases and credentials into
        /// PROCNASA.GLOBAL.CONFIG, builds three connection strings on one server and exits if the
        /// system database can't be reached. Without such an entry the configuration is left
        /// untouched.
        /// </summary>
        private void VerifySelectProject(List<String> paramList)
        {
            if (paramList != null)
            {
                if (paramList.Count > 0)
                {
                    // Find returns the first match or null. For example, "[ProjectId=12]" yields
                    // "12".
                    String SearchParameter = paramList.Find(x => x.Contains("[ProjectId="));
                    if (!String.IsNullOrEmpty(SearchParameter))
                    {
                        // An entry with no digits gives an empty Value, and Convert.ToInt32 then
                        // throws FormatException, which propagates to the caller.
                        String CurrentProjectId = System.Text.RegularExpressions.Regex.Match(SearchParameter, @"\d+").Value;
                        CLS_Project BALProject = new CLS_Project();
                        CLS_ProjectInfo LocalProjectInfo = BALProject.GetProjectFromSys(Convert.ToInt32(CurrentProjectId));

                        // Removed from base.ParameterList so that later parameter handling doesn't
                        // see the project entry.
                        base.ParameterList.Remove(SearchParameter);

                        if (LocalProjectInfo == null)
                        {
                            // Remote fallback: the SOAP header user name and password are
                            // decrypted with AES256_Decrypt and re-encrypted with Encrypt before
                            // the call.
                            using (LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService.Service OBJTemporalService = new LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService.Service())
                            {
                                OBJTemporalService.AuthSoapHdValue = new LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService.AuthSoapHd();
                                OBJTemporalService.AuthSoapHdValue.UserName = PROCNASA.BusinessLayer.CLS_Encryption.Encrypt(PROCNASA.BusinessLayer.CLS_Encryption.AES256_Decrypt("<ENCRYPTED_SERVICE_USERNAME>"));
                                OBJTemporalService.AuthSoapHdValue.Password = PROCNASA.BusinessLayer.CLS_Encryption.Encrypt(PROCNASA.BusinessLayer.CLS_Encryption.AES256_Decrypt("<ENCRYPTED_SERVICE_PASSWORD>"));

                                CoreFoundation.MinetraLicenseService.CLS_ProjectInfo LocalDataAccess = OBJTemporalService.GetProject(Convert.ToInt32(CurrentProjectId));

                                if (LocalDataAccess == null)
                                {
                                    // A project unknown both locally and remotely ends the process
                                    // with exit code 0 after this message.
                                    MessageBox.Show(string.Format("No fue posible encontrar al proyecto [{0}] especificado en el Projects.sys", CurrentProjectId));
                                    System.Environment.Exit(0);
                                }
                                else
                                {
                                    // IdSerial is fixed to 0 and LicenseSerial to empty for a
                                    // project found this way, so LicenseCode below becomes "0".
                                    LocalProjectInfo = new CLS_ProjectInfo()
                                    {
                                        EstuderDatabase = LocalDataAccess.EstuderDatabsase,
                                        PasswordDatabase = LocalDataAccess.PasswordDatabase,
                                        EbookDatabase = LocalDataAccess.EbookDatabase,
                                        PasswordPassword = LocalDataAccess.PasswordPassword,
                                        ConfigurationName = LocalDataAccess.ConfigurationName,
                                        PasswordServer = LocalDataAccess.PasswordServer,
                                        PasswordUser = LocalDataAccess.PasswordUser,
                                        IdSerial = 0,
                                        Id = LocalDataAccess.Id,
                                        LicenseObjectId = LocalDataAccess.LicenseObjectId,
                                        LicenseSerial = String.Empty
                                    };
                                }
                            }
                        }

                        // From here the Password* fields supply the server, user and password for
                        // all three databases, so all three connection strings point at the same
                        // server.
                        PROCNASA.GLOBAL.CONFIG.DbEstuder = LocalProjectInfo.EstuderDatabase;
                        PROCNASA.GLOBAL.CONFIG.DbPass = LocalProjectInfo.PasswordDatabase;
                        PROCNASA.GLOBAL.CONFIG.DbSystem = LocalProjectInfo.EbookDatabase;
                        PROCNASA.GLOBAL.CONFIG.Password = LocalProjectInfo.PasswordPassword;
                        PROCNASA.GLOBAL.CONFIG.ProjectName = LocalProjectInfo.ConfigurationName;
                        PROCNASA.GLOBAL.CONFIG.Server = LocalProjectInfo.PasswordServer;
                        PROCNASA.GLOBAL.CONFIG.Username = LocalProjectInfo.PasswordUser;
                        PROCNASA.GLOBAL.CONFIG.LicenseCode = LocalProjectInfo.IdSerial.ToString();
                        PROCNASA.GLOBAL.CONFIG.ProjectCode = LocalProjectInfo.Id.ToString();
                        PROCNASA.GLOBAL.CONFIG.LicenseObjectId = LocalProjectInfo.LicenseObjectId;
                        PROCNASA.GLOBAL.CONFIG.LicenseSerial = LocalProjectInfo.LicenseSerial;

                        string vServer = PROCNASA.GLOBAL.CONFIG.Server.ToString().Trim();

                        // A non-empty user selects SQL authentication with uid and pwd; a null or
                        // empty user selects Windows integrated security. Server and the database
                        // names must not be null, since ToString is called on them.
                        if (!String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.Username))
                        {
                            string vUser = PROCNASA.GLOBAL.CONFIG.Username.ToString().Trim();
                            string vPassword = PROCNASA.GLOBAL.CONFIG.Password.ToString().Trim();

                            PROCNASA.GLOBAL.CONFIG.SystemConnectionString = String.Format("server={0};uid={1};pwd={2};database={3}",
                                vServer, vUser, vPassword, PROCNASA.GLOBAL.CONFIG.DbSystem.ToString().Trim());
                            PROCNASA.GLOBAL.CONFIG.PassConnectionString = String.Format("server={0};uid={1};pwd={2};database={3}",
                                vServer, vUser, vPassword, PROCNASA.GLOBAL.CONFIG.DbPass.ToString().Trim());
                            PROCNASA.GLOBAL.CONFIG.EstuderConnectionString = String.Format("server={0};uid={1};pwd={2};database={3}",
                                vServer, vUser, vPassword, PROCNASA.GLOBAL.CONFIG.DbEstuder.ToString().Trim());
                        }
                        else
                        {
                            PROCNASA.GLOBAL.CONFIG.SystemConnectionString = String.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}",
                                PROCNASA.GLOBAL.CONFIG.DbSystem.ToString().Trim(), vServer);
                            PROCNASA.GLOBAL.CONFIG.PassConnectionString = String.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}",
                                PROCNASA.GLOBAL.CONFIG.DbPass.ToString().Trim(), vServer);
                            PROCNASA.GLOBAL.CONFIG.EstuderConnectionString = String.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}",
                                PROCNASA.GLOBAL.CONFIG.DbEstuder.ToString().Trim(), vServer);
                        }

                        // The names cross over: CONN_STRING_SIST receives the Estuder string and
                        // CONN_STRING_BOOK the System string. ChangeConfig99Connection uses the
                        // same mapping.
                        PROCNASA.GLOBAL.CONFIG.CONN_STRING_SIST = PROCNASA.GLOBAL.CONFIG.EstuderConnectionString;
                        PROCNASA.GLOBAL.CONFIG.CONN_STRING_PASS = PROCNASA.GLOBAL.CONFIG.PassConnectionString;
                        PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
                        PROCNASA.GLOBAL.CONFIG.CLAVE_SISTEMA = LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties.Resources.ProgramName;

                        // A single connection check with no retry; failure shows the project id
                        // and exits.
                        if (!SqlHelper.VerifyDatabaseConnection(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                        {
                            MessageBox.Show(string.Format("No fue posible contectarse al proyecto especificado: {0}", CurrentProjectId));
                            System.Environment.Exit(0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same "[ProjectId=" lookup as VerifySelectProject, with three differences. The remote
        /// fallback goes through CLS_LicenseServiceProxy. Each connection string is built by
        /// SqlHelper.BuildSQLConnectionString from that database's own server, user and password.
        /// The entry stays in the list. Every exception, including a non-numeric id, is written to
        /// the console and swallowed.
        /// </summary>
        private void ChangeConfig99Connection(List<String> paramList)
        {
            try
            {
                if (paramList != null)
                {
                    if (paramList.Count > 0)
                    {
                        String SearchParameter = paramList.Find(x => x.Contains("[ProjectId="));
                        if (!String.IsNullOrEmpty(SearchParameter))
                        {
                            String CurrentProjectId = System.Text.RegularExpressions.Regex.Match(SearchParameter, @"\d+").Value;
                            var objLocalProject = new CLS_Project();
                            CLS_ProjectInfo LocalProjectInfo = objLocalProject.GetProjectFromSys(Convert.ToInt32(CurrentProjectId));
                            var objLocalService = new CLS_LicenseServiceProxy();

                            // Called before the local result is checked, so it runs even when the
                            // projects file already has the project.
                            objLocalService.LicenseServiceActive();

                            if (LocalProjectInfo == null)
                            {
                                LocalProjectInfo = objLocalService.GetProject(Convert.ToInt32(CurrentProjectId));
                            }

                            // With no project, or an Id of 0 or less, the global configuration is
                            // left as it was, yet the connection check below still runs against
                            // the existing system string.
                            if (LocalProjectInfo != null)
                            {
                                if (LocalProjectInfo.Id > 0)
                                {
                                    PROCNASA.GLOBAL.CONFIG.ProjectName = LocalProjectInfo.ConfigurationName;
                                    PROCNASA.GLOBAL.CONFIG.LicenseSerial = LocalProjectInfo.LicenseSerial;
                                    PROCNASA.GLOBAL.CONFIG.LicenseObjectId = LocalProjectInfo.LicenseObjectId;
                                    PROCNASA.GLOBAL.CONFIG.ProjectCode = LocalProjectInfo.Id.ToString();

                                    PROCNASA.GLOBAL.CONFIG.SystemConnectionString = SqlHelper.BuildSQLConnectionString(LocalProjectInfo.EbookServer,
                                                                                                               LocalProjectInfo.EbookUser,
                                                                                                               LocalProjectInfo.EbookPassword,
                                                                                                               LocalProjectInfo.EbookDatabase);

                                    PROCNASA.GLOBAL.CONFIG.EstuderConnectionString = SqlHelper.BuildSQLConnectionString(LocalProjectInfo.EstuderServer,
                                                                                                               LocalProjectInfo.EstuderUser,
                                                                                                               LocalProjectInfo.EstuderPassword,
                                                                                                               LocalProjectInfo.EstuderDatabase);

                                    PROCNASA.GLOBAL.CONFIG.PassConnectionString = SqlHelper.BuildSQLConnectionString(LocalProjectInfo.PasswordServer,
                                                                                                               LocalProjectInfo.PasswordUser,
                                                                                                               LocalProjectInfo.PasswordPassword,
                                                                                                               LocalProjectInfo.PasswordDatabase);


                                    PROCNASA.GLOBAL.CONFIG.CONN_STRING_SIST = PROCNASA.GLOBAL.CONFIG.EstuderConnectionString;
                                    PROCNASA.GLOBAL.CONFIG.CONN_STRING_PASS = PROCNASA.GLOBAL.CONFIG.PassConnectionString;
                                    PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
                                }
                            }

                            // Up to three checks, each failure followed by a 2-second sleep. Three
                            // failures leave cnt at 3 after about 6 seconds and the process exits.
                            // A success on the third check stops the loop with cnt at 2, so
                            // processing continues.
                            int cnt = 0;
                            while (cnt < 3 && !SqlHelper.VerifyDatabaseConnection(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                            {
                                System.Threading.Thread.Sleep(2000);
                                cnt++;
                            }

                            if (cnt >= 3)
                            {
                                MessageBox.Show(string.Format("No fue posible contectarse al proyecto especificado: {0}", CurrentProjectId));
                                System.Environment.Exit(0);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs the book structure assembly while an xFrmProgress window bound to
        /// ChkAuditaNET.ProgressTable is shown. Without parameters it asks the user for
        /// confirmation first. With parameters it runs only if some entry contains "AUTOSTART" and
        /// otherwise does nothing. Any exception ends in an error message box.
        /// </summary>
        public void PerformBookVerification(List<string> ParameterList)
        {
            bool ShowMessage = true;

            try
            {
                Core.BusinessLayer.ChkAuditaNET ChkAuditaNET = new Core.BusinessLayer.ChkAuditaNET();

                if (ParameterList == null || ParameterList.Count <= 0)
                {
                    if (System.Windows.Forms.MessageBox.Show("¿Confirma que desea ejecutar el proceso de verificación de tablas?",
                            "Pregunta",
                            MessageBoxButtons.YesNo
                            , MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The using block disposes the progress form even when the assembly
                        // throws; the success message is reached only when it returns normally.
                        using (MINETRA.WinForms.xFrmProgress frm = new MINETRA.WinForms.xFrmProgress(ChkAuditaNET.ProgressTable))
                        {
                            frm.Show();

                            ChkAuditaNET.ExecuteAssemblyBookStructure();

                            frm.Close();

                        }
                        System.Windows.Forms.MessageBox.Show("Proceso de verificación de tablas terminado correctamente.",
                            "Información",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // A substring match, so an entry such as "/AUTOSTART=1" also counts.
                    if (ParameterList.FindAll(x => x.Contains("AUTOSTART")).Count > 0)
                    {
                        using (MINETRA.WinForms.xFrmProgress frm = new MINETRA.WinForms.xFrmProgress(ChkAuditaNET.ProgressTable))
                        {
                            frm.Show();

                            ChkAuditaNET.ExecuteAssemblyBookStructure();

                            frm.Close();

                        }
                        System.Windows.Forms.MessageBox.Show("Proceso de verificación de tablas terminado correctamente.",
                            "Información",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ShowMessage == true)
                {
                    MessageBox.Show(String.Format("PerformBookVerification: {0}", ex.Message),
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                else
                {
                    System.Console.WriteLine(String.Format("PerformBookVerification: {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Requires a saved client configuration with Id above 0 and a non-empty BackupDirectory;
        /// otherwise the user is told to configure it with F5. After confirmation it backs up the
        /// project described by PROCNASA.GLOBAL.CONFIG and names the directory on success. A false
        /// result shows no message.
        /// </summary>
        public void PerformBackUpDatabase()
        {
            CLS_ClientConfiguration configuration = new CLS_ClientConfiguration();

            var BackupParams = configuration.GetConfig();

            if (BackupParams.Id > 0 && !String.IsNullOrEmpty(BackupParams.BackupDirectory))
            {
                if (System.Windows.Forms.MessageBox.Show("¿Confirma que desea ejecutar el proceso de respaldo de la base de datos?",
                        "Pregunta", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                { 
                    if (new CLS_Project().BackupProject(PROCNASA.GLOBAL.CONFIG))
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format("Respaldo generado correctamente.\n\nEl respaldo puede recuperarlo en los archivos que se encuentran en el servidor en el directorio [{0}]",
                        BackupParams.BackupDirectory),
                        "Informacion",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    }
                }

            }
            else
                MessageBox.Show("No ha completado la configuracion general del sistema. Presione la tecla F5 para configurar las opciones de respaldo.", "Importante", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Opens xANC100010 only when company info exists. Otherwise it informs the user and calls
        /// Application.Exit, which asks the message loops and forms to close but returns here, so
        /// the explicit return is what stops the form from opening.
        /// </summary>
        private void performBrwoser()
        {
            CLS_CompaniaBAL BALCompania = new CLS_CompaniaBAL();

            if (BALCompania.GetCompaniaInfo() == null)
            {
                System.Windows.Forms.MessageBox.Show("Primero debe establecer la configuración de la empresa.",
                    "Información",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                Application.Exit();
                return;
            }

            performForm(new Forms.xANC100010());
        }

        /// <summary>
        /// Same company-info guard as performBrwoser, then opens xANC200012.
        /// </summary>
        private void perform500Plus()
        {
            CLS_CompaniaBAL BALCompania = new CLS_CompaniaBAL();

            if (BALCompania.GetCompaniaInfo() == null)
            {
                System.Windows.Forms.MessageBox.Show("Primero debe establecer la configuración de la empresa.",
                    "Información",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                Application.Exit();
                return;
            }

            performForm(new Forms.xANC200012());
        }

        /// <summary>
        /// After the same company-info guard, maps optional string arguments onto xANC210013. Dates
        /// go through Convert.ToDateTime using the current culture. Flags set true for "1" and
        /// false for any other non-empty value. dias goes through Convert.ToInt32. A null or empty
        /// argument leaves the form's default.
        /// </summary>
        private void perform500PlusFechas(string fhaInicial = null, string fhaFinal = null, string emitidos = null, string recibidos = null, string pass = null, string esAuto = null, string dias = null)
        {
            CLS_CompaniaBAL BALCompania = new CLS_CompaniaBAL();

            if (BALCompania.GetCompaniaInfo() == null)
            {
                System.Windows.Forms.MessageBox.Show("Primero debe establecer la configuración de la empresa.",
                    "Información",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                Application.Exit();
                return;
            }

            if (String.IsNullOrEmpty(pass))
            {
                Core.BusinessLayer.CLS_GeneralConfig_BAL objLocalGenaralConfigBal = new Core.BusinessLayer.CLS_GeneralConfig_BAL();
                // GetGeneralConfigInfo must return an object here. If the stored ContrasenaSAT is
                // also empty, PassParam and EsDirectoParam stay unset below.
                pass = objLocalGenaralConfigBal.GetGeneralConfigInfo().ContrasenaSAT;
            }

            Forms.xANC210013 xanC210013Frm = new Forms.xANC210013();

            if (!String.IsNullOrEmpty(fhaInicial))
            {
                xanC210013Frm.FechaInicialParam = Convert.ToDateTime(fhaInicial);
            }

            if (!String.IsNullOrEmpty(fhaFinal))
            {
                xanC210013Frm.FechaFinalParam = Convert.ToDateTime(fhaFinal);
            }

            if (!String.IsNullOrEmpty(emitidos))
            {
                if (emitidos == "1")
                {
                    xanC210013Frm.EmitidosParam = true;
                }
                else
                {
                    xanC210013Frm.EmitidosParam = false;
                }
            }

            if (!String.IsNullOrEmpty(recibidos))
            {
                if (recibidos == "1")
                {
                    xanC210013Frm.RecibidosParam = true;
                }
                else
                {
                    xanC210013Frm.RecibidosParam = false;
                }
            }

            // A password, whether passed in or read from the general configuration, also marks the
            // run as direct.
            if (!String.IsNullOrEmpty(pass))
            {
                xanC210013Frm.PassParam = pass;
                xanC210013Frm.EsDirectoParam = true;
            }

            if (!String.IsNullOrEmpty(esAuto))
            {
                if (esAuto == "1")
                {
                    xanC210013Frm.EsAutoParam = true;
                }
                else
                {
                    xanC210013Frm.EsAutoParam = false;
                }
            }

            if (!String.IsNullOrEmpty(dias))
            {
                xanC210013Frm.DiasAntesParam = Convert.ToInt32(dias);
            }

            performForm(xanC210013Frm);
        }

        /// <summary>
        /// Without parameters it opens xANC610010 interactively with messages on. With parameters
        /// it needs at least five: [0] initial date, [1] final date, [2] and [3] the "1" flags for
        /// SaveInvoice and SaveReceived, and [4] a day count, plus an optional [5]. It stores them
        /// in the static CLS_SATProcess.CurrentSettings and sets IsAutoImport, so the run depends
        /// on shared static state.
        /// </summary>
        private void performAnalysisMetadataWS(List<string> ParameterList)
        {
            Forms.SATProcess.xANC610010 xANC600100Frm = new Forms.SATProcess.xANC610010();

            xANC600100Frm.showMessages = true;

            if (ParameterList != null)
            {
                if (ParameterList.Count > 0)
                {
                    // One to four entries only show this message; no form opens.
                    if (ParameterList.Count < 5)
                    {
                        System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios",
                            "Información",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);

                        return;
                    }

                    CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();
                    CLS_SATProcess.CurrentSettings.InitialDate = Convert.ToDateTime(ParameterList[0]);
                    CLS_SATProcess.CurrentSettings.FinalDate = Convert.ToDateTime(ParameterList[1]);
                    CLS_SATProcess.CurrentSettings.SaveInvoice = ParameterList[2] == "1" ? true : false;
                    CLS_SATProcess.CurrentSettings.SaveReceived = ParameterList[3] == "1" ? true : false;

                    // A positive day count replaces [0] and [1] with a window ending yesterday.
                    // With 7, InitialDate is today minus 7 days and FinalDate today minus 1 day, a
                    // 7-day range. Zero or a negative value keeps the explicit dates; a
                    // non-numeric value throws FormatException.
                    if (Convert.ToInt32(ParameterList[4]) > 0)
                    {
                        CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today.AddDays(-1);
                        CLS_SATProcess.CurrentSettings.InitialDate = DateTime.Today.AddDays(Convert.ToInt32(ParameterList[4]) * -1);
                    }

                    // A sixth entry of "1" collapses the range to the single InitialDate day. It
                    // is applied after the day-count override, so with 7 both dates become today
                    // minus 7 days.
                    if (ParameterList.Count >= 6)
                    {
                        if (ParameterList[5] == "1")
                        {
                            CLS_SATProcess.CurrentSettings.FinalDate = CLS_SATProcess.CurrentSettings.InitialDate;
                        }
                    }

                    // Automatic mode turns messages off, replacing the earlier true.
                    xANC600100Frm.IsAuto = true;
                    xANC600100Frm.showMessages = false;

                    CLS_SATProcess.IsAutoImport = true;
                }
            }

            performForm(xANC600100Frm);
        }

        /// <summary>
        /// Without parameters it opens xANC990010 interactively. With parameters it needs at least
        /// four: year and month of the start cut, then year and month of the end cut, each turned
        /// into the first day of that month. A fifth entry other than "0" sets IsToDate.
        /// </summary>
        private void performMetadatosvsDescargadosMultiempresa(List<string> ParameterList)
        {
            Forms.SATWSProcess.xANC990010 frm = new Forms.SATWSProcess.xANC990010();


            if (ParameterList != null)
            {
                if (ParameterList.Count > 0)
                {
                    if (ParameterList.Count < 4)
                    {
                        System.Windows.Forms.MessageBox.Show("No se recibieron todos los parámetros necesarios",
                            "Información",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);

                        return;
                    }

                    CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();

                    // Non-numeric text makes int.Parse throw FormatException, and a month such as
                    // 13 makes the DateTime constructor throw ArgumentOutOfRangeException; neither
                    // is caught here.
                    DateTime IniCorteDT = new DateTime(int.Parse(ParameterList[0]), int.Parse(ParameterList[1]), 01);
                    DateTime FinCorteDT = new DateTime(int.Parse(ParameterList[2]), int.Parse(ParameterList[3]), 01);

                    CLS_SATProcess.CurrentSettings.InitialDate = IniCorteDT;
                    CLS_SATProcess.CurrentSettings.FinalDate = FinCorteDT;

                    if (ParameterList.Count > 4 && ParameterList[4].ToString() != "0")
                        frm.IsToDate = true;

                    frm.IsAuto = true;
                }
            }

            performForm(frm);
        }

        /// <summary>
        /// Opens xANC110010 without setting a satellite type, unlike
        /// performComprobantesImportados_misatix.
        /// </summary>
        private void performComprobantesImportados()
        {
            performForm(new Forms.xANC110010());
        }
    }
}

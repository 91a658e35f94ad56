/*
 * Hosts a WebView2 browser that opens the SAT CFDI viewers, signs in with a FIEL certificate and
 * key read from stored attachments, and fills the viewer's search filters. The constructor checks
 * the 'runtimes' folder and wires the browser events only when the registry lists a program whose
 * display name contains "webview". On Shown, ConfigurarNavegador downloads and opens the runtime
 * installers if that program is missing, and InicializarNavegador starts the browser core and
 * navigates to the viewer chosen by TipoVisor. NavigationCompleted then drives login and filter
 * steps by matching the current address, and closing or Exit navigates to the logout page. The
 * async helpers record failures in taskErrors, which gates later steps, and the loading splash is
 * driven through CallBack with the "SHOWLOADING" and "HIDELOADING" steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Win32;
using Microsoft.Web.WebView2.Core;
using System.Text;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.VisoresSAT
{
    public partial class xANC140010 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Relative folder "Temp&lt;sep&gt;WebViewRuntime&lt;sep&gt;", built with the platform
        /// separator, so it resolves against the current working directory. The trailing separator
        /// lets file names be appended directly, e.g. "Temp\WebViewRuntime\WVR_x64.exe" on Windows.
        /// </summary>
        private string downloadPath = string.Format("Temp{0}WebViewRuntime{1}", Path.DirectorySeparatorChar, Path.DirectorySeparatorChar);
        /// <summary>
        /// Events fired through this object reach Callback_GralCallBack, which is subscribed in the
        /// constructor and turns the StepCustom text into splash actions.
        /// </summary>
        protected CLS_BackgroundCallBack CallBack;
        private LORVAVEX.PROCNASA.Controls.CTRL_LoadingSplash LoadingSplash;
        /// <summary>
        /// Kept lowercase because IsInstalledWebViewRuntime lowercases each display name before the
        /// Contains test, so the match is case-insensitive only while this value stays lowercase.
        /// </summary>
        protected const string WebViewProgramName = "webview";
        /// <summary>
        /// Shared error list: StartBrowser, DownloadRuntimes, DownloadFileAsync,
        /// InicializarNavegador and ConfigurarNavegador append messages here instead of throwing. A
        /// non-empty list blocks StartBrowser and the logout steps, and it is shown by Shown and
        /// ConfigurarNavegador. Nothing in this class removes entries, so one recorded failure
        /// stays in force for the life of the form.
        /// </summary>
        private List<string> taskErrors = new List<string>();

        /// <summary>
        /// Address constants for the login pages, the two viewers, logout and the runtime
        /// installers; the navigation and download code reads them by name, and NavigationCompleted
        /// compares the current address against literal copies of the same viewer Home addresses.
        /// </summary>
        public struct Links
        {
            // Login
            public const string LoginCiecPage = "https://loginda.siat.sat.gob.mx/nidp/wsfed/ep?id=ciec&sid=0&option=credential&sid=0";
            public const string LoginFielPage = "https://loginda.siat.sat.gob.mx/nidp/app/login?id=fiel";

            // Visor Emisor / Receptor 
            public const string VisorHome = "https://ptcvisorcfdiingegr.clouda.sat.gob.mx/Home";
            public const string VisorRoot = "https://ptcvisorcfdiingegr.clouda.sat.gob.mx";

            // Visor General 

            public const string VisorGeneralVisorIngreso = "https://ptscvisorcfdi.clouda.sat.gob.mx/VisorIngresos";
            public const string VisorGeneralHome = "https://ptscvisorcfdi.clouda.sat.gob.mx/Home";
            public const string VisorGeneralRoot = "https://ptscvisorcfdi.clouda.sat.gob.mx";
            public const string LogOut = "https://loginda.siat.sat.gob.mx/nidp/app/plogout";
            public const string Test = "https://www.google.com";

            public const string DownloadWebView2Runtime = "https://developer.microsoft.com/en-us/microsoft-edge/webview2/?form=MA13LH#download";
            /// <summary>
            /// DownloadRuntimes fetches these two installers in parallel into downloadPath as
            /// WVR_x86.exe and WVR_x64.exe.
            /// </summary>
            public const string WebViewRuntimex86 = "https://downloads.vendor.example/Downloads/Complementos/MicrosoftEdgeWebView2RuntimeInstallerX86.exe";
            public const string WebViewRuntimex64 = "https://downloads.vendor.example/Downloads/Complementos/MicrosoftEdgeWebView2RuntimeInstallerX64.exe";
        }


        /// <summary>
        /// The order matters: InitializeComponent creates WebViewEdge and ExitBarButtonItem before
        /// anything touches them. If VerifyFolderRuntimes throws, control jumps to the catch, so
        /// the WebView2 handlers, LoadingSplash, CallBack and the Exit click handler are not set,
        /// while the form itself is still constructed.
        /// </summary>
        public xANC140010()
        {
            try
            {
                InitializeComponent();

                // Verifica la estructura de las carpeta 'runtimes'
                VerifyFolderRuntimes();

                // Verificar si esta instalado el navegador WebViewEdge y la versión de v2 o no.
                // if sí esta instalado.
                if (IsInstalledWebViewRuntime(WebViewProgramName))
                {
                    // ======== WebView2 ===========
                    // WebViewEdge.CoreWebView2InitializationCompleted
                    WebViewEdge.CoreWebView2InitializationCompleted += WebViewEdge_CoreWebView2InitializationCompleted;

                    // WebViewEdge.NavigationStarting
                    WebViewEdge.NavigationStarting += WebViewEdge_NavigationStarting;

                    // WebViewEdge.NavigationCompleted
                    WebViewEdge.NavigationCompleted += WebViewEdge_NavigationCompleted;

                    // WebViewEdge.ContentLoading
                    WebViewEdge.ContentLoading += WebViewEdge_ContentLoading;
                }

                // Instancias
                LoadingSplash = new LORVAVEX.PROCNASA.Controls.CTRL_LoadingSplash(this, LORVAVEX.PROCNASA.Controls.CTRL_LoadingSplash.eLoadingType.Normal, DevExpress.Utils.HorzAlignment.Default);
                // CallBack has to exist before Shown runs, because ConfigurarNavegador and
                // InicializarNavegador fire their splash messages through it.
                CallBack = new CLS_BackgroundCallBack();

                // Eventos
                CallBack.GralCallBack += Callback_GralCallBack;
                ExitBarButtonItem.ItemClick += BarButtonItem_ItemClick;

            }
            catch (Exception ex)
            {
                // Constructor failures are only shown in a message box and not rethrown, so the
                // caller still receives a form instance.
                System.Windows.Forms.MessageBox.Show($"xANC140010: {ex.Message}", "Ha ocurrido un error", MessageBoxButtons.OK);
            }
        }

        #region Funciones 
        /// <summary>
        /// Verfica si esta instalado el programa en las aplicaciones instalado,
        /// Según Registros del SO. Estos keys son normales para las de 64(x64) y 
        /// 86(x86) Bit.
        /// 
        /// Verifica la existencia del navegador por el Registry del Sistema Operativo: 
        /// "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall" || "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall" || "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall"
        /// En la lectura de las respectivas keys, darán listas de AppGuid o Names de cada aplicacion, por ello
        /// del codigo que se optiene "applicationName" que es su Name para verificar con su respectivo comparador "Contains".
        /// </summary>
        /// <param name="programName"></param>
        /// <returns>Estado del navegados WebView2</returns>
        private bool IsInstalledWebViewRuntime(string programName)
        {
            // Searches three uninstall locations in order: the native machine key, the 32-bit view
            // under Wow6432Node, then the current user's key. The first DisplayName containing
            // programName returns true; for example a display name "WebView2 Runtime" lowercases
            // to "webview2 runtime", which contains "webview". Each call rescans the registry, and
            // the rest of the class calls it several times, so the answer can change after the
            // user installs the runtime.
            string registryKeyPath;
            string applicationName;

            // Win32: SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{AppGuid}
            // Win64: SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{AppGuid}
            // The AppGuid is a unique value to represent this program - this can be looked up in the registry under the two paths above
            registryKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            // OpenSubKey returns null when the path does not exist, and that location is then
            // skipped.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(registryKeyPath);
            if (key != null)
            {
                // Select is lazy, so each application subkey is opened only as the loop reaches
                // it.
                var applications = key.GetSubKeyNames().Select(keyName => key.OpenSubKey(keyName));
                foreach (var application in applications)
                {
                    // The "as string" cast yields null when DisplayName is missing or not a
                    // string, and the null check then skips that entry.
                    applicationName = application.GetValue("DisplayName") as string;
                    if (applicationName != null && applicationName.ToLower().Contains(programName))
                        return true;
                }
                // Reached only after a full scan without a match, since a match returns from
                // inside the loop.
                key.Close();
            }

            // Win32 y 86
            registryKeyPath = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
            key = Registry.LocalMachine.OpenSubKey(registryKeyPath);
            if (key != null)
            {
                var applications = key.GetSubKeyNames().Select(keyName => key.OpenSubKey(keyName));
                foreach (var application in applications)
                {
                    applicationName = application.GetValue("DisplayName") as string;
                    if (applicationName != null && applicationName.ToLower().Contains(programName))
                        return true;
                }
                key.Close();
            }

            registryKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            // Same relative path under the current user hive, which covers per-user installs.
            key = Registry.CurrentUser.OpenSubKey(registryKeyPath);
            if (key != null)
            {
                var applications = key.GetSubKeyNames().Select(keyName => key.OpenSubKey(keyName));
                foreach (var application in applications)
                {
                    applicationName = application.GetValue("DisplayName") as string;
                    if (applicationName != null && applicationName.ToLower().Contains(programName))
                        return true;
                }
                key.Close();
            }

            // False when none of the three locations lists a matching display name.
            return false; // no encontrado
        }

        /// <summary>
        /// Loggin a los Visores WEB
        /// </summary>
        /// <returns></returns>
        private bool IsLoggin()
        {
            // Any exception, for example a failed lookup or a missing attachment, returns false.
            // The only caller, NavigationCompleted, ignores the result.
            try
            {
                // Loads the stored FIEL record, whose Id and ClavePrivada are used below, then the
                // "Aud_FielTemporal" book, whose Id together with "E", the record Id and a field
                // name selects each attachment.
                CLS_FielTemporal_BAL _blTipoDocumentoAudita = new CLS_FielTemporal_BAL();

                var tipoDocDA = _blTipoDocumentoAudita.GetFIELInfo();
                CLS_Book _blBook = new CLS_Book();
                CLS_BookInfo ebookInfo = new CLS_BookInfo();

                // instancia book
                ebookInfo = _blBook.GetBook("Aud_FielTemporal");

                CLS_FileFieldAttachmentBAL _fFieldAttach = new CLS_FileFieldAttachmentBAL();

                // Certificado
                string filecerName = _fFieldAttach.GetFileName(ebookInfo.Id, "E", tipoDocDA.Id, "RutaCertificado");
                byte[] filecerCon = _fFieldAttach.GetFileData(ebookInfo.Id, "E", tipoDocDA.Id, "RutaCertificado");

                // Llave
                string fileKeyName = _fFieldAttach.GetFileName(ebookInfo.Id, "E", tipoDocDA.Id, "RutaKey");
                byte[] filekeyCon = _fFieldAttach.GetFileData(ebookInfo.Id, "E", tipoDocDA.Id, "RutaKey");

                // Metodos
                string Refs = string.Empty;
                // JavaScript helpers for the login page. B64toFile decodes base64 into bytes,
                // wraps them in a File inside a DataTransfer and returns its FileList, which can
                // then be assigned to a file input. triggerInput fires input and change so the
                // page reacts to the new value. setcer and setkey fill the first form's
                // certificate and private-key inputs. Refs uses only double quotes inside, because
                // it is later embedded in a single-quoted JavaScript string.
                Refs += "function B64toFile(PfxB64, filename) {";

                Refs += "let u8arr = Uint8Array.from(atob(PfxB64), c => c.charCodeAt(0));";
                Refs += "let dataTransferCert = new DataTransfer();";
                Refs += "dataTransferCert.items.add(new File([u8arr], filename, { lastModified: new Date() }));";
                Refs += "return dataTransferCert.files;";

                Refs += "}";

                Refs += "function triggerInput(element) {";
                Refs += "element.dispatchEvent(new window.Event(\"input\", { bubbles: true }));";
                Refs += "element.dispatchEvent(new Event(\"change\")); ";
                Refs += "}";

                Refs += "function setcer(b64cer,namecer){";
                Refs += "document.forms[0].elements.fileCertificate.files = B64toFile(b64cer,namecer);";
                Refs += "triggerInput(document.querySelector(\"#fileCertificate\")); ";
                Refs += "}";

                Refs += "function setkey(b64key,namekey){";
                Refs += "document.forms[0].elements.filePrivateKey.files = B64toFile(b64key,namekey);";
                Refs += "triggerInput(document.querySelector(\"#filePrivateKey\"));";
                Refs += "}";

                // Injects the helpers by appending a script element to the page head; the helpers
                // must be defined before setcer and setkey are called below.
                StringBuilder builder = new StringBuilder();
                builder.Append("var script = document.createElement('script'); ");
                builder.Append("script.type ='text/javascript'; ");
                builder.Append("script.text = '" + Refs + "'; ");
                builder.Append("document.getElementsByTagName('head')[0].appendChild(script);");

                // Agregar script al formulario
                WebViewEdge.CoreWebView2.ExecuteScriptAsync(builder.ToString());

                // Ejecutando funciones Base64 to File
                WebViewEdge.CoreWebView2.ExecuteScriptAsync("setcer('" + Convert.ToBase64String(filecerCon) + "','" + System.Web.HttpUtility.JavaScriptStringEncode(filecerName) + "')");
                // Base64 output contains only letters, digits, '+', '/' and '=', so it fits inside
                // the single-quoted argument, while file names and the password pass through
                // JavaScriptStringEncode to escape quotes. The pauses of 100, 100 and 700 ms space
                // out the queued calls, 900 ms in total before submit.
                Thread.Sleep(100);
                WebViewEdge.CoreWebView2.ExecuteScriptAsync("setkey('" + Convert.ToBase64String(filekeyCon) + "','" + System.Web.HttpUtility.JavaScriptStringEncode(fileKeyName) + "')");
                Thread.Sleep(100);
                WebViewEdge.CoreWebView2.ExecuteScriptAsync("document.querySelector('#privateKeyPassword').value='" + System.Web.HttpUtility.JavaScriptStringEncode(tipoDocDA.ClavePrivada) + "';");
                Thread.Sleep(700);
                WebViewEdge.CoreWebView2.ExecuteScriptAsync("document.forms[0].elements.submit.click();");
                // The ExecuteScriptAsync tasks are not awaited, so true means the scripts were
                // queued without an exception, not that the portal accepted the login.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Verifica que este correcta la estructura de la carpeta 'runtimes' con su repectivas carpertas subsecuentes a los dlls.
        /// </summary>
        /// <exception cref="Exception"></exception>
        private void VerifyFolderRuntimes()
        {
            // Precondition: the working directory must contain a 'runtimes' folder; GetFiles
            // throws DirectoryNotFoundException if it is absent. Each DLL is mapped to its name
            // and its folder with the working directory removed, e.g.
            // "<cwd>\runtimes\win-x64\native\WebView2Loader.dll" gives RelativePath
            // "\runtimes\win-x64\native".
            DirectoryInfo currentDirectory = new DirectoryInfo($@"{Environment.CurrentDirectory}{Path.DirectorySeparatorChar}runtimes");
            var FilesDLLMap = currentDirectory.GetFiles(@"*.dll", SearchOption.AllDirectories).Select(f => new
                                                {
                                                    FileName = f.Name,
                                                    RelativePath = f.Directory.ToString().Replace(Environment.CurrentDirectory, "")
                                                }).ToList();

            // Counts WebView2Loader entries per architecture folder: the first count checks
            // "win-arm64", the second "win-x64" and the third "win-x86". The "win-x64" test cannot
            // match "win-arm64", so each folder is counted separately. A zero count throws with a
            // message naming the missing architecture.
            var win_x64_directory = FilesDLLMap.Where(f => f.FileName.Contains("WebView2Loader") && f.RelativePath.Contains(@"win-arm64")).Count();
            var win_x86_directory = FilesDLLMap.Where(f => f.FileName.Contains("WebView2Loader") && f.RelativePath.Contains("win-x64")).Count();
            var win_x0_directory = FilesDLLMap.Where(f => f.FileName.Contains("WebView2Loader") && f.RelativePath.Contains("win-x86")).Count();
            if (win_x64_directory == 0) throw new Exception("Verifica, no existe 'WebView2Loader.dll' para arm64 en la carpeta 'runtimes'...");
            if (win_x86_directory == 0) throw new Exception("Verifica, no existe 'WebView2Loader.dll' para x64 en la carpeta 'runtimes'...");
            if (win_x0_directory == 0) throw new Exception("Verifica, no existe 'WebView2Loader.dll' para x86 en la carpeta 'runtimes'...");
        }

        /// <summary>
        /// Inicia el navegador WebView2
        /// </summary>
        /// <returns></returns>
        private async Task StartBrowser()
        {
            // EnsureCoreWebView2Async(null) uses the default environment; once it completes,
            // WebViewEdge.CoreWebView2 is available for Navigate and ExecuteScriptAsync. It is
            // skipped when the runtime is not found or an earlier step recorded an error.
            try
            {
                if (IsInstalledWebViewRuntime(WebViewProgramName) && taskErrors.Count == 0) await WebViewEdge.EnsureCoreWebView2Async(null);
            }
            catch (Exception ex)
            {
                taskErrors.Add($"StartBrowser: {ex.Message}");
            }
        }

        /// <summary>
        /// Descargar los Runtimes para su sistema operativo
        /// </summary>
        /// <returns></returns>
        private async Task DownloadRuntimes()
        {
            // Runs only when the runtime is not found: shows the splash, creates the relative
            // download folder if needed and downloads both installers in parallel.
            try
            {
                if (!IsInstalledWebViewRuntime(WebViewProgramName))
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = $"Descargando WebViewRuntime para su sistema...",
                        MssgGral = "Por favor espere..."
                    });

                    if (!Directory.Exists(downloadPath)) Directory.CreateDirectory(downloadPath);

                    // DownloadFileAsync catches its own failures, so WhenAll completes normally
                    // and a failed download is reported only through taskErrors while the other
                    // download continues.
                    await Task.WhenAll(new List<Task>() {
                                DownloadFileAsync(Links.WebViewRuntimex64, downloadPath + "WVR_x64.exe"),
                                DownloadFileAsync(Links.WebViewRuntimex86, downloadPath + "WVR_x86.exe")
                    });
                }
            }
            catch (Exception ex)
            {
                taskErrors.Add($"DownloadRuntimes: {ex.Message}");
            }
        }

        /// <summary>
        /// Inicializa el navegador, en base al tipo de visor 'General, Emisor y/o Receptor'
        /// </summary>
        private async void InicializarNavegador()
        {
            // Waits for the browser core and then navigates according to TipoVisor; any other
            // TipoVisor value leaves the browser on a blank page. If StartBrowser skipped
            // initialization, the Navigate call throws and its message is recorded in taskErrors.
            // The splash shown here is hidden only by the login branch of NavigationCompleted.
            try
            {
                if (IsInstalledWebViewRuntime(WebViewProgramName))
                {
                    await StartBrowser();

                    // Inicio ventana
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = $"Accediendo a los Visores",
                        MssgGral = "Por favor espere..."
                    });

                    // Visor Emisor/Receptor
                    if (TipoVisor == CLS_VisoresSATDataInfo.TipoVisorEnum.EmisorReceptor)
                        WebViewEdge.CoreWebView2.Navigate(Links.VisorHome);

                    // Visor General
                    if (TipoVisor == CLS_VisoresSATDataInfo.TipoVisorEnum.General)
                        WebViewEdge.CoreWebView2.Navigate(Links.VisorGeneralRoot);
                }
            }
            catch (Exception ex)
            {
                taskErrors.Add($"InicializarNavegador: {ex.Message}");
            }
        }

        /// <summary>
        /// Configura el Navegador y verifica al repsectiva descarga del Runtimes por SO.
        /// Abre la ruta donde esta el Runtimes, para la respectiva instalacion, despues se cierra.
        /// </summary>
        private async void ConfigurarNavegador()
        {
            // After the download attempt the registry is checked again. If the runtime is still
            // absent, recorded errors are shown and the method stops; otherwise the download
            // folder opens in the shell, and dismissing the OK-only message box closes the form.
            // That close runs FormClosing, which skips logout because the runtime is still not
            // found.
            try
            {
                // Por favor primero instale el Runtimes descargado...
                await DownloadRuntimes();
                if (!IsInstalledWebViewRuntime(WebViewProgramName))
                {
                    if (taskErrors.Count > 0)
                    {
                        System.Windows.Forms.MessageBox.Show($"ConfigurarNavegador: {string.Join(" | ", taskErrors)}", "Ha ocurrido un error", MessageBoxButtons.OK);
                        return;
                    }
                    Process.Start(new ProcessStartInfo()
                    {
                        FileName = downloadPath,
                        UseShellExecute = true,
                        Verb = "open"
                    });
                    if (MessageBox.Show("Se ha finalizado la descarga, instale la versión de su sistema operativo...", "Proceso de Instalación") == System.Windows.Forms.DialogResult.OK)
                        this.Close();
                }
            }
            catch (Exception ex)
            {
                taskErrors.Add($"ConfigurarNavegador: {ex.Message}");
            }
        }

        #region Download 
        /// <summary>
        /// Descargar los Runtimes, en async/await
        /// </summary>
        /// <param name="url"></param>
        /// <param name="pathFile"></param>
        private async Task DownloadFileAsync(string url, string pathFile)
        {
            // The WebClient is disposed once the download finishes or fails. Errors are recorded
            // instead of thrown so the parallel sibling download keeps running.
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    await webClient.DownloadFileTaskAsync(url, pathFile);
                }
            }
            catch (Exception ex)
            {
                taskErrors.Add($"DownloadFileAsync: {ex.Message}");
            }
        }
        #endregion

        #endregion

        #region Eventos 

        /// <summary>
        /// Eventos: Loading Splash. Es para la ventana de 'Transición'
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            // Ordinal, case-sensitive match on StepCustom: "SHOWLOADING" sets the caption from
            // MssgGral and the description from MssgDet before showing the splash, "HIDELOADING"
            // hides it, and any other value is ignored.
            switch (e.Response.StepCustom)
            {
                case "SHOWLOADING":
                    this.LoadingSplash.SetCaption(e.Response.MssgGral);
                    this.LoadingSplash.SetDescription(e.Response.MssgDet);
                    this.LoadingSplash.Show();
                    break;
                case "HIDELOADING":
                    this.LoadingSplash.Hide();
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Wired in the designer; setup is done in Shown instead, after the form is visible.
        /// </summary>
        private void xANC140010_Load(object sender, EventArgs e) { }

        /// <summary>
        /// Evento cuando el formulario ya cargo todo.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xANC140010_Shown(object sender, EventArgs e)
        {
            // Both calls are async void and are not awaited: each runs synchronously until its
            // first pending await and then returns here. When the runtime is installed,
            // DownloadRuntimes reaches no await, so ConfigurarNavegador finishes before
            // InicializarNavegador starts and pauses at EnsureCoreWebView2Async.
            try
            {
                // Configurar los Runtimes necesarios si no esta instalado o cuando exista algún error.
                ConfigurarNavegador();

                // Inicia el navegador Siempre y cuando este instalado el Runtimes del navegador WebView2
                InicializarNavegador();

                // Renombrar el Formulario
                Text = $"VISORES";

                // Ventana 
                FormNameBarStaticItem.Caption = this.Name;

                // Reports only the errors recorded before the two async methods first yielded;
                // errors recorded later are shown only where ConfigurarNavegador displays them.
                if (taskErrors.Count > 0) throw new Exception(string.Join(" | ", taskErrors));
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show($"xANC140010_Shown: {ex.Message}", "Ha ocurrido un error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Evento de Completo de Carga por Navegador Web2, en base a la ruta init.
        /// Selecciona unos tipos de visores que deben de estar activados por default.
        /// 
        /// + Seteo de datos del Visor:    
        ///  > Tipo Emisión ='Emitidas' or 'Recibidas'    
        ///  > Tipo CFDI ='Ingreso' or 'Egreso' or 'Nomina'    
        ///  > Periodo = Ejercicio    
        ///  > Regimen = Regimen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebViewEdge_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // Each branch tests the browser's current address, so a single page load can trigger
            // at most one of the login branches and at most one of the viewer branches. The
            // Thread.Sleep pauses run on the thread raising the event, between the queued scripts.
            // Errors surface in a message box, while script failures inside the page are not
            // reported back, because the ExecuteScriptAsync tasks are not awaited.
            try
            {
                // start login page by fiel & ciec
                if (WebViewEdge.Source.AbsoluteUri.Contains("loginda.siat.sat.gob.mx/nidp/wsfed"))
                {
                    // On the credential-choice login page, clicks the element with id buttonFiel.
                    this.CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = $"Iniciando sesión por FIEL",
                        MssgGral = "Por favor espere..."
                    });
                    Thread.Sleep(100);
                    WebViewEdge.CoreWebView2.ExecuteScriptAsync("window.document.getElementById('buttonFiel').click()");
                    Thread.Sleep(600);
                }

                // login page by fiel
                if (WebViewEdge.Source.AbsoluteUri.Contains("https://loginda.siat.sat.gob.mx/nidp/app"))
                {
                    // On login-application pages, IsLoggin fills the certificate, key and password
                    // and submits the form; this is the only place that fires "HIDELOADING".
                    this.CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = $"Iniciando sesión",
                        MssgGral = "Por favor espere..."
                    });
                    this.IsLoggin();

                    Thread.Sleep(300);
                    this.CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "HIDELOADING"
                    });
                }

                // Funciones Necesarias Js
                string RefsJs = string.Empty;
                // selectDropdownByValue selects the option whose visible text equals the given
                // text, not its value attribute. selectRadioById checks a radio button. RefsJs is
                // prepended to each script that calls these helpers so that they are defined in
                // that script.
                RefsJs += "function selectDropdownByValue(elementId, text) { let select = document.querySelector(elementId); let options = Array.from(select.options); let option = options.find(item => item.text === text); option.selected = true; }";
                RefsJs += "function selectRadioById(elementId) { document.querySelector(elementId).checked = true; }";

                // Visor Inicial Emisor/Receptor
                if (WebViewEdge.Source.AbsoluteUri == "https://ptcvisorcfdiingegr.clouda.sat.gob.mx/Home")
                {
                    // Remover Inicio Menu
                    WebViewEdge.CoreWebView2.ExecuteScriptAsync("for (var i = 0; (li = document.querySelectorAll('.navbar-nav.ml-auto li')[i]); i++) { if (li.innerText == 'Inicio') li.parentNode.removeChild(li); console.log(li.innerText); }");
                    // Removes navigation items whose text is exactly 'Inicio', then fills the
                    // filters in order with 800 ms pauses: direction, CFDI type, period, regime,
                    // then search.
                    Thread.Sleep(800);

                    // Buscar Por Emitidas o Recibidas
                    var rbEmiRec = this.FacturaDireccion.ToString().ToLower().Substring(0, 3);
                    // Element ids come from the first three letters of the enum names. Direction
                    // is lowercased and type is not: a value named Emitidas gives '#rbEmiRec_emi',
                    // and Ingreso gives '#rbTipoCFDI_Ing'. A name shorter than three characters
                    // makes Substring throw into the catch.
                    WebViewEdge.CoreWebView2.ExecuteScriptAsync($"{RefsJs} document.querySelector('#rbEmiRec_{rbEmiRec}').click(); selectRadioById('#rbEmiRec_{rbEmiRec}');");
                    Thread.Sleep(800);

                    // Buscar por Ingresos, Egresos, Nominas.
                    var rbTipoCFDI = this.CFDITipo.ToString().Substring(0, 3);
                    WebViewEdge.CoreWebView2.ExecuteScriptAsync($"{RefsJs} document.querySelector('#rbTipoCFDI_{rbTipoCFDI}').click(); selectRadioById('#rbTipoCFDI_{rbTipoCFDI}');");
                    Thread.Sleep(800);

                    // Periodo
                    WebViewEdge.CoreWebView2.ExecuteScriptAsync($"{RefsJs} document.querySelector('select').addEventListener('change', selectDropdownByValue('select', '{this.Ejercicio}')); document.querySelector('select').dispatchEvent(new Event('change'));");
                    // selectDropdownByValue runs while the addEventListener arguments are
                    // evaluated, so the option whose text equals Ejercicio is selected at once,
                    // and the dispatched change event lets the page react. Ejercicio is an int, so
                    // it is inserted without encoding; Regimen is encoded because it is free text.
                    Thread.Sleep(800);

                    // Regimen Fiscal
                    WebViewEdge.CoreWebView2.ExecuteScriptAsync($"{RefsJs} document.querySelector('#cmbRégimen2').addEventListener('change', selectDropdownByValue('#cmbRégimen2', '{System.Web.HttpUtility.JavaScriptStringEncode(this.Regimen)}')); document.querySelector('#cmbRégimen2').dispatchEvent(new Event('change'));");
                    Thread.Sleep(800);

                    // Buscar
                    WebViewEdge.CoreWebView2.ExecuteScriptAsync($"window.document.querySelector('.btn.blueButton').click();");
                }

                // Visor General
                if (WebViewEdge.Source.AbsoluteUri == "https://ptscvisorcfdi.clouda.sat.gob.mx/Home")
                {
                    // The general viewer gets a fixed 3000 ms pause before its period is set, and
                    // no direction, type or regime filters.
                    Thread.Sleep(3000);

                    // Periodo
                    WebViewEdge.CoreWebView2.ExecuteScriptAsync($"{RefsJs} document.querySelector('select').addEventListener('change', selectDropdownByValue('select', '{this.Ejercicio}')); document.querySelector('select').dispatchEvent(new Event('change'));");
                    Thread.Sleep(800);

                    // Buscar
                    WebViewEdge.CoreWebView2.ExecuteScriptAsync($"window.document.querySelector('.btn.blueButton').click();");
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show($"WebViewEdge_NavigationCompleted: {ex.Message}", "Ha ocurrido un error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Evento del navegador que ya termino el procesamiento.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebViewEdge_ContentLoading(object sender, CoreWebView2ContentLoadingEventArgs e)
        { /* pass */ }

        /// <summary>
        /// Evento que crea y sirve las paginas Web
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebViewEdge_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        { /* pass */ }

        /// <summary>
        /// Evento que inicia la carga con los servidores web o la ruta Web
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebViewEdge_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
        }

        /// <summary>
        /// Evento en el que se cierra el formulario, finalizando la sesión de los Visores Web
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xANC140010_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Navigates to logout only when the runtime is found and no errors were recorded, then
            // blocks for 4150 ms before closing continues. e.Cancel is never set, so the form
            // always closes.
            try
            {
                if (IsInstalledWebViewRuntime(WebViewProgramName) && taskErrors.Count == 0)
                {
                    // Cerrar sesión, o también, 
                    this.CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = $"Cerrando sesión",
                        MssgGral = "Por favor espere..."
                    });
                    WebViewEdge.CoreWebView2.Navigate(Links.LogOut);
                    Thread.Sleep(4150);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show($"xANC140010_FormClosing: {ex.Message}", "Ha ocurrido un error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Evento de Salir de los Visores SAT, en el Ribbon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Same logout sequence as FormClosing, but this handler does not close the form;
            // closing it later runs the logout again through FormClosing.
            try
            {
                if (IsInstalledWebViewRuntime(WebViewProgramName) && taskErrors.Count == 0)
                {
                    // Cerrar sesión, o también, 
                    this.CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWLOADING",
                        MssgDet = $"Cerrando sesión",
                        MssgGral = "Por favor espere..."
                    });
                    WebViewEdge.CoreWebView2.Navigate(Links.LogOut);
                    Thread.Sleep(4150);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show($"BarButtonItem_ItemClick: {ex.Message}", "Ha ocurrido un error", MessageBoxButtons.OK);
            }
        }

        #endregion

        /// <summary>
        /// Wired in the designer; nothing runs after the form closes.
        /// </summary>
        private void xANC140010_FormClosed(object sender, FormClosedEventArgs e)
        { /* pass */ }

        /// <summary>
        /// Set by the caller before the form is shown: its text must match a period option exactly.
        /// </summary>
        public int Ejercicio { get; set; }

        /// <summary>
        /// Read by InicializarNavegador to choose the viewer; only EmisorReceptor and General lead
        /// to a navigation.
        /// </summary>
        public CLS_VisoresSATDataInfo.TipoVisorEnum TipoVisor { get; set; }

        /// <summary>
        /// Only the first three letters of its enum name, lowercased, are used to build the
        /// direction radio id.
        /// </summary>
        public CLS_VisoresSATDataInfo.FacturaDireccionEnum FacturaDireccion { get; set; }

        /// <summary>
        /// Only the first three letters of its enum name, case kept, are used to build the CFDI
        /// type radio id.
        /// </summary>
        public CLS_VisoresSATDataInfo.CFDITipoEnum CFDITipo { get; set; }

        /// <summary>
        /// Must equal the visible text of a regime option; it is passed through
        /// JavaScriptStringEncode before injection.
        /// </summary>
        public string Regimen { get; set; }
    }
}

/*
 * Handlers in this partial CLS_Execute class turn a list of string tokens into an action: they
 * open a modal viewer, report or dashboard, or run a longer batch job such as a catalog import, an
 * XML export or a stored procedure. Most handlers read their tokens leniently, falling back to
 * zero, the current year or a fixed default, and show any failure in a message box instead of
 * passing it on. The conciliation handler is the exception: it wraps its errors and rethrows them.
 * Two handlers regroup tokens, where each "|" closes one value built from the tokens before it.
 * PerformRectificateCFDIbyXML writes XML files to a folder and then hands that folder to
 * PerformImportXMLManual.
 */
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraVerticalGrid.Rows;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.PHPScraper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Funciones;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.IVA;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.VisoresSAT;
using xANC140010 = LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.VisoresSAT.xANC140010;
using CLS_VisoresSATDataInfo = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_VisoresSATDataInfo;
using CLS_Excel = LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_Excel;
using LORVAVEX.MINETRA.Satelites.Guardata.Core;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CatalogoSAT;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.MINETRA.WinForms.eBook.Forms;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATDownloaderCore;
using static LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute: CLS_BaseWinFormsExecute
    {
        ///////////////////////////////////
        #region INSTANCE
        ///////////////////////////////////


        #endregion

        private void PerformValidateOfConciliation()
        {
            /*
            
            EJECUCION DE HERRAMIENTA DE CONCILIACION
            
            */
            try
            {

                // One scraper object does both the existence check and, when needed, the download
                // and extraction, so all three steps see the same resource location.
                var verified = new CLS_PHPScraper_BAL();
                // Missing PHP resources are offered for download. The zip is saved under
                // AppData\Minetra and extracted into the current directory, where the check is
                // expected to find it.
                if (!verified.VerifyIfPhpAndScriptsExist())
                {
                    // Choosing No ends the command without opening the conciliation form. Choosing
                    // Yes downloads and extracts, then goes on to the form in the same call.
                    var responseAns = MessageBox.Show("Para usar esta opción se necesitan algunos recursos adicionales.\n" +
                        "¿Desea descargarlos ahora?",
                        "Información",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Information);

                    if(responseAns == DialogResult.Yes)
                    {

                        // The download folder is the roaming application data folder plus
                        // "Minetra", for example "...\AppData\Roaming\Minetra".
                        string pathDonwloadResource = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                "Minetra");

                        // The wait form belongs to ParentForm. The finally block closes it only if
                        // it is visible, so a failed download or extraction still closes it before
                        // the exception reaches the outer catch.
                        using (var splash = new SplashScreenManager(ParentForm, typeof(WaitForm1), false, false))
                        {
                            try
                            {
                                splash.ShowWaitForm();
                                splash.SetWaitFormCaption("Por favor, espere.");
                                splash.SetWaitFormDescription("Descargando recurso...");
                       
                                // The returned zip path goes straight into extraction, so the
                                // download must finish before decompressing starts.
                                var zipPath = verified.DownloadZipResource(pathDonwloadResource);

                                splash.SetWaitFormDescription("Descomprimiendo recurso...");
                                verified.DescompressZip(zipPath, Environment.CurrentDirectory);
                            }
                            finally
                            {
                                if (splash.IsSplashFormVisible)
                                    splash.CloseWaitForm();
                            }
                        }

                    }
                    else
                    {
                        MessageBox.Show("Descargue los recursos primero para ejecutar esta opción",
                       "Información",
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Information);
                        return;
                    }
               
                }

                // This line is reached when the resources already existed or after download and
                // extraction returned. Nothing checks the resources again after extraction.
                performForm(new xANC720010());

            }
            catch (Exception Ex)
            {
                // The error is wrapped with a text prefix and rethrown, so the caller must handle
                // it. The other public handlers here show their errors instead.
                throw new Exception("PerformImportacionMas2000SATxUUID: " + Ex.Message, Ex);
            }
        }

        /// <summary>
        /// Abre el visor de facturas emitidas o recibidas
        /// </summary>
        /// <param name="_params"> Ejercicio </param>
        public void PerformVisorFacturasEmitidasRecibidas(List<string> _params)
        {
            // Ejercicio stays 0 when the list is null or empty, or when the first token is not an
            // integer, because TryParse writes 0 on failure.
            int Ejercicio = 0;
            if (_params != null && _params.Count > 0)
                int.TryParse(_params[0], out Ejercicio);

            xANC130010 Visor = new xANC130010();
            Visor.EjercicioMinYear = Ejercicio;

            // The viewer is modal, so this call returns only after the user closes it.
            Visor.ShowDialog();
        }

        /// <summary>
        /// Abre el dashboard o reporte de Minetra
        /// </summary>
        /// <param name="_params"> Id del dashboard o reporte, Tipo de elemento, Parámetros extra </param>
        public void PerformOpenElementMinetra(List<string> _params)
        {
            /*
            ABRE ELEMENTO DE MINETRA
            
            OpenElementMinetra 5 1
            
             */
            try
            {
                // Only an empty list is rejected here. The checks below read the first and second
                // tokens.
                if (_params.Count == 0)
                    throw new Exception("Cantidad incorrecta de parámetros, se espera IdElemento TipoElemento ValorPregunta1 | ValorPregunta2 | ValorPreguntaN |");

                // The first token must parse as an integer element id.
                if (!Int32.TryParse(_params[0].ToString(), out int idElemento))
                    throw new Exception("No se puede visualizar el '" + _params[1] + "' solicitado...");

                // A string passed to Enum.IsDefined must match a member name exactly and
                // case-sensitively. For example, "Report" passes while "report" does not.
                if (!Enum.IsDefined(typeof(CLS_OptionTypeInfo.eMinetraElement), _params[1].ToString()))
                {
                    throw new System.Exception("Tipo de Elemento Minetra es inválido '" + _params[1] + "'");
                }

                object TipoElemento = Enum.Parse(typeof(CLS_OptionTypeInfo.eMinetraElement), _params[1]);

                // Tokens from the third one onward hold the answers to the element's questions.
                List<string> restParams = _params.Where((value, index) => index >= 2).ToList();

                ArrayList PreguntasValores = new ArrayList();

                string PreguntaValor = null;
                // Tokens build up, joined by spaces, until a "|" closes the value. For example,
                // ["A","B","|","C","|"] gives the answers "A B" and "C". Tokens after the last "|"
                // are not added.
                for (int indice = 0; indice < restParams.Count; indice++)
                {
                    if (restParams[indice] == "|")
                    {
                        PreguntasValores.Add(PreguntaValor.Trim());
                        PreguntaValor = null;
                    }
                    else
                    {
                        PreguntaValor += restParams[indice] + " ";
                    }
                }

                if (TipoElemento is CLS_OptionTypeInfo.eMinetraElement)
                {
                    CLS_OptionTypeInfo.eMinetraElement eTipoElemento = (CLS_OptionTypeInfo.eMinetraElement)TipoElemento;

                    // A Report goes to CLS_Report together with the answers and a third argument
                    // of 0. A Tableau element goes to CLS_DashboardReal. Any other member raises
                    // the "No Disponible" error.
                    switch (eTipoElemento)
                    {
                        case CLS_OptionTypeInfo.eMinetraElement.Report:

                            CLS_Report Report = new CLS_Report();
                            // Both element kinds run against the system connection string from
                            // CONFIG.
                            Report.connectionString = CONFIG.SystemConnectionString;
                            Report.PerformReport(idElemento, PreguntasValores, 0);

                            break;
                        case CLS_OptionTypeInfo.eMinetraElement.Tableau:
                            CLS_DashboardReal DashboardR = new CLS_DashboardReal();
                            DashboardR.connectionString = CONFIG.SystemConnectionString;
                            DashboardR.PerformDashboard(idElemento, PreguntasValores);

                            break;
                        default:
                            throw new System.Exception("Tipo de Elemento de Minetra No Disponible");
                    }

                }
                else
                {
                    throw new System.Exception("Tipo de Elemento de Minetra No Disponible");
                }
            }
            catch (Exception Ex)
            {
                // Every error, including bad parameters, ends up in this warning box and is not
                // propagated.
                MessageBox.Show(Ex.Message, "Información",MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Abre el visor de CFDI
        /// </summary>
        /// <param name="_params"> Tipo de visor, Ejercicio, Factura Direccion, CFDI Tipo, Regimen </param>
        public void PerformNavegateOnVisoresSAT(List<string> _params)
        {
            try
            {
                // Raw tokens are regrouped the same way as in PerformOpenElementMinetra. For
                // example, ["Comprobantes","|","&EJERCICIO","|","Emitidas","|"] becomes
                // ["Comprobantes","&EJERCICIO","Emitidas"], and tokens after the last "|" are
                // dropped.
                List<string> _oldParams = _params;
                _params = new List<string>();
                
                string Parameter = null;
                for (int i = 0; i < _oldParams.Count; i++)
                {
                    if (_oldParams[i] == "|")
                    {
                        _params.Add(Parameter.Trim());
                        Parameter = null;
                    }
                    else
                    {
                        Parameter += _oldParams[i] + " ";
                    }
                }

                // The first grouped value must be a TipoVisorEnum member name. An empty list fails
                // here with an index error, which the catch below shows.
                if (!Enum.IsDefined(typeof(CLS_VisoresSATDataInfo.TipoVisorEnum), _params[0]))
                {
                    throw new Exception("Tipo Visor (" + _params[0] + ") no existe!");
                }
                // This parse cannot fail, because IsDefined has already confirmed the name.
                Enum.TryParse(_params[0], out CLS_VisoresSATDataInfo.TipoVisorEnum TipoVisor);

                // Placeholders are replaced in place by their defaults, so they keep their
                // original position.
                if (_params.Contains("&EJERCICIO"))
                {
                    // IndexOf finds only the first match, so just the first occurrence of each
                    // placeholder is replaced.
                    _params[_params.IndexOf("&EJERCICIO")] = DateTime.Now.Year.ToString();
                }
                if (_params.Contains("&FACTURA_DIRECCION"))
                {
                    _params[_params.IndexOf("&FACTURA_DIRECCION")] = "Emitidas";
                }
                if (_params.Contains("&CFDI_TIPO"))
                {
                    _params[_params.IndexOf("&CFDI_TIPO")] = "Ingreso";
                }
                if (_params.Contains("&REGIMEN"))
                {
                    _params[_params.IndexOf("&REGIMEN")] = "Todos";
                }

                // When there are at least three values, direction and CFDI type are checked before
                // any form is created, so a bad name never opens the viewer.
                if (_params.Count() >= 3)
                {
                    if (!Enum.IsDefined(typeof(CLS_VisoresSATDataInfo.FacturaDireccionEnum), _params[2]))
                    {
                        throw new Exception("Factura Direccion (" + _params[2] + ") no existe!");
                    }
                    if (!Enum.IsDefined(typeof(CLS_VisoresSATDataInfo.CFDITipoEnum), _params[3]))
                    {
                        throw new Exception("Tipo CFDI (" + _params[3] + ") no existe!");
                    }
                }

                xANC140010 Visor = new xANC140010();
                Visor.TipoVisor = TipoVisor;
                // The year defaults to the current one. A second value that is present but not
                // numeric gives 0, because TryParse overwrites Ejercicio.
                int Ejercicio = DateTime.Now.Year;
                if (_params.Count() >= 2)
                {
                    int.TryParse(_params[1], out Ejercicio);
                }
                Visor.Ejercicio = Ejercicio;
                // Only the Comprobantes viewer receives direction, CFDI type and regimen, read
                // from positions 2, 3 and 4. Other viewer types get only the type and the year.
                if (TipoVisor == CLS_VisoresSATDataInfo.TipoVisorEnum.Comprobantes)
                {

                    Enum.TryParse(_params[2], out CLS_VisoresSATDataInfo.FacturaDireccionEnum FacturaDireccion);
                    Visor.FacturaDireccion = FacturaDireccion;
                    Enum.TryParse(_params[3], out CLS_VisoresSATDataInfo.CFDITipoEnum CFDIType);
                    Visor.CFDITipo = CFDIType;
                    // The regimen is passed as plain text and is not checked against any enum.
                    Visor.Regimen = _params[4];

                }
                Visor.ShowDialog();
            }
            catch (Exception Ex)
            {
                // Errors are shown here and not rethrown to the caller.
                MessageBox.Show(Ex.Message, "Error!");
            }
        }

        public void PerformImportCatalogPostalCode()
        {
            /*
            DESCOMPRIME EL CATALOGO DE CODIGO POSTAL
             */
            try
            {
                // Any answer other than Yes cancels before anything is unzipped.
                if (MessageBox.Show("Este proceso llena los books de Codigos Postales, Estados, Localidades & Municipios. " +
                    "Esto puede tardar un par de minutos...", "Informacion", MessageBoxButtons.YesNo, MessageBoxIcon.Information) != DialogResult.Yes)
                {
                    return;
                }
                // Proceso collects one OK or ERR line per catalog for the final summary.
                string Proceso = string.Empty;
                CLS_CodigoPostalBAL CodigoPostalBAL = new CLS_CodigoPostalBAL();
                // Each catalog is unzipped before its bulk fill, in this order: postal codes,
                // municipalities, localities, states. A false result only records an ERR line and
                // moves on. An exception skips the remaining catalogs and the summary, leaving
                // only the error box.
                CodigoPostalBAL.UnzipCatalogo();
                if(CodigoPostalBAL.FillBookWithBulk())
                {
                    Proceso += "(OK) Codigos Postales ha sido importado";
                }
                else
                {
                    Proceso += "(ERR) Codigos Postales NO fue importado";
                }
                // A newline after each of the first three status lines keeps one catalog per line
                // in the summary.
                Proceso += System.Environment.NewLine;

                CLS_MunicipioBAL MunicipioBAL = new CLS_MunicipioBAL();
                MunicipioBAL.UnzipCatalogo();
                if (MunicipioBAL.FillBookWithBulk())
                {
                    Proceso += "(OK) Municipios ha sido importado";
                }
                else
                {
                    Proceso += "(ERR) Municipios NO fue importado";
                }
                Proceso += System.Environment.NewLine;

                CLS_LocalidadBAL LocalidadBAL = new CLS_LocalidadBAL();
                LocalidadBAL.UnzipCatalogo();
                if (LocalidadBAL.FillBookWithBulk())
                {
                    Proceso += "(OK) Localidades ha sido importado";
                }
                else
                {
                    Proceso += "(ERR) Localidades NO fue importado";
                }
                Proceso += System.Environment.NewLine;

                CLS_EstadoBAL EstadoBAL = new CLS_EstadoBAL();
                EstadoBAL.UnzipCatalogo();
                if (EstadoBAL.FillBookWithBulk())
                {
                    Proceso += "(OK) Estados ha sido importado";
                }
                else
                {
                    Proceso += "(ERR) Estados NO fue importado";
                }

                // The summary shows up to four lines, one per catalog, in import order.
                MessageBox.Show(Proceso, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception Ex)
            {
                MessageBox.Show("PerformImportCatalogPostalCode: " + Ex.Message,
                    "Error!");
            }
        }

        public void PerformExportToExcelSubset(string subsetCodeName)
        {
            try
            {
                // The subset configuration supplies the header report id, an optional detail
                // report id and the field names that link the two tables.
                CLS_SubsetInfo vData =  new CLS_SubSet().GetSubSetConfiguration(subsetCodeName);
                int sourceId = vData.SourceId;
                // When the subset has no detail source, the detail id becomes 0.
                int sourceIdDetail = vData.SourceDetail ? vData.SourceIdDetail : 0;
                string relationShipFieldEnc = vData.RelationShipFieldEnc;
                string relationShipFieldDet = vData.RelationShipFieldDet;

                CLS_ReportBAL reportBAL = new CLS_ReportBAL();

                CLS_ReportInfo reportInfo = reportBAL.GetReport(sourceId);

                List<CLS_ReportQuestionInfo> reportQuestions = reportBAL.GetReportVariables(sourceId);
                // The header report's questions are shown in a filter dialog, and its answers are
                // read after the dialog closes.
                xEBR230013 formFilter = new xEBR230013();
                formFilter.ReportQuestions = reportQuestions;
                formFilter.ShowDialog();

                // The header table comes from the header report's stored procedure, run with those
                // answers.
                DataTable sourceData_Enc = reportBAL.GetReportTableFromStoredProcedure(reportInfo, formFilter.GetAnswers());

                
                // The detail report gets a second, separate lookup and filter dialog, so the user
                // answers two sets of questions.
                var reportReport = new CLS_ReportBAL();
                CLS_ReportInfo reportInfoDetail = reportReport.GetReport(sourceIdDetail);

                List<CLS_ReportQuestionInfo> reportQuestionsDetail = reportReport.GetReportVariables(sourceIdDetail);
                xEBR230013 formFilterDetail = new xEBR230013();
                formFilterDetail.ReportQuestions = reportQuestionsDetail;
                formFilterDetail.ShowDialog();

                DataTable sourceData_Det = reportReport.GetReportTableFromStoredProcedure(reportInfoDetail, formFilterDetail.GetAnswers());

                // The target file is asked for only after both queries have run.
                var fileExcelWasSaved = CLS_Excel.AskForExcelFileNameToSave2();

                // Header and detail rows are merged on their relationship fields, the header field
                // first and the detail field second.
                var mergedTable = new CLS_SubsetDefault_BAL().GetMergedTable(sourceData_Enc, relationShipFieldEnc, sourceData_Det, relationShipFieldDet);

                // The merged table is written to the chosen file, with the subset code name also
                // passed to the export.
                new CLS_Funciones().ExportExcelXlsx(mergedTable, fileExcelWasSaved, subsetCodeName);

            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void PerformIVASummary(List<string> _params)
        {
            try
            {
                // Zero or one token is accepted, and two or more are rejected.
                if (_params.Count >= 2)
                {
                    throw new Exception("Cantidad incorrecta de parámetros, se espera Año");
                }
                // The year stays 0 when no token is given or the token is not numeric.
                int year = 0;


                if (_params.Count >= 1)
                {
                    Int32.TryParse(_params[0], out year);
                }

                var form = new xANR150010();
                form.Year = year;
                form.ShowDialog();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void PerformIVADetailPerTaxes(List<string> _params)
        {
            try
            {
                // Zero to two tokens are accepted: year, then month. Three or more are rejected.
                if (_params.Count >= 3)
                {
                    throw new Exception("Cantidad incorrecta de parámetros, se espera Año y Mes");
                }
                // Year and month each stay 0 when missing or not numeric.
                int year = 0;
                int month = 0;

                if (_params.Count >= 1)
                {
                    Int32.TryParse(_params[0], out year);
                }

                if (_params.Count >= 2)
                {
                    Int32.TryParse(_params[1], out month);
                }

                var form = new xANR160010();
                form.Year = year;
                form.Month = month;
                form.ShowDialog();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void PerformIVADetailPerCFDI(List<string> _params)
        {
            try
            {
                // Same parameter rules as PerformIVADetailPerTaxes. Only the form that opens
                // differs.
                if (_params.Count >= 3)
                {
                    throw new Exception("Cantidad incorrecta de parámetros, se espera Año y Mes");
                }
                int year = 0;
                int month = 0;

                if (_params.Count >= 1)
                {
                    Int32.TryParse(_params[0], out year);
                }

                if (_params.Count >= 2)
                {
                    Int32.TryParse(_params[1], out month);
                }

                var form = new xANR170010();
                form.Year = year;
                form.Month = month;
                form.ShowDialog();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void PerformNavegateVisorIngresoEgreso(List<string> _params)
        {
            try
            {
                // The parameters are ignored, and the viewer opens with its own default
                // properties.
                xANC140010 Visor = new xANC140010();
                Visor.ShowDialog(); 
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, "Error!");
            }
        }

        private void PerformRectificateCFDIbyXML(List<string> _params)
        {
            // A hidden Form is created later as the owner of the splash screen. The finally block
            // disposes it on every exit.
            System.Windows.Forms.Form waitOwner = null;
            try
            {

                // The confirmation comes before any parameter check, so answering No returns even
                // when the parameters are bad.
                if (MessageBox.Show("¿Confirma que desea ejecutar el proceso para re-verificar los XML?",
                    "Pregunta",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No) return;

                if (_params.Count() == 0)
                {
                    throw new Exception("Cantidad de parámetros incorrecto.");
                }

                // Tokens are: report name, then an optional start date and an optional end date.
                string ReportName = _params[0].Trim();
                DateTime FechaInicial = DateTime.MinValue;
                DateTime FechaFinal = DateTime.MinValue;
                // A date counts as given only when its token exists and parses with the current
                // culture.
                bool FechaInicialExist = _params.Count() >= 2 ? DateTime.TryParse(_params[1].Trim(), out FechaInicial) : false;
                bool FechaFinalExist = _params.Count() >= 3 ? DateTime.TryParse(_params[2].Trim(), out FechaFinal) : false;

                if (string.IsNullOrEmpty(ReportName))
                {
                    throw new Exception("El parámetro ReportName no puede ser nulo.");
                }

                var ReportBAL = new CLS_ReportBAL();
                // An id of 0 means no report has that name.
                int IdReport = ReportBAL.GetId(ReportName);
                if (IdReport == 0)
                {
                    throw new Exception("El reporte no existe, ejecuta el CHK.");
                }

                // The folder path is relative to the current directory, for example "Temp\VENTAS"
                // on Windows, and is created if it is missing.
                string cfdiPath =  String.Format("Temp{0}{1}", Path.DirectorySeparatorChar, ReportName);
                if (!Directory.Exists(cfdiPath))
                {
                    Directory.CreateDirectory(cfdiPath);
                }

                Hashtable resultParams = null;
                var Variables = ReportBAL.GetReportVariables(IdReport);
                // The report must declare both @FECHA_INICIAL and @FECHA_FINAL with type FECHA,
                // because the dates are sent under exactly those names.
                if (Variables.Count(q => q.FilterName == "@FECHA_INICIAL" && q.FieldType == "FECHA") == 0)
                {
                    throw new Exception("Haz especificado un reporte sin el parametro '@FECHA_INICIAL' de tipo fecha");
                }
                if (Variables.Count(q => q.FilterName == "@FECHA_FINAL" && q.FieldType == "FECHA") == 0)
                {
                    throw new Exception("Haz especificado un reporte sin el parametro '@FECHA_FINAL' de tipo fecha");
                }

                // The date dialog is shown unless both dates came in the parameters.
                if (!FechaInicialExist || !FechaFinalExist)
                {
                    var Form = new xEBR230013();
                    Form.ReportQuestions = Variables;
                    Form.ShowDialog();

                    resultParams = Form.GetAnswers();

                    // Both dates are read from the dialog's answers, so a single date given in the
                    // parameters is replaced as well.
                    DateTime.TryParse(resultParams["@FECHA_INICIAL"].ToString(), out FechaInicial);
                    DateTime.TryParse(resultParams["@FECHA_FINAL"].ToString(), out FechaFinal);
                }

                // With both dates given, the procedure parameters are built directly from them and
                // no dialog appears.
                if (FechaInicialExist && FechaFinalExist)
                {
                    resultParams = new Hashtable() {
                        { "@FECHA_INICIAL", FechaInicial },
                        { "@FECHA_FINAL", FechaFinal }
                    };
                }

                // The splash is shown through the static manager with a throwaway owner form.
                // Later steps update and dispose it through SplashScreenManager.Default.
                DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(waitOwner = new Form(), typeof(LORVAVEX.MINETRA.WinForms.WaitForm1), true, true, false);
                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormCaption("CONSULTANDO");
                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Buscando CFDI mediante " + ReportName + "...");
                // The procedure name is "USP_RPT_" plus the report name, for example
                // "USP_RPT_VENTAS", run with the two dates.
                var ReportUUID = SqlHelper.GetTableFromStoredProcedure("USP_RPT_" + ReportName, resultParams, CONFIG.SystemConnectionString);
                // The splash is disposed before each validation error so the wait form does not
                // stay open behind the error box.
                if (ReportUUID.Rows.Count == 0)
                {
                    DevExpress.XtraSplashScreen.SplashScreenManager.Default.Dispose();
                    throw new Exception("No hay registros a procesar."); 
                }
                if (!ReportUUID.Columns.Contains("UUID"))
                {
                    DevExpress.XtraSplashScreen.SplashScreenManager.Default.Dispose();
                    throw new Exception("Haz especificado un reporte sin la columna 'UUID', revisa el reporte");
                }

                // This absolute path is used for the drive lookup, for opening the folder and for
                // the re-import.
                string fullPath = String.Format("{0}{1}{2}", Directory.GetCurrentDirectory(), Path.DirectorySeparatorChar, cfdiPath);
                // The drive chosen is the first one whose root is a prefix of the path, for
                // example "C:\" for "C:\app\Temp\VENTAS".
                System.IO.DriveInfo diskInfo = DriveInfo.GetDrives().Where(di => fullPath.StartsWith(di.Name)).ToArray().FirstOrDefault();
                // byteCount is a running total of the UTF-8 sizes of all XML processed so far, not
                // the size of one file.
                int byteCount = 0;
                int fileCount = 0;
                string xmlContent = null;
                string msgNoAvailableSpace = null;

                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormCaption("EXPORTANDO");
                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Exportando a " + cfdiPath);

                // The export loop runs on a pool thread while the calling thread waits. An
                // exception inside the loop comes out at Wait as an AggregateException and reaches
                // the catch below.
                var task = Task.Run(() =>
                {
                    foreach (DataRow uuidRow in ReportUUID.Rows)
                    {
                        // The XML text is fetched by the UUID in each row of the report.
                        xmlContent = ((LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gMaestraBAL)(new CLS_gMaestraSAT_BAL())).GetGenericXML(uuidRow["UUID"].ToString());
                        // Whitespace between tags is removed, so "<a>\n  <b/>" becomes "<a><b/>".
                        // This lowers the byte count checked against free space.
                        xmlContent = Regex.Replace(xmlContent, @">\s+<", "><", RegexOptions.None);
                        byteCount += Encoding.UTF8.GetByteCount(xmlContent);

                        // The running total is compared with the drive's current free space. Once
                        // reached, the current file is not written, the loop stops and files
                        // already written stay in place.
                        if (byteCount >= diskInfo.AvailableFreeSpace)
                        {
                            msgNoAvailableSpace = "No hay espacio en disco (" + diskInfo.Name + ")";
                            break;
                        }

                        // Each file is named after its UUID inside the relative folder. An
                        // existing file with that name is overwritten.
                        using (StreamWriter outputFile = new StreamWriter(Path.Combine(cfdiPath, uuidRow["UUID"].ToString() + ".xml")))
                        {
                            outputFile.Write(xmlContent);
                            outputFile.Close();
                        }

                        // The progress text reads like "3/10: <uuid>", giving files written over
                        // rows returned.
                        fileCount++;
                        DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription(
                            String.Format("{0}/{1}: {2}", fileCount, ReportUUID.Rows.Count, uuidRow["UUID"].ToString()));
                    }
                });
                task.Wait();
                DevExpress.XtraSplashScreen.SplashScreenManager.Default.Dispose();

                // The size is shown in megabytes, so 5,242,880 bytes shows as "5.00". The message
                // field stays empty quotes when disk space was enough.
                MessageBox.Show("- Tamaño: " + ((float)byteCount / 1024 / 1024).ToString("n2") + " MB" + 
                    String.Format("{0}- XML: {1}/{2} archivos", Environment.NewLine, fileCount, ReportUUID.Rows.Count) + Environment.NewLine +
                    "- Rango: De " + FechaInicial.ToString("dd/MM/yyyy") + " hasta " + FechaFinal.ToString("dd/MM/yyyy") + Environment.NewLine +
                    "- Reporte: '" + ReportName + "'" + Environment.NewLine +
                    "- Mensajes: '" + msgNoAvailableSpace + "'",
                    "Exportación de XML", MessageBoxButtons.OK, MessageBoxIcon.Information);
                
                // The export folder opens in the shell before the re-import starts.
                Process.Start(new ProcessStartInfo()
                {
                    FileName = fullPath,
                    UseShellExecute = true,
                    Verb = "open"
                });

                // RE-IMPORTAR LOS XML
                PerformImportXMLManual(new List<string>() { fullPath, "1", "0", "0", "0", "0", "0", "0", "0", "1" });
            }
            catch (Exception Ex)
            {
                // Any splash still open is disposed here, covering failures that happen after it
                // was shown.
                DevExpress.XtraSplashScreen.SplashScreenManager.Default?.Dispose();
                MessageBox.Show("PerformRectificateCFDIbyXML: " + Ex.Message, "Error!");
            }
            finally
            {
                // The owner form from ShowForm is disposed whether the export succeeded or failed.
                waitOwner?.Dispose();
            }
        }

        public void PerformGenerateRegimenesRFCForVisores()
        {
            try
            {
                // Anything other than Yes returns before the procedure runs.
                if (MessageBox.Show("Genera el catálogo histórico con los CFDI's descargados de Regimenes y RFC's, el proceso puede demorar unos minutos...",
                    "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Information) != DialogResult.Yes)
                    return;

                var task = Task.Run(() =>
                {

                    // The procedure runs with three NULL arguments on a pool thread. Because the
                    // caller waits, "Proceso finalizado" appears only after it ends, and a failure
                    // surfaces at Wait.
                    SqlHelper.ExecuteNonQuery("EXEC usp_RPT_RPT_VISORES_SAT_GENERATE_RFC_REGIMENES NULL, NULL, NULL", CONFIG.SystemConnectionString);
                });

                task.Wait();

                MessageBox.Show("Proceso finalizado...", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception Ex)
            {
                MessageBox.Show("PerformGenerateRegimenesRFCForVisores: " + Ex.Message,"Error!");
            }
        }

    }
}

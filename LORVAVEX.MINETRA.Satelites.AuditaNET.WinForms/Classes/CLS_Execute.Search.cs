/*
 * Command handlers for an executor class: each turns a list of positional string parameters into
 * settings and then opens a form or runs a business-layer task. Dates are parsed with
 * Convert.ToDateTime, and a switch counts as true only when its value is exactly "1". Several SAT
 * handlers do not put their settings on the form. They write them to the shared static
 * CLS_SATProcess.CurrentSettings and set CLS_SATProcess.IsAutoImport before calling performForm,
 * so these values must be in place before the form is opened. Errors are handled in one of two
 * ways: some handlers show a message box, others rethrow with the method name added to the
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP;

using static LORVAVEX.PROCNASA.GLOBAL;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using DevExpress.XtraEditors;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : Satelites.Guardata.WinForms.CLS_BaseWinFormsExecute
    {
        #region Propiedades


        #endregion

        #region Metodos

        /// <summary>
        /// Layout of the list: [0] start date, [1] end date, [2] SaveInvoice, [3] SaveReceived, and
        /// an optional [4] showMesssages. A null or empty list still opens the form, with its
        /// defaults and without IsAuto. A list with one to three entries shows a notice and returns
        /// without opening anything.
        /// </summary>
        private void performFindUUIDWS(List<string> ParameterList)
        {
            Forms.SATWSProcess.xANC630010 WSCancelado = new Forms.SATWSProcess.xANC630010();
            if (ParameterList != null && ParameterList.Count > 0)
            {
                if (ParameterList.Count < 4)
                {
                    MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // Convert.ToDateTime uses the current culture and throws FormatException on text
                // it cannot parse. This method has no try block, so that exception reaches the
                // caller.
                WSCancelado.InitialDate = Convert.ToDateTime(ParameterList[0]);
                WSCancelado.FinalDate = Convert.ToDateTime(ParameterList[1]);
                // Only the exact text "1" gives true. For example, "1" sets SaveInvoice to true,
                // while "true", "Y" or " 1" all set it to false.
                WSCancelado.SaveInvoice = ParameterList[2] == "1" ? true : false;
                WSCancelado.SaveReceived = ParameterList[3] == "1" ? true : false;
                // The fifth value is read only when the list has exactly five entries. With six or
                // more entries, showMesssages keeps the form's default.
                if (ParameterList.Count == 5)
                {
                    WSCancelado.showMesssages = ParameterList[4] == "1" ? true : false;
                }
                WSCancelado.IsAuto = true;
            }
            // This runs on the null or empty path as well, so the form then opens in non-automatic
            // mode.
            performForm(WSCancelado);
        }

        /// <summary>
        /// Follows the same four-entry layout as performFindUUIDWS, but stores the values in the
        /// shared static settings instead of on the form. Every call replaces CurrentSettings with
        /// a new object, so values from an earlier run, such as Overwrite, do not carry over into
        /// this one.
        /// </summary>
        private void performFindUUIDPagos(List<string> ParameterList)
        {
            Forms.SATWSProcess.xANC560110 Pagos = new Forms.SATWSProcess.xANC560110();
            if (ParameterList != null && ParameterList.Count > 0)
            {
                if (ParameterList.Count < 4)
                {
                    MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                CLS_SATProcess.CurrentSettings = new Core.EntityObjects.SATProcess.CLS_SATProcess_Info();
                CLS_SATProcess.CurrentSettings.InitialDate = Convert.ToDateTime(ParameterList[0]);
                CLS_SATProcess.CurrentSettings.FinalDate = Convert.ToDateTime(ParameterList[1]);
                CLS_SATProcess.CurrentSettings.SaveInvoice = ParameterList[2] == "1" ? true : false;
                CLS_SATProcess.CurrentSettings.SaveReceived = ParameterList[3] == "1" ? true : false;

                Pagos.IsAuto = true;
                // This is a static flag, so the automatic-import mode applies through
                // CLS_SATProcess and not only to this form instance.
                CLS_SATProcess.IsAutoImport = true;
            }
            performForm(Pagos);
        }

        /// <summary>
        /// Asks for a folder, fetches two DataTables from the web service proxy, and writes each
        /// one as a comma-separated file in that folder. If the dialog is cancelled, SelectedPath
        /// is empty and nothing is fetched or written, but the completion message is still shown.
        /// </summary>
        private void PerformLnFull()
        {
            try
            {
                FolderBrowserDialog carpeta = new FolderBrowserDialog();
                // The dialog result is ignored. Cancellation is detected only through the empty
                // SelectedPath checked below.
                carpeta.ShowDialog();
                string dic = carpeta.SelectedPath;
                if (!string.IsNullOrEmpty(dic))
                {
                    Cursor.Current = Cursors.WaitCursor;

                    var x = new Core.mx.com.dalvatix.www.DalvatixService();

                    var art69 = x.GetFull69();
                    var art69B = x.GetFull69B();

                    var sb = new StringBuilder();

                    // The header row is built from the column names, joined by commas without
                    // quoting.
                    IEnumerable<string> headers = art69.Columns.Cast<DataColumn>().Select(column => column.ColumnName);
                    sb.AppendLine(string.Join(",", headers));
                    foreach (DataRow row in art69.Rows)
                    {
                        // Commas are removed from Nombre so a name cannot split into extra
                        // columns; "Comercial, SA" is written as "Comercial SA". The change is
                        // made in the DataRow itself. A table without a Nombre column throws
                        // ArgumentException here. Other columns are written as they are.
                        row["Nombre"] = row["Nombre"].ToString().Replace(",", "");
                        IEnumerable<string> fields = row.ItemArray.Select(field => field.ToString());
                        sb.AppendLine(string.Join(",", fields));
                    }
                    // File.WriteAllText replaces any existing Art69.csv and writes UTF-8 without a
                    // byte order mark. The path is the chosen folder plus a backslash and the file
                    // name.
                    File.WriteAllText(dic + "\\Art69.csv", sb.ToString());


                    // Second export, built the same way as the first, from the other table into
                    // Art69B.csv.
                    var sb2 = new StringBuilder();
                    IEnumerable<string> headers2 = art69B.Columns.Cast<DataColumn>().Select(column => column.ColumnName);
                    sb2.AppendLine(string.Join(",", headers2));
                    foreach (DataRow row in art69B.Rows)
                    {
                        row["Nombre"] = row["Nombre"].ToString().Replace(",", "");
                        IEnumerable<string> fields = row.ItemArray.Select(field => field.ToString());
                        sb2.AppendLine(string.Join(",", fields));
                    }
                    File.WriteAllText(dic + "\\Art69B.csv", sb2.ToString());

                }
                MessageBox.Show("Proceso Completado", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                // Only the message is kept, prefixed with the method name. The new exception does
                // not carry the original type or stack trace.
                throw new Exception("PerformLnFull: " + ex.Message);
            }
            finally 
            {
                // Runs on success, cancellation and failure alike, so the wait cursor set above is
                // always reset.
                Cursor.Current = Cursors.Default;
            }            
        }

        /// <summary>
        /// The first entry is passed to the form's Tipo without any check. The notice names C for
        /// clients and P for suppliers as the expected values.
        /// </summary>
        private void PerformComplementosPagos(List<string> ParameterList)
        {
            if (ParameterList != null && ParameterList.Count > 0)
            {
                xERP130010 Form = new xERP130010();
                Form.Tipo = ParameterList[0];
                performForm(Form);
            }
            else
                MessageBox.Show("Hace falta un parámetro.\nConsidere agregar: C = Clientes P = Proveedores según el tipo de reporte que desea visualizar.", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Same Tipo handling as PerformComplementosPagos, but for the report form. This version
        /// can also switch on automatic reconciliation.
        /// </summary>
        private void PerformReporteComplementosPagos(List<string> ParameterList)
        {
            if (ParameterList == null || ParameterList.Count <= 0)
            {
                MessageBox.Show("Hace falta un parámetro.\nConsidere agregar: C = Clientes P = Proveedores según el tipo de reporte que desea visualizar.", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            xERP130011 Form = new xERP130011();
            Form.Tipo = ParameterList[0];
            // FindAll scans every entry, including [0], for the case-sensitive substring "AUTO".
            // So ["C","AUTO"] gives true, ["C","auto"] gives false, and a single ["AUTO"] is never
            // scanned because the list has only one entry.
            if (ParameterList.Count > 1)
                Form.AutoConciliacion = ParameterList.FindAll(x => x.Contains("AUTO")).Count > 0 ? true : false;
            performForm(Form);            
        }

        /// <summary>
        /// Entry [0] selects the business class: "0" uses CLS_Articulo69BAL and "1" uses
        /// CLS_Articulo69B_BAL. Any other value shows and then closes the wait form without sending
        /// anything. Entries [1] to [3] are passed to SendEmailResult, and "1","1","1" is used when
        /// they are absent.
        /// </summary>
        private void performSendEmail(List<string> ParameterList)
        {
            // The manager is created here but shown only inside the non-empty branch. The catch
            // block therefore checks visibility before closing it.
            SplashScreenManager splashScreenManager = new SplashScreenManager(ParentForm, typeof(MINETRA.WinForms.WaitForm1), false, false);
            try
            {
                if (ParameterList != null && ParameterList.Count > 0)
                {
                    splashScreenManager.ShowWaitForm();
                    splashScreenManager.SetWaitFormCaption("Por favor espere un momento...");
                    if (ParameterList[0].ToString() == "0")
                    {

                        splashScreenManager.SetWaitFormDescription("Obteniendo información...");
                        Core.BusinessLayer.Articulo69.CLS_Articulo69BAL Cls69 = new Core.BusinessLayer.Articulo69.CLS_Articulo69BAL();


                        splashScreenManager.SetWaitFormDescription("Enviando Correo");
                        // Any count above one reads indices 1 to 3. A list of two or three entries
                        // throws ArgumentOutOfRangeException, and the catch below reports it.
                        if (ParameterList.Count > 1)
                        {
                            Cls69.SendEmailResult(ParameterList[1].ToString(),ParameterList[2].ToString(),ParameterList[3].ToString());
                        }
                        else
                        {
                            Cls69.SendEmailResult("1", "1", "1");
                        }
                    }

                    // This is a separate if rather than an else, but "0" and "1" cannot both
                    // match, so at most one class sends.
                    if (ParameterList[0].ToString() == "1")
                    {
                        splashScreenManager.SetWaitFormDescription("Obteniendo información...");
                        Core.BusinessLayer.Articulo69.CLS_Articulo69B_BAL CLSArticulo69B = new Core.BusinessLayer.Articulo69.CLS_Articulo69B_BAL();
                      

                        splashScreenManager.SetWaitFormDescription("Enviando Correo");
                        if (ParameterList.Count > 1)
                        {
                            CLSArticulo69B.SendEmailResult(ParameterList[1].ToString(), ParameterList[2].ToString(), ParameterList[3].ToString());
                        }
                        else
                        {
                            CLSArticulo69B.SendEmailResult("1", "1", "1");
                        }
                    }
                    splashScreenManager.CloseWaitForm();
                }
                else
                {
                    // Thrown into this method's own catch, so an empty list ends in the error
                    // message box and not in the caller.
                    throw new Exception("No se recibieron todos los parámetros necesarios: 0 - Art 69 o 1 - Art 69B, 0 - Con detalle o 1 - Sin detalle");
                }
            }
            catch (Exception ex)
            {
                if(splashScreenManager.IsSplashFormVisible)
                    splashScreenManager.CloseWaitForm();
                MessageBox.Show(string.Format("performSendEmail: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Empties the supplier table through Truncate and then imports from the source given in
        /// [0]. The order matters: the import fills a table that has just been cleared. If
        /// ImportSupplierERP throws, the truncate has already run.
        /// </summary>
        private void PerformLoadSupplierVendorMaster(List<string> ParameterList)
        {
            SplashScreenManager splashScreenManager = new SplashScreenManager(ParentForm, typeof(MINETRA.WinForms.WaitForm1), false, false);
            try
            {

                if (ParameterList != null && ParameterList.Count > 0)
                {
                    CLS_SupplierERP_BAL CLS = new CLS_SupplierERP_BAL();
                    CLS.Truncate();
                    CLS.ImportSupplierERP(ParameterList[0]);

                }
                else
                {
                    // The list was null or empty, so nothing is truncated or imported.
                    MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);                    
                }
            }
            catch (Exception ex)
            {
                if (splashScreenManager.IsSplashFormVisible) 
                    splashScreenManager.CloseWaitForm();
                MessageBox.Show(string.Format("PerformLoadSupplierVendorMaster: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Public entry that opens the supplier form modally with the RFC taken from [0]. It calls
        /// ShowDialog directly instead of going through performForm.
        /// </summary>
        public void performListaNegraProveedores(List<string> ParameterList)
        {
            if (ParameterList != null && ParameterList.Count > 0)
            {
                Forms.Articulo69.xANC290110 Form = new Forms.Articulo69.xANC290110();
                Form.RFCProveedor = ParameterList[0];
                Form.ShowDialog();
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }

        /// <summary>
        /// Expects exactly two entries; any other count opens the form without settings and without
        /// IsAuto. Before the form opens, it tries up to three times to log in through the
        /// xANC100013 dialog. If the third attempt fails, it throws to the caller, because this
        /// method has no catch.
        /// </summary>
        private void performFindUUIDWSCN(List<string> ParameterList)
        {
            Forms.SATProcess.xANC590010 WSCancelado = new Forms.SATProcess.xANC590010();
            if (ParameterList != null && ParameterList.Count > 0 && ParameterList.Count == 2)
            {
                string proyecto = ParameterList[0];

                VerifySelectProject(ParameterList);
                int k = 0;
                bool success = true;
                // Trace: a failed first and second attempt loop again with k at 2 and then 3. If
                // the third attempt succeeds, the loop ends. If the third attempt fails, the throw
                // below fires.
                while (success)
                {
                    ++k;
                    bool flag = true;
                    Forms.SATProcess.xANC100013 x = new Forms.SATProcess.xANC100013();
                    // The login dialog is shown at a 5 by 5 size. AttemptLogin tells it which
                    // attempt this is, counting from 1.
                    x.Size = new Size(5, 5);
                    x.AttemptLogin = k;
                    x.ShowDialog();
                    // An attempt fails if an error message is set, if there is no browser, if the
                    // URL differs from CLS_SATProcess.PortalAddress, or if the loaded document
                    // lacks the search panel element. A null Document passes the element check and
                    // counts as a success.
                    if (!string.IsNullOrEmpty(x.ErrorMessage))
                    {
                        flag = false;
                    }
                    else if (x.WebBrowserSAT == null)
                    {
                        flag = false;
                    }
                    else if (x.WebBrowserSAT != null)
                    {
                        if (x.WebBrowserSAT.Url.ToString() != CLS_SATProcess.PortalAddress)
                            flag = false;
                        else if (x.WebBrowserSAT != null && x.WebBrowserSAT.Document != null && x.WebBrowserSAT.Document.GetElementById("ctl00_MainContent_UpnlBusqueda") == null)
                            flag = false;

                    }


                    if (!flag && k == 3)
                    {
                        throw new Exception("No se pudo iniciar sesión en SAT");
                    }
                    if (flag)
                    {
                        success = false;
                    }
                }
                // Both the issued and received UUID settings take the same second entry.
                WSCancelado.UUIDEmitidos = ParameterList[1];
                WSCancelado.UUIDRecibidos = ParameterList[1];
                
                WSCancelado.IsAuto = true;
            }
            performForm(WSCancelado);
        }

        /// <summary>
        /// Entry [0] is the report type and the optional [1] is a prefix, which defaults to an
        /// empty string. The CSV is produced by CLS_PagosERP.CreateFileCsv.
        /// </summary>
        private void ReporteGlobalERP(List<string> ParameterList)
        {
            if (ParameterList != null && ParameterList.Count > 0)
            {
                string Tipo = ParameterList[0].ToString();
                string prefix = "";
                if(ParameterList.Count > 1)
                {
                    prefix = ParameterList[1].ToString();
                }
                SplashScreenManager splashScreenManager = new SplashScreenManager(ParentForm, typeof(MINETRA.WinForms.WaitForm1), false, false);
                CLS_PagosERP _CLSPagosERP = new CLS_PagosERP();
                // The wait form manager is handed over unshown. CreateFileCsv receives it through
                // LoadingSplash, and this method never shows or closes it.
                _CLSPagosERP.LoadingSplash = splashScreenManager;
                _CLSPagosERP.CreateFileCsv(Tipo, prefix);



            }
            else
                MessageBox.Show("Hace falta un parámetro.\nConsidere agregar: C = Clientes P = Proveedores según el tipo de reporte que desea visualizar.", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Runs ExecuteAssemblyBookStructure and confirms only when it returns a positive count. A
        /// result of zero or below finishes without a message.
        /// </summary>
        private void ExclusionPagosREP()
        {
            try
            {
                Core.BusinessLayer.ChkAuditaNET chkBookStr = new Core.BusinessLayer.ChkAuditaNET();                
                int VarSt = chkBookStr.ExecuteAssemblyBookStructure();
                if (VarSt > 0)
                    MessageBox.Show("Proceso terminado", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Delegates the whole CSV import to CLS_FieldsImport_BAL. There is no catch here, so
        /// failures propagate to the caller.
        /// </summary>
        private void ImportarArchivosCSV()
        {
            Core.BusinessLayer.SATProcess.CLS_FieldsImport_BAL im = new Core.BusinessLayer.SATProcess.CLS_FieldsImport_BAL();
            im.ImportarCSV();
        }

        /// <summary>
        /// Reads up to ten positional entries. [0] is the error folder, where "-1" means use the
        /// configured ImportErrorPath. [1] is overwrite and [2] is keepFiles, both starting as
        /// true. [3] to [8] are the import switches. [9] is autostart. Each switch accepts "0" for
        /// false and "1" for true, and any other text leaves the current value. For the import
        /// switches only, "-1" or an empty string takes the general-config default.
        /// </summary>
        private void PerformImportXMLManual(List<string> paramList)
        {
            try
            {
                string carpetaError = string.Empty;
                bool ImportClients = false;
                bool ImportSuppliers = false;
                bool ImportSupplierProducts = false;
                bool ImportProducts = false;
                bool ImportEmploygers = false;
                bool ImportEmployeeProducts = false;

                bool overwrite = true;
                bool keepFiles = true;
                bool autostart = false;

                Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo solicitud = new Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo();
                Core.BusinessLayer.CLS_GeneralConfig_BAL general = new Core.BusinessLayer.CLS_GeneralConfig_BAL();
                // The general configuration is loaded before parsing because the "-1" and empty
                // fallbacks below read it.
                Core.EntityObjects.CLS_GeneralConfig_Info info = general.GetGeneralConfigInfo();

                // The list must have at least one entry: a null or empty list throws here and is
                // rewrapped by the catch. ToUpper does not change "-1", so this comparison is an
                // exact match.
                if (paramList[0].ToString().ToUpper() != "-1")
                    carpetaError = paramList[0].ToString();
                else
                    carpetaError = info.ImportErrorPath;

                if (paramList.Count > 1)
                {
                    if (paramList[1].ToString() == "0")
                        overwrite = false;
                    if (paramList[1].ToString() == "1")
                        overwrite = true;
                }

                if (paramList.Count > 2)
                {
                    if (paramList[2].ToString() == "0")
                        keepFiles = false;
                    if (paramList[2].ToString() == "1")
                        keepFiles = true;
                }
                // Trace for ["-1","0","","1","-1"]: the folder comes from config, overwrite is
                // false, and keepFiles stays true because an empty string is neither "0" nor "1".
                // ImportClients is true and ImportSuppliers takes AutoImmportSupplier. The absent
                // entries [5] to [9] leave the remaining switches false, not at their config
                // defaults.
                if (paramList.Count > 3)
                {
                    if (paramList[3].ToString() == "-1" || paramList[3].ToString() == "")
                        ImportClients = info.AutoImmportClient;
                    if (paramList[3].ToString() == "0")
                        ImportClients = false;
                    if (paramList[3].ToString() == "1")
                        ImportClients = true;
                }
                if (paramList.Count > 4)
                {
                    if (paramList[4].ToString() == "-1" || paramList[4].ToString() == "")
                        ImportSuppliers = info.AutoImmportSupplier;
                    if (paramList[4].ToString() == "0")
                        ImportSuppliers = false;
                    if (paramList[4].ToString() == "1")
                        ImportSuppliers = true;
                }
                if (paramList.Count > 5)
                {
                    if (paramList[5].ToString() == "-1" || paramList[5].ToString() == "")
                        ImportSupplierProducts = info.AutoImportSupplierProduct;
                    if (paramList[5].ToString() == "0")
                        ImportSupplierProducts = false;
                    if (paramList[5].ToString() == "1")
                        ImportSupplierProducts = true;                                
                }
                if (paramList.Count > 6)
                {
                    if (paramList[6].ToString() == "-1" || paramList[6].ToString() == "")
                        ImportProducts = info.AutoImmportProduct;
                    if (paramList[6].ToString() == "0")
                        ImportProducts = false;
                    if (paramList[6].ToString() == "1")
                        ImportProducts = true;
                }
                if (paramList.Count > 7)
                {
                    if (paramList[7].ToString() == "-1" || paramList[7].ToString() == "")
                        ImportEmploygers = info.AutoImmportTrabajador;
                    if (paramList[7].ToString() == "0")
                        ImportEmploygers = false;
                    if (paramList[7].ToString() == "1")
                        ImportEmploygers = true;
                }
                if (paramList.Count > 8)
                {
                    if (paramList[8].ToString() == "-1" || paramList[8].ToString() == "")
                        ImportEmployeeProducts = info.AutoImportTrabajadorProduct;
                    if (paramList[8].ToString() == "0")
                        ImportEmployeeProducts = false;
                    if (paramList[8].ToString() == "1")
                        ImportEmployeeProducts = true;
                }

                // Unlike the import switches, autostart has no config fallback: "-1" or an empty
                // string gives false.
                if (paramList.Count > 9)
                {
                    if (paramList[9].ToString() == "-1" || paramList[9].ToString() == "")
                        autostart = false;
                    if (paramList[9].ToString() == "0")
                        autostart = false;
                    if (paramList[9].ToString() == "1")
                        autostart = true;
                }

                solicitud.ImportClients = ImportClients;
                solicitud.ImportEmployes = ImportEmploygers;
                solicitud.ImportEmployesProduct = ImportEmployeeProducts;
                solicitud.ImportProducts = ImportProducts;
                solicitud.ImportSuplierProduct = ImportSupplierProducts;
                solicitud.ImportSuppliers = ImportSuppliers;
                solicitud.Overwrite = overwrite;
                solicitud.KeepFiles = keepFiles;

                // This is the SATProcess form, a different type from the Forms.xANC710010 that
                // PerformVisorFacturasIngreso opens. The folder, the request flags and autostart
                // are set separately before the modal display.
                Forms.SATProcess.xANC710010 XML = new Forms.SATProcess.xANC710010();
                XML.Path = carpetaError;
                XML.solicitud = solicitud;
                XML.AutoStart = autostart;

                XML.ShowDialog();


            }
            catch (Exception ex)
            {                
                throw new Exception("PerformImportXMLManual: " + ex.Message);
            }
        }

        /// <summary>
        /// Needs at least six entries: [0] and [1] are dates, [2] to [4] are SaveInvoice,
        /// SaveReceived and Overwrite, and [5] is a day count. Optional entries follow: [6]
        /// KeepFiles, [7] Complement, [8] single day, and [9] CFDIStatus. As in
        /// performFindUUIDPagos, the values go into a new shared CurrentSettings before the form is
        /// opened.
        /// </summary>
        public void PerformSATProcessCurrentDay(List<string> ParameterList)
        {
            Forms.SATProcess.xANC210015 satProcess = new Forms.SATProcess.xANC210015();
            if (ParameterList != null && ParameterList.Count > 0)
            {
                if (ParameterList.Count < 6)
                {
                    MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                CLS_SATProcess.CurrentSettings = new Core.EntityObjects.SATProcess.CLS_SATProcess_Info();
                // Both dates are always parsed, so they must be valid even when a positive day
                // count replaces them below.
                CLS_SATProcess.CurrentSettings.InitialDate = Convert.ToDateTime(ParameterList[0]);
                CLS_SATProcess.CurrentSettings.FinalDate = Convert.ToDateTime(ParameterList[1]);
                CLS_SATProcess.CurrentSettings.SaveInvoice = ParameterList[2] == "1" ? true : false;
                CLS_SATProcess.CurrentSettings.SaveReceived = ParameterList[3] == "1" ? true : false;
                CLS_SATProcess.CurrentSettings.Overwrite = ParameterList[4] == "1" ? true : false;
                // A positive count N moves the range so it ends today and starts N days earlier.
                // With N=3, InitialDate is three days before today. Zero or a negative count keeps
                // the parsed dates. Non-numeric text throws FormatException, which this method
                // does not catch.
                if (Convert.ToInt32(ParameterList[5]) > 0)
                {
                    CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today;
                    CLS_SATProcess.CurrentSettings.InitialDate = DateTime.Today.AddDays(Convert.ToInt32(ParameterList[5]) * -1);
                }
                satProcess.IsAuto = true;
                CLS_SATProcess.IsAutoImport = true;

                if (ParameterList.Count >= 7)
                    CLS_SATProcess.CurrentSettings.KeepFiles = Convert.ToInt32(ParameterList[6 ]) > 0;

                if (ParameterList.Count >= 8)
                    CLS_SATProcess.CurrentSettings.Complement = ParameterList[7].ToString();
                // "1" collapses the range to one day by setting FinalDate to InitialDate. It runs
                // after the day-count step, so with N=3 both dates become three days before today.
                if (ParameterList.Count >= 9 && ParameterList[8] == "1")
                {
                    CLS_SATProcess.CurrentSettings.FinalDate = CLS_SATProcess.CurrentSettings.InitialDate;
                }
                if (ParameterList.Count >= 10 )
                {
                    CLS_SATProcess.CurrentSettings.CFDIStatus = ParameterList[9].ToString();
                }
            }
            performForm(satProcess);
        }

        /// <summary>
        /// Finds the record for the UUID and loads the "GetComprobantesSAT" report definition. It
        /// inserts a QR row for the record, runs the report with the record ID as its parameter,
        /// and then deletes the QR row. The insert must happen before PerformReport and the delete
        /// after it. Every failure is shown with its stack trace, and nothing is rethrown.
        /// </summary>
        public void PerformVerPDF(string UUID)
        {
            try
            {
                Core.BusinessLayer.CLS_gMaestraSAT_BAL MasterBal = new Core.BusinessLayer.CLS_gMaestraSAT_BAL();
                Satelites.Guardata.Core.EntityObjects.CLS_gMaestraInfo MaestraObj = MasterBal.GetEntityObjectByUUID(UUID, null);
                Core.BusinessLayer.CLS_gComproanteSAT_BAL CompBal = new Core.BusinessLayer.CLS_gComproanteSAT_BAL() ;
                CoreFoundation.eBook.EntityObjects.CLS_ReportInfo reportInfo;
                reportInfo = new CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL().GetReport("GetComprobantesSAT");
                if (reportInfo == null)
                    throw new Exception("No se ha encontrado el reporte.");
                ArrayList sg_params = new ArrayList();
                // sg_QRs holds a comma-joined list of IDs, and the report receives it as its only
                // parameter. Here it begins empty, so it receives just this record's ID.
                string sg_QRs = string.Empty;
                Satelites.Guardata.Core.BusinessLayer.CLS_QRCodeBAL CLS_QRCodeBAL = new Satelites.Guardata.Core.BusinessLayer.CLS_QRCodeBAL();
                // The same type value is passed to BuildAndInsertQRCode and to DeleteQRCode, so
                // the delete targets the rows that were inserted.
                int TipoReporteSATWS = 99;

                if (string.IsNullOrEmpty(sg_QRs))
                {
                    sg_QRs = MaestraObj.ID.ToString();
                }
                else
                {
                    sg_QRs = string.Format("{0},{1}", sg_QRs, MaestraObj.ID);
                }


                Satelites.Guardata.Core.EntityObjects.CLS_gComprobanteInfo CompObj = null;
                CompObj = CompBal.GetEntityObject(MaestraObj.ID);
                // A QR row is built only when a comprobante record exists for the ID. The report
                // runs in either case.
                if (CompObj != null)
                    CLS_QRCodeBAL.BuildAndInsertQRCode(TipoReporteSATWS, MaestraObj.ID, MaestraObj.Total, MaestraObj.TipoDeCambio, MaestraObj.VersionCFDI, CompObj.SelloCFD, MaestraObj.RFCEmisor, MaestraObj.RFCReceptor, MaestraObj.uuid, 2);

                sg_params.Add(sg_QRs);

                MINETRA.WinForms.eBook.CLS_Report eBookPrint;
                eBookPrint = new MINETRA.WinForms.eBook.CLS_Report();
                // The report connects with the system connection string from the global
                // configuration.
                eBookPrint.connectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;


                eBookPrint.PerformReport(reportInfo.Id, sg_params, 0);

                CLS_QRCodeBAL.DeleteQRCode(TipoReporteSATWS, sg_QRs);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// The using block disposes the viewer form after its modal display closes.
        /// </summary>
        public void PerformVisorFacturasIngreso()
        {
            using (Forms.xANC710010 Visor = new Forms.xANC710010())
            {
                Visor.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the advanced search form with AuditaNET as the default satellite. When the
        /// parameter guard passes, the first entry of parameters is parsed as an integer and cast
        /// to SatelliteType. Enum.ToObject does not check the range, so an integer with no named
        /// member becomes an unnamed value, not an error. Non-numeric text throws FormatException,
        /// which becomes the warning box below.
        /// </summary>
        public void ComprobantesImportadosBusquedaAvanzada(List<string> parameters)
        {
            try
            {               

                Forms.xANC110312 f = new Forms.xANC110312();
                f.CurrentSatellite = AuditaNET.WinForms.Forms.xANC110012.SatelliteType.AuditaNET;

                if (ParameterList != null && ParameterList.Count > 0)
                {                    

                    int tipo = Convert.ToInt32(parameters[0]);
                    f.CurrentSatellite = (AuditaNET.WinForms.Forms.xANC110012.SatelliteType)Enum.ToObject(typeof(AuditaNET.WinForms.Forms.xANC110012.SatelliteType), tipo);

                }
                performForm(f);


            }
            catch (Exception ex)
            {
                MessageBox.Show("ComprobantesImportadosBusquedaAvanzada: " + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Same satellite selection as ComprobantesImportadosBusquedaAvanzada, applied to the
        /// xANC780010 form.
        /// </summary>
        public void ComprobantesImportadosBusquedaAvanzadaMejorada(List<string> parameters)
        {
            try
            {

                Forms.xANC780010 f = new Forms.xANC780010();
                f.CurrentSatellite = AuditaNET.WinForms.Forms.xANC110012.SatelliteType.AuditaNET;

                if (ParameterList != null && ParameterList.Count > 0)
                {

                    int tipo = Convert.ToInt32(parameters[0]);
                    f.CurrentSatellite = (AuditaNET.WinForms.Forms.xANC110012.SatelliteType)Enum.ToObject(typeof(AuditaNET.WinForms.Forms.xANC110012.SatelliteType), tipo);

                }
                performForm(f);


            }
            catch (Exception ex)
            {
                MessageBox.Show("ComprobantesImportadosBusquedaAvanzada: " + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// After confirmation, shows the global wait form and checks the stored procedures on the
        /// eBook connection of each project returned by GetProjectsWithAuditaNET. The first project
        /// that throws stops the loop, and the error is rethrown with the method name added. The
        /// finally block closes the wait form if it is still visible.
        /// </summary>
        private void VerifySp()
        {
            try
            {
                if (MessageBox.Show("¿Confirma que desea ejecutar el proceso de verificación de Procedimiento?", "Pregunta", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(new System.Windows.Forms.Form(), typeof(MINETRA.WinForms.WaitForm1), true, true, false);
                    DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Verificando Procedimiento...");

                    DataTable Projects = CLS_Functions.GetProjectsWithAuditaNET();
                    // If no project rows come back, the method ends without any message.
                    if (Projects != null && Projects.Rows.Count > 0)
                    {
                        foreach (DataRow ProjectRow in Projects.Rows)
                        {
                            // A new business object is created for each project row, and each
                            // receives only that row's EbookConnection text.
                            Core.BusinessLayer.CLS_VerifyProyectsBAL ProjectsBAL = new Core.BusinessLayer.CLS_VerifyProyectsBAL();                            
                            ProjectsBAL.ValidExistProcedures(ProjectRow["EbookConnection"].ToString());
                        }
                        // The success box appears while the wait form is still open; that form is
                        // closed only in the finally block.
                        MessageBox.Show("Proceso de verificación de Procedimiento terminado correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VerifySp:{0}", ex.Message));
            }
            finally
            {
                if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null && DevExpress.XtraSplashScreen.SplashScreenManager.Default.IsSplashFormVisible)
                {
                    DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm();
                }
            }
        }
        #endregion
    }
}

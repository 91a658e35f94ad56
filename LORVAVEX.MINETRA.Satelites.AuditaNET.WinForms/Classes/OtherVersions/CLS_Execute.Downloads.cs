/*
 * Handles a group of user commands. It opens the supplier and customer payment subsets after a
 * permission check, shows a stored SAT XML in a viewer form, and prints or exports SAT receipts
 * and vouchers as PDF through Crystal Reports. It also writes the selected XMLs to a folder, shows
 * a parameter list loaded from an embedded XML resource, and launches Guardata.exe in one of two
 * modes. Selections arrive as a comma-separated UUID string; when a session id is given, the
 * session variable '$&gMaestraUUIDs' replaces that string. Records are looked up through
 * CLS_gMaestraSAT_BAL, and output file names come from its GetMaestraOutputFileName with the
 * FormatOutputName setting of the general configuration. The export and PDF methods catch their
 * exceptions and show them in a message box, the parameter methods swallow theirs, and the XML
 * viewers let theirs reach the caller.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using DevExpress.XtraVerticalGrid.Rows;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.Structures;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using System.Xml;
using System.IO;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Diagnostics.PerformanceData;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Nominas;
using DevExpress.Utils.Layout;
using DevExpress.Utils.VisualEffects;
using DevExpress.DashboardCommon;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : CLS_BaseWinFormsExecute
    {
        /// <summary>
        /// Checks the user's AuditaNET permissions, where index 1 gates the supplier subset. It
        /// then gets or creates the generic 'Proveedores' payment subset and runs it through the
        /// eBook subset runner with an empty parameter table. If the permission object is null,
        /// nothing happens and no message is shown.
        /// </summary>
        private void performPagosProveedoresSubset()
        {
            CLS_PermissionBAL permissionBAL = new CLS_PermissionBAL();
            CLS_PERMISOS permissions = permissionBAL.GetUserPermissionsOverAuditaNet();
            if (permissions != null)
            {
                if (permissions[1] == true)
                {
                    CLS_SubsetInfo Subset = new Satelites.Guardata.Core.BusinessLayer.Complementos.CLS_RecepcionPagosBAL().GetOrCreateSubsetGenericPagosProveedoresClientes(1, "Proveedores");
                    CLS_SubSet subSet = new CLS_SubSet();
                    // The process list is reloaded from the subset id only when the returned
                    // subset already carries one; a null list is left as it is.
                    if (Subset.Processes != null)
                    {
                        Subset.Processes = subSet.GetSubsetProcessList(Subset.Id);
                    }
                    new LORVAVEX.MINETRA.WinForms.eBOOK.CLS_Subset().PerformSubSet(Subset.Id, new Hashtable(), true);
                }
                else
                {
                    MessageBox.Show("No posee permisos para Proveedores", "Sub-conjunto", MessageBoxButtons.OK);
                }
            }
        }
        /// <summary>
        /// Same flow as the supplier subset, but gated by permission index 0 and for 'Clientes'.
        /// Instead of running the subset directly, it opens the subset in the xEBC560013 form as a
        /// modal dialog.
        /// </summary>
        private void performPagosClientesSubset()
        {
            CLS_PermissionBAL permissionBAL = new CLS_PermissionBAL();
            CLS_PERMISOS permissions = permissionBAL.GetUserPermissionsOverAuditaNet();
            if (permissions != null)
            {
                if (permissions[0] == true)
                {
                    CLS_SubsetInfo Subset = new Satelites.Guardata.Core.BusinessLayer.Complementos.CLS_RecepcionPagosBAL().GetOrCreateSubsetGenericPagosProveedoresClientes(1, "Clientes");
                    CLS_SubSet subSet = new CLS_SubSet();
                    if (Subset.Processes != null)
                    {
                        Subset.Processes = subSet.GetSubsetProcessList(Subset.Id);
                    }
                    LORVAVEX.MINETRA.WinForms.eBOOK.Forms.xEBC560013 formSubset = new LORVAVEX.MINETRA.WinForms.eBOOK.Forms.xEBC560013(Subset);
                    formSubset.ShowDialog();
                }
                else
                {
                    MessageBox.Show("No posee permisos para Clientes", "Sub-conjunto", MessageBoxButtons.OK);
                }
            }
        }
        /// <summary>
        /// Shows one stored XML in the xANV100010 viewer. A comma in Uuid means several records
        /// were selected, so only a message is shown. A missing record, or an XML that is empty or
        /// only whitespace, raises an exception that this method does not catch, so the caller
        /// receives it.
        /// </summary>
        private void PerformViewXMLByUuid(string Uuid)
        {
            CLS_gMaestraSAT_BAL gMaestraSAT_BAL = new CLS_gMaestraSAT_BAL();
            if (!Uuid.Contains(","))
            {
                using (Forms.xANV100010 form = new Forms.xANV100010())
                {
                    CLS_gMaestraInfo gMaestraInfo = new CLS_gMaestraInfo();
                    // The record is looked up by UUID against the system connection string. The
                    // XML body is loaded separately below through GetGenericXML with the record's
                    // uuid.
                    gMaestraInfo = gMaestraSAT_BAL.GetEntityObjectByUUID(Uuid, CONFIG.SystemConnectionString);
                    if (gMaestraInfo == null)
                    {
                        throw new Exception("XML no encontrado. Favor de intentar la descarga de comprobantes");
                    }
                    gMaestraInfo.XML = gMaestraSAT_BAL.GetGenericXML(gMaestraInfo.uuid);

                    // Trimming and comparing case-insensitively with an empty string also catches
                    // XML made only of whitespace, which IsNullOrEmpty alone would let through.
                    if (string.IsNullOrEmpty(gMaestraInfo.XML) || string.Compare(gMaestraInfo.XML.Trim(), string.Empty, true) == 0)
                    {
                        throw new Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verique el UUID seleccionado en el portal de contribuyente del SAT.");
                    }
                    form.gMaestraInfo = gMaestraInfo;
                    // ShowDialog blocks until the viewer closes, and the using block then disposes
                    // the form.
                    form.ShowDialog();
                }
            }
            else 
            {
                MessageBox.Show("Solo debe seleccionar un xml para poder visualizarlo." , "PerformViewXMLByUuid",MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Same as PerformViewXMLByUuid, but the record is found by its numeric id. Convert.ToInt32
        /// throws a FormatException for a non-numeric ID, and that exception reaches the caller
        /// because nothing here catches it.
        /// </summary>
        private void PerformVerXMLPago(string ID)
        {
            CLS_gMaestraSAT_BAL gMaestraSAT_BAL = new CLS_gMaestraSAT_BAL();
            if (!ID.Contains(","))
            {
                using (Forms.xANV100010 form = new Forms.xANV100010())
                {
                    CLS_gMaestraInfo gMaestraInfo = new CLS_gMaestraInfo();
                    gMaestraInfo = gMaestraSAT_BAL.GetEntityObjects(Convert.ToInt32(ID));
                    gMaestraInfo.XML = gMaestraSAT_BAL.GetGenericXML(gMaestraInfo.uuid);

                    if (string.IsNullOrEmpty(gMaestraInfo.XML) || string.Compare(gMaestraInfo.XML.Trim(), string.Empty, true) == 0)
                    {
                        throw new Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verique el UUID seleccionado en el portal de contribuyente del SAT.");
                    }
                    form.gMaestraInfo = gMaestraInfo;
                    form.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show("Solo debe seleccionar un xml para poder visualizarlo.", "VerXML", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Opens one report for all selected records. The report is chosen from the first UUID
        /// only: records whose Origen is 'Recibos de Nómina' use GetRecibosSAT, and all others use
        /// GetComprobantesSAT. The ids of every selected record are then joined into one
        /// comma-separated string, which is passed as the single report parameter. Any exception is
        /// shown with its stack trace.
        /// </summary>
        private void PerformVerPDFPago(string UUID) 
        {
            try
            {
                CLS_gMaestraSAT_BAL gMaestraSAT_BAL = new CLS_gMaestraSAT_BAL();
                string[] gMaestraUUIDs = null;
                
                // Separación de gMaestraUUIDs
                if (UUID.Contains(","))
                {
                    // Split keeps empty pieces and surrounding spaces, so 'A, B' yields 'A' and '
                    // B', and each piece is looked up exactly as written. The loop copies Split's
                    // result into an array of the same length, so gMaestraUUIDs ends equal to
                    // temp.
                    char delimiterChar = ',';
                    String[] temp = UUID.Split(delimiterChar);
                    gMaestraUUIDs = new string[temp.Length];

                    for (int i = 0; i < temp.Length; i++)
                    {
                        gMaestraUUIDs[i] = temp[i];
                    }
                }
                else
                {
                    gMaestraUUIDs = new string[1];
                    gMaestraUUIDs[0] = UUID;
                }
                // Obtenemos el gMaestraInfo para verificar si es un comprbante o recibo //
                CLS_gMaestraSATFieldNames campos = new CLS_gMaestraSATFieldNames();
                // Only the first record decides the report, so a selection that mixes receipts and
                // vouchers is printed with the report of its first element.
                CLS_gMaestraInfo gMaestraInfo = gMaestraSAT_BAL.GetEntityObjectsByUUID(gMaestraUUIDs[0].ToString(), campos);

                if (gMaestraInfo == null)
                {
                    throw new Exception("El comprobante relacionado no está importado");
                }

                CLS_ReportBAL reportBAL = new CLS_ReportBAL();
                CLS_ReportInfo reportInfo;
                // The comparison is ordinal and case-sensitive after trimming Origen, so any other
                // spelling falls to GetComprobantesSAT.
                if (String.Equals(gMaestraInfo.Origen.Trim(), "Recibos de Nómina".Trim()))
                {
                    reportInfo = reportBAL.GetReport("GetRecibosSAT");
                }
                else 
                {
                    reportInfo = reportBAL.GetReport("GetComprobantesSAT");
                }

                if (reportInfo == null)
                {
                    throw new Exception("No se ha encontrado el reporte.");
                }

                //Obtenemos los gMaestraIds
                ArrayList listParams = new ArrayList();
                string gMaestraIds = string.Empty;
                // Worked example: UUIDs 'A,B' whose records have ids 12 and 15 give gMaestraIds
                // '12' after the first pass and '12,15' after the second. The first UUID is looked
                // up again here, so its record is fetched twice.
                for (int i = 0; i < gMaestraUUIDs.Length; i++)
                {
                    gMaestraInfo = gMaestraSAT_BAL.GetEntityObjectsByUUID(gMaestraUUIDs[i], campos);

                    if (string.IsNullOrEmpty(gMaestraIds))
                    {
                        gMaestraIds = gMaestraInfo.ID.ToString();
                    }
                    else
                    {
                        gMaestraIds = string.Format("{0},{1}", gMaestraIds, gMaestraInfo.ID);
                    }
                }

                // listParams holds exactly one element, the joined id string.
                listParams.Add(gMaestraIds);

                // With no UsernameEstuder, the report runs with CLS_Report's own connection;
                // otherwise the system connection string is set on it first.
                if (string.IsNullOrWhiteSpace(CONFIG.UsernameEstuder))
                    new MINETRA.WinForms.eBook.CLS_Report().PerformReport(reportInfo.Id, listParams, 0);
                else
                    new MINETRA.WinForms.eBook.CLS_Report()
                    {
                        connectionString = CONFIG.SystemConnectionString
                    }.PerformReport(reportInfo.Id, listParams, 0);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }


        }
        /// <summary>
        /// Writes the XML of each selected record to a folder the user picks. If the session has no
        /// '$&amp;gMaestraUUIDs' row, indexing [0] throws and the outer catch shows the message.
        /// Records that are not found are skipped silently. A record whose XML cannot be read or
        /// written sets a message that is thrown after the loop, and files written for the other
        /// records stay on disk.
        /// </summary>
        private void PeformDescargarXML(string UUID , string SessionID)
        {
            try
            {
                CLS_gMaestraSAT_BAL gMaestraSAT_BAL = new CLS_gMaestraSAT_BAL();
                if (MessageBox.Show("¿Desea exportar los XMLs seleccionados?.", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {

                    string msgResult = "";
                    string OutputNameFormat = string.Empty;
                    // FormatOutputName drives GetMaestraOutputFileName, which builds each file
                    // name without its extension.
                    OutputNameFormat = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo().FormatOutputName;

                    // An empty SessionID keeps the UUID argument; a non-empty one replaces it
                    // entirely with the session variable's Value.
                    if (SessionID != "")
                    {
                        DataRow cur = new MINETRA.CoreFoundation.eBook.CLS_SESS_VARS(SessionID).Variables.Select("Variable='$&gMaestraUUIDs'")[0];
                        UUID = cur["Value"].ToString();
                    }
                    
                    string[] gMaestraUUIDs = null;

                    if (UUID.Contains(","))
                    {
                        char delimiterChar = ',';
                        String[] temp = UUID.Split(delimiterChar);
                        gMaestraUUIDs = new string[temp.Length];

                        for (int i = 0; i < temp.Length; i++)
                        {
                            gMaestraUUIDs[i] = temp[i];
                        }
                    }
                    else
                    {
                        gMaestraUUIDs = new string[1];
                        gMaestraUUIDs[0] = UUID;
                    }

                    CLS_gMaestraSATFieldNames campos = new CLS_gMaestraSATFieldNames();
                    CLS_gMaestraSAT_BAL gMaestraSAT_BAL2 = new CLS_gMaestraSAT_BAL();
                    string savePath = "";

                    // The save dialog only picks a folder: the chosen file name is discarded and
                    // only its directory is used.
                    SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                    saveFileDialog1.FileName = "Save Here";

                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        // When GetDirectoryName yields null or empty, nothing is exported and no
                        // message appears.
                        savePath = Path.GetDirectoryName(saveFileDialog1.FileName);
                        if (!string.IsNullOrEmpty(savePath))
                        {
                            for (int i = 0; i < gMaestraUUIDs.Length; i++)
                            {
                                // A standard hyphenated UUID is 36 characters. A longer entry has
                                // a trailing hyphen and one to five digits removed, so a UUID
                                // followed by '-3' becomes the bare UUID before lookup. The
                                // stripped value is written back into the array.
                                if (gMaestraUUIDs[i].Length > 36) { 
                                    gMaestraUUIDs[i] = Regex.Replace(gMaestraUUIDs[i],"-[0-9]{1,5}$","");
                                }
                                CLS_gMaestraInfo oMaestra = gMaestraSAT_BAL.GetEntityObjectsByUUID(gMaestraUUIDs[i], campos);
                                if (oMaestra != null)
                                {
                                    try
                                    {
                                        // The XML is loaded here by record id through GetXML,
                                        // whereas the viewers load it by uuid through
                                        // GetGenericXML.
                                        oMaestra.XML = gMaestraSAT_BAL.GetXML(oMaestra.ID);
                                        XmlDocument xmlResponse = new XmlDocument();
                                        string content = oMaestra.XML.Trim();
                                        // Whitespace between a closing '>' and the next '<' is
                                        // removed, so a newline and indentation between '<a>' and
                                        // '<b/>' disappear; text containing other characters is
                                        // kept.
                                        content = Regex.Replace(content, @">\s+<", "><", RegexOptions.None) ;
                                        // A file with the same name in the folder is overwritten,
                                        // because StreamWriter with a path creates or truncates
                                        // the file.
                                        StreamWriter sw = new StreamWriter(Path.Combine(savePath, string.Format("{0}.xml", gMaestraSAT_BAL.GetMaestraOutputFileName(oMaestra,OutputNameFormat))));
                                        sw.Write(content);
                                        sw.Close();
                                    }
                                    catch (Exception e)
                                    {
                                        // msgResult is replaced, not appended, so when several
                                        // records fail, only the last one is reported.
                                        msgResult = string.Format("La factura con UUID [{0}] no contiene XML. Algunas veces el SAT no devuelve el XML de las facturas. Favor de revisar en el portal de contribuyente del SAT. {1}", oMaestra.uuid, e.Message);
                                    }
                                }
                            }

                            // Throwing here routes the message to the outer catch, which skips the
                            // success message.
                            if (!string.IsNullOrEmpty(msgResult))
                            {
                                Exception ex = new Exception(msgResult);
                                throw ex;
                            }

                            // DefaultDesktopOnly shows the box on the active desktop instead of as
                            // an owned child of this window.
                            MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Descargar XML Cancelado", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                    }
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Exports one PDF per selected record by loading the Crystal Reports .rpt file and
        /// exporting it straight to disk, without a viewer. UUID and SessionID are handled as in
        /// PeformDescargarXML, but without the suffix stripping. The report is chosen per record
        /// from its Origen.
        /// </summary>
        private void PeformDescargarPDF(string UUID, string SessionID)
        {
            try
            {
                if (MessageBox.Show("¿Desea exportar los PDFs seleccionados?.", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    CLS_gMaestraSAT_BAL sATBAL = new CLS_gMaestraSAT_BAL();
                    string[] gMaestraUUIDs = null;

                    string OutputNameFormat = string.Empty;
                    OutputNameFormat = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo().FormatOutputName;

                    if (SessionID != "")
                    {
                        DataRow cur = new MINETRA.CoreFoundation.eBook.CLS_SESS_VARS(SessionID).Variables.Select("Variable='$&gMaestraUUIDs'")[0];
                        UUID = cur["Value"].ToString();
                    }

                    if (UUID.Contains(","))
                    {
                        char delimiterChar = ',';
                        String[] temp = UUID.Split(delimiterChar);
                        gMaestraUUIDs = new string[temp.Length];

                        for (int i = 0; i < temp.Length; i++)
                        {
                            gMaestraUUIDs[i] = temp[i];
                        }
                    }
                    else
                    {
                        gMaestraUUIDs = new string[1];
                        gMaestraUUIDs[0] = UUID;
                    }

                    string savePath = "";

                    SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                    saveFileDialog1.FileName = "Save Here";

                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        savePath = Path.GetDirectoryName(saveFileDialog1.FileName);
                        if (!string.IsNullOrEmpty(savePath))
                        {
                            for (int i = 0; i < gMaestraUUIDs.Length; i++)
                            {
                                // A UUID with no record makes the Origen access throw, which stops
                                // the remaining exports; PDFs already written stay in the folder.
                                CLS_gMaestraSATFieldNames campos = new CLS_gMaestraSATFieldNames();

                                //Obtenemos el gMaestraInfo
                                CLS_gMaestraInfo gMaestraInfo = sATBAL.GetEntityObjectsByUUID(gMaestraUUIDs[i].ToString(), campos);

                                CLS_ReportBAL reportBAL = new CLS_ReportBAL();
                                CLS_ReportInfo reportInfo;
                                if (String.Equals(gMaestraInfo.Origen.Trim(), "Recibos de Nómina".Trim()))
                                {
                                    reportInfo = reportBAL.GetReport("GetRecibosSAT");
                                }
                                else
                                {
                                    reportInfo = reportBAL.GetReport("GetComprobantesSAT");
                                }

                                if (reportInfo == null)
                                {
                                    throw new Exception("No se ha encontrado el reporte.");
                                }

                                // The record is fetched again by the same UUID before the file is
                                // named.
                                gMaestraInfo = sATBAL.GetEntityObjectsByUUID(gMaestraUUIDs[i], campos);

                                string fileNamePDF = string.Format("{0}.PDF", sATBAL.GetMaestraOutputFileName(gMaestraInfo, OutputNameFormat));

                                string outputFilePDF = Path.Combine(savePath, fileNamePDF);

                                // The report file is resolved under an RPT folder in the
                                // executable's folder, so the save dialog does not affect it.
                                string reportFilePath = reportBAL.GetRPTFilePath(Path.Combine(Application.StartupPath, "RPT"), reportInfo.Id);

                                Hashtable parameterFields = new Hashtable();
                                // The parameter carries one id, so each PDF holds one record,
                                // unlike PerformVerPDFPago, which joins all ids into one report.
                                parameterFields.Add("@gMaestraIds", gMaestraInfo.ID.ToString());

                                // The two LoadRPT overloads differ only in the connection string,
                                // which is given when UsernameEstuder is set. The using block
                                // disposes each report document right after its export.
                                if (string.IsNullOrWhiteSpace(CONFIG.UsernameEstuder))
                                {
                                    using (var reportDocument = MINETRA.WinForms.eBook.CLS_Report.LoadRPT(reportFilePath, parameterFields))
                                    {
                                        reportDocument.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, outputFilePDF);
                                    }
                                }
                                else
                                {
                                    using (var reportDocument = MINETRA.WinForms.eBook.CLS_Report.LoadRPT(reportFilePath, parameterFields, CONFIG.SystemConnectionString))
                                    {
                                        reportDocument.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, outputFilePDF);
                                    }
                                }
                            }

                            MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Descargar PDF Cancelado", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("PeformDescargarPDF : " + ex.Message + Environment.NewLine + ex.StackTrace);
            }

        }
        /// <summary>
        /// Variant of PeformDescargarPDF that runs the export loop inside a task while a splash
        /// screen shows progress. Every record uses the GetComprobantesSAT report, whatever its
        /// Origen. An empty selection throws 'No se seleccionó ningún elemento a exportar', and the
        /// outer catch shows it.
        /// </summary>
        private void PeformDescargarPDFTask(string UUID, string SessionID)
        {
            try
            {
                if (MessageBox.Show("¿Desea exportar los PDFs seleccionados?.", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                CLS_gMaestraSAT_BAL m_gMaestraBAL = new CLS_gMaestraSAT_BAL();
                string[] UUIDs = null;
                var OutputNameFormat = string.Empty;

                var gen = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo();
                OutputNameFormat = gen.FormatOutputName;

                if (SessionID != "")
                {
                    var cur = new MINETRA.CoreFoundation.eBook.CLS_SESS_VARS(SessionID).Variables.Select("Variable='$&gMaestraUUIDs'", "", DataViewRowState.CurrentRows)[0];
                    // A DBNull value converts to an empty string, which then fails the emptiness
                    // check below.
                    UUID = cur["Value"]?.ToString() ?? "";
                }

                if (string.IsNullOrEmpty(UUID))
                {
                    throw new Exception("No se seleccionó ningún elemento a exportar");
                }

                char delimiterChar = ',';
                // The string is split without first checking for a comma; a single UUID still
                // gives a one-element array.
                UUIDs = UUID.Split(delimiterChar);
                string savePath = "";

                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.FileName = "Save Here";

                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    savePath = Path.GetDirectoryName(saveFileDialog1.FileName);
                    if (string.IsNullOrEmpty(savePath))
                    {
                        return;
                    }

                    try
                    {
                        SetMessageToSplash("EXPORTANDO PDF(s)", "Iniciando descarga...");
                        // The report is looked up once inside the task and its Id is reused for
                        // every record's .rpt path. Wait blocks the calling thread until the loop
                        // ends, so the method returns only after all PDFs are written. A failure
                        // inside the task comes back from Wait as an AggregateException, which the
                        // catch below wraps again.
                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            var campos = new CLS_gMaestraSATFieldNames();
                            var reportBAL = new MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
                            var reportObj = reportBAL.GetReport("GetComprobantesSAT");
                            for (int i = 0; i < UUIDs.Length; i++)
                            {
                                // The splash is given the current UUID as its progress text.
                                UpdateSplash("EXPORTANDO PDF(s)", UUIDs[i]);
                                var gMaestraInfo = m_gMaestraBAL.GetEntityObjectsByUUID(UUIDs[i], campos);
                                string fileNamePDF = string.Format("{0}.PDF", m_gMaestraBAL.GetMaestraOutputFileName(gMaestraInfo, OutputNameFormat));
                                string outputFilePDF = Path.Combine(savePath, fileNamePDF);
                                string reportFilePath = reportBAL.GetRPTFilePath(Path.Combine(Application.StartupPath, "RPT"), reportObj.Id);
                                Hashtable pFields = new Hashtable();
                                pFields.Add("@gMaestraIds", gMaestraInfo.ID.ToString());

                                if (string.IsNullOrWhiteSpace(CONFIG.UsernameEstuder))
                                {
                                    using (var reportDoc = MINETRA.WinForms.eBook.CLS_Report.LoadRPT(reportFilePath, pFields))
                                    {
                                        reportDoc.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, outputFilePDF);
                                    }
                                }
                                else
                                {
                                    using (var reportDoc = MINETRA.WinForms.eBook.CLS_Report.LoadRPT(reportFilePath, pFields, CONFIG.SystemConnectionString))
                                    {
                                        reportDoc.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, outputFilePDF);
                                    }
                                }
                            }
                        }).Wait();
                    }
                    catch (Exception ex)
                    {
                        // The wrapped exception reaches the outer catch, which shows only its
                        // message, and the success message is not shown.
                        throw new Exception("PeformDescargarPDFMainTask : " + ex.Message + Environment.NewLine + ex.StackTrace);
                    }
                    finally
                    {
                        // GC.Collect runs whether the export succeeded or failed, after the report
                        // documents have been disposed.
                        GC.Collect();
                    }

                    CloseSplash();
                    MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                }
                else
                {
                    MessageBox.Show("Descargar PDF Cancelado", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("PeformDescargarPDFTask : " + ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        /// <summary>
        /// Shows the table from GetParametrosAuditaNET in the xANC270010 form. Any exception,
        /// including one raised by the form, is swallowed, so the user sees nothing when it fails.
        /// </summary>
        private void PerformParamAuditaNet(string Param) 
        {
            bool ExistParameter = false;
            try
            {
                using (Forms.xANC270010 form = new Forms.xANC270010())
                {
                    DataTable table = GetParametrosAuditaNET(Param, ref ExistParameter);

                    form.setDataSource(table);
                    form.ShowDialog();
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Rewrites ParametrosAuditaNET.xml from the embedded resource on every call, whether or
        /// not the file existed, then reads it into a DataSet and returns its first table. Exist
        /// becomes true only when some row's trimmed Parameter equals Param exactly and its trimmed
        /// Description is non-empty; Param itself is not trimmed. Failures are swallowed; one
        /// before the first table is taken returns an empty DataTable.
        /// </summary>
        private DataTable GetParametrosAuditaNET(string Param,ref bool Exist) 
        {
            DataSet ds;
            DataTable table = new DataTable();
            Exist = false;
            string file = string.Empty;
            try
            {
                // The path follows Environment.CurrentDirectory, which can differ from the
                // executable's folder.
                file = string.Format("{0}\\ParametrosAuditaNET.xml", Environment.CurrentDirectory);
                if (!System.IO.File.Exists(file))
                {
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(file);
                    sw.Write(Satelites.AuditaNET.WinForms.Properties.Resources.ParametrosAuditaNET);
                    sw.Close();
                }
                else
                {
                    System.IO.File.Delete(file);
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(file);
                    sw.Write(Satelites.AuditaNET.WinForms.Properties.Resources.ParametrosAuditaNET);
                    sw.Close();
                }

                ds = new DataSet();
                ds.ReadXml(file);

                if (ds != null && ds.Tables.Count > 0)
                {
                    table = ds.Tables[0];
                    foreach (DataRow dr in table.Rows)
                    {
                        if (Param.Equals(dr["Parameter"].ToString().Trim()) && !string.IsNullOrEmpty(dr["Description"].ToString().Trim()))
                        {
                            Exist = true;
                            break;
                        }
                    }

                    // This return and the one after the try hand back the same table, so an empty
                    // first table is returned as well.
                    if (table.Rows.Count > 0)
                    {
                        return table;
                    }
                }
                else
                {
                    throw new Exception("El archivo ParametrosAuditaNET.xml no tiene registros.");
                }
            }
            catch (Exception) {
            }
            return table;
        }
        /// <summary>
        /// Starts Guardata.exe from the executable's folder, with the current directory as its
        /// working directory, and the calling thread waits until the process exits.
        /// </summary>
        private void performPagosEmitidosGuardata()
        {
            Process proc = new Process();
            proc.StartInfo.FileName = Path.Combine(Application.StartupPath, "Guardata.exe");
            // Login and password are quoted separately because either may hold spaces or quotes;
            // the password goes empty here and through the child's environment.
            // The third argument is a fixed token that tells the child process which mode to open,
            // and it is passed unquoted.
            proc.StartInfo.Arguments = QuoteArgument(gUsuario.Login) + " " + QuoteArgument("") + " GBB";
            proc.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
            proc.Start();
            proc.WaitForExit();
        }
        /// <summary>
        /// Same launch as performPagosEmitidosGuardata, differing only in the mode token 'GBA'.
        /// </summary>
        private void performPagosrecibidosGuardata()
        {
            Process proc = new Process();
            proc.StartInfo.FileName = Path.Combine(Application.StartupPath, "Guardata.exe");
            proc.StartInfo.Arguments = QuoteArgument(gUsuario.Login) + " " + QuoteArgument("") + " GBA";
            proc.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
            proc.Start();
            proc.WaitForExit();
        }

        /// <summary>
        /// Quotes one argument so the Windows command-line parser reads it back unchanged.
        /// Backslashes that precede a quote are doubled and the quote is escaped, and trailing
        /// backslashes are doubled because the closing quote follows them. Examples: a\"b becomes
        /// "a\\\"b", C:\dir\ becomes "C:\dir\\", and null or empty becomes "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            string escaped = Regex.Replace(value ?? string.Empty, @"(\\*)""", @"$1$1\""");
            escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// Passes year and month unchanged to CLS_Paper_DAL.CorregirDocumentosRelacionados; nothing
        /// is validated here.
        /// </summary>
        private void CorregirPaper(int yyyy, int mm)
        {
            CLS_Paper_DAL paper_DAL = new CLS_Paper_DAL();
            paper_DAL.CorregirDocumentosRelacionados(yyyy, mm);
        }

        /// <summary>
        /// Creates the xANC290010 classification form and passes it to performForm.
        /// </summary>
        private void performgAgrupacionesSAT()
        {
            Forms.Clasificaciones.xANC290010 form = new Forms.Clasificaciones.xANC290010();
            performForm(form);
        }
    }
}

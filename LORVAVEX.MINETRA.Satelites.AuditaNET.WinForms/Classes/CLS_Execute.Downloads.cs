/*
 * Opens report and viewer forms and exports stored SAT comprobantes, as handlers of the partial
 * execute class that receive parameter lists or comma-separated UUID or ID strings. Report
 * launchers pick a satellite mode from the first parameter ("1" AuditaNET, "0" Guardata) and pass
 * the form to performForm. Permission-gated launchers first read the user's AuditaNET permission
 * array and do nothing when it is null. Viewer and export handlers split the incoming string on
 * commas and resolve each value to a stored record through CLS_gMaestraSAT_BAL, then show it, feed
 * its IDs to a report, or write files into a folder the user picks. Errors in the PDF and export
 * handlers are caught and shown in message boxes, while the single-XML viewers throw to their
 * caller.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.ValueTypes.Enums;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Controls;
using static LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper;
using LORVAVEX.PROCNASA.Classes;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : CLS_BaseWinFormsExecute
    {
        /// <summary>
        /// Reportes
        /// </summary>
        private void performComprobantesImportadosConPagos(List<string> ParameterList)
        {
            // Requires at least one parameter, and the first chooses the satellite. A value other
            // than "1" or "0" leaves CurrentSatellite at the form's own default, and the form
            // still opens.
            if (ParameterList != null && ParameterList.Count > 0)
            {
                xANC250010 Forma = new xANC250010();
                // ParameterList {"1"} selects AuditaNET and {"0"} selects Guardata. The two checks
                // are independent, so at most one matches a given value.
                if (ParameterList[0].ToString() == "1")
                {
                    Forma.CurrentSatellite = xANC250010.SatelliteType.AuditaNET;
                }
                if (ParameterList[0].ToString() == "0")
                {
                    Forma.CurrentSatellite = xANC250010.SatelliteType.Guardata;
                }
                performForm(Forma);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios"
                , "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Opens xANP100026 modally with ShowDialog instead of going through performForm, so the
        /// call blocks until the dialog closes.
        /// </summary>
        public void PerformEliminarRegSAP()
        {
            xANP100026 Forma = new xANP100026();
            Forma.ShowDialog();
        }
        /// <summary>
        /// Uses the same satellite selection as the other launchers, plus an optional second
        /// parameter that controls date filtering.
        /// </summary>
        private void performComprobantesImportadosConEstatus(List<string> ParameterList)
        {
            if (ParameterList != null && ParameterList.Count > 0)
            {
                xANC260011 Forma = new xANC260011();
                if (ParameterList[0].ToString() == "0")
                {
                    Forma.CurrentSatellite = xANC260011.SatelliteType.Guardata;
                }
                if (ParameterList[0].ToString() == "1")
                {
                    Forma.CurrentSatellite = xANC260011.SatelliteType.AuditaNET;
                }
                // With {"1","1"} FiltroFechas becomes true, and with {"1","0"} it becomes false.
                // With only {"1"} it is not assigned, so the form keeps its default.
                if (ParameterList.Count >= 2)
                {
                    Forma.FiltroFechas = ParameterList[1].ToString() == "1";
                }

                performForm(Forma);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios"
                , "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Follows the same satellite selection as performComprobantesImportadosConPagos, using the
        /// xANC260012 form.
        /// </summary>
        private void performComprobantesImportadosConEstatusSIBSA(List<string> ParameterList)
        {
            if (ParameterList != null && ParameterList.Count > 0)
            {
                xANC260012 Forma = new xANC260012();
                if (ParameterList[0].ToString() == "1")
                {
                    Forma.CurrentSatellite = xANC260012.SatelliteType.AuditaNET;
                }
                if (ParameterList[0].ToString() == "0")
                {
                    Forma.CurrentSatellite = xANC260012.SatelliteType.Guardata;
                }
                performForm(Forma);
            }
            else
            {
                MessageBox.Show("No se recibieron todos los parámetros necesarios"
                , "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// When the list is null nothing happens and no message is shown. Otherwise the first
        /// element picks the satellite as in the other launchers.
        /// </summary>
        private void performComprobantesCancelados(List<string> ParameterList)
        {
            if (ParameterList != null)
            {
                xANC280010 Forma = new xANC280010();
                if (ParameterList[0].ToString() == "1")
                {
                    Forma.CurrentSatellite = xANC280010.SatelliteType.AuditaNET;
                }
                if (ParameterList[0].ToString() == "0")
                {
                    Forma.CurrentSatellite = xANC280010.SatelliteType.Guardata;
                }
                performForm(Forma);
            }
        }

        #region AuditaNet

        /// <summary>
        /// Runs the duplicated-receipts report only when permission index 2 is set. The same index
        /// gates the NomiExcel report, and the warning text ties it to payroll receipts. A null
        /// permission object ends the method without any message.
        /// </summary>
        private void performReporteRecibosDuplicados()
        {

            CLS_PermissionBAL Permission = new CLS_PermissionBAL();
            CLS_PERMISOS Permissiones = Permission.GetUserPermissionsOverAuditaNet();

            if (Permissiones != null)
            {
                if (Permissiones[2])
                {
                    performReport("AuditaNET_RecibosDuplicados");
                }
                else
                {
                    MessageBox.Show("No tiene los permisos para visualizar los recibos de nómina."
                    , "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

        }

        /// <summary>
        /// Applies the same gate on permission index 2 as performReporteRecibosDuplicados and runs
        /// the AuditaNET_NomiExcel report instead.
        /// </summary>
        private void performReporteNomiExcel()
        {
            CLS_PermissionBAL Permission = new CLS_PermissionBAL();
            CLS_PERMISOS Permissiones = Permission.GetUserPermissionsOverAuditaNet();

            if (Permissiones != null)
            {
                if (Permissiones[2])
                {
                    performReport("AuditaNET_NomiExcel");
                }
                else
                {
                    MessageBox.Show("No tiene los permisos para visualizar los recibos de nómina."
                    , "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Gated on permission index 1, whose denial message names Proveedores. A null permission
        /// object ends the method silently.
        /// </summary>
        private void performPagosProveedoresSubset()
        {
            CLS_PermissionBAL Permission = new CLS_PermissionBAL();
            CLS_PERMISOS Permissiones = Permission.GetUserPermissionsOverAuditaNet();

            if (Permissiones != null)
            {
                if (Permissiones[1])
                {
                    // Fetches the supplier payment subset header, creating it if absent, with the
                    // arguments 1 and "Proveedores". The header's Id drives the following steps.
                    CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_SubsetInfo SubSetInfoHeader = new Guardata.Core.BusinessLayer.Complementos.CLS_RecepcionPagosBAL().GetOrCreateSubsetGenericPagosProveedoresClientes(1, "Proveedores");   //Generar el nuevo SubSet

                    CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_SubSet _SubSet = new CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_SubSet();

                    // Reloads the process list by Id only when the header already carries a
                    // non-null Processes collection. A null collection is left as it is.
                    if (SubSetInfoHeader.Processes != null)
                        SubSetInfoHeader.Processes = _SubSet.GetSubsetProcessList(SubSetInfoHeader.Id);

                    // Runs the subset by its Id with an empty parameter table and true as the
                    // third argument. Only the Id is passed, not the header object.
                    new LORVAVEX.MINETRA.WinForms.eBook.CLS_Subset().PerformSubSet(SubSetInfoHeader.Id, new Hashtable(), true);
                }
                else
                {
                    MessageBox.Show("No posee permisos para Proveedores", "Sub-conjunto", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Client counterpart gated on permission index 0. Unlike the supplier path, it shows the
        /// subset in the xEBC560013 form and passes the whole header, including any refreshed
        /// process list.
        /// </summary>
        private void performPagosClientesSubset()
        {
            CLS_PermissionBAL Permission = new CLS_PermissionBAL();
            CLS_PERMISOS Permissiones = Permission.GetUserPermissionsOverAuditaNet();

            if (Permissiones != null)
            {
                if (Permissiones[0])
                {
                    CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_SubsetInfo SubSetInfoHeader = new Guardata.Core.BusinessLayer.Complementos.CLS_RecepcionPagosBAL().GetOrCreateSubsetGenericPagosProveedoresClientes(1, "Clientes");   //Generar el nuevo SubSet

                    CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_SubSet _SubSet = new CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_SubSet();

                    if (SubSetInfoHeader.Processes != null)
                        SubSetInfoHeader.Processes = _SubSet.GetSubsetProcessList(SubSetInfoHeader.Id);
                    
                    LORVAVEX.MINETRA.WinForms.eBook.Forms.xEBC560013 Forma = new LORVAVEX.MINETRA.WinForms.eBook.Forms.xEBC560013(SubSetInfoHeader);
                    Forma.ShowDialog();
                }
                else
                {
                    MessageBox.Show("No posee permisos para Clientes", "Sub-conjunto", MessageBoxButtons.OK);
                }
            }
        }
        #endregion
        /// <summary>
        /// Shows one stored XML, identified by UUID, in the xANV100010 viewer. A comma in the
        /// argument means several rows were selected, which this handler refuses with a message
        /// instead of opening the viewer.
        /// </summary>
        private void PerformViewXMLByUuid(string Uuid)
        {
            CLS_gMaestraSAT_BAL BusinessSAT = new CLS_gMaestraSAT_BAL();
            if (!Uuid.Contains(","))
            {
                using (xANV100010 forma = new xANV100010())
                {
                    CLS_gMaestraInfo xmlObject = new CLS_gMaestraInfo();
                    // The lookup uses the system connection string. A missing record throws, and
                    // because nothing here catches it, the exception leaves the method after the
                    // using block disposes the form.
                    xmlObject = BusinessSAT.GetEntityObjectByUUID(Uuid, CONFIG.SystemConnectionString);
                    if (xmlObject == null)
                    {
                        throw new Exception("XML no encontrado. Favor de intentar la descarga de comprobantes");
                    }
                    // Fetches the XML text in a second call keyed by the record's uuid and stores
                    // it on the same object before the viewer receives it.
                    xmlObject.XML = BusinessSAT.GetGenericXML(xmlObject.uuid);
                    // Rejects null, empty and whitespace-only XML. The Trim plus case-insensitive
                    // comparison with String.Empty catches whitespace that IsNullOrEmpty misses: "
                    // " passes IsNullOrEmpty but trims to "" and throws.
                    if (String.IsNullOrEmpty(xmlObject.XML) || String.Compare(xmlObject.XML.Trim(), String.Empty, true) == 0)
                    {
                        throw new Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verique el UUID seleccionado en el portal de contribuyente del SAT.");
                    }
                    forma.gMaestraInfo = xmlObject;
                    forma.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show("Solo debe seleccionar un xml para poder visualizarlo.",
                                "PerformViewXMLByUuid",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Uses the same viewer flow as PerformViewXMLByUuid, but the argument is a numeric record
        /// ID. Convert.ToInt32 throws a FormatException for a non-numeric value before any lookup.
        /// </summary>
        private void PerformVerXMLPago(string ID)
        {
            CLS_gMaestraSAT_BAL BusinessSAT = new CLS_gMaestraSAT_BAL();
            if (!ID.Contains(","))
            {
                using (xANV100010 forma = new xANV100010())
                {
                    CLS_gMaestraInfo xmlObject = new CLS_gMaestraInfo();
                    xmlObject = BusinessSAT.GetEntityObjects(Convert.ToInt32(ID));
                    xmlObject.XML = BusinessSAT.GetGenericXML(xmlObject.uuid);
                    if (String.IsNullOrEmpty(xmlObject.XML) || String.Compare(xmlObject.XML.Trim(), String.Empty, true) == 0)
                    {
                        throw new Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verique el UUID seleccionado en el portal de contribuyente del SAT.");
                    }
                    forma.gMaestraInfo = xmlObject;
                    forma.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show("Solo debe seleccionar un xml para poder visualizarlo.",
                                "VerXML",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Renders comprobantes through a report. It accepts one UUID or a comma-separated list,
        /// resolves each to its record ID, and passes all IDs as one comma-joined string to the
        /// report runner. Any exception, including a missing first record, is shown with its stack
        /// trace.
        /// </summary>
        private void PerformVerPDFPago(string UUID)
        {
            try
            {
                CLS_gMaestraSAT_BAL BusinessSAT = new CLS_gMaestraSAT_BAL();
                string[] lsGMaestraId = null;
                // Splitting copies the parts into a new array, so "a,b" gives {"a","b"}. Without a
                // comma, the whole string becomes the single element.
                if (UUID.Contains(","))
                {
                    char[] splitter = { ',' };
                    string[] strValues = UUID.Split(splitter);
                    lsGMaestraId = new string[strValues.Length];
                    for (Int32 i = 0; i < strValues.Length; i++)
                    {
                        lsGMaestraId[i] = strValues[i];
                    }
                }
                else
                {
                    lsGMaestraId = new string[1];
                    lsGMaestraId[0] = UUID;
                }
                CLS_gMaestraSATFieldNames nWhere = new CLS_gMaestraSATFieldNames();

                // The first UUID alone decides whether the method continues and which report is
                // used.
                CLS_gMaestraInfo infoXML = BusinessSAT.GetEntityObjectsByUUID(lsGMaestraId[0].ToString(), nWhere);
                if (infoXML == null)
                    throw new Exception("El comprobante relacionado no está importado");

                LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL _ReportBAL = new CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
                LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo ReportInfo;

                // Records whose Origen is "Recibos de Nómina" use the GetRecibosSAT report, and
                // every other origin uses GetComprobantesSAT. The comparison is exact and
                // case-sensitive after trimming Origen.
                if (string.Equals(infoXML.Origen.Trim(), "Recibos de Nómina".Trim()))
                {
                    ReportInfo = _ReportBAL.GetReport(Enumeradores.Reportes.GetRecibosSAT.ToString());
                }
                else
                {
                    ReportInfo = _ReportBAL.GetReport(Enumeradores.Reportes.GetComprobantesSAT.ToString());
                }

                if (ReportInfo == null)
                    throw new Exception("No se ha encontrado el reporte.");

                ArrayList _gMaestraIds = new ArrayList();

                string strGMaestraIds = string.Empty;

                // Builds the ID list by looking up every UUID again, including the first. For
                // UUIDs that resolve to IDs 10 and 25, the string becomes "10,25".
                for (int j = 0; j < lsGMaestraId.Length; j++)
                {
                    infoXML = BusinessSAT.GetEntityObjectsByUUID(lsGMaestraId[j], nWhere);
                    if (string.IsNullOrEmpty(strGMaestraIds))
                        strGMaestraIds = infoXML.ID.ToString();
                    else
                        strGMaestraIds = string.Format("{0},{1}", strGMaestraIds, infoXML.ID);
                }
                // The whole comma-joined list is added as a single ArrayList element, not one
                // element per ID.
                _gMaestraIds.Add(strGMaestraIds);

                // Without a configured UsernameEstuder, the report runs without setting
                // connectionString. Otherwise the system connection string is assigned to the
                // runner first.
                if (string.IsNullOrWhiteSpace(CONFIG.UsernameEstuder))
                    new LORVAVEX.MINETRA.WinForms.eBook.CLS_Report()
                    .PerformReport(ReportInfo.Id,
                                   _gMaestraIds, 0);
                else
                {
                    LORVAVEX.MINETRA.WinForms.eBook.CLS_Report oReportBase = new LORVAVEX.MINETRA.WinForms.eBook.CLS_Report();
                    oReportBase.connectionString = CONFIG.SystemConnectionString;
                    oReportBase.PerformReport(ReportInfo.Id,
                                   _gMaestraIds, 0);
                }
            }
            catch (Exception oException)
            {
                MessageBox.Show(oException.Message + Environment.NewLine + oException.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        /// <summary>
        /// Exports the selected comprobantes as XML files into a folder the user picks. After a Yes
        /// confirmation, the UUID list may come from the session, and each UUID is resolved and its
        /// XML written under a configured file name. Per-record failures are reported together
        /// after the loop.
        /// </summary>
        private void PeformDescargarXML(string UUID, string SessionID)
        {
            try
            {
                CLS_gMaestraSAT_BAL oBusines = new CLS_gMaestraSAT_BAL();

                if (MessageBox.Show("¿Desea exportar los XMLs seleccionados?."
                    , "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    string ErrorMessage = "";
                    string strFormatOutput = string.Empty;

                    // A non-empty SessionID replaces the UUID argument with the session variable
                    // EXE.&UUID, and an empty SessionID keeps the argument.
                    if (SessionID != "")
                    {
                        CoreFoundation.eBook.CLS_SESS_VARS oSession_Vars = new CoreFoundation.eBook.CLS_SESS_VARS(SessionID);
                        bool Validar = true;
                        UUID = oSession_Vars.getVar("EXE.&UUID", ref Validar);
                    }
                    #region Obtener Formato dinámico
                    //se obtiene la configuración para el formato de salida.
                    CLS_GeneralConfig_BAL _GeneralConfigBAL = new CLS_GeneralConfig_BAL();
                    // FormatOutputName from the general configuration is later given to
                    // GetMaestraOutputFileName to build each file name.
                    strFormatOutput = _GeneralConfigBAL.GetGeneralConfigInfo().FormatOutputName;
                    #endregion

                    string[] lsGMaestraId = null;

                    if (UUID.Contains(","))
                    {
                        char[] splitter = { ',' };
                        string[] strValues = UUID.Split(splitter);
                        lsGMaestraId = new string[strValues.Length];
                        for (Int32 i = 0; i < strValues.Length; i++)
                        {
                            lsGMaestraId[i] = strValues[i];
                        }
                    }
                    else
                    {
                        lsGMaestraId = new string[1];
                        lsGMaestraId[0] = UUID;
                    }

                    CLS_gMaestraSATFieldNames nWhere = new CLS_gMaestraSATFieldNames();

                    CLS_gMaestraSAT_BAL gMaestraSAT_BAL = new CLS_gMaestraSAT_BAL();
                    string FilePath = "";

                    // The save dialog only picks a folder: the typed file name is discarded and
                    // just its directory is kept. "Save Here" is merely the suggested name.
                    SaveFileDialog SaveFile = new SaveFileDialog();
                    SaveFile.FileName = "Save Here";

                    if (SaveFile.ShowDialog() == DialogResult.OK)
                    {
                        FilePath = System.IO.Path.GetDirectoryName(SaveFile.FileName);

                        if (!string.IsNullOrEmpty(FilePath))
                        {
                            for (int f = 0; f < lsGMaestraId.Length; f++)
                            {
                                // Values longer than the 36 characters of a standard UUID lose a
                                // trailing hyphen followed by one to five digits. A UUID with "-3"
                                // appended (38 characters) becomes the bare UUID, while values of
                                // 36 characters or fewer are untouched.
                                if (lsGMaestraId[f].Length > 36)
                                    lsGMaestraId[f] = Regex.Replace(lsGMaestraId[f], @"-[0-9]{1,5}$", "");

                                CLS_gMaestraInfo oGeneric = oBusines.GetEntityObjectsByUUID(lsGMaestraId[f], nWhere);
                                // UUIDs without a stored record are skipped without writing a file
                                // or recording an error.
                                if (oGeneric != null)
                                {
                                    try
                                    {
                                        // The XML is retrieved by record ID here, not by UUID as
                                        // in the viewers.
                                        oGeneric.XML = oBusines.GetXML(oGeneric.ID);

                                        XmlDocument oXmld = new XmlDocument();
                                        // Trim drops outer whitespace, and the following
                                        // replacement turns "<a>\n  <b>" into "<a><b>" before
                                        // writing.
                                        string sXmLstring = oGeneric.XML.Trim();

                                        //Eliminar los Espacios Vacíos entre tags Xml
                                        sXmLstring = System.Text.RegularExpressions.Regex.Replace(sXmLstring, @">\s+<", "><");

                                        // The file name is the configured output name plus ".xml".
                                        // StreamWriter with just a path overwrites an existing
                                        // file of the same name.
                                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.Combine(FilePath, string.Format("{0}.xml", oBusines.GetMaestraOutputFileName(oGeneric, strFormatOutput)))))
                                        {
                                            sw.Write(sXmLstring);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Each failure overwrites ErrorMessage, so only the last
                                        // failing UUID is reported, and the loop continues with
                                        // the remaining records.
                                        ErrorMessage = string.Format("La factura con UUID [{0}] no contiene XML. Algunas veces el SAT no devuelve el XML de las facturas. Favor de revisar en el portal de contribuyente del SAT. {1}", oGeneric.uuid, ex.Message);
                                    }
                                }
                            }
                            // Throwing here skips the success message and goes to the outer catch,
                            // which shows only the exception message.
                            if (!string.IsNullOrEmpty(ErrorMessage))
                                throw new Exception(ErrorMessage);

                            MessageBox.Show("Archivos descargados correctamente."
                    , "Información", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                        }
                    }
                    else
                    {
                        // This else belongs to the save dialog, so cancelling the dialog reports
                        // cancellation. Answering No to the first prompt shows nothing.
                        MessageBox.Show("Descargar XML Cancelado"
                    , "Información", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                    }
                }
            }
            catch (Exception oException)
            {
                MessageBox.Show(oException.Message);
            }
        }
        /// <summary>
        /// Exports one PDF per selected comprobante by loading the report file and exporting it to
        /// the chosen folder. Unlike the XML export, any exception stops the remaining files and is
        /// shown with its stack trace.
        /// </summary>
        private void PeformDescargarPDF(string UUID, string SessionID)
        {
            try
            {
                if (MessageBox.Show("¿Desea exportar los PDFs seleccionados?."
                    , "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    CLS_gMaestraSAT_BAL BusinessSAT = new CLS_gMaestraSAT_BAL();

                    string[] lsGMaestraId = null;

                    string strFormatOutput = string.Empty;
                                        
                    #region Obtener Formato dinámico
                    //se obtiene la configuración para el formato de salida.
                    CLS_GeneralConfig_BAL _GeneralConfigBAL = new CLS_GeneralConfig_BAL();
                    strFormatOutput = _GeneralConfigBAL.GetGeneralConfigInfo().FormatOutputName;
                    #endregion

                    // Applies the same session override of the UUID list as PeformDescargarXML.
                    if (SessionID != "")
                    {
                        CoreFoundation.eBook.CLS_SESS_VARS oSession_Vars = new CoreFoundation.eBook.CLS_SESS_VARS(SessionID);
                        bool Validar = true;
                        UUID = oSession_Vars.getVar("EXE.&UUID", ref Validar);
                    }
                    if (UUID.Contains(","))
                    {
                        char[] splitter = { ',' };
                        string[] strValues = UUID.Split(splitter);
                        lsGMaestraId = new string[strValues.Length];
                        for (Int32 i = 0; i < strValues.Length; i++)
                        {
                            lsGMaestraId[i] = strValues[i];
                        }
                    }
                    else
                    {
                        lsGMaestraId = new string[1];
                        lsGMaestraId[0] = UUID;
                    }
                    
                    string FilePath = "";

                    SaveFileDialog SaveFile = new SaveFileDialog();
                    SaveFile.FileName = "Save Here";

                    if (SaveFile.ShowDialog() == DialogResult.OK)
                    {
                        FilePath = System.IO.Path.GetDirectoryName(SaveFile.FileName);

                        if (!string.IsNullOrEmpty(FilePath))
                        {
                            // Each pass repeats the report choice from the first UUID's record, so
                            // all files in one run use the same report. Only the record fetched
                            // after the report check changes per iteration.
                            for (int f = 0; f < lsGMaestraId.Length; f++)
                            {

                            CLS_gMaestraSATFieldNames nWhere = new CLS_gMaestraSATFieldNames();
                            CLS_gMaestraInfo infoXML = BusinessSAT.GetEntityObjectsByUUID(lsGMaestraId[0].ToString(), nWhere);

                            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL _ReportBAL = new CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
                            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo ReportInfo;

                            if (string.Equals(infoXML.Origen.Trim(), "Recibos de Nómina".Trim()))
                            {
                                ReportInfo = _ReportBAL.GetReport(Enumeradores.Reportes.GetRecibosSAT.ToString());
                            }
                            else
                            {
                                ReportInfo = _ReportBAL.GetReport(Enumeradores.Reportes.GetComprobantesSAT.ToString());
                            }

                            if (ReportInfo == null)
                                throw new Exception("No se ha encontrado el reporte.");

                            // A UUID with no stored record yields null here, and reading its ID on
                            // the next lines throws, which ends the export of any remaining files.
                            infoXML = BusinessSAT.GetEntityObjectsByUUID(lsGMaestraId[f], nWhere);

                            #region Crear Archivos PDF
                            Hashtable ParamValues = new Hashtable();
                            // Each PDF receives a single ID in @gMaestraIds, unlike
                            // PerformVerPDFPago, which passes all IDs in one string.
                            ParamValues.Add("@gMaestraIds", infoXML.ID.ToString());

                            string FileName = string.Format("{0}.PDF", BusinessSAT.GetMaestraOutputFileName(infoXML, strFormatOutput));

                            // Names the file with the configured output format and a ".PDF"
                            // extension inside the folder taken from the save dialog.
                            string FinalPath = System.IO.Path.Combine(FilePath, FileName);

                            // The path is resolved against the executable's folder, not the
                            // process's current working directory, so the save dialog does not
                            // affect the RPT lookup.
                            string ReportPath = _ReportBAL.GetRPTFilePath(System.IO.Path.Combine(Application.StartupPath, "RPT")
                            , ReportInfo.Id);

                            // Mirrors PerformVerPDFPago: without UsernameEstuder the report loads
                            // with path and parameters only, and otherwise the system connection
                            // string is supplied too. The using block disposes the ReportDocument
                            // after each export.
                            if (string.IsNullOrWhiteSpace(CONFIG.UsernameEstuder))
                                using (CrystalDecisions.CrystalReports.Engine.ReportDocument ReportSource = LORVAVEX.MINETRA.WinForms.eBook.CLS_Report.LoadRPT(ReportPath, ParamValues))
                                {
                                    ReportSource.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, FinalPath);
                                }
                            else
                                using (CrystalDecisions.CrystalReports.Engine.ReportDocument ReportSource = LORVAVEX.MINETRA.WinForms.eBook.CLS_Report.LoadRPT(ReportPath, ParamValues, CONFIG.SystemConnectionString))
                                {
                                    ReportSource.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, FinalPath);
                                }
                            #endregion
                    }

                            // Shown once, after the loop completes without an exception.
                            MessageBox.Show("Archivos descargados correctamente."
                    , "Información", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                }
                    } 
                    else
                    {
                        // Shown when the save dialog is cancelled. As in the XML export, a No at
                        // the first prompt shows nothing.
                        MessageBox.Show("Descargar PDF Cancelado"
                    , "Información", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                    }
                }
            }
            catch (Exception oException)
            {
                // The message is prefixed with the method name, followed by the exception text and
                // stack trace.
                MessageBox.Show("PeformDescargarPDF : " + oException.Message + Environment.NewLine + oException.StackTrace);
            }
        }
    }
}

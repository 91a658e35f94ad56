/*
 * Handles the toolbar buttons that act on the documents check-marked in the grid through
 * TempGridCheckMarkSelection: printing them through a Crystal report, opening or attaching the PDF
 * of a single document, and exporting XML or PDF files to a folder the user picks. The batch
 * handlers read ID, ORIGEN, RAZONSOCIALEMISOR, TOTAL, TIPOCAMBIO, VERSION, the two RFCs and UUID
 * from each selected DataRowView row. They skip rows whose RazonSocialEmisor holds a not-found
 * placeholder and load the document entity by ID. Printing and PDF export insert a QR code record
 * for each document that has a SelloCFD before the report runs, and delete it afterwards. Every
 * handler shares the bEnableEvents flag as a reentrancy guard, clears it on entry and restores it,
 * together with the default cursor, in finally. Errors are shown in a message box and are not
 * rethrown.
 */
#region Using directives

using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using ConnectorSATCore.BusinessLayer;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

#endregion

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Ver comprobantes
    /// </summary>
    public partial class xANC110312 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        #region FUNCTION EVENTS

        /// <summary>
        /// Displays PDF's created by any Crystal reports within the report viewer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VerPrintFormatBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // bEnableEvents is shared by all these handlers. While one of them runs the flag is
            // false, so another click on any of these buttons does nothing until the finally block
            // sets it back to true. A new exit path must still pass through that finally, or the
            // buttons stop responding.
            if (bEnableEvents)
            {
                bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;
                // There are two separate failure counters: one for rows that carry a not-found
                // placeholder instead of a document, and one for rows whose entity is missing or
                // has no SelloCFD. Their sum drives the closing message.
                int iSinXmlCount = 0;
                int iSinSelloXmlCount = 0;

                try
                {
                    // With no check-marked rows the handler only resets the guard and the cursor,
                    // and shows no message.
                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        var m_ConnectorGualdataGeneralInfo = new CLS_gMaestraInfo();
                        // The report layout is picked once, from the first selected row's ORIGEN,
                        // before the loop. Every qualifying ID then goes into that single report,
                        // so in a mixed selection the first row decides between the payroll
                        // receipt report and the general document report.
                        m_ConnectorGualdataGeneralInfo.Origen = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(0)))).Row["ORIGEN"].ToString());

                        var m_QRCodeBAL = new CLS_QRCodeBAL();

                        var BalComprobante = new CLS_gComprobanteInfo();

                        CLS_ReportBAL m_ReportBAL = new CLS_ReportBAL();

                        // The comparison is exact and case-sensitive, accent included. Any other
                        // spelling of the origin falls to the general document report.
                        if (string.Equals(m_ConnectorGualdataGeneralInfo.Origen.Trim(), "Recibos de Nómina".Trim()))
                        {
                            ReportInfo = m_ReportBAL.GetReport(CurrentSettings.ReportNamegRecibos);
                        }
                        else
                        {
                            ReportInfo = m_ReportBAL.GetReport(CurrentSettings.ReportNamegComprobante);
                        }

                        // A missing report definition ends the handler through the catch, before
                        // any QR code is inserted.
                        if (ReportInfo == null)
                            throw new Exception("No se ha encontrado el reporte.");

                        // usample ends up holding at most one element: the whole comma-separated
                        // ID string built in the loop, not one entry per ID.
                        ArrayList usample = new ArrayList();
                        string enteros = string.Empty;

                        int TempID = 0;
                        double ancho = 0;
                        string version = "";

                        for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                        {
                            // TryParse leaves TempID at 0 when ID does not parse. Such a row
                            // matches none of the branches below, so it is neither printed nor
                            // counted in the failure total.
                            int.TryParse(((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i))).Row["ID"].ToString(), out TempID);

                            m_ConnectorGualdataGeneralInfo.Origen = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["ORIGEN"].ToString());
                            m_ConnectorGualdataGeneralInfo.RazonSocialEmisor = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["RAZONSOCIALEMISOR"].ToString());

                            m_ConnectorGualdataGeneralInfo.ID = TempID;

                            m_ConnectorGualdataGeneralInfo.Total = Convert.ToDouble(((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["TOTAL"].ToString()));

                            if (TempGridCheckMarkSelection.GetSelectedRow(i) != null)
                            {
                                // A DBNull exchange rate becomes 0 and a DBNull version becomes an
                                // empty string. Both are passed unchanged to the QR code builder.
                                if (((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i))).Row["TIPOCAMBIO"] != DBNull.Value)
                                {
                                    ancho = Convert.ToDouble(((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["TIPOCAMBIO"].ToString()));
                                }
                                else
                                {
                                    ancho = 0;
                                }
                            }

                            if (TempGridCheckMarkSelection.GetSelectedRow(i) != null)
                            {
                                if (((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i))).Row["VERSION"] != DBNull.Value)
                                {
                                    version = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["VERSION"].ToString());
                                }
                                else
                                {
                                    version = "";
                                }
                            }

                            m_ConnectorGualdataGeneralInfo.TipoDeCambio = ancho;
                            m_ConnectorGualdataGeneralInfo.VersionCFDI = version;

                            m_ConnectorGualdataGeneralInfo.RFCEmisor = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["RFCEMISOR"].ToString());
                            m_ConnectorGualdataGeneralInfo.RFCReceptor = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["RFCRECEPTOR"].ToString());
                            m_ConnectorGualdataGeneralInfo.uuid = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["UUID"].ToString());

                            // Rows whose RazonSocialEmisor equals one of the two not-found texts
                            // count as having no XML and get no entity lookup. The match is exact,
                            // so any other wording falls through to the ID branch.
                            if (m_ConnectorGualdataGeneralInfo.RazonSocialEmisor == "No se encontro el UUID")
                            {
                                iSinXmlCount += 1;
                            }
                            else if (m_ConnectorGualdataGeneralInfo.RazonSocialEmisor == "No se encontro el RFC")
                            {
                                iSinXmlCount += 1;
                            }
                            else if (m_ConnectorGualdataGeneralInfo.ID != 0)
                            {
                                // Each remaining row is loaded from ComprobanteBAL by its ID to
                                // obtain its SelloCFD, which the grid row does not carry.
                                BalComprobante = CurrentSettings.ComprobanteBAL.GetEntityObject(m_ConnectorGualdataGeneralInfo.ID);

                                // BalComprobante is tested for null before it is dereferenced. Only
                                // records with a non-empty SelloCFD are printed.
                                if (BalComprobante != null && !string.IsNullOrEmpty(BalComprobante.SelloCFD))
                                {
                                    // enteros collects IDs in selection order as a comma-separated
                                    // list. For example, selected IDs 12, 7 and 30 give "12", then
                                    // "12,7", then "12,7,30". The same string is later handed to
                                    // DeleteQRCode.
                                    if (string.IsNullOrEmpty(enteros))
                                    {
                                        enteros = m_ConnectorGualdataGeneralInfo.ID.ToString();
                                    }
                                    else
                                    {
                                        enteros = string.Format("{0},{1}", enteros, m_ConnectorGualdataGeneralInfo.ID);
                                    }
                                    if (BalComprobante != null)
                                    {
                                        // The QR code record is inserted per document, keyed by
                                        // BookId and the document ID, with the final argument 2
                                        // passed as is. Rows counted as failures get no QR code.
                                        m_QRCodeBAL.BuildAndInsertQRCode(BookId, m_ConnectorGualdataGeneralInfo.ID, m_ConnectorGualdataGeneralInfo.Total, m_ConnectorGualdataGeneralInfo.TipoDeCambio, m_ConnectorGualdataGeneralInfo.VersionCFDI, BalComprobante.SelloCFD, m_ConnectorGualdataGeneralInfo.RFCEmisor, m_ConnectorGualdataGeneralInfo.RFCReceptor, m_ConnectorGualdataGeneralInfo.uuid, 2);
                                    }
                                }
                                else if (BalComprobante == null || string.IsNullOrEmpty(BalComprobante.SelloCFD))
                                {
                                    iSinSelloXmlCount += 1;
                                }
                            }
                        }

                        // The list is filled only when at least one row qualified, and the report
                        // below runs under the same test, so it is never called with an empty ID
                        // string.
                        if (!string.IsNullOrEmpty(enteros))
                            usample.Add(enteros);

                        // Worked example: five rows are selected, one shows "No se encontro el
                        // RFC" and one has an entity with an empty SelloCFD. That gives iNoHayXML
                        // = 2, the message "No se puede visualizar 2 archivos." and a report for
                        // the other three IDs. With zero failures no message appears.
                        int iNoHayXML = iSinXmlCount + iSinSelloXmlCount;

                        if (iNoHayXML == 1)
                        {
                            MessageBox.Show(" No se puede visualizar 1 archivo.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        if (iNoHayXML > 1)
                        {
                            MessageBox.Show(" No se puede visualizar " + iNoHayXML + " archivos.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                        // PerformReport receives the report's Id, the one-element list and 0. The
                        // QR codes are deleted only after it returns, so they exist while the
                        // report runs.
                        if (!string.IsNullOrEmpty(enteros))
                        {
                            new CLS_Report().PerformReport(ReportInfo.Id, usample, 0);
                            m_QRCodeBAL.DeleteQRCode(BookId, enteros);
                        }
                        // The selection is cleared only when the handler reaches this point. After
                        // an exception the check marks stay in place.
                        TempGridCheckMarkSelection.ClearSelection();
                    }
                }
                catch (Exception ex)
                {
                    // Errors, including a missing report and parse failures, are shown with their
                    // stack trace in an information box.
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    // Reset in finally so that the guard and the cursor are restored on both
                    // success and failure.
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Opens the PDF attached to the selected document, or lets the user attach one.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VerPDFBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // This is the same shared reentrancy guard. A click while another handler is busy is
            // ignored.
            if (bEnableEvents)
            {
                bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    #region VALIDAR SELECCION DE REGISTROS

                    // Exactly one row must be checked. Zero or several rows raise a message
                    // through the catch before any database access.
                    if (TempGridCheckMarkSelection == null)
                        throw new Exception("Debe seleccionar al menos un comprobante");
                    if (TempGridCheckMarkSelection.SelectedCount == 0)
                        throw new Exception("Debe seleccionar al menos un comprobante");
                    if (TempGridCheckMarkSelection.SelectedCount != 1)
                        throw new Exception("Solamente se puede seleccionar un comprobante");

                    // The selected row is a DataRowView of the grid's table, as in the other
                    // handlers. The document is read from the book by its number; if it is no
                    // longer there, info is null and the "does not exist" message is raised.
                    CLS_gMaestraInfo info = CurrentSettings.m_gMaestraBAL.GetEntityObjects(Convert.ToInt32(((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(0))).Row[CurrentSettings.FieldsMaestra.ID]));

                    if (info == null)
                        throw new Exception("El comprobante no existe");

                    #endregion

                    #region PDF

                    // An IdPDF greater than zero means an attachment is linked. Zero or less leads
                    // to the offer to attach one.
                    if (info.IdPDF > 0)
                    {
                        CLS_FileAttachInfo fileAttachment = new CLS_FileAttachInfo();

                        // The freshly created CLS_FileAttachInfo is replaced at once by the
                        // fetched attachment. A null result is reported as an error.
                        fileAttachment = new CLS_FileAttach().GetFileAttach(info.IdPDF, true);

                        if (fileAttachment == null)
                            throw new Exception("No se puede obtener el archivo adjunto");

                        // The PDF is written under a Temp folder in the application's startup
                        // directory, created on first use, using the attachment's stored file
                        // name.
                        string folderPath = Path.Combine(Application.StartupPath, "Temp");
                        if (!Directory.Exists(folderPath))
                            Directory.CreateDirectory(folderPath);

                        string filePath = Path.Combine(folderPath, fileAttachment.FileName);

                        CLS_FileAccess.WriteFile(filePath, fileAttachment.FileData);

                        // The PDF path itself is started as a process. The handler then blocks the
                        // UI thread for three seconds, waits until that process exits, and waits
                        // three more seconds before trying to delete the file.
                        var file = new System.Diagnostics.Process() { StartInfo = { FileName = filePath } };

                        file.Start();
                        Thread.Sleep(3000);
                        file.WaitForExit();
                        Thread.Sleep(3000);

                        // Failures when deleting, for example while a viewer still holds the file,
                        // are swallowed, so a leftover temporary file does not produce an error
                        // message.
                        try
                        {
                            File.Delete(filePath);
                        }
                        catch
                        {
                        }
                    }

                    #endregion

                    #region NO PDF

                    else
                    {
                        // The file dialog appears only when the user answers Yes. No leaves the
                        // document unchanged.
                        if (MessageBox.Show("Este documento no tiene un PDF adjunto, ¿desea agregar uno?", "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            OpenFileDialog openFileDialog = new OpenFileDialog();
                            openFileDialog.Filter = "Pdf files (*.pdf)|*.pdf";
                            openFileDialog.RestoreDirectory = true;

                            // Cancelling the file dialog ends the handler without saving anything.
                            if (openFileDialog.ShowDialog() == DialogResult.OK)
                            {
                                CLS_FileAttachInfo file = new CLS_FileAttachInfo();
                                CLS_FileAttach ebook = new CLS_FileAttach();
                                // The attachment store uses the system connection string from
                                // CONFIG.
                                ebook.ConnectionString = CONFIG.SystemConnectionString;

                                file.AttachDate = DateTime.Today;
                                // IdSec links the attachment back to the document's ID, and
                                // ProgramSec tags where it came from. The stored name is Serie
                                // followed directly by Folio, whatever the chosen file was called:
                                // Serie "A" and Folio "1052" give "A1052.pdf".
                                file.IdSec = info.ID;
                                file.ProgramSec = "GuardataPDF";
                                file.FileName = string.Format("{0}{1}.pdf", info.Serie, info.Folio);
                                file.FileData = File.ReadAllBytes(openFileDialog.FileName);
                                file.ContentType = "PDF";

                                // Order matters here. The attachment is saved first to obtain its
                                // new id, which is then stored in IdPDF before the document is
                                // saved, so the next click on this button takes the opening
                                // branch.
                                int idFile = ebook.Save(file);

                                info.IdPDF = idFile;

                                CurrentSettings.m_gMaestraBAL.Save(info);
                            }
                        }
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    // Any failure, including the selection checks above, is shown with its stack
                    // trace.
                    MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Downloads XML's
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadXMLbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // This is the same shared reentrancy guard used by the other handlers.
            if (bEnableEvents)
            {
                bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    // strMsg holds a per-row failure message. Each new failure replaces the
                    // previous one, so only the most recent is kept.
                    string strMsg = "";

                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        #region SPLASHSCREEN

                        // The wait form is shown before the folder dialog, so it is already
                        // visible while the user picks the folder.
                        if (!splashScreenManager1.IsSplashFormVisible)
                        {
                            splashScreenManager1.ShowWaitForm();
                        }

                        splashScreenManager1.SetWaitFormDescription("Iniciando la exportacion...");

                        #endregion

                        string folderPath = "";
                        FolderBrowserDialog openFileDialog = new FolderBrowserDialog();

                        // Only when CONFIG.LicenseSerial equals this fixed value does the dialog
                        // start at the user profile folder. Otherwise the dialog's default root is
                        // used.
                        if (CONFIG.LicenseSerial == "XXXX-XXXX-XXX0-0000")
                        {
                            openFileDialog.RootFolder = Environment.SpecialFolder.UserProfile;
                        }

                        // The dialog result itself is not inspected, only SelectedPath. Cancelling
                        // leaves the path empty, which skips the export with no message, and the
                        // finally block then closes the wait form.
                        openFileDialog.ShowDialog();
                        folderPath = openFileDialog.SelectedPath;

                        string aplicativo = BusquedaPorcomboBoxEdit.Text;

                        int iSinXmlCount = 0;
                        int iSinSelloXmlCount = 0;
                        // ancho and version are declared outside the loop and reassigned for every
                        // row.
                        double ancho = 0;
                        string version = "";

                        int TempID = 0;
                        if (!string.IsNullOrEmpty(folderPath))
                        {
                            for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                            {
                                // As in the print handler, an unparsable ID leaves 0, so the row
                                // is skipped without being counted.
                                int.TryParse(((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i))).Row["ID"].ToString(), out TempID);

                                // This handler creates a new info object for each row, while the
                                // print handler reuses one object across rows.
                                CLS_gMaestraInfo m_ConnectorGualdataGeneralInfo = new CLS_gMaestraInfo();

                                m_ConnectorGualdataGeneralInfo.Origen = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["ORIGEN"].ToString());
                                m_ConnectorGualdataGeneralInfo.RazonSocialEmisor = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["RAZONSOCIALEMISOR"].ToString());
                                m_ConnectorGualdataGeneralInfo.ID = TempID;

                                m_ConnectorGualdataGeneralInfo.Total = Convert.ToDouble(((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["TOTAL"].ToString()));

                                if (TempGridCheckMarkSelection.GetSelectedRow(i) != null)
                                {
                                    if (((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i))).Row["TIPOCAMBIO"] != DBNull.Value)
                                    {
                                        ancho = Convert.ToDouble(((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["TIPOCAMBIO"].ToString()));
                                    }
                                    else
                                    {
                                        ancho = 0;
                                    }
                                }

                                if (TempGridCheckMarkSelection.GetSelectedRow(i) != null)
                                {
                                    if (((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i))).Row["VERSION"] != DBNull.Value)
                                    {
                                        version = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["VERSION"].ToString());
                                    }
                                    else
                                    {
                                        version = "";
                                    }
                                }

                                m_ConnectorGualdataGeneralInfo.TipoDeCambio = ancho;
                                m_ConnectorGualdataGeneralInfo.VersionCFDI = version;

                                m_ConnectorGualdataGeneralInfo.RFCEmisor = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["RFCEMISOR"].ToString());
                                m_ConnectorGualdataGeneralInfo.RFCReceptor = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["RFCRECEPTOR"].ToString());
                                m_ConnectorGualdataGeneralInfo.uuid = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["UUID"].ToString());

                                if (m_ConnectorGualdataGeneralInfo != null)
                                {
                                    // The two placeholder texts count the row as having no XML,
                                    // and no download is attempted for it.
                                    if (m_ConnectorGualdataGeneralInfo.RazonSocialEmisor == "No se encontro el UUID")
                                    {
                                        iSinXmlCount += 1;
                                    }
                                    else if (m_ConnectorGualdataGeneralInfo.RazonSocialEmisor == "No se encontro el RFC")
                                    {
                                        iSinXmlCount += 1;
                                    }
                                    else if (m_ConnectorGualdataGeneralInfo.ID != 0)
                                    {
                                        // Each row's fetch and write run inside their own try, so
                                        // one failure does not stop the remaining rows. The
                                        // failure is recorded in strMsg together with the UUID.
                                        try
                                        {
                                            // i is zero-based in this caption, so three rows show
                                            // "0 de 3", "1 de 3" and "2 de 3". The description
                                            // line shows the UUID being exported.
                                            splashScreenManager1.SetWaitFormCaption(string.Format("Exportando [{0} de {1}]", i, TempGridCheckMarkSelection.SelectedCount));

                                            splashScreenManager1.SetWaitFormDescription(string.Format("Exportando [{0}] ...", m_ConnectorGualdataGeneralInfo.uuid));

                                            // The XML is fetched by UUID, not by ID. A null or
                                            // empty result writes no file and counts the row as
                                            // missing its XML.
                                            var downloadBalXml = CurrentSettings.m_gMaestraBAL.GetGenericXML(m_ConnectorGualdataGeneralInfo.uuid);

                                            if (!string.IsNullOrEmpty(downloadBalXml))
                                            {
                                                // The pattern removes whitespace that sits between a
                                                // > and the next <. For example, "<a>\n  <b/>"
                                                // becomes "<a><b/>". Text that contains other
                                                // characters is left untouched.
                                                downloadBalXml = Regex.Replace(downloadBalXml, @">\s+<", "><");

                                                // The file name comes from GetMaestraOutputFileName
                                                // using CurrentSettings.OutputNameFormat, plus
                                                // ".xml". The StreamWriter path constructor
                                                // overwrites an existing file, so two rows that
                                                // yield the same name leave only the last one.
                                                using (StreamWriter outputfile = new StreamWriter(Path.Combine(folderPath, string.Format("{0}.xml", CurrentSettings.m_gMaestraBAL.GetMaestraOutputFileName(m_ConnectorGualdataGeneralInfo, CurrentSettings.OutputNameFormat)))))
                                                {
                                                    outputfile.Write(downloadBalXml);
                                                    outputfile.Close();
                                                }
                                            }

                                            if (string.IsNullOrEmpty(downloadBalXml))
                                            {
                                                iSinSelloXmlCount += 1;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            strMsg = string.Format("La factura con UUID [{0}] no contiene XML. Algunas veces el SAT no devuelve el XML de las facturas. Favor de revisar en el portal de contribuyente del SAT. {1} {2}", m_ConnectorGualdataGeneralInfo.uuid, ex.Message, ex.StackTrace);
                                        }
                                    }
                                }
                            }

                            // After every row has been tried, a recorded failure is raised. The
                            // user then sees that message, with its embedded stack trace text,
                            // instead of the summary, and files already written stay in the
                            // folder.
                            if (!string.IsNullOrEmpty(strMsg))
                                throw new Exception(strMsg);

                            #region SPLASHSCREEN

                            if (splashScreenManager1.IsSplashFormVisible)
                                splashScreenManager1.CloseWaitForm();

                            // Worked example: four rows are selected, one carries a placeholder
                            // and one returns an empty XML. That shows "Descarga completada, No se
                            // descargaron 2 archivos.", while zero failures shows the plain
                            // success message.
                            int iNoHayXML = iSinXmlCount + iSinSelloXmlCount;

                            if (iNoHayXML == 1)
                            {
                                MessageBox.Show("Descarga completada, No se descargo 1 archivo.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            if (iNoHayXML > 1)
                            {
                                MessageBox.Show("Descarga completada, No se descargaron " + iNoHayXML + " archivos.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            if (iNoHayXML == 0)
                            {
                                MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }

                            #endregion
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This handler shows only ex.Message. A stack trace appears only when it is
                    // embedded in strMsg.
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    #region SPLASHSCREEN

                    // Closing again in finally covers exceptions raised before the close inside
                    // the try. The visibility check keeps the form from being closed twice.
                    if (splashScreenManager1.IsSplashFormVisible)
                        splashScreenManager1.CloseWaitForm();

                    #endregion

                    // Unlike the other batch handlers, this one leaves the check marks in place.
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Downloads PDF's
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownLoadPDFbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // This is the same shared reentrancy guard.
            if (bEnableEvents)
            {
                bEnableEvents = false;
                // This handler sets Cursor.Current, while the finally block resets the form's own
                // Cursor property.
                Cursor.Current = Cursors.WaitCursor;

                string strMsg = "";

                try
                {
                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        string folderPath = "";
                        FolderBrowserDialog openFileDialog = new FolderBrowserDialog();
                        // Here the folder is chosen before the wait form is shown. Cancelling
                        // leaves the path empty and skips the export entirely.
                        openFileDialog.ShowDialog();
                        folderPath = openFileDialog.SelectedPath;

                        int iNoPdfsCount = 0;
                        int iNoXmlCount = 0;

                        if (!string.IsNullOrEmpty(folderPath))
                        {
                            #region SPLASHSCREEN

                            // The caption and the initial description are set only when this call
                            // shows the wait form.
                            if (!splashScreenManager1.IsSplashFormVisible)
                            {
                                splashScreenManager1.ShowWaitForm();
                                splashScreenManager1.SetWaitFormCaption("Exportando PDF");
                                splashScreenManager1.SetWaitFormDescription("...");
                            }

                            #endregion

                            // Both report definitions are resolved and their RPT files loaded
                            // once, before the loop, from an RPT folder under the startup
                            // directory. Each row reuses one of the two loaded documents. If
                            // either GetReport returns null, reading Id throws and the export ends
                            // in the catch before any file is written.
                            var rptPrintFormat = new CLS_ReportBAL();

                            CLS_ReportInfo rptinfo_gComprobante = rptPrintFormat.GetReport(CurrentSettings.ReportNamegComprobante);
                            CLS_ReportInfo rptinfo_gRecibos = rptPrintFormat.GetReport(CurrentSettings.ReportNamegRecibos);

                            string reportWorkingPath_temp = rptPrintFormat.GetRPTFilePath(Path.Combine(Application.StartupPath, "RPT"), rptinfo_gRecibos.Id);
                            string reportWorkingPath = rptPrintFormat.GetRPTFilePath(Path.Combine(Application.StartupPath, "RPT"), rptinfo_gComprobante.Id);

                            ReportDocument reportDoc_gRecibos = CLS_Report.LoadRPT(reportWorkingPath_temp, null);
                            ReportDocument reportDoc_gMaestra = CLS_Report.LoadRPT(reportWorkingPath, null);

                            int TempID = 0;
                            double ancho = 0;
                            int TempIDPDF = 0;
                            string version = "";
                            string serie = "";
                            string folio = "";

                            for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                            {
                                int.TryParse(((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i))).Row["ID"].ToString(), out TempID);
                                // Progress here is one-based, for example "1 de 3" for the first
                                // of three rows.
                                splashScreenManager1.SetWaitFormDescription(string.Format("{0} de {1}", i + 1, TempGridCheckMarkSelection.SelectedCount));

                                CLS_gMaestraInfo m_ConnectorGualdataGeneralInfo = new CLS_gMaestraInfo();
                                m_ConnectorGualdataGeneralInfo.Origen = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["ORIGEN"].ToString());
                                m_ConnectorGualdataGeneralInfo.RazonSocialEmisor = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["RAZONSOCIALEMISOR"].ToString());
                                m_ConnectorGualdataGeneralInfo.ID = TempID;

                                m_ConnectorGualdataGeneralInfo.Total = Convert.ToDouble(((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["TOTAL"].ToString()));

                                if (TempGridCheckMarkSelection.GetSelectedRow(i) != null)
                                {
                                    if (((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i))).Row["TIPOCAMBIO"] != DBNull.Value)
                                    {
                                        ancho = Convert.ToDouble(((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["TIPOCAMBIO"].ToString()));
                                    }
                                    else
                                    {
                                        ancho = 0;
                                    }
                                }

                                if (TempGridCheckMarkSelection.GetSelectedRow(i) != null)
                                {
                                    if (((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i))).Row["VERSION"] != DBNull.Value)
                                    {
                                        version = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["VERSION"].ToString());
                                    }
                                    else
                                    {
                                        version = "";
                                    }
                                }

                                m_ConnectorGualdataGeneralInfo.TipoDeCambio = ancho;
                                m_ConnectorGualdataGeneralInfo.VersionCFDI = version;

                                m_ConnectorGualdataGeneralInfo.RFCEmisor = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["RFCEMISOR"].ToString());
                                m_ConnectorGualdataGeneralInfo.RFCReceptor = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["RFCRECEPTOR"].ToString());
                                m_ConnectorGualdataGeneralInfo.uuid = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["UUID"].ToString());

                                // IDPDF, SERIE and FOLIO are read like the other fields, with
                                // DBNull mapped to 0 or an empty string. IdPDF later decides
                                // between copying a stored attachment and rendering the report.
                                if (TempGridCheckMarkSelection.GetSelectedRow(i) != null)
                                {
                                    if (((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i))).Row["IDPDF"] != DBNull.Value)
                                    {
                                        TempIDPDF = Convert.ToInt32(((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["IDPDF"].ToString()));
                                    }
                                    else
                                    {
                                        TempIDPDF = 0;
                                    }
                                }

                                if (TempGridCheckMarkSelection.GetSelectedRow(i) != null)
                                {
                                    if (((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i))).Row["SERIE"] != DBNull.Value)
                                    {
                                        serie = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["SERIE"].ToString());
                                    }
                                    else
                                    {
                                        serie = "";
                                    }
                                }

                                if (TempGridCheckMarkSelection.GetSelectedRow(i) != null)
                                {
                                    if (((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i))).Row["FOLIO"] != DBNull.Value)
                                    {
                                        folio = ((((System.Data.DataRowView)(TempGridCheckMarkSelection.GetSelectedRow(i)))).Row["FOLIO"].ToString());
                                    }
                                    else
                                    {
                                        folio = "";
                                    }
                                }
                                m_ConnectorGualdataGeneralInfo.IdPDF = TempIDPDF;
                                m_ConnectorGualdataGeneralInfo.Serie = serie;
                                m_ConnectorGualdataGeneralInfo.Folio = folio;

                                // The output path is built for every row before the branch checks,
                                // from GetMaestraOutputFileName with an upper-case ".PDF"
                                // extension in the chosen folder.
                                string nameFile = string.Format("{0}.PDF", CurrentSettings.m_gMaestraBAL.GetMaestraOutputFileName(m_ConnectorGualdataGeneralInfo, CurrentSettings.OutputNameFormat));
                                string pdffilepath = Path.Combine(folderPath, nameFile);

                                var qrcode = new CLS_QRCodeBAL();
                                var BalComprobante = new CLS_gComprobanteInfo();

                                // These checks test the two placeholder texts in the opposite
                                // order from the other handlers. Both placeholder texts count
                                // toward iNoXmlCount.
                                if (m_ConnectorGualdataGeneralInfo.RazonSocialEmisor == "No se encontro el RFC")
                                {
                                    iNoXmlCount += 1;
                                }
                                else if (m_ConnectorGualdataGeneralInfo.RazonSocialEmisor == "No se encontro el UUID")
                                {
                                    iNoXmlCount += 1;
                                }
                                else if (m_ConnectorGualdataGeneralInfo.ID != 0)
                                {
                                    // A null entity here counts as a missing PDF in the else
                                    // branch below, as in the print handler.
                                    BalComprobante = CurrentSettings.ComprobanteBAL.GetEntityObject(m_ConnectorGualdataGeneralInfo.ID);

                                    if (BalComprobante != null)
                                    {
                                        if (!string.IsNullOrEmpty(BalComprobante.SelloCFD))
                                        {
                                            if (BalComprobante != null)
                                            {
                                                // The QR code is inserted for every document with a
                                                // SelloCFD, including documents whose PDF is copied
                                                // from a stored attachment. It is deleted at the end
                                                // of this branch.
                                                qrcode.BuildAndInsertQRCode(BookId, m_ConnectorGualdataGeneralInfo.ID, m_ConnectorGualdataGeneralInfo.Total, m_ConnectorGualdataGeneralInfo.TipoDeCambio, m_ConnectorGualdataGeneralInfo.VersionCFDI, BalComprobante.SelloCFD, m_ConnectorGualdataGeneralInfo.RFCEmisor, m_ConnectorGualdataGeneralInfo.RFCReceptor, m_ConnectorGualdataGeneralInfo.uuid, 2);
                                            }

                                            // A stored attachment takes priority over rendering.
                                            // Its bytes are written as they are, and a "Descarga
                                            // OK" entry is pushed to the bitácora.
                                            if (m_ConnectorGualdataGeneralInfo.IdPDF > 0)
                                            {
                                                CLS_FileAttachInfo fileAttachment = new CLS_FileAttachInfo();

                                                fileAttachment = new CLS_FileAttach().GetFileAttach(m_ConnectorGualdataGeneralInfo.IdPDF, true);

                                                // An attachment that is null or has Id 0 writes
                                                // nothing and is not counted in either failure
                                                // counter, so the summary can report success for
                                                // that row.
                                                if (fileAttachment != null && fileAttachment.Id > 0)
                                                {
                                                    CLS_FileAccess.WriteFile(pdffilepath, fileAttachment.FileData);

                                                    // The log entry is named from Serie and Folio
                                                    // followed by ".xml", and carries TipoComprobante
                                                    // from the info object.
                                                    CLS_BitacoraBAL.PushBitacora("Descargas de PDF", string.Format("{0}{1}.xml", m_ConnectorGualdataGeneralInfo.Serie, m_ConnectorGualdataGeneralInfo.Folio), "", 0, "Descarga OK", m_ConnectorGualdataGeneralInfo.TipoComprobante, "");
                                                }
                                            }
                                            else
                                            {
                                                ReportDocument R_ComponentReportDocument = null;

                                                // Unlike the print handler, the report is chosen per
                                                // row, from that row's own ORIGEN.
                                                if (string.Equals(m_ConnectorGualdataGeneralInfo.Origen.Trim(), "Recibos de Nómina".Trim()))
                                                {
                                                    R_ComponentReportDocument = reportDoc_gRecibos;
                                                }
                                                else
                                                {
                                                    R_ComponentReportDocument = reportDoc_gMaestra;
                                                }

                                                // The shared report document gets this row's single
                                                // ID as the @gMaestraIds string parameter and is
                                                // exported straight to PDF at the computed path. The
                                                // QR code inserted above is deleted only after this
                                                // export.
                                                R_ComponentReportDocument.SetParameterValue("@gMaestraIds", m_ConnectorGualdataGeneralInfo.ID.ToString());
                                                R_ComponentReportDocument.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, pdffilepath);
                                            }

                                            // Deleted by this row's ID after either branch, before
                                            // the next row inserts its own.
                                            qrcode.DeleteQRCode(BookId, m_ConnectorGualdataGeneralInfo.ID);
                                        }
                                        else if (string.IsNullOrEmpty(BalComprobante.SelloCFD))
                                        {
                                            // An entity that exists but has no SelloCFD counts as
                                            // a missing PDF and produces no file.
                                            iNoPdfsCount += 1;
                                        }
                                    }
                                    else
                                    {
                                        iNoPdfsCount += 1;
                                    }
                                }
                            }

                            // Both report documents are closed and disposed once, after every row
                            // has been exported.
                            reportDoc_gMaestra.Close();
                            reportDoc_gMaestra.Dispose();
                            reportDoc_gMaestra = null;

                            reportDoc_gRecibos.Close();
                            reportDoc_gRecibos.Dispose();
                            reportDoc_gRecibos = null;
                            #region SPLASHSCREEN

                            if (splashScreenManager1.IsSplashFormVisible)
                                splashScreenManager1.CloseWaitForm();

                            #endregion

                            if (!string.IsNullOrEmpty(strMsg))
                                throw new Exception(strMsg);

                            // The summary works as in the XML handler. Zero failures gives the
                            // success message, otherwise the combined count of placeholder rows
                            // and unsealed or missing entities is shown.
                            int iNoHayPDF = iNoPdfsCount + iNoXmlCount;

                            if (iNoHayPDF == 1)
                            {
                                MessageBox.Show("Descarga completada, No se descargo 1 archivo.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            if (iNoHayPDF > 1)
                            {
                                MessageBox.Show("Descarga completada, No se descargaron " + iNoHayPDF + " archivos.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            if (iNoHayPDF == 0)
                            {
                                MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors, including a null report definition or a bad TOTAL, are shown with
                    // their stack trace.
                    MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    // Check marks are cleared in finally, so they are dropped even after an error.
                    // The null-conditional call covers the case where no selection object exists.
                    TempGridCheckMarkSelection?.ClearSelection();
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                    // Closing the wait form here covers errors raised between showing it and the
                    // close inside the try.
                    if (splashScreenManager1.IsSplashFormVisible == true)
                        splashScreenManager1.CloseWaitForm();
                }
            }
        }
        #endregion

    }
}

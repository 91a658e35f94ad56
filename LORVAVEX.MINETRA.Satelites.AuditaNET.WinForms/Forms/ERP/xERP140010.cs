/*
 * Sends payment notification emails for rows of a payments report in a DevExpress ribbon form, and
 * keeps each row's template choice consistent. EnviarCorreo takes one DataRow that carries the
 * Plantilla1–Plantilla6 flags and picks a template from them. It fills the template with the
 * company name, the amount, the payment date and an HTML table that crearTablaDetalle builds from
 * the matching detail rows in ALLgridControl, then sends it. It writes the outcome back into the
 * row's CorreoEnviado and msg columns through InsertarCorreosErroresyExistosos.
 * SeleccionarPlantilla adjusts the six flags of the first selected report row and SelectUnselect
 * sets Notificar on every report row, while ExportToExceltoPdf writes a grid to .xls, .xlsx or
 * .pdf and opens the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using DevExpress.Printing.Native;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using DevExpress.XtraPrinting;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    public partial class xERP140010 : eBookGeneralRibbonForm
    {
        public string FInicio { get; set; }
        public string FFin { get; set; }

        public xERP140010()
        {
            InitializeComponent();
        }

        #region MetodosYEventos

        /// <summary>
        /// Handles one notification row end to end. Each path that stops early or fails writes its
        /// outcome onto the row first, so the grid can show why nothing was sent. Only the catch
        /// block rethrows, and it passes on just the message text with a method-name prefix, with
        /// no inner exception attached.
        /// </summary>
        private void EnviarCorreo(DataRow row)
        {
            try
            {
                int NoDoc = Convert.ToInt32(row["No"]);

                CLS_EmailTemplateInfo mailTemplate = new CLS_EmailTemplateInfo();
                CLS_EmailTemplate mailTemplateBusiness = new CLS_EmailTemplate();

                // Client configuration and company data are fetched again on every call, which
                // means once per row sent.
                CLS_ClientConfiguration configuracion = new CLS_ClientConfiguration();
                CLS_EstuderConfigurationInfo estuderConfig = configuracion.GetConfig();
                CLS_EstuderConfigurationInfo estuderConfigurationInfo = new CLS_EstuderConfigurationInfo();

                CLS_CompaniaBAL CompaniaBAL = new CLS_CompaniaBAL();

                CLS_CompaniaInfo companiaInfo = CompaniaBAL.GetCompaniaInfo();

                // With no flag true, the row is marked "No se selecciono plantilla" and no mail is
                // built. Each flag goes through ToString and Convert.ToBoolean, which accepts
                // "True" or "False" in any letter case. A DBNull flag becomes an empty string,
                // which Convert.ToBoolean rejects with FormatException, so the row ends in the
                // catch block.
                if (Convert.ToBoolean(row["Plantilla1"].ToString()))
                {
                    // Templates are looked up by their stored name; the name for flag n is
                    // "Plantilla ERP n".
                    mailTemplate = mailTemplateBusiness.GetEmailTemplate("Plantilla ERP 1");
                }
                else if (Convert.ToBoolean(row["Plantilla2"].ToString()))
                {
                    mailTemplate = mailTemplateBusiness.GetEmailTemplate("Plantilla ERP 2");
                }
                else if (Convert.ToBoolean(row["Plantilla3"].ToString()))
                {
                    mailTemplate = mailTemplateBusiness.GetEmailTemplate("Plantilla ERP 3");
                }
                else if (Convert.ToBoolean(row["Plantilla4"].ToString()))
                {
                    mailTemplate = mailTemplateBusiness.GetEmailTemplate("Plantilla ERP 4");
                }
                else if (Convert.ToBoolean(row["Plantilla5"].ToString()))
                {
                    mailTemplate = mailTemplateBusiness.GetEmailTemplate("Plantilla ERP 5");
                }
                else if (Convert.ToBoolean(row["Plantilla6"].ToString()))
                {
                    mailTemplate = mailTemplateBusiness.GetEmailTemplate("Plantilla ERP 6");
                }
                else
                {
                    InsertarCorreosErroresyExistosos(row, false, "No se selecciono plantilla");
                    return;
                }

                string body = mailTemplate.Body;
                List<string> correos = new List<string>();

                string letra = "";

                // A missing supplier address stops the send before any template filling, and the
                // row records "Correo no Definido".
                if (row["CorreoProveedor"] == null || row["CorreoProveedor"] == DBNull.Value)
                {
                    InsertarCorreosErroresyExistosos(row, false, "Correo no Definido");
                    return;
                }
                var correosProveedor = row["CorreoProveedor"].ToString();
                // Several addresses may share the cell, separated by ';'. Each part is trimmed, so
                // a cell "uno; dos" yields the two recipients "uno" and "dos".
                var split = correosProveedor.Split(new char[] { ';' });

                foreach (var item in split)
                {
                    correos.Add(item.Trim());
                }

                // MontoPago is converted to double and handed to Functions.NumeroALetra, and the
                // result later replaces @letra.
                letra = Functions.NumeroALetra(Convert.ToDouble(row["MontoPago"]));

                // Placeholders are replaced one after another on the growing string. Text inserted
                // by an earlier replacement, such as the company name or the detail table, is
                // therefore also searched by the later ones. Replace is case-sensitive, so the
                // template must spell "@Empresa" exactly.
                body = body.Replace("@Empresa", companiaInfo.RazonSocial);

                // The @tabla placeholder receives the HTML table of every detail row that shares
                // this row's NoDocumentoPago.
                body = body.Replace("@tabla", crearTablaDetalle(row));

                // The amount is formatted N2 and followed by a space. For example, 1234.5 becomes
                // "1,234.50 " under a culture with comma grouping and a decimal point.
                body = body.Replace("@monto", string.Format("{0} ",
                Convert.ToDouble(row["MontoPago"].ToString()).ToString("N2")));
                // The date is written in day, month, year order with two-digit day and month and a
                // four-digit year. The "/" in the format is replaced by the current culture's date
                // separator.
                body = body.Replace("@FechaPago", Convert.ToDateTime(row["FechaPago"].ToString()).ToString("dd/MM/yyyy"));
                body = body.Replace("@letra", letra);

                mailTemplate.Body = body;

                //Paso 4 : Enviando el Mensaje
                estuderConfigurationInfo = estuderConfig;
                // Server, port, login, password and SSL flag all come from the configuration
                // fetched at the top of the method. The recipients are the split supplier
                // addresses, and the body is the filled template.
                CLS_Email.SendEmailMessage(estuderConfigurationInfo.SmtpServer, estuderConfigurationInfo.SmtpPort,
                estuderConfigurationInfo.SmtpLogin, estuderConfigurationInfo.SmtpPass, estuderConfigurationInfo.SmtpLogin,
                mailTemplate.Subject, correos, mailTemplate.Subject, mailTemplate.Body, false, true, null, estuderConfigurationInfo.SmtpSSL);

                // Success is recorded only after SendEmailMessage returns without throwing; any
                // exception skips this line, and the catch marks the row as failed.
                InsertarCorreosErroresyExistosos(row, true, "Correo Enviado");
            }
            catch (Exception ex)
            {
                // The row is marked failed before the rethrow, so it keeps the failure state while
                // the exception travels up to the caller.
                InsertarCorreosErroresyExistosos(row, false, "Error al enviar correo");
                throw new Exception(String.Format("EnviarCorreo: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Builds the HTML detail table for one payment. It filters ALLgridControl's DataTable, not
        /// the table of the row passed in, for rows with the same NoDocumentoPago, writes a header
        /// row and then one table row per match. ALLgridControl.DataSource must be a DataTable, or
        /// the cast throws.
        /// </summary>
        private string crearTablaDetalle(DataRow complemento)
        {
            try
            {
                StringBuilder Tabla = new StringBuilder();
                int count = 1;


                // Single quotes are doubled to suit the DataTable.Select filter syntax, so a
                // document number A'7 becomes the filter NoDocumentoPago='A''7'. With no match the
                // result is empty, and the table holds only the header.
                DataRow[] result = ((DataTable)ALLgridControl.DataSource).Select(String.Format("NoDocumentoPago='{0}'", complemento["NoDocumentoPago"].ToString().Replace("'", "''")));


                if (count > 0)
                {
                    // The header cells use fixed pixel widths and line up, in the same order, with
                    // the eleven data cells each detail row writes below.
                    Tabla.AppendFormat("<CENTER><TABLE BORDER='0' WIDTH=1568><tr bgcolor='#6699FF'>{0}", Environment.NewLine);
                    Tabla.AppendFormat("<TD WIDTH=148>Empresa</TD>{0}", Environment.NewLine);
                    Tabla.AppendFormat("<TD WIDTH=115>Fecha Factura</TD>{0}", Environment.NewLine);
                    Tabla.AppendFormat("<TD WIDTH=67>Moneda</TD>{0}", Environment.NewLine);
                    Tabla.AppendFormat("<TD WIDTH=132>Importe Factura</TD>{0}", Environment.NewLine);
                    Tabla.AppendFormat("<TD WIDTH=162>Documento Pago</TD>{0}", Environment.NewLine);
                    Tabla.AppendFormat("<TD WIDTH=162>Serie Pago</TD>{0}", Environment.NewLine);
                    Tabla.AppendFormat("<TD WIDTH=162>Folio Pago</TD>{0}", Environment.NewLine);
                    Tabla.AppendFormat("<TD WIDTH=120>Fecha de Pago</TD>{0}", Environment.NewLine);
                    Tabla.AppendFormat("<TD WIDTH=109>Importe Pagado</TD>{0}", Environment.NewLine);
                    Tabla.AppendFormat("<TD WIDTH=457>UUIDPAGO</TD>{0}", Environment.NewLine);
                    Tabla.AppendFormat("<TD WIDTH=457>UUIDFactura</TD>{0}", Environment.NewLine);
                    Tabla.AppendFormat("</tr>{0}", Environment.NewLine);
                }
                foreach (var datarow in result)
                {


                    // Both dates are parsed from the cell text. A DBNull cell gives an empty
                    // string, which Convert.ToDateTime rejects, so the whole table build falls
                    // into the catch.
                    DateTime FechaFactura = Convert.ToDateTime(datarow["FechaFacturacion"].ToString());
                    DateTime FechaPago = Convert.ToDateTime(datarow["FechaPago"].ToString());

                    Tabla.AppendFormat("<TR>{0}", Environment.NewLine);
                    Tabla.AppendFormat("<TD>{0}</TD>", datarow["RazonSocial"].ToString());
                    Tabla.AppendFormat("<TD>{0}</TD>", FechaFactura.ToString("dd/MM/yyyy"));
                    Tabla.AppendFormat("<TD>{0}</TD>", datarow["Moneda"].ToString());
                    // Amounts use the C2 currency format of the current culture, for example 1500
                    // becomes "$1,500.00" under a dollar-sign culture. The row's Moneda value does
                    // not change the symbol.
                    Tabla.AppendFormat("<TD>{0}</TD>", Convert.ToDouble(datarow["ImporteFactura"].ToString()).ToString("C2"));
                    Tabla.AppendFormat("<TD>{0}</TD>", datarow["NoDocumentoPago"].ToString());
                    Tabla.AppendFormat("<TD>{0}</TD>", datarow["SeriePago"].ToString());
                    Tabla.AppendFormat("<TD>{0}</TD>", datarow["FolioPago"].ToString());
                    Tabla.AppendFormat("<TD>{0}</TD>", FechaPago.ToString("dd/MM/yyyy"));
                    Tabla.AppendFormat("<TD>{0}</TD>", Convert.ToDouble(datarow["ImportePagado"].ToString()).ToString("C2"));
                    Tabla.AppendFormat("<TD>{0}</TD>", datarow["UUIDPago"].ToString());
                    Tabla.AppendFormat("<TD>{0}</TD>", datarow["UUIDFactura"].ToString());
                    Tabla.AppendFormat("</TR>", Environment.NewLine);
                }

                Tabla.AppendFormat("</TABLE></CENTER>{0}", Environment.NewLine);
                return Tabla.ToString();

            }
            catch (Exception ex)
            {
                // Only the message text is kept, prefixed with this method's name. When
                // EnviarCorreo is the caller, its own catch prefixes it again, giving
                // "EnviarCorreo: CrearTablaDetalle: ...".
                throw new Exception(String.Format("CrearTablaDetalle: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Records a send outcome on the row itself: CorreoEnviado gets the success flag and msg
        /// gets the text. The row's table must contain both columns, or the DataRow indexer throws
        /// ArgumentException.
        /// </summary>
        private void InsertarCorreosErroresyExistosos(DataRow row, bool enviado, string msj)
        {
            row["CorreoEnviado"] = enviado;
            row["msg"] = msj;
        }

        /// <summary>
        /// Paints the background and the text in the same colour, so the cell shows only the status
        /// colour and its text cannot be read.
        /// </summary>
        private void ValidarStatusColores(RowCellStyleEventArgs e, Color ColorSatus)
        {
            e.Appearance.BackColor = ColorSatus;
            e.Appearance.ForeColor = ColorSatus;
        }

        /// <summary>
        /// The background takes the given colour and the text ends up black, so the value stays
        /// readable over the highlight.
        /// </summary>
        private void MarcarErrores(RowCellStyleEventArgs e, Color ColorSatus)
        {
            e.Appearance.BackColor = ColorSatus;
            e.Appearance.ForeColor = ColorSatus;
            e.Appearance.ForeColor = Color.Black;
        }

        /// <summary>
        /// Exports GridC in the format chosen by FileName's extension, then opens the file.
        /// DataView's print options are set first because the grid export follows them: details and
        /// groups are expanded and the columns are best-fitted before writing. AutoSize feeds
        /// OptionsPrint.AutoWidth.
        /// </summary>
        private void ExportToExceltoPdf(string FileName, GridView DataView, GridControl GridC, bool AutoSize)
        {
            string FileExtension = new FileInfo(FileName).Extension;

            DataView.OptionsPrint.PrintFooter = false;
            DataView.OptionsPrint.UsePrintStyles = false;
            DataView.OptionsPrint.PrintDetails = true;
            DataView.OptionsPrint.PrintPreview = true;
            DataView.OptionsPrint.AutoWidth = AutoSize;
            DataView.OptionsPrint.ExpandAllDetails = true;
            DataView.OptionsPrint.ExpandAllGroups = true;
            DataView.OptionsBehavior.AutoPopulateColumns = true;
            DataView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            DataView.BestFitColumns();

            // These options reach only the .xlsx branch. The Text mode passed to the constructor
            // is replaced by Value, so cells carry their values instead of display text, and
            // SingleFile writes a single file.
            var options = new XlsxExportOptions(TextExportMode.Text);
            options.ExportMode = XlsxExportMode.SingleFile;
            options.TextExportMode = TextExportMode.Value;

            // The switch compares the extension exactly, including the leading dot and the letter
            // case. An extension such as ".XLSX", or any other one, exports nothing, and the
            // existence check below then decides what the user sees.
            switch (FileExtension)
            {
                case ".xls":
                    {
                        GridC.ExportToXls(FileName);
                        break;
                    }
                case ".xlsx":
                    {
                        GridC.ExportToXlsx(FileName, options);
                        break;
                    }
                case ".pdf":
                    {
                        GridC.ExportToPdf(FileName);
                        break;
                    }
            }

            // Success is judged only by whether the file exists afterwards. If it does,
            // Process.Start hands it to the program associated with its extension, and a failure
            // to open shows the path in an error box instead of propagating.
            if (File.Exists(FileName))
            {
                try
                {
                    System.Diagnostics.Process.Start(FileName);
                }
                catch
                {
                    MessageBox.Show("El archivo no se pudo abrir." + Environment.NewLine
                    + Environment.NewLine
                    + "Path: " + FileName, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("El archivo no se pudo guardar." + Environment.NewLine
                + Environment.NewLine
                + "Path: " + FileName, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // This closing message appears after every outcome, including after either of the two
            // error boxes above.
            MessageBox.Show("Exportación Terminada", "Exportación", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Normalises the six Plantilla flags of the first selected report row after the template
        /// numbered Plantilla was picked. It throws when no row is selected. Every exception,
        /// including one from calling ToString on a null cell, comes back with a
        /// "SeleccionarPlantilla:" prefix.
        /// </summary>
        private void SeleccionarPlantilla(int Plantilla)
        {
            try
            {
                // Only selectedRows[0] is changed; when several rows are selected, the others are
                // left untouched.
                int[] selectedRows = ReportegridView.GetSelectedRows();
                if (selectedRows.Length == 0)
                {
                    throw new Exception("Se esperaba que se seleccionara una fila");
                }

                // A row whose ValidarExistencia and ValidarDatos are both "V" cannot keep a
                // template. Plantilla is forced to 0 and Notificar is cleared; since 0 passes all
                // six tests below, every flag is cleared and the switch matches no case. If such a
                // row is sent, it takes EnviarCorreo's no-template branch.
                if (ReportegridView.GetRowCellValue(selectedRows[0], "ValidarExistencia").ToString() == "V" &&
                ReportegridView.GetRowCellValue(selectedRows[0], "ValidarDatos").ToString() == "V")
                {
                    Plantilla = 0;
                    ReportegridView.SetRowCellValue(selectedRows[0], "Notificar", false);
                }

                // Every flag except the chosen one is cleared here, so at most the chosen flag is
                // still set when the pairing step runs.
                if (Plantilla != 1)
                {
                    ReportegridView.SetRowCellValue(selectedRows[0], "Plantilla1", false);
                }
                if (Plantilla != 2)
                {
                    ReportegridView.SetRowCellValue(selectedRows[0], "Plantilla2", false);
                }
                if (Plantilla != 3)
                {
                    ReportegridView.SetRowCellValue(selectedRows[0], "Plantilla3", false);
                }
                if (Plantilla != 4)
                {
                    ReportegridView.SetRowCellValue(selectedRows[0], "Plantilla4", false);
                }
                if (Plantilla != 5)
                {
                    ReportegridView.SetRowCellValue(selectedRows[0], "Plantilla5", false);
                }
                if (Plantilla != 6)
                {
                    ReportegridView.SetRowCellValue(selectedRows[0], "Plantilla6", false);
                }
                // Pairs templates 1-4, 2-5 and 3-6: when 1, 2 or 3 is chosen and still set, its
                // partner is set too; choosing 4, 5 or 6 leaves its partner cleared. Example:
                // choosing 2 with Plantilla2 checked leaves Plantilla2 and
                // Plantilla5 true and the other four false. EnviarCorreo takes the first set flag
                // from 1 to 6, so a paired row always sends the lower template of the pair.
                // Choosing 4 therefore sends "Plantilla ERP 4".
                switch (Plantilla)
                {
                    case 1:
                        if (Convert.ToBoolean(ReportegridView.GetRowCellValue(selectedRows[0], "Plantilla1")))
                        {
                            ReportegridView.SetRowCellValue(selectedRows[0], "Plantilla4", true);
                        }
                        break;
                    case 2:
                        if (Convert.ToBoolean(ReportegridView.GetRowCellValue(selectedRows[0], "Plantilla2")))
                        {
                            ReportegridView.SetRowCellValue(selectedRows[0], "Plantilla5", true);
                        }
                        break;
                    case 3:
                        if (Convert.ToBoolean(ReportegridView.GetRowCellValue(selectedRows[0], "Plantilla3")))
                        {
                            ReportegridView.SetRowCellValue(selectedRows[0], "Plantilla6", true);
                        }
                        break;
                    case 4:
                        if (Convert.ToBoolean(ReportegridView.GetRowCellValue(selectedRows[0], "Plantilla4")))
                        {
                            ReportegridView.SetRowCellValue(selectedRows[0], "Plantilla1", false);
                        }
                        break;
                    case 5:
                        if (Convert.ToBoolean(ReportegridView.GetRowCellValue(selectedRows[0], "Plantilla5")))
                        {
                            ReportegridView.SetRowCellValue(selectedRows[0], "Plantilla2", false);
                        }
                        break;
                    case 6:
                        if (Convert.ToBoolean(ReportegridView.GetRowCellValue(selectedRows[0], "Plantilla6")))
                        {
                            ReportegridView.SetRowCellValue(selectedRows[0], "Plantilla3", false);
                        }
                        break;

                }


            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("SeleccionarPlantilla: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Writes Notificar into every row of the report DataTable, including rows hidden by a grid
        /// filter, because it walks the table instead of the view. ReportegridControl.DataSource
        /// must be a DataTable for the cast to succeed.
        /// </summary>
        private void SelectUnselect(bool value)
        {
            try
            {
                foreach (DataRow row in ((DataTable)ReportegridControl.DataSource).Rows)
                {
                    row["Notificar"] = value;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("SelectUnselect: {0}", ex.Message));
            }
        }

        #endregion
        
        #region Eventos

        /// <summary>
        /// Shows the form's Name in the status bar item and fits both views' columns to their
        /// content. Errors go to a message box instead of stopping the load.
        /// </summary>
        private void xERP140010_Load(object sender, EventArgs e)
        {
            try
            {
                FormNameBarStaticItem.Caption = this.Name;
                ReportegridView.BestFitColumns();
                FacturasgridView.BestFitColumns();
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("xERP140010_Load: {0}", ex.Message));
            }
        }

        private void NotificarbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
           
        }

        #endregion

        #region Controles

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem ExportarbarButtonItem;
        private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;
        private DevExpress.XtraBars.BarButtonItem SearchbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem XMLbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem VerFormatoBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem DescargarXMLbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem DescargarPDFBarButtonItem;
        private DevExpress.XtraBars.BarButtonItem ResumenbarButtonItem;
        private DevExpress.XtraBars.BarButtonItem ExcelDetalladobarButtonItem;
        /// <summary>
        /// Holds the payment detail rows. crearTablaDetalle casts its DataSource to DataTable and
        /// filters it by NoDocumentoPago.
        /// </summary>
        public DevExpress.XtraGrid.GridControl ALLgridControl;
        public DevExpress.XtraGrid.Views.Grid.GridView ALLgridView;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.XtraGrid.Columns.GridColumn ANogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ANoDocumentogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ARFCEmpresagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AClaveProveedorgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ARFCProveedorgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ARazonSocialProvgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn FechaPagogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn FormaPagogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn MonedagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn TipoComprobantegridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ATipoCambiogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AMontoPagogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ASeriePagogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AFolioPagogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AUUIDPagogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AValidarExistenciagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AValidarDatosCgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AExistenciaEmpresagridColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit4;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit5;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit6;
        private DevExpress.XtraGrid.Columns.GridColumn AErroresgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AMensajesgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AUUIDComplementogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AFechaPagogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ARFCEmisorgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ANombreEmisorgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ARFCReceptorgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AMonedagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ASerieFacturagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AFolioFacturagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AUUIDFacturagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AMonedaDRgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AParcialidadgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ADepartamentogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AReferenciaERPgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AFechaRegistrogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AFechaFacturaciongridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AImporteFacturagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AImportePagadogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ASaldoFacturagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AUUIDFacturaSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AFechaFacturacionSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AFechaTimbradoSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AMonedaDRSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AImportePagadoSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn AImporteFacturaSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ADif_FacturagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ADif_PagogridColumn;
        private DevExpress.XtraBars.BarButtonItem CompararAuditbarButtonItem;
        private DevExpress.XtraGrid.Columns.GridColumn AMetodoPagogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ComentariosERPGridColumn;
        private DevExpress.XtraBars.BarButtonItem VerPagosBarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarButtonItem SelectButtonItem;
        private DevExpress.XtraBars.BarButtonItem UnselectButtonItem;
        private DevExpress.XtraBars.BarButtonItem NotificarbarButtonItem;
        /// <summary>
        /// Its DataSource is cast to DataTable by SelectUnselect, which sets Notificar on each of
        /// its rows.
        /// </summary>
        public DevExpress.XtraGrid.GridControl ReportegridControl;
        public DevExpress.XtraGrid.Views.Grid.GridView FacturasgridView;
        private DevExpress.XtraGrid.Columns.GridColumn SerieFacturagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn FolioFacturagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn UUIDFacturagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn MonedaDRgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn TipoCambioDRgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn MetodoPagogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ParcialidadgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn DepartamentogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ReferenciaERPgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn FechaRegistrogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn FechaFacturaciongridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ImporteFacturagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ImportePagadogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn SaldoFacturagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ComentariosDetGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn UUIDFacturaSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn MonedaDRSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ImportePagadoSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ImporteFacturaSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn Dif_FacturagridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn Dif_PagogridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ErroresDETgridColumn;
        /// <summary>
        /// SeleccionarPlantilla reads and writes the first selected row's cells through this view,
        /// addressing them by field name.
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.GridView ReportegridView;
        private DevExpress.XtraGrid.Columns.GridColumn CorreoEnviado;
        private DevExpress.XtraGrid.Columns.GridColumn NumeroColumn;
        private DevExpress.XtraGrid.Columns.GridColumn NoDocumentoPagoColumn;
        private DevExpress.XtraGrid.Columns.GridColumn RFCEmisorColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ClaveProveedorColumn;
        private DevExpress.XtraGrid.Columns.GridColumn RFCProveedorColumn;
        private DevExpress.XtraGrid.Columns.GridColumn RazonSocialProveedorColumn;
        private DevExpress.XtraGrid.Columns.GridColumn FechaPagoColumn;
        private DevExpress.XtraGrid.Columns.GridColumn FormaPagoColumn;
        private DevExpress.XtraGrid.Columns.GridColumn MonedaColumn;
        private DevExpress.XtraGrid.Columns.GridColumn TipoComprobanteColumn;
        private DevExpress.XtraGrid.Columns.GridColumn TipoCambioColumn;
        private DevExpress.XtraGrid.Columns.GridColumn MontoPagoColumn;
        private DevExpress.XtraGrid.Columns.GridColumn SeriePagoColumn;
        private DevExpress.XtraGrid.Columns.GridColumn FolioPagoColumn;
        private DevExpress.XtraGrid.Columns.GridColumn UUIDPagoColumn;
        private DevExpress.XtraGrid.Columns.GridColumn MetodoPagoERPGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ValidarExistencia;
        private DevExpress.XtraGrid.Columns.GridColumn ValidarDatos;
        private DevExpress.XtraGrid.Columns.GridColumn ExistEmpresaColumn;
        private DevExpress.XtraGrid.Columns.GridColumn NotificarColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit8;
        private DevExpress.XtraGrid.Columns.GridColumn CorreoProveedorGridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn Plantilla1;
        private DevExpress.XtraGrid.Columns.GridColumn Plantilla2;
        private DevExpress.XtraGrid.Columns.GridColumn Plantilla3;
        private DevExpress.XtraGrid.Columns.GridColumn Plantilla4;
        private DevExpress.XtraGrid.Columns.GridColumn Plantilla5;
        private DevExpress.XtraGrid.Columns.GridColumn Plantilla6;
        private DevExpress.XtraGrid.Columns.GridColumn ErroresColumn;
        private DevExpress.XtraGrid.Columns.GridColumn msgColumn;
        private DevExpress.XtraGrid.Columns.GridColumn UUIDComplementoSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn FechaPagoSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn RFCEmisorSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn RFCReceptorSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn MonedaSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn MontoPagoSATGridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn NombreEmisorSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn FechaFacturacionSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn FechaTimbradoSATgridColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit7;
        private DevExpress.XtraGrid.Columns.GridColumn MetodoPagoSATgridColumn;
        private DevExpress.XtraGrid.Columns.GridColumn ObjetoImpDRGridColumn;

        #endregion
    }
}

/*
 * A ribbon form that holds grids of payment and invoice rows and sends email notices about
 * payments built from stored templates. It can also export a grid to Excel or PDF. EnviarCorreo
 * picks a template from the row's Plantilla flags and fills its placeholders, with the detail
 * table coming from crearTablaDetalle. crearTablaDetalle reads every row of the ALLgridControl
 * data table that shares the payment's NoDocumentoPago. Each send attempt, whether it succeeds or
 * fails, is written back into the row's CorreoEnviado and TipoError columns. The two cell-style
 * helpers are meant to be called from grid row-cell-style events, and ExportToExceltoPdf writes a
 * grid to a file and opens it.
 */
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using DevExpress.XtraSplashScreen;
using System.Data;
using System.ComponentModel;
using DevExpress.XtraBars;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using System.Text;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using SATDownloaderCore;
using LORVAVEX.PROCNASA;
using System.Drawing;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    public partial class xERP140011 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        /// <summary>
        /// Builds the form's controls, so the grids and ribbon items declared below exist only
        /// after this call.
        /// </summary>
        public xERP140011()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Kept as text rather than DateTime; nothing shown here parses or checks its format.
        /// </summary>
        public string FInicio { get; set; }

        public string FFin { get; set; }

        public DataSet dsGeneral { get; set; }

        public string Origen { get; set; }

        /// <summary>
        /// Starts as an empty string, not null, so string operations on it do not throw before it
        /// is assigned.
        /// </summary>
        private string fileNameConfig = string.Empty;

        #region "Declaración de Variables"
        /// <summary>
        /// Grid layout options object; it is not assigned or read in the code shown here.
        /// </summary>
        private DevExpress.Utils.OptionsLayoutGrid options;
        
        private LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack CallBack;

        private LORVAVEX.PROCNASA.Controls.CTRL_LoadingSplash LoadingSplash;

        /// <summary>
        /// These four counters start at zero when the form is created and are not changed in the
        /// code shown here.
        /// </summary>
        int sumExisteSAT = 0;
        int sumExisteEmpresa = 0;
        int sumDatosCorrectos = 0;
        int sumEstatus = 0;
        #endregion

        #region "Controles"
        private IContainer components;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private BarButtonItem ExportarbarButtonItem;
        private SplashScreenManager splashScreenManager1;
        private BarButtonItem SearchbarButtonItem;
        private BarButtonItem XMLbarButtonItem;
        private BarButtonItem VerFormatoBarButtonItem;
        private BarButtonItem DescargarXMLbarButtonItem;
        private BarButtonItem DescargarPDFBarButtonItem;
        private BarButtonItem ResumenbarButtonItem;
        private BarButtonItem ExcelDetalladobarButtonItem;
        /// <summary>
        /// crearTablaDetalle casts this grid's DataSource to DataTable, so it must hold a DataTable
        /// before any email is built. Otherwise the cast throws and the send is recorded as failed.
        /// </summary>
        public GridControl ALLgridControl;
        public GridView ALLgridView;
        private RepositoryItemCheckEdit Plantilla2RepositoryItemCheckEdit;
        private GridColumn ANogridColumn;
        private GridColumn ANoDocumentogridColumn;
        private GridColumn ARFCEmpresagridColumn;
        private GridColumn AClaveProveedorgridColumn;
        private GridColumn ARFCProveedorgridColumn;
        private GridColumn ARazonSocialProvgridColumn;
        private GridColumn FechaPagogridColumn;
        private GridColumn FormaPagogridColumn;
        private GridColumn MonedagridColumn;
        private GridColumn TipoComprobantegridColumn;
        private GridColumn ATipoCambiogridColumn;
        private GridColumn AMontoPagogridColumn;
        private GridColumn ASeriePagogridColumn;
        private GridColumn AFolioPagogridColumn;
        private GridColumn AUUIDPagogridColumn;
        private GridColumn AValidarExistenciagridColumn;
        private GridColumn AValidarDatosCgridColumn;
        private GridColumn AExistenciaEmpresagridColumn;
        private RepositoryItemCheckEdit Plantilla1RepositoryItemCheckEdit;
        private RepositoryItemCheckEdit Plantilla3RepositoryItemCheckEdit;
        private RepositoryItemCheckEdit Plantilla4RepositoryItemCheckEdit;
        private RepositoryItemCheckEdit Plnatilla5RepositoryItemCheckEdit;
        private RepositoryItemCheckEdit Plantilla6RepositoryItemCheckEdit;
        private GridColumn AErroresgridColumn;
        private GridColumn AMensajesgridColumn;
        private GridColumn AUUIDComplementogridColumn;
        private GridColumn AFechaPagogridColumn;
        private GridColumn ARFCEmisorgridColumn;
        private GridColumn ANombreEmisorgridColumn;
        private GridColumn ARFCReceptorgridColumn;
        private GridColumn AMonedagridColumn;
        private GridColumn ASerieFacturagridColumn;
        private GridColumn AFolioFacturagridColumn;
        private GridColumn AUUIDFacturagridColumn;
        private GridColumn AMonedaDRgridColumn;
        private GridColumn AParcialidadgridColumn;
        private GridColumn ADepartamentogridColumn;
        private GridColumn AReferenciaERPgridColumn;
        private GridColumn AFechaRegistrogridColumn;
        private GridColumn AFechaFacturaciongridColumn;
        private GridColumn AImporteFacturagridColumn;
        private GridColumn AImportePagadogridColumn;
        private GridColumn ASaldoFacturagridColumn;
        private GridColumn AUUIDFacturaSATgridColumn;
        private GridColumn AFechaFacturacionSATgridColumn;
        private GridColumn AFechaTimbradoSATgridColumn;
        private GridColumn AMonedaDRSATgridColumn;
        private GridColumn AImportePagadoSATgridColumn;
        private GridColumn AImporteFacturaSATgridColumn;
        private GridColumn ADif_FacturagridColumn;
        private GridColumn ADif_PagogridColumn;
        private BarButtonItem CompararAuditbarButtonItem;
        private GridColumn AMetodoPagogridColumn;
        private GridColumn ComentariosERPGridColumn;
        private BarButtonItem VerPagosBarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
        private BarSubItem barSubItem1;
        private BarButtonItem SelectButtonItem;
        private BarButtonItem UnselectButtonItem;
        private BarButtonItem NotificarbarButtonItem;
        public GridControl ReportegridControl;
        public GridView FacturasgridView;
        private GridColumn SerieFacturagridColumn;
        private GridColumn FolioFacturagridColumn;
        private GridColumn UUIDFacturagridColumn;
        private GridColumn MonedaDRgridColumn;
        private GridColumn TipoCambioDRgridColumn;
        private GridColumn MetodoPagogridColumn;
        private GridColumn ParcialidadgridColumn;
        private GridColumn DepartamentogridColumn;
        private GridColumn ReferenciaERPgridColumn;
        private GridColumn FechaRegistrogridColumn;
        private GridColumn FechaFacturaciongridColumn;
        private GridColumn ImporteFacturagridColumn;
        private GridColumn ImportePagadogridColumn;
        private GridColumn SaldoFacturagridColumn;
        private GridColumn ComentariosDetGridColumn;
        private GridColumn UUIDFacturaSATgridColumn;
        private GridColumn MonedaDRSATgridColumn;
        private GridColumn ImportePagadoSATgridColumn;
        private GridColumn ImporteFacturaSATgridColumn;
        private GridColumn Dif_FacturagridColumn;
        private GridColumn Dif_PagogridColumn;
        private GridColumn ErroresDETgridColumn;
        /// <summary>
        /// The notification rows handled by EnviarCorreo carry Plantilla1 to Plantilla6,
        /// CorreoProveedor, MontoPago, FechaPago, CorreoEnviado and TipoError, the columns these
        /// grid columns stand for.
        /// </summary>
        public GridView ReportegridView;
        private GridColumn CorreoEnviado;
        private GridColumn NumeroColumn;
        private GridColumn NoDocumentoPagoColumn;
        private GridColumn RFCEmisorColumn;
        private GridColumn ClaveProveedorColumn;
        private GridColumn RFCProveedorColumn;
        private GridColumn RazonSocialProveedorColumn;
        private GridColumn FechaPagoColumn;
        private GridColumn FormaPagoColumn;
        private GridColumn MonedaColumn;
        private GridColumn TipoComprobanteColumn;
        private GridColumn TipoCambioColumn;
        private GridColumn MontoPagoColumn;
        private GridColumn SeriePagoColumn;
        private GridColumn FolioPagoColumn;
        private GridColumn UUIDPagoColumn;
        private GridColumn MetodoPagoERPGridColumn;
        private GridColumn ValidarExistencia;
        private GridColumn ValidarDatos;
        private GridColumn ExistEmpresaColumn;
        private GridColumn NotificarColumn;
        private RepositoryItemCheckEdit repositoryItemCheckEdit8;
        private GridColumn CorreoProveedorGridColumn1;
        private GridColumn Plantilla1;
        private GridColumn Plantilla2;
        private GridColumn Plantilla3;
        private GridColumn Plantilla4;
        private GridColumn Plantilla5;
        private GridColumn Plantilla6;
        private GridColumn ErroresColumn;
        private GridColumn msgColumn;
        private GridColumn UUIDPagoSATgridColumn;
        private GridColumn FechaPagoSATgridColumn;
        private GridColumn RFCEmisorSATgridColumn;
        private GridColumn RFCReceptorSATgridColumn;
        private GridColumn MonedaSATgridColumn;
        private GridColumn MontoPagoSATGridColumn;
        private GridColumn NombreEmisorSATgridColumn;
        private GridColumn FechaFacturacionSATgridColumn;
        private GridColumn FechaTimbradoSATgridColumn;
        private RepositoryItemCheckEdit NotificarRepositoryItemCheckEdit;
        private GridColumn MetodoPagoSATgridColumn;
        private RepositoryItemCheckEdit ExisteSATrepositoryItemCheckEdit;
        private GridColumn TipoCambioDRSATgridColumn;
        private GridColumn TipoCambioSATPagogridColumn;
        private GridColumn ObligatoriogridColumn;
        private GridColumn ObligatorioPagogridColumn;
        private GridColumn ATipoCambioDRSATgridColumn;
        private GridColumn ATipoCambioPagoSATgridColumn;
        private GridColumn AMontoPagoSATgridColumn;
        private GridColumn ATipoCAmbioDRgridColumn;
        private GridColumn EstatusPagoSATgridColumn;
        private GridColumn PagoSustituidogridColumn;
        private RepositoryItemCheckEdit PagoSustituidorepositoryItemCheckEdit;
        private RepositoryItemCheckEdit EstatusPagoSATrepositoryItemCheckEdit;
        private RepositoryItemCheckEdit ExistePagoSATrepositoryItemCheckEdit;
        private RepositoryItemCheckEdit ObligatorioRepositoryItemCheckEdit;
        private GridColumn CambioEstatusgridColumn;
        private RepositoryItemCheckEdit CambioEstatusPagoRepositoryItemCheckEdit;
        private GridColumn AEstatusPagoSATgridColumn;
        private GridColumn FechaTimbradoSATFacturagridColumn;
        private GridColumn FechaFacturacionSATFacturagridColumn;
        private BarButtonItem FilterbarButtonItem;
        private BarButtonItem btnConciliacionManual;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
        private GridColumn EstatusGridColumn;
        private RepositoryItemCheckEdit EstatusFacturaERPrepositoryItemCheckEdit;
        private GridColumn AEstatusFacturaGridColumn;
        private GridColumn TipoErrorgridColumn;
        private BarButtonItem ForceBarButtonItem;
        private BarButtonItem DeleteForceBarButtonItem;
        private GridColumn FacturaConciliadoManualgridColumn;
        private GridColumn PagoConciliadoManualgridColumn;
        private BarButtonItem RecordBarButtonItem;
        private GridColumn TipoErrroPagoGridColumn;
        private GridColumn ObjetoImpDRgridColumn;
        #endregion

        #region "Funthioms Privadas"
        /// <summary>
        /// Builds and sends one payment notice for a single row and records the outcome in that
        /// row. The company name, SMTP settings and template are all read again on every call, so a
        /// batch of rows makes one set of reads per row.
        /// </summary>
        private void EnviarCorreo(DataRow row)
        {
            try
            {
                int Numeroerp = Convert.ToInt32(row["No"]);
                var mailtemplate = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_EmailTemplateInfo();
                var plantillasBusinnes = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_EmailTemplate();
                var SmtpAccount = new LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration();
                var SmtpAccountValue = SmtpAccount.GetConfig();
                var configuration = new LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_EstuderConfigurationInfo();
                var compania = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();
                var datocompany = new CLS_CompaniaInfo();
                datocompany = compania.GetCompaniaInfo();

                // The template flags are checked in order 1 to 6 and the first one equal to "SI"
                // wins. A row with both Plantilla2 and Plantilla4 set to "SI" gets "Plantilla ERP
                // 2". The match is exact, so "si" or "Sí" counts as not selected.
                if (row["Plantilla1"].ToString() == "SI")
                {
                    mailtemplate = plantillasBusinnes.GetEmailTemplate("Plantilla ERP 1");

                }
                else if (row["Plantilla2"].ToString() == "SI")
                {
                    mailtemplate = plantillasBusinnes.GetEmailTemplate("Plantilla ERP 2");
                }
                else if (row["Plantilla3"].ToString() == "SI")
                {
                    mailtemplate = plantillasBusinnes.GetEmailTemplate("Plantilla ERP 3");
                }
                else if (row["Plantilla4"].ToString() == "SI")
                {
                    mailtemplate = plantillasBusinnes.GetEmailTemplate("Plantilla ERP 4");
                }
                else if (row["Plantilla5"].ToString() == "SI")
                {
                    mailtemplate = plantillasBusinnes.GetEmailTemplate("Plantilla ERP 5");
                }
                else if (row["Plantilla6"].ToString() == "SI")
                {
                    mailtemplate = plantillasBusinnes.GetEmailTemplate("Plantilla ERP 6");
                }
                else
                {
                    // No template flag is set, so nothing is sent. The row is marked not sent with
                    // a reason, and the method returns normally without throwing.
                    InsertarCorreosErroresyExistosos(row, false, "No se selecciono plantilla");
                    return;
                }
                var body = mailtemplate.Body;
                
                var To_Alt = new List<string>();
                string correoProveedor = string.Empty;
                // A missing or DBNull address stops the send here with a recorded reason instead
                // of an exception. An empty string is not caught by this check and still goes on
                // to the split below.
                if (row["CorreoProveedor"] == null || Convert.IsDBNull(row["CorreoProveedor"]))
                {
                    InsertarCorreosErroresyExistosos(row, false, "Correo no Definido");
                    return;
                    
                }
                foreach (string s in row["CorreoProveedor"].ToString().Split(';'))
                {
                    To_Alt.Add(s.Trim());
                }
                string LetraMontoPago;

                // The payment amount spelled out in words, produced by the shared NumeroALetra
                // helper, for the @letra placeholder.
                LetraMontoPago = LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.Functions.NumeroALetra(Convert.ToDouble(row["MontoPago"]));

                // Each placeholder is replaced wherever it appears in the body. A template missing
                // a placeholder simply keeps its text unchanged, and a placeholder left in the
                // body stays literal.
                body = body.Replace("@Empresa", datocompany.RazonSocial);
                body = body.Replace("@tabla", crearTablaDetalle(row));
                // The amount is formatted with two decimals and group separators in the current
                // culture, plus a trailing space. Under en-US, 1234.5 becomes "1,234.50 ".
                body = body.Replace("@monto", string.Format("{0} ", Convert.ToDouble(row["MontoPago"].ToString()).ToString("N2")));
                // FechaPago is first turned into text and then parsed back with the current
                // culture, so the stored value must round-trip through that culture to give the
                // right day and month.
                body = body.Replace("@FechaPago", Convert.ToDateTime(row["FechaPago"].ToString()).ToString("dd/MM/yyyy"));
                body = body.Replace("@letra", LetraMontoPago);

                mailtemplate.Body = body;

                var Cnfs = SmtpAccountValue;
                // The send uses the server, port, login, password and SSL flag read from the
                // client configuration, with the template subject and the filled body.
                LORVAVEX.PROCNASA.BusinessLayer.CLS_Email.SendEmailMessage(Cnfs.SmtpServer, Cnfs.SmtpPort, Cnfs.SmtpLogin, Cnfs.SmtpPass,
                        Cnfs.SmtpLogin, mailtemplate.Subject,
                    To_Alt, mailtemplate.Subject, mailtemplate.Body, false, true, null, Cnfs.SmtpSSL);
                // Success is recorded only after the send call returns without throwing.
                InsertarCorreosErroresyExistosos(row, true, "Correo Enviado");


            }
            catch (Exception ex)
            {
                // The row is marked as failed before the exception leaves, so the grid shows the
                // failure even if the caller stops the batch. The new exception carries only the
                // original message prefixed with the method name, not the original exception
                // object.
                InsertarCorreosErroresyExistosos(row, false, "Error al enviar correo");
                throw new Exception(string.Format("EnviarCorreo: {0}", ex.Message));
            }
        }

        private string crearTablaDetalle(DataRow complemento)
        {
                try
                {
                    StringBuilder builderTabla = new StringBuilder();
                    int a = 1;

                    DataRow[] rows;

                    // DataTable.Select filter on the payment document number. Single quotes are
                    // doubled so a value like O'Neil becomes 'O''Neil' inside the filter and does
                    // not break its syntax.
                    rows = ((DataTable)(ALLgridControl.DataSource)).Select(string.Format("NoDocumentoPago='{0}'", complemento["NoDocumentoPago"].ToString().Replace("'", "''")));

                if (a == 1)
                    {
                        // The header row is always written, so a payment with no matching lines
                        // still yields a table with headers and no data rows.
                        builderTabla.AppendFormat("<CENTER><TABLE BORDER='0' WIDTH=1568>" +
                         "<tr bgcolor='#6699FF'>{0}", Environment.NewLine);

                        builderTabla.AppendFormat("<TD WIDTH=148>Empresa</TD>{0}", Environment.NewLine);
                        builderTabla.AppendFormat("<TD WIDTH=115>Fecha Factura</TD>{0}", Environment.NewLine);
                        builderTabla.AppendFormat("<TD WIDTH=67>Moneda</TD>{0}", Environment.NewLine);
                        builderTabla.AppendFormat("<TD WIDTH=132>Importe Factura</TD>{0}", Environment.NewLine);
                        builderTabla.AppendFormat("<TD WIDTH=162>Documento Pago</TD>{0}", Environment.NewLine);
                        builderTabla.AppendFormat("<TD WIDTH=162>Serie Pago</TD>{0}", Environment.NewLine);
                        builderTabla.AppendFormat("<TD WIDTH=162>Folio Pago</TD>{0}", Environment.NewLine);
                        builderTabla.AppendFormat("<TD WIDTH=120>Fecha de Pago</TD>{0}", Environment.NewLine);
                        builderTabla.AppendFormat("<TD WIDTH=109>Importe Pagado</TD>{0}", Environment.NewLine);
                        builderTabla.AppendFormat("<TD WIDTH=457>UUIDPAGO</TD>{0}", Environment.NewLine);
                        builderTabla.AppendFormat("<TD WIDTH=457>UUIDFactura</TD>{0}", Environment.NewLine);
                        builderTabla.AppendFormat("</tr>{0}", Environment.NewLine);
                    }

                    foreach (DataRow row in rows)
                    {


                        // Both dates go through text and a current-culture parse; a null or
                        // unparsable value throws here and aborts the whole table.
                        DateTime Facturacion =
                            Convert.ToDateTime(row["FechaFacturacion"].ToString());

                        DateTime pago = Convert.ToDateTime(row["FechaPago"].ToString());


                        builderTabla.AppendFormat("<TR>{0}", Environment.NewLine);

                        // Cell values are placed into the HTML as they are, with no encoding.
                        builderTabla.AppendFormat("<TD>{0}</TD>", row["RazonSocial"].ToString());
                        builderTabla.AppendFormat("<TD>{0}</TD>", Facturacion.ToString("dd/MM/yyyy"));
                        builderTabla.AppendFormat("<TD>{0}</TD>", row["Moneda"].ToString());
                        // "C2" formats amounts as currency in the current culture, with that
                        // culture's symbol and two decimals, whatever the row's Moneda column
                        // says.
                        builderTabla.AppendFormat("<TD>{0}</TD>", Convert.ToDouble(row["ImporteFactura"].ToString()).ToString("C2"));
                        builderTabla.AppendFormat("<TD>{0}</TD>", row["NoDocumentoPago"].ToString());
                        builderTabla.AppendFormat("<TD>{0}</TD>", row["SeriePago"].ToString());
                        builderTabla.AppendFormat("<TD>{0}</TD>", row["FolioPago"].ToString());
                        builderTabla.AppendFormat("<TD>{0}</TD>", pago.ToString("dd/MM/yyyy"));
                        builderTabla.AppendFormat("<TD>{0}</TD>", Convert.ToDouble(row["ImportePagado"].ToString()).ToString("C2"));
                        builderTabla.AppendFormat("<TD>{0}</TD>", row["UUIDPago"].ToString());
                        builderTabla.AppendFormat("<TD>{0}</TD>", row["UUIDFactura"].ToString());

                        builderTabla.AppendFormat("</TR>", Environment.NewLine);


                    }

                    // Closes the table and centering tags that were opened before the header row.
                    builderTabla.AppendFormat("</TABLE></CENTER>{0}", Environment.NewLine);
                    return builderTabla.ToString();
                }
                catch (Exception ex)
                {
                    // Any failure in the lookup, cast or formatting is rethrown with this prefix.
                    // EnviarCorreo then adds its own prefix, so the final message carries both
                    // method names.
                    throw new Exception(string.Format("CrearTablaDetalle: {0}", ex.Message));
                }
            
        }

        /// <summary>
        /// Writes the send result into the row itself. The row's table must have CorreoEnviado and
        /// TipoError columns, and TipoError receives the success message as well as failures.
        /// </summary>
        private void InsertarCorreosErroresyExistosos(DataRow row, bool enviado, string msj)
        {
            row["CorreoEnviado"] = enviado;
            row["TipoError"] = msj;
        }
        /// <summary>
        /// Sets the cell's background and text to the same color, so the cell shows only the color
        /// and its value blends into the background.
        /// </summary>
        private void ValidarStatusColores(RowCellStyleEventArgs e, Color ColorSatus)
        {
            e.Appearance.BackColor = ColorSatus;
            e.Appearance.ForeColor = ColorSatus;
        }
        /// <summary>
        /// Paints the cell background with the given color while the final ForeColor assignment
        /// leaves the text black. The value stays readable on top of the highlight.
        /// </summary>
        private void MarcarErrores(RowCellStyleEventArgs e, Color ColorSatus)
        {
            e.Appearance.BackColor = ColorSatus;
            e.Appearance.ForeColor = ColorSatus;
            e.Appearance.ForeColor = Color.Black;
        }
        /// <summary>
        /// Exports a grid to a file whose type is chosen by the file extension, then tries to open
        /// the file with its associated program. AutoSize is passed to the print AutoWidth option.
        /// </summary>
        private void ExportToExceltoPdf(string FileName, GridView DataView,
           GridControl GridC, bool AutoSize)
        {

            // FileInfo.Extension includes the leading dot, which is why the cases below are
            // written as ".xls", ".xlsx" and ".pdf".
            var ext = new FileInfo(FileName).Extension;

            // These print options change the view itself, not a copy, so they stay in effect on
            // the grid after the export.
            DataView.OptionsPrint.PrintFooter = false;
            DataView.OptionsPrint.UsePrintStyles = false;
            DataView.OptionsPrint.PrintDetails = true;
            DataView.OptionsPrint.PrintPreview = true;
            DataView.OptionsPrint.AutoWidth = AutoSize;
            DataView.OptionsPrint.ExpandAllDetails = true;
            DataView.OptionsPrint.ExpandAllGroups = true;
            DataView.OptionsBehavior.AutoPopulateColumns = true;
            DataView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            // Columns are sized to their content before export, so the exported widths follow the
            // data rather than the on-screen layout.
            DataView.BestFitColumns();

            // The constructor's Text mode is overwritten two lines below. The effective setting is
            // Value, so xlsx cells get raw values such as numbers and dates rather than display
            // text.
            DevExpress.XtraPrinting.XlsxExportOptions advOptions =
                new DevExpress.XtraPrinting.XlsxExportOptions(DevExpress.XtraPrinting.TextExportMode.Text);
                advOptions.ExportMode = DevExpress.XtraPrinting.XlsxExportMode.SingleFile;
            advOptions.TextExportMode = DevExpress.XtraPrinting.TextExportMode.Value;


            // The comparison is exact and case-sensitive. An extension outside these three, or one
            // in a different letter case such as ".XLSX", matches no case and exports nothing.
            switch (ext)
            {
                case ".xls":

                    GridC.ExportToXls(FileName);
                    break;
                case ".xlsx":

                    GridC.ExportToXlsx(FileName, advOptions);
                    break;
                case ".pdf":

                    GridC.ExportToPdf(FileName);
                    break;
            }

            // Success is judged only by a file being present at the path after the switch.
            if (File.Exists(FileName))
            {
                try
                {
                    // Opens the file with the program Windows associates with its extension. A
                    // failure to launch is shown to the user and does not leave this method as an
                    // exception.
                    System.Diagnostics.Process.Start(FileName);
                }
                catch
                {
                    MessageBox.Show("El archivo no se pudo abrir." +
                        Environment.NewLine + Environment.NewLine + "Path: " + FileName, "Error!",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("El archivo no se pudo guardar." +
                    Environment.NewLine + Environment.NewLine + "Path: " + FileName, "Error!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // This completion message is shown on every path, including after either error message
            // above.
            MessageBox.Show("Exportación Terminada", "Exportación", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion


    }
}

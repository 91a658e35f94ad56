using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    partial class xERP140011
    {
        /// <summary>
        /// The report of the reconciled ERP payments: the payments (ReportegridView) with their
        /// invoices (FacturasgridView), every line in one table for the detailed export
        /// (ALLgridView), and the ribbon of its actions.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(LORVAVEX.MINETRA.WinForms.WaitForm1), true, true);

            // Check boxes of the grids.
            this.Plantilla1RepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "Plantilla1RepositoryItemCheckEdit" };
            this.Plantilla2RepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "Plantilla2RepositoryItemCheckEdit" };
            this.Plantilla3RepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "Plantilla3RepositoryItemCheckEdit" };
            this.Plantilla4RepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "Plantilla4RepositoryItemCheckEdit" };
            this.Plnatilla5RepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "Plnatilla5RepositoryItemCheckEdit" };
            this.Plantilla6RepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "Plantilla6RepositoryItemCheckEdit" };
            this.repositoryItemCheckEdit8 = new RepositoryItemCheckEdit { Name = "repositoryItemCheckEdit8" };
            this.NotificarRepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "NotificarRepositoryItemCheckEdit" };
            this.ExisteSATrepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "ExisteSATrepositoryItemCheckEdit" };
            this.PagoSustituidorepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "PagoSustituidorepositoryItemCheckEdit" };
            this.EstatusPagoSATrepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "EstatusPagoSATrepositoryItemCheckEdit" };
            this.ExistePagoSATrepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "ExistePagoSATrepositoryItemCheckEdit" };
            this.ObligatorioRepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "ObligatorioRepositoryItemCheckEdit" };
            this.CambioEstatusPagoRepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "CambioEstatusPagoRepositoryItemCheckEdit" };
            this.EstatusFacturaERPrepositoryItemCheckEdit = new RepositoryItemCheckEdit { Name = "EstatusFacturaERPrepositoryItemCheckEdit" };

            GridColumn Columna(string Name, string FieldName, string Caption, RepositoryItem Edit = null, bool Visible = true)
            {
                return new GridColumn { Name = Name, FieldName = FieldName, Caption = Caption, ColumnEdit = Edit, Visible = Visible };
            }

            // The payments.
            this.NumeroColumn = Columna("NumeroColumn", "No", "No");
            this.NoDocumentoPagoColumn = Columna("NoDocumentoPagoColumn", "NoDocumentoPago", "No. Documento");
            this.NoDocumentoPagoColumn.Summary.Add(new GridColumnSummaryItem(SummaryItemType.Count, "NoDocumentoPago", "{0}"));
            this.RFCEmisorColumn = Columna("RFCEmisorColumn", "RFCEmisor", "RFC Empresa");
            this.ClaveProveedorColumn = Columna("ClaveProveedorColumn", "Clave", "Clave [Proveedor]");
            this.RFCProveedorColumn = Columna("RFCProveedorColumn", "RFC", "RFC [Proveedor]");
            this.RazonSocialProveedorColumn = Columna("RazonSocialProveedorColumn", "RazonSocial", "Razon Social [Proveedor]");
            this.FechaPagoColumn = Columna("FechaPagoColumn", "FechaPago", "Fecha Pago");
            this.FormaPagoColumn = Columna("FormaPagoColumn", "FormaPago", "Forma Pago");
            this.MonedaColumn = Columna("MonedaColumn", "Moneda", "Moneda");
            this.TipoComprobanteColumn = Columna("TipoComprobanteColumn", "TipoComprobante", "Tipo Comprobante");
            this.TipoCambioColumn = Columna("TipoCambioColumn", "TipoCambio", "Tipo Cambio");
            this.MontoPagoColumn = Columna("MontoPagoColumn", "MontoPago", "Monto Pago");
            this.SeriePagoColumn = Columna("SeriePagoColumn", "SeriePago", "Serie Pago");
            this.FolioPagoColumn = Columna("FolioPagoColumn", "FolioPago", "Folio Pago");
            this.UUIDPagoColumn = Columna("UUIDPagoColumn", "UUIDPago", "UUID Pago");
            this.MetodoPagoERPGridColumn = Columna("MetodoPagoERPGridColumn", "MetodoPago", "Metodo Pago");
            // The three counts are summed by ReportegridView_CustomSummaryCalculate.
            this.ValidarExistencia = Columna("ValidarExistencia", "ExisteSAT", "Existe SAT");
            this.ValidarExistencia.Summary.Add(new GridColumnSummaryItem(SummaryItemType.Custom, "ExisteSAT", "{0}"));
            this.ValidarDatos = Columna("ValidarDatos", "DatosCorrectos", "Datos Correctos");
            this.ValidarDatos.Summary.Add(new GridColumnSummaryItem(SummaryItemType.Custom, "DatosCorrectos", "{0}"));
            this.ExistEmpresaColumn = Columna("ExistEmpresaColumn", "ExisteEmpresa", "Existe Empresa");
            this.ExistEmpresaColumn.Summary.Add(new GridColumnSummaryItem(SummaryItemType.Custom, "ExisteEmpresa", "{0}"));
            this.NotificarColumn = Columna("NotificarColumn", "Notificar", "Notificar");
            this.CorreoProveedorGridColumn1 = Columna("CorreoProveedorGridColumn1", "CorreoProveedor", "Correo Proveedor");
            this.Plantilla1 = Columna("Plantilla1", "Plantilla1", "Plantilla 1", this.Plantilla1RepositoryItemCheckEdit);
            this.Plantilla2 = Columna("Plantilla2", "Plantilla2", "Plantilla 2", this.Plantilla2RepositoryItemCheckEdit);
            this.Plantilla3 = Columna("Plantilla3", "Plantilla3", "Plantilla 3", this.Plantilla3RepositoryItemCheckEdit);
            this.Plantilla4 = Columna("Plantilla4", "Plantilla4", "Plantilla 4", this.Plantilla4RepositoryItemCheckEdit);
            this.Plantilla5 = Columna("Plantilla5", "Plantilla5", "Plantilla 5", this.Plnatilla5RepositoryItemCheckEdit);
            this.Plantilla6 = Columna("Plantilla6", "Plantilla6", "Plantilla 6", this.Plantilla6RepositoryItemCheckEdit);
            this.ErroresColumn = Columna("ErroresColumn", "ErroresPago", "Errores");
            this.msgColumn = Columna("msgColumn", "Mensajes", "Mensajes");
            this.UUIDPagoSATgridColumn = Columna("UUIDPagoSATgridColumn", "UUIDPagoSAT", "UUID Pago [SAT]");
            this.FechaPagoSATgridColumn = Columna("FechaPagoSATgridColumn", "FechaPagoSAT", "Fecha Pago [SAT]");
            this.RFCEmisorSATgridColumn = Columna("RFCEmisorSATgridColumn", "RFCEmisorSAT", "RFC Emisor [SAT]");
            this.RFCReceptorSATgridColumn = Columna("RFCReceptorSATgridColumn", "RFCReceptorSAT", "RFC Receptor [SAT]");
            this.NombreEmisorSATgridColumn = Columna("NombreEmisorSATgridColumn", "NombreEmisorSAT", "Nombre Emisor [SAT]");
            this.MonedaSATgridColumn = Columna("MonedaSATgridColumn", "MonedaSAT", "Moneda [SAT]");
            this.MontoPagoSATGridColumn = Columna("MontoPagoSATGridColumn", "MontoPagoSAT", "Monto Pago [SAT]");
            this.TipoCambioSATPagogridColumn = Columna("TipoCambioSATPagogridColumn", "TipoCambioSAT", "Tipo Cambio [SAT]");
            this.MetodoPagoSATgridColumn = Columna("MetodoPagoSATgridColumn", "MetodoPagoSAT", "Metodo Pago [SAT]");
            this.ObligatorioPagogridColumn = Columna("ObligatorioPagogridColumn", "ObligatorioPago", "Obligatorio", this.ObligatorioRepositoryItemCheckEdit);
            this.EstatusPagoSATgridColumn = Columna("EstatusPagoSATgridColumn", "EstatusPagoSAT", "Estatus Pago [SAT]");
            this.EstatusPagoSATgridColumn.Summary.Add(new GridColumnSummaryItem(SummaryItemType.Custom, "EstatusPagoSAT", "{0}"));
            this.PagoSustituidogridColumn = Columna("PagoSustituidogridColumn", "PagoSustituido", "Pago Sustituido", this.PagoSustituidorepositoryItemCheckEdit);
            this.CambioEstatusgridColumn = Columna("CambioEstatusgridColumn", "CambioEstatus", "Cambio Estatus", this.CambioEstatusPagoRepositoryItemCheckEdit);
            this.TipoErrroPagoGridColumn = Columna("TipoErrroPagoGridColumn", "TipoError", "Tipo Error");
            this.PagoConciliadoManualgridColumn = Columna("PagoConciliadoManualgridColumn", "PagoConciliadoManual", "Conciliado Manual", this.repositoryItemCheckEdit8);
            this.CorreoEnviado = Columna("CorreoEnviado", "CorreoEnviado", "Correo Enviado", null, false);

            // The invoices of a payment.
            this.SerieFacturagridColumn = Columna("SerieFacturagridColumn", "SerieFactura", "Serie Factura");
            this.FolioFacturagridColumn = Columna("FolioFacturagridColumn", "FolioFactura", "Folio Factura");
            this.UUIDFacturagridColumn = Columna("UUIDFacturagridColumn", "UUIDFactura", "UUID Factura");
            this.MonedaDRgridColumn = Columna("MonedaDRgridColumn", "MonedaDR", "Moneda DR");
            this.TipoCambioDRgridColumn = Columna("TipoCambioDRgridColumn", "TipoCambioDR", "Tipo Cambio DR");
            this.MetodoPagogridColumn = Columna("MetodoPagogridColumn", "MetodoPago", "Metodo Pago");
            this.ParcialidadgridColumn = Columna("ParcialidadgridColumn", "Parcialidad", "Parcialidad");
            this.DepartamentogridColumn = Columna("DepartamentogridColumn", "Departamento", "Departamento");
            this.ReferenciaERPgridColumn = Columna("ReferenciaERPgridColumn", "ReferenciaERP", "Referencia ERP");
            this.FechaRegistrogridColumn = Columna("FechaRegistrogridColumn", "FechaRegistro", "Fecha Registro");
            this.FechaFacturaciongridColumn = Columna("FechaFacturaciongridColumn", "FechaFacturacion", "Fecha Facturacion");
            this.ImporteFacturagridColumn = Columna("ImporteFacturagridColumn", "ImporteFactura", "Importe Factura");
            this.ImportePagadogridColumn = Columna("ImportePagadogridColumn", "ImportePagado", "Importe Pagado");
            this.SaldoFacturagridColumn = Columna("SaldoFacturagridColumn", "SaldoFactura", "Saldo Factura");
            this.ComentariosDetGridColumn = Columna("ComentariosDetGridColumn", "Comentarios", "Comentarios");
            this.ObjetoImpDRgridColumn = Columna("ObjetoImpDRgridColumn", "ObjetoImpDR", "ObjetoImporteDR");
            this.UUIDFacturaSATgridColumn = Columna("UUIDFacturaSATgridColumn", "UUIDFacturaSAT", "UUID Factura [SAT]");
            this.MonedaDRSATgridColumn = Columna("MonedaDRSATgridColumn", "MonedaDRSAT", "Moneda DR [SAT]");
            this.TipoCambioDRSATgridColumn = Columna("TipoCambioDRSATgridColumn", "TipoCambioDRSAT", "Tipo Cambio DR [SAT]");
            this.ImportePagadoSATgridColumn = Columna("ImportePagadoSATgridColumn", "ImportePagadoSAT", "Importe Pagado [SAT]");
            this.ImporteFacturaSATgridColumn = Columna("ImporteFacturaSATgridColumn", "ImporteFacturaSAT", "Importe Factura [SAT]");
            this.FechaFacturacionSATFacturagridColumn = Columna("FechaFacturacionSATFacturagridColumn", "FechaFacturacionSAT", "Fecha Facturacion [SAT]");
            this.FechaTimbradoSATFacturagridColumn = Columna("FechaTimbradoSATFacturagridColumn", "FechaTimbradoSAT", "Fecha Timbrado [SAT]");
            this.Dif_FacturagridColumn = Columna("Dif_FacturagridColumn", "Dif_Factura", "Diferencia Factura");
            this.Dif_PagogridColumn = Columna("Dif_PagogridColumn", "Dif_Pago", "Diferencia Pago");
            this.ObligatoriogridColumn = Columna("ObligatoriogridColumn", "Obligatorio", "Obligatorio", this.ObligatorioRepositoryItemCheckEdit);
            this.EstatusGridColumn = Columna("EstatusGridColumn", "EstatusFactura", "Estatus Factura", this.EstatusFacturaERPrepositoryItemCheckEdit);
            this.ErroresDETgridColumn = Columna("ErroresDETgridColumn", "Errores", "Errores");
            this.TipoErrorgridColumn = Columna("TipoErrorgridColumn", "TipoError", "Tipo Error");
            this.FacturaConciliadoManualgridColumn = Columna("FacturaConciliadoManualgridColumn", "FacturaConciliadoManual", "Conciliado Manual", this.repositoryItemCheckEdit8);

            // Every line, for the detailed export.
            this.ANogridColumn = Columna("ANogridColumn", "No", "No");
            this.ANoDocumentogridColumn = Columna("ANoDocumentogridColumn", "NoDocumentoPago", "No. Documento");
            this.ARFCEmpresagridColumn = Columna("ARFCEmpresagridColumn", "RFCEmisor", "RFC Empresa");
            this.AClaveProveedorgridColumn = Columna("AClaveProveedorgridColumn", "Clave", "Clave [Proveedor]");
            this.ARFCProveedorgridColumn = Columna("ARFCProveedorgridColumn", "RFC", "RFC [Proveedor]");
            this.ARazonSocialProvgridColumn = Columna("ARazonSocialProvgridColumn", "RazonSocial", "Razon Social [Proveedor]");
            this.FechaPagogridColumn = Columna("FechaPagogridColumn", "FechaPago", "Fecha Pago");
            this.FormaPagogridColumn = Columna("FormaPagogridColumn", "FormaPago", "Forma Pago");
            this.MonedagridColumn = Columna("MonedagridColumn", "Moneda", "Moneda");
            this.TipoComprobantegridColumn = Columna("TipoComprobantegridColumn", "TipoComprobante", "Tipo Comprobante");
            this.ATipoCambiogridColumn = Columna("ATipoCambiogridColumn", "TipoCambio", "Tipo Cambio");
            this.AMontoPagogridColumn = Columna("AMontoPagogridColumn", "MontoPago", "Monto Pago");
            this.ASeriePagogridColumn = Columna("ASeriePagogridColumn", "SeriePago", "Serie Pago");
            this.AFolioPagogridColumn = Columna("AFolioPagogridColumn", "FolioPago", "Folio Pago");
            this.AUUIDPagogridColumn = Columna("AUUIDPagogridColumn", "UUIDPago", "UUID Pago");
            this.AMetodoPagogridColumn = Columna("AMetodoPagogridColumn", "MetodoPago", "Metodo Pago");
            this.AValidarExistenciagridColumn = Columna("AValidarExistenciagridColumn", "ExisteSAT", "Existe SAT");
            this.AValidarDatosCgridColumn = Columna("AValidarDatosCgridColumn", "DatosCorrectos", "Datos Correctos");
            this.AExistenciaEmpresagridColumn = Columna("AExistenciaEmpresagridColumn", "ExisteEmpresa", "Existe Empresa");
            this.AErroresgridColumn = Columna("AErroresgridColumn", "Errores", "Errores");
            this.AMensajesgridColumn = Columna("AMensajesgridColumn", "Mensajes", "Mensajes");
            this.AUUIDComplementogridColumn = Columna("AUUIDComplementogridColumn", "UUIDPagoSAT", "UUID Pago [SAT]");
            this.AFechaPagogridColumn = Columna("AFechaPagogridColumn", "FechaPagoSAT", "Fecha Pago [SAT]");
            this.ARFCEmisorgridColumn = Columna("ARFCEmisorgridColumn", "RFCEmisorSAT", "RFC Emisor [SAT]");
            this.ANombreEmisorgridColumn = Columna("ANombreEmisorgridColumn", "NombreEmisorSAT", "Nombre Emisor [SAT]");
            this.ARFCReceptorgridColumn = Columna("ARFCReceptorgridColumn", "RFCReceptorSAT", "RFC Receptor [SAT]");
            this.AMonedagridColumn = Columna("AMonedagridColumn", "MonedaSAT", "Moneda [SAT]");
            this.ATipoCambioPagoSATgridColumn = Columna("ATipoCambioPagoSATgridColumn", "TipoCambioSAT", "Tipo Cambio [SAT]");
            this.AMontoPagoSATgridColumn = Columna("AMontoPagoSATgridColumn", "MontoPagoSAT", "Monto Pago [SAT]");
            this.AEstatusPagoSATgridColumn = Columna("AEstatusPagoSATgridColumn", "EstatusPagoSAT", "Estatus Pago [SAT]");
            this.ASerieFacturagridColumn = Columna("ASerieFacturagridColumn", "SerieFactura", "Serie Factura");
            this.AFolioFacturagridColumn = Columna("AFolioFacturagridColumn", "FolioFactura", "Folio Factura");
            this.AUUIDFacturagridColumn = Columna("AUUIDFacturagridColumn", "UUIDFactura", "UUID Factura");
            this.AMonedaDRgridColumn = Columna("AMonedaDRgridColumn", "MonedaDR", "Moneda DR");
            this.ATipoCAmbioDRgridColumn = Columna("ATipoCAmbioDRgridColumn", "TipoCambioDR", "Tipo Cambio DR");
            this.AParcialidadgridColumn = Columna("AParcialidadgridColumn", "Parcialidad", "Parcialidad");
            this.ADepartamentogridColumn = Columna("ADepartamentogridColumn", "Departamento", "Departamento");
            this.AReferenciaERPgridColumn = Columna("AReferenciaERPgridColumn", "ReferenciaERP", "Referencia ERP");
            this.AFechaRegistrogridColumn = Columna("AFechaRegistrogridColumn", "FechaRegistro", "Fecha Registro");
            this.AFechaFacturaciongridColumn = Columna("AFechaFacturaciongridColumn", "FechaFacturacion", "Fecha Facturacion");
            this.AImporteFacturagridColumn = Columna("AImporteFacturagridColumn", "ImporteFactura", "Importe Factura");
            this.AImportePagadogridColumn = Columna("AImportePagadogridColumn", "ImportePagado", "Importe Pagado");
            this.ASaldoFacturagridColumn = Columna("ASaldoFacturagridColumn", "SaldoFactura", "Saldo Factura");
            this.ComentariosERPGridColumn = Columna("ComentariosERPGridColumn", "Comentarios", "Comentarios");
            this.AUUIDFacturaSATgridColumn = Columna("AUUIDFacturaSATgridColumn", "UUIDFacturaSAT", "UUID Factura [SAT]");
            this.AFechaFacturacionSATgridColumn = Columna("AFechaFacturacionSATgridColumn", "FechaFacturacionSAT", "Fecha Facturacion [SAT]");
            this.AFechaTimbradoSATgridColumn = Columna("AFechaTimbradoSATgridColumn", "FechaTimbradoSAT", "Fecha Timbrado [SAT]");
            this.AMonedaDRSATgridColumn = Columna("AMonedaDRSATgridColumn", "MonedaDRSAT", "Moneda DR [SAT]");
            this.ATipoCambioDRSATgridColumn = Columna("ATipoCambioDRSATgridColumn", "TipoCambioDRSAT", "Tipo Cambio DR [SAT]");
            this.AImportePagadoSATgridColumn = Columna("AImportePagadoSATgridColumn", "ImportePagadoSAT", "Importe Pagado [SAT]");
            this.AImporteFacturaSATgridColumn = Columna("AImporteFacturaSATgridColumn", "ImporteFacturaSAT", "Importe Factura [SAT]");
            this.ADif_FacturagridColumn = Columna("ADif_FacturagridColumn", "Dif_Factura", "Diferencia Factura");
            this.ADif_PagogridColumn = Columna("ADif_PagogridColumn", "Dif_Pago", "Diferencia Pago");
            this.AEstatusFacturaGridColumn = Columna("AEstatusFacturaGridColumn", "EstatusFactura", "Estatus Factura", this.EstatusFacturaERPrepositoryItemCheckEdit);

            this.ReportegridControl = new GridControl { Name = "ReportegridControl", Dock = DockStyle.Fill };
            this.ReportegridView = new GridView(this.ReportegridControl) { Name = "ReportegridView" };
            this.ReportegridView.Columns.AddRange(new[] {
                this.NumeroColumn, this.NoDocumentoPagoColumn, this.RFCEmisorColumn, this.ClaveProveedorColumn, this.RFCProveedorColumn, this.RazonSocialProveedorColumn,
                this.FechaPagoColumn, this.FormaPagoColumn, this.MonedaColumn, this.TipoComprobanteColumn, this.TipoCambioColumn, this.MontoPagoColumn, this.SeriePagoColumn,
                this.FolioPagoColumn, this.UUIDPagoColumn, this.MetodoPagoERPGridColumn, this.ValidarExistencia, this.ValidarDatos, this.ExistEmpresaColumn, this.NotificarColumn,
                this.CorreoProveedorGridColumn1, this.Plantilla1, this.Plantilla2, this.Plantilla3, this.Plantilla4, this.Plantilla5, this.Plantilla6, this.ErroresColumn,
                this.msgColumn, this.UUIDPagoSATgridColumn, this.FechaPagoSATgridColumn, this.RFCEmisorSATgridColumn, this.RFCReceptorSATgridColumn, this.NombreEmisorSATgridColumn,
                this.MonedaSATgridColumn, this.MontoPagoSATGridColumn, this.TipoCambioSATPagogridColumn, this.MetodoPagoSATgridColumn, this.ObligatorioPagogridColumn,
                this.EstatusPagoSATgridColumn, this.PagoSustituidogridColumn, this.CambioEstatusgridColumn, this.TipoErrroPagoGridColumn, this.PagoConciliadoManualgridColumn,
                this.CorreoEnviado });
            this.ReportegridView.OptionsSelection.MultiSelect = true;
            this.ReportegridView.OptionsView.ShowFooter = true;
            this.ReportegridView.RowCellStyle += new RowCellStyleEventHandler(this.ReportegridView1_RowCellStyle);
            this.ReportegridView.CustomSummaryCalculate += new CustomSummaryEventHandler(this.ReportegridView_CustomSummaryCalculate);
            this.ReportegridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.ReportegridView_FocusedRowChanged);
            this.FacturasgridView = new GridView(this.ReportegridControl) { Name = "FacturasgridView" };
            this.FacturasgridView.Columns.AddRange(new[] {
                this.SerieFacturagridColumn, this.FolioFacturagridColumn, this.UUIDFacturagridColumn, this.MonedaDRgridColumn, this.TipoCambioDRgridColumn, this.MetodoPagogridColumn,
                this.ParcialidadgridColumn, this.DepartamentogridColumn, this.ReferenciaERPgridColumn, this.FechaRegistrogridColumn, this.FechaFacturaciongridColumn,
                this.ImporteFacturagridColumn, this.ImportePagadogridColumn, this.SaldoFacturagridColumn, this.ComentariosDetGridColumn, this.ObjetoImpDRgridColumn,
                this.UUIDFacturaSATgridColumn, this.MonedaDRSATgridColumn, this.TipoCambioDRSATgridColumn, this.ImportePagadoSATgridColumn, this.ImporteFacturaSATgridColumn,
                this.FechaFacturacionSATFacturagridColumn, this.FechaTimbradoSATFacturagridColumn, this.Dif_FacturagridColumn, this.Dif_PagogridColumn, this.ObligatoriogridColumn,
                this.EstatusGridColumn, this.ErroresDETgridColumn, this.TipoErrorgridColumn, this.FacturaConciliadoManualgridColumn });
            this.FacturasgridView.RowCellStyle += new RowCellStyleEventHandler(this.FacturasgridView_RowCellStyle);
            this.ReportegridControl.MainView = this.ReportegridView;
            this.ReportegridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.ReportegridView, this.FacturasgridView });
            this.ReportegridControl.LevelTree.Nodes.Add(new GridLevelNode { LevelTemplate = this.FacturasgridView, RelationName = "Facturas" });
            this.ReportegridControl.RepositoryItems.AddRange(new RepositoryItem[] {
                this.Plantilla1RepositoryItemCheckEdit, this.Plantilla2RepositoryItemCheckEdit, this.Plantilla3RepositoryItemCheckEdit, this.Plantilla4RepositoryItemCheckEdit,
                this.Plnatilla5RepositoryItemCheckEdit, this.Plantilla6RepositoryItemCheckEdit, this.repositoryItemCheckEdit8, this.NotificarRepositoryItemCheckEdit,
                this.ExisteSATrepositoryItemCheckEdit, this.PagoSustituidorepositoryItemCheckEdit, this.EstatusPagoSATrepositoryItemCheckEdit, this.ExistePagoSATrepositoryItemCheckEdit,
                this.ObligatorioRepositoryItemCheckEdit, this.CambioEstatusPagoRepositoryItemCheckEdit, this.EstatusFacturaERPrepositoryItemCheckEdit });

            this.ALLgridControl = new GridControl { Name = "ALLgridControl", Dock = DockStyle.Bottom, Visible = false };
            this.ALLgridView = new GridView(this.ALLgridControl) { Name = "ALLgridView" };
            this.ALLgridView.Columns.AddRange(new[] {
                this.ANogridColumn, this.ANoDocumentogridColumn, this.ARFCEmpresagridColumn, this.AClaveProveedorgridColumn, this.ARFCProveedorgridColumn,
                this.ARazonSocialProvgridColumn, this.FechaPagogridColumn, this.FormaPagogridColumn, this.MonedagridColumn, this.TipoComprobantegridColumn,
                this.ATipoCambiogridColumn, this.AMontoPagogridColumn, this.ASeriePagogridColumn, this.AFolioPagogridColumn, this.AUUIDPagogridColumn, this.AMetodoPagogridColumn,
                this.AValidarExistenciagridColumn, this.AValidarDatosCgridColumn, this.AExistenciaEmpresagridColumn, this.AErroresgridColumn, this.AMensajesgridColumn,
                this.AUUIDComplementogridColumn, this.AFechaPagogridColumn, this.ARFCEmisorgridColumn, this.ANombreEmisorgridColumn, this.ARFCReceptorgridColumn,
                this.AMonedagridColumn, this.ATipoCambioPagoSATgridColumn, this.AMontoPagoSATgridColumn, this.AEstatusPagoSATgridColumn, this.ASerieFacturagridColumn,
                this.AFolioFacturagridColumn, this.AUUIDFacturagridColumn, this.AMonedaDRgridColumn, this.ATipoCAmbioDRgridColumn, this.AParcialidadgridColumn,
                this.ADepartamentogridColumn, this.AReferenciaERPgridColumn, this.AFechaRegistrogridColumn, this.AFechaFacturaciongridColumn, this.AImporteFacturagridColumn,
                this.AImportePagadogridColumn, this.ASaldoFacturagridColumn, this.ComentariosERPGridColumn, this.AUUIDFacturaSATgridColumn, this.AFechaFacturacionSATgridColumn,
                this.AFechaTimbradoSATgridColumn, this.AMonedaDRSATgridColumn, this.ATipoCambioDRSATgridColumn, this.AImportePagadoSATgridColumn, this.AImporteFacturaSATgridColumn,
                this.ADif_FacturagridColumn, this.ADif_PagogridColumn, this.AEstatusFacturaGridColumn });
            this.ALLgridControl.MainView = this.ALLgridView;
            this.ALLgridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.ALLgridView });

            // The ribbon.
            BarButtonItem Boton(string Name, string Caption, ItemClickEventHandler Click)
            {
                BarButtonItem item = new BarButtonItem { Name = Name, Caption = Caption };
                item.ItemClick += Click;
                return item;
            }
            this.ExportarbarButtonItem = Boton("ExportarbarButtonItem", "Exportar", this.ExportarbarButtonItem_ItemClick);
            this.ExcelDetalladobarButtonItem = Boton("ExcelDetalladobarButtonItem", "Excel Detallado", this.ExcelDetalladobarButtonItem_ItemClick);
            this.SearchbarButtonItem = Boton("SearchbarButtonItem", "Buscar", this.SearchbarButtonItem_ItemClick);
            this.XMLbarButtonItem = Boton("XMLbarButtonItem", "Ver XML", this.XMLbarButtonItem_ItemClick);
            this.VerFormatoBarButtonItem = Boton("VerFormatoBarButtonItem", "Ver Formato", this.VerFormatoBarButtonItem_ItemClick);
            this.DescargarXMLbarButtonItem = Boton("DescargarXMLbarButtonItem", "Descargar XML", this.DescargarXMLbarButtonItem_ItemClick);
            this.DescargarPDFBarButtonItem = Boton("DescargarPDFBarButtonItem", "Descargar PDF", this.DescargarPDFBarButtonItem_ItemClick);
            this.ResumenbarButtonItem = Boton("ResumenbarButtonItem", "Resumen", this.ResumenbarButtonItem_ItemClick);
            this.CompararAuditbarButtonItem = Boton("CompararAuditbarButtonItem", "Comparar", this.CompararAuditbarButtonItem_ItemClick);
            this.VerPagosBarButtonItem = Boton("VerPagosBarButtonItem", "Ver Pagos", this.VerPagosBarButtonItem_ItemClick);
            this.FilterbarButtonItem = Boton("FilterbarButtonItem", "Filtros", this.FilterbarButtonItem_ItemClick);
            this.SelectButtonItem = Boton("SelectButtonItem", "Seleccionar todos", this.SelectButtonItem_ItemClick);
            this.UnselectButtonItem = Boton("UnselectButtonItem", "Quitar selección", this.UnselectButtonItem_ItemClick);
            this.NotificarbarButtonItem = Boton("NotificarbarButtonItem", "Notificar", this.NotificarbarButtonItem_ItemClick_1);
            this.btnConciliacionManual = Boton("btnConciliacionManual", "Conciliación Manual", this.btnConciliacionManual_ItemClick);
            this.ForceBarButtonItem = Boton("ForceBarButtonItem", "Forzar Conciliación", this.ForceBarButtonItem_ItemClick);
            this.DeleteForceBarButtonItem = Boton("DeleteForceBarButtonItem", "Eliminar Conciliación Forzada", this.DeleteForceBarButtonItem_ItemClick);
            this.RecordBarButtonItem = Boton("RecordBarButtonItem", "Historial", this.RecordBarButtonItem_ItemClick);
            this.barSubItem1 = new BarSubItem { Name = "barSubItem1", Caption = "Seleccionar" };
            this.barSubItem1.AddItem(this.SelectButtonItem);
            this.barSubItem1.AddItem(this.UnselectButtonItem);

            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup { Name = "ribbonPageGroup1", Text = "Reporte" };
            foreach (BarItem item in new BarItem[] { this.ExportarbarButtonItem, this.ExcelDetalladobarButtonItem, this.SearchbarButtonItem, this.XMLbarButtonItem,
                this.VerFormatoBarButtonItem, this.DescargarXMLbarButtonItem, this.DescargarPDFBarButtonItem, this.ResumenbarButtonItem, this.CompararAuditbarButtonItem,
                this.VerPagosBarButtonItem, this.FilterbarButtonItem })
                this.ribbonPageGroup1.ItemLinks.Add(item);
            this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup { Name = "ribbonPageGroup2", Text = "Notificaciones" };
            this.ribbonPageGroup2.ItemLinks.Add(this.barSubItem1);
            this.ribbonPageGroup2.ItemLinks.Add(this.NotificarbarButtonItem);
            this.ribbonPageGroup3 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup { Name = "ribbonPageGroup3", Text = "Conciliación" };
            foreach (BarItem item in new BarItem[] { this.btnConciliacionManual, this.ForceBarButtonItem, this.DeleteForceBarButtonItem, this.RecordBarButtonItem })
                this.ribbonPageGroup3.ItemLinks.Add(item);
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage { Name = "ribbonPage1", Text = "General" };
            this.ribbonPage1.Groups.AddRange(new[] { this.ribbonPageGroup1, this.ribbonPageGroup2, this.ribbonPageGroup3 });
            this.RibbonControl.Items.AddRange(new BarItem[] {
                this.ExportarbarButtonItem, this.ExcelDetalladobarButtonItem, this.SearchbarButtonItem, this.XMLbarButtonItem, this.VerFormatoBarButtonItem,
                this.DescargarXMLbarButtonItem, this.DescargarPDFBarButtonItem, this.ResumenbarButtonItem, this.CompararAuditbarButtonItem, this.VerPagosBarButtonItem,
                this.FilterbarButtonItem, this.barSubItem1, this.SelectButtonItem, this.UnselectButtonItem, this.NotificarbarButtonItem, this.btnConciliacionManual,
                this.ForceBarButtonItem, this.DeleteForceBarButtonItem, this.RecordBarButtonItem });
            this.RibbonControl.Pages.AddRange(new[] { this.ribbonPage1 });

            this.ClientPanel.Controls.Add(this.ReportegridControl);
            this.ClientPanel.Controls.Add(this.ALLgridControl);
            this.Name = "xERP140011";
            this.Text = "Reporte de Complementos de Pago ERP";
            this.Load += new System.EventHandler(this.xERP140010_Load);
            this.FormClosing += new FormClosingEventHandler(this.xERP140011_FormClosing);
        }
    }
}

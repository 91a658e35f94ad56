using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP
{
    /// <summary>
    /// The ERP payments of the project: lines read from the layouts are saved, replaced by their
    /// payment document, and the ones never issued are reported.
    /// </summary>
    public class CLS_PagosERP_BAL
    {
        private readonly CLS_PagosERP_DAL PagosERPDAL = new CLS_PagosERP_DAL();

        /// <summary>
        /// The books of the ERP payments, which the module's install makes: the configuration (its
        /// folders), the payments read from the layouts and their reconciliation with the SAT's.
        /// </summary>
        public static List<CLS_BookStructure> GetBookStructures(string AssemblyName)
        {
            string[] Numeros = { "TipoCambio", "MontoPago", "TipoCambioDR", "ImporteFactura", "ImportePagado", "SaldoFactura" };
            return new List<CLS_BookStructure>
            {
                ChkAuditaNET.Book(AssemblyName, CLS_ConfigERP_DAL.BookName, "Configuración de los pagos del ERP", "TxtPath:TEXTO:1000", "ExitososPath:TEXTO:1000", "ErroresPath:TEXTO:1000"),
                ChkAuditaNET.Book(AssemblyName, CLS_PagosERP_DAL.BookName, "Pagos del ERP", CLS_PagosERP_DAL.Columns
                    .Select(c => c + (Numeros.Contains(c) ? ":NUMERO" : c == "HasError" ? ":SINO" : ":TEXTO:1000")).ToArray()),
                ChkAuditaNET.Book(AssemblyName, CLS_PagoConciliado_DAL.BookName, "Pagos del ERP conciliados con los del SAT",
                    CLS_PagoConciliado_DAL.Columns.Select(c => c + (c == "PagoConciliadoManual" ? ":SINO" : ":TEXTO:1000")).ToArray())
            };
        }

        /// <summary>
        /// Where the imports report their progress (SHOWSPLASH), when the screen gives one.
        /// </summary>
        public CLS_BackgroundCallBack CallBack { get; set; }

        /// <summary>
        /// The payment of a row of the layout table (the columns CargarEstructuraTabla builds);
        /// empty numbers count as 0.
        /// </summary>
        public CLS_PagosERPInfo GetEntityObject(DataRow Row)
        {
            return new CLS_PagosERPInfo
            {
                Version = Text(Row, "Version"),
                RFCEmisor = Text(Row, "RFCEmisor"),
                OrigenComprobante = Text(Row, "OrigenComprobante"),
                TipoComprobante = Text(Row, "TipoComprobante"),
                NoDocumentoPago = Text(Row, "NoDocumentoPago"),
                SeriePago = Text(Row, "SeriePago"),
                FolioPago = Text(Row, "FolioPago"),
                UUIDPago = Text(Row, "UUIDPago"),
                ClaveProveedor = Text(Row, "ClaveProveedor"),
                RFCProveedor = Text(Row, "RFCProveedor"),
                RazonSocialProveedor = Text(Row, "RazonSocialProveedor"),
                FechaPago = Text(Row, "FechaPago"),
                FormaPago = Text(Row, "FormaPago"),
                Moneda = Text(Row, "Moneda"),
                TipoCambio = Number(Row, "TipoCambio"),
                MontoPago = Number(Row, "MontoPago"),
                FechaRegistro = Text(Row, "FechaRegistro"),
                SerieFactura = Text(Row, "SerieFactura"),
                FolioFactura = Text(Row, "FolioFactura"),
                UUIDFactura = Text(Row, "UUIDFactura"),
                FechaFacturacion = Text(Row, "FechaFacturacion"),
                MonedaDR = Text(Row, "MonedaDR"),
                TipoCambioDR = Number(Row, "TipoCambioDR"),
                Parcialidad = Text(Row, "Parcialidad"),
                ImporteFactura = Number(Row, "ImporteFactura"),
                ImportePagado = Number(Row, "ImportePagado"),
                SaldoFactura = Number(Row, "SaldoFactura"),
                Departamento = Text(Row, "Departamento"),
                ReferenciaERP = Text(Row, "ReferenciaERP"),
                NombreArchivoOrigen = Text(Row, "NombreArchivoOrigen"),
                HasError = Row.Table.Columns.Contains("HasError") && Row["HasError"] != DBNull.Value && Convert.ToBoolean(Row["HasError"]),
                Observaciones = Text(Row, "Observaciones"),
                MetodoPago = Text(Row, "MetodoPago"),
                Comentarios = Text(Row, "Comentarios"),
                ObjetoImpDR = Text(Row, "ObjetoImpDR")
            };
        }

        private static string Text(DataRow Row, string Column)
        {
            return Row.Table.Columns.Contains(Column) && Row[Column] != DBNull.Value ? Row[Column].ToString() : string.Empty;
        }

        private static double Number(DataRow Row, string Column)
        {
            return Row.Table.Columns.Contains(Column) && Row[Column] != DBNull.Value && double.TryParse(Row[Column].ToString(), out double value) ? value : 0;
        }

        public void Save(CLS_PagosERPInfo Info)
        {
            PagosERPDAL.Insert(Info);
        }

        public void DeletePagoByDoctoPago(string NoDocumentoPago)
        {
            PagosERPDAL.DeleteByNoDocumentoPago(NoDocumentoPago);
        }

        /// <summary>
        /// The payments of the origin (C clientes, P proveedores) with no UUID, between the dates
        /// given (yyyy-MM-dd; empty for no bound).
        /// </summary>
        /// <summary>
        /// Imports the lines of a layout read from the ERP's files: each payment document given
        /// replaces the lines it had, and its lines take the origin (tipo) when they name none.
        /// Returns the lines imported.
        /// </summary>
        public int ImportBulkERP(DataTable Layout, string Tipo)
        {
            var Pagos = Layout.Rows.Cast<DataRow>().Select(GetEntityObject).ToList();
            int Imported = 0;
            foreach (var Documento in Pagos.GroupBy(x => x.NoDocumentoPago))
            {
                DeletePagoByDoctoPago(Documento.Key);
                foreach (CLS_PagosERPInfo Pago in Documento)
                {
                    if (string.IsNullOrWhiteSpace(Pago.OrigenComprobante))
                        Pago.OrigenComprobante = Tipo;
                    Save(Pago);
                    Imported++;
                    CallBack?.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "SHOWSPLASH",
                        MssgGral = "Importando pagos",
                        MssgDet = string.Format("{0} de {1} [{2}]", Imported, Pagos.Count, Pago.NoDocumentoPago)
                    });
                }
            }
            return Imported;
        }

        /// <summary>
        /// The same import for the lines read from the ERP's database.
        /// </summary>
        public int ImportBulkERPOfSQL(DataTable Rows, string Tipo)
        {
            return ImportBulkERP(Rows, Tipo);
        }

        public DataTable CargarReportePagosNoTimbrados(string FechaInicial, string FechaFinal, string Origen)
        {
            return PagosERPDAL.GetPagosNoTimbrados(FechaInicial, FechaFinal, Origen);
        }
    }
}

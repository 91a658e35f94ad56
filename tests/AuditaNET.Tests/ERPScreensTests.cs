using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// The ERP payment screens, the imported-CFDI viewers and the project status screen opened from
    /// their option codes through CLS_Execute.Options (closed once they show, with any message
    /// before them), and the rules of the ERP payment layouts and their reconciliation.
    /// </summary>
    public class ERPScreensTests
    {
        private static List<string> Run(string Option, params string[] Parameters)
        {
            CLS_Execute execute = new CLS_Execute { OptionKey = Option, ParameterList = Parameters.ToList() };
            List<string> closed = new List<string>();
            using (Timer closer = new Timer { Interval = 200 })
            {
                closer.Tick += (sender, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault();
                    if (top == null) return;
                    closed.Add(top.Text + "|" + Screens.Message(top));
                    top.Close();
                };
                closer.Start();
                execute.Options(Option);
            }
            return closed;
        }

        [Theory]
        [InlineData("ANFE", "Importacion de Archivos", "0", "1", "0", "0")]
        [InlineData("ANRE2", "Importacion de Archivos [SQL]", "0", "0")]
        public void ErpPaymentOptionOpensItsScreen(string Option, string Title, params string[] Parameters)
        {
            Assert.Contains(Run(Option, Parameters), text => text.StartsWith(Title + "|"));
        }

        [Theory]
        [InlineData("ANRW", "Búsqueda avanzada de comprobantes importados")]
        [InlineData("ANSD", "Comprobantes Importados", "1", "2024", "5")]
        [InlineData("ANSE2", "Traslado", "1")]
        public void ImportedCfdiOptionOpensItsViewer(string Option, string Title, params string[] Parameters)
        {
            Assert.Contains(Run(Option, Parameters), text => text.StartsWith(Title));
        }

        [Fact]
        public void ProjectStatusOpensForTheConsultationGiven()
        {
            Assert.Contains(Run("REEP", "1"), text => text.StartsWith("Reporte Estatus de Proyectos|"));
        }

        private static string WriteLayout(params string[] Lines)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(file, Lines);
            return file;
        }

        private const string Line = "2.0|EMP010101AAA|P|P|DOC1|A|1||PRV1|PRO010101AAA|Proveedor|2024-05-01|03|MXN|1|100.50|2024-05-02|F|10|{0}|2024-04-01|MXN|1|1|100.50|100.50|0|Compras|REF|PPD|Nota";

        /// <summary>
        /// A layout line lists in Observaciones the fields it lacks, the RFC that is not the
        /// company's, and the numbers it cannot read; a short line is "Valores incompletos"; a
        /// line whose version is not the layout's (a header) is skipped.
        /// </summary>
        [Theory]
        [InlineData(Line, false, "OK")]
        [InlineData("|2.0|OTR010101AAA|P|P|DOC1|A|1||PRV1|PRO010101AAA|Proveedor|2024-05-01|03|MXN|1|100.50|2024-05-02|F|10||2024-04-01|MXN|1|1|100.50|100.50|0|Compras|REF|", true, "Campos requeridos faltantes: RFC no pertenece a la empresa")]
        [InlineData("2.0|EMP010101AAA|P|P||A|1||PRV1|PRO010101AAA|Proveedor|2024-05-01||MXN|1|abc|2024-05-02|F|10||2024-04-01|MXN|1|1|100.50|100.50|0|Compras|REF", true, "Campos requeridos faltantes: [Error de conversion de Monto Pago] No. Documento de Pago, Forma de pago")]
        [InlineData("2.0|EMP010101AAA|P|P|DOC1", true, "Valores incompletos")]
        [InlineData("Version|RFCEmisor|Origen", null, null)]
        public void LayoutLineIsCheckedField(string Text, bool? HasError, string Observaciones)
        {
            CLS_PagosERP loader = new CLS_PagosERP { CompanyInfo = new CLS_CompaniaInfo { Rfc = "EMP010101AAA" } };
            loader.CargarDatosAuto(WriteLayout(string.Format(Text, "")), "pagos.txt");
            if (HasError == null)
            {
                Assert.Empty(loader.dtLayoutPagos.Rows);
                return;
            }
            DataRow row = Assert.Single(loader.dtLayoutPagos.Rows.Cast<DataRow>());
            Assert.Equal(HasError, row["HasError"]);
            Assert.Equal(Observaciones, row["Observaciones"]);
            Assert.Equal("pagos.txt", row["NombreArchivoOrigen"]);
        }

        /// <summary>
        /// The files read go, in a dated subfolder, to the folder of the files with errors when any
        /// of their lines has one, else to the folder of the correct ones; a file of another
        /// company stays where it is.
        /// </summary>
        [Fact]
        public void ReadFilesAreMovedByWhetherTheyHadErrors()
        {
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            string input = Directory.CreateDirectory(Path.Combine(root, "in")).FullName;
            File.WriteAllLines(Path.Combine(input, "bien.txt"), new[] { string.Format(Line, "") });
            File.WriteAllLines(Path.Combine(input, "mal.txt"), new[] { string.Format(Line, ""), "2.0|EMP010101AAA|P" });
            File.WriteAllLines(Path.Combine(input, "otra.txt"), new[] { string.Format(Line, "").Replace("EMP010101AAA", "OTR010101AAA") });
            CLS_PagosERP loader = new CLS_PagosERP
            {
                CompanyInfo = new CLS_CompaniaInfo { Rfc = "EMP010101AAA" },
                ConfigInfo = new CLS_ConfigERPInfo { ExitososPath = Path.Combine(root, "ok"), ErroresPath = Path.Combine(root, "err") }
            };
            loader.LoadFiles(input);
            Assert.Equal(4, loader.dtLayoutPagos.Rows.Count);
            Assert.True(loader.resultInfo.ErrorLoad);
            loader.MoverArchivos();
            string day = string.Format("TXT_{0:yyyyMMdd}", DateTime.Today);
            Assert.True(File.Exists(Path.Combine(root, "ok", day, "bien.txt")));
            Assert.True(File.Exists(Path.Combine(root, "err", day, "mal.txt")));
            Assert.Equal(new[] { "otra.txt" }, Directory.GetFiles(input).Select(Path.GetFileName));
        }

        /// <summary>
        /// Each ERP line is matched with the SAT's payment of its invoice (the one of its payment
        /// UUID when it names one): the fields that differ go to TipoError, a payment the SAT lacks
        /// is NO EXISTE, and whether it is the company's depends on the side it stands on.
        /// </summary>
        [Theory]
        [InlineData("", "2024-05-01T10:00:00", "100.50", "P", "EXISTE", "SI", "", "SI")]
        [InlineData("", "2024-05-03T10:00:00", "90", "P", "EXISTE", "NO", "FechaPago,MontoPago,ImportePagado", "SI")]
        [InlineData("", "2024-05-01T10:00:00", "100.50", "C", "EXISTE", "NO", "RFC", "NO")]
        [InlineData("11111111-1111-1111-1111-111111111111", "2024-05-01T10:00:00", "100.50", "P", "NO EXISTE", "NO", "", "NO")]
        public void ErpPaymentIsReconciledWithTheSatPaymentOfItsInvoice(string UUIDPago, string FechaPagoSAT, string MontoSAT, string Origen, string ExisteSAT, string DatosCorrectos, string TipoError, string ExisteEmpresa)
        {
            DataTable erp = new DataTable();
            foreach (string column in new[] { "NoDocumentoPago", "RFCProveedor", "FechaPago", "Moneda", "MontoPago", "UUIDPago", "UUIDFactura", "ImportePagado" })
                erp.Columns.Add(column);
            erp.Rows.Add("DOC1", "PRO010101AAA", "2024-05-01", "MXN", "100.50", UUIDPago, "F-1", "100.50");
            DataTable sat = new DataTable();
            foreach (string column in new[] { "UUIDPagoSAT", "FechaPagoSAT", "RFCEmisorSAT", "RFCReceptorSAT", "MonedaSAT", "MontoPagoSAT", "UUIDFactura", "ImportePagadoSAT", "Cancelado" })
                sat.Columns.Add(column);
            sat.Rows.Add("22222222-2222-2222-2222-222222222222", FechaPagoSAT, "PRO010101AAA", "EMP010101AAA", "MXN", MontoSAT, "f-1", MontoSAT, "0");

            DataRow row = CLS_PagoConciliado_BAL.Conciliar(erp, sat, Origen, "EMP010101AAA").Rows[0];
            Assert.Equal(new object[] { ExisteSAT, DatosCorrectos, TipoError, ExisteEmpresa }, new[] { row["ExisteSAT"], row["DatosCorrectos"], row["TipoError"], row["ExisteEmpresa"] });
        }
    }
}

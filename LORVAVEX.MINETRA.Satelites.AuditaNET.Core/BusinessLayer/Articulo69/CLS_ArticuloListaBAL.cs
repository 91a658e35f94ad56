using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.Common.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.PROCNASA.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// What the lists of article 69 (CLS_Articulo69BAL) and 69-B (CLS_Articulo69B_BAL) share: the
    /// company's clients and suppliers found in the SAT's list, kept in the article's book with the
    /// investigation status the company gives them, and the company's CFDI with them. An origin
    /// given by number is the screens' one: 1 the suppliers, 2 the clients, any other all.
    /// </summary>
    public abstract class CLS_ArticuloListaBAL : IDisposable
    {
        public const string BookArticulo69 = "Articulo69";
        public const string BookArticulo69B = "Articulo69B";

        protected static readonly string[] ColumnsArticulo69 =
        {
            "RFC", "RazonSocial", "Tipo", "Message", "Persona", "FechaInicial", "FechaPublicacion", "FechaListaSAT", "FechaActualizacionLista", "EstatusInvestigacion", "Origen"
        };

        protected static readonly string[] ColumnsArticulo69B =
        {
            "RFC", "RazonSocial", "Tipo", "InfoSATpresunto", "InfoDOFpresunto", "InfoDesvirtuaron", "InfoDefinitivo", "FechaSATpresunto", "FechaDOFpresunto",
            "FechaSATdesvirtuaron", "FechaDOFdesvirtuaron", "FechaSATdefinitivo", "FechaDOFdefinitivo", "FechaListaSAT", "FechaActualizacionLista", "IsArticulo69",
            "EstatusInvestigacion", "Origen"
        };

        protected readonly CLS_Articulo69DAL ListaDAL;

        /// <summary>
        /// The company's clients and suppliers, read once for the lookups of a verification.
        /// </summary>
        private DataTable SociosComerciales;

        /// <summary>
        /// "69" or "69B", as the log of verifications names the article.
        /// </summary>
        protected abstract string Articulo { get; }

        protected CLS_ArticuloListaBAL(string BookName, string[] Columns)
        {
            ListaDAL = new CLS_Articulo69DAL(BookName, Columns);
        }

        public static string OrigenName(int Origen)
        {
            return Origen == 1 ? "Proveedores" : Origen == 2 ? "Clientes" : string.Empty;
        }

        /// <summary>
        /// The document of the RFC of that type in the book; 0 when it is not there.
        /// </summary>
        public int ValidarRFC(string RFC, string Tipo)
        {
            return ListaDAL.GetId(RFC, Tipo, null);
        }

        /// <summary>
        /// The same, for the listing that starts on that date.
        /// </summary>
        public int ValidarRFC(string RFC, string Tipo, DateTime FechaInicial)
        {
            return ListaDAL.GetId(RFC, Tipo, FechaInicial);
        }

        public DataTable ValidarEstatusRFC(string RFC)
        {
            return ListaDAL.GetEstatus(RFC, string.Empty);
        }

        public DataTable ValidarEstatusRFC(string RFC, int Origen)
        {
            return ListaDAL.GetEstatus(RFC, OrigenName(Origen));
        }

        /// <summary>
        /// Where the company has the RFC: "Clientes", "Proveedores", both ("Clientes, Proveedores")
        /// or empty.
        /// </summary>
        public string ValidarOrigenRFC(string RFC)
        {
            if (SociosComerciales == null)
                SociosComerciales = ListaDAL.GetSociosComerciales(string.Empty);
            return string.Join(", ", SociosComerciales.Rows.Cast<DataRow>().Where(r => string.Equals(Convert.ToString(r["RFC"]), RFC, StringComparison.OrdinalIgnoreCase))
                .Select(r => Convert.ToString(r["Origen"])).Distinct().OrderBy(x => x));
        }

        public int Insertar(DataRow Row)
        {
            return ListaDAL.Insert(Row);
        }

        public int Update(DataRow Row)
        {
            return ListaDAL.Update(Row);
        }

        public int DeleteByRFC(string RFC)
        {
            return ListaDAL.DeleteByRFC(RFC);
        }

        /// <summary>
        /// Empties the book.
        /// </summary>
        public int DeleteRFC()
        {
            return ListaDAL.DeleteAll();
        }

        /// <summary>
        /// Every RFC of the book.
        /// </summary>
        public DataTable GetListaRFC()
        {
            return ListaDAL.Select("1 = 1", null);
        }

        /// <summary>
        /// The RFCs of the book among those of the list ('A','B').
        /// </summary>
        public DataTable GetListaRFC(string RFCs)
        {
            return ListaDAL.SelectByRFCs(CLS_Articulo69DAL.SplitList(RFCs));
        }

        /// <summary>
        /// The RFCs the SAT listed between the two dates (yyyy-MM-dd), of that type and origin
        /// ("Todos": any).
        /// </summary>
        public DataTable GetListaRFC(string FechaInicial, string FechaFinal, string Tipo, string Origen)
        {
            return ListaDAL.SelectByFilters(Convert.ToDateTime(FechaInicial), Convert.ToDateTime(FechaFinal), Tipo, Origen, null);
        }

        /// <summary>
        /// The same, among the RFCs of the list ('A','B').
        /// </summary>
        public DataTable GetListaRFC(string FechaInicial, string FechaFinal, string Tipo, string Origen, string RFCs)
        {
            return ListaDAL.SelectByFilters(Convert.ToDateTime(FechaInicial), Convert.ToDateTime(FechaFinal), Tipo, Origen, CLS_Articulo69DAL.SplitList(RFCs));
        }

        /// <summary>
        /// The RFCs of the book; only the ones found today when SoloNuevos.
        /// </summary>
        public DataTable GetListaRFC2(bool SoloNuevos)
        {
            return SoloNuevos ? ListaDAL.Select("CAST(FHA_ALTA AS DATE) = CAST(GETDATE() AS DATE)", null) : GetListaRFC();
        }

        /// <summary>
        /// The RFCs of the documents given (3,7,12).
        /// </summary>
        public DataTable GetListaRFCById(string Ids)
        {
            return ListaDAL.SelectByIds(CLS_Articulo69DAL.SplitList(Ids));
        }

        /// <summary>
        /// The company's clients or suppliers (Origen "Clientes", "Proveedores"): RFC, RazonSocial,
        /// Origen.
        /// </summary>
        public DataTable GetSuppliersOrClient(string Origen)
        {
            return ListaDAL.GetSociosComerciales(Origen);
        }

        public DataTable GetSuppliersAndClient()
        {
            return ListaDAL.GetSociosComerciales(string.Empty);
        }

        /// <summary>
        /// The company's clients and suppliers of that origin, the RFCs to look for in the list.
        /// </summary>
        public DataTable GetBoletinados(int Origen)
        {
            return ListaDAL.GetSociosComerciales(OrigenName(Origen));
        }

        /// <summary>
        /// The company's clients and suppliers among the RFCs of the list ('A','B').
        /// </summary>
        public DataTable GetBoletinadosRFC(string RFCs)
        {
            List<string> Lista = CLS_Articulo69DAL.SplitList(RFCs);
            DataTable Socios = ListaDAL.GetSociosComerciales(string.Empty);
            DataTable Result = Socios.Clone();
            foreach (DataRow Row in Socios.Rows.Cast<DataRow>().Where(r => Lista.Contains(Convert.ToString(r["RFC"]), StringComparer.OrdinalIgnoreCase)))
                Result.ImportRow(Row);
            return Result;
        }

        /// <summary>
        /// The company's CFDI with the RFCs of the list of that article (0 article 69, 1 article
        /// 69-B) and origin; the cancelled ones too when asked.
        /// </summary>
        public DataTable GetRelatedInvoicesCallBack(int Articulo, int Origen, bool IncluirCancelados)
        {
            CLS_Articulo69DAL DAL = Articulo == 1 ? new CLS_Articulo69DAL(BookArticulo69B, ColumnsArticulo69B) : new CLS_Articulo69DAL(BookArticulo69, ColumnsArticulo69);
            DAL.ConnectionString = ListaDAL.ConnectionString;
            DataTable Result = DAL.GetFacturas(OrigenName(Origen), IncluirCancelados);
            Result.TableName = "Facturas";
            return Result;
        }

        /// <summary>
        /// An empty table of the CFDI with the listed RFCs, as GetRelatedInvoicesCallBack fills it.
        /// </summary>
        public DataTable CreateDefaulFacturas()
        {
            return new DataTable("Facturas")
            {
                Columns = { { "Marcar", typeof(bool) }, "UUIDSAT", "Serie", "Folio", { "FechaFacturacion", typeof(DateTime) }, "RFC", "RazonSocial", "Origen", { "TotalSAT", typeof(double) }, { "Cancelado", typeof(bool) } }
            };
        }

        /// <summary>
        /// Gives the documents (3,7,12) that investigation status; returns how many changed.
        /// </summary>
        public int CambiarEstatusInvestigacion(string Ids, string Estatus)
        {
            return ListaDAL.UpdateEstatus(CLS_Articulo69DAL.SplitList(Ids), Estatus);
        }

        /// <summary>
        /// True when the list of the article was verified today.
        /// </summary>
        public bool isVerifiedToday()
        {
            CLS_HistorialVerificacionArticulo69Info Last = new CLS_HistorialVerificacionArticulo69BAL().GetLasHistorial(Articulo);
            return Last != null && Last.FechaVerificacion.Date == DateTime.Today;
        }

        /// <summary>
        /// An empty table of the verification's results: the document (ID), the mark of the
        /// screens and the book's columns.
        /// </summary>
        protected DataTable CreateResultTable(string Name)
        {
            DataTable Result = new DataTable(Name);
            Result.Columns.Add("ID", typeof(int));
            Result.Columns.Add("Marcar", typeof(bool));
            foreach (string Column in ListaDAL.Columns)
                Result.Columns.Add(Column, Column == "IsArticulo69" ? typeof(bool) : typeof(string));
            // The verifications of both articles mark each row found in the list.
            if (!Result.Columns.Contains("IsArticulo69"))
                Result.Columns.Add("IsArticulo69", typeof(bool));
            return Result;
        }

        /// <summary>
        /// The mail that tells of the listed RFCs: a table of the columns of the list that it has.
        /// </summary>
        protected string GetPlantilla(string Titulo, DataTable Lista)
        {
            string[] Columnas = new[] { "RFC", "RazonSocial", "Tipo", "Origen", "EstatusInvestigacion", "FechaListaSAT" }.Where(c => Lista != null && Lista.Columns.Contains(c)).ToArray();
            StringBuilder Html = new StringBuilder();
            Html.AppendFormat("<html><body><h3>{0}</h3><p>RFC encontrados: {1}</p><table border=\"1\" cellspacing=\"0\" cellpadding=\"3\"><tr>", WebUtility.HtmlEncode(Titulo), Lista == null ? 0 : Lista.Rows.Count);
            foreach (string Columna in Columnas)
                Html.AppendFormat("<th>{0}</th>", Columna);
            Html.Append("</tr>");
            foreach (DataRow Row in Lista == null ? Enumerable.Empty<DataRow>() : Lista.Rows.Cast<DataRow>())
            {
                Html.Append("<tr>");
                foreach (string Columna in Columnas)
                    Html.AppendFormat("<td>{0}</td>", WebUtility.HtmlEncode(Convert.ToString(Row[Columna])));
                Html.Append("</tr>");
            }
            Html.Append("</table></body></html>");
            return Html.ToString();
        }

        protected abstract string GetPlantilla(DataTable Lista);

        /// <summary>
        /// Mails the administrators (AdministratorEmail of the client's configuration) the RFCs of
        /// the list of that origin ("1" suppliers, "2" clients, other all), only the ones found
        /// today when SoloNuevos is "1"; with Detalle "0" the company's CFDI with them go attached in
        /// a workbook. Nothing is sent when there is none.
        /// </summary>
        public void SendEmailResult(string Detalle, string Origen, string SoloNuevos)
        {
            int NumeroOrigen;
            int.TryParse(Origen, out NumeroOrigen);
            DataTable Lista = GetListaRFC2(SoloNuevos == "1");
            string NombreOrigen = OrigenName(NumeroOrigen);
            if (NombreOrigen.Length > 0)
            {
                Lista.DefaultView.RowFilter = string.Format("Origen LIKE '%{0}%'", NombreOrigen);
                Lista = Lista.DefaultView.ToTable();
            }
            if (Lista.Rows.Count == 0)
                return;
            List<string> Adjuntos = new List<string>();
            if (Detalle == "0")
            {
                string Archivo = Path.Combine(Path.GetTempPath(), string.Format("Articulo{0}_{1:yyyyMMddHHmmss}.xlsx", Articulo, DateTime.Now));
                CLS_Excel.Save2ExcelFile(GetRelatedInvoicesCallBack(Articulo == "69B" ? 1 : 0, NumeroOrigen, false), Archivo);
                Adjuntos.Add(Archivo);
            }
            CLS_EstuderConfigurationInfo Config = new CLS_ClientConfiguration().GetConfig();
            List<string> Para = (Config.AdministratorEmail ?? string.Empty).Split(';').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
            var Result = new CLS_SendGridManager_BAL(Config.SmtpLogin).SendMail("AuditaNET", Para, string.Format("RFC en la lista del artículo {0}", Articulo), GetPlantilla(Lista), false, true, Adjuntos);
            if (!Result.Sended)
                throw new Exception(string.Format("SendEmailResult: {0}", Result.Message));
        }

        /// <summary>
        /// The books of both lists and their logs, for AuditaNET's install: each list with its
        /// columns, the verifications (HistorialVerificacionArticulo69) with their counts and
        /// amounts, the changes of investigation status and its catalogue (EstatusInvestigacion).
        /// A field named Fecha... is a date, Is... a flag, one of the counts a number, any other text.
        /// </summary>
        public static List<CLS_BookStructure> GetBookStructures(string AssemblyName)
        {
            string[] Numeros = { "TotalVericacion", "CantidadEncontrados", "CantidadRFCClientes", "CantidadRFCProveedores", "TotalComprobantes", "TotalComprobantesClientes",
                "TotalComprobantesProveedores", "MontoTotalFacturas", "MontoTotalClientes", "MontoTotalProveedores" };
            Func<string, string, string[], CLS_BookStructure> Libro = (Nombre, Descripcion, Campos) => ChkAuditaNET.Book(AssemblyName, Nombre, Descripcion, Campos.Select(Campo =>
                Campo + (Campo.StartsWith("Fecha") ? ":FECHA" : Campo.StartsWith("Is") ? ":SINO" : Numeros.Contains(Campo) ? ":NUMERO" : Campo == "RFC" ? ":TEXTO:13" : ":TEXTO:4000")).ToArray());
            return new List<CLS_BookStructure>
            {
                Libro(BookArticulo69, "RFC de clientes y proveedores en la lista del artículo 69", ColumnsArticulo69),
                Libro(BookArticulo69B, "RFC de clientes y proveedores en la lista del artículo 69-B", ColumnsArticulo69B),
                Libro(CLS_HistorialArticulo69DAL.BookVerificacion, "Verificaciones de las listas de los artículos 69 y 69-B",
                    new[] { "Articulo", "Accion", "FechaVerificacion" }.Concat(Numeros).Concat(new[] { "Message" }).ToArray()),
                Libro(CLS_HistorialArticulo69DAL.BookEstatus, "Cambios de estatus de investigación de los RFC de las listas",
                    new[] { "RFC", "Tipo", "Origen", "Estatus", "Comentarios", "FechaModificacionEstatus" }),
                Libro(CLS_HistorialArticulo69DAL.BookCatalogoEstatus, "Estatus de investigación de los RFC de las listas", new[] { "Estatus" })
            };
        }

        /// <summary>
        /// Lets go of the clients and suppliers read for the lookups.
        /// </summary>
        public void Dispose()
        {
            SociosComerciales = null;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    /// <summary>
    /// Reads the list of CFDIs the SAT portal shows after a search (table
    /// ctl00_MainContent_tblResult of its query pages) into a table of FormatTable's columns, one
    /// row per CFDI with its download link (XML; null when the portal offers none, as for a
    /// cancelled one), and turns a row into the gMaestraSAT it stands for.
    /// </summary>
    public class CLS_SATBot
    {
        private const string IdResults = "ctl00_MainContent_tblResult";

        /// <summary>
        /// The headings of the portal's list (without accents, in lower case) and the column each
        /// one goes to.
        /// </summary>
        private static readonly string[][] Headings =
        {
            new[] { "folio fiscal", "UUID" },
            new[] { "rfc emisor", "RFC Emisor" },
            new[] { "social del emisor", "Razón Social Emisor" },
            new[] { "rfc receptor", "RFC Receptor" },
            new[] { "social del receptor", "Razón Social Receptor" },
            new[] { "fecha de emision", "Fecha de Emisión" },
            new[] { "fecha de certificacion", "Fecha de Timbrado" },
            new[] { "pac", "PAC" },
            new[] { "total", "Total" },
            new[] { "efecto", "Tipo Comprobante" },
            new[] { "estatus de cancelacion", "Estatus de Cancelación" },
            new[] { "estado del comprobante", "Estado" },
            new[] { "estatus de proceso", "Estatus de Proceso de Cancelación" },
            new[] { "fecha de proceso", "Fecha de Cancelación" },
            new[] { "fecha de cancelacion", "Fecha de Cancelación" }
        };

        private static readonly Regex DownloadLink = new Regex(@"AccionCfdi\('(?<url>[^']*RecuperaCfdi\.aspx[^']*)'", RegexOptions.IgnoreCase);

        /// <summary>
        /// An empty table with the columns of the portal's list.
        /// </summary>
        public static DataTable FormatTable()
        {
            DataTable Table = new DataTable("ComprobantesSAT");
            Table.Columns.Add("UUID", typeof(string));
            Table.Columns.Add("RFC Emisor", typeof(string));
            Table.Columns.Add("Razón Social Emisor", typeof(string));
            Table.Columns.Add("RFC Receptor", typeof(string));
            Table.Columns.Add("Razón Social Receptor", typeof(string));
            Table.Columns.Add("Fecha de Emisión", typeof(DateTime));
            Table.Columns.Add("Fecha de Timbrado", typeof(DateTime));
            Table.Columns.Add("PAC", typeof(string));
            Table.Columns.Add("Total", typeof(decimal));
            Table.Columns.Add("Tipo Comprobante", typeof(string));
            Table.Columns.Add("Estatus de Cancelación", typeof(string));
            Table.Columns.Add("Estado", typeof(string));
            Table.Columns.Add("Estatus de Proceso de Cancelación", typeof(string));
            Table.Columns.Add("Fecha de Cancelación", typeof(DateTime));
            Table.Columns.Add("XML", typeof(string));
            Table.Columns.Add("Descargado", typeof(bool));
            return Table;
        }

        /// <summary>
        /// Adds to the table the CFDIs the browser's page lists.
        /// </summary>
        public void getResultsDataTable(WebBrowser Browser, DataTable Table)
        {
            HtmlDocument Document = Browser.Document;
            HtmlElement Results = Document == null ? null : Document.GetElementById(IdResults);
            if (Results == null)
            {
                return;
            }
            List<string> Header = null;
            foreach (HtmlElement Row in Results.GetElementsByTagName("tr"))
            {
                List<HtmlElement> Cells = Row.Children.Cast<HtmlElement>().Where(c => c.TagName == "TD" || c.TagName == "TH").ToList();
                if (Header == null)
                {
                    Header = Cells.Select(c => c.InnerText ?? string.Empty).ToList();
                    continue;
                }
                if (Cells.Count == 0)
                {
                    continue;
                }
                AddRow(Table, Header, Cells.Select(c => c.InnerText ?? string.Empty).ToList(), Cells[0].InnerHtml ?? string.Empty, Browser.Url);
            }
        }

        /// <summary>
        /// Adds the row of the list whose cells are given under the headings given; the link of
        /// its XML is in the first cell's actions, relative to the page.
        /// </summary>
        private static void AddRow(DataTable Table, IList<string> Header, IList<string> Cells, string Actions, Uri Page)
        {
            DataRow Row = Table.NewRow();
            for (int i = 0; i < Header.Count && i < Cells.Count; i++)
            {
                string Heading = Plain(Header[i]);
                string[] Column = Headings.FirstOrDefault(h => Heading.Contains(h[0]));
                if (Column == null || Row[Column[1]] != DBNull.Value)
                {
                    continue;
                }
                string Value = Cells[i].Trim();
                if (Value.Length == 0)
                {
                    continue;
                }
                Type Type = Table.Columns[Column[1]].DataType;
                if (Type == typeof(DateTime))
                {
                    DateTime Date;
                    if (DateTime.TryParse(Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out Date)) Row[Column[1]] = Date;
                }
                else if (Type == typeof(decimal))
                {
                    decimal Amount;
                    if (decimal.TryParse(Value.Replace("$", string.Empty).Replace(",", string.Empty), NumberStyles.Number, CultureInfo.InvariantCulture, out Amount)) Row[Column[1]] = Amount;
                }
                else
                {
                    Row[Column[1]] = Value;
                }
            }
            if (Row["UUID"] == DBNull.Value)
            {
                return;
            }
            Row["UUID"] = Row["UUID"].ToString().ToUpper();
            Match Link = DownloadLink.Match(Actions);
            if (Link.Success)
            {
                Uri Base = Page ?? new Uri(CLS_SATProcess.PortalAddress);
                Row["XML"] = new Uri(Base, System.Net.WebUtility.HtmlDecode(Link.Groups["url"].Value)).ToString();
            }
            Row["Descargado"] = false;
            Table.Rows.Add(Row);
        }

        /// <summary>
        /// The folder the CFDIs the browser lists are downloaded to: the issued or the received
        /// one of the general configuration, by the query page it is on.
        /// </summary>
        public string getFolder(WebBrowser Browser)
        {
            CLS_GeneralConfig_Info Config = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo();
            if (Config == null)
            {
                throw new Exception("Falta guardar la configuración general");
            }
            bool Issued = Browser.Url != null && Browser.Url.ToString().IndexOf("ConsultaEmisor", StringComparison.OrdinalIgnoreCase) >= 0;
            string Folder = Path.GetFullPath(Issued ? Config.FolderFacturasEmitidas : Config.FolderFacturasRecibidas);
            Directory.CreateDirectory(Folder);
            return Folder;
        }

        /// <summary>
        /// Fills the gMaestraSAT with what a row of the list says of its CFDI.
        /// </summary>
        public static CLS_gMaestraInfo GetgMaestraInfoFromData(CLS_gMaestraInfo Info, DataRow Row, CLS_GeneralConfig_Info Config, CLS_CompaniaInfo Company)
        {
            Info.uuid = Row["UUID"].ToString();
            Info.RFCEmisor = Row["RFC Emisor"].ToString();
            Info.RFCReceptor = Row["RFC Receptor"].ToString();
            Info.RazonSocialEmisor = Row["Razón Social Emisor"].ToString();
            Info.RazonSocialReceptor = Row["Razón Social Receptor"].ToString();
            Info.FechaFacturacion = Row["Fecha de Emisión"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(Row["Fecha de Emisión"]);
            Info.FechaTimbrado = Row["Fecha de Timbrado"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(Row["Fecha de Timbrado"]);
            Info.Total = Row["Total"] == DBNull.Value ? 0 : Convert.ToDouble(Row["Total"]);
            Info.TipoComprobante = Row["Tipo Comprobante"].ToString().ToUpper();
            Info.Cancelado = Row["Estado"].ToString().Trim().Equals("Cancelado", StringComparison.OrdinalIgnoreCase);
            Info.EstatusSAT = Row["Estado"].ToString();
            Info.IsValid = true;
            SetOrigenAndPeriod(Info, Config, Company);
            return Info;
        }

        /// <summary>
        /// The origin of the CFDI for the company (Clientes when it issued it, Recibos de Nómina
        /// when it is a payroll receipt it issued, else Proveedores) and its year and month, by
        /// the stamp date when the configuration says Fecha de Timbrado, else by its date.
        /// </summary>
        public static void SetOrigenAndPeriod(CLS_gMaestraInfo Info, CLS_GeneralConfig_Info Config, CLS_CompaniaInfo Company)
        {
            bool Issued = Company != null && string.Equals((Info.RFCEmisor ?? string.Empty).Trim(), (Company.Rfc ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase);
            bool Payroll = Plain(Info.TipoComprobante ?? string.Empty).StartsWith("nomina") || Info.TipoComprobante == "N";
            Info.Origen = Issued ? (Payroll ? "Recibos de Nómina" : "Clientes") : "Proveedores";
            DateTime Period = Config != null && Config.TipoFecha == "Fecha de Timbrado" ? Info.FechaTimbrado : Info.FechaFacturacion;
            Info.Año = Period.Year;
            Info.Mes = CultureInfo.GetCultureInfo("es-MX").DateTimeFormat.GetMonthName(Period.Month);
            if (Info.Mes.Length > 0)
            {
                Info.Mes = char.ToUpper(Info.Mes[0]) + Info.Mes.Substring(1);
            }
        }

        /// <summary>
        /// Marks the row of the UUID as downloaded.
        /// </summary>
        public static void ReportRowAsDownloaded(string UUID, DataTable Table)
        {
            if (Table == null) return;
            foreach (DataRow Row in Table.Select(string.Format("UUID = '{0}'", UUID.ToUpper().Replace("'", "''"))))
            {
                Row["Descargado"] = true;
            }
        }

        /// <summary>
        /// The text in lower case and without accents.
        /// </summary>
        private static string Plain(string Text)
        {
            string Decomposed = Text.Trim().ToLowerInvariant().Normalize(System.Text.NormalizationForm.FormD);
            return new string(Decomposed.Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray());
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.Helpers;
using Cfd32 = CFDlibSerializer.Entities.Cfd32;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The import of CFDI files: each file read into a row of the import screens' table (its
    /// header, origin and whether it can be imported), and the master, invoice and tax records built
    /// from that row.
    /// </summary>
    public partial class CLS_IoXMLBAL
    {
        public const string OrigenClientes = "Clientes";
        public const string OrigenProveedores = "Proveedores";
        /// <summary>
        /// These strings are stored as gMaestra's Origen and matched literally by
        /// FillAdditionalBooks.
        /// </summary>
        public const string OrigenRecibos = "Recibos de Nómina";
        private const string NamespaceTimbre = "http://www.sat.gob.mx/TimbreFiscalDigital";
        private const string NamespaceImpLocal = "http://www.sat.gob.mx/implocal";

        /// <summary>
        /// Indexed by month minus one: month 1 gives "Enero".
        /// </summary>
        internal static readonly string[] MonthNames = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };

        /// <summary>
        /// The database of the company the records are for; the current project's unless set.
        /// </summary>
        public string ConnectionString { get; set; } = PROCNASA.GLOBAL.CONFIG != null ? PROCNASA.GLOBAL.CONFIG.SystemConnectionString : "";

        /// <summary>
        /// The table of the files an import reads: one row per file.
        /// </summary>
        public static DataTable CreateValidatedFilesTable()
        {
            // Text columns are strings; dates, numbers and IsValid are typed, and
            // CreategMaestraObject casts them back.
            DataTable table = new DataTable("ValidatedFiles");
            foreach (string column in new[] { "FileName", "FullFileName", "UUID", "Serie", "Folio", "RFCEmisor", "RazonSocialEmisor", "RFCReceptor", "RazonSocialReceptor",
                "Moneda", "TipoComprobante", "FormaDePago", "MetodoDePago", "LugarExpedicion", "Origen", "Mes", "ResultMessage" })
            {
                table.Columns.Add(column, typeof(string));
            }
            table.Columns.Add("Version", typeof(double));
            table.Columns.Add("Fecha", typeof(DateTime));
            table.Columns.Add("FechaTimbrado", typeof(DateTime));
            table.Columns.Add("Anio", typeof(int));
            foreach (string column in new[] { "TipoCambio", "Subtotal", "Descuento", "Iva", "Total" })
            {
                table.Columns.Add(column, typeof(double));
            }
            table.Columns.Add("IsValid", typeof(int));
            table.Columns.Add("IdgMaestra", typeof(int));
            return table;
        }

        /// <summary>
        /// Reads the CFDI file into a new row of Table (the table of CreateValidatedFilesTable; a new
        /// one when null). Its month is the one of the date TipoFecha names ("Fecha de Timbrado" or
        /// the CFDI's own). The row is valid (IsValid 1) when the file is a stamped CFDI of the
        /// company; otherwise ResultMessage says why and the file is copied (moved with
        /// MoveToErrorPath) to ErrorPath. BitacoraInfo gets the log entry of the file.
        /// </summary>
        public DataRow GetXmlFileInfo(string TipoFecha, string FilePath, string ErrorPath, DataTable Table, ref CLS_BitacoraInfo BitacoraInfo, bool MoveToErrorPath)
        {
            // With a null Table, the new table is reachable only through the returned row's Table.
            DataTable table = Table ?? CreateValidatedFilesTable();
            DataRow row = table.NewRow();
            row["FileName"] = Path.GetFileName(FilePath);
            row["FullFileName"] = FilePath;
            // Set invalid first, so any exception below leaves the row invalid.
            row["IsValid"] = 0;
            BitacoraInfo = new CLS_BitacoraInfo { FileName = Path.GetFileName(FilePath), FullFileName = FilePath, Evento = "Importación", FechaImportacion = DateTime.Now, FechaDeEvento = DateTime.Now };
            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(ReadTextFile(FilePath, null));
                ReadComprobante(document.DocumentElement, row, TipoFecha);
                // Without a stamp, UUID is "" and the file is rejected.
                if (string.IsNullOrEmpty(Convert.ToString(row["UUID"])))
                    throw new Exception("El comprobante no tiene timbre fiscal digital.");
                // The company RFC is looked up for every file; with none configured, every file is
                // rejected.
                row["Origen"] = GetOrigen(document.DocumentElement, Convert.ToString(row["RFCEmisor"]), Convert.ToString(row["RFCReceptor"]), GetCompanyRfc());
                row["IsValid"] = 1;
                row["ResultMessage"] = "Documento válido";
            }
            catch (Exception ex)
            {
                // The row is still added, carrying the exception's message.
                row["ResultMessage"] = ex.Message;
                if (!string.IsNullOrEmpty(ErrorPath) && File.Exists(FilePath))
                {
                    // The original is deleted only when moving and when the copy is not the file
                    // itself, so a file already in ErrorPath is kept.
                    string copy = OrganizeFiles.CopyToDirectory(FilePath, ErrorPath, Path.GetFileName(FilePath), true);
                    if (MoveToErrorPath && copy != FilePath)
                        File.Delete(FilePath);
                }
            }
            // On failure before GetOrigen, Origen is DBNull and becomes "".
            BitacoraInfo.Origen = Convert.ToString(row["Origen"]);
            BitacoraInfo.Message = Convert.ToString(row["ResultMessage"]);
            table.Rows.Add(row);
            return row;
        }

        private static void ReadComprobante(XmlElement Comprobante, DataRow Row, string TipoFecha)
        {
            // Only the local name is checked, so any namespace or prefix passes.
            if (Comprobante == null || Comprobante.LocalName != "Comprobante")
                throw new Exception("El archivo no es un comprobante fiscal.");
            XmlElement emisor = Child(Comprobante, "Emisor");
            XmlElement receptor = Child(Comprobante, "Receptor");
            // The stamp is searched at any depth, within its namespace only.
            XmlElement timbre = Comprobante.GetElementsByTagName("TimbreFiscalDigital", NamespaceTimbre).OfType<XmlElement>().FirstOrDefault();
            Row["Version"] = ToDouble(Attribute(Comprobante, "Version"));
            Row["Serie"] = Attribute(Comprobante, "Serie");
            Row["Folio"] = Attribute(Comprobante, "Folio");
            Row["RFCEmisor"] = Attribute(emisor, "Rfc");
            Row["RazonSocialEmisor"] = Attribute(emisor, "Nombre");
            Row["RFCReceptor"] = Attribute(receptor, "Rfc");
            Row["RazonSocialReceptor"] = Attribute(receptor, "Nombre");
            Row["Moneda"] = Attribute(Comprobante, "Moneda");
            Row["TipoCambio"] = ToDouble(Attribute(Comprobante, "TipoCambio"));
            Row["TipoComprobante"] = Attribute(Comprobante, "TipoDeComprobante");
            // 3.3 spells it FormaPago, 3.2 FormaDePago; the same holds for MetodoPago.
            Row["FormaDePago"] = Attribute(Comprobante, "FormaPago") != "" ? Attribute(Comprobante, "FormaPago") : Attribute(Comprobante, "FormaDePago");
            Row["MetodoDePago"] = Attribute(Comprobante, "MetodoPago") != "" ? Attribute(Comprobante, "MetodoPago") : Attribute(Comprobante, "MetodoDePago");
            Row["LugarExpedicion"] = Attribute(Comprobante, "LugarExpedicion");
            Row["Subtotal"] = ToDouble(Attribute(Comprobante, "SubTotal"));
            Row["Descuento"] = ToDouble(Attribute(Comprobante, "Descuento"));
            Row["Total"] = ToDouble(Attribute(Comprobante, "Total"));
            Row["Iva"] = GetIva(Comprobante);
            // A missing or unparseable Fecha throws, so the file is rejected.
            DateTime fecha = DateTime.Parse(Attribute(Comprobante, "Fecha"), CultureInfo.InvariantCulture);
            Row["Fecha"] = fecha;
            // Upper-cased, so the stored UUID has one case whatever the file used.
            Row["UUID"] = timbre == null ? "" : timbre.GetAttribute("UUID").ToUpper();
            DateTime fechaTimbrado = timbre == null ? fecha : DateTime.Parse(timbre.GetAttribute("FechaTimbrado"), CultureInfo.InvariantCulture);
            Row["FechaTimbrado"] = fechaTimbrado;
            // Any TipoFecha other than "Fecha de Timbrado" uses the CFDI's own date.
            DateTime contable = TipoFecha == "Fecha de Timbrado" ? fechaTimbrado : fecha;
            Row["Anio"] = contable.Year;
            Row["Mes"] = MonthNames[contable.Month - 1];
        }

        /// <summary>
        /// Recibos de Nómina with a payroll complement; otherwise Clientes when the company issues
        /// it and Proveedores when it receives it.
        /// </summary>
        public static string GetOrigen(XmlElement Comprobante, string RFCEmisor, string RFCReceptor, string CompanyRfc)
        {
            // Payroll is checked first, so a payroll receipt the company issues is Recibos, not
            // Clientes.
            if (Comprobante.GetElementsByTagName("*").OfType<XmlElement>().Any(x => x.LocalName == "Nomina" && x.NamespaceURI.StartsWith("http://www.sat.gob.mx/nomina")))
                return OrigenRecibos;
            // Emisor is checked before Receptor, so a CFDI the company issues to itself is
            // Clientes.
            if (string.Equals(RFCEmisor, CompanyRfc, StringComparison.OrdinalIgnoreCase))
                return OrigenClientes;
            if (string.Equals(RFCReceptor, CompanyRfc, StringComparison.OrdinalIgnoreCase))
                return OrigenProveedores;
            // A CFDI of neither party throws, and its row is rejected.
            throw new Exception(string.Format("El comprobante no es de la empresa ({0}).", CompanyRfc));
        }

        private string GetCompanyRfc()
        {
            var company = new CLS_CompaniaBAL { ConnectionString = ConnectionString }.GetCompaniaInfo();
            if (company == null || string.IsNullOrEmpty(company.Rfc))
                throw new Exception("No tiene una empresa configurada.");
            return company.Rfc;
        }

        /// <summary>
        /// IVA (002, or IVA in CFDI 3.2) transferred by the whole comprobante.
        /// </summary>
        private static double GetIva(XmlElement Comprobante)
        {
            // Only the comprobante's own Impuestos, not the concepts' ones, so nothing is counted
            // twice. Child on null gives null, so a missing node yields 0.
            XmlElement impuestos = Child(Comprobante, "Impuestos");
            XmlElement traslados = Child(impuestos, "Traslados");
            if (traslados == null)
                return 0d;
            // Importe values that do not parse add 0.
            return traslados.ChildNodes.OfType<XmlElement>().Where(x => Attribute(x, "Impuesto") == "002" || Attribute(x, "Impuesto").ToUpper() == "IVA").Sum(x => ToDouble(Attribute(x, "Importe")));
        }

        /// <summary>
        /// The master record of the row (the CFDI's XML read from its file).
        /// </summary>
        public static CLS_gMaestraInfo CreategMaestraObject(DataRow Row)
        {
            // Uses the current project's database; 0 or DateTime.MinValue stand for empty typed
            // columns.
            return CreategMaestraObject(Row, PROCNASA.GLOBAL.CONFIG != null ? PROCNASA.GLOBAL.CONFIG.SystemConnectionString : "");
        }

        public static CLS_gMaestraInfo CreategMaestraObject(DataRow Row, string ConnectionString)
        {
            if (Row == null)
                return null;
            string fullFileName = Convert.ToString(Row["FullFileName"]);
            // The XML is read from the file now; a file gone by then gives "". Version 3.3 becomes
            // "3.3", the form CreategComprobanteObject compares against.
            return new CLS_gMaestraInfo
            {
                uuid = Convert.ToString(Row["UUID"]),
                Origen = Convert.ToString(Row["Origen"]),
                TipoComprobante = Convert.ToString(Row["TipoComprobante"]),
                VersionCFDI = Convert.ToString(Row["Version"], CultureInfo.InvariantCulture),
                Serie = Convert.ToString(Row["Serie"]),
                Folio = Convert.ToString(Row["Folio"]),
                FechaFacturacion = Row["Fecha"] is DBNull ? DateTime.MinValue : (DateTime)Row["Fecha"],
                FechaTimbrado = Row["FechaTimbrado"] is DBNull ? DateTime.MinValue : (DateTime)Row["FechaTimbrado"],
                Año = Row["Anio"] is DBNull ? 0 : (int)Row["Anio"],
                Mes = Convert.ToString(Row["Mes"]),
                RFCEmisor = Convert.ToString(Row["RFCEmisor"]),
                RazonSocialEmisor = Convert.ToString(Row["RazonSocialEmisor"]),
                RFCReceptor = Convert.ToString(Row["RFCReceptor"]),
                RazonSocialReceptor = Convert.ToString(Row["RazonSocialReceptor"]),
                Moneda = Convert.ToString(Row["Moneda"]),
                TipoDeCambio = ToDouble(Row["TipoCambio"]),
                Subtotal = ToDouble(Row["Subtotal"]),
                Descuento = ToDouble(Row["Descuento"]),
                Iva = ToDouble(Row["Iva"]),
                Total = ToDouble(Row["Total"]),
                FormaDePago = Convert.ToString(Row["FormaDePago"]),
                MetodoDePago = Convert.ToString(Row["MetodoDePago"]),
                LugarExpedicion = Convert.ToString(Row["LugarExpedicion"]),
                XML = File.Exists(fullFileName) ? File.ReadAllText(fullFileName) : string.Empty,
                IsValid = true,
                Informacion = "Documento Válido."
            };
        }

        /// <summary>
        /// The invoice record of the row's file, tied to the master row Id (CFDI 3.3 and 3.2; null for
        /// other versions).
        /// </summary>
        public static CLS_gComprobanteInfo CreategComprobanteObject(DataRow Row, int Id, string Version, string ConnectionString)
        {
            string fullFileName = Convert.ToString(Row["FullFileName"]);
            // A 3.2 file is read with the Cfd32 serializer; any other version goes to the other
            // overload.
            if (Version == "3.2")
            {
                CLS_gComprobanteInfo comprobante32 = CreategComprobanteObject(null, Cfd32.Comprobante.LoadFromFile(fullFileName), fullFileName);
                comprobante32.IdgMaestra = Id;
                return comprobante32;
            }
            return CreategComprobanteObject(fullFileName, Id, Version);
        }

        /// <summary>
        /// The taxes withheld by the whole comprobante of the row's file.
        /// </summary>
        public static List<CLS_gRetencionesInfo> ImpuestosRetencionesComprobante(DataRow Row, int IdgMaestra, string Version)
        {
            // Only the comprobante-level Retenciones; the file is read again on each call.
            return GetImpuestos(Row, "Retenciones").Select(x => new CLS_gRetencionesInfo
            {
                IdgMaestra = IdgMaestra,
                Impuesto = Attribute(x, "Impuesto"),
                Importe = ToDecimal(Attribute(x, "Importe"))
            }).ToList();
        }

        /// <summary>
        /// The taxes transferred by the whole comprobante of the row's file.
        /// </summary>
        public static List<CLS_gTrasladosInfo> ImpuestosTrasladosComprobante(DataRow Row, int IdgMaestra, string Version)
        {
            // 3.3 gives TasaOCuota, 3.2 gives Tasa; an absent or unparseable one is 0.
            return GetImpuestos(Row, "Traslados").Select(x => new CLS_gTrasladosInfo
            {
                IdgMaestra = IdgMaestra,
                Impuesto = Attribute(x, "Impuesto"),
                TipoFactor = Attribute(x, "TipoFactor"),
                TasaOCuota = ToDecimal(Attribute(x, "TasaOCuota") != "" ? Attribute(x, "TasaOCuota") : Attribute(x, "Tasa")),
                Importe = ToDecimal(Attribute(x, "Importe"))
            }).ToList();
        }

        private static IEnumerable<XmlElement> GetImpuestos(DataRow Row, string Kind)
        {
            XmlDocument document = new XmlDocument();
            document.Load(Convert.ToString(Row["FullFileName"]));
            // A missing Impuestos or list gives an empty sequence.
            XmlElement list = Child(Child(document.DocumentElement, "Impuestos"), Kind);
            return list == null ? Enumerable.Empty<XmlElement>() : list.ChildNodes.OfType<XmlElement>();
        }

        public List<CLS_gTrasladosInfo> GetTrasladosLocales32(int IdgMaestra, Cfd32.Comprobante Comprobante)
        {
            // A 3.2 file without a complement passes null, which GetImpuestosLocales treats as
            // empty.
            return GetTrasladosLocales(IdgMaestra, Comprobante.Complemento == null ? null : Comprobante.Complemento.Any);
        }

        public List<CLS_gTrasladosInfo> GetTrasladosLocales33(int IdgMaestra, EntityObjects.cfdv3_3.Comprobante Comprobante)
        {
            return GetTrasladosLocales(IdgMaestra, GetComplementos(Comprobante));
        }

        public List<CLS_gRetencionesInfo> GetRetencionesLocales33(int IdgMaestra, EntityObjects.cfdv3_3.Comprobante Comprobante)
        {
            return GetImpuestosLocales(GetComplementos(Comprobante), "RetencionesLocales").Select(x => new CLS_gRetencionesInfo
            {
                IdgMaestra = IdgMaestra,
                Impuesto = x.GetAttribute("ImpLocRetenido"),
                TasaOCuota = ToDecimal(x.GetAttribute("TasadeRetencion")),
                Importe = ToDecimal(x.GetAttribute("Importe")),
                Local = true
            }).ToList();
        }

        private static List<CLS_gTrasladosInfo> GetTrasladosLocales(int IdgMaestra, IEnumerable<XmlElement> Complementos)
        {
            // Local transfers carry no TipoFactor in the XML, so "Tasa" is fixed.
            return GetImpuestosLocales(Complementos, "TrasladosLocales").Select(x => new CLS_gTrasladosInfo
            {
                IdgMaestra = IdgMaestra,
                Impuesto = x.GetAttribute("ImpLocTrasladado"),
                TipoFactor = "Tasa",
                TasaOCuota = ToDecimal(x.GetAttribute("TasadeTraslado")),
                Importe = ToDecimal(x.GetAttribute("Importe")),
                Local = true
            }).ToList();
        }

        private static IEnumerable<XmlElement> GetImpuestosLocales(IEnumerable<XmlElement> Complementos, string Kind)
        {
            // The namespace must equal the implocal one exactly; the child is matched by local
            // name.
            return (Complementos ?? Enumerable.Empty<XmlElement>())
                .Where(x => x.LocalName == "ImpuestosLocales" && x.NamespaceURI == NamespaceImpLocal)
                .SelectMany(x => x.ChildNodes.OfType<XmlElement>().Where(y => y.LocalName == Kind));
        }

        private static IEnumerable<XmlElement> GetComplementos(EntityObjects.cfdv3_3.Comprobante Comprobante)
        {
            return Comprobante.Complemento == null || Comprobante.Complemento.Any == null ? Enumerable.Empty<XmlElement>() : Comprobante.Complemento.Any;
        }

        private static XmlElement Child(XmlElement Parent, string Name)
        {
            // Returns the first direct child with that local name, in any namespace.
            return Parent == null ? null : Parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == Name);
        }

        /// <summary>
        /// The attribute in either of the SAT's spellings (Version in 3.3, version in 3.2); empty when
        /// absent.
        /// </summary>
        private static string Attribute(XmlElement Element, string Name)
        {
            if (Element == null)
                return "";
            if (Element.HasAttribute(Name))
                return Element.GetAttribute(Name);
            // E.g. "Rfc" falls back to "rfc". Name must not be empty.
            string lower = char.ToLower(Name[0]) + Name.Substring(1);
            return Element.HasAttribute(lower) ? Element.GetAttribute(lower) : "";
        }

        private static double ToDouble(object Value)
        {
            double result;
            // null, DBNull and unparseable values give 0. NumberStyles.Any accepts thousands
            // separators, so "1,234.50" gives 1234.5.
            return Value != null && !(Value is DBNull) && double.TryParse(Convert.ToString(Value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out result) ? result : 0d;
        }

        private static decimal ToDecimal(string Value)
        {
            decimal result;
            return decimal.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out result) ? result : 0m;
        }
    }
}

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ReaderCFDI.Entity;

namespace ReaderCFDI.Reader
{
    /// <summary>
    /// Reads a CFDI (versions 3.2, 3.3 and 4.0): the Comprobante's attributes, its Emisor and
    /// Receptor, and the TimbreFiscalDigital of its Complemento. Elements are matched by local
    /// name, so any of the SAT's namespaces for them is read.
    /// </summary>
    public class CfdiReader
    {
        /// <summary>
        /// Throws when the file is not a CFDI or has no stamp (UUID).
        /// </summary>
        public CfdiDto Read(string FileName)
        {
            // ReadAllText honours a byte order mark and otherwise reads UTF-8.
            string Xml = File.ReadAllText(FileName);
            return ReadXml(Xml);
        }

        public CfdiDto ReadXml(string Xml)
        {
            // Malformed XML throws from Parse before the root check.
            XElement Comprobante = XDocument.Parse(Xml).Root;
            if (Comprobante == null || Comprobante.Name.LocalName != "Comprobante")
            {
                throw new FormatException("El archivo no es un CFDI.");
            }
            // A missing Emisor or Receptor gives null here. Attribute then returns empty, so its
            // RFC and name come out empty rather than throwing.
            XElement Emisor = Child(Comprobante, "Emisor");
            XElement Receptor = Child(Comprobante, "Receptor");
            // Searched at any depth; the first stamp in document order is used.
            XElement Timbre = Comprobante.Descendants().FirstOrDefault(x => x.Name.LocalName == "TimbreFiscalDigital");
            string Uuid = Attribute(Timbre, "UUID");
            if (string.IsNullOrWhiteSpace(Uuid))
            {
                throw new FormatException("El CFDI no tiene timbre fiscal (UUID).");
            }
            return new CfdiDto
            {
                Uuid = Uuid.Trim().ToUpperInvariant(),
                Version = Attribute(Comprobante, "Version", "version"),
                Serie = Attribute(Comprobante, "Serie", "serie"),
                Folio = Attribute(Comprobante, "Folio", "folio"),
                Fecha = ToDate(Attribute(Comprobante, "Fecha", "fecha")),
                FechaTimbrado = ToDate(Attribute(Timbre, "FechaTimbrado")),
                RfcEmisor = Attribute(Emisor, "Rfc", "rfc").Trim().ToUpperInvariant(),
                NombreEmisor = Attribute(Emisor, "Nombre", "nombre"),
                RfcReceptor = Attribute(Receptor, "Rfc", "rfc").Trim().ToUpperInvariant(),
                NombreReceptor = Attribute(Receptor, "Nombre", "nombre"),
                TipoDeComprobante = ToVoucherType(Attribute(Comprobante, "TipoDeComprobante", "tipoDeComprobante")),
                Moneda = Attribute(Comprobante, "Moneda", "moneda"),
                TipoCambio = ToDecimal(Attribute(Comprobante, "TipoCambio", "tipoCambio"), 1m),
                SubTotal = ToDecimal(Attribute(Comprobante, "SubTotal", "subTotal"), 0m),
                Total = ToDecimal(Attribute(Comprobante, "Total", "total"), 0m),
                Xml = Xml
            };
        }

        private static XElement Child(XElement Parent, string LocalName)
        {
            return Parent.Elements().FirstOrDefault(x => x.Name.LocalName == LocalName);
        }

        private static string Attribute(XElement Element, params string[] Names)
        {
            // Never returns null, so the Trim calls above need no check.
            if (Element == null) return string.Empty;
            foreach (string Name in Names)
            {
                XAttribute Value = Element.Attribute(Name);
                if (Value != null) return Value.Value;
            }
            return string.Empty;
        }

        private static DateTime ToDate(string Value)
        {
            DateTime Date;
            // Invariant culture, so parsing does not change with the machine's settings. An empty
            // or unreadable value becomes DateTime.MinValue.
            return DateTime.TryParse(Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out Date) ? Date : DateTime.MinValue;
        }

        private static decimal ToDecimal(string Value, decimal Default)
        {
            decimal Number;
            // NumberStyles.Number accepts a sign, thousands separators and a point but no
            // exponent. "1,234.50" gives 1234.50, while "1E3" falls back to the default (1 for
            // TipoCambio, 0 for the totals).
            return decimal.TryParse(Value, NumberStyles.Number, CultureInfo.InvariantCulture, out Number) ? Number : Default;
        }

        /// <summary>
        /// Version 3.2 writes the type in words (ingreso, egreso, traslado); later versions by its
        /// letter.
        /// </summary>
        private static string ToVoucherType(string Value)
        {
            switch ((Value ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "ingreso": return "I";
                case "egreso": return "E";
                case "traslado": return "T";
                // Any other value passes through trimmed and upper-cased: "i " becomes "I".
                default: return (Value ?? string.Empty).Trim().ToUpperInvariant();
            }
        }
    }
}

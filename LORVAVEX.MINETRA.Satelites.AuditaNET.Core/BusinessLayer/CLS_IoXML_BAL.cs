/*
 * Reads one stamped CFDI file into a master record (CLS_gMaestraInfo) for the import, keeping the
 * file's taxes and payroll tables for later calls. IsValid checks the file and stores its path and
 * version. It also clears the tax lists and the payroll DataSet. GetXMLInfo runs IsValid, then
 * deserializes the file with the 3.2 or 3.3 serializer and fills the record, appending taxes to
 * the kept lists. SetTimbreYOrigen then adds the stamp data and decides whether the CFDI comes
 * from clients, suppliers or payroll. The tax getters and GetPagos only read what the last IsValid
 * and GetXMLInfo left, so they must be called after them and before the next file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess.Importacion;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using Cfd32 = CFDlibSerializer.Entities.Cfd32;
using cfdv3_3 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Reading of a CFDI file for AuditaNET: IsValid checks the file, GetXMLInfo (3.2) or
    /// GetXMLInfo3_3 fill the master record and keep its taxes; GetPagos reads its payments.
    /// FacturakInfo is the company the CFDI must belong to (as issuer or receiver).
    /// </summary>
    public class CLS_IoXML_BAL : CLS_IoXMLBAL
    {
        /// <summary>
        /// Indexed by month minus one: a billing date in March (Month 3) reads index 2, "Marzo".
        /// </summary>
        private static readonly string[] Meses = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };

        /// <summary>
        /// Path of the file last passed to IsValid, even when it failed; SetTimbreYOrigen reads it
        /// into the payroll DataSet and GetPagos reads its payments.
        /// </summary>
        private string FullFileName;
        /// <summary>
        /// Version attribute of the last file checked; it picks the deserializer in GetXMLInfo and
        /// decides whether GetPagos returns anything.
        /// </summary>
        private string Version;
        /// <summary>
        /// Only IsValid empties these lists; calling GetXMLInfo3_3, GetXMLInfo (3.2) or
        /// SetTrasladosLocales33 directly on another file appends to what is already here.
        /// </summary>
        private readonly List<CLS_ImpuestosTrasladosInfo> Traslados = new List<CLS_ImpuestosTrasladosInfo>();
        private readonly List<CLS_ImpuestosRetencionesInfo> Retenciones = new List<CLS_ImpuestosRetencionesInfo>();

        /// <summary>
        /// With no RFC here, IsValid accepts any stamped CFDI, but SetTimbreYOrigen then compares
        /// against an empty RFC and throws unless the issuer or receiver RFC is empty.
        /// </summary>
        public CLS_CompaniaInfo FacturakInfo { get; set; }

        /// <summary>
        /// The file read as a DataSet, for a payroll CFDI (its Nomina tables); null for any other.
        /// </summary>
        public DataSet ActualDataSet { get; private set; }

        /// <summary>
        /// True when the file is a stamped CFDI 3.2 or 3.3 (the versions the import reads) whose
        /// issuer or receiver is the company (when FacturakInfo gives an RFC). The file is kept for
        /// GetPagos.
        /// </summary>
        public bool IsValid(string FullFileName)
        {
            // Reset before any early return, so a rejected file leaves no taxes or payroll tables
            // from the previous one.
            this.FullFileName = FullFileName;
            Traslados.Clear();
            Retenciones.Clear();
            ActualDataSet = null;
            if (string.IsNullOrEmpty(FullFileName) || !File.Exists(FullFileName))
                return false;

            XmlDocument Document = new XmlDocument();
            try
            {
                // Only malformed XML is turned into false; other errors from loading the file are
                // not caught here.
                Document.Load(FullFileName);
            }
            catch (XmlException)
            {
                return false;
            }

            XmlElement Root = Document.DocumentElement;
            // Both the local name and the namespace must match, so a Comprobante in any other
            // namespace is rejected.
            if (Root.LocalName != "Comprobante" || Root.NamespaceURI != cfdv3_3.Comprobante.CfdNamespace)
                return false;
            // A 3.3 CFDI spells the attribute "Version" and a 3.2 one "version"; when neither is
            // present GetAttribute gives an empty string, which the next check rejects.
            Version = Root.HasAttribute("Version") ? Root.GetAttribute("Version") : Root.GetAttribute("version");
            if (Version != "3.2" && Version != "3.3")
                return false;

            // Searched at any depth under the root by its namespace; only the first stamp found is
            // checked for a UUID.
            XmlElement Timbre = Root.GetElementsByTagName("TimbreFiscalDigital", "http://www.sat.gob.mx/TimbreFiscalDigital").OfType<XmlElement>().FirstOrDefault();
            if (Timbre == null || string.IsNullOrWhiteSpace(Timbre.GetAttribute("UUID")))
                return false;

            if (FacturakInfo != null && !string.IsNullOrWhiteSpace(FacturakInfo.Rfc))
            {
                // Both sides are trimmed and upper-cased, so " abc " in the company matches an
                // issuer RFC written "ABC".
                string Rfc = FacturakInfo.Rfc.Trim().ToUpper();
                return GetRfc(Root, "Emisor") == Rfc || GetRfc(Root, "Receptor") == Rfc;
            }
            return true;
        }

        private static string GetRfc(XmlElement Root, string Node)
        {
            // Only direct children of Comprobante are searched, by local name; the first match is
            // used, and a missing node gives an empty RFC that never matches.
            XmlElement Element = Root.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == Node);
            return Element == null ? string.Empty : (Element.HasAttribute("Rfc") ? Element.GetAttribute("Rfc") : Element.GetAttribute("rfc")).Trim().ToUpper();
        }

        /// <summary>
        /// The master record of a CFDI file (3.2 or 3.3, of the company when FacturakInfo is
        /// given): its XML and what GetXMLInfo3_3 or GetXMLInfo read; null when the file is no
        /// CFDI the import reads.
        /// </summary>
        public CLS_gMaestraInfo GetXMLInfo(string FullFileName, ref CLS_BitacoraInfo BitacoraInfo)
        {
            // The caller always gets a log entry back through the ref, even when the file is
            // rejected and null is returned.
            if (BitacoraInfo == null)
                BitacoraInfo = new CLS_BitacoraInfo();
            if (!IsValid(FullFileName))
                return null;
            // The raw text is kept in the record before the file is deserialized again by the
            // version's serializer.
            CLS_gMaestraInfo gMaestraInfo = new CLS_gMaestraInfo { XML = ReadTextFile(FullFileName, null) };
            return Version == "3.3" ? GetXMLInfo3_3(gMaestraInfo, cfdv3_3.Comprobante.LoadFromFile(FullFileName), BitacoraInfo)
                : GetXMLInfo(gMaestraInfo, Cfd32.Comprobante.LoadFromFile(FullFileName), BitacoraInfo);
        }

        /// <summary>
        /// Fills the master record from a CFDI 3.3 and keeps its transferred and withheld taxes.
        /// </summary>
        public CLS_gMaestraInfo GetXMLInfo3_3(CLS_gMaestraInfo gMaestraInfo, cfdv3_3.Comprobante Comprobante, CLS_BitacoraInfo BitacoraInfo)
        {
            gMaestraInfo.VersionCFDI = Comprobante.Version;
            gMaestraInfo.TipoComprobante = new CLS_LoaderDataSet().GetTipoComprobante(Comprobante.TipoDeComprobante.ToString());
            gMaestraInfo.Serie = Comprobante.Serie;
            gMaestraInfo.Folio = Comprobante.Folio;
            gMaestraInfo.FechaFacturacion = Comprobante.Fecha;
            gMaestraInfo.RFCEmisor = Comprobante.Emisor.Rfc;
            gMaestraInfo.RazonSocialEmisor = Comprobante.Emisor.Nombre;
            gMaestraInfo.RFCReceptor = Comprobante.Receptor.Rfc;
            gMaestraInfo.RazonSocialReceptor = Comprobante.Receptor.Nombre;
            gMaestraInfo.Moneda = Comprobante.Moneda;
            gMaestraInfo.TipoDeCambio = Convert.ToDouble(Comprobante.TipoCambio);
            gMaestraInfo.Subtotal = Convert.ToDouble(Comprobante.SubTotal);
            gMaestraInfo.Descuento = Convert.ToDouble(Comprobante.Descuento);
            gMaestraInfo.Total = Convert.ToDouble(Comprobante.Total);
            gMaestraInfo.FormaDePago = Comprobante.FormaPago;
            gMaestraInfo.MetodoDePago = Comprobante.MetodoPago;
            gMaestraInfo.LugarExpedicion = Comprobante.LugarExpedicion;
            // Code "002" is IVA in the 3.3 tax catalogue (GetImpuesto maps it the same way); only
            // transferred taxes count toward Iva, not withheld ones.
            gMaestraInfo.Iva = Convert.ToDouble(Comprobante.Impuestos.Traslados.Where(t => t.Impuesto == "002").Sum(t => t.Importe));
            // Kept under the names GetImpuesto gives, so 3.3 taxes are listed as "ISR", "IVA" or
            // "IEPS" like the 3.2 ones.
            foreach (cfdv3_3.ComprobanteImpuestosTraslado Traslado in Comprobante.Impuestos.Traslados)
                Traslados.Add(new CLS_ImpuestosTrasladosInfo { Impuesto = GetImpuesto(Traslado.Impuesto), TipoFactor = Traslado.TipoFactor, Tasa = Traslado.TasaOCuota, Importe = Traslado.Importe });
            foreach (cfdv3_3.ComprobanteImpuestosRetencion Retencion in Comprobante.Impuestos.Retenciones)
                Retenciones.Add(new CLS_ImpuestosRetencionesInfo { Impuesto = GetImpuesto(Retencion.Impuesto), Importe = Retencion.Importe });
            // A CFDI with no Complemento passes null here, and SetTimbreYOrigen then throws for
            // the missing stamp.
            return SetTimbreYOrigen(gMaestraInfo, Comprobante.Complemento?.Any, BitacoraInfo);
        }

        /// <summary>
        /// Fills the master record from a CFDI 3.2 and keeps its transferred and withheld taxes.
        /// </summary>
        public CLS_gMaestraInfo GetXMLInfo(CLS_gMaestraInfo gMaestraInfo, Cfd32.Comprobante Comprobante, CLS_BitacoraInfo BitacoraInfo)
        {
            gMaestraInfo.VersionCFDI = Comprobante.version;
            gMaestraInfo.TipoComprobante = new CLS_LoaderDataSet().GetTipoComprobante(Comprobante.tipoDeComprobante);
            gMaestraInfo.Serie = Comprobante.serie;
            gMaestraInfo.Folio = Comprobante.folio;
            gMaestraInfo.FechaFacturacion = Comprobante.fecha;
            gMaestraInfo.RFCEmisor = Comprobante.Emisor?.rfc;
            gMaestraInfo.RazonSocialEmisor = Comprobante.Emisor?.nombre;
            gMaestraInfo.RFCReceptor = Comprobante.Receptor?.rfc;
            gMaestraInfo.RazonSocialReceptor = Comprobante.Receptor?.nombre;
            gMaestraInfo.Moneda = Comprobante.Moneda;
            double TipoCambio;
            // In 3.2 the exchange rate is text and optional; it is parsed with the invariant
            // culture, so "17.50" gives 17.5 and an absent or unreadable value gives 0.
            gMaestraInfo.TipoDeCambio = double.TryParse(Comprobante.TipoCambio, NumberStyles.Any, CultureInfo.InvariantCulture, out TipoCambio) ? TipoCambio : 0;
            gMaestraInfo.Subtotal = Convert.ToDouble(Comprobante.subTotal);
            gMaestraInfo.Descuento = Convert.ToDouble(Comprobante.descuento);
            gMaestraInfo.Total = Convert.ToDouble(Comprobante.total);
            gMaestraInfo.FormaDePago = Comprobante.formaDePago;
            gMaestraInfo.MetodoDePago = Comprobante.metodoDePago;
            gMaestraInfo.LugarExpedicion = Comprobante.LugarExpedicion;
            // A 3.2 CFDI may lack Impuestos; the empty list then makes Iva 0 and adds no taxes
            // instead of failing.
            List<Cfd32.ComprobanteImpuestosTraslado> Traslados32 = Comprobante.Impuestos?.Traslados ?? new List<Cfd32.ComprobanteImpuestosTraslado>();
            gMaestraInfo.Iva = Convert.ToDouble(Traslados32.Where(t => t.impuesto == "IVA").Sum(t => t.importe));
            foreach (Cfd32.ComprobanteImpuestosTraslado Traslado in Traslados32)
                Traslados.Add(new CLS_ImpuestosTrasladosInfo { Impuesto = Traslado.impuesto, TipoFactor = "Tasa", Tasa = Traslado.tasa, Importe = Traslado.importe });
            foreach (Cfd32.ComprobanteImpuestosRetencion Retencion in Comprobante.Impuestos?.Retenciones ?? new List<Cfd32.ComprobanteImpuestosRetencion>())
                Retenciones.Add(new CLS_ImpuestosRetencionesInfo { Impuesto = Retencion.impuesto, Importe = Retencion.importe });
            return SetTimbreYOrigen(gMaestraInfo, Comprobante.Complemento?.Any, BitacoraInfo);
        }

        /// <summary>
        /// UUID and stamp date from the TimbreFiscalDigital, month and year of the billing date, and
        /// the origin: a payroll complement makes it Recibos de Nómina (issued by the company), else
        /// Clientes when the company issues it, Proveedores when it receives it; a CFDI of another
        /// company throws.
        /// </summary>
        private CLS_gMaestraInfo SetTimbreYOrigen(CLS_gMaestraInfo gMaestraInfo, List<XmlElement> Complementos, CLS_BitacoraInfo BitacoraInfo)
        {
            // The stamp is taken from the complement elements the serializer read, not from
            // IsValid's document search.
            Complementos = Complementos ?? new List<XmlElement>();
            XmlElement Timbre = Complementos.FirstOrDefault(x => x.LocalName == "TimbreFiscalDigital");
            if (Timbre == null)
                throw new Exception("El comprobante no tiene timbre fiscal digital.");
            gMaestraInfo.uuid = Timbre.GetAttribute("UUID").ToUpper();
            gMaestraInfo.FechaTimbrado = DateTime.Parse(Timbre.GetAttribute("FechaTimbrado"), CultureInfo.InvariantCulture);
            // Month and year come from the billing date, not the stamp date.
            gMaestraInfo.Mes = Meses[gMaestraInfo.FechaFacturacion.Month - 1];
            gMaestraInfo.Año = gMaestraInfo.FechaFacturacion.Year;

            string Rfc = FacturakInfo == null ? string.Empty : (FacturakInfo.Rfc ?? string.Empty).Trim().ToUpper();
            string Emisor = (gMaestraInfo.RFCEmisor ?? string.Empty).Trim().ToUpper();
            string Receptor = (gMaestraInfo.RFCReceptor ?? string.Empty).Trim().ToUpper();
            // Payroll is checked first, so a payroll CFDI the company issued becomes "Recibos de
            // Nómina" rather than "Clientes", and one it merely received throws.
            if (Complementos.Exists(x => x.LocalName == "Nomina"))
            {
                if (Emisor != Rfc)
                    throw new Exception("El comprobante no pertenece a esta empresa");
                gMaestraInfo.Origen = "Recibos de Nómina";
                // The whole file is read into a DataSet to reach its Nomina tables; for any other
                // origin ActualDataSet stays null from IsValid.
                ActualDataSet = new DataSet();
                ActualDataSet.ReadXml(FullFileName);
            }
            else if (Emisor == Rfc)
                gMaestraInfo.Origen = "Clientes";
            else if (Receptor == Rfc)
                gMaestraInfo.Origen = "Proveedores";
            else
                throw new Exception("El comprobante no pertenece a esta empresa");

            gMaestraInfo.IsValid = true;
            // Only reached for a CFDI that belongs to the company, so a thrown exception leaves
            // the log entry's origin and file name unset.
            if (BitacoraInfo != null)
            {
                BitacoraInfo.Origen = gMaestraInfo.Origen;
                BitacoraInfo.FullFileName = FullFileName;
                BitacoraInfo.FileName = Path.GetFileName(FullFileName);
            }
            return gMaestraInfo;
        }

        /// <summary>
        /// Codes outside the three known ones pass through unchanged.
        /// </summary>
        private static string GetImpuesto(string Clave)
        {
            switch (Clave)
            {
                case "001": return "ISR";
                case "002": return "IVA";
                case "003": return "IEPS";
                default: return Clave;
            }
        }

        /// <summary>
        /// Adds the local transferred taxes (implocal:TrasladosLocales) of a CFDI 3.3 to its
        /// transferred taxes, named by their local tax, at their rate as the federal ones keep theirs
        /// (TasadeTraslado 3.00, a percentage, as 0.03).
        /// </summary>
        public void SetTrasladosLocales33(cfdv3_3.Comprobante Comprobante)
        {
            // Not called by GetXMLInfo3_3; it must be called after it for the same file so the
            // local taxes join that file's list.
            foreach (XmlElement ImpuestosLocales in (Comprobante.Complemento?.Any ?? new List<XmlElement>()).Where(x => x.LocalName == "ImpuestosLocales"))
            {
                foreach (XmlElement Traslado in ImpuestosLocales.ChildNodes.OfType<XmlElement>().Where(x => x.LocalName == "TrasladosLocales"))
                {
                    // TasadeTraslado is a percentage, so "3.00" becomes 0.03; a missing attribute
                    // gives an empty string, which decimal.Parse rejects with an exception.
                    Traslados.Add(new CLS_ImpuestosTrasladosInfo
                    {
                        Impuesto = Traslado.GetAttribute("ImpLocTrasladado"),
                        TipoFactor = "Tasa",
                        Tasa = decimal.Parse(Traslado.GetAttribute("TasadeTraslado"), CultureInfo.InvariantCulture) / 100,
                        Importe = decimal.Parse(Traslado.GetAttribute("Importe"), CultureInfo.InvariantCulture)
                    });
                }
            }
        }

        /// <summary>
        /// Returns a copy, so changes by the caller do not alter the kept list.
        /// </summary>
        public List<CLS_ImpuestosTrasladosInfo> GetImpuestosTrasladados()
        {
            return Traslados.ToList();
        }

        public List<CLS_ImpuestosRetencionesInfo> GetImpuestosRetenidos()
        {
            return Retenciones.ToList();
        }

        /// <summary>
        /// The payments (payments complement 1.0) of the CFDI 3.3 last checked; a CFDI 3.2 has none.
        /// </summary>
        public List<CLS_Pago> GetPagos()
        {
            // Version is the one stored by the last IsValid, so a rejected or 3.2 file gives an
            // empty list.
            if (Version != "3.3")
                return new List<CLS_Pago>();
            return new CLS_gMaestraDAL().GetPagosG(FullFileName);
        }
    }
}

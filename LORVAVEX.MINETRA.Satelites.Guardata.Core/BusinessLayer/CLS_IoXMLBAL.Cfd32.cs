using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using Cfd32 = CFDlibSerializer.Entities.Cfd32;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// Reading of CFDI 3.2 files into the invoice record, and the lodging tax (ISH) of the local
    /// taxes complement.
    /// </summary>
    public partial class CLS_IoXMLBAL
    {
        /// <summary>
        /// Builds the invoice record of a CFDI 3.2: header and totals from the comprobante, the
        /// stamp from its TimbreFiscalDigital, one detail line per concept. A null gComprobanteInfo
        /// gets a new record; otherwise the passed record is filled in place (its detail lines are
        /// replaced) and returned. Iva is the first transferred IVA. Without a stamp it throws.
        /// </summary>
        public static CLS_gComprobanteInfo CreategComprobanteObject(CLS_gComprobanteInfo gComprobanteInfo, Cfd32.Comprobante Comprobante, string FullFileName)
        {
            XmlElement Timbre = Comprobante.Complemento?.Any?.FirstOrDefault(x => x.LocalName == "TimbreFiscalDigital");
            if (Timbre == null)
                throw new Exception(string.Format("El comprobante {0} no tiene timbre fiscal digital.", FullFileName));

            if (gComprobanteInfo == null)
                gComprobanteInfo = new CLS_gComprobanteInfo();

            gComprobanteInfo.Serie = Comprobante.serie;
            gComprobanteInfo.Folio = Comprobante.folio;
            gComprobanteInfo.InvoiceDate = Comprobante.fecha;
            gComprobanteInfo.FormaDePago = Comprobante.formaDePago;
            gComprobanteInfo.CondicionesDePago = Comprobante.condicionesDePago;
            gComprobanteInfo.EmisorRFC = Comprobante.Emisor?.rfc;
            gComprobanteInfo.EmisorRazonSocial = Comprobante.Emisor?.nombre;
            gComprobanteInfo.ReceptorRFC = Comprobante.Receptor?.rfc;
            gComprobanteInfo.ReceptorRazonSocial = Comprobante.Receptor?.nombre;
            gComprobanteInfo.Subtotal = Convert.ToDouble(Comprobante.subTotal);
            gComprobanteInfo.Descuento = Convert.ToDouble(Comprobante.descuento);
            gComprobanteInfo.Total = Convert.ToDouble(Comprobante.total);
            Cfd32.ComprobanteImpuestosTraslado Iva = Comprobante.Impuestos?.Traslados?.FirstOrDefault(t => t.impuesto == "IVA");
            if (Iva != null)
                gComprobanteInfo.Iva = Convert.ToDouble(Iva.importe);

            gComprobanteInfo.UUID = Timbre.GetAttribute("UUID");
            gComprobanteInfo.FechaTimbrado = DateTime.Parse(Timbre.GetAttribute("FechaTimbrado"), CultureInfo.InvariantCulture);
            gComprobanteInfo.NoCertificadoSAT = Timbre.GetAttribute("noCertificadoSAT");
            gComprobanteInfo.SelloCFD = Timbre.GetAttribute("selloCFD");
            gComprobanteInfo.SelloSAT = Timbre.GetAttribute("selloSAT");

            gComprobanteInfo.Detalle = (Comprobante.Conceptos ?? new List<Cfd32.ComprobanteConcepto>()).Select(Concepto => new CLS_gComprobanteDetalleInfo
            {
                NoIdentificacion = Concepto.noIdentificacion,
                Cantidad = Convert.ToDouble(Concepto.cantidad),
                Unidad = Concepto.unidad,
                Descripcion = Concepto.descripcion,
                valorUnitario = Convert.ToDouble(Concepto.valorUnitario),
                Importe = Convert.ToDouble(Concepto.importe)
            }).ToList();
            return gComprobanteInfo;
        }

        /// <summary>
        /// Lodging tax of a CFDI 3.2: rate and amount of the ISH transfer of its local taxes
        /// complement (implocal:TrasladosLocales); left as they are when it has none.
        /// </summary>
        public void SetImpuestoISH(ref CLS_gMaestraInfo gMaestraInfo, Cfd32.Comprobante Comprobante)
        {
            SetImpuestoISH(ref gMaestraInfo, Comprobante.Complemento?.Any);
        }

        /// <summary>
        /// The same for a CFDI 3.3.
        /// </summary>
        public void SetImpuestoISH(ref CLS_gMaestraInfo gMaestraInfo, EntityObjects.cfdv3_3.Comprobante Comprobante)
        {
            SetImpuestoISH(ref gMaestraInfo, Comprobante.Complemento?.Any);
        }

        private static void SetImpuestoISH(ref CLS_gMaestraInfo gMaestraInfo, List<XmlElement> Complementos)
        {
            foreach (XmlElement ImpuestosLocales in (Complementos ?? new List<XmlElement>()).Where(x => x.LocalName == "ImpuestosLocales"))
            {
                foreach (XmlElement Traslado in ImpuestosLocales.ChildNodes.OfType<XmlElement>().Where(x => x.LocalName == "TrasladosLocales"))
                {
                    if (Traslado.GetAttribute("ImpLocTrasladado").Trim().ToUpper() == "ISH")
                    {
                        gMaestraInfo.ISHPorcentaje = double.Parse(Traslado.GetAttribute("TasadeTraslado"), CultureInfo.InvariantCulture);
                        gMaestraInfo.ISHImporte = double.Parse(Traslado.GetAttribute("Importe"), CultureInfo.InvariantCulture);
                    }
                }
            }
        }
    }
}

/*
 * Part of CfdiComplementForm that reads values from stored invoice XML for import: total discounts
 * from version 3.3 and 3.2 vouchers, an order number from an addenda, and a meal voucher
 * complement with its detail rows. None of these methods share state; each works only on its
 * arguments. The two XML readers take CLS_gMaestraInfo, parse its XML text and return null instead
 * of throwing when the text cannot be parsed or the expected data is absent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.FileIO;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    public partial class CfdiComplementForm : ComprobanteImportForm2
    {
        /// <summary>
        /// Returns the header Descuento, or, when that is zero, the sum of the positive Descuento
        /// values of the Conceptos. Example: header 0, concepts 10.5, -2 and 3 give 13.5, because
        /// the -2 is skipped. A non-zero header is returned as is and the concepts are never read.
        /// </summary>
        private decimal GetDescuento33(LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3.Comprobante Comprobante)
        {
            // The sum is kept as a double and turned back into a decimal at the end, so amounts
            // pass through binary floating point.
            double Descuento = Convert.ToDouble(Comprobante.Descuento);
            if (Descuento == 0d)
            {
                int Ultimo = Comprobante.Conceptos.Count - 1;
                for (int i = 0; i <= Ultimo; i++)
                {
                    Descuento += Comprobante.Conceptos[i].Descuento > 0m ? Convert.ToDouble(Comprobante.Conceptos[i].Descuento) : 0d;
                }
            }

            return new decimal(Descuento);
        }

        private decimal GetDescuento32(CFDlibSerializer.Entities.Cfd32.Comprobante Comprobante)
        {
            // Unlike GetDescuento33, the concepts are never summed; a zero header discount stays
            // zero.
            double Descuento = Convert.ToDouble(Comprobante.descuento);
            return new decimal(Descuento);
        }

        /// <summary>
        /// Fills the passed AddendaNumOrden in place and returns that same object, or null on any
        /// failure or when no order number is found.
        /// </summary>
        public CLS_AddendaNumOrden_Info GetAddendaNumOrden(CLS_gMaestraInfo gMaestraInfo, CLS_AddendaNumOrden_Info AddendaNumOrden)
        {
            try
            {
                string Resultado = string.Empty;
                string XMLFactura = gMaestraInfo.XML;
                var xmlDocument = new XmlDocument();
                try
                {
                    xmlDocument.LoadXml(XMLFactura);
                }
                catch (Exception)
                {
                    // Malformed or empty XML ends here with null instead of an exception.
                    return null;
                }

                if (xmlDocument is object && xmlDocument.DocumentElement is object)
                {
                    // Matches every element named numOrden at any depth in document order; the
                    // first one whose text is not blank wins.
                    foreach (XmlNode xNode in xmlDocument.GetElementsByTagName("numOrden"))
                    {
                        Resultado = xNode.InnerText;
                        if (!string.IsNullOrWhiteSpace(Resultado))
                            break;
                    }

                    if (string.IsNullOrWhiteSpace(Resultado))
                        return null;

                    // The argument is changed only once a non-blank order number has been found.
                    AddendaNumOrden.numOrden = Resultado;
                    AddendaNumOrden.UUID = gMaestraInfo.uuid;
                }
            }
            catch (Exception)
            {
                return null;
            }

            return AddendaNumOrden;
        }

        /// <summary>
        /// Builds the header from ValesDeDespensa attributes and one detail row per Concepto. It
        /// returns the result only when at least one detail row was read, else null.
        /// </summary>
        public CLS_ValesDeDespensa_Info GetComplementoValesDeDespensa(CLS_gMaestraInfo gMaestraInfo)
        {
            var item = new CLS_ValesDeDespensa_Info();
            var Detalle = new List<CLS_ValesDeDespensaDET_Info>();
            string XMLFactura = gMaestraInfo.XML;
            var xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(XMLFactura);
            }
            catch (Exception)
            {
                return null;
            }

            try
            {
                // GetElementsByTagName compares qualified names, so only elements written with
                // exactly the valesdedespensa prefix match.
                XmlNodeList xNodesCabecera = xmlDocument.GetElementsByTagName("valesdedespensa:ValesDeDespensa");
                foreach (XmlNode xNode in xNodesCabecera)
                {
                    foreach (XmlAttribute atr in xNode.Attributes)
                    {
                        // Attribute names are lowercased before the switch, so TipoOperacion and
                        // tipooperacion both match; unknown attributes are ignored. If several
                        // header elements exist, later values overwrite earlier ones.
                        switch (atr.Name.ToLower() ?? "")
                        {
                            case "version":
                                {
                                    item.version = Convert.ToDouble(atr.Value);
                                    break;
                                }
                            case "tipooperacion":
                                {
                                    item.tipoOperacion = atr.Value;
                                    break;
                                }
                            case "registropatronal":
                                {
                                    item.registroPatronal = atr.Value;
                                    break;
                                }
                            case "numerodecuenta":
                                {
                                    item.numeroDeCuenta = atr.Value;
                                    break;
                                }
                            case "total":
                                {
                                    item.total = Convert.ToDouble(atr.Value);
                                    // UUID is set only when a total attribute is present.
                                    item.UUID = gMaestraInfo.uuid;
                                    break;
                                }
                        }
                    }
                }

                // Only the first Conceptos element is read. If there is none, the cast gives null
                // and the call throws, which the catch turns into null.
                XmlNodeList xNodesDetalle = ((XmlElement)xmlDocument.GetElementsByTagName("valesdedespensa:Conceptos")[0]).GetElementsByTagName("valesdedespensa:Concepto");

                foreach (XmlNode xNode in xNodesDetalle)
                {
                    var gDetalle = new CLS_ValesDeDespensaDET_Info();
                    foreach (XmlAttribute atr in xNode.Attributes)
                    {
                        switch (atr.Name.ToLower() ?? "")
                        {
                            case "identificador":
                                {
                                    gDetalle.identificador = atr.Value;
                                    break;
                                }

                            case "fecha":
                                {
                                    gDetalle.fecha = Convert.ToDateTime(atr.Value);
                                    break;
                                }

                            case "rfc":
                                {
                                    gDetalle.rfc = atr.Value;
                                    break;
                                }

                            case "curp":
                                {
                                    gDetalle.curp = atr.Value;
                                    break;
                                }

                            case "nombre":
                                {
                                    gDetalle.nombre = atr.Value;
                                    break;
                                }

                            case "numseguridadsocial":
                                {
                                    gDetalle.numSeguridadSocial = atr.Value;
                                    break;
                                }

                            case "importe":
                                {
                                    gDetalle.importe = Convert.ToDouble(atr.Value);
                                    break;
                                }
                        }
                    }

                    Detalle.Add(gDetalle);
                }

                // Detalle is assigned only when it holds rows.
                if (Detalle.Count > 0)
                    item.Detalle = Detalle;
            }
            catch (Exception)
            {
                return null;
            }

            // A complement with a header but no concepts is treated as absent.
            return item is object && item.Detalle.Count > 0 ? item : null;
        }
    }
}

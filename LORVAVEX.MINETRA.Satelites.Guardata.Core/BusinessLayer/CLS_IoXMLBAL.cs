using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// Reading of CFDI files: the text of the file, the nodes stripped or kept before a DataSet
    /// read, and the invoice record built from a file.
    /// </summary>
    public partial class CLS_IoXMLBAL
    {
        /// <summary>
        /// Suffix counter for the repeated third-party tables renamed by Tables_CollectionChanging.
        /// </summary>
        private int cont;

        /// <summary>
        /// The whole text of the file. With no encoding given, the byte order mark decides and
        /// UTF-8 is assumed without one.
        /// </summary>
        public string ReadTextFile(string FileName, Encoding FileEncoding)
        {
            if (FileEncoding == null)
            {
                return File.ReadAllText(FileName);
            }
            return File.ReadAllText(FileName, FileEncoding);
        }

        /// <summary>
        /// The first Addenda child of the root that has content, or null when there is none.
        /// </summary>
        public XmlNode GetAddendaNode(string XmlContent)
        {
            if (string.IsNullOrWhiteSpace(XmlContent))
                throw new Exception("GetAddendaNode: No recibí los parámetros necesarios para ejecutar esta función.");

            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(XmlContent);
            }
            catch (Exception ex)
            {
                throw new Exception("GetAddendaNode: Error al cargar el XML: " + ex.Message);
            }

            foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
            {
                if (node.LocalName == "Addenda" && node.HasChildNodes)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the addenda from CFDXML; the text is written back only when there was one.
        /// </summary>
        public void RemoveAddendaNode(CLS_ComprobanteInfo Comprobante)
        {
            XmlNode addendaNode = GetAddendaNode(Comprobante.CFDXML);
            if (addendaNode != null)
            {
                XmlDocument xmlDocument = addendaNode.OwnerDocument;
                addendaNode.ParentNode.RemoveChild(addendaNode);
                Comprobante.CFDXML = xmlDocument.OuterXml;
            }
        }

        /// <summary>
        /// Keeps under cfdi:Complemento only the stamp, payments, local taxes and currency
        /// complements, and removes the concept complements, so that a DataSet read of CFDXML gets
        /// no tables from other complements. A payroll CFDI is left as it is.
        /// </summary>
        public void RemoveComplementosNode(ref CLS_ComprobanteInfo Comprobante)
        {
            XmlDocument xmlDocument = LoadComprobante(Comprobante);
            List<XmlNode> complementos = new List<XmlNode>();
            foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
            {
                if (node.LocalName == "Complemento")
                {
                    foreach (XmlNode complemento in node.ChildNodes)
                    {
                        if (complemento.LocalName == "Nomina")
                        {
                            return;
                        }
                        if (complemento.LocalName != "TimbreFiscalDigital" && complemento.LocalName != "Pagos" && complemento.LocalName != "ImpuestosLocales" && complemento.LocalName != "Divisas")
                        {
                            complementos.Add(complemento);
                        }
                    }
                }
                else if (node.LocalName == "Conceptos")
                {
                    foreach (XmlNode concepto in node.ChildNodes)
                    {
                        foreach (XmlNode nodoDelConcepto in concepto.ChildNodes)
                        {
                            if (nodoDelConcepto.LocalName == "ComplementoConcepto")
                            {
                                complementos.Add(nodoDelConcepto);
                            }
                        }
                    }
                }
            }
            complementos.ForEach(x => x.ParentNode.RemoveChild(x));
            Comprobante.CFDXML = xmlDocument.OuterXml;
        }

        /// <summary>
        /// Keeps under cfdi:Complemento only the payments complement (pago10:Pagos), so that a
        /// DataSet read of CFDXML finds the Pago, DoctoRelacionado and tax tables of the payments
        /// alone.
        /// </summary>
        public void ConservarPagos(ref CLS_ComprobanteInfo Comprobante)
        {
            XmlDocument xmlDocument = LoadComprobante(Comprobante);
            List<XmlNode> complementos = new List<XmlNode>();
            foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
            {
                if (node.LocalName == "Complemento")
                {
                    foreach (XmlNode complemento in node.ChildNodes)
                    {
                        if (complemento.LocalName != "Pagos")
                        {
                            complementos.Add(complemento);
                        }
                    }
                }
            }
            complementos.ForEach(x => x.ParentNode.RemoveChild(x));
            Comprobante.CFDXML = xmlDocument.OuterXml;
        }

        private static XmlDocument LoadComprobante(CLS_ComprobanteInfo Comprobante)
        {
            if (Comprobante == null || string.IsNullOrWhiteSpace(Comprobante.CFDXML))
                throw new Exception("El comprobante no tiene Contenido.");

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(Comprobante.CFDXML);
            return xmlDocument;
        }

        /// <summary>
        /// Adds the counter to the name of each table with the terceros prefix, so repeated
        /// sections get names such as Name0 and Name1.
        /// </summary>
        private void Tables_CollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            DataTable table = (DataTable)e.Element;
            if (e.Action == CollectionChangeAction.Add && table.Prefix.Equals("terceros"))
            {
                table.TableName = table.TableName + cont.ToString();
                cont++;
            }
        }

        /// <summary>
        /// The invoice record of a CFDI file, tied to the master row Id. Only CFDI 3.3 files are
        /// read here; for any other version the result is null.
        /// </summary>
        public static CLS_gComprobanteInfo CreategComprobanteObject(string FullFileName, int Id, string Version)
        {
            if (Version != "3.3")
            {
                return null;
            }

            EntityObjects.cfdv3_3.Comprobante comprobante = EntityObjects.cfdv3_3.Comprobante.LoadFromFile(FullFileName);
            CLS_gComprobanteInfo gComprobanteInfo = new CLS_IoXMLBAL().CreategComprobanteObject3_3(null, comprobante, FullFileName);
            gComprobanteInfo.IdgMaestra = Id;
            return gComprobanteInfo;
        }
    }
}

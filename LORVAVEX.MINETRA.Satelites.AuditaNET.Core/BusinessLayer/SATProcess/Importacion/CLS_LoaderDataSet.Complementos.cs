/*
 * Copies the payment and foreign-trade complements of a parsed Cfd33 Comprobante into tables of
 * the shared DataSet held in data. Both methods walk the raw XmlElement list in Complemento.Any
 * and create one DataRow for each node they recognise. Each row gets the same bookkeeping columns,
 * copies known attributes matched by lower-cased name, and is then added to its table. Child rows
 * point at their parent through OperacionId, which holds the parent's key: the parent table's row
 * count plus one, taken before the parent is added. The payment loader also writes the first
 * payment's date and amount onto the latest gMaestra row and calls InsertGenericDOC for later
 * payments, so gMaestra must already hold the comprobante's row before it runs.
 */
using System;
using System.Data;
using System.Linq;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess.Importacion 
{    
    using CFDlibSerializer;
    using CFDlibSerializer.Entities.Cfd33;
    using static PROCNASA.GLOBAL;

    public partial class CLS_LoaderDataSet
    {
        #region  Procedimientos
        
        /// <summary>
        /// Reads the first usable complement of comprobante as a payment complement. It fills
        /// ComplementosPagosPago, ComplementosPagosDoctoRelacionado, ComplementosPagosImpuestos,
        /// ComplementosPagosRetencion and ComplementosPagosTraslado. IdMaestra serves both as a
        /// 1-based position in gMaestra for reading UUID and as the starting OperacionId of the
        /// Pago rows. IdComprobante is only handed to InsertGenericDOC. A comprobante whose
        /// Complemento.Any is null or empty adds nothing.
        /// </summary>
        private void Load_ComplementosPagos_33(Comprobante comprobante, int IdMaestra, int IdComprobante)
        {
            // Any failure inside, such as a missing table or column or an unconvertible date or
            // amount, is caught below and rethrown. Rows already added to data before the failure
            // stay in their tables, so a partial load is possible.
            try
            {
                // Complemento itself is dereferenced without a check, so a comprobante without a
                // Complemento object raises an exception that ends in the catch block.
                if (comprobante.Complemento.Any != null && comprobante.Complemento.Any.Count() > 0)
                {
                   
                    // Prefixes of complement elements that are not read as payments. An element
                    // with one of these prefixes is passed over unless the prefix also occurs
                    // inside the text pago10 (see the test below).
                    string[] comprobantesProhibidos = new string[] { "tfd", "registrofiscal" };
                    string prefix = "";
                    string complementoPago10 = "pago10";
                    // Each element of Complemento.Any is one complement root held as raw XML. The
                    // foreach cast to XmlElement throws if the collection holds another node type.
                    foreach (System.Xml.XmlElement any in comprobante.Complemento.Any)
                    {
                        // Prefix is the namespace prefix written in the XML, for example pago10
                        // for an element named pago10:Pagos, or empty when the element has none.
                        // It drives both the filter and the tag names built below.
                        prefix = any.Prefix;
                        
                        // The first test is a substring check on the string pago10, not an
                        // equality check: an empty prefix, pago10 itself, or a fragment such as
                        // pago all pass it. The second test lets through any prefix other than tfd
                        // and registrofiscal. For example, an element with prefix tfd is skipped,
                        // while one with prefix pago10 or with another prefix such as cce11 goes
                        // on to be searched for Pago nodes.
                        if (complementoPago10.Contains(prefix) || !comprobantesProhibidos.Contains(prefix))
                        {
                            // A non-empty prefix becomes a qualifier, so pago10 becomes pago10:,
                            // and the tag names built below then match the qualified names the
                            // nodes carry. With an empty prefix the bare local names are used.
                            if (prefix != "")
                            {
                                prefix += ":";
                            }
                            else
                            {
                                prefix = "";
                            }
                            
                            // GetElementsByTagName searches all descendants of the complement
                            // element by qualified name, so Pago nodes at any depth are found, in
                            // document order. If none exist, the loop below does nothing, yet the
                            // break at its end still stops the search over the remaining
                            // complements.
                            System.Xml.XmlNodeList nodeComplementosPagos = any.GetElementsByTagName(prefix + "Pago");
                            if (nodeComplementosPagos.Count == 0)
                            {
                                nodeComplementosPagos = any.GetElementsByTagName(prefix + "Pago");
                            }
                            // contPagos counts the Pago nodes handled so far. It decides whether a
                            // payment is the first one, which is written onto gMaestra, or an
                            // extra one, which is inserted as its own document with a numbered
                            // UUID.
                            short contPagos = 0;
                            // These are copies of the incoming ids because InsertGenericDOC takes
                            // them by ref and may replace them. Later Pago rows of this complement
                            // then receive whatever OperacionId the previous call left.
                            int operacionId = IdMaestra;
                            int idComprobanteRel = IdComprobante;
                            // Reads the master UUID from gMaestra at position IdMaestra - 1, so
                            // IdMaestra must be a 1-based row number within gMaestra: IdMaestra =
                            // 1 reads the first row. An out-of-range value throws and ends in the
                            // catch block.
                            string uuidMaster = data.Tables["gMaestra"].Rows[IdMaestra - 1]["UUID"].ToString();
                            foreach (System.Xml.XmlNode nodeComplementosPago in nodeComplementosPagos)
                            {
                                // The key is the table's current row count plus one, taken before
                                // the row is added: with 4 rows present, the new Pago gets CVE_ENC
                                // and NUM_DOC 5. Child rows below reuse this value as their
                                // OperacionId, so keys stay aligned only while rows are appended
                                // in sequence and none are removed.
                                int cve = data.Tables["ComplementosPagosPago"].Rows.Count + 1;
                                DataRow row_PrincipalComplementosPago = data.Tables["ComplementosPagosPago"].NewRow();
                                row_PrincipalComplementosPago["CVE_ENC"] = cve;
                                // Bookkeeping columns filled on every row in this file: a null
                                // block key, the creation time from DateTime.Now read per row, the
                                // login from gUsuario, and empty change and update fields.
                                row_PrincipalComplementosPago["CVE_BLOQ"] = DBNull.Value;
                                row_PrincipalComplementosPago["NUM_DOC"] = cve;
                                row_PrincipalComplementosPago["FHA_ALTA"] = DateTime.Now;
                                row_PrincipalComplementosPago["FHA_CAMBIO"] = DBNull.Value;
                                row_PrincipalComplementosPago["USUARIO"] = gUsuario.Login;
                                row_PrincipalComplementosPago["ULTIMOUSR"] = DBNull.Value;
                                row_PrincipalComplementosPago["ACTUALIZADO"] = DBNull.Value;
                                // NUMDOCPADRE and BLQPADRE are fixed at 0 and CONT_ENC at 1 on
                                // every row built here. Links between parent and child rows are
                                // carried by OperacionId instead.
                                row_PrincipalComplementosPago["NUMDOCPADRE"] = 0;
                                row_PrincipalComplementosPago["BLQPADRE"] = 0;
                                row_PrincipalComplementosPago["CONT_ENC"] = 1;
                                // Version is written as 1.0 whatever the node says, since the
                                // switch below has no case for a Version attribute.
                                row_PrincipalComplementosPago["Version"] = "1.0";
                                foreach (System.Xml.XmlAttribute attr in nodeComplementosPago.Attributes)
                                {
                                    // Attribute names are lowered before matching, so FechaPago
                                    // and fechapago both fill FechaPago. Attributes without a case
                                    // are ignored, and columns with no matching attribute keep
                                    // their column default. Values are assigned as the raw
                                    // attribute text.
                                    switch (attr.Name.ToLower())
                                    {
                                        case "fechapago":
                                            row_PrincipalComplementosPago["FechaPago"] = attr.Value;
                                                   break;
                                        case "formadepagop":
                                            row_PrincipalComplementosPago["FormaDePagoP"] = attr.Value;
                                            break;
                                        case "monedap":
                                            row_PrincipalComplementosPago["MonedaP"] = attr.Value;
                                            break;
                                        case "tipocambiop":
                                            row_PrincipalComplementosPago["TipoCambioP"] = attr.Value;
                                            break;
                                        case "monto":
                                            row_PrincipalComplementosPago["Monto"] = attr.Value;
                                            break;
                                        case "numoperacion":
                                            row_PrincipalComplementosPago["NumOperacion"] = attr.Value;
                                            break;
                                        case "rfcemisorctaord":
                                            row_PrincipalComplementosPago["RfcEmisorCtaOrd"] = attr.Value;
                                            break;
                                        case "nombancoordext":
                                            row_PrincipalComplementosPago["NomBancoOrdExt"] = attr.Value;
                                            break;
                                        case "ctaordenante":
                                            row_PrincipalComplementosPago["CtaOrdenante"] = attr.Value;
                                            break;
                                        case "rfcemisorctaben":
                                            row_PrincipalComplementosPago["RfcEmisorCtaBen"] = attr.Value;
                                            break;
                                        case "ctabeneficiario":
                                            row_PrincipalComplementosPago["CtaBeneficiario"] = attr.Value;
                                            break;
                                        case "tipocadpago":
                                            row_PrincipalComplementosPago["TipoCadPago"] = attr.Value;
                                            break;
                                        case "certpago":
                                            row_PrincipalComplementosPago["CertPago"] = attr.Value;
                                            break;
                                        case "cadpago":
                                            row_PrincipalComplementosPago["CadPago"] = attr.Value;
                                            break;
                                        case "sellopago":
                                            row_PrincipalComplementosPago["SelloPago"] = attr.Value;
                                            break;
                                    }
                                        
                                }
                                
                                // The first Pago gives its date and amount to the last row of
                                // gMaestra, while the UUID above came from position IdMaestra - 1.
                                // The two refer to the same row when the comprobante's row is the
                                // latest one added.
                                if (contPagos == 0)
                                {
                                    // Both values are copied exactly as the Pago row holds them,
                                    // including the column default when the attribute was absent,
                                    // so this branch does not parse anything.
                                    data.Tables["gMaestra"].Rows[data.Tables["gMaestra"].Rows.Count - 1]["FechaPago"] = row_PrincipalComplementosPago["FechaPago"];
                                    data.Tables["gMaestra"].Rows[data.Tables["gMaestra"].Rows.Count - 1]["MontoPago"] = row_PrincipalComplementosPago["Monto"];
                                }else
                                {
                                    // For the second and later Pago nodes, the date and amount are
                                    // converted with the current culture. A missing FechaPago or
                                    // Monto leaves DBNull, which Convert rejects with an exception
                                    // that ends in the catch block.
                                    DateTime FechaPago = Convert.ToDateTime(row_PrincipalComplementosPago["FechaPago"]);
                                    decimal Monto = Convert.ToDecimal(row_PrincipalComplementosPago["Monto"]);
                                    // Each extra payment gets a derived UUID made of the master
                                    // UUID, a hyphen and the payment's position. With master ABC,
                                    // the second Pago (contPagos 1) yields ABC-1 and the third
                                    // yields ABC-2.
                                    string uuid = string.Format("{0}-{1}", uuidMaster, contPagos);
                                    // InsertGenericDOC receives operacionId and idComprobanteRel
                                    // by ref. The operacionId it leaves behind is stored on this
                                    // Pago row by the next statement and carries into later
                                    // iterations.
                                    InsertGenericDOC(ref operacionId, ref idComprobanteRel, uuidMaster, uuid, false, 0, 0, 0, "", "", true, FechaPago, Monto, "1.0", "", "");

                                }
                                // For the first Pago this is still IdMaestra, since no
                                // InsertGenericDOC call has happened yet. For later ones it is the
                                // value the last call left.
                                row_PrincipalComplementosPago["OperacionId"] = operacionId;
                                // Adding the row before its children are read means the Pago table
                                // already counts it when the next Pago computes its key.
                                row_PrincipalComplementosPago.Table.Rows.Add(row_PrincipalComplementosPago);

                                // Only direct children of the Pago node are scanned, so
                                // DoctoRelacionado elements nested deeper are not picked up. The
                                // name check is exact and case-sensitive, including the prefix.
                                foreach (System.Xml.XmlNode nodeComplementosPagosDoctoRelacionado in nodeComplementosPago.ChildNodes)
                                {
                                    
                                    if (nodeComplementosPagosDoctoRelacionado.Name == prefix + "DoctoRelacionado")
                                    {
                                        // Same count-plus-one key rule as the Pago row. Each
                                        // DoctoRelacionado child gets its own row.
                                        int _cve = data.Tables["ComplementosPagosDoctoRelacionado"].Rows.Count + 1;
                                        DataRow row_PrincipalComplementosPagoDoctoRel = data.Tables["ComplementosPagosDoctoRelacionado"].NewRow();
                                        row_PrincipalComplementosPagoDoctoRel["CVE_ENC"] = _cve;
                                        row_PrincipalComplementosPagoDoctoRel["CVE_BLOQ"] = DBNull.Value;
                                        row_PrincipalComplementosPagoDoctoRel["NUM_DOC"] = _cve;
                                        row_PrincipalComplementosPagoDoctoRel["FHA_ALTA"] = DateTime.Now;
                                        row_PrincipalComplementosPagoDoctoRel["FHA_CAMBIO"] = DBNull.Value;
                                        row_PrincipalComplementosPagoDoctoRel["USUARIO"] = gUsuario.Login;
                                        row_PrincipalComplementosPagoDoctoRel["ULTIMOUSR"] = DBNull.Value;
                                        row_PrincipalComplementosPagoDoctoRel["ACTUALIZADO"] = DBNull.Value;
                                        row_PrincipalComplementosPagoDoctoRel["NUMDOCPADRE"] = 0;
                                        row_PrincipalComplementosPagoDoctoRel["BLQPADRE"] = 0;
                                        row_PrincipalComplementosPagoDoctoRel["CONT_ENC"] = 1;
                                        // Links the related document to its Pago through the
                                        // Pago's key cve, not through the OperacionId stored on
                                        // the Pago row. For Pago key 5, every DoctoRelacionado
                                        // under it gets OperacionId 5.
                                        row_PrincipalComplementosPagoDoctoRel["OperacionId"] = cve;
                                        
                                        // Attributes are matched in lower case as for Pago.
                                        // NumParcialidad and the three amount attributes are
                                        // stored as the attribute text.
                                        foreach (System.Xml.XmlAttribute nodeAttr in nodeComplementosPagosDoctoRelacionado.Attributes)
                                        {
                                            
                                            switch (nodeAttr.Name.ToLower())
                                            {
                                                case "iddocumento":
                                                    // IdDocumento is trimmed, so spaces around the
                                                    // attribute value do not reach the column. The other
                                                    // attributes are copied untrimmed.
                                                    row_PrincipalComplementosPagoDoctoRel["IdDocumento"] = Convert.ToString(nodeAttr.Value).Trim();
                                                    break;
                                                case "serie":
                                                    row_PrincipalComplementosPagoDoctoRel["Serie"] = nodeAttr.Value;
                                                    break;
                                                case "folio":
                                                    row_PrincipalComplementosPagoDoctoRel["Folio"] = nodeAttr.Value;
                                                    break;
                                                case "monedadr":
                                                    row_PrincipalComplementosPagoDoctoRel["MonedaDR"] = nodeAttr.Value;
                                                    break;
                                                case "tipocambiodr":
                                                    row_PrincipalComplementosPagoDoctoRel["TipoCambioDR"] = nodeAttr.Value;
                                                    break;
                                                case "metododepagodr":
                                                    row_PrincipalComplementosPagoDoctoRel["MetodoDePagoDR"] = nodeAttr.Value;
                                                    break;
                                                case "numparcialidad":
                                                    row_PrincipalComplementosPagoDoctoRel["NumParcialidad"] = nodeAttr.Value;
                                                    break;
                                                case "impsaldoant":
                                                    row_PrincipalComplementosPagoDoctoRel["ImpSaldoAnt"] = nodeAttr.Value;
                                                    break;
                                                case "imppagado":
                                                    row_PrincipalComplementosPagoDoctoRel["ImpPagado"] = nodeAttr.Value;
                                                    break;
                                                case "impsaldoinsoluto":
                                                    row_PrincipalComplementosPagoDoctoRel["ImpSaldoInsoluto"] = nodeAttr.Value;
                                                    break;
                                            }
                                              
                                        }
                                   
                                        row_PrincipalComplementosPagoDoctoRel.Table.Rows.Add(row_PrincipalComplementosPagoDoctoRel);
                                    }

                                    
                                }
                                // A second pass over the same direct children picks out Impuestos
                                // nodes. All DoctoRelacionado rows of a Pago are therefore added
                                // before its Impuestos rows, whatever their order in the XML.
                                foreach (System.Xml.XmlNode nodeComplementosPagosImpuestos in nodeComplementosPago.ChildNodes)
                                {
                                    
                                    // Impuestos is matched with the same prefix as Pago. Each
                                    // Impuestos child produces one header row that holds only the
                                    // two totals.
                                    if (nodeComplementosPagosImpuestos.Name == prefix + "Impuestos")
                                    {
                                        // idRelCP is the key of the new Impuestos row and also the
                                        // OperacionId that its Retencion and Traslado rows will
                                        // carry.
                                        int idRelCP = data.Tables["ComplementosPagosImpuestos"].Rows.Count + 1;
                                        DataRow row_PrincipalComplementosPagoImpuestos = data.Tables["ComplementosPagosImpuestos"].NewRow();
                                        row_PrincipalComplementosPagoImpuestos["CVE_ENC"] = idRelCP;
                                        row_PrincipalComplementosPagoImpuestos["CVE_BLOQ"] = DBNull.Value;
                                        row_PrincipalComplementosPagoImpuestos["NUM_DOC"] = idRelCP;
                                        row_PrincipalComplementosPagoImpuestos["FHA_ALTA"] = DateTime.Now;
                                        row_PrincipalComplementosPagoImpuestos["FHA_CAMBIO"] = DBNull.Value;
                                        row_PrincipalComplementosPagoImpuestos["USUARIO"] = gUsuario.Login;
                                        row_PrincipalComplementosPagoImpuestos["ULTIMOUSR"] = DBNull.Value;
                                        row_PrincipalComplementosPagoImpuestos["ACTUALIZADO"] = DBNull.Value;
                                        row_PrincipalComplementosPagoImpuestos["NUMDOCPADRE"] = 0;
                                        row_PrincipalComplementosPagoImpuestos["BLQPADRE"] = 0;
                                        row_PrincipalComplementosPagoImpuestos["CONT_ENC"] = 1;
                                        // Impuestos rows link to the Pago by the Pago's key cve,
                                        // as DoctoRelacionado rows do.
                                        row_PrincipalComplementosPagoImpuestos["OperacionId"] = cve;

                                        foreach (System.Xml.XmlAttribute nodeAttrCP in nodeComplementosPagosImpuestos.Attributes)
                                        {
                                            
                                            switch (nodeAttrCP.Name.ToLower())
                                            {
                                                case "totalimpuestosretenidos":
                                                    row_PrincipalComplementosPagoImpuestos["TotalImpuestosRetenidos"] = nodeAttrCP.Value;
                                                    break;
                                                case "totalimpuestostrasladados":
                                                    row_PrincipalComplementosPagoImpuestos["TotalImpuestosTrasladados"] = nodeAttrCP.Value;
                                                    break;
                                            }
                                             
                                        }
                                        // The Impuestos row is added before its Retencion and
                                        // Traslado rows are built. Those rows do not depend on
                                        // that, because they only use idRelCP, which was computed
                                        // earlier.
                                        row_PrincipalComplementosPagoImpuestos.Table.Rows.Add(row_PrincipalComplementosPagoImpuestos);
                                        
                                        if (nodeComplementosPagosImpuestos.HasChildNodes)
                                        {
                                            foreach(System.Xml.XmlNode nodeComplementosPagosRetencion in nodeComplementosPagosImpuestos.SelectNodes("*/*"))
                                            {
                                                
                                                // The name check includes the prefix, so with prefix
                                                // pago10: only pago10:Retencion matches. Traslado
                                                // nodes in the same selection are skipped here and
                                                // handled in the next pass.
                                                if (nodeComplementosPagosRetencion.Name == prefix + "Retencion")
                                                {
                                                    // The count is taken without the plus one, which is
                                                    // added at each use, so the key matches the
                                                    // count-plus-one rule of the other tables. With 2
                                                    // Retencion rows present, the new one gets CVE_ENC
                                                    // and NUM_DOC 3.
                                                    int cveRetencion = data.Tables["ComplementosPagosRetencion"].Rows.Count;
                                                    DataRow row_ComplementosPagosRetencion = data.Tables["ComplementosPagosRetencion"].NewRow();
                                                    row_ComplementosPagosRetencion["CVE_ENC"] = cveRetencion + 1;
                                                    row_ComplementosPagosRetencion["CVE_BLOQ"] = DBNull.Value;
                                                    row_ComplementosPagosRetencion["NUM_DOC"] = cveRetencion + 1;
                                                    row_ComplementosPagosRetencion["FHA_ALTA"] = DateTime.Now;
                                                    row_ComplementosPagosRetencion["FHA_CAMBIO"] = DBNull.Value;
                                                    row_ComplementosPagosRetencion["USUARIO"] = gUsuario.Login;
                                                    row_ComplementosPagosRetencion["ULTIMOUSR"] = DBNull.Value;
                                                    row_ComplementosPagosRetencion["ACTUALIZADO"] = DBNull.Value;
                                                    row_ComplementosPagosRetencion["NUMDOCPADRE"] = 0;
                                                    row_ComplementosPagosRetencion["BLQPADRE"] = 0;
                                                    row_ComplementosPagosRetencion["CONT_ENC"] = 1;
                                                    // Retencion rows point at their Impuestos row
                                                    // through idRelCP, so each tax line is tied to the
                                                    // Impuestos header and only through it to the Pago.
                                                    row_ComplementosPagosRetencion["OperacionId"] = idRelCP;

                                                    // Only Impuesto and Importe are read for a
                                                    // retention; any other attribute is ignored.
                                                    foreach (System.Xml.XmlAttribute nodeAttrRetencion in nodeComplementosPagosRetencion.Attributes)
                                                    {
                                                        
                                                        switch (nodeAttrRetencion.Name.ToLower())
                                                        {
                                                            case "impuesto":
                                                                // Tax codes are translated to short labels: 001 to
                                                                // ISR, 002 to IVA, 003 to IEPS. Any other code
                                                                // leaves Impuesto at its column default.
                                                                switch (nodeAttrRetencion.Value.ToString())
                                                                {
                                                                    case "001":
                                                                        row_ComplementosPagosRetencion["Impuesto"] = "ISR";
                                                                        break;
                                                                    case "002":
                                                                        row_ComplementosPagosRetencion["Impuesto"] = "IVA";
                                                                        break;
                                                                    case "003":
                                                                        row_ComplementosPagosRetencion["Impuesto"] = "IEPS";
                                                                        break;
                                                                }

                                                                break;
                                                            case "importe":
                                                                row_ComplementosPagosRetencion["Importe"] = nodeAttrRetencion.Value;
                                                                break;
                                                        }

                                                    }

                                                    // Each matching Retencion is added as soon as its
                                                    // attributes are copied, so the next one sees the
                                                    // count one higher.
                                                    row_ComplementosPagosRetencion.Table.Rows.Add(row_ComplementosPagosRetencion);
                                                }

                                            }
                                        }



                                        // A second pass over the same grandchildren keeps only
                                        // Traslado nodes. All Retencion rows of an Impuestos node
                                        // are therefore added before its Traslado rows.
                                        if (nodeComplementosPagosImpuestos.HasChildNodes)
                                        {
                                            foreach(System.Xml.XmlNode nodeComplementosPagosTraslado in nodeComplementosPagosImpuestos.SelectNodes("*/*"))
                                            {
                                                
                                                if (nodeComplementosPagosTraslado.Name == prefix + "Traslado")
                                                {
                                                    // Same key rule as Retencion: the count is taken
                                                    // before adding, and one is added at each use.
                                                    int cveTraslado = data.Tables["ComplementosPagosTraslado"].Rows.Count;
                                                    DataRow row_ComplementosPagosTraslado = data.Tables["ComplementosPagosTraslado"].NewRow();
                                                    row_ComplementosPagosTraslado["CVE_ENC"] = cveTraslado + 1;
                                                    row_ComplementosPagosTraslado["CVE_BLOQ"] = DBNull.Value;
                                                    row_ComplementosPagosTraslado["NUM_DOC"] = cveTraslado + 1;
                                                    row_ComplementosPagosTraslado["FHA_ALTA"] = DateTime.Now;
                                                    row_ComplementosPagosTraslado["FHA_CAMBIO"] = DBNull.Value;
                                                    row_ComplementosPagosTraslado["USUARIO"] = gUsuario.Login;
                                                    row_ComplementosPagosTraslado["ULTIMOUSR"] = DBNull.Value;
                                                    row_ComplementosPagosTraslado["ACTUALIZADO"] = DBNull.Value;
                                                    row_ComplementosPagosTraslado["NUMDOCPADRE"] = 0;
                                                    row_ComplementosPagosTraslado["BLQPADRE"] = 0;
                                                    row_ComplementosPagosTraslado["CONT_ENC"] = 1;
                                                    // Traslado rows link to their Impuestos row by
                                                    // idRelCP, not directly to the Pago.
                                                    row_ComplementosPagosTraslado["OperacionId"] = idRelCP;
                                                    foreach (System.Xml.XmlAttribute nodeAtribTraslado in nodeComplementosPagosTraslado.Attributes)
                                                    {
                                                        
                                                        switch (nodeAtribTraslado.Name.ToLower())
                                                        {
                                                            case "impuesto":
                                                                // Same code translation as for Retencion. TipoFactor
                                                                // and TasaOCuota are copied as raw text.
                                                                switch (nodeAtribTraslado.Value.ToString())
                                                                {
                                                                    case "001":
                                                                        row_ComplementosPagosTraslado["Impuesto"] = "ISR";
                                                                        break;
                                                                    case "002":
                                                                        row_ComplementosPagosTraslado["Impuesto"] = "IVA";
                                                                        break;
                                                                    case "003":
                                                                        row_ComplementosPagosTraslado["Impuesto"] = "IEPS";
                                                                        break;
                                                                }

                                                                break;
                                                            case "importe":
                                                                row_ComplementosPagosTraslado["Importe"] = nodeAtribTraslado.Value;
                                                                break;
                                                            case "tipofactor":
                                                                row_ComplementosPagosTraslado["TipoFactor"] = nodeAtribTraslado.Value;
                                                                break;
                                                            case "tasaocuota":
                                                                row_ComplementosPagosTraslado["TasaOCuota"] = nodeAtribTraslado.Value;
                                                                break;
                                                        }

                                                    }
                                                   
                                                    row_ComplementosPagosTraslado.Table.Rows.Add(row_ComplementosPagosTraslado);
                                                }

                                            }
                                        }
                                    }
                                }

                                // Incremented after each Pago, so the second Pago sees 1 and takes
                                // the InsertGenericDOC branch.
                                contPagos++;
                            }


                            // Only the first complement element that passes the prefix test is
                            // processed. The loop stops here whether or not Pago nodes were found
                            // in it.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The rethrown exception keeps the message but not the original type, inner
                // exception or stack trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds one ComercioExterior row for each complement element named exactly
        /// cce11:ComercioExterior, flattening its Emisor, Propietario, Receptor and Destinatario
        /// data into that single row. It then adds a ComercioExteriorMercancia row for each
        /// Mercancia and a MercanciaDescripcionEspecifica row for each DescripcionesEspecificas
        /// child. IdMaestra becomes the OperacionId of the ComercioExterior row.
        /// </summary>
        private void Load_ComplementosComercioExterior_33(Comprobante comprobante, int IdMaestra)
        {
            // Errors such as a non-numeric CertificadoOrigen or TotalUSD are caught below and
            // rethrown with only their message.
            try
            {
                // This check reads the Count property directly; a null or empty list skips all
                // work.
                if (comprobante.Complemento.Any != null && comprobante.Complemento.Any.Count > 0)
                {
                    foreach (System.Xml.XmlElement any in comprobante.Complemento.Any)
                    {
                        // The name test is exact and includes the cce11 prefix, so the same
                        // complement written with another prefix is not loaded. The loop does not
                        // stop after a match, so every matching element adds its own set of rows.
                        if (any.Name == "cce11:ComercioExterior")
                        {
                            // The key is the row count plus one, taken before the row is added.
                            // Here only NUM_DOC receives it, while CVE_ENC is not assigned in this
                            // method. Mercancia rows use this value as their OperacionId.
                            int cve = data.Tables["ComercioExterior"].Rows.Count + 1;
                            DataRow row_PrincipalComercioExterior = data.Tables["ComercioExterior"].NewRow();
                            row_PrincipalComercioExterior["CVE_BLOQ"] = DBNull.Value;
                            row_PrincipalComercioExterior["NUM_DOC"] = cve;
                            row_PrincipalComercioExterior["FHA_ALTA"] = DateTime.Now;
                            row_PrincipalComercioExterior["FHA_CAMBIO"] = DBNull.Value;
                            row_PrincipalComercioExterior["USUARIO"] = gUsuario.Login;
                            row_PrincipalComercioExterior["ULTIMOUSR"] = DBNull.Value;
                            row_PrincipalComercioExterior["ACTUALIZADO"] = DBNull.Value;
                            row_PrincipalComercioExterior["NUMDOCPADRE"] = 0;
                            row_PrincipalComercioExterior["BLQPADRE"] = 0;
                            row_PrincipalComercioExterior["CONT_ENC"] = 1;
                            row_PrincipalComercioExterior["OperacionId"] = IdMaestra;
                            // Only attributes of the ComercioExterior element itself are read
                            // here. Those of its children are handled by the searches that follow.
                            foreach (System.Xml.XmlAttribute attr in any.Attributes)
                            {

                                switch (attr.Name.ToLower())
                                {
                                    case "certificadoorigen":
                                        // CertificadoOrigen and Subdivision are converted to int,
                                        // and TipoCambioUSD and TotalUSD to decimal, using the
                                        // current culture. Text that does not parse throws and
                                        // ends in the catch block. Incoterm is trimmed, and the
                                        // rest is copied as text.
                                        row_PrincipalComercioExterior["CertificadoOrigen"] = Convert.ToInt32(attr.Value);
                                        break;
                                    case "clavedepedimento":
                                        row_PrincipalComercioExterior["ClaveDePedimento"] = attr.Value;
                                        break;
                                    case "incoterm":
                                        row_PrincipalComercioExterior["Incoterm"] = attr.Value.Trim();
                                        break;
                                    case "motivotraslado":
                                        row_PrincipalComercioExterior["MotivoTraslado"] = attr.Value;
                                        break;
                                    case "numcertificadoorigen":
                                        row_PrincipalComercioExterior["NumCertificadoOrigen"] = attr.Value;
                                        break;
                                    case "numeroexportadorconfiable":
                                        row_PrincipalComercioExterior["NumeroExportadorConfiable"] = attr.Value;
                                        break;
                                    case "subdivision":
                                        row_PrincipalComercioExterior["Subdivision"] = Convert.ToInt32(attr.Value);
                                        break;
                                    case "tipocambiousd":
                                        row_PrincipalComercioExterior["TipoCambioUSD"] = Convert.ToDecimal(attr.Value);
                                        break;
                                    case "tipooperacion":
                                        row_PrincipalComercioExterior["TipoOperacion"] = attr.Value;
                                        break;
                                    case "totalusd":
                                        row_PrincipalComercioExterior["TotalUSD"] = Convert.ToDecimal(attr.Value);
                                        break;
                                    case "version":
                                        row_PrincipalComercioExterior["Version"] = attr.Value;
                                        break;
                                    case "observaciones":
                                        row_PrincipalComercioExterior["Observaciones"] = attr.Value;
                                        break;
                                }

                            }

                            // GetElementsByTagName looks through all descendants, and every Emisor
                            // found writes into the same row. When several exist, the last one in
                            // document order wins for each column.
                            foreach (System.Xml.XmlNode nodeEmisor in any.GetElementsByTagName("cce11:Emisor"))
                            {
                                foreach (System.Xml.XmlAttribute nodeAttr in nodeEmisor.Attributes)
                                {
                                    // Of the Emisor attributes only Curp is kept. The comparison
                                    // is in lower case, so Curp and curp both match.
                                    if (nodeAttr.Name.ToLower() == "curp")
                                    {
                                        row_PrincipalComercioExterior["EmisorCurp"] = nodeAttr.Value;
                                    }
                                }

                                // Only direct Domicilio children of Emisor are read, and their
                                // address fields go into the Emisor columns. With several
                                // Domicilio children, the later ones overwrite the earlier.
                                foreach (System.Xml.XmlNode nodeEmisorDomicilio in nodeEmisor.ChildNodes) {
                                    // Domicilio is matched by its full qualified name
                                    // cce11:Domicilio. The same ten address attributes are
                                    // recognised for Emisor, Receptor and Destinatario.
                                    if (nodeEmisorDomicilio.Name == "cce11:Domicilio")
                                    {
                                        foreach (System.Xml.XmlAttribute nodeAttr in nodeEmisorDomicilio.Attributes)
                                        {
                                            switch (nodeAttr.Name.ToLower())
                                            {
                                                case "calle":
                                                    row_PrincipalComercioExterior["EmisorCalle"] = nodeAttr.Value;
                                                    break;
                                                case "numeroexterior":
                                                    row_PrincipalComercioExterior["EmisorNumeroExterior"] = nodeAttr.Value;
                                                    break;
                                                case "numerointerior":
                                                    row_PrincipalComercioExterior["EmisorNumeroInterior"] = nodeAttr.Value;
                                                    break;
                                                case "colonia":
                                                    row_PrincipalComercioExterior["EmisorColonia"] = nodeAttr.Value;
                                                    break;
                                                case "localidad":
                                                    row_PrincipalComercioExterior["EmisorLocalidad"] = nodeAttr.Value;
                                                    break;
                                                case "referencia":
                                                    row_PrincipalComercioExterior["EmisorReferencia"] = nodeAttr.Value;
                                                    break;
                                                case "municipio":
                                                    row_PrincipalComercioExterior["EmisorMunicipio"] = nodeAttr.Value;
                                                    break;
                                                case "estado":
                                                    row_PrincipalComercioExterior["EmisorEstado"] = nodeAttr.Value;
                                                    break;
                                                case "pais":
                                                    row_PrincipalComercioExterior["EmisorPais"] = nodeAttr.Value;
                                                    break;
                                                case "codigopostal":
                                                    row_PrincipalComercioExterior["EmisorCodigoPostal"] = nodeAttr.Value;
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }


                            // Propietario data is flattened into two columns. With several
                            // Propietario nodes, the last one in document order overwrites the
                            // earlier values.
                            foreach (System.Xml.XmlNode nodePropietario in any.GetElementsByTagName("cce11:Propietario"))
                            {
                                foreach (System.Xml.XmlAttribute nodeAttr in nodePropietario.Attributes)
                                {

                                    switch (nodeAttr.Name.ToLower())
                                    {
                                        case "numregidtrib":
                                            row_PrincipalComercioExterior["PropietarioNumRegIdTrib"] = nodeAttr.Value;
                                            break;
                                        case "residenciafiscal":
                                            row_PrincipalComercioExterior["PropietarioResidenciaFiscal"] = nodeAttr.Value;
                                            break;
                                    }
                                }
                            }


                            // Receptor follows the same pattern as Emisor: attributes first, then
                            // direct Domicilio children, all written onto the one ComercioExterior
                            // row.
                            foreach (System.Xml.XmlNode nodeReceptor in any.GetElementsByTagName("cce11:Receptor"))
                            {
                                foreach (System.Xml.XmlAttribute nodeAttr in nodeReceptor.Attributes)
                                {

                                    switch (nodeAttr.Name.ToLower())
                                    {
                                        case "curp":
                                            row_PrincipalComercioExterior["ReceptorCurp"] = nodeAttr.Value;
                                            break;
                                        case "numregidtrib":
                                            row_PrincipalComercioExterior["ReceptorNumRegIdTrib"] = nodeAttr.Value;
                                            break;
                                    }

                                }

                                // Receptor addresses go into Receptor-prefixed columns. A Receptor
                                // without Domicilio leaves those columns at their default.
                                foreach (System.Xml.XmlNode nodeReceptorDomicilio in nodeReceptor.ChildNodes)
                                {
                                    if (nodeReceptorDomicilio.Name == "cce11:Domicilio")
                                    {
                                        foreach (System.Xml.XmlAttribute nodeAttr in nodeReceptorDomicilio.Attributes)
                                        {
                                            switch (nodeAttr.Name.ToLower())
                                            {
                                                case "calle":
                                                    row_PrincipalComercioExterior["ReceptorCalle"] = nodeAttr.Value;
                                                    break;
                                                case "numeroexterior":
                                                    row_PrincipalComercioExterior["ReceptorNumeroExterior"] = nodeAttr.Value;
                                                    break;
                                                case "numerointerior":
                                                    row_PrincipalComercioExterior["ReceptorNumeroInterior"] = nodeAttr.Value;
                                                    break;
                                                case "colonia":
                                                    row_PrincipalComercioExterior["ReceptorColonia"] = nodeAttr.Value;
                                                    break;
                                                case "localidad":
                                                    row_PrincipalComercioExterior["ReceptorLocalidad"] = nodeAttr.Value;
                                                    break;
                                                case "referencia":
                                                    row_PrincipalComercioExterior["ReceptorReferencia"] = nodeAttr.Value;
                                                    break;
                                                case "municipio":
                                                    row_PrincipalComercioExterior["ReceptorMunicipio"] = nodeAttr.Value;
                                                    break;
                                                case "estado":
                                                    row_PrincipalComercioExterior["ReceptorEstado"] = nodeAttr.Value;
                                                    break;
                                                case "pais":
                                                    row_PrincipalComercioExterior["ReceptorPais"] = nodeAttr.Value;
                                                    break;
                                                case "codigopostal":
                                                    row_PrincipalComercioExterior["ReceptorCodigoPostal"] = nodeAttr.Value;
                                                    break;
                                            }
                                        }
                                    }

                                }
                            }
                            

                            // Besides Curp and NumRegIdTrib, Destinatario also fills its own Rfc
                            // and Nombre columns. Several Destinatario nodes overwrite each other
                            // in the single row.
                            foreach (System.Xml.XmlNode nodeDestinatario in any.GetElementsByTagName("cce11:Destinatario"))
                            {
                                foreach (System.Xml.XmlAttribute nodeAttr in nodeDestinatario.Attributes)
                                {

                                    switch (nodeAttr.Name.ToLower())
                                    {
                                        case "curp":
                                            row_PrincipalComercioExterior["DestinatarioCurp"] = nodeAttr.Value;
                                            break;
                                        case "numregidtrib":
                                            row_PrincipalComercioExterior["DestinatarioNumRegIdTrib"] = nodeAttr.Value;
                                            break;
                                        case "rfc":
                                            row_PrincipalComercioExterior["DestinatarioRfc"] = nodeAttr.Value;
                                            break;
                                        case "nombre":
                                            row_PrincipalComercioExterior["DestinatarioNombre"] = nodeAttr.Value;
                                            break;
                                    }

                                }

                                // Each Domicilio child of a Destinatario writes into the same
                                // Destinatario columns, so the last one in document order remains.
                                foreach (System.Xml.XmlNode nodeDestinatarioDomicilio in nodeDestinatario.ChildNodes)
                                {
                                    if (nodeDestinatarioDomicilio.Name == "cce11:Domicilio")
                                    {
                                        foreach (System.Xml.XmlAttribute nodeAttr in nodeDestinatarioDomicilio.Attributes)
                                        {
                                            switch (nodeAttr.Name.ToLower())
                                            {
                                                case "calle":
                                                    row_PrincipalComercioExterior["DestinatarioCalle"] = nodeAttr.Value;
                                                    break;
                                                case "numeroexterior":
                                                    row_PrincipalComercioExterior["DestinatarioNumeroExterior"] = nodeAttr.Value;
                                                    break;
                                                case "numerointerior":
                                                    row_PrincipalComercioExterior["DestinatarioNumeroInterior"] = nodeAttr.Value;
                                                    break;
                                                case "colonia":
                                                    row_PrincipalComercioExterior["DestinatarioColonia"] = nodeAttr.Value;
                                                    break;
                                                case "localidad":
                                                    row_PrincipalComercioExterior["DestinatarioLocalidad"] = nodeAttr.Value;
                                                    break;
                                                case "referencia":
                                                    row_PrincipalComercioExterior["DestinatarioReferencia"] = nodeAttr.Value;
                                                    break;
                                                case "municipio":
                                                    row_PrincipalComercioExterior["DestinatarioMunicipio"] = nodeAttr.Value;
                                                    break;
                                                case "estado":
                                                    row_PrincipalComercioExterior["DestinatarioEstado"] = nodeAttr.Value;
                                                    break;
                                                case "pais":
                                                    row_PrincipalComercioExterior["DestinatarioPais"] = nodeAttr.Value;
                                                    break;
                                                case "codigopostal":
                                                    row_PrincipalComercioExterior["DestinatarioCodigoPostal"] = nodeAttr.Value;
                                                    break;
                                            }
                                        }
                                    }

                                }
                            }
                            
 
                            // The row is added only after all header, party and address fields are
                            // set, and before any Mercancia row, each of which points back to it
                            // through cve.
                            row_PrincipalComercioExterior.Table.Rows.Add(row_PrincipalComercioExterior);


                            // ComercioExteriorMercancia
                            
                            foreach(System.Xml.XmlNode nodeMercancia in any.GetElementsByTagName("cce11:Mercancia"))
                            {
                                // Each Mercancia gets the next count-plus-one key, used as its
                                // NUM_DOC and as the OperacionId of its DescripcionesEspecificas
                                // rows.
                                int _cve = data.Tables["ComercioExteriorMercancia"].Rows.Count + 1;
                                DataRow row_PrincipalComercioExteriorMercancia = data.Tables["ComercioExteriorMercancia"].NewRow();
                                row_PrincipalComercioExteriorMercancia["CVE_BLOQ"] = DBNull.Value;
                                row_PrincipalComercioExteriorMercancia["NUM_DOC"] = _cve;
                                row_PrincipalComercioExteriorMercancia["FHA_ALTA"] = DateTime.Now;
                                row_PrincipalComercioExteriorMercancia["FHA_CAMBIO"] = DBNull.Value;
                                row_PrincipalComercioExteriorMercancia["USUARIO"] = gUsuario.Login;
                                row_PrincipalComercioExteriorMercancia["ULTIMOUSR"] = DBNull.Value;
                                row_PrincipalComercioExteriorMercancia["ACTUALIZADO"] = DBNull.Value;
                                row_PrincipalComercioExteriorMercancia["NUMDOCPADRE"] = 0;
                                row_PrincipalComercioExteriorMercancia["BLQPADRE"] = 0;
                                row_PrincipalComercioExteriorMercancia["CONT_ENC"] = 1;
                                // Links each Mercancia to the ComercioExterior row just added,
                                // whose key is cve. With cve 3, every Mercancia of this complement
                                // gets OperacionId 3.
                                row_PrincipalComercioExteriorMercancia["OperacionId"] = cve;
                                foreach (System.Xml.XmlAttribute nodeAttr in nodeMercancia.Attributes)
                                {
                                    switch (nodeAttr.Name.ToLower())
                                    {
                                        case "noidentificacion":
                                            row_PrincipalComercioExteriorMercancia["NoIdentificacion"] = nodeAttr.Value;
                                            break;
                                        case "fraccionarancelaria":
                                            row_PrincipalComercioExteriorMercancia["FraccionArancelaria"] = nodeAttr.Value;
                                            break;
                                        case "cantidadaduana":
                                            // CantidadAduana, ValorUnitarioAduana and ValorDolares
                                            // are parsed to decimal with the current culture, and
                                            // a value that does not parse throws.
                                            // NoIdentificacion, FraccionArancelaria and
                                            // UnidadAduana stay as text.
                                            row_PrincipalComercioExteriorMercancia["CantidadAduana"] = Convert.ToDecimal(nodeAttr.Value);
                                            break;
                                        case "unidadaduana":
                                            row_PrincipalComercioExteriorMercancia["UnidadAduana"] = nodeAttr.Value;
                                            break;
                                        case "valorunitarioaduana":
                                            row_PrincipalComercioExteriorMercancia["ValorUnitarioAduana"] = Convert.ToDecimal(nodeAttr.Value);
                                            break;
                                        case "valordolares":
                                            row_PrincipalComercioExteriorMercancia["ValorDolares"] = Convert.ToDecimal(nodeAttr.Value);
                                            break;
                                    }
                                }

                                // Only direct children of Mercancia are checked, and each
                                // DescripcionesEspecificas child becomes its own row.
                                foreach (System.Xml.XmlNode nodeComplementosPagosRetencion in nodeMercancia.ChildNodes)
                                {
                                    if (nodeComplementosPagosRetencion.Name == "cce11:DescripcionesEspecificas")
                                    {
                                        // NewRow does not add the row to the table, so the count
                                        // read next still excludes it and the key is the count
                                        // plus one. With 7 existing rows, the description gets
                                        // NUM_DOC 8.
                                        DataRow row_ComercioExteriorMercanciaDescripcionEspecifica = data.Tables["MercanciaDescripcionEspecifica"].NewRow();
                                        int cveDescripcionEspecifica = data.Tables["MercanciaDescripcionEspecifica"].Rows.Count + 1;
                                        row_ComercioExteriorMercanciaDescripcionEspecifica["CVE_BLOQ"] = DBNull.Value;
                                        row_ComercioExteriorMercanciaDescripcionEspecifica["NUM_DOC"] = cveDescripcionEspecifica;
                                        row_ComercioExteriorMercanciaDescripcionEspecifica["FHA_ALTA"] = DateTime.Now;
                                        row_ComercioExteriorMercanciaDescripcionEspecifica["FHA_CAMBIO"] = DBNull.Value;
                                        row_ComercioExteriorMercanciaDescripcionEspecifica["USUARIO"] = gUsuario.Login;
                                        row_ComercioExteriorMercanciaDescripcionEspecifica["ULTIMOUSR"] = DBNull.Value;
                                        row_ComercioExteriorMercanciaDescripcionEspecifica["ACTUALIZADO"] = DBNull.Value;
                                        row_ComercioExteriorMercanciaDescripcionEspecifica["NUMDOCPADRE"] = 0;
                                        row_ComercioExteriorMercanciaDescripcionEspecifica["BLQPADRE"] = 0;
                                        row_ComercioExteriorMercanciaDescripcionEspecifica["CONT_ENC"] = 1;
                                        // Points to the Mercancia by _cve, the key that Mercancia
                                        // row holds once it is added below.
                                        row_ComercioExteriorMercanciaDescripcionEspecifica["OperacionId"] = _cve;

                                        foreach (System.Xml.XmlAttribute nodeAtrDescripcionEspecifica in nodeComplementosPagosRetencion.Attributes)
                                        {
                                            // Marca, Modelo, SubModelo and NumeroSerie are copied
                                            // as text; other attributes of
                                            // DescripcionesEspecificas are ignored.
                                            switch (nodeAtrDescripcionEspecifica.Name.ToLower())
                                            {
                                                case "marca":
                                                    row_ComercioExteriorMercanciaDescripcionEspecifica["Marca"] = nodeAtrDescripcionEspecifica.Value;
                                                    break;
                                                case "modelo":
                                                    row_ComercioExteriorMercanciaDescripcionEspecifica["Modelo"] = nodeAtrDescripcionEspecifica.Value;
                                                    break;
                                                case "submodelo":
                                                    row_ComercioExteriorMercanciaDescripcionEspecifica["SubModelo"] = nodeAtrDescripcionEspecifica.Value;
                                                    break;
                                                case "numeroserie":
                                                    row_ComercioExteriorMercanciaDescripcionEspecifica["NumeroSerie"] = nodeAtrDescripcionEspecifica.Value;
                                                    break;
                                            }
                                        }
                                        // Each description row is added at once, so the next
                                        // description's key is one higher.
                                        row_ComercioExteriorMercanciaDescripcionEspecifica.Table.Rows.Add(row_ComercioExteriorMercanciaDescripcionEspecifica);



                                    }
                                }

                                // The Mercancia row is added after its descriptions. Nothing else
                                // here adds to ComercioExteriorMercancia between computing _cve
                                // and this point, so the row's NUM_DOC still equals the
                                // OperacionId its descriptions carry.
                                row_PrincipalComercioExteriorMercancia.Table.Rows.Add(row_PrincipalComercioExteriorMercancia);

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the payment loader, only the message survives the rethrow.
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}

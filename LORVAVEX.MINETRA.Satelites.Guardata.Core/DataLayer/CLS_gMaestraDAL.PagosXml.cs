/*
 * Reads a payment-complement invoice XML file and turns each Pago element into a CLS_Pago with its
 * related documents, tax totals, withholdings and transfers. The file text is read and passed
 * through CLS_IoXMLBAL helpers, then loaded into a DataSet whose inferred tables (Pago,
 * DoctoRelacionado, Impuestos, Retenciones, Retencion, Traslados, Traslado) are walked with nested
 * loops. Child rows are tied to their parent row through the <parent>_Id key columns that
 * DataSet.ReadXml adds when it infers nested elements. The file is also loaded separately as a
 * Comprobante, and only its issuer RFC is used, copied onto each payment. All values are kept as
 * strings, and several amount fields turn an empty value into "0".
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public partial class CLS_gMaestraDAL
    {
        /// <summary>
        /// Returns one CLS_Pago per row of the Pago table, in row order. It returns an empty list
        /// when the processed XML yields no Pago table or no Pago rows. There is no catch here,
        /// only try/finally, so exceptions from reading or parsing the file reach the caller.
        /// </summary>
        public List<CLS_Pago> GetPagosG(string FileName)
        {
            CLS_Pago cLS_Pago = new CLS_Pago();
            CLS_ComplementosPagosBAL cLS_ComplementosPagosBAL = new CLS_ComplementosPagosBAL();
            // Result list. It is returned as built, so callers get an empty list rather than null
            // when nothing is found.
            List<CLS_Pago> list = new List<CLS_Pago>();
            CLS_DoctoRelacionado cLS_DoctoRelacionado2 = new CLS_DoctoRelacionado();
            List<CLS_DoctoRelacionado> list2 = new List<CLS_DoctoRelacionado>();
            CLS_IoXMLBAL cLS_IoXMLBAL = new CLS_IoXMLBAL();
            EntityObjects.CLS_ComprobanteInfo resolvedInfo = new EntityObjects.CLS_ComprobanteInfo();
            // The DataSet below is built from this processed text, not from the file directly.
            // Whatever RemoveAddendaNode and ConservarPagos change in resolvedInfo.CFDXML
            // therefore decides which tables and columns exist.
            resolvedInfo.CFDXML = cLS_IoXMLBAL.ReadTextFile(FileName, null);
            cLS_IoXMLBAL.RemoveAddendaNode(resolvedInfo);
            // Passed by ref, so the helper may replace the resolvedInfo object itself. The
            // StringReader reads resolvedInfo.CFDXML only after this call.
            cLS_IoXMLBAL.ConservarPagos(ref resolvedInfo);
            // Reads from the in-memory processed string, so the file on disk is not reopened for
            // the DataSet.
            StringReader textReader = new StringReader(resolvedInfo.CFDXML);
            DataSet dataSet = new DataSet();
            // ReadXml infers the schema. Each repeated element becomes a table named after the
            // element, and attributes become string columns. Nesting is expressed by added
            // <parent>_Id columns such as Pago_Id, which the loops below match on.
            dataSet.ReadXml(textReader);
            // Parses the original file a second time as a typed Comprobante. Only Emisor.Rfc is
            // read from it, at the RFC assignment inside the payment loop.
            Comprobante val = Comprobante.LoadFromFile(FileName);
            // Each enumerator is declared here, outside its try, so the matching finally block can
            // test and dispose it.
            IEnumerator enumerator = null;
            IEnumerator enumerator2 = null;
            IEnumerator enumerator3 = null;
            IEnumerator enumerator4 = null;
            IEnumerator enumerator5 = null;
            IEnumerator enumerator6 = null;
            IEnumerator enumerator7 = null;
            // dataSet was just constructed, so it is never null here. The checks that matter are
            // whether the Pago table is present and whether it has rows.
            if (dataSet != null && dataSet.Tables.Contains("Pago") && dataSet.Tables["Pago"].Rows.Count > 0)
            {
                try
                {
                    // Rows are visited in table order. The Pago_Id of each row is the key its
                    // child tables refer to.
                    enumerator = dataSet.Tables["Pago"].Rows.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        DataRow row = (DataRow)enumerator.Current;
                        // A fresh CLS_Pago per row, so no field carries over from the previous
                        // payment. A column that does not exist leaves the property at its
                        // default.
                        CLS_Pago cLS_Pagos = new CLS_Pago();
                        // Columns.Contains gives a bool, ToString turns it into "True" or "False"
                        // and Conversions.ToBoolean turns that back, so the test equals Contains
                        // itself. ReadXml creates a column for an attribute seen on any element of
                        // that name. If the column exists but this row lacked the attribute, the
                        // cell is DBNull and ToString gives an empty string.
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("FechaPago").ToString()))
                        {
                            // Plain string copy: the attribute text is stored unchanged, and a row
                            // missing the attribute gets an empty string.
                            cLS_Pagos.FechaPago = row["FechaPago"].ToString();
                        }
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("FormaDePagoP").ToString()))
                        {
                            cLS_Pagos.FormaDePagoP = row["FormaDePagoP"].ToString();
                        }
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("MonedaP").ToString()))
                        {
                            cLS_Pagos.MonedaP = row["MonedaP"].ToString();
                        }
                        // FormaDePagoP is read a second time. The value set a few lines above is
                        // overwritten, and an empty cell now becomes "0" instead of an empty
                        // string.
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("FormaDePagoP").ToString()))
                        {
                            // StrCmp with false is a binary, case-sensitive comparison that
                            // returns 0 on equality. The condition is therefore true only for an
                            // empty string, which also covers a DBNull cell.
                            bool condition = StringType.StrCmp(row["FormaDePagoP"].ToString(), "", false) == 0;
                            cLS_Pagos.FormaDePagoP = Conversions.ToString(RuntimeHelpers.GetObjectValue(Interaction.IIf(condition, (object)0, row["FormaDePagoP"].ToString())));
                        }
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("Monto").ToString()))
                        {
                            // Worked case: Monto "1500.00" stays "1500.00". A missing value gives
                            // "", so IIf picks the boxed integer 0 and Conversions.ToString yields
                            // "0". IIf evaluates both arguments before choosing, and here both are
                            // plain reads.
                            bool condition2 = StringType.StrCmp(row["Monto"].ToString(), "", false) == 0;
                            cLS_Pagos.Monto = Conversions.ToString(RuntimeHelpers.GetObjectValue(Interaction.IIf(condition2, (object)0, row["Monto"].ToString())));
                        }
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("NumOperacion").ToString()))
                        {
                            // The bank detail fields from here to SelloPago are copied as text
                            // without the empty-to-"0" substitution, so absent values stay empty
                            // strings.
                            cLS_Pagos.NumOperacion = row["NumOperacion"].ToString();
                        }
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("RfcEmisorCtaOrd").ToString()))
                        {
                            cLS_Pagos.RfcEmisorCtaOrd = row["RfcEmisorCtaOrd"].ToString();
                        }
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("NomBancoOrdExt").ToString()))
                        {
                            cLS_Pagos.NomBancoOrdExt = row["NomBancoOrdExt"].ToString();
                        }
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("CtaOrdenante").ToString()))
                        {
                            cLS_Pagos.CtaOrdenante = row["CtaOrdenante"].ToString();
                        }
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("RfcEmisorCtaBen").ToString()))
                        {
                            cLS_Pagos.RfcEmisorCtaBen = row["RfcEmisorCtaBen"].ToString();
                        }
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("CtaBeneficiario").ToString()))
                        {
                            cLS_Pagos.CtaBeneficiario = row["CtaBeneficiario"].ToString();
                        }
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("TipoCadPago").ToString()))
                        {
                            cLS_Pagos.TipoCadPago = row["TipoCadPago"].ToString();
                        }
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("CertPago").ToString()))
                        {
                            cLS_Pagos.CertPago = row["CertPago"].ToString();
                        }
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("CadPago").ToString()))
                        {
                            cLS_Pagos.CadPago = row["CadPago"].ToString();
                        }
                        if (Conversions.ToBoolean(dataSet.Tables["Pago"].Columns.Contains("SelloPago").ToString()))
                        {
                            cLS_Pagos.SelloPago = row["SelloPago"].ToString();
                        }
                        // Every payment gets the same issuer RFC, taken from the typed Comprobante
                        // rather than from the DataSet.
                        cLS_Pagos.RFC = val.Emisor.Rfc;
                        // Related documents are attached only when the DoctoRelacionado table
                        // exists. Otherwise Documentos keeps whatever CLS_Pago initialises it to.
                        if (dataSet != null && dataSet.Tables.Contains("DoctoRelacionado") && dataSet.Tables["DoctoRelacionado"].Rows.Count > 0)
                        {
                            // A new list per payment, so documents of one payment never appear in
                            // another payment's Documentos.
                            list2 = new List<CLS_DoctoRelacionado>();
                            try
                            {
                                // The whole DoctoRelacionado table is scanned for every payment,
                                // so the work grows with payments times documents. Only rows whose
                                // Pago_Id equals this payment's are kept.
                                enumerator2 = dataSet.Tables["DoctoRelacionado"].Rows.GetEnumerator();
                                while (enumerator2.MoveNext())
                                {
                                    DataRow row2 = (DataRow)enumerator2.Current;
                                    // Example: with two Pago rows having Pago_Id 0 and 1, a
                                    // DoctoRelacionado row with Pago_Id 1 is attached only to the
                                    // second payment.
                                    if (StringType.StrCmp(row2["Pago_Id"].ToString(), row["Pago_Id"].ToString(), false) == 0)
                                    {
                                        // A new object for each match, so every list entry is a
                                        // separate instance.
                                        cLS_DoctoRelacionado2 = new CLS_DoctoRelacionado();
                                        if (Conversions.ToBoolean(dataSet.Tables["DoctoRelacionado"].Columns.Contains("IdDocumento").ToString()))
                                        {
                                            cLS_DoctoRelacionado2.IdDocumento = row2["IdDocumento"].ToString();
                                        }
                                        if (Conversions.ToBoolean(dataSet.Tables["DoctoRelacionado"].Columns.Contains("Serie").ToString()))
                                        {
                                            cLS_DoctoRelacionado2.Serie = row2["Serie"].ToString();
                                        }
                                        if (Conversions.ToBoolean(dataSet.Tables["DoctoRelacionado"].Columns.Contains("Folio").ToString()))
                                        {
                                            cLS_DoctoRelacionado2.Folio = row2["Folio"].ToString();
                                        }
                                        if (Conversions.ToBoolean(dataSet.Tables["DoctoRelacionado"].Columns.Contains("MonedaDR").ToString()))
                                        {
                                            cLS_DoctoRelacionado2.MonedaDR = row2["MonedaDR"].ToString();
                                        }
                                        if (Conversions.ToBoolean(dataSet.Tables["DoctoRelacionado"].Columns.Contains("TipoCambioDR").ToString()))
                                        {
                                            bool condition3 = StringType.StrCmp(row2["TipoCambioDR"].ToString(), "", false) == 0;
                                            // Unlike the other fields, the raw cell object is
                                            // passed to IIf here. For a DBNull cell ToString is
                                            // empty, so 0 is chosen and the DBNull never reaches
                                            // Conversions.ToString.
                                            cLS_DoctoRelacionado2.TipoCambioDR = Conversions.ToString(RuntimeHelpers.GetObjectValue(Interaction.IIf(condition3, (object)0, RuntimeHelpers.GetObjectValue(row2["TipoCambioDR"]))));
                                        }
                                        if (Conversions.ToBoolean(dataSet.Tables["DoctoRelacionado"].Columns.Contains("MetodoDePagoDR").ToString()))
                                        {
                                            cLS_DoctoRelacionado2.MetodoDePagoDR = row2["MetodoDePagoDR"].ToString();
                                        }
                                        if (Conversions.ToBoolean(dataSet.Tables["DoctoRelacionado"].Columns.Contains("NumParcialidad").ToString()))
                                        {
                                            cLS_DoctoRelacionado2.NumParcialidad = row2["NumParcialidad"].ToString();
                                        }
                                        if (Conversions.ToBoolean(dataSet.Tables["DoctoRelacionado"].Columns.Contains("ImpSaldoAnt").ToString()))
                                        {
                                            bool condition4 = StringType.StrCmp(row2["ImpSaldoAnt"].ToString(), "", false) == 0;
                                            // ImpSaldoAnt, ImpPagado and ImpSaldoInsoluto are kept
                                            // as text. An empty value becomes "0", a value like
                                            // "250.50" is stored unchanged, and no check is made
                                            // that the three amounts agree.
                                            cLS_DoctoRelacionado2.ImpSaldoAnt = Conversions.ToString(RuntimeHelpers.GetObjectValue(Interaction.IIf(condition4, (object)0, row2["ImpSaldoAnt"].ToString())));
                                        }
                                        if (Conversions.ToBoolean(dataSet.Tables["DoctoRelacionado"].Columns.Contains("ImpPagado").ToString()))
                                        {
                                            bool condition5 = StringType.StrCmp(row2["ImpPagado"].ToString(), "", false) == 0;
                                            cLS_DoctoRelacionado2.ImpPagado = Conversions.ToString(RuntimeHelpers.GetObjectValue(Interaction.IIf(condition5, (object)0, row2["ImpPagado"].ToString())));
                                        }
                                        if (Conversions.ToBoolean(dataSet.Tables["DoctoRelacionado"].Columns.Contains("ImpSaldoInsoluto").ToString()))
                                        {
                                            bool condition6 = StringType.StrCmp(row2["ImpSaldoInsoluto"].ToString(), "", false) == 0;
                                            cLS_DoctoRelacionado2.ImpSaldoInsoluto = Conversions.ToString(RuntimeHelpers.GetObjectValue(Interaction.IIf(condition6, (object)0, row2["ImpSaldoInsoluto"].ToString())));
                                        }
                                        // Documents are added in DoctoRelacionado row order, which
                                        // follows their order in the processed XML.
                                        list2.Add(cLS_DoctoRelacionado2);
                                    }
                                }
                            }
                            finally
                            {
                                // Runs even if reading a row throws, and disposes only when the
                                // enumerator supports IDisposable. The same pattern closes every
                                // loop in this method.
                                if (enumerator2 is IDisposable)
                                {
                                    (enumerator2 as IDisposable).Dispose();
                                }
                            }
                            // Assigned even when no document matched, giving an empty list rather
                            // than the default.
                            cLS_Pagos.Documentos = list2;
                        }
                        // Impuestos rows point to their payment via Pago_Id, and Retenciones and
                        // Traslados rows point to an Impuestos row via Impuestos_Id. Retencion and
                        // Traslado rows point to their group via Retenciones_Id and Traslados_Id.
                        if (dataSet != null && dataSet.Tables.Contains("Impuestos") && dataSet.Tables["Impuestos"].Rows.Count > 0)
                        {
                            // One CLS_Impuestos instance and one list per payment. Every matching
                            // Impuestos row writes its totals and sub-lists onto this same
                            // instance.
                            CLS_Impuestos cLS_Impuesto = new CLS_Impuestos();
                            List<CLS_Impuestos> list3 = new List<CLS_Impuestos>();
                            try
                            {
                                enumerator3 = dataSet.Tables["Impuestos"].Rows.GetEnumerator();
                                while (enumerator3.MoveNext())
                                {
                                    DataRow row3 = (DataRow)enumerator3.Current;
                                    // Only an Impuestos row belonging to the current payment fills
                                    // in totals and looks up its withholdings and transfers.
                                    if (StringType.StrCmp(row3["Pago_Id"].ToString(), row["Pago_Id"].ToString(), false) == 0)
                                    {
                                        if (Conversions.ToBoolean(dataSet.Tables["Impuestos"].Columns.Contains("TotalImpuestosRetenidos").ToString()))
                                        {
                                            bool condition7 = StringType.StrCmp(row3["TotalImpuestosRetenidos"].ToString(), "", false) == 0;
                                            // An empty total becomes "0"; any other text, such as
                                            // "16.00", is stored unchanged.
                                            cLS_Impuesto.TotalImpuestosRetenidos = Conversions.ToString(RuntimeHelpers.GetObjectValue(Interaction.IIf(condition7, (object)0, row3["TotalImpuestosRetenidos"].ToString())));
                                        }
                                        if (Conversions.ToBoolean(dataSet.Tables["Impuestos"].Columns.Contains("TotalImpuestosTrasladados").ToString()))
                                        {
                                            bool condition8 = StringType.StrCmp(row3["TotalImpuestosTrasladados"].ToString(), "", false) == 0;
                                            cLS_Impuesto.TotalImpuestosTrasladados = Conversions.ToString(RuntimeHelpers.GetObjectValue(Interaction.IIf(condition8, (object)0, row3["TotalImpuestosTrasladados"].ToString())));
                                        }
                                        // Withholdings are looked up only when the Retenciones
                                        // group table has rows and, per the condition below, the
                                        // Retencion detail table does too.
                                        if (dataSet != null && dataSet.Tables.Contains("Retenciones") && dataSet.Tables["Retenciones"].Rows.Count > 0)
                                        {
                                            try
                                            {
                                                enumerator4 = dataSet.Tables["Retenciones"].Rows.GetEnumerator();
                                                while (enumerator4.MoveNext())
                                                {
                                                    DataRow row4 = (DataRow)enumerator4.Current;
                                                    // A group row qualifies when its Impuestos_Id
                                                    // matches the current Impuestos row and the
                                                    // Retencion table has rows. The table checks repeat
                                                    // on every iteration but give the same result each
                                                    // time.
                                                    if (StringType.StrCmp(row4["Impuestos_Id"].ToString(), row3["Impuestos_Id"].ToString(), false) == 0 && dataSet != null && dataSet.Tables.Contains("Retencion") && dataSet.Tables["Retencion"].Rows.Count > 0)
                                                    {
                                                        CLS_Retencion cLS_Retencion = new CLS_Retencion();
                                                        // A new list per matching group. Because it is
                                                        // assigned to Retenciones after the scan, a later
                                                        // matching group replaces an earlier group's list.
                                                        List<CLS_Retencion> list4 = new List<CLS_Retencion>();
                                                        try
                                                        {
                                                            enumerator5 = dataSet.Tables["Retencion"].Rows.GetEnumerator();
                                                            while (enumerator5.MoveNext())
                                                            {
                                                                DataRow row5 = (DataRow)enumerator5.Current;
                                                                // Retencion detail rows are tied to their
                                                                // Retenciones group by Retenciones_Id, so each list
                                                                // holds only that group's entries.
                                                                if (StringType.StrCmp(row5["Retenciones_Id"].ToString(), row4["Retenciones_Id"].ToString(), false) == 0)
                                                                {
                                                                    cLS_Retencion = new CLS_Retencion();
                                                                    if (Conversions.ToBoolean(dataSet.Tables["Retencion"].Columns.Contains("Impuesto").ToString()))
                                                                    {
                                                                        cLS_Retencion.Impuesto = row5["Impuesto"].ToString();
                                                                    }
                                                                    if (Conversions.ToBoolean(dataSet.Tables["Retencion"].Columns.Contains("Importe").ToString()))
                                                                    {
                                                                        bool condition9 = StringType.StrCmp(row5["Importe"].ToString(), "", false) == 0;
                                                                        // Importe follows the same rule as the other
                                                                        // amounts: empty becomes "0", anything else is kept
                                                                        // as written.
                                                                        cLS_Retencion.Importe = Conversions.ToString(RuntimeHelpers.GetObjectValue(Interaction.IIf(condition9, (object)0, row5["Importe"].ToString())));
                                                                    }
                                                                    list4.Add(cLS_Retencion);
                                                                }
                                                            }
                                                        }
                                                        finally
                                                        {
                                                            if (enumerator5 is IDisposable)
                                                            {
                                                                (enumerator5 as IDisposable).Dispose();
                                                            }
                                                        }
                                                        cLS_Impuesto.Retenciones = list4;
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                if (enumerator4 is IDisposable)
                                                {
                                                    (enumerator4 as IDisposable).Dispose();
                                                }
                                            }
                                        }
                                        // Transfers follow the same pattern as withholdings, using
                                        // the Traslados and Traslado tables linked by
                                        // Traslados_Id.
                                        if (dataSet != null && dataSet.Tables.Contains("Traslados") && dataSet.Tables["Traslados"].Rows.Count > 0)
                                        {
                                            try
                                            {
                                                enumerator6 = dataSet.Tables["Traslados"].Rows.GetEnumerator();
                                                while (enumerator6.MoveNext())
                                                {
                                                    DataRow row6 = (DataRow)enumerator6.Current;
                                                    if (StringType.StrCmp(row6["Impuestos_Id"].ToString(), row3["Impuestos_Id"].ToString(), false) == 0 && dataSet != null && dataSet.Tables.Contains("Traslado") && dataSet.Tables["Traslado"].Rows.Count > 0)
                                                    {
                                                        CLS_Traslado cLS_Traslado = new CLS_Traslado();
                                                        List<CLS_Traslado> list5 = new List<CLS_Traslado>();
                                                        try
                                                        {
                                                            enumerator7 = dataSet.Tables["Traslado"].Rows.GetEnumerator();
                                                            while (enumerator7.MoveNext())
                                                            {
                                                                DataRow row7 = (DataRow)enumerator7.Current;
                                                                // Only Traslado rows of the current Traslados group
                                                                // are collected.
                                                                if (StringType.StrCmp(row7["Traslados_Id"].ToString(), row6["Traslados_Id"].ToString(), false) == 0)
                                                                {
                                                                    cLS_Traslado = new CLS_Traslado();
                                                                    if (Conversions.ToBoolean(dataSet.Tables["Traslado"].Columns.Contains("Impuesto").ToString()))
                                                                    {
                                                                        cLS_Traslado.Impuesto = row7["Impuesto"].ToString();
                                                                    }
                                                                    if (Conversions.ToBoolean(dataSet.Tables["Traslado"].Columns.Contains("TipoFactor").ToString()))
                                                                    {
                                                                        cLS_Traslado.TipoFactor = row7["TipoFactor"].ToString();
                                                                    }
                                                                    if (Conversions.ToBoolean(dataSet.Tables["Traslado"].Columns.Contains("TasaOCuota").ToString()))
                                                                    {
                                                                        bool condition10 = StringType.StrCmp(row7["TasaOCuota"].ToString(), "", false) == 0;
                                                                        // TasaOCuota is stored as text, with an empty cell
                                                                        // stored as "0". A value such as "0.160000" is kept
                                                                        // exactly as written, with no numeric parsing or
                                                                        // rounding.
                                                                        cLS_Traslado.TasaOCuota = Conversions.ToString(RuntimeHelpers.GetObjectValue(Interaction.IIf(condition10, (object)0, row7["TasaOCuota"].ToString())));
                                                                    }
                                                                    if (Conversions.ToBoolean(dataSet.Tables["Traslado"].Columns.Contains("Importe").ToString()))
                                                                    {
                                                                        bool condition11 = StringType.StrCmp(row7["Importe"].ToString(), "", false) == 0;
                                                                        cLS_Traslado.Importe = Conversions.ToString(RuntimeHelpers.GetObjectValue(Interaction.IIf(condition11, (object)0, row7["Importe"].ToString())));
                                                                    }
                                                                    list5.Add(cLS_Traslado);
                                                                }
                                                            }
                                                        }
                                                        finally
                                                        {
                                                            if (enumerator7 is IDisposable)
                                                            {
                                                                (enumerator7 as IDisposable).Dispose();
                                                            }
                                                        }
                                                        // Same replacement rule as for withholdings: the
                                                        // list from the last matching Traslados row is the
                                                        // one kept.
                                                        cLS_Impuesto.Traslados = list5;
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                if (enumerator6 is IDisposable)
                                                {
                                                    (enumerator6 as IDisposable).Dispose();
                                                }
                                            }
                                        }
                                    }
                                    list3.Add(cLS_Impuesto);
                                    // Runs for each Impuestos row scanned, matched or not.
                                    // Impuestos is therefore set whenever the Impuestos table has
                                    // rows, even if none belong to this payment.
                                    cLS_Pagos.Impuestos = list3;
                                }
                            }
                            finally
                            {
                                if (enumerator3 is IDisposable)
                                {
                                    (enumerator3 as IDisposable).Dispose();
                                }
                            }
                        }
                        // The payment is added only after all of its child collections are filled.
                        list.Add(cLS_Pagos);
                    }
                }
                finally
                {
                    if (enumerator is IDisposable)
                    {
                        (enumerator as IDisposable).Dispose();
                    }
                }
            }
            // The list is in Pago row order, which matches the order of the Pago elements in the
            // processed XML.
            return list;
        }
    }
}
